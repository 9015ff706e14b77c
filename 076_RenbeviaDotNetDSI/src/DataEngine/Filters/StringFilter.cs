using System;

namespace Renbevia.DotNetDSI.DataEngine.Filters
{
    /// <summary>
    /// A filter for a string value.
    /// </summary>
    internal class StringFilter : IFilter
    {
        #region Internal Constructors

        /// <summary>
        /// Create a new filter on a string.
        /// </summary>
        /// <param name="column">The column this filter applies to.</param>
        /// <param name="value">The value to filter by.</param>
        internal StringFilter(MetadataSourceColumnTag column, object value)
        {
            // Column is set even when value is null, so a null filter still names its column.
            Column = column;
            // A null value leaves m_Value null, which makes this filter accept every row.
            if (null != value)
            {
                // Only trailing spaces are trimmed from the filter value, so "abc  " becomes
                // "abc". Data is not trimmed, so "abc " in the data would not match.
                m_Value  = value.ToString();
                // Trim off trailing blanks.
                m_Value = m_Value.TrimEnd(' ');
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The value to filter by.
        /// </summary>
        private string m_Value;

        #endregion

        #region IFilter Implementation

        #region Properties

        public MetadataSourceColumnTag Column { get; private set; }

        #endregion

        #region Non-Interface Methods

        /// <summary>
        /// Check if the provided value matches the filter value.
        /// </summary>
        public bool Filter(Object data)
        {
            // if the filter value is null all values must be allowed
            if (null == m_Value)
            {
                return true;
            }

            // Non-string data becomes null through "as" and never matches a non-null filter. The
            // match ignores case, so "Sales" matches "SALES". There is no pattern or wildcard
            // matching.
            return m_Value.Equals(data as string, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #endregion
    }
}
