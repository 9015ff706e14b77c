/*
 * Exposes ProjectWise document operations through a single implementation shared by two versions
 * of an API interface. Each public method first calls EnsureInAppProcess, then forwards its
 * arguments to the matching IsmIpcApplicationSide call. It returns that call's result, including
 * out and ref values, unchanged. The explicit Api_4_0 and Api_5_0 members only delegate to the
 * public methods, so the process check and forwarding are the same whichever interface is used.
 * Deriving from MarshalByRefObject lets callers in another application domain reach the instance
 * through a proxy instead of a copy.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_4_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmProjectWiseApi : MarshalByRefObject, IIsmProjectWiseApi, Api_5_0.IIsmProjectWiseApi
    {
        #region IIsmProjectWiseApi Members

        public bool IsIntegrationAvailable()
        {
            IsmApiImplementation.EnsureInAppProcess();
            return IsmIpcApplicationSide.PwIsIntegrationAvailable();
        }

        /// <summary>
        /// readOnly is passed by reference, so a value set by the forwarded call reaches the
        /// caller.
        /// </summary>
        public bool OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly)
        {
            IsmApiImplementation.EnsureInAppProcess();
            return IsmIpcApplicationSide.PwOpenRepositoryDialog(out localFilePath, out documentTitle, ref readOnly);
        }

        /// <summary>
        /// localFilePath goes in and comes back by reference from the forwarded call.
        /// </summary>
        public bool SaveRepositoryDialog(string fileName, ref string localFilePath)
        {
            IsmApiImplementation.EnsureInAppProcess();
            return IsmIpcApplicationSide.PwSaveRepositoryDialog(fileName, ref localFilePath);
        }

        /// <summary>
        /// isOpen and isOutToMe are whatever the forwarded call writes. The result is the call's
        /// return value.
        /// </summary>
        public bool IsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isOutToMe)
        {
            IsmApiImplementation.EnsureInAppProcess();
            return IsmIpcApplicationSide.PwIsProjectWiseDocument(localFilePath, out isOpen, out isOutToMe);
        }

        public bool GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker)
        {
            IsmApiImplementation.EnsureInAppProcess();
            return IsmIpcApplicationSide.PwGetDocumentProperties(localFilePath, out documentTitle, out documentMoniker);
        }

        public List<string> GetAllOpenDocuments()
        {
            IsmApiImplementation.EnsureInAppProcess();
            string[] docs;
            // Returns null when the call reports failure or gives no array. Otherwise the array is
            // copied into a new list.
            return IsmIpcApplicationSide.PwGetAllOpenDocuments(out docs) && docs != null ? new List<string>(docs) : null;
        }

        public bool OpenDocument(ref string localFilePath, bool readOnly)
        {
            IsmApiImplementation.EnsureInAppProcess();
            return IsmIpcApplicationSide.PwOpenDocument(ref localFilePath, readOnly);
        }

        public bool CloseDocument(string localFilePath, bool freeDocument)
        {
            IsmApiImplementation.EnsureInAppProcess();
            return IsmIpcApplicationSide.PwCloseDocument(localFilePath, freeDocument);
        }

        #endregion

        #region IIsmProjectWiseApi Members

        /// <summary>
        /// Api_4_0 members: each one delegates to the public method of the same name, so the
        /// process check runs there.
        /// </summary>
        bool Api_4_0.IIsmProjectWiseApi.IsIntegrationAvailable()
        {
            return IsIntegrationAvailable();
        }

        bool Api_4_0.IIsmProjectWiseApi.OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly)
        {
                return OpenRepositoryDialog(out localFilePath, out documentTitle, ref readOnly);
        }

        bool Api_4_0.IIsmProjectWiseApi.SaveRepositoryDialog(string fileName, ref string localFilePath)
        {
            return SaveRepositoryDialog(fileName, ref localFilePath);
        }

        bool Api_4_0.IIsmProjectWiseApi.IsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isOutToMe)
        {
            return IsProjectWiseDocument(localFilePath, out isOpen, out isOutToMe);
        }

        bool Api_4_0.IIsmProjectWiseApi.GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker)
        {
            return GetDocumentProperties(localFilePath, out documentTitle, out documentMoniker);
        }

        /// <summary>
        /// The List from the public method is returned as IList, and a null result passes through
        /// unchanged.
        /// </summary>
        IList<string> Api_4_0.IIsmProjectWiseApi.GetAllOpenDocuments()
        {
            return GetAllOpenDocuments();
        }

        bool Api_4_0.IIsmProjectWiseApi.OpenDocument(ref string localFilePath, bool readOnly)
        {
            return OpenDocument(ref localFilePath, readOnly);
        }

        bool Api_4_0.IIsmProjectWiseApi.CloseDocument(string localFilePath, bool freeDocument)
        {
            return CloseDocument(localFilePath, freeDocument);
        }

        #endregion

        #region IIsmProjectWiseApi Members

        /// <summary>
        /// Api_5_0 members: these delegate exactly as the Api_4_0 block does, so both interface
        /// versions behave the same.
        /// </summary>
        bool Api_5_0.IIsmProjectWiseApi.IsIntegrationAvailable()
        {
            return IsIntegrationAvailable();
        }

        bool Api_5_0.IIsmProjectWiseApi.OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly)
        {
            return OpenRepositoryDialog(out localFilePath, out documentTitle, ref readOnly);
        }

        bool Api_5_0.IIsmProjectWiseApi.SaveRepositoryDialog(string fileName, ref string localFilePath)
        {
            return SaveRepositoryDialog(fileName, ref localFilePath);
        }

        bool Api_5_0.IIsmProjectWiseApi.IsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isOutToMe)
        {
            return IsProjectWiseDocument(localFilePath, out isOpen, out isOutToMe);
        }

        bool Api_5_0.IIsmProjectWiseApi.GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker)
        {
            return GetDocumentProperties(localFilePath, out documentTitle, out documentMoniker);
        }

        /// <summary>
        /// The return value, including null, is the same as for the Api_4_0 version of this member.
        /// </summary>
        IList<string> Api_5_0.IIsmProjectWiseApi.GetAllOpenDocuments()
        {
            return GetAllOpenDocuments();
        }

        bool Api_5_0.IIsmProjectWiseApi.OpenDocument(ref string localFilePath, bool readOnly)
        {
            return OpenDocument(ref localFilePath, readOnly);
        }

        bool Api_5_0.IIsmProjectWiseApi.CloseDocument(string localFilePath, bool freeDocument)
        {
            return CloseDocument(localFilePath, freeDocument);
        }

        #endregion
    }
}
