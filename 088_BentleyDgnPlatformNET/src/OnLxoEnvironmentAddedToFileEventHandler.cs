/*
 * Callback that receives an LxoEnvironment when it is added to a file.
 */
namespace Bentley.DgnPlatformNET
{
    public delegate void OnLxoEnvironmentAddedToFileEventHandler(LxoEnvironment setup);
}
