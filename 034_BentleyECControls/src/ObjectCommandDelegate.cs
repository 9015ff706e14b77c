namespace Bentley.EC.Controls
{
    /// <summary>
    /// Represents the delegate called when a command is issued in the tree control
    /// </summary>
    /// <param name="ai">The index of the node that the command is issued on</param>
    public delegate void RowCommandDelegate(int ai);

    /// <summary>
    /// Represents the delegate called when a command is issued in the tree control
    /// </summary>
    /// <param name="aobject">The object that the command is issued on</param>
    public delegate void ObjectCommandDelegate(object aobject);
}
