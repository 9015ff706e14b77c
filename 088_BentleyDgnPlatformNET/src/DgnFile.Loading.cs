using System;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Opening and creating design files, and their models: a DgnFile is made for a document (Create), loaded
    /// (LoadDgnFile), and its models are loaded by id or created by name.
    /// </summary>
    public unsafe partial class DgnFile
        {
        /// <summary>The wrapper that DgnFileMapAppData_Ensure registered for this native file, or null.</summary>
        internal static DgnFile FindManagedDgnFile (DgnPlatform.DgnFile* nativeDgnFile)
            {
            IntPtr handle = Module1.DgnFileMapAppData_Find (nativeDgnFile);
            return IntPtr.Zero == handle ? null : GCHandle.FromIntPtr (handle).Target as DgnFile;
            }

        /// <summary>A file for the document, not yet loaded; the owner holds one reference until it is disposed.</summary>
        public static DgnFileOwner Create (DgnDocument document, DgnFileOpenMode openMode)
            {
            DgnPlatform.DgnFile* native = Module1.DgnFile_Create (DgnDocument.GetNativeDgnDocumentP (document, false), (int)openMode);
            return null == native ? null : new DgnFileOwner (GetManagedDgnFile (native));
            }

        /// <summary>
        /// Reads the file (a new document's file is created with one default model). FileNotFound or
        /// UnrecognizedFormat when it can't be read; openForWriteStatus is Error then.
        /// </summary>
        public DgnFileStatus LoadDgnFile (out StatusInt openForWriteStatus)
            {
            int loadStatus;
            Module1.DgnFile_Load (GetDgnFileP (), &loadStatus);
            openForWriteStatus = 0 == loadStatus ? StatusInt.Success : StatusInt.Error;
            return (DgnFileStatus)loadStatus;
            }

        /// <summary>The model of that id; null with errorDetails NotFound when the file has none.</summary>
        public DgnModel LoadRootModelById (out StatusInt errorDetails, ModelId modelId, [MarshalAs (UnmanagedType.U1)] bool fillCache, [MarshalAs (UnmanagedType.U1)] bool loadRefs, [MarshalAs (UnmanagedType.U1)] bool processAffected)
            {
            int status;
            DgnPlatform.DgnModel* native = Module1.DgnFile_LoadRootModelById (GetDgnFileP (), modelId.m_modelId, &status);
            errorDetails = new StatusInt (status);
            return null == native ? null : DgnModel.GetManagedDgnModel (native);
            }

        /// <summary>Adds a model of that name; null with DuplicateModelName when the file has one.</summary>
        public DgnModel CreateNewModel (out DgnModelStatus error, string name, [MarshalAs (UnmanagedType.U1)] bool is3D)
            {
            int status;
            DgnPlatform.DgnModel* native;
            fixed (char* modelName = name)
                native = Module1.DgnFile_CreateNewModel (GetDgnFileP (), modelName, is3D, &status);
            error = (DgnModelStatus)status;
            return null == native ? null : DgnModel.GetManagedDgnModel (native);
            }

        /// <summary>The full name of the file.</summary>
        public string GetFileName () { return new string (Module1.DgnFile_GetFileName (GetDgnFileP ())); }
        }
    }
