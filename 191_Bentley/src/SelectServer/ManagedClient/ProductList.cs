/*
 * Wraps a native product list pointer and builds managed Product objects from it on demand. The
 * constructor clears the managed cache, then calls Init with its flag. GetProductList and
 * GetProductListSize both query Entitlibdll through m_productListP. Dispose sends cleanup to
 * DisposeUnmanaged and suppresses finalization.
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
    public partial class ProductList : IDisposable
        {
        private bool m_isDisposed;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2151:FieldsWithCriticalTypesShouldBeCriticalFxCopRule")]
        [System.Security.SecurityCritical]
        internal unsafe ProductItemList* m_productListP;
        private List<Product> m_productList;

        public List<Product> Products
            {
            get { return m_productList; }
            private set { m_productList = value; }
            }
        internal unsafe ProductItemList* GetProductListP()
            {
            return m_productListP;
            }

        /// <summary>
        /// m_productList is set to null before Init, so the first GetProductList call reads the
        /// native list.
        /// </summary>
        internal ProductList([MarshalAs(UnmanagedType.U1)] bool initializeWithServerList)
            {
            m_productList = null;
            Init(initializeWithServerList);
            }

        /// <summary>
        /// Returns the cached list when set; otherwise it reads the native count, so 4 gives
        /// products 0 through 3. The new list is not stored back, so later calls read native data
        /// again.
        /// </summary>
        internal unsafe List<Product> GetProductList()
            {
            if (m_productList != null)
                {
                return m_productList;
                }
            uint size = Entitlibdll.LicenseClient_GetProductListSize(m_productListP);
            List<Product> productList = new List<Product>(0);
            for (uint i = 0; i < size; i++)
                {
                productList.Add(this.GetProductInfoFromList((int)i));
                }
            return productList;
            }

        /// <summary>
        /// Public count taken straight from the native list; it can differ from Products, which
        /// stays null unless the private setter assigns it.
        /// </summary>
        public unsafe uint GetProductListSize()
            {
            return Entitlibdll.LicenseClient_GetProductListSize (m_productListP);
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
            // Cleanup has run, so no finalizer call is needed for this object.
            GC.SuppressFinalize(this);
            }
        }
    }
