/*
 * Tracks and controls the Windows service named by ServiceName on behalf of a MainForm. The
 * constructor publishes the instance as Current and starts a background thread that, on each pass,
 * pulls queue counters from the form's remote object, refreshes the started and stopped flags
 * through GetStatus, and raises Statistics. Start and Stop hand the service command and a
 * completion handler to AsyncOp. Each completion handler shows a balloon, clears currentFile, sets
 * the flags and raises Started or Stopped. The polling thread and the completion handlers write
 * the fields without locking, and readers go through IsStarted, IsStopped and GetStatistics.
 */
using System;
using System.ServiceProcess;
using Office2PDF.UI.Properties;
using NETCommon;
using System.Threading;

namespace Office2PDF.UI
{
    /// <summary>
    /// GetStatus maps Running to Started and Stopped to Stopped, and every other controller state,
    /// such as pending or paused, to Unknown.
    /// </summary>
    public enum SvcStatus { Unknown, Started, Stopped };
    internal class SvcController
    {
        private const string ServiceName = "Office2PDFASVC";

        /// <summary>
        /// Each new SvcController replaces this, so it refers to the most recently constructed
        /// instance.
        /// </summary>
        public static SvcController Current { get; private set; }

        private MainForm form;

        /// <summary>
        /// These counters hold the values from the last successful poll of the remote object and
        /// stay 0 until one succeeds.
        /// </summary>
        private int totalFilesInQueue;
        private int processedFiles;
        private int errors;
        private bool isStarted;
        private bool isStopped;
        private string currentFile = "";

        public SvcController(MainForm form)
        {
            this.form = form;
            Current = this;
            // Marked as a background thread so that the endless polling loop does not keep the
            // process alive once foreground threads end.
            Thread t = new Thread(new ParameterizedThreadStart(GetStatusProc));
            t.IsBackground = true;
            t.Start();
        }

