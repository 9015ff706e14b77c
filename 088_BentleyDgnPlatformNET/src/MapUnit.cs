/*
 * Unit choices for mapping, numbered from 0 for Relative through 6 for Inches.
 */
namespace Bentley.DgnPlatformNET
{
    public enum MapUnit
    {
        Inches = 6,
        Feet = 5,
        Millimeters = 4,
        Meters = 3,
        SubUnits = 2,
        MasterUnits = 1,
        Relative = 0,
    }
}
