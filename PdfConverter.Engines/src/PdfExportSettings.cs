/*
 * Holds PDF document metadata and output version choices, persists them as XML through ElementRW,
 * and copies them onto PdfNET export settings. The static DefaultPDFA seeds PDFA both in the
 * constructor and when a read element lacks it. ConfigurePdfNET turns these values into a PdfNET
 * version, with PDF/A taking precedence over the Version string.
 */
using System;
using System.Text;
using System.Xml;
using NETCommon.DataAccessLayer;


namespace PdfConverter.Engines
{
    public class PdfExportSettings : XmlDataObject
    {
        #region Private Members ##################################

        string m_Title;
        string m_Subject;
        string m_Author;
        string m_Keywords;
        bool m_PDFA;
        bool m_Pdfa1a;
        string m_Version;
        #endregion

        #region Public Static Members ############################

        /// <summary>
        /// Shared by every instance; changing it affects objects constructed or read from XML
        /// afterwards, not the PDFA value of existing ones.
        /// </summary>
        static bool m_DefaultPDFA = false;
        /// <summary>
        /// Get or Set DefaultPDFA
        /// </summary>
        public static bool DefaultPDFA
        {
            get { return m_DefaultPDFA; }
            set { m_DefaultPDFA = value; }
        }
        #endregion

        #region Public Instance Members ##########################

        /// <summary>
        /// get or set Title
        /// </summary>
        public string Title { get { return m_Title; } set { m_Title = value; } }
        /// <summary>
        /// get or set Subject
        /// </summary>
        public string Subject { get { return m_Subject; } set { m_Subject = value; } }
        /// <summary>
        /// get or set Author
        /// </summary>
        public string Author { get { return m_Author; } set { m_Author = value; } }
        /// <summary>
        /// get or set Keywords
        /// </summary>
        public string Keywords { get { return m_Keywords; } set { m_Keywords = value; } }
        /// <summary>
        /// get or set PDFA
        /// </summary>
        public bool PDFA { get { return m_PDFA; } set { m_PDFA = value; } }

        /// <summary>
        /// get or set Image2PDFA1a
        /// </summary>
        public bool Image2PDFA1a { get { return m_Pdfa1a; } set { m_Pdfa1a = value; } }

        /// <summary>
        /// get or set Version
        /// </summary>
        public string Version { get { return m_Version; } set { m_Version = value; } }
        #endregion

        #region Constructors/destructor ##########################
        public PdfExportSettings()
        {
            Keywords = Author = Subject = Title = "";
            Image2PDFA1a = false;
            PDFA = DefaultPDFA;
            // This Version matches none of the strings ConfigurePdfNET maps, so a freshly
            // constructed object leaves the PdfNET version untouched unless PDFA is true.
            Version = "";
        }

        #endregion

        #region Methods ###########################################

        /// <summary>
        /// read its own data from an xml element
        /// </summary>
        /// <param name="el">el</param>
        public override void ReadFromXml(System.Xml.XmlElement el)
        {
            ElementRW el_rw = new ElementRW(el);

            Title = el_rw.GetString("Title");
            Subject = el_rw.GetString("Subject");
            Author = el_rw.GetString("Author");
            Keywords = el_rw.GetString("Keywords");
            // Missing values fall back differently from the constructor: PDFA to DefaultPDFA,
            // Image2PDFA1a to false, and Version to "PDF 1.4".
            PDFA = el_rw.GetBool("PDFA", DefaultPDFA);
            Image2PDFA1a = el_rw.GetBool("Image2PDFA1a", false);
            Version = el_rw.GetString("Version", "PDF 1.4");
        }

        /// <summary>
        /// write its own data to an xml writer
        /// </summary>
        /// <param name="writer">writer</param>
        /// <param name="writeElement">indicates whether to write parent element tag</param>
        public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement)
        {
            // These element names must stay equal to those ReadFromXml reads for values to survive
            // a round trip; the using block ends the ElementRW after all seven values are written.
            using (ElementRW el_rw = new ElementRW(writer, writeElement ? "PdfExportSettings" : ""))
            {
                el_rw.WriteString("Title", Title);
                el_rw.WriteString("Subject", Subject);
                el_rw.WriteString("Author", Author);
                el_rw.WriteString("Keywords", Keywords);
                el_rw.WriteBool("PDFA", PDFA);                
                el_rw.WriteBool("Image2PDFA1a", Image2PDFA1a);
                el_rw.WriteString("Version", Version);
            }
        }

        /// <summary>
        /// Copies only the four text fields; PDFA and Version are handled by ConfigurePdfNET.
        /// </summary>
        internal void ConfigurePdfNETMeta(PdfNET.Metadata meta)
        {
            meta.Title = Title;
            meta.Subject = Subject;
            meta.Author = Author;
            meta.Keywords = Keywords;
        }

        internal void ConfigurePdfNET(PdfNET.PdfExportSettings pex, bool image2pdf)
        {
            ConfigurePdfNETMeta(pex.Metadata);
            // Runs after the metadata copy, which overwrites the four PdfNET metadata fields with
            // this object's values.
            pex.KeepOriginalMetadata = false;

            if (PDFA)
            {
                // With PDFA true the Version string is ignored. PDFA1A is chosen only when
                // image2pdf and Image2PDFA1a are both true; for example, PDFA true, image2pdf
                // false and Image2PDFA1a true still gives PDFA2B.
                pex.Version = PdfNET.PdfVersion.PDFA2B;
                if (image2pdf)
                {
                    if (Image2PDFA1a)
                        pex.Version = PdfNET.PdfVersion.PDFA1A;
                    else
                        pex.Version = PdfNET.PdfVersion.PDFA2B;
                }
            }
            else
            {
                // Exact, case-sensitive match; any other text, such as "PDF 1.3" or "pdf 1.4",
                // leaves pex.Version as it was.
                if (Version == "PDF 1.4")
                    pex.Version = PdfNET.PdfVersion.V14;
                else if (Version == "PDF 1.5")
                    pex.Version = PdfNET.PdfVersion.V15;
                else if (Version == "PDF 1.6")
                    pex.Version = PdfNET.PdfVersion.V16;
                else if (Version == "PDF 1.7")
                    pex.Version = PdfNET.PdfVersion.V17;
            }
        }
        #endregion
    }
}
