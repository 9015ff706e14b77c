using System;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// This class provides static strings corresponding to the query symbols.
    /// </summary>
    /// <remarks>"*" matches any number of characters (including zero)
    /// <br>"?" matches any single character</br>
    /// <br>"enclosing in double quotes (\&quot;\&quot;)" literally matches string between quotes</br>
    /// <br>"&amp;" matches if strings on both sides match AND</br>
    /// <br>"|" matches if either string matches OR</br>
    /// <br>"-" matches ONLY items on the left if items on the right do not match</br>
    /// <br>"(" ")" allow logical grouping of expressions</br>
    /// <br>"[A - B]" or "[A--B]" matches if string is between A and B</br>
    /// <br>"[A--*--]" matches if the number is greater than or equal to A</br>
    /// <br>"&lt;&gt;" or "&gt;&lt;" matches if DateTime is between A and B</br>
    /// <br>"&lt;" matches if string is &lt; A</br>
    /// <br>"&gt;" matches if string is &gt; A</br>
    /// <br>"\*" literally matches an '*'</br>
    /// <br>"\?" literally matches an '?'</br>
    /// <br>"\&amp;" literally matches an '&amp;'</br>
    /// <br>"\-" literally matches a '-'</br>
    /// <br>"\[" literally matches a '['</br>
    /// <br>"\]" literally matches a ']'</br>
    /// <br>"\(" literally matches an '('</br>
    /// <br>"\)" literally matches a ')'</br>
    /// <br>"!=" compares for inequality</br>
    /// <br>"&lt;="</br>
    /// <br>"&gt;="</br>
    /// </remarks>
    internal static class FilterExpressions

    
    {
        /// <summary>matches any number of characters (including zero)</summary>
        /// <remarks>The "*" matches any number of characters (including zero).</remarks>
        public const string Any = "*";

        /// <summary>"?" matches any single character</summary>
        /// <remarks>"?" matches any single character.</remarks>
        public const string SingleCharacter = "?";

        /// <summary>"enclosing in double quotes (\&quot;\&quot;)" literally matches string between quotes</summary>
        /// <remarks>"enclosing in double quotes (\&quot;\&quot;)" literally matches string between quotes.</remarks>
        public const string DoubleQuote = "\"";

        /// <summary>"&amp;" matches if strings on both sides match AND</summary>
        /// <remarks>"&amp;" matches if strings on both sides match AND.</remarks>
        public const string AND = "&";

        /// <summary>"|" matches if either string matches OR</summary>
        /// <remarks>"|" matches if either string matches OR.</remarks>
        public const string OR = "|";

        /// <summary>"-" matches ONLY items on the left if items on the right do not match</summary>
        /// <remarks>"-" matches ONLY items on the left if items on the right do not match.</remarks>
        public const string ButNot = "-";

        /// <summary>"(" "" allow logical grouping of expressions</summary>
        /// <remarks>"(" allows logical grouping of expressions.</remarks>
        public const string LogicalGroupingLeft = "(";

        /// <summary>"(" ")" allow logical grouping of expressions</summary>
        /// <remarks>")" allow logical grouping of expressions.</remarks>
        public const string LogicalGroupingRight = ")";

        /// <summary>"[A - B]" or "[A--B]" matches if string is between A and B</summary>
        /// <remarks>"[A - B]" or "[A--B]" matches if string is between A and B.</remarks>
        public const string Range = "[ - ]";

        /// <summary>"[A--*--]" matches if the number is greater than or equal to A</summary>
        /// <remarks>"[A--*--]" matches if the number is greater than or equal to A.</remarks>
        public const string NumberRange = "[--*--]";

        /// <summary>"&lt;&gt;" or "&gt;&lt;" marks the beginning or end of DateTime range</summary>
        /// <remarks>"&lt;&gt;" or "&gt;&lt;" marks the beginning or end of DateTime range.</remarks>
        public const string DateTimeRange = "<>";

        /// <summary>"&lt; matches if string is &lt; A</summary>
        /// <remarks>"&lt; matches if string is &lt; A.</remarks>
        public const string LessThan = "<";

        /// <summary>"&gt; matches if string is &gt; A</summary>
        /// <remarks>"&gt; matches if string is &gt; A.</remarks>
        public const string GreaterThan = ">";

        /// <summary>"\*" literally matches an '*'</summary>
        /// <remarks>"\*" literally matches an '*'.</remarks>
        public const string Asterisk = "\\*";

        /// <summary>"\?" literally matches an '?'</summary>
        /// <remarks>"\?" literally matches an '?'.</remarks>
        public const string QuestionMark = "\\?";

        /// <summary>"\&amp;" literally matches an '&amp;'</summary>
        /// <remarks>"\&amp;" literally matches an '&amp;'.</remarks>
        public const string Ampersand = "\\&";

        /// <summary>"\-" literally matches a '-'</summary>
        /// <remarks>"\-" literally matches a '-'.</remarks>
        public const string Hyphen = "\\-";
        /// <summary>"\[" literally matches a '['</summary>
        /// <remarks>"\[" literally matches a '['.</remarks>
        public const string LeftSquareBracket = "\\[";
        /// <summary>"\]" literally matches a ']'</summary>
        /// <remarks>"\]" literally matches a ']'.</remarks>
        public const string RightSquareBracket = "\\]";
        /// <summary>"\(" literally matches an '('</summary>
        /// <remarks>"\(" literally matches an '('.</remarks>
        public const string LeftParentheses = "\\(";
        /// <summary>"\)" literally matches ')'</summary>
        /// <remarks>"\)" literally matches a ')'.</remarks>
        public const string RightParentheses = "\\)";
        /// <summary>"!=" compares for inequality</summary>
        /// <remarks>"!=" compares for inequality.</remarks>
        public const string NotEqual = "!=";
        /// <summary>"&lt;=" compares for less than or equal</summary>
        /// <remarks>"&lt;=" compares for less than or equal.</remarks>
        public const string LessThanOrEqual = "<=";
        /// <summary>"&gt;=" compares for greater than or equal</summary>
        /// <remarks>"&gt;=" compares for greater than or equal.</remarks>
        public const string GreaterThanOrEqual = ">=";
    }
}
