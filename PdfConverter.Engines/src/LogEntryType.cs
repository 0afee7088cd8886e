/*
 * Four entry kinds for log messages, ordered from plain message to error.
 */
namespace PdfConverter.Engines
{
    public enum LogEntryType
    {
        Message,
        Success,
        Warning,
        Error
    }
}
