namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Stacked fraction alignment; here None is 3, not 0 as in the sibling enums.
    /// </summary>
    public enum StackedFractionAlignment
    {
        Bottom = 0,
        Middle = 1,
        Top = 2,
        None = 3,
    }
}
