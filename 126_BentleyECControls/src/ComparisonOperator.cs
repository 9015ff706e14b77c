namespace Bentley.EC.Controls
{
    /// <summary>
    /// NoOperator is the first member, so it is the default value, and per its comment it is
    /// treated like EqualTo.
    /// </summary>
    public enum ComparisonOperator
    {
        /// <summary>
        /// Default comparison operator (equals)
        /// </summary>
        NoOperator,

        /// <summary>
        /// The values are compared for equality
        /// </summary>
        EqualTo,

        /// <summary>
        /// The values are compared for inequality
        /// </summary>
        NotEqualTo,

        /// <summary>
        /// The left value is greater than the right value
        /// </summary>
        GreaterThan,

        /// <summary>
        /// The left value is greater than or equal to to the right value.
        /// </summary>
        GreaterThanOrEqualTo,

        /// <summary>
        /// The left value is less than the right value
        /// </summary>
        LessThan,

        /// <summary>
        /// The left value is less than or equal to the right value.
        /// </summary>
        LessThanOrEqualTo,

        /// <summary>
        /// The value contains the string
        /// </summary>
        Contains,

        /// <summary>
        /// Only applicable for string values,
        /// string must match from start of the string
        /// </summary>
        BeginsWith
    }
}
