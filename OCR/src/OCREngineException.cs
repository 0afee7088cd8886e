using System;

namespace OCR
{
	public enum OCREngineError
	{
		generic,
		InitFailed,
		TermFailed,
		NotInitialized,
		RecogFailed,
		Timeout
	}

	public class OCREngineException : Exception
	{
		public OCREngineException(OCREngineError error)
			: this(error, null)
		{
		}

		/// <summary>
		/// The message joins the enum name and the inner message. For example, Timeout with an
		/// inner message "busy" gives "OCR engine error: Timeout (busy)".
		/// </summary>
		public OCREngineException(OCREngineError error, Exception inner)
			: base("OCR engine error: " + error + (inner != null ? " (" + inner.Message + ")" : ""), inner)
		{
			Error = error;
		}

		public OCREngineError Error { get; private set; }
	}
}
