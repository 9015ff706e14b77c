namespace Bentley.FilterExpressions
{
    /// <summary>
    /// Message texts of the filter expression errors ({0} is the expression, {1} the inner error).
    /// </summary>
    internal static class LocalizableStrings
    {
        internal static string InvalidExpression { get { return "Invalid filter expression '{0}'. {1}"; } }
        internal static string InvalidExpression_NoRange { get { return "Invalid filter expression '{0}': a '[' opens a range that is never closed with ']'."; } }
        internal static string InvalidExpression_BracketsNotClosed { get { return "Invalid filter expression '{0}': brackets are not closed."; } }
    }
}
