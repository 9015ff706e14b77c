using System;
using System.Linq;
using System.Configuration;
using System.Text;
using pwintegrator.Interop;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.SynchronizerSupport
{
    /// <summary>
    /// Class to expose some of the P'WII's capabilities
    /// </summary>
    public class IsmPwIntegration
    {
        /// <summary>
        /// Application ID passed to the integrator when it starts.
        /// </summary>
        private const string IsmPwApplicationId = "ISM";

        #region Static members

        /// <summary>
        /// Created lazily by Instance; the check and assignment there are not locked.
        /// </summary>
        private static IsmPwIntegration s_instance;

        private bool DisableIntegration
        {
            get
            {
                // Read from app config on every access, so changing the setting affects only later
                // Initialize calls.
                string result = ConfigurationManager.AppSettings["disableProjectWiseIntegration"];

                // Case-insensitive match on "true". A missing key gives null, which does not
                // match, so integration stays enabled.
                return string.Compare(result, "true", StringComparison.InvariantCultureIgnoreCase) == 0;
            }
        }

        /// <summary>
        /// Get the singleton instance for DefaultPwIntegration
        /// </summary>
        public static IsmPwIntegration Instance
        {
            get
            {
                // The constructor is protected, so outside code gets the instance only through
                // this property.
                return s_instance ?? (s_instance = new IsmPwIntegration());
            }
        }

        #endregion

        /// <summary>
        /// Null means not initialized. Every public operation checks this and returns false rather
        /// than calling it.
        /// </summary>
        private IPWIntegrator2 m_impl;

        protected IsmPwIntegration() { }

        /// <summary>
        /// Initialize the instance
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // This function should always return success if it was invoked
            // previously. This can occur if the PWI functions are accessed
            // externally before being accessed internally.
            if (IsInitialized)
            {
                // Repeat calls leave the existing integrator as it is.
                return true;
            }

            // If the PWI integration is to be disabled (if configuration
            // option disableProjectWiseIntegration is true) then return now.
            if (DisableIntegration)
            {
                return false;
            }

            try
            {
                // If construction or Initialize throws, m_impl is reset below so IsInitialized
                // stays false and a later call can try again.
                m_impl = new PWIntegratorClass();
                m_impl.Initialize(IsmPwApplicationId, null);
                return true;
            }
            catch (Exception)
            {
                m_impl = null;
                return false;
            }
        }

        /// <summary>
        /// Un-initialize the instance
        /// </summary>
        /// <returns></returns>
        public bool UnInitialize()
        {
            if (!IsInitialized)
            {
                return true;
            }

            try
            {
                // FinishClosing runs before Uninitialize. If either throws, m_impl is kept,
                // IsInitialized stays true, and a later call tries again.
                m_impl.FinishClosing();
                m_impl.Uninitialize();
                m_impl = null;
                return true;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.UnInitialize(). Details below.");
                IsmLogger.error(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns whether the DefaultPwIntegration instance has been initialized
        /// </summary>
        public bool IsInitialized
        {
            get { return m_impl != null; }
        }

        /// <summary>
        /// Opens a 'File open' dialog to be used with ISM files.
        /// </summary>
        public bool OpenIsmDocumentDlg(out string filePath, out string documentTitle, ref bool readOnly)
        {
            string fileDescription = Resources.IsmDgnFileDescription;
            // Same extension and description resources as SaveIsmDocumentDlg, so open and save
            // offer the same file type.
            string fileExtension = SynchronizerUiUtils.GetFileExtension();

            return OpenDocumentDlg(out filePath, out documentTitle, ref readOnly,
                Resources.PwFileOpenDialogTitle,
                fileExtension,
                fileDescription);
        }

        /// <summary>
        /// Opens a "File open" dialog.
        /// </summary>
        public bool OpenDocumentDlg(out string filePath, out string documentTitle, ref bool readOnly,
            string dialogTitle, string fileExtension, string fileDescription)
        {
            // Outputs cleared first so every false return leaves them null.
            filePath = null;
            documentTitle = null;

            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                string[] fileExtensions = new[] { fileExtension };
                string[] fileDescriptions = new[] { fileDescription };
                string fileFilter = GetFileFilter(fileExtensions, fileDescriptions);

                bool errInFileName;
                m_impl.OpenDocumentDlgEx(out filePath, ref readOnly, out errInFileName,
                    dialogTitle, fileFilter);

                // An empty path means the user cancelled; DocumentOpened is called only for a real
                // selection.
                if (!string.IsNullOrEmpty(filePath))
                {
                    m_impl.DocumentOpened(filePath, readOnly, out documentTitle);
                    return true;
                }

                // User cancelled the dialog
                return false;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.OpenDocumentDlg(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Open an already checked-out document given an ODMA path
        /// </summary>
        /// <param name="odmaId">The ODMA path to a previously checked-out document</param>
        /// <param name="filePath">The local path to the opened document</param>
        /// <param name="documentTitle">The title of the opened document</param>
        /// <param name="readOnly">Whether the document should be opened read-only (ignored - will use existing)</param>
        /// <returns></returns>
        public bool OpenDocument(string odmaId, out string filePath, out string documentTitle, bool readOnly)
        {
            filePath = null;
            documentTitle = null;

            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                try
                {
                    // readOnly is passed by ref and may come back changed; that value is what
                    // DocumentOpened receives below.
                    m_impl.OpenDocument(odmaId, out filePath, ref readOnly);
                }
                catch (COMException ex)
                {
                    // This error occurs if the document has already been opened
                    if (unchecked((int)0x80004004) == ex.ErrorCode)
                    {
                        // This COM error code is treated as "already opened" and gives false
                        // without being logged. Other COM errors are rethrown and logged below.
                        return false;
                    }

                    throw;
                }

                if (!string.IsNullOrEmpty(filePath))
                {
                    m_impl.DocumentOpened(filePath, readOnly, out documentTitle);
                    return true;
                }

                // File was not opened (probably because the it has already been checked out to anther user)
                return false;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.OpenDocument(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Calls OpenDocumentDlg and returns back filePath.
        /// </summary>
        public bool SaveIsmDocumentDlg(string fileTitle, ref string localPath)
        {
            string fileDescription = Resources.IsmDgnFileDescription;
            string fileExtension = SynchronizerUiUtils.GetFileExtension();
            // Extension and description are joined with a slash, e.g. "dgn" and "Model" give
            // "dgn/Model", and passed in the extension argument.
            string fileExtensionAndDescription = string.Format("{0}/{1}", fileExtension, fileDescription);
            return SaveDocumentDlg(fileTitle, fileExtensionAndDescription, fileDescription, ref localPath);
        }


        /// <summary>
        /// Calls OpenDocumentDlg and returns back filePath.
        /// </summary>
        public bool SaveDocumentDlg(string fileTitle, string fileExtension, string fileDescription, ref string localPath)
        {

            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                bool cancelled;
                uint parent = 0;

                // Fixed flag value handed to SaveDocumentAsDlg unchanged.
                const uint flag = 1;

                // Success is decided only by localPath being non-empty afterwards; the cancelled
                // output is not read.
                m_impl.SaveDocumentAsDlg(fileTitle, ref parent, ref fileExtension, ref fileDescription, flag, ref localPath, out cancelled);

                // check if the operation is cancelled by the user
                if (!string.IsNullOrEmpty(localPath))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.SaveDocumentDlg(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Opens the properties dialog for the specified document.
        /// </summary>
        public bool DocumentPropertiesDlg(string filePath)
        {
            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                bool isOpen;
                bool isOutToMe;
                string odmaId;
                // Only documents that belong to the repository and are currently checked out get
                // the dialog.
                if (!IsProjectWiseDocument(filePath, out odmaId, out isOpen, out isOutToMe) || !isOpen)
                {
                    return false;
                }

                bool defaultButtonCheckout;
                try
                {
                    m_impl.PropertiesDlg(filePath, out defaultButtonCheckout);
                }
                catch (COMException ex)
                {
                    // This error occurs if the user cancels the properties dialog
                    if (unchecked((int)0x80004004) == ex.ErrorCode)
                    {
                        // Cancelling the dialog counts as success, not as an error.
                        return true;
                    }

                    throw;
                }

                // We cannot presently handle the case where the returned value of defaultButtonCheckout is true
                // since we do not do the 'reload');

                return true;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.DocumentPropertiesDlg(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Retrieves a list of local files for all iModels currently open in ProjectWise Explorer.
        /// </summary>
        public bool GetAllOpenedDocuments(out string[] filePaths)
        {
            filePaths = null;

            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                // Get list of all docs currently opened from ProjectWise.
                PWDocument[] docList = m_impl.GetOpenedDocuments();

                // One local path per opened document, in the order the integrator returns them; an
                // empty list gives an empty array and true.
                filePaths = docList.Select(d => d.fileName).ToArray();

                return true;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.GetAllOpenDocuments(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Checks a specified local file to determine if it is associated with ProjectWise repository.
        /// If it is then it outputs whether it is currently checked out (isOpen) and to the current user (isOutToMe).
        /// </summary>
        public bool IsProjectWiseDocument(string filePath, out bool isOpen, out bool isOutToMe)
        {
            string odmaId;
            return IsProjectWiseDocument(filePath, out odmaId, out isOpen, out isOutToMe);
        }

        /// <summary>
        /// Get the title and URN of a local document (if it is part of the PW DMS).
        /// </summary>
        /// <param name="filePath">The local file path of the document.</param>
        /// <param name="documentTitle">Recieves the document title.</param>
        /// <param name="documentMoniker">Recieves the document unique ID (URN).</param>
        /// <returns></returns>
        public bool GetDocumentProperties(string filePath, out string documentTitle, out string documentMoniker)
        {
            documentTitle = null;
            documentMoniker = null;

            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                bool isOpen;
                bool isOutToMe;
                string odmaId;
                // True also for documents that are not checked out; only membership in the
                // repository is needed here.
                if (!IsProjectWiseDocument(filePath, out odmaId, out isOpen, out isOutToMe))
                {
                    return false;
                }

                // The title is filled through the ref argument, which starts as null.
                m_impl.GetDocumentInfo(odmaId, OdmaDocumentInfoTypes.eODMAInfoTitle, ref documentTitle);

                documentMoniker = m_impl.GetDocumentMoniker(odmaId);

                return true;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.GetDocumentProperties(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Checkout and download a local document, or optionally, mark a previously checked out one as read-only.
        /// </summary>
        /// <param name="filePath">Local file path of document. Recieves the renamed (ODMA) file path if this is a ProjectWise document and it was successfully checked out.</param>
        /// <param name="readOnly">Whether to checkout the document, or mark as read-only. Ignored if the document is not a ProjectWise document.</param>
        /// <returns></returns>
        public bool OpenDocument(ref string filePath, bool readOnly)
        {
            // filePath is changed only when the document is opened through its ODMA ID below;
            // every other path leaves it as it was.
            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                bool isOpen;
                bool isOutToMe;
                string odmaId;

                if (!IsProjectWiseDocument(filePath, out odmaId, out isOpen, out isOutToMe))
                {
                    return false;
                }

                // If document is not checked out, mark as read-only if requested.
                if (isOpen)
                {
                    // Already checked out and read-only requested: nothing to download, the local
                    // file is used as is.
                    if (readOnly)
                    {
                        return true;
                    }
                }

                // Attempt to checkout the document if writing requested and not already checked out to this user.
                if (isOutToMe && !readOnly)
                {
                    // Write access requested and the user already holds the checkout, so the
                    // current local file is used. isOutToMe is only set when isOpen is true.
                    return true;
                }

                string fileLocation;
                string documentTitle;
                // Any other case opens the document by its ODMA ID, and the local path it returns
                // replaces filePath.
                if (OpenDocument(odmaId, out fileLocation, out documentTitle, readOnly))
                {
                    filePath = fileLocation;

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.CloseDocument(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Checks in or discards checkout of a process bridge local repository document.
        /// </summary>
        /// <param name="filePath">The local file path of the document to close.</param>
        /// <param name="freeDocument">Only valid if this document is writable and checked out to this user.
        /// If true, will undo checkout and free the document - download a fresh read-only copy; if false it will
        /// check in the document - upload it and mark it as read-only.</param>
        /// <returns></returns>
        public bool CloseDocument(string filePath, bool freeDocument)
        {
            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                bool isOpen;
                bool isOutToMe;
                string odmaId;
                // Only checked-out documents can be closed; anything else returns false without
                // calling the integrator.
                if (!IsProjectWiseDocument(filePath, out odmaId, out isOpen, out isOutToMe) || !isOpen)
                {
                    return false;
                }

                // The checkout is discarded only when it belongs to this user. In every other
                // case, even with freeDocument true, the document is checked in with its changes.
                if (freeDocument && isOutToMe != false)
                {
                    // Discard changes and free document - local file will revert back to checked in version
                    m_impl.CloseDocumentAndFree(filePath);
                }
                else
                {
                    // Save changes and free/check in document - file will now revert to read-only
                    const short saveAndShowProgress = 1;
                    // Saves, checks in and shows progress; afterwards the local file is read-only.
                    m_impl.CloseDocument(filePath, saveAndShowProgress);
                }

                return true;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.CloseDocument(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }

        /// <summary>
        /// Checks a specified local file to determine if it is associated with ProjectWise repository.
        /// If it is then it outputs whether it is currently checked out (isOpen) and to the current user (isOutToMe).
        /// </summary>
        private bool IsProjectWiseDocument(string filePath, out string odmaId, out bool isOpen, out bool isOutToMe)
        {
            // Outputs are reset first, so any false return reports "not open, not out to me, no
            // ID".
            isOpen = false;
            isOutToMe = false;
            odmaId = null;

            if (!IsInitialized)
            {
                return false;
            }

            try
            {
                // First try to get ODMAID directly from file path. (Normal behaviour for non-ODMA documents.)
                odmaId = m_impl.GetODMAIDbyLocalPath(filePath);

                // If failed, this is not a ProjectWise document.
                if (string.IsNullOrEmpty(odmaId))
                {
                    return false;
                }

                // Checkout ownership is asked only when the document is checked out; otherwise
                // isOutToMe stays false.
                isOpen = m_impl.IsProjectWiseDocument(filePath);

                if (isOpen)
                {
                    isOutToMe = m_impl.IsDocumentOutToMe(odmaId);
                }

                return true;
            }
            catch (Exception ex)
            {
                IsmLogger.error("Exception in IsmPwIntegration.IsProjectWiseDocument(). Details below.");
                IsmLogger.error(ex);
            }

            return false;
        }
        
        /// <summary>
        /// Pairs extensions and descriptions by index; any extra items in the longer array are
        /// ignored.
        /// </summary>
        private static string GetFileFilter(string[] extensions, string[] descriptions)
        {
            int itemsCount = Math.Min(extensions.Length, descriptions.Length);
            var filter = new StringBuilder();

            for (int i = 0; i < itemsCount; i++)
            {
                // Leading "*" and "." are removed so "*.dgn", ".dgn" and "dgn" all give the same
                // entry, e.g. "Model (*.dgn)|*.dgn||" followed by a line break.
                string ext = extensions[i].TrimStart('*', '.');
                filter.AppendLine(string.Format("{0} (*.{1})|*.{1}||", descriptions[i], ext));
            }

            return filter.ToString();
        }
    }

}
