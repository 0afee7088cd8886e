using System;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;

namespace PdfConverter.Engines
{
    #region PdfConverterEngineSettings Implementation ##############################################
    /// <summary>
    /// Contains the Settings for an IPdfConverterEngine
    /// </summary>
    public abstract class PdfConverterEngineSettings
    {
        #region Prublic Abstract Members ##########################
        /// <summary>
        /// read it's own data from an xml element
        /// </summary>
        public abstract void ReadFromXml(System.Xml.XmlElement el);
        /// <summary>
        /// write it's own data on a xml writer
        /// </summary>
        public abstract void WriteToXml(System.Xml.XmlWriter writer, bool writeElement);        
        /// <summary>
        /// reset engine's settings to default
        /// </summary>
        public abstract void Reset();
        /// <summary>
        /// get the setting GUI Control
        /// </summary>
        public abstract Control Control { get; }
        #endregion

        #region Constructors/destructor ##########################
        /// <summary>
        /// Constructor
        /// </summary>
        public PdfConverterEngineSettings()
        {
        }
        #endregion

        #region Methods ###########################################
        /// <summary>
        /// serialize the class as XML string
        /// </summary>
        /// <returns>serialized XML string</returns>
        public string ToXml()
        {
            // Document conformance with a declaration, so the result is a complete XML document
            // that FromXml can load.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = false;
            settings.ConformanceLevel = ConformanceLevel.Document;
            settings.CloseOutput = true;

            StringBuilder sb = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(sb, settings);
            WriteToXml(writer, true);
            writer.Flush();
            writer.Close();
            return sb.ToString();
        }

        /// <summary>
        /// deserialize the class from its XML serialization ToXml()
        /// </summary>
        /// <param name="xml">XML string genereted from the ToXml() method</param>
        public void FromXml(string xml)
        {
            // Null or empty input leaves the current settings untouched.
            if (string.IsNullOrEmpty(xml))
                return;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            // Parse and read failures are swallowed, so bad XML leaves the settings as they were
            // or partly read, and the caller is not told.
            try
            {
                doc.LoadXml(xml);
                ReadFromXml(doc.DocumentElement);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// use runtime invocation to set the object property
        /// </summary>
        /// <param name="propName">the name of the property</param>
        /// <param name="propValue">the value of the property</param>
        public virtual void SetProperty(string propName, object propValue)
        {
            // Reflection-based set limited to public instance properties; an unknown name or a
            // value of the wrong type throws at run time.
            GetType().InvokeMember(propName, BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public, null, this, new object[] { propValue });
        }

        /// <summary>
        /// use runtime invocation to get the object property value
        /// </summary>
        /// <param name="propName">the name of the property</param>
        /// <returns>the property</returns>
        public virtual object GetProperty(string propName)
        {
            // Public instance properties only; throws if the name is not found.
            return GetType().InvokeMember(propName, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, this, new object[] { });
        }
        #endregion
    }
    #endregion
}
