namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives an LxoSetup when it is modified.
    /// </summary>
    public delegate void OnLxoSetupModifiedEventHandler(LxoSetup setup);
}
