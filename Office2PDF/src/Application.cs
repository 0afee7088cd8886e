/*
 * Builds the converter application and runs it. The protected constructor registers the conversion
 * engines and creates the folder collection, the config and the task. The public constructor then
 * loads the config file and adds default extension-to-engine associations for any extension not
 * already mapped. Start copies blank-page settings into OCREngineManager's static fields, starts
 * the folders feeding the task's queue, then starts the task; Stop stops the folders and then the
 * task. StartService builds the static Current instance from an XML file beside the process,
 * starts it and configures .NET remoting, and GetRemoteObject reaches a remoting object over TCP.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Media;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Metadata;
using System.Windows.Forms;
using NETCommon.Shell;

using NETCommon;
using NETCommon.UI.Utils;
using NETCommon.DataAccessLayer;

using Office2PDF.UI;
using AppConfig;
using OCR;
using OCR.Engines.Belnolio;
using PdfConverter;
using PdfConverter.Engines;
using PdfConverter.Engines.Office;
using PdfConverter.Engines.Image2Pdf;
using PdfConverter.Engines.Zip;
using PdfConverter.Engines.OCREng;
using PdfConverter.Engines.IE;
using PdfConverter.Engines.PdfEng;

namespace Office2PDF
{
    public class Application : IDisposable
    {
        #region Fields & Properties


        public PdfConverterTask Task { get; private set; }
        public OfficeFolderCollection Folders { get; private set; }
        public ApplicationConfig Config { get; private set; }
        public PdfConverterEngineManager EngineManager { get; private set; }
        public string ConfigFilePath { get; private set; }

        public bool IsStarted { get; private set; }

        #endregion

        #region Constructors/Open/Close/Destroy/Reset

        /// <summary>
        /// IsService starts false here; its public setter is the only other way it changes.
        /// </summary>
        static Application()
        {
            IsService = false;
        }

        /// <summary>
        /// Builds everything that does not need the config file. Config keeps a reference back to
        /// this instance, and its Load fills Folders and EngineManager. Both must therefore exist
        /// before the public constructor calls Config.Load.
        /// </summary>
        protected Application()
        {
            // This setting is static, so it applies to the whole process, not just this instance.
            BelnolioEngine.HidePdfSettings = true;

            Folders = new OfficeFolderCollection();
            this.Config = new ApplicationConfig(this);

            // This is a static default as well, so it is set for the whole process.
            PdfExportSettings.DefaultPDFA = true;

            this.EngineManager = new PdfConverterEngineManager();

            // Engines are added here, before Config.Load passes any saved engine XML to
            // EngineManager.FromXml.
            this.EngineManager.Engines.Add(new OfficeOleEngine());
            this.EngineManager.Engines.Add(new OfficeHostEngine());            
            this.EngineManager.Engines.Add(new Image2PdfEngine());
            this.EngineManager.Engines.Add(new ZipEngine());
            this.EngineManager.Engines.Add(new PdfOCRFREngine9());
            this.EngineManager.Engines.Add(new PdfOCRFREngine());
            this.EngineManager.Engines.Add(new PdfOCRiOCREngine());
            this.EngineManager.Engines.Add(new IEEngine()); 
            this.EngineManager.Engines.Add(new PdfConv());

            this.Task = new PdfConverterTask(this);
        }

        /// <summary>
        /// Lowercases each association's Format and skips repeats, so "PDF" and "pdf" give one
        /// entry. Order follows the association list. Only formats that have an association appear,
        /// not every registered engine.
        /// </summary>
        public string[] GetSupportedExtensions()
        {
            List<string> listOut = new List<string>();
            string sExt;

            foreach (PdfConverterEngineAssociation assoc in this.EngineManager.Associations)
            {
                sExt = assoc.Format.ToLower();
                if (!listOut.Contains(sExt))
                    listOut.Add(sExt);
            }

            return listOut.ToArray();
        }

        /// <summary>
        /// Saved settings load first. Each default below is added only when Associations.Contains
        /// reports no entry for that extension, so mappings from the config file win. UI is created
        /// only here, so an instance built through the protected constructor alone has a null UI.
        /// </summary>
        public Application(string configPath)
            : this()
        {           
            this.ConfigFilePath = configPath;
            this.Config.Load(this.ConfigFilePath);
            UI = new UIOperations(this);

            // Both "tif" and "tiff" are listed because matching is done on the extension string.
            string[] imgExts = new string[] { "tif", "jpg", "bmp", "gif", "png", "tiff" };
            foreach (string e in imgExts)
            {
                if (!this.EngineManager.Associations.Contains(e))
                    this.EngineManager.Associations.Add(
                        new PdfConverterEngineAssociation(e, "Image2Pdf"));
            }

            string[] zipExts = new string[] { "zip" };
            foreach (string e in zipExts)
            {
                if (!this.EngineManager.Associations.Contains(e))
                    this.EngineManager.Associations.Add(
                        new PdfConverterEngineAssociation(e, "Zip"));
            }

            // Office formats, including mpp, vsd, vdx and msg, default to "OfficeOLE". The
            // registered OfficeHostEngine gets no default association here.
            string[] officeExts = new string[] { "doc", "docx", "xls", "xlsx", "csv", "ppt", "pptx", "mpp", "vsd", "vdx", "msg" };
            foreach (string e in officeExts)
            {
                if (!this.EngineManager.Associations.Contains(e))
                {
                    this.EngineManager.Associations.Add(new PdfConverterEngineAssociation(e, "OfficeOLE"));
                }
            }

            if (!this.EngineManager.Associations.Contains("pdf"))
            {
                this.EngineManager.Associations.Add(
                    new PdfConverterEngineAssociation("pdf", "Pdf2pdf(a)"));
            }

            string[] ieExts = new string[] { "htm", "html", "xml" };
            foreach (string e in ieExts)
            {
                if (!this.EngineManager.Associations.Contains(e))
                    this.EngineManager.Associations.Add(
                        new PdfConverterEngineAssociation(e, "IEEngine"));
            }
        }

        /// <summary>
        /// Saves the config only when a path is set, and swallows any save error so disposal does
        /// not throw. Clearing ConfigFilePath afterwards turns a second Dispose or a later
        /// SaveConfig into a no-op. It does not call Stop.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (string.IsNullOrEmpty(this.ConfigFilePath) == false)
                    this.Config.Save(this.ConfigFilePath);                
            }
            catch
            {
                // ignore errors on dispose
            }
            finally
            {
                ConfigFilePath = null;
            }
        }

        /// <summary>
        /// Unlike Dispose, this lets save exceptions reach the caller.
        /// </summary>
        public void SaveConfig()
        {
            if (string.IsNullOrEmpty(this.ConfigFilePath) == false)
                this.Config.Save(this.ConfigFilePath);
        }        

        /// <summary>
        /// OCREngineManager's blank-page fields are static, so they are set before the folders
        /// begin queuing files.
        /// </summary>
        public void Start()
        {
            if (this.IsStarted) return;

            try
            {
                // init the static value
                OCREngineManager.BlankPagesFolder = this.Config.BlankPagesFolder;
                OCREngineManager.BlankPagesSubfolderTemplate = this.Config.BlankPagesSubfolder;

                // Folders push files into Task.Queue, using TrackingType and MaxFilesRead from the
                // config.
                Folders.StartAll(this.Task.Queue,
                    this.Config.TrackingType, this.Config.MaxFilesRead);
                this.Task.Start();
            }
            finally
            {
                // IsStarted becomes true even when a step above throws. A second Start call then
                // returns at once, while Stop still runs its cleanup.
                IsStarted = true;
            }
        }

        /// <summary>
        /// Folders stop before the task, and waitSec is passed to Task.Stop. Errors are swallowed
        /// and IsStarted is cleared regardless, so Start can run again.
        /// </summary>
        public void Stop(int waitSec)
        {
            if (IsStarted == false) return;

            try
            {
                Folders.StopAll();

                this.Task.Stop(waitSec);
            }
            catch
            {
                //ignore errors on stop
            }
            finally
            {
                IsStarted = false;
            }
        }
        #endregion

        #region UI Operations

        public UIOperations UI  {get; private set;}

        /// <summary>
        /// Wraps the modal dialogs that edit this Application's folders and settings.
        /// </summary>
        public class UIOperations
        {
            public Application Application { get; private set; }

            internal UIOperations(Application app)
            {
                this.Application = app;
            }

            /// <summary>
            /// Returns the dialog's folder when the user clicks OK, or null when the dialog closes
            /// any other way.
            /// </summary>
            public OfficeFolder AddNewFolder()
            {
                FolderForm form = new FolderForm(null, this.Application);
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                else
                    return form.Folder;
            }

            public bool EditFolder(OfficeFolder folder)
            {
                FolderForm form = new FolderForm(folder, this.Application);
                return (form.ShowDialog() == DialogResult.OK);
            }

            public void ShowSettings()
            {
                SettingsForm form = new SettingsForm(this.Application);
                form.ShowDialog();
            }
        }

        #endregion

        #region Logging

        /// <summary>
        /// Returns silently when the file does not exist. Otherwise opens the file in the system's
        /// notepad.exe, with the path quoted so spaces survive. The using block only releases the
        /// Process handle; it does not wait for notepad to close.
        /// </summary>
        public static void ViewLog(string file)
        {
            if (NETCommon.Shell.FileName.SafeFileExists(file) == false)
                return;

            string sApp =
                System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.System),
                    "notepad.exe");
            using (Process proc = Process.Start(sApp, "\"" + file + "\""))
            { }
        }

        public static void ClearLog(string file)
        {
            NETCommon.Shell.FileName.SafeDeleteFile(file);
        }

        /// <summary>
        /// Uses the same conversion.log path that Config.GetLogFilePath builds.
        /// </summary>
        public void ViewLog()
        {
            ViewLog(System.IO.Path.Combine(this.Config.LogFileFolder, "conversion.log"));
        }

        public void ClearLog()
        {
            ClearLog(System.IO.Path.Combine(this.Config.LogFileFolder, "conversion.log"));
        }

        #endregion

        #region Service Operations

        /// Register remoting Service
        public static void RegisterService()
        {
            // Channels and types are read from Office2PDF.Svc.exe.config in the running
            // executable's folder.
            string sPath = NETCommon.Shell.Folders.GetCurrentProcessFolder();
            sPath = System.IO.Path.Combine(sPath, "Office2PDF.Svc.exe.config");
            RemotingConfiguration.Configure(sPath, false);
        }

        /// <summary>
        /// Activator.GetObject only builds a proxy. Keep is the first real call, so a service that
        /// is not listening on localhost port 8891 fails there. Any exception, including the one
        /// caused by a null from the as-cast, makes this return null.
        /// </summary>
        public Office2PDFObject GetRemoteObject()
        {
            try
            {
                Office2PDFObject obj = Activator.GetObject(typeof(Office2PDFObject), "tcp://localhost:8891/Office2PDFObject")
                    as Office2PDFObject;
                obj.Keep();
                return obj;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Set only by StartService and cleared by StopService.
        /// </summary>
        public static Office2PDF.Application Current { get; private set; }

        /// <summary>
        /// Current is assigned and started before remoting is configured. If Start throws,
        /// RegisterService is skipped and Current stays set.
        /// </summary>
        public static void StartService()
        {
            string sPath = NETCommon.Shell.Folders.GetCurrentProcessFolder();
            sPath = System.IO.Path.Combine(sPath, "Office2PDFA.xml");

            Current = new Office2PDF.Application(sPath);
            Current.Start();
            RegisterService();
        }

        /// <summary>
        /// Passes 5 as Stop's waitSec. Current is cleared even when Stop throws.
        /// </summary>
        public static void StopService()
        {
            try
            {
                Current.Stop(5);
            }
            finally
            {
                Current = null;
            }
        }

        public static bool IsService { get; set; }

        #endregion
    }
}
