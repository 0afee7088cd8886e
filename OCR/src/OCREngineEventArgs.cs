using System;

namespace OCR
{
	public enum OCREngineEventType
	{
		BeginRecognition,
		BeginPreprocessing,
		PageBeginRecognition,
		BeginExport,
		EndRecognition
	}

	public class OCREngineEventArgs : EventArgs
	{
		/// <summary>
		/// -1 stands for "not known"; page is 1-based.
		/// </summary>
		public OCREngineEventArgs(OCREngineEventType type, string srcFilePath, string dstFilePath, int pageCount, int progress, int page)
		{
			Type = type;
			Page = page;
		}

		public OCREngineEventType Type { get; private set; }

		public int Page { get; private set; }
	}
}
