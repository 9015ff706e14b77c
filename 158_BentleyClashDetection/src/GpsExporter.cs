using System;
using System.Collections.Generic;
using System.IO;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Runs the document-creation flow for a GPX export and reports the outcome to the user.
    /// </summary>
    class GpsExporter
    {
        #region Public methods

        /// <summary>
        /// Management of the creation of the GPS file - prompts the user if 
        /// pathname is null, and then does the actual creation.
        /// </summary>
        internal static bool Export(IList<InterferenceResult> results, ref string pathname)
        {
            GpsDocument                 document    = new GpsDocument(results);
            DocumentCreateAttributes    attr        = GetDocumentCreateAttributes(pathname);

            DocumentCreateStatus       status      = DocumentCreator.CreateDocument(document, attr);
            if (status == DocumentCreateStatus.Success)
            {
                pathname = attr.DisplayPathname;
                ConfigHelper.DefaultGpxOutputPathname = pathname;
                
                Utility.ShowInfoMessage("Message_ResultsExportSuccess", null, pathname);
                return true;
            }
            else if (status != DocumentCreateStatus.Cancelled)
            {
                // The failure message includes the pathname only when one was established.
                if (null != attr.DisplayPathname)
                    Utility.ShowErrorMessage("Message_ResultsExportFailed", null, true, attr.DisplayPathname);
                else
                    Utility.ShowErrorMessage("Message_ResultsExportFailedNoPathname", null, true);
            }

            return false;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Set up all the attributes that are used to control the "FileCreation" process.  This includes
        /// messages shown to the user.
        /// </summary>
        private static DocumentCreateAttributes GetDocumentCreateAttributes(string pathname)
        {
            DocumentCreateAttributes    attr = new DocumentCreateAttributes();
            
            attr.DefFileId      = -314;

            // **** Default and Prompt path ****
            string      defaultPathname = null;
            // A blank or whitespace pathname counts as absent, and the user is then prompted.
            if (null != pathname && pathname.Trim().Length > 0)
            {
                attr.PromptUser = false; // Use the pathname

                // Fill out any unspecified parts of the directory and filename
                string directory = null;
                string filename = null;
                string extension = null;

                defaultPathname = pathname.Trim();
                if (null != defaultPathname)
                {
                    directory = Path.GetDirectoryName(defaultPathname);
                    // A bare filename takes its directory from the last GPX output pathname. For
                    // example, "clashes" becomes that directory plus "\clashes".
                    if (null == directory || 0 == directory.Length)
                    {
                        DocumentCreator.ParsePath(out directory, out filename, out extension, ConfigHelper.DefaultGpxOutputPathname);

                        filename = Path.GetFileName(defaultPathname);
                        defaultPathname = directory + @"\" + filename;
                    }
                }
            }
            else
            {
                attr.PromptUser = true;
                // When prompting, the dialog starts from the last GPX output pathname.
                defaultPathname = ConfigHelper.DefaultGpxOutputPathname;
            }

            // ".gpx" is added only when there is no extension. For example "clashes" becomes
            // "clashes.gpx", while "clashes.xml" is kept as it is.
            if (!Path.HasExtension(defaultPathname))
                defaultPathname += GpsDocument.GpxExtension;

            attr.DefaultPathname = defaultPathname;


            // **** Dialog Title ****
            string      dialogTitle = Utility.GetLocalizedString("Text_Gps_DialogTitle");
            attr.DialogTitle = dialogTitle;


            // **** File filter "Caption" ****
            string      fileFilter = Utility.GetLocalizedString("Text_Gps_FileFilter");
            attr.FilterInfoString = fileFilter;


            // **** Checkin comment - doesn't actually show any UI elements, but we provide a default here ****
            string  checkinComment = Utility.GetLocalizedString("Text_Gpx_FileDescription");
            // Check-in reuses the same localized text as the GPX file description.
            attr.CheckInComment = checkinComment;

            return attr;
        }

        #endregion Private methods
    }
}
