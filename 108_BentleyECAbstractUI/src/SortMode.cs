namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Corresponds to the System.Windows.Forms.SortOrder
    /// </summary>
    public enum SortMode
        {
        /// <summary>
        /// No sorting
        /// </summary>
        None,

        /// <summary>
        /// Sorts ascending
        /// </summary>
        Ascending,

        /// <summary>
        /// Sorts descending
        /// </summary>
        Descending
        }
    }
