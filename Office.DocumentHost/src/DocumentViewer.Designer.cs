namespace Office.DocumentHost
{
    partial class DocumentViewer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocumentViewer));
            this.officeX = new AxDSOFramer.AxFramerControl();
            ((System.ComponentModel.ISupportInitialize)(this.officeX)).BeginInit();
            this.SuspendLayout();
            // 
            // officeX
            // 
            this.officeX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.officeX.Enabled = true;
            this.officeX.Location = new System.Drawing.Point(0, 0);
            this.officeX.Name = "officeX";
            this.officeX.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("officeX.OcxState")));
            this.officeX.Size = new System.Drawing.Size(416, 299);
            this.officeX.TabIndex = 0;
            // 
            // Viewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.officeX);
            this.Name = "Viewer";
            this.Size = new System.Drawing.Size(416, 299);
            ((System.ComponentModel.ISupportInitialize)(this.officeX)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private AxDSOFramer.AxFramerControl officeX;
    }
}
