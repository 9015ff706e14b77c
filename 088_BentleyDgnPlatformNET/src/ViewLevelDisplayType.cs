namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Level display type for a view: None 0, Normal 1, Effective 2.
    /// </summary>
    public enum ViewLevelDisplayType
    {
        None = 0,
        Normal = 1,
        Effective = 2,
    }
}
