namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Part of a stacked fraction: none, numerator or denominator, numbered 0 to 2.
    /// </summary>
    public enum StackedFractionSection
    {
        None = 0,
        Numerator = 1,
        Denominator = 2
    }
}
