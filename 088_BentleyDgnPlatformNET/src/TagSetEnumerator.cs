using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// An enumerator for DgnFile tagsets.
    /// </summary>
    /// <remarks>
    /// NOTE - while the enumerator allocates unmanaged resources as it traverses the tagsets, 
    /// you should NOT directly instantiate this object. When you create a foreach loop,
    /// the collection's IEnumerable interface creates the enumerator for you. Once you have completed the loop,
    /// the collection's IDisposable interface will reset and release the unmanaged memory.
    /// 
    /// If you fail to release the handles and memory by either executing the loop to completion or calling Dispose, 
    /// your program may crash or your computer may slow down.
    /// </remarks>
    public partial class TagSetEnumerator : System.Collections.Generic.IEnumerator<TagSetElement>
        {
        private DgnFile m_designFile;
        /// <summary>
        /// The native iterator is allocated during traversal; Dispose, Reset and the finalizer all
        /// go through FreeUnmanaged.
        /// </summary>
        private unsafe TagSetEnumeratorImpl* m_native;
        private TagSetElement m_currentMember;

        /************************** private methods ****************************/
        void SetCurrentMember()
            {
            m_currentMember = GetMember();
            }
        /************************** constructor method ****************************/
        /// <summary>
        /// Constructor for a TagSetEnumerator
        ///  </summary>
        /// <param name="designFile">A opened DgnFile</param>
        internal TagSetEnumerator(DgnFile designFile)
            {
            // Only the file is stored; no native memory exists until the first MoveNext.
            m_designFile = designFile;
            }

        /************************** public methods ****************************/

        /// <summary>
        /// Advances to the next TagSetElement in the collection.
        /// </summary>
        /// <returns>True if there is another element, false if at the end</returns>
        /// <remarks>
        /// NOTE - once your foreach loop has completed, all unmanaged resources will be disposed of
        /// as part of the IEnumerable's IDisposable interface. If you calling MoveNext yourself, 
        /// you must call Dispose() once all elements have been returned,
        /// e.g. when it returns <c>false</c>. Otherwise resource allocation may grow endlessly.
        /// </remarks>
        public virtual bool MoveNext()
            {
            bool hasMoreElements = MoveNextInternal();
            // Current is refreshed even when the move fails, so after the last element it holds
            // whatever GetMember returns at the end.
            SetCurrentMember();
            return hasMoreElements;
            }
        /// <summary>
        /// Reset the enumerator to begin iterating again. Clears unmanaged resources.
        /// </summary>
        public virtual void Reset()
            {
            // Current is cleared first so it never refers to an element from the iterator being
            // freed.
            m_currentMember = null;
            FreeUnmanaged();
            }
        /// <summary>
        /// Get the current element.
        /// When you call MoveNext, this property will be set to the next element.
        /// </summary>
        object System.Collections.IEnumerator.Current
            {
            get { return m_currentMember; }
            }
        /// <summary>
        /// The current element.
        /// </summary>
        public virtual TagSetElement Current
            {
            get { return m_currentMember; }
            }
        #region IDisposable Members
        /// <summary>
        /// Clears allocated unmanaged resources.
        /// </summary>
        /// <param name="disposing">True when called from Dispose, false when called from the finalizer.</param>
        protected virtual void Dispose(bool disposing)
            {
            // Native memory is freed whether or not disposing is true, so the finalizer also
            // releases it.
            FreeUnmanaged();
            }

        /// <summary>
        /// Releases all resources used by this TagSetEnumerator.
        /// 
        /// Clears allocated unmanaged resources. 
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            // Once Dispose has freed the memory, the finalizer is skipped so it does not run
            // again.
            GC.SuppressFinalize(this);
            } // Dispose

        /// <summary>
        /// Releases unmanaged resources when the enumerator was not disposed.
        /// </summary>
        ~TagSetEnumerator()
            {
            Dispose(false);
            }
        
        #endregion // IDisposable Members
        } // TagSetEnumerator
    }
