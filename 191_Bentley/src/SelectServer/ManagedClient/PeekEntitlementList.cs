/*
 * Wraps two native peek entitlement list pointers and the managed PeekInfo list kept beside them.
 * Internal getters expose the two pointers, and the size query reads m_peekListP through
 * Entitlibdll. Dispose passes cleanup to DisposeUnmanaged and suppresses finalization.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Microsoft.Win32.SafeHandles;
using System.Runtime.ConstrainedExecution;

namespace Bentley.SelectServer.ManagedClient
    {
    public partial class PeekEntitlementList : IDisposable
        {
        private bool m_isDisposed;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2151:FieldsWithCriticalTypesShouldBeCriticalFxCopRule")]
        [System.Security.SecurityCritical]
        internal unsafe PeekEntitlementInfoList* m_peekListP;

        /// <summary>
        /// A second native list pointer, separate from m_peekListP; GetPeekEntitlementListP returns
        /// it.
        /// </summary>
        internal unsafe PeekEntitlementInfoList* m_peekListReturnP;

        /// <summary>
        /// Backs PeekInfoList; readers get null until the private setter assigns it.
        /// </summary>
        private List<PeekInfo> m_peekList;

        public List<PeekInfo> PeekInfoList
            {
            get { return m_peekList; }
            private set { m_peekList = value; }
            }

        internal unsafe PeekEntitlementInfoList* GetPeekEntitlementListP()
            {
            return m_peekListReturnP;
            }

        internal unsafe PeekEntitlementInfoList* GetPeekEntitlementReturnListP()
            {
            return m_peekListP;
            }

        /// <summary>
        /// Counts entries in the list at m_peekListP, not m_peekListReturnP.
        /// </summary>
        internal unsafe uint GetPeekEntitlementListSize()
            {
            return Entitlibdll.LicenseClient_GetPeekListSize (m_peekListP);
            } 


        /// <summary>
        /// A true argument calls DisposeUnmanaged; false calls Destruct.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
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
            GC.SuppressFinalize(this);
            }
        }
    }
