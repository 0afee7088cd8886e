using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using NETCommon.Shell;

namespace PdfConverter.Engines.Zip
{
	/// <summary>
	/// A zip archive to one PDF: each entry that has an engine is converted by it, nested under
	/// this engine, and the results are joined in the archive's order. Entries without an engine
	/// are reported as warnings.
	/// </summary>
	[PdfConverterEngine]
	public class ZipEngine : PdfConverterEngineBase
	{
		public ZipEngine()
			: base("Zip", "Zip archives: the files inside, joined into one PDF", "zip")
		{
		}

		protected override void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			string tmp = FileName.GetTempFile("");
			Directory.CreateDirectory(tmp);
			try
			{
				List<string> pdfs = new List<string>();
				int n = 0;
				using (ZipArchive zip = ZipFile.OpenRead(sourceFilePath))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.Name == "") continue;
						// One folder per entry: the file keeps its name, and no entry path can
						// leave the temp folder.
						string dir = Path.Combine(tmp, (n++).ToString());
						Directory.CreateDirectory(dir);
						string file = Path.Combine(dir, entry.Name);
						string pdf = file + ".pdf";
						if (ConvertEntry(entry, file, pdf)) pdfs.Add(pdf);
					}
				}
				if (pdfs.Count == 0)
					throw new PdfConverterEngineException("The archive holds no file that could be converted");
				PdfNET.PdfConverter.Merge(pdfs.ToArray(), destinationFilePath);
				PostProcessPdf(destinationFilePath, true);
			}
			finally
			{
				FileName.SafeDeleteFolder(tmp, true);
			}
		}

		/// <summary>
		/// Converts one entry with the manager and takes over the errors it adds; true when a PDF
		/// came out without errors.
		/// </summary>
		bool ConvertEntry(ZipArchiveEntry entry, string file, string pdf)
		{
			IPdfConverterEngine child = EngineManager.FindAssoc(file, false);
			if (child == null)
			{
				ConversionErrors.Add(new ConversionWarning(string.Format("{0}: no engine converts this file type; skipped", entry.FullName)));
				return false;
			}
			entry.ExtractToFile(file);
			// The child keeps its earlier errors: only the ones this conversion adds are taken. A
			// nested archive (this engine again) writes into this list itself.
			int known = child.ConversionErrors.Count;
			int mine = ConversionErrors.Count;
			child = EngineManager.ConvertToPdfSync(file, pdf, this);
			if (child != this)
			{
				for (int i = known; i < child.ConversionErrors.Count; i++)
					ConversionErrors.Add(child.ConversionErrors[i]);
			}
			for (int i = mine; i < ConversionErrors.Count; i++)
			{
				if (!ConversionErrors[i].IsWarning) return false;
			}
			return File.Exists(pdf);
		}
	}
}
