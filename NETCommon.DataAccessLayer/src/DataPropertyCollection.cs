/*
 * Holds DataProperty items keyed by name: reading from XML rebuilds the list from child elements
 * named DataProperty, and writing emits each item as its own DataProperty element, wrapped in a
 * DataProperties element when writeElement is true.
 */
namespace NETCommon.DataAccessLayer
{
	using System;
	using System.Xml;

	public class DataPropertyCollection : XmlDataObjectCollection<DataProperty>
	{
		public override void ReadFromXml(System.Xml.XmlElement el)
		{
			// Clearing first means the read replaces the contents instead of merging into them.
			Clear();
			foreach (XmlNode node in el.ChildNodes)
			{
				if (node.Name == "DataProperty" && node.NodeType == XmlNodeType.Element)
				{
					DataProperty dp = new DataProperty();
					dp.ReadFromXml(node as XmlElement);
					Add(dp);
				}
			}
		}

		public override void WriteToXml(XmlWriter writer, bool writeElement)
		{
			using (ElementRW er = new ElementRW(writer, writeElement ? "DataProperties":""))
			{
				foreach (DataProperty property in this)
				{
					property.WriteToXml(writer, true);
				}
			}
		}

		/// <summary>
		/// Compares names exactly, by a linear scan through the indexer.
		/// </summary>
		public virtual bool Contains(string name)
		{
			return this[name] != null;
		}

		public override void Add(DataProperty item)
		{
			if (item == null) throw new ArgumentNullException("item");
			// A duplicate name is not added; only its Value is copied onto the existing entry,
			// whose Type stays unchanged. During ReadFromXml the later element's value wins.
			if (!Contains(item.Name))
				base.Add(item);
			else
				this[item.Name].Value = item.Value;
		}

		public virtual DataProperty this[string name]
		{
			get
			{
				foreach (DataProperty dp in this)
				{
					if (dp.Name == name) return dp;
				}
				return null;
			}
			// The name argument is ignored; the value is added or merged under its own Name.
			set	{Add(value);}
		}
	}
}
