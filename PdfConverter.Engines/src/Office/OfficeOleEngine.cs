using System;
using System.IO;
using Microsoft.VisualBasic;
using NETCommon.Shell;

namespace PdfConverter.Engines.Office
{
	/// <summary>
	/// Office documents to PDF through OLE automation of the application that owns each format:
	/// it starts the application by its ProgID, opens the document read-only, saves it as PDF at
	/// the destination, closes it and quits; Outlook messages are saved as MHTML and go through
	/// Word. Dialogs the applications raise are left to the manager's PopupConfirmer.
	/// </summary>
	[PdfConverterEngine]
	public class OfficeOleEngine : PdfConverterEngineBase
	{
		public OfficeOleEngine()
			: base("OfficeOLE", "MS Office documents to PDF through OLE automation",
				"doc", "docx", "xls", "xlsx", "csv", "ppt", "pptx", "mpp", "vsd", "vdx", "msg")
		{
		}

		protected override void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			string src = Path.GetFullPath(sourceFilePath);
			string dst = Path.GetFullPath(destinationFilePath);
			switch (Path.GetExtension(src).TrimStart('.').ToLower())
			{
				case "xls":
				case "xlsx":
				case "csv":
					ExcelToPdf(src, dst);
					break;
				case "ppt":
				case "pptx":
					PowerPointToPdf(src, dst);
					break;
				case "vsd":
				case "vdx":
					VisioToPdf(src, dst);
					break;
				case "mpp":
					ProjectToPdf(src, dst);
					break;
				case "msg":
					MessageToPdf(src, dst);
					break;
				default:
					WordToPdf(src, dst);
					break;
			}
			PostProcessPdf(destinationFilePath, false);
		}

		/// <summary>
		/// Starts the application of the ProgID, hands it to work and quits it afterwards, also
		/// when work fails. Documents are closed unsaved before, so Quit asks nothing.
		/// </summary>
		static void Automate(string progId, Action<dynamic> work)
		{
			dynamic app = Interaction.CreateObject(progId, "");
			try
			{
				work(app);
			}
			finally
			{
				app.Quit();
			}
		}

		static void WordToPdf(string src, string dst)
		{
			Automate("Word.Application", word =>
			{
				word.DisplayAlerts = 0; // wdAlertsNone
				dynamic doc = word.Documents.Open(src, false, true); // ConfirmConversions, ReadOnly
				try
				{
					doc.ExportAsFixedFormat(dst, 17); // wdExportFormatPDF
				}
				finally
				{
					doc.Close(false);
				}
			});
		}

		static void ExcelToPdf(string src, string dst)
		{
			Automate("Excel.Application", excel =>
			{
				excel.DisplayAlerts = false;
				dynamic book = excel.Workbooks.Open(src, 0, true); // UpdateLinks, ReadOnly
				try
				{
					book.ExportAsFixedFormat(0, dst); // xlTypePDF
				}
				finally
				{
					book.Close(false);
				}
			});
		}

		static void PowerPointToPdf(string src, string dst)
		{
			Automate("PowerPoint.Application", powerPoint =>
			{
				powerPoint.DisplayAlerts = 1; // ppAlertsNone
				dynamic presentation = powerPoint.Presentations.Open(src, -1, 0, 0); // ReadOnly, Untitled, WithWindow
				try
				{
					presentation.SaveAs(dst, 32); // ppSaveAsPDF
				}
				finally
				{
					presentation.Close();
				}
			});
		}

		static void VisioToPdf(string src, string dst)
		{
			Automate("Visio.InvisibleApp", visio =>
			{
				dynamic doc = visio.Documents.Open(src);
				try
				{
					doc.ExportAsFixedFormat(1, dst, 1, 0); // visFixedFormatPDF, visDocExIntentPrint, visPrintAll
				}
				finally
				{
					doc.Close();
				}
			});
		}

		static void ProjectToPdf(string src, string dst)
		{
			Automate("MSProject.Application", project =>
			{
				project.DisplayAlerts = false;
				project.FileOpen(src, true); // ReadOnly
				try
				{
					project.DocumentExport(dst, 0); // pjPDF
				}
				finally
				{
					project.FileCloseAll(0); // pjDoNotSave
				}
			});
		}

		static void MessageToPdf(string src, string dst)
		{
			string mht = FileName.GetTempFile("mht");
			try
			{
				Automate("Outlook.Application", outlook =>
				{
					dynamic item = outlook.Session.OpenSharedItem(src);
					try
					{
						item.SaveAs(mht, 10); // olMHTML
					}
					finally
					{
						item.Close(1); // olDiscard
					}
				});
				WordToPdf(mht, dst);
			}
			finally
			{
				FileName.SafeDeleteFile(mht);
			}
		}
	}
}
