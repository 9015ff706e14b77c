/*
 * Callback that receives the light element that was deleted.
 */
namespace Bentley.DgnPlatformNET
{
    public delegate void OnLightElementDeletedEventHandler(LightElement light);
}
