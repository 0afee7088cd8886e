namespace Office2PDF.UI
{
	partial class PostExecution2Control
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.txtBatchTemplate = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnBatchTemplate = new System.Windows.Forms.Button();
			this.btnEditBatchTemplate = new System.Windows.Forms.Button();
			this.btnBatchFileNameTemplate = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.txtBatchFileNameTemplate = new System.Windows.Forms.TextBox();
			this.btnCommandLine = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.txtCommandLine = new System.Windows.Forms.TextBox();
			this.cmbBatchAction = new System.Windows.Forms.ComboBox();
			this.veFileName = new NETCommon.VariableExtension();
			this.veCommandLine = new NETCommon.VariableExtension();
			this.fileFolderBrowserExtension1 = new NETCommon.FileFolderBrowserExtension();
			this.SuspendLayout();
			// 
			// txtBatchTemplate
			// 
			this.txtBatchTemplate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtBatchTemplate.Location = new System.Drawing.Point(86, 2);
			this.txtBatchTemplate.Name = "txtBatchTemplate";
			this.txtBatchTemplate.Size = new System.Drawing.Size(167, 21);
			this.txtBatchTemplate.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(-3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(83, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Batch template:";
			// 
			// btnBatchTemplate
			// 
			this.btnBatchTemplate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnBatchTemplate.Location = new System.Drawing.Point(259, 0);
			this.btnBatchTemplate.Name = "btnBatchTemplate";
			this.btnBatchTemplate.Size = new System.Drawing.Size(35, 23);
			this.btnBatchTemplate.TabIndex = 2;
			this.btnBatchTemplate.Text = "[...]";
			this.btnBatchTemplate.UseVisualStyleBackColor = true;
			// 
			// btnEditBatchTemplate
			// 
			this.btnEditBatchTemplate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnEditBatchTemplate.Location = new System.Drawing.Point(300, 0);
			this.btnEditBatchTemplate.Name = "btnEditBatchTemplate";
			this.btnEditBatchTemplate.Size = new System.Drawing.Size(75, 23);
			this.btnEditBatchTemplate.TabIndex = 3;
			this.btnEditBatchTemplate.Text = "Edit...";
			this.btnEditBatchTemplate.UseVisualStyleBackColor = true;
			this.btnEditBatchTemplate.Click += new System.EventHandler(this.btnEditBatchTemplate_Click);
			// 
			// btnBatchFileNameTemplate
			// 
			this.btnBatchFileNameTemplate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnBatchFileNameTemplate.Location = new System.Drawing.Point(259, 27);
			this.btnBatchFileNameTemplate.Name = "btnBatchFileNameTemplate";
			this.btnBatchFileNameTemplate.Size = new System.Drawing.Size(35, 23);
			this.btnBatchFileNameTemplate.TabIndex = 6;
			this.btnBatchFileNameTemplate.Text = "[...]";
			this.btnBatchFileNameTemplate.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(-3, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Batch filename:";
			// 
			// txtBatchFileNameTemplate
			// 
			this.txtBatchFileNameTemplate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtBatchFileNameTemplate.Location = new System.Drawing.Point(86, 29);
			this.txtBatchFileNameTemplate.Name = "txtBatchFileNameTemplate";
			this.txtBatchFileNameTemplate.Size = new System.Drawing.Size(167, 21);
			this.txtBatchFileNameTemplate.TabIndex = 4;
			// 
			// btnCommandLine
			// 
			this.btnCommandLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnCommandLine.Location = new System.Drawing.Point(259, 54);
			this.btnCommandLine.Name = "btnCommandLine";
			this.btnCommandLine.Size = new System.Drawing.Size(35, 23);
			this.btnCommandLine.TabIndex = 9;
			this.btnCommandLine.Text = "[...]";
			this.btnCommandLine.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(-3, 59);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(78, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Command-line:";
			// 
			// txtCommandLine
			// 
			this.txtCommandLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtCommandLine.Location = new System.Drawing.Point(86, 56);
			this.txtCommandLine.Name = "txtCommandLine";
			this.txtCommandLine.Size = new System.Drawing.Size(167, 21);
			this.txtCommandLine.TabIndex = 7;
			// 
			// cmbBatchAction
			// 
			this.cmbBatchAction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.cmbBatchAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbBatchAction.FormattingEnabled = true;
			this.cmbBatchAction.Items.AddRange(new object[] {
				"Delete the batch file after execution",
				"Move the batch file to the destination folder"});
			this.cmbBatchAction.Location = new System.Drawing.Point(86, 83);
			this.cmbBatchAction.Name = "cmbBatchAction";
			this.cmbBatchAction.Size = new System.Drawing.Size(208, 21);
			this.cmbBatchAction.TabIndex = 10;
			// 
			// veFileName
			// 
			this.veFileName.Button = this.btnBatchFileNameTemplate;
			this.veFileName.TextBox = this.txtBatchFileNameTemplate;
			this.veFileName.Variables = new string[] {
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
				"DST_FILENAME"};
			this.veFileName.VariableSeparator = '%';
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
			this.fileFolderBrowserExtension1.Button = this.btnBatchTemplate;
			this.fileFolderBrowserExtension1.Filter = "Command Files|*.bat;*.cmd;";
			this.fileFolderBrowserExtension1.TextBox = this.txtBatchTemplate;
			this.fileFolderBrowserExtension1.Type = NETCommon.FileFolderBrowserExtensionType.File;
			// 
			// PostExecution2Control
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmbBatchAction);
			this.Controls.Add(this.btnCommandLine);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.txtCommandLine);
			this.Controls.Add(this.btnBatchFileNameTemplate);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtBatchFileNameTemplate);
			this.Controls.Add(this.btnEditBatchTemplate);
			this.Controls.Add(this.btnBatchTemplate);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtBatchTemplate);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "PostExecution2Control";
			this.Size = new System.Drawing.Size(375, 108);
			this.ResumeLayout(false);
			this.PerformLayout();
			}

		#endregion

		private System.Windows.Forms.TextBox txtBatchTemplate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnBatchTemplate;
		private System.Windows.Forms.Button btnEditBatchTemplate;
		private System.Windows.Forms.Button btnBatchFileNameTemplate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtBatchFileNameTemplate;
		private System.Windows.Forms.Button btnCommandLine;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtCommandLine;
		private System.Windows.Forms.ComboBox cmbBatchAction;
		private NETCommon.VariableExtension veFileName;
		private NETCommon.VariableExtension veCommandLine;
		private NETCommon.FileFolderBrowserExtension fileFolderBrowserExtension1;
		}
	}
