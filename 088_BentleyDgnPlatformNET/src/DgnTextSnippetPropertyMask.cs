/*
 * Wraps a native text snippet property mask pointer, which GetNativeP exposes for native calls.
 * Disposal follows the IDisposable pattern: Dispose() calls Dispose(true), which passes the flag
 * to Disposing, and then suppresses finalization.
 */
using System;
using Bentley.DgnPlatformNET;
using Bentley.GeometryNET;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnTextSnippetPropertyMask : IDisposable
        {
        private unsafe Bentley.DgnPlatform.DgnTextSnippetPropertyMask* m_nativePropMask;
        private unsafe Bentley.Interop.MarshalingNative.ReleaseMarshaller* m_marshaller;

        public unsafe Bentley.DgnPlatform.DgnTextSnippetPropertyMask* GetNativeP ()
            {
            return m_nativePropMask;
            }

        #region IDisposable Members
        /// <summary>
        /// Explicit disposal and finalization differ only in the flag handed to Disposing.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
            if (disposing)
                {
                Disposing(true);
                }
            else
                {
                Disposing(false);
                }    
            }
        public void Dispose()
            {
            Dispose (true);
            GC.SuppressFinalize(this);
            }
        #endregion
        }
    }
