/*
 * Edits a PostExecution's executable path and command line through two text boxes, with a check
 * that the executable exists.
 */
using System;
using System.Windows.Forms;

using NETCommon.UI.Utils;
using NETCommon.Shell;

namespace Office2PDF.UI
{
    public partial class PostExecution1Control : UserControl
    {
        public PostExecution1Control()
        {
            InitializeComponent();
        }

        public void LoadFrom(PostExecution pe)
        {
            txtProcessPath.Text = pe.ProcessPath;
            txtCommandLine.Text = pe.ProcessCommandLine;
        }

        /// <summary>
        /// Values are trimmed on save but loaded unchanged.
        /// </summary>
        public void SaveTo(PostExecution pe)
        {
            pe.ProcessPath = txtProcessPath.Text.Trim();
            pe.ProcessCommandLine = txtCommandLine.Text.Trim();
        }

        /// <summary>
        /// Warns and focuses the path box when the trimmed path is empty or the file cannot be
        /// found. The command line is not checked.
        /// </summary>
        public bool ValidateConfig()
        {
            string sFile = txtProcessPath.Text.Trim();
            if (string.IsNullOrEmpty(sFile))
            {
                AppMessageBox.DisplayWarning("Please select an executable");
                txtProcessPath.Focus();
                return false;
            }

            if (false == FileName.SafeFileExists(sFile))
            {
                AppMessageBox.DisplayWarning("Cannot access the executable path");
                txtProcessPath.Focus();
                return false;
            }

            return true;
        }
    }
}
