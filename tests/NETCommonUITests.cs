using System.IO;
using System.Windows.Forms;
using Xunit;
using NETCommon;
using NETCommon.UI.Forms;

namespace Tests
{
	public class NETCommonUITests
	{
		[Fact]
		public void VariableReplacesTheSelectionAndLeavesTheCaretAfterIt()
		{
			using (TextBox box = new TextBox())
			using (VariableExtension ve = new VariableExtension())
			{
				box.Text = "log-x.txt";
				// Selects "-x", the two characters at index 3.
				box.Select(3, 2);
				ve.TextBox = box;
				ve.InsertVariable("DATE");
				Assert.Equal("log%DATE%.txt", box.Text);
				// Caret after the inserted text: 3 + "%DATE%".Length = 3 + 6 = 9.
				Assert.Equal(9, box.SelectionStart);
				Assert.Equal(0, box.SelectionLength);
			}
		}

		[Fact]
		public void BrowseOpensAFolderOrAFileDialogByType()
		{
			// Without the trailing separator, so it compares equal to SelectedPath.
			string dir = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar);
			using (TextBox box = new TextBox())
			using (FileFolderBrowserExtension ext = new FileFolderBrowserExtension())
			{
				ext.TextBox = box;
				box.Text = dir;
				ext.Type = FileFolderBrowserExtensionType.Folder;
				FolderBrowserDialog folder = Assert.IsType<FolderBrowserDialog>(ext.CreateDialog());
				Assert.Equal(dir, folder.SelectedPath);

				// The file dialog splits this text into InitialDirectory (dir) and FileName
				// ("run.cmd").
				box.Text = Path.Combine(dir, "run.cmd");
				ext.Type = FileFolderBrowserExtensionType.File;
				ext.Filter = "Command Files|*.bat;*.cmd;";
				OpenFileDialog file = Assert.IsType<OpenFileDialog>(ext.CreateDialog());
				Assert.Equal("Command Files|*.bat;*.cmd;", file.Filter);
				Assert.Equal(dir, file.InitialDirectory);
				Assert.Equal("run.cmd", file.FileName);
			}
		}

		class Dialog : BaseDialogForm
		{
			public bool AcceptOK;
			public int Cancels;
			public Button OK { get { return btnOK; } }
			/// <summary>
			/// The dialog closes with OK only when the base OnOK runs.
			/// </summary>
			protected override void OnOK() { if (AcceptOK) base.OnOK(); }
			protected override void OnCancel() { Cancels++; base.OnCancel(); }
		}

		[Fact]
		public void DialogStaysOpenUntilOnOKCallsTheBaseAndAWindowCloseIsACancel()
		{
			using (Dialog d = new Dialog())
			{
				// ShowDialog blocks, so a WinForms timer on the same thread drives the clicks from
				// inside its message loop.
				Timer timer = new Timer();
				timer.Interval = 100;
				int ticks = 0;
				bool openAfterRefusal = false;
				timer.Tick += delegate
				{
					ticks++;
					if (ticks == 1)
						d.OK.PerformClick();    // refused by the derived OnOK
					else if (ticks == 2)
					{
						openAfterRefusal = d.Visible;
						d.AcceptOK = true;
						d.OK.PerformClick();
					}
					else
						d.Close();              // only if OK did not close it
				};
				timer.Start();
				Assert.Equal(DialogResult.OK, d.ShowDialog());
				timer.Stop();
				Assert.True(openAfterRefusal);
				// Closing with OK must not count as a cancel.
				Assert.Equal(0, d.Cancels);
			}
			using (Dialog d = new Dialog())
			{
				d.Show();
				// Closing the window without OK goes through OnCancel once and leaves DialogResult
				// at Cancel.
				d.Close();
				Assert.Equal(1, d.Cancels);
				Assert.Equal(DialogResult.Cancel, d.DialogResult);
			}
		}
	}
}
