namespace Bentley.EC.Controls {
    /// <summary>
    /// Specifies the changes to the list that have happened.
    /// </summary>
    public enum ItemChangeType {
        /// <summary>
        /// One or more items were added to the list.
        /// </summary>
        ItemsAdded = 0,
        /// <summary>
        /// Numbered from zero, starting with ItemsAdded.
        /// </summary>
        ItemsRemoved = 1,
        ItemsModified = 2,
        /// <summary>
        /// The whole list changed, so consumers should reload all of it.
        /// </summary>
        ItemsReset = 3,
    }
}
