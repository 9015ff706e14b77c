/*
 * Enumerates the text snippets of a DgnFile. DgnTextSnippetCollection hands out a new
 * DgnTextSnippetIterator for its file on every enumeration. The iterator caches the current
 * snippet in m_currentMember and refreshes it after each MoveNext. Reset and disposal both release
 * the iterator's native state through FreeUnmanaged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;
    using Bentley.GeometryNET;
    using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    public partial class DgnTextSnippetIterator : IEnumerator<DgnTextSnippet>
        {
        private DgnFile m_dgnFile;
        private unsafe Bentley.DgnPlatformNET.DgnTextSnippetIteratorImpl* m_nativeSnippetIter;
        private DgnTextSnippet m_currentMember = null;

        private void SetCurrentMember ()
            {
            this.m_currentMember = this.GetMember();
            }

        internal DgnTextSnippetIterator(DgnFile dgnFile) 
            {
            m_dgnFile = dgnFile;
            }

        private void ReleaseOnDispose ()
            {
            this.FreeUnmanaged();
            }

        private void ReleaseOnFinalize ()
            {
            this.FreeUnmanaged();
            }

        #region IDisposable Members
        /// <summary>
        /// Disposal and finalization take different helper methods here, but both end in
        /// FreeUnmanaged.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)]bool disposing)
            {
            if (disposing)
                {
                ReleaseOnDispose();
                }
            else
                {
                ReleaseOnFinalize();
                }    
            }
        public void Dispose()
            {
            Dispose (true);
            GC.SuppressFinalize(this);
            }
        #endregion

        object System.Collections.IEnumerator.Current
            {
            get { return this.m_currentMember; }
            }

        public virtual DgnTextSnippet Current 
            {
            get { return this.m_currentMember; }
            }
        
        /// <summary>
        /// GetMember runs after every advance, including one that returns false. Current only reads
        /// the cached value, so it is null before the first MoveNext.
        /// </summary>
        public virtual Boolean MoveNext()
            {
            Boolean result = this.MoveNextInternal();

            this.m_currentMember = this.GetMember();
            return result;
            }
        
        /// <summary>
        /// Clears the cached member before freeing native state, so Current reads null until the
        /// next MoveNext.
        /// </summary>
        public virtual void Reset()
            {
            this.m_currentMember = null;
            this.FreeUnmanaged();
            }
        }

    public class DgnTextSnippetCollection : IEnumerable<DgnTextSnippet>
        {
        private DgnFile m_dgnFile;

        public DgnTextSnippetCollection(DgnFile dgnFile)
            {
            m_dgnFile = dgnFile;
            }
            
        public IEnumerator<DgnTextSnippet> GetEnumerator()
            {
            return new DgnTextSnippetIterator(m_dgnFile);
            }

        /// <summary>
        /// Non-generic enumeration goes through this virtual method. An override changes only that
        /// path, while the generic GetEnumerator stays as written.
        /// </summary>
        virtual public IEnumerator RawGetEnumerator() 
            {
            return GetEnumerator ();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }
        }
    }
