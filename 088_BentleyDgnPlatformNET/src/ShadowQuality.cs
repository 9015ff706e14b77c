namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Shadow quality; Invalid is -1, None is 0, and the quality levels run from 1 to 6.
    /// </summary>
    public enum ShadowQuality
    {
        None = 0,

        Invalid = -1,

        Sharp = 1,

        SoftCoarse = 2,

        SoftMedium = 3,

        SoftFine = 4,

        SoftVeryFine = 5,

        Custom = 6
    }
}
