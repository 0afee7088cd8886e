/*
 * Holds the format-to-engine associations owned by one PdfConverterEngineManager and moves them to
 * and from XML. Every association added, directly or through ReadFromXml, is bound to that
 * manager. Lookup by format goes through FindByName, which scans in order and returns the first
 * match. ToXml and ToFile write an Associations root whose Assoc children FromXml and FromFile
 * read back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace PdfConverter.Engines
{
    public class PdfConverterEngineAssociationCollection : System.Collections.CollectionBase
    {
        // the EngineManager for witch this collection has been created
        PdfConverterEngineManager engineManager;
        internal PdfConverterEngineManager EngineManager { get { return engineManager; } private set { engineManager = value; } }

        internal PdfConverterEngineAssociationCollection(PdfConverterEngineManager engineManager)
        {
            EngineManager = engineManager;
        }

        public int Add(PdfConverterEngineAssociation item)
        {
            // Throws ArgumentException for an item the list already holds; the manager is set only
            // after this check, so a rejected item keeps its old one.
            if (this.List.Contains(item))
                throw new ArgumentException("The item is already in collection");

            item.EngineManager = EngineManager;
            return List.Add(item);
        }

        public PdfConverterEngineAssociation FindByName(string format)
        {
            foreach (PdfConverterEngineAssociation assoc in List)
            {
                // Only the argument is lowercased, so a match needs Format to return lowercase
                // text: "PDF" finds an entry whose Format is "pdf", but never one whose Format is
                // "Pdf". A null argument throws NullReferenceException.
                if (assoc.Format == format.ToLower())
                    return assoc;
            }

            return null;
        }

        public PdfConverterEngineAssociation this[int index]
        {
            get
            {
                return List[index] as PdfConverterEngineAssociation;
            }
        }

        public PdfConverterEngineAssociation this[string format]
        {
            get
            {
                return FindByName(format);
            }
        }

        public bool Remove(PdfConverterEngineAssociation item)
        {
            // Returns false instead of throwing when the item is absent.
            if (!Contains(item))
                return false;
            else
            {
                List.Remove(item);
                return true;
            }
        }

        public bool Contains(string format)
        {
            return FindByName(format) != null;
        }

        public bool Contains(PdfConverterEngineAssociation item)
        {
            return List.Contains(item);
        }

        public void ReadFromXml(System.Xml.XmlElement el)
        {
            // Replaces rather than merges: existing entries are dropped first, and only direct
            // child elements named Assoc are read.
            Clear();
            foreach (XmlNode node in el.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "Assoc")
                {
                    PdfConverterEngineAssociation assoc = new PdfConverterEngineAssociation();
                    // Bound to the manager before its own ReadFromXml runs, not only by Add
                    // afterwards.
                    assoc.EngineManager = EngineManager;
                    assoc.ReadFromXml(node as XmlElement);
                    Add(assoc);
                }
            }
        }

        public void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            // With writeElement false, the Assoc elements go straight into the writer's current
            // element.
            if (writeElement)
                writer.WriteStartElement("Associations");

            foreach (PdfConverterEngineAssociation assoc in List)
                assoc.WriteToXml(writer, true);

            if (writeElement)
                writer.WriteEndElement();
        }

        public void ToFile(string filePath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.Indent = true;
            settings.ConformanceLevel = ConformanceLevel.Document;

            using (XmlWriter writer = XmlWriter.Create(filePath, settings))
            {
                WriteToXml(writer, true);

                writer.Flush();
            }
        }

        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CloseOutput = true;
            settings.Indent = true;
            // Fragment conformance writes no XML declaration ahead of the Associations element.
            settings.ConformanceLevel = ConformanceLevel.Fragment;

            XmlWriter writer = XmlWriter.Create(sb, settings);
            WriteToXml(writer, true);

            writer.Flush();
            writer.Close();

            return sb.ToString();
        }

        public void FromFile(string file)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // while loading.
            doc.XmlResolver = null;
            doc.Load(file);

            // The root element is passed in, so its Assoc children are read whatever the root is
            // named.
            ReadFromXml(doc.DocumentElement);
        }

        public void FromXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            ReadFromXml(doc.DocumentElement);
        }
    }
}
