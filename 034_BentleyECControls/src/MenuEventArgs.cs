/*
 * Bundles the context menu strip about to be shown with the row and column it was opened on, so
 * handlers can add or change items for that cell.
 */
using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Context menu event args
    /// </summary>
    public class MenuEventArgs : EventArgs
    {
        ContextMenuStrip m_contextMenuStrip;
        int m_rowIndex = -1;
        int m_columnIndex = -1;


        /// <summary>
        /// The menu strip reference is stored as given, so every handler receives and changes the
        /// same instance.
        /// </summary>
        public MenuEventArgs(ContextMenuStrip contextMenuStrip, int rowIndex, int columnIndex)
        {
            m_contextMenuStrip = contextMenuStrip;
            m_rowIndex = rowIndex;
            m_columnIndex = columnIndex;
        }

        #region Properties
        public ContextMenuStrip ContextMenu
        {
            get { return m_contextMenuStrip; }
        }
        public int RowIndex
        {
            get { return m_rowIndex; }
        }

        public int ColumnIndex
        {
            get { return m_columnIndex; }
        }
        #endregion
    }
}
