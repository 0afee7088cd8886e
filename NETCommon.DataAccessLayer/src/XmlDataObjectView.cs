/*
 * Describes a tabular view as an ordered list of columns, each with a name, header text, width and
 * data type, and maps each type to a .NET type.
 */
namespace NETCommon.DataAccessLayer
{
	using System;
	using System.Collections.Generic;

	public class XmlDataObjectView
	{
		public XmlDataObjectViewColumn[] GetColumns()
		{
			// Returns a new array, so callers cannot change the stored list.
			return columns.ToArray();
		}

		private List<XmlDataObjectViewColumn> columns = new List<XmlDataObjectViewColumn>();

		public XmlDataObjectView(XmlDataObjectViewColumn[] columns)
		{
			// Copies the elements; a null array makes AddRange throw ArgumentNullException.
			this.columns.AddRange(columns);
		}
	}

	public class XmlDataObjectViewColumn
	{
		private string name = "";
		private string headerText = "";
		private int width = 100;
		private DataPropertyType type;

        public XmlDataObjectViewColumn(string name, string headerText, int width, DataPropertyType type)
		{
			this.name = name;
			this.headerText = headerText;
			this.width = width;
			this.type = type;
		}

        public XmlDataObjectViewColumn(string name, int width)
		{
			this.name = name;
			headerText = "";
			this.width = width;
			// -1 matches no case, so ClsType returns object for these columns.
			this.type = (DataPropertyType)(-1);
		}

        public string Name
		{
			get { return name; }
		}

        public string HeaderText
		{
			get { return headerText; }
		}

        public int Width
		{
			get { return width; }
		}

		public DataPropertyType Type
		{
			get { return type; }
		}

		public Type ClsType
		{
			get
			{
				switch (type)
				{
					case DataPropertyType.Text:
						{
							return typeof(string);
						}
					case DataPropertyType.YesNo:
						{
							return typeof(bool);
						}
					case DataPropertyType.Numeric:
						{
							return typeof(decimal);
						}
					case DataPropertyType.DateTime:
						{
							return typeof(DateTime);
						}
					case DataPropertyType.Image:
						{
							// Unlike DataProperty.ClsType, Image is supported here.
							return typeof(System.Drawing.Image);
						}
				}
				// Any other value falls back to object instead of throwing.
				return typeof(object);
			}
		}
	}
}
