using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using NETCommon;
using NETCommon.Variables;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace OCR
{
	/// <summary>
	/// Finds OCR engines by name and does the page work the engines share: splitting a TIFF into
	/// pages, image-only PDF pages and merging PDF files.
	/// </summary>
	public static class OCREngineManager
	{
		/// <summary>
		/// Where SplitTiffFile puts the blank pages it leaves out; empty drops them.
		/// </summary>
		public static string BlankPagesFolder { get; set; }

		/// <summary>
		/// Subfolder of BlankPagesFolder with %VARIABLE%s (DATE, TIME, WSNAME, NTUSER and
		/// FOLDER_NAME, the folder whose file is being converted).
		/// </summary>
		public static string BlankPagesSubfolderTemplate { get; set; }

		/// <summary>
		/// Creates the engine whose OCREngineAttribute carries this name, looking in the
		/// OCR.Engines.*.dll assemblies of the program's folder; null when no engine has the name.
		/// </summary>
		public static IOCREngine CreateEngine(string name)
		{
			foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "OCR.Engines.*.dll"))
			{
				Type[] types;
				try
				{
					types = Assembly.Load(Path.GetFileNameWithoutExtension(file)).GetTypes();
				}
				catch
				{
					continue;
				}
				foreach (Type t in types)
				{
					OCREngineAttribute a = (OCREngineAttribute)Attribute.GetCustomAttribute(t, typeof(OCREngineAttribute));
					if (a != null && a.Name == name && typeof(IOCREngine).IsAssignableFrom(t))
						return (IOCREngine)Activator.CreateInstance(t);
				}
			}
			return null;
		}

		/// <summary>
		/// Writes each page of the TIFF as a PNG file into destFolder and returns their paths in
		/// page order. With deleteBlankPages a page whose file is smaller than blankPageSizeKb KB
		/// is left out and goes to the blank-pages folder instead.
		/// </summary>
		public static string[] SplitTiffFile(string srcFilePath, string destFolder, string fileNamePrefix, bool deleteBlankPages, int blankPageSizeKb)
		{
			List<string> pages = new List<string>();
			string blankFolder = null;
			using (Image img = Image.FromFile(srcFilePath))
			{
				int count = img.GetFrameCount(FrameDimension.Page);
				for (int i = 0; i < count; i++)
				{
					img.SelectActiveFrame(FrameDimension.Page, i);
					using (MemoryStream ms = new MemoryStream())
					{
						img.Save(ms, ImageFormat.Png);
						string name = string.Format("{0}{1:D4}.png", fileNamePrefix, i + 1);
						if (deleteBlankPages && ms.Length < blankPageSizeKb * 1024L)
						{
							if (blankFolder == null)
								blankFolder = GetBlankPagesFolder();
							if (blankFolder != "")
								File.WriteAllBytes(Path.Combine(blankFolder,
									Path.GetFileNameWithoutExtension(srcFilePath) + "_" + name), ms.ToArray());
						}
						else
						{
							string page = Path.Combine(destFolder, name);
							File.WriteAllBytes(page, ms.ToArray());
							pages.Add(page);
						}
					}
				}
			}
			return pages.ToArray();
		}

		/// <summary>
		/// BlankPagesFolder with the solved template below it, created; "" when no folder is set.
		/// </summary>
		private static string GetBlankPagesFolder()
		{
			if (string.IsNullOrEmpty(BlankPagesFolder))
				return "";
			string folder = BlankPagesFolder;
			if (!string.IsNullOrEmpty(BlankPagesSubfolderTemplate))
			{
				VariableSolver solver = new VariableSolver(true);
				solver.SetVariable("FOLDER_NAME", GlobalProperties.Get("AutoOCRCurrentFolderName") as string);
				folder = Path.Combine(folder, solver.Solve(BlankPagesSubfolderTemplate, true, "", true));
			}
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// A one-page PDF showing the image (its first page) at its own size; false on failure.
		/// </summary>
		public static bool Image2Pdf(string imageFile, string pdfFile)
		{
			try
			{
				using (Image img = Image.FromFile(imageFile))
				using (MemoryStream ms = new MemoryStream())
				using (PdfDocument doc = new PdfDocument())
				{
					img.Save(ms, ImageFormat.Png);
					ms.Position = 0;
					PdfPage page = doc.AddPage();
					page.Width = XUnit.FromPoint(img.Width * 72.0 / (img.HorizontalResolution > 0 ? img.HorizontalResolution : 72));
					page.Height = XUnit.FromPoint(img.Height * 72.0 / (img.VerticalResolution > 0 ? img.VerticalResolution : 72));
					using (XGraphics gfx = XGraphics.FromPdfPage(page))
					using (XImage x = XImage.FromStream(ms))
					{
						gfx.DrawImage(x, 0, 0, page.Width.Point, page.Height.Point);
					}
					doc.Save(pdfFile);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Joins the PDF files, in the given order, into dstPdf; false on failure.
		/// </summary>
		public static bool MergeFiles(string[] pdfFiles, string dstPdf)
		{
			try
			{
				using (PdfDocument doc = new PdfDocument())
				{
					foreach (string file in pdfFiles)
					{
						using (PdfDocument src = PdfReader.Open(file, PdfDocumentOpenMode.Import))
						{
							foreach (PdfPage p in src.Pages)
								doc.AddPage(p);
						}
					}
					doc.Save(dstPdf);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
