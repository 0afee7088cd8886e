using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using NETCommon;
using NETCommon.Shell;
using NETCommon.UI.Utils;
using Office2PDF.Properties;
using Office2PDF.Scripting;

namespace Office2PDF.UI
{
	/// <summary>
	/// Edits one watched folder, or a new one when the folder is null. The dialog works on a copy,
	/// so Cancel (also after the mail and SMTP dialogs) leaves the folder as it was; OK checks the
	/// fields, keeps the dialog open on a fault, and writes the copy back into the folder.
	/// </summary>
	public class FolderForm : NETCommon.UI.Forms.BaseDialogForm
	{
		private IContainer components = new Container();
		private Application application;
		private OfficeFolder original;
		private OfficeFolder work = new OfficeFolder();

		private TextBox txtName, txtInput, txtOutput, txtError, txtArchive, txtReferences;
		private CheckBox chkEnabled, chkSubfolders, chkDeleteSubfolder, chkSendEmail;
		private CheckedListBox lstFilter;
		private ComboBox cmbPostAction, cmbEmailType;
		private PostExecutionControl postExecution;
		private ScriptBox scriptBefore, scriptAfter;

		/// <summary>
		/// The edited folder; for a new folder it is set only when the dialog ends with OK.
		/// </summary>
		public OfficeFolder Folder { get; private set; }

		public FolderForm(OfficeFolder folder, Application app)
		{
			this.application = app;
			// For a new folder, both original and Folder start as null.
			this.original = this.Folder = folder;
			// The copy is made by an XML round trip, so the dialog writes nothing into the folder
			// before OK.
			if (folder != null)
				work.FromXml(folder.ToXml(ConformanceLevel.Document, true));

			// The controls exist only after InitializeComponent, so it must run before LoadFrom.
			InitializeComponent();
			LoadFrom(work);
		}

		protected override void OnOK()
		{
			string fault = CheckFields();
			if (fault != null)
			{
				AppMessageBox.DisplayWarning(fault);
				return;
			}
			// The post-execution tab is checked after the general fields. A false result keeps the
			// dialog open, and no message is shown here.
			if (!postExecution.ValidateConfig())
				return;

			SaveTo(work);
			// An existing folder is updated in place through XML, so holders of a reference to it
			// see the changes and Folder stays the same object.
			if (original == null)
				this.Folder = work;
			else
				original.FromXml(work.ToXml(ConformanceLevel.Document, true));

			base.OnOK();
		}

		/// <summary>
		/// Returns the first fault of the fields as the message to show, or null when all are
		/// right. The archive folder matters only when sources are moved there.
		/// </summary>
		private string CheckFields()
		{
			if (txtName.Text.Trim().Length == 0)
				return Resources.strFolderNameMisssing;

			string fault = CheckFolder(txtInput, Resources.strInputFolderMissing, Resources.strInputFolderInvalid)
				?? CheckFolder(txtOutput, Resources.strOutputFolderMissing, Resources.strOutputFolderInvalid)
				?? CheckFolder(txtError, string.Format(Resources.strErrorFolderMissing, "Error"),
					string.Format(Resources.strErrorFolderInvalid, "Error"));
			if (fault == null && cmbPostAction.SelectedIndex == (int)PostActionType.MoveToArchive)
				fault = CheckFolder(txtArchive, Resources.strArchiveFolderMissing, Resources.strArchiveFolderInvalid);
			if (fault != null)
				return fault;

			if (lstFilter.CheckedItems.Count == 0)
				return Resources.strFileTypeMissing;

			// Folders are compared by reference, so another folder with the same input path is
			// refused. For a new folder, original is null and any match is refused.
			OfficeFolder other = application.Folders.FindByPath(txtInput.Text.Trim());
			if (other != null && other != original)
				return string.Format(Resources.strFolderPathExists, txtInput.Text.Trim(), other.Name);

			return null;
		}

		private static string CheckFolder(TextBox box, string missing, string invalid)
		{
			string path = box.Text.Trim();
			if (path.Length == 0)
				return missing;
			// The folder must already exist when OK is pressed.
			return FileName.SafeFolderExists(path) ? null : invalid;
		}

