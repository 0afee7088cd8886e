/*
 * Judges a PdfNET PDF/A conversion by the problems it reported.
 */
namespace PdfConverter.Engines
{
    class PdfNETHelper
    {
        public static bool IsPdfA(PdfNET.Pdfa.PdfAConverter pdfac)
        {
            // Returns false at the first entry that is neither a warning nor corrected; an empty
            // list gives true.
            foreach (PdfNET.Pdfa.PdfAException pae in pdfac.Errors)
            {
                if (pae.Warning)
                    continue;

                if (pae.Corrected)
                    continue;

                return false;
            }

            return true;
        }
    }
}
