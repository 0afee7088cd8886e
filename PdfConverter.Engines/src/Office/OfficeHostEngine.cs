using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using NETCommon.DataAccessLayer;
using Office.DocumentHost;

namespace PdfConverter.Engines.Office
{
	/// <summary>
	/// Office documents to PDF by printing them: the document opens in the hidden ActiveX
	/// document host (DocumentPrinter) and is printed to the PDF printer named in the settings;
	/// the PDF the printer then writes into its output folder becomes the result.
	/// </summary>
	[PdfConverterEngine]
	public class OfficeHostEngine : PdfConverterEngineBase
	{
		readonly OfficeHostSettings settings = new OfficeHostSettings();

		public OfficeHostEngine()
			: base("OfficeHost", "MS Office documents printed to a PDF printer through the Office document host",
				"doc", "docx", "xls", "xlsx", "csv", "ppt", "pptx", "mpp", "vsd", "vdx")
		{
		}

		public override PdfConverterEngineSettings Settings
		{
			get { return settings; }
		}

		protected override void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			DateTime started = DateTime.Now;
			string pdf;
			using (DocumentPrinter printer = new DocumentPrinter())
			{
				printer.OpenDocument(Path.GetFullPath(sourceFilePath));
				printer.PrintDocument(settings.PrinterName);
				pdf = WaitForPrinterOutput(started);
			}
			File.Copy(pdf, destinationFilePath, true);
			File.Delete(pdf);
			PostProcessPdf(destinationFilePath, false);
		}

		/// <summary>
		/// The newest PDF written into the printer's output folder since the print started, once
		/// the printer has let go of it. Pumps this thread's messages meanwhile, which the
		/// document host needs to print.
		/// </summary>
		string WaitForPrinterOutput(DateTime started)
		{
			Stopwatch waiting = Stopwatch.StartNew();
			while (waiting.Elapsed.TotalSeconds < settings.Timeout)
			{
				System.Windows.Forms.Application.DoEvents();
				FileInfo newest = null;
				foreach (FileInfo file in new DirectoryInfo(settings.OutputFolder).GetFiles("*.pdf"))
				{
					if (file.LastWriteTime >= started && (newest == null || file.LastWriteTime > newest.LastWriteTime))
						newest = file;
				}
				if (newest != null && !IsLocked(newest))
					return newest.FullName;
				Thread.Sleep(100);
			}
			throw new PdfConverterEngineException(string.Format("The printer {0} wrote no PDF into {1} in time", settings.PrinterName, settings.OutputFolder));
		}

		static bool IsLocked(FileInfo file)
		{
			try
			{
				using (file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
					return false;
			}
			catch (IOException)
			{
				return true;
			}
		}
	}

	/// <summary>
	/// The PDF printer the OfficeHost engine prints to, the folder that printer writes its PDFs
	/// into, and how long to wait for one (seconds). The grid that edits them is made anew once the
	/// dialog that showed it has disposed it.
	/// </summary>
	public class OfficeHostSettings : PdfConverterEngineSettings
	{
		PropertyGrid control;

		public OfficeHostSettings()
		{
			Reset();
		}

		[Description("The PDF printer the documents are printed to")]
		public string PrinterName { get; set; }

		[Description("The folder the PDF printer writes its files into")]
		public string OutputFolder { get; set; }

		[Description("How long to wait for the printer's PDF, in seconds")]
		public int Timeout { get; set; }

		public override void ReadFromXml(XmlElement el)
		{
			ElementRW r = new ElementRW(el);
			PrinterName = r.GetString("PrinterName", PrinterName);
			OutputFolder = r.GetString("OutputFolder", OutputFolder);
			Timeout = r.GetInt32("Timeout", Timeout);
		}

		public override void WriteToXml(XmlWriter writer, bool writeElement)
		{
			using (ElementRW w = new ElementRW(writer, writeElement ? "OfficeHost" : ""))
			{
				w.WriteString("PrinterName", PrinterName);
				w.WriteString("OutputFolder", OutputFolder);
				w.WriteInt32("Timeout", Timeout);
			}
		}

		public override void Reset()
		{
			PrinterName = "";
			OutputFolder = Path.GetTempPath();
			Timeout = 120;
		}

		[Browsable(false)]
		public override Control Control
		{
			get
			{
				if (control == null || control.IsDisposed)
				{
					control = new PropertyGrid();
					control.ToolbarVisible = false;
					control.SelectedObject = this;
				}
				return control;
			}
		}
	}
}
