/*
 * Steps through a native light-map collection and exposes each entry as a LightMap. MoveNext
 * advances a native cursor and then refreshes m_currentMember, which both Current properties
 * return. Reset clears that member and frees the native cursor state, and Dispose frees it as
 * well.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Enumerator for a lighting map collection.
    /// </summary>
    public partial class LightMapEnumerator : System.Collections.Generic.IEnumerator<LightMap>
        {
        #region Private Members
        private unsafe global::Bentley.DgnPlatform.LightMapCollection* /*LightMapCollectionP*/ m_native;
        private LightMapCollection m_container;
        private unsafe LightMapEnumeratorImpl* m_impl;

        #endregion
        #region Private Methods
        private void SetCurrentMember ()
            {
            // The member is cached here, so reading Current makes no native call.
            m_currentMember =  this.GetMember();
            }

        #endregion
        #region Private Members
        private LightMap m_currentMember;
        #endregion

        #region Public Properties, Methods, etc.
        internal unsafe LightMapEnumerator (global::Bentley.DgnPlatform.LightMapCollection* collection, LightMapCollection container)
            {
            this.m_native = collection;
            this.m_container = container;
            }

        [return: MarshalAs (UnmanagedType.U1)]
        public virtual Boolean MoveNext ()
            {
            Boolean retValue = MoveNextInternal();
            // This refresh also runs when MoveNext returns false, so read Current only after a
            // true result.
            SetCurrentMember();
            return retValue;
            }

        public virtual void Reset ()
            {
            // The cached member is dropped before native state is freed, so Current returns null
            // until the next MoveNext.
            this.m_currentMember = null;
            FreeImpl();
            }

        object System.Collections.IEnumerator.Current { get { return this.m_currentMember; } }
        public virtual LightMap Current { get { return this.m_currentMember; } }

        private void DestroyImpl()
            {
            FreeImpl();
            }

        private void FinalizeImpl()
            {
            FreeImpl();
            }

        // Make sure we free the native memory if there is still some allocated.
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // The explicit path and the finalizer path both end in FreeImpl.
            if (disposing)
                this.DestroyImpl();
            else
                this.FinalizeImpl();
            }

        public void Dispose ()
            {
            Dispose(true);
            // Finalization is suppressed because FreeImpl has already run through Dispose(true).
            System.GC.SuppressFinalize(this);
            }
        #endregion
        }
    }
