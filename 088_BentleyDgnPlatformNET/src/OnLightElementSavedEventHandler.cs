/*
 * Callback that receives the light element that was saved.
 */
namespace Bentley.DgnPlatformNET
{
    public delegate void OnLightElementSavedEventHandler(LightElement light);
}
