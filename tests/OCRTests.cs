using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using NETCommon;
using OCR;
using OCR.Engines.Belnolio;
using PdfConverter.Engines;
using PdfConverter.Engines.OCREng;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
	public class OCRTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "ocrtests-" + Guid.NewGuid().ToString("N"));

		public OCRTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			// Cleanup failures must not fail the test.
			try { Directory.Delete(dir, true); } catch { }
		}

		/// <summary>
		/// A white page. When text is given, it is drawn in black at (20, 20). A null text gives a
		/// blank page.
		/// </summary>
		static Bitmap Page(int width, int height, string text)
		{
			Bitmap b = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.White);
				if (text != null)
					using (Font f = new Font(FontFamily.GenericSansSerif, 36))
						g.DrawString(text, f, Brushes.Black, 20, 20);
			}
			return b;
		}

		/// <summary>
		/// A multi-page 8-bit grey TIFF (Mono's System.Drawing writes no multi-page TIFF).
		/// </summary>
		static void WriteTiff(string path, params Bitmap[] pages)
		{
			using (BinaryWriter w = new BinaryWriter(File.Create(path)))
			{
				// Little-endian TIFF header. The first-page offset at byte 4 is written as 0 and
				// patched once that page's entries are placed.
				w.Write((ushort)0x4949); w.Write((ushort)42); w.Write(0u);
				// Position of the link to fill with the next page's entry offset: first the header
				// field, then the field after each page's entries.
				long next = 4;
				foreach (Bitmap b in pages)
				{
					// Pixel data comes before the entries that point to it. The pages are grey, so
					// the red channel alone gives one byte per pixel.
					uint data = (uint)w.BaseStream.Position;
					for (int y = 0; y < b.Height; y++)
						for (int x = 0; x < b.Width; x++)
							w.Write(b.GetPixel(x, y).R);
					uint ifd = (uint)w.BaseStream.Position;
					// Patches the previous link to this page, then returns to the end to write the
					// entries.
					w.Seek((int)next, SeekOrigin.Begin); w.Write(ifd); w.Seek((int)ifd, SeekOrigin.Begin);
					// Triples of tag, type and value. Each entry is written with a count of 1.
					uint[] tags = { 256, 4, (uint)b.Width, 257, 4, (uint)b.Height, 258, 3, 8, 259, 3, 1, 262, 3, 1,
						273, 4, data, 277, 3, 1, 278, 4, (uint)b.Height, 279, 4, (uint)(b.Width * b.Height) };
					w.Write((ushort)(tags.Length / 3));
					for (int i = 0; i < tags.Length; i += 3)
					{
						w.Write((ushort)tags[i]); w.Write((ushort)tags[i + 1]); w.Write(1u);
						// A type-3 value takes 16 bits padded to four bytes. Any other type is
						// written as 32 bits.
						if (tags[i + 1] == 3) { w.Write((ushort)tags[i + 2]); w.Write((ushort)0); } else w.Write(tags[i + 2]);
					}
					next = w.BaseStream.Position;
					// A zero link ends the chain unless another page follows and patches it.
					w.Write(0u);
				}
			}
		}

		static IPdfConverterEngine Convert(IPdfConverterEngine engine, string format, string src, string dst)
		{
			PdfConverterEngineManager manager = new PdfConverterEngineManager();
			manager.Engines.Add(engine);
			manager.Associations.Add(new PdfConverterEngineAssociation(format, engine.Name));
			// Run on the pool with a 90 s limit, so a hanging engine fails the test instead of
			// blocking the run.
			Task<IPdfConverterEngine> t = Task.Run(() => manager.ConvertToPdfSync(src, dst, null));
			Assert.True(t.Wait(TimeSpan.FromSeconds(90)), "the conversion hangs");
			return t.Result;
		}

		[Fact]
		public void IOCREngine_MakesSearchablePdfOfImage()
		{
			string src = Path.Combine(dir, "scan.png"), dst = Path.Combine(dir, "scan.pdf");
			using (Bitmap b = Page(900, 200, "Invoice 4711"))
				b.Save(src, System.Drawing.Imaging.ImageFormat.Png);

			IPdfConverterEngine engine = Convert(new PdfOCRiOCREngine(), "png", src, dst);

			Assert.Empty(engine.ConversionErrors);
			// Needs pdftotext on the PATH. "-" sends the extracted text to standard output.
			Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + dst + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
			string text = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(30000));
			Assert.Contains("4711", text);
		}

		[Fact]
		public void FREngine_ReportsInitFailedAsConversionError()
		{
			string src = Path.Combine(dir, "scan.tif"), dst = Path.Combine(dir, "scan.pdf");
			using (Bitmap b = Page(100, 100, null))
				WriteTiff(src, b);

			IPdfConverterEngine engine = Convert(new PdfOCRFREngine(), "tif", src, dst);

			// Initialization is expected to fail here, and that failure must show up as a
			// conversion error, leaving no PDF behind.
			Assert.Contains(engine.ConversionErrors.Cast<IConversionError>(), e => e.Message.Contains("InitFailed"));
			Assert.False(File.Exists(dst));
		}

		[Fact]
		public void SplitTiffFile_LeavesBlankPageOutIntoBlankPagesFolder()
		{
			string src = Path.Combine(dir, "multi.tif"), pages = Path.Combine(dir, "pages"), blank = Path.Combine(dir, "blank");
			Directory.CreateDirectory(pages);
			using (Bitmap a = Page(600, 800, "Page one\nwith text"), b = Page(600, 800, null), c = Page(600, 800, "Page three\nwith text"))
				WriteTiff(src, a, b, c);
			// These are static settings and stay set for any later test in the process.
			// %FOLDER_NAME% is taken from "AutoOCRCurrentFolderName".
			OCREngineManager.BlankPagesFolder = blank;
			OCREngineManager.BlankPagesSubfolderTemplate = @"%FOLDER_NAME%\%DATE%";
			GlobalProperties.Set("AutoOCRCurrentFolderName", "Scans");

			string[] files = OCREngineManager.SplitTiffFile(src, pages, "p", true, 5);

			// Names use the prefix and a four-digit, one-based page number. The blank second page
			// is left out of the result.
			Assert.Equal(new[] { "p0001.png", "p0003.png" }, Array.ConvertAll(files, Path.GetFileName));
			// The blank page is named after the source with "_p0002" and goes under the solved
			// "Scans/<date>" subfolder.
			Assert.Equal(new[] { "multi_p0002.png" }, Array.ConvertAll(Directory.GetFiles(Path.Combine(blank, "Scans", DateTime.Now.ToString("yyyy-MM-dd"))), Path.GetFileName));
		}

		[Fact]
		public void MergeFiles_KeepsTheOrderGiven()
		{
			List<string> pdfs = new List<string>();
			// Widths out of order, so page order in the merge can be read back from page widths.
			foreach (int width in new[] { 200, 100, 300 })
			{
				string img = Path.Combine(dir, width + ".png"), pdf = Path.ChangeExtension(img, ".pdf");
				using (Bitmap b = Page(width, 50, null))
					b.Save(img, System.Drawing.Imaging.ImageFormat.Png);
				Assert.True(OCREngineManager.Image2Pdf(img, pdf));
				pdfs.Add(pdf);
			}
			string merged = Path.Combine(dir, "merged.pdf");

			Assert.True(OCREngineManager.MergeFiles(pdfs.ToArray(), merged));

			using (PdfDocument doc = PdfReader.Open(merged, PdfDocumentOpenMode.Import))
			{
				Assert.Equal(3, doc.PageCount);
				Assert.True(doc.Pages[1].Width.Point < doc.Pages[0].Width.Point && doc.Pages[0].Width.Point < doc.Pages[2].Width.Point);
			}
		}

		[Fact]
		public void BelnolioSettings_CommandLineForPdfWithSecurityAndMetadata()
		{
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(@"<Belnolio><PDF>
				<Security><Enabled>True</Enabled><UserPassword>u""1</UserPassword><OwnerPassword></OwnerPassword><ChangesAllowed>1</ChangesAllowed><Printing>2</Printing><CopyExtract>True</CopyExtract></Security>
				<Compression><CompressText>True</CompressText><ASCII85Encoding>False</ASCII85Encoding><MonoImageCompression>3</MonoImageCompression></Compression>
				<Metadata><Title>My title</Title><Subject> </Subject><Author>A\</Author><Keywords>k</Keywords></Metadata>
				</PDF><General><OcrPath></OcrPath><Timeout>1</Timeout><Language>german</Language><Pdfa1b>False</Pdfa1b></General></Belnolio>");
			BelnolioSettings settings = new BelnolioSettings();
			settings.LoadFromXml(xml.DocumentElement);

			// The quote in the user password is escaped and the trailing backslash in the author
			// is doubled. The empty owner password, blank subject and false ASCII85 add nothing,
			// and "german" becomes "de".
			Assert.Equal(" --secure --user \"u\\\"1\" --change 1 --print 2 --extract --comp-flate --comp-mono 3"
				+ " --title \"My title\" --keywords \"k\" --author \"A\\\\\" --pdf --language de --output-file \"out.pdf\" \"in.tif\"",
				settings.FormatCommandLine("in.tif", "out.pdf"));
		}
	}
}
