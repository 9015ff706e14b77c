namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// How a viewport resizes, from keeping the current size (0) to setting size and position (4).
    /// </summary>
    public enum ViewportResizeMode
    {
        KeepCurrent       = 0,
        RelativeRectangle = 1,
        AspectRatio       = 2,
        Size              = 3,
        SizeAndPosition   = 4
    }
}
