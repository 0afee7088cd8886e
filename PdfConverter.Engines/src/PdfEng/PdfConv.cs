using System.IO;

namespace PdfConverter.Engines.PdfEng
{
	/// <summary>
	/// PDF to PDF: the copy gets the export settings' metadata, and becomes PDF/A when
	/// PdfExportSettings.PDFA is set.
	/// </summary>
	[PdfConverterEngine]
	public class PdfConv : PdfConverterEngineBase
	{
		public PdfConv()
			: base("Pdf2pdf(a)", "PDF to PDF or PDF/A", "pdf")
		{
		}

		protected override void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			File.Copy(sourceFilePath, destinationFilePath, true);
			File.SetAttributes(destinationFilePath, FileAttributes.Normal);
			PostProcessPdf(destinationFilePath, false);
		}
	}
}
