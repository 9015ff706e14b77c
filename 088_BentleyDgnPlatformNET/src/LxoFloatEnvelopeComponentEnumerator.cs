using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Enumerator for traversing an LxoFloatEnvelopeComponentCollection.
    /// </summary>
	public partial class LxoFloatEnvelopeComponentEnumerator :System.Collections.Generic.IEnumerator<LxoFloatEnvelopeComponent>
        {
        /// <summary>
        /// Native collection being traversed; it is owned by the container, not by the enumerator.
        /// </summary>
        private unsafe Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* m_native;
        private LxoFloatEnvelopeComponentCollection m_container;
        /// <summary>
        /// Native iteration state. FreeImpl releases it on Reset and on Dispose.
        /// </summary>
        private unsafe LxoFECEnumeratorImpl* m_impl;
        /// <summary>
        /// Cached so Current is stable between MoveNext calls.
        /// </summary>
        private LxoFloatEnvelopeComponent m_currentMember;
        private void SetCurrentMember()
            {
            m_currentMember = GetMember();
            }

        internal unsafe LxoFloatEnvelopeComponentEnumerator (Bentley.DgnPlatform.LxoFloatEnvelopeComponentCollection* collection, LxoFloatEnvelopeComponentCollection container)
            {
            m_native = collection;
            m_container = container;
            }//Constructor

        ///<summary>Move to next item in the collection.
        // Items returned MAY BE COPIES, according to the rules of the generator property we are iterating over.
        // If you need to save the item, you can make a copy by using the item's Copy() method.</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext ()
            {
            // Current is refreshed even when this returns false, so after the end Current reflects
            // whatever GetMember gives for that state.
            bool __retval = this.MoveNextInternal ();
            SetCurrentMember ();
            return __retval;
            }//MoveNext


        /// <summary>
        /// Resets the enumerator to first element of the collection
        /// </summary>
        public virtual void Reset ()
            {
            // Clears Current before freeing the native state, so a stale member is not returned
            // after Reset.
            m_currentMember = null;
            // Frees the native iteration state; the next MoveNext starts from the first element
            // again.
            this.FreeImpl ();
            return ;
            }//Reset


        object System.Collections.IEnumerator.Current
            {
            get
                {
                return m_currentMember;
                }
            }//Current

        /// <summary>
        /// Current element in iteration
        /// </summary>
		public virtual LxoFloatEnvelopeComponent Current
            {
            get
                {
                return m_currentMember;
                }
            }//Current

        #region IDisposable Members
        private void __InternalDisposeNoChecks ()
            {
            this.FreeImpl ();
            }
        private void __InternalDispose ()
            {
            this.FreeImpl ();
            }
        /// <summary>
        ///  managed heap objects and unmanaged resources are both destroyed
        /// </summary>
        /// <param name = "disposing">If true, both managed heap objects and unmanaged resources are destroyed. If false, only unmanaged resources are destroyed.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            // Both paths only call FreeImpl, so the native iteration state is released whether or
            // not Dispose is called explicitly.
            if (disposing)
                __InternalDispose();
            else
                {
                __InternalDisposeNoChecks ();
                }//if disposing
            }//Dispose

        /// <summary>
        /// Public dispose method
        /// </summary>
        public void Dispose()
            {
            Dispose (true);
            // Nothing is left for a finalizer once the native state is freed.
            GC.SuppressFinalize (this);
            }//Dispose
        #endregion
        //  End IDisposable interfaces
        }//LxoFloatEnvelopeComponentEnumerator
}
