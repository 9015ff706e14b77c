namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Sun placement: by time and location (0), or by direction (1).
    /// </summary>
    public enum SolarType
    {
        TimeLocation = 0,
        Direction = 1

    }
}
