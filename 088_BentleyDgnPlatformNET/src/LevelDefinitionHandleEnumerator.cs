/*
 * Enumerates level definition handles through IEnumerator<LevelDefinitionHandle>, keeping a native
 * handle pointer and the LevelCache it belongs to. Both the generic and non-generic Current go
 * through GetMember, which wraps the native handle only while m_haveGoodHandle is set and returns
 * null otherwise. The native pointer is released once, by Dispose or the finalizer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public partial class LevelDefinitionHandleEnumerator : IEnumerator<LevelDefinitionHandle>
        {
        private LevelCache                m_levelCache;

        /// <summary>
        /// Reset clears only this flag; m_native and m_haveGoodHandle keep their values.
        /// </summary>
        private bool m_haveFirst;

        private unsafe LevelDefinitionHandleNative* m_native;

        private bool m_haveGoodHandle;

        /// <summary>
        /// The native pointer is cast to the platform handle type and passed with m_levelCache to
        /// WrapperHelper to build the managed handle.
        /// </summary>
        private unsafe LevelDefinitionHandle GetMember ()
            {
            return m_haveGoodHandle ?
                            WrapperHelper.ConvertLevelDefinitionHandleToManaged ((Bentley.DgnPlatform.LevelDefinitionHandle*) m_native, m_levelCache) : null;
            }

        public virtual void Reset ()
            {
            m_haveFirst = false;
            }

        #region IEnumerator<T> explicit implementation
        Object IEnumerator.Current
            {
            get
                { 
                return GetMember ();
                }
            }
        #endregion IEnumerator<T> explicit implementation

        public virtual LevelDefinitionHandle Current
            {
            get
                {
                return GetMember ();
                }
            }

        private unsafe void FinalizeNative ()
            {
            Helpers.Free ((void*) m_native);
            }

        ~LevelDefinitionHandleEnumerator ()
            {
            this.Dispose (false);
            }
        #region IDisposable Members
        /// <summary>
        /// Both branches free m_native with Helpers.Free; the null check makes repeated disposal a
        /// no-op.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (m_native == null)
                return;
            if (disposing)
                {
                Helpers.Free ((void*) m_native);
                }
            else
                {
                FinalizeNative ();
                }
            m_native = null;
            // Clearing this makes Current return null after disposal instead of wrapping a freed
            // pointer.
            m_haveGoodHandle = false;
            }

        public void  Dispose()
            {
            Dispose(true);
            // The finalizer is suppressed because the native memory has already been freed.
            System.GC.SuppressFinalize (this);
            }
        #endregion IDisposable Members
        }
    }
