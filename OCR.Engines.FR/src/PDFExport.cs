/*
 * Holds two setting groups that FRSettings nests: recognition options with a comma-separated
 * language list, and PDF export options. Each class reads its fields by key from an XmlElement
 * through ElementRW and writes them back under the same keys inside its own named element. Enum
 * fields are stored as their integer values, and the public properties read and write the fields
 * directly.
 */
using System;
using System.Windows.Forms;
using NETCommon.Design;

namespace OCR.Engines.FR
{
	/// <summary>
	/// Recognition options. The language list is kept as one comma-separated string so it is stored
	/// as the single RecLang value.
	/// </summary>
	internal class Recognizer : NETCommon.DataAccessLayer.XmlDataObject
	{
		#region Internal variables

		private bool balancedMode;
		private bool fastMode;
		private bool oneLinePerBlock;
		private bool oneWordPerLine;
		private bool prohibitHypenation;
		private bool prohibitInterblockHypenation;
		private bool prohibitItalic;
		private bool prohibitSuperscript;
		private bool prohibitSubscript;
		private FREngine._TextTypeEnum textType;

		/// <summary>
		/// ReadFromXml passes this same text as the fallback for RecLang.
		/// </summary>
		private string language = "English,German";
		#endregion
		#region  Serialization

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(el);
			
			balancedMode = e.GetBool("BalancedMode");
			fastMode = e.GetBool("FastMode");
			oneLinePerBlock = e.GetBool("OneLinePerBlock");
			oneWordPerLine = e.GetBool("OneWordPerLine");
			prohibitHypenation= e.GetBool("ProhibitHypenation");
			prohibitInterblockHypenation = e.GetBool("ProhibitInterblockHypenation");
			prohibitItalic = e.GetBool("ProhibitItalic");
			prohibitSubscript = e.GetBool("ProhibitSubscript");
			prohibitSuperscript = e.GetBool("ProhibitSuperscript");
			