        private void GetStatusProc(object data)
        {
            while (true)
            {
                try
                {
                    if (form != null)
                    {
                        try
                        {
                            // Any exception from fetching or querying the remote object is
                            // swallowed so polling continues, and a null remote leaves the
                            // counters as they were.
                            Office2PDFObject remote = form.Application.GetRemoteObject();
                            if (remote != null)
                            {
                                remote.GetStatistics(out totalFilesInQueue, out processedFiles, out errors,
                                    out currentFile);
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Called only to refresh isStarted and isStopped, so its return value
                            // is discarded.
                            GetStatus();
                        }
                        catch
                        {
                        }
                        // Raised on every pass, even when both calls above failed, so subscribers
                        // read whatever values are cached.
                        OnStatistics(new EventArgs());
                    }
                    // With the 1500 ms sleep in finally, a pass without exceptions waits about 2.5
                    // seconds in total, for example 1000 + 1500 = 2500 ms.
                    Thread.Sleep(1000);
                }
                catch (Exception)
                {
                }
                finally
                {
                    try
                    {
                        Thread.Sleep(1500);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Opens a fresh ServiceController on each call and records the state in both flags.
        /// Reading Status throws when the service is not installed, and every caller in this class
        /// wraps the call in try/catch.
        /// </summary>
        public SvcStatus GetStatus()
        {
            SvcStatus ret;
            using (ServiceController svcCtrl = new ServiceController(SvcController.ServiceName))
            {
                switch (svcCtrl.Status) 
                {
                    case ServiceControllerStatus.Running :
                        isStarted = true;
                        isStopped = false;
                        ret = SvcStatus.Started;
                        break;
                    case ServiceControllerStatus.Stopped :
                        isStarted = false;
                        isStopped = true;
                        ret = SvcStatus.Stopped;
                        break;
                    // In pending states both flags are false, so IsStarted and IsStopped can both
                    // report false at the same time.
                    default  :
                        isStarted = false;
                        isStopped = false;
                        ret = SvcStatus.Unknown;
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// WaitForStatus is given no timeout, so the work delegate blocks until the service reports
        /// Running or an exception ends it.
        /// </summary>
        public void Start()
        {
            /* Start the service asynchronously. */
            AsyncOp start = new AsyncOp(delegate( object data )
            {
                using (ServiceController svcCtrl = new ServiceController(SvcController.ServiceName))
                {
                    svcCtrl.Start();
                    svcCtrl.WaitForStatus(ServiceControllerStatus.Running);
                }
            }, delegate (object data, Exception ex)
            {
                if (ex == null)
                {
                    form.ShowBallon(Resources.strServiceStarted,
                        System.Windows.Forms.ToolTipIcon.Info);
                }
                else
                {
                    form.ShowBallon(Resources.strFailedToStartService,
                        System.Windows.Forms.ToolTipIcon.Error);
                }
                currentFile = "";
                // isStarted becomes true only on success, and isStopped is cleared either way.
                // Started is raised even after a failure, so handlers must check IsStarted.
                isStarted = (ex == null);
                isStopped = false;
                OnStarted(new EventArgs());
            });
        }

        /// <summary>
        /// The mirror of Start: the delegate blocks with no timeout until the service reports
        /// Stopped.
        /// </summary>
        public void Stop()
        {
            /* Stop the service asynchronously. */
            AsyncOp stop = new AsyncOp(delegate(object data)
            {
                using (ServiceController svcCtrl = new ServiceController(SvcController.ServiceName))
                {
                    svcCtrl.Stop();
                    svcCtrl.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }, delegate(object data, Exception ex)
            {
                if (ex == null)
                {
                    form.ShowBallon(Resources.strServiceStopped,
                        System.Windows.Forms.ToolTipIcon.Info);
                }
                else
                {
                    form.ShowBallon(Resources.strFailedToStopService,
                        System.Windows.Forms.ToolTipIcon.Error);
                }
                isStarted = false;
                // isStopped is set only on success, while isStarted is cleared even when stopping
                // failed.
                isStopped = (ex == null);
                currentFile = "";
                OnStopped(new EventArgs());
            });
        }

        #region Properties
        public bool IsStarted
        {
            get
            {
                return this.isStarted;
            }
        }

        public bool IsStopped
        {
            get
            {
                return this.isStopped;
            }
        }
        #endregion

        /// <summary>
        /// Returns the cached values from the last poll rather than querying the remote object. Its
        /// only side effect is refreshing the flags, and failures there are ignored.
        /// </summary>
        public void GetStatistics(out int totalFilesInQueue, out int processedFiles, 
            out int errors, out string currentFile)
        {
            totalFilesInQueue = this.totalFilesInQueue;
            processedFiles = this.processedFiles;
            errors = this.errors;
            currentFile = this.currentFile;           
            try
            {
                GetStatus();
            }
            catch
            {
            }
        }

        #region Event
        /// <summary> 
        /// Stopped event
        /// </summary>      
        public event EventHandler Stopped;
        /// <summary>
        /// Raise the <see cref="E:Stopped"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnStopped(EventArgs e)
        {
            // Swallowing handler exceptions keeps a faulty subscriber from breaking the caller,
            // but any handlers after the one that threw are skipped for that raise.
            try
            {
                if (Stopped != null) Stopped(this, e);
            }
            catch
            {
            }
        }

        /// <summary> 
        /// Started event
        /// </summary>      
        public event EventHandler Started;
        /// <summary>
        /// Raise the <see cref="E:Started"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnStarted(EventArgs e)
        {
            // Called from the Start completion handler whether or not the start succeeded.
            try
            {
                if (Started != null) Started(this, e);
            }
            catch
            {
            }
        }

        /// <summary> 
        /// Statistics event
        /// </summary>      
        public event EventHandler Statistics;
        /// <summary>
        /// Raise the <see cref="E:Statistics"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnStatistics(EventArgs e)
        {
            // Called from the polling thread, so handlers run on that background thread and need
            // to marshal to the UI thread before touching controls.
            try
            {
                if (Statistics != null) Statistics(this, e);
            }
            catch
            {
            }
        }
        #endregion


    }
}
