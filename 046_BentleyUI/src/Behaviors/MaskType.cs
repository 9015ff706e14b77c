using System;

namespace Bentley.UI.Behaviors
{
    /// <summary>
    /// Mask types for the numeric textbox
    /// </summary>
    public enum MaskType
    {
        /// <summary>
        /// Any type
        /// </summary>
        Any,
        /// <summary>
        /// Integer only
        /// </summary>
        Integer,
        /// <summary>
        /// Decimal only
        /// </summary>
        Decimal
    };
}
