namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Internal word-region kind; zero is invalid, then bookmark and heading.
    /// </summary>
    internal enum WordRegionType : int
    {
        Invalid = 0,
        Bookmark = 1,
        Heading = 2
    }
}
