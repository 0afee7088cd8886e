using System;
using System.Collections.Generic;
using System.Xml;

namespace AppConfig
{
	/// <summary>
	/// A section of a ConfigFile: typed properties with defaults and an XmlElement for free XML,
	/// which exists from the start.
	/// </summary>
	public class ConfigSection
	{
		readonly Dictionary<string, ConfigProperty> properties = new Dictionary<string, ConfigProperty>();
		readonly XmlElement xmlElement;

		internal ConfigSection(string name, bool hasXml, string description)
		{
			Name = name;
			HasXml = hasXml;
			Description = description;
			// The element lives in a document of its own. Read replaces its content but never the
			// element, so a reference taken from XmlElement stays current.
			xmlElement = new XmlDocument().CreateElement("Xml");
		}

		public string Name { get; private set; }

		public bool HasXml { get; private set; }

		public string Description { get; private set; }

		public XmlElement XmlElement
		{
			get { return xmlElement; }
		}

		public ConfigProperty AddProperty(string name, Type type, object defaultValue)
		{
			ConfigProperty property = new ConfigProperty(name, type, defaultValue);
			// Adding a name again replaces the earlier property rather than throwing.
			properties[name] = property;
			return property;
		}

		public ConfigProperty this[string name]
		{
			get
			{
				ConfigProperty property;
				if (!properties.TryGetValue(name, out property))
					throw new ArgumentException("The section " + Name + " has no property " + name + ".", "name");
				return property;
			}
		}

		internal void Read(XmlElement el)
		{
			// A missing section element resets every property to its default and empties the XML.
			XmlElement props = el == null ? null : el["Properties"];
			foreach (ConfigProperty property in properties.Values)
			{
				XmlElement p = props == null ? null : props[property.Name];
				property.Text = p == null ? null : p.InnerText;
			}
			XmlElement xml = el == null ? null : el["Xml"];
			// The XML is read even when HasXml is false; only Write depends on HasXml.
			xmlElement.InnerXml = xml == null ? "" : xml.InnerXml;
		}

		internal void Write(XmlWriter writer)
		{
			// Unlike ApplicationName, Name is not encoded, so it must already be a valid XML name.
			writer.WriteStartElement(Name);
			// Read ignores this attribute.
			writer.WriteAttributeString("description", Description ?? "");
			writer.WriteStartElement("Properties");
			// Properties come out in the dictionary's order, and the text is escaped by the
			// writer.
			foreach (ConfigProperty property in properties.Values)
				writer.WriteElementString(property.Name, property.Text);
			writer.WriteEndElement();
			if (HasXml)
			{
				writer.WriteStartElement("Xml");
				// Only the children are written, so the Xml wrapper isn't doubled on the next
				// save.
				xmlElement.WriteContentTo(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
	}
}
