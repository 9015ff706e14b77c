/*
 * Callback that receives the deleted light setup together with a model.
 */
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnLightSetupDeletedEventHandler(LightSetup setup, DgnModel model);
}
