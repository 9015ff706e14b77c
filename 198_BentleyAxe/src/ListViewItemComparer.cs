/*
 * Orders ListView items by one chosen column, breaks ties on the other columns and can reverse the
 * result. Each comparison reads the column alignment from the items' ListView.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace Bentley.Axe {
	public class ListViewItemComparer:IComparer {
		private int m_col;
		private SortOrder m_sort;

		public ListViewItemComparer():this(0,SortOrder.Ascending) {
		}

		public ListViewItemComparer(int column):this(column,SortOrder.Ascending) {
		}

		public ListViewItemComparer(int column,SortOrder order) {
			m_col=column;
			m_sort=order;
		}

		public int Column {
			get {
				return m_col;
			}
			set {
				m_col=value;
			}
		}

		public SortOrder SortOrder {
			get {
				return m_sort;
			}
			set {
				m_sort=value;
			}
		}

		private static int CompareColumn(ListViewItem itemX,ListViewItem itemY,int col) {
			int result;
			// Right-aligned columns are compared as decimals, so every cell in such a column must
			// parse with Decimal.Parse; other columns use text comparison that ignores case.
			if (itemX.ListView.Columns[col].TextAlign==HorizontalAlignment.Right) {
				// compare numbers right justified
				decimal numberX=Decimal.Parse(itemX.SubItems[col].Text);
				decimal numberY=Decimal.Parse(itemY.SubItems[col].Text);
				result=Decimal.Compare(numberX,numberY);
			}
			else {
				result=String.Compare(itemX.SubItems[col].Text,itemY.SubItems[col].Text,true);
			}
			return result;
		}

		public int Compare(object x,object y) {
			ListViewItem itemX=(ListViewItem)x;
			ListViewItem itemY=(ListViewItem)y;
			int result=CompareColumn(itemX,itemY,m_col);
			int numCols=itemX.ListView.Columns.Count;
			if (result==0 && numCols>1) {
				// if items are equal, sort on 1st subitem following
				// the current one.  If more than 1 is equal, 
				// sort subitems in order
				int starting=m_col+1;
				if (starting>=numCols) {
					starting=0;
				}
				while (result==0 && starting!=m_col) {
					result=CompareColumn(itemX,itemY,starting);
					starting++;
					if (starting>=numCols) {
						starting=0;
					}
				}
			}

			// The tie-break result is negated as well, so the whole ordering reverses.
			if (m_sort==SortOrder.Descending) {
				result=-result;
			}
			return result;
		}
	}
}
