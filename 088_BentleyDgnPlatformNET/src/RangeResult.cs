namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Three-way containment result ordered by sign: Inside positive, Overlap zero, Outside
    /// negative.
    /// </summary>
    public enum RangeResult
    {
        Inside = 1,
        Overlap = 0,
        Outside = -1,
    }
}
