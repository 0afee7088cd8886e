/*
 * Runs a background loop that takes files from a queue, converts each to PDF through the
 * application's engine manager, and routes the source and result files to the output, archive or
 * error folders set on each file's folder. Start creates an AsyncFunction whose worker runs
 * process, with started, status and completed as its callbacks, and Stop only requests
 * cancellation. For each dequeued file, process builds a ScriptContext and runs the folder's
 * before-script. ProcessFile then converts, moves files, logs, notifies and runs the after-script
 * on that same context, and the last status is also copied into static fields for GetStatistics.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Threading;
using System.Reflection;

using PdfConverter.Engines;

using NETCommon;
using NETCommon.FS;
using NETCommon.Drawing;
using NETCommon.Logging;
using NETCommon.Shell;
using NETCommon.Xml;
using NETCommon.Variables;

using Office2PDF.Database;
using Office2PDF.Scripting;

namespace Office2PDF
{
    /// <summary>
    /// Converter task : manages the conversion process
    /// </summary>
    public class PdfConverterTask
    {
        #region Internal fields and properties

        /// <summary>
        /// Per-run counts of converted and failed files; started and completed both reset them to
        /// zero, and every status event carries them.
        /// </summary>
        int             _taskSuccessCount               = 0;
        int _taskErrorCount = 0;
        /// <summary>
        /// Non-null while a run is active; Start refuses to begin a second run until completed sets
        /// it back to null.
        /// </summary>
        AsyncFunction       _task                       = null;
        Application         _application                = null;
        /// <summary>
        /// Files waiting to be converted; the worker takes one file per loop pass through Dequeue.
        /// </summary>
        FSFileQueue         _queue                      = null;

        public int SuccessCount
        {
            get { return _taskSuccessCount; }
            set { _taskSuccessCount = value;  }
        }

        public int ErrorCount
        {
            get { return _taskErrorCount; }
            set { _taskErrorCount = value; }
        }

        public AsyncFunction    TheTask
        {
            get { return _task; }
            private set { _task = value; }
        }

        public Office2PDF.Application Application
        {
            get { return _application; }
            private set { _application = value; }
        }

        public FSFileQueue Queue
        {
            get { return _queue; }
            private set { _queue = value; }
        }

        #endregion

        #region Public events

        public event EventHandler Started = null;
        public event EventHandler Stopped = null;
        /// <summary>
        /// Raised on each loop pass with the remaining queue count and the file being converted, or
        /// an empty file name while idle.
        /// </summary>
        public event EventHandler<ConverterTaskEventArgs> Status = null;

        #endregion

        #region Constructor

        public PdfConverterTask(Application app)
        {
            this.Application = app;
            this.Queue = new FSFileQueue();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Start the task
        /// </summary>
        public void Start()
        {
            // A second Start while a run is active is ignored, so only one worker loop runs per
            // instance.
            if (this.TheTask != null)
                return;

            this.TheTask = new AsyncFunction(started, status, completed);
            this.TheTask.Run(process);
        }

        /// <summary>
        /// Stop the task
        /// </summary>
        public void Stop(int wait)
        {
            if (this.TheTask == null)
                return;

            // Only sets the cancellation flag; the worker stops at its next check, which comes
            // after the current file has finished and a 100 ms sleep.
            this.TheTask.Cancel(0);
        }

        #endregion

        private void started(object data)
        {
            // Counters are reset at the start of each run, before Started is raised.
            this.SuccessCount = this.ErrorCount = 0;
            this.OnStarted(new EventArgs());
        }

        private void completed(object data)
        {
            try
            {
                try
                {
                    if (this.TheTask != null)
                    {
                        this.TheTask.Dispose();
                    }
                }
                catch { }
            }
            finally
            {
                // Runs even if Dispose throws, so the counters are cleared and TheTask is null
                // again, letting Start launch a new run; Stopped is raised last.
                this.SuccessCount = this.ErrorCount = 0;
                this.TheTask = null;
                this.OnStopped(new EventArgs());
            }
        }

        private void status(object data)
        {
            // data is expected to be ConverterTaskEventArgs; any other object reaches OnStatus as
            // null.
            OnStatus(data as ConverterTaskEventArgs);
        }

        /// <summary>
        /// Unlock the engine manager service
        /// </summary>
        private void UnlockService()
        {
            try
            {
                // Calls the non-public static UnlockService on the engine manager's type by
                // reflection; any failure, including a missing member, is swallowed.
                this.Application.EngineManager.GetType().InvokeMember("UnlockService",
                    BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic, null, this.Application.EngineManager, new object[0]);
            }
            catch { }
        }

        /// <summary>
        /// Unlock the engine manager processing
        /// </summary>
        private void Unlock()
        {
            try
            {
                // Same reflection call for the non-public static Unlock; failures are ignored and
                // processing continues.
                this.Application.EngineManager.GetType().InvokeMember("Unlock",
                    BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.NonPublic, null, this.Application.EngineManager, new object[0]);
            }
            catch { }
        }

        /// <summary>
        /// Check the license type
        /// </summary>
        static bool Test()
        {
            try
            {
                // Returns true only when d.V() converts to 2 or 3; any exception, including a
                // failed conversion, returns false.
                m1.M1 d = new m1.M1("2OP", 0, 4);
                int k = Convert.ToInt32(d.V());

                return k == 2 || k == 3;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Execute a script
        /// </summary>
        private bool ExecuteScript(FolderScript fs, ScriptContext context, string[] assemblyReferences)
        {
            // A disabled script counts as success, so no failure is logged for it.
            if (fs.Enabled == false)
                return true;

            try
            {
                string className = "OfficeFolderScript_1";
                ScriptRuntime runtime = new ScriptRuntime(fs.Type);

                using (runtime)
                {
                    // VBScript bodies are compiled and their Run method called directly with the
                    // context, without the wrapper class or extra references used below.
                    if (fs.Type == ScriptType.VBScript)
                    {
                        runtime.CompileVBScript(fs.Body);
                        runtime.CallMethod("Run", context);
                        return true;
                    }

                    // C# and VB.NET bodies are wrapped in a class named OfficeFolderScript_1 and
                    // compiled with these three assemblies plus the folder's own references; Run
                    // is then invoked by reflection on a new instance.
                    runtime.AddReference(new string[] { "Office2PDF.dll", "NETCommon.dll", "NETCommon.DataAccess.dll" });
                    runtime.AddReference(assemblyReferences);
                    runtime.AddCode(ScriptRuntime.CreateClass(className, fs.Body, fs.Type));

                    Assembly assembly = runtime.Compile(context);

                    object instance = assembly.CreateInstance(className);
                    instance.GetType().InvokeMember("Run", BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.Public, null, instance, new object[] { context });
                }

                // Compile or runtime exceptions are caught below and turned into false; callers
                // only log that and carry on with the file.
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Processing
        /// </summary>
        void process(object data)
        {
            // Both unlock calls run once per worker start, before any file is taken from the
            // queue; Unlock runs only when Test returns true.
            this.UnlockService();

            if (Test())
            {
                this.Unlock();
            }

            while (this.TheTask.CancellationPending == false)
            {
                try
                {
                    // Dequeue returns null when nothing is waiting; that branch sleeps, then
                    // reports an idle status instead of converting.
                    FSFile fi = this.Queue.Dequeue();

                    if (fi == null)
                    {
                        Thread.Sleep(100);

                        if (this.TheTask.CancellationPending)
                            return;

                        // Idle status: an empty file name with the current queue count and run
                        // counters.
                        ConverterTaskEventArgs statusArgs = new ConverterTaskEventArgs(this.Queue.SafeCount, "", this.SuccessCount, this.ErrorCount);
                        // StoreStatistics keeps a static copy of the last status for GetStatistics,
                        // so it must be called before each status is raised.
                        StoreStatistics(statusArgs);
                        this.TheTask.RaiseStatus(statusArgs);

                        continue;
                    }

                    // Queued files are expected to carry their OfficeFolder in Tag; if it is
                    // missing, folder is null and the file fails with its error logged.
                    OfficeFolder folder = fi.Tag as OfficeFolder;

                    // The same context goes to the before-script, ProcessFile and the
                    // after-script, so a before-script can set SkipConversion, Error,
                    // ErrorDescription, DestinationFile or DestinationFileExt to steer the
                    // conversion.
                    ScriptContext context = new ScriptContext();
                    context.RootFolder = fi.RootFolderPath;
                    context.FolderPath = fi.FolderPath;
                    context.FilePath = fi.FilePath;
                    context.Folder = folder;
                    context.SkipConversion = false;
                    context.DestinationFileExt = "pdf";
                    context.Error = false;
                    context.ErrorDescription = "";

                    // A new LogFile is opened per file from the configured path, and each file's
                    // entries start with a separator line.
                    LogFile log = new LogFile(this.Application.Config.GetLogFilePath());

                    log.WriteMainSeparator();
                    log.WriteLine("Conversion started: {0}", fi.FilePath);

                    try
                    {
                        // status
                        ConverterTaskEventArgs statusArgs = new ConverterTaskEventArgs(this.Queue.SafeCount, fi.FilePath, this.SuccessCount, this.ErrorCount);
                        StoreStatistics(statusArgs);
                        this.TheTask.RaiseStatus(statusArgs);

                        // A failing before-script is logged but does not stop the conversion.
                        if (ExecuteScript(folder.ScriptBefore, context, folder.AssemblyReferences) == false)
                        {
                            log.WriteLine("Failed to execute the script before conversion");
                        }

                        // Publishes the current folder's name and input path as global properties
                        // before the file is processed.
                        GlobalProperties.Set("AutoOCRCurrentFolderName", folder.Name);
                        GlobalProperties.Set("AutoOCRCurrentFolderPath", folder.InputFolder);
                        ProcessFile(folder, fi.RootFolderPath, fi.FolderPath, fi.FilePath, context, log);
                    }
                    catch (Exception ex)
                    {
                        // Exceptions escaping ProcessFile count as one failure here; ProcessFile's
                        // return value is not used because it updates the counters itself.
                        log.WriteLine("Conversion failed. " + Utils.GetExceptionMessage(ex));
                        this.ErrorCount++;
                    }
                    finally
                    {
                        log.WriteLine("Conversion finished");
                    }
                }
                catch { }

                // Pause between files, then a cancellation check, so Stop takes effect between
                // files.
                Thread.Sleep(100);

                if (this.TheTask.CancellationPending)
                    return;
            }
        }

        /// <summary>
        /// Solve the varibles in a template
        /// </summary>
        private string SolveVar(string template)
        {
            // Handed to the engine manager as its VariableSolver, so the engine resolves templates
            // through a fresh VariableSolver on each call.
            return new VariableSolver(true).Solve(template, "", false);
        }

        /// <summary>
        /// Process a file
        /// </summary>
        bool ProcessFile(OfficeFolder officeFolder, string rootFolderPath, string folderPath, string filePath, ScriptContext scriptContext, LogFile log)
        {
            log.WriteLine("Source file path: {0}", filePath);

            String officeFilePath = filePath;
            IPdfConverterEngine engine = null;

            // The temp result file takes the context's DestinationFileExt, which the before-script
            // may have changed; the finally block at the end deletes whatever tmpFile holds.
            FileName.TmpPrefix = "o2pa";
            String tmpFile = FileName.GetTempFile(scriptContext.DestinationFileExt);

            log.WriteLine("Temp file path: {0}", tmpFile);

            try
            {
                ConversionErrorsCollection errors = new ConversionErrorsCollection();

                // convert - only if the processing is not skipped
                if (scriptContext.SkipConversion == false)
                {
                    try
                    {
                        // Errors are cleared before each run and the engine's errors copied into
                        // the local collection; an exception from the call becomes a single error
                        // instead of propagating.
                        this.Application.EngineManager.ClearErrors();
                        this.Application.EngineManager.VariableSolver = SolveVar;
                        engine = this.Application.EngineManager.ConvertToPdfSync(filePath, tmpFile, null);

                        errors.AppendFrom(engine.ConversionErrors);
                    }
                    catch (Exception x)
                    {
                        errors.Add(new ConversionError(x));
                    }
                }
                else
                {
                    // Conversion skipped by the script: an Error flag fails the file with the
                    // script's description, otherwise the script's DestinationFile is the result
                    // and must exist. Because tmpFile now points to it, the final cleanup deletes
                    // that file too.
                    if (scriptContext.Error)
                    {
                        errors.Add(new ConversionError(scriptContext.ErrorDescription));
                    }
                    else
                    {
                        tmpFile = scriptContext.DestinationFile;
                        if (FileName.SafeFileExists(tmpFile) == false)
                        {
                            errors.Add(new ConversionError("The output file does not exists (script)."));
                        }
                    }
                }

                // move the source file to the destination, archive or error folder
                string outputFilePath = filePath;
                string destinationFilePath = "";
                string errorFilePath = "";
                
                // fileCopied alone decides success: it becomes true only when the result reaches
                // the output folder, even if later moves or deletes add errors.
                bool fileCopied = false;

                if (errors.HasErrors == false)
                {
                    outputFilePath = FileName.ChangeFolderOfFile(filePath, rootFolderPath, officeFolder.OutputFolder, true);

                    // destFileName keeps the source extension and is where the source goes for
                    // MoveToDestination, while outputFilePath gets the result extension;
                    // report.docx with ext pdf gives report.pdf for the result and report.docx for
                    // the moved source.
                    string destFileName = outputFilePath;

                    outputFilePath = Path.ChangeExtension(outputFilePath, scriptContext.DestinationFileExt);
                    destinationFilePath = outputFilePath;

                    log.WriteLine("Destination file: {0}", outputFilePath);

                    if (string.IsNullOrEmpty(outputFilePath) || FileName.SafeCopyFile(tmpFile, outputFilePath, true) == false)
                    {
                        errors.Add(new ConversionError("Failed to copy the result file to the output folder"));
                    }
                    else
                    {
                        fileCopied = true;

                        if (officeFolder.PostAction == PostActionType.MoveToDestination)
                        {
                            if (FileName.SafeMoveFile(filePath, destFileName) == false)
                            {
                                errors.Add(new ConversionError("Failed to move the source file to the output folder"));
                            }
                        }
                    }
                }

                // Any failure before or during the copy, including engine errors, moves the source
                // into the error folder mapped from the root folder path.
                if (fileCopied == false)
                {
                    outputFilePath = FileName.ChangeFolderOfFile(filePath, rootFolderPath, officeFolder.ErrorFolder, true);
                    if (FileName.SafeMoveFile(filePath, outputFilePath) == false)
                    {
                        errors.Add(new ConversionError("Failed to copy the source document to the error folder"));
                    }
                    else
                    {
                        errorFilePath = outputFilePath;
                    }

                    // The separate error log gets one line per failed file in
                    // LogFileFolder\error.log, built from ErrorLogFormat with these variables.
                    if (this.Application.Config.SeparateErrorLog)
                    {
                        VariableSolver solver = new VariableSolver(true);
                        solver.SetVariable("INPUT_FOLDER", officeFolder.Name);
                        solver.SetVariable("FOLDER_NAME", FileName.GetFolderName(officeFilePath));
                        solver.SetVariable("SRC_FOLDERPATH", Path.GetDirectoryName(officeFilePath));
                        solver.SetVariable("SRC_FILEPATH", officeFilePath);
                        solver.SetVariable("SRC_FILENAME", Path.GetFileNameWithoutExtension(officeFilePath));
                        solver.SetVariable("SRC_FILEEXT", Path.GetExtension(officeFilePath).TrimStart('.'));

                        string errorMessage = "";

                        foreach (IConversionError error in errors)
                        {
                            errorMessage += error.IsWarning ? "Warning: " : "Error: ";
                            errorMessage += error.Message + "\r\n";
                        }

                        // Line breaks become semicolons so the entry stays on one line; an error A
                        // and a warning B give "Error: A;Warning: B;".
                        errorMessage = errorMessage.Replace("\r\n", ";").Replace("\n", ";").Replace("\r", ";");

                        solver.SetVariable("ERROR_MESSAGE", errorMessage);

                        string errorLogFile = Path.Combine(this.Application.Config.LogFileFolder, "error.log");

                        try
                        {
                            using (StreamWriter writer = new StreamWriter(errorLogFile, true))
                            {
                                string s = solver.Solve(this.Application.Config.ErrorLogFormat).Replace("\r\n", ";").Replace("\n", ";").Replace("\r", ";").Trim();
                                // After the format is solved, breaks are flattened again and
                                // leading or trailing semicolons and spaces removed; write
                                // failures are ignored.
                                s = s.Trim(';').Trim();

                                writer.WriteLine(s);
                            }
                        }
                        catch { }
                    }
                }
                else
                {
                    // actions after conversion if the conversion succeded

                    if (officeFolder.PostAction == PostActionType.MoveToArchive)
                    {
                        // The Archive and Delete post-actions apply only after a successful copy;
                        // MoveToDestination was already handled above.
                        outputFilePath = FileName.ChangeFolderOfFile(filePath, rootFolderPath, officeFolder.ArchiveFolder, true);
                        if (FileName.SafeMoveFile(filePath, outputFilePath) == false)
                        {
                            errors.Add(new ConversionError("Failed to move the source document to the archive folder"));
                        }
                    }
                    else if (officeFolder.PostAction == PostActionType.Delete)
                    {
                        if (FileName.SafeDeleteFile(filePath) == false)
                        {
                            errors.Add(new ConversionError("Failed to delete the source document from the input folder"));
                        }
                    }
                }

                // log errors
                if (errors.Count > 0)
                {
                    log.WriteLine("Errors/warnings");
                    foreach (IConversionError error in errors)
                    {
                        log.WriteLine("{0}: {1}", error.IsWarning ? "Warning" : "Error", error.Message.Trim('\r', '\n', '\r'));
                    }
                }

                // Errors added after a successful copy still count the file as a success.
                if (fileCopied)
                    this.SuccessCount++;
                else
                    this.ErrorCount++;

                // send email notification
                if (officeFolder.SendEmail)
                {
                    // destinationFilePath stays empty when the copy failed.
                    officeFolder.SendEmailNotification(officeFilePath, destinationFilePath, errors, log);
                }

                // execute a command after conversion
                if ((officeFolder.PostExecution.PostExecutionType != PostExecutionType.NoExecution))
                {
                    // The post-execution receives the output file on success and the error-folder
                    // path on failure, which is empty if that move failed.
                    officeFolder.PostExecution.Execute(officeFolder, officeFilePath, fileCopied ? destinationFilePath : errorFilePath, errors, log);
                }

                // delete the subfolder
                if (officeFolder.DeleteSubfolder)
                {
                    try
                    {
                        // Only a subfolder below the input folder is considered, and it is deleted
                        // only when it holds no files; input c:\in and source c:\in\a\x.doc leave
                        // the remainder \a, so c:\in\a is removed once empty.
                        string inputSubfolder = Path.GetDirectoryName(officeFilePath);

                        if (FileName.IsPathEqual(officeFolder.InputFolder, inputSubfolder) == false)
                        {
                            string subfolder = inputSubfolder.ToLower();
                            subfolder = subfolder.Replace(officeFolder.InputFolder, "").Trim().TrimEnd('\\').TrimEnd();

                            if (!string.IsNullOrEmpty(subfolder))
                            {
                                string[] files = Directory.GetFiles(inputSubfolder);
                                if (files.Length == 0)
                                {
                                    if (FileName.SafeDeleteFolder(inputSubfolder, false) == false)
                                    {
                                        log.WriteLine("Failed to delete the subfolder");
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                // Results are written back for the after-script: DestinationFile, Error as the
                // inverse of fileCopied, and each error or warning appended to ErrorDescription on
                // its own line.
                scriptContext.DestinationFile = destinationFilePath;
                scriptContext.Error = fileCopied == false;
                if (errors.Count > 0)
                    scriptContext.ErrorDescription += "\r\n";
                foreach (IConversionError e in errors)
                {
                    scriptContext.ErrorDescription += (e.IsWarning ? "Warning:" : "Error:") + e.Message + "\r\n";
                }

                if (ExecuteScript(officeFolder.ScriptAfter, scriptContext, officeFolder.AssemblyReferences) == false)
                {
                    log.WriteLine("Failed to execute the script after conversion");
                }

                log.WriteLine("Conversion {0}", fileCopied ? "succeeded" : "failed");

                return fileCopied;
            }
            finally
            {
                // Runs on every exit, deleting the engine's temp file or, when conversion was
                // skipped, the script's result file.
                FileName.SafeDeleteFile(tmpFile);
            }
        }

        #region Events

        protected virtual void OnStarted(EventArgs e)
        {
            try
            {
                if (this.Started != null)
                    this.Started(this, e);
            }
            catch { }
        }

        protected virtual void OnStopped(EventArgs e)
        {
            try
            {
                if (this.Stopped != null)
                    this.Stopped(this, e);
            }
            catch { }
        }

        /// <summary>
        /// Static, so they hold the last status from any instance; GetStatistics reads them without
        /// a task reference.
        /// </summary>
        static protected int _fileCount = 0;
        static protected int _errorCount = 0;
        static protected int _successCount = 0;
        static protected string _currentFile = "";

        static protected void StoreStatistics(ConverterTaskEventArgs e)
        {
            // A null argument clears only the current file name; the counts keep their last
            // values.
            if (e == null)
            {
                _currentFile = "";
            }
            else
            {
                _fileCount = e.Count;
                _errorCount = e.FailCount;
                _successCount = e.SuccessCount;
                _currentFile = e.File;
            }
        }

        static public void GetStatistics(out string currentFile, out int fileCount, out int successCount, out int errorCount)
        {
            currentFile = _currentFile;
            fileCount = _fileCount;
            successCount = _successCount;
            errorCount = _errorCount;
        }

        protected virtual void OnStatus(ConverterTaskEventArgs e)
        {
            try
            {
                // Copying the delegate first means a handler removed after the check cannot leave
                // a null to invoke; handler exceptions are swallowed, as in OnStarted and
                // OnStopped.
                EventHandler<ConverterTaskEventArgs> temp = this.Status;
                if (temp != null)
                {
                    temp(this, e);
                }
            }
            catch { }
        }

        #endregion

    }

    /// <summary>
    /// EventArgs for conversion
    /// </summary>
    public class ConverterTaskEventArgs : EventArgs
    {
        /// <summary>
        /// Number of files still queued when the status was raised, not a total of files processed.
        /// </summary>
        public int Count { get; private set; }
        public string File { get; private set; }
        public int SuccessCount {get; private set;}
        public int FailCount { get; private set;}

        public ConverterTaskEventArgs(int count, string file, int success, int fail)
        {
            this.Count = count;
            this.File = file;
            this.SuccessCount = success;
            this.FailCount = fail;
        }
    }
}
