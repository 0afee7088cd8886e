using System;
using System.IO;
using System.Threading;

namespace PdfConverter.Engines
{
	/// <summary>
	/// What the engines share: name, description and input formats, one persistent error list,
	/// and a Convert that runs ConvertFile on a worker thread, records whatever it throws in
	/// ConversionErrors and always sets the fresh wait handle it returned.
	/// </summary>
	public abstract class PdfConverterEngineBase : IPdfConverterEngine
	{
		readonly string[] formats;
		int running;

		/// <param name="formats">input extensions without the dot, lower case</param>
		protected PdfConverterEngineBase(string name, string description, params string[] formats)
		{
			Name = name;
			Description = description;
			this.formats = formats;
			ConversionErrors = new ConversionErrorsCollection();
		}

		public string Name { get; private set; }

		public string Description { get; private set; }

		public string[] SupportedInputFormats
		{
			get { return (string[])formats.Clone(); }
		}

		/// <summary>
		/// Takes a file path, ".ext" or "ext"; the case is ignored.
		/// </summary>
		public virtual bool IsInputFormatSupported(string pathOrExt)
		{
			if (string.IsNullOrEmpty(pathOrExt)) return false;
			string ext = Path.GetExtension(pathOrExt);
			if (ext == "") ext = pathOrExt;
			return Array.IndexOf(formats, ext.TrimStart('.').ToLower()) >= 0;
		}

		public bool IsRunning
		{
			get { return running > 0; }
		}

		/// <summary>
		/// Null: the engine has no settings of its own.
		/// </summary>
		public virtual PdfConverterEngineSettings Settings
		{
			get { return null; }
		}

		public PdfConverterEngineManager EngineManager { get; set; }

		public ILog ConversionLog { get; set; }

		public ConversionErrorsCollection ConversionErrors { get; private set; }

		public event EventHandler<PdfConverterEventArgs> EngineEvent;

		public virtual void Initialize()
		{
		}

		public virtual void Done()
		{
		}

		public virtual void Dispose()
		{
			Done();
		}

		public EventWaitHandle Convert(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			ManualResetEvent done = new ManualResetEvent(false);
			// A single-threaded apartment, for engines that drive COM or window-based hosts.
			Thread worker = new Thread(delegate()
			{
				Interlocked.Increment(ref running);
				try
				{
					ConvertFile(sourceFilePath, destinationFilePath, parentEngine);
					Log(new SuccessLogEntry(sourceFilePath));
				}
				catch (Exception ex)
				{
					ConversionErrors.Add(new ConversionError(string.Format("Failed to convert {0}", Path.GetFileName(sourceFilePath)), ex));
					Log(new ErrorLogEntry(ex));
				}
				finally
				{
					Interlocked.Decrement(ref running);
					done.Set();
				}
			});
			worker.IsBackground = true;
			worker.SetApartmentState(ApartmentState.STA);
			worker.Start();
			return done;
		}

		/// <summary>
		/// Writes the PDF for sourceFilePath exactly at destinationFilePath. Failures are thrown
		/// (Convert records them) or added to ConversionErrors.
		/// </summary>
		protected abstract void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine);

		/// <summary>
		/// The manager's post-processing of a finished PDF: the metadata, and a PDF/A conversion
		/// when PdfExportSettings.PDFA is set. That conversion stamps nothing itself, so the demo
		/// stamp follows it unless the pages carry it already.
		/// </summary>
		protected void PostProcessPdf(string destinationFilePath, bool stamped)
		{
			bool pdfa = EngineManager.PdfExportSettings.PDFA;
			EngineManager.PostProcessPdfNET(destinationFilePath, pdfa, this);
			if (pdfa && !stamped && !EngineManager.StampIfNeed(destinationFilePath, true))
				throw new PdfConverterEngineException("Failed to write the destination file");
		}

		protected void Log(ILogEntry entry)
		{
			ILog log = ConversionLog;
			if (log == null) return;
			try
			{
				log.Write(entry);
			}
			catch { }
		}
	}
}
