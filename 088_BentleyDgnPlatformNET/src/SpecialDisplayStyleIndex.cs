namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Special display style indices, both negative: None -1, FromParent -2.
    /// </summary>
    public enum SpecialDisplayStyleIndex
    {
        None = -1,
        FromParent = -2,
    }
}
