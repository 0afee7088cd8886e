using System.Xml;
using NETCommon.DataAccessLayer;

namespace NETCommon.Mail
{
	/// <summary>
	/// Recipients and %NAME% templates of a notification e-mail, kept as the element
	/// "EmailSettings".
	/// </summary>
	public class EmailSettings : XmlDataObject
	{
		public EmailSettings()
		{
			// Empty rather than null, so WriteToXml and callers never see null.
			To = Cc = Bcc = Subject = Body = "";
		}

		/// <summary>Recipients, separated by ';' or ','.</summary>
		public string To { get; set; }

		public string Cc { get; set; }

		public string Bcc { get; set; }

		public string Subject { get; set; }

		public string Body { get; set; }

		public override void ReadFromXml(XmlElement el)
		{
			ElementRW rw = new ElementRW(el);
			// Missing elements read as empty. These names must match those in WriteToXml, or the
			// value is lost on reload.
			To = rw.GetString("To", "");
			Cc = rw.GetString("Cc", "");
			Bcc = rw.GetString("Bcc", "");
			Subject = rw.GetString("Subject", "");
			Body = rw.GetString("Body", "");
		}

		public override void WriteToXml(XmlWriter writer, bool writeElement)
		{
			using (ElementRW rw = new ElementRW(writer, writeElement ? "EmailSettings" : ""))
			{
				rw.WriteString("To", To);
				rw.WriteString("Cc", Cc);
				rw.WriteString("Bcc", Bcc);
				rw.WriteString("Subject", Subject);
				rw.WriteString("Body", Body);
			}
		}
	}
}
