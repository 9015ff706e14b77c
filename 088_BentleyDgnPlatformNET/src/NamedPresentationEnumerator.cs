using System;
using System.Collections.Generic;
using System.Collections;


namespace Bentley.DgnPlatformNET
    {
    #pragma warning disable 1591
    ///<summary>Provides a wrapper for NamedPresentationEnumerator </summary>
    public partial class NamedPresentationEnumerator : IEnumerator<NamedPresentation>
        {
        private DgnModelRef m_modelRef;
        private NamedPresentation m_currentMember;
        unsafe NamedPresentationEnumeratorImpl* m_native;

        private void SetCurrentMember()
            {
            m_currentMember = GetMember();
            }

        /// <summary>
        /// Only stores the model; no native iteration state is created here.
        /// </summary>
        public NamedPresentationEnumerator(DgnModelRef modelRef)
            {
            m_modelRef = modelRef;
            }

        /// <summary>
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>Returns true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
        public virtual Boolean MoveNext()
            {            
            Boolean retVal = MoveNextInternal();
            // Current is refreshed after every advance, including the one that returns false, so
            // it always reflects GetMember after the last move.
            SetCurrentMember();
            return retVal;
            }

        ///<summary>
        /// Returns the enumerator to the head of the list
        ///</summary>
        public virtual void Reset()        
            {            
            // Releases the native iteration state rather than rewinding it; Current is null until
            // the next MoveNext.
            m_currentMember = null;
            FreeUnmanaged();                        
            }
        
        Object IEnumerator.Current    
            {        
            // Null before the first MoveNext and after Reset.
            get { return m_currentMember; }
            }

        /// <summary>
        /// The current value of the iterator
        /// </summary>
        public virtual NamedPresentation Current
            {        
            get { return m_currentMember; }
            }

            #region IDisposable Members

        unsafe void UnmanagedDispose()
            {            
            FreeUnmanaged();            
            }
        

        /// <summary>
        /// Implements the Disposable Pattern to clean up unmanaged resources held by this object and frees up memory.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
            {
            // Both branches end in FreeUnmanaged, so explicit disposal and finalization release
            // the same native state.
            if (disposing)
                {
                FreeUnmanaged();
                }
            else
                {
                UnmanagedDispose();
                }
            }

        ///<summary>
        /// Destroys the current instance of the Enumerator and frees memory.
        ///</summary>
        public void Dispose()
            {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            }

        #endregion


        } // End NamedPresentationEnumerator public class 
    #pragma warning restore 1591
    } // End namespace
