/*
 * Wraps a native list of available licenses behind a pointer and turns it into managed
 * AvailableLicenseItem objects on request. The pointer m_productListP is shared by the size query
 * and by GetAvailableLicenseList. That method asks Entitlibdll for the count, then fetches each
 * entry by index. Dispose sends cleanup to DisposeUnmanaged and suppresses finalization.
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
    ///<summary>
    /// This returns a list of all the available Licenses.
    ///</summary>

    public partial class AllAvailableLicenseList : IDisposable
        {
        private bool m_isDisposed;

        [System.Security.SecurityCritical]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2151:FieldsWithCriticalTypesShouldBeCriticalFxCopRule")]
        internal unsafe AvailableLicenseItemList* m_productListP;
        /// <summary>
        /// Backs Products; when it is non-null, GetAvailableLicenseList returns it instead of
        /// reading the native list.
        /// </summary>
        private List<AvailableLicenseItem> m_productList;

        public List<AvailableLicenseItem> Products
            {
            get { return m_productList; }
            private set { m_productList = value; }
            }

        internal unsafe AvailableLicenseItemList* GetAvailableLicenseListP()
            {
            return m_productListP;
            }

        /// <summary>
        /// Returns the cached list when present; otherwise it builds a new list from indices 0 to
        /// size-1. For example, a native size of 3 gives items 0, 1 and 2, and a size of 0 gives an
        /// empty list. The built list is not stored, so each call reads the native data again.
        /// </summary>
        internal unsafe List<AvailableLicenseItem> GetAvailableLicenseList()
            {
            if (m_productList != null)
                {
                return m_productList;
                }
            uint size = Entitlibdll.LicenseClient_GetAvailableLicensesListSize (m_productListP);
            List<AvailableLicenseItem> productList = new List<AvailableLicenseItem>(0);
            for (uint i = 0; i < size; i++)
                {
                productList.Add(this.GetAvailableLicenseInfoFromList((int)i));
                }
            return productList;
            }

        internal unsafe uint GetAvailableLicensesListSize()
            {
            return Entitlibdll.LicenseClient_GetAvailableLicensesListSize (m_productListP);
            } 


        /// <summary>
        /// A true argument routes to DisposeUnmanaged; false routes to Destruct.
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
            // Cleanup has already run, so the runtime need not call a finalizer for this object.
            GC.SuppressFinalize(this);
            }
        }
    }
