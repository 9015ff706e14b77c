/*
 * Wraps an untyped native feature list pointer and exposes its entries as strings. GetFeatureList
 * reads the native size, then fetches each string by index. Dispose hands cleanup to
 * DisposeUnmanaged and suppresses finalization.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace Bentley.SelectServer.ManagedClient
    {
    public partial class FeatureList : IDisposable
        {
        private bool m_isDisposed;
        /// <summary>
        /// Backs Features; when non-null, GetFeatureList returns it unchanged.
        /// </summary>
        private List<string> m_featureList;
        
        [System.Security.SecurityCritical]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2151:FieldsWithCriticalTypesShouldBeCriticalFxCopRule")]
        internal unsafe void* m_featureListP;

        public List<string> Features
            {
            get { return m_featureList; }
            private set { m_featureList = value; }
            }

        internal unsafe void* GetFeatureListP()
            {
            return m_featureListP;
            }

        /// <summary>
        /// Returns m_featureList when set; otherwise it reads indices 0 to size-1. For example, a
        /// size of 2 gives two strings and a size of 0 gives an empty list. The built list is not
        /// cached, so each call reads the native list again.
        /// </summary>
        internal List<string> GetFeatureList(int productId)
            {
            if (m_featureList != null)
                {
                return m_featureList;
                }
            uint size = this.GetFeatureListSize();
            List<string> featureList = new List<string>(0);
            for (uint i = 0; i < size; i++)
                {
                featureList.Add(this.GetFeatureString((int)i));
                }
            return featureList;
            }

        #region Dispose Support
        /// <summary>
        /// A true argument goes to DisposeUnmanaged; false goes to Destruct.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                {
                DisposeUnmanaged();
                }
            else
                {
                Destruct();
                }
            }

        public void Dispose()
            {
            Dispose(true);
            // Cleanup is done, so the runtime skips finalizing this object.
            GC.SuppressFinalize(this);
            }
        #endregion
        }
    }
