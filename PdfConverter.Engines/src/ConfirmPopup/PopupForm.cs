using System;
using System.Windows.Forms;

namespace ConfirmPopup
{
	/// <summary>
	/// Edits the given popup, or makes a new one when given null; on OK, Popup holds the result.
	/// </summary>
	public class PopupForm : Form
	{
		private Label labelCaption;
		private TextBox txtCaption;
		private Button btnOK;
		private Button btnCancel;

		public PopupForm(Popup popup)
		{
			InitializeComponent();
			Popup = popup ?? new Popup();
			txtCaption.Text = Popup.Caption ?? "";
			// An empty caption would match no window, so OK waits for one.
			btnOK.Enabled = txtCaption.Text.Trim() != "";
			// Checked again on every edit, so clearing the box disables OK once more.
			txtCaption.TextChanged += delegate { btnOK.Enabled = txtCaption.Text.Trim() != ""; };
			btnOK.Click += delegate
			{
				// The caption is stored trimmed; Cancel leaves Popup as it was, including the new
				// one made for a null argument.
				Popup.Caption = txtCaption.Text.Trim();
				DialogResult = DialogResult.OK;
			};
		}

		public Popup Popup { get; private set; }

		private void InitializeComponent()
		{
			this.labelCaption = new System.Windows.Forms.Label();
			this.txtCaption = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelCaption
			// 
			this.labelCaption.AutoSize = true;
			this.labelCaption.Location = new System.Drawing.Point(12, 15);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Text = "Popup title:";
			// 
			// txtCaption
			// 
			this.txtCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtCaption.Location = new System.Drawing.Point(90, 12);
			this.txtCaption.Name = "txtCaption";
			this.txtCaption.Size = new System.Drawing.Size(262, 21);
			this.txtCaption.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(196, 48);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(277, 48);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// PopupForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(364, 83);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtCaption);
			this.Controls.Add(this.labelCaption);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PopupForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Popup";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
