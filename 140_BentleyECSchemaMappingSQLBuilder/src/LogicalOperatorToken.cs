namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This class represents a Logical operator token
    /// </summary>
    public class LogicalOperatorToken : Token
        {
        /// <summary>
        /// Creates a new LogicalToken
        /// </summary>
        /// <param name="value">The operator</param>
        public LogicalOperatorToken(string value) : base(value) { }
        }
    }
