namespace Bentley.ScheduleLinker
{
    /// <summary>
    /// The kind of file dialog to show.
    /// </summary>
    internal enum FileOperation : int
    {
        /// <summary>
        /// Open selects an existing file; Create names a file to write.
        /// </summary>
        Open = 0,
        Create = 1,
    }
}
