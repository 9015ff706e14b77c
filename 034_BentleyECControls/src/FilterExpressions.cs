using System;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Class which holds the different expressions that we understand
    /// </summary>
    internal static class FilterExpressions
    {
        // Any number of characters 
        public const string Any = @"*";
        public const string SingleCharacter = @"?";
        public const string DoubleQuote = "\"";

        public const string AND = @"&";
        public const string OR = "|";
        public const string ButNot = "-";
        public const string LogicalGroupingLeft = "(";
        public const string LogicalGroupingRight = ")";
        /// <summary>
        /// These two are patterns showing the range syntax, not literal single tokens.
        /// </summary>
        public const string Range = "[ - ]";
        public const string NumberRange = "[--*--]";
        public const string DateTimeRange = "<>";
        public const string LessThan = "<";
        public const string GreaterThan = ">";

        // there are two ways to search for a string containing a special
        // character via the filter:
        // 1. put the string inside double quotes (") -- this is new and is
        //    only supported by our search syntax
        // 2. backslash the characters (which is bad since it will conflict
        //    with normal filtering behavior)
        // These are the characters that have to be protected
        public const string Asterisk = @"\*";
        public const string QuestionMark = @"\?";
        public const string Ampersand = @"\&";
        public const string Hyphen = @"\-";
        public const string LeftSquareBracket = @"\[";
        public const string RightSquareBracket = @"\]";
        public const string LeftParentheses = @"\(";
        public const string RightParentheses = @"\)";

        // A special token that we understand and through out the filters
        public const string NotEqual = "!=";
        public const string LessThanOrEqual = "<=";
        public const string GreaterThanOrEqual = ">=";
    }
}
