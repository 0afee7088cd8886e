/*
 * Wraps a DbDataReader so that values can be read by column name, with a default for database
 * nulls. Each getter looks up the column's ordinal and returns the default when the value is
 * DBNull; otherwise it reads through the wrapped reader. Dispose closes and disposes the reader,
 * and a repeated call does nothing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.IO;

namespace NETCommon.DataAccessLayer
{
    public class DbReader : IDisposable
    {
        private DbDataReader dbr;

        public DbReader(DbDataReader dbr)
        {
            this.dbr = dbr;
        }

        public string GetString(string columnName, string defaultValue)
        {
            // GetOrdinal also runs for an unknown column name, and this method does not catch its
            // exception.
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;

            return dbr.GetString(dbr.GetOrdinal(columnName));
        }

        public int GetInt32(string columnName, int defaultValue)
        {
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;

            // Convert.ToInt32 accepts any numeric column type, such as bigint or decimal, not just
            // int. A value outside the int range throws OverflowException.
            return Convert.ToInt32(dbr.GetValue(dbr.GetOrdinal(columnName)));
        }

        public decimal GetDecimal(string columnName, decimal defaultValue)
        {
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;

            // The provider must return this column as decimal, since unlike GetInt32 there is no
            // conversion.
            return dbr.GetDecimal(dbr.GetOrdinal(columnName));
        }

        public DateTime GetDateTime(string columnName, DateTime defaultValue)
        {
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;

            return dbr.GetDateTime(dbr.GetOrdinal(columnName));
        }

        public bool GetBool(string columnName, bool defaultValue)
        {
            if (dbr.IsDBNull(dbr.GetOrdinal(columnName)))
                return defaultValue;

            return dbr.GetBoolean(dbr.GetOrdinal(columnName));
        }
        
        public bool Read()
        {
            return dbr.Read();
        }

        public bool NextResult()
        {
            return dbr.NextResult();
        }

        public void Close()
        {
            dbr.Close();
        }

        public DbDataReader Reader
        {
            get
            {
                return dbr;
            }
        }

        public bool IsDBNull(string columnName)
        {
            return dbr.IsDBNull(dbr.GetOrdinal(columnName));
        }

        public byte[] GetBytes(string column)
        {
            int ord = dbr.GetOrdinal(column);

            // A null column gives null, not an empty array.
            if (dbr.IsDBNull(ord))
                return null;

            const int chunkSize = 1024*1;

            using (MemoryStream ms = new MemoryStream())
            {
                int pos = 0;
                int readBytes = 0;

                do
                {
                    byte[] buff = new byte[chunkSize];

                    // Reads chunks of 1024 bytes from offset pos. For a 2500-byte value the reads
                    // return 1024, 1024 and 452, and the short last read ends the loop. For
                    // exactly 2048 bytes, a third read returns 0 and ends it.
                    readBytes = (int)dbr.GetBytes(ord, pos, buff, 0, chunkSize);

                    if (readBytes > 0)
                    {
                        ms.Write(buff, 0, readBytes);
                        pos += readBytes;
                    }

                } while (readBytes == chunkSize); // == chunkSize means there is still data to read

                return ms.ToArray();
            }
        }

        public void Dispose()
        {
            // Errors from Close and from Dispose are each ignored, and dbr is set to null so a
            // second Dispose does nothing.
            if (dbr != null)
            {
                try
                {
                    dbr.Close();
                }
                catch
                {
                }

                try
                {
                    dbr.Dispose();
                }
                catch
                {
                }

                dbr = null;
            }
        }
    }
}
