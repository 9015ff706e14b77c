using System;

namespace Bentley.UI.Attributes
{
    /// <summary>
    /// Status flags describing a tracked dialog.
    /// </summary>
    [Flags]
    public enum DialogInformationStatus
    {
        /// <summary>
        /// The dialog has been cleaned up.
        /// </summary>
        CleanedUp = 0x00000001,

        /// <summary>
        /// The dialog has a defined aspect ratio.
        /// </summary>
        AspectRatioDefined = 0x00000002,

        /// <summary>
        /// The dialog does not need an aspect ratio.
        /// </summary>
        AspectRatioNotNeeded = 0x00000004,

        /// <summary>
        /// The dialog is a system dialog.
        /// </summary>
        SystemDialog = 0x00000008,

        /// <summary>
        /// The dialog does not need a layout manager.
        /// </summary>
        LayoutManagerNotNeeded = 0x00000010,

        /// <summary>
        /// The dialog is ignored.
        /// </summary>
        Ignore = 0x08000000
    }
}
