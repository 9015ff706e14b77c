using System;

using Bentley.Collections;
using Bentley.Diagnostics;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Transformation;
using Bentley.EC.Persistence.Operations;

using Bentley.ECObjects;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// Provides a type-independent method for comparison testing
    /// </summary>
    /// <remarks>
    /// This delegate, while icky from the standpoint that it is type-independent, is necessary because WhereCriteria objects are created prior to all information being supplied; the delegate mechanism and reflection allows for loaded code to resolve the correct typing later to process the enclosed WhereCriteria objects.
    /// </remarks>
    public delegate bool WhereCriterionEvaluationHandler(IECInstance instance, IECModel model);

    /// <summary>
    /// Comparison operators
    /// </summary>
    [Serializable]
    public enum RelationalOperator
    {
        /// <summary>
        /// IN operator
        /// </summary>
        IN,

        /// <summary>
        /// Greater than operator
        /// </summary>
        GT,

        /// <summary>
        /// Greater than equals operator
        /// </summary>
        GTEQ,

        /// <summary>
        /// Less than operator
        /// </summary>
        LT,

        /// <summary>
        /// Less than equals operator
        /// </summary>
        LTEQ,

        /// <summary>
        /// Equals operator
        /// </summary>
        EQ,

        /// <summary>
        /// Not equals operator
        /// </summary>
        NE,

        /// <summary>
        /// LIKE operator
        /// </summary>
        LIKE,

        /// <summary>
        /// Not implemented
        /// </summary>
        X,

        /// <summary>
        /// Not-LIKE operator, the negated form of LIKE. The member carries an implicit value one
        /// above X, so inserting a member before it shifts every later value in serialized data.
        /// </summary>
        NOTLIKE,

        /// <summary>
        /// Not-IN operator, the negated form of IN.
        /// </summary>
        NOTIN,

        /// <summary>
        /// Begins With/STARTSWITH
        /// </summary>
        STARTSWITH,

        /// <summary>
        /// Ends With/ENDSWITH
        /// </summary>
        ENDSWITH,

        /// <summary>
        /// Subtring/CONTAINS
        /// </summary>
        CONTAINS,

        /// <summary>
        /// Contains Whole Word/CONTAINSWHOLEWORD
        /// </summary>
        CONTAINSWHOLEWORD,

        /// <summary>
        /// Regular expression match operator. Its value follows CONTAINSWHOLEWORD implicitly, so
        /// appending new members after ISNOTNULL keeps existing numeric values stable.
        /// </summary>
        MATCHESREGEX,

        /// <summary>
        /// Null test operator; it takes no comparison value, unlike the binary operators above.
        /// </summary>
        ISNULL,

        /// <summary>
        /// Not-null test operator, the negated form of ISNULL; also takes no comparison value.
        /// </summary>
        ISNOTNULL
    }

    /// <summary>
    /// Logical combining operators
    /// </summary>
    [Serializable]
    public enum LogicalOperator
    {
        /// <summary>
        /// Logical AND
        /// </summary>
        AND,

        /// <summary>
        /// Logical OR
        /// </summary>
        OR,
    }

    /// <summary>
    /// Spatial comparison operators
    /// </summary>
    [Serializable]
    public enum SpatialOperator
    {
        /// <summary>
        /// Contains operator
        /// </summary>
        Contains = 0,

        /// <summary>
        /// Crosses operator
        /// </summary>
        Crosses = 1,

        /// <summary>
        /// Disjoint operator
        /// </summary>
        Disjoint = 2,

        /// <summary>
        /// Equals operator
        /// </summary>
        Equals = 3,

        /// <summary>
        /// Intersects operator
        /// </summary>
        Intersects = 4,

        /// <summary>
        /// Overlaps operator
        /// </summary>
        Overlaps = 5,

        /// <summary>
        /// Relate operator
        /// </summary>
        Relate = 6,

        /// <summary>
        /// Touches operator
        /// </summary>
        Touches = 7,

        /// <summary>
        /// Within operator
        /// </summary>
        Within = 8
    }

    /// <summary> 
    /// Delegate for WhereCriteria which allows a calling agent to provide its own handling to resolve ambiguity when two different operators are encountered within a s series of criteria
    /// </summary>
    /// <remarks>
    /// The XML serialization implementation, by staying non-verbose, relies upon the containing WhereCriteria's child criteria sequence to resolve any logical conflicts when executing. If two logical operators are encountered, in general AND takes precedence over OR unless otherwise specified in a parenthesized expression. Since the collection might contain a WhereCriteria object which itself contains a combination of ORs and ANDs, there needs to be a way to differentiate between the sequence OR AND OR AND AND OR AND and OR (AND OR AND) AND (AND) OR AND. Each WhereCriteria object keeps track of its singular literal operator when adding criteria to itself, but the collection needs more help --- enter the ResolveOperatorConflictHandler.<para/>
    /// Since though it would behoove this library to provide some heuristics, the programmer using the PlatformDataContext could provide his own conflict handler which keeps track of some state. When the library is overriding the defaults, it tries to take the closest operator to the right, since normalization pushes all operands to the right (as long as the operators are all the same),becauase a PDC could be keeping track of state. If there are conflicting operators for left/right, but an invariant to the left, the invariant is honored first. Invariants to the right are lower in precedence than conflicting operators. The overriding handler can still override this, and of course can set a higher precedence for invariants to the right if desired.
    /// <para/>e.g.  (((a OR b) AND c) AND (AND d OR (AND e)))
    /// </remarks>
    [Serializable]
    public delegate LogicalOperator ResolveOperatorConflictHandler(WhereCriteria criteria, int index, LogicalOperator beforeOp, LogicalOperator nextOp);
}
