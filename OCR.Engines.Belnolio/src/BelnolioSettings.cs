/*
 * Holds the options for an external OCR program: PDF security, compression and metadata, plus the
 * program path, timeout, language and a PDF/A-1b flag. The constructor picks a language from the
 * thread culture and looks up the program path in the registry. LoadFromXml and SaveToXml carry
 * the values through PDF and General sections, and ShowDialog passes the instance to a settings
 * form. FormatCommandLine turns the current values into an argument string chosen by the
 * destination extension, with QuoteArgument escaping each free-text value. GetSetting and
 * PutSetting reach pdfa1b and the shared HidePdfSettings flag by name.
 */
using System;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using NETCommon.DataAccessLayer;
using OCR;

namespace OCR.Engines.Belnolio
{
	internal class BelnolioSettings : IOCREngineSettings2
	{
		/// <summary>
		/// Static, so it is shared by every BelnolioSettings instance and not stored in XML.
		/// </summary>
		private static bool hidePdfSettings = false;

		/// <summary>
		/// Parallel to langNames: FormatCommandLine finds a name at index i and uses the code at
		/// the same index, so both arrays must keep the same length and order.
		/// </summary>
		private static readonly string[] langCodes = new string[] { 
																  "en",
																  "de",
																  "fr",
																  "sv",
																  "es",
																  "da",
																  "it",
																  "pt",
																  "nl"
															  };

		internal static readonly string[] langNames = new string[] { 
																	  "English",
																	  "German",
																	  "French",
																	  "Swedish",
																	  "Spanish",
																	  "Danish",
																	  "Italian",
																	  "Portuguese",
																	  "Dutch"
																  };

		private string ocrPath;
		private bool    encrypt;
		private string  userPassword = "";
		private string  ownerPassword = "";
		private int     changesAllowed;
		private int     printingAllowed;
		private bool    contentCopyExtract;
		private bool    compressText;
		private bool    ascii85;
		/// <summary>
		/// Same default as the fallback used by LoadFromXml when MonoImageCompression is absent.
		/// </summary>
		private int   monoComp = 2;
		private string  title = "";
		private string  subject = "";
		private string  author = "";
		private string  keywords = "";
		private int    timeout = 1;
		private string  lang = "English";
		private bool pdfa1b;

		public BelnolioSettings()
		{
			// Only cultures starting with "en" or "de" are looked at; any other culture keeps the
			// "English" default set on the field.
			string culture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
			if(culture.StartsWith("en"))
			{
				lang = "English";
			}
			else if(culture.StartsWith("de"))
			{
				lang = "German";
			}

			try
			{
				// A null value name reads the key's default value. If the key is absent the result
				// is null, and File.Exists(null) is false, so the path still ends up empty. A
				// non-string value makes the cast throw, which the catch also turns into an empty
				// path.
				this.ocrPath = (string) Registry.GetValue(
					@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\ocr.exe",
					null,
					"");
				if(!File.Exists(ocrPath))
				{
					ocrPath = "";
				}
			}
			catch
			{
				ocrPath = "";
			}
		}

		public static bool HidePdfSettings
		{
			get {return hidePdfSettings;}
			set {hidePdfSettings = value;}
		}

		public void LoadFromXml(XmlElement el)
		{
			if(el == null)
			{
				throw new ArgumentNullException("el");
			}

			// Every section is optional; a missing section leaves its fields at their current
			// values instead of resetting them.
			if(el["PDF"] != null)
			{
				if(el["PDF"]["Security"] != null)
				{
					DbxReader reader = new DbxReader(el["PDF"]["Security"]);

					encrypt = reader.GetBool("Enabled", false);
					userPassword = reader.GetString("UserPassword", "");
					ownerPassword = reader.GetString("OwnerPassword", "");
					changesAllowed = reader.GetInt32("ChangesAllowed",0);
					printingAllowed = reader.GetInt32("Printing", 0);
					contentCopyExtract = reader.GetBool("CopyExtract", false);
				}

				if(el["PDF"]["Compression"] != null)
				{
					DbxReader reader = new DbxReader(el["PDF"]["Compression"]);
					this.compressText = reader.GetBool("CompressText", false);
					this.ascii85 = reader.GetBool("ASCII85Encoding", false);
					this.monoComp = reader.GetInt32("MonoImageCompression", 2);
				}

				if(el["PDF"]["Metadata"] != null)
				{
					DbxReader reader = new DbxReader(el["PDF"]["Metadata"]);
					// Unlike the Security and Compression reads, these pass no explicit default,
					// so a missing element yields whatever DbxReader returns by default.
					this.author = reader.GetString("Author");
					this.keywords = reader.GetString("Keywords");
					this.subject = reader.GetString("Subject");
					this.title = reader.GetString("Title");
				}
			}
			
			if(el["General"] != null)
			{
				DbxReader reader = new DbxReader(el["General"]);
				// A stored OcrPath replaces the registry path found by the constructor, and unlike
				// that path it is not checked with File.Exists.
				this.ocrPath = reader.GetString("OcrPath");
				this.timeout = reader.GetInt32("Timeout", 1);
				this.lang = reader.GetString("Language", "English");
				this.pdfa1b = reader.GetBool("Pdfa1b", false);
			}
		}

