namespace Bentley.DGNECPlugin
{
    /// <summary>
    /// The names under which Bentley.IfcIO (172) opens a connection to the EC data of a design file's cache: the
    /// location that says "the cache given in the extended parameters", and the parameter key that gives it.
    /// </summary>
    public static partial class DgnECPersistence
    {
        public const string ConnectionLocation_DgnCacheP_as_IntPtr = "DgnCacheP_as_IntPtr";
        public const string ConnectionExtendedParameterKey_DgnCacheP_as_IntPtr = "DgnCacheP_as_IntPtr";
    }

    /// <summary>
    /// The plug-in's constants as 172 names them.
    /// </summary>
    public static class Constants
    {
        public const string PluginID = DgnECPersistence.PluginID;
    }
}
