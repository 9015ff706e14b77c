namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Tone mapping operator choice, numbered 0 to 4.
    /// </summary>
    public enum ToneMappingMode
    {
        Ward97    = 0,
        Ward97Histogram = 1,
        Drago03   = 2,
        Reinhard05 = 3,
        Fattal02 = 4
    }
}
