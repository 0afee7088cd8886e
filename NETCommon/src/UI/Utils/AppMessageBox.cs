using System;
using System.Reflection;
using System.Windows.Forms;

namespace NETCommon.UI.Utils
{
	/// <summary>
	/// Message boxes captioned with the running program's name.
	/// </summary>
	public static class AppMessageBox
	{
		private static string Caption
		{
			get
			{
				// Assembly.GetEntryAssembly returns null when the process has no managed entry
				// point, as in some hosts. The caption is then left blank.
				Assembly a = Assembly.GetEntryAssembly();
				return a != null ? a.GetName().Name : "";
			}
		}

		public static DialogResult AskYesNo(string text)
		{
			return MessageBox.Show(text, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		public static void DisplayWarning(string text)
		{
			MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void DisplayError(string text)
		{
			MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void DisplayError(string text, Exception ex)
		{
			// A blank line separates the caller's text from the exception message. Inner
			// exceptions are not shown.
			DisplayError(text + Environment.NewLine + Environment.NewLine + ex.Message);
		}

		public static void DisplayError(Exception ex)
		{
			DisplayError(ex.Message);
		}
	}
}
