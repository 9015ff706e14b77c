namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Level override rule for references; default(RefLevelOverride) is PerAttachment.
    /// </summary>
    public enum RefLevelOverride
    {
        None = 2,
        AsRequired = 1,
        PerAttachment = 0,
    }
}
