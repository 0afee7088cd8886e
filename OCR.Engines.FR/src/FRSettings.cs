/*
 * Holds the whole engine configuration as seven nested setting groups plus a retry count. It moves
 * that configuration to and from XML by handing each group its own named child element. The
 * IOCREngineSettings2 members route load and save through the same XML methods. ShowDialog edits a
 * detached copy through a form and copies it back only on OK. GetSetting and PutSetting expose two
 * PDF export flags by string key.
 */
using System.Windows.Forms;
using System.Xml;

using FREngine;
using NETCommon;
using NETCommon.DataAccessLayer;
using OCR;

namespace OCR.Engines.FR
{
	internal class FRSettings : NETCommon.DataAccessLayer.XmlDataObject, IOCREngineSettings2, IOCREngineSettings
	{
		private int maxRetries;

		public int MaxRetries
		{
			set { maxRetries = value; }
			get { return maxRetries; }
		}

		// Subviews start here
		private ImageProcessing		imageProcessing = new ImageProcessing();
		private PageAnalysis		pageAnalysis = new PageAnalysis();
		private TableAnalysis		tableAnalysis = new TableAnalysis();
		private PageSynthesis		pageSynthesis = new PageSynthesis();
		private Recognizer			recognizer = new Recognizer();
		private PDFExport			pdfExport = new PDFExport();
		private XMLExport			xmlExport = new XMLExport();
		
		public FRSettings()
		{
		}

		public override void ReadFromXml(XmlElement el)
		{			
			imageProcessing.ReadFromXml(  el["ImageProcessing"]);
			pageAnalysis.ReadFromXml(  el["PageAnalysis"]);
			// TableAnalysis and XMLExport are read only when their child element exists; a
			// document lacking them leaves those groups at their current values, which for a new
			// instance are the field initializers.
			if(el["TableAnalysis"] != null) tableAnalysis.ReadFromXml(el["TableAnalysis"]);
			pageSynthesis.ReadFromXml(el["PageSynthesis"]);
			recognizer.ReadFromXml(el["Recognizer"]);
			pdfExport.ReadFromXml(el["PdfExport"]);
			if(el["XMLExport"] != null) xmlExport.ReadFromXml(el["XMLExport"]);

			ElementRW e = new ElementRW(el);
			// MaxRetries is read with 0 as the fallback passed to the getter.
			maxRetries = e.GetInt32("MaxRetries", 0);
		}

		public override void WriteToXml(XmlWriter writer, bool writeElement)
		{
			// The child element names written here must match the names ReadFromXml looks up, for
			// example "PdfExport" and "XMLExport". Each group is passed true so it gets its own
			// element that can be found by name.
			using (ElementRW e = new ElementRW(writer, writeElement ? "FRSettings" : ""))
			{
				imageProcessing.WriteToXml(  writer, true );
				pageAnalysis.WriteToXml(  writer, true );
				tableAnalysis.WriteToXml(writer, true);
				pageSynthesis.WriteToXml( writer, true  );
				recognizer.WriteToXml( writer, true  );
				pdfExport.WriteToXml( writer, true  );
				xmlExport.WriteToXml(writer, true);
				e.WriteInt32("MaxRetries", maxRetries);
			}
		}

		public ImageProcessing ImageProcessing
		{
			get
			{
				return imageProcessing;
			}
		}
		public PageAnalysis PageAnalysis
		{
			get
			{
				return pageAnalysis;
			}
		}
		public TableAnalysis TableAnalysis
		{
			get
			{
				return tableAnalysis;
			}
		}
		public PageSynthesis PageSynthesis
		{
			get
			{
				return pageSynthesis;
			}
		}
		public Recognizer Recognizer
		{
			get
			{
				return recognizer;
			}
		}
		public PDFExport PDFExport
		{
			get
			{
				return pdfExport;
			}
		}
		public XMLExport XMLExport
		{
			get
			{
				return xmlExport;
			}
		}

		#region IOCREngineSettings2 Members

		public void LoadFromXml(XmlElement el)
		{
			ReadFromXml(el);
		}

		public void SaveToXml(XmlWriter writer, bool writeElement)
		{
			WriteToXml(writer, writeElement);
		}

		public DialogResult  ShowDialog(IWin32Window parent)
		{
			FRSettings copy = new FRSettings();
			// Round-tripping through XML gives the form a separate instance, so edits made before
			// Cancel never reach this object.
			copy.FromXml(this.ToXml(ConformanceLevel.Document, false));
			DialogResult dr;
			using (OCR.Engines.FR.FRESettingsFrm frm = new OCR.Engines.FR.FRESettingsFrm(copy))
				dr = frm.ShowDialog(parent);

			if (dr == DialogResult.OK)
				this.FromXml(copy.ToXml(ConformanceLevel.Document, false));

			return dr;
		}

		/// <summary>
		/// An unknown name returns null here, whereas PutSetting throws for it.
		/// </summary>
		public object GetSetting(string settingName)
		{
			if (settingName == "pdfa1b")
				return this.PDFExport.PdfA;

			if (settingName == "EmbedFonts")
				return this.PDFExport.EmbedFonts;

			return null;
		}

		/// <summary>
		/// Only "pdfa1b" and "EmbedFonts" are accepted, and values pass through Convert.ToBoolean.
		/// So the bool true, the string "true" or the int 1 set the flag, and any other name throws
		/// NotSupportedException.
		/// </summary>
		public void PutSetting(string settingName, object value)
		{
			if (settingName == "pdfa1b")
				this.PDFExport.PdfA = System.Convert.ToBoolean(value);
			else
				if (settingName == "EmbedFonts")
					this.PDFExport.EmbedFonts = System.Convert.ToBoolean(value);
			else
				throw new System.NotSupportedException("the property is not supported");
		}

		#endregion
	}
}
