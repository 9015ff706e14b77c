namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Style table results: None is 0, and each error is a negative code between -123 and -230.
    /// </summary>
    public enum StyleTableError
    {
        StyleIsUsed = -230,
        StyleNotFound = -227,
        BadName = -188,
        DuplicateName = -161,
        BadIndex = -134,
        NoMatch = -123,
        None = 0,
        NoChange = -163,
    }
}
