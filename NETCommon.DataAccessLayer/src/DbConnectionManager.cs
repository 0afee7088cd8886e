/*
 * Keeps a template connection for SQL Server, SQL Server Compact or Oracle and hands out fresh
 * connections built from its connection string. The static Create methods build the string and the
 * template, and GetConnection makes a new connection of the matching provider class on each call.
 * CreateDbExecuteCommand opens one such connection and passes it to a DbExecuteCommand, which then
 * owns it. Dispose closes and disposes only the template.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OracleClient;

using System.Data.SqlServerCe;

namespace NETCommon.DataAccessLayer
{
    public class DbConnectionManager : IDisposable
    {
        /// <summary>
        /// Serves as the source of the connection string; GetConnection never returns this object
        /// itself.
        /// </summary>
        private DbConnection connection;
        private ConnectionType connectionType = ConnectionType.SQLServer;

        public DbConnectionManager(DbConnection connection, ConnectionType connectionType)
        {
            this.connection = connection;
            this.connectionType = connectionType;
        }

        private DbConnection CreateSqlServer()
        {
            return new SqlConnection(connection.ConnectionString);
        }

        private DbConnection CreateSqlServerCompact()
        {
            return new SqlCeConnection(connection.ConnectionString);
        }

        private DbConnection CreateOracle()
        {
            return new OracleConnection(connection.ConnectionString);
        }

        /// <summary>
        /// Each call returns a new connection that the caller must dispose, opened first when open
        /// is true. It returns null when the manager was built without a connection.
        /// </summary>
        public DbConnection GetConnection(bool open)
        {
            if (connection == null)
                return null;
            DbConnection result = null;

            if (connectionType == ConnectionType.SQLServer)
                result = CreateSqlServer();
            else if (connectionType == ConnectionType.SQLServerCompact)
                result = CreateSqlServerCompact();
            else if (connectionType == ConnectionType.Oracle)
                result = CreateOracle();

            if (open)
                result.Open();

            return result;
        }

        public DbExecuteCommand CreateDbExecuteCommand()
        {
            // The opened connection is disposed when the returned command is disposed.
            return new DbExecuteCommand(GetConnection(true));
        }

        public void Dispose()
        {
            try
            {
                // Close errors are ignored, so the template is still disposed in finally.
                if (connection != null && connection.State != ConnectionState.Closed)
                    connection.Close();
            }
            catch
            {
            }
            finally
            {
                if (connection != null)
                    connection.Dispose();
            }
        }


        public static DbConnectionManager CreateSQLServer(string server, string initialCatalog)
        {
            // Integrated security is on, so the null user name and password are not used.
            return CreateSQLServer(server, initialCatalog, true , null, null);
        }

        public static DbConnectionManager CreateSQLServer(string server, string initialCatalog, string userName, string password)
        {
            return CreateSQLServer(server, initialCatalog, false, userName, password); 
        }

        public static DbConnectionManager CreateSQLServer(string server, string initialCatalog, bool integratedSecurity, string userName, string password)
        {
            SqlConnectionStringBuilder csb = new SqlConnectionStringBuilder();

            csb.DataSource = server;
            csb.InitialCatalog = initialCatalog;
            csb.IntegratedSecurity = integratedSecurity;

            // MultipleActiveResultSets lets one connection keep several open readers at once. That
            // matters when a DbReader is still being read while another command runs on the same
            // DbExecuteCommand.
            csb.MultipleActiveResultSets = true;

            if (!csb.IntegratedSecurity)
            {
                csb.UserID = userName;
                csb.Password = password;
            }

            SqlConnection conn = new SqlConnection(csb.ToString());
            
            return new DbConnectionManager(conn, ConnectionType.SQLServer);            
        }

        public static DbConnectionManager CreateOracle(string server, string initialCatalog, string userName, string password)
        {
            string connStr = string.Format(@"Data Source=(DESCRIPTION=
                         (ADDRESS_LIST=(ADDRESS=(PROTOCOL=TCP)(HOST={0})(PORT=1521)))
                         (CONNECT_DATA=(SERVER=DEDICATED)(SERVICE_NAME={1})));
                         User Id={2};Password={3};", server, initialCatalog, userName, password);



            OracleConnection conn = new OracleConnection(connStr);

            return new DbConnectionManager(conn, ConnectionType.Oracle);
        }

        public static DbConnectionManager CreateConnection(ConnectionType connectionType, string server, string initialCatalog, bool integratedSecurity, string userName, string password)
        {
            if (connectionType == ConnectionType.SQLServer)
                return CreateSQLServer(server, initialCatalog, integratedSecurity, userName, password);
            else if (connectionType == ConnectionType.Oracle)
                return CreateOracle(server, initialCatalog, userName, password);
            else if (connectionType == ConnectionType.SQLServerCompact)
                return CreateSQLServerCE(initialCatalog);

            // Reached when connectionType matches none of the three types.
            return null;
        }

        public static DbConnectionManager CreateConnection(DbConnectionConfig connectionConfig)
        {
            // Passes Database as the initial catalog, which for Compact is the database file path.
            return CreateConnection(connectionConfig.ConnectionType, connectionConfig.Server, connectionConfig.Database,
                                                    connectionConfig.IntegratedSecurity, connectionConfig.UserName, connectionConfig.Password);
        }

        public static DbConnectionManager CreateSQLServerCE(string databaseFilePath)
        {
            SqlCeConnection connection = new SqlCeConnection(string.Format("Data Source={0}", databaseFilePath));
            return new DbConnectionManager(connection, ConnectionType.SQLServerCompact);
        }
    }
}
