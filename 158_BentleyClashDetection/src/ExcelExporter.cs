using System;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation.View;
using System.IO;

namespace Bentley.ClashDetection
{
    internal class ExcelExporter
    {
        internal static bool Export(InterferenceReport report, Bentley.EC.Presentation.View.ContentGroup contentGroup, Bentley.ECSystem.Repository.RepositoryConnection ecDgnConnection, ref string pathname)
        {
            ExcelDocument document = new ExcelDocument(report, contentGroup, ecDgnConnection);
            int excelVersion = document.GetExcelVersion();
            DocumentCreateAttributes att = GetDocumentCreateAttributes(pathname, excelVersion);

            DocumentCreateStatus status = DocumentCreator.CreateDocument(document, att);
            if (DocumentCreateStatus.Success == status)
            {
                pathname = att.DisplayPathname;
                ConfigHelper.DefaultExcelOutputPathname = pathname;

                Utility.ShowInfoMessage("Message_ResultsExportSuccess", "Message_ResultsExportSuccess", pathname);
                return true;
            }
            else if (DocumentCreateStatus.Canceled != status)
            {
                string suggestion = null;

                if (null != att.DisplayExtension && att.DisplayExtension.StartsWith(".xls"))
                {
                    suggestion = "Message_CheckExcelInstall";
                }

                if (null != att.DisplayPathname)
                {
                    Utility.ShowErrorMessage("Message_ResultsExportFailed", suggestion, true, att.DisplayPathname);
                }
                else
                {
                    Utility.ShowErrorMessage("Message_ResultsExportFailedNoPathname", suggestion, true);
                }
            }

            return false;
        }

        static private DocumentCreateAttributes GetDocumentCreateAttributes(string pathname, int excelInternalMajorVersion)
        {
            DocumentCreateAttributes att = new DocumentCreateAttributes();

            att.DefFileId = -315;

            string dialogTitle = Utility.GetLocalizedString("Text_Excel_DialogTitle");
            att.DialogTitle = dialogTitle;

            string fileFilter = null;
            string fileExtension = null;

            if (excelInternalMajorVersion >= 12)
            {
                fileFilter = Utility.GetLocalizedString("Text_Excel_FileFilter");
                fileExtension = ".xlsx";
            }
            else if (excelInternalMajorVersion > 0)
            {
                fileFilter = Utility.GetLocalizedString("Text_Excel_FileFilter2003");
                fileExtension = ".xls";
            }
            else
            {
                fileFilter = Utility.GetLocalizedString("Text_Excel_FileFilterNoExcel");
                fileExtension = ".csv";
            }

            att.FilterInfoString = fileFilter;

            string filePathname = null;
            if (pathname != null && pathname.Trim().Length > 0)
            {
                // A pathname was given, so don't prompt. If it has no directory, use the saved default directory.
                att.PromptUser = false;

                filePathname = pathname.Trim();

                if (null != filePathname)
                {
                    string directory = Path.GetDirectoryName(filePathname);
                    if (null == directory || directory.Length == 0)
                    {
                        // Look up saved directory.
                        string dummy;
                        DocumentCreator.ParsePath(out directory, out dummy, out dummy, ConfigHelper.DefaultExcelOutputPathname);

                        string basefilename = Path.GetFileName(filePathname);

                        filePathname = directory + "\\" + basefilename;
                    }
                }
            }
            else
            {
                // Prompt the user for a pathname.
                att.PromptUser = true;

                filePathname = ConfigHelper.DefaultExcelOutputPathname;
            }

            // Append the default extension if none is given; for older Excel versions, replace an unsupported extension.
            if (!Path.HasExtension(filePathname))
            {
                filePathname += fileExtension;
            }
            else if (excelInternalMajorVersion < 12)    // Excel 2003.
            {
                const string excel97PlusExtension = ".xls";

                // Extension is neither .xls nor .csv
                if (Path.GetExtension(filePathname) != excel97PlusExtension && Path.GetExtension(filePathname) != ".csv")
                {
                    // Replace extension...
                    string directoryPart = Path.GetDirectoryName(filePathname);
                    string filenamePart = Path.GetFileNameWithoutExtension(filePathname);

                    string basePart = filenamePart + fileExtension;

                    filePathname = Path.Combine(directoryPart, basePart);
                }
            }

            att.DefaultPathname = filePathname;

            string commentLabel = Utility.GetLocalizedString("Text_Excel_FileDescription");
            att.CheckInComment = commentLabel;

            return att;
        }
    }
}
