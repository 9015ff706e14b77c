namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Thumbnail pixel format; the only defined value is 1, so 0 matches no format.
    /// </summary>
    public enum ThumbnailFormat
    {
        ColorTable255RGBA32 = 1
    }

}
