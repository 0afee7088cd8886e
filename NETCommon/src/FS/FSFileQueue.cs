using System;
using System.Collections.Generic;

namespace NETCommon.FS
{
	/// <summary>
	/// Thread-safe queue of found files, shared by the folders and drained by the converter.
	/// A path is queued only once at a time.
	/// </summary>
	public class FSFileQueue
	{
		readonly Queue<FSFile> files = new Queue<FSFile>();
		readonly HashSet<string> paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Adds the file unless its path is already queued; false if it was.
		/// </summary>
		public bool Enqueue(FSFile file)
		{
			lock (files)
			{
				if (!paths.Add(file.FilePath))
					return false;
				files.Enqueue(file);
				return true;
			}
		}

		/// <summary>
		/// The next file, or null when the queue is empty.
		/// </summary>
		public FSFile Dequeue()
		{
			lock (files)
			{
				if (files.Count == 0)
					return null;
				FSFile file = files.Dequeue();
				paths.Remove(file.FilePath);
				return file;
			}
		}

		public bool Contains(string filePath)
		{
			lock (files)
				return paths.Contains(filePath);
		}

		public int SafeCount
		{
			get
			{
				lock (files)
					return files.Count;
			}
		}
	}
}
