using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Office2PDF;
using Office2PDF.Scripting;
using Office2PDF.UI;
using PdfConverter.Engines;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Office2PDF's jobs through Application and its conversion task, on folders in a temp dir:
	/// files are dropped before Start, which reads them, and each test waits for the log's
	/// "Conversion finished" lines.
	/// </summary>
	public class Office2PDFTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "o2p-" + Path.GetRandomFileName());
		Office2PDF.Application app;

		public Office2PDFTests()
		{
			Directory.CreateDirectory(root);
		}

		public void Dispose()
		{
			// A test that failed before Run stopped the app must not leave processing running.
			if (app != null)
				app.Stop(0);
			try { Directory.Delete(root, true); } catch { }
		}

		string Dir(string name)
		{
			return Directory.CreateDirectory(Path.Combine(root, name)).FullName;
		}

		Office2PDF.Application NewApp()
		{
			Office2PDF.Application a = new Office2PDF.Application(Path.Combine(root, "Office2PDFA.xml"));
			// conversion.log and error.log are written to root, where Log() and the tests read
			// them.
			a.Config.LogFileFolder = root;
			return a;
		}

		OfficeFolder AddFolder(string name, PostActionType action)
		{
			OfficeFolder f = new OfficeFolder
			{
				Name = name, InputFolder = Dir(name + "-in"), OutputFolder = Dir(name + "-out"),
				ErrorFolder = Dir(name + "-err"), ArchiveFolder = Dir(name + "-arc"),
				Filter = "PNG", Subfolders = true, PostAction = action
			};
			app.Folders.Add(f);
			return f;
		}

		static string Png(string folder, string file)
		{
			string path = Path.Combine(folder, file);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (Bitmap b = new Bitmap(16, 16))
				b.Save(path, ImageFormat.Png);
			return path;
		}

		string Log()
		{
			string path = Path.Combine(root, "conversion.log");
			if (!File.Exists(path))
				return "";
			// The application may still hold the log open, so share both writing and deleting.
			using (FileStream s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				return new StreamReader(s).ReadToEnd();
		}

		/// <summary>
		/// Starts processing (if not yet) and stops once the log shows that many finished files.
		/// </summary>
		void Run(int files, int seconds = 60)
		{
			app.Start();
			Stopwatch w = Stopwatch.StartNew();
			// Counts completed files in the log. After the timeout, the assert below reports how
			// many actually finished.
			while (Regex.Matches(Log(), "Conversion finished").Count < files && w.Elapsed.TotalSeconds < seconds)
				Thread.Sleep(100);
			// Stopped before asserting, so the checks see a finished state.
			app.Stop(0);
			Assert.Equal(files, Regex.Matches(Log(), "Conversion finished").Count);
		}

		[Fact]
		public void FilesBecomePdfsWithTheirSubPathAndTheSourcesFollowThePostAction()
		{
			app = NewApp();
			OfficeFolder del = AddFolder("del", PostActionType.Delete);
			// Also removes the emptied "sub" folder after its source file is deleted.
			del.DeleteSubfolder = true;
			OfficeFolder arc = AddFolder("arc", PostActionType.MoveToArchive);
			OfficeFolder dst = AddFolder("dst", PostActionType.MoveToDestination);
			foreach (OfficeFolder f in new[] { del, arc, dst })
				Png(f.InputFolder, Path.Combine("sub", "a.png"));

			Run(3);

			foreach (OfficeFolder f in new[] { del, arc, dst })
				Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(f.OutputFolder, "sub", "a.pdf")));
			Assert.False(Directory.Exists(Path.Combine(del.InputFolder, "sub")));
			Assert.False(File.Exists(Path.Combine(arc.InputFolder, "sub", "a.png")));
			Assert.True(File.Exists(Path.Combine(arc.ArchiveFolder, "sub", "a.png")));
			// The source is moved next to its PDF in the output folder, and the input "sub" folder
			// stays.
			Assert.True(File.Exists(Path.Combine(dst.OutputFolder, "sub", "a.png")));
			Assert.True(Directory.Exists(Path.Combine(dst.InputFolder, "sub")));
		}

		[Fact]
		public void AFailedFileGoesToTheErrorFolderWithALineInErrorLogAndBothAreLogged()
		{
			app = NewApp();
			app.Config.SeparateErrorLog = true;
			// The expected line below starts with "mixed", the folder's Name, for %INPUT_FOLDER%.
			app.Config.ErrorLogFormat = "%INPUT_FOLDER%;%SRC_FILENAME%.%SRC_FILEEXT%;%ERROR_MESSAGE%";
			OfficeFolder f = AddFolder("mixed", PostActionType.Delete);
			// Dropped while the folder is watched.
			app.Start();
			string good = Png(f.InputFolder, "good.png");
			string bad = Path.Combine(f.InputFolder, "bad.png");
			// Text under a .png name, so this conversion fails.
			File.WriteAllText(bad, "not an image");

			Run(2);

			Assert.True(File.Exists(Path.Combine(f.OutputFolder, "good.pdf")));
			Assert.False(File.Exists(Path.Combine(f.OutputFolder, "bad.pdf")));
			Assert.True(File.Exists(Path.Combine(f.ErrorFolder, "bad.png")));
			string[] errors = File.ReadAllLines(Path.Combine(root, "error.log"));
			// Only the failed file writes a line to error.log.
			Assert.Single(errors);
			Assert.StartsWith("mixed;bad.png;Error: ", errors[0]);
			string log = Log();
			Assert.Contains("Conversion started: " + good, log);
			Assert.Contains("Conversion started: " + bad, log);
			Assert.Contains("Conversion succeeded", log);
			Assert.Contains("Conversion failed", log);
		}

		[Fact]
		public void APostExecutionCommandAndABatchTemplateRunWithSolvedVariables()
		{
			app = NewApp();
			OfficeFolder cmd = AddFolder("cmd", PostActionType.Delete);
			string cmdOut = Path.Combine(root, "cmd.txt");
			cmd.PostExecution.PostExecutionType = PostExecutionType.PostExecution;
			cmd.PostExecution.ProcessPath = "/bin/sh";
			// Expected output is "a <pdf path> No": the file name without extension, and "No" for
			// %ERROR% when nothing failed.
			cmd.PostExecution.ProcessCommandLine = "-c \"echo %SRC_FILENAME% %DST_FILEPATH% %ERROR% > '" + cmdOut + "'\"";
			Png(cmd.InputFolder, "a.png");

			// A folder name that a command interpreter would split; the batch outlives its timeout.
			OfficeFolder bat = AddFolder("b&w bat", PostActionType.Delete);
			string batOut = Path.Combine(root, "bat.txt");
			string template = Path.Combine(root, "template.sh");
			// Sleeps past the 1 s timeout and writes only if its own file still exists at "$0".
			// The write goes through ".tmp" and mv, so the poll below never reads half a file.
			File.WriteAllText(template, "#!/bin/sh\nsleep 2\n[ -f \"$0\" ] && echo \"$1\" > '" + batOut + ".tmp' && mv '" + batOut + ".tmp' '" + batOut + "'\n");
			bat.PostExecution.Timeout = 1;
			// The template must be executable.
			Process.Start("chmod", "+x " + template).WaitForExit();
			bat.PostExecution.PostExecutionType = PostExecutionType.PostExecutionCommand;
			bat.PostExecution.BatchTemplatePath = template;
			bat.PostExecution.BatchFileAction = BatchFileAction.MoveToDestination;
			Png(bat.InputFolder, "b.png");

			Run(2);

			Assert.Equal("a " + Path.Combine(cmd.OutputFolder, "a.pdf") + " No", File.ReadAllText(cmdOut).Trim());
			Stopwatch w = Stopwatch.StartNew();
			while (!File.Exists(batOut) && w.Elapsed.TotalSeconds < 10)
				Thread.Sleep(100);
			// The first argument arrives as one piece despite the '&' and the space.
			Assert.Equal("b&w bat-in", File.ReadAllText(batOut).Trim());
			// The generated batch is named "POST_" plus the folder name, and is moved to the
			// output folder.
			Assert.True(File.Exists(Path.Combine(bat.OutputFolder, "POST_b&w bat.sh")));
		}

		[Fact]
		public void CSharpAndVBNetScriptsBeforeConversionSkipItWithTheirOwnResult()
		{
			// Scripts are compiled with the evidence of the program's entry assembly, which the
			// test runner's domain lacks: the job runs in a domain that has run a program.
			string host = Path.Combine(root, "host.exe");
			CompilerParameters options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = host };
			Assert.False(CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(options, "class Host { static void Main() { } }").Errors.HasErrors);
			// A new domain with the same setup. ExecuteAssembly makes host.exe its entry assembly.
			AppDomain domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				domain.ExecuteAssembly(host);
				// Static, so no test instance has to cross domains. RunScripts creates its own
				// instance, with its own root, inside the new domain.
				domain.DoCallBack(RunScripts);
			}
			finally
			{
				// Unloads the domain and its assemblies even when the scripts fail.
				AppDomain.Unload(domain);
			}
		}

		static void RunScripts()
		{
			using (Office2PDFTests test = new Office2PDFTests())
			{
				try
				{
					test.ScriptsBeforeConversion();
				}
				catch (Exception e)
				{
					// xunit's exceptions can't leave the domain; their text and the log can.
					throw new Exception(e.Message + Environment.NewLine + test.Log());
				}
			}
		}

		void ScriptsBeforeConversion()
		{
			// Scripts reference Office2PDF.dll and NETCommon*.dll by name, from the program's folder.
			Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			app = NewApp();
			OfficeFolder cs = AddFolder("cs", PostActionType.Delete);
			cs.ScriptBefore.Type = ScriptType.CSharp;
			cs.ScriptBefore.Body = "public void Run(Office2PDF.Scripting.ScriptContext c) {\n"
				+ " c.DestinationFile = System.IO.Path.Combine(\"" + root + "\", \"cs.txt\");\n"
				+ " System.IO.File.WriteAllText(c.DestinationFile, \"cs \" + System.IO.Path.GetFileName(c.FilePath));\n"
				+ " c.DestinationFileExt = \"txt\";\n c.SkipConversion = true;\n}";
			OfficeFolder vb = AddFolder("vb", PostActionType.Delete);
			vb.ScriptBefore.Type = ScriptType.VBNET;
			vb.ScriptBefore.Body = "Public Sub Run(c As Office2PDF.Scripting.ScriptContext)\n"
				+ " c.DestinationFile = System.IO.Path.Combine(\"" + root + "\", \"vb.txt\")\n"
				+ " System.IO.File.WriteAllText(c.DestinationFile, \"vb \" & System.IO.Path.GetFileName(c.FilePath))\n"
				+ " c.DestinationFileExt = \"txt\"\n c.SkipConversion = True\nEnd Sub";
			foreach (OfficeFolder f in new[] { cs, vb })
			{
				f.ScriptBefore.Enabled = true;
				Png(f.InputFolder, "a.png");
			}

			// Longer limit, since two scripts are compiled first.
			Run(2, 120);

			Assert.Equal("cs a.png", File.ReadAllText(Path.Combine(cs.OutputFolder, "a.txt")));
			Assert.Equal("vb a.png", File.ReadAllText(Path.Combine(vb.OutputFolder, "a.txt")));
			// The Delete post action still removes the source when conversion was skipped.
			Assert.False(File.Exists(Path.Combine(cs.InputFolder, "a.png")));
		}

		[Fact]
		public void ANotificationMailWithThePdfAttachedReachesTheSmtpServer()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			string received = null;
			// Background thread, so a client that never connects cannot keep the process alive.
			// "received" is read only after Join.
			Thread server = new Thread(() => received = Smtp(listener)) { IsBackground = true };
			server.Start();
			try
			{
				app = NewApp();
				OfficeFolder f = AddFolder("mail", PostActionType.Delete);
				f.SendEmail = true;
				f.SmtpSettings.Server = "127.0.0.1";
				f.SmtpSettings.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
				f.SmtpSettings.SenderAddress = "o2p@example.org";
				f.EmailSettings.To = "a@example.org;b@example.org";
				f.EmailSettings.Subject = "Converted %SRC_FILENAME%";
				f.EmailSettings.Body = "Errors: %ERROR%";
				Png(f.InputFolder, "a.png");

				Run(1);

				Assert.True(server.Join(10000));
			}
			finally
			{
				listener.Stop();
			}
			// Seeing the second address shows that To is split at ';'.
			Assert.Contains("RCPT TO:<b@example.org>", received);
			Assert.Contains("Subject: Converted a.png", received);
			Assert.Contains("Errors: No", received);
			// Header case is not fixed, so match without case.
			Assert.Matches("(?i)content-disposition: attachment;[^\r\n]*a\\.pdf", received);
		}

		/// <summary>
		/// A minimal SMTP server for one session: accepts every command and returns the dialogue.
		/// </summary>
		static string Smtp(TcpListener listener)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
				StringBuilder all = new StringBuilder();
				bool data = false;
				// The server speaks first with the 220 greeting.
				writer.WriteLine("220 localhost");
				// Ends on QUIT or when the client closes the connection.
				for (string line; (line = reader.ReadLine()) != null; )
				{
					all.AppendLine(line);
					string command = line.ToUpperInvariant();
					if (data)
					{
						// Inside DATA, only a lone "." ends the message. Other lines get no reply.
						if (line == ".")
						{
							data = false;
							writer.WriteLine("250 OK");
						}
					}
					else if (command.StartsWith("DATA"))
					{
						data = true;
						writer.WriteLine("354 Go on");
					}
					else if (command.StartsWith("QUIT"))
					{
						writer.WriteLine("221 Bye");
						break;
					}
					else
						writer.WriteLine("250 OK");
				}
				return all.ToString();
			}
		}

		/// <summary>
		/// Runs show, and act once on the dialog of that name that show opens modally; a message box
		/// opened meanwhile is closed and counted.
		/// </summary>
		static void WithDialog(string name, Action<Form> act, Action onMessageBox, Action show)
		{
			// Two timers: a timer does not tick again while its own handler runs, and act waits
			// inside the message boxes it causes.
			System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 200 };
			boxes.Tick += delegate
			{
				Form box = System.Windows.Forms.Application.OpenForms.Cast<Form>()
					.FirstOrDefault(x => x.GetType().DeclaringType == typeof(MessageBox));
				if (box != null)
				{
					onMessageBox();
					box.Close();
				}
			};
			System.Windows.Forms.Timer dialog = new System.Windows.Forms.Timer { Interval = 200 };
			dialog.Tick += delegate
			{
				Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Name == name);
				if (form == null)
					return;
				// Stopped first so act runs only once. Message boxes are watched only while act
				// runs.
				dialog.Stop();
				boxes.Start();
				act(form);
				boxes.Stop();
			};
			dialog.Start();
			try
			{
				show();
			}
			finally
			{
				dialog.Dispose();
				boxes.Dispose();
			}
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			// Searches nested controls. Throws unless exactly one control has that name.
			return (T)form.Controls.Find(name, true).Single();
		}

		[Fact]
		public void AFolderAddedInTheDialogIsCheckedSavedAndLoadedWithTheSettingsAndAssociations()
		{
			app = NewApp();
			OfficeFolder taken = AddFolder("taken", PostActionType.Delete);
			OfficeFolderListControl list = new OfficeFolderListControl();
			list.Init(app);
			int warnings = 0;
			bool keptOpen = false;
			string input = Dir("new-in");
			OfficeFolder added = null;
			WithDialog("FolderForm", form =>
			{
				Find<TextBox>(form, "txtName").Text = "new";
				Find<TextBox>(form, "txtInput").Text = taken.InputFolder;
				Find<TextBox>(form, "txtOutput").Text = Dir("new-out");
				Find<TextBox>(form, "txtError").Text = Dir("new-err");
				CheckedListBox types = Find<CheckedListBox>(form, "lstFilter");
				types.SetItemChecked(types.Items.IndexOf("PNG"), true);
				// The input folder is already used by "taken", so this OK must raise one warning
				// box and keep the form open.
				Find<Button>(form, "btnOK").PerformClick();
				keptOpen = form.Visible && form.DialogResult == DialogResult.None;
				Find<TextBox>(form, "txtInput").Text = input;
				Find<Button>(form, "btnOK").PerformClick();
			}, () => warnings++, () => added = list.AddNewFolder());

			Assert.True(keptOpen);
			Assert.Equal(1, warnings);
			Assert.NotNull(added);
			// Set after the dialog, so the save below has to write these as well.
			app.Config.TrackingType = 1;
			app.Config.MaxFilesRead = 7;
			app.EngineManager.Associations.Add(new PdfConverterEngineAssociation("txt", "OfficeOLE"));
			app.SaveConfig();

			// A fresh Application on the same file reads back what SaveConfig wrote.
			Office2PDF.Application loaded = new Office2PDF.Application(Path.Combine(root, "Office2PDFA.xml"));
			Assert.Equal(new[] { "taken", "new" }, loaded.Folders.Select(x => x.Name));
			OfficeFolder f = loaded.Folders[1];
			Assert.Equal(input, f.InputFolder);
			Assert.Contains("PNG", f.Filter.Split(','));
			Assert.Empty(f.AssemblyReferences);
			Assert.Equal(1, loaded.Config.TrackingType);
			Assert.Equal(7, loaded.Config.MaxFilesRead);
			Assert.Equal(root, loaded.Config.LogFileFolder);
			Assert.True(loaded.EngineManager.Associations.Contains("txt"));
		}

		[Fact]
		public void EditingTheSelectedFolderInTheDialogChangesItInPlace()
		{
			app = NewApp();
			OfficeFolder f = AddFolder("old", PostActionType.Delete);
			f.EmailSettings.To = "a@example.org";
			OfficeFolderListControl list = new OfficeFolderListControl();
			list.Init(app);
			using (Form window = new Form())
			{
				window.Controls.Add(list);
				window.Show();
				// EditSelectedFolder edits the selected row.
				list.Rows[0].Selected = true;
				WithDialog("FolderForm", form =>
				{
					Find<TextBox>(form, "txtName").Text = "renamed";
					Find<Button>(form, "btnOK").PerformClick();
				}, () => { }, list.EditSelectedFolder);
			}

			// The same object, edited in place. Fields the dialog did not touch, such as the mail
			// address, stay.
			Assert.Same(f, app.Folders.Single());
			Assert.Equal("renamed", f.Name);
			Assert.Equal("a@example.org", f.EmailSettings.To);
		}

		[Fact]
		public void TheSettingsClearButtonDeletesTheLog()
		{
			app = NewApp();
			string log = Path.Combine(root, "conversion.log");
			File.WriteAllText(log, "old");
			WithDialog("SettingsForm", form =>
			{
				Find<Button>(form, "btnClearLog").PerformClick();
				// Cancel after Clear: the log must already be deleted by the button itself.
				Find<Button>(form, "btnCancel").PerformClick();
			}, () => { }, app.UI.ShowSettings);

			Assert.False(File.Exists(log));
		}
	}
}
