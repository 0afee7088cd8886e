using System;
using System.Text;

namespace NETCommon
{
	/// <summary>
	/// General helpers.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// The message of the exception followed by the messages of its inner exceptions, each
		/// on its own line after a leading space, so it can be appended to a log line.
		/// </summary>
		public static string GetExceptionMessage(Exception ex)
		{
			StringBuilder sb = new StringBuilder();
			for (Exception e = ex; e != null; e = e.InnerException)
				sb.Append(e == ex ? " " : Environment.NewLine + " ").Append(e.Message);
			return sb.ToString();
		}
	}
}
