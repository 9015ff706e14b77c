using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;

namespace Renbevia.Net
{
    /// <summary>
    /// Represents a Renbevia data reader that can read forward-only streams of
    /// results from a RenbeviaCommand.
    /// </summary>
    public sealed class RenbeviaDataReader : DbDataReader
    {
        /// <summary>
        /// The connection is kept only so Close can close it under CommandBehavior.CloseConnection
        /// and so GetSchemaTable can reach its DSI connection.
        /// </summary>
        private RenbeviaConnection m_Connection;
        private CommandBehavior m_Behavior;
        /// <summary>
        /// Walks the results passed to the constructor; its Current is the result being read, so
        /// Close disposes it through this enumerator.
        /// </summary>
        private IEnumerator<object> m_ResultEnumerator;
        /// <summary>
        /// Exactly one of this and m_CurrentRowCountResult is normally set, decided by which
        /// interface the current result implements; both null means the reader is closed.
        /// </summary>
        private IResultSet m_CurrentResultSet;
        private IRowCountResult m_CurrentRowCountResult;
        /// <summary>
        /// Caches column Label to ordinal for the current result set, filled lazily by GetOrdinal
        /// and cleared whenever the result set changes or the reader closes.
        /// </summary>
        private Dictionary<string, int> m_NameOrdinalMapping = new Dictionary<string, int>();

        #region Constructors

