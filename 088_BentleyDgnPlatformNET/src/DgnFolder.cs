using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Managed wrapper for a DgnFolder. A DgnFolder is a logical place where you can put documents, e.g. a directory in the file system, or a project in the DMS server. 
    /// </summary>
    public partial class DgnFolder : IDisposable
        {
        unsafe internal static Bentley.DgnPlatform.DgnFolder* GetNativeDgnFolderP (Bentley.DgnPlatformNET.DgnFolder managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            if (null == managed && allowNull)
                return (Bentley.DgnPlatform.DgnFolder*)(0);

            return managed.m_native;
            }

        /// <summary>
        /// True if this Folder is a DMS folder in a DMS application.
        /// </summary>
        /// <returns>true if DMS folder</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDmsFolder ()
            {
            return Bentley.DgnPlatformNET.Module1.gel(m_native);
            }
        
        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInSameRepository (Bentley.DgnPlatformNET.DgnDocument compareDocument)
            {
            // allowNull is false, so a null document throws before the native call is made.
            Bentley.DgnPlatform.DgnDocument* _compareDocument = DgnDocument.GetNativeDgnDocumentP (compareDocument,false);
            bool inSameRepository = Bentley.DgnPlatformNET.Module1.gej(m_native, _compareDocument);
// Keeps the document reachable until the native call has returned.
GC.KeepAlive (compareDocument);
return inSameRepository;
            }
        
        unsafe Bentley.DgnPlatform.DgnFolder *m_native;
        unsafe ReleaseMarshaller *m_marshaller;
        
        ///<summary> Retrieve the unmanaged pointer to the DgnFolder
        ///</summary>
        public unsafe IntPtr GetNativeP()
            {
            // The IntPtr does not keep this folder alive; the caller must keep it reachable while
            // using the pointer.
            IntPtr ptr = new IntPtr(m_native);
            return ptr; 
            }
        
        /// <summary>The native version of the Dispose method
        /// </summary>
        /// <param name="disposing">True if user called Dispose(), false if .NET garbage collector called Finalize().</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
           {
           if (disposing)
                {
                OnDispose ();
                }
           else
              {
              OnFinalize ();
              }
           }
        /// <summary>
        /// Disposes of this object's unmanaged resources
        /// </summary>
        public void Dispose ()
           {
           Dispose (true);
           GC.SuppressFinalize (this);
           }
        }
    }
