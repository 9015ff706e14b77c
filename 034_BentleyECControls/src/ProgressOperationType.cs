namespace Bentley.EC.Controls
{
    /// <summary>
    /// Enumeration of the operations that report progress.
    /// </summary>
    public enum ProgressOperationType
    {
        /// <summary>CopyToClipboard</summary>
        CopyToClipboard = 0,
    }
}
