namespace NETCommon.DataAccessLayer
{
	using System;
	using System.Data;
	using System.Collections.Generic;

	/// <summary>
	/// Provides data acess for specific DbDataObject instance
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class DataObjectManager<T> where T : DbDataObject
	{
		private DbConnectionManager dbConnectionManager;

		/// <summary>
		/// Implement to return a "select * from ..."
		/// </summary>
		protected abstract string RawSelectCommand { get; }

		/// <summary>
		/// Implement to return the name of the PrimaryKey column
		/// </summary>
		protected abstract string PrimaryKeyColumn { get; }

		/// <summary>
		/// Implement to return the Table name for which this Manager server
		/// </summary>
		protected abstract string TableName { get; }

		/// <summary>
		/// Must be implemented - builds correct database access parameters
		/// </summary>
		/// <param name="operation"></param>
		/// <param name="dataObject"></param>
		/// <returns></returns>
		protected abstract DbParam[] GetParameters(DbOperation operation, T dataObject);

		/// <summary>
		/// Must be implemented - builds correct database access command, when it contains parameters,
		/// it is must be build with accordance to the GetParameters method
		/// </summary>
		/// <param name="operation"></param>
		/// <returns></returns>
		protected abstract string GetCommand(DbOperation operation);

		/// <summary>
		/// Must be implemented - builds correct database access command type
		/// </summary>
		/// <param name="operation"></param>
		/// <returns></returns>
		protected abstract CommandType GetCommandType(DbOperation operation);

		/// <summary>
		/// Must be implemented - creates a new data object which is an instance
		/// of the specific DbDataObject
		/// </summary>
		/// <returns></returns>
		public abstract T Create();

		/// <summary>
		/// Inserts the object into the database (if supported)
		/// </summary>
		/// <param name="dataObject"></param>
		/// <returns></returns>
		public virtual int Insert(T dataObject)
		{
			// Insert, Update, Delete and Select share one step: a parameter name without "@" gets
			// it added, and a null or empty parameter list passes no parameters.
			string command = GetCommand(DbOperation.Insert);
			DbParam[] parameters = GetParameters(DbOperation.Insert, dataObject);
			CommandType commandType = GetCommandType(DbOperation.Insert);
			string[] parameterNames = null;
			object[] parameterValues = null;
			if (parameters != null && parameters.Length > 0)
			{
				parameterNames = new string[parameters.Length];
				parameterValues = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++)
				{
					string name = parameters[i].Name;
					if (!name.StartsWith("@")) name = "@" + name;
					parameterNames[i] = name;
					parameterValues[i] = parameters[i].Value;
				}
			}

			using (DbExecuteCommand ec = this.CreateDbExecute())
			{
				return ec.ExecuteNonQuery(command, commandType, parameterNames, parameterValues);
			}
		}

		/// <summary>
		/// Updates the object into the database
		/// </summary>
		/// <param name="dataObject"></param>
		/// <returns></returns>
		public virtual int Update(T dataObject)
		{
			string command = GetCommand(DbOperation.Update);
			DbParam[] parameters = GetParameters(DbOperation.Update, dataObject);
			CommandType commandType = GetCommandType(DbOperation.Update);
			string[] parameterNames = null;
			object[] parameterValues = null;
			if (parameters != null && parameters.Length > 0)
			{
				parameterNames = new string[parameters.Length];
				parameterValues = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++)
				{
					string name = parameters[i].Name;
					if (!name.StartsWith("@")) name = "@" + name;
					parameterNames[i] = name;
					parameterValues[i] = parameters[i].Value;
				}
			}

