using System.Xml;
using NETCommon.DataAccessLayer;

namespace NETCommon.Mail
{
	/// <summary>
	/// SMTP server and sender of notification e-mails, kept as the element "SmtpSettings".
	/// </summary>
	public class SmtpSettings : XmlDataObject
	{
		public SmtpSettings()
		{
			Server = User = Password = SenderAddress = "";
			Port = 25;
		}

		public string Server { get; set; }

		public int Port { get; set; }

		/// <summary>User and Password sign in only when both are filled in.</summary>
		public string User { get; set; }

		public string Password { get; set; }

		public string SenderAddress { get; set; }

		public override void ReadFromXml(XmlElement el)
		{
			ElementRW rw = new ElementRW(el);
			Server = rw.GetString("Server", "");
			Port = rw.GetInt32("Port", 25);
			User = rw.GetString("User", "");
			Password = rw.GetString("Password", "");
			SenderAddress = rw.GetString("SenderAddress", "");
		}

		public override void WriteToXml(XmlWriter writer, bool writeElement)
		{
			using (ElementRW rw = new ElementRW(writer, writeElement ? "SmtpSettings" : ""))
			{
				rw.WriteString("Server", Server);
				rw.WriteInt32("Port", Port);
				rw.WriteString("User", User);
				rw.WriteString("Password", Password);
				rw.WriteString("SenderAddress", SenderAddress);
			}
		}
	}
}
