namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Describes the point in an AttributedBrush at which to render.
    /// </summary>
    internal enum BrushType
    {
        /// <summary>
        /// Renders no special effects.
        /// </summary>
        Default,

        /// <summary>
        /// Renders a linear gradient.
        /// </summary>
        LinearGradient,

        /// <summary>
        /// Renders a drop shadow.
        /// </summary>
        Shadow
    }
}
