namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Describes how the NodeControl should show itself when checked.
    /// </summary>
    public enum CheckedPresentationMode
    {
        /// <summary>
        /// Full is zero, so it is the default value of uninitialized fields.
        /// </summary>
        Full,
        IconOnly
    }
}
