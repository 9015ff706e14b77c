namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// An item's border drawing state.
    /// </summary>
    public enum BorderDrawOption
    {
        /// <summary>
        /// Always draws the border.
        /// </summary>
        Always,
        
        /// <summary>
        /// Never draws the border.
        /// </summary>
        Never,
        
        /// <summary>
        /// Draws the border while hovering.
        /// </summary>
        HoverOnly
    }
}
