namespace Bentley.EC.Presentation.Content
{
    /// <summary>
    /// Status of a content update
    /// </summary>
    public enum ContentUpdateStatus
    {
        /// <summary>
        /// Numeric values are explicit and should stay fixed where they are stored or sent.
        /// </summary>
        Update = 0,
        NothingToUpdate = 1,
        RefreshAll = 2,
    }
}
