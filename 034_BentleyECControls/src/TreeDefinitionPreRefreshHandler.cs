namespace Bentley.EC.Controls
{
    /// <summary>
    /// Delegate for TreeDefinition pre-refresh events.
    /// </summary>
    public delegate void OnTreeDefinitionPreRefreshHandler(TreeDefinition sender);
}
