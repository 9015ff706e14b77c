namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Stacked fraction bar style; None is 0, then no bar, diagonal and horizontal.
    /// </summary>
    public enum StackedFractionType
    {
        None = 0,
        NoBar = 1,
        DiagonalBar = 2,
        HorizontalBar = 3
    }
}
