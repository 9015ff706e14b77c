using System;
using System.Windows.Forms;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Provides data for the SubItemClicked event
    /// </summary>
    public class SubItemEventArgs : EventArgs
    {
        private System.Windows.Forms.ListViewItem m_item;
        private int m_subItemIndex = -1;

        /// <summary>
        /// Initializes a new instance of the SubItemEventArgs class
        /// </summary>
        /// <param name="item">The ListViewItem containing the subitem</param>
        /// <param name="subItem">The index of the subitem</param>
        public SubItemEventArgs(System.Windows.Forms.ListViewItem item, int subItem)
        {
            // SubItem is an index into Columns, not a display position.
            m_subItemIndex = subItem;
            m_item = item;
        }

        /// <summary>
        /// Gets the index of the subitem
        /// </summary>
        public int SubItem { get { return m_subItemIndex; } }

        /// <summary>
        /// Gets the ListViewItem containing the subitem
        /// </summary>
        public System.Windows.Forms.ListViewItem Item { get { return m_item; } }

    }

    /// <summary>
    /// Provides data for the SubItemEndEditing event
    /// </summary>
    public class SubItemEndEditingEventArgs : SubItemEventArgs
    {
        private string m_text = string.Empty;
        private bool m_cancel = true;
        /// <summary>
        /// Initializes a new instance of the SubItemEndEditingEventArgs class
        /// </summary>
        /// <param name="item">The ListViewItem containing the subitem being done editing</param>
        /// <param name="subItem">The index of the subitem</param>
        /// <param name="display">The text to display after editing</param>
        /// <param name="cancel">True to cancel editing, and discard the editing control's text</param>
        public SubItemEndEditingEventArgs(System.Windows.Forms.ListViewItem item, int subItem, string display, bool cancel) : base(item, subItem)
        {
            // When cancel is true, EndEditing leaves the cell text unchanged; otherwise
            // DisplayText is written back to the cell.
            m_text = display;
            m_cancel = cancel;
        }
        /// <summary>
        /// Gets or sets the text to show in the subitem after editing
        /// </summary>
        public string DisplayText
        {
            get { return m_text; }
            set { m_text = value; }
        }
        /// <summary>
        /// Gets or sets whether editing was canceled or not
        /// </summary>
        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }

    }

    /// <summary>
    /// Stores a subitem
    /// </summary>
    public class ListViewEditSubItem : System.Windows.Forms.ListViewItem.ListViewSubItem
    {
        /// <summary>
        /// The image index.
        /// </summary>
        public int m_imageIndex;

        /// <summary>
        /// Construct a list view subitem.
        /// </summary>
        /// <param name="lvi">Owner list view item.</param>
        /// <param name="str">String representation of subitem.</param>
        public ListViewEditSubItem(ListViewItem lvi, string str) : base (lvi, str) { }

        /// <summary>
        /// Only the value 1 draws a check mark in the Display column. ListViewImageSort orders rows
        /// by this value, which starts at 0.
        /// </summary>
        public void SetImageIndex(int imageIndex)
        {
            m_imageIndex = imageIndex;
        }
        
        public int GetImageIndex()
        {
            return m_imageIndex;
        }
    }
}
