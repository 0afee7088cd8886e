/*
 * Holds four of the setting groups FRSettings nests: image preprocessing, page layout analysis,
 * table analysis and page synthesis. Each class follows one pattern: field initializers give the
 * defaults of a new instance, and ReadFromXml pulls each field by key through ElementRW.
 * WriteToXml emits the same keys inside a named element that FRSettings looks up by that name.
 * Properties read and write the fields directly, and enum-typed fields are stored in XML as
 * integers.
 */
using System.Windows.Forms;
using NETCommon.Design;

namespace OCR.Engines.FR
{
	/// <summary>
	/// Image preprocessing options. The last four fields are read with explicit fallbacks, while
	/// the first five use the one-argument ElementRW getters.
	/// </summary>
	internal class ImageProcessing : NETCommon.DataAccessLayer.XmlDataObject
	{
		#region Internal variables

		private bool correctSkew = true;
		private bool discardColorImage;
		private bool invert;
		private bool mirror;
		private bool removeGarbage;
		private bool singlePageProcessing;
		private bool convertToImagePdfIfError;
		private bool removeBlankPages;
		/// <summary>
		/// Stored under the BlankPageSize key, with 1 as both the initializer and the read
		/// fallback. Any int, including zero or a negative value, is kept as given.
		/// </summary>
		private int blankPageSizeKb = 1;

		#endregion

		#region Serialization

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(el);

			// correctSkew starts true, but this assignment overwrites it with whatever the
			// one-argument getter returns, so after a load the initializer no longer applies.
			correctSkew = e.GetBool("CorrectSkew");
			discardColorImage = e.GetBool("DiscardColorImage");
			invert = e.GetBool("Invert");
			mirror = e.GetBool("Mirror");
			removeGarbage = e.GetBool("RemoveGarbage");

