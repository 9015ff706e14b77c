using System;
using System.Collections;
using System.Windows.Forms;

namespace Bentley.DistributedProcessing.JobManagement
{
    /// <summary>
    /// Sorts the job monitor's lists by a column. Date columns compare as times, sub-items whose
    /// Tag is an int (the percent column) compare by that number, and the column handed in with a
    /// row comparer compares the rows' Tags with it (jobs by priority, then submitted time).
    /// Everything else compares as text, ignoring case.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private int[] m_dateColumns;
        private int m_tagColumn;
        private IComparer m_tagComparer;
        private CaseInsensitiveComparer m_textComparer = new CaseInsensitiveComparer();

        public ListViewColumnSorter(int[] dateColumns) : this(dateColumns, 0, null)
        {
        }

        public ListViewColumnSorter(int[] dateColumns, int sortColumn, IComparer tagComparer)
        {
            m_dateColumns = dateColumns;
            m_tagColumn = sortColumn;
            m_tagComparer = tagComparer;
            SortColumn = sortColumn;
            Order = SortOrder.Ascending;
        }

        public int SortColumn { get; set; }

        public SortOrder Order { get; set; }

        public int Compare(object x, object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;
            int result;

            if (m_tagComparer != null && SortColumn == m_tagColumn && itemX.Tag != null && itemY.Tag != null)
            {
                result = m_tagComparer.Compare(itemX.Tag, itemY.Tag);
            }
            else
            {
                ListViewItem.ListViewSubItem subX = itemX.SubItems[SortColumn];
                ListViewItem.ListViewSubItem subY = itemY.SubItems[SortColumn];
                DateTime timeX, timeY;
                if (subX.Tag is int && subY.Tag is int)
                {
                    result = ((int)subX.Tag).CompareTo((int)subY.Tag);
                }
                else if (Array.IndexOf(m_dateColumns, SortColumn) >= 0 && DateTime.TryParse(subX.Text, out timeX) && DateTime.TryParse(subY.Text, out timeY))
                {
                    result = timeX.CompareTo(timeY);
                }
                else
                {
                    result = m_textComparer.Compare(subX.Text, subY.Text);
                }
            }

            if (Order == SortOrder.Descending)
            {
                return -result;
            }
            return (Order == SortOrder.Ascending) ? result : 0;
        }
    }
}
