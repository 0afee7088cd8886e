namespace NETCommon.DataAccessLayer
{
	using System.Xml;

	/// <summary>
	/// The Collection of XmlDataObject
	/// The inheritors must implement CreateElement method - creates a new element.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class XmlDataObjectsEx<T> : XmlDataObjects<T> where T : XmlDataObject
	{
		/// <summary>
		/// If override, return the name of the element
		/// </summary>
		protected abstract string ElementName { get; }

		/// <summary>
		/// If override, return the name of the collection element
		/// </summary>
		protected abstract string CollectionName { get; }

		/// <summary>
		/// Creates a new object (element)
		/// </summary>
		public abstract T CreateElement();

		public override void ReadFromXml(XmlElement el)
		{
			// Reading always starts from an empty collection, so a null element leaves it empty
			// rather than keeping old items.
			Clear();
            if (el == null)
                return;
            foreach (XmlNode node in el.ChildNodes)
			{
				if (node.NodeType == XmlNodeType.Element && node.Name == ElementName)
				{
					// An element that fails to read is skipped silently; the rest of the
					// collection still loads.
					try
					{
						T element = CreateElement();
						element.ReadFromXml(node as XmlElement);
						Add(element);
					}
					catch
					{
					}
				}
			}
		}

		public override void WriteToXml(XmlWriter writer, bool writeElement)
		{
			// With writeElement false the items are written straight into the current element,
			// with no collection wrapper.
			using (ElementRW er = new ElementRW(writer, writeElement ? CollectionName : ""))
			{
				foreach (T node in this)
				{
					node.WriteToXml(writer, true);
				}
			}
		}
	}
}
