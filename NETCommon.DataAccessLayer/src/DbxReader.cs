/*
 * Reads named values from the child elements of an XML record, with defaults for missing ones.
 * Built with one element, it reads just that record. Built with a parent and a record name, Read
 * walks the parent's child elements with that name one at a time and the getters read from the
 * current one, so Read must return true before any getter is used.
 */
using System.Xml;

namespace NETCommon.DataAccessLayer
{
    public class DbxReader
    {
        private XmlElement el;

        private XmlElement elParent;
        private string recordElementName;
        private bool finished = false;

        public DbxReader(XmlElement el)
        {
            this.el = el;
        }

        //Xml Search stuff
        public DbxReader(XmlElement elParent, string recordElementName)
        {
            this.recordElementName = recordElementName;
            this.elParent = elParent;
        }

        public string GetString(string elementName, string defaultValue)
        {
            // A missing child gives the default, and a present but empty one gives an empty
            // string.
            if (el[elementName] == null)
                return defaultValue;

            return el[elementName].InnerText;
        }

        public string GetString(string elementName)
        {
            return GetString(elementName, "");
        }

        public int GetInt32(string elementName, int defaultValue)
        {
            // The default goes through ToString and back. Present text that isn't a number throws
            // FormatException.
            return int.Parse(GetString(elementName, defaultValue.ToString()));
        }

        public bool GetBool(string elementName, bool defaultValue)
        {
            return bool.Parse(GetString(elementName, defaultValue.ToString()));
        }
        
        public bool Read()
        {
            // A reader built around a single element always returns false here.
            if (recordElementName == null || elParent == null)
                return false;

            if (finished)
                return false;

            if (el == null)
            {
                // The first call takes the first child element with the record name.
                el = elParent[recordElementName];
                return el != null;
            }
            else
            {
                XmlNode n = el;

                while ((n = n.NextSibling) != null)
                {
                    if (n.NodeType == XmlNodeType.Element && n.Name == recordElementName)
                        break;
                }

                el = n as XmlElement;

                // Once no further sibling matches, finished stays set and every later call returns
                // false.
                if (el == null)
                    finished = true;

                return el != null;
            }
        }
    }
}
