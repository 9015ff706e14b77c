namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Display choice for new reference levels; default(RefNewLevelDisplay) is FromConfig.
    /// </summary>
    public enum RefNewLevelDisplay
    {
        Never = 2,
        Always = 1,
        FromConfig = 0,
    }
}
