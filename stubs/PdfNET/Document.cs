// Stand-in for PdfNET, a commercial PDF library (documents, export settings, image conversion):
// only the members Office2PDF calls, handing on to PDFsharp. Unlicensed, so StampIfNeeded always
// stamps.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PdfNET
{
	public enum PdfVersion
	{
		V14,
		V15,
		V16,
		V17,
		PDFA1A,
		PDFA2B
	}

	public class Metadata
	{
		public string Title { get; set; }
		public string Subject { get; set; }
		public string Author { get; set; }
		public string Keywords { get; set; }

		internal void WriteTo(PdfSharp.Pdf.PdfDocument doc)
		{
			doc.Info.Title = Title ?? "";
			doc.Info.Subject = Subject ?? "";
			doc.Info.Author = Author ?? "";
			doc.Info.Keywords = Keywords ?? "";
		}
	}

	public class PdfExportSettings
	{
		public PdfExportSettings()
		{
			Metadata = new Metadata();
			KeepOriginalMetadata = true;
			Version = PdfVersion.V14;
		}

		public Metadata Metadata { get; private set; }
		public bool KeepOriginalMetadata { get; set; }
		public PdfVersion Version { get; set; }

		/// <summary>Saves with this version (PDF/A included) and, unless the original is kept,
		/// this metadata.</summary>
		internal void Save(PdfSharp.Pdf.PdfDocument doc, string path)
		{
			if (!KeepOriginalMetadata) Metadata.WriteTo(doc);
			int[] versions = { 14, 15, 16, 17, 14, 14 };
			doc.Version = versions[(int)Version];
			Engine.Save(doc, path, Version == PdfVersion.PDFA1A || Version == PdfVersion.PDFA2B);
		}
	}

	public class PdfDocument : IDisposable
	{
		PdfSharp.Pdf.PdfDocument doc;

		PdfDocument(PdfSharp.Pdf.PdfDocument doc)
		{
			this.doc = doc;
			PdfExportSettings = new PdfExportSettings();
			if (doc.Version > 14) PdfExportSettings.Version = doc.Version >= 17 ? PdfVersion.V17 : doc.Version == 16 ? PdfVersion.V16 : PdfVersion.V15;
		}

		public static PdfDocument Open(string path, bool readOnly)
		{
			return new PdfDocument(readOnly ? PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import) : Engine.Open(path));
		}

		public PdfExportSettings PdfExportSettings { get; private set; }

		/// <summary>Size of a page (1-based) in millimetres, turned as shown when rotated is set.</summary>
		public SizeF GetPageSizeMM(int page, bool rotated)
		{
			PdfSharp.Pdf.PdfPage p = doc.Pages[page - 1];
			SizeF size = new SizeF((float)p.Width.Millimeter, (float)p.Height.Millimeter);
			if (rotated && p.Rotate % 180 != 0) size = new SizeF(size.Height, size.Width);
			return size;
		}

		public void Save(string path)
		{
			PdfExportSettings.Save(doc, path);
		}

		/// <summary>Puts the demo stamp on the file unless the feature is licensed.</summary>
		public static bool StampIfNeeded(string path, Features feature)
		{
			if (License.Has(feature)) return false;
			Engine.StampDemo(path);
			return true;
		}

		public void Dispose()
		{
			if (doc != null) doc.Dispose();
			doc = null;
		}
	}

	/// <summary>Turns an image file into a PDF with one page per image frame (every page of a
	/// TIFF), each page the size of its image at the image's resolution.</summary>
	public class ImageConverter : IDisposable
	{
		public ImageConverter()
		{
			PdfExportSettings = new PdfExportSettings();
		}

		public PdfExportSettings PdfExportSettings { get; private set; }

		public void Convert(string imagePath, string dst)
		{
			using (PdfSharp.Pdf.PdfDocument doc = new PdfSharp.Pdf.PdfDocument())
			using (Image img = Image.FromFile(imagePath))
			{
				bool paged = Array.IndexOf(img.FrameDimensionsList, FrameDimension.Page.Guid) >= 0;
				int frames = paged ? img.GetFrameCount(FrameDimension.Page) : 1;
				for (int i = 0; i < frames; i++)
				{
					if (paged) img.SelectActiveFrame(FrameDimension.Page, i);
					// Flattened onto white without alpha: PDF/A allows no transparency.
					using (MemoryStream ms = new MemoryStream())
					using (Bitmap rgb = new Bitmap(img.Width, img.Height, PixelFormat.Format24bppRgb))
					{
						using (Graphics g = Graphics.FromImage(rgb))
						{
							g.Clear(Color.White);
							g.DrawImage(img, 0, 0, img.Width, img.Height);
						}
						rgb.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
						ms.Position = 0;
						using (PdfSharp.Drawing.XImage ximg = PdfSharp.Drawing.XImage.FromStream(ms))
						{
							PdfSharp.Pdf.PdfPage page = doc.AddPage();
							double dpiX = img.HorizontalResolution > 1 ? img.HorizontalResolution : 96, dpiY = img.VerticalResolution > 1 ? img.VerticalResolution : 96;
							page.Width = PdfSharp.Drawing.XUnit.FromPoint(img.Width * 72.0 / dpiX);
							page.Height = PdfSharp.Drawing.XUnit.FromPoint(img.Height * 72.0 / dpiY);
							using (PdfSharp.Drawing.XGraphics gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page))
								gfx.DrawImage(ximg, 0, 0, page.Width.Point, page.Height.Point);
						}
					}
				}
				PdfExportSettings.Save(doc, dst);
			}
		}

		public void Dispose()
		{
		}
	}
}
