namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// This class represents a Relational Operator token
    /// </summary>
    public class RelationalOperatorToken : Token
        {
        /// <summary>
        /// Insantiates a new Relational operator
        /// </summary>
        /// <param name="vco">Value comparison operator</param>
        public RelationalOperatorToken(ValueComparisonOperation vco) : base(vco) { }

        /// <summary>
        /// Returns the value comparison operation this token represents
        /// </summary>
        /// <value>Enumerated type representing the value comparison operation this token represents</value>
        public ValueComparisonOperation Operator
            {
            // The cast assumes Value was set by the constructor, which only accepts a
            // ValueComparisonOperation.
            get
                {
                // Unboxing a value of another type would throw InvalidCastException, so Value must
                // keep the enum set at construction.
                return (ValueComparisonOperation)Value;
                }
            }

        /// <summary>
        /// Returns the correct string representation of the operator.
        /// <para>Overriden from base class</para>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
            {
            // Gives the SQL text of the operator rather than the enum name, which is what both the
            // converter and TokenSequence.ToString emit.
            return SQLBuilderHelper.ComparisonOperationToSQL((ValueComparisonOperation)Value);
            }
        }
    }
