using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Managed wrapper for an IModel Document. A Document is a file managed by an IModel intergration.
    /// </summary>
    public partial class DgnDocument : IDisposable
        {
        /// <summary>
        /// Gives a null pointer only when allowNull is true; otherwise a null document throws
        /// NullReferenceException.
        /// </summary>
        unsafe internal static Bentley.DgnPlatform.DgnDocument* GetNativeDgnDocumentP (Bentley.DgnPlatformNET.DgnDocument managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
            {
            // Both conditions are needed for a native null to be returned.
            if (null == managed && allowNull)
                return (Bentley.DgnPlatform.DgnDocument*)(0);

            return managed.m_native;
            }

        /// <summary>
        /// True if this document has unchecked-in changes.
        /// Only works when IsInDMS()
        /// 
        /// In non-DMS windows, this property is currently always false
        /// </summary>
        public unsafe bool HasLocalChanges
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.gfz(m_native);}
            }
        /// <summary>
        /// True if this document is checked-in and newer than the most recent version in your local file system.
        /// Only works in DMS, else the document does not exist in your local file system. 
        /// If IsFileSystem, returns FALSE.
        /// 
        /// NOTE:
        /// USE of property creates a high level of transactions with a manage version of a DMS. In general, it is better to 
        /// call <see cref="Fetch"/> periodically, and to determine whether the fetch brought new data or not.
        /// </summary>
        public unsafe bool HasServerChanges
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.gfy(m_native);}
            }
        
        /// <summary>
        /// Returns the current state of this document
        /// </summary>
        public unsafe DgnDocument.State DocState
            {get {return (DgnDocument.State)Bentley.DgnPlatformNET.Module1.gfx(m_native);}}
        
        /// <summary>
        /// The native integer is cast straight to Access, whose named values start at 1.
        /// </summary>
        public unsafe DgnDocument.Access AvailableAccess
            {get {return (DgnDocument.Access)Bentley.DgnPlatformNET.Module1.gfw(m_native);}}
        public unsafe DgnDocument.Access PreferredAccess
            {get {return (DgnDocument.Access)Bentley.DgnPlatformNET.Module1.gfv(m_native);}}
        public unsafe DgnDocument.Access MyAccess
            {get {return (DgnDocument.Access)Bentley.DgnPlatformNET.Module1.gfu(m_native);}}
        public unsafe DgnDocument.Access GlobalAccess
            {get {return (DgnDocument.Access)Bentley.DgnPlatformNET.Module1.gft(m_native);}}
        
        /// <summary>
        /// Single-byte boolean from the engine, marshalled as U1.
        /// </summary>
        public unsafe bool IsReadOnly
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.gfr(m_native);}
            }
        
        /// <summary>
        /// see StartScratch()
        /// </summary>
        public unsafe bool IsScratchFile
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get{return Bentley.DgnPlatformNET.Module1.gfq(m_native);}
            }
        
        /// <summary>
        /// Fetch this document.
        /// </summary>
        /// <param name = "mode">One of the fetch modenes.</param>
        /// <param name = "options">Set of options for the fetch.</param>
        /// <returns> 
        /// One of the StatusInt values.
        /// </returns>
        /// <remarks>
        /// When using DMS, 
        /// (a) If this DgnDocument is trying to Read and the DgnDocument is checked in, but the copy in the local file system is newer and you do not choose FetchOptions.WithSet, this method returns FetchStatus.WantSet. Typically, the caller will present this status to the user and allow the user to decide whether to use the existing file in local file system or fetch a newer one.
        /// (b) If you specify FetchOptions.Export and the new file that must be fetched from the manage version would overwrite an existing local file, FETCHSTATUS_WantSet is returned and the caller must again prompt the user whether to overwrite the local file.
        /// </remarks>
        /// <seealso cref="DgnDocument.Fetch"/>
        public unsafe StatusInt Fetch (DgnDocument.FetchMode mode, DgnDocument.FetchOptions options)


            {
            StatusInt __retval;
            // The managed enums are cast straight to the native ones, so their numbers must stay
            // the same on both sides.
            __retval.m_status = Bentley.DgnPlatformNET.Module1.gfj(m_native, (Bentley.DgnPlatform.DgnDocument.FetchMode)(mode), (Bentley.DgnPlatform.DgnDocument.FetchOptions)(options));
return __retval;
            }


        
        public unsafe StatusInt OnNewFileCreated ()


            {
            StatusInt __retval;
            __retval.m_status = Bentley.DgnPlatformNET.Module1.gfh(m_native);
return __retval;
            }


        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsSameFile (Bentley.DgnPlatformNET.DgnDocument other)


            {
            bool __retval;
 // The other document must not be null, unlike IsInSameRepository, which accepts null.
 Bentley.DgnPlatform.DgnDocument* _other = other.m_native;
__retval = Bentley.DgnPlatformNET.Module1.gff(m_native, _other);
// Keeps the other document reachable until the native call has returned.
GC.KeepAlive (other);
return __retval;
            }


        [return:MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsInSameRepository (Bentley.DgnPlatformNET.DgnDocument compareDocument)


            {
            Bentley.DgnPlatform.DgnDocument* tempcompareDocument;
            // A null document is passed to the engine as a native null pointer instead of
            // throwing.
            if (null == compareDocument)
                tempcompareDocument = (Bentley.DgnPlatform.DgnDocument*)(0);
            else
                tempcompareDocument = compareDocument.m_native;
             bool __retval = Bentley.DgnPlatformNET.Module1.gfe(m_native, tempcompareDocument);
// Works with a null argument too; KeepAlive accepts null.
GC.KeepAlive (compareDocument);
return __retval;
            }


        public unsafe DgnDocument.Permission GetPermissions ()


            {
            return (DgnDocument.Permission)Bentley.DgnPlatformNET.Module1.gfd(m_native) ;
            }


        public unsafe StatusInt SetLocalFileModifyTime (long newTime)


            {
            StatusInt __retval;
            // newTime is passed to the engine unchanged; its unit is whatever the engine expects.
            __retval.m_status = Bentley.DgnPlatformNET.Module1.gfc(m_native, newTime);
return __retval;
            }


        public unsafe void SetReadOnly ([MarshalAs(UnmanagedType.U1)] bool readOnly)

            {
            Bentley.DgnPlatformNET.Module1.gez(m_native, readOnly);
            }


        public unsafe void SetScratchFile ([MarshalAs(UnmanagedType.U1)] bool scratchFile)

            {
            Bentley.DgnPlatformNET.Module1.gey(m_native, scratchFile);
            }
        /// <summary>
        /// must be declared as private to block managed derivation. unmanaged code assumes instance contains only one pointer to native class.
        /// </summary>
        unsafe Bentley.DgnPlatform.DgnDocument *m_native;
        /// <summary>
        /// Marshaller kept beside the native pointer and not read in this file.
        /// </summary>
        unsafe ReleaseMarshaller *m_marshaller;
        public unsafe IntPtr GetNativeP()


            {
            // The IntPtr does not keep this document alive; the caller must keep it reachable
            // while using the pointer.
            IntPtr ptr = new IntPtr(m_native);
            return ptr;
            }


        /// <summary>
        /// The native version of the Dispose method
        /// </summary>
        /// <param name="disposing">True if user called Dispose(), false if .NET garbage collector called Finalize().</param>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
           {
           // True means Dispose() was called from code; false means the finalizer path.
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
           // Stops a second release by the finalizer.
           GC.SuppressFinalize (this);
           }
        /// <summary>
        /// Flags: a document can be both InDMS and InFileSystem (0x3); 0 means it exists in
        /// neither.
        /// </summary>
        [FlagsAttribute]
        public enum State
            {
            DoesNotExist =0,
            InDMS =0x1,
            InFileSystem =0x2
            }
        /// <summary>
        /// Used by DgnDocument.Fetch to determine what mode of access is required for the document.
        /// </summary>
        public enum FetchMode
            {
            /// <summary>
            /// Read and Write are plain values, not flags, so they cannot be combined.
            /// </summary>
            InfoOnly =0,
            Read =1,
            Write =2,
            /// <summary>Fetch for reading, keeping a reference to the document (the ribbon add-in's import).</summary>
            AddRef =3,
            };
        /// <summary>
        /// Options that can be applied during a fetch operation
        /// </summary>
        [FlagsAttribute]
        public enum FetchOptions
            {
            Default = 0x0,
                /// <summary>
                /// This option allows you override the fetch to use an export copy (not the managed version of the document)
                /// </summary>
                Export = 0x1,
                /// <summary>
                /// This option allows you to override the check for "WantSet" 
                /// </summary>
                WithSet = 0x2,
                /// <summary>
                /// This option exists to allow you to avoid automatic failure notification (i.e. igore fetch failures)
                /// </summary>
                Silent	= 0x4,
            /// <summary>
            /// The high byte, bits 8 to 15, is set aside for applications and does not overlap the
            /// low option bits 0x1 to 0x4.
            /// </summary>
            ApplicationReserved = 0xff00
            };

        public enum Permission
            {
            /// <summary>
            /// none
            /// </summary>
            None =0,
            /// <summary>
            /// read
            /// </summary>
            Read =0x00000001,
            /// <summary>
            /// ReadWrite equals Read | Write (1 | 2 = 3), though the enum is not marked as flags.
            /// </summary>
            Write =0x00000002,
            /// <summary>
            ///  read and write
            /// </summary>
            ReadWrite =0x00000003
            };
        /// <summary>
        /// Options that can be applied during a put operation for newly created documents.
        /// </summary>
        public enum CreateOptions
            {
            /// <summary>
            /// Default create behavior -- overwrites existing documents and the application is responsible for specifying where the document is created.
            /// </summary>
            Default = 0x0,
                /// <summary>
                /// Do not make asychronous calls to any application/admin UI.  The caller can assume responsibility for handling any error(s) and informing the user.
                /// </summary>
                SupressFailureNotification	= 0x0001
            };
        /// <summary>
        /// Flags; LeaveLocal | Silent, for example, gives 0x5.
        /// </summary>
        [FlagsAttribute]
        public enum PutOptions
            {

            Default = 0x0,
                /// <summary>
                /// Don't delete the source file after checking in. This replaces DgnDocument::GetLeaveLocal.
                /// </summary>
                LeaveLocal =	0x0001,
                /// <summary>
                /// If you have a FileSet open and you are NOT using the DgnDocumentDocumentPut function, you can set this flag. It indicates that you want a new version of the file that was put (and all files that refer to it) to be checked in when you eventually ask the FileSet to Push its files.
                /// </summary>
                PushSet	= 0x0002,
                /// <summary>
                /// Displays UI during put
                /// </summary>
                Silent	= 0x0004,

            /// <summary>
            /// The high byte is set aside for applications, clear of the low option bits.
            /// </summary>
            ApplicationReserved = 0xff00
            };
        public enum PutAction
            {
            Checkin =0,
            UpdateRepository =1,
            Free =2
            };
        public enum OverwriteMode
            {
            Never =0,
            Always =1,
            Prompt =2,
            /// <summary>Overwrite an existing file that the user picked in the save dialog.</summary>
            EnableOverwrite =3
            };
        public enum Access
            {
            /// <summary>
            /// Starts at 1, so a zeroed value is not a named Access.
            /// </summary>
            None = 1,
            /// <summary>
            /// Read without locking (i.e. other users may checkout)
            /// </summary>
            ReadOnly = 2,
            /// <summary>
            /// Read/Write exclusive file lock.
            /// </summary>
            ExclusiveWrite = 3
            };
        }
    }
