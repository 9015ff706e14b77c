using Bentley.PowerPlatform;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// The licence check of the clash-detection commands: it asks the host's feature gate, and tells the user when the
    /// licence does not allow clash detection.
    /// </summary>
    internal static class LicenseHelper
    {
        internal static bool CheckLicense()
        {
            if (FeatureAspects.IsAllowed(AspectID.ClashDetection))
                return true;
            Bentley.MicroStation.Application.MessageCenter.ShowErrorMessage("Clash detection is not licensed.", null, false);
            return false;
        }
    }

}
