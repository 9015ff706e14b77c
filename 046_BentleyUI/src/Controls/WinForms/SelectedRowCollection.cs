namespace Bentley.UI.Controls.WinForms
{
    using System;
    using System.Collections;

    /// <summary>
    /// The row indexes selected in a BDataGrid. Adding or removing a row selects or unselects it in the grid;
    /// Reselect shows the whole collection in the grid again (the grid drops its own selection on a click).
    /// </summary>
    public class SelectedRowCollection : IEnumerable
    {
        private readonly BDataGrid m_grid;
        private readonly ArrayList m_rows = new ArrayList();

        /// <summary>An empty collection of the grid's selected rows.</summary>
        public SelectedRowCollection(BDataGrid grid)
        {
            m_grid = grid;
        }

        /// <summary>A collection holding one row, for the event of a single row added or removed.</summary>
        public SelectedRowCollection(BDataGrid grid, int rowIndex) : this(grid)
        {
            m_rows.Add(rowIndex);
        }

        /// <summary>Number of selected rows.</summary>
        public int Count
        {
            get { return m_rows.Count; }
        }

        /// <summary>The row index at the given position.</summary>
        public int this[int index]
        {
            get { return (int)m_rows[index]; }
        }

        public bool Contains(int rowIndex)
        {
            return m_rows.Contains(rowIndex);
        }

        /// <summary>Adds and selects a row; a row already held is not added twice.</summary>
        public void Add(int rowIndex)
        {
            if (!m_rows.Contains(rowIndex))
                m_rows.Add(rowIndex);
            SelectInGrid(rowIndex, true);
        }

        /// <summary>Adds every row from one index to the other, both included, in either order.</summary>
        public void AddRange(int fromRowIndex, int toRowIndex)
        {
            int step = (toRowIndex >= fromRowIndex) ? 1 : -1;
            for (int row = fromRowIndex; row != toRowIndex + step; row += step)
                Add(row);
        }

        public void Remove(int rowIndex)
        {
            m_rows.Remove(rowIndex);
            SelectInGrid(rowIndex, false);
        }

        /// <summary>Unselects every held row in the grid and empties the collection.</summary>
        public void Clear()
        {
            foreach (int row in m_rows)
                SelectInGrid(row, false);
            m_rows.Clear();
        }

        /// <summary>Selects every held row in the grid again.</summary>
        public void Reselect()
        {
            foreach (int row in m_rows)
                SelectInGrid(row, true);
        }

        public IEnumerator GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }

        private void SelectInGrid(int rowIndex, bool select)
        {
            if (null == m_grid || rowIndex < 0)
                return;
            try
            {
                if (select)
                    m_grid.Select(rowIndex);
                else
                    m_grid.UnSelect(rowIndex);
            }
            catch (Exception)
            {
                // A row index the grid doesn't have (no data source yet) stays in the collection only.
            }
        }
    }
}
