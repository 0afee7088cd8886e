using System;
using System.IO;

namespace NETCommon.Shell
{
	/// <summary>
	/// File and path helpers; the Safe* methods report failure as false and never throw.
	/// </summary>
	public static class FileName
	{
		static string tmpPrefix = "tmp";

		/// <summary>
		/// Prefix of the names GetTempFile makes.
		/// </summary>
		public static string TmpPrefix
		{
			get { return tmpPrefix; }
			set { tmpPrefix = value ?? ""; }
		}

		/// <summary>
		/// A new, not yet existing path in the temp folder with TmpPrefix and the extension given
		/// without its dot.
		/// </summary>
		public static string GetTempFile(string ext)
		{
			string name = TmpPrefix + Guid.NewGuid().ToString("N");
			if (!string.IsNullOrEmpty(ext))
				name += "." + ext.TrimStart('.');
			return Path.Combine(Folders.GetTempFolder(), name);
		}

		public static bool SafeFileExists(string path)
		{
			try
			{
				return !string.IsNullOrEmpty(path) && File.Exists(path);
			}
			catch
			{
				return false;
			}
		}

		public static bool SafeFolderExists(string path)
		{
			try
			{
				return !string.IsNullOrEmpty(path) && Directory.Exists(path);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// True when the file is gone afterwards, including when it did not exist.
		/// </summary>
		public static bool SafeDeleteFile(string path)
		{
			return Try(delegate()
			{
				if (File.Exists(path))
				{
					File.SetAttributes(path, FileAttributes.Normal);
					File.Delete(path);
				}
			});
		}

		public static bool SafeDeleteFolder(string path, bool recursive)
		{
			return Try(delegate() { Directory.Delete(path, recursive); });
		}

		public static bool SafeCopyFile(string source, string destination, bool overwrite)
		{
			return Try(delegate()
			{
				CreateFolderOf(destination);
				File.Copy(source, destination, overwrite);
			});
		}

		/// <summary>
		/// Moves the file, replacing a file of the same name at the destination.
		/// </summary>
		public static bool SafeMoveFile(string source, string destination)
		{
			return Try(delegate()
			{
				CreateFolderOf(destination);
				if (File.Exists(destination) && !IsPathEqual(source, destination))
					File.Delete(destination);
				File.Move(source, destination);
			});
		}

		/// <summary>
		/// Re-roots filePath from rootFolder to newRootFolder, keeping its sub-path
		/// (root\a\b.docx with out gives out\a\b.docx); a file outside rootFolder goes directly
		/// into newRootFolder. Returns null when it fails.
		/// </summary>
		public static string ChangeFolderOfFile(string filePath, string rootFolder, string newRootFolder, bool createFolder)
		{
			try
			{
				string file = FullPath(filePath);
				string root = TrimSeparators(FullPath(rootFolder)) + Path.DirectorySeparatorChar;
				string relative = file.StartsWith(root, StringComparison.OrdinalIgnoreCase)
					? file.Substring(root.Length) : Path.GetFileName(file);
				string result = Path.Combine(newRootFolder, relative);
				if (createFolder)
					CreateFolderOf(result);
				return result;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The name of the folder holding the file.
		/// </summary>
		public static string GetFolderName(string filePath)
		{
			try
			{
				return Path.GetFileName(TrimSeparators(Path.GetDirectoryName(FullPath(filePath))));
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Compares two paths ignoring case and trailing separators.
		/// </summary>
		public static bool IsPathEqual(string path1, string path2)
		{
			if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2))
				return string.IsNullOrEmpty(path1) && string.IsNullOrEmpty(path2);
			try
			{
				path1 = FullPath(path1);
				path2 = FullPath(path2);
			}
			catch
			{
			}
			return string.Equals(TrimSeparators(path1), TrimSeparators(path2), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The full path, with Windows separators read as this system's.
		/// </summary>
		static string FullPath(string path)
		{
			return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
		}

		static string TrimSeparators(string path)
		{
			string trimmed = path.TrimEnd('\\', '/');
			return trimmed.Length == 0 ? path : trimmed;
		}

		static void CreateFolderOf(string filePath)
		{
			string folder = Path.GetDirectoryName(FullPath(filePath));
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
		}

		static bool Try(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
