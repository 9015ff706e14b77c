namespace Bentley.ECObjects.UI
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Holds a list of property filters to filter the properties available to the user for selection, regardless
    /// of  initial selection(s).
    /// </summary>
    public class PropertyFilterList
        {
        /// <summary>
        /// Key under which SetIn stores the list and GetFrom looks it up. Both must use the same
        /// string, or a stored list is never found.
        /// </summary>
        private const string s_key = "IECPropertyFilterListKey";
        /// <summary>
        /// Gets or sets the filters
        /// </summary>
        public IEnumerable<IECPropertyFilter> Filters
            {
            get;
            set;
            }
        /// <summary>
        /// Private, so a list can only be created through SetIn. The sequence is kept as given,
        /// without copying or a null check.
        /// </summary>
        private PropertyFilterList (IEnumerable<IECPropertyFilter> filters)
            {
            Filters = filters;
            }

        /// <summary>
        /// Sets a property filter in the contents of the specified setter.
        /// </summary>
        /// <param name="setter"> The setter.</param>
        /// <param name="filters">The filters.</param>
        public static void SetIn (Bentley.Collections.IAddAndSetNamedValues<object> setter, IEnumerable<IECPropertyFilter> filters)
            {
            PropertyFilterList filterList = new PropertyFilterList (filters);
            // The indexer assignment replaces any list already stored under the key. A second
            // SetIn therefore overwrites the first rather than merging with it.
            setter[s_key] = filterList;
            }

        /// <summary>
        /// Sets the specified filter in the specified setter/
        /// </summary>
        /// <param name="setter">The setter.</param>
        /// <param name="filter">The filter.</param>
        public static void SetIn (Bentley.Collections.IAddAndSetNamedValues<object> setter, IECPropertyFilter filter)
            {
            // A single filter is wrapped in a one-element array so both overloads store the same
            // shape.
            SetIn(setter, new IECPropertyFilter[] { filter });
            }

        
        /// <summary>
        /// Gets the property filter list from the specified container.
        /// </summary> 
        /// <param name="container">The container.</param>
        /// <returns>System.Object.</returns>
        public static PropertyFilterList GetFrom (Bentley.Collections.IReadAndRemoveNamedValues<object> container)
            {
            PropertyFilterList filterList;
            // Returns null when TryGetValueAs reports no PropertyFilterList under the key. Callers
            // must handle null rather than an empty list.
            if (!container.TryGetValueAs<PropertyFilterList> (s_key, out filterList))
                {
                return null;
                }

            return filterList;
            }
        }
    }
