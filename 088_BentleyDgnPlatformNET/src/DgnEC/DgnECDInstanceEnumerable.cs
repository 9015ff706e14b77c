/*
 * Wraps one enumerator, built once from a model and a query, and hands that same object out
 * through the generic and the non-generic enumeration paths. Disposing this wrapper disposes that
 * enumerator. The dispose path does only that; the non-disposing path also logs an error first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.EC.Persistence.Query;

namespace Bentley.DgnPlatformNET.DgnEC
{
    public class DgnECDInstanceEnumerable : IEnumerable<DgnECDInstance>, System.IDisposable
    {
        /// <summary>
        /// Created in the constructor and returned by every GetEnumerator path, so all callers get
        /// the same object rather than a fresh enumerator.
        /// </summary>
        DgnECDInstanceEnumerator m_instanceEnumerator;
        void DisposeNativeResources([MarshalAs(UnmanagedType.U1)] bool calledFromFinalizer)
        {
            if (calledFromFinalizer)
            {
                Log.Logger.error("Someone failed to call Dispose()/delete on a DgnECDInstanceEnumerable!");
                }
            IDisposable disposable = m_instanceEnumerator;
            if (disposable != null)
                disposable.Dispose();
        }

        internal DgnECDInstanceEnumerable(DgnModel dgnModel, ECQuery query)
        {
            m_instanceEnumerator = new DgnECDInstanceEnumerator(dgnModel, query);
        }
            #region IEnumerable<DgnECDInstance> Members

        
        IEnumerator<DgnECDInstance> IEnumerable<DgnECDInstance>.GetEnumerator()
        {
            return m_instanceEnumerator;
        }

        #endregion // IEnumerable<DgnECDInstance> Members

        #region IEnumerable Members

            /// <summary>
            /// Calls the public virtual GetEnumerator, so an override of it also changes what
            /// non-generic callers receive.
            /// </summary>
            public virtual IEnumerator RawGetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Goes through RawGetEnumerator, so overriding either virtual method changes the
        /// non-generic path.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.RawGetEnumerator();
        }

        public virtual IEnumerator<DgnECDInstance> GetEnumerator()
        {
            return m_instanceEnumerator;
        }

        #endregion // IEnumerable Members

        #region IDisposable Members

        void ReleaseOnFinalize()
        {
            Log.Logger.error("Someone failed to call Dispose()/delete on a DgnECDInstanceEnumerable!");
            IDisposable disposable = m_instanceEnumerator;
            if (disposable != null)
                disposable.Dispose();
        }

        void ReleaseOnDispose()
        {
            IDisposable disposable = m_instanceEnumerator;
            if (disposable != null)
                disposable.Dispose();
        }

        /// <summary>
        /// Dispose() passes true; any other caller passing false gets the logged error before the
        /// enumerator is disposed.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                ReleaseOnDispose();
            else
                ReleaseOnFinalize();
        }

        public void Dispose()
        {
            Dispose(true);
            // Runs after the release, so the runtime will not call a finalizer for an object that
            // was already disposed explicitly.
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable Members
    }
}
