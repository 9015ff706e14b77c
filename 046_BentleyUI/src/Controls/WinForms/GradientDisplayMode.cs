namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Defines different modes of gradient display.
    /// </summary>
    public enum GradientDisplayMode
    {
        /// <summary>
        /// Linear gradient display.
        /// </summary>
        Linear = 0,

        /// <summary>
        /// Cylindrical gradient display.
        /// </summary>
        Cylindrical,

        /// <summary>
        /// Spherical gradient display.
        /// </summary>
        Spherical,

        /// <summary>
        /// Hemispherical gradient display.
        /// </summary>
        Hemispherical,

        /// <summary>
        /// Curved gradient display.
        /// </summary>
        Curved
    }
}
