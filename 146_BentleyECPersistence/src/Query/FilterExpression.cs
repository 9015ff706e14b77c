using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Adds no state or behaviour of its own; both public constructors pass straight to
    /// PropertyExpression. When rhs is a string, or a bare null, C# picks the string overload
    /// because string is more specific than object.
    /// </summary>
    public class FilterExpression : PropertyExpression
	    {
        /// <summary>
        /// Reserved for Serialization.  Developers should not call this constructor
        /// </summary>
        protected FilterExpression() {}

        /// <summary>
        /// Constructs a mew FilterExpression taking an ECObject property and value.  This takes object as its third parameter so EC values and expressions can be used
        /// </summary>
        public FilterExpression(RelationalOperator relationalOperator, IECProperty lhsProperty, object  rhs) : base (relationalOperator, lhsProperty, rhs) {}

        /// <summary>
        /// Constructs a mew FilterExpression taking an ECObject property and value.  This takes a string as its third parameter for easier use of non-EC values and expressions.
        /// </summary>
        public FilterExpression(RelationalOperator relationalOperator, IECProperty lhsProperty, string rhs) : base (relationalOperator, lhsProperty, rhs) {}
	    }
    }
