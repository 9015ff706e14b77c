namespace Bentley.DesignLinks
{
    /// <summary>
    /// File Status.
    /// </summary>
    enum FileStatus : int
    {
        /// <summary>
        /// File status value; 0 is the invalid or unset state.
        /// </summary>
        Invalid = 0,
		Library = 1,
		AlreadyOpen = 2,
        Opened = 3,
    };
}
