using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using PdfConverter.Engines;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Office and HTML engines through the application's engine manager and its default
	/// associations, on documents made on the spot.
	/// </summary>
	public class OfficeEnginesTests : IDisposable
	{
		/// <summary>
		/// A random folder per test instance, so tests never share settings or output files.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "o2p-" + Path.GetRandomFileName());
		readonly Office2PDF.Application app;

		public OfficeEnginesTests()
		{
			Directory.CreateDirectory(root);
			// The settings file lives in the temporary folder, so the program's own settings are
			// not touched.
			app = new Office2PDF.Application(Path.Combine(root, "Office2PDFA.xml"));
		}

		public void Dispose()
		{
			app.Dispose();
			try { Directory.Delete(root, true); } catch { }
		}

		static string PdfText(string pdf)
		{
			ProcessStartInfo psi = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi))
			{
				// The output is read while the process runs; waiting for exit first could stall
				// pdftotext on a full pipe until the 60 s timeout.
				Task<string> output = p.StandardOutput.ReadToEndAsync();
				Assert.True(p.WaitForExit(60000), "pdftotext timed out");
				return output.Result;
			}
		}

		const string Ooxml = "http://schemas.openxmlformats.org/";

		/// <summary>A minimal Office Open XML package: its one main part, related from the package
		/// root, and further parts as name/content pairs.</summary>
		string MakeDocument(string file, string mainPart, string mainType, string mainXml, params string[] parts)
		{
			string path = Path.Combine(root, file);
			using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
			{
				List<string> all = new List<string> {
					"[Content_Types].xml", "<Types xmlns=\"" + Ooxml + "package/2006/content-types\">"
						+ "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
						+ "<Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/" + mainPart
						+ "\" ContentType=\"application/vnd.openxmlformats-officedocument." + mainType + "\"/></Types>",
					"_rels/.rels", Relationship("officeDocument", mainPart),
					mainPart, mainXml };
				all.AddRange(parts);
				// Entries come as name/content pairs, so the list must have an even count or all[i
				// + 1] is out of range.
				for (int i = 0; i < all.Count; i += 2)
				{
					// Disposing the writer flushes and closes the entry before the next one is
					// created.
					using (StreamWriter w = new StreamWriter(zip.CreateEntry(all[i]).Open()))
						w.Write(all[i + 1]);
				}
			}
			return path;
		}

		static string Relationship(string type, string target)
		{
			return "<Relationships xmlns=\"" + Ooxml + "package/2006/relationships\"><Relationship Id=\"r1\" Type=\""
				+ Ooxml + "officeDocument/2006/relationships/" + type + "\" Target=\"" + target + "\"/></Relationships>";
		}

		IPdfConverterEngine Convert(string source, string pdf)
		{
			// The conversion runs on the thread pool so a hang fails the test after 120 s instead
			// of blocking the run.
			Task<IPdfConverterEngine> conversion = Task.Run(() => app.EngineManager.ConvertToPdfSync(source, pdf, null));
			Assert.True(conversion.Wait(120000), "the conversion did not end");
			return conversion.Result;
		}

		void AssertConverted(string source, string engineName, string text)
		{
			// Every call writes the same out.pdf, so the text checked is always from the latest
			// conversion.
			string pdf = Path.Combine(root, "out.pdf");
			IPdfConverterEngine engine = Convert(source, pdf);
			Assert.Equal(engineName, engine.Name);
			Assert.False(engine.ConversionErrors.HasErrors);
			Assert.Contains(text, PdfText(pdf));
		}

		[Fact]
		public void WordDocumentBecomesPdfThroughOfficeOle()
		{
			string docx = MakeDocument("letter.docx", "word/document.xml", "wordprocessingml.document.main+xml",
				"<w:document xmlns:w=\"" + Ooxml + "wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Dear reader of docx</w:t></w:r></w:p></w:body></w:document>");
			AssertConverted(docx, "OfficeOLE", "Dear reader of docx");
		}

		[Fact]
		public void WorkbookBecomesPdfThroughOfficeOle()
		{
			string main = Ooxml + "spreadsheetml/2006/main";
			string xlsx = MakeDocument("sheet.xlsx", "xl/workbook.xml", "spreadsheetml.sheet.main+xml",
				"<workbook xmlns=\"" + main + "\" xmlns:r=\"" + Ooxml + "officeDocument/2006/relationships\"><sheets><sheet name=\"Sales\" sheetId=\"1\" r:id=\"r1\"/></sheets></workbook>",
				"xl/_rels/workbook.xml.rels", Relationship("worksheet", "worksheets/sheet1.xml"),
				"xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + main + "\"><sheetData><row r=\"1\"><c r=\"A1\" t=\"inlineStr\"><is><t>Northwind</t></is></c></row></sheetData></worksheet>");
			AssertConverted(xlsx, "OfficeOLE", "Northwind");
		}

		[Fact]
		public void WebPageBecomesPdfThroughIE()
		{
			string page = Path.Combine(root, "page.html");
			File.WriteAllText(page, "<html><body><h1>Hello from the web page</h1></body></html>");
			AssertConverted(page, "IEEngine", "Hello from the web page");
		}

		[Fact]
		public void ProjectPlanFailsWithAnError()
		{
			string plan = Path.Combine(root, "plan.mpp");
			File.WriteAllText(plan, "not a plan LibreOffice could read");
			string pdf = Path.Combine(root, "plan.pdf");
			IPdfConverterEngine engine = Convert(plan, pdf);
			Assert.True(engine.ConversionErrors.HasErrors);
			// A failed conversion must leave no PDF behind.
			Assert.False(File.Exists(pdf));
		}

		[Fact]
		public void OfficeHostFailsWithAnErrorWithoutActiveX()
		{
			PdfConverterEngineAssociationCollection associations = app.EngineManager.Associations;
			// The default docx association is removed first, so the one added is the only one for
			// docx.
			associations.Remove(associations.FindByName("docx"));
			associations.Add(new PdfConverterEngineAssociation("docx", "OfficeHost"));
			string document = Path.Combine(root, "hosted.docx");
			// This is not a zip package, so the test passes only if OfficeHost fails before
			// reading it.
			File.WriteAllText(document, "The host fails before it reads this");
			string pdf = Path.Combine(root, "host.pdf");
			IPdfConverterEngine engine = Convert(document, pdf);
			Assert.Equal("OfficeHost", engine.Name);
			Assert.True(engine.ConversionErrors.HasErrors);
			Assert.False(File.Exists(pdf));
		}
	}
}
