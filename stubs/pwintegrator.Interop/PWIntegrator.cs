// Stand-in for the document-management system's integrator COM server (pwintegrator.Interop), which is outside
// the program and not installed here. It starts and stops, and no document is managed by it: no local file has a
// document id, no document is open, and its dialogs come back cancelled. Called members only.
using System;

namespace pwintegrator.Interop
{
    public enum OdmaDocumentInfoTypes
    {
        eODMAInfoTitle = 1,
    }

    /// <summary>A document opened from the document-management system.</summary>
    public struct PWDocument
    {
        public string fileName;
    }

    public interface IPWIntegrator2
    {
        void Initialize(string applicationId, object parent);
        void FinishClosing();
        void Uninitialize();
        void OpenDocumentDlgEx(out string filePath, ref bool readOnly, out bool errInFileName, string dialogTitle, string fileFilter);
        void DocumentOpened(string filePath, bool readOnly, out string documentTitle);
        void OpenDocument(string odmaId, out string filePath, ref bool readOnly);
        void SaveDocumentAsDlg(string fileTitle, ref uint parent, ref string fileExtension, ref string fileDescription, uint flag, ref string localPath, out bool cancelled);
        void PropertiesDlg(string filePath, out bool defaultButtonCheckout);
        PWDocument[] GetOpenedDocuments();
        void GetDocumentInfo(string odmaId, OdmaDocumentInfoTypes infoType, ref string value);
        string GetDocumentMoniker(string odmaId);
        void CloseDocumentAndFree(string filePath);
        void CloseDocument(string filePath, short flags);
        string GetODMAIDbyLocalPath(string filePath);
        bool IsProjectWiseDocument(string filePath);
        bool IsDocumentOutToMe(string odmaId);
    }

    public class PWIntegratorClass : IPWIntegrator2
    {
        private bool m_started;

        public void Initialize(string applicationId, object parent) { m_started = true; }

        public void FinishClosing() { }

        public void Uninitialize() { m_started = false; }

        public void OpenDocumentDlgEx(out string filePath, ref bool readOnly, out bool errInFileName, string dialogTitle, string fileFilter)
        {
            filePath = null;
            errInFileName = false;
        }

        public void DocumentOpened(string filePath, bool readOnly, out string documentTitle)
        {
            throw NoSuchDocument(filePath);
        }

        public void OpenDocument(string odmaId, out string filePath, ref bool readOnly)
        {
            throw NoSuchDocument(odmaId);
        }

        public void SaveDocumentAsDlg(string fileTitle, ref uint parent, ref string fileExtension, ref string fileDescription, uint flag, ref string localPath, out bool cancelled)
        {
            localPath = null;
            cancelled = true;
        }

        public void PropertiesDlg(string filePath, out bool defaultButtonCheckout)
        {
            throw NoSuchDocument(filePath);
        }

        public PWDocument[] GetOpenedDocuments()
        {
            return new PWDocument[0];
        }

        public void GetDocumentInfo(string odmaId, OdmaDocumentInfoTypes infoType, ref string value)
        {
            throw NoSuchDocument(odmaId);
        }

        public string GetDocumentMoniker(string odmaId)
        {
            throw NoSuchDocument(odmaId);
        }

        public void CloseDocumentAndFree(string filePath)
        {
            throw NoSuchDocument(filePath);
        }

        public void CloseDocument(string filePath, short flags)
        {
            throw NoSuchDocument(filePath);
        }

        public string GetODMAIDbyLocalPath(string filePath)
        {
            return null;
        }

        public bool IsProjectWiseDocument(string filePath)
        {
            return false;
        }

        public bool IsDocumentOutToMe(string odmaId)
        {
            return false;
        }

        private Exception NoSuchDocument(string name)
        {
            return new InvalidOperationException(m_started
                ? "No document-management document \"" + name + "\"."
                : "The document-management integrator is not initialized.");
        }
    }
}
