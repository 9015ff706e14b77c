namespace Bentley.EC.Controls
{
    /// <summary>
    /// Delegate for TreeDefinition refresh events.
    /// </summary>
    public delegate void OnTreeDefinitionRefreshHandler(TreeDefinition sender);
}
