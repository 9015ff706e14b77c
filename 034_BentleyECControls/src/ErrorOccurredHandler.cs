namespace Bentley.EC.Controls {
    /// <summary>
    /// Use this handler for async behaviors that occur, such as constructing a tree.
    /// </summary>
    /// <param name="sender">TreeDefinition object that triggered the event</param>
    /// <param name="errorMessage">Error message</param>
    public delegate void ErrorOccurredHandler(TreeDefinition sender, string errorMessage);
}
