/*
 * A tabbed settings dialog that edits one FRSettings object in place. The constructor builds the
 * controls, then binds most check boxes, combo boxes and numeric fields to properties of the
 * FRSettings sub-objects through WinForms data binding, so each edit is pushed back as the control
 * validates. The performance combo and the language list are not bound: a handler maps the combo
 * to two recognizer flags, and the checked languages are written back only in OnOK, after
 * ValidateChildren succeeds. Two CheckedChanged handlers keep the blank-page and image-PDF options
 * usable only under single-page processing. The dialog also asks an FRE engine for available
 * pages, either at once or through a button added at run time.
 */
using NETCommon.UI.Utils;
using OCR.Engines.FR.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OCR.Engines.FR
{
	/// <summary>
	/// Summary description for FRESettingsFrm.
	/// </summary>
	internal class FRESettingsFrm : NETCommon.UI.Forms.BaseDialogForm
	{
		/// <summary>
		/// The object every binding in the constructor uses as its data source; SaveLanguages
		/// writes the checked languages back into it on OK.
		/// </summary>
		FRSettings frSettings;

		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;
		private NETCommon.UI.Controls.CustomTabControl customTabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.CheckBox chkCorrectSkew;
		private System.Windows.Forms.CheckBox chkMirror;
		private System.Windows.Forms.CheckBox chkInvert;
		private System.Windows.Forms.CheckBox chkDiscardColorImage;
		private System.Windows.Forms.CheckBox chkRemoveGarbage;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private NETCommon.UI.Controls.CustomTabControl customTabControl2;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.TabPage tabPage6;
		private NETCommon.UI.Controls.CustomTabControl tabExport;
		private System.Windows.Forms.TabPage tabPage7;
		private System.Windows.Forms.CheckBox chkSingleColumnMode;
		private System.Windows.Forms.CheckBox chkRemoveTexture;
		private System.Windows.Forms.CheckBox chkDetectTables;
		private System.Windows.Forms.CheckBox chkDetectPictures;
		private System.Windows.Forms.CheckBox chkDetectOrientation;
		private System.Windows.Forms.CheckBox chkDetectInverted;
		private System.Windows.Forms.CheckBox chkDetectTextColor;
		private System.Windows.Forms.CheckBox chkDetectUnderlineStrikeout;
		private System.Windows.Forms.CheckBox chkDetectSubSuperScripts;
		private System.Windows.Forms.CheckBox chkDetectSmallCaps;
		private System.Windows.Forms.CheckBox chkDetectSerifs;
		private System.Windows.Forms.CheckBox chkDetectItalic;
		private System.Windows.Forms.CheckBox chkDetectFontSize;
		private System.Windows.Forms.CheckBox chkDetectDropCaps;
		private System.Windows.Forms.CheckBox chkDetectBold;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkKeepBullets;
		private System.Windows.Forms.CheckBox chkCorrectDynamicRange;
		private System.Windows.Forms.CheckBox chkDetectBackColor;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ComboBox cmbPdfTextExtr;
		private System.Windows.Forms.ComboBox cmbTextType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkProhibitSuperscript;
		private System.Windows.Forms.CheckBox chkProhibitSubscript;
		private System.Windows.Forms.CheckBox chkProhibitItalic;
		private System.Windows.Forms.CheckBox chkProhibitInterblockHypenation;
		private System.Windows.Forms.CheckBox chkProhibitHypenation;
		private System.Windows.Forms.CheckBox chkOneWordPerLine;
		private System.Windows.Forms.CheckBox chkOneLinePerBlock;
		private System.Windows.Forms.ComboBox cmbPerformance;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkEmbedFonts;
		private System.Windows.Forms.ComboBox cmbImageExportMode;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbExportMode;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkWriteLinks;
		private System.Windows.Forms.CheckBox chkReplaceUncertainWords;
		private System.Windows.Forms.CheckBox chkKeepTextBackColor;
		private System.Windows.Forms.NumericUpDown updwonQuality;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown updownRes;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckedListBox chkListLanguages;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labelAvailablePages;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox chkSplitOnlyBySep;
		private System.Windows.Forms.CheckBox chkSingleLinePerCell;
		private System.Windows.Forms.CheckBox chkRectTables;
		private System.Windows.Forms.CheckBox chkDetectCellsOrient;
		private System.Windows.Forms.TabPage pageXmlExport;
		private System.Windows.Forms.CheckBox chkWriteCharAttributes;
		private System.Windows.Forms.CheckBox chkWriteCharFormats;
		private System.Windows.Forms.CheckBox chkWriteOriginalCoordinates;
		private System.Windows.Forms.CheckBox chkWriteEnhancedCharAttributes;
		private System.Windows.Forms.TabPage tabPage8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown updMaxRetries;
		private System.Windows.Forms.CheckBox chkConvert2PdfImageIfError;
		private System.Windows.Forms.CheckBox chkSinglePageProcessing;
		private System.Windows.Forms.NumericUpDown updBlankPageSize;
		private System.Windows.Forms.Label labelBlankPage;
		private System.Windows.Forms.CheckBox chkDeleteBlankPages;

		/// <summary>
		/// Applies the localized resources of a control the way the designer does.
		/// </summary>
		private static void ApplyLocalizedResources(System.ComponentModel.ComponentResourceManager resources, Control control, string name, bool setName = true)
		{
			// Accessible text is cleared before ApplyResources so that values from the resource
			// file win. BackgroundImage and Font are reset after it, so a font in the resources
			// never sticks and the control takes its parent's font. btnCancel and btnOK pass
			// setName false, which leaves their names untouched.
			control.AccessibleDescription = null;
			control.AccessibleName = null;
			resources.ApplyResources(control, name);
			control.BackgroundImage = null;
			control.Font = null;
			if (setName) control.Name = name;
		}

		/// <summary>
		/// Reads the localized list items stored under the given key.
		/// </summary>
		private static object[] GetLocalizedItems(System.ComponentModel.ComponentResourceManager resources, string key, int count)
		{
			// The first item is read under the bare key and each later item under key plus its
			// position. For example, "cmbPerformance.Items" with count 3 reads
			// "cmbPerformance.Items", "cmbPerformance.Items1" and "cmbPerformance.Items2". The
			// count must match the stored entries, because a missing entry comes back from
			// GetString as null.
			var items = new object[count];
			for (int i = 0; i < count; i++)
			{
				items[i] = resources.GetString(i == 0 ? key : key + i);
			}
			return items;
		}

		/// <summary>
		/// Nests the tab controls. customTabControl2 holds tabPage5, which wraps customTabControl1
		/// and its four recognition pages; tabPage6, which wraps tabExport with the PDF page and
		/// the XML page; and tabPage8, which holds the retry count. The numeric ranges are 0–4096
		/// for blank-page size, 72–600 for resolution, a minimum of 1 for quality, and 0–5 for
		/// retries.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRESettingsFrm));
			this.customTabControl1 = new NETCommon.UI.Controls.CustomTabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.updBlankPageSize = new System.Windows.Forms.NumericUpDown();
			this.labelBlankPage = new System.Windows.Forms.Label();
			this.chkDeleteBlankPages = new System.Windows.Forms.CheckBox();
			this.chkConvert2PdfImageIfError = new System.Windows.Forms.CheckBox();
			this.chkSinglePageProcessing = new System.Windows.Forms.CheckBox();
			this.chkRemoveGarbage = new System.Windows.Forms.CheckBox();
			this.chkMirror = new System.Windows.Forms.CheckBox();
			this.chkInvert = new System.Windows.Forms.CheckBox();
			this.chkDiscardColorImage = new System.Windows.Forms.CheckBox();
			this.chkCorrectSkew = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.chkSplitOnlyBySep = new System.Windows.Forms.CheckBox();
			this.chkSingleLinePerCell = new System.Windows.Forms.CheckBox();
			this.chkRectTables = new System.Windows.Forms.CheckBox();
			this.chkDetectCellsOrient = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.chkDetectInverted = new System.Windows.Forms.CheckBox();
			this.chkSingleColumnMode = new System.Windows.Forms.CheckBox();
			this.chkDetectOrientation = new System.Windows.Forms.CheckBox();
			this.chkRemoveTexture = new System.Windows.Forms.CheckBox();
			this.chkDetectPictures = new System.Windows.Forms.CheckBox();
			this.chkDetectTables = new System.Windows.Forms.CheckBox();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cmbPdfTextExtr = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkDetectTextColor = new System.Windows.Forms.CheckBox();
			this.chkDetectBackColor = new System.Windows.Forms.CheckBox();
			this.chkCorrectDynamicRange = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkDetectFontSize = new System.Windows.Forms.CheckBox();
			this.chkDetectBold = new System.Windows.Forms.CheckBox();
			this.chkDetectItalic = new System.Windows.Forms.CheckBox();
			this.chkDetectSerifs = new System.Windows.Forms.CheckBox();
			this.chkDetectSmallCaps = new System.Windows.Forms.CheckBox();
			this.chkDetectUnderlineStrikeout = new System.Windows.Forms.CheckBox();
			this.chkDetectDropCaps = new System.Windows.Forms.CheckBox();
			this.chkDetectSubSuperScripts = new System.Windows.Forms.CheckBox();
			this.chkKeepBullets = new System.Windows.Forms.CheckBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.label7 = new System.Windows.Forms.Label();
			this.chkListLanguages = new System.Windows.Forms.CheckedListBox();
			this.cmbPerformance = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbTextType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkProhibitSuperscript = new System.Windows.Forms.CheckBox();
			this.chkProhibitSubscript = new System.Windows.Forms.CheckBox();
			this.chkProhibitItalic = new System.Windows.Forms.CheckBox();
			this.chkProhibitInterblockHypenation = new System.Windows.Forms.CheckBox();
			this.chkProhibitHypenation = new System.Windows.Forms.CheckBox();
			this.chkOneWordPerLine = new System.Windows.Forms.CheckBox();
			this.chkOneLinePerBlock = new System.Windows.Forms.CheckBox();
			this.customTabControl2 = new NETCommon.UI.Controls.CustomTabControl();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.tabExport = new NETCommon.UI.Controls.CustomTabControl();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.updwonQuality = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.updownRes = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbImageExportMode = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbExportMode = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.chkWriteLinks = new System.Windows.Forms.CheckBox();
			this.chkReplaceUncertainWords = new System.Windows.Forms.CheckBox();
			this.chkKeepTextBackColor = new System.Windows.Forms.CheckBox();
			this.chkEmbedFonts = new System.Windows.Forms.CheckBox();
			this.pageXmlExport = new System.Windows.Forms.TabPage();
			this.chkWriteCharFormats = new System.Windows.Forms.CheckBox();
			this.chkWriteOriginalCoordinates = new System.Windows.Forms.CheckBox();
			this.chkWriteEnhancedCharAttributes = new System.Windows.Forms.CheckBox();
			this.chkWriteCharAttributes = new System.Windows.Forms.CheckBox();
			this.tabPage8 = new System.Windows.Forms.TabPage();
			this.label9 = new System.Windows.Forms.Label();
			this.updMaxRetries = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.labelAvailablePages = new System.Windows.Forms.Label();
			this.customTabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.updBlankPageSize)).BeginInit();
			this.tabPage2.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.customTabControl2.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage6.SuspendLayout();
			this.tabExport.SuspendLayout();
			this.tabPage7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.updwonQuality)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.updownRes)).BeginInit();
			this.pageXmlExport.SuspendLayout();
			this.tabPage8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.updMaxRetries)).BeginInit();
			this.SuspendLayout();
			//
			// btnCancel, btnOK
			//
			ApplyLocalizedResources(resources, this.btnCancel, "btnCancel", false);
			ApplyLocalizedResources(resources, this.btnOK, "btnOK", false);
			//
			// customTabControl1
			//
			ApplyLocalizedResources(resources, this.customTabControl1, "customTabControl1");
			this.customTabControl1.Controls.Add(this.tabPage1);
			this.customTabControl1.Controls.Add(this.tabPage2);
			this.customTabControl1.Controls.Add(this.tabPage3);
			this.customTabControl1.Controls.Add(this.tabPage4);
			this.customTabControl1.SelectedIndex = 0;
			//
			// tabPage1
			//
			ApplyLocalizedResources(resources, this.tabPage1, "tabPage1");
			this.tabPage1.Controls.Add(this.updBlankPageSize);
			this.tabPage1.Controls.Add(this.labelBlankPage);
			this.tabPage1.Controls.Add(this.chkDeleteBlankPages);
			this.tabPage1.Controls.Add(this.chkConvert2PdfImageIfError);
			this.tabPage1.Controls.Add(this.chkSinglePageProcessing);
			this.tabPage1.Controls.Add(this.chkRemoveGarbage);
			this.tabPage1.Controls.Add(this.chkMirror);
			this.tabPage1.Controls.Add(this.chkInvert);
			this.tabPage1.Controls.Add(this.chkDiscardColorImage);
			this.tabPage1.Controls.Add(this.chkCorrectSkew);
			this.tabPage1.UseVisualStyleBackColor = true;
			//
			// updBlankPageSize
			//
			ApplyLocalizedResources(resources, this.updBlankPageSize, "updBlankPageSize");
			this.updBlankPageSize.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
			this.updBlankPageSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// labelBlankPage
			//
			ApplyLocalizedResources(resources, this.labelBlankPage, "labelBlankPage");
			//
			// chkDeleteBlankPages
			//
			ApplyLocalizedResources(resources, this.chkDeleteBlankPages, "chkDeleteBlankPages");
			this.chkDeleteBlankPages.UseVisualStyleBackColor = true;
			this.chkDeleteBlankPages.CheckedChanged += new System.EventHandler(this.chkDeleteBlankPages_CheckedChanged);
			//
			// chkConvert2PdfImageIfError
			//
			ApplyLocalizedResources(resources, this.chkConvert2PdfImageIfError, "chkConvert2PdfImageIfError");
			this.chkConvert2PdfImageIfError.UseVisualStyleBackColor = true;
			//
			// chkSinglePageProcessing
			//
			ApplyLocalizedResources(resources, this.chkSinglePageProcessing, "chkSinglePageProcessing");
			this.chkSinglePageProcessing.UseVisualStyleBackColor = true;
			this.chkSinglePageProcessing.CheckedChanged += new System.EventHandler(this.chkSinglePageProcessing_CheckedChanged);
			//
			// chkRemoveGarbage
			//
			ApplyLocalizedResources(resources, this.chkRemoveGarbage, "chkRemoveGarbage");
			this.chkRemoveGarbage.UseVisualStyleBackColor = true;
			//
			// chkMirror
			//
			ApplyLocalizedResources(resources, this.chkMirror, "chkMirror");
			this.chkMirror.UseVisualStyleBackColor = true;
			//
			// chkInvert
			//
			ApplyLocalizedResources(resources, this.chkInvert, "chkInvert");
			this.chkInvert.UseVisualStyleBackColor = true;
			//
			// chkDiscardColorImage
			//
			ApplyLocalizedResources(resources, this.chkDiscardColorImage, "chkDiscardColorImage");
			this.chkDiscardColorImage.UseVisualStyleBackColor = true;
			//
			// chkCorrectSkew
			//
			ApplyLocalizedResources(resources, this.chkCorrectSkew, "chkCorrectSkew");
			this.chkCorrectSkew.UseVisualStyleBackColor = true;
			//
			// tabPage2
			//
			ApplyLocalizedResources(resources, this.tabPage2, "tabPage2");
			this.tabPage2.Controls.Add(this.groupBox5);
			this.tabPage2.Controls.Add(this.groupBox4);
			this.tabPage2.UseVisualStyleBackColor = true;
			//
			// groupBox5
			//
			ApplyLocalizedResources(resources, this.groupBox5, "groupBox5");
			this.groupBox5.Controls.Add(this.chkSplitOnlyBySep);
			this.groupBox5.Controls.Add(this.chkSingleLinePerCell);
			this.groupBox5.Controls.Add(this.chkRectTables);
			this.groupBox5.Controls.Add(this.chkDetectCellsOrient);
			this.groupBox5.TabStop = false;
			//
			// chkSplitOnlyBySep
			//
			ApplyLocalizedResources(resources, this.chkSplitOnlyBySep, "chkSplitOnlyBySep");
			this.chkSplitOnlyBySep.UseVisualStyleBackColor = true;
			//
			// chkSingleLinePerCell
			//
			ApplyLocalizedResources(resources, this.chkSingleLinePerCell, "chkSingleLinePerCell");
			this.chkSingleLinePerCell.UseVisualStyleBackColor = true;
			//
			// chkRectTables
			//
			ApplyLocalizedResources(resources, this.chkRectTables, "chkRectTables");
			this.chkRectTables.UseVisualStyleBackColor = true;
			//
			// chkDetectCellsOrient
			//
			ApplyLocalizedResources(resources, this.chkDetectCellsOrient, "chkDetectCellsOrient");
			this.chkDetectCellsOrient.UseVisualStyleBackColor = true;
			//
			// groupBox4
			//
			ApplyLocalizedResources(resources, this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.chkDetectInverted);
			this.groupBox4.Controls.Add(this.chkSingleColumnMode);
			this.groupBox4.Controls.Add(this.chkDetectOrientation);
			this.groupBox4.Controls.Add(this.chkRemoveTexture);
			this.groupBox4.Controls.Add(this.chkDetectPictures);
			this.groupBox4.Controls.Add(this.chkDetectTables);
			this.groupBox4.TabStop = false;
			//
			// chkDetectInverted
			//
			ApplyLocalizedResources(resources, this.chkDetectInverted, "chkDetectInverted");
			this.chkDetectInverted.UseVisualStyleBackColor = true;
			//
			// chkSingleColumnMode
			//
			ApplyLocalizedResources(resources, this.chkSingleColumnMode, "chkSingleColumnMode");
			this.chkSingleColumnMode.UseVisualStyleBackColor = true;
			//
			// chkDetectOrientation
			//
			ApplyLocalizedResources(resources, this.chkDetectOrientation, "chkDetectOrientation");
			this.chkDetectOrientation.UseVisualStyleBackColor = true;
			//
			// chkRemoveTexture
			//
			ApplyLocalizedResources(resources, this.chkRemoveTexture, "chkRemoveTexture");
			this.chkRemoveTexture.UseVisualStyleBackColor = true;
			//
			// chkDetectPictures
			//
			ApplyLocalizedResources(resources, this.chkDetectPictures, "chkDetectPictures");
			this.chkDetectPictures.UseVisualStyleBackColor = true;
			//
			// chkDetectTables
			//
			ApplyLocalizedResources(resources, this.chkDetectTables, "chkDetectTables");
			this.chkDetectTables.UseVisualStyleBackColor = true;
			//
			// tabPage3
			//
			ApplyLocalizedResources(resources, this.tabPage3, "tabPage3");
			this.tabPage3.Controls.Add(this.groupBox3);
			this.tabPage3.Controls.Add(this.groupBox2);
			this.tabPage3.Controls.Add(this.groupBox1);
			this.tabPage3.Controls.Add(this.chkKeepBullets);
			this.tabPage3.UseVisualStyleBackColor = true;
			//
			// groupBox3
			//
			ApplyLocalizedResources(resources, this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.cmbPdfTextExtr);
			this.groupBox3.TabStop = false;
			//
			// cmbPdfTextExtr
			//
			ApplyLocalizedResources(resources, this.cmbPdfTextExtr, "cmbPdfTextExtr");
			this.cmbPdfTextExtr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPdfTextExtr.FormattingEnabled = true;
			this.cmbPdfTextExtr.Items.AddRange(GetLocalizedItems(resources, "cmbPdfTextExtr.Items", 4));
			//
			// groupBox2
			//
			ApplyLocalizedResources(resources, this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.chkDetectTextColor);
			this.groupBox2.Controls.Add(this.chkDetectBackColor);
			this.groupBox2.Controls.Add(this.chkCorrectDynamicRange);
			this.groupBox2.TabStop = false;
			//
			// chkDetectTextColor
			//
			ApplyLocalizedResources(resources, this.chkDetectTextColor, "chkDetectTextColor");
			this.chkDetectTextColor.UseVisualStyleBackColor = true;
			//
			// chkDetectBackColor
			//
			ApplyLocalizedResources(resources, this.chkDetectBackColor, "chkDetectBackColor");
			this.chkDetectBackColor.UseVisualStyleBackColor = true;
			//
			// chkCorrectDynamicRange
			//
			ApplyLocalizedResources(resources, this.chkCorrectDynamicRange, "chkCorrectDynamicRange");
			this.chkCorrectDynamicRange.UseVisualStyleBackColor = true;
			//
			// groupBox1
			//
			ApplyLocalizedResources(resources, this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.chkDetectFontSize);
			this.groupBox1.Controls.Add(this.chkDetectBold);
			this.groupBox1.Controls.Add(this.chkDetectItalic);
			this.groupBox1.Controls.Add(this.chkDetectSerifs);
			this.groupBox1.Controls.Add(this.chkDetectSmallCaps);
			this.groupBox1.Controls.Add(this.chkDetectUnderlineStrikeout);
			this.groupBox1.Controls.Add(this.chkDetectDropCaps);
			this.groupBox1.Controls.Add(this.chkDetectSubSuperScripts);
			this.groupBox1.TabStop = false;
			//
			// chkDetectFontSize
			//
			ApplyLocalizedResources(resources, this.chkDetectFontSize, "chkDetectFontSize");
			this.chkDetectFontSize.UseVisualStyleBackColor = true;
			//
			// chkDetectBold
			//
			ApplyLocalizedResources(resources, this.chkDetectBold, "chkDetectBold");
			this.chkDetectBold.UseVisualStyleBackColor = true;
			//
			// chkDetectItalic
			//
			ApplyLocalizedResources(resources, this.chkDetectItalic, "chkDetectItalic");
			this.chkDetectItalic.UseVisualStyleBackColor = true;
			//
			// chkDetectSerifs
			//
			ApplyLocalizedResources(resources, this.chkDetectSerifs, "chkDetectSerifs");
			this.chkDetectSerifs.UseVisualStyleBackColor = true;
			//
			// chkDetectSmallCaps
			//
			ApplyLocalizedResources(resources, this.chkDetectSmallCaps, "chkDetectSmallCaps");
			this.chkDetectSmallCaps.UseVisualStyleBackColor = true;
			//
			// chkDetectUnderlineStrikeout
			//
			ApplyLocalizedResources(resources, this.chkDetectUnderlineStrikeout, "chkDetectUnderlineStrikeout");
			this.chkDetectUnderlineStrikeout.UseVisualStyleBackColor = true;
			//
			// chkDetectDropCaps
			//
			ApplyLocalizedResources(resources, this.chkDetectDropCaps, "chkDetectDropCaps");
			this.chkDetectDropCaps.UseVisualStyleBackColor = true;
			//
			// chkDetectSubSuperScripts
			//
			ApplyLocalizedResources(resources, this.chkDetectSubSuperScripts, "chkDetectSubSuperScripts");
			this.chkDetectSubSuperScripts.UseVisualStyleBackColor = true;
			//
			// chkKeepBullets
			//
			ApplyLocalizedResources(resources, this.chkKeepBullets, "chkKeepBullets");
			this.chkKeepBullets.UseVisualStyleBackColor = true;
			//
			// tabPage4
			//
			ApplyLocalizedResources(resources, this.tabPage4, "tabPage4");
			this.tabPage4.Controls.Add(this.label7);
			this.tabPage4.Controls.Add(this.chkListLanguages);
			this.tabPage4.Controls.Add(this.cmbPerformance);
			this.tabPage4.Controls.Add(this.label2);
			this.tabPage4.Controls.Add(this.cmbTextType);
			this.tabPage4.Controls.Add(this.label1);
			this.tabPage4.Controls.Add(this.chkProhibitSuperscript);
			this.tabPage4.Controls.Add(this.chkProhibitSubscript);
			this.tabPage4.Controls.Add(this.chkProhibitItalic);
			this.tabPage4.Controls.Add(this.chkProhibitInterblockHypenation);
			this.tabPage4.Controls.Add(this.chkProhibitHypenation);
			this.tabPage4.Controls.Add(this.chkOneWordPerLine);
			this.tabPage4.Controls.Add(this.chkOneLinePerBlock);
			this.tabPage4.UseVisualStyleBackColor = true;
			//
			// label7
			//
			ApplyLocalizedResources(resources, this.label7, "label7");
			//
			// chkListLanguages
			//
			ApplyLocalizedResources(resources, this.chkListLanguages, "chkListLanguages");
			this.chkListLanguages.FormattingEnabled = true;
			this.chkListLanguages.Items.AddRange(GetLocalizedItems(resources, "chkListLanguages.Items", 195));
			//
			// cmbPerformance
			//
			ApplyLocalizedResources(resources, this.cmbPerformance, "cmbPerformance");
			this.cmbPerformance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPerformance.FormattingEnabled = true;
			this.cmbPerformance.Items.AddRange(GetLocalizedItems(resources, "cmbPerformance.Items", 3));
			//
			// label2
			//
			ApplyLocalizedResources(resources, this.label2, "label2");
			//
			// cmbTextType
			//
			ApplyLocalizedResources(resources, this.cmbTextType, "cmbTextType");
			this.cmbTextType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTextType.FormattingEnabled = true;
			this.cmbTextType.Items.AddRange(GetLocalizedItems(resources, "cmbTextType.Items", 11));
			//
			// label1
			//
			ApplyLocalizedResources(resources, this.label1, "label1");
			//
			// chkProhibitSuperscript
			//
			ApplyLocalizedResources(resources, this.chkProhibitSuperscript, "chkProhibitSuperscript");
			this.chkProhibitSuperscript.UseVisualStyleBackColor = true;
			//
			// chkProhibitSubscript
			//
			ApplyLocalizedResources(resources, this.chkProhibitSubscript, "chkProhibitSubscript");
			this.chkProhibitSubscript.UseVisualStyleBackColor = true;
			//
			// chkProhibitItalic
			//
			ApplyLocalizedResources(resources, this.chkProhibitItalic, "chkProhibitItalic");
			this.chkProhibitItalic.UseVisualStyleBackColor = true;
			//
			// chkProhibitInterblockHypenation
			//
			ApplyLocalizedResources(resources, this.chkProhibitInterblockHypenation, "chkProhibitInterblockHypenation");
			this.chkProhibitInterblockHypenation.UseVisualStyleBackColor = true;
			//
			// chkProhibitHypenation
			//
			ApplyLocalizedResources(resources, this.chkProhibitHypenation, "chkProhibitHypenation");
			this.chkProhibitHypenation.UseVisualStyleBackColor = true;
			//
			// chkOneWordPerLine
			//
			ApplyLocalizedResources(resources, this.chkOneWordPerLine, "chkOneWordPerLine");
			this.chkOneWordPerLine.UseVisualStyleBackColor = true;
			//
			// chkOneLinePerBlock
			//
			ApplyLocalizedResources(resources, this.chkOneLinePerBlock, "chkOneLinePerBlock");
			this.chkOneLinePerBlock.UseVisualStyleBackColor = true;
			//
			// customTabControl2
			//
			ApplyLocalizedResources(resources, this.customTabControl2, "customTabControl2");
			this.customTabControl2.Controls.Add(this.tabPage5);
			this.customTabControl2.Controls.Add(this.tabPage6);
			this.customTabControl2.Controls.Add(this.tabPage8);
			this.customTabControl2.SelectedIndex = 0;
			//
			// tabPage5
			//
			ApplyLocalizedResources(resources, this.tabPage5, "tabPage5");
			this.tabPage5.Controls.Add(this.customTabControl1);
			this.tabPage5.UseVisualStyleBackColor = true;
			//
			// tabPage6
			//
			ApplyLocalizedResources(resources, this.tabPage6, "tabPage6");
			this.tabPage6.Controls.Add(this.tabExport);
			this.tabPage6.UseVisualStyleBackColor = true;
			//
			// tabExport
			//
			ApplyLocalizedResources(resources, this.tabExport, "tabExport");
			this.tabExport.Controls.Add(this.tabPage7);
			this.tabExport.Controls.Add(this.pageXmlExport);
			this.tabExport.SelectedIndex = 0;
			//
			// tabPage7
			//
			ApplyLocalizedResources(resources, this.tabPage7, "tabPage7");
			this.tabPage7.Controls.Add(this.updwonQuality);
			this.tabPage7.Controls.Add(this.label6);
			this.tabPage7.Controls.Add(this.updownRes);
			this.tabPage7.Controls.Add(this.label5);
			this.tabPage7.Controls.Add(this.cmbImageExportMode);
			this.tabPage7.Controls.Add(this.label4);
			this.tabPage7.Controls.Add(this.cmbExportMode);
			this.tabPage7.Controls.Add(this.label3);
			this.tabPage7.Controls.Add(this.chkWriteLinks);
			this.tabPage7.Controls.Add(this.chkReplaceUncertainWords);
			this.tabPage7.Controls.Add(this.chkKeepTextBackColor);
			this.tabPage7.Controls.Add(this.chkEmbedFonts);
			this.tabPage7.UseVisualStyleBackColor = true;
			//
			// updwonQuality
			//
			ApplyLocalizedResources(resources, this.updwonQuality, "updwonQuality");
			this.updwonQuality.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.updwonQuality.Value = new decimal(new int[] { 1, 0, 0, 0 });
			//
			// label6
			//
			ApplyLocalizedResources(resources, this.label6, "label6");
			//
			// updownRes
			//
			ApplyLocalizedResources(resources, this.updownRes, "updownRes");
			this.updownRes.Maximum = new decimal(new int[] { 600, 0, 0, 0 });
			this.updownRes.Minimum = new decimal(new int[] { 72, 0, 0, 0 });
			this.updownRes.Value = new decimal(new int[] { 72, 0, 0, 0 });
			//
			// label5
			//
			ApplyLocalizedResources(resources, this.label5, "label5");
			//
			// cmbImageExportMode
			//
			ApplyLocalizedResources(resources, this.cmbImageExportMode, "cmbImageExportMode");
			this.cmbImageExportMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbImageExportMode.FormattingEnabled = true;
			this.cmbImageExportMode.Items.AddRange(GetLocalizedItems(resources, "cmbImageExportMode.Items", 15));
			//
			// label4
			//
			ApplyLocalizedResources(resources, this.label4, "label4");
			//
			// cmbExportMode
			//
			ApplyLocalizedResources(resources, this.cmbExportMode, "cmbExportMode");
			this.cmbExportMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbExportMode.FormattingEnabled = true;
			this.cmbExportMode.Items.AddRange(GetLocalizedItems(resources, "cmbExportMode.Items", 4));
			//
			// label3
			//
			ApplyLocalizedResources(resources, this.label3, "label3");
			//
			// chkWriteLinks
			//
			ApplyLocalizedResources(resources, this.chkWriteLinks, "chkWriteLinks");
			this.chkWriteLinks.UseVisualStyleBackColor = true;
			//
			// chkReplaceUncertainWords
			//
			ApplyLocalizedResources(resources, this.chkReplaceUncertainWords, "chkReplaceUncertainWords");
			this.chkReplaceUncertainWords.UseVisualStyleBackColor = true;
			//
			// chkKeepTextBackColor
			//
			ApplyLocalizedResources(resources, this.chkKeepTextBackColor, "chkKeepTextBackColor");
			this.chkKeepTextBackColor.UseVisualStyleBackColor = true;
			//
			// chkEmbedFonts
			//
			ApplyLocalizedResources(resources, this.chkEmbedFonts, "chkEmbedFonts");
			this.chkEmbedFonts.UseVisualStyleBackColor = true;
			//
			// pageXmlExport
			//
			ApplyLocalizedResources(resources, this.pageXmlExport, "pageXmlExport");
			this.pageXmlExport.Controls.Add(this.chkWriteCharFormats);
			this.pageXmlExport.Controls.Add(this.chkWriteOriginalCoordinates);
			this.pageXmlExport.Controls.Add(this.chkWriteEnhancedCharAttributes);
			this.pageXmlExport.Controls.Add(this.chkWriteCharAttributes);
			this.pageXmlExport.UseVisualStyleBackColor = true;
			//
			// chkWriteCharFormats
			//
			ApplyLocalizedResources(resources, this.chkWriteCharFormats, "chkWriteCharFormats");
			this.chkWriteCharFormats.UseVisualStyleBackColor = true;
			//
			// chkWriteOriginalCoordinates
			//
			ApplyLocalizedResources(resources, this.chkWriteOriginalCoordinates, "chkWriteOriginalCoordinates");
			this.chkWriteOriginalCoordinates.UseVisualStyleBackColor = true;
			//
			// chkWriteEnhancedCharAttributes
			//
			ApplyLocalizedResources(resources, this.chkWriteEnhancedCharAttributes, "chkWriteEnhancedCharAttributes");
			this.chkWriteEnhancedCharAttributes.UseVisualStyleBackColor = true;
			//
			// chkWriteCharAttributes
			//
			ApplyLocalizedResources(resources, this.chkWriteCharAttributes, "chkWriteCharAttributes");
			this.chkWriteCharAttributes.UseVisualStyleBackColor = true;
			//
			// tabPage8
			//
			ApplyLocalizedResources(resources, this.tabPage8, "tabPage8");
			this.tabPage8.Controls.Add(this.label9);
			this.tabPage8.Controls.Add(this.updMaxRetries);
			this.tabPage8.UseVisualStyleBackColor = true;
			//
			// label9
			//
			ApplyLocalizedResources(resources, this.label9, "label9");
			//
			// updMaxRetries
			//
			ApplyLocalizedResources(resources, this.updMaxRetries, "updMaxRetries");
			this.updMaxRetries.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
			//
			// label8
			//
			ApplyLocalizedResources(resources, this.label8, "label8");
			this.label8.BackColor = System.Drawing.Color.Transparent;
			//
			// labelAvailablePages
			//
			ApplyLocalizedResources(resources, this.labelAvailablePages, "labelAvailablePages");
			this.labelAvailablePages.BackColor = System.Drawing.Color.Transparent;
			//
			// FRESettingsFrm
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.labelAvailablePages);
			this.Controls.Add(this.customTabControl2);
			this.Controls.Add(this.label8);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.Name = "FRESettingsFrm";
			this.Controls.SetChildIndex(this.btnOK, 0);
			this.Controls.SetChildIndex(this.label8, 0);
			this.Controls.SetChildIndex(this.customTabControl2, 0);
			this.Controls.SetChildIndex(this.btnCancel, 0);
			this.Controls.SetChildIndex(this.labelAvailablePages, 0);
			this.customTabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.updBlankPageSize)).EndInit();
			this.tabPage2.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.customTabControl2.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tabPage6.ResumeLayout(false);
			this.tabExport.ResumeLayout(false);
			this.tabPage7.ResumeLayout(false);
			this.tabPage7.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.updwonQuality)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.updownRes)).EndInit();
			this.pageXmlExport.ResumeLayout(false);
			this.pageXmlExport.PerformLayout();
			this.tabPage8.ResumeLayout(false);
			this.tabPage8.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.updMaxRetries)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Constructor and Initialization

		/// <summary>
		/// Construct the Dialog
		/// </summary>
		public FRESettingsFrm(FRSettings frSettings)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs before any binding so the enable state matches the default unchecked boxes.
			// After that, CheckedChanged keeps the state in step whenever a binding changes
			// Checked.
			chkSinglePageProcessing_CheckedChanged(null, null);
			this.frSettings = frSettings;
			this.chkCorrectSkew.DataBindings.Add("Checked", frSettings.ImageProcessing, "CorrectSkew");
			this.chkDiscardColorImage.DataBindings.Add("Checked", frSettings.ImageProcessing, "DiscardColorImage");
			this.chkInvert.DataBindings.Add("Checked", frSettings.ImageProcessing, "Invert");
			this.chkMirror.DataBindings.Add("Checked", frSettings.ImageProcessing, "Mirror");
			this.chkRemoveGarbage.DataBindings.Add("Checked", frSettings.ImageProcessing, "RemoveGarbage");
			this.chkSinglePageProcessing.DataBindings.Add("Checked", frSettings.ImageProcessing, "SinglePageProcessing");
			this.chkConvert2PdfImageIfError.DataBindings.Add("Checked", frSettings.ImageProcessing, "ConvertToImagePdfIfError");
			this.chkDeleteBlankPages.DataBindings.Add("Checked", frSettings.ImageProcessing, "DeleteBlankPages");
			// Only the blank-page size is bound to Value. The flags above it are bound to Checked,
			// and the two handlers below read them to grey out the dependent controls.
			this.updBlankPageSize.DataBindings.Add("Value", frSettings.ImageProcessing, "BlankPageSizeKb");

			this.chkDetectInverted.DataBindings.Add("Checked", frSettings.PageAnalysis, "DetectInvertedImages");
			this.chkDetectOrientation.DataBindings.Add("Checked", frSettings.PageAnalysis, "DetectOrientation");
			this.chkDetectPictures.DataBindings.Add("Checked", frSettings.PageAnalysis, "DetectPictures");
			this.chkDetectTables.DataBindings.Add("Checked", frSettings.PageAnalysis, "DetectTables");
			this.chkRemoveTexture.DataBindings.Add("Checked", frSettings.PageAnalysis, "RemoveTexture");
			this.chkSingleColumnMode.DataBindings.Add("Checked", frSettings.PageAnalysis, "SingleColumnMode");

			this.chkDetectCellsOrient.DataBindings.Add("Checked", frSettings.TableAnalysis, "DetectCellsOrientation");
			this.chkRectTables.DataBindings.Add("Checked", frSettings.TableAnalysis, "RectangularTables");
			this.chkSingleLinePerCell.DataBindings.Add("Checked", frSettings.TableAnalysis, "SingleLinePerCell");
			this.chkSplitOnlyBySep.DataBindings.Add("Checked", frSettings.TableAnalysis, "SplitOnlyBySeparators");

			this.chkCorrectDynamicRange.DataBindings.Add("Checked", frSettings.PageSynthesis, "CorrectDynamicRange");
			this.chkDetectBackColor.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectBackColor");
			this.chkDetectBold.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectBold");
			this.chkDetectDropCaps.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectDropCaps");
			this.chkDetectFontSize.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectFontSize");
			this.chkDetectItalic.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectItalic");
			this.chkDetectSerifs.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectSerifs");
			this.chkDetectSmallCaps.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectSmallCaps");
			this.chkDetectSubSuperScripts.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectSubSuperScripts");
			this.chkDetectTextColor.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectTextColor");
			this.chkDetectUnderlineStrikeout.DataBindings.Add("Checked", frSettings.PageSynthesis, "DetectUnderlineStrikeout");
			this.chkKeepBullets.DataBindings.Add("Checked", frSettings.PageSynthesis, "KeepBullets");
			// A SelectedIndex binding uses the property's value as a list position. The four
			// resource items must stay in the same order as the values PdfTextExtr holds, or the
			// wrong entry is shown and saved.
			this.cmbPdfTextExtr.DataBindings.Add("SelectedIndex", frSettings.PageSynthesis, "PdfTextExtr");

			this.chkOneLinePerBlock.DataBindings.Add("Checked", frSettings.Recognizer, "OneLinePerBlock");
			this.chkOneWordPerLine.DataBindings.Add("Checked", frSettings.Recognizer, "OneWordPerLine");
			this.chkProhibitHypenation.DataBindings.Add("Checked", frSettings.Recognizer, "ProhibitHypenation");
			this.chkProhibitInterblockHypenation.DataBindings.Add("Checked", frSettings.Recognizer, "ProhibitInterblockHypenation");
			this.chkProhibitItalic.DataBindings.Add("Checked", frSettings.Recognizer, "ProhibitItalic");
			this.chkProhibitSubscript.DataBindings.Add("Checked", frSettings.Recognizer, "ProhibitSubscript");
			this.chkProhibitSuperscript.DataBindings.Add("Checked", frSettings.Recognizer, "ProhibitSuperscript");
			// Like PdfTextExtr, TextType is stored as a position in the eleven resource items.
			this.cmbTextType.DataBindings.Add("SelectedIndex", frSettings.Recognizer, "TextType");

			// Maps two flags to one index: neither set gives 0, Accurate. BalancedMode is tested
			// before FastMode, so if both are set the combo shows 1, Balanced, and Fast (2) is
			// chosen only when FastMode alone is set.
			if (!frSettings.Recognizer.FastMode && !frSettings.Recognizer.BalancedMode) cmbPerformance.SelectedIndex = 0;
			else if (frSettings.Recognizer.BalancedMode) cmbPerformance.SelectedIndex = 1;
			else if (frSettings.Recognizer.FastMode) cmbPerformance.SelectedIndex = 2;
			// Attached after the initial selection, so loading the index above does not write back
			// into the settings. Each case clears the other flag, so after any user choice at most
			// one of FastMode and BalancedMode is true.
			cmbPerformance.SelectedIndexChanged += (s, e) => {
				switch (cmbPerformance.SelectedIndex)
				{
					case 0: // Accurate
						frSettings.Recognizer.FastMode = false;
						frSettings.Recognizer.BalancedMode = false;
						break;
					case 1: // Balanced
						frSettings.Recognizer.BalancedMode = true;
						frSettings.Recognizer.FastMode = false;
						break;
					case 2: // Fast
						frSettings.Recognizer.FastMode = true;
						frSettings.Recognizer.BalancedMode = false;
						break;
				}
			};
			// Clears every tick, then ticks each stored language found by exact string match in
			// the 195 resource items. A stored name with no matching item is skipped, and because
			// SaveLanguages rebuilds the list from ticked items only, that name is not written
			// back on OK.
			for (int i = 0; i < chkListLanguages.Items.Count; i++)
			{
				chkListLanguages.SetItemChecked(i, false);
			}
			foreach (var item in frSettings.Recognizer.GetRecLanguages())
			{
				int index = chkListLanguages.Items.IndexOf(item);
				if (index >= 0) chkListLanguages.SetItemChecked(index, true);
			}

			this.chkEmbedFonts.DataBindings.Add("Checked", frSettings.PDFExport, "EmbedFonts");
			this.chkKeepTextBackColor.DataBindings.Add("Checked", frSettings.PDFExport, "KeepTextAndBackgroundColor");
			this.chkReplaceUncertainWords.DataBindings.Add("Checked", frSettings.PDFExport, "ReplaceUncertainWordsWithImages");
			this.chkWriteLinks.DataBindings.Add("Checked", frSettings.PDFExport, "WriteLinks");
			this.cmbExportMode.DataBindings.Add("SelectedIndex", frSettings.PDFExport, "PdfExportMode");
			this.cmbImageExportMode.DataBindings.Add("SelectedIndex", frSettings.PDFExport, "PdfPictureFormat");
			this.updownRes.DataBindings.Add("Value", frSettings.PDFExport, "PdfPictureResolution");
			this.updwonQuality.DataBindings.Add("Value", frSettings.PDFExport, "JpegQuality");

			this.chkWriteCharAttributes.DataBindings.Add("Checked", frSettings.XMLExport, "WriteCharAttributes");
			this.chkWriteCharFormats.DataBindings.Add("Checked", frSettings.XMLExport, "WriteCharFormats");
			this.chkWriteOriginalCoordinates.DataBindings.Add("Checked", frSettings.XMLExport, "WriteOriginalCoordinates");
			this.chkWriteEnhancedCharAttributes.DataBindings.Add("Checked", frSettings.XMLExport, "WriteEnhancedCharAttributes");
			// The XML bindings are added even when the page is then removed, so the XMLExport
			// values stay as loaded.
			if (FRE.HideXmlSettings)
			{
				tabExport.TabPages.Remove(pageXmlExport);
			}

			// Bound on the root settings object rather than a sub-object, within the 0–5 range of
			// the control.
			this.updMaxRetries.DataBindings.Add("Value", frSettings, "MaxRetries");

			// Any exception from creating the engine or querying pages is swallowed here. The
			// dialog still opens, with the label keeping its resource text.
			try
			{
				if (!FRE.DoNotCheckAvailablePages)
				{
					// A fresh engine is created and disposed for this single query.
					using (FRE engine = new FRE())
					{
						this.labelAvailablePages.Text = engine.GetAvailablePages().ToString();
					}
				}
				else
				{
					// When the check is switched off, the label pair is hidden and a button
					// fetches the count on demand. The button sits at label8's X and the OK
					// button's Y.
					labelAvailablePages.Visible = false;
					label8.Visible = false;
					var btn = new Button();
					btn.Text = Resources.strRetrieveAvailablePages;
					btn.AutoSize = true;
					btn.Location = new System.Drawing.Point(this.label8.Location.X, this.btnOK.Location.Y);
					using (FRE engine = new FRE())
					{
						// The button can only be pressed when the engine reports itself available
						// at construction time.
						btn.Enabled = engine.IsAvailable;
					}
					btn.Click += (s, e) =>
					{
						var clickedButton = s as Button;
						// Wait cursor and DoEvents let the cursor change show before the blocking
						// engine call. The finally block undoes it on success and on failure.
						Application.UseWaitCursor = true;
						Application.DoEvents();
						try
						{
							using (FRE engine = new FRE())
							{
								clickedButton.Text = Resources.strAvailablePages + engine.GetAvailablePages().ToString();
							}
						}
						catch (Exception x)
						{
							// On failure the button reads the available-pages text followed by 0,
							// and the exception is shown to the user.
							clickedButton.Text = Resources.strAvailablePages + "0";
							AppMessageBox.DisplayError(x);
						}
						finally
						{
							Application.UseWaitCursor = false;
							Application.DoEvents();
						}
					};
					this.Controls.Add(btn);
				}
			}
			catch { }
		}
        #endregion

        /// <summary>
        /// Builds the language list from the ticked items' display text, in list order.
        /// </summary>
        void SaveLanguages()
        {
            var langs = new List<string>();
            foreach (var item in chkListLanguages.CheckedItems)
            {
                langs.Add(item.ToString());
            }
            // With nothing ticked, the string "English,German" is assigned directly to
            // RecognitionLanguage instead of going through SetRecLanguages.
            if (langs.Count == 0) frSettings.Recognizer.RecognitionLanguage = "English,German";
            else frSettings.Recognizer.SetRecLanguages(langs.ToArray());
        }

        protected override void OnOK()
		{
			// ValidateChildren validates every control, which pushes any pending bound values into
			// frSettings. The languages are saved, and base.OnOK is called, only when validation
			// succeeds.
			if(this.ValidateChildren())
            {
                SaveLanguages();
                base.OnOK();
            }
		}

        /// <summary>
        /// Image-PDF conversion and blank-page deletion are usable only under single-page
        /// processing. The blank-page handler is chained so the size field follows the same rule.
        /// </summary>
        private void chkSinglePageProcessing_CheckedChanged(object sender, EventArgs e)
        {
            chkConvert2PdfImageIfError.Enabled = chkSinglePageProcessing.Checked;
            chkDeleteBlankPages.Enabled = chkSinglePageProcessing.Checked;
            chkDeleteBlankPages_CheckedChanged(null, null);
        }

        private void chkDeleteBlankPages_CheckedChanged(object sender, EventArgs e)
        {
            // Both boxes must be checked. For example, single-page on with delete off leaves the
            // size field and its label disabled, and single-page off disables them regardless of
            // the delete box.
            this.labelBlankPage.Enabled = updBlankPageSize.Enabled = this.chkSinglePageProcessing.Checked && chkDeleteBlankPages.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the base class handles the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
    }
}
