namespace Office2PDF.Database
{
	// PdfConverterTask imports this namespace; no type of it is left in the program.
}