			// The integer is cast straight to the engine enum. C# enum casts accept any int, so an
			// unrecognised value is kept as is and written back unchanged.
			textType = (FREngine._TextTypeEnum)e.GetInt32("TextType");
			language = e.GetString("RecLang", "English,German");
		}

		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			using (NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "Recognizer" : ""))
			{
				e.WriteBool("BalancedMode", balancedMode);
				e.WriteBool("FastMode", fastMode);
				e.WriteBool("OneLinePerBlock", oneLinePerBlock);
				e.WriteBool("OneWordPerLine", oneWordPerLine);
				e.WriteBool("ProhibitHypenation", prohibitHypenation);
				e.WriteBool("ProhibitInterblockHypenation", prohibitInterblockHypenation);
				e.WriteBool("ProhibitItalic", prohibitItalic);
				e.WriteBool("ProhibitSubscript", prohibitSubscript);
				e.WriteBool("ProhibitSuperscript", prohibitSuperscript);

				e.WriteInt32("TextType", (int)textType);
				e.WriteString("RecLang", language);
			}
		}
		#endregion
		#region Accessing Properties

		public bool BalancedMode
		{
			set { balancedMode = value; }
			get { return balancedMode; }
		}

		public bool FastMode
		{
			set { fastMode = value; }
			get { return fastMode; }
		}

		public bool OneLinePerBlock
		{
			set { oneLinePerBlock = value; }
			get { return oneLinePerBlock; }
		}
		
		public bool OneWordPerLine
		{
			set { oneWordPerLine = value; }
			get { return oneWordPerLine; }
		}

		public bool ProhibitHypenation
		{
			set { prohibitHypenation = value; }
			get { return prohibitHypenation; }
		}

		public bool ProhibitInterblockHypenation
		{
			set { prohibitInterblockHypenation = value; }
			get { return prohibitInterblockHypenation; }
		}

		public bool ProhibitItalic
		{
			set { prohibitItalic = value; }
			get { return prohibitItalic; }
		}

		public bool ProhibitSubscript
		{
			set { prohibitSubscript = value; }
			get { return prohibitSubscript; }
		}

		public bool ProhibitSuperscript
		{
			set { prohibitSuperscript = value; }
			get { return prohibitSuperscript; }
		}

		/// <summary>
		/// Exposed as int. Get and set cast between int and the engine enum, so any int round-trips
		/// unchanged.
		/// </summary>
		public int TextType
		{
			set { textType = (FREngine._TextTypeEnum)value; }
			get { return (int)textType; }
		}

		public string RecognitionLanguage
		{
			get { return language;	}
			set { language = value; }
		}

		/// <summary>
		/// Splits on commas without trimming. "English,German" gives {"English","German"},
		/// "English, German" keeps the leading space in " German", and an empty string gives a
		/// one-element array holding an empty string.
		/// </summary>
		public string [] GetRecLanguages()
		{
			return language.Split(new char[]{','});
		}
		/// <summary>
		/// Appends a comma after each name, then strips commas from both ends. For example,
		/// {"English","German"} builds "English,German," and trims to "English,German". An empty
		/// array yields an empty string, and the final Trim removes only outer whitespace.
		/// </summary>
		public void SetRecLanguages(string [] langs)
		{
			language = "";
			foreach (string n in langs)
				language += n + ",";
			
			language = language.Trim(new char[] {','}).Trim();
		}
		#endregion

		
	}

	/// <summary>
	/// PDF export options. The field initializers are the defaults of a new instance, and
	/// ReadFromXml passes an explicit fallback only for PdfPictureResolution (300) and PDFA
	/// (false).
	/// </summary>
	internal class PDFExport : NETCommon.DataAccessLayer.XmlDataObject
	{
		#region  Internal variables

		private bool embedFonts = true;
		/// <summary>
		/// Enum defaults are set by casting integers to the engine enums, the same form in which
		/// they are stored in XML.
		/// </summary>
		private FREngine._PDFExportModeEnum pdfExportMode = (FREngine._PDFExportModeEnum)2;
		private bool keepTextBackColor = true;
		private FREngine._ExportPictureFormatEnum pdfPictureFormat = (FREngine._ExportPictureFormatEnum)1;
		private int pictureResolution = 300;
		private int jpegQuality = 50;
		private bool replaceUncertainWordsWithImages = true;
		private bool writeLinks = true;
		private bool pdfA;

		#endregion
		#region  Serialization

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(el);
			
			embedFonts = e.GetBool("EmbedFonts");
			pdfExportMode = (FREngine._PDFExportModeEnum)e.GetInt32("PdfExportMode");
			keepTextBackColor = e.GetBool("KeepTextBackColor");
			pdfPictureFormat = (FREngine._ExportPictureFormatEnum)e.GetInt32("PdfPictureFormat");
			pictureResolution = e.GetInt32("PdfPictureResolution", 300);
			jpegQuality = e.GetInt32("JpegQuality");
			// The XML key ReplaceWordsWithImages differs from the property name. Stored documents
			// use the key, so renaming it would stop saved values from being found.
			replaceUncertainWordsWithImages = e.GetBool("ReplaceWordsWithImages");
			writeLinks = e.GetBool("WriteLinks");
			pdfA = e.GetBool("PDFA", false);
		}

		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			using (NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "PdfExport" : ""))
			{
				e.WriteBool("EmbedFonts", embedFonts);
				e.WriteInt32("PdfExportMode", (int)pdfExportMode);
				e.WriteBool("KeepTextBackColor", keepTextBackColor);
				e.WriteInt32("PdfPictureFormat", (int)pdfPictureFormat);
				e.WriteInt32("PdfPictureResolution", pictureResolution);
				e.WriteInt32("JpegQuality", jpegQuality);
				e.WriteBool("ReplaceWordsWithImages", replaceUncertainWordsWithImages);
				e.WriteBool("WriteLinks", writeLinks);
				e.WriteBool("PDFA", pdfA);
			}
		}
		#endregion
		#region Accessing Properties

		
		public bool EmbedFonts
		{
			set { embedFonts = value; }
			get { return embedFonts; }
		}

		public int PdfExportMode
		{
			set { pdfExportMode = (FREngine._PDFExportModeEnum)value; }
			get { return (int)pdfExportMode; }
		}

		/// <summary>
		/// Reads and writes keepTextBackColor, which is stored under the KeepTextBackColor key.
		/// </summary>
		public bool KeepTextAndBackgroundColor
		{
			set { keepTextBackColor = value; }
			get { return keepTextBackColor; }
		}

		public int PdfPictureFormat
		{
			set { pdfPictureFormat = (FREngine._ExportPictureFormatEnum)value; }
			get { return (int)pdfPictureFormat; }
		}

		public int PdfPictureResolution
		{
			set { pictureResolution = value; }
			get { return pictureResolution; }
		}

		public int JpegQuality
		{
			set { jpegQuality = value; }
			get { return jpegQuality; }
		}
	
		public bool ReplaceUncertainWordsWithImages
		{
			set { replaceUncertainWordsWithImages = value; }
			get { return replaceUncertainWordsWithImages; }
		}

		public bool WriteLinks
		{
			set	{ writeLinks = value; }
			get	{ return writeLinks; }
		}

		/// <summary>
		/// Also reachable as the "pdfa1b" setting through FRSettings.GetSetting and PutSetting.
		/// </summary>
		public bool PdfA
		{
			set	{ pdfA = value; }
			get	{ return pdfA; }
		}

		#endregion

		
	}
}
