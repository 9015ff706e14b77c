using System.Drawing;
using Bentley.Windows;

namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// Icons of files and folders by their index in the system image list. The list holds three entries here:
    /// a closed folder, an open folder and a file; the index travels in the nodes' image keys ("index_expanded")
    /// and is turned back into an icon by the image provider.
    /// </summary>
    internal static class FileSystemImageUtilities
        {
        private const int FOLDER = 0;
        private const int OPEN_FOLDER = 1;
        private const int FILE = 2;

        /// <summary>The system image list index of the icon for a path; open selects the expanded folder icon.</summary>
        internal static int GetSystemImageListIndexForIcon (string path, bool isFolder, bool open)
            {
            if (!isFolder)
                return FILE;
            return open ? OPEN_FOLDER : FOLDER;
            }

        /// <summary>The icon at an index of the system image list, small or large.</summary>
        internal static Icon GetSystemImageListIcon (int index, bool small)
            {
            if (index == FOLDER || index == OPEN_FOLDER)
                return ExtractIcon.GetDefaultFolderIcon (small);
            if (index == FILE)
                return ExtractIcon.GetDefaultFileIcon (small);
            return null;
            }
        }
    }
