/*
 * Builds a query condition whose left side is a property accessor string, passing its arguments to
 * the Expression constructors; it differs from Expression only in that ECSql output wraps the
 * accessor in square brackets, and the array overload accepts only IN or NOTIN.
 */
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Persistence.Query
    {
    public class PropertyAccessorExpression : Expression
        {
        /// <summary>
        /// Constructor for non-deserialization constructors.
        /// </summary>
        protected PropertyAccessorExpression()
            {
            }

        /// <summary>
        /// Consturctor
        /// </summary>
        public PropertyAccessorExpression(RelationalOperator relationalOperator, string propertyAccessor, object expectedValue) : base(relationalOperator, propertyAccessor, expectedValue) { }

        public PropertyAccessorExpression(RelationalOperator relationalOperator, string propertyAccessor, object[] expectedValues) : base(relationalOperator, propertyAccessor, expectedValues) { }

        public override string LeftSideStringECSql
            {
            get
                {
                // For example, the accessor Name becomes [Name], which ToECSql puts after the
                // class alias as alias.[Name].
                return @"[" + LeftSideString + "]";
                }
            }

        }
    }
