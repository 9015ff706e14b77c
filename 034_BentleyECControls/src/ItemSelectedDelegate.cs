namespace Bentley.EC.Controls
{
    /// <summary>
    /// Delegate which is called when a item in the treeview is selected.  
    /// </summary>
    /// <param name="apea">PositionEventArgs.  This object is passed to all listeners.</param>
    public delegate void PositionChangeHandler(object sender, PositionEventArgs apea);

    /// <summary>
    /// Define a delegate to handle selection changes to the tree
    /// </summary>
    public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs e);
}
