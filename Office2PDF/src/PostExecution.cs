/*
 * Runs an optional step after a conversion. The step is either a configured program started with a
 * variable-expanded command line, or a batch template copied to the temp folder under a solved
 * name and run with quoted arguments. The constructor sets defaults, and ReadFromXml and
 * WriteToXml load and save the same settings under matching keys. Execute fills a VariableSolver
 * with source, destination and error values, then picks ExecuteProcess or ExecuteCMProcess by
 * PostExecutionType. Both launchers poll the started process in 10 ms steps for about Timeout
 * seconds, and kill it afterwards only when KillAfterTimeout is set.
 */
using System;
using System.IO;
using System.Text;

using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using NETCommon;
using NETCommon.DataAccessLayer;
using NETCommon.Shell;
using NETCommon.Logging;
using NETCommon.Variables;

using PdfConverter.Engines;


namespace Office2PDF
{
   public class PostExecution : XmlDataObject 
   {
      /// <summary>
      /// Used by the constructor and as the ReadFromXml fallback; at 3 the wait loops allow 301
      /// polls of up to 10 ms each, about 3 s.
      /// </summary>
      private const int DefaultTimeout = 3;
      private PostExecutionType _PostExecutionType ;
      private string _ProcessPath;
      private string _ProcessCommandLine;
   
      private string _BatchTemplatePath ;
      private string _BatchTemplateFileName ;
      private string _BatchCommandLine;
      private BatchFileAction _BatchFileAction;
      /// <summary>
      /// Wait limit in seconds, multiplied by 100 to get the number of 10 ms polls; zero still
      /// allows one poll, and a negative value skips waiting and goes straight to the timeout
      /// handling.
      /// </summary>
      private int _Timeout;
      private bool _StartHidden;
      /// <summary>
      /// When false, a process that outlives Timeout is left running; in the batch path this also
      /// keeps its temp file from being deleted.
      /// </summary>
      private bool _KillAfterTimeout;

