namespace Office2PDF.UI
{
    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code

        private void InitializeComponent()
        {
            this.customTabControl1 = new NETCommon.UI.Controls.CustomTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnBlankPagesSubfolder = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBlankPagesSubfolder = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBlankPagesFolder = new System.Windows.Forms.TextBox();
            this.btnBlankPagesFolder = new System.Windows.Forms.Button();
            this.groupHeaderControl4 = new NETCommon.UI.Controls.GroupHeaderControl();
            this.btnErrorLog = new System.Windows.Forms.Button();
            this.labelErrorLog = new System.Windows.Forms.Label();
            this.txtErrorLogFormat = new System.Windows.Forms.TextBox();
            this.chkErrorLog = new System.Windows.Forms.CheckBox();
            this.updMaxFiles = new System.Windows.Forms.NumericUpDown();
            this.labelMaxFile = new System.Windows.Forms.Label();
            this.cmbMonitoringType = new System.Windows.Forms.ComboBox();
            this.groupHeaderControl3 = new NETCommon.UI.Controls.GroupHeaderControl();
            this.chkAutoStartProcessing = new System.Windows.Forms.CheckBox();
            this.btnShowLog = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLogFolder = new System.Windows.Forms.TextBox();
            this.btnLogFolder = new System.Windows.Forms.Button();
            this.groupHeaderControl2 = new NETCommon.UI.Controls.GroupHeaderControl();
            this.chkAutostart = new System.Windows.Forms.CheckBox();
            this.groupHeaderControl1 = new NETCommon.UI.Controls.GroupHeaderControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.engineManagerConfig = new PdfConverter.Engines.UI.EngineManagerConfigControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.commonAboutControl1 = new NETCommon.UI.Controls.CommonAboutControl();
            this.fileFolderBrowserExtension1 = new NETCommon.FileFolderBrowserExtension();
            this.veErrorLog = new NETCommon.VariableExtension();
            this.fileFolderBrowserExtension2 = new NETCommon.FileFolderBrowserExtension();
            this.variableExtension1 = new NETCommon.VariableExtension();
            this.btnServiceAccount = new System.Windows.Forms.Button();
            this.customTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updMaxFiles)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(407, 421);
            this.btnCancel.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(326, 421);
            this.btnOK.TabIndex = 1;
            // 
            // customTabControl1
            // 
            this.customTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.customTabControl1.Controls.Add(this.tabPage1);
            this.customTabControl1.Controls.Add(this.tabPage2);
            this.customTabControl1.Controls.Add(this.tabPage3);
            this.customTabControl1.ItemSize = new System.Drawing.Size(0, 20);
            this.customTabControl1.Location = new System.Drawing.Point(12, 12);
            this.customTabControl1.Name = "customTabControl1";
            this.customTabControl1.SelectedIndex = 0;
            this.customTabControl1.Size = new System.Drawing.Size(470, 403);
            this.customTabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnBlankPagesSubfolder);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.txtBlankPagesSubfolder);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.txtBlankPagesFolder);
            this.tabPage1.Controls.Add(this.btnBlankPagesFolder);
            this.tabPage1.Controls.Add(this.groupHeaderControl4);
            this.tabPage1.Controls.Add(this.btnErrorLog);
            this.tabPage1.Controls.Add(this.labelErrorLog);
            this.tabPage1.Controls.Add(this.txtErrorLogFormat);
            this.tabPage1.Controls.Add(this.chkErrorLog);
            this.tabPage1.Controls.Add(this.updMaxFiles);
            this.tabPage1.Controls.Add(this.labelMaxFile);
            this.tabPage1.Controls.Add(this.cmbMonitoringType);
            this.tabPage1.Controls.Add(this.groupHeaderControl3);
            this.tabPage1.Controls.Add(this.chkAutoStartProcessing);
            this.tabPage1.Controls.Add(this.btnShowLog);
            this.tabPage1.Controls.Add(this.btnClearLog);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txtLogFolder);
            this.tabPage1.Controls.Add(this.btnLogFolder);
            this.tabPage1.Controls.Add(this.groupHeaderControl2);
            this.tabPage1.Controls.Add(this.chkAutostart);
            this.tabPage1.Controls.Add(this.groupHeaderControl1);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(462, 375);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General    ";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnBlankPagesSubfolder
            // 
            this.btnBlankPagesSubfolder.Location = new System.Drawing.Point(381, 276);
            this.btnBlankPagesSubfolder.Name = "btnBlankPagesSubfolder";
            this.btnBlankPagesSubfolder.Size = new System.Drawing.Size(35, 23);
            this.btnBlankPagesSubfolder.TabIndex = 19;
            this.btnBlankPagesSubfolder.Text = "[...]";
            this.btnBlankPagesSubfolder.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 281);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Subfolder:";
            // 
            // txtBlankPagesSubfolder
            // 
            this.txtBlankPagesSubfolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBlankPagesSubfolder.Location = new System.Drawing.Point(99, 278);
            this.txtBlankPagesSubfolder.Name = "txtBlankPagesSubfolder";
            this.txtBlankPagesSubfolder.Size = new System.Drawing.Size(276, 20);
            this.txtBlankPagesSubfolder.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 254);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Folder:";
            // 
            // txtBlankPagesFolder
            // 
            this.txtBlankPagesFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBlankPagesFolder.Location = new System.Drawing.Point(99, 251);
            this.txtBlankPagesFolder.Name = "txtBlankPagesFolder";
            this.txtBlankPagesFolder.Size = new System.Drawing.Size(276, 20);
            this.txtBlankPagesFolder.TabIndex = 15;
            // 
            // btnBlankPagesFolder
            // 
            this.btnBlankPagesFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBlankPagesFolder.Location = new System.Drawing.Point(381, 249);
            this.btnBlankPagesFolder.Name = "btnBlankPagesFolder";
            this.btnBlankPagesFolder.Size = new System.Drawing.Size(75, 23);
            this.btnBlankPagesFolder.TabIndex = 16;
            this.btnBlankPagesFolder.Text = "Browse...";
            this.btnBlankPagesFolder.UseVisualStyleBackColor = true;
            // 
            // groupHeaderControl4
            // 
            this.groupHeaderControl4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeaderControl4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.groupHeaderControl4.Location = new System.Drawing.Point(6, 220);
            this.groupHeaderControl4.Name = "groupHeaderControl4";
            this.groupHeaderControl4.Size = new System.Drawing.Size(450, 23);
            this.groupHeaderControl4.TabIndex = 13;
            this.groupHeaderControl4.Text = "Blank Pages";
            // 
            // btnErrorLog
            // 
            this.btnErrorLog.Location = new System.Drawing.Point(371, 191);
            this.btnErrorLog.Name = "btnErrorLog";
            this.btnErrorLog.Size = new System.Drawing.Size(35, 23);
            this.btnErrorLog.TabIndex = 12;
            this.btnErrorLog.Text = "[...]";
            this.btnErrorLog.UseVisualStyleBackColor = true;
            // 
            // labelErrorLog
            // 
            this.labelErrorLog.AutoSize = true;
            this.labelErrorLog.Location = new System.Drawing.Point(6, 196);
            this.labelErrorLog.Name = "labelErrorLog";
            this.labelErrorLog.Size = new System.Drawing.Size(81, 13);
            this.labelErrorLog.TabIndex = 10;
            this.labelErrorLog.Text = "Error log format:";
            // 
            // txtErrorLogFormat
            // 
            this.txtErrorLogFormat.Location = new System.Drawing.Point(99, 193);
            this.txtErrorLogFormat.Name = "txtErrorLogFormat";
            this.txtErrorLogFormat.Size = new System.Drawing.Size(266, 20);
            this.txtErrorLogFormat.TabIndex = 11;
            // 
            // chkErrorLog
            // 
            this.chkErrorLog.AutoSize = true;
            this.chkErrorLog.Location = new System.Drawing.Point(99, 170);
            this.chkErrorLog.Name = "chkErrorLog";
            this.chkErrorLog.Size = new System.Drawing.Size(178, 17);
            this.chkErrorLog.TabIndex = 9;
            this.chkErrorLog.Text = "Write errors to a separate log file";
            this.chkErrorLog.UseVisualStyleBackColor = true;
            this.chkErrorLog.CheckedChanged += new System.EventHandler(this.chkErrorLog_CheckedChanged);
            // 
            // updMaxFiles
            // 
            this.updMaxFiles.Location = new System.Drawing.Point(330, 347);
            this.updMaxFiles.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.updMaxFiles.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.updMaxFiles.Name = "updMaxFiles";
            this.updMaxFiles.Size = new System.Drawing.Size(75, 20);
            this.updMaxFiles.TabIndex = 23;
            this.updMaxFiles.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.updMaxFiles.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // labelMaxFile
            // 
            this.labelMaxFile.AutoSize = true;
            this.labelMaxFile.Location = new System.Drawing.Point(233, 349);
            this.labelMaxFile.Name = "labelMaxFile";
            this.labelMaxFile.Size = new System.Drawing.Size(87, 13);
            this.labelMaxFile.TabIndex = 22;
            this.labelMaxFile.Text = "Max files to read:";
            // 
            // cmbMonitoringType
            // 
            this.cmbMonitoringType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMonitoringType.FormattingEnabled = true;
            this.cmbMonitoringType.Items.AddRange(new object[] {
            "File system events",
            "Read file blocks"});
            this.cmbMonitoringType.Location = new System.Drawing.Point(9, 346);
            this.cmbMonitoringType.Name = "cmbMonitoringType";
            this.cmbMonitoringType.Size = new System.Drawing.Size(218, 21);
            this.cmbMonitoringType.TabIndex = 21;
            // 
            // groupHeaderControl3
            // 
            this.groupHeaderControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeaderControl3.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.groupHeaderControl3.Location = new System.Drawing.Point(6, 316);
            this.groupHeaderControl3.Name = "groupHeaderControl3";
            this.groupHeaderControl3.Size = new System.Drawing.Size(450, 23);
            this.groupHeaderControl3.TabIndex = 20;
            this.groupHeaderControl3.Text = "Folder monitoring";
            // 
            // chkAutoStartProcessing
            // 
            this.chkAutoStartProcessing.AutoSize = true;
            this.chkAutoStartProcessing.Location = new System.Drawing.Point(6, 59);
            this.chkAutoStartProcessing.Name = "chkAutoStartProcessing";
            this.chkAutoStartProcessing.Size = new System.Drawing.Size(122, 17);
            this.chkAutoStartProcessing.TabIndex = 2;
            this.chkAutoStartProcessing.Text = "Autostart processing";
            this.chkAutoStartProcessing.UseVisualStyleBackColor = true;
            // 
            // btnShowLog
            // 
            this.btnShowLog.Location = new System.Drawing.Point(99, 140);
            this.btnShowLog.Name = "btnShowLog";
            this.btnShowLog.Size = new System.Drawing.Size(75, 23);
            this.btnShowLog.TabIndex = 7;
            this.btnShowLog.Text = "View";
            this.btnShowLog.UseVisualStyleBackColor = true;
            this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Location = new System.Drawing.Point(180, 140);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(75, 23);
            this.btnClearLog.TabIndex = 8;
            this.btnClearLog.Text = "Clear";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Log folder:";
            // 
            // txtLogFolder
            // 
            this.txtLogFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLogFolder.Location = new System.Drawing.Point(99, 113);
            this.txtLogFolder.Name = "txtLogFolder";
            this.txtLogFolder.Size = new System.Drawing.Size(276, 20);
            this.txtLogFolder.TabIndex = 5;
            // 
            // btnLogFolder
            // 
            this.btnLogFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogFolder.Location = new System.Drawing.Point(381, 111);
            this.btnLogFolder.Name = "btnLogFolder";
            this.btnLogFolder.Size = new System.Drawing.Size(75, 23);
            this.btnLogFolder.TabIndex = 6;
            this.btnLogFolder.Text = "Browse...";
            this.btnLogFolder.UseVisualStyleBackColor = true;
            // 
            // groupHeaderControl2
            // 
            this.groupHeaderControl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeaderControl2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.groupHeaderControl2.Location = new System.Drawing.Point(6, 82);
            this.groupHeaderControl2.Name = "groupHeaderControl2";
            this.groupHeaderControl2.Size = new System.Drawing.Size(450, 23);
            this.groupHeaderControl2.TabIndex = 3;
            this.groupHeaderControl2.Text = "Logging";
            // 
            // chkAutostart
            // 
            this.chkAutostart.AutoSize = true;
            this.chkAutostart.Location = new System.Drawing.Point(6, 35);
            this.chkAutostart.Name = "chkAutostart";
            this.chkAutostart.Size = new System.Drawing.Size(122, 17);
            this.chkAutostart.TabIndex = 1;
            this.chkAutostart.Text = "Autostart application";
            this.chkAutostart.UseVisualStyleBackColor = true;
            // 
            // groupHeaderControl1
            // 
            this.groupHeaderControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeaderControl1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.groupHeaderControl1.Location = new System.Drawing.Point(6, 6);
            this.groupHeaderControl1.Name = "groupHeaderControl1";
            this.groupHeaderControl1.Size = new System.Drawing.Size(450, 23);
            this.groupHeaderControl1.TabIndex = 0;
            this.groupHeaderControl1.Text = "Startup";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.engineManagerConfig);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(462, 375);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Conversion";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // engineManagerConfig
            // 
            this.engineManagerConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.engineManagerConfig.EngineManager = null;
            this.engineManagerConfig.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.engineManagerConfig.Location = new System.Drawing.Point(6, 6);
            this.engineManagerConfig.Name = "engineManagerConfig";
            this.engineManagerConfig.Size = new System.Drawing.Size(441, 363);
            this.engineManagerConfig.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.commonAboutControl1);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(462, 375);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Info";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // commonAboutControl1
            // 
            this.commonAboutControl1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.commonAboutControl1.Location = new System.Drawing.Point(7, 7);
            this.commonAboutControl1.Name = "commonAboutControl1";
            this.commonAboutControl1.Size = new System.Drawing.Size(439, 270);
            this.commonAboutControl1.TabIndex = 0;
            // 
            // fileFolderBrowserExtension1
            // 
            this.fileFolderBrowserExtension1.Button = this.btnLogFolder;
            this.fileFolderBrowserExtension1.Filter = "";
            this.fileFolderBrowserExtension1.TextBox = this.txtLogFolder;
            this.fileFolderBrowserExtension1.Type = NETCommon.FileFolderBrowserExtensionType.Folder;
            // 
            // veErrorLog
            // 
            this.veErrorLog.Button = this.btnErrorLog;
            this.veErrorLog.TextBox = this.txtErrorLogFormat;
            this.veErrorLog.Variables = new string[] {
            "DATE",
            "TIME",
            "WSNAME",
            "NTUSER",
            "INPUT_FOLDER",
            "FOLDER_NAME",
            "SRC_FOLDERPATH",
            "SRC_FILEPATH",
            "SRC_FILENAME",
            "SRC_FILEEXT",
            "ERROR_MESSAGE"};
            this.veErrorLog.VariableSeparator = '%';
            // 
            // fileFolderBrowserExtension2
            // 
            this.fileFolderBrowserExtension2.Button = this.btnBlankPagesFolder;
            this.fileFolderBrowserExtension2.Filter = "";
            this.fileFolderBrowserExtension2.TextBox = this.txtBlankPagesFolder;
            this.fileFolderBrowserExtension2.Type = NETCommon.FileFolderBrowserExtensionType.Folder;
            // 
            // variableExtension1
            // 
            this.variableExtension1.Button = this.btnBlankPagesSubfolder;
            this.variableExtension1.TextBox = this.txtBlankPagesSubfolder;
            this.variableExtension1.Variables = new string[] {
            "DATE",
            "TIME",
            "WSNAME",
            "NTUSER",
            "FOLDER_NAME"};
            this.variableExtension1.VariableSeparator = '%';
            // 
            // btnServiceAccount
            // 
            this.btnServiceAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnServiceAccount.Location = new System.Drawing.Point(12, 421);
            this.btnServiceAccount.Name = "btnServiceAccount";
            this.btnServiceAccount.Size = new System.Drawing.Size(231, 23);
            this.btnServiceAccount.TabIndex = 3;
            this.btnServiceAccount.Text = "Service account configuration";
            this.btnServiceAccount.UseVisualStyleBackColor = true;
            this.btnServiceAccount.Click += new System.EventHandler(this.btnServiceAccount_Click);
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 454);
            this.Controls.Add(this.customTabControl1);
            this.Controls.Add(this.btnServiceAccount);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "SettingsForm";
            this.Text = "Office2PDF/A Settings";
            this.Controls.SetChildIndex(this.btnServiceAccount, 0);
            this.Controls.SetChildIndex(this.customTabControl1, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.customTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updMaxFiles)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private NETCommon.UI.Controls.CustomTabControl customTabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox txtLogFolder;
        private System.Windows.Forms.Button btnLogFolder;
        private NETCommon.UI.Controls.GroupHeaderControl groupHeaderControl2;
        private System.Windows.Forms.CheckBox chkAutostart;
        private NETCommon.UI.Controls.GroupHeaderControl groupHeaderControl1;
        private PdfConverter.Engines.UI.EngineManagerConfigControl engineManagerConfig;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.Label label1;
        private NETCommon.FileFolderBrowserExtension fileFolderBrowserExtension1;
        private System.Windows.Forms.Button btnShowLog;
        private System.Windows.Forms.CheckBox chkAutoStartProcessing;
        private System.Windows.Forms.TabPage tabPage3;
        private NETCommon.UI.Controls.CommonAboutControl commonAboutControl1;
        private NETCommon.UI.Controls.GroupHeaderControl groupHeaderControl3;
        private System.Windows.Forms.ComboBox cmbMonitoringType;
        private System.Windows.Forms.NumericUpDown updMaxFiles;
        private System.Windows.Forms.Label labelMaxFile;
        private System.Windows.Forms.Button btnErrorLog;
        private System.Windows.Forms.Label labelErrorLog;
        private System.Windows.Forms.TextBox txtErrorLogFormat;
        private System.Windows.Forms.CheckBox chkErrorLog;
        private NETCommon.VariableExtension veErrorLog;
        private System.Windows.Forms.Button btnBlankPagesSubfolder;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtBlankPagesSubfolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBlankPagesFolder;
        private System.Windows.Forms.Button btnBlankPagesFolder;
        private NETCommon.UI.Controls.GroupHeaderControl groupHeaderControl4;
        private NETCommon.FileFolderBrowserExtension fileFolderBrowserExtension2;
        private NETCommon.VariableExtension variableExtension1;
        private System.Windows.Forms.Button btnServiceAccount;
    }
}
