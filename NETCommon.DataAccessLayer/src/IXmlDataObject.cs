using System.Xml;

namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// An object that can be written to and read from XML
	/// </summary>
	public interface IXmlDataObject
	{
		void ReadFromXml(XmlElement el);

		void WriteToXml(XmlWriter writer, bool writeElement);
	}
}
