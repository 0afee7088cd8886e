/*
 * Holds the settings for one database connection and moves them between XML and a provider
 * connection string. WriteToXml and ReadFromXml use the same six child element names, so text from
 * ToXml can be read back by FromXml. ToConnectionString builds a string for SQL Server, Oracle or
 * SQL Server Compact from the same fields.
 */
using System;
using System.Text;
using System.Xml;
using System.Data.SqlClient;


namespace NETCommon.DataAccessLayer
{
    public class DbConnectionConfig
    {

        /// <summary>
        /// Defaults to SQL Server with integrated security and empty names.
        /// </summary>
        public DbConnectionConfig() 
            : this(ConnectionType.SQLServer, "", "", true, "", "")
        {
        }

        private string server = "";
        private string database = "";
        private string user = "";
        private string password = "";


        public DbConnectionConfig(ConnectionType connectionType, string server, string database, bool integratedSecurity, string user, string password)
        {
            this.type = connectionType;
            this.server = server;
            this.database = database;
            this.integratedSecurity = integratedSecurity;
            this.user = user;
            this.password = password;
        }

        public DbConnectionConfig(XmlElement e)
        {
            ReadFromXml(e);
        }

        /// <summary>
        /// SQL Server Compact keeps its database file path in the Database field.
        /// </summary>
        public DbConnectionConfig(string sqlCeDatabase)
            : this(ConnectionType.SQLServerCompact, "", sqlCeDatabase, true, "", "")
        {
        }



        #region Properties
        ConnectionType type = ConnectionType.SQLServer;

        public ConnectionType ConnectionType
        {
            get { return type; }
            set { type = value; }
        }


        public string Server
        {
            get { return server; }
            set { server = value; }
        }

        public string Database
        {
            get { return database; }
            set { database = value; }
        }

        bool integratedSecurity = false;

        public bool IntegratedSecurity
        {
            get { return integratedSecurity; }
            set { integratedSecurity = value; }
        }

        public string UserName
        {
            get { return user; }
            set { user = value; }
        }

        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        /// <summary>
        /// With writeElement false, the six fields go into whatever element the caller has open, so
        /// they can sit inside a larger document.
        /// </summary>
        public void WriteToXml(XmlWriter writer, bool writeElement)
        {
            if (writeElement)
                writer.WriteStartElement("Connection");

            writer.WriteElementString("ConnectionType", type.ToString());
            writer.WriteElementString("Server", server);
            writer.WriteElementString("Database", database);
            // bool.ToString writes True or False, which the bool.Parse in ReadFromXml reads back.
            writer.WriteElementString("IntegratedSecurity", integratedSecurity.ToString());
            writer.WriteElementString("UserName", user);
            writer.WriteElementString("Password", password);
            if (writeElement)
                writer.WriteEndElement();
            writer.Flush();
        }

        public void ReadFromXml(XmlElement el)
        {
            // All six child elements must exist. Enum.Parse and bool.Parse throw on text they
            // don't recognize, for example IntegratedSecurity set to yes.
            this.type = (ConnectionType)Enum.Parse(typeof(ConnectionType), el["ConnectionType"].InnerText);
            this.server = el["Server"].InnerText;
            this.database = el["Database"].InnerText;
            this.integratedSecurity = bool.Parse(el["IntegratedSecurity"].InnerText);
            this.user = el["UserName"].InnerText;
            this.password = el["Password"].InnerText;
        }

        public string ToXml()
        {
            //return formatted xml
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            settings.CloseOutput = true;

            XmlWriter w = XmlWriter.Create(sb, settings);
            WriteToXml(w, true);
            w.Flush();
            // The writer is closed before sb is read, so all buffered output has reached the
            // StringBuilder.
            w.Close();

            return sb.ToString();
        }

        public void FromXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            // The root element's name is not checked; only its children are read.
            ReadFromXml(doc.DocumentElement);
        }

        #endregion

        public string ToConnectionString()
        {
            string connStr = null;

            switch (type)
            {
            case ConnectionType.SQLServer:
                // Unlike DbConnectionManager.CreateSQLServer, this builder does not turn on
                // MultipleActiveResultSets.
                SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();
                csb.DataSource = Server;
                csb.InitialCatalog = Database;
                csb.IntegratedSecurity = IntegratedSecurity;

                // The user name and password go into the string only when integrated security is
                // off.
                if (!IntegratedSecurity)
                {
                    csb.UserID = UserName;
                    csb.Password = Password;
                }

                connStr = csb.ToString();
                break;

            case ConnectionType.Oracle:
                // Server is used as the host name and Database as the service name, on a fixed
                // port.
                connStr = string.Format(@"Data Source=(DESCRIPTION=
                         (ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT=1521)))
                         (CONNECT_DATA=(SERVER=DEDICATED)(SERVICE_NAME={1})));
                         User Id={2};Password={3};", Server, Database, UserName, Password);
                break;
            case ConnectionType.SQLServerCompact:
                // Database holds the file path here. A type that matches no case leaves connStr
                // null.
                connStr = string.Format("Data Source={0}", Database);
                break;
            }    
            
            return connStr;
        }
    }
}
