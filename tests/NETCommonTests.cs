using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using Xunit;
using NETCommon;
using NETCommon.FS;
using NETCommon.Mail;
using NETCommon.Shell;
using NETCommon.Variables;

namespace Tests
{
    /// <summary>
    /// xUnit creates an instance per test, so each test gets its own temp root, which Dispose
    /// removes.
    /// </summary>
    public class NETCommonTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "nctest" + Guid.NewGuid().ToString("N"));

        public NETCommonTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            FileName.SafeDeleteFolder(root, true);
        }

        /// <summary>
        /// Creates any missing parent folders and writes a one-character file. Returns the full
        /// path under root.
        /// </summary>
        string Write(params string[] parts)
        {
            string path = Path.Combine(root, Path.Combine(parts));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "x");
            return path;
        }

        [Fact]
        public void ChangeFolderOfFileKeepsTheSubPathUnderTheRootAndCreatesTheFolder()
        {
            string file = Write("in", "a", "b.docx");
            string result = FileName.ChangeFolderOfFile(file, Path.Combine(root, "in") + Path.DirectorySeparatorChar, Path.Combine(root, "out"), true);

            Assert.Equal(Path.Combine(root, "out", "a", "b.docx"), result);
            Assert.True(Directory.Exists(Path.Combine(root, "out", "a")));
            // IsPathEqual has to ignore letter case and a trailing separator here, yet still tell
            // a folder from its parent (next line).
            Assert.True(FileName.IsPathEqual(Path.Combine(root, "OUT", "a") + "/", Path.GetDirectoryName(result)));
            Assert.False(FileName.IsPathEqual(Path.Combine(root, "out"), Path.GetDirectoryName(result)));
        }

        [Fact]
        public void SolverFillsSetAndBuiltInVariablesAndHandlesUnknownOnesAsAsked()
        {
            VariableSolver solver = new VariableSolver(true);
            solver.SetVariable("FOLDER_NAME", "In:Box");

            // An unknown %X% stays as is, and "%%" becomes a single "%". So "5%%" gives "5%".
            Assert.Equal("In:Box\\" + DateTime.Now.ToString("yyyy-MM-dd") + " by " + Environment.UserName + " %X% 5%",
                solver.Solve("%FOLDER_NAME%\\%DATE% by %NTUSER% %X% 5%%"));
            // With these arguments, the unknown %X% becomes empty and the ':' in the value becomes
            // '_'.
            Assert.Equal("In_Box-", solver.Solve("%FOLDER_NAME%-%X%", true, "", false));
            Assert.Equal("%DATE%", new VariableSolver(false).Solve("%DATE%"));
        }

        /// <summary>
        /// Polls 100 times at 50 ms, about 5 s. Returns null on timeout, so the caller then fails
        /// with a NullReferenceException rather than an assert message.
        /// </summary>
        static FSFile WaitForFile(FSFileQueue queue)
        {
            for (int i = 0; i < 100; i++)
            {
                FSFile file = queue.Dequeue();
                if (file != null)
                    return file;
                Thread.Sleep(50);
            }
            return null;
        }

        [Theory]
        [InlineData(TrackingType.FileSystemEvents)]
        [InlineData(TrackingType.ReadFileBlocks)]
        public void FolderQueuesEachMatchingFileOnceWithItsTag(TrackingType type)
        {
            string watched = Path.Combine(root, "in");
            string before = Write("in", "old.doc");
            FSFileQueue queue = new FSFileQueue();
            object tag = new object();
            // "XLS" must also match "new.xlsx", and "skip.txt" must match nothing. MaxFilesToRead
            // = 1 keeps block reading to one file at a time.
            FSFolder folder = new FSFolder { Tag = tag, Filter = "DOC,XLS", FolderPath = watched, Subfolders = true, Queue = queue, TrackingType = type, MaxFilesToRead = 1 };
            // Created before tracking starts, so it is already present when the watch on
            // subfolders begins.
            Directory.CreateDirectory(Path.Combine(watched, "sub"));
            // Only block reading lists files already in the folder by itself. With events,
            // "old.doc" is queued only through ReadAllFiles.
            if (type == TrackingType.FileSystemEvents)
                folder.ReadAllFiles();
            folder.StartTracking();
            try
            {
                Assert.Equal(before, WaitForFile(queue).FilePath);
                Write("in", "sub", "skip.txt");
                string added = Write("in", "sub", "new.xlsx");

                FSFile file = WaitForFile(queue);
                Assert.Equal(added, file.FilePath);
                Assert.Same(tag, file.Tag);
                Assert.Equal(watched, file.RootFolderPath);
                Assert.Equal(Path.Combine(watched, "sub"), file.FolderPath);
                // Gives a duplicate announcement of "new.xlsx" time to arrive before checking that
                // the queue stays empty.
                Thread.Sleep(1500);
                Assert.Null(queue.Dequeue());

                // A folder made with files in it, each queued once, also after its first copy was
                // taken. Mono's watcher hands each event to the thread pool; held up there, the
                // files are written once the folder is watched and before its own event lists it,
                // so that listing and the files' own events both announce them.
                ManualResetEvent held = new ManualResetEvent(false);
                for (int i = 0; i < 64; i++)
                    ThreadPool.QueueUserWorkItem(delegate { held.WaitOne(); });
                Directory.CreateDirectory(Path.Combine(watched, "batch"));
                Thread.Sleep(100);
                string[] copied = { Write("in", "batch", "p1.doc"), Write("in", "batch", "p2.doc") };
                Thread.Sleep(100);
                held.Set();
                List<string> taken = new List<string> { WaitForFile(queue).FilePath, WaitForFile(queue).FilePath };
                Thread.Sleep(1500);
                Assert.Null(queue.Dequeue());
                // The two files can be dequeued in either order. "copied" is already in sorted
                // order.
                taken.Sort();
                Assert.Equal(copied, taken);
            }
            finally
            {
                // Stops the watcher even when an assert fails.
                folder.StopTracking();
            }
        }

        [Fact]
        public void FileAnnouncedByAnEventIsQueuedOnlyOnceWritten()
        {
            FSFileQueue queue = new FSFileQueue();
            FSFolder folder = new FSFolder { Filter = "PDF", FolderPath = root, Queue = queue };
            folder.StartTracking();
            try
            {
                // Held open with FileShare.Read and written one byte every 100 ms, so the file is
                // visible while still growing.
                using (FileStream stream = new FileStream(Path.Combine(root, "a.pdf"), FileMode.CreateNew, FileAccess.Write, FileShare.Read))
                {
                    for (int i = 0; i < 8; i++)
                    {
                        stream.WriteByte(1);
                        stream.Flush();
                        Thread.Sleep(100);
                    }
                    // Nothing may be queued while the writer still holds the file.
                    Assert.Equal(0, queue.SafeCount);
                }
                // A length of 8 proves the file was taken after its last write, not when it was
                // first announced.
                Assert.Equal(8, new FileInfo(WaitForFile(queue).FilePath).Length);
            }
            finally
            {
                folder.StopTracking();
            }
        }

        [Fact]
        public void BlockReadingKeepsAtMostMaxFilesQueuedAndSkipsFilesStillThere()
        {
            Write("in", "1.doc");
            Write("in", "2.doc");
            FSFileQueue queue = new FSFileQueue();
            FSFolder folder = new FSFolder { Filter = "DOC", FolderPath = Path.Combine(root, "in"), Queue = queue, TrackingType = TrackingType.ReadFileBlocks, MaxFilesToRead = 1 };
            folder.StartTracking();
            try
            {
                FSFile first = WaitForFile(queue);
                // With MaxFilesToRead = 1, the second file is not read while the first one is
                // still in the folder.
                Assert.Equal(0, queue.SafeCount);
                // Removing the taken file lets the next block be read.
                File.Delete(first.FilePath);
                FSFile second = WaitForFile(queue);
                Assert.NotNull(second);
                Assert.NotEqual(first.FilePath, second.FilePath);
                Thread.Sleep(1500);
                // The second file is still in the folder, but it was already taken, so it must not
                // be queued again.
                Assert.Equal(0, queue.SafeCount);
            }
            finally
            {
                folder.StopTracking();
            }
        }

        class Config : AppConfig.ConfigFile
        {
            public AppConfig.ConfigSection General;
            public AppConfig.ConfigSection Folders;

            protected override string ApplicationName { get { return "Test"; } }

            protected override void InitConfig()
            {
                base.InitConfig();
                // The folders section has no typed properties. Its XmlElement carries raw XML,
                // which must survive the round trip.
                Folders = AddSection("FoldersSection", true, "Input folders");
                General = AddSection("GeneralSection", true, "General settings");
                General.AddProperty("Name", typeof(string), "none");
                General.AddProperty("Auto", typeof(bool), false);
                General.AddProperty("Max", typeof(int), 1000);
            }
        }

        [Fact]
        public void ConfigSavedThenLoadedKeepsSectionsAndTypedProperties()
        {
            string path = Path.Combine(root, "cfg", "Test.xml");
            // The file does not exist yet. Load has to keep the defaults and leave the folders
            // section empty.
            Config missing = new Config();
            missing.Load(path);
            Assert.Equal(1000, missing.General["Max"].IntValue);
            Assert.Equal("", missing.Folders.XmlElement.InnerXml);

            // "<" checks that the value is escaped on save and restored on load.
            missing.General["Name"].StringValue = "a<b";
            missing.General["Auto"].BoolValue = true;
            missing.General["Max"].IntValue = 7;
            missing.Folders.XmlElement.InnerXml = "<Folders><F>1</F></Folders>";
            // Only root exists, so Save has to create the "cfg" folder.
            missing.Save(path);

            Config loaded = new Config();
            loaded.Load(path);
            Assert.Equal("a<b", loaded.General["Name"].StringValue);
            Assert.True(loaded.General["Auto"].BoolValue);
            Assert.Equal(7, loaded.General["Max"].IntValue);
            Assert.Equal("<Folders><F>1</F></Folders>", loaded.Folders.XmlElement.InnerXml);
        }

        [Fact]
        public void AsyncFunctionRunsRaisesStatusAndStopsOnCancel()
        {
            List<string> calls = new List<string>();
            ManualResetEvent done = new ManualResetEvent(false);
            // Assigned null first so the callbacks can capture f. The completion callback disposes
            // f from inside itself.
            AsyncFunction f = null;
            f = new AsyncFunction(
                delegate(object d) { lock (calls) calls.Add("started"); },
                delegate(object d) { lock (calls) if (!calls.Contains((string)d)) calls.Add((string)d); },
                delegate(object d) { f.Dispose(); lock (calls) calls.Add("completed"); done.Set(); });
            f.Run(delegate(object d)
            {
                while (!f.CancellationPending)
                {
                    f.RaiseStatus("working");
                    Thread.Sleep(10);
                }
            });
            Thread.Sleep(100);
            // After 100 ms the loop must still be running. It only ends on cancellation.
            Assert.False(done.WaitOne(0));
            f.Cancel(0);
            Assert.True(done.WaitOne(5000));
            // Started first, status in between, completed last.
            Assert.Equal(new[] { "started", "working", "completed" }, calls.ToArray());
        }

        [Fact]
        public void MailSettingsRoundTripThroughTheirElements()
        {
            // An empty Bcc and a body with a line break must come back unchanged.
            EmailSettings email = new EmailSettings { To = "a@x;b@x", Cc = "c@x", Bcc = "", Subject = "%SRC_FILENAME%", Body = "line1\nline2" };
            SmtpSettings smtp = new SmtpSettings { Server = "mail", Port = 587, User = "u", Password = "p", SenderAddress = "s@x" };
            XmlDocument doc = new XmlDocument();
            // Both fragments sit under one root element. ReadFromXml below finds them by the
            // element names "EmailSettings" and "SmtpSettings".
            doc.LoadXml("<Folder>" + email.ToXml(ConformanceLevel.Fragment, true) + smtp.ToXml(ConformanceLevel.Fragment, true) + "</Folder>");

            EmailSettings email2 = new EmailSettings();
            email2.ReadFromXml(doc.DocumentElement["EmailSettings"]);
            SmtpSettings smtp2 = new SmtpSettings();
            smtp2.ReadFromXml(doc.DocumentElement["SmtpSettings"]);
            Assert.Equal(new[] { email.To, email.Cc, email.Bcc, email.Subject, email.Body }, new[] { email2.To, email2.Cc, email2.Bcc, email2.Subject, email2.Body });
            Assert.Equal(new object[] { "mail", 587, "u", "p", "s@x" }, new object[] { smtp2.Server, smtp2.Port, smtp2.User, smtp2.Password, smtp2.SenderAddress });
        }
    }
}
