using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Bentley.FilterExpressions
    {
    /// <summary>
    /// Class handling the Regular Expressions
    /// </summary>
    public class RegexFilter
        {
        /// <summary>
        /// Zero is RegexOptions.None, so case-sensitive filters use default matching.
        /// </summary>
        private const RegexOptions MatchExpressionsOptions = 0;
        private string m_regexString;
        private Regex m_regex;
        private RegexOptions m_options;

        /// <summary>
        /// Public constructor taking the filter string expression.
        /// </summary>
        /// <param name="regex">string representing the regular expression.</param>
        /// <param name="caseSensitive">is it case sensitive?</param>
        public RegexFilter(string regex, bool caseSensitive)
            {
            m_regexString = regex;
            m_options = (caseSensitive) ? MatchExpressionsOptions : RegexOptions.IgnoreCase;
            }

        /// <summary>
        /// Check for the overall contender
        /// </summary>
        /// <param name="contender">The string that need to be compared with the regular expression.</param>
        /// <returns>True if the contender is valid.</returns>
        public Boolean Pass(string contender)
            {
            // The pattern is compiled on the first Pass, so a bad pattern throws there rather than
            // in the constructor. m_regex stays null after a failure, so every later Pass throws
            // again.
            if (m_regex == null)
                {
                try
                    {
                    m_regex = new Regex(m_regexString, m_options);
                    }
                catch (Exception inner)
                    {
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.UserFriendlyException(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        LocalizableStrings.InvalidExpression, m_regexString, inner)));
                    }
                }

            // A hit anywhere in the text counts unless the pattern carries anchors.
            return m_regex.Match(contender).Success;
            }

        /// <summary>
        /// Regex string arparameter (C# regular expression string notation)
        /// </summary>
        public String RegexPattern
            {
            get { return m_regexString; }
            }

        private static String ConvertWildcards(string prefix, string expr, string suffix)
            {
            StringBuilder regularExpressionStringBuilder = new StringBuilder();

            if (prefix != null)
                {
                regularExpressionStringBuilder.Append(prefix);
                }

            // Only '*' and '?' are translated. Every other character is copied unescaped and keeps
            // its regex meaning, so '.' matches any character and an unbalanced '(' makes the
            // pattern invalid. Example: "ab*c?" becomes "ab.*c.".
            for (int i = 0; i < expr.Length; i++)
                {
                switch (expr[i])
                    {
                    case '*':
                        {
                        regularExpressionStringBuilder.Append(".*");
                        break;
                        }
                    case '?':
                        {
                        regularExpressionStringBuilder.Append(".");
                        break;
                        }
                    default:
                        {
                        regularExpressionStringBuilder.Append(expr[i]);
                        break;
                        }
                    }
                }

            if (suffix != null)
                {
                regularExpressionStringBuilder.Append(suffix);
                }

            return regularExpressionStringBuilder.ToString();
            }

        /// <summary>
        /// Create a RegularExpression object that performs a StartWith comparison.
        /// </summary>
        /// <param name="match">The string that needs to be evaluated.</param>
        /// <param name="caseSensitive">Indicates if the match is case sensitive.</param>
        /// <returns>Regex: Regular expression</returns>
        public static RegexFilter CreateStartsWithFilter(string match, bool caseSensitive)
            {
            // "err*" becomes "^err.*", matching text that begins with "err".
            return new RegexFilter(ConvertWildcards("^", match, null), caseSensitive);
            }

        /// <summary>
        /// Create a RegularExpression object that performs an EndWith comparison.
        /// </summary>
        /// <param name="match">The string that needs to be evaluated.</param>
        /// <param name="caseSensitive">Indicates if the match is case sensitive.</param>
        /// <returns>Regex: Regular expression</returns>
        public static RegexFilter CreateEndsWithFilter(string match, bool caseSensitive)
            {
            // "$" anchors the match to the end of the text.
            return new RegexFilter(ConvertWildcards(null, match, "$"), caseSensitive);
            }

        /// <summary>
        /// Create a RegularExpression object that performs a Contains comparison.
        /// </summary>
        /// <param name="match">The string that needs to be evaluated.</param>
        /// <param name="caseSensitive">Indicates if the match is case sensitive.</param>
        /// <returns>Regex: Regular expression</returns>
        public static RegexFilter CreateSubstringFilter(string match, bool caseSensitive)
            {
            // No anchors are added, so the wildcard text may match anywhere.
            return new RegexFilter(ConvertWildcards(null, match, null), caseSensitive);
            }

        /// <summary>
        /// Create a RegularExpression object that performs and End A Word comparison.
        /// </summary>
        /// <param name="match">The string that needs to be evaluated.</param>
        /// <param name="caseSensitive">Indicates if the match is case sensitive.</param>
        /// <returns>Regex: Regular expression</returns>
        public static RegexFilter CreateWholeWordFilter(string match, bool caseSensitive)
            {
            // "log" becomes "\blog\b", which matches "a log entry" but not "logs".
            return new RegexFilter(ConvertWildcards("\\b", match, "\\b"), caseSensitive);
            }
        }
    }
