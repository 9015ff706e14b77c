using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;


namespace Bentley.MarkupManager
{
	/// <summary>
	/// Text-compare sorter for a single column of a ListView.
    /// Supports ascending/descending comparisions.
	/// </summary>
	public class ListViewTextSort : IComparer
	{
        /// <summary>
        /// The column associated with this comparer.
        /// </summary>
        protected int m_column;

        /// <summary>
        /// The sort direction of this comparer.
        /// </summary>
        protected bool m_ascending;
        
        /// <summary>
        /// Construct a comparer.
        /// </summary>
        /// <param name="sortColumn"></param>
        /// <param name="ascending"></param>
		public ListViewTextSort(int sortColumn, bool ascending)
		{
			m_column = sortColumn;
            m_ascending = ascending;
		}

		/// <summary>
		/// This method is inherited from the IComparer interface. It compares the two objects passed
		/// using a text compare.
		/// </summary>
		public virtual int Compare(object lhs, object rhs)
		{
            ListViewItem lviLhs = lhs as ListViewItem;
            ListViewItem lviRhs = rhs as ListViewItem;
            // Operands that are not ListViewItem compare as equal.
            if (lviLhs == null || lviRhs == null) return 0;

            // Get the subitem collections
            ListViewItem.ListViewSubItemCollection lhsViewSubItem = lviLhs.SubItems;
            ListViewItem.ListViewSubItemCollection rhsViewSubItem = lviRhs.SubItems;

            // Get the values from this column
            string lhsText = lhsViewSubItem.Count > m_column ? lhsViewSubItem[m_column].Text : String.Empty;
            string rhsText = rhsViewSubItem.Count > m_column ? rhsViewSubItem[m_column].Text : String.Empty;

            // Are we comparing against an empty string?
            int result;
            // Empty text sorts before any non-empty text. OnCompare overrides never receive empty
            // text, so the parsing sorters need not handle it.
            if (lhsText.Length == 0 || rhsText.Length == 0)
            {
                // string.Compare may not sort empty strings as you would like, so compare directly.
                result = lhsText.CompareTo(rhsText);
            }
            else
            {
                // Compare the the two items as we want using the implentation specific comparison.
                result = OnCompare(lhsText, rhsText);
            }

            // Check whether we're sorting ascending or descending.
            if (!m_ascending)
                result = -result; // Inverse the sort order

            // Return the result
            return result;
		}

        /// <summary>
        /// Perform a case sensitive text compare. Override if a different type of comparison is needed.
        /// </summary>
        /// <param name="lhs">Text to compare against.</param>
        /// <param name="rhs">Text to compare.</param>
        /// <returns>-1 if lhs is &lt; rhs. 0 if lhs is == rhs. 1 if lhs is &gt; rhs.</returns>
        protected virtual int OnCompare(string lhs, string rhs)
        {
            // Case-sensitive, using the current culture.
            return String.Compare(lhs, rhs, false);
        }

        /// <summary>
        /// Get the column associated with this sorter.
        /// </summary>
        public int Column { get { return m_column; } }

        /// <summary>
        /// Gets whether this sorter is in ascending order.
        /// </summary>
        public bool IsAscending { get { return m_ascending; } }
	}

    /// <summary>
    /// Performs a text-based case-insensitive sort.
    /// </summary>
    public class ListViewTextCaseInsensitiveSort : ListViewTextSort
    {
        public ListViewTextCaseInsensitiveSort(int sortColumn, bool ascending) : 
            base(sortColumn, ascending) {}
        
        /// <summary>
        /// Perform a case insensitive text compare.
        /// </summary>
        /// <param name="lhs">Text to compare against.</param>
        /// <param name="rhs">Text to compare.</param>
        /// <returns>-1 if lhs is &lt; rhs. 0 if lhs is == rhs. 1 if lhs is &gt; rhs.</returns>
        protected override int OnCompare(string lhs, string rhs)
        {
            return String.Compare(lhs, rhs, true); 
        }
    }

    /// <summary>
    /// Performs a sort by DateTime.
    /// </summary>
    public class ListViewDateSort : ListViewTextSort
    {
        public ListViewDateSort(int sortColumn, bool ascending) : 
            base(sortColumn, ascending) {}
        
