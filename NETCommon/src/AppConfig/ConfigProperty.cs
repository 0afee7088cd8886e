using System;
using System.Globalization;

namespace AppConfig
{
	/// <summary>
	/// A typed value of a ConfigSection; it reads as its default until it is set.
	/// </summary>
	public class ConfigProperty
	{
		object value;

		internal ConfigProperty(string name, Type type, object defaultValue)
		{
			Name = name;
			Type = type;
			DefaultValue = defaultValue;
		}

		public string Name { get; private set; }

		public Type Type { get; private set; }

		public object DefaultValue { get; private set; }

		public object Value
		{
			get { return value ?? DefaultValue; }
			set { this.value = value; }
		}

		public bool BoolValue
		{
			get { return Convert.ToBoolean(Value, CultureInfo.InvariantCulture); }
			set { Value = value; }
		}

		public string StringValue
		{
			get { return Convert.ToString(Value, CultureInfo.InvariantCulture) ?? ""; }
			set { Value = value; }
		}

		public int IntValue
		{
			get { return Convert.ToInt32(Value, CultureInfo.InvariantCulture); }
			set { Value = value; }
		}

		/// <summary>
		/// The value as stored in the file; null or text of the wrong type gives the default back.
		/// </summary>
		internal string Text
		{
			get { return Convert.ToString(Value, CultureInfo.InvariantCulture) ?? ""; }
			set
			{
				try
				{
					this.value = value == null ? null : Convert.ChangeType(value, Type, CultureInfo.InvariantCulture);
				}
				catch
				{
					this.value = null;
				}
			}
		}
	}
}
