using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using OCR;

namespace PdfConverter.Engines.OCREng
{
	/// <summary>
	/// OCRs an image or PDF into a searchable PDF with the OCR engine of the given name
	/// (OCREngineManager finds it by its OCREngineAttribute), then the manager post-processes it.
	/// </summary>
	public abstract class PdfOCREngine : PdfConverterEngineBase
	{
		readonly string ocrEngineName;
		readonly object sync = new object();
		IOCREngine ocr;
		PdfOCREngineSettings settings;
		bool postProcessed;

		protected PdfOCREngine(string name, string description, string ocrEngineName, params string[] formats)
			: base(name, description, formats)
		{
			this.ocrEngineName = ocrEngineName;
			ocr = OCREngineManager.CreateEngine(ocrEngineName);
			if (ocr != null)
				settings = new PdfOCREngineSettings(this);
		}

		/// <summary>
		/// The OCR engine; null when no engine of the name exists here.
		/// </summary>
		internal IOCREngine OCREngine
		{
			get { return ocr; }
		}

		/// <summary>
		/// Null when the OCR engine does not exist.
		/// </summary>
		public override PdfConverterEngineSettings Settings
		{
			get { return settings; }
		}

		/// <summary>
		/// A fresh OCR engine, with its default settings.
		/// </summary>
		internal void ResetEngine()
		{
			ocr.Dispose();
			ocr = OCREngineManager.CreateEngine(ocrEngineName);
		}

		/// <summary>
		/// Initialises the OCR engine on this worker thread, registered under the engine's name
		/// as the thread that recognizes (FRE checks it), and as "Engine_" + name the hook whose
		/// InternalBeforeEnd post-processes the result before the engine copies it out. An engine
		/// that calls no hook gets its result post-processed afterwards.
		/// </summary>
		protected override void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			if (ocr == null)
				throw new PdfConverterEngineException(string.Format("The OCR engine {0} is not available", ocrEngineName));
			lock (sync)
			{
				AppDomain.CurrentDomain.SetData(ocrEngineName, Thread.CurrentThread.ManagedThreadId);
				AppDomain.CurrentDomain.SetData("Engine_" + ocrEngineName, this);
				postProcessed = false;
				try
				{
					ocr.Init();
					ocr.Recognize(sourceFilePath, destinationFilePath);
					if (!postProcessed)
						PostProcessPdf(destinationFilePath, false);
				}
				finally
				{
					AppDomain.CurrentDomain.SetData("Engine_" + ocrEngineName, null);
					try
					{
						ocr.Term();
					}
					catch (Exception ex)
					{
						ConversionErrors.Add(new ConversionWarning(ex.Message));
					}
				}
			}
		}

		/// <summary>
		/// Called by the OCR engine, through reflection, on its finished PDF before it copies it
		/// to the destination.
		/// </summary>
		private void InternalBeforeEnd(object engine, string tmpPath)
		{
			if (string.Equals(Path.GetExtension(tmpPath), ".pdf", StringComparison.OrdinalIgnoreCase))
			{
				PostProcessPdf(tmpPath, false);
				postProcessed = true;
			}
		}
	}

	/// <summary>
	/// The OCR engine's own settings; the control opens its settings dialog. The dialog that shows
	/// the control disposes it on closing, so a new one is made for the next.
	/// </summary>
	internal class PdfOCREngineSettings : PdfConverterEngineSettings
	{
		readonly PdfOCREngine engine;
		Control control;

		public PdfOCREngineSettings(PdfOCREngine engine)
		{
			this.engine = engine;
		}

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			engine.OCREngine.Settings.LoadFromXml(el);
		}

		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			engine.OCREngine.Settings.SaveToXml(writer, writeElement);
		}

		public override void Reset()
		{
			engine.ResetEngine();
		}

		public override Control Control
		{
			get
			{
				if (control == null || control.IsDisposed)
				{
					Panel panel = new Panel();
					Button button = new Button();
					button.Text = "OCR engine settings...";
					button.AutoSize = true;
					button.Location = new System.Drawing.Point(8, 8);
					button.Click += delegate { engine.OCREngine.Settings.ShowDialog(panel.FindForm()); };
					panel.Controls.Add(button);
					control = panel;
				}
				return control;
			}
		}
	}
}
