// Stand-in for the COM interop of the ABBYY FineReader Engine 8 (FREngine.dll), which can't be
// had here: only the types and members that OCR.Engines.FR uses, with nothing behind them. The
// engine object comes from the engine DLL's GetEngineObject export, which FREngine8Loader does
// not find here, so no object of these types is ever created.
namespace FREngine
{
	public enum FileExportFormatEnum
	{
		FEF_RTF,
		FEF_HTML,
		FEF_ExcelWorkbook,
		FEF_TextFlowmode,
		FEF_PDF,
		FEF_XML,
		FEF_PDFA
	}

	// The settings store these as combo positions 0..n-1; the engine members take the names
	// without the underscore.
	public enum TextTypeEnum { }
	/// <summary>
	/// None of these enums declares a member here, unlike the engine's own. A value of them is only
	/// a cast int.
	/// </summary>
	public enum _TextTypeEnum { }
	public enum TextExtractionModeEnum { }
	public enum _TextExtractionModeEnum { }
	public enum PDFExportModeEnum { }
	public enum _PDFExportModeEnum { }
	public enum ExportPictureFormatEnum { }
	public enum _ExportPictureFormatEnum { }

	public interface IEngine
	{
		ILicenses Licenses { get; }
		PrepareImageMode CreatePrepareImageMode();
		PageProcessingParams CreatePageProcessingParams();
		PDFExportParams CreatePDFExportParams();
		PDFAExportParams CreatePDFAExportParams();
		XMLExportParams CreateXMLExportParams();
		LayoutsCollection CreateLayoutsCollection();
		ImageDocumentsCollection CreateImageDocumentsCollection();
		Layout CreateLayout();
		StringsCollection PrepareImage(string imageFile, string destFolder, PrepareImageMode mode, int page, object reserved, ref documentInfo docInfo);
		ImageDocument OpenImage(string imageFile, documentInfo docInfo);
		void AnalyzeAndRecognizePage(ImageDocument image, PageProcessingParams processingParams, Layout layout, documentInfo docInfo);
		void ExportPages(FileExportFormatEnum format, string fileName, ImageDocumentsCollection images, LayoutsCollection layouts, object exportParams);
		void RecognizeImageFile(string imageFile, object processingParams, FileExportFormatEnum format, object exportParams, object reserved, string fileName);
		PlainText RecognizeImageAsPlainText(string imageFile, object processingParams, object reserved);
	}

	public interface ILicenses
	{
		int Count { get; }
		ILicense Item(int index);
	}

	public interface ILicense
	{
		int RemainingUnits { get; }
		int AvailableEngineModules { get; }
		int AvailableExportFormats { get; }
	}

	public interface PrepareImageMode
	{
		bool CorrectSkew { get; set; }
		bool DiscardColorImage { get; set; }
		bool InvertImage { get; set; }
		bool MirrorImage { get; set; }
		bool RemoveGarbage { get; set; }
		bool CreatePreview { get; set; }
	}

	public interface PageProcessingParams
	{
		PageAnalysisParams PageAnalysisParams { get; }
		TableAnalysisParams TableAnalysisParams { get; }
		PageSynthesisParams PageSynthesisParams { get; }
		RecognizerParams RecognizerParams { get; }
	}

	public interface PageAnalysisParams
	{
		bool DetectInvertedImage { get; set; }
		bool DetectOrientation { get; set; }
		bool DetectPictures { get; set; }
		bool DetectTables { get; set; }
		bool RemoveTexture { get; set; }
		bool SingleColumnMode { get; set; }
	}

	public interface TableAnalysisParams
	{
		bool DetectCellsOrientation { get; set; }
		bool RectangularTables { get; set; }
		bool SingleLinePerCell { get; set; }
		bool SplitOnlyBySeparators { get; set; }
	}

	public interface PageSynthesisParams
	{
		bool CorrectDynamicRange { get; set; }
		bool DetectBackgroundColor { get; set; }
		bool DetectBold { get; set; }
		bool DetectDropCaps { get; set; }
		bool DetectFontSize { get; set; }
		bool DetectItalic { get; set; }
		bool DetectSerifs { get; set; }
		bool DetectSmallCaps { get; set; }
		bool DetectSubscriptsSuperscripts { get; set; }
		bool DetectTextColor { get; set; }
		bool DetectUnderlineStrikeout { get; set; }
		bool KeepBullets { get; set; }
		TextExtractionModeEnum TextExtractionMode { get; set; }
	}

	public interface RecognizerParams
	{
		bool BalancedMode { get; set; }
		bool FastMode { get; set; }
		bool OneLinePerBlock { get; set; }
		bool OneWordPerLine { get; set; }
		bool ProhibitHyphenation { get; set; }
		bool ProhibitInterblockHyphenation { get; set; }
		bool ProhibitItalic { get; set; }
		bool ProhibitSubscript { get; set; }
		bool ProhibitSuperscript { get; set; }
		TextTypeEnum TextType { get; set; }
		void SetPredefinedTextLanguage(string languages);
	}

	public interface PDFExportParams
	{
		bool EmbedFonts { get; set; }
		int Quality { get; set; }
		bool KeepTextAndBackgroundColor { get; set; }
		PDFExportModeEnum ExportMode { get; set; }
		ExportPictureFormatEnum PictureFormat { get; set; }
		int PictureResolution { get; set; }
		bool ReplaceUncertainWordsWithImage { get; set; }
		bool WriteLinks { get; set; }
	}

	public interface PDFAExportParams
	{
		int Quality { get; set; }
		PDFExportModeEnum ExportMode { get; set; }
		ExportPictureFormatEnum PictureFormat { get; set; }
		int PictureResolution { get; set; }
		bool WriteLinks { get; set; }
	}

	public interface XMLExportParams
	{
		bool WriteCharAttributes { get; set; }
		bool WriteAsciiCharAttributes { get; set; }
		bool WriteExtendedCharAttributes { get; set; }
		bool WriteNondeskewedCoordinates { get; set; }
		bool WriteCharFormatting { get; set; }
	}

	public interface StringsCollection
	{
		int Count { get; }
		string Item(int index);
	}

	public interface LayoutsCollection
	{
		void Add(Layout layout);
		void RemoveAll();
	}

	public interface ImageDocumentsCollection
	{
		void Add(ImageDocument image);
		void RemoveAll();
	}

	public interface Layout { }

	public interface ImageDocument { }

	public interface documentInfo { }

	public interface PlainText
	{
		string Text { get; }
	}
}
