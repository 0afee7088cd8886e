namespace PdfConverter.Engines.OCREng
{
	/// <summary>
	/// OCR with the ABBYY FineReader 8 engine (OCR engine "FREngine").
	/// </summary>
	[PdfConverterEngine]
	public class PdfOCRFREngine : PdfOCREngine
	{
		public PdfOCRFREngine()
			: base("FREngine", "OCR with ABBYY FineReader 8 into a searchable PDF", "FREngine",
				"pdf", "tif", "tiff", "png", "jpg", "bmp", "gif", "pcx", "dcx")
		{
		}
	}
}
