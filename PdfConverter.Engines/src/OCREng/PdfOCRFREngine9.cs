namespace PdfConverter.Engines.OCREng
{
	/// <summary>
	/// OCR with the ABBYY FineReader 9 engine (OCR engine "FREngine9"), which this program does
	/// not hold: each conversion reports that the engine is not available.
	/// </summary>
	[PdfConverterEngine]
	public class PdfOCRFREngine9 : PdfOCREngine
	{
		public PdfOCRFREngine9()
			: base("FREngine9", "OCR with ABBYY FineReader 9 into a searchable PDF", "FREngine9",
				"pdf", "tif", "tiff", "png", "jpg", "bmp", "gif", "pcx", "dcx")
		{
		}
	}
}
