/*
 * Adapts the file-link adapter for Excel workbook links: it claims both follow and bookmark
 * loading, and it reports the XLS file filter subtype.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.MicroStation;

namespace Bentley.DesignLinks
{
    /// <summary>
    /// Adapter implementation of link type ExcelFile-Link
    /// </summary>
    [ClassInterface (ClassInterfaceType.None)]
    internal partial class ExcelFileAdapter : FileLinkAdapter
    {
        //---------------------------------------------------------------
        // IFileAdapter methods

        public override bool HandlesFollow ()
        {
            return true;
        }

        public override bool HandlesLoadBookmarks ()
        {
            return true;
        }

        public override string GetFileFilterSubType ()
        {
            // This subtype is what places Excel files under the XLS file filter.
            return DesignLinks.LINK_FILTERTYPE_File_XLS;
        }

    } // class ExcelFileAdapter
} // Bentley.DesignLinks
