namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Unit comparison: smaller, smaller-or-equal, larger, or larger-or-equal, numbered 0 to 3.
    /// </summary>
    public enum UnitCompareMethod : int
    {
        Smaller = 0,
        SmallerOrEqual = 1,
        Larger = 2,
        LargerOrEqual = 3 
    }
}
