namespace Bentley.EC.Controls
{
    /// <summary>
    /// Enumeration of the modes in which a selection is returned.
    /// </summary>
    public enum ReturnedSelectionMode
    {
        /// <summary>RowSelection</summary>
        RowSelection = 0,
        /// <summary>CellSelection</summary>
        CellSelection = 1,
    }
}
