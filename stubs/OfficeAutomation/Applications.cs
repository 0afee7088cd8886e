// Stand-in for the OLE automation servers of MS Word, Excel, PowerPoint, Visio, Project, Outlook
// and Internet Explorer, which can't be had here. Each class carries the ProgID of its application,
// so Microsoft.VisualBasic.Interaction.CreateObject finds it in the program's folder as COM would
// find the application, and offers only the members the Office and IE engines call. Documents
// become PDFs through LibreOffice headless; Project plans and Outlook messages, which LibreOffice
// can't read, fail to open.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace OfficeAutomation
{
	public abstract class Application
	{
		public bool Visible { get; set; }

		/// <summary>bool for Excel and Project, an alert level for Word and PowerPoint.</summary>
		public object DisplayAlerts { get; set; }

		/// <summary>Nothing stays running between conversions, so there is nothing to end.</summary>
		public void Quit(params object[] options)
		{
		}
	}

	/// <summary>An opened document: the file that LibreOffice converts on export.</summary>
	public abstract class Document
	{
		internal string FullName;

		protected void Export(string destination, bool pdf)
		{
			if (!pdf)
			{
				throw new COMException("Only PDF export is offered here");
			}
			LibreOffice.ConvertToPdf(FullName, destination, null);
		}

		public void Close(params object[] options)
		{
		}
	}

	public class Documents<T> where T : Document, new()
	{
		public T Open(string fileName, params object[] options)
		{
			if (!File.Exists(fileName))
			{
				throw new COMException("The file could not be found: " + fileName);
			}
			T document = new T();
			document.FullName = Path.GetFullPath(fileName);
			return document;
		}
	}

	public class WordDocument : Document
	{
		/// <summary>exportFormat 17 is wdExportFormatPDF.</summary>
		public void ExportAsFixedFormat(string outputFileName, int exportFormat)
		{
			Export(outputFileName, exportFormat == 17);
		}
	}

	public class Workbook : Document
	{
		/// <summary>type 0 is xlTypePDF.</summary>
		public void ExportAsFixedFormat(int type, string fileName)
		{
			Export(fileName, type == 0);
		}
	}

	public class Presentation : Document
	{
		/// <summary>fileFormat 32 is ppSaveAsPDF.</summary>
		public void SaveAs(string fileName, int fileFormat)
		{
			Export(fileName, fileFormat == 32);
		}
	}

	public class VisioDocument : Document
	{
		/// <summary>fixedFormat 1 is visFixedFormatPDF.</summary>
		public void ExportAsFixedFormat(int fixedFormat, string outputFileName, int intent, int printRange)
		{
			Export(outputFileName, fixedFormat == 1);
		}
	}

	[ProgId("Word.Application")]
	public class WordApplication : Application
	{
		public Documents<WordDocument> Documents { get; } = new Documents<WordDocument>();
	}

	[ProgId("Excel.Application")]
	public class ExcelApplication : Application
	{
		public Documents<Workbook> Workbooks { get; } = new Documents<Workbook>();
	}

	[ProgId("PowerPoint.Application")]
	public class PowerPointApplication : Application
	{
		public Documents<Presentation> Presentations { get; } = new Documents<Presentation>();
	}

	[ProgId("Visio.InvisibleApp")]
	public class VisioApplication : Application
	{
		public Documents<VisioDocument> Documents { get; } = new Documents<VisioDocument>();
	}

	[ProgId("MSProject.Application")]
	public class ProjectApplication : Application
	{
		public void FileOpen(string name, params object[] options)
		{
			throw new COMException("Project plans can't be read here (LibreOffice has no import for them): " + name);
		}
	}

	[ProgId("Outlook.Application")]
	public class OutlookApplication : Application
	{
		public OutlookNameSpace Session { get; } = new OutlookNameSpace();
	}

	public class OutlookNameSpace
	{
		public object OpenSharedItem(string path)
		{
			throw new COMException("Outlook items can't be read here (LibreOffice has no import for them): " + path);
		}
	}

	[ProgId("InternetExplorer.Application")]
	public class InternetExplorer : Application
	{
		string page;

		/// <summary>4 (READYSTATE_COMPLETE) once a page is loaded, else 0.</summary>
		public int ReadyState
		{
			get { return page != null ? 4 : 0; }
		}

		public void Navigate(string url, params object[] options)
		{
			page = new Uri(url).LocalPath;
		}

		/// <summary>Prints the page (cmdID 6, OLECMDID_PRINT) to the PDF file that pvaIn names,
		/// as a PDF printer writing to a file would.</summary>
		public void ExecWB(int cmdID, int cmdexecopt, object pvaIn = null, object pvaOut = null)
		{
			if (cmdID != 6)
			{
				throw new COMException("Only printing is offered here");
			}
			// Imported as a Writer document: Writer/Web's own PDF export leaves the pages blank.
			LibreOffice.ConvertToPdf(page, (string)pvaIn, "HTML (StarWriter)");
		}
	}
}