        protected override int OnCompare(string lhs, string rhs)
        {
            // Parses with the current culture. Text that cannot be parsed throws a FormatException
            // out of the sort.
            return DateTime.Parse(lhs).CompareTo(DateTime.Parse(rhs));
        }
    }

    /// <summary>
    /// Performs a sort by Int32.
    /// </summary>
    public class ListViewInt32Sort : ListViewTextSort
    {
        public ListViewInt32Sort(int sortColumn, bool ascending) : 
            base(sortColumn, ascending) { }
        
        protected override int OnCompare(string lhs, string rhs)
        {
            // NumberStyles.Number accepts group separators and signs, so "1,200" sorts as 1200.
            // Only the sign of the difference matters.
            return Int32.Parse(lhs, NumberStyles.Number) - Int32.Parse(rhs, NumberStyles.Number);
        }
    }

    /// <summary>
    /// Performs a sort by Int64.
    /// </summary>
    public class ListViewInt64Sort : ListViewTextSort
    {
        public ListViewInt64Sort(int sortColumn, bool ascending) : 
            base(sortColumn, ascending) {}

        protected override int OnCompare(string lhs, string rhs)
        {
            // Same parsing rules as the Int32 sorter, compared without subtraction.
            return Int64.Parse(lhs, NumberStyles.Number).CompareTo(Int64.Parse(rhs, NumberStyles.Number));
        }
    }
    /// <summary>
    /// Performs a sort by Double.
    /// </summary>
    public class ListViewDoubleSort : ListViewTextSort
    {
        public ListViewDoubleSort(int sortColumn, bool ascending) : 
            base(sortColumn, ascending) {}

        protected override int OnCompare(string lhs, string rhs)
        {
            // The difference is reduced to its sign. Example: 2.5 against 2.25 gives 0.25 and
            // returns 1.
            double lhs_dval = Double.Parse(lhs) - Double.Parse(rhs);
            
            if (lhs_dval > 0)
            {
                return 1;
            }
            else if (lhs_dval < 0)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Performs a sort by custom images.
    /// </summary>
    public class ListViewImageSort : ListViewTextSort
    {
        public ListViewImageSort(int sortColumn, bool ascending)
            : base(sortColumn, ascending)
        { }

        /// <summary>
        /// Compares image indices instead of cell text. Cells in the column must be
        /// ListViewEditSubItem. The text is empty only when a row lacks the column. Example: index
        /// 1 against 0 gives 1, so checked rows follow unchecked rows when ascending.
        /// </summary>
        public override int Compare(object lhs, object rhs)
        {
            ListViewItem lviLhs = lhs as ListViewItem;
            ListViewItem lviRhs = rhs as ListViewItem;
            if (lviLhs == null || lviRhs == null) return 0;

            // Get the values from this column
            string lhsText = string.Empty;
            ListViewItem.ListViewSubItemCollection lhsViewSubItem = lviLhs.SubItems;
            if (lhsViewSubItem.Count > m_column)
            {
                ListViewEditSubItem lhsItemImage = lviLhs.SubItems[this.m_column] as ListViewEditSubItem;
                int lhsImage = lhsItemImage.GetImageIndex();
                lhsText = lhsImage.ToString();
            }

            string rhsText = string.Empty;
            ListViewItem.ListViewSubItemCollection rhsViewSubItem = lviRhs.SubItems;
            if (rhsViewSubItem.Count > m_column)
            {
                ListViewEditSubItem rhsItemImage = lviRhs.SubItems[this.m_column] as ListViewEditSubItem;
                rhsText = rhsItemImage.GetImageIndex().ToString();
            }

            // Are we comparing against an empty string?
            int result;
            if (lhsText.Length == 0 || rhsText.Length == 0)
            {
                // string.Compare may not sort empty strings as you would like, so compare directly.
                result = lhsText.CompareTo(rhsText);
            }
            else
            {
                // Compare the two items as we want using the implementation specific comparison.
                result = Int32.Parse(lhsText, NumberStyles.Number) - Int32.Parse(rhsText, NumberStyles.Number);
            }

            // Check whether we're sorting ascending or descending.
            if (!m_ascending)
                result = -result; // Inverse the sort order

            // Return the result
            return result;
        }
    }
}
