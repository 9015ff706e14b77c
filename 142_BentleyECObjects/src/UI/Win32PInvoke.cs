namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Windows message numbers that controls of this namespace look for in their message handling.
    /// </summary>
    internal static class Win32PInvoke
        {
        /// <summary>A key was pressed without Alt.</summary>
        internal const int WM_KEYDOWN = 0x0100;

        /// <summary>A key was pressed with Alt held, or F10.</summary>
        internal const int WM_SYSKEYDOWN = 0x0104;
        }
    }
