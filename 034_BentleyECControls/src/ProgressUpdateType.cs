namespace Bentley.EC.Controls
{
    /// <summary>
    /// Enumeration of the kinds of progress updates.
    /// </summary>
    public enum ProgressUpdateType
    {
        /// <summary>Begin</summary>
        Begin = 0,
        /// <summary>Update</summary>
        Update = 1,
        /// <summary>Complete</summary>
        Complete = 2,
        /// <summary>Terminated</summary>
        Terminated = 3,
    }
}
