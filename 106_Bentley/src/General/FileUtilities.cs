using System;
using System.Reflection;

namespace Bentley.General
    {
    /// <summary>
    /// File helpers (the EC extension directory asks where an assembly was loaded from).
    /// </summary>
    public static class FileUtilities
        {
        /// <summary>
        /// Returns the full path of the file an assembly was loaded from: its code base (the original file even when
        /// the assembly was shadow-copied), else its location.
        /// </summary>
        public static string FilePathOfAssembly (Assembly assembly)
            {
            if (null == assembly)
                throw new ArgumentNullException ("assembly");
            string codeBase = assembly.CodeBase;
            if (!string.IsNullOrEmpty (codeBase))
                {
                Uri uri = new Uri (codeBase);
                if (uri.IsFile)
                    return uri.LocalPath;
                }
            return assembly.Location;
            }
        }
    }
