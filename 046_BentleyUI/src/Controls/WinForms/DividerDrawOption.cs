namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Represents the drawn state for divider items.
    /// </summary>
    public enum DividerDrawOption
    {
        /// <summary>
        /// Always draw the divider.
        /// </summary>
        Always,

        /// <summary>
        /// Never draw the divider.
        /// </summary>
        Never,

        /// <summary>
        /// Only draw the divider when hovering.
        /// </summary>
        HoverOnly
    }
}
