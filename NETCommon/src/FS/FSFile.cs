namespace NETCommon.FS
{
	/// <summary>
	/// A file found by an FSFolder: its path, the watched root and the folder's Tag.
	/// </summary>
	public class FSFile
	{
		public FSFile(string rootFolderPath, string filePath, object tag)
		{
			RootFolderPath = rootFolderPath;
			FilePath = filePath;
			FolderPath = System.IO.Path.GetDirectoryName(filePath);
			Tag = tag;
		}

		public object Tag { get; set; }

		public string RootFolderPath { get; set; }

		public string FolderPath { get; set; }

		public string FilePath { get; set; }
	}
}
