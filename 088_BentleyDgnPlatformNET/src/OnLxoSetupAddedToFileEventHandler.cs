namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives an LxoSetup when it is added to a file.
    /// </summary>
    public delegate void OnLxoSetupAddedToFileEventHandler(LxoSetup setup);
}
