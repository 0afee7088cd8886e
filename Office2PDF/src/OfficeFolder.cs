/*
 * Holds the configuration for each watched folder of Office documents and drives the tracking and
 * notification for it. OfficeFolder is loaded and saved through ElementRW, and
 * OfficeFolderCollection persists a list of them. Start wraps a folder in an OfficeFsFolder that
 * shares the caller's file queue. That wrapper stays in FsFolder until Stop clears it.
 * SendEmailNotification fills a variable solver with the source, destination and error details,
 * expands the subject and body templates, and sends the result over SMTP. FolderScript stores the
 * type, body and enabled flag of each script, which is saved as a nested element.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NETCommon.DataAccessLayer;
using System.IO;
using System.Net.Mail;
using NETCommon.Mail;

namespace Office2PDF
{

  /// <summary>
  /// Settings for one input folder plus its live tracker, which is kept in FsFolder.
  /// </summary>
  public class OfficeFolder : XmlDataObject,IFolder
  {
    /// <summary>
    /// Element name used by WriteToXml when writeElement is true, and by OfficeFolderCollection for
    /// each item.
    /// </summary>
    public const string ElementName = "OfficeFolder";
    public const string CollectionName = "OfficeFolders";

    #region Constructors
    /// <summary>
    /// Creates the nested settings and script objects up front. ReadFromXml and WriteToXml call
    /// into them without null checks, and ReadFromXml only fills a nested object when its child
    /// element exists. InputFolder is not set here, so it stays null until it is assigned or read.
    /// </summary>
    public OfficeFolder()
    {
      ArchiveFolder = ErrorFolder = OutputFolder = "";
      this.PostAction = PostActionType.Delete;
      this.Enabled = true;
      this.Name = "";
      this.Filter = "DOC,XLS,PPT,MSG";
      this.EmailSettings = new EmailSettings();
      this.SmtpSettings = new SmtpSettings();
      this.SendEmail = false;
      this.EmailType = Office2PDF.EmailType.Attachment;
      this.PostExecution = new PostExecution();
      this.DeleteSubfolder = false;
      this.ScriptAfter = new FolderScript();
      this.ScriptBefore = new FolderScript();
    }


    #endregion

    #region Fields
    /// <summary>
    /// Non-null only between a successful Start and the next Stop. Start uses it to ignore a second
    /// call.
    /// </summary>
    private OfficeFsFolder fsFolder = null;

    private bool subFolders = false;
    private string inputFolder = null;
    private string outputFolder = "";
    private string errorFolder = "";
    private string archiveFolder = "";
    private PostActionType postAction = PostActionType.Delete;
    private string name = "";
    private bool enabled = true;
    /// <summary>
    /// Comma-separated default that Start copies unchanged into the tracker's Filter.
    /// </summary>
    private string filter = "DOC,XLS,PPT,MSG";

    private NETCommon.Mail.EmailSettings emailSettings = null;
    private NETCommon.Mail.SmtpSettings smtpSettings = null;

    private bool sendEmail = false;
    private EmailType emailType = Office2PDF.EmailType.Attachment;
    private PostExecution postExecution = null;
    private bool deleteSubfolder = false;
    private FolderScript scriptAfter = null;
    private FolderScript scriptBefore = null;
    /// <summary>
    /// Empty array by default, so WriteToXml's string.Join has something to join. It is stored in
    /// XML as a single '|'-separated string.
    /// </summary>
    private string[] assemblies = new string[0];
    #endregion

    #region Properties
    internal OfficeFsFolder FsFolder
    {
      get { return fsFolder; }
      private set { fsFolder = value; }
    }

    public bool Subfolders
    {
      get { return subFolders; }
      set { subFolders = value; }
    }

    public string InputFolder
    {
      get { return inputFolder; }
      set { inputFolder = value; }
    }

    public string OutputFolder
    {
      get { return outputFolder; }
      set { outputFolder = value; }
    }

    public string ErrorFolder
    {
      get { return errorFolder; }
      set { errorFolder = value; }
    }

    public string ArchiveFolder
    {
      get { return archiveFolder; }
      set { archiveFolder = value; }
    }

    public PostActionType PostAction
    {
      get { return postAction; }
      set { postAction = value; }
    }

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public bool Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }

    public string Filter
    {
      get { return filter; }
      set { filter = value; }
    }

    /// <summary>
    /// The internal setter means outside code edits the existing instance instead of replacing it.
    /// ReadFromXml relies on that instance being present.
    /// </summary>
    public NETCommon.Mail.EmailSettings EmailSettings
    {
      get { return emailSettings; }
      internal set { emailSettings = value; }
    }

    public NETCommon.Mail.SmtpSettings SmtpSettings
    {
      get { return smtpSettings; }
      internal set { smtpSettings = value; }
    }

    public bool SendEmail
    {
      get { return sendEmail; }
      set { sendEmail = value; }
    }

    public EmailType EmailType
    {
      get { return emailType; }
      set { emailType = value; }
    }

    public PostExecution PostExecution
    {
      get { return postExecution; }
      internal set { postExecution = value; }
    }

    public bool DeleteSubfolder
    {
      get { return deleteSubfolder; }
      set { deleteSubfolder = value; }
    }

    public FolderScript ScriptBefore
    {
      get { return scriptBefore; }
      internal set { scriptBefore = value; }
    }

    public FolderScript ScriptAfter
    {
      get { return scriptAfter; }
      internal set { scriptAfter = value; }
    }

    public string[] AssemblyReferences
    {
      get { return assemblies; }
      set { assemblies = value; }
    }

    #endregion

    #region Read/write settings
    /// <summary>
    /// Scalars fall back to the defaults given here when missing. A missing nested element leaves
    /// that object as it was, which is the constructor default on a fresh instance.
    /// </summary>
    public override void ReadFromXml(System.Xml.XmlElement el)
    {

      ElementRW rw = new ElementRW(el);

      this.InputFolder = rw.GetString("InputFolder");
      this.OutputFolder = rw.GetString("OutputFolder");
      this.ErrorFolder = rw.GetString("ErrorFolder");
      this.ArchiveFolder = rw.GetString("ArchiveFolder");
      // A missing value gives 0. The int is cast straight to the enum, so any stored number is
      // accepted as is.
      this.PostAction = (PostActionType)rw.GetInt32("PostAction", 0);
      this.Subfolders = rw.GetBool("Subfolders");
      this.Enabled = rw.GetBool("Enabled", true);
      this.Name = rw.GetString("Name");
      this.Filter = rw.GetString("Filter", this.Filter);

      // The XmlElement indexer returns the first child element with this name, or null when there
      // is none.
      if (el["EmailSettings"] != null)
      {
        this.EmailSettings.ReadFromXml(el["EmailSettings"]);
      }
      if (el["SmtpSettings"] != null)
      {
        this.SmtpSettings.ReadFromXml(el["SmtpSettings"]);
      }
      this.SendEmail = rw.GetBool("SendEmail", false);
      this.EmailType = (EmailType)rw.GetInt32("EmailType", 0);

      if (el["PostExecution"] != null)
      {
        this.PostExecution.ReadFromXml(el["PostExecution"]);
      }

      this.DeleteSubfolder = rw.GetBool("DeleteSubfolder", false);

      if (el["ScriptBefore"] != null)
      {
        this.ScriptBefore.ReadFromXml(el["ScriptBefore"]);
      }
      if (el["ScriptAfter"] != null)
      {
        this.ScriptAfter.ReadFromXml(el["ScriptAfter"]);
      }
      // Empty pieces are dropped, so "a.dll||b.dll" becomes two entries and an empty string
      // becomes an empty array.
      this.AssemblyReferences = rw.GetString("AssemblyReferences").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The order of writes mirrors ReadFromXml. Scalars go through rw, and the nested objects write
    /// their own elements straight to the same writer.
    /// </summary>
    public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
    {
      using (ElementRW rw = new ElementRW(writer, writeElement ? ElementName : ""))
      {
        rw.WriteString("InputFolder", this.InputFolder);
        rw.WriteString("OutputFolder", this.OutputFolder);
        rw.WriteString("ErrorFolder", this.ErrorFolder);
        rw.WriteString("ArchiveFolder", this.ArchiveFolder);
        rw.WriteInt32("PostAction", (int)this.PostAction);
        rw.WriteBool("Subfolders", this.Subfolders);
        rw.WriteBool("Enabled", this.Enabled);
        rw.WriteString("Name", this.Name);
        rw.WriteString("Filter", this.Filter);
        rw.WriteBool("SendEmail", this.SendEmail);
        rw.WriteInt32("EmailType", (int)this.EmailType);

        this.SmtpSettings.WriteToXml(writer, true);
        this.EmailSettings.WriteToXml(writer, true);

        this.PostExecution.WriteToXml(writer, true);

        rw.WriteBool("DeleteSubfolder", this.DeleteSubfolder);

        // The scripts need distinct element names because ReadFromXml looks them up as
        // "ScriptBefore" and "ScriptAfter". FolderScript's own writeElement path would name both
        // "FolderScript".
        this.ScriptBefore.WriteToXml(writer, "ScriptBefore");
        this.ScriptAfter.WriteToXml(writer, "ScriptAfter");

        // Trimming drops leading or trailing separators left by empty first or last entries. For
        // example, ["", "a.dll"] joins to "|a.dll" and is stored as "a.dll".
        rw.WriteString("AssemblyReferences", string.Join("|", this.AssemblyReferences).Trim(new char[] { '|' }));

      }
    }
    #endregion

    #region Engine functions
    /// <summary>
    /// Start monitoring
    /// </summary>
    /// <param name="queue"></param>
    /// <param name="trackingType"></param>
    /// <param name="maxFiles"></param>
    public void Start(NETCommon.FS.FSFileQueue queue, int trackingType, int maxFiles)
    {

      // A disabled folder is never tracked, and a folder that is already running is left as it is.
      if (!Enabled)
        return;

      if (FsFolder != null)
        return;

      // The tracker keeps this folder as its Tag, so code holding only the OfficeFsFolder can
      // reach these settings through Folder.
      FsFolder = new OfficeFsFolder(this);
      FsFolder.Filter = Filter;
      FsFolder.FolderPath = InputFolder;
      FsFolder.Subfolders = Subfolders;
      FsFolder.Queue = queue;
      FsFolder.TrackingType = (NETCommon.FS.TrackingType)trackingType;

      // In FileSystemEvents mode the existing files are read once before tracking starts. maxFiles
      // is used only in the other modes, through MaxFilesToRead.
      if (trackingType == (int)NETCommon.FS.TrackingType.FileSystemEvents) // Track no files
      {
        // Read all files
        FsFolder.ReadAllFiles();
      }
      else
      {
        FsFolder.MaxFilesToRead = maxFiles;
      }

      // Called last, after every tracker property has been set.
      FsFolder.StartTracking();

    }

    /// <summary>
    /// Stop monitoring
    /// </summary>
    public void Stop()
    {
      // The finally block clears FsFolder even when StopTracking throws, so a later Start builds a
      // new tracker. The exception still reaches the caller; StopAll swallows it.
      if (FsFolder == null)
        return;
      try
      {
        FsFolder.StopTracking();

      }
      finally
      {
        FsFolder = null;
      }

    }

    #endregion

    #region SendEmailNotification
    /// <summary>
    /// Any failure, including address parsing or SMTP errors, is caught and written to log, so the
    /// conversion that called this is never interrupted.
    /// </summary>
    internal void SendEmailNotification(string sourceFilePath, string destinationFilePath, PdfConverter.Engines.ConversionErrorsCollection errors, NETCommon.Logging.LogFile log)
    {
      try
      {
        // Create the message!
        NETCommon.Variables.VariableSolver solver = new NETCommon.Variables.VariableSolver(true);
        solver.SetVariable("INPUT_FOLDER", this.InputFolder);
        solver.SetVariable("SRC_FILEPATH", sourceFilePath);
        solver.SetVariable("SRC_FILENAME", Path.GetFileName(sourceFilePath));
        // With no destination, DST_FILEPATH and DST_FILENAME are set to empty strings, so
        // templates that use them expand to nothing instead of keeping the variable text.
        if (!string.IsNullOrEmpty(destinationFilePath))
        {
          solver.SetVariable("DST_FILEPATH", destinationFilePath);
          solver.SetVariable("DST_FILENAME", Path.GetFileName(destinationFilePath));
        }
        else
        {
          solver.SetVariable("DST_FILEPATH", "");
          solver.SetVariable("DST_FILENAME", "");
        }
        solver.SetVariable("ERROR", (errors.HasErrors) ? "Yes" : "No");
        string strErrors = "";
        // Builds one line per entry. A warning "A" followed by an error "B" gives
        // "Warning:A\r\nError:B\r\n".
        foreach (PdfConverter.Engines.ConversionError error in errors)
        {
          strErrors += (error.IsWarning) ? "Warning" : "Error";
          strErrors += ":" + error.Message + "\r\n";
        }
        solver.SetVariable("ERROR_MESSAGE", strErrors);

        using (System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage())
        {
          message.From = new System.Net.Mail.MailAddress(this.SmtpSettings.SenderAddress);
          message.Sender = new System.Net.Mail.MailAddress(this.SmtpSettings.SenderAddress);
          // MailAddressCollection.Add accepts a comma-separated list, so ';'-separated recipient
          // lists are converted first.
          message.To.Add(EmailSettings.To.Replace(";", ","));
          if (!string.IsNullOrEmpty(EmailSettings.Cc))
            message.CC.Add(EmailSettings.Cc.Replace(";", ","));

          if (!string.IsNullOrEmpty(EmailSettings.Bcc))
            message.Bcc.Add(EmailSettings.Bcc.Replace(";", ","));

          message.Subject = (solver.Solve(EmailSettings.Subject, false, "", false));
          message.Body = (solver.Solve(EmailSettings.Body, false, "", false));

          if (this.EmailType == Office2PDF.EmailType.Link)
          {
            // Insert the link to the PDF in the body
            if (!string.IsNullOrEmpty(destinationFilePath) && NETCommon.Shell.FileName.SafeFileExists(destinationFilePath))
              message.Body = message.Body.Insert(0, "file:///" + destinationFilePath + "\r\n");
          }
          else
          {
            // Add as attachment! (Send the PDF document)
            if (!string.IsNullOrEmpty(destinationFilePath) && NETCommon.Shell.FileName.SafeFileExists(destinationFilePath))
            {
              message.Attachments.Add(new System.Net.Mail.Attachment(destinationFilePath));
            }
          }
          using (System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(this.SmtpSettings.Server, this.SmtpSettings.Port))
          {
            // Credentials are set only when both user and password are non-empty. Otherwise the
            // client is used without setting Credentials.
            if (!string.IsNullOrEmpty(this.SmtpSettings.User) && (!string.IsNullOrEmpty(this.SmtpSettings.Password)))
              smtpClient.Credentials = new System.Net.NetworkCredential(this.SmtpSettings.User, this.SmtpSettings.Password);

            smtpClient.Send(message);
          }
        }
      }
      catch (Exception ex)
      {
        log.WriteLine("Failed to send e-mail." + NETCommon.Utils.GetExceptionMessage(ex));
      }
    }
    #endregion
  }

  /// <summary>
  /// Script settings stored inside an OfficeFolder. The default body comes from the methodBody
  /// resource.
  /// </summary>
  public class FolderScript : NETCommon.DataAccessLayer.XmlDataObject
  {
    Office2PDF.Scripting.ScriptType scriptType = Office2PDF.Scripting.ScriptType.VBNET;
    string body = "";
    bool enabled = false;

    public FolderScript()
    {
      this.Type = Office2PDF.Scripting.ScriptType.VBNET;
      this.Body = Properties.Resources.methodBody;
      this.Enabled = false;
    }

    public Office2PDF.Scripting.ScriptType Type
    {
      get { return scriptType; }
      set { scriptType = value; }
    }

    public string Body
    {
      get { return body; }
      set { body = value; }
    }

    public bool Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }

    /// <summary>
    /// An empty Body read from XML is replaced by the resource default, the same as a missing one.
    /// A missing Type reads as 0.
    /// </summary>
    public override void ReadFromXml(System.Xml.XmlElement el)
    {
      NETCommon.DataAccessLayer.ElementRW rw = new NETCommon.DataAccessLayer.ElementRW(el);
      this.Enabled = rw.GetBool("Enabled", false);
      this.Body = rw.GetString("Body", Properties.Resources.methodBody);
      this.Type = (Office2PDF.Scripting.ScriptType)rw.GetInt32("Type", 0);
      if (string.IsNullOrEmpty(this.Body))
      {
        this.Body = Properties.Resources.methodBody;
      }
    }

    /// <summary>
    /// With writeElement true, the content is wrapped in a "FolderScript" element.
    /// </summary>
    public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
    {
      using (NETCommon.DataAccessLayer.ElementRW rw = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "FolderScript" : ""))
      {
        rw.WriteInt32("Type", (int)this.Type);
        rw.WriteBool("Enabled", this.Enabled);
        rw.WriteString("Body", this.Body);
      }
    }

    /// <summary>
    /// Wraps the same content in a caller-chosen element name. OfficeFolder uses this to write
    /// ScriptBefore and ScriptAfter.
    /// </summary>
    public void WriteToXml(System.Xml.XmlWriter writer, string elementName)
    {
      writer.WriteStartElement(elementName);
      this.WriteToXml(writer, false);
      writer.WriteEndElement();
    }
  }

  /// <summary>
  /// Collection of folders monitored for Office Conversions
  /// </summary>
  public class OfficeFolderCollection : NETCommon.DataAccessLayer.XmlDataObjectsEx<OfficeFolder>
  {
    /// <summary>
    /// The collection reuses OfficeFolder's names, so each item and the list match what
    /// OfficeFolder.WriteToXml produces.
    /// </summary>
    protected override string ElementName
    {
      get { return OfficeFolder.ElementName; }
    }

    protected override string CollectionName
    {
      get { return OfficeFolder.CollectionName; }
    }

    /// <summary>
    /// Factory used when a new item is needed, giving it the constructor defaults.
    /// </summary>
    public override OfficeFolder CreateElement()
    {
      return new OfficeFolder();
    }

    /// <summary>
    /// Three grid columns: Enabled as yes/no, then Name and InputFolder as text.
    /// </summary>
    public override NETCommon.DataAccessLayer.XmlDataObjectView View
    {
      get
      {
        return new NETCommon.DataAccessLayer.XmlDataObjectView(new NETCommon.DataAccessLayer.XmlDataObjectViewColumn[]{
          new NETCommon.DataAccessLayer.XmlDataObjectViewColumn("Enabled","",32,NETCommon.DataAccessLayer.DataPropertyType.YesNo),
          new NETCommon.DataAccessLayer.XmlDataObjectViewColumn("Name", "Name", 120, NETCommon.DataAccessLayer.DataPropertyType.Text),
          new NETCommon.DataAccessLayer.XmlDataObjectViewColumn("InputFolder", "Input Folder", 250, NETCommon.DataAccessLayer.DataPropertyType.Text)
        });
      }

    }

    /// <summary>
    /// Returns the first folder whose InputFolder matches according to IsPathEqual, or null when
    /// none match.
    /// </summary>
    public OfficeFolder FindByPath(string path)
    {
      foreach (OfficeFolder f in this)
      {
        if (NETCommon.Shell.FileName.IsPathEqual(path, f.InputFolder))
          return f;
      }
      return null;
    }

    /// <summary>
    /// Every folder shares the same queue and settings. Exceptions are swallowed per folder so one
    /// failure does not stop the rest; disabled and running folders are skipped inside Start.
    /// </summary>
    public void StartAll(NETCommon.FS.FSFileQueue queue, int trackingType, int maxFiles)
    {
      foreach (OfficeFolder f in this)
      {
        try
        {
          f.Start(queue, trackingType, maxFiles);
        }
        catch 
        {
        }
      }
    }

    /// <summary>
    /// Stops each folder and ignores its exceptions. Stop has already cleared FsFolder, so the
    /// folder can be started again.
    /// </summary>
    public void StopAll()
    {
      foreach (OfficeFolder f in this)
      {
        try
        {
          f.Stop();
        }
        catch 
        {
        }
      }
    }
  }

  /// <summary>
  /// Office FS folder
  /// </summary>
  internal class OfficeFsFolder : NETCommon.FS.FSFolder
  {
    /// <summary>
    /// Keeps the owning OfficeFolder in Tag. Folder reads it back with "as", so it returns null if
    /// Tag is later replaced by another type.
    /// </summary>
    public OfficeFsFolder(OfficeFolder folder)
    {

      Tag = folder;

    }

    public OfficeFolder Folder
    {
      get { return Tag as OfficeFolder; }
    }
  }



}
