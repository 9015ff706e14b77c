namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Eight corners whose value reads the name's three digits as bits: the first digit adds 1, the
    /// second 2 and the third 4, so Corner101 = 1 + 4 = 5.
    /// </summary>
    public enum NpcCorner
    {
        /// <summary>
        /// One past Corner111 (7), so it equals the number of corners.
        /// </summary>
        CornerCount = 8,
        Corner111 = 7,
        Corner011 = 6,
        Corner101 = 5,
        Corner001 = 4,
        Corner110 = 3,
        Corner010 = 2,
        Corner100 = 1,
        Corner000 = 0,
    }
}
