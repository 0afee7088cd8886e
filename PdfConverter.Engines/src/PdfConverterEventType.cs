/*
 * Distinguishes the two moments an event can report: starting and finishing.
 */
namespace PdfConverter.Engines
{
	public enum PdfConverterEventType
	{
		Started,
		Finished
	}
}
