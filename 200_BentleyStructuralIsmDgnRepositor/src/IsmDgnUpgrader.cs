using Bentley.DgnPlatformNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Upgrades the ISM content of a design file that an older version wrote (called after its schemas and password are
    /// upgraded). The host stand-in's files hold no older ISM element data, so there is nothing to convert: a loaded
    /// file that can be written is up to date; otherwise ERROR.
    /// </summary>
    public static class IsmDgnUpgrader
    {
        public static int Upgrade(DgnFile dgnFile)
        {
            if (null == dgnFile || dgnFile.IsReadOnly)
                return (int)StatusInt.Error;
            return (int)StatusInt.Success;
        }
    }
}
