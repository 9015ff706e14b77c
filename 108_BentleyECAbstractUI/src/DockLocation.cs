namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Sets the DockStyle based on the edge of the container that the ECTreeView is docked to.
    /// </summary>
    public enum DockLocation
        {
        /// <summary>
        /// ECTreeView is docked to the top edge
        /// </summary>
        Top,
        /// <summary>
        /// ECTreeView is docked to the bottom edge
        /// </summary>
        Bottom,
        /// <summary>
        /// ECTreeView is docked to the left edge
        /// </summary>
        Left,
        /// <summary>
        /// ECTreeView is docked to the right edge
        /// </summary>
        Right,
        }
    }
