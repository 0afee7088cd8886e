using System;
using System.IO;

namespace OCR.Engines.Belnolio
{
	/// <summary>
	/// Image files in, the three formats FormatCommandLine knows out.
	/// </summary>
	internal class BelnolioCaps : IOCREngineCaps
	{
		public string[] GetInputFormats()
		{
			return new string[] { "TIF", "TIFF", "PNG", "JPG", "JPEG", "BMP", "GIF" };
		}

		public string[] GetOutputFormats()
		{
			return new string[] { "PDF", "RTF", "TXT" };
		}

		public bool CanRecognizeToText
		{
			get { return true; }
		}

		public bool IsInputFormatSupported(string filePath)
		{
			// The extension is upper-cased, so ".Tif" matches. A path without an extension never
			// matches.
			return Array.IndexOf(GetInputFormats(), Path.GetExtension(filePath).TrimStart('.').ToUpper()) >= 0;
		}

		public bool IsOutputFormatSupported(string filePath)
		{
			return Array.IndexOf(GetOutputFormats(), Path.GetExtension(filePath).TrimStart('.').ToUpper()) >= 0;
		}

		public bool CanReportAvailablePages
		{
			get { return false; }
		}
	}
}
