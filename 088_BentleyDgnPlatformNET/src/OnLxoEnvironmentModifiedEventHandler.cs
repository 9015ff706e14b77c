/*
 * Callback that receives an LxoEnvironment when it is modified.
 */
namespace Bentley.DgnPlatformNET
{
    public delegate void OnLxoEnvironmentModifiedEventHandler(LxoEnvironment setup);
}
