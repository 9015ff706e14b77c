using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Wrapper around a collection of FileSignatures
    /// </summary>
    public class FileSignatureCollection
        {
        /// <summary>
        /// Native peer that GetNativeP hands out unchanged; this class does not free or copy it.
        /// </summary>
        unsafe Bentley.DgnPlatform.FileSignatureCollection*   m_native;

        /// <summary>
        /// Required function for WSG PInvoking the underlying DgnPlatform code
        /// </summary>
        public unsafe Bentley.DgnPlatform.FileSignatureCollection* GetNativeP () { return m_native; }

        /// <summary>
        /// Constructs a FileSignatureCollection from current file
        /// </summary>
        /// <param name="f">DgnFile to collect from</param>
        public FileSignatureCollection (Bentley.DgnPlatformNET.DgnFile f)
            {
            }

        /// <summary>
        /// Wraps an existing native collection given by the caller.
        /// </summary>
        internal unsafe FileSignatureCollection (Bentley.DgnPlatform.FileSignatureCollection* peer)
            {
            }
        }
    }