		private void LoadFrom(OfficeFolder f)
		{
			txtName.Text = f.Name;
			chkEnabled.Checked = f.Enabled;
			txtInput.Text = f.InputFolder;
			chkSubfolders.Checked = f.Subfolders;
			chkDeleteSubfolder.Checked = f.DeleteSubfolder;
			txtOutput.Text = f.OutputFolder;
			txtError.Text = f.ErrorFolder;
			txtArchive.Text = f.ArchiveFolder;
			// The combo items must follow the order of the PostActionType values. An index outside
			// the items throws ArgumentOutOfRangeException.
			cmbPostAction.SelectedIndex = (int)f.PostAction;

			// The choices are the associated extensions; a filter entry without an engine stays
			// listed so that saving doesn't drop it.
			foreach (string ext in application.GetSupportedExtensions())
				lstFilter.Items.Add(ext.ToUpper());
			// Entries are trimmed and upper-cased, so "doc, xls" checks DOC and XLS, and SaveTo
			// writes them back as "DOC,XLS".
			foreach (string ext in f.Filter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int i = lstFilter.Items.IndexOf(ext.Trim().ToUpper());
				if (i < 0)
					i = lstFilter.Items.Add(ext.Trim().ToUpper());
				lstFilter.SetItemChecked(i, true);
			}

			chkSendEmail.Checked = f.SendEmail;
			// As with the post action, the EmailType order must match the combo items.
			cmbEmailType.SelectedIndex = (int)f.EmailType;
			postExecution.LoadFrom(f.PostExecution);
			scriptBefore.LoadFrom(f.ScriptBefore);
			scriptAfter.LoadFrom(f.ScriptAfter);
			txtReferences.Lines = f.AssemblyReferences;
		}

		private void SaveTo(OfficeFolder f)
		{
			f.Name = txtName.Text.Trim();
			f.Enabled = chkEnabled.Checked;
			f.InputFolder = txtInput.Text.Trim();
			f.Subfolders = chkSubfolders.Checked;
			f.DeleteSubfolder = chkDeleteSubfolder.Checked;
			f.OutputFolder = txtOutput.Text.Trim();
			f.ErrorFolder = txtError.Text.Trim();
			f.ArchiveFolder = txtArchive.Text.Trim();
			f.PostAction = (PostActionType)cmbPostAction.SelectedIndex;

			string[] exts = new string[lstFilter.CheckedItems.Count];
			lstFilter.CheckedItems.CopyTo(exts, 0);
			f.Filter = string.Join(",", exts);

			f.SendEmail = chkSendEmail.Checked;
			f.EmailType = (EmailType)cmbEmailType.SelectedIndex;
			postExecution.SaveTo(f.PostExecution);
			scriptBefore.SaveTo(f.ScriptBefore);
			scriptAfter.SaveTo(f.ScriptAfter);
			// Lines are trimmed and blank ones dropped, so an empty box saves an empty array.
			f.AssemblyReferences = Array.FindAll(Array.ConvertAll(txtReferences.Lines, s => s.Trim()), s => s.Length > 0);
		}

		private void btnMessage_Click(object sender, EventArgs e)
		{
			new MailMessageForm(work.EmailSettings).ShowDialog(this);
		}

