/*
 * Checks for and creates SQL Server tables and columns through a DbConnectionManager. Each method
 * opens its own connection via CreateDbExecuteCommand and disposes it at the end of its using
 * block. Errors are swallowed: the checks then return false and the create methods return without
 * any sign of failure. A caller can confirm the result afterwards with IsTableExists or
 * IsColumnExists.
 */
using System;
using System.Data;

namespace NETCommon.DataAccessLayer
{

    public class SQLServerSchemaHelper
    {
        private DbConnectionManager dbConnectionManager;

        public SQLServerSchemaHelper(DbConnectionManager dbConnectionManager)
        {
            this.dbConnectionManager = dbConnectionManager;
        }

        /// <summary>
        /// Check if specified colum name exists in the specified table.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public bool IsColumnExists(string tableName, string columnName)
        {
            try
            {
                using (DbExecuteCommand ec = dbConnectionManager.CreateDbExecuteCommand())
                {
                    // table_name is matched without a schema, so a table of that name in any
                    // schema counts.
                    object result = ec.ExecuteScalar("select count(column_name) from information_schema.columns where table_name=@tblName and column_name=@colName",
                                        CommandType.Text, new string[]{"@tblName", "@colName"}, new object[]{tableName, columnName});

                    // COUNT returns a number, so the null and DBNull checks only guard the
                    // conversion.
                    return result != null && result != DBNull.Value && Convert.ToInt32(result) > 0;
                }
            }
            catch
            {
                // A connection or query error is reported the same as a missing column.
                return false;
            }
        }

        public bool IsTableExists(string tableName)
        {
            try
            {
                using (DbExecuteCommand ec = dbConnectionManager.CreateDbExecuteCommand())
                {
                    object result = ec.ExecuteScalar("select count(table_name) from information_schema.tables where table_name=@tblName",
                                        CommandType.Text, new string[] { "@tblName" }, new object[] { tableName });

                    return result != null && result != DBNull.Value && Convert.ToInt32(result) > 0;
                }
            }
            catch
            {
                // As above, any error reads as the table not existing.
                return false;
            }
        }

        public void CreateTable(string tableName, string[] columnSpecs)
        {
            try
            {
                // Specs are joined with commas. Table T with the specs id int primary key and name
                // varchar(50) gives create table T(id int primary key,name varchar(50)).
                string sql = "create table " + tableName + "(";
                
                foreach (string s in columnSpecs)
                    //IE: cas int primary key
                    sql = sql + s + ",";

                sql = sql.TrimEnd(',') + ")";

                using (DbExecuteCommand ec = dbConnectionManager.CreateDbExecuteCommand())
                {
                    ec.ExecuteNonQuery(sql, null, null);
                }
            }
            catch
            {
            }

        }

        public void AddColumn(string tableName, string columnSpec)
        {
            try
            {
                // For example, table T and spec c int give alter table T add c int.
                string sql = "alter table " + tableName + " add " + columnSpec;
                
                using (DbExecuteCommand ec = dbConnectionManager.CreateDbExecuteCommand())
                {
                    ec.ExecuteNonQuery(sql, null, null);
                }
            }
            catch
            {
            }
        }


    }
}
