/*
 * Serializes data objects to and from XML. Subclasses override ReadFromXml and WriteToXml. ToXml
 * and ToFile build a writer from CreateXmlSettings and call WriteToXml with writeElement set to
 * true. FromXml and FromFile parse the text into an XmlDocument and pass its root element to
 * ReadFromXml. ElementRW is the helper those overrides use: built on an element, it reads typed
 * child values with defaults; built on a writer, it opens an element, writes typed child elements
 * and closes the element on Dispose, so a using block keeps start and end paired.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;

namespace NETCommon.DataAccessLayer
{
	/// <summary>
	/// A basic data object that can be written to and read from XML
	/// </summary>
	public abstract class XmlDataObject : IXmlDataObject
	{
		public virtual void ReadFromXml(XmlElement el) { }

		public virtual void WriteToXml(XmlWriter writer, bool writeElement) { }

		/// <summary>
		/// Because the writer targets a StringBuilder, any XML declaration it emits names utf-16.
		/// Flush and Close must both run before str is read, so that buffered output reaches the
		/// builder.
		/// </summary>
		public virtual string ToXml(ConformanceLevel confLevel, bool omitXmlDecl)
		{
			StringBuilder str = new StringBuilder();
			XmlWriter writer = XmlWriter.Create(str, CreateXmlSettings(confLevel, omitXmlDecl));
			WriteToXml(writer, true);
			writer.Flush();
			writer.Close();

			return str.ToString();
		}

		public virtual void ToFile(string filePath)
		{
			// The using block disposes the writer, which closes the file because CloseOutput is
			// set.
			using (XmlWriter writer = XmlWriter.Create(filePath, CreateXmlSettings(ConformanceLevel.Document, false)))
			{
				WriteToXml(writer, true);
				writer.Flush();
			}
		}

		public virtual void FromXml(string xml)
		{
			XmlDocument xDoc = new XmlDocument();
			// With no resolver, external DTDs and entities referenced by the input are not fetched
			// while loading.
			xDoc.XmlResolver = null;
			xDoc.LoadXml(xml);
			ReadFromXml(xDoc.DocumentElement);
		}

		public virtual void FromFile(string filePath)
		{
			XmlDocument xDoc = new XmlDocument();
			xDoc.XmlResolver = null;
			xDoc.Load(filePath);
			ReadFromXml(xDoc.DocumentElement);
		}

		/// <summary>
		/// CloseOutput makes closing or disposing the writer also close the stream or file it was
		/// created on.
		/// </summary>
		protected virtual XmlWriterSettings CreateXmlSettings(ConformanceLevel confLevel, bool omitXmlDecl)
		{
			return new XmlWriterSettings()
			{
				ConformanceLevel = confLevel,
				OmitXmlDeclaration = omitXmlDecl,
				Indent = true,
				CloseOutput = true
			};
		}

	}

	public abstract class DbDataObject : XmlDataObject
	{
		public abstract void ReadFromDbReader(DbReader r);
	}

	/// <summary>
	/// Built on an element it is a reader, and only the Get methods and HasValue apply. Built on a
	/// writer it is a writer, and only the Write methods and Dispose apply.
	/// </summary>
	public class ElementRW : IDisposable
	{
		XmlElement el;
		XmlWriter writer;
		string elementName = "";

		public ElementRW(XmlElement el)
		{
			this.el = el;
		}

		/// <summary>
		/// A null or empty elementName opens no element, so values go straight into whatever
		/// element the writer already has open.
		/// </summary>
		public ElementRW(XmlWriter writer, string elementName)
		{
			this.elementName = elementName;
			this.writer = writer;
			if (elementName != null && elementName != "")
				writer.WriteStartElement(elementName);
		}

		public bool HasValue(string col)
		{
			// The XmlElement indexer returns the first child element with that name, or null when
			// there is none.
			return (el[col] != null);
		}
		
		public string GetString(string colName, string defaultValue)
		{
			// A missing child gives the default. A child that is present but empty gives "".
			if (el[colName] == null) return defaultValue;
			return el[colName].InnerText;
		}

		public string GetString(string colName)
		{
			return GetString(colName, "");
		}

		/// <summary>
		/// bool.TryParse ignores case, so the "True" or "False" written by WriteBool reads back. A
		/// missing or unparsable child gives defaultValue.
		/// </summary>
		public bool GetBool(string colName, bool defaultValue)
		{
			bool v = false;
			if (!bool.TryParse(GetString(colName), out v))
				v = defaultValue;
			return v;
		}

		public bool GetBool(string colName)
		{
			return GetBool(colName, false);
		}

		/// <summary>
		/// Integers are parsed and, in WriteInt32, written using the current culture. The float,
		/// double and decimal pairs use the invariant culture.
		/// </summary>
		public int GetInt32(string colName, int defaultValue)
		{
			int v = 0;
			if (!int.TryParse(GetString(colName), out v))
				v = defaultValue;
			return v;
		}

		public int GetInt32(string colName)
		{
			return GetInt32(colName, 0);
		}

		public float GetFloat(string colName, float defaultValue)
		{
			float v = 0.0F;
			// NumberStyles.Any with the invariant culture accepts a thousands separator and an
			// exponent, so "1,234.5" reads as 1234.5.
			if (!float.TryParse(GetString(colName), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out v))
				v = defaultValue;
			return v;
		}

		public float GetFloat(string colName)
		{
			return GetFloat(colName, 0.0F);
		}

		public double GetDouble(string colName, double defaultValue)
		{
			double v = 0.0;
			if (!double.TryParse(GetString(colName), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out v))
				v = defaultValue;
			return v;
		}

		public double GetDouble(string colName)
		{
			return GetDouble(colName, 0.0);
		}

		public decimal GetDecimal(string colName, decimal defaultValue)
		{
			decimal v = 0;
			if (!decimal.TryParse(GetString(colName), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out v))
				v = defaultValue;
			return v;
		}

		public decimal GetDecimal(string colName)
		{
			return GetDecimal(colName, 0);
		}

		/// <summary>
		/// Returns DateTime.Now when the child is missing or empty, or when its text does not match
		/// the pattern exactly.
		/// </summary>
		public DateTime GetDateTime(string colName)
		{
			DateTime v = DateTime.Now;
			string s = GetString(colName);
			if (!string.IsNullOrEmpty(s))
			{
				if (!DateTime.TryParseExact(s, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out v))
					v = DateTime.Now;
			}
			return v;
		}

		public void WriteDateTime(string colName, DateTime value)
		{
			// Uses the same pattern and culture as GetDateTime, so values round-trip, but
			// fractions of a second and DateTimeKind are not kept.
			writer.WriteElementString(colName, value.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
		}

		public void WriteString(string colName, string value)
		{
			writer.WriteElementString(colName, value); 
		}

		public void WriteBool(string colName, bool value)
		{
			writer.WriteElementString(colName, value.ToString()); 
		}

		public void WriteInt32(string colName, int value)
		{
			writer.WriteElementString(colName, value.ToString());
		}

		public void WriteFloat(string colName, float value)
		{
			writer.WriteElementString(colName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void WriteDouble(string colName, double value)
		{
			writer.WriteElementString(colName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public void WriteDecimal(string colName, decimal value)
		{
			writer.WriteElementString(colName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Closes the element only if the constructor opened one. Clearing writer makes a second
		/// Dispose do nothing.
		/// </summary>
		public void Dispose()
		{
			if (writer != null)
			{
				if (elementName != null && elementName != "")
					writer.WriteEndElement();
				writer = null;
				elementName = null;
			}
		}
	}
}
