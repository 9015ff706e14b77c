namespace Bentley.UI.Controls.WinForms
{
    using System;
    using System.Security.Permissions;
    
    /// <summary>
    /// A structure required by <see cref="Win32.SHGetIconOverlayIndex"/>
    /// to define dll version.
    /// </summary>
    [Serializable()]
    public struct DLLVERSIONINFO
    {
        /// <summary>
        /// Size of this structure.
        /// </summary>
        public int cbSize;

        /// <summary>
        /// Major DLL Version.
        /// </summary>
        public int dwMajorVersion;

        /// <summary>
        /// Minor DLL Version.
        /// </summary>
        public int dwMinorVersion;

        /// <summary>
        /// Build version.
        /// </summary>
        public int dwBuildNumber;

        /// <summary>
        /// Platform ID.
        /// </summary>
        public int dwPlatformID;
    }
}
