namespace Office2PDF.UI
{
    partial class PostExecution1Control
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtProcessPath = new System.Windows.Forms.TextBox();
            this.btnProcessPath = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCommandLine = new System.Windows.Forms.Button();
            this.txtCommandLine = new System.Windows.Forms.TextBox();
            this.veCommandLine = new NETCommon.VariableExtension();
            this.fileFolderBrowserExtension1 = new NETCommon.FileFolderBrowserExtension();
            this.SuspendLayout();
            // 
            // txtProcessPath
            // 
            this.txtProcessPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProcessPath.Location = new System.Drawing.Point(86, 2);
            this.txtProcessPath.Name = "txtProcessPath";
            this.txtProcessPath.Size = new System.Drawing.Size(248, 21);
            this.txtProcessPath.TabIndex = 1;
            // 
            // btnProcessPath
            // 
            this.btnProcessPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnProcessPath.Location = new System.Drawing.Point(340, 0);
            this.btnProcessPath.Name = "btnProcessPath";
            this.btnProcessPath.Size = new System.Drawing.Size(35, 23);
            this.btnProcessPath.TabIndex = 2;
            this.btnProcessPath.Text = "[...]";
            this.btnProcessPath.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-3, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Path:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-3, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Command-line:";
            // 
            // btnCommandLine
            // 
            this.btnCommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCommandLine.Location = new System.Drawing.Point(340, 27);
            this.btnCommandLine.Name = "btnCommandLine";
            this.btnCommandLine.Size = new System.Drawing.Size(35, 23);
            this.btnCommandLine.TabIndex = 5;
            this.btnCommandLine.Text = "[...]";
            this.btnCommandLine.UseVisualStyleBackColor = true;
            // 
            // txtCommandLine
            // 
            this.txtCommandLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommandLine.Location = new System.Drawing.Point(86, 29);
            this.txtCommandLine.Name = "txtCommandLine";
            this.txtCommandLine.Size = new System.Drawing.Size(248, 21);
            this.txtCommandLine.TabIndex = 4;
            // 
            // veCommandLine
            // 
            this.veCommandLine.Button = this.btnCommandLine;
            this.veCommandLine.TextBox = this.txtCommandLine;
            this.veCommandLine.Variables = new string[] {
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
        "DST_FOLDERPATH",
        "DST_FILEPATH",
        "DST_FILENAME",
        "ERROR",
        "ERROR_MESSAGE"};
            this.veCommandLine.VariableSeparator = '%';
            // 
            // fileFolderBrowserExtension1
            // 
            this.fileFolderBrowserExtension1.Button = this.btnProcessPath;
            this.fileFolderBrowserExtension1.Filter = "Executable Files|*.exe;*.bat;*.cmd;";
            this.fileFolderBrowserExtension1.TextBox = this.txtProcessPath;
            this.fileFolderBrowserExtension1.Type = NETCommon.FileFolderBrowserExtensionType.File;
            // 
            // PostExecution1Control
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCommandLine);
            this.Controls.Add(this.txtCommandLine);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnProcessPath);
            this.Controls.Add(this.txtProcessPath);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PostExecution1Control";
            this.Size = new System.Drawing.Size(375, 50);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtProcessPath;
        private System.Windows.Forms.Button btnProcessPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnCommandLine;
        private System.Windows.Forms.TextBox txtCommandLine;
        private NETCommon.VariableExtension veCommandLine;
        private NETCommon.FileFolderBrowserExtension fileFolderBrowserExtension1;
    }
}
