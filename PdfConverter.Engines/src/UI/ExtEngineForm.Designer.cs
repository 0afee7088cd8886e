namespace PdfConverter.Engines.UI
{
    partial class ExtEngineForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupHeaderControl1 = new NETCommon.UI.Controls.GroupHeaderControl();
            this.pictureBoxExt = new System.Windows.Forms.PictureBox();
            this.labelExt = new System.Windows.Forms.Label();
            this.labelDescr = new System.Windows.Forms.Label();
            this.groupHeaderControl2 = new NETCommon.UI.Controls.GroupHeaderControl();
            this.cmbEngines = new System.Windows.Forms.ComboBox();
            this.panelEngineSettings = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupHeaderControl3 = new NETCommon.UI.Controls.GroupHeaderControl();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExt)).BeginInit();
            this.panelEngineSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupHeaderControl1
            // 
            this.groupHeaderControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeaderControl1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupHeaderControl1.Location = new System.Drawing.Point(12, 114);
            this.groupHeaderControl1.Name = "groupHeaderControl1";
            this.groupHeaderControl1.Size = new System.Drawing.Size(520, 23);
            this.groupHeaderControl1.TabIndex = 1;
            this.groupHeaderControl1.Text = "PDF Converter Engine Settings";
            // 
            // pictureBoxExt
            // 
            this.pictureBoxExt.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxExt.Name = "pictureBoxExt";
            this.pictureBoxExt.Size = new System.Drawing.Size(40, 40);
            this.pictureBoxExt.TabIndex = 2;
            this.pictureBoxExt.TabStop = false;
            // 
            // labelExt
            // 
            this.labelExt.AutoSize = true;
            this.labelExt.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelExt.Location = new System.Drawing.Point(59, 22);
            this.labelExt.Name = "labelExt";
            this.labelExt.Size = new System.Drawing.Size(41, 19);
            this.labelExt.TabIndex = 3;
            this.labelExt.Text = ".ext";
            // 
            // labelDescr
            // 
            this.labelDescr.AutoSize = true;
            this.labelDescr.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescr.Location = new System.Drawing.Point(136, 22);
            this.labelDescr.Name = "labelDescr";
            this.labelDescr.Size = new System.Drawing.Size(251, 19);
            this.labelDescr.TabIndex = 4;
            this.labelDescr.Text = "Document Format Description";
            // 
            // groupHeaderControl2
            // 
            this.groupHeaderControl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeaderControl2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupHeaderControl2.Location = new System.Drawing.Point(12, 58);
            this.groupHeaderControl2.Name = "groupHeaderControl2";
            this.groupHeaderControl2.Size = new System.Drawing.Size(520, 23);
            this.groupHeaderControl2.TabIndex = 5;
            this.groupHeaderControl2.Text = "Select the PDF Conversion Engine below";
            // 
            // cmbEngines
            // 
            this.cmbEngines.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbEngines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEngines.FormattingEnabled = true;
            this.cmbEngines.Location = new System.Drawing.Point(12, 87);
            this.cmbEngines.Name = "cmbEngines";
            this.cmbEngines.Size = new System.Drawing.Size(520, 21);
            this.cmbEngines.TabIndex = 6;
            // 
            // panelEngineSettings
            // 
            this.panelEngineSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEngineSettings.Controls.Add(this.label1);
            this.panelEngineSettings.Location = new System.Drawing.Point(12, 144);
            this.panelEngineSettings.Name = "panelEngineSettings";
            this.panelEngineSettings.Size = new System.Drawing.Size(520, 310);
            this.panelEngineSettings.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(147, 149);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(226, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Each engine can show its settings in this pane";
            // 
            // groupHeaderControl3
            // 
            this.groupHeaderControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupHeaderControl3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupHeaderControl3.Location = new System.Drawing.Point(12, 460);
            this.groupHeaderControl3.Name = "groupHeaderControl3";
            this.groupHeaderControl3.Size = new System.Drawing.Size(520, 23);
            this.groupHeaderControl3.TabIndex = 8;
            this.groupHeaderControl3.Text = "label1";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(457, 489);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(376, 489);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ExtEngineForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 524);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupHeaderControl3);
            this.Controls.Add(this.panelEngineSettings);
            this.Controls.Add(this.cmbEngines);
            this.Controls.Add(this.groupHeaderControl2);
            this.Controls.Add(this.labelDescr);
            this.Controls.Add(this.labelExt);
            this.Controls.Add(this.pictureBoxExt);
            this.Controls.Add(this.groupHeaderControl1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "ExtEngineForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Document Extension / Engine Association";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExt)).EndInit();
            this.panelEngineSettings.ResumeLayout(false);
            this.panelEngineSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private NETCommon.UI.Controls.GroupHeaderControl groupHeaderControl1;
        private System.Windows.Forms.PictureBox pictureBoxExt;
        private System.Windows.Forms.Label labelExt;
        private System.Windows.Forms.Label labelDescr;
        private NETCommon.UI.Controls.GroupHeaderControl groupHeaderControl2;
        private System.Windows.Forms.ComboBox cmbEngines;
        private System.Windows.Forms.Panel panelEngineSettings;
        private NETCommon.UI.Controls.GroupHeaderControl groupHeaderControl3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label1;
    }
}