      //-----------------------------------------------------------------//
      public PostExecutionType PostExecutionType
      {
         get { return this._PostExecutionType;}
         set { this._PostExecutionType = value; }
      }
      //----------------------------------------------------------------//
      public string ProcessPath
      {
         get { return this._ProcessPath;}
         set { this._ProcessPath = value; }
      }
      //----------------------------------------------------------------//
      public string ProcessCommandLine
      {
         get { return this._ProcessCommandLine;}
         set { this._ProcessCommandLine = value; }
      }
      //----------------------------------------------------------------//
      public string BatchTemplatePath
      {
         get { return this._BatchTemplatePath;}
         set { this._BatchTemplatePath = value; }
      }
      //----------------------------------------------------------------//
      public string BatchTemplateFileName
      {
         get { return this._BatchTemplateFileName;}
         set { this._BatchTemplateFileName = value; }
      }
      //----------------------------------------------------------------//
      public string BatchCommandLine
      {
         get { return this._BatchCommandLine;}
         set { this._BatchCommandLine = value; }
      }
      //-----------------------------------------------------------------//
      public BatchFileAction BatchFileAction
      {
         get { return this._BatchFileAction;}
         set { this._BatchFileAction = value; }
      }
      //-----------------------------------------------------------------//
      public int Timeout
      {
         get { return this._Timeout;}
         set { this._Timeout = value; }
      }
      //-----------------------------------------------------------------//
      public bool StartHidden
      {
         get { return this._StartHidden;}
         set { this._StartHidden = value; }
      }
      //-----------------------------------------------------------------//
      public bool KillAfterTimeout
      {
         get { return this._KillAfterTimeout;}
         set { this._KillAfterTimeout = value; }
      }
      //-----------------------------------------------------------------//      
      public PostExecution()
      {
         PostExecutionType = PostExecutionType.NoExecution;
         this.ProcessCommandLine = "";
         this.BatchTemplateFileName ="";
         this.BatchTemplatePath = "";
         this.BatchFileAction = BatchFileAction.Delete;
         this.BatchCommandLine = "";
         this.Timeout = PostExecution.DefaultTimeout;
         this.StartHidden = true;
         this.KillAfterTimeout = false;


         // These replace the empty strings set above, so a new instance uses the same template
         // name and command line that ReadFromXml falls back to when those keys are missing.
         BatchTemplateFileName = "POST_%INPUT_FOLDER%";
         BatchCommandLine = "%FOLDER_NAME% \"%ERROR_MESSAGE%\"";
      }
      //-----------------------------------------------------------------//
      public override void ReadFromXml(XmlElement el) 
      {
         ElementRW el_rw = new ElementRW(el);
         // Missing keys give the second argument as the value; Type and BatchFileAction fall back
         // to 0 and are cast to their enums without a range check, so an unknown Type number is
         // kept and makes Execute run nothing.
         PostExecutionType = (PostExecutionType) el_rw.GetInt32("Type",0);
         this.ProcessPath = el_rw.GetString("ProcessPath");
         this.ProcessCommandLine = el_rw.GetString("ProcessCommandLine");
         this.BatchTemplatePath = el_rw.GetString("BatchTemplatePath");
         this.BatchTemplateFileName = el_rw.GetString("BatchTemplateFileName","POST_%INPUT_FOLDER%");
         this.BatchFileAction = (BatchFileAction) el_rw.GetInt32("BatchFileAction",0);
         this.BatchCommandLine = el_rw.GetString("BatchCommandLine","%FOLDER_NAME% \"%ERROR_MESSAGE%\"");
         this.Timeout = el_rw.GetInt32("Timeout",PostExecution.DefaultTimeout);
         this.StartHidden = el_rw.GetBool("StartHidden",true);
         this.KillAfterTimeout = el_rw.GetBool("KillAfterTimeout",false);
      }
      //-----------------------------------------------------------------//
      public override void WriteToXml(XmlWriter writer,bool writeElement) 
      {
         // With writeElement false an empty name is passed instead of PostExecution; each value is
         // written under the same key that ReadFromXml reads.
         using (ElementRW el_rw = new ElementRW(writer,writeElement? "PostExecution" : ""))
         {
            el_rw.WriteInt32("Type", (int) PostExecutionType);
            el_rw.WriteString("ProcessPath",this.ProcessPath);
            el_rw.WriteString("ProcessCommandLine",this.ProcessCommandLine);
            el_rw.WriteString("BatchTemplatePath",this.BatchTemplatePath);
            el_rw.WriteString("BatchTemplateFileName",this.BatchTemplateFileName);
            el_rw.WriteInt32("BatchFileAction",(int) this.BatchFileAction);
            el_rw.WriteString("BatchCommandLine",this.BatchCommandLine);
            el_rw.WriteInt32("Timeout",this.Timeout);
            el_rw.WriteBool("StartHidden",this.StartHidden);
            el_rw.WriteBool("KillAfterTimeout",this.KillAfterTimeout);
         }
      }


