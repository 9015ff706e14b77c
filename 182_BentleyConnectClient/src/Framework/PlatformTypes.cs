/*
 * Host platform kinds, plus the 32- or 64-bit architecture.
 */
namespace Bentley.Connect.Client.Framework
{
    public enum PlatformType
    {
        Unknown = 0,
        MicroStation = 1,
        AutoCAD = 2,
        ArcGIS = 3,
        Standalone = 4,
        Navigator = 5,
    };

    public enum Architecture
    {
        X86 = 0,
        X64,
    };
}
