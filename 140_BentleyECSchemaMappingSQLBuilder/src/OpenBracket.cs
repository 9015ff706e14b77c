namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents the opening bracket in SQL statement
    /// </summary>
    public class OpenBracketToken : Token
        {
        /// <summary>
        /// Creates a new OpenBracket
        /// </summary>
        public OpenBracketToken() : base(null)
            {
            }

        /// <summary>
        /// Returns the following string '('
        /// <para>Overriden from base class</para>
        /// </summary>
        /// <returns>The '(' character</returns>
        public override string ToString()
            {
            // The converter emits this only when the token is not a join bracket, or when join
            // brackets are enabled in the options.
            return "(";
            }
        }

    /// <summary>
    /// This token represents the opening bracket in SQL statement of a join
    /// </summary>
    public class OpenJoinBracketToken : OpenBracketToken
        {
        /// <summary>
        /// Creates a new OpenBracket
        /// </summary>
        public OpenJoinBracketToken()
            {
            }
        }
    }
