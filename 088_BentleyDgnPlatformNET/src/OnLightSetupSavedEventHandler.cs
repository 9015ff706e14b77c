/*
 * Light setup saved callback; sharedSettingsSaved is marshalled as one byte alongside the setup
 * and model.
 */
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
{
    public delegate void OnLightSetupSavedEventHandler(LightSetup setup, [MarshalAs (UnmanagedType.U1)] bool sharedSettingsSaved, DgnModel model);
}
