using System;
using System.Drawing;
using System.Runtime.InteropServices;

// The rest of the Win32 declarations that HoverComboBox.cs starts: the list view, header, combo box and
// edit control calls of ListViewEx, IconComboBox and HtmlListBox.

#region Enums
internal static class Enums {
    public enum WindowMessages {
        SETFOCUS = 0x0007,
        KILLFOCUS = 0x0008,
        SETTEXT = 0x000C,
        GETTEXT = 0x000D,
        GETTEXTLENGTH = 0x000E,
        PAINT = 0x000F,
        NOTIFY = 0x004E,
        KEYDOWN = 0x0100,
        KEYUP = 0x0101,
        CHAR = 0x0102,
        VSCROLL = 0x0115,
        LBUTTONDOWN = 0x0201
    }

    public enum EditControlMessages {
        SETMARGINS = 0x00D3,
        GETMARGINS = 0x00D4
    }

    public enum ListViewMessages {
        GETHEADER = 0x1000 + 31
    }

    public enum HeaderControlMessages {
        HITTEST = 0x1200 + 6,
        SETIMAGELIST = 0x1200 + 8,
        SETITEM = 0x1200 + 4
    }

    [Flags]
    public enum HeaderItemFlags : uint {
        FORMAT = 0x0004,
        IMAGE = 0x0020
    }

    [Flags]
    public enum HeaderFlags {
        LEFT = 0x0000,
        RIGHT = 0x0001,
        CENTER = 0x0002,
        IMAGE = 0x0800,
        BITMAP_ON_RIGHT = 0x1000,
        STRING = 0x4000
    }

    public enum ScrollBarConstants {
        SB_HORZ = 0,
        SB_VERT = 1
    }
}
#endregion

#region Structs
internal static partial class Structs {
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINTAPI {
        public int x;
        public int y;
        public POINTAPI(Point point) {
            x = point.X;
            y = point.Y;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HD_HITTESTINFO {
        public POINTAPI pt;
        public uint flags;
        public int iItem;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct HDITEMEX {
        public Enums.HeaderItemFlags mask;
        public int cxy;
        public IntPtr pszText;
        public IntPtr hbm;
        public int cchTextMax;
        public Enums.HeaderFlags fmt;
        public IntPtr lParam;
        public int iImage;
        public int iOrder;
        public uint type;
        public IntPtr pvFilter;
        public uint state;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NMHDREX {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public int code;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct PCOMBOBOXINFO {
        public uint cbSize;
        public RECT rcItem;
        public RECT rcButton;
        public uint stateButton;
        public IntPtr hwndCombo;
        public IntPtr hwndItem;
        public IntPtr hwndList;
    }
}
#endregion

#region User32
internal partial class User32 {
    [DllImport("User32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, Enums.ListViewMessages msg, IntPtr wParam, IntPtr lParam);
    [DllImport("User32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, Enums.HeaderControlMessages msg, IntPtr wParam, IntPtr lParam);
    [DllImport("User32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, Enums.HeaderControlMessages msg, IntPtr wParam, ref Structs.HD_HITTESTINFO lParam);
    [DllImport("User32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, Enums.HeaderControlMessages msg, IntPtr wParam, ref Structs.HDITEMEX lParam);
    [DllImport("User32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref Structs.RECT lParam);
    [DllImport("User32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, [In, Out] int[] lParam);
    [DllImport("User32.dll")]
    public static extern int SendMessage(IntPtr hWnd, Enums.WindowMessages msg, int wParam, int lParam);
    [DllImport("User32.dll")]
    public static extern int SendMessage(IntPtr hWnd, Enums.EditControlMessages msg, int wParam, int lParam);
    [DllImport("User32.dll")]
    public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);
    [DllImport("User32.dll")]
    public static extern bool ScreenToClient(IntPtr hWnd, ref Structs.POINTAPI lpPoint);
    [DllImport("User32.dll")]
    public static extern bool GetComboBoxInfo(IntPtr hWnd, ref Structs.PCOMBOBOXINFO pcbi);
    [DllImport("User32.dll")]
    public static extern bool GetClientRect(IntPtr hWnd, ref Structs.RECT lpRect);
    [DllImport("User32.dll")]
    public static extern bool InvalidateRect(IntPtr hWnd, ref Structs.RECT lpRect, int bErase);
}
#endregion
