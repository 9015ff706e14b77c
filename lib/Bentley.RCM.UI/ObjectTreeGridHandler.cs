// The object tree grid the manager dialogs show, written from the bridge's (199) calls: the native tree
// sends grid operations (add row, set cell ...) which the handler queues and then applies to its grid.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Bentley.RCM.UI.Common
{
    public partial class ObjectTreeGridHandler : UserControl
    {
        public RadGridView radGridViewData = new RadGridView();
        readonly List<GridOperation> _operations = new List<GridOperation>();
        public bool ___ParentFormShown;
        internal event Action ContentChanged;

        public ObjectTreeGridHandler()
        {
            radGridViewData.Dock = DockStyle.Fill;
            Controls.Add(radGridViewData);
        }

        public void ___AddOperation(GridOperation pi_oOP)
        {
            _operations.Add(pi_oOP);
        }

        /// <summary>Applies the queued operations in order, then empties the queue.</summary>
        public void ___ProcessOperations()
        {
            foreach (GridOperation op in _operations)
                ___OperateInGrid(op);
            _operations.Clear();
        }

        public void ___OperateInGrid(GridOperation pi_oOP)
        {
            if (pi_oOP == null)
                return;
            while (radGridViewData.Columns.Count <= pi_oOP.Column)
                radGridViewData.Columns.Add(new GridViewTextBoxColumn("Column" + radGridViewData.Columns.Count));
            while (radGridViewData.Rows.Count <= pi_oOP.Row)
                radGridViewData.Rows.Add();
            radGridViewData.Rows[pi_oOP.Row].Cells[pi_oOP.Column].Value = pi_oOP.Value;
            ContentChanged?.Invoke();
        }

        public void ___CreateSelfReference()
        {
        }

        /// <summary>The value of a cell of the named grid; false where the row or column is not there.</summary>
        public bool ___GetValueFromGrid(string pi_cGridName, string pi_cFunName, int pi_iRow, int pi_iCol, ref string pio_sValue)
        {
            if (pi_iRow < 0 || pi_iRow >= radGridViewData.Rows.Count || pi_iCol < 0 || pi_iCol >= radGridViewData.Columns.Count)
                return false;
            pio_sValue = Convert.ToString(radGridViewData.Rows[pi_iRow].Cells[pi_iCol].Value);
            return true;
        }
    }

    /// <summary>One grid operation from the native tree: a value for a cell.</summary>
    public partial class GridOperation
    {
        public int Row;
        public int Column;
        public object Value;
    }
}
