// Stand-in for PdfNET, a commercial PDF library (license and converter entry points): only the
// members Office2PDF calls, handing on to PDFsharp. No licence can be had here, so every check
// answers unlicensed and every output carries the demo stamp.
using System;
using System.Drawing;

namespace PdfNET
{
	public enum Features
	{
		StampDemo
	}

	public static class License
	{
		/// <summary>No key exists for this stand-in: unlocking grants nothing.</summary>
		public static void Unlock()
		{
		}

		/// <summary>No key exists for this stand-in: unlocking grants nothing.</summary>
		public static void UnlockService()
		{
		}

		internal static bool Has(Features feature)
		{
			return false;
		}
	}

	public static class PdfConverter
	{
		public static bool HasLicense(Features feature)
		{
			return License.Has(feature);
		}

		/// <summary>
		/// Draws each text with its options on every page of src and saves the result as dst;
		/// background draws beneath the page content. A PDF/A source stays PDF/A when pdfa is set.
		/// </summary>
		public static void ApplyStampPDFAAware(string src, string dst, string[] texts, TextOptions[] options, bool background, bool pdfa)
		{
			using (PdfSharp.Pdf.PdfDocument doc = Engine.Open(src))
			{
				for (int i = 0; i < texts.Length; i++)
					Engine.Stamp(doc, texts[i], options[i], background);
				Engine.Save(doc, dst, pdfa && Engine.IsPdfA(doc));
			}
		}

		/// <summary>Writes the metadata into a copy of src, keeping a PDF/A source PDF/A.</summary>
		public static void ApplyMetadataPDFAAware(string src, string dst, Metadata metadata)
		{
			using (PdfSharp.Pdf.PdfDocument doc = Engine.Open(src))
			{
				metadata.WriteTo(doc);
				Engine.Save(doc, dst, Engine.IsPdfA(doc));
			}
		}

		/// <summary>Joins the pages of the sources, in order, into one new document.</summary>
		public static void Merge(string[] sources, string dst)
		{
			using (PdfSharp.Pdf.PdfDocument doc = new PdfSharp.Pdf.PdfDocument())
			{
				foreach (string src in sources)
				{
					using (PdfSharp.Pdf.PdfDocument part = PdfSharp.Pdf.IO.PdfReader.Open(src, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
					{
						foreach (PdfSharp.Pdf.PdfPage page in part.Pages) doc.AddPage(page);
					}
				}
				doc.Save(dst);
			}
		}
	}

	public enum TextAlign
	{
		Left,
		Center,
		Right
	}

	/// <summary>The turning part of a text matrix, in PDF's order a b c d.</summary>
	public class Matrix
	{
		public float A = 1, B, C, D = 1;
	}

	/// <summary>Font, position (millimetres from the page's lower left corner), alignment, colour
	/// and transformation of a stamped text.</summary>
	public class TextOptions
	{
		public TextOptions(string font, float size)
		{
			Font = font;
			Size = size;
			FillColor = Color.Black;
			TM = new Matrix();
		}

		public string Font { get; set; }
		public float Size { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public TextAlign Align { get; set; }
		public Color FillColor { get; set; }
		public Matrix TM { get; private set; }
	}
}
