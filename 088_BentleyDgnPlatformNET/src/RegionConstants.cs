namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Holds region limits as enum members; MaxFloodSeedPoints is 100.
    /// </summary>
    public enum RegionConstants
    {
        None = 0,
        MaxFloodSeedPoints = 100,
    }
}
