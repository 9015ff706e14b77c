using System;
using System.Runtime.InteropServices;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// Provides access to native resource icons from a file.
    /// </summary>
    static class NativeMethods
        {
        internal const uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;
        internal const int MAX_PATH = 260;
        internal static readonly IntPtr RT_ICON = new IntPtr (3);
        internal static readonly IntPtr RT_GROUP_ICON = new IntPtr (14);

        /// <summary>
        /// The ExtractIcon function dates back to Windows 95, and it doesn't handle all icon cases
        /// (particularly scalable icons). Starting with Windows 98 and Windows 2000, 
        /// we have the ability to use ExtractIconEx.
        /// </summary>
        /// <param name="lpszFile">Name of Icon File to Extract From</param>
        /// <param name="iconIndex">Index of which icon to extract</param>
        /// <param name="phIconLarge">Large Icon</param>
        /// <param name="phIconSmall">Small Icon</param>
        /// <param name="nIcons">Number of icons to extract?</param>
        /// <returns>int</returns>
        [DllImport ("Shell32", CharSet = CharSet.Auto)]
        internal static extern int ExtractIconEx
            (
            string lpszFile,    //Name of the File you want to get the icons from
            int iconIndex,   //The Index of the icon
            IntPtr[] phIconLarge,  //The Icon becomes an IntPtr
            IntPtr[] phIconSmall,  //Small Icon
            int nIcons             //Number od Icons to Extract
            );

        /// <summary>
        /// destroys the icon resource
        /// </summary>
        /// <param name="hIcon">pointer to icon</param>
        /// <returns>true, if icon was destroyed</returns>
        [DllImport ("user32.dll", SetLastError = true)]
        internal static extern int DestroyIcon (IntPtr hIcon);
        }
    }
