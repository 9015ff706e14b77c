namespace Bentley.FilterExpressions
{
    /// <summary>
    /// The operator of a filter condition (see Filter.FilterOperator).
    /// </summary>
    public enum FilterOperatorsEnum
    {
        EQUAL,
        /// <summary>Inclusive range: both bounds pass.</summary>
        BETWEEN,
        LESS,
        LESS_EQUAL,
        GREATER,
        GREATER_EQUAL,
        NOT,

        // The names the EC controls grid uses for the same operators.
        Equal = EQUAL,
        BetweenInclusive = BETWEEN,
        Less = LESS,
        LessEqual = LESS_EQUAL,
        Great = GREATER,
        GreatEqual = GREATER_EQUAL,
        Not = NOT,
    }

    /// <summary>
    /// Translates the text of one filter value into a number (for example a value typed with units);
    /// returns null when it cannot, and the filter then parses the text itself.
    /// </summary>
    public delegate double? NumericFormatterHandler(string value);
}