			using (DbExecuteCommand ec = this.CreateDbExecute())
			{
				return ec.ExecuteNonQuery(command, commandType, parameterNames, parameterValues);
			}
		}

		/// <summary>
		/// Deletes the object from the database
		/// </summary>
		/// <param name="dataObject"></param>
		/// <returns></returns>
		public virtual int Delete(T dataObject)
		{
			string command = GetCommand(DbOperation.Delete);
			DbParam[] parameters = GetParameters(DbOperation.Delete, dataObject);
			CommandType commandType = GetCommandType(DbOperation.Delete);
			string[] parameterNames = null;
			object[] parameterValues = null;
			if (parameters != null && parameters.Length > 0)
			{
				parameterNames = new string[parameters.Length];
				parameterValues = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++)
				{
					string name = parameters[i].Name;
					if (!name.StartsWith("@")) name = "@" + name;
					parameterNames[i] = name;
					parameterValues[i] = parameters[i].Value;
				}
			}

			using (DbExecuteCommand ec = this.CreateDbExecute())
			{
				return ec.ExecuteNonQuery(command, commandType, parameterNames, parameterValues);
			}
		}

		/// <summary>
		/// Selects the objects from the database 
		/// </summary>
		/// <returns></returns>
		public virtual T[] Select()
		{
			string command = GetCommand(DbOperation.Select);
			DbParam[] parameters = GetParameters(DbOperation.Select, null);
			CommandType commandType = GetCommandType(DbOperation.Select);
			string[] parameterNames = null;
			object[] parameterValues = null;
			if (parameters != null && parameters.Length > 0)
			{
				parameterNames = new string[parameters.Length];
				parameterValues = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++)
				{
					string name = parameters[i].Name;
					if (!name.StartsWith("@")) name = "@" + name;
					parameterNames[i] = name;
					parameterValues[i] = parameters[i].Value;
				}
			}

			using (DbExecuteCommand ec = this.CreateDbExecute())
			{
				using (DbReader r = ec.ExecuteReader(command, commandType, CommandBehavior.Default, parameterNames, parameterValues))
				{
					return ConsumeResult(r);
				}
			}
		}

		/// <summary>
		/// Gets Database object by specified ID
		/// </summary>
		/// <param name="ID"></param>
		/// <returns></returns>
		public virtual T GetObjectByID(object ID)
		{
			// The primary key column name is placed into the text as it is, and its value is
			// passed as a parameter named after it.
			string cmd = RawSelectCommand;
			CommandType cmdType = CommandType.Text;
			cmd += " where " + PrimaryKeyColumn + "=@" + PrimaryKeyColumn;
			using (DbExecuteCommand ec = this.CreateDbExecute())
			{
				using (DbReader r = ec.ExecuteReader(cmd, cmdType, CommandBehavior.Default, 
					new String[]{"@" + PrimaryKeyColumn}, new object[]{ID}))
				{
					T[] results = ConsumeResult(r);
					// Zero rows, or more than one, both give null.
					if (results.Length == 1)
						return results[0];
					else return null;
				}
			}
		}

		/// <summary>
		/// Finds the matching items from the database
		/// </summary>
		/// <param name="columnNames">The names of properties</param>
		/// <param name="columnValues">The values of properties, can be null</param>
		/// <param name="and">true = and, false = or</param>
		/// <param name="cb">Optional call back consume method, the developer must make 
		/// sure the default ConsumeResult(DbReader r) method will be called inside</param>
		/// <returns></returns>
		public virtual T[] Find(string[] columnNames, object[] columnValues, bool and, ConsumeCallback cb)
		{
			string cmd = RawSelectCommand;
			CommandType cmdType = CommandType.Text;
			// Column values may be null or empty; only a nonempty array of a different length is
			// rejected.
			if (columnNames != null && columnValues != null && columnValues.Length > 0 &&
				columnValues.Length != columnNames.Length)
				throw new ArgumentException("columnNames, columnValues");
			string[] parameterNames = null;
			object[] parameterValues = null;
			// columnNames must not be null here. With values null or empty, every column must be
			// null.
			if (columnNames.Length > 0)
			{
				cmd+=" where ";
				parameterNames = new string[columnNames.Length];
				parameterValues = new object[columnNames.Length];

				for (int i = 0; i < parameterNames.Length; i++)
				{
					parameterNames[i] = "@" + columnNames[i];
					// A null value matches with IS NULL, since "column = NULL" is never true.
					object value = columnValues == null || columnValues.Length == 0 ? null : columnValues[i];
					parameterValues[i] = value == null ? DBNull.Value : value;
					// Column names go into the SQL text as they are; only the values are
					// parameters. For example, names {"A","B"} with and=false give "where A=@A or
					// B=@B".
					cmd += columnNames[i] + (value == null ? " is null" : "=" + parameterNames[i]);
					if (i < parameterNames.Length - 1) cmd += and ? " and " : " or ";
				}
			}

			using (DbExecuteCommand dc = this.CreateDbExecute())
			{
				using (DbReader r = 
					dc.ExecuteReader(cmd, cmdType, CommandBehavior.Default, parameterNames, parameterValues))
				{
					return ConsumeResult(r, cb);
				}
			}
		}

		/// <summary>
		/// Executes non callback find 
		/// </summary>
		/// <param name="columnNames"></param>
		/// <param name="columnValues"></param>
		/// <param name="and"></param>
		/// <returns></returns>
		public T[] Find(string[] columnNames, object[] columnValues, bool and)
		{
			return Find(columnNames, columnValues, and, null);
		}

        /// <summary>
        /// Executes non callback "and" find 
        /// </summary>
        /// <param name="columnNames"></param>
        /// <param name="columnValues"></param>
        /// <returns></returns>
        public T[] Find(string[] columnNames, object[] columnValues)
        {
            return Find(columnNames, columnValues, true);
        }

		/// <summary>
		/// Finds the first item from the database
		/// </summary>
		/// <param name="columnNames">The names of properties</param>
		/// <param name="columnValues">The values of properties, can be null</param>
		/// <param name="and">true = and, false = or</param>
		/// <param name="cb">Optional call back consume method, the developer must make 
		/// sure the default ConsumeResult(DbReader r) method will be called inside</param>
		/// <returns></returns>
		public T FindFirst(string[] columnNames, object[] columnValues, bool and, ConsumeCallback cb)
		{
			T[] result = Find(columnNames, columnValues, and, cb);
			if (result.Length > 0) return result[0];
			else return null;
		}

		/// <summary>
		/// Finds the first item from the database with no callback
		/// </summary>
		/// <param name="columnNames"></param>
		/// <param name="columnValues"></param>
		/// <param name="and"></param>
		/// <returns></returns>
		public T FindFirst(string[] columnNames, object[] columnValues, bool and)
		{
			return FindFirst(columnNames, columnValues, and, null);
		}

        /// <summary>
        /// Finds the first item from the database with no callback
        /// </summary>
        /// <param name="columnNames"></param>
        /// <param name="columnValues"></param>
        /// <returns></returns>
        public T FindFirst(string[] columnNames, object[] columnValues)
        {
            return FindFirst(columnNames, columnValues, true);
        }

        /// <summary>
        /// Delegate to receive database objects when reading from db
        /// </summary>
        /// <param name="dataObject"></param>
        /// <returns></returns>
        public delegate bool ConsumeCallback(T dataObject);

		/// <summary>
		/// Checks whether a particular column exists in the database
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="columnName"></param>
		/// <returns></returns>
		public bool IsColumnExists(string tableName, string columnName)
		{
			// The count must be exactly one. A name that matches in more than one table or schema
			// counts as not existing.
			string sql = string.Format("select count(*) from information_schema.columns where table_name=@tableName and column_name=@columnName");
			using (DbExecuteCommand dec = this.CreateDbExecute())
			{
				object ret = dec.ExecuteScalar(sql, CommandType.Text, 
					new string[]{"@tableName","@columnName"}, new object[]{tableName,columnName});

                // A null or DBNull result counts as not existing.
                return ret != null && ret != DBNull.Value && Convert.ToInt32(ret) == 1;
			}			
		}

		/// <summary>
		/// Adds a new column to the database
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="columnName"></param>
		/// <param name="columnType"></param>
		/// <param name="defaultValue"></param>
		public void AddColumn(string tableName, string columnName, string columnType, string defaultValue)
		{
			// SQL Server specific syntax
			string sql = string.Format("alter table {0} add {1} {2} not null default {3}",
				tableName, columnName, columnType, defaultValue);

            // Every part is placed into the SQL text as it is, so defaultValue must already be a
            // valid SQL literal, such as a quoted string.
            using (DbExecuteCommand dec = this.CreateDbExecute())
			{
				// Execute
				dec.ExecuteNonQuery(sql, null, null);
			}
		}

		/// <summary>
		/// Consumes database reader results and creates objects to return
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		protected T[] ConsumeResult(DbReader r)
		{
            return ConsumeResult(r, null);
		}

        /// <summary>
        /// Consumes database reader results and creates objects to return
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        protected T[] ConsumeResult(DbReader r, ConsumeCallback cb)
        {
            List<T> list = new List<T>();
            while (r.Read())
            {
                T o = Create();
                o.ReadFromDbReader(r);
                // Each row is turned into a new object first, and the callback decides whether to
                // keep it. The callback cannot stop the read early.
                if (cb == null || cb(o))
                    list.Add(o);
            }
            return list.ToArray();
        }

		public virtual int GetNextKey()
		{
			using (DbExecuteCommand ec = CreateDbExecute())
			{
				// Keys come from the get_next_key stored procedure, and only SqlClient connections
				// are accepted.
				if (dbConnectionManager.GetConnection(false) is System.Data.SqlClient.SqlConnection)
					return Convert.ToInt32(ec.ExecuteScalar("get_next_key", System.Data.CommandType.StoredProcedure));
				else
					throw new Exception("The connection type is not supported");
			}
		}

		protected DataObjectManager(DbConnectionManager dbConnectionManager)
		{
			this.dbConnectionManager = dbConnectionManager;
		}

		protected DbExecuteCommand CreateDbExecute()
		{
			// A new command is created on every call, and each using block disposes of it.
			return new DbExecuteCommand(ConnectionManager.GetConnection(true));
		}

		public DbConnectionManager ConnectionManager
		{
			get { return dbConnectionManager; }
		}
	}
}
