using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Office2PDF;
using Office2PDF.UI;

namespace Tests
{
    public class ProgramsTests
    {
        static string NewRoot()
        {
            string root = Path.Combine(Path.GetTempPath(), "o2p-programs-" + Guid.NewGuid().ToString("N"));
            foreach (string sub in new string[] { "in", "out", "err" })
                Directory.CreateDirectory(Path.Combine(root, sub));
            return root;
        }

        static void DropImage(string root)
        {
            using (Bitmap image = new Bitmap(40, 30))
                image.Save(Path.Combine(root, "in", "scan.png"), ImageFormat.Png);
        }

        /// <summary>
        /// Pumps messages until the condition holds, for at most a minute.
        /// </summary>
        static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition() && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
            }
            // The condition is checked once more, so one that turns true right at the deadline
            // still counts.
            return condition();
        }

        static T Field<T>(object owner, string name)
        {
            // GetField finds only private fields declared on the runtime type itself; a wrong name
            // yields null and the cast or GetValue throws.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Clicks Add Folder and fills the dialog it opens as a user would, then presses OK. Any
        /// other dialog (a warning about the fields) is closed, so the folder is then not added.
        /// </summary>
        static void AddFolderThroughDialog(MainForm window, string root)
        {
            bool filled = false;
            EventHandler fill = delegate
            {
                // The last visible modal form is the dialog opened most recently.
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (form == null)
                    return;
                // After the first fill, every later dialog is closed, including a second
                // FolderForm, so a rejected entry cannot loop forever.
                if (filled || !(form is FolderForm))
                {
                    form.Close();
                    return;
                }
                filled = true;
                form.Controls.Find("txtName", true)[0].Text = "Scans";
                form.Controls.Find("txtInput", true)[0].Text = Path.Combine(root, "in");
                form.Controls.Find("txtOutput", true)[0].Text = Path.Combine(root, "out");
                form.Controls.Find("txtError", true)[0].Text = Path.Combine(root, "err");
                CheckedListBox types = (CheckedListBox)form.Controls.Find("lstFilter", true)[0];
                for (int i = 0; i < types.Items.Count; i++)
                    types.SetItemChecked(i, (string)types.Items[i] == "PNG");
                ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            // Clicking Add Folder opens a modal dialog that blocks until closed; Idle fires inside
            // that dialog's message loop, where the dialog can be filled.
            System.Windows.Forms.Application.Idle += fill;
            try
            {
                Field<ToolStripButton>(window, "btnAddFolder").PerformClick();
            }
            finally
            {
                // Removed in finally so later Idle events never touch another test's forms.
                System.Windows.Forms.Application.Idle -= fill;
            }
        }

        [Fact]
        public void MainWindowConvertsADroppedFileOfAFolderAddedThroughItsDialog()
        {
            string root = NewRoot();
            // Taken before the window exists, so the test's own context can be put back.
            SynchronizationContext context = SynchronizationContext.Current;
            Office2PDF.Application.IsService = false;
            using (Office2PDF.Application app = new Office2PDF.Application(Path.Combine(root, "Office2PDFA.xml")))
            using (MainForm window = new MainForm(app))
            {
                window.Show();
                AddFolderThroughDialog(window, root);
                // Mono's window put a WinForms context here, which posts to the thread that made the
                // process's first one: maybe an earlier test's, which pumps no more.
                SynchronizationContext.SetSynchronizationContext(context);
                Assert.Equal(Path.Combine(root, "in"), Assert.Single(app.Folders).InputFolder);

                Field<ToolStripButton>(window, "btnStart").PerformClick();
                DropImage(root);
                ToolStripStatusLabel status = Field<ToolStripStatusLabel>(window, "labelStatus");
                bool converted = WaitFor(() => File.Exists(Path.Combine(root, "out", "scan.pdf"))
                    && status.Text.Contains("Succeeded: 1."));
                // Stopped before asserting, so a failed assertion does not leave conversions
                // running.
                app.Stop(5);
                window.Hide();
                Assert.True(converted, status.Text);
                // A successful conversion removes the source file from the input folder.
                Assert.False(File.Exists(Path.Combine(root, "in", "scan.png")));
            }
        }

        [Fact]
        public void ServicePublishesItsStatisticsOverTcp()
        {
            string root = NewRoot();
            // The service reads the settings beside the program; a user's own are put back after.
            string config = Path.Combine(NETCommon.Shell.Folders.GetCurrentProcessFolder(), "Office2PDFA.xml");
            string users = File.Exists(config) ? File.ReadAllText(config) : null;
            // Deleting a missing file does not throw; the service then starts from only the folder
            // set up below.
            File.Delete(config);
            using (Office2PDF.Application setup = new Office2PDF.Application(config))
            {
                OfficeFolder folder = new OfficeFolder();
                folder.Name = "Scans";
                folder.InputFolder = Path.Combine(root, "in");
                folder.OutputFolder = Path.Combine(root, "out");
                folder.ErrorFolder = Path.Combine(root, "err");
                folder.Filter = "PNG";
                folder.AssemblyReferences = new string[0];
                setup.Folders.Add(folder);
            }
            try
            {
                Office2PDF.Application.StartService();
                DropImage(root);
                int queue = 0, processed = 0, errors = 0;
                string current;
                Office2PDFObject remote = Office2PDF.Application.Current.GetRemoteObject();
                // A transparent proxy shows the statistics travel over remoting, not through a
                // direct in-process object.
                Assert.True(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(remote));
                Assert.True(WaitFor(delegate
                {
                    remote.GetStatistics(out queue, out processed, out errors, out current);
                    // The out values are set on every call; only the processed count decides.
                    return processed >= 1;
                }));
                Assert.True(File.Exists(Path.Combine(root, "out", "scan.pdf")));
            }
            finally
            {
                // The user's settings are restored even when the test fails.
                if (users != null)
                    File.WriteAllText(config, users);
                else
                    File.Delete(config);
                Office2PDF.Application.StopService();
                // Frees the port for a service started after the test.
                IChannel tcp = ChannelServices.GetChannel("tcp");
                if (tcp != null)
                    ChannelServices.UnregisterChannel(tcp);
            }
        }
    }
}
