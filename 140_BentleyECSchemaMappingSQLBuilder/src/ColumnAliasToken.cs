namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents an alias for a table column tokens in the select clause of a select statement
    /// </summary>
    public class ColumnAliasToken : Token
        {
        /// <summary>
        /// Creates a new ColumnAliasToken
        /// </summary>
        /// <param name="alias">The alais string used within the SQL statement to refer to a column heading <br />
        /// Usually: <code>SELECT Date AS [MyDates] FROM Table ecWhereClause</code></param>
        public ColumnAliasToken(string alias) : base(alias) { }

        /// <summary>
        /// Combines as word AS and the alias of the token and sourrounds it with quotes
        /// </summary>
        public override string ToString()
            {
            // Used only by TokenSequence.ToString; the converter builds the alias from DBOptions
            // quotes and the AS setting instead.
            return "AS `" + this.Alias + "`";
            }

        /// <summary>
        /// Gets the alias this token represents
        /// </summary>
        /// <value>Alias string</value>
        public string Alias
            {
            // Null if Value is not a string.
            get
                {
                return this.Value as string;
                }
            }
        }
    }
