namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents the table name used in a given part of the SQL statement
    /// </summary>
    public class TableToken : Token
        {
        /// <summary>
        /// Creates a new Table Token
        /// </summary>
        /// <param name="tableName">Name of the table this token represents.</param>
        public TableToken(string tableName)
            : base(tableName)
            {
            }
        /// <summary>
        /// Gets the name of the table represented by this Token
        /// </summary>
        public string TableName
            {
            // Value holds the unsubstituted table name; substitution and quoting are applied only
            // by the converter.
            get
                {
                // Null if Value is not a string.
                return Value as string;
                }
            }
        /// <summary>
        /// Returns the name of the table this token represents
        /// <para>Overrides base class implementation</para>
        /// </summary>
        /// <returns>Table name of the table represented by this token</returns>
        public override string ToString()
            {
            // Unquoted raw name; TableAllColumnsToken inherits this, so its ToString omits the
            // ".*" that the converter appends.
            return this.TableName;
            }
        }
    }
