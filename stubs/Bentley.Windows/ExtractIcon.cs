// Stands in for Bentley.Windows.ExtractIcon, which reads the Windows shell's stock file and folder icons
// (SHGetStockIconInfo/SHGetFileInfo). Mono has no shell, so a blank placeholder of the requested size is given.
using System.Drawing;

namespace Bentley.Windows
    {
    /// <summary>Stock shell icons for a file and a folder, small (16 px) or large (32 px).</summary>
    public static class ExtractIcon
        {
        /// <summary>The shell's default icon of a file.</summary>
        public static Icon GetDefaultFileIcon (bool small)
            {
            return Blank (small);
            }

        /// <summary>The shell's default icon of a folder.</summary>
        public static Icon GetDefaultFolderIcon (bool small)
            {
            return Blank (small);
            }

        private static Icon Blank (bool small)
            {
            int size = small ? 16 : 32;
            return new Icon (SystemIcons.Application, size, size);
            }
        }
    }
