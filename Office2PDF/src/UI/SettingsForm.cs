using System;
using System.Windows.Forms;

using NETCommon;

namespace Office2PDF.UI
{
    internal partial class SettingsForm : NETCommon.UI.Forms.BaseDialogForm
    {
		public Application Application
		{
            get;
			private set;
        }
		
		#region Constructors
            
        public SettingsForm(Application app)
        {
			InitializeComponent();
			
			this.Application = app;

            // The service account button only shows when running as a service.
            btnServiceAccount.Visible = Office2PDF.Application.IsService;
	            
	        // Logging
			chkErrorLog.Checked=!chkErrorLog.Checked;
	        // Toggling twice raises CheckedChanged on both transitions whatever the designer
	        // state, so the error log format controls match the checkbox before the stored value
	        // is loaded.
	        chkErrorLog.Checked=!chkErrorLog.Checked;	// Try to force the Checked=false event to be raised
	        
	        // Folder monitoring
	        cmbMonitoringType.SelectedIndexChanged += (sender, e) => {
		        // The max files limit only applies to index 1, "Read file blocks".
		        labelMaxFile.Visible =
				updMaxFiles.Visible	=	cmbMonitoringType.SelectedIndex==(int)NETCommon.FS.TrackingType.ReadFileBlocks;
	        };
	        // Going through -1 makes sure SelectedIndexChanged fires when index 0 is set, even if
	        // 0 was already selected, so the file limit controls start hidden.
	        cmbMonitoringType.SelectedIndex = -1;									// Try to force the SelectedIndexChanged event to be raised						    
	        cmbMonitoringType.SelectedIndex = 0;
	        
	        // Conversion
	        engineManagerConfig.EngineManager = app.EngineManager;

            // Load values

            txtLogFolder.Text = this.Application.Config.LogFileFolder;
			chkAutoStartProcessing.Checked = this.Application.Config.AutoStartProcessing;
			chkErrorLog.Checked=this.Application.Config.SeparateErrorLog;
			txtErrorLogFormat.Text=this.Application.Config.ErrorLogFormat;
			
			txtBlankPagesFolder.Text=this.Application.Config.BlankPagesFolder;
            txtBlankPagesSubfolder.Text=this.Application.Config.BlankPagesSubfolder;

			bool autoStart = false;
            if (NETCommon.App.NETApplication.GetAutoStart(ref autoStart))
            {
                chkAutostart.Checked = autoStart;
                // Writing back the current autostart state tests whether it can be changed. The
                // result decides whether the checkbox is editable.
                chkAutostart.Enabled = NETCommon.App.NETApplication.SetAutoStart(autoStart, "");
            }
            else
            {
                // Autostart not available
                chkAutostart.Enabled = false;
			}
			// TrackingType must be -1, 0 or 1. The combo holds two items, and any other value
			// throws ArgumentOutOfRangeException.
			cmbMonitoringType.SelectedIndex = this.Application.Config.TrackingType;
			// MaxFilesRead must lie between 1 and 5000, the designer's range. Outside it,
			// NumericUpDown throws.
			updMaxFiles.Value = this.Application.Config.MaxFilesRead;
			
			// With OK hidden and Cancel labelled Close, OnCancel is the only path that stores the
			// settings.
			btnOK.Visible=false;
			btnCancel.Text="Close";
			
			OCR.Engines.FR.FRE.HideXmlSettings=true;
			commonAboutControl1.Init("Office2PDF/A");
        }
        #endregion

        /// <summary>
        /// Every close writes all fields back to Config, including the autostart setting.
        /// </summary>
        protected override void OnCancel()
        {
            // Update model
            this.Application.Config.LogFileFolder = txtLogFolder.Text.Trim();

            NETCommon.App.NETApplication.SetAutoStart(chkAutostart.Checked, "");
            this.Application.Config.AutoStartProcessing = chkAutoStartProcessing.Checked;
			this.Application.Config.TrackingType=cmbMonitoringType.SelectedIndex;
			this.Application.Config.MaxFilesRead=(int)updMaxFiles.Value;
			this.Application.Config.SeparateErrorLog=chkErrorLog.Checked;
			this.Application.Config.ErrorLogFormat=txtErrorLogFormat.Text;
			
            this.Application.Config.BlankPagesFolder=txtBlankPagesFolder.Text;
            this.Application.Config.BlankPagesSubfolder=txtBlankPagesSubfolder.Text;

			base.OnCancel();
        }

        protected override void OnOK()
        {
			base.OnOK();
        }

		
		#region Logging
        void btnClearLog_Click(object sender, System.EventArgs e)
        {
			Office2PDF.Application.ClearLog(System.IO.Path.Combine(txtLogFolder.Text, "conversion.log"));
        }
        
        void btnShowLog_Click(object sender, EventArgs e)
        {
			Office2PDF.Application.ViewLog(System.IO.Path.Combine(txtLogFolder.Text, "conversion.log"));
        }
        
        void chkErrorLog_CheckedChanged(object sender, EventArgs e)
        {
			labelErrorLog.Enabled =
			txtErrorLogFormat.Enabled =
			btnErrorLog.Enabled = chkErrorLog.Checked;
        }

        void btnServiceAccount_Click(object sender, EventArgs e)
        {
            new PDFAService.Controller.ServiceAccountForm().ShowDialog();
        }
         
        #endregion
    }
}
