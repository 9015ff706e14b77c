namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Video file format codes, with None as 0.
    /// </summary>
    public enum VideoFileFormat
    {
        WMV = 0x35,
        AVI = 0x1A,
        FLC = 0x0F,
        FLI = 0x0E,
        None = 0x00,
    }
}
