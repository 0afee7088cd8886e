using System;
using System.IO;

namespace NETCommon.Shell
{
	/// <summary>
	/// Well-known folders.
	/// </summary>
	public static class Folders
	{
		/// <summary>
		/// The folder of the running program. The application domain's base folder is used, as it
		/// is also right when a host such as mono-service runs the program.
		/// </summary>
		public static string GetCurrentProcessFolder()
		{
			return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
		}

		public static string GetAppDataFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		}

		public static string GetTempFolder()
		{
			return Path.GetTempPath();
		}
	}
}
