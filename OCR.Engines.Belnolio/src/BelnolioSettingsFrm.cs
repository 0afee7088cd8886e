using System;
using System.Windows.Forms;

namespace OCR.Engines.Belnolio
{
	/// <summary>
	/// Edits BelnolioSettings: the PDF security, compression and metadata (left out when
	/// HidePdfSettings is set) and the general part. The values go into the settings on OK only.
	/// </summary>
	internal class BelnolioSettingsFrm : NETCommon.UI.Forms.BaseDialogForm
	{
		private readonly BelnolioSettings settings;
		private readonly CheckBox chkEncrypt = new CheckBox();
		private readonly TextBox txtUserPassword = new TextBox();
		private readonly TextBox txtOwnerPassword = new TextBox();
		private readonly NumericUpDown updChanges = new NumericUpDown();
		private readonly NumericUpDown updPrinting = new NumericUpDown();
		private readonly CheckBox chkCopyExtract = new CheckBox();
		private readonly CheckBox chkCompressText = new CheckBox();
		private readonly CheckBox chkASCII85 = new CheckBox();
		private readonly NumericUpDown updMonoComp = new NumericUpDown();
		private readonly TextBox txtTitle = new TextBox();
		private readonly TextBox txtSubject = new TextBox();
		private readonly TextBox txtAuthor = new TextBox();
		private readonly TextBox txtKeywords = new TextBox();
		private readonly CheckBox chkPdfa1b = new CheckBox();
		private readonly TextBox txtOcrPath = new TextBox();
		private readonly NumericUpDown updTimeout = new NumericUpDown();
		private readonly ComboBox cmbLanguage = new ComboBox();

		public BelnolioSettingsFrm(BelnolioSettings settings)
		{
			this.settings = settings;
			this.Text = "Belnolio OCR Settings";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			// All three get a maximum of 9. Minimum stays at the NumericUpDown default of 0.
			updChanges.Maximum = updPrinting.Maximum = updMonoComp.Maximum = 9;
			// The 1–600 range matches the clamp applied when the value is loaded below.
			updTimeout.Minimum = 1;
			updTimeout.Maximum = 600;
			// DropDownList allows only entries from langNames, so SelectedItem is never free text.
			cmbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbLanguage.Items.AddRange(BelnolioSettings.langNames);

			int y = 12;
			// When hidden, the PDF controls are still filled below and written back on OK. The
			// loaded values therefore survive unchanged.
			if (!BelnolioSettings.HidePdfSettings)
			{
				GroupBox pdf = new GroupBox();
				pdf.Text = "PDF";
				int py = 20;
				AddRow(pdf, null, chkEncrypt, "Encrypt the PDF", ref py);
				AddRow(pdf, "User password:", txtUserPassword, null, ref py);
				AddRow(pdf, "Owner password:", txtOwnerPassword, null, ref py);
				AddRow(pdf, "Changes allowed:", updChanges, null, ref py);
				AddRow(pdf, "Printing:", updPrinting, null, ref py);
				AddRow(pdf, null, chkCopyExtract, "Allow copying and extracting content", ref py);
				AddRow(pdf, null, chkCompressText, "Compress text", ref py);
				AddRow(pdf, null, chkASCII85, "ASCII85 encoding", ref py);
				AddRow(pdf, "Monochrome image compression:", updMonoComp, null, ref py);
				AddRow(pdf, "Title:", txtTitle, null, ref py);
				AddRow(pdf, "Subject:", txtSubject, null, ref py);
				AddRow(pdf, "Author:", txtAuthor, null, ref py);
				AddRow(pdf, "Keywords:", txtKeywords, null, ref py);
				AddRow(pdf, null, chkPdfa1b, "PDF/A-1b", ref py);
				// py already points past the last row, so 4 px is left as the bottom margin.
				pdf.SetBounds(12, y, 420, py + 4);
				this.Controls.Add(pdf);
				y += pdf.Height + 8;
			}
			AddRow(this, "OCR program:", txtOcrPath, null, ref y);
			AddRow(this, "Timeout (minutes):", updTimeout, null, ref y);
			AddRow(this, "Language:", cmbLanguage, null, ref y);
			// Leaves 40 px under the last row for the OK and Cancel buttons placed at y + 8.
			this.ClientSize = new System.Drawing.Size(444, y + 40);
			btnOK.Location = new System.Drawing.Point(276, y + 8);
			btnCancel.Location = new System.Drawing.Point(357, y + 8);

			chkEncrypt.Checked = settings.Encrypt;
			txtUserPassword.Text = settings.UserPassword;
			txtOwnerPassword.Text = settings.OwnerPassword;
			// Clamped first because NumericUpDown.Value throws outside Minimum to Maximum. For
			// example, ChangesAllowed 12 shows as 9, and OK then saves 9.
			updChanges.Value = Math.Max(0, Math.Min(9, settings.ChangesAllowed));
			updPrinting.Value = Math.Max(0, Math.Min(9, settings.Printing));
			chkCopyExtract.Checked = settings.ContentCopyExtract;
			chkCompressText.Checked = settings.CompressText;
			chkASCII85.Checked = settings.ASCII85Encoding;
			updMonoComp.Value = Math.Max(0, Math.Min(9, settings.MonoImageCompression));
			txtTitle.Text = settings.Title;
			txtSubject.Text = settings.Subject;
			txtAuthor.Text = settings.Author;
			txtKeywords.Text = settings.Keywords;
			chkPdfa1b.Checked = settings.Pdfa1b;
			// A null OcrPath shows as an empty box and is saved back as "" on OK.
			txtOcrPath.Text = settings.OcrPath;
			updTimeout.Value = Math.Max(1, Math.Min(600, settings.Timeout));
			// FindIndex gives -1 for an unknown name, and Math.Max turns that into 0, the first
			// entry.
			cmbLanguage.SelectedIndex = Math.Max(0, Array.FindIndex(BelnolioSettings.langNames,
				n => string.Equals(n, settings.Language, StringComparison.OrdinalIgnoreCase)));
		}

