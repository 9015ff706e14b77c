/*
 * Wraps a native text part ID pointer for managed use. The public constructor initializes from a
 * native peer and a container object. GetNativeITextPartIdP and GetNativeP hand that pointer back
 * for native calls. Dispose sends explicit disposal to DtorNoFree and finalization to
 * NativeDispose, and explicit disposal then suppresses finalization.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Contains an opaque ID that refers to a textstring in/of a text element.
    /// </summary>	
    public partial class TextPartId : IDisposable
    {
        unsafe private ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Container given at construction; holding it keeps that object reachable for as long as
        /// this ID lives.
        /// </summary>
        private object m_container;

        unsafe protected Bentley.DgnPlatform.ITextPartId* m_native;

        public unsafe TextPartId(Bentley.DgnPlatform.ITextPartId* peer, object container)
        {
            InitializeFromPeer (peer, container);
        }

        /// <summary>
        /// Leaves m_native null; the field is protected, so a derived class can assign it.
        /// </summary>
        protected TextPartId() { }

        internal unsafe static Bentley.DgnPlatform.ITextPartId* GetNativeITextPartIdP(TextPartId managed, [MarshalAs(UnmanagedType.U1)] bool allowNull)
        {
            // A null managed gives a null pointer only when allowNull is true. Otherwise reading
            // managed.m_native throws NullReferenceException.
            if (null == managed && allowNull)
                return null;

            return managed.m_native;
        }

        public unsafe Bentley.DgnPlatform.ITextPartId* GetNativeP()
        {
            return this.m_native;
        }
        
        [HandleProcessCorruptedStateExceptionsAttribute]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DtorNoFree();
            }
            else
            {
                this.NativeDispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
