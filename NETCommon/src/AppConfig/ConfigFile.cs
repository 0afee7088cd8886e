using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace AppConfig
{
	/// <summary>
	/// An XML settings file of named sections. The file's root element is ApplicationName; each
	/// section is an element of its name holding its typed properties under "Properties" and its
	/// free XML under "Xml". The sections are made by InitConfig, which the constructor calls.
	/// </summary>
	public abstract class ConfigFile
	{
		readonly List<ConfigSection> sections = new List<ConfigSection>();

		protected ConfigFile()
		{
			InitConfig();
		}

		protected abstract string ApplicationName { get; }

		/// <summary>
		/// Adds the sections; overrides call the base first.
		/// </summary>
		protected virtual void InitConfig()
		{
			sections.Clear();
		}

		/// <param name="name">the section's element name in the file</param>
		/// <param name="hasXml">whether the section keeps free XML besides its properties</param>
		/// <param name="description">written into the file as a comment-like attribute</param>
		protected ConfigSection AddSection(string name, bool hasXml, string description)
		{
			ConfigSection section = new ConfigSection(name, hasXml, description);
			sections.Add(section);
			return section;
		}

		/// <summary>
		/// Reads the file; a missing file keeps the current values. A property or XML missing from
		/// the file gets its default back.
		/// </summary>
		public virtual void Load(string filePath)
		{
			if (!File.Exists(filePath))
				return;
			XmlDocument doc = new XmlDocument();
			doc.Load(filePath);
			foreach (ConfigSection section in sections)
				section.Read(doc.DocumentElement[section.Name]);
		}

		public virtual void Save(string filePath)
		{
			string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(filePath, settings))
			{
				writer.WriteStartElement(XmlConvert.EncodeLocalName(ApplicationName));
				foreach (ConfigSection section in sections)
					section.Write(writer);
				writer.WriteEndElement();
			}
		}
	}
}
