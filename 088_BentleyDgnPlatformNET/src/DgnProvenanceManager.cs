using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    namespace Provenance
        {
        /// <summary>
        /// This objects track provenance data for a file. For the most part, the data is in XML format under object "PaperSpace". Design files 
        /// can only have file provenance. 
        /// </summary>
        public partial class DgnProvenanceManager : IDisposable
            {
            /// <summary>
            /// Pointer to the native provenance manager. Each property below queries it live, so
            /// values are not cached.
            /// </summary>
            unsafe Bentley.DgnPlatform.ProvenanceManager* m_native;
            /// <summary>
            /// Marshaller kept beside the native pointer and not read in this file.
            /// </summary>
            unsafe ReleaseMarshaller* m_marshaller;

            unsafe internal Bentley.DgnPlatform.ProvenanceManager* GetNativeP ()
                {
                return m_native;
                }

            /// <summary>
            /// Returns the rot provenance.
            /// </summary>
            public unsafe DgnProvenanceFile RootFileProvenance
                {get {return new DgnProvenanceFile (Bentley.DgnPlatformNET.Module1.goz(m_native));}}
            /// <summary>
            /// Returns the file provenenance count.
            /// </summary>
            public unsafe int FileProvenanceCount
                {get {return Bentley.DgnPlatformNET.Module1.gox(m_native);}}
            /// <summary>
            /// Returns the embedded provenenance count.
            /// </summary>
            public unsafe int EmbeddedProvenanceCount
                {get {return Bentley.DgnPlatformNET.Module1.gov(m_native);}}
            /// <summary>
            /// Determines if any of the embedded provenance exists.
            /// </summary>
            public unsafe bool IsEmbeddedProvenanceExist
                   {
                   // The engine returns a single-byte boolean, so it is marshalled as U1.
                   [return:MarshalAs(UnmanagedType.U1)]
                   get {return Bentley.DgnPlatformNET.Module1.gou(m_native);}
                   }

           //<summary>
		   //The native version of the Dispose method
		   //</summary>
		   //@param disposing True if user called Dispose(), false if .NET garbage collector called Finalize().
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
           //<summary>
           //Disposes of this object's unmanaged resources
           //</summary>
           public void Dispose ()
              {
              Dispose (true);
              // Stops a second release of the native manager by the finalizer.
              GC.SuppressFinalize (this);
              }
           }

        }
    }
