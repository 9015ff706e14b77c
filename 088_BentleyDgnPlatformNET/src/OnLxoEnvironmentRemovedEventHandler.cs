namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Callback that receives an LxoEnvironment when it is removed.
    /// </summary>
    public delegate void OnLxoEnvironmentRemovedEventHandler(LxoEnvironment setup);
}
