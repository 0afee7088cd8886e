using System;
using System.Windows.Forms;
using NETCommon.UI.Utils;
using NETCommon.Shell;
using System.IO;

namespace Office2PDF.UI
{
	public partial class PostExecution2Control : UserControl
	{
		public PostExecution2Control()
		{
			InitializeComponent();
			// Starts on the first action so a new configuration never saves an index of -1.
			cmbBatchAction.SelectedIndex = 0;
			}

		public void LoadFrom(PostExecution pe)
		{
			txtBatchTemplate.Text = pe.BatchTemplatePath;
			txtBatchFileNameTemplate.Text = pe.BatchTemplateFileName;
			txtCommandLine.Text = pe.BatchCommandLine;
			// The combo index is the enum value, so the item order in the designer must match
			// BatchFileAction.
			cmbBatchAction.SelectedIndex = (int)pe.BatchFileAction;
			}

		public void SaveTo(PostExecution pe)
		{
			pe.BatchTemplatePath = txtBatchTemplate.Text.Trim();
			pe.BatchTemplateFileName = txtBatchFileNameTemplate.Text.Trim();
			pe.BatchCommandLine = txtCommandLine.Text.Trim();
			pe.BatchFileAction = (BatchFileAction)cmbBatchAction.SelectedIndex;
			}

		public bool ValidateConfig()
		{
			string s = txtBatchTemplate.Text.Trim();
			if (string.IsNullOrEmpty(s))
			{
				AppMessageBox.DisplayWarning("Please select a batch template file");
				txtBatchTemplate.Focus();
				return false;
				}

			// Only the template path must exist; the command line may be empty.
			if (!FileName.SafeFileExists(s))
			{
				AppMessageBox.DisplayWarning("Cannot access the batch template file");
				txtBatchTemplate.Focus();
				return false;
				}

			s = txtBatchFileNameTemplate.Text.Trim();
			if (string.IsNullOrEmpty(s))
			{
				AppMessageBox.DisplayWarning("Please specify the filename template for the batch file");
				txtBatchFileNameTemplate.Focus();
				return false;
				}

			return true;
			}

		private void btnEditBatchTemplate_Click(object sender, EventArgs e)
		{
			string s = txtBatchTemplate.Text.Trim();
			// Does nothing when no readable template is set, instead of creating a file.
			if (string.IsNullOrEmpty(s) || !FileName.SafeFileExists(s))
				return;

			using (BatchEditorForm frm = new BatchEditorForm(File.ReadAllLines(s)))
			{
				if (frm.ShowDialog() != DialogResult.OK)
					return;

				// Overwrites the template in place as soon as the editor returns OK.
				File.WriteAllLines(s, frm.Result);
			}
			}
		}
	}
