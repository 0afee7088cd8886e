// Stand-in for PdfNET, a commercial PDF library: the PDFsharp plumbing behind the stand-in's
// public classes (opening, stamping, PDF/A marking, fonts from the system's TrueType files).
using System;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.UniversalAccessibility;

namespace PdfNET
{
	static class Engine
	{
		static Engine()
		{
			if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new SystemFonts();
		}

		internal static PdfSharp.Pdf.PdfDocument Open(string path)
		{
			return PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Modify);
		}

		/// <summary>Whether the document's own metadata says it is PDF/A.</summary>
		internal static bool IsPdfA(PdfSharp.Pdf.PdfDocument doc)
		{
			PdfSharp.Pdf.PdfDictionary meta = doc.Internals.Catalog.Elements.GetDictionary("/Metadata");
			return meta != null && meta.Stream != null && System.Text.Encoding.UTF8.GetString(meta.Stream.UnfilteredValue).Contains("pdfaid:part");
		}

		/// <summary>Saves the document, as PDF/A when pdfa is set: PDFsharp writes PDF/A only into
		/// a new document, so each page is drawn onto a new page of one.</summary>
		internal static void Save(PdfSharp.Pdf.PdfDocument doc, string path, bool pdfa)
		{
			if (!pdfa)
			{
				doc.Save(path);
				return;
			}
			using (MemoryStream ms = new MemoryStream())
			using (PdfSharp.Pdf.PdfDocument a = new PdfSharp.Pdf.PdfDocument())
			{
				doc.Save(ms, false);
				a.SetPdfA();
				a.Version = doc.Version;
				foreach (string key in new[] { "/Title", "/Subject", "/Author", "/Keywords" })
					a.Info.Elements.SetString(key, doc.Info.Elements.GetString(key));
				// PDFsharp's PDF/A is tagged: each page becomes a figure of the document.
				StructureBuilder sb = UAManager.ForDocument(a).StructureBuilder;
				sb.BeginElement(PdfGroupingElementTag.Document);
				using (XPdfForm form = XPdfForm.FromStream(ms))
				{
					for (int i = 0; i < form.PageCount; i++)
					{
						form.PageIndex = i;
						PdfSharp.Pdf.PdfPage page = a.AddPage();
						page.Width = XUnit.FromPoint(form.PointWidth);
						page.Height = XUnit.FromPoint(form.PointHeight);
						using (XGraphics gfx = XGraphics.FromPdfPage(page))
						{
							sb.BeginElement(PdfIllustrationElementTag.Figure, "Page " + (i + 1), new XRect(0, 0, form.PointWidth, form.PointHeight));
							gfx.DrawImage(form, 0, 0);
							sb.End();
						}
					}
				}
				sb.End();
				a.Save(path);
			}
		}

		/// <summary>The library's own demo mark, on every page of the file.</summary>
		internal static void StampDemo(string path)
		{
			string tmp = path + ".demo";
			using (PdfSharp.Pdf.PdfDocument doc = Open(path))
			{
				TextOptions opt = new TextOptions("Arial", 24);
				opt.FillColor = System.Drawing.Color.Red;
				opt.X = 10;
				opt.Y = 10;
				Stamp(doc, "PdfNET DEMO", opt, false);
				Save(doc, tmp, IsPdfA(doc));
			}
			File.Copy(tmp, path, true);
			File.Delete(tmp);
		}

		internal static void Stamp(PdfSharp.Pdf.PdfDocument doc, string text, TextOptions opt, bool background)
		{
			XFont font = new XFont(opt.Font, opt.Size);
			XBrush brush = new XSolidBrush(XColor.FromArgb(opt.FillColor.ToArgb()));
			XStringFormat format = opt.Align == TextAlign.Center ? XStringFormats.BaseLineCenter : opt.Align == TextAlign.Right ? XStringFormats.BaseLineRight : XStringFormats.BaseLineLeft;
			foreach (PdfSharp.Pdf.PdfPage page in doc.Pages)
			{
				using (XGraphics gfx = XGraphics.FromPdfPage(page, background ? XGraphicsPdfPageOptions.Prepend : XGraphicsPdfPageOptions.Append))
				{
					// Options are in PDF space (millimetres, y up); the graphics are y down.
					gfx.TranslateTransform(XUnit.FromMillimeter(opt.X).Point, page.Height.Point - XUnit.FromMillimeter(opt.Y).Point);
					gfx.MultiplyTransform(new XMatrix(opt.TM.A, -opt.TM.B, -opt.TM.C, opt.TM.D, 0, 0));
					gfx.DrawString(text, font, brush, 0, 0, format);
				}
			}
		}

		/// <summary>Any family maps to a sans-serif TrueType file of the system.</summary>
		class SystemFonts : IFontResolver
		{
			static readonly string[] candidates = {
				"/usr/share/fonts/truetype/liberation2/LiberationSans-Regular.ttf",
				"/usr/share/fonts/truetype/liberation/LiberationSans-Regular.ttf",
				"/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf")
			};

			public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
			{
				return new FontResolverInfo("Sans", bold, italic);
			}

			public byte[] GetFont(string faceName)
			{
				foreach (string file in candidates)
				{
					if (File.Exists(file)) return File.ReadAllBytes(file);
				}
				throw new FileNotFoundException("No TrueType font found for " + faceName);
			}
		}
	}
}