		private void btnSmtp_Click(object sender, EventArgs e)
		{
			new SmtpSettingsForm(work.SmtpSettings).ShowDialog(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			TabControl tabs = new TabControl();
			TabPage general = new TabPage("General");
			TabPage mail = new TabPage("Notification");
			TabPage post = new TabPage("Post execution");
			TabPage scripts = new TabPage("Scripts");
			this.SuspendLayout();

			tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabs.SetBounds(12, 12, 470, 420);
			tabs.TabPages.AddRange(new TabPage[] { general, mail, post, scripts });

			// General
			AddLabel(general, "Name:", 10);
			txtName = Add(general, new TextBox(), "txtName", 110, 10, 250);
			chkEnabled = Add(general, new CheckBox(), "chkEnabled", 370, 10, 80);
			chkEnabled.Text = "Enabled";
			txtInput = AddFolderRow(general, "Input folder:", "txtInput", 40);
			chkSubfolders = Add(general, new CheckBox(), "chkSubfolders", 110, 67, 140);
			chkSubfolders.Text = "Include subfolders";
			chkDeleteSubfolder = Add(general, new CheckBox(), "chkDeleteSubfolder", 255, 67, 195);
			chkDeleteSubfolder.Text = "Delete emptied subfolders";
			txtOutput = AddFolderRow(general, "Output folder:", "txtOutput", 95);
			txtError = AddFolderRow(general, "Error folder:", "txtError", 125);
			txtArchive = AddFolderRow(general, "Archive folder:", "txtArchive", 155);
			AddLabel(general, "After conversion:", 185);
			cmbPostAction = AddCombo(general, "cmbPostAction", 110, 185, 300,
				"Delete the source file", "Move the source to the archive folder", "Move the source to the output folder");
			AddLabel(general, "File types:", 215);
			lstFilter = Add(general, new CheckedListBox(), "lstFilter", 110, 215, 335);
			lstFilter.Height = 165;
			lstFilter.MultiColumn = true;
			lstFilter.ColumnWidth = 80;
			lstFilter.CheckOnClick = true;

			// Notification
			chkSendEmail = Add(mail, new CheckBox(), "chkSendEmail", 10, 10, 300);
			chkSendEmail.Text = "Send an e-mail after each file";
			AddLabel(mail, "Send the PDF as:", 40);
			cmbEmailType = AddCombo(mail, "cmbEmailType", 110, 40, 150, "Attachment", "Link");
			Button btnMessage = Add(mail, new Button(), "btnMessage", 110, 75, 120);
			btnMessage.Text = "Message...";
			btnMessage.Click += new EventHandler(btnMessage_Click);
			Button btnSmtp = Add(mail, new Button(), "btnSmtp", 240, 75, 120);
			btnSmtp.Text = "SMTP server...";
			btnSmtp.Click += new EventHandler(btnSmtp_Click);

			// Post execution
			postExecution = Add(post, new PostExecutionControl(), "postExecution", 14, 10, 436);

			// Scripts
			scriptBefore = Add(scripts, new ScriptBox("Script before conversion"), "scriptBefore", 8, 5, 445);
			scriptAfter = Add(scripts, new ScriptBox("Script after conversion"), "scriptAfter", 8, 160, 445);
			AddLabel(scripts, "Assembly references (one a line):", 315);
			txtReferences = Add(scripts, new TextBox(), "txtReferences", 8, 333, 445);
			txtReferences.Multiline = true;
			txtReferences.ScrollBars = ScrollBars.Vertical;
			txtReferences.Height = 55;

			this.btnOK.Location = new Point(326, 440);
			this.btnCancel.Location = new Point(407, 440);
			this.ClientSize = new Size(494, 475);
			this.Controls.Add(tabs);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "FolderForm";
			this.Text = "Monitored Folder";
			this.ResumeLayout(false);
		}

		private static T Add<T>(Control parent, T c, string name, int x, int y, int width) where T : Control
		{
			c.Name = name;
			c.Location = new Point(x, y);
			c.Width = width;
			parent.Controls.Add(c);
			return c;
		}

		private static void AddLabel(Control parent, string text, int y)
		{
			// Labels sit 3 pixels below their row so their text lines up with the control beside
			// them.
			Label label = Add(parent, new Label(), "", 8, y + 3, 100);
			label.AutoSize = true;
			label.Text = text;
		}

		private static ComboBox AddCombo(Control parent, string name, int x, int y, int width, params string[] items)
		{
			ComboBox box = Add(parent, new ComboBox(), name, x, y, width);
			box.DropDownStyle = ComboBoxStyle.DropDownList;
			box.Items.AddRange(items);
			return box;
		}

		private TextBox AddFolderRow(Control parent, string label, string name, int y)
		{
			AddLabel(parent, label, y);
			TextBox box = Add(parent, new TextBox(), name, 110, y, 300);
			Button browse = Add(parent, new Button(), name + "Browse", 415, y - 1, 30);
			browse.Text = "...";
			FileFolderBrowserExtension browser = new FileFolderBrowserExtension();
			browser.Button = browse;
			browser.TextBox = box;
			browser.Filter = "";
			browser.Type = FileFolderBrowserExtensionType.Folder;
			// The browser is added to components so that Dispose releases it with the form.
			components.Add(browser);
			return box;
		}

		/// <summary>
		/// Type, enabled state and body of one folder script; the type combo's index is the
		/// ScriptType value.
		/// </summary>
		private class ScriptBox : GroupBox
		{
			private ComboBox cmbType;
			private CheckBox chkEnabled;
			private TextBox txtBody;

			public ScriptBox(string text)
			{
				this.Text = text;
				this.Height = 150;
				cmbType = AddCombo(this, "cmbType", 10, 18, 120, "C#", "VB.NET", "VBScript");
				chkEnabled = Add(this, new CheckBox(), "chkEnabled", 145, 18, 100);
				chkEnabled.Text = "Enabled";
				txtBody = Add(this, new TextBox(), "txtBody", 10, 45, 425);
				txtBody.Multiline = true;
				txtBody.AcceptsReturn = true;
				txtBody.AcceptsTab = true;
				txtBody.WordWrap = false;
				txtBody.ScrollBars = ScrollBars.Both;
				txtBody.Font = new Font("Courier New", 9F);
				txtBody.Height = 95;
			}

			public void LoadFrom(FolderScript script)
			{
				cmbType.SelectedIndex = (int)script.Type;
				chkEnabled.Checked = script.Enabled;
				txtBody.Text = script.Body;
			}

			public void SaveTo(FolderScript script)
			{
				// The combo index is stored as the ScriptType, so the items must follow its order.
				script.Type = (ScriptType)cmbType.SelectedIndex;
				script.Enabled = chkEnabled.Checked;
				script.Body = txtBody.Text;
			}
		}
	}
}
