namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives an LxoSetup when it is removed.
    /// </summary>
    public delegate void OnLxoSetupRemovedEventHandler(LxoSetup setup);
}
