using System;
using System.Collections.Generic;

namespace NETCommon
{
	/// <summary>
	/// Process-wide name/value bag shared between the host and the engines. String values are
	/// also variables for VariableSolver.
	/// </summary>
	public static class GlobalProperties
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public static void Set(string name, object value)
		{
			lock (values)
				values[name] = value;
		}

		public static object Get(string name)
		{
			object value;
			lock (values)
				return values.TryGetValue(name, out value) ? value : null;
		}

		public static bool GetBool(string name, bool defaultValue)
		{
			object value = Get(name);
			if (value == null)
				return defaultValue;
			try
			{
				return Convert.ToBoolean(value);
			}
			catch
			{
				return defaultValue;
			}
		}
	}
}
