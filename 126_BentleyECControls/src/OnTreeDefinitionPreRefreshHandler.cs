namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void OnTreeDefinitionPreRefreshHandler(TreeDefinition sender);
}
