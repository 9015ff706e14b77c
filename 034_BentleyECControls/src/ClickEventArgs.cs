/*
 * Carries a grid mouse click: the button, click count, position and wheel delta come from the
 * original MouseEventArgs, with the row and column that were hit added.
 */
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Left Mouse button event args
    /// </summary>
    public class ClickEventArgs : MouseEventArgs
    {
        int m_rowIndex = -1;
        int m_columnIndex = -1;

        /// <summary>
        /// The e argument must not be null, because its fields are read in the base constructor
        /// call before this body runs.
        /// </summary>
        public ClickEventArgs(int rowIndex, int columnIndex, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            m_rowIndex = rowIndex;
            m_columnIndex = columnIndex;
        }

        #region properties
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
