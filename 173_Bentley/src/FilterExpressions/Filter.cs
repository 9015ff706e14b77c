namespace Bentley.FilterExpressions
{
    /// <summary>
    /// Filter class encapsulates filter conditions for use in underlying data access operations
    /// </summary>
    public class Filter
    {
        private FilterOperatorsEnum m_operator;
        private object[] m_values;

        /// <summary>
        /// Filter constructor
        /// </summary>
        /// <param name="filterOperator">The operator of the filter condition.</param>
        /// <param name="filterValues">The values the operator is applied to.</param>
        public Filter(FilterOperatorsEnum filterOperator, object[] filterValues)
        {
            m_operator = filterOperator;
            // The array is kept by reference, not copied, so later changes to the caller's array
            // show up through FilterValues.
            m_values = filterValues;
        }

        /// <summary>
        /// FilterValues array
        /// </summary>
        public object[] FilterValues
        {
            get
            {
                // Returns the stored array itself, so callers can modify the filter's values in
                // place.
                return m_values;
            }
        }

        /// <summary>
        /// FilterOperator of operator
        /// </summary>
        public FilterOperatorsEnum FilterOperator
        {
            get
            {
                return m_operator;
            }
        }

    }
}
