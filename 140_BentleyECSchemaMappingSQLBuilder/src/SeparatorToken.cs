namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents a character like a comma or a semi-colon that might separate items in a TokenSequence
    /// </summary>
    public class SeparatorToken : Token
        {
        /// <summary>
        /// Creates a new SeparatorToken
        /// </summary>
        /// <param name="value">The character(s) that make up the separator</param>
        public SeparatorToken(string value) : base(value) { }
        }
    }
