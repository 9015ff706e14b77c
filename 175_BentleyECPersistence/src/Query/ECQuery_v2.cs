using System;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Expression;

namespace Bentley.EC.Persistence.Query
    {
    //----------------------------------------------------------------------------------------
    /// <summary>
    /// An enum for the logical operator in the recursive where clause
    /// </summary>
    /// <remarks>
    /// An enum for the logical operator in the recursive where clause
    /// </remarks>
    /// <internal />
    //----------------------------------------------------------------------------------------
    [Serializable]
    public enum LogicalOperator
        {
        /// <summary>
        /// AND
        /// </summary>
        AND,
        /// <summary>
        /// OR
        /// </summary>
        OR
        }

    //----------------------------------------------------------------------------------------
    /// <summary>
    /// An enum for the logical operator in the simple where clause
    /// </summary>
    //----------------------------------------------------------------------------------------
    [Serializable]
    public enum RelationalOperator
        {
        /// <summary>
        /// In
        /// </summary>
        IN,

        /// <summary>
        /// Greater than
        /// </summary>
        GT,

        /// <summary>
        /// Greater that or equal to
        /// </summary>
        GTEQ,

        /// <summary>
        /// Less than
        /// </summary>
        LT,

        /// <summary>
        /// Less than or equal
        /// </summary>
        LTEQ,

        /// <summary>
        /// =
        /// </summary>
        EQ,

        /// <summary>
        /// Not equal to
        /// </summary>
        NE,

        /// <summary>
        /// Like
        /// </summary>
        LIKE,

        /// <summary>
        /// RelationalOperator has no explicit values, so each member's number is its position: IN =
        /// 0 through LIKE = 7, then X = 8, NOTLIKE = 9, NOTIN = 10, ISNULL = 11 and ISNOTNULL = 12.
        /// Because the enum is [Serializable] and carried in queries, removing, moving or inserting
        /// before this member shifts every later value. Any value already stored or sent as a
        /// number would then decode to a different operator, so new members belong at the end.
        /// </summary>
        X,

        /// <summary>
        /// Not like
        /// </summary>
        NOTLIKE,

        /// <summary>
        /// Not in
        /// </summary>
        NOTIN,

        /// <summary>
        /// Null
        /// </summary>
        ISNULL,

        /// <summary>
        /// Not null
        /// </summary>
        ISNOTNULL
        }

    //----------------------------------------------------------------------------------------
    // handler for resolving two adjacent logical operators when the before operator == after operator
    // @param criteria              the collection of operators used in the query
    // @param index                 the index being converted
    // @param beforeOp              the operator immediately preceding the criteria at index
    // @param nextOp                the operator immediately following the criteria at index
    //
    // The beforeOp value may be different from the value at criteria[index - 1] by the time this
    // function is called, since it may have been processed.
    //----------------------------------------------------------------------------------------
    public delegate LogicalOperator ResolveOperatorConflictHandler
        (
        WhereCriteria criteria,
        int index,
        LogicalOperator beforeOp,
        LogicalOperator nextOp
        );

    /// <summary>
    /// An enum for the spatial comparison operator in the spatial where clause
    /// </summary>
    [Serializable]
    public enum SpatialOperator
        {
        /// <summary>
        /// Contains
        /// </summary>
        Contains,
        
        /// <summary>
        /// Crosses
        /// </summary>
        Crosses,
        /// <summary>
        /// Disjoint
        /// </summary>
        Disjoint,
        /// <summary>
        /// Equals
        /// </summary>
        Equals,
        /// <summary>
        /// Intersects
        /// </summary>
        Intersects,
        /// <summary>
        /// Overlaps
        /// </summary>
        Overlaps,
        /// <summary>
        /// Relate
        /// </summary>
        Relate,
        /// <summary>
        /// Touches
        /// </summary>
        Touches,
        /// <summary>
        /// Within
        /// </summary>
        Within
        }


    }
