using System;
using System.IO;

namespace NETCommon.Logging
{
	/// <summary>
	/// A text log: every write opens the file, appends a time-stamped line and closes it again.
	/// </summary>
	public class LogFile
	{
		static readonly object sync = new object();
		readonly string filePath;

		public LogFile(string filePath)
		{
			this.filePath = filePath;
		}

		public string FilePath
		{
			get { return filePath; }
		}

		public void WriteMainSeparator()
		{
			Append(new string('=', 80));
		}

		public void WriteLine(string format, params object[] args)
		{
			string text = (args == null || args.Length == 0) ? format : string.Format(format, args);
			Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
		}

		void Append(string line)
		{
			lock (sync)
			{
				string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
				if (!string.IsNullOrEmpty(folder))
					Directory.CreateDirectory(folder);
				File.AppendAllText(filePath, line + Environment.NewLine);
			}
		}
	}
}
