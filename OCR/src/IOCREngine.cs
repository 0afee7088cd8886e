using System;

namespace OCR
{
	/// <summary>
	/// An OCR engine. Failures surface as OCREngineException; progress is reported through
	/// OCREngineEvent in Begin/End pairs.
	/// </summary>
	public interface IOCREngine : IDisposable
	{
		void Init();
		void Term();
		void Recognize(string srcFilePath, string dstFilePath);
		string RecognizeToText(string srcFilePath);
		event EventHandler<OCREngineEventArgs> OCREngineEvent;
		IOCREngineCaps Caps { get; }
		bool IsAvailable { get; }
		bool IsInitialized { get; }
		IOCREngineSettings Settings { get; }
		int GetAvailablePages();
	}

	/// <summary>
	/// An engine that can also write extra output formats beside the destination.
	/// </summary>
	public interface IOCREngine2 : IOCREngine
	{
		void Recognize2(string srcFilePath, string dstFilePath, string[] additionalExportFormats);
	}

	public interface IOCREngineCaps
	{
		/// <summary>Upper-case extensions without a dot.</summary>
		string[] GetInputFormats();
		string[] GetOutputFormats();
		bool CanRecognizeToText { get; }
		bool IsInputFormatSupported(string filePath);
		bool IsOutputFormatSupported(string filePath);
		bool CanReportAvailablePages { get; }
	}
}
