namespace NETCommon.DataAccessLayer
{
	using System;
	using System.Xml;
	using System.Globalization;

	/// <summary>
	/// Represents a reference data property (name, value).
	/// </summary>
	public class DataProperty : XmlDataObject
	{
		private DataPropertyType type;
		private object value;

		/// <summary>
		/// An unknown type code, or a missing Value, leaves the value null.
		/// </summary>
		public override void ReadFromXml(XmlElement el)
		{
			ElementRW r = new ElementRW(el);
			this.name = r.GetString("Name");
			this.type = (DataPropertyType)r.GetInt32("Type");
			if (r.HasValue("Value"))
			{
				switch (type)
				{
					case DataPropertyType.Text:
						{
							this.StringValue = r.GetString("Value");
							break;
						}
					case DataPropertyType.Numeric:
						{
							this.DecimalValue = r.GetDecimal("Value");
							break;
						}
					case DataPropertyType.DateTime:
						{
							this.DateTimeValue = r.GetDateTime("Value");
							break;
						}
					case DataPropertyType.YesNo:
						{
							this.BoolValue = r.GetBool("Value");
							break;
						}
					default:
						{
							this.Value = null;
							break;
						}
				}
			}
			else
				this.Value = null;
		}

		public override void WriteToXml (XmlWriter writer, bool writeElement)
		{
			using (ElementRW r = new ElementRW(writer, writeElement ? "DataProperty" : ""))
			{
				r.WriteString("Name", name);
				r.WriteInt32("Type", (int)type);
				// A null value writes only Name and Type. On read the missing Value gives null
				// again, so null round-trips.
				if (HasValue)
				{
					switch (type)
					{
						case DataPropertyType.Text:
							{
								r.WriteString("Value", StringValue);
								break;
							}
						case DataPropertyType.Numeric:
							{
								r.WriteDecimal("Value", DecimalValue);
								break;
							}
						case DataPropertyType.DateTime:
							{
								r.WriteDateTime("Value", DateTimeValue);
								break;
							}
						case DataPropertyType.YesNo:
							{
								r.WriteBool("Value", BoolValue);
								break;
							}
					}
				}
			}
		}

		private string name = "";

		/// <summary>
		/// Gets the name of the data property
		/// </summary>
		public string Name
		{
			get {return name;}
		}

		/// <summary>
		/// Gets the type of the reference data property
		/// </summary>
		public DataPropertyType Type
		{
			get {return type;}
		}

		/// <summary>
		/// Gets or sets the data property value
		/// </summary>
		public object Value
		{
			get {return value;}
			set {this.value = value; }
		}

		/// <summary>
		/// Indicates whether the property contains a value
		/// </summary>
		public bool HasValue
		{
			get {return Value != null;}
		}

		/// <summary>
		/// Returns property .NET type 
		/// </summary>
		public Type ClsType
		{
			get
			{
				switch (type)
				{
					case DataPropertyType.Text: {return typeof(string);}
					case DataPropertyType.Numeric: {return typeof (decimal);}
					case DataPropertyType.DateTime: {return typeof(DateTime);}
					case DataPropertyType.YesNo: {return typeof(bool);}
				}
				// Unlike the view column's ClsType, an unknown type throws here instead of
				// returning object.
				throw new InvalidOperationException("Unknown data type"); 
			}
		}

		/// <summary>
		/// Gets or sets a string value from the data property
		/// </summary>
		public string StringValue
		{
			// Each typed getter casts the stored object, so reading the wrong type, or a null
			// value type, throws.
			get{return (string)value;}
			set{Value = value;}
		}

		/// <summary>
		/// Gets or sets a decimal value from the data property
		/// </summary>
		public decimal DecimalValue
		{
			get{return (decimal)value;}
			set {Value = value; }
		}

		/// <summary>
		/// Gets or sets a date time value from the data property
		/// </summary>
		public DateTime DateTimeValue
		{
			get {return (DateTime)value;}
			set{Value = value;}
		}

		/// <summary>
		/// Gets or sets abool value from the data property
		/// </summary>
		public bool BoolValue
		{
			get{return (bool)value;}
			set{Value=value;}
		}

		internal DataProperty(string name, DataPropertyType type, object value)
		{
			this.name = name;
			this.type = type;
			this.value = value;
		}

		/// <summary>
		/// Creates a new instance of the DataProperty
		/// </summary>
		public DataProperty()
			: this("", DataPropertyType.Text, "")
		{

		}

		/// <summary>
		/// Creates a new instance of the text DataProperty
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public DataProperty(string name, string value)
			: this(name, DataPropertyType.Text, value)
		{

		}

		/// <summary>
		/// Creates a new instance of the numeric DataProperty
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public DataProperty(string name, decimal value)
			: this(name, DataPropertyType.Numeric, value)
		{

		}

		/// <summary>
		/// Creates a new instance of the DateTime DataProperty
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public DataProperty(string name, DateTime value)
			: this(name, DataPropertyType.DateTime, value)
		{

		}

		/// <summary>
		/// Creates a new instance of the bool DataProperty
		/// </summary>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public DataProperty(string name, bool value)
			: this(name, DataPropertyType.YesNo, value)
		{

		}

		/// <summary>
		/// Creates a typed property with no value; HasValue is false and ToString returns an empty
		/// string.
		/// </summary>
		public DataProperty(string name, DataPropertyType type)
			: this(name, type, null)
		{

		}

		/// <summary>
		/// Compares this instance of DataProperty with another object
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Equality and hash code use the name alone, so two properties with the same name but
			// different values or types are equal.
			DataProperty other = obj as DataProperty;
			return other != null && other.name == this.name;
		}

		/// <summary>
		/// Calculates the hash code for the property
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return name.GetHashCode();
		}

		/// <summary>
		/// Returns string representation of the data property
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (!HasValue)
				return "";
			switch (Type)
			{
				case DataPropertyType.DateTime:{return DateTimeValue.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);}
                // Numbers show with two decimals and group separators in the invariant culture,
                // for example 1234.5 becomes "1,234.50".
                case DataPropertyType.Numeric: { return DecimalValue.ToString("N2", CultureInfo.InvariantCulture); }
				case DataPropertyType.YesNo:{return BoolValue.ToString();}
				case DataPropertyType.Text:{return StringValue;}
				default: {return "";}
			}
		}
	}
}
