/*
 * Log entries of four kinds share one abstract base that fixes the type, message and creation
 * time. Each subclass only picks its LogEntryType, and the error kind can also build its message
 * from an exception chain.
 */
using System;
using System.Text;

namespace PdfConverter.Engines
{
    public abstract class LogEntry : ILogEntry
    {
        public LogEntryType Type { get; private set; }

        public string Message { get; private set; }

        public DateTime TimeStamp { get; private set; }

        protected LogEntry(LogEntryType type, string message)
        {
            Type = type;
            Message = message;
            // Local clock time at construction, not the time the entry reaches an ILog.
            TimeStamp = DateTime.Now;
        }
    }

    public class SuccessLogEntry : LogEntry
    {
        public SuccessLogEntry(string message) : base(LogEntryType.Success, message) { }
        public SuccessLogEntry() : this("") { }
    }

    public class WarningLogEntry : LogEntry
    {
        public WarningLogEntry(string message) : base(LogEntryType.Warning, message) { }
    }

    public class ErrorLogEntry : LogEntry
    {
        public ErrorLogEntry(string message) : base(LogEntryType.Error, message) { }
        public ErrorLogEntry(Exception ex) : this(GetExceptionMessage(ex)) { }

        private static string GetExceptionMessage(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            // Walks from the outermost exception to the innermost, one line each and each line
            // ending in a newline; a null exception yields an empty string.
            for (;ex != null; ex = ex.InnerException)
            {
                sb.AppendLine(ex.Message);
            }

            return sb.ToString();
        }
    }

    public class MessageLogEntry : LogEntry
    {
        public MessageLogEntry(string message) : base(LogEntryType.Message, message) { }
    }
}
