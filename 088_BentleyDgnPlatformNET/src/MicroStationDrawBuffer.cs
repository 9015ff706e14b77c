namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Draw buffer targets with single-bit values 1, 2, 4 and 8, plus None as 0.
    /// </summary>
    public enum MicroStationDrawBuffer
    {
        Drawing = 8,
        Screen = 1,
        None = 0,
        BackingStore = 4,
        Dynamic = 2,
    }
}
