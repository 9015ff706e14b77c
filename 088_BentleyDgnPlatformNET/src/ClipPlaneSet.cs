using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET;
using Bentley.GeometryNET;

/// @cond BENTLEY_SDK_Internal
#pragma warning disable 0168

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// <para>
    /// Interface to hold a set of clipping planes and classify
    /// point or object locations as "in/on/out" of the set.
    /// </para>
    /// </summary>
    public partial class ClipPlaneSet : System.IDisposable
        {
        private unsafe Bentley.ClipPlaneSet* m_native;
        private object m_container;
        private unsafe ReleaseMarshaller* m_marshaller;

        internal unsafe Bentley.ClipPlaneSet* GetNativeP () { return m_native; }
        internal unsafe ClipPlaneSet (Bentley.ClipPlaneSet* peer, Object container)
            {
            m_native = peer;
            m_container = container;
            // Only an uncontained set gets a marshaller for its own release; a contained one
            // relies on its container.
            if (null == container)
                m_marshaller = Bentley.DgnPlatform.ManagedResourceMarshaller.CreateNativeResourceMarshaller ();
            else
                m_marshaller = null;
            }

        #region IDisposable

        /// <summary>
        /// Internal implementation of IDisposable
        /// </summary>
        /// <param name="disposing"></param>
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                unsafe
                    {
                    DisposeNative ();
                    }
                }
            else
                {
                unsafe
                    {
                    FinalizeNative ();
                    }
                }
            }

        /// <summary>
        /// Implementation of IDisposable
        /// </summary>
        public void Dispose ()
            {
            Dispose (true);
            // Finalization is not needed once Dispose has run.
            GC.SuppressFinalize (this);
            }
        #endregion
        }
    }

/// @endcond
