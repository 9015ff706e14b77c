/*
 * Win32 constants, structures and user32/comctl32 imports that the controls call directly:
 * messages for non-client sizing and painting, list-box string insertion, SetWindowPos flags, a
 * RECT that converts to and from Rectangle, and device-context, scroll and overlay calls.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// The Win32 calls, messages and structures of this assembly's controls: non-client painting
    /// of bordered controls, list-box messages, scroll positions and image-list overlays.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Ready-made message results, zero and one, for assigning to Message.Result.
        /// </summary>
        public static readonly IntPtr FALSE = IntPtr.Zero;
        public static readonly IntPtr TRUE = new IntPtr(1);

        public const int WM_NCCALCSIZE = 0x0083;
        public const int WM_NCPAINT = 0x0085;
        public const int LB_ADDSTRING = 0x0180;
        public const int LB_INSERTSTRING = 0x0181;

        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;
        public const uint SWP_NOZORDER = 0x0004;
        public const uint SWP_NOACTIVATE = 0x0010;
        public const uint SWP_DRAWFRAME = 0x0020;
        public const uint SWP_NOOWNERZORDER = 0x0200;
        /// <summary>
        /// Win32 defines SWP_NOREPOSITION as an alias of SWP_NOOWNERZORDER, hence the shared
        /// 0x0200.
        /// </summary>
        public const uint SWP_NOREPOSITION = 0x0200;

        /// <summary>
        /// Sequential layout keeps the four ints in Win32 RECT order for marshalling. Right and
        /// Bottom are exclusive, so Rectangle(2, 3, 10, 5) gives Right 12 and Bottom 8, and Rect
        /// turns that back into the same rectangle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left, Top, Right, Bottom;

            public static RECT FromRectangle(Rectangle r)
            {
                return new RECT { Left = r.Left, Top = r.Top, Right = r.Right, Bottom = r.Bottom };
            }

            public Rectangle Rect
            {
                get { return Rectangle.FromLTRB(Left, Top, Right, Bottom); }
            }
        }

        /// <summary>
        /// WM_NCCALCSIZE passes this layout when its wParam is true. A handler shrinks rectProposed
        /// to the new client area.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NCCALCSIZE_PARAMS
        {
            public RECT rectProposed;
            public RECT rectBeforeMove;
            public RECT rectClientBeforeMove;
            public IntPtr lpPos;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("user32.dll")]
        public static extern int GetScrollPos(IntPtr hWnd, int bar);

        [DllImport("user32.dll")]
        public static extern int SetScrollPos(IntPtr hWnd, int bar, int pos, bool redraw);

        [DllImport("comctl32.dll")]
        public static extern bool ImageList_SetOverlayImage(IntPtr himl, int image, int overlay);

    }
}
