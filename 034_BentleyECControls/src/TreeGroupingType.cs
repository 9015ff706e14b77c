namespace Bentley.EC.Controls
{
    /// <summary>
    /// Enumeration of the ways a tree can be grouped.
    /// </summary>
    public enum TreeGroupingType
    {
        /// <summary>Tab</summary>
        Tab = 0,
        /// <summary>GroupPanel</summary>
        GroupPanel = 1,
    }
}
