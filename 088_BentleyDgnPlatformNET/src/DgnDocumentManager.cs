/*
 * Deletes a document: its native pointer and the options, cast to the native enum, go to a native
 * call whose integer result is wrapped in a StatusInt.
 */
using System;
using System.Windows.Forms;

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnDocumentManager
        {
        protected DgnDocumentManager ()
            {
            }

        public enum DgnBrowserStatus
            {
            Success = 0, Cancel = 1, NoIntegrationLoaded =2
            };
        public enum DeleteOption
            {
            Default = 0x00
            };

        public static unsafe StatusInt DeleteDocument (Bentley.DgnPlatformNET.DgnDocument document, Bentley.DgnPlatformNET.DgnDocumentManager.DeleteOption options )
            {

            StatusInt retval;
            int managedretval;

            // With allowNull false, a null document is dereferenced and throws
            // NullReferenceException.
            Bentley.DgnPlatform.DgnDocument* _document = DgnDocument.GetNativeDgnDocumentP (document, false);
managedretval = Bentley.DgnPlatformNET.Module1.gei(Bentley.DgnPlatformNET.Module1.geh(), _document, (Bentley.DgnPlatform.DgnDocumentManager.DeleteOptions)(options));
// Keeps the document reachable until the native call is done with its pointer.
GC.KeepAlive (document);
retval.m_status = managedretval;
return retval;

            }
        }
    }
