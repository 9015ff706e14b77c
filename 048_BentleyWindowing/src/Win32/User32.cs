using System;
using System.Runtime.InteropServices;

namespace Bentley.Windowing.Win32
{
    /// <summary>
    /// The user32 DC calls. A null window gives the DC of the whole screen; where user32.dll is absent
    /// (Mono outside Windows) that DC is the managed screen DC of ManagedGdi.
    /// </summary>
    public static class User32
    {
        public static IntPtr GetDC(IntPtr hWnd)
        {
            if (Gdi32.IsWindows)
                return NativeGetDC(hWnd);
            // Only the screen DC has a managed equivalent.
            return hWnd == IntPtr.Zero ? ManagedGdi.GetScreenDC() : IntPtr.Zero;
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            if (Gdi32.IsWindows)
                return NativeReleaseDC(hWnd, hDC);
            ManagedGdi.SelectClipRgn(hDC, IntPtr.Zero);
            return ManagedGdi.Delete(hDC) ? 1 : 0;
        }

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr NativeGetDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int NativeReleaseDC(IntPtr hWnd, IntPtr hDC);
    }
}
