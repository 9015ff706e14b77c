namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This class represents any value token: a SQL binary value or a string
    /// </summary>
    public class ValueToken : Token
        {
        /// <summary>
        /// Instantiates a new Value token
        /// </summary>
        /// <param name="value">The value whose type is supported by the BinaryValue class</param>
        public ValueToken(object value)
            : base(value)
            {
            }

        }
    }
