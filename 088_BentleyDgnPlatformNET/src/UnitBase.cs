namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Base unit kind: none (0), meter (1) or degree (2).
    /// </summary>
    public enum UnitBase : int
    {
        None = 0,
        Meter = 1,
        Degree = 2
    }
}
