using NETCommon.Logging;
using NETCommon.Xml;
using NETCommon.Variables;

using PdfConverter.Engines;

using Office2PDF.Scripting;

using System.Runtime.InteropServices;

namespace Office2PDF
{
    /// <summary>
    /// Batch file action
    /// </summary>
    public enum BatchFileAction
    {
        Delete,
        MoveToDestination
    }

    /// <summary>
    /// Email type
    /// </summary>
    public enum EmailType
    {
        Attachment,         // send the result as an attachment
        Link                // send a link to the result file
    }

    /// <summary>
    /// Post action type
    /// </summary>
    public enum PostActionType
    {
        /// <summary>
        /// Only used when the conversion succeeded; failed sources always move to the error folder.
        /// </summary>
        Delete,                             // delete the original file after conversion to PDF is completed
        MoveToArchive,                      // move the original file to the archive folder
        /// <summary>
        /// The source keeps its own extension and goes next to the PDF in the output folder.
        /// </summary>
        MoveToDestination                   // move the original file to the output folder
    }

    /// <summary>
    /// Post execution type
    /// </summary>
    public enum PostExecutionType
    {
        /// <summary>
        /// With NoExecution, no command is run after a file is processed.
        /// </summary>
        NoExecution,                        // no post execution
        PostExecution,
        PostExecutionCommand
    }

    /// <summary>
    /// Common folder interface
    /// </summary>
    [ComVisible(true)]
    public interface IFolder
    {
        string Name { get; set; }
        bool Subfolders { get; set; }
        string InputFolder { get; set; }
        string OutputFolder { get; set; }
        string ErrorFolder { get; set; }
        string ArchiveFolder { get; set; }
    }
}
