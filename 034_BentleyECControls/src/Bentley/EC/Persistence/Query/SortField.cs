using System.Collections.Generic;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.Persistence.Query
{
    /// <summary>
    /// Container class for passing sort field information.
    /// </summary>
    public class SortField
    {
        private bool m_sortByDisplayString;
        private int m_sortPriority;

        /// <summary>
        /// Name of sort field.
        /// </summary>
        public string Name;

        /// <summary>
        /// True to sort in ascending order.
        /// </summary>
        public bool SortAscending;

        /// <summary>
        /// New fields start enabled.
        /// </summary>
        internal bool Enabled;

        /// <summary>
        /// Constructor for sort field.
        /// </summary>
        /// <param name="name">Name of sort field. The name is case-sensitive.</param>
        public SortField(string name)
            : this(name, true)
        {
        }

        /// <summary>
        /// Constructor 1.
        /// </summary>
        /// <param name="name">Name of sort field. The name is case-sensitive.</param>
        /// <param name="ascending">True to sort in ascending order.</param>
        public SortField(string name, bool ascending)
        {
            Name = name;
            SortAscending = ascending;
            Enabled = true;
        }

        /// <summary>
        /// Gets and sets sorting to be done via display string.
        /// </summary>
        public bool SortByDisplayString
        {
            get { return m_sortByDisplayString; }
            set { m_sortByDisplayString = value; }
        }

        /// <summary>
        /// Gets and sets sort priority. Higher priorities are sorted first.
        /// </summary>
        public int SortPriority
        {
            get { return m_sortPriority; }
            set { m_sortPriority = value; }
        }
    }

    public class SortFieldComparer : System.Collections.Generic.IComparer<SortField>
    {
        public SortFieldComparer()
        {
        }

        /// <summary>
        /// Orders by SortPriority alone. A null argument throws NullReferenceException, and equal
        /// priorities return 0, which List.Sort may reorder because it is not a stable sort.
        /// </summary>
        public int Compare(SortField x, SortField y)
        {
            if (x.SortPriority < y.SortPriority)
                return 1;
            else if (x.SortPriority > y.SortPriority)
                return -1;
            else
                return 0;
        }
    }
}
