/*
 * Dialog that edits an EmailSettings object through an EmailSettingsControls panel, loading it
 * when built and writing changes back only when OK is pressed.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using NETCommon.UI.Forms;
using NETCommon.UI.Controls;
using NETCommon.Mail;

namespace Office2PDF.UI
{
   public class MailMessageForm : BaseDialogForm
   {
      private System.ComponentModel.IContainer components = null;
	  EmailSettings settings;
	  private EmailSettingsControls emailSettings;
	  
		public MailMessageForm(EmailSettings settings)
		{
			InitializeComponent();
			// These names match variables that PostExecution.Execute sets; the control comes from
			// InitializeComponent, so that call must come first.
			emailSettings.AppendVariables("INPUT_FOLDER","SRC_FILEPATH","SRC_FILENAME","DST_FILEPATH","DST_FILENAME","ERROR","ERROR_MESSAGE");
			this.settings = settings;
			this.emailSettings.LoadFrom(this.settings);
		}

		protected override void OnOK()
		{
			// SaveTo writes into the instance given to the constructor, so the caller sees the
			// edits directly.
			this.emailSettings.SaveTo(this.settings);
			base.OnOK ();
		}


      protected override void Dispose( bool disposing )
      {
         if( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      private void InitializeComponent()
      {
			this.emailSettings = new NETCommon.UI.Controls.EmailSettingsControls();
		this.SuspendLayout();
		// 
		// btnCancel
		// 
		this.btnCancel.Location = new System.Drawing.Point(397, 329);
		// 
		// btnOK
		// 
		this.btnOK.Location = new System.Drawing.Point(316, 329);
		// 
		// emailSettings
		// 
		this.emailSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
					| System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right));
		this.emailSettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.emailSettings.Location = new System.Drawing.Point(12, 12);
		this.emailSettings.Name = "emailSettings";
		this.emailSettings.Size = new System.Drawing.Size(460, 311);
		this.emailSettings.TabIndex = 2;
		// 
		// MailMessageForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(484, 364);
		this.Controls.Add(this.emailSettings);
		this.MinimumSize = new System.Drawing.Size(500, 400);
		this.Name = "MailMessageForm";
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = "Email Message";
		this.Controls.SetChildIndex(this.emailSettings, 0);
		this.Controls.SetChildIndex(this.btnOK, 0);
		this.Controls.SetChildIndex(this.btnCancel, 0);
		this.ResumeLayout(false);

      }
   }
}
