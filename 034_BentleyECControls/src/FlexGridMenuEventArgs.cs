using System;

namespace Bentley.EC.Controls {
    /// <summary>
    /// FlexGrid Cell Selection Event handler arguments. 
    /// </summary>
    public class FlexGridMenuEventArgs : EventArgs
    {
        #region Member variables...

        System.Windows.Forms.ContextMenuStrip contextmenu;
        /// <summary>
        /// The -1 defaults are always replaced by the constructor's arguments.
        /// </summary>
        int row = -1, column = -1;

        #endregion

        #region Constructors and Destructors...

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="contextmenu"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        public FlexGridMenuEventArgs(System.Windows.Forms.ContextMenuStrip contextmenu,int row,int column)
        {
            this.contextmenu = contextmenu;
            this.row = row;
            this.column = column;
        }

        #endregion

        #region Properties...

        /// <summary>
        /// Returns or Sets the context menu for the selected row and column
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip ContextMenu
        {
            get 
            {
                return contextmenu;
            }
            // Settable, so a handler can supply the menu to show; Row and Column stay read-only.
            set 
            {
                contextmenu=value; 
            }
        }

        /// <summary>
        /// Returns the row number for the cell where mouse down was performed
        /// </summary>
        public int Row
        {
            get
            {
                return row;
            }
        }

        /// <summary>
        /// Returns the column number for the cell where mouse down was performed
        /// </summary>
        public int Column
        {
            get
            {
                return column;
            }
        }
        #endregion

    }
}