      //-----------------------------------------------------------------//
      public void Execute(OfficeFolder folder, 
         string sourceFilePath, 
         string destinationFilePath,
         ConversionErrorsCollection errors,
         LogFile log)
      {

         // The %NAME% placeholders in ProcessCommandLine, BatchTemplateFileName and
         // BatchCommandLine are solved against these variables; MailMessageForm offers a subset of
         // the same names.
         VariableSolver solver = new VariableSolver(true);
         solver.SetVariable("INPUT_FOLDER",folder.Name);
         solver.SetVariable("FOLDER_NAME", FileName.GetFolderName(sourceFilePath));
         solver.SetVariable("SRC_FOLDERPATH",Path.GetDirectoryName(sourceFilePath));
         solver.SetVariable("SRC_FILEPATH",sourceFilePath);
         solver.SetVariable("SRC_FILENAME",Path.GetFileNameWithoutExtension(sourceFilePath));
         // For C:\in\report.docx this gives docx, and SRC_FILENAME gives report.
         solver.SetVariable("SRC_FILEEXT",Path.GetExtension(sourceFilePath).TrimStart(new char[] {'.'}));

         // Path.GetDirectoryName rejects an empty string, so with no destination the derived DST_
         // values become empty instead, while DST_FILEPATH is passed through as given.
         solver.SetVariable("DST_FOLDERPATH",string.IsNullOrEmpty(destinationFilePath)? "" 
            : Path.GetDirectoryName(destinationFilePath));
         solver.SetVariable("DST_FILEPATH", destinationFilePath);
         solver.SetVariable("DST_FILENAME",string.IsNullOrEmpty(destinationFilePath)? "" 
            : Path.GetFileNameWithoutExtension(destinationFilePath));
         //--------------------------------------------------------------
         solver.SetVariable("ERROR", errors.HasErrors ? "Yes" : "No");
         // Each error becomes a prefixed line, then all line breaks turn into semicolons and
         // double quotes into single ones, so errors A and B give Error: A;Error: B; as one
         // quote-free line that can sit inside the quoted %ERROR_MESSAGE% of the default command
         // line.
         string detailMessage = "";
         foreach(IConversionError err in errors)
         {
            detailMessage += (err.IsWarning) ? "Warning: " : "Error: ";
            detailMessage += err.Message + "\r\n";
         }
         detailMessage = detailMessage.Replace("\r\n",";").Replace("\n",";").Replace("\r",";").Replace("\"","'");
         solver.SetVariable("ERROR_MESSAGE", detailMessage);

         // Any other type value, including NoExecution, runs nothing.
         if (this.PostExecutionType == PostExecutionType.PostExecution)
         {
            this.ExecuteProcess(folder, solver, destinationFilePath, log);
         }
         else if (this.PostExecutionType == PostExecutionType.PostExecutionCommand)
         {
            this.ExecuteCMProcess(folder, solver, destinationFilePath, log);
         }
         else if (this.PostExecutionType == PostExecutionType.NoExecution) // none
         {
         }
      }

