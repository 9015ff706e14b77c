/*
 * Region operation: flood, union, intersection, difference or exclusive-or, numbered 0 to 4.
 */
namespace Bentley.DgnPlatformNET
{
    public enum RegionType : int
    {
        Flood = 0,
        Union = 1,
        Intersection = 2,
        Difference = 3,
        ExclusiveOr = 4
    }
}
