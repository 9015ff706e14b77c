using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Query
    {
    public class FilterExpression : PropertyExpression
        {
        /// <summary>
        /// Constructor for deserialization purposes.
        /// </summary>
        protected FilterExpression()
            {
            }

        /// <summary>
        /// Constructs a new FilterExpression.
        /// </summary>
        /// <param name="relationalOperator">The relational operator of the expression.</param>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property values of the expression.</param>
        public FilterExpression(RelationalOperator relationalOperator, IECProperty lhsProperty, object rhs)
            : base(relationalOperator, lhsProperty, rhs)
            { }

        /// <summary>
        /// Constructs a new FilterExpression.
        /// </summary>
        /// <param name="relationalOperator">The relational operator of the expression.</param>
        /// <param name="lhsProperty">The left side property name operand of the expression.</param>
        /// <param name="rhs">The right side property values of the expression.</param>
        public FilterExpression(RelationalOperator relationalOperator, IECProperty lhsProperty, string rhs)
            : base(relationalOperator, lhsProperty, rhs)
            { }
        }
    }
