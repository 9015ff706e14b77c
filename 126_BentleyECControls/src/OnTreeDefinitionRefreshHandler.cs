namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void OnTreeDefinitionRefreshHandler(TreeDefinition sender);
}
