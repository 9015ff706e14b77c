namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives the material table that was saved.
    /// </summary>
    public delegate void OnTableSavedEventHandler(MaterialTable table);
}