      #region PostExecution
      //----------------------------------------------------------------//
      public void ExecuteProcess(OfficeFolder officeFolder, VariableSolver solver, 
         string destinationFilePath, LogFile log)
      {
         // Surrounding spaces and quotes are stripped because ProcessStartInfo takes the program
         // path unquoted.
         string fileName = this.ProcessPath.Trim().Trim(new char[]{'\"'}).Trim();
         string arguments = solver.Solve(this.ProcessCommandLine);
         // Removing every pair of adjacent quotes drops a quoted placeholder that solved to an
         // empty string, so it does not become an empty argument.
         arguments = arguments.Trim().Replace("\"\"","").Trim();

         try
         {
            ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments);
            using(Process p = new Process())
            {
               p.StartInfo = psi;
               // CreateNoWindow only takes effect when UseShellExecute is false, so hiding also
               // turns off shell execution; without StartHidden the start-info defaults stay.
               if (this.StartHidden) 
               {
                  p.StartInfo.CreateNoWindow = true;
                  p.StartInfo.UseShellExecute = false;
                  p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
               }

               // A false result here and exceptions such as a missing program are only logged;
               // nothing is reported back to the caller.
               if (!p.Start())
               {
                  log.WriteLine("Failed to start the post processing");
               }
               else
               {
                  // wait the program to finish
                  int remainingTime = this.Timeout * 100;
                  // Each pass waits up to 10 ms, and the finally counts it even when the wait
                  // throws or the loop breaks.
                  while (remainingTime >= 0)
                  {
                     try  { if (p.WaitForExit(10)) break; } 
                        catch { }
                        finally{ remainingTime--; }
                  }

                  // Only a negative counter means the wait ran out; without KillAfterTimeout the
                  // process keeps running after the using block disposes this Process object.
                  if (remainingTime < 0) // timeout
                  {
                     if (this.KillAfterTimeout)
                     { 
                        // kill the process
                        try
                        {
                            // Kill fails if the process has already ended, and that failure is
                            // ignored.
                            p.Kill();
                        } 
                        catch 
                        {
                        }
                    }
                  }
               }
            }
         }
         catch(Exception err)
         {
            log.WriteLine("Failed to start the post processing." +   Utils.GetExceptionMessage(err));
         }
      }
      #endregion
      //----------------------------------------------------------------//
      #region CM
      public void ExecuteCMProcess(OfficeFolder officeFolder, VariableSolver solver, 
         string destinationFilePath, LogFile log)
      {
         // A batch template is required; without one the step is logged and skipped before
         // anything is copied.
         string prototypePath = this.BatchTemplatePath;
         if (string.IsNullOrEmpty(prototypePath))
         {
           log.WriteLine("Failed to start the post processing. The batch template was not specified.");
           return;
         }


         // The copy keeps the template's extension, so with template post.cmd, input folder Sales
         // and the default name POST_%INPUT_FOLDER%, the temp file becomes POST_Sales.cmd.
         string extension = Path.GetExtension(prototypePath).TrimStart(new char[] {'.'});
         string resultName = solver.Solve(this.BatchTemplateFileName, true,"",true) + "." + extension;

         // copy the prototype to the temp folder with the new name
         string tempFolder = Folders.GetTempFolder();
         string resultPath = Path.Combine(tempFolder,resultName);
         // set when the batch outlives its timeout: its file must stay while it runs
         bool stillRunning = false;

         try
         {
            // A return here still runs the finally block below, which tries to copy and delete
            // resultPath.
            if (!FileName.SafeCopyFile(prototypePath,resultPath,true))
            {
               log.WriteLine("Failed to start the post processing. Failed to create the batch file");
               return;
            }

            // Each argument is solved alone and quoted, so a value put in stays one argument and
            // the command interpreter runs none of its characters; empty ones are left out.
            string arguments = "";
            // The pattern takes runs of non-space characters in which a quoted part may hold
            // spaces, so the default command line yields two tokens; with FOLDER_NAME solving to
            // Sales and no errors, the empty message is dropped and the arguments are just
            // "Sales".
            foreach (Match arg in Regex.Matches(this.BatchCommandLine, "(?:\"[^\"]*\"|[^\\s\"])+"))
            {
               string value = solver.Solve(arg.Value.Replace("\"", ""));
               if (value.Length > 0)
                  arguments += " \"" + value + "\"";
            }
            arguments = arguments.Trim();
            try
            {
               using(Process p = new Process())
               {
                  // The copied batch file itself is started, with the same hiding settings and
                  // wait loop as ExecuteProcess.
                  p.StartInfo = new ProcessStartInfo(resultPath, arguments);
                  if (this.StartHidden) 
                  {
                     p.StartInfo.CreateNoWindow = true;
                     p.StartInfo.UseShellExecute = false;
                     p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                  }

                  if (!p.Start())
                  {
                     log.WriteLine("Failed to start the prost processing.");
                  }
                  else
                  {
                     // wait the program to finish
                     int remainingTime = this.Timeout * 100;
                     while (remainingTime >= 0)
                     {
                        try  { if (p.WaitForExit(10)) break; } 
                        catch { }
                        finally{ remainingTime--; }
                     }

                     // A killed batch's file is deleted in finally, while one left running sets
                     // stillRunning so its file is kept.
                     if (remainingTime < 0) // timeout
                     {
                        if (this.KillAfterTimeout)
                        { 
                           // kill the process
                           try
                           {
                              p.Kill();
                           } 
                           catch 
                           {
                           }
                        }
                        else
                           stillRunning = true;
                     }
                  }
               }
            }
            catch(Exception err)
            {
               log.WriteLine(  "Failed to start the post processing. " + Utils.GetExceptionMessage(err));
            }
         } // try
         finally
         {
            // copy to the destination folder
            if (!string.IsNullOrEmpty(destinationFilePath) && this.BatchFileAction!=BatchFileAction.Delete)
            {
               string outputFolder = Path.GetDirectoryName(destinationFilePath);
               string fileName = Path.GetFileName(resultPath);
               fileName = Path.Combine(outputFolder,fileName);
               if (!FileName.SafeCopyFile(resultPath, fileName, true))
               {
                  log.WriteLine("Failed to copy the batch file to the destination folder");
               }
            }

            // delete the temporary batch file, unless the batch still runs from it
            if (!stillRunning)
               FileName.SafeDeleteFile(resultPath);
         }
      }
      #endregion
      //----------------------------------------------------------------//
   }
}
