/*
 * Callback that receives the activated light setup together with a model.
 */
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnLightSetupActivatedEventHandler(LightSetup setup, DgnModel model);
}
