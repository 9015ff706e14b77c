using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Safe native method call. In order to determine if a method called is safe or not we have to implement this class.
    /// At runtime, the Security Runtime (SR) checks for any methods that are marked with SuppressUnmanagedCodeSecurityAttribute. 
    /// For each method marked with the attribute, the SR performs a full-trust demand. Each full-trust demand involves a stack walk, 
    /// and each stack walk is an expensive operation. Thus, marking all extern methods with this attribute can and does 
    /// significantly affect performance.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal class SafeNativeMethods
        {
        /// <summary>
        /// Ansi marshalling with best-fit mapping off and ThrowOnUnmappableChar set makes
        /// characters with no Ansi equivalent raise an error instead of being silently replaced in
        /// lParam.
        /// </summary>
        [DllImport ("user32.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern IntPtr SendMessage ([In] IntPtr hWnd, int msg, IntPtr wParam, [In, MarshalAs (UnmanagedType.LPStr)] string lParam); 
        }
    }
