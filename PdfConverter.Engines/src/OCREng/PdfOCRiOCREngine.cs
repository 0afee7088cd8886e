namespace PdfConverter.Engines.OCREng
{
	/// <summary>
	/// OCR with the Belnolio command-line OCR program (OCR engine "Belnolio").
	/// </summary>
	[PdfConverterEngine]
	public class PdfOCRiOCREngine : PdfOCREngine
	{
		public PdfOCRiOCREngine()
			: base("iOCR", "OCR with the Belnolio OCR program into a searchable PDF", "Belnolio",
				"tif", "tiff", "png", "jpg", "jpeg", "bmp", "gif")
		{
		}
	}
}
