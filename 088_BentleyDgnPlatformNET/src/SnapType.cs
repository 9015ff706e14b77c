namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Snap category: None 0, Points 1, Constraints 2.
    /// </summary>
    public enum SnapType
    {
        Constraints = 2,
        Points = 1,
        None = 0,
    }
}
