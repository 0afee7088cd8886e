/*
 * Event data for a conversion event: its type, the files involved and any exception.
 */
using System;

namespace PdfConverter.Engines
{
    public class PdfConverterEventArgs : EventArgs
    {
        /// <summary>
        /// Setters are private, so values are fixed once constructed.
        /// </summary>
        public PdfConverterEventType Type { get; private set; }
        public string SourceFilePath { get; private set; }
        public string DestinationFilePath { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>
        /// With this constructor the paths and Exception stay null.
        /// </summary>
        public PdfConverterEventArgs(PdfConverterEventType type)
        {
            Type = type;
        }

        public PdfConverterEventArgs(PdfConverterEventType type, string sourceFilePath, string destinationFilePath, Exception exception)
            : this(type)
        {
            SourceFilePath = sourceFilePath;
            DestinationFilePath = destinationFilePath;
            Exception = exception;
        }
    }
}
