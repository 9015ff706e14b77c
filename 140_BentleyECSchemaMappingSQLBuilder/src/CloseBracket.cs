namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This token represents the closing bracket in a SQL statment
    /// </summary>
    public class CloseBracketToken : Token
        {
        /// <summary>
        /// Creates a new CloseBracket
        /// </summary>
        public CloseBracketToken() : base(null)
            {
            }

        /// <summary>
        /// Returns the following string ')'
        /// <para>Overriden from base class</para>
        /// </summary>
        /// <returns>The ')' character</returns>
        public override string ToString()
            {
            // The converter emits this only when the token is not a join bracket, or when join
            // brackets are enabled in the options.
            return ")";
            }
        }

    /// <summary>
    /// This token represents the closing bracket in a SQL statment
    /// </summary>
    public class CloseJoinBracketToken : CloseBracketToken
        {
        /// <summary>
        /// Creates a new CloseJoinBracket
        /// </summary>
        public CloseJoinBracketToken()
            {
            }
        }
    }
