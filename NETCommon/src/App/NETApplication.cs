using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace NETCommon.App
{
	/// <summary>
	/// Start of the running program with the user's session, kept in the current user's Run key of
	/// the registry (Mono keeps its registry in the user's profile).
	/// </summary>
	public static class NETApplication
	{
		const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

		/// <summary>
		/// Fills autoStart; false when autostart is not available.
		/// </summary>
		public static bool GetAutoStart(ref bool autoStart)
		{
			try
			{
				string exe = GetExecutable();
				if (exe == null)
					return false;
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey, false))
					autoStart = key != null && key.GetValue(Path.GetFileNameWithoutExtension(exe)) != null;
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Turns autostart on (with the arguments) or off; false when it can't be changed.
		/// </summary>
		public static bool SetAutoStart(bool autoStart, string arguments)
		{
			try
			{
				string exe = GetExecutable();
				if (exe == null)
					return false;
				string name = Path.GetFileNameWithoutExtension(exe);
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
				{
					if (autoStart)
						key.SetValue(name, ("\"" + exe + "\" " + arguments).Trim());
					else
						key.DeleteValue(name, false);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		static string GetExecutable()
		{
			Assembly entry = Assembly.GetEntryAssembly();
			return entry == null ? null : entry.Location;
		}
	}
}
