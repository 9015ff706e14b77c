namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Working unit kinds 0 to 3; Unspecified is 255, outside that range.
    /// </summary>
    public enum WorkingUnit : int
    {
        Distance = 0,
        Area = 1,
        Volume = 2,
        Angle = 3,
        Unspecified = 255
    }
}
