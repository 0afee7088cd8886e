/*
 * Carries one name and value pair that DataObjectManager turns into an "@"-prefixed command
 * parameter.
 */
namespace NETCommon.DataAccessLayer
{
	using System;

	public class DbParam
	{
		private string name="";
		private object value=DBNull.Value;

		public DbParam(string name, object value)
		{
			this.name=name;
			// Null becomes DBNull.Value, so the name-only constructor yields a parameter that is
			// sent as SQL NULL.
			this.value = (value == null ? DBNull.Value : value);
		}

		public DbParam(string name)
			:this(name,(string)null)
		{
		}

		public DbParam(string name, string value)
			:this(name,(object)value)
		{
		}

		public DbParam(string name, int value)
			:this(name,(object)value)
		{
		}

		public DbParam(string name, DateTime value)
			:this(name,(object)value)
		{
		}

		public DbParam(string name, decimal value)
			:this(name,(object)value)
		{
		}

		public DbParam(string name, bool value)
			:this(name,(object)value)
		{
		}

		public string Name
		{
			get{return name;}
		}

		public object Value
		{
			get{return value;}
		}
	}
}
