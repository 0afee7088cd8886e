using System;
using System.Windows.Forms;
using NETCommon.Services;
using NETCommon.UI.Utils;

namespace PDFAService.Controller
{
    public class ServiceAccountForm : NETCommon.UI.Forms.BaseDialogForm
    {

        /// <summary>
        /// Text put into the password box when a custom account is loaded. OnOK compares against it
        /// to tell whether the user typed a new password.
        /// </summary>
        const string dummyPassword = "~dummypassword12434";
        const string ServiceName = "Office2PDFASVC";

        private System.Windows.Forms.RadioButton rLocalSystem;
        private System.Windows.Forms.RadioButton rCustom;
        private System.Windows.Forms.TextBox txtUserName;
        private NETCommon.UI.Controls.GroupHeaderControl headerCustom;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label labelDomain;
        private System.Windows.Forms.TextBox txtDomain;

        /// <summary>
        /// Controls that are editable only while the custom-account option is selected.
        /// </summary>
        private Control[] customs = null;

        private System.ComponentModel.IContainer components = null;

        public ServiceAccountForm()
        {
            InitializeComponent();
            customs = new Control[] {this.labelUserName, this.txtUserName,
                this.labelDomain, this.txtDomain,
                this.labelPassword, this.txtPassword, this.headerCustom };
            // Load
            try
            {
                // Any failure while reading the account is ignored, and the dialog opens with its
                // designer defaults.
                using (SCM scm = new SCM())
                {
                    string account = scm.GetServiceAccount(ServiceName);
                    // The comparison is case-insensitive. Any other account selects the custom
                    // option.
                    if (account.ToLower() == "localsystem")
                    {
                        this.rCustom.Checked = false;
                        this.rLocalSystem.Checked = true;
                    }
                    else
                    {
                        this.rCustom.Checked = true;
                        this.rLocalSystem.Checked = false;

                        int pos = account.IndexOf('\\');
                        if (pos >= 0)
                        {
                            this.txtUserName.Text = account.Substring(pos + 1);
                            this.txtDomain.Text = account.Substring(0, pos);
                        }
                        else
                        {
                            pos = account.IndexOf('@');
                            if (pos >= 0)
                            {
                                this.txtDomain.Text = account.Substring(pos + 1);
                                this.txtUserName.Text = account.Substring(0, pos);
                            }
                        }
                        this.txtPassword.Text = dummyPassword;

                    }

                }

            }
            catch
            {
            }

        }

        protected override void OnOK()
        {
            try
            {
                string username = (this.rCustom.Checked ? this.txtUserName.Text : "LocalSystem");
                string password = (this.rCustom.Checked ? this.txtPassword.Text : "");
                string domain = "";
                if (this.rCustom.Checked)
                {
                    domain = this.txtDomain.Text.Trim();
                    if (string.IsNullOrEmpty(domain))
                        domain = ".";
                }

                if (username != "LocalSystem")
                {
                    // If the username is not LocalSystem, then there must be a domain

                    username = string.Format("{0}\\{1}", domain, username);

                    // An unchanged password box means the user typed nothing new, so null is
                    // passed instead of the marker text.
                    if (password == dummyPassword)
                        password = null;

                }


                using (SCM scm = new SCM())
                {
                    // Change account
                    if (!scm.ChangeServiceAccount(ServiceName, username, password))
                    {
                        AppMessageBox.DisplayError(Office2PDF.Properties.Resources.strErrorChangeAccount);
                        return;
                    }

                }
            }
            catch (Exception ex)
            {
                AppMessageBox.DisplayError(Office2PDF.Properties.Resources.strErrorChangeAccount, ex);
                return;
            }

            base.OnOK();
        }

        /// <summary>
        /// Sets Enabled on every control in customs.
        /// </summary>
        private void EnableCustomControls(bool enable)
        {
            foreach (Control c in customs)
            {
                c.Enabled = enable;
            }
        }

        /// <summary>
        /// Both radio buttons have handlers because either one's change can fire first when the
        /// selection moves.
        /// </summary>
        private void rLocalSystem_CheckedChanged(object sender, EventArgs e)
        {
            EnableCustomControls(!this.rLocalSystem.Checked);
        }

        private void rCustom_CheckedChanged(object sender, EventArgs e)
        {
            EnableCustomControls(this.rCustom.Checked);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceAccountForm));
            this.rLocalSystem = new System.Windows.Forms.RadioButton();
            this.rCustom = new System.Windows.Forms.RadioButton();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.headerCustom = new NETCommon.UI.Controls.GroupHeaderControl();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.labelDomain = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            // 
            // rLocalSystem
            // 
            resources.ApplyResources(this.rLocalSystem, "rLocalSystem");
            this.rLocalSystem.Name = "rLocalSystem";
            this.rLocalSystem.TabStop = true;
            this.rLocalSystem.UseVisualStyleBackColor = true;
            this.rLocalSystem.CheckedChanged += new System.EventHandler(this.rLocalSystem_CheckedChanged);
            // 
            // rCustom
            // 
            resources.ApplyResources(this.rCustom, "rCustom");
            this.rCustom.Name = "rCustom";
            this.rCustom.TabStop = true;
            this.rCustom.UseVisualStyleBackColor = true;
            this.rCustom.CheckedChanged += new System.EventHandler(this.rCustom_CheckedChanged);
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            // 
            // headerCustom
            // 
            resources.ApplyResources(this.headerCustom, "headerCustom");
            this.headerCustom.Name = "headerCustom";
            this.headerCustom.TabStop = false;
            // 
            // labelUserName
            // 
            resources.ApplyResources(this.labelUserName, "labelUserName");
            this.labelUserName.Name = "labelUserName";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // labelDomain
            // 
            resources.ApplyResources(this.labelDomain, "labelDomain");
            this.labelDomain.Name = "labelDomain";
            // 
            // txtDomain
            // 
            resources.ApplyResources(this.txtDomain, "txtDomain");
            this.txtDomain.Name = "txtDomain";
            // 
            // ServiceAccountForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelDomain);
            this.Controls.Add(this.txtDomain);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.headerCustom);
            this.Controls.Add(this.rCustom);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.rLocalSystem);
            this.Controls.Add(this.txtUserName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ServiceAccountForm";
            this.Controls.SetChildIndex(this.txtUserName, 0);
            this.Controls.SetChildIndex(this.rLocalSystem, 0);
            this.Controls.SetChildIndex(this.labelUserName, 0);
            this.Controls.SetChildIndex(this.rCustom, 0);
            this.Controls.SetChildIndex(this.headerCustom, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.txtPassword, 0);
            this.Controls.SetChildIndex(this.labelPassword, 0);
            this.Controls.SetChildIndex(this.txtDomain, 0);
            this.Controls.SetChildIndex(this.labelDomain, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


    }
}
