using System;

namespace Renbevia.DotNetDSI.DataEngine.Filters
{
    /// <summary>
    /// Represents an identifier filter used to perform case insensitive filtering
    /// against a string. Handles stripping any identifier quote characters from the string.
    /// Assumes that the filter value is an identifier that does not contain wildcards.
    /// </summary>
    internal class IdentifierFilter : IFilter
    {
        #region Fields

        private string m_Value;
        #endregion // Fields

        #region Members

        /// <summary>
        /// Only the text between the first two quote characters is kept. For example, with
        /// quoteChar "\"", the input "\"Sales\" " gives "Sales".
        /// </summary>
        internal IdentifierFilter(MetadataSourceColumnTag column, object value, string quoteChar)
        {
            Column = column;
            if (value != null)
            {
                m_Value = value.ToString();

                //Parse out identifier quote characters
                bool quoteFoundFirst = false;

                //Find index of quote character
                int firstQuoteIndex = m_Value.IndexOf(quoteChar);

                if (firstQuoteIndex != -1)
                {
                    //Find next index of quote character
                    int secondQuoteIndex = m_Value.IndexOf(quoteChar, firstQuoteIndex + 1);

                    if (secondQuoteIndex != -1)
                    {
                        quoteFoundFirst = true;

                        //Trim start and end quote character
                        m_Value = m_Value.Substring(firstQuoteIndex + 1, secondQuoteIndex - firstQuoteIndex - 1);
                    }
                }

                //If there's no quotes, trim trailing whitespace
                if(!quoteFoundFirst)
                {
                    // Only trailing spaces are trimmed, and only for unquoted values, so quoted
                    // names keep their spaces.
                    m_Value = m_Value.TrimEnd(' ');
                }
            }
        }

        #endregion // Members

        #region IFilter Overrides

        public MetadataSourceColumnTag Column { get; private set; }

        /// <summary>
        /// Returns a value indicating if the value passed into the filter should be filtered out or not.
        /// </summary>
        /// <param name="data">The value passed into the filter to indicate if it should be kept or not.</param>
        /// <returns>True if the data should be kept, false if the data should be filtered out</returns>
        public bool Filter(object data)
        {
            // A null filter value keeps every row.
            if (m_Value == null)
            {
                return true;
            }

            // Data that is not a string becomes null here and is filtered out.
            return m_Value.Equals(data as string, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion // IFilter Overrides
    }
}
