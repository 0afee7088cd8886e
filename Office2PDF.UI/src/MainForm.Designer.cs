namespace Office2PDF.UI {
    partial class MainForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainStatusStrip = new System.Windows.Forms.StatusStrip();
            this.labelStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelCurrent = new System.Windows.Forms.ToolStripStatusLabel();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.btnStart = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAddFolder = new System.Windows.Forms.ToolStripButton();
            this.btnRemoveFolder = new System.Windows.Forms.ToolStripButton();
            this.btnFolderProps = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuViewLog = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClearLog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSettings = new System.Windows.Forms.ToolStripButton();
            this.ctxFolders = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAddFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFolderProps = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveSelectedFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.aToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.mnuOpenInput = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenOutput = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenError = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenArchive = new System.Windows.Forms.ToolStripMenuItem();
            this.folderList = new OfficeFolderListControl();
            this.trayIcon1 = new NETCommon.UI.TrayIcon();
            this.mnuStart = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mainStatusStrip.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.ctxFolders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.folderList)).BeginInit();
            this.SuspendLayout();
            // 
            // mainStatusStrip
            // 
            this.mainStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelStatus,
            this.labelCurrent});
            this.mainStatusStrip.Location = new System.Drawing.Point(0, 292);
            this.mainStatusStrip.Name = "mainStatusStrip";
            this.mainStatusStrip.Size = new System.Drawing.Size(643, 22);
            this.mainStatusStrip.TabIndex = 0;
            this.mainStatusStrip.Text = "statusStrip1";
            // 
            // labelStatus
            // 
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(54, 17);
            this.labelStatus.Text = "<status>";
            // 
            // labelCurrent
            // 
            this.labelCurrent.Name = "labelCurrent";
            this.labelCurrent.Size = new System.Drawing.Size(61, 17);
            this.labelCurrent.Text = "<current>";
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStart,
            this.btnStop,
            this.toolStripSeparator1,
            this.btnAddFolder,
            this.btnRemoveFolder,
            this.btnFolderProps,
            this.toolStripSeparator2,
            this.toolStripButton1,
            this.toolStripSeparator3,
            this.btnSettings});
            this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mainToolStrip.Name = "mainToolStrip";
            this.mainToolStrip.Size = new System.Drawing.Size(643, 31);
            this.mainToolStrip.TabIndex = 1;
            this.mainToolStrip.Text = "toolStrip1";
            // 
            // btnStart
            // 
            this.btnStart.Image = global::Office2PDF.UI.Properties.Resources.gear_run;
            this.btnStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(59, 28);
            this.btnStart.Text = "Start";
            // 
            // btnStop
            // 
            this.btnStop.Image = global::Office2PDF.UI.Properties.Resources.gear_stop;
            this.btnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(59, 28);
            this.btnStop.Text = "Stop";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // btnAddFolder
            // 
            this.btnAddFolder.Image = global::Office2PDF.UI.Properties.Resources.folder_add;
            this.btnAddFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new System.Drawing.Size(93, 28);
            this.btnAddFolder.Text = "Add Folder";
            // 
            // btnRemoveFolder
            // 
            this.btnRemoveFolder.Image = global::Office2PDF.UI.Properties.Resources.folder_delete;
            this.btnRemoveFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRemoveFolder.Name = "btnRemoveFolder";
            this.btnRemoveFolder.Size = new System.Drawing.Size(114, 28);
            this.btnRemoveFolder.Text = "Remove Folder";
            // 
            // btnFolderProps
            // 
            this.btnFolderProps.Image = global::Office2PDF.UI.Properties.Resources.folder_preferences;
            this.btnFolderProps.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFolderProps.Name = "btnFolderProps";
            this.btnFolderProps.Size = new System.Drawing.Size(124, 28);
            this.btnFolderProps.Text = "Folder Properties";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewLog,
            this.mnuClearLog});
            this.toolStripButton1.Image = global::Office2PDF.UI.Properties.Resources.scroll;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(64, 28);
            this.toolStripButton1.Text = "Log";
            // 
            // mnuViewLog
            // 
            this.mnuViewLog.Name = "mnuViewLog";
            this.mnuViewLog.Size = new System.Drawing.Size(124, 22);
            this.mnuViewLog.Text = "View Log";
            // 
            // mnuClearLog
            // 
            this.mnuClearLog.Name = "mnuClearLog";
            this.mnuClearLog.Size = new System.Drawing.Size(124, 22);
            this.mnuClearLog.Text = "Clear Log";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // btnSettings
            // 
            this.btnSettings.Image = global::Office2PDF.UI.Properties.Resources.preferences;
            this.btnSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(77, 28);
            this.btnSettings.Text = "Settings";
            // 
            // ctxFolders
            // 
            this.ctxFolders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAddFolder,
            this.mnuFolderProps,
            this.mnuRemoveSelectedFolder,
            this.aToolStripMenuItem,
            this.mnuOpenInput,
            this.mnuOpenOutput,
            this.mnuOpenError,
            this.mnuOpenArchive});
            this.ctxFolders.Name = "ctxFolders";
            this.ctxFolders.Size = new System.Drawing.Size(198, 164);
            // 
            // mnuAddFolder
            // 
            this.mnuAddFolder.Name = "mnuAddFolder";
            this.mnuAddFolder.Size = new System.Drawing.Size(197, 22);
            this.mnuAddFolder.Text = "Add Folder...";
            // 
            // mnuFolderProps
            // 
            this.mnuFolderProps.Name = "mnuFolderProps";
            this.mnuFolderProps.Size = new System.Drawing.Size(197, 22);
            this.mnuFolderProps.Text = "Folder Properties...";
            // 
            // mnuRemoveSelectedFolder
            // 
            this.mnuRemoveSelectedFolder.Name = "mnuRemoveSelectedFolder";
            this.mnuRemoveSelectedFolder.Size = new System.Drawing.Size(197, 22);
            this.mnuRemoveSelectedFolder.Text = "Remove selected folder";
            // 
            // aToolStripMenuItem
            // 
            this.aToolStripMenuItem.Name = "aToolStripMenuItem";
            this.aToolStripMenuItem.Size = new System.Drawing.Size(194, 6);
            // 
            // mnuOpenInput
            // 
            this.mnuOpenInput.Name = "mnuOpenInput";
            this.mnuOpenInput.Size = new System.Drawing.Size(197, 22);
            this.mnuOpenInput.Text = "Open Input Folder";
            // 
            // mnuOpenOutput
            // 
            this.mnuOpenOutput.Name = "mnuOpenOutput";
            this.mnuOpenOutput.Size = new System.Drawing.Size(197, 22);
            this.mnuOpenOutput.Text = "Open Output Folder";
            // 
            // mnuOpenError
            // 
            this.mnuOpenError.Name = "mnuOpenError";
            this.mnuOpenError.Size = new System.Drawing.Size(197, 22);
            this.mnuOpenError.Text = "Open Error Folder";
            // 
            // mnuOpenArchive
            // 
            this.mnuOpenArchive.Name = "mnuOpenArchive";
            this.mnuOpenArchive.Size = new System.Drawing.Size(197, 22);
            this.mnuOpenArchive.Text = "Open Archive Folder";
            // 
            // folderList
            // 
            this.folderList.AllowUserToAddRows = false;
            this.folderList.AllowUserToDeleteRows = false;
            this.folderList.AllowUserToResizeRows = false;
            this.folderList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.folderList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.folderList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.folderList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.folderList.ContextMenuStrip = this.ctxFolders;
            this.folderList.Location = new System.Drawing.Point(0, 34);
            this.folderList.Name = "folderList";
            this.folderList.ReadOnly = true;
            this.folderList.RowHeadersVisible = false;
            this.folderList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.folderList.Size = new System.Drawing.Size(643, 255);
            this.folderList.TabIndex = 2;
            // 
            // trayIcon1
            // 
            this.trayIcon1.Form = this;
            this.trayIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("trayIcon1.Icon")));
            this.trayIcon1.Text = "";
            // 
            // mnuStart
            // 
            this.mnuStart.Name = "mnuStart";
            this.mnuStart.Size = new System.Drawing.Size(103, 22);
            this.mnuStart.Text = "Start";
            // 
            // mnuStop
            // 
            this.mnuStop.Name = "mnuStop";
            this.mnuStop.Size = new System.Drawing.Size(103, 22);
            this.mnuStop.Text = "Stop";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(100, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(103, 22);
            this.mnuExit.Text = "Exit";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 314);
            this.Controls.Add(this.folderList);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.mainStatusStrip);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Office2PDF/A";
            this.mainStatusStrip.ResumeLayout(false);
            this.mainStatusStrip.PerformLayout();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.ctxFolders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.folderList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.StatusStrip mainStatusStrip;
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripButton btnAddFolder;
        private System.Windows.Forms.ToolStripButton btnStart;
        private System.Windows.Forms.ToolStripButton btnStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnRemoveFolder;
        private System.Windows.Forms.ToolStripButton btnFolderProps;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnSettings;
        private OfficeFolderListControl folderList;
        private System.Windows.Forms.ContextMenuStrip ctxFolders;
        private System.Windows.Forms.ToolStripMenuItem mnuAddFolder;
        private System.Windows.Forms.ToolStripMenuItem mnuFolderProps;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveSelectedFolder;
        private System.Windows.Forms.ToolStripSeparator aToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenInput;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenOutput;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenError;
        private System.Windows.Forms.ToolStripMenuItem mnuOpenArchive;
        private NETCommon.UI.TrayIcon trayIcon1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButton1;
        private System.Windows.Forms.ToolStripMenuItem mnuViewLog;
        private System.Windows.Forms.ToolStripMenuItem mnuClearLog;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuStart;
        private System.Windows.Forms.ToolStripMenuItem mnuStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripStatusLabel labelStatus;
        private System.Windows.Forms.ToolStripStatusLabel labelCurrent;
    }
}
