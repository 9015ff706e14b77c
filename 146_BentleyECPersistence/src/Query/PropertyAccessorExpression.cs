namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Compare a property to a value by an operator.
    /// </summary>
    public class PropertyAccessorExpression : Expression
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessorExpression" /> class.
        /// For deserializing from Xml
        /// </summary>
        protected PropertyAccessorExpression() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessorExpression" /> class.
        /// </summary>
        /// <param name="relationalOperator">The operator for the comparision.</param>
        /// <param name="propertyAccessor">The property or accessor strings that starts with a property name and followed by one or more accessors.</param>
        /// <param name="expectedValue">The value that we are expecting or to compare against.</param>
        public PropertyAccessorExpression(RelationalOperator relationalOperator, string propertyAccessor, object expectedValue)
        : base (relationalOperator, propertyAccessor, expectedValue)
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyAccessorExpression" /> class.
        /// </summary>
        /// <param name="relationalOperator">The operator for the comparision.</param>
        /// <param name="propertyAccessor">The property or accessor strings that starts with a property name and followed by one or more accessors.</param>
        /// <param name="expectedValues">The values that we are expecting or to compare against.</param>
        public PropertyAccessorExpression(RelationalOperator relationalOperator, string propertyAccessor, object[] expectedValues)
        : base(relationalOperator, propertyAccessor, expectedValues)
            {
            }

        /// <summary>
        /// Gets the left side string for ECSql.
        /// </summary>
        /// <value>
        /// The property name.
        /// </value>
        public override string LeftSideStringECSql
            {
            // The name is wrapped in square brackets so that an accessor path or a name that is
            // also a keyword reads as one identifier in ECSql.
            get { return "[" + LeftSideString + "]"; }
            }

        }
    }
