namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents a table name followed by a dot/period (.) and an START
    /// </summary>
    public class TableAllColumnsToken : TableToken
        {
        /// <summary>
        /// Creates a new TableAllColumnsToken, which is a table name followed by a dot (.) and an asterikx (*)
        /// </summary>
        /// <param name="table">The name of the target table.</param>
        public TableAllColumnsToken(string table) : base(table) { }
        }
    }
