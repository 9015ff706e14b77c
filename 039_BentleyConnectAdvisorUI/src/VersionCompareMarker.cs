/*
 * Enumerates four version comparison markers, numbered from -1 up to 2.
 */
namespace Bentley.Connect.Advisor.UI
{
    public enum VersionCompareMarker
    {
        VN = -1,
        VG = 0,
        VL = 1,
        VE = 2
    }
}
