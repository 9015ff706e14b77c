using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Wrapper around a collection of ModelSignatures
    /// </summary>
    public class ModelSignatureCollection
        {
        /// <summary>
        /// Native peer that GetNativeP hands out unchanged; this class does not free or copy it.
        /// </summary>
        unsafe Bentley.DgnPlatform.ModelSignatureCollection*   m_native;

        /// <summary>
        /// Required function for WSG PInvoking the underlying DgnPlatform code
        /// </summary>
        public unsafe Bentley.DgnPlatform.ModelSignatureCollection* GetNativeP () { return m_native; }

        /// <summary>
        /// Constructs a ModelSignatureCollection from current model
        /// </summary>
        /// <param name="c">DgnModel to collect from</param>
        public ModelSignatureCollection (Bentley.DgnPlatformNET.DgnModel c)
            {
            }

        /// <summary>
        /// Wraps an existing native collection given by the caller.
        /// </summary>
        internal unsafe ModelSignatureCollection (Bentley.DgnPlatform.ModelSignatureCollection* peer)
            {
            }
        }
    }
