using System;
using System.Collections;
using System.Windows.Forms;

namespace Bentley.DesignSync.DesignViewer
{
    /// <summary>
    /// This class is an implementation of the 'IComparer' interface.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        /// <summary>
        /// Specifies the column to be sorted
        /// </summary>
        private int ColumnToSort;
        /// <summary>
        /// Specifies the order in which to sort (i.e. 'Ascending').
        /// </summary>
        private SortOrder OrderOfSort;
        /// <summary>
        /// Case insensitive comparer object
        /// </summary>
        private CaseInsensitiveComparer ObjectCompare;

        /// <summary>
        /// Class constructor.  Initializes various elements
        /// </summary>
        public ListViewColumnSorter()
        {
            // Initialize the column to '0'
            ColumnToSort = 0;

            // Initialize the sort order to 'none'
            OrderOfSort = SortOrder.None;

            // Initialize the CaseInsensitiveComparer object
            ObjectCompare = new CaseInsensitiveComparer();
        }

        /// <summary>
        /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
        /// </summary>
        /// <param name="x">First object to be compared</param>
        /// <param name="y">Second object to be compared</param>
        /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
        public int Compare(object x, object y)
        {
            int compareResult;
            ListViewItem listviewX, listviewY;

            // Cast the objects to be compared to ListViewItem objects
            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            // Check for decimal values, we do comparison on these
            double decimalValue;
            // Both texts must parse as numbers before numeric comparison is used; otherwise the
            // pair is compared as case-insensitive text.
            if (double.TryParse(listviewX.SubItems[ColumnToSort].Text, out decimalValue) && double.TryParse(listviewY.SubItems[ColumnToSort].Text, out decimalValue))
            {
                string strPar1 = listviewX.SubItems[ColumnToSort].Text;
                string strPar2 = listviewY.SubItems[ColumnToSort].Text;
                // The whole-number parts are compared first, so "3.10" and "3.9" both give 3 and
                // fall through to the part after the dot.
                var par1Before = Math.Truncate(Convert.ToDouble(strPar1));
                var par2Before = Math.Truncate(Convert.ToDouble(strPar2));

                // Compare the two item
                if (par1Before > par2Before)
                {
                    compareResult = 1;
                }
                else if (par1Before < par2Before)
                {
                    compareResult = -1;
                }
                else
                {
                    // The part after the last dot is compared as a number, so "3.10" sorts after
                    // "3.9" (10 > 9), as revision numbers do. With no dot the whole text is
                    // reused.
                    var par1After = Convert.ToDouble(strPar1.Substring(strPar1.LastIndexOf('.') + 1));
                    var par2After = Convert.ToDouble(strPar2.Substring(strPar2.LastIndexOf('.') + 1));

                    // Compare the two item
                    if (par1After > par2After)
                    {
                        compareResult = 1;
                    }
                    else if (par1After < par2After)
                    {
                        compareResult = -1;
                    }
                    else
                    {
                        compareResult = 0;
                    }
                }
            }
            else
                // Compare the two items
                compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

            // Calculate correct return value based on object comparison
            if (OrderOfSort == SortOrder.Ascending)
            {
                // Ascending sort is selected, return normal result of compare operation
                return compareResult;
            }
            else if (OrderOfSort == SortOrder.Descending)
            {
                // Descending sort is selected, return negative result of compare operation
                return (-compareResult);
            }
            else
            {
                // Return '0' to indicate they are equal
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
        /// </summary>
        public int SortColumn
        {
            // Setting a column index beyond an item's sub-item count makes Compare throw
            // ArgumentOutOfRangeException.
            set
            {
                ColumnToSort = value;
            }
            get
            {
                return ColumnToSort;
            }
        }

        /// <summary>
        /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
        /// </summary>
        public SortOrder Order
        {
            // With SortOrder.None every pair compares equal, so the list keeps no sorted order.
            set
            {
                OrderOfSort = value;
            }
            get
            {
                return OrderOfSort;
            }
        }
    }
}
