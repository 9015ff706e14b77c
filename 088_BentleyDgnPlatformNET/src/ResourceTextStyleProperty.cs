namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Text style property numbers for resources: LineSpacing 30, InterCharSpacing 33.
    /// </summary>
    public enum ResourceTextStyleProperty
    {
        None = 0,
        InterCharSpacing = 33,
        LineSpacing = 30,
    }
}
