namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This class represents a start token and is used to string together all columns used in the select clause of a select statement
    /// </summary>
    public class StarToken : Token
        {
        /// <summary>
        /// Creates a new StarToken
        /// </summary>
        public StarToken()
            : base(null)
            {
            }

        /// <summary>
        /// Overriden from base class
        /// <para>Returns the character '*'</para>
        /// </summary>
        /// <returns>The character '*'</returns>
        public override string ToString()
            {
            // Value is null for this token, so callers must use ToString rather than Value.
            return "*";
            }
        }
    }
