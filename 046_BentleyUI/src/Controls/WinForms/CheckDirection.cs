namespace Bentley.UI.Controls.WinForms
{
    using System;

    /// <summary>
    /// Described the direction of checkbox check marks or events.
    /// </summary>
    [Serializable, Flags]
    public enum CheckDirection
    {
        None = 0,
        Upwards = 1 << 0,
        Downwards = 1 << 1,
        /// <summary>
        /// All is the union of both bits; test single directions with a mask.
        /// </summary>
        All = Upwards | Downwards
    }
}
