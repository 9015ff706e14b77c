using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// The documents of local design files: the name of a file that exists, or of one that is still to be created
    /// (a DgnFile made for it creates the file when it is loaded).
    /// </summary>
    public partial class DgnDocument
        {
        /// <summary>What CreateForNewFile does when the file already exists.</summary>
        public enum CreateOption
            {
            /// <summary>Fail with FileAlreadyExists.</summary>
            Fail = 0,
            /// <summary>Replace the existing file when the new one is saved.</summary>
            Overwrite = 1,
            }

        internal unsafe DgnDocument (Bentley.DgnPlatform.DgnDocument* native, [MarshalAs (UnmanagedType.U1)] bool owned)
            {
            m_native = native;
            }

        /// <summary>The document of a local file; null for an empty name. Whether the file exists shows when it is loaded.</summary>
        public static unsafe DgnDocument CreateForLocalFile (string fileName)
            {
            fixed (char* name = fileName)
                {
                Bentley.DgnPlatform.DgnDocument* native = Module1.DgnDocument_CreateForLocalFile (name);
                return null == native ? null : new DgnDocument (native, true);
                }
            }

        /// <summary>The document of an existing local file; null with FileNotFound when it doesn't exist.</summary>
        public static unsafe DgnDocument CreateFromFileName (out DgnFileStatus status, string fileName, string searchPath, int defFileId, FetchMode fetchMode, FetchOptions fetchOptions)
            {
            int nativeStatus;
            Bentley.DgnPlatform.DgnDocument* native;
            fixed (char* name = fileName)
                native = Module1.DgnDocument_CreateFromFileName (name, &nativeStatus);
            status = (DgnFileStatus)nativeStatus;
            return null == native ? null : new DgnDocument (native, true);
            }

        /// <summary>The document of a file to be created; null with FileAlreadyExists when it exists and option is Fail.</summary>
        public static unsafe DgnDocument CreateForNewFile (out DgnFileStatus status, string fileName, string searchPath, int defFileId, string defaultFileName, CreateOption option)
            {
            int nativeStatus;
            Bentley.DgnPlatform.DgnDocument* native;
            fixed (char* name = fileName)
                native = Module1.DgnDocument_CreateForNewFile (name, CreateOption.Fail == option, &nativeStatus);
            status = (DgnFileStatus)nativeStatus;
            return null == native ? null : new DgnDocument (native, true);
            }

        /// <summary>The full name of the document's file.</summary>
        public unsafe string FileName { get { return new string (Module1.DgnDocument_GetFileName (m_native)); } }

        unsafe void OnDispose ()
            {
            Module1.DgnDocument_Release (m_native);
            m_native = null;
            }

        void OnFinalize () { OnDispose (); }
        }
    }
