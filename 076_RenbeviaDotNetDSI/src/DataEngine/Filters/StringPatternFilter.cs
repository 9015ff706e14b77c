using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Renbevia.DotNetDSI.DataEngine.Filters
{
    /// <summary>
    /// Filter implementation for StringPatterns.
    /// This passes if the input object is a string that matches the regex of a string pattern.
    /// </summary>
    internal class StringPatternFilter : IFilter
    {
        internal StringPatternFilter( MetadataSourceColumnTag column, object value, string escapeChar )
        {
            Column = column;
            HasPatternFilter = false;

            // A null value leaves m_Value null, which makes Filter pass every row, so a missing
            // pattern means no filtering.
            if( value != null )
            {
                // "as string" yields null for a non-string value, which CreateFilter then
                // dereferences; only strings or null are expected here.
                CreateFilter( value as string, escapeChar );
            }
        }

        /// <summary>
        /// The column being filtered.
        /// </summary>
        public MetadataSourceColumnTag Column { get; private set; }

        /// <summary>
        /// Whether input string pattern filter is not the entire value of data.
        /// </summary>
        public bool HasPatternFilter { get; private set; }

        /// <summary>
        /// Create a filter from string pattern.
        /// </summary>
        private void CreateFilter( string value, string escapeChar )
        {
            // SQL LIKE wildcards become regex: '_' turns into '.', and '%' into "(.)*". For
            // example, "T_B%" becomes "T.B(.)*".
            string escapedValue = Regex.Escape( value.ToString() );
            string replacementString = escapedValue.Replace( '_', '.' );
            replacementString = replacementString.Replace( "%", "(.)*" );

            // The check runs before escapes are undone, so a value holding only escaped wildcards
            // still counts as a pattern.
            HasPatternFilter = !replacementString.Equals( escapedValue );

            // An escaped wildcard, written as the escape character followed by the converted form,
            // is turned back into the literal '_' or '%'. With '\' as escape, "A\_B" gives "A\\.B"
            // and then "A_B".
            replacementString = replacementString.Replace( Regex.Escape( escapeChar ?? string.Empty ) + ".", "_" );
            replacementString = replacementString.Replace( Regex.Escape( escapeChar ?? string.Empty ) + "(.)*", "%" );

            // Anchoring forces the whole value to match, not a substring, as LIKE does.
            replacementString = "^" + replacementString + "$";

            // Other regex metacharacters in the value are escaped, so they match literally.
            m_Value = new Regex( replacementString, RegexOptions.IgnoreCase | RegexOptions.Compiled );
        }

        private Regex m_Value;

        /// <summary>
        /// Whether the data object passes this filter.
        /// </summary>
        /// <param name="data">A data object from the metadata source column. If this is a string, the string will be compared with the string pattern filter.</param>
        /// <returns>Whether the data object passes this filter.</returns>
        public bool Filter( object data )
        {
            // A null regex means no pattern was supplied, so every value passes.
            if( m_Value == null )
            {
                // no pattern filter was specified, this should pass
                return true;
            }

            // A null column value never matches a supplied pattern.
            if( data == null )
            {
                return false;
            }

            // A non-string data value never matches.
            return data is string && m_Value.IsMatch( (string)data );
        }
    }
}
