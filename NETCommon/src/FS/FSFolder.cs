using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace NETCommon.FS
{
	/// <summary>
	/// Watches FolderPath (and its subfolders when Subfolders is set) for files whose extension is
	/// in Filter, and puts each into Queue as an FSFile carrying this folder's Tag.
	/// TrackingType.FileSystemEvents queues the files that appear once they are written, after
	/// ReadAllFiles has queued the existing ones; TrackingType.ReadFileBlocks reads the folder every second and keeps at
	/// most MaxFilesToRead of its files queued.
	/// </summary>
	public class FSFolder
	{
		const int ReadInterval = 1000;

		FileSystemWatcher watcher;
		Timer timer;
		// Files queued by block reading or by events; kept until they leave the folder, so a file
		// that is being converted is not queued again, nor one that a new folder's listing and its
		// own event both announce.
		readonly HashSet<string> read = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		public FSFolder()
		{
			Filter = "";
			MaxFilesToRead = 1000;
		}

		public object Tag { get; set; }

		/// <summary>
		/// Comma-separated extensions without dots, such as "DOC,XLS"; each also takes longer
		/// extensions that start with it (DOC takes docx). Empty takes every file.
		/// </summary>
		public string Filter { get; set; }

		public string FolderPath { get; set; }

		public bool Subfolders { get; set; }

		public FSFileQueue Queue { get; set; }

		public TrackingType TrackingType { get; set; }

		public int MaxFilesToRead { get; set; }

		/// <summary>
		/// Queues every matching file now in the folder.
		/// </summary>
		public void ReadAllFiles()
		{
			foreach (string file in ListFiles(FolderPath))
				Add(file);
		}

		public void StartTracking()
		{
			StopTracking();
			if (TrackingType == TrackingType.FileSystemEvents)
			{
				FileSystemWatcher w = new FileSystemWatcher(FolderPath);
				w.IncludeSubdirectories = Subfolders;
				w.Created += delegate(object sender, FileSystemEventArgs e) { Found(e.FullPath); };
				w.Renamed += delegate(object sender, RenamedEventArgs e) { Found(e.FullPath); };
				w.Deleted += delegate(object sender, FileSystemEventArgs e) { Forget(); };
				w.EnableRaisingEvents = true;
				watcher = w;
			}
			else
			{
				timer = new Timer(delegate(object state) { ReadBlock(); }, null, 0, ReadInterval);
			}
		}

		public void StopTracking()
		{
			if (watcher != null)
			{
				watcher.EnableRaisingEvents = false;
				watcher.Dispose();
				watcher = null;
			}
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}
		}

		/// <summary>
		/// A path that appeared: a file is queued once; a folder moved in brings its files along.
		/// </summary>
		void Found(string path)
		{
			try
			{
				if (Directory.Exists(path))
				{
					if (Subfolders)
						foreach (string file in ListFiles(path))
							Found(file);
				}
				else if (Matches(path))
				{
					ThreadPool.QueueUserWorkItem(delegate(object state)
					{
						if (WaitUntilWritten(path))
							lock (read)
								if (read.Add(path))
									Add(path);
					});
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// A file is announced when it is made, often before it is written: it is queued once it
		/// can be opened alone and its size stays the same for a moment (two minutes at most).
		/// False when it is gone.
		/// </summary>
		static bool WaitUntilWritten(string path)
		{
			long size = -1;
			for (int i = 0; i < 600; i++)
			{
				try
				{
					using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
					{
						if (stream.Length == size)
							return true;
						size = stream.Length;
					}
				}
				catch (FileNotFoundException)
				{
					return false;
				}
				catch (DirectoryNotFoundException)
				{
					return false;
				}
				catch
				{
				}
				Thread.Sleep(200);
			}
			return true;
		}

		void ReadBlock()
		{
			try
			{
				lock (read)
				{
					Forget();
					int free = MaxFilesToRead;
					foreach (string file in read)
						if (Queue.Contains(file))
							free--;
					foreach (string file in ListFiles(FolderPath))
					{
						if (free <= 0)
							break;
						if (!read.Contains(file) && Add(file))
						{
							read.Add(file);
							free--;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Forgets the queued files that have left the folder.
		/// </summary>
		void Forget()
		{
			lock (read)
				read.RemoveWhere(delegate(string file) { return !File.Exists(file); });
		}

		bool Add(string file)
		{
			return Queue.Enqueue(new FSFile(FolderPath, file, Tag));
		}

		IEnumerable<string> ListFiles(string folder)
		{
			SearchOption option = Subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			foreach (string file in Directory.EnumerateFiles(folder, "*", option))
				if (Matches(file))
					yield return file;
		}

		bool Matches(string file)
		{
			string ext = Path.GetExtension(file).TrimStart('.');
			if (string.IsNullOrEmpty(Filter))
				return true;
			if (ext.Length == 0)
				return false;
			foreach (string entry in Filter.Split(',', ';'))
			{
				string e = entry.Trim().TrimStart('*', '.');
				if (e.Length > 0 && ext.StartsWith(e, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
	}
}
