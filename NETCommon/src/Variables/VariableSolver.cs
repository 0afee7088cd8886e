using System;
using System.Collections.Generic;
using System.Text;

namespace NETCommon.Variables
{
	/// <summary>
	/// Replaces %NAME% variables in templates with the values set, then the built-ins (DATE,
	/// TIME, WSNAME, NTUSER) when they are on, then the string values of GlobalProperties.
	/// "%%" stands for one "%".
	/// </summary>
	public class VariableSolver
	{
		const char Separator = '%';
		static readonly char[] invalidFileNameChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

		readonly Dictionary<string, string> variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly bool builtIns;

		/// <param name="builtIns">whether DATE, TIME, WSNAME and NTUSER are known</param>
		public VariableSolver(bool builtIns)
		{
			this.builtIns = builtIns;
		}

		public void SetVariable(string name, string value)
		{
			variables[name] = value ?? "";
		}

		/// <summary>
		/// Solves the template; unknown variables are left as they are.
		/// </summary>
		public string Solve(string template)
		{
			return Solve(template, false, null, true);
		}

		/// <summary>
		/// Solves the template; unknown variables become unknownValue, or stay when keepUnknown.
		/// </summary>
		public string Solve(string template, string unknownValue, bool keepUnknown)
		{
			return Solve(template, false, unknownValue, keepUnknown);
		}

		/// <summary>
		/// Solves the template. With fileName the characters a Windows file name can't hold are
		/// replaced by '_' in the values put in, so the result can be a file name. Unknown
		/// variables become unknownValue, or stay when keepUnknown.
		/// </summary>
		public string Solve(string template, bool fileName, string unknownValue, bool keepUnknown)
		{
			if (string.IsNullOrEmpty(template))
				return template ?? "";
			StringBuilder result = new StringBuilder();
			int pos = 0;
			while (pos < template.Length)
			{
				int start = template.IndexOf(Separator, pos);
				int end = start < 0 ? -1 : template.IndexOf(Separator, start + 1);
				if (end < 0)
				{
					result.Append(template, pos, template.Length - pos);
					break;
				}
				result.Append(template, pos, start - pos);
				string name = template.Substring(start + 1, end - start - 1);
				string value = name.Length == 0 ? Separator.ToString() : GetValue(name);
				if (value == null && keepUnknown)
				{
					// The closing '%' may open the next variable.
					result.Append(template, start, end - start);
					pos = end;
					continue;
				}
				if (value == null)
					value = unknownValue ?? "";
				else if (fileName && name.Length > 0)
					foreach (char c in invalidFileNameChars)
						value = value.Replace(c, '_');
				result.Append(value);
				pos = end + 1;
			}
			return result.ToString();
		}

		string GetValue(string name)
		{
			string value;
			if (variables.TryGetValue(name, out value))
				return value;
			if (builtIns)
			{
				switch (name.ToUpperInvariant())
				{
					case "DATE":
						return DateTime.Now.ToString("yyyy-MM-dd");
					case "TIME":
						return DateTime.Now.ToString("HH-mm-ss");
					case "WSNAME":
						return Environment.MachineName;
					case "NTUSER":
						return Environment.UserName;
				}
			}
			return GlobalProperties.Get(name) as string;
		}
	}
}
