/*
 * Holds four XML export flags, all true by default, and stores them under an XMLExport element
 * that FRSettings reads only when that element is present.
 */
using System.Windows.Forms;
using NETCommon.Design;

namespace OCR.Engines.FR
{
	internal class XMLExport : NETCommon.DataAccessLayer.XmlDataObject
	{
		#region  Internal variables

		private bool writeCharAttributes = true;
		private bool writeEnhacedCharAttributes = true;
		private bool writeOriginalCoordonates = true;
		private bool writeCharFormats = true;

		#endregion

		#region  Serialization

		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(el);
			// Every read passes true as its fallback, the same value as the initializers.
			writeCharAttributes = e.GetBool("WriteCharAttributes", true);
			writeEnhacedCharAttributes = e.GetBool("WriteEnhancedCharAttributes", true);
			// The keys WriteOriginalCoordonates and WriteEnhancedCharAttributes differ from the
			// matching field or property names. Stored documents contain these keys, so changing
			// them would stop saved values from being found.
			writeOriginalCoordonates = e.GetBool("WriteOriginalCoordonates", true);
			writeCharFormats = e.GetBool("WriteCharFormats", true);

		}


		public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			using (NETCommon.DataAccessLayer.ElementRW e = new NETCommon.DataAccessLayer.ElementRW(writer, writeElement ? "XMLExport" : ""))
			{
				e.WriteBool("WriteCharAttributes", writeCharAttributes);
				e.WriteBool("WriteEnhancedCharAttributes", writeEnhacedCharAttributes);
				e.WriteBool("WriteOriginalCoordonates", writeOriginalCoordonates);
				e.WriteBool("WriteCharFormats", writeCharFormats);
			}
		}
		#endregion

		#region Accessing Properties


		public bool WriteCharAttributes
		{
			set { writeCharAttributes = value; }
			get { return writeCharAttributes; }
		}

		public bool WriteEnhancedCharAttributes
		{
			set { writeEnhacedCharAttributes = value; }
			get { return writeEnhacedCharAttributes; }
		}

		public bool WriteOriginalCoordinates
		{
			set { writeOriginalCoordonates = value; }
			get { return writeOriginalCoordonates; }
		}

		public bool WriteCharFormats
		{
			set { writeCharFormats = value; }
			get { return writeCharFormats; }
		}
		#endregion
	}
}
