namespace Bentley.EC.Controls
{
    /// <summary>
    /// Enumerates the possible ECTreesLoadingPriority values.
    /// </summary>
    public enum ECTreesLoadingPriority
    {
        /// <summary>
        /// Only predefined trees will be loaded.
        /// </summary>
        Predefined = 1,

        /// <summary>
        /// Only user defined trees will be loaded.
        /// </summary>
        UserDefined = 2
    }
}
