namespace Bentley.UI.Controls.WinForms
{
    using System;

    /// <summary>
    /// Describes the type of CheckBoxes to display.
    /// </summary>
    [Serializable]
    public enum CheckBoxesTypes
    {
        /// <summary>
        /// None is zero, so it is the default value of uninitialized fields.
        /// </summary>
        None,
        Simple,
        Recursive
    }
}