        /// <summary>
        /// Construct a new RenbeviaDataReader.
        /// </summary>
        /// <param name="results">the non-empty list of results to read.</param>
        /// <param name="behavior">describes the result to be returned and
        /// the impact to the database.</param>
        /// <param name="connection">the connection which created the data
        /// reader.</param>
        /// <exception cref="ArgumentException">results is empty.</exception>
        /// <exception cref="ArgumentNullException">results or connection is
        /// null.</exception>
        internal RenbeviaDataReader(IList<Object> results, CommandBehavior behavior, RenbeviaConnection connection)
        {
            RenbeviaLog.LogFunctionEntrance(results, behavior, connection);

            Utilities.NullCheck("results", results);
            Utilities.NullCheck("connection", connection);

            // Validate results.
            if (results.Count == 0)
            {
                RenbeviaLog.LogError(Properties.Resources.INVALID_NUM_RESULTS);
                throw new ArgumentException(Properties.Resources.INVALID_NUM_RESULTS);
            }

            // Initialize members.
            this.m_Connection = connection;
            this.m_Behavior = behavior;

            // The enumerator is taken before any check of the first element so NextResult can keep
            // advancing the same sequence.
            this.m_ResultEnumerator = results.GetEnumerator();

            // The first result is loaded here, so a new reader is already positioned on result one
            // and NextResult moves on to result two.
            if (m_ResultEnumerator.MoveNext())
            {
                // A result that is neither IResultSet nor IRowCountResult leaves both fields null,
                // so IsClosed reports true immediately.
                this.m_CurrentResultSet = m_ResultEnumerator.Current as IResultSet;
                this.m_CurrentRowCountResult = m_ResultEnumerator.Current as IRowCountResult;
            }

            // -1 means no row has been read yet; Read increments before moving, so the first row
            // is 0.
            this.CurrentRow = -1;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the zero-based index of the current row in the results. Returns
        /// -1 if no rows have been moved over yet.
        /// </summary>
        public long CurrentRow { get; private set; }
        
        /// <summary>
        /// Gets the depth of nesting for the current row. Not used in ODBC,
        /// always 0.
        /// </summary>
        public override int Depth
        {
            get { return 0; }
        }
        
        /// <summary>
        /// Gets the number of columns in the current row.
        /// </summary>
        public override int FieldCount
        {
            get 
            {
                if (null == this.m_CurrentResultSet)
                {
                    return 0;
                }

                return m_CurrentResultSet.SelectColumns.Count;
            }
        }
        
        /// <summary>
        /// Gets a boolean value indicating whether the current result has rows
        /// in it.
        /// </summary>
        public override bool HasRows
        {
            get 
            {
                if (null == this.m_CurrentResultSet)
                {
                    return false;
                }

                // Rowcount is not yet available.
                if (this.m_CurrentResultSet.RowCount == -1)
                {
                    // SQLFetch will return SQL_NO_DATA if this result is empty.
                    return true;
                }

                return 0 < this.m_CurrentResultSet.RowCount;
            }
        }
        
        /// <summary>
        /// Gets a boolean value indicating whether the data reader is closed.
        /// </summary>
        public override bool IsClosed
        {
            // Closed is inferred from both current-result fields being null, so a result of
            // neither kind also looks closed.
            get { return null == this.m_CurrentResultSet && null == this.m_CurrentRowCountResult; }
        }
        
        /// <summary>
        /// Gets the number of rows that have been inserted, updated or deleted.
        /// -1 is returned for selects and if no records where affected.
        /// </summary>
        public override int RecordsAffected
        {
            get
            {
                if (null == this.m_CurrentRowCountResult)
                {
                    return -1;
                }

                // The engine count is narrowed to int, so a count above Int32.MaxValue wraps when
                // cast.
                return (int)this.m_CurrentRowCountResult.RowCount;
            }
        }

        /// <summary>
        /// Gets the value of the column at the given ordinal.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value at that column.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override object this[int ordinal]
        {
            get 
            {
                // SchemaOnly is checked before the column so the behaviour error wins over a bad
                // ordinal.
                CheckIfSchemaOnly();
                CheckColumnNumber(ordinal);

                object value = null;
                try
                {
                    // Offset 0 and length -1 request the whole value.
                    this.m_CurrentResultSet.GetData(ordinal, 0, -1, out value);
                }
                catch (Renbevia.DotNetDSI.DSIException ex)
                {
                    RenbeviaLog.LogError(ex);
                    throw new RenbeviaException(ex);
                }
                catch (Exception ex)
                {
                    RenbeviaLog.LogError(ex);
                    throw ex;
                }

                // The engine reports SQL NULL as a null reference; callers of ADO.NET expect
                // DBNull.Value instead.
                if (null == value)
                {
                    return DBNull.Value;
                }

                return value;
            }
        }

        /// <summary>
        /// Gets the value of the column with the given name.
        /// </summary>
        /// <param name="name">the column to retrieve.</param>
        /// <returns>the value at that column.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">name is bigger than the 
        /// number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override object this[string name]
        {
            // Name lookup goes through GetOrdinal, so an unknown name raises
            // ArgumentOutOfRangeException before any data is read.
            get { return this[GetOrdinal(name)]; }
        }
        #endregion

        #region Implemented methods

        /// <summary>
        /// Releases the reader. Subsequent accesses to data or metadata will
        /// throw an exception. The connection will also close if created with
        /// the behavior CommandBehavior.CloseConnection.
        /// </summary>
        public override void Close()
        {
            RenbeviaLog.LogFunctionEntrance();

            // Return early if already closed, still closing the connection if behavior specifies to do so.
            if (IsClosed)
            {
                if (CommandBehavior.CloseConnection == (m_Behavior & CommandBehavior.CloseConnection))
                {
                    m_Connection.Close();
                }
                return;
            }

            // Call Close on current enumerator.
            if (null != m_CurrentResultSet)
            {
                // The cursor is closed before the result object is disposed.
                m_CurrentResultSet.CloseCursor();
            }
	        (m_ResultEnumerator.Current as IDisposable).Dispose();
            this.m_CurrentResultSet = null;
            this.m_CurrentRowCountResult = null;
            // The mapping belongs to the closed result set and must not survive into any later
            // use.
            m_NameOrdinalMapping.Clear();

            // Close connection if behavior specifies to do so.
            if (CommandBehavior.CloseConnection == (m_Behavior & CommandBehavior.CloseConnection))
            {
                m_Connection.Close();
            }
        }
        
        /// <summary>
        /// Releases all resources used by the data reader, closing the data
        /// reader if needed.
        /// </summary>
        /// <param name="disposing">true if called from Dispose, false if called
        /// from finalizer.</param>
        protected override void Dispose(bool disposing)
        {
            // Close runs for both the Dispose and finalizer paths; the enumerator is disposed
            // afterwards because Close still reads its Current.
            Close();
            m_ResultEnumerator.Dispose();
        }
        
        /// <summary>
        /// Retrieve the value as a boolean.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a boolean.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override bool GetBoolean(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            // The unboxing casts in these typed getters need the boxed type to match exactly; a
            // DBNull or a different numeric type throws InvalidCastException.
            return (bool)this[ordinal];
        }
        
