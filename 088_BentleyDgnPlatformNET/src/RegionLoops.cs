/*
 * Region loop handling: ignore, outer only, or alternating, numbered 0 to 2.
 */
namespace Bentley.DgnPlatformNET
{
    public enum RegionLoops : int
    {
        Ignore = 0,
        Outer = 1,
        Alternating = 2
    }
}
