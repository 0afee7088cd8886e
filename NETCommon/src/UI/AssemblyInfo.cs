// The tests reach the internal steps of the UI components (inserting a variable, picking a dialog).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]