		/// <summary>
		/// writeElement decides whether the sections go inside a Belnolio wrapper. LoadFromXml
		/// expects el to be the element that directly contains PDF and General.
		/// </summary>
		public void SaveToXml(XmlWriter writer, bool writeElement)
		{
			if(writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			// With writeElement false, PDF and General are written directly into whatever element
			// the caller has open, which is the shape LoadFromXml expects.
			if(writeElement)
			{
				writer.WriteStartElement("Belnolio");
			}

			writer.WriteStartElement("PDF");
			
			writer.WriteStartElement("Security");
			// bool.ToString writes "True" or "False", which the reader's GetBool must parse back
			// on load.
			writer.WriteElementString("Enabled", encrypt.ToString());
			writer.WriteElementString("UserPassword", userPassword);
			writer.WriteElementString("OwnerPassword", ownerPassword);
			writer.WriteElementString("ChangesAllowed", changesAllowed.ToString());
			writer.WriteElementString("Printing", printingAllowed.ToString());
			writer.WriteElementString("CopyExtract", contentCopyExtract.ToString());
			writer.WriteEndElement();
			
			writer.WriteStartElement("Compression");
			writer.WriteElementString("CompressText", compressText.ToString());
			writer.WriteElementString("ASCII85Encoding", ascii85.ToString());
			writer.WriteElementString("MonoImageCompression", monoComp.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("Metadata");
			writer.WriteElementString("Title", title);
			writer.WriteElementString("Subject", subject);
			writer.WriteElementString("Author", author);
			writer.WriteElementString("Keywords", keywords);
			writer.WriteEndElement();
			
			// Closes PDF; General is a sibling of PDF, not a child.
			writer.WriteEndElement();
			
			writer.WriteStartElement("General");
			writer.WriteElementString("OcrPath", ocrPath);
			writer.WriteElementString("Timeout", timeout.ToString());
			writer.WriteElementString("Language", lang);
			writer.WriteElementString("Pdfa1b", pdfa1b.ToString());
			writer.WriteEndElement();


			if(writeElement)
			{
				writer.WriteEndElement();
			}
		}

		public DialogResult ShowDialog(IWin32Window parent)
		{
			// The form is built around this same instance, not a copy made here.
			BelnolioSettingsFrm frm = new BelnolioSettingsFrm(this);
			return frm.ShowDialog(parent);
		}

		public object GetSetting(string settingName)
		{
			// Names must match exactly, case included. An unknown name returns null, whereas
			// PutSetting throws for one.
			if(settingName == "pdfa1b")
			{
				return this.pdfa1b;
			}
			else if(settingName == "HidePdfSettings")
			{
				return hidePdfSettings;
			}
			else
			{
				return null;
			}
		}

		public void PutSetting(string settingName, object value)
		{
			if(settingName == "pdfa1b")
			{
				// Convert.ToBoolean accepts a bool, the strings "True"/"False" in any case, or a
				// number (nonzero is true); a null value gives false.
				this.pdfa1b = Convert.ToBoolean(value);
			}
			else if(settingName == "HidePdfSettings")
			{
				hidePdfSettings = true;
			}
			else
			{
				throw new NotSupportedException("The property is not supported");
			}
		}

	
		// Properties
		public bool Encrypt
		{
			get {return this.encrypt;}
			set {this.encrypt = value;}
		}
		public string UserPassword
		{
			get {return this.userPassword;}
			set {this.userPassword = value;}
		}
		public string OwnerPassword
		{
			get {return this.ownerPassword;}
			set {this.ownerPassword = value;}
		}
		public int ChangesAllowed
		{
			get {return this.changesAllowed;}
			set {this.changesAllowed = value;}
		}
		
		public int Printing
		{
			get {return this.printingAllowed;}
			set {this.printingAllowed = value;}
		}
		
		public bool ContentCopyExtract
		{
			get {return this.contentCopyExtract;}
			set {this.contentCopyExtract = value;}
		}
	
		public bool CompressText
		{
			get {return this.compressText;}
			set {this.compressText = value;}
		}
		
		public bool ASCII85Encoding
		{
			get {return this.ascii85;}
			set {this.ascii85 = value;}
		}

		public int MonoImageCompression
		{
			get
			{
				return this.monoComp;
			}
			set
			{
				this.monoComp = value;
			}
		}

		public string Title
		{
			get {return this.title;}
			set {this.title = value;}
		}

		public string Author
		{
			get {return this.author;}
			set {this.author = value;}
		}


		public string Keywords
		{
			get {return this.keywords;}
			set {this.keywords = value;}
		}

		public int Timeout
		{
			get {return this.timeout;}
			set {this.timeout = value;}
		}

		public string Language
		{
			get {return this.lang;}
			set {this.lang = value;}
		}

		public string Subject
		{
			get { return this.subject; }
			set { this.subject = value; }
		}
	
		public string OcrPath
		{
			get
			{
				return this.ocrPath;
			}
			set
			{
				this.ocrPath = value;
			}
		}

			
		public bool Pdfa1b
		{
			get { return this.pdfa1b; }
			set { this.pdfa1b = value; }
		}

		// Methods
		internal string FormatCommandLine(string srcFiles, string dstFile)
		{
			string commandLine  = "";
			string extension = Path.GetExtension(dstFile);
			string outputFormat;
			string langCode;
			int i;

			// For "out.pdf" GetExtension gives ".pdf", so the format is "PDF". An output name
			// without an extension gives an empty format, and none of the three format switches is
			// added.
			outputFormat = extension.TrimStart('.').ToUpper();

			if(outputFormat == "PDF")
			{
				// Passwords are added only when non-empty, but the change and print levels are
				// always passed once encryption is on.
				if(Encrypt)
				{
					commandLine += " --secure";

					if(UserPassword != "")
					{
						commandLine += " --user " + QuoteArgument(UserPassword);
					}

					if(OwnerPassword != "")
					{
						commandLine += " --owner " + QuoteArgument(OwnerPassword);
					}

					commandLine += " --change " + ChangesAllowed.ToString();
					commandLine += " --print " + Printing.ToString();
					
					if(this.ContentCopyExtract)
					{
						commandLine += " --extract";
					}
				}
				
				if(compressText)
				{
					commandLine += " --comp-flate";
				}
				
				if(ascii85)
				{
					commandLine += " --comp-ascii";
				}
				
				// Passed for every PDF output, whatever the other compression switches are set to.
				commandLine += " --comp-mono " + monoComp.ToString();

				// A blank or whitespace-only value is skipped, but a non-blank value is quoted
				// untrimmed, so its surrounding spaces are kept.
				if(this.title.Trim() != "")
				{
					commandLine += " --title " + QuoteArgument(title);
				}

				if(this.subject.Trim() != "")
				{
					commandLine += " --subject " + QuoteArgument(subject);
				}

				if(this.keywords.Trim() != "")
				{
					commandLine += " --keywords " + QuoteArgument(keywords);
				}

				if(this.author.Trim() != "")
				{
					commandLine += " --author " + QuoteArgument(author);
				}

				commandLine += " --pdf";
			}
			else if(outputFormat == "RTF")
			{
				commandLine += " --rtf";
			}
			else if(outputFormat == "TXT")
			{
				commandLine += " --ascii";
			}

			// The name match ignores case. Example: lang "german" matches langNames[1] and yields
			// "de". A name not in the table, such as "Polish", falls back to "en".
			langCode = "en";
			for(i=0; i<langNames.Length; i++)
			{
				if(this.lang.ToLower() == langNames[i].ToLower())
				{
					langCode = langCodes[i];
					break;
				}
			}

			commandLine += " --language " + langCode;
			commandLine += " --output-file " + QuoteArgument(dstFile);		
			// srcFiles is quoted as a whole, so it always reaches the program as a single
			// argument.
			commandLine += " " + QuoteArgument(srcFiles);
			

			return commandLine;
		}

		private static string QuoteArgument(string value)
		{
			if(value == null)
			{
				value = "";
			}
			// Doubles any run of backslashes that comes before a quote and escapes the quote,
			// following the Windows argument rules. Example: a\"b becomes a\\\"b, which parses
			// back to a\"b.
			value = Regex.Replace(value, "(\\\\*)\"", "$1$1\\\"");
			// Doubles trailing backslashes so they do not escape the closing quote. Example:
			// C:\out\ becomes "C:\out\\", which parses back to C:\out\.
			value = Regex.Replace(value, "(\\\\+)$", "$1$1");
			return "\"" + value + "\"";
		}
	}
}
