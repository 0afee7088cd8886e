/*
 * Runs text, scalar, non-query, reader and multi-batch commands on one open connection that it
 * owns, with an optional transaction and a deadlock retry. Every Execute method builds its command
 * through PrepareCommand, which adds the parameters and attaches the current transaction. A SQL
 * Server deadlock-victim error makes the command wait and run once more. Transactions follow
 * Begin, then Commit or Rollback, then EndTransaction, and Dispose ends any transaction before
 * closing the connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Data.OracleClient;

namespace NETCommon.DataAccessLayer
{
    public class DbExecuteCommand : IDisposable
    {
        private DbConnection connection = null;

        /// <summary>
        /// Static, so this priority and the wait below are shared by all instances and apply to
        /// each command object constructed after they change.
        /// </summary>
        private static int deadlockPriority = 3;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep before the retry; 0 retries at once.
        /// </summary>
        private static int deadlockResubmitAfter = 0;
        // SQL Server's error number for a transaction chosen as the deadlock victim, the only
        // failure that is resubmitted.
        private const int DeadlockError = 1205;

        public static int DeadlockResubmitAfter
        {
            get { return deadlockResubmitAfter; }
            set { deadlockResubmitAfter = value; }
        }

        public static int DeadlockPriority
        {
            get { return deadlockPriority; }
            set { deadlockPriority = value; }
        }

        public DbExecuteCommand(DbConnection connection)
        {
            this.connection = connection;
            // This runs before any transaction exists, so the SET command is sent outside one.
            SetDeadlockPriority(DeadlockPriority);
        }

        public void SetDeadlockPriority(int priority)
        {
            try
            {
                // Only SQL Server receives the SET command. Any error from it is ignored, and the
                // object stays usable.
                if (connection.GetType() == typeof(SqlConnection))
                    ExecuteNonQuery("SET DEADLOCK_PRIORITY " + priority.ToString(), null, null);
            }
            catch
            {
            }
        }

        public DbCommand PrepareCommand(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            DbCommand cmd = connection.CreateCommand();

            cmd.CommandText = commandText;
            cmd.CommandType = commandType;

            // Parameters are added only when both arrays are given with equal lengths; otherwise
            // the command runs with none.
            if (paramNames != null && paramValues != null && paramNames.Length == paramValues.Length)
            {
                for (int i = 0; i < paramNames.Length; i++)
                {
                    DbParameter p = null;
                    string paramName = paramNames[i];
                    
                    if (cmd is OracleCommand)
                    {
                        // Oracle uses colon names: @id becomes :parid in CommandText, and the
                        // parameter itself is named parid.
                        paramName = paramName.TrimStart(new char[] { '@' });
                        paramName = ":par" + paramName;
                        cmd.CommandText = cmd.CommandText.Replace(paramNames[i], paramName);
                        string name = paramName.TrimStart(new char[] { ':' });
                        // A null value is sent as DBNull.Value on both paths.
                        p = new OracleParameter(name, paramValues[i] == null ? DBNull.Value : paramValues[i]);
                    }
                    else
                    {
                        p = cmd.CreateParameter();
                        p.ParameterName = paramName;
                        p.Value = paramValues[i] == null ? DBNull.Value : paramValues[i];
                    }
                    
                    cmd.Parameters.Add(p);
                }
            }

            // Commands run inside the active transaction when one has been begun.
            if (tran != null)
                cmd.Transaction = tran;

            return cmd;
        }

        /// <summary>
        /// Execute a SELECT command with custom command behavior options
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="commandType"></param>
        /// <param name="commandBehavior"></param>
        /// <param name="paramNames"></param>
        /// <param name="paramValues"></param>
        /// <returns></returns>
        public DbReader ExecuteReader(string commandText, CommandType commandType, CommandBehavior commandBehavior, string[] paramNames, object[] paramValues)
        {
            DbCommand command = PrepareCommand(commandText, commandType, paramNames, paramValues);

            try
            {
                // The caller must dispose the returned DbReader; the connection stays with this
                // object.
                return new DbReader(command.ExecuteReader(commandBehavior));
            }
            catch (SqlException e) when (e.Number == DeadlockError)
            {
                // Only the deadlock-victim error is retried, once, with a freshly built command. A
                // second failure is thrown to the caller.
                Thread.Sleep(DeadlockResubmitAfter);
                //Try Resubmit the command
                command = PrepareCommand(commandText, commandType, paramNames, paramValues);

                return new DbReader(command.ExecuteReader(commandBehavior));
            }
        }

      
        public DbReader ExecuteReader(string commandText)
        {
            return ExecuteReader(commandText, CommandType.Text, CommandBehavior.Default, null, null);
        }

       
        public DbReader ExecuteReader(string commandText, string[] paramNames, object[] paramValues)
        {
            return ExecuteReader(commandText, CommandType.Text, CommandBehavior.Default, paramNames, paramValues);
        }


        public object ExecuteScalar(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            DbCommand command = PrepareCommand(commandText, commandType, paramNames, paramValues);

            try
            {
                return command.ExecuteScalar();
            }
            catch (SqlException e) when (e.Number == DeadlockError)
            {
                // Same single retry after the wait as in ExecuteReader.
                Thread.Sleep(DeadlockResubmitAfter);
                command = PrepareCommand(commandText, commandType, paramNames, paramValues);

                return command.ExecuteScalar();
            }
        }


        public object ExecuteScalar(string commandText, CommandType commandType)
        {
            return ExecuteScalar(commandText, commandType, null, null);
        }

        public object ExecuteScalar(string commandText)
        {
            return ExecuteScalar(commandText, CommandType.Text);
        }

        public int ExecuteNonQuery(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            DbCommand command = PrepareCommand(commandText, commandType, paramNames, paramValues);

            try
            {
                return command.ExecuteNonQuery();
            }
            catch (SqlException e) when (e.Number == DeadlockError)
            {
                Thread.Sleep(DeadlockResubmitAfter);
                command = PrepareCommand(commandText, commandType, paramNames, paramValues);

                return command.ExecuteNonQuery();
            }
        }

        public int ExecuteNonQuery(string commandText, string[] paramNames, object[] paramValues)
        {
            return ExecuteNonQuery(commandText, CommandType.Text, paramNames, paramValues);
        }

        public void ExecuteBatch(string commandText)
        {

            List<string> commands = new List<string>();

            using (StringReader r = new StringReader(commandText))
            {
                string line = null;
                string sqlcmd = "";

                while ((line = r.ReadLine()) != null)
                {
                    // Batches are split on lines that contain only "go", ignoring case and
                    // whitespace. Empty batches between two "go" lines are skipped.
                    line = line.Trim().Trim(new char[] { '\n', '\r' }).Trim();
                    if (line.ToLower() == "go")
                    {
                        // sqlcmd is empty only when no line, blank ones included, has come since
                        // the last go. A blank line adds a line break and so makes a batch.
                        if (!string.IsNullOrEmpty(sqlcmd))
                            commands.Add(sqlcmd);
                        sqlcmd = "";
                    }
                    else
                        sqlcmd = sqlcmd + line + "\r\n";
                }

                // Text after the last go, or a script with no go at all, forms the final batch.
                if (!string.IsNullOrEmpty(sqlcmd))
                    commands.Add(sqlcmd);
            }

            // Batches run in order on this connection and inside any active transaction. The first
            // failure stops the rest.
            foreach (string c in commands)
            {
                ExecuteNonQuery(c, null, null);
            }
        }
        /// <summary>
        /// Set by BeginTransaction and cleared only by EndTransaction or Dispose.
        /// </summary>
        DbTransaction tran = null;

        /// <summary>
        /// Starts a transaction
        /// </summary>
        public void BeginTransaction()
        {
            // Throws if a transaction is set, including one already committed or rolled back but
            // not yet ended.
            if (tran != null)
                throw new InvalidOperationException();

            tran = connection.BeginTransaction();
        }

        /// <summary>
        /// Ends the transaction
        /// </summary>
        public void CommitTransaction()
        {
            if (tran == null)
                throw new InvalidOperationException();

            // Commit does not clear tran, so EndTransaction must follow before another
            // BeginTransaction.
            tran.Commit();
        }
        
        /// <summary>
        /// Rolls back the transaction
        /// </summary>
        public void RollbackTransaction()
        {
            if (tran == null)
                throw new InvalidOperationException();

            tran.Rollback();
        }

        /// <summary>
        /// Ends any active transaction
        /// </summary>
        public void EndTransaction()
        {
            try
            {
                if (tran != null)
                    tran.Dispose();
            }
            finally
            {
                tran = null;
            }
        }


        public void Dispose()
        {
            // The transaction is disposed before the connection closes.
            EndTransaction();

            try
            {
                if (connection != null)
                {
                    // Close errors are ignored so Dispose still runs. In finally, connection is
                    // set to null even if Dispose throws, so later calls on this object find no
                    // connection.
                    try
                    {
                        if (connection.State == ConnectionState.Open)
                            connection.Close();
                    }
                    catch
                    {
                    }

                    connection.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                connection = null;
            }
        }

        /// <summary>
        /// Static splitter with the same go rule as ExecuteBatch but without trimming: only a line
        /// that is exactly go, in any case, splits, and lines keep their spaces. For example, the
        /// lines a, go, b give the two strings a\r\n and b\r\n.
        /// </summary>
        public static string[] ParseBatch(string batch)
        {
            StringReader reader = new StringReader(batch);

            string result = "";
            string str = null;
            List<string> results = new List<string>();

            while ((str = reader.ReadLine()) != null)
            {
                if (str.ToLower() == "go")
                {
                    if (result != "")
                        results.Add(result);
                    result = "";
                }
                else
                    result = result + str + "\r\n";
            }

            if (result != "")
                results.Add(result);

            return results.ToArray();
        }
    }
}
