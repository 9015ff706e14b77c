using System;
using System.Drawing;
using System.IO;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// A custom C# wrapper class to extract icons from product exes
    /// </summary>
    public class Util
        {
        /// <summary>
        /// Gets the path to an exe icon from the exe itself. this will load the first icon found in the
        ///   exe, which is normally the exe icon. you can specify also specify an index to get a different
        ///   icon in the exe or a dll. dlls have only icons.
        /// </summary>
        /// <param name="exePath">path to a .exe</param>
        /// <param name="index">index</param>
        /// <returns>.ico file that was extracted from the exe</returns>
        public static Icon GetExeIcon (string exePath, int? index)
            {
            if (string.IsNullOrEmpty (exePath))
                return null;

            if (!System.IO.File.Exists (exePath))
                return null;

            // use default method if no index was specified
            if (!index.HasValue)
                return Icon.ExtractAssociatedIcon (exePath);

            return ExtractIconFromExe (exePath, true, index.Value);
            }

        /// <summary>
        /// Gets the path to an exe icon from the exe itself. this will load the first icon found in the
        ///   exe, which is normally the exe icon. you can specify also specify an index to get a different
        ///   icon in the exe or a dll. dlls have only icons.
        /// </summary>
        /// <param name="exePathWithIndex">path to a .exe with a starting comma and an index ',##'</param>
        /// <returns>.ico file that was extracted from the exe</returns>
        public static Icon GetExeIcon (string exePathWithIndex)
            {
            // The path and the index are split at the first comma, so a path that itself contains
            // a comma splits too early.
            int i = exePathWithIndex.IndexOf (',');

            // no index, just retrieve the exe
            if (i <= 0)
                {
                // A comma at position 0 also lands here, so the whole string is then tried as a
                // path.
                return GetExeIcon (exePathWithIndex, null);
                }

            // parse the file name from the index
            string filePath = exePathWithIndex.Substring (0, i);
            string indexString = exePathWithIndex.Substring (i + 1, exePathWithIndex.Length - i - 1);

            // parse index as long as it's valid
            try
                {
                // A missing, non-numeric or negative index falls back to the file's associated
                // icon rather than failing.
                var n = System.Convert.ToInt32 (indexString);

                // a valid index
                if (n >= 0)
                    {
                    return GetExeIcon (filePath, n);
                    }
                }
            catch { } // couldn't be converted to int

            // couldn't parse the index or negative n
            return GetExeIcon (filePath, null);
            }

        /// <summary>
        /// Extracts an Icon directly from a file.
        /// </summary>
        /// <param name="file">path to the icon file</param>
        /// <param name="large">extract large icon?</param>
        /// <param name="index">index of the icon to extract (needed for multiple icons contained like a dll)</param>        
        /// <returns>true if icon extract</returns>
        private static Icon ExtractIconFromExe (string file, bool large, int index)
            {
            int readiconCount = 0;
            IntPtr[] hDummy = new IntPtr[1] { IntPtr.Zero };
            IntPtr[] hIconEx = new IntPtr[1] { IntPtr.Zero };

            try
                {
                if (large)
                    readiconCount = NativeMethods.ExtractIconEx (file, index, hIconEx, hDummy, 1);
                else
                    readiconCount = NativeMethods.ExtractIconEx (file, index, hDummy, hIconEx, 1);

                if (readiconCount > 0 && hIconEx[0] != IntPtr.Zero)
                    {
                    // Get first icon.
                    Icon extractedIcon = (Icon)Icon.FromHandle (hIconEx[0]).Clone ();
                    return extractedIcon;
                    }

                return null;
                }
            catch (Exception exc)
                {
                // Any native or drawing failure is rewrapped, so callers see ApplicationException
                // with the cause inside.
                throw new ApplicationException ("Could not extract icon", exc);
                }
            finally
                {
                // Cleanup: Destroy Icon(s), if any extracted.
                foreach (IntPtr ptr in hIconEx)
                    {
                    if (ptr != IntPtr.Zero)
                        NativeMethods.DestroyIcon (ptr);
                    }

                // Both arrays are released whichever size was asked for, so no handle leaks.
                foreach (IntPtr ptr in hDummy)
                    {
                    if (ptr != IntPtr.Zero)
                        NativeMethods.DestroyIcon (ptr);
                    }
                }
            }

        /// <summary>
        /// Gets the default msiexec.exe icon, which is a pretty dude :)
        /// </summary>
        /// <returns></returns>
        public static Icon GetMsiExecIcon ()
            {
            // resolved absolute path for msiexec.exe
            string msiExecExePath = Path.Combine (Environment.SystemDirectory, "msiexec.exe");

            // default absolute path to msiexec.exe
            return GetExeIcon (msiExecExePath, null);
            }
        }
    }
