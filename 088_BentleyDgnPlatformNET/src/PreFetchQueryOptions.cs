namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Prefetch bits; RevisionsAndTags (7) is RevisionNumbers, Tags and RevisionInfo OR-ed
    /// together.
    /// </summary>
    [System.Flags]
    public enum PreFetchQueryOptions
    {
        RevisionInfo = 4,
        RevisionsAndTags = 7,
        Tags = 2,
        RevisionNumbers = 1,
        None = 0,
    }
}
