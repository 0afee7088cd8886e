/*
 * Exception type for engine failures, with the standard constructors for message, inner exception
 * and serialization.
 */
using System;

namespace PdfConverter.Engines
{
    public class PdfConverterEngineException : Exception
    {
        public PdfConverterEngineException() { }
        public PdfConverterEngineException(string message) : base(message) { }
        public PdfConverterEngineException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Lets the exception be rebuilt from serialized data.
        /// </summary>
        public PdfConverterEngineException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
