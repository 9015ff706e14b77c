namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Level display choice for references: Default 0, AllOn 1, AllOff 2.
    /// </summary>
    public enum RefLevelDisplay
    {
        AllOff = 2,
        AllOn = 1,
        Default = 0,
    }
}
