namespace Bentley.EC.Controls
{
    /// <summary>
    /// Delegate for when treeElements are changed.  
    /// </summary>
    /// <param name="e">ItemsChangedEventArgs.  This object is passed to all listeners.</param>
    public delegate void ItemsChangedEventHandler(object sender, ItemsChangedEventArgs e);
}
