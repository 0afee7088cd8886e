// Stand-in for PdfNET's PDF/A converter (a commercial PDF library): only the members Office2PDF
// calls, handing on to PDFsharp, whose PDF/A output is PDF/A-1a (for every PDF/A version asked).
using System;
using System.Collections.Generic;

namespace PdfNET.Pdfa
{
	public class PdfAException : Exception
	{
		public PdfAException(string message, bool warning, bool corrected) : base(message)
		{
			Warning = warning;
			Corrected = corrected;
		}

		public bool Warning { get; private set; }
		public bool Corrected { get; private set; }
	}

	public class PdfAConverter : IDisposable
	{
		public PdfAConverter()
		{
			PdfExportSettings = new PdfExportSettings();
			PdfExportSettings.Version = PdfVersion.PDFA2B;
			Errors = new List<PdfAException>();
		}

		public PdfExportSettings PdfExportSettings { get; private set; }

		/// <summary>What the last Convert found in the source against PDF/A.</summary>
		public List<PdfAException> Errors { get; private set; }

		public void Convert(string src, string dst)
		{
			Errors.Clear();
			if (PdfExportSettings.Version != PdfVersion.PDFA1A && PdfExportSettings.Version != PdfVersion.PDFA2B)
				PdfExportSettings.Version = PdfVersion.PDFA2B;
			using (PdfSharp.Pdf.PdfDocument doc = Engine.Open(src))
			{
				// PDF/A forbids scripts: they are dropped, and that is reported as corrected.
				PdfSharp.Pdf.PdfDictionary names = doc.Internals.Catalog.Elements.GetDictionary("/Names");
				if (names != null && names.Elements.ContainsKey("/JavaScript"))
				{
					names.Elements.Remove("/JavaScript");
					Errors.Add(new PdfAException("JavaScript removed", false, true));
				}
				PdfExportSettings.Save(doc, dst);
			}
		}

		public void Dispose()
		{
		}
	}
}
