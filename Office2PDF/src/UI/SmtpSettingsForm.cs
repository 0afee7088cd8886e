/*
 * Dialog that edits an SmtpSettings object in place. The constructor loads it into the embedded
 * control. OnOK copies the control's values back before closing, and Cancel leaves the object
 * untouched.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Office2PDF.UI
{
  public class SmtpSettingsForm : NETCommon.UI.Forms.BaseDialogForm
  {
    private NETCommon.UI.Controls.SmtpSettingsControl smtpSettingsControl1;
    private NETCommon.Mail.SmtpSettings settings;
 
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
      this.smtpSettingsControl1 = new NETCommon.UI.Controls.SmtpSettingsControl();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(353, 148);
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(272, 148);
      // 
      // smtpSettingsControl1
      // 
      this.smtpSettingsControl1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.smtpSettingsControl1.Location = new System.Drawing.Point(12, 12);
      this.smtpSettingsControl1.Name = "smtpSettingsControl1";
      this.smtpSettingsControl1.Size = new System.Drawing.Size(416, 126);
      this.smtpSettingsControl1.TabIndex = 2;
      // 
      // SmtpSettingsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(440, 183);
      this.Controls.Add(this.smtpSettingsControl1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "SmtpSettingsForm";
      this.Text = "SMTP Server Settings";
      this.Controls.SetChildIndex(this.smtpSettingsControl1, 0);
      this.Controls.SetChildIndex(this.btnOK, 0);
      this.Controls.SetChildIndex(this.btnCancel, 0);
      this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components = null;
    #region Constructor
    public SmtpSettingsForm(NETCommon.Mail.SmtpSettings settings)
    {
      InitializeComponent();
      this.settings = settings;
      this.smtpSettingsControl1.LoadFrom(this.settings);
    }
    #endregion

    /// <summary>
    /// Values are saved only on OK, and they are written into the object the caller passed in.
    /// </summary>
    protected override void OnOK()
    {
      this.smtpSettingsControl1.SaveTo(this.settings);
      base.OnOK();
    }
  }
}
