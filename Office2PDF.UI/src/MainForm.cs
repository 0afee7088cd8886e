/*
 * Drives PDF conversion in one of two modes. When Application.IsService is true, start, stop and
 * statistics go through a SvcController; otherwise the in-process Application is started and
 * stopped directly. The constructor builds the controls, then Init creates the controller and
 * fills the folder grid, and InitEvents wires the toolbar, context and tray menus to task, service
 * and engine events. InitOther may then auto-start. Button state is never stored: EnableButtons
 * recomputes it from GetIsStarted and the grid selection on every Application.Idle.
 */
namespace Office2PDF.UI {
    /// <summary>
    /// Main form of the Office2PDF/A.
    /// </summary>
    public partial class MainForm : System.Windows.Forms.Form {
        /// <summary>
        /// Created only in service mode and null otherwise, so every use here sits behind an
        /// IsService check or is reached only from its own events.
        /// </summary>
        private SvcController svc;

        /// <summary>
        /// The application instance
        /// </summary>
        public Office2PDF.Application Application {
            get;
            private set;
        }

        /// <summary>
        /// Initializes the MainForm instance.
        /// </summary>
        public MainForm(Office2PDF.Application app) {
            // Controls must exist before Init and InitEvents touch them, and Application must be
            // set before Init because the folder grid and the task subscriptions read it.
            InitializeComponent();
            this.Application = app;

            // Order matters: Init creates svc before InitEvents subscribes to its events, and
            // InitOther runs last so an auto-start click reaches handlers that are already
            // attached.
            Init();
            InitEvents();
            InitOther();
        }

        /// <summary>
        /// Ask before close
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            string msg = "";
            // The "running" prefix is added only in-process, because in service mode the
            // processing lives outside this form.
            if (!Office2PDF.Application.IsService && this.Application.IsStarted) {
                msg = "The processing is running. ";
            }
            msg += "Do you really want to close the Office2PDF/A?";

            if (NETCommon.UI.Utils.AppMessageBox.AskYesNo(msg) == System.Windows.Forms.DialogResult.No) {
                e.Cancel = true;
            }

            // Only the in-process engine is stopped on close, with the same argument Stop()
            // passes; in service mode closing the window leaves the service as it is.
            if (!e.Cancel && !Office2PDF.Application.IsService) {
                this.Application.Stop(5);
            }
        }

        /// <summary>
        /// Handle Form closed
        /// </summary>
        protected override void OnClosed(System.EventArgs e) {
            base.OnClosed(e);
            try {
                // The notify icon is hidden before disposal so it does not stay in the
                // notification area. Failures are swallowed so closing never throws from tray
                // cleanup.
                trayIcon1.Nif.Visible = false;
                trayIcon1.Dispose();
            }
            catch {
            }
        }

        /// <summary>
        /// Check if the processing started
        /// </summary>
        public bool GetIsStarted() {
            // Single source of truth for "started", used by EnableButtons and the statistics
            // refresh; in service mode it asks the controller each time.
            if (Office2PDF.Application.IsService) {
                return svc.IsStarted;
            }
            else {
                return this.Application.IsStarted;
            }
        }

        /// <summary>
        /// Start the processing
        /// </summary>
        public void Start() {
            if (Office2PDF.Application.IsService) {
                string profilePath = NETCommon.Services.SCM.GetSystemProfilePath();
                // Ensures the service account profile exists before starting. If it cannot be
                // created, the user is only warned and the start still proceeds.
                if (NETCommon.Services.SCM.CheckSystemProfile() == false) {
                    if (NETCommon.Services.SCM.CreateSystemProfile() == false) {
                        NETCommon.UI.Utils.AppMessageBox.DisplayWarning(Office2PDF.UI.Properties.Resources.strFailedToInitializeServiceAccount);
                    }
                }
                // The configuration is saved on every Start in service mode, before the service is
                // asked to start and even when it is already running.
                this.Application.SaveConfig();
                if (!svc.IsStarted) {
                    svc.Start();
                }
            }
            else {
                if (!this.Application.IsStarted) {
                    this.Application.Start();
                }
            }
        }

        /// <summary>
        /// Stop the processing
        /// </summary>
        public void Stop() {
            if (Office2PDF.Application.IsService) {
                // Unlike the in-process branch, the service is asked to stop without first
                // checking whether it is running.
                svc.Stop();
            }
            else {
                if (this.Application.IsStarted) {
                    this.Application.Stop(5);
                }
            }
        }

