using System;

namespace PdfConverter.Engines
{
    /// <summary>
    /// <para>
    /// Reports an error when attempting to convert a document in a PDF
    /// </para>
    /// <para>
    /// Implements:
    /// <see cref="IConversionError">IConversionError</see>
    /// </para>
    /// </summary>
    public class ConversionError : IConversionError
    {
        #region Public Members ####################################

        /// <summary>
        /// <see cref="IConversionError.Message"></see>
        /// </summary>
        public string Message { get; protected set; }
        /// <summary>
        /// <see cref="IConversionError.IsWarning">IConversionError.IsWarning</see>
        /// </summary>
        public bool IsWarning { get; protected set; }
        #endregion

        #region Constructors/destructor ###########################

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">the error message</param>
        public ConversionError(string message)
        {
            Message = message;
            IsWarning = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ex">the exception info</param>
        public ConversionError(Exception ex)
        {
            // The stack is taken from the outermost exception only, before the loop walks inner
            // exceptions.
            string stack = ex == null ? "ex:null" : ex.StackTrace;

            Message = "";
            IsWarning = false;
            // Each message in the inner-exception chain goes on its own line, outermost first. A
            // null ex gives an empty list of messages followed by "Stack:ex:null".
            for (; ex != null; ex = ex.InnerException)
            {
                Message += ex.Message + "\r\n";
            }
            Message += "\r\nStack:" + stack;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">additional message</param>
        /// <param name="ex">exception instance</param>
        public ConversionError(string message, Exception ex)
            : this(ex)
        {
            // The caller's message is placed in front of the exception text.
            this.Message = message + "\r\n" + Message;
        }
        #endregion
    }

    /// <summary>
    /// An error with IsWarning set to true, so HasErrors does not count it.
    /// </summary>
    public class ConversionWarning : ConversionError
    {
        #region Constructors/destructor ###########################

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">the error message</param>
        public ConversionWarning(string message) : base(message) { IsWarning = true; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">the error message</param>
        /// <param name="ex">the exception raising warning</param>
        public ConversionWarning(string message, Exception ex) : this(message) 
        {
            // Unlike ConversionError, this appends trimmed, non-empty messages after the given
            // text and adds no stack trace.
            for (; ex != null; ex = ex.InnerException)
            {
                string msg = ex.Message.Trim();
                if (!string.IsNullOrEmpty(msg))
                    this.Message += msg  + "\r\n";
            }
        }
        #endregion
    }
}
