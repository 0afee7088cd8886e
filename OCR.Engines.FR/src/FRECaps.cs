/*
 * Reports the formats the engine accepts and produces; PDF input is offered only when a one-time
 * license probe, run by the static constructor with a throwaway loader, finds the module bit, or
 * when DoNotCheckEngineFeatures is on. Extension checks uppercase the file extension and compare
 * it with these lists.
 */
using System;
using System.IO;
using NETCommon;
using NETCommon.WinFormsEx;
using NETCommon.Shell;

namespace OCR.Engines.FR
{
	internal class FRECaps : IOCREngineCaps
	{
		/// <summary>
		/// Tested as bit masks against the first license's module and export-format fields.
		/// </summary>
		const int PDFModule = 1024, PDFAExport = 2048;

		private static bool canOpenPDF;

		public static bool CanOpenPDF
		{
			get { return canOpenPDF; }
		}

		private static bool canExportPDFA;

		public static bool CanExportPDFA
		{
			get { return canExportPDFA; }
		}

		/// <summary>
		/// Runs once per AppDomain, so later changes to DoNotCheckEngineFeatures have no effect;
		/// any failure or an absent license leaves both flags false.
		/// </summary>
		static FRECaps()
		{
			try
			{
				if (FRE.DoNotCheckEngineFeatures)
				{
					canOpenPDF = true;
					canExportPDFA = true;
				}
				else
				{
					using (FREngine8Loader loader = new FREngine8Loader())
					{
						if (loader.Engine.Licenses.Count > 0)
						{
							try
							{
								canOpenPDF = (loader.Engine.Licenses.Item(0).
									AvailableEngineModules & PDFModule) == PDFModule;
							}
							catch
							{
							}

							try
							{
								canExportPDFA = (loader.Engine.Licenses.Item(0).
									AvailableExportFormats & PDFAExport) == PDFAExport;
							}
							catch
							{
							}
						}
					}
				}
			}
			catch
			{
			}
		}

		#region IOCREngineCaps 成员。

		public string[] GetInputFormats()
		{
			if (canOpenPDF)
			{
				return new string[] { "PDF", "TIF", "TIFF", "PNG", "JPG", "BMP", "GIF", "PCX", "DCX" };
			}
			else
			{
				return new string[] { "TIF", "TIFF", "PNG", "JPG", "BMP", "GIF", "PCX", "DCX" };
			}
		}

		public string[] GetOutputFormats()
		{
			return new string[] {"PDF", "DOC", "RTF", "XLS", "TXT", "HTM", "XML"};
		}

		public bool CanRecognizeToText
		{
			get { return true; }
		}

		/// <summary>
		/// Example: scan.Tiff gives TIFF and matches; a path with no extension gives an empty
		/// string and fails.
		/// </summary>
		public bool IsInputFormatSupported(string filePath)
		{
			string ext = Path.GetExtension(filePath).
				TrimStart(new char[] { '.' }).ToUpper();
			foreach (string s in GetInputFormats())
			{
				if (s == ext) return true;
			}
			return false;
		}

		public bool IsOutputFormatSupported(string filePath)
		{
			string ext = Path.GetExtension(filePath).
				TrimStart(new char[] { '.' }).ToUpper();
			foreach (string s in GetOutputFormats())
			{
				if (s == ext) return true;
			}
			return false;
		}

		public bool CanReportAvailablePages
		{
			get { return true; }
		}

		#endregion
	}
}
