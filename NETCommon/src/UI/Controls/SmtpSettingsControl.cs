using System.Windows.Forms;
using NETCommon.Mail;

namespace NETCommon.UI.Controls
{
	/// <summary>
	/// Edits the SMTP server, port, user, password and sender address.
	/// </summary>
	public class SmtpSettingsControl : UserControl
	{
		private TextBox txtServer;
		private NumericUpDown updPort;
		private TextBox txtUser;
		private TextBox txtPassword;
		private TextBox txtSender;

		public SmtpSettingsControl()
		{
			this.Size = new System.Drawing.Size(416, 126);
			updPort = new NumericUpDown();
			updPort.Minimum = 1;
			updPort.Maximum = 65535;
			updPort.Value = 25;
			txtServer = Fields.Add(this, "SMTP server:", 0, new TextBox(), 80);
			updPort.SetBounds(this.Width - 70, 0, 70, 21);
			updPort.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.Controls.Add(updPort);
			txtUser = Fields.Add(this, "User name:", 1, new TextBox(), 0);
			txtPassword = Fields.Add(this, "Password:", 2, new TextBox(), 0);
			txtPassword.UseSystemPasswordChar = true;
			txtSender = Fields.Add(this, "Sender address:", 3, new TextBox(), 0);
		}

		public void LoadFrom(SmtpSettings s)
		{
			txtServer.Text = s.Server;
			if (s.Port >= updPort.Minimum && s.Port <= updPort.Maximum)
				updPort.Value = s.Port;
			txtUser.Text = s.User;
			txtPassword.Text = s.Password;
			txtSender.Text = s.SenderAddress;
		}

		public void SaveTo(SmtpSettings s)
		{
			s.Server = txtServer.Text.Trim();
			s.Port = (int)updPort.Value;
			s.User = txtUser.Text.Trim();
			s.Password = txtPassword.Text;
			s.SenderAddress = txtSender.Text.Trim();
		}
	}
}
