using System.Windows.Forms;

namespace NETCommon.UI.Forms
{
	/// <summary>
	/// Dialog with an OK and a Cancel button. The buttons call OnOK / OnCancel; the base versions set
	/// DialogResult and close. Closing the window otherwise counts as Cancel.
	/// </summary>
	public class BaseDialogForm : Form
	{
		protected Button btnOK;
		protected Button btnCancel;
		private bool resultGiven;
		private bool inClosing;

		public BaseDialogForm()
		{
			this.SuspendLayout();
			this.btnOK = AddButton("btnOK", "OK", 216, 0);
			this.btnOK.Click += delegate { OnOK(); };
			this.btnCancel = AddButton("btnCancel", "Cancel", 297, 1);
			this.btnCancel.Click += delegate { OnCancel(); };
			this.ClientSize = new System.Drawing.Size(384, 272);
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private Button AddButton(string name, string text, int x, int tabIndex)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = text;
			button.SetBounds(x, 237, 75, 23);
			button.TabIndex = tabIndex;
			this.Controls.Add(button);
			return button;
		}

		protected override void OnLoad(System.EventArgs e)
		{
			// Anchored only now, so the positions the derived form gives them stay relative to its
			// final size.
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			base.OnLoad(e);
		}

		protected virtual void OnOK()
		{
			Finish(DialogResult.OK);
		}

		protected virtual void OnCancel()
		{
			Finish(DialogResult.Cancel);
		}

		private void Finish(DialogResult result)
		{
			this.resultGiven = true;
			this.DialogResult = result;
			if (!this.Modal && !this.inClosing)
				this.Close();
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!this.resultGiven && e.CloseReason == CloseReason.UserClosing)
			{
				this.inClosing = true;
				OnCancel();
				this.inClosing = false;
				// A derived OnCancel that did not call the base keeps the dialog open.
				if (!this.resultGiven)
					e.Cancel = true;
			}
			base.OnFormClosing(e);
		}
	}
}