		/// <summary>
		/// One row: a label on the left and the control beside it, or the control alone with its
		/// own text.
		/// </summary>
		private static void AddRow(Control parent, string label, Control c, string text, ref int y)
		{
			if (label != null)
			{
				Label l = new Label();
				l.Text = label;
				l.SetBounds(12, y + 3, 190, 17);
				parent.Controls.Add(l);
				// The label column is 190 px wide, and the control starts 4 px after it at x 206.
				c.SetBounds(206, y, 200, 21);
			}
			else
			{
				c.Text = text;
				c.SetBounds(12, y, 394, 21);
			}
			parent.Controls.Add(c);
			// Each row takes 25 px: 21 for the control and 4 of gap.
			y += 25;
		}

		protected override void OnOK()
		{
			settings.Encrypt = chkEncrypt.Checked;
			settings.UserPassword = txtUserPassword.Text;
			settings.OwnerPassword = txtOwnerPassword.Text;
			settings.ChangesAllowed = (int)updChanges.Value;
			settings.Printing = (int)updPrinting.Value;
			settings.ContentCopyExtract = chkCopyExtract.Checked;
			settings.CompressText = chkCompressText.Checked;
			settings.ASCII85Encoding = chkASCII85.Checked;
			settings.MonoImageCompression = (int)updMonoComp.Value;
			settings.Title = txtTitle.Text;
			settings.Subject = txtSubject.Text;
			settings.Author = txtAuthor.Text;
			settings.Keywords = txtKeywords.Text;
			settings.Pdfa1b = chkPdfa1b.Checked;
			settings.OcrPath = txtOcrPath.Text;
			settings.Timeout = (int)updTimeout.Value;
			// The items came from langNames, so the cast never fails while an item is selected.
			settings.Language = (string)cmbLanguage.SelectedItem;
			base.OnOK();
		}
	}
}
