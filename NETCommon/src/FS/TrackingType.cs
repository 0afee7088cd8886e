namespace NETCommon.FS
{
	/// <summary>
	/// How an FSFolder finds files (the values are stored in the settings).
	/// </summary>
	public enum TrackingType
	{
		/// <summary>File-system events, after ReadAllFiles has queued the existing files.</summary>
		FileSystemEvents = 0,
		/// <summary>The folder is read again and again, at most MaxFilesToRead files at a time.</summary>
		ReadFileBlocks = 1
	}
}
