using System;

namespace PdfConverter.Engines.Image2Pdf
{
	/// <summary>
	/// Images to PDF, one page per image (every page of a TIFF), through PdfNET's image
	/// converter: PDF/A-1a when PdfExportSettings asks PDF/A with Image2PDFA1a, else PDF/A-2b.
	/// </summary>
	[PdfConverterEngine]
	public class Image2PdfEngine : PdfConverterEngineBase
	{
		public Image2PdfEngine()
			: base("Image2Pdf", "Images (TIFF, JPEG, BMP, GIF, PNG) to PDF", "tif", "tiff", "jpg", "jpeg", "bmp", "gif", "png")
		{
		}

		protected override void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			using (PdfNET.ImageConverter conv = new PdfNET.ImageConverter())
			{
				EngineManager.ConfigurePdfNET(conv.PdfExportSettings, true);
				if (EngineManager.VariableSolver != null)
					EngineManager.SolveMetadata(conv.PdfExportSettings.Metadata, EngineManager.VariableSolver);
				conv.Convert(sourceFilePath, destinationFilePath);
			}
			if (!EngineManager.StampIfNeed(destinationFilePath, EngineManager.PdfExportSettings.PDFA))
				throw new PdfConverterEngineException("Failed to write the destination file");
		}
	}
}
