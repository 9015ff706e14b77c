/*
 * Callback that receives an LxoEnvironment when it is added.
 */
namespace Bentley.DgnPlatformNET
{
    public delegate void OnLxoEnvironmentAddedEventHandler(LxoEnvironment setup);
}
