/*
 * Internal set of four variable kinds, visible only within this assembly.
 */
namespace PdfConverter.Engines.UI {
    internal enum VariableType {
        Title,
        Subject,
        Author,
        Keywords
    }
}
