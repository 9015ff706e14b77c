namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// This is the AbstractUI wrapper of the System.Windows.Forms.DragDropEffect.
    /// </summary>
    public enum DragDropEffect
        {
        /// <summary>
        /// No effect
        /// </summary>
        None = 0,
        /// <summary>
        /// Copy dragged data
        /// </summary>
        Copy = 1,
        /// <summary>
        /// Move dragged data
        /// </summary>
        Move = 2,
        /// <summary>
        /// Create hyperlink to dragged data
        /// </summary>
        Link = 3,
        }
    }
