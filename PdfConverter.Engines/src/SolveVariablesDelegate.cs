/*
 * Signature for a callback that takes a template string and returns a string.
 */
namespace PdfConverter.Engines
{
	public delegate string SolveVariablesDelegate(string template);
}