        /// <summary>
        /// Process the converter started
        /// </summary>
        void ProcessStarted() {
            // Reached from both the task and the service Started events; it clears the
            // current-file label and refreshes the buttons.
            trayIcon1.Text = "Office2PDF/A - Started";
            labelStatus.Text = "Started";
            SetCurrentFile("");
            EnableButtons();
        }

        /// <summary>
        /// Process the converter stopped
        /// </summary>
        void ProcessStopped() {
            trayIcon1.Text = "Office2PDF/A - Stopped";
            labelStatus.Text = "Stopped";
            SetCurrentFile("");
            EnableButtons();
        }

        delegate void ProcessStatisticsSyncDelegate();

        /// <summary>
        /// Pulls counters from the service. With count 10, success 7, fail 1 and file C:\in\a.docx
        /// it shows "Started / Processing. Total files: 10. Succeeded: 7. Failed: 1" and "Current:
        /// a.docx". With no file, only the succeeded and failed counts appear. Any exception's
        /// message replaces the status text.
        /// </summary>
        void ProcessStatisticsSync() {
            try {
                if (GetIsStarted()) {
                    string currentFile = "";
                    int count = 0, success = 0, fail = 0;

                    svc.GetStatistics(out count, out success, out fail, out currentFile);
                    if (!string.IsNullOrEmpty(currentFile)) {
                        labelStatus.Text = string.Format("Started / Processing. Total files: {0}. Succeeded: {1}. Failed: {2}",
                            count, success, fail);
                        SetCurrentFile(System.IO.Path.GetFileName(currentFile));
                    }
                    else {
                        labelStatus.Text = string.Format("Started / Waiting. Succeeded: {0}. Failed: {1}",
                            success, fail);
                        SetCurrentFile("");
                    }
                    EnableButtons();
                }
                else {
                    labelStatus.Text = "Stopped";
                    SetCurrentFile("");
                    EnableButtons();
                }
            }
            catch (System.Exception exc) {
                labelStatus.Text = exc.Message;
                SetCurrentFile("");
            }
        }

        /// <summary>
        /// Process the converter statistics
        /// </summary>
        void ProcessStatistics() {
            // Invoke is synchronous, so the thread raising the service Statistics event waits
            // until the UI thread has updated the labels.
            if (this.InvokeRequired) {
                this.Invoke(new ProcessStatisticsSyncDelegate(ProcessStatisticsSync));
            }
            else {
                ProcessStatisticsSync();
            }
        }

        //---------------------------------------------------------------------

        /// <summary>
        /// Initialize the main form
        /// </summary>
        void Init() {
            if (Office2PDF.Application.IsService) {
                this.svc = new SvcController(this);
            }

            //Init the folders
            folderList.Init(this.Application);
        }

