using System;

namespace PdfConverter.Engines
{
    #region IConversionError Interface #############################################################
    /// <summary>
    /// describes a conversion error
    /// </summary>
    public interface IConversionError
    {
        /// <summary>
        /// conversion error message
        /// </summary>
        string Message { get; }
        /// <summary>
        /// indicates whether this error object represents a warning or an error
        /// </summary>
        bool IsWarning { get; }
    }
    #endregion

    #region ILogEntry Interface ####################################################################
    /// <summary>
    /// a generic log entry
    /// </summary>
    public interface ILogEntry
    {
        /// <summary>
        /// the type of this log entry, e.g. message, warning, etc
        /// </summary>
        LogEntryType Type { get; }
        /// <summary>
        /// The plain text message of this log entry
        /// </summary>
        string Message { get; }
        /// <summary>
        /// The timestamp of this log entry
        /// </summary>
        DateTime TimeStamp { get; }
    }
    #endregion

    #region ILog Interface #########################################################################
    /// <summary>
    /// represents an log sink to receive ILogEntry instances
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// method to receive log entries
        /// </summary>
        /// <param name="logEntry">an instance of ILogEntry</param>
        void Write(ILogEntry logEntry);
    }
    #endregion
}
