using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// A DgnFolderMoniker uniquely "names" a DgnFolder.
    /// 
    /// Each Imodel implementer creates DgnDocument subclasses that are unique to themselves, e.g., a manage version DMS vs a file DMS. DgnDocument subclasses can only be used within the context of an Imodel implementer. No other Imodel implementer can access any of another implementer's DgnDocument subclasses.  Also, DgnDocument subclasses can only operate within the context of a DgnDocument subclass.  That is to say, a DMS DgnDocument does function for a file DMS and vise versa.
    /// 
    /// BaseIModelxxx classes return cross-Imodel classes for use outside an Imodel implementer.  There are many functional classes that do not know anything about Imodel implementers,e.g., moniker service.
    /// 
    /// The service is:
    /// 
    /// DgnBaseDocumentMoniker    combined polymorphicly with CreateMoniker() outside an Imodel implementer
    /// DgnDocumentMoniker          inside an Imodel implementer
    /// 
    /// A DgnDocument and its moniker are associated with each other. Which implies that a Document's moniker stays associated with a document on 
    /// any return to CPP. I.e., the behavior of a Document's moniker is identical to a Document.
    /// </summary>
    public partial class DgnFolderMoniker : DgnBaseMoniker, IDisposable
        {
        /// <summary>
        /// Gives a null pointer only when allowNull is true; a null managed object with allowNull
        /// false throws NullReferenceException.
        /// </summary>
        unsafe internal static Bentley.DgnPlatform.DgnFolderMoniker* GetNativeDgnFolderMonikerP (Bentley.DgnPlatformNET.DgnFolderMoniker managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // Both conditions are needed for a native null to be returned.
            if (null == managed && allowNull)
                return (Bentley.DgnPlatform.DgnFolderMoniker*)(0);

            return managed.m_native;
            }

        /// <summary>
        /// Determine if a document resides on another machine or network.
        /// </summary>
        public unsafe bool IsRemote
            {
            // Uses the same base-moniker engine call as the document moniker, through a cast to
            // the base pointer.
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.ggt((Bentley.DgnPlatform.DgnBaseMoniker*)m_native);}
            }
            
        /// <summary>
        /// Compare two monikers.
        /// </summary>
        /// <param name="anotherMoniker"></param>
        /// <returns>-1, 0 or 1 if this moniker is &lt;, == or &gt; than another</returns>
        public unsafe int Compare (DgnFolderMoniker anotherMoniker)
            {
            // The argument must not be null; reading m_native on it throws.
            Bentley.DgnPlatform.DgnFolderMoniker* _anotherMoniker = anotherMoniker.m_native;
            int comparison = Bentley.DgnPlatformNET.Module1.ggl((Bentley.DgnPlatform.DgnBaseMoniker*)m_native, (Bentley.DgnPlatform.DgnBaseMoniker*)_anotherMoniker);
            // Keeps the other moniker reachable until the native compare has returned.
            GC.KeepAlive (anotherMoniker);
            return comparison;
            }

        /// <summary>
        /// Compare two monikers.
        /// </summary>
        /// <param name="anotherMoniker"></param>
        /// <returns>-1, 0 or 1 if this moniker is &lt;, == or &gt; than another</returns>
        public unsafe int CompareBinary (DgnFolderMoniker anotherMoniker)
            {
            // The argument must not be null.
            Bentley.DgnPlatform.DgnFolderMoniker* _anotherMoniker = anotherMoniker.m_native;
            int comparison = Bentley.DgnPlatformNET.Module1.ggk((Bentley.DgnPlatform.DgnBaseMoniker*)m_native, (Bentley.DgnPlatform.DgnBaseMoniker*)_anotherMoniker);
            // Keeps the other moniker alive across the native call.
            GC.KeepAlive (anotherMoniker);
            return comparison;
            }
            
        unsafe Bentley.DgnPlatform.DgnFolderMoniker *m_native;
        unsafe ReleaseMarshaller *m_marshaller;

        /// <summary>
        /// Retrieve the unmanaged pointer to the DgnFolderMoniker
        /// </summary>
        public unsafe IntPtr GetNativeP()
            {
            // The IntPtr does not keep this wrapper alive; the caller must keep the moniker
            // reachable while using it.
            IntPtr ptr = new IntPtr(m_native);
            return ptr;
            }

        /// <summary>
        /// Disposes of this object's unmanaged resources
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
            {
            // The base class is disposed in a finally block, so it runs even if OnDispose or
            // OnFinalize throws.
            if (A_0)
                {
                try
                    {
                    OnDispose();
                    }
                finally
                    {
                    base.Dispose(true);
                    }
                }
            else
                {
                try
                    {
                    OnFinalize();
                    }
                finally
                    {
                    // Call the base class’s protected Dispose method
                    base.Dispose(false);
                    }
                }
            }
        }
        
        
    }
