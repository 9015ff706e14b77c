namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Color table use for references; default(RefUseColorTable) is UserPreference.
    /// </summary>
    public enum RefUseColorTable
    {
        Never = 2,
        Always = 1,
        UserPreference = 0,
    }
}
