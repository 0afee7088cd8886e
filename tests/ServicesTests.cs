using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using NETCommon.Services;
using PDFAService.Controller;

namespace Tests
{
    // Services live as records of the advapi32 stand-in, in the folder O2P_SCM_DIR names.
    public class ServicesTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "o2p-scm-" + Guid.NewGuid().ToString("N"));

        public ServicesTests()
        {
            Directory.CreateDirectory(folder);
            // The variable is process-wide, so while a test runs every service record is read from
            // and written to this folder.
            Environment.SetEnvironmentVariable("O2P_SCM_DIR", folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("O2P_SCM_DIR", null);
            Directory.Delete(folder, true);
        }

        void AddService(string name, string account, string password)
        {
            // One file per service, with one key=value line each for account and password.
            File.WriteAllText(Path.Combine(folder, name), "account=" + account + "\npassword=" + password + "\n");
        }

        string Password(string name)
        {
            // The first password line wins; a record without one gives null.
            foreach (string line in File.ReadAllLines(Path.Combine(folder, name)))
                if (line.StartsWith("password="))
                    return line.Substring("password=".Length);
            return null;
        }

        [Fact]
        public void DeleteServiceRemovesTheNamedServicesThatExist()
        {
            AddService("Office2PDFASVC", "LocalSystem", "");
            AddService("Other", "LocalSystem", "");

            // The names come padded and quoted, and one does not exist; only the existing named
            // service may disappear, and the missing name must not stop the run.
            Assembly.Load("DeleteService").EntryPoint.Invoke(null, new object[] { new[] { " \"Office2PDFASVC\" ", "Missing" } });

            Assert.False(File.Exists(Path.Combine(folder, "Office2PDFASVC")));
            Assert.True(File.Exists(Path.Combine(folder, "Other")));
        }

        // Shows the dialog as the settings window does, sets it up and presses OK.
        static void ChangeInDialog(Action<Form> setUp)
        {
            // WinForms timers tick on the UI thread, inside the message loop ShowDialog runs.
            Timer press = new Timer { Interval = 100 };
            Timer guard = new Timer { Interval = 5000 };
            using (ServiceAccountForm form = new ServiceAccountForm())
            {
                press.Tick += delegate
                {
                    // Stopped first so a later tick cannot set up and press OK a second time.
                    press.Stop();
                    setUp(form);
                    Find<Button>(form, "btnOK").PerformClick();
                };
                // An error box or a dialog left open fails the test instead of hanging it.
                guard.Tick += delegate
                {
                    guard.Stop();
                    // Copied to an array because closing a form changes OpenForms during the loop.
                    foreach (Form open in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                        open.Close();
                };
                press.Start();
                guard.Start();
                // A dialog closed by the guard returns Cancel, which fails this check.
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                guard.Stop();
            }
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void TheAccountDialogChangesTheServiceToAUserAndBackKeepingThePasswordWhenNoneIsGiven()
        {
            AddService("Office2PDFASVC", "LocalSystem", "");
            bool loadedLocalSystem = false;
            string loadedUser = null, loadedDomain = null;

            ChangeInDialog(form =>
            {
                loadedLocalSystem = Find<RadioButton>(form, "rLocalSystem").Checked;
                Find<RadioButton>(form, "rCustom").Checked = true;
                Find<TextBox>(form, "txtUserName").Text = "bob";
                Find<TextBox>(form, "txtPassword").Text = "secret";
            });
            Assert.True(loadedLocalSystem);
            using (SCM scm = new SCM())
                Assert.Equal(@".\bob", scm.GetServiceAccount("Office2PDFASVC"));
            Assert.Equal("secret", Password("Office2PDFASVC"));

            // Reopened, the dialog shows the account; the password box keeps its placeholder.
            ChangeInDialog(form =>
            {
                loadedUser = Find<TextBox>(form, "txtUserName").Text;
                loadedDomain = Find<TextBox>(form, "txtDomain").Text;
                Find<TextBox>(form, "txtDomain").Text = "DOMAIN";
            });
            Assert.Equal("bob", loadedUser);
            Assert.Equal(".", loadedDomain);
            using (SCM scm = new SCM())
                Assert.Equal(@"DOMAIN\bob", scm.GetServiceAccount("Office2PDFASVC"));
            // The password box was left untouched, so the stored password stays.
            Assert.Equal("secret", Password("Office2PDFASVC"));

            ChangeInDialog(form => Find<RadioButton>(form, "rLocalSystem").Checked = true);
            using (SCM scm = new SCM())
                Assert.Equal("LocalSystem", scm.GetServiceAccount("Office2PDFASVC"));
            // Switching back to LocalSystem clears the stored password.
            Assert.Equal("", Password("Office2PDFASVC"));
        }
    }
}
