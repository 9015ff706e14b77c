/*
 * COM-facing contract for repository document integration. It offers an availability check, open
 * and save dialogs, status and property queries, a list of open documents, and opening and closing
 * by local file path. Most methods return bool and pass their data back through out or ref
 * parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("77B774F2-59BF-401D-AC9A-1BE706EB9064")]
    public interface IIsmProjectWiseApi
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmProjectWiseApi GetInterface();

        bool IsIntegrationAvailable();

        /// <summary>
        /// readOnly is a ref parameter, so it carries a value in and may come back changed.
        /// </summary>
        bool OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly);

        bool SaveRepositoryDialog(string fileName, ref string localFilePath);

        bool IsProjectWiseDocument(string localFilePath,
                                   out bool isOpen,
                                   out bool isCheckedOutToMe);

        bool GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker);

        WellaNor.IList_string_ GetAllOpenDocuments();

        bool OpenDocument(ref string localFilePath, bool readOnly);

        bool CloseDocument(string localFilePath, bool freeDocument);
    }
}
