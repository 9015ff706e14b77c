namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives an LxoSetup when it is added.
    /// </summary>
    public delegate void OnLxoSetupAddedEventHandler(LxoSetup setup);
}