        /// <summary>
        /// Initialize the events handlers
        /// </summary>
        void InitEvents() {
            // Re-evaluates every button whenever the message queue empties, so the enabled state
            // follows the real running state even without Started or Stopped events.
            System.Windows.Forms.Application.Idle += delegate(object sender, System.EventArgs e) {
                EnableButtons();
            };

            btnStart.Click += delegate(object sender, System.EventArgs e) {
                Start();
                // Both buttons stay disabled after a click until the next Idle pass or a Started
                // or Stopped event recomputes them, which prevents a repeated click during the
                // transition.
                btnStart.Enabled = btnStop.Enabled = false;
            };

            btnStop.Click += delegate(object sender, System.EventArgs e) {
                Stop();
                btnStart.Enabled = btnStop.Enabled = false;
            };

            btnAddFolder.Click += delegate(object sender, System.EventArgs e) {
                folderList.AddNewFolder();
            };

            btnFolderProps.Click += delegate(object sender, System.EventArgs e) {
                folderList.EditSelectedFolder();
            };

            btnRemoveFolder.Click += delegate(object sender, System.EventArgs e) {
                folderList.RemoveSelectedFolder();
            };

            btnSettings.Click += delegate(object sender, System.EventArgs e) {
                this.Application.UI.ShowSettings();
            };

            // One handler serves all four "open folder" items and tells them apart by sender.
            foreach (System.Windows.Forms.ToolStripItem item in new System.Windows.Forms.ToolStripItem[] {
                    mnuOpenInput, mnuOpenOutput, mnuOpenError, mnuOpenArchive }) {
                item.Click += new System.EventHandler(OpenFolderHandle);
            }

            trayIcon1.Text = "Office2PDF/A - Stopped";
            // Task events are subscribed in both modes. In service mode the controller's events
            // are added too, so either source can update the labels.
            this.Application.Task.Started += delegate(object sender, System.EventArgs e) {
                ProcessStarted();
            };
            this.Application.Task.Stopped += delegate(object sender, System.EventArgs e) {
                ProcessStopped();
            };
            if (Office2PDF.Application.IsService) {
                this.svc.Started += delegate(object sender, System.EventArgs e) {
                    ProcessStarted();
                };
                this.svc.Stopped += delegate(object sender, System.EventArgs e) {
                    ProcessStopped();
                };
                this.svc.Statistics += delegate(object sender, System.EventArgs e) {
                    ProcessStatistics();
                };
            }
            this.Application.Task.Status += new System.EventHandler<Office2PDF.ConverterTaskEventArgs>(
                TaskStatusHandler);

            // If the engine manager cannot be reached, the form still loads and just loses the
            // per-file updates from engine events.
            try {
                this.Application.EngineManager.EngineEvent +=
                    new System.EventHandler<PdfConverter.Engines.PdfConverterEventArgs>(
                    EngineManager_EngineEvent);
            }
            catch {
            }
            labelStatus.Text = "";
            SetCurrentFile("");

            mnuViewLog.Click += delegate(object sender, System.EventArgs e) {
                this.Application.ViewLog();
            };
            mnuClearLog.Click += delegate(object sender, System.EventArgs e) {
                this.Application.ClearLog();
            };
            // The context and tray items call PerformClick on the toolbar buttons, so each
            // action's logic and its button disabling live in one place.
            mnuAddFolder.Click += delegate(object sender, System.EventArgs e) {
                btnAddFolder.PerformClick();
            };
            mnuRemoveSelectedFolder.Click += delegate(object sender, System.EventArgs e) {
                btnRemoveFolder.PerformClick();
            };
            mnuFolderProps.Click += delegate(object sender, System.EventArgs e) {
                btnFolderProps.PerformClick();
            };
            mnuStart.Click += delegate(object sender, System.EventArgs e) {
                btnStart.PerformClick();
            };
            mnuStop.Click += delegate(object sender, System.EventArgs e) {
                btnStop.PerformClick();
            };
            mnuExit.Click += delegate(object sender, System.EventArgs e) {
                this.Close();
            };
            // The tray menu items are created in the designer but are not placed in any strip
            // there. They are appended after whatever items the tray menu already holds.
            trayIcon1.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            new System.Windows.Forms.ToolStripSeparator(),
            this.mnuStart,
            this.mnuStop,
            new System.Windows.Forms.ToolStripSeparator(),
            this.mnuExit});
        }

        void EngineManager_EngineEvent(object sender, PdfConverter.Engines.PdfConverterEventArgs e) {
            // A null event, or any event type other than Started, clears the current-file label.
            // Only Started shows the source file.
            if (e == null) {
                SetCurrentFile("");
                return;
            }
            if (e.Type == PdfConverter.Engines.PdfConverterEventType.Started) {
                SetCurrentFile(e.SourceFilePath);
            }
            else {
                SetCurrentFile("");
            }
        }

        delegate void SetCurrentFileDelegate(string file);

        /// <summary>
        /// Strips the directory, so C:\in\a.docx shows as "Current: a.docx". Callers that already
        /// pass a bare name get it back unchanged, and an empty input blanks the label.
        /// </summary>
        void SetCurrentFileInstance(string file) {
            try {
                if (!string.IsNullOrEmpty(file)) {
                    labelCurrent.Text = "Current: " + System.IO.Path.GetFileName(file);
                }
                else {
                    labelCurrent.Text = "";
                }
            }
            catch {
                labelCurrent.Text = "";
            }
        }

        /// <summary>
        /// Marshals the label write onto the UI thread when called from elsewhere. Any exception,
        /// including one from Invoke, is ignored so worker threads never fail on a label update.
        /// </summary>
        void SetCurrentFile(string file) {
            try {
                SetCurrentFileDelegate lbl = new SetCurrentFileDelegate(SetCurrentFileInstance);
                if (this.InvokeRequired) {
                    this.Invoke(lbl, new object[] { file });
                }
                else {
                    lbl(file);
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Task status handler
        /// </summary>
        void TaskStatusHandler(object sender, Office2PDF.ConverterTaskEventArgs e) {
            // Formats the same text as ProcessStatisticsSync but takes the counters from the event
            // args. labelStatus is assigned on the calling thread, while the current file goes
            // through SetCurrentFile.
            try {
                if (!string.IsNullOrEmpty(e.File)) {
                    labelStatus.Text = string.Format("Started / Processing. Total files: {0}. Succeeded: {1}. Failed: {2}",
                        e.Count, e.SuccessCount, e.FailCount);
                    SetCurrentFile(System.IO.Path.GetFileName(e.File));
                }
                else {
                    labelStatus.Text = string.Format("Started / Waiting. Succeeded: {0}. Failed: {1}",
                        e.SuccessCount, e.FailCount);
                    SetCurrentFile("");
                }
            }
            catch (System.Exception exc) {
                labelStatus.Text = exc.Message;
                SetCurrentFile("");
            }
        }


        /// <summary>
        /// Init the other properties
        /// </summary>
        void InitOther() {
            // Auto-start applies only in-process. Simulating the Start click runs the same path
            // and button disabling as a user click.
            if (Office2PDF.Application.IsService == true) {
                return;
            }

            if (this.Application.Config.AutoStartProcessing) {
                btnStart.PerformClick();
            }
        }

        //---------------------------------------------------------------------
        // Open folder handler
        void OpenFolderHandle(object sender, System.EventArgs e) {
            // Without a selected folder, the menu items do nothing.
            Office2PDF.OfficeFolder folder = folderList.GetSelectedFolder();
            if (folder == null) 
                return;

            if (sender == mnuOpenInput) {
                ProcessOpenFolder(folder.InputFolder);
            }
            else if (sender == mnuOpenOutput) {
                ProcessOpenFolder(folder.OutputFolder);
            }
            else if (sender == mnuOpenError) {
                ProcessOpenFolder(folder.ErrorFolder);
            }
            else if (sender == mnuOpenArchive) {
                ProcessOpenFolder(folder.ArchiveFolder);
            }
        }

        /// <summary>
        /// Process open a folder
        /// </summary>
        void ProcessOpenFolder(string folder) {
            try {
                // An empty path or a folder that does not exist is ignored silently. The
                // Process.Start result is disposed at once because only the shell opening the
                // folder matters.
                if (!string.IsNullOrEmpty(folder)) {
                    if (NETCommon.Shell.FileName.SafeFolderExists(folder)) {
                        using (System.Diagnostics.Process.Start(folder)) {
                        }
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Enable buttons
        /// </summary>
        void EnableButtons() {
            // Remove, properties and the four open-folder items need a selected row. Add is always
            // enabled, and the tray Start and Stop items mirror the toolbar buttons.
            bool selected = folderList.IsSelected();

            btnStart.Enabled = !GetIsStarted();
            btnStop.Enabled = GetIsStarted();

            this.btnAddFolder.Enabled = this.mnuAddFolder.Enabled =
                true;
            this.btnRemoveFolder.Enabled = this.mnuRemoveSelectedFolder.Enabled =
                selected;
            this.btnFolderProps.Enabled = this.mnuFolderProps.Enabled =
                selected;
            foreach (System.Windows.Forms.ToolStripItem item in new System.Windows.Forms.ToolStripItem[] {
                    mnuOpenInput, mnuOpenOutput, mnuOpenError, mnuOpenArchive }) {
                item.Enabled = selected;
            }
            this.mnuStart.Enabled = btnStart.Enabled;
            mnuStop.Enabled = btnStop.Enabled;
        }

        /// <summary>
        /// Show trayIcon ballon
        /// </summary>
        public void ShowBallon(string text, System.Windows.Forms.ToolTipIcon icon) {
            System.Windows.Forms.NotifyIcon nif = this.trayIcon1.Nif;

            nif.BalloonTipText = text;
            nif.BalloonTipTitle = "Office2PDF/A";
            nif.BalloonTipIcon = icon;
            // The 500 passed to ShowBalloonTip is a timeout in milliseconds.
            nif.ShowBalloonTip(500);
        }
    }
}
