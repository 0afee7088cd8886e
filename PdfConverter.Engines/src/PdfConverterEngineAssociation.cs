/*
 * Maps one lower-cased file format to the name of a conversion engine, with an on/off flag and
 * that engine's settings kept as an XML string. Equality and hashing use only Format, so a hashed
 * collection keeps at most one association per format, whatever the engine. ReadFromXml and
 * WriteToXml round-trip the fields, and both look the engine up by name through EngineManager,
 * which must be set before either is called.
 */
using System;

namespace PdfConverter.Engines
{
	public class PdfConverterEngineAssociation
	{
		/// <summary>
		/// Leaves Format and Engine unset; this instance is meant to be filled in by ReadFromXml.
		/// </summary>
		internal PdfConverterEngineAssociation()
		{
			EngineSettings = "";
		}

		internal PdfConverterEngineAssociation(string format)
		{
			Format = format.ToLower();
			Engine = "";
			Enabled = true;
			EngineSettings = "";
		}



		/// <summary>
		/// Throws ArgumentNullException for a null or empty format or engine name; the format is
		/// lower-cased so "PDF" and "pdf" name the same association.
		/// </summary>
		public PdfConverterEngineAssociation(string format, string engine)
		{
			if (string.IsNullOrEmpty(format)) throw new ArgumentNullException("format");
			if (string.IsNullOrEmpty(engine)) throw new ArgumentNullException("engine");
			Format = format.ToLower();
			Engine = engine;
			Enabled = true;
			EngineSettings = "";
		}

		/// <summary>
		/// Only the engine's Name is stored, not the instance, so the association is later resolved
		/// by name through the manager's engine collection.
		/// </summary>
		public PdfConverterEngineAssociation(string format, IPdfConverterEngine engine)
		{
			if (string.IsNullOrEmpty(format)) throw new ArgumentNullException("format");
			if (engine == null) throw new ArgumentNullException("engine");
			Format = format.ToLower();
			Engine = engine.Name;
			Enabled = true;
		}

		public string Format { get; private set; }
		public string Engine { get; internal set; }
		public bool Enabled { get; internal set; }
		public string EngineSettings { get; internal set; }
		internal PdfConverterEngineManager EngineManager { get; set; }
				
		public override int GetHashCode()
		{
			return Format.GetHashCode();
		}

		/// <summary>
		/// Two associations with the same Format are equal even when their Engine differs, which
		/// keeps Equals consistent with GetHashCode.
		/// </summary>
		public override bool Equals(object obj)
		{
			PdfConverterEngineAssociation other = obj as PdfConverterEngineAssociation;
			return other != null && other.Format == Format;
		}

		public override string ToString()
		{
			// Example: format "docx" with a registered engine gives "docx - " followed by the
			// engine's Name and its Description in parentheses; with no EngineManager the result
			// is just "docx".
			string val = Format;
			if (EngineManager != null)
			{
				// An engine that is not registered is shown by its name alone.
				IPdfConverterEngine engine = EngineManager.Engines[Engine];
				val += " - " + (engine == null ? Engine : engine.Name + "(" + engine.Description + ")");
			}
			return val;
		}

		#region xml

		internal void ReadFromXml(System.Xml.XmlElement el)
		{
			try
			{
				// A format read from XML is lower-cased, as the constructors do. A missing element
				// or an unparsable Enabled stops reading silently, and the remaining fields keep
				// their defaults.
				Format = el["Format"].InnerText.ToLower();
				Engine = el["Engine"].InnerText;
				Enabled = bool.Parse(el["Enabled"].InnerText);

				IPdfConverterEngine engine = EngineManager.Engines.FindByName(Engine);
				if (el["EngineSettings"] != null)
				{
					// The whole EngineSettings element, tag included, is kept; WriteToXml unwraps
					// it again by writing only its root's inner XML inside a new EngineSettings
					// element.
					EngineSettings = el["EngineSettings"].OuterXml;
				}
			}
			catch
			{}
		}

		internal void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
		{
			// With writeElement false, the fields are written into an element the caller has
			// already opened.
			if (writeElement) writer.WriteStartElement("Assoc");
			writer.WriteElementString("Format", Format);
			writer.WriteElementString("Engine", Engine);
			writer.WriteElementString("Enabled", Enabled.ToString());

			IPdfConverterEngine engine = EngineManager.Engines.FindByName(Engine);
			// The EngineSettings element is written only when the engine is registered and exposes
			// Settings; an empty stored string still yields an empty element.
			if (engine != null && engine.Settings != null)
			{
				writer.WriteStartElement("EngineSettings");
					
				if (!string.IsNullOrEmpty(EngineSettings))
				{
					System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
					xmlDoc.LoadXml(EngineSettings);
					writer.WriteRaw(xmlDoc.DocumentElement.InnerXml);
				}
				
				writer.WriteEndElement();
			}
			if(writeElement)writer.WriteEndElement();
		}

		#endregion

	
	}
}
