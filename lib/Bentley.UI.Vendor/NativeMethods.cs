/*
 * Declares Win32 message numbers and user32 entry points for WinForms controls.
 * TreeView_SetOverlay sends TVM_SETITEM with a TVITEM that changes only the overlay state bits of
 * one node; User32 exposes SendMessage, GetCapture and MessageBeep directly.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// The Win32 messages and tree-view overlay call that controls built on the UI library use.
    /// </summary>
    public static class NativeMethods
    {
        public const int WM_MOUSEACTIVATE = 0x0021;
        public const int WM_VSCROLL = 0x0115;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int MK_LBUTTON = 0x0001;
        private const int TVM_SETITEM = 0x113F;

        /// <summary>
        /// Sequential layout keeps the fields in the native TVITEM order the message reads, so
        /// fields must not be reordered.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            public IntPtr pszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref TVITEM lParam);

        /// <summary>Shows the overlay image of the given slot (1-based) on a tree node.</summary>
        public static void TreeView_SetOverlay(IntPtr treeHandle, IntPtr nodeHandle, int overlaySlot)
        {
            const int TVIF_STATE = 0x0008, TVIS_OVERLAYMASK = 0x0F00;
            // The slot goes into bits 8 to 11, e.g. slot 2 gives 0x0200, and slot 0 removes the
            // overlay. The overlay stateMask leaves the node's other state bits as they are.
            TVITEM item = new TVITEM { mask = TVIF_STATE, hItem = nodeHandle, state = overlaySlot << 8, stateMask = TVIS_OVERLAYMASK };
            SendMessage(treeHandle, TVM_SETITEM, IntPtr.Zero, ref item);
        }
    }

    /// <summary>The user32 calls of the UI library's callers.</summary>
    public static class User32
    {
        /// <summary>
        /// The two overloads differ only in passing lParam as a handle or as an int.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr GetCapture();

        [DllImport("user32.dll")]
        public static extern bool MessageBeep(uint type);
    }
}
