namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Style iteration source; Invalid is -1, then active file, libraries, or both.
    /// </summary>
    public enum StyleIteratorMode
    {
        Invalid = -1,
        ActiveFileOnly = 0,
        LibrariesOnly = 1,
        ActiveFileAndLibraries = 2
    }
}
