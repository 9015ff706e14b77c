using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bentley.Windowing.Win32
{
    /// <summary>
    /// Win32 RECT: left, top, right and bottom edges in that order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Win32 LOGBRUSH: style, colour and hatch (for BS_PATTERN the bitmap handle).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LOGBRUSH
    {
        public uint lbStyle;
        public uint lbColor;
        public uint lbHatch;
    }

    /// <summary>
    /// The gdi32 calls used for drawing on the screen DC. On Windows they go to gdi32.dll (DeleteObject
    /// through Bentley.General.Win32.Gdi32); elsewhere, where Mono has no gdi32, the managed equivalents
    /// in ManagedGdi keep regions, brushes and DCs as handles and invert the screen through
    /// ControlPaint.
    /// </summary>
    public static class Gdi32
    {
        internal static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        public static IntPtr CreateRectRgnIndirect(ref RECT rect)
        {
            return IsWindows ? Native.CreateRectRgnIndirect(ref rect) : ManagedGdi.CreateRectRgn(rect);
        }

        public static int CombineRgn(IntPtr dest, IntPtr src1, IntPtr src2, int mode)
        {
            return IsWindows ? Native.CombineRgn(dest, src1, src2, mode) : ManagedGdi.CombineRgn(dest, src1, src2, mode);
        }

        public static bool DeleteObject(IntPtr hObject)
        {
            return IsWindows ? Bentley.General.Win32.Gdi32.DeleteObject(hObject) : ManagedGdi.Delete(hObject);
        }

        public static int SelectClipRgn(IntPtr hdc, IntPtr hrgn)
        {
            return IsWindows ? Native.SelectClipRgn(hdc, hrgn) : ManagedGdi.SelectClipRgn(hdc, hrgn);
        }

        public static int GetClipBox(IntPtr hdc, ref RECT rect)
        {
            return IsWindows ? Native.GetClipBox(hdc, ref rect) : ManagedGdi.GetClipBox(hdc, ref rect);
        }

        public static IntPtr SelectObject(IntPtr hdc, IntPtr hObject)
        {
            return IsWindows ? Native.SelectObject(hdc, hObject) : ManagedGdi.SelectObject(hdc, hObject);
        }

        public static bool PatBlt(IntPtr hdc, int x, int y, int width, int height, uint rop)
        {
            return IsWindows ? Native.PatBlt(hdc, x, y, width, height, rop) : ManagedGdi.PatBlt(hdc, new Rectangle(x, y, width, height), rop);
        }

        public static IntPtr CreateBrushIndirect(ref LOGBRUSH brush)
        {
            return IsWindows ? Native.CreateBrushIndirect(ref brush) : ManagedGdi.Add(brush);
        }

        private static class Native
        {
            [DllImport("gdi32.dll")] internal static extern IntPtr CreateRectRgnIndirect(ref RECT rect);
            [DllImport("gdi32.dll")] internal static extern int CombineRgn(IntPtr dest, IntPtr src1, IntPtr src2, int mode);
            [DllImport("gdi32.dll")] internal static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);
            [DllImport("gdi32.dll")] internal static extern int GetClipBox(IntPtr hdc, ref RECT rect);
            [DllImport("gdi32.dll")] internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);
            [DllImport("gdi32.dll")] internal static extern bool PatBlt(IntPtr hdc, int x, int y, int width, int height, uint rop);
            [DllImport("gdi32.dll")] internal static extern IntPtr CreateBrushIndirect(ref LOGBRUSH brush);
        }
    }

    /// <summary>
    /// Managed equivalents of the GDI handle calls, used where gdi32.dll is absent.
    /// </summary>
    internal static class ManagedGdi
    {
        private const int ERROR = 0, NULLREGION = 1, SIMPLEREGION = 2, COMPLEXREGION = 3;
        private const uint PATINVERT = 0x005A0049;

        /// <summary>A device context of the whole screen: its clip region (null = none) and selected object.</summary>
        internal sealed class ScreenDC
        {
            internal Region Clip;
            internal IntPtr Selected;
        }

        private static readonly Dictionary<IntPtr, object> s_handles = new Dictionary<IntPtr, object>();
        private static int s_next;

        internal static IntPtr Add(object gdiObject)
        {
            lock (s_handles)
            {
                IntPtr handle = new IntPtr(++s_next);
                s_handles[handle] = gdiObject;
                return handle;
            }
        }

        private static T Get<T>(IntPtr handle) where T : class
        {
            lock (s_handles)
            {
                object value;
                return s_handles.TryGetValue(handle, out value) ? value as T : null;
            }
        }

        internal static bool Delete(IntPtr handle)
        {
            object value;
            lock (s_handles)
            {
                if (!s_handles.TryGetValue(handle, out value))
                    return false;
                s_handles.Remove(handle);
            }
            IDisposable disposable = value as IDisposable;
            if (disposable != null)
                disposable.Dispose();
            return true;
        }

        internal static IntPtr CreateRectRgn(RECT rect)
        {
            return Add(new Region(Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom)));
        }

        /// <summary>RGN_AND 1, RGN_OR 2, RGN_XOR 3, RGN_DIFF 4, RGN_COPY 5, as CombineRgn.</summary>
        internal static int CombineRgn(IntPtr dest, IntPtr src1, IntPtr src2, int mode)
        {
            Region first = Get<Region>(src1), second = Get<Region>(src2);
            if (first == null || Get<Region>(dest) == null || (mode != 5 && second == null))
                return ERROR;
            Region result = first.Clone();
            switch (mode)
            {
                case 1: result.Intersect(second); break;
                case 2: result.Union(second); break;
                case 3: result.Xor(second); break;
                case 4: result.Exclude(second); break;
                case 5: break;
                default: result.Dispose(); return ERROR;
            }
            lock (s_handles)
            {
                ((Region)s_handles[dest]).Dispose();
                s_handles[dest] = result;
            }
            return RegionType(result);
        }

        internal static IntPtr GetScreenDC()
        {
            return Add(new ScreenDC());
        }

        internal static int SelectClipRgn(IntPtr hdc, IntPtr hrgn)
        {
            ScreenDC dc = Get<ScreenDC>(hdc);
            if (dc == null)
                return ERROR;
            if (dc.Clip != null)
                dc.Clip.Dispose();
            Region region = Get<Region>(hrgn);
            // The DC keeps its own copy, so the caller may delete the region afterwards.
            dc.Clip = region == null ? null : region.Clone();
            return dc.Clip == null ? SIMPLEREGION : RegionType(dc.Clip);
        }

        internal static int GetClipBox(IntPtr hdc, ref RECT rect)
        {
            ScreenDC dc = Get<ScreenDC>(hdc);
            if (dc == null)
                return ERROR;
            Rectangle box = dc.Clip == null ? SystemInformation.VirtualScreen : Rectangle.Round(Bounds(dc.Clip));
            rect.left = box.Left; rect.top = box.Top; rect.right = box.Right; rect.bottom = box.Bottom;
            return dc.Clip == null ? SIMPLEREGION : RegionType(dc.Clip);
        }

        internal static IntPtr SelectObject(IntPtr hdc, IntPtr hObject)
        {
            ScreenDC dc = Get<ScreenDC>(hdc);
            if (dc == null)
                return IntPtr.Zero;
            IntPtr previous = dc.Selected;
            dc.Selected = hObject;
            return previous;
        }

        /// <summary>
        /// PATINVERT inverts the screen pixels of the rectangle that lie inside the clip region, so a
        /// second identical call restores them; other raster operations are not drawn.
        /// </summary>
        internal static bool PatBlt(IntPtr hdc, Rectangle area, uint rop)
        {
            ScreenDC dc = Get<ScreenDC>(hdc);
            if (dc == null || rop != PATINVERT)
                return false;
            using (Region paint = new Region(area))
            {
                if (dc.Clip != null)
                    paint.Intersect(dc.Clip);
                using (Matrix identity = new Matrix())
                {
                    foreach (RectangleF scan in paint.GetRegionScans(identity))
                        ControlPaint.FillReversibleRectangle(Rectangle.Round(scan), Color.Gray);
                }
            }
            return true;
        }

        private static RectangleF Bounds(Region region)
        {
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
                return region.GetBounds(graphics);
        }

        private static int RegionType(Region region)
        {
            using (Matrix identity = new Matrix())
            {
                int scans = region.GetRegionScans(identity).Length;
                return scans == 0 ? NULLREGION : scans == 1 ? SIMPLEREGION : COMPLEXREGION;
            }
        }
    }
}
