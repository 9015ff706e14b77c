namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Pixel layouts numbered 0 to 7 as plain identifiers, without the Flags attribute.
    /// </summary>
    public enum RasterFormat
    {
        Alpha = 5,
        RGB = 2,
        BGRS = 7,
        RGBS = 6,
        Gray = 4,
        BGR = 3,
        BGRA = 1,
        RGBA = 0,
    }
}
