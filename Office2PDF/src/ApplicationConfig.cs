/*
 * Keeps the application's settings in a config file through the ConfigFile base. InitConfig
 * declares three sections with typed defaults, and the properties read and write those values by
 * key. The folders and engines sections hold XML made by the owning Application's folder
 * collection and engine manager. Load passes that XML back to them after the base class reads the
 * file, and Save writes it into the sections before the base class writes the file. The
 * constructor only stores the Application, so its Folders and EngineManager must already exist
 * when Load or Save runs.
 */
using System;
using System.IO;
using System.Xml;
using NETCommon.Shell;
using NETCommon.DataAccessLayer;
using AppConfig;
using Office2PDF.UI;

namespace Office2PDF
{
    public class ApplicationConfig : AppConfig.ConfigFile
    {
        #region Fields & Properties

        /// <summary>
        /// Assigned in InitConfig; Load, Save and the properties reach their sections through these
        /// fields.
        /// </summary>
        private ConfigSection foldersSection;
        private ConfigSection enginesSection;
        private ConfigSection generalSection;

        public Application Application { get; private set; }

        #endregion

        #region Do not touch any Logic before this point

        // Do not change this, it is the same all time since Application uses only one configuration
        protected override string ApplicationName { get { return "Office2PDFA"; } }
        /// <summary>
        /// The property keys added here are the strings the properties below index by, so renaming
        /// a key means changing both places. Defaults are: empty log folder, AutoStartProcessing
        /// false, TrackingType 0, MaxFilesRead 1000, no separate error log, empty blank-pages
        /// folder, and a subfolder template built from %FOLDER_NAME% and %DATE%.
        /// </summary>
        protected override void InitConfig()
        {
            base.InitConfig();

            foldersSection = base.AddSection("FoldersSection",
                true, "Input folders");

            enginesSection = base.AddSection("EnginesSection",
                true, "PDF converter engines");

            generalSection = base.AddSection("GeneralSection",
                 true, "General settings");

            generalSection.AddProperty("LogFileFolder", typeof(String), "");
            generalSection.AddProperty("AutoStartProcessing", typeof(Boolean), false);
            generalSection.AddProperty("TrackingType", typeof(Int32), 0);
            generalSection.AddProperty("MaxFilesRead", typeof(Int32), 1000);
            generalSection.AddProperty("SeparateErrorLog", typeof(Boolean), false);
            generalSection.AddProperty("ErrorLogFormat", typeof(String), "");

            generalSection.AddProperty("BlankPagesFolder", typeof(String), "");
            // Application.Start passes this template unchanged to
            // OCREngineManager.BlankPagesSubfolderTemplate.
            generalSection.AddProperty("BlankPagesSubfolder", typeof(String), @"%FOLDER_NAME%\%DATE%");
        }

        /// <summary>
        /// base.Load must run first so the section elements hold the file's contents. An empty
        /// folders or engines section leaves the matching in-memory objects as they were.
        /// </summary>
        public override void Load(string filePath)
        {
            base.Load(filePath);

            // Load data source
            if (foldersSection.XmlElement != null &&
                string.IsNullOrEmpty(foldersSection.XmlElement.InnerXml) == false)
               this.Application.Folders.FromXml(foldersSection.XmlElement.InnerXml);

            if (enginesSection != null &&
                string.IsNullOrEmpty(enginesSection.XmlElement.InnerXml) == false)
            {
                this.Application.EngineManager.FromXml(enginesSection.XmlElement.InnerXml);
            }
        }

        /// <summary>
        /// Current folders and engines are serialised into their section elements before base.Save
        /// writes the file. Reversing the order would write stale section XML.
        /// </summary>
        public override void Save(string filePath)
        {
            // Save data source
            foldersSection.XmlElement.InnerXml =
                this.Application.Folders.ToXml(ConformanceLevel.Document, true);

            enginesSection.XmlElement.InnerXml = this.Application.EngineManager.ToXml(true);

            // Save other properties
            base.Save(filePath);
        }

        internal ApplicationConfig(Application app)
        {
            this.Application = app;
        }

        #endregion

        #region Config properties

        #region Error-only log files

        public bool SeparateErrorLog
        {
            get
            {
                return generalSection["SeparateErrorLog"].BoolValue;
            }
            set
            {
                generalSection["SeparateErrorLog"].BoolValue = value;
            }
        }

        public string ErrorLogFormat
        {
            get
            {
                return generalSection["ErrorLogFormat"].StringValue;
            }
            set
            {
                generalSection["ErrorLogFormat"].StringValue = value;
            }
        }
        #endregion

        #region Log file
        /// <summary>
        /// An empty stored value reads back as the current process folder. The stored value stays
        /// empty, so the default follows wherever the executable runs.
        /// </summary>
        public string LogFileFolder
        {
            get
            {
                string sRet = generalSection["LogFileFolder"].StringValue;
                if (string.IsNullOrEmpty(sRet))
                    sRet = Folders.GetCurrentProcessFolder();

                return sRet;
            }
            set
            {
                generalSection["LogFileFolder"].StringValue = value;
            }
        }

        /// <summary>
        /// Application.ViewLog and ClearLog build this same path.
        /// </summary>
        public string GetLogFilePath()
        {
            return Path.Combine(this.LogFileFolder, @"conversion.log");
        }

        #endregion

        #region Start processing on program start
        public bool AutoStartProcessing
        {
            get
            {
                return generalSection["AutoStartProcessing"].BoolValue;
            }
            set
            {
                generalSection["AutoStartProcessing"].BoolValue = value;
            }
        }
        #endregion

        #region Tracking type

        /// <summary>
        /// Passed to Folders.StartAll in Application.Start; the default is 0.
        /// </summary>
        public int TrackingType
        {
            get
            {
                return generalSection["TrackingType"].IntValue;
            }
            set
            {
                generalSection["TrackingType"].IntValue = value;
            }
        }        
        #endregion

        #region File read limits
        /// <summary>
        /// Also passed to Folders.StartAll; the default is 1000.
        /// </summary>
        public int MaxFilesRead
        {
            get
            {
                return generalSection["MaxFilesRead"].IntValue;
            }
            set
            {
                generalSection["MaxFilesRead"].IntValue = value;
            }
        }
        #endregion

        #region Blank Pages config

        /// <summary>
        /// When the value is unset, returns Office2PDF\BlankPages under the app data folder and
        /// creates that folder on any read where it is missing. The default is never written back,
        /// so a read can touch the disk but does not change the config.
        /// </summary>
        public string BlankPagesFolder
        {
            get
            {
                string sRet = generalSection["BlankPagesFolder"].StringValue;
                if (string.IsNullOrEmpty(sRet))
                {
                    sRet = NETCommon.Shell.Folders.GetAppDataFolder();
                    sRet = Path.Combine(sRet, @"Office2PDF\BlankPages");
                    if (false == Directory.Exists(sRet))
                    {
                        Directory.CreateDirectory(sRet);
                    }
                }

                return sRet;
            }
            set
            {
                generalSection["BlankPagesFolder"].StringValue = value;
            }
        }

        public string BlankPagesSubfolder
        {
            get
            {
                return generalSection["BlankPagesSubfolder"].StringValue;
            }
            set
            {
                generalSection["BlankPagesSubfolder"].StringValue = value;
            }
        }
        #endregion
        #endregion
    }
}
