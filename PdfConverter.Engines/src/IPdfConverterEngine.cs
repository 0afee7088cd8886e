/*
 * Defines the contract a conversion engine implements: its name and description, accepted input
 * formats, settings, a log and error collection, setup and teardown calls, and disposal.
 */
using System;
using System.Threading;

namespace PdfConverter.Engines
{
	public interface IPdfConverterEngine : IDisposable
	{
		string Name { get; }
		string Description { get; }
		string[] SupportedInputFormats { get; }
		bool IsInputFormatSupported(string pathOrExt);
		bool IsRunning { get; }
		PdfConverterEngineSettings Settings { get; }
		PdfConverterEngineManager EngineManager { get; set; }
		ILog ConversionLog { get; set; }
		ConversionErrorsCollection ConversionErrors { get; }
		void Initialize();
		void Done();
		/// <summary>
		/// Returns an EventWaitHandle, which a caller can wait on, instead of a conversion result.
		/// </summary>
		EventWaitHandle Convert(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine);
		event EventHandler<PdfConverterEventArgs> EngineEvent;
	}
}
