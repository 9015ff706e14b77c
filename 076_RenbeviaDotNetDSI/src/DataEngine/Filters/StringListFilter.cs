using System;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI.DataEngine.Filters
{
    /// <summary>
    /// A filter for a string list which is of the form "x, y, z".
    /// </summary>
    internal class StringListFilter : IFilter
    {
        private IList<string> m_Values = new List<string>();

        /// <summary>
        /// Initializes a new instance of a StringListFilter object.
        /// </summary>
        internal StringListFilter(MetadataSourceColumnTag column, object value)
        {
            Column = column;

            if (null != value)
            {
                // Splits on commas and trims the spaces around each entry, so "x, y" gives "x" and
                // "y".
                string[] valueList = value.ToString().Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in valueList)
                {
                    m_Values.Add(s.Trim());
                }
            }
        }

        /// <summary>
        /// The column associated with the filter.
        /// </summary>
        public MetadataSourceColumnTag Column
        {
            private set;
            get;
        }

        /// <summary>
        /// Filter a row of metadata.
        /// </summary>
        /// <param name="data"> The data to test against the filter. </param>
        public bool Filter(object data)
        {
            // There are no fitlers for this column - always return true.
            if (0 == m_Values.Count)
            {
                // A null or empty filter value leaves no entries, so every row passes.
                return true;
            }

            // Data that is not a string becomes null here, and Equals(null) is false, so such rows
            // never match a non-empty list.
            string s = data as string;
            foreach (string filterString in m_Values)
            {
                // Matching ignores case and culture, so "Table" matches "TABLE".
                if (filterString.Equals(s, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
