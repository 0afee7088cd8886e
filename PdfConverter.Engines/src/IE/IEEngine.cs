using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.VisualBasic;

namespace PdfConverter.Engines.IE
{
	/// <summary>
	/// Web pages (HTML, XML) to PDF through Internet Explorer's automation object: it loads the
	/// page and prints it without a prompt to the PDF file at the destination. Print dialogs are
	/// left to the manager's PopupConfirmer.
	/// </summary>
	[PdfConverterEngine]
	public class IEEngine : PdfConverterEngineBase
	{
		const int LoadTimeoutMs = 60000;

		public IEEngine()
			: base("IEEngine", "Web pages (HTML, XML) to PDF through Internet Explorer", "htm", "html", "xml")
		{
		}

		protected override void ConvertFile(string sourceFilePath, string destinationFilePath, IPdfConverterEngine parentEngine)
		{
			dynamic ie = Interaction.CreateObject("InternetExplorer.Application", "");
			try
			{
				ie.Navigate(Path.GetFullPath(sourceFilePath));
				Stopwatch loading = Stopwatch.StartNew();
				while (ie.ReadyState != 4) // READYSTATE_COMPLETE
				{
					if (loading.ElapsedMilliseconds > LoadTimeoutMs)
						throw new PdfConverterEngineException("Internet Explorer did not load the page in time");
					Thread.Sleep(50);
				}
				ie.ExecWB(6, 2, Path.GetFullPath(destinationFilePath)); // OLECMDID_PRINT, OLECMDEXECOPT_DONTPROMPTUSER
			}
			finally
			{
				ie.Quit();
			}
			PostProcessPdf(destinationFilePath, false);
		}
	}
}