			// These four reads pass fallbacks of false, false, false and 1, the same values as the
			// field initializers.
			singlePageProcessing = e.GetBool("SinglePageProcessing", false);
			convertToImagePdfIfError = e.GetBool("ConvertToImagePdfIfError", false);
			removeBlankPages = e.GetBool("RemoveBlankPages", false);
			blankPageSizeKb = e.GetInt32("BlankPageSize", 1);
		}

		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			// The element name ImageProcessing must match the name FRSettings.ReadFromXml looks
			// up; FRSettings always passes true for writeElement.
			using (NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "ImageProcessing" : ""))
			{
				e.WriteBool("CorrectSkew", correctSkew);
				e.WriteBool("DiscardColorImage", discardColorImage);
				e.WriteBool("Invert", invert);
				e.WriteBool("Mirror", mirror);
				e.WriteBool("RemoveGarbage", removeGarbage);

				e.WriteBool("SinglePageProcessing", singlePageProcessing);
				e.WriteBool("ConvertToImagePdfIfError", convertToImagePdfIfError);
				e.WriteBool("RemoveBlankPages", removeBlankPages);
				e.WriteInt32("BlankPageSize", blankPageSizeKb);
			}
		}

		#endregion

		#region Accessing Properties

		public bool CorrectSkew
		{
			set { correctSkew = value; }
			get { return correctSkew; }
		}

		public bool DiscardColorImage
		{
			set { discardColorImage = value; }
			get { return discardColorImage; }
		}

		public bool Mirror
		{
			set { mirror = value; }
			get { return mirror; }
		}

		public bool Invert
		{
			set { invert = value; }
			get { return invert; }
		}

		public bool RemoveGarbage
		{
			set { removeGarbage = value; }
			get { return removeGarbage; }
		}

		public bool SinglePageProcessing
		{
			set { singlePageProcessing = value; }
			get { return singlePageProcessing; }
		}

		public bool ConvertToImagePdfIfError
		{
			set { convertToImagePdfIfError = value; }
			get { return convertToImagePdfIfError; }
		}

		/// <summary>
		/// The property name differs from its field and key: DeleteBlankPages reads and writes
		/// removeBlankPages, which is stored as RemoveBlankPages.
		/// </summary>
		public bool DeleteBlankPages
		{
			set { removeBlankPages = value; }
			get { return removeBlankPages; }
		}

		public int BlankPageSizeKb
		{
			set { blankPageSizeKb = value; }
			get { return blankPageSizeKb; }
		}

		#endregion
	}

	
	/// <summary>
	/// Page layout analysis flags. Picture and table detection default to true and the other four
	/// to false, and the XML keys equal the property names.
	/// </summary>
	internal class PageAnalysis : NETCommon.DataAccessLayer.XmlDataObject
	{
		#region  Internal variables

		private bool detectPictures = true;
		private bool detectTables = true;
		private bool detectInvertedImages;
		private bool detectOrientation;
		private bool removeTexture;
		private bool singleColumnMode;

		#endregion
		#region  Serialization

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(el);
			
			// Every flag here, including the two that default to true, is overwritten by a
			// one-argument getter, so a loaded element decides all six values.
			detectInvertedImages = e.GetBool("DetectInvertedImages");
			detectOrientation = e.GetBool("DetectOrientation");
			detectPictures = e.GetBool("DetectPictures");
			detectTables = e.GetBool("DetectTables");
			removeTexture = e.GetBool("RemoveTexture");
			singleColumnMode = e.GetBool("SingleColumnMode");
		}


		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			using (NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "PageAnalysis" : ""))
			{
				e.WriteBool("DetectInvertedImages", detectInvertedImages);
				e.WriteBool("DetectOrientation", detectOrientation);
				e.WriteBool("DetectPictures", detectPictures);
				e.WriteBool("DetectTables", detectTables);
				e.WriteBool("RemoveTexture", removeTexture);
				e.WriteBool("SingleColumnMode", singleColumnMode);
			}
		}
		#endregion
		#region Accessing Properties


		public bool DetectInvertedImages
		{
			set { detectInvertedImages = value; }
			get { return detectInvertedImages; }
		}


		public bool DetectOrientation
		{
			set { detectOrientation = value; }
			get { return detectOrientation; }
		}


		public bool DetectPictures
		{
			set { detectPictures = value; }
			get { return detectPictures; }
		}

		public bool DetectTables
		{
			set { detectTables = value; }
			get { return detectTables; }
		}

		public bool RemoveTexture
		{
			set { removeTexture = value; }
			get { return removeTexture; }
		}

		public bool SingleColumnMode
		{
			set { singleColumnMode = value; }
			get { return singleColumnMode; }
		}

		#endregion

		
	}

	/// <summary>
	/// Table analysis flags. Every read passes the field initializer's value as its fallback.
	/// </summary>
	internal class TableAnalysis : NETCommon.DataAccessLayer.XmlDataObject
	{
		#region  Internal variables

		private bool detectCellsOrientation = true;
		private bool rectangularTables = false;
		private bool singleLinePerCell = false;
		private bool splitOnlyBySep = false;

		#endregion
		#region Serialization

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(el);
			
			detectCellsOrientation = e.GetBool("DetectCellsOrientation", true);
			rectangularTables = e.GetBool("RectangularTables", false);
			singleLinePerCell = e.GetBool("SingleLinePerCell", false);
			splitOnlyBySep = e.GetBool("SplitOnlyBySep", false);
		}

		/// <summary>
		/// This group is always written, while FRSettings reads it only when the element is
		/// present, so documents without it still load.
		/// </summary>
		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			using (NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "TableAnalysis" : ""))
			{
				e.WriteBool("DetectCellsOrientation", detectCellsOrientation);
				e.WriteBool("RectangularTables", rectangularTables);
				e.WriteBool("SingleLinePerCell", singleLinePerCell);
				e.WriteBool("SplitOnlyBySep", splitOnlyBySep);
			}

		}
		#endregion
		#region Accessing Properties

		public bool DetectCellsOrientation
		{
			set { detectCellsOrientation = value; }
			get { return detectCellsOrientation; }
		}

		public bool RectangularTables
		{
			set { rectangularTables = value; }
			get { return rectangularTables; }
		}

		public bool SingleLinePerCell
		{
			set { singleLinePerCell = value; }
			get { return singleLinePerCell; }
		}

		/// <summary>
		/// The property name is longer than the SplitOnlyBySep key stored in XML. Keep the key when
		/// renaming so saved documents still load.
		/// </summary>
		public bool SplitOnlyBySeparators
		{
			set { splitOnlyBySep = value; }
			get { return splitOnlyBySep; }
		}
		#endregion
	}

	/// <summary>
	/// Page synthesis options: eight detection flags default to true, four other flags default to
	/// false, and a text extraction mode is held as an engine enum.
	/// </summary>
	internal class PageSynthesis : NETCommon.DataAccessLayer.XmlDataObject
	{
		#region  Internal variables

		private bool detectBold = true;
		private bool detectDropCaps = true;
		private bool detectFontSize = true;
		private bool detectItalic = true;
		private bool detectSerifs = true;
		private bool detectSmallCaps = true;
		private bool detectSubSuperScripts = true;
		private bool detectUnderlineStrikeout = true;

		private bool detectTextColor;
		private bool detectBackColor;
		private bool correctDynamicRange;
		private bool keepBullets;
		/// <summary>
		/// Stored under the PdfTextExtr key as an int. With no initializer, a new instance holds
		/// the enum's zero value.
		/// </summary>
		private FREngine._TextExtractionModeEnum pdfTextExctr;

		#endregion
		#region Serialization

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(el);
			
			// All thirteen values are read with one-argument getters, so the true initializers
			// above apply only until ReadFromXml runs.
			detectBold = e.GetBool("DetectBold");
			detectDropCaps = e.GetBool("DetectDropCaps");
			detectFontSize = e.GetBool("DetectFontSize");
			detectItalic = e.GetBool("DetectItalic");
			detectSerifs = e.GetBool("DetectSerifs");
			detectSmallCaps = e.GetBool("DetectSmallCaps");
			detectSubSuperScripts = e.GetBool("DetectSubSuperScripts");
			detectUnderlineStrikeout = e.GetBool("DetectUnderlineStrikeout");

			detectTextColor = e.GetBool("DetectTextColor");
			detectBackColor = e.GetBool("DetectBackColor");
			correctDynamicRange = e.GetBool("CorrectDynamicRange");
			keepBullets = e.GetBool("KeepBullets");
			pdfTextExctr = (FREngine._TextExtractionModeEnum)e.GetInt32("PdfTextExtr");
		}

		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			// Keys written here must stay identical to those in ReadFromXml, or a value saved
			// under one key will not be found under the other on the next load.
			using (NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "PageSynthesis" : ""))
			{
				e.WriteBool("DetectBold", detectBold);
				e.WriteBool("DetectDropCaps", detectDropCaps);
				e.WriteBool("DetectFontSize", detectFontSize);
				e.WriteBool("DetectItalic", detectItalic);
				e.WriteBool("DetectSerifs", detectSerifs);
				e.WriteBool("DetectSmallCaps", detectSmallCaps);
				e.WriteBool("DetectSubSuperScripts", detectSubSuperScripts);
				e.WriteBool("DetectUnderlineStrikeout", detectUnderlineStrikeout);

				e.WriteBool("DetectTextColor", detectTextColor);
				e.WriteBool("DetectBackColor", detectBackColor);
				e.WriteBool("CorrectDynamicRange", correctDynamicRange);
				e.WriteBool("KeepBullets", keepBullets);
				e.WriteInt32("PdfTextExtr", (int)pdfTextExctr);
			}
		}
		#endregion
		#region Accessing Properties


		public bool DetectBold
		{
			set { detectBold = value; }
			get { return detectBold; }
		}

		public bool DetectDropCaps
		{
			set { detectDropCaps = value; }
			get { return detectDropCaps; }
		}

		public bool DetectFontSize
		{
			set { detectFontSize = value; }
			get { return detectFontSize; }
		}

		public bool DetectItalic
		{
			set { detectItalic = value; }
			get { return detectItalic; }
		}

		public bool DetectSerifs
		{
			set { detectSerifs = value; }
			get { return detectSerifs; }
		}

		public bool DetectSmallCaps
		{
			set { detectSmallCaps = value; }
			get { return detectSmallCaps; }
		}

		public bool DetectSubSuperScripts
		{
			set { detectSubSuperScripts = value; }
			get { return detectSubSuperScripts; }
		}

		public bool DetectUnderlineStrikeout
		{
			set { detectUnderlineStrikeout = value; }
			get { return detectUnderlineStrikeout; }
		}
		

		public bool DetectTextColor
		{
			set { detectTextColor = value; }
			get { return detectTextColor; }
		}

		public bool DetectBackColor
		{
			set { detectBackColor = value; }
			get { return detectBackColor; }
		}

		public bool CorrectDynamicRange
		{
			set { correctDynamicRange = value; }
			get { return correctDynamicRange; }
		}

		public bool KeepBullets
		{
			set { keepBullets = value; }
			get { return keepBullets; }
		}

		/// <summary>
		/// Exposed as int. Get and set cast to and from the engine enum, so any int is accepted and
		/// written back unchanged.
		/// </summary>
		public int PdfTextExtr
		{
			set { pdfTextExctr = (FREngine._TextExtractionModeEnum)value; }
			get { return (int)pdfTextExctr; }
		}

		#endregion

		
	}
}
