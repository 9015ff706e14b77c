namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Style parameter remapping; Invalid is -1, then no change, apply style and override.
    /// </summary>
    public enum StyleParamsRemapping
    {
        Invalid = -1,
        NoChange = 0,
        ApplyStyle = 1,
        Override = 2

    }
}
