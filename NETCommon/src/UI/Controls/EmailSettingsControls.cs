using System.Collections.Generic;
using System.Windows.Forms;
using NETCommon.Mail;

namespace NETCommon.UI.Controls
{
	/// <summary>
	/// Edits the recipients, subject and body of a notification mail; subject and body offer the
	/// variables through a "[...]" button each.
	/// </summary>
	public class EmailSettingsControls : UserControl
	{
		private TextBox txtTo;
		private TextBox txtCc;
		private TextBox txtBcc;
		private TextBox txtSubject;
		private TextBox txtBody;
		private VariableExtension veSubject = new VariableExtension();
		private VariableExtension veBody = new VariableExtension();
		private List<string> variables = new List<string>(new string[] { "DATE", "TIME", "WSNAME", "NTUSER" });

		public EmailSettingsControls()
		{
			this.Size = new System.Drawing.Size(460, 311);
			txtTo = Fields.Add(this, "To:", 0, new TextBox(), 0);
			txtCc = Fields.Add(this, "Cc:", 1, new TextBox(), 0);
			txtBcc = Fields.Add(this, "Bcc:", 2, new TextBox(), 0);
			txtSubject = Fields.Add(this, "Subject:", 3, new TextBox(), 34);
			txtBody = Fields.Add(this, "Body:", 4, new TextBox(), 34);
			txtBody.Multiline = true;
			txtBody.AcceptsReturn = true;
			txtBody.ScrollBars = ScrollBars.Vertical;
			txtBody.Height = this.Height - txtBody.Top;
			txtBody.Anchor |= AnchorStyles.Bottom;
			Attach(veSubject, txtSubject);
			Attach(veBody, txtBody);
		}

		private void Attach(VariableExtension ve, TextBox textBox)
		{
			Button button = new Button();
			button.Text = "...";
			button.SetBounds(this.Width - 30, textBox.Top - 1, 30, 23);
			button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.Controls.Add(button);
			ve.Button = button;
			ve.TextBox = textBox;
			ve.Variables = variables.ToArray();
		}

		/// <summary>
		/// Offers these variables in subject and body, after the built-in ones.
		/// </summary>
		public void AppendVariables(params string[] names)
		{
			variables.AddRange(names);
			veSubject.Variables = variables.ToArray();
			veBody.Variables = veSubject.Variables;
		}

		public void LoadFrom(EmailSettings s)
		{
			txtTo.Text = s.To;
			txtCc.Text = s.Cc;
			txtBcc.Text = s.Bcc;
			txtSubject.Text = s.Subject;
			txtBody.Text = s.Body;
		}

		public void SaveTo(EmailSettings s)
		{
			s.To = txtTo.Text.Trim();
			s.Cc = txtCc.Text.Trim();
			s.Bcc = txtBcc.Text.Trim();
			s.Subject = txtSubject.Text;
			s.Body = txtBody.Text;
		}
	}
}
