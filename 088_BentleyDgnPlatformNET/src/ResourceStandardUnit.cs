namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Standard unit identifiers for resources, with None as 0.
    /// </summary>
    public enum ResourceStandardUnit
    {
        None = 0,
        EnglishInches = 1125,
        MetricMillimeters = 2125,
        MetricCentimeters = 2100,
    }
}