        /// <summary>
        /// Retrieve the value as a byte.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a byte.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override byte GetByte(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (byte)this[ordinal];
        }
        
        /// <summary>
        /// Returns the bytes in the given binary column.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <param name="dataOffset">offset in the column of where data
        /// retrieval should start.</param>
        /// <param name="buffer">buffer to put the data into, use null to find
        /// out the full length of the data array.</param>
        /// <param name="bufferOffset">offset in the buffer to start copying
        /// data.</param>
        /// <param name="length">number of bytes to retrieve.</param>
        /// <returns>number of bytes actually returned.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        /// <exception cref="InvalidCastException">the underlying type of the column
        /// is not byte[].</exception>
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal, dataOffset, buffer, bufferOffset, length);

            CheckIfSchemaOnly();
            CheckColumnNumber(ordinal);

            object data = null;
            try
            {
                // The engine reads the column starting at dataOffset for up to length units (all of
                // it when buffer is null), so the bytes returned already begin at the requested position.
                this.m_CurrentResultSet.GetData(ordinal, dataOffset, null == buffer ? -1 : length, out data);
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception ex)
            {
                RenbeviaLog.LogError(ex);
                throw ex;
            }

            if (null == data)
            {
                RenbeviaLog.LogError(Properties.Resources.INVALID_BINARY_CAST);
                throw new InvalidCastException(Properties.Resources.INVALID_BINARY_CAST);
            }

            // Binary columns come back as byte[] and are copied whole into buffer at bufferOffset,
            // so buffer needs room for every returned byte; the return value is capped at length.
            // Example: 10 bytes returned with length 4 copies 10 and returns 4.
            if (data is byte[])
            {
                byte[] dataBytes = (byte[])data;
                // A null buffer asks only for the size of the data.
                if (null == buffer)
                {
                    return (dataBytes.Length);
                }

                dataBytes.CopyTo(buffer, bufferOffset);
                return Math.Min(length, dataBytes.Length);
            }

            // Not a byte[], must have come from WLongVarChar, so serialize it.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = 
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Serialize(ms, data);

            if (null == buffer)
            {
                return ms.Length;
            }

            ms.Position = 0;
            // Only length bytes are copied, or fewer if the buffer runs out. Example: buffer
            // length 8, bufferOffset 6 and length 5 read at most 2 bytes.
            return ms.Read(buffer, bufferOffset, Math.Min(length, buffer.Length - bufferOffset));
        }
        
        /// <summary>
        /// Retrieve the value as a character.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a character.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override char GetChar(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (char)this[ordinal];
        }
        
        /// <summary>
        /// Returns the chars in the given string column.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <param name="dataOffset">offset in the column of where data
        /// retrieval should start.</param>
        /// <param name="buffer">buffer to put the data into, use null to find
        /// out the full length of the character array.</param>
        /// <param name="bufferOffset">offset in the buffer to start copying
        /// data.</param>
        /// <param name="length">number of chars to retrieve.</param>
        /// <returns>number of chars actually returned.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        /// <exception cref="InvalidCastException">the underlying type of the column
        /// is not string.</exception>
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal, dataOffset, buffer, bufferOffset, length);

            CheckIfSchemaOnly();
            CheckColumnNumber(ordinal);

            object data = null;
            try
            {
                // All of the value is read when buffer is null, so the size reported is its full length.
                this.m_CurrentResultSet.GetData(ordinal, dataOffset, null == buffer ? -1 : length, out data);
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception ex)
            {
                RenbeviaLog.LogError(ex);
                throw ex;
            }

            if (null == data)
            {
                RenbeviaLog.LogError(Properties.Resources.INVALID_STRING_CAST);
                throw new InvalidCastException(Properties.Resources.INVALID_STRING_CAST);
            }

            // Any non-null value is turned into text with ToString, so numbers and dates also work
            // here.
            String str = data.ToString();
            if (null == buffer)
            {
                return str.Length;
            }

            // The whole string is copied at bufferOffset; the returned count is the smaller of the
            // string length and the buffer length and ignores bufferOffset.
            str.ToCharArray().CopyTo(buffer, bufferOffset);
            return Math.Min(str.Length, buffer.Length);
        }
        
        /// <summary>
        /// Gets the name of the source data type.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the source data type name.</returns>
        /// <exception cref="InvalidOperationException">no result sets available, 
        /// schema only, or getting the schema failed.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override string GetDataTypeName(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);

            // Unlike the value getters, metadata calls skip the SchemaOnly check, so they also
            // work when the reader returns no rows.
            CheckColumnNumber(ordinal);
            return this.m_CurrentResultSet.SelectColumns[ordinal].TypeMetadata.TypeName;
        }
        
        /// <summary>
        /// Retrieve the value as a DateTime.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a DateTime.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override DateTime GetDateTime(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (DateTime)this[ordinal];
        }
        
        /// <summary>
        /// Retrieve the value as a decimal.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a decimal.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override decimal GetDecimal(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (decimal)this[ordinal];
        }
        
        /// <summary>
        /// Retrieve the value as a double.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a double.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override double GetDouble(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (double)this[ordinal];
        }
        
        /// <summary>
        /// Returns an enumerator for enumerating over the rows of this result.
        /// </summary>
        /// <returns>an enumerator for enumerating over the rows of this 
        /// result.</returns>
        public override System.Collections.IEnumerator GetEnumerator()
        {
            RenbeviaLog.LogFunctionEntrance();
            return new DbEnumerator(this);
        }
        
        /// <summary>
        /// Retrieve the CLR type of the result's column.
        /// </summary>
        /// <param name="ordinal">the result's column to retrieve.</param>
        /// <returns>the CLR type of the column.</returns>
        /// <exception cref="InvalidOperationException">no result sets available, 
        /// schema only, or getting the schema failed.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override Type GetFieldType(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            CheckColumnNumber(ordinal);

            SqlType sqlType = this.m_CurrentResultSet.SelectColumns[ordinal].TypeMetadata.Type;
            RenbeviaType renbeviaType = RenbeviaTypeHelper.ConvertSqlType(sqlType);
            // The framework type name comes from RenbeviaTypeHelper; an engine type with no
            // mapping throws in ConvertSqlType, and an empty name makes Type.GetType return null.
            return Type.GetType(RenbeviaTypeHelper.GetFrameworkType(renbeviaType));
        }
        
        /// <summary>
        /// Retrieve the value as a float.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a float.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override float GetFloat(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (float)this[ordinal];
        }

        /// <summary>
        /// Retrieve the value as a guid.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a guid.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override Guid GetGuid(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (Guid)this[ordinal];
        }
        
        /// <summary>
        /// Retrieve the value as a short.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a short.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override short GetInt16(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (short)this[ordinal];
        }
        
        /// <summary>
        /// Retrieve the value as an integer.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as an integer.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override int GetInt32(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (int)this[ordinal];
        }

        /// <summary>
        /// Retrieve the value as a long.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a long.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override long GetInt64(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return (long)this[ordinal];
        }

        /// <summary>
        /// Gets the name of the specified column.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the specified column name.</returns>
        /// <exception cref="InvalidOperationException">no result sets available c
        /// or getting the schema failed.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        public override string GetName(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            CheckColumnNumber(ordinal);

            return this.m_CurrentResultSet.SelectColumns[ordinal].Label;
        }
        
        /// <summary>
        /// Gets the column ordinal given the name of the column.
        /// </summary>
        /// <param name="name">the column to find the ordinal for.</param>
        /// <returns>the ordinal of the specified column.</returns>
        /// <exception cref="InvalidOperationException">no result sets available c
        /// or getting the schema failed.</exception>
        /// <exception cref="ArgumentOutOfRangeException">name is invalid.</exception>
        public override int GetOrdinal(string name)
        {
            RenbeviaLog.LogFunctionEntrance(name);

            // A reader positioned on a row-count result has no columns to look up.
            if (null == this.m_CurrentResultSet)
            {
                RenbeviaLog.LogError(Properties.Resources.INVALID_ROWCOUNT_OPERATION);
                throw new InvalidOperationException(Properties.Resources.INVALID_ROWCOUNT_OPERATION);
            }

            // Check for matching label.
            int ordinal = 0;
            // The first search starts at ordinal 0 and counts up; a cache hit returns without
            // rescanning.
            if (m_NameOrdinalMapping.TryGetValue(name, out ordinal))
            {
                return ordinal;
            }

            foreach (IColumn column in this.m_CurrentResultSet.SelectColumns)
            {
                // The cache is keyed by Label, the same value the match below uses; the first
                // column with a given label keeps its ordinal.
                if (!m_NameOrdinalMapping.ContainsKey(column.Label))
                {
                    m_NameOrdinalMapping[column.Label] = ordinal;
                }

                // The match is case-sensitive, and the scan stops at the first match, leaving
                // later columns out of the cache until a later search.
                if (column.Label.Equals(name))
                {
                    return ordinal;
                }

                ordinal++;
            }

            RenbeviaLog.LogError(Properties.Resources.INVALID_COLUMN_NAME + name);
            throw new ArgumentOutOfRangeException(Properties.Resources.INVALID_COLUMN_NAME + name);
        }
        
        /// <summary>
        /// Returns a DataTable that describes the column metadata of the current result.
        /// The result has the following format:
        /// <br></br>
        /// ColumnName      | ColumnOrdinal | ColumnSize  | NumericPrecision | NumericScale |
        /// DataType        | ProviderType  | IsLong      | AllowDBNull      | IsUnique     |
        /// IsKey           | IsAliased     | BaseCatalog | BaseSchemaName   | BaseTableName|
        /// BaseColumnName  | IsAutoIncrement|
        /// </summary>
        /// <returns>a DataTable that describes the column metadata, or null if
        /// no data is available.</returns>
        /// <exception cref="InvalidOperationException">getting the schema failed.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override DataTable GetSchemaTable()
        {
            RenbeviaLog.LogFunctionEntrance();

            if (null == this.m_CurrentResultSet)
            {
                return null;
            }

            try
            {
                // Key columns are only requested from the schema helper when the command was run
                // with CommandBehavior.KeyInfo.
                return RenbeviaSchemaHelper.GetResultSchema(m_Connection.DSIConnection, m_CurrentResultSet.SelectColumns, 
                    CommandBehavior.KeyInfo == (m_Behavior & CommandBehavior.KeyInfo));
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception ex)
            {
                RenbeviaLog.LogError(ex);
                throw ex;
            }
        }
        
        /// <summary>
        /// Retrieve the value as text.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as a text.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        /// <exception cref="InvalidCastException">the underlying value could not be cast
        /// as string.</exception>
        public override string GetString(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            Object data = this[ordinal];
            // The indexer turns SQL NULL into DBNull, which is rejected here and not returned as
            // an empty string.
            if (data == DBNull.Value)
            {
                RenbeviaLog.LogError(Properties.Resources.INVALID_STRING_CAST);
                throw new InvalidCastException(Properties.Resources.INVALID_STRING_CAST);
            }

            return data.ToString();
        }
        
        /// <summary>
        /// Retrieve the value as an object.
        /// </summary>
        /// <param name="ordinal">the column to retrieve.</param>
        /// <returns>the value as an object.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override object GetValue(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);
            return this[ordinal];
        }

        /// <summary>
        /// Gets all the column values for the current row.
        /// </summary>
        /// <param name="values">the buffer to put the values into, must have 
        /// space for all columns in it.</param>
        /// <returns>the number of columns returned.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override int GetValues(object[] values)
        {
            RenbeviaLog.LogFunctionEntrance(values);

            int count = 0;
            // The loop runs to values.Length and not FieldCount, so a longer array makes the
            // indexer throw ArgumentOutOfRangeException on the first extra slot.
            for (; count < values.Length; count++)
            {
                values[count] = this[count];
            }

            return count;
        }
        
        /// <summary>
        /// Gets a value indicating whether a column has a value or not.
        /// </summary>
        /// <param name="ordinal">the column being checked.</param>
        /// <returns>a value indicating whether a column has a value or not.</returns>
        /// <exception cref="InvalidOperationException">no result sets available or
        /// no data retrieval allowed by behavior.</exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        /// <exception cref="RenbeviaException">a runtime error occurred.</exception>
        public override bool IsDBNull(int ordinal)
        {
            RenbeviaLog.LogFunctionEntrance(ordinal);

            CheckIfSchemaOnly();
            CheckColumnNumber(ordinal);

            object value = null;
            try
            {
                // Length 0 asks the engine for the value without its contents; only a null result
                // matters here.
                this.m_CurrentResultSet.GetData(ordinal, 0, 0, out value);
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception ex)
            {
                RenbeviaLog.LogError(ex);
                throw ex;
            }

            return null == value;
        }
        
        /// <summary>
        /// Moves to the next result, if any, if multiple results were returned.
        /// </summary>
        /// <returns>true if there is another result to read, false otherwise.</returns>
        public override bool NextResult()
        {
            RenbeviaLog.LogFunctionEntrance();

            try
            {
                // Release current results.
                if (null != m_CurrentResultSet)
                {
                    m_CurrentResultSet.CloseCursor();
                    ((IDisposable)m_CurrentResultSet).Dispose();
                    m_CurrentResultSet = null;
                }

                if (null != m_CurrentRowCountResult)
                {
                    ((IDisposable)m_CurrentRowCountResult).Dispose();
                    m_CurrentRowCountResult = null;
                }
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception ex)
            {
                RenbeviaLog.LogError(ex);
                throw ex;
            }

            // Check if we should only load the first result.
            if (CommandBehavior.SingleResult == (m_Behavior & CommandBehavior.SingleResult))
            {
                m_ResultEnumerator.Dispose(); // Clean up.
                return false;
            }

	        // When the results run out both current fields stay null, so the reader then reports
	        // IsClosed.
	        if (!m_ResultEnumerator.MoveNext())
            {
                return false;
            }

            this.m_CurrentResultSet = m_ResultEnumerator.Current as IResultSet;
            this.m_CurrentRowCountResult = m_ResultEnumerator.Current as IRowCountResult;
            // Row position and the name cache belong to one result and restart for the next.
            this.CurrentRow = -1;
            m_NameOrdinalMapping.Clear();
            return true;
        }
        
        /// <summary>
        /// Moves to the next row in the current result.
        /// </summary>
        /// <returns>true if there is another row to be read, false otherwise.</returns>
        public override bool Read()
        {
            RenbeviaLog.LogFunctionEntrance();

            // Return false if no result to read or only schema should be returned.
            if (null == this.m_CurrentResultSet || 
                CommandBehavior.SchemaOnly == (m_Behavior & CommandBehavior.SchemaOnly))
            {
                return false;
            }
            
            // If the command behavior was SingleRow, and we've read one already,
            // read no more.
            if ((CommandBehavior.SingleRow == (m_Behavior & CommandBehavior.SingleRow)) &&
                (0 == CurrentRow))
            {
                return false;
            }
            
            // CurrentRow is incremented even when Move finds no more rows, so after the last row
            // it is one past the final index.
            ++CurrentRow;
            try
            {
                return this.m_CurrentResultSet.Move(MoveDirection.Next, 1);
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception ex)
            {
                RenbeviaLog.LogError(ex);
                throw ex;
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Validate the ordinal specified.
        /// </summary>
        /// <param name="ordinal">the ordinal to validate.</param>
        /// <exception cref="InvalidOperationException">no result sets available.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">ordinal is negative or 
        /// bigger than the number of columns.</exception>
        private void CheckColumnNumber(int ordinal)
        {
            if (null == this.m_CurrentResultSet)
            {
                throw new InvalidOperationException(Properties.Resources.INVALID_ROWCOUNT_OPERATION);
            }

            // FieldCount is 0 on a row-count result, but the null check above already throws for
            // that case.
            if (0 > ordinal || ordinal >= this.FieldCount)
            {
                throw new ArgumentOutOfRangeException(Properties.Resources.INVALID_COLUMN_NUMBER + ordinal);
            }
        }

        /// <summary>
        /// Checks if the behavior specifies to only retrieve schema, and throws
        /// an exception if it does.
        /// </summary>
        /// <exception cref="InvalidOperationException">no data retrieval allowed by 
        /// behavior.</exception>
        private void CheckIfSchemaOnly()
        {
            if (CommandBehavior.SchemaOnly == (m_Behavior & CommandBehavior.SchemaOnly))
            {
                throw new InvalidOperationException(Properties.Resources.NO_DATA_RETRIEVAL);
            }
        }
        #endregion
    }
}
