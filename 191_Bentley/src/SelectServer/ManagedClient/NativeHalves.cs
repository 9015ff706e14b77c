/*
 * The wrappers keep pointers into the native licence client's memory and reach it through
 * Entitlibdll calls. The readers hand the native call fixed-size stack buffers, pass the returned
 * status to NativeText.Check, and turn the filled buffers into managed strings and objects.
 * DisposeUnmanaged frees the native memory behind an m_isDisposed guard, and Destruct forwards to
 * it. BatchLicenseList instead clears its fields in two release methods.
 */
using System.Collections.Generic;

namespace Bentley.SelectServer.ManagedClient
{
    // The halves of the list and attribute wrappers that read and free the native client's memory.

    internal static unsafe class NativeText
    {
        /// <summary>
        /// Every text buffer is 1024 chars, which is 2 KB of stack. A product read allocates three
        /// of them, so each call uses 6 KB.
        /// </summary>
        internal const int BufferSize = 1024;

        internal static void Check(int status)
        {
            // Zero is success; any other status is cast to StatusInt and thrown as
            // LicenseClientException.
            if (status != 0)
                throw new LicenseClientException((StatusInt)status);
        }
    }

    public partial class ProductList
    {
        private unsafe void Init(bool initializeWithServerList)
        {
            // fixed pins this object while the native call gets the field's address. True fills
            // the list from the server; false calls InitProductList.
            fixed (ProductItemList** list = &m_productListP)
                NativeText.Check(initializeWithServerList ? Entitlibdll.LicenseClient_GetListOfProducts(list) : Entitlibdll.LicenseClient_InitProductList(list));
        }

        internal unsafe Product GetProductInfoFromList(int index)
        {
            int id, status;
            // new string(char*) stops at the first NUL, so each value ends where the native call
            // writes its terminator.
            char* name = stackalloc char[NativeText.BufferSize];
            char* features = stackalloc char[NativeText.BufferSize];
            char* version = stackalloc char[NativeText.BufferSize];
            // id and status come back through their addresses. A nonzero return throws before any
            // string is built.
            NativeText.Check(Entitlibdll.LicenseClient_GetProductInfoFromList(m_productListP, index, &id, name, NativeText.BufferSize, features, NativeText.BufferSize, version, NativeText.BufferSize, &status));
            return new Product(id, new string(name), new string(features), new string(version), status, null);
        }

        private unsafe void DisposeUnmanaged()
        {
            // A second call returns here once m_isDisposed is set, so the native free is not
            // repeated.
            if (m_isDisposed)
                return;
            fixed (ProductItemList** list = &m_productListP)
                Entitlibdll.LicenseClient_FreeProductList(list);
            m_isDisposed = true;
        }

        private void Destruct()
        {
            DisposeUnmanaged();
        }
    }

    public partial class AllAvailableLicenseList
    {
        internal unsafe AvailableLicenseItem GetAvailableLicenseInfoFromList(int index)
        {
            int id, numAvailable;
            char* name = stackalloc char[NativeText.BufferSize];
            char* features = stackalloc char[NativeText.BufferSize];
            char* version = stackalloc char[NativeText.BufferSize];
            // Uses the same buffer layout as the product read, with the available count in place
            // of the status.
            NativeText.Check(Entitlibdll.LicenseClient_GetAvailableLicenseInfoFromList(m_productListP, index, &id, name, NativeText.BufferSize, features, NativeText.BufferSize, version, NativeText.BufferSize, &numAvailable));
            return new AvailableLicenseItem(id, new string(name), new string(features), new string(version), numAvailable);
        }

        private unsafe void DisposeUnmanaged()
        {
            if (m_isDisposed)
                return;
            fixed (AvailableLicenseItemList** list = &m_productListP)
                Entitlibdll.LicenseClient_FreeAvailableLicensesList(list);
            m_isDisposed = true;
        }

        private void Destruct()
        {
            DisposeUnmanaged();
        }
    }

    public partial class PeekEntitlementList
    {
        private unsafe void DisposeUnmanaged()
        {
            if (m_isDisposed)
                return;
            // Both the peek list and the returned peek list are freed.
            fixed (PeekEntitlementInfoList** list = &m_peekListP)
                Entitlibdll.LicenseClient_FreePeekList(list);
            fixed (PeekEntitlementInfoList** list = &m_peekListReturnP)
                Entitlibdll.LicenseClient_FreePeekList(list);
            m_isDisposed = true;
        }

        private void Destruct()
        {
            DisposeUnmanaged();
        }
    }

    public partial class FeatureList
    {
        internal unsafe uint GetFeatureListSize()
        {
            int size;
            // The native size arrives as an int through its address and is returned as a uint.
            NativeText.Check(Entitlibdll.LicenseClient_GetFeatureListSize(m_featureListP, &size));
            return (uint)size;
        }

        internal unsafe string GetFeatureString(int index)
        {
            char* feature = stackalloc char[NativeText.BufferSize];
            NativeText.Check(Entitlibdll.LicenseClient_GetFeatureString(m_featureListP, index, feature, NativeText.BufferSize));
            return new string(feature);
        }

        private unsafe void DisposeUnmanaged()
        {
            if (m_isDisposed)
                return;
            // This field is an untyped pointer, so its address is pinned as void**.
            fixed (void** list = &m_featureListP)
                Entitlibdll.LicenseClient_FreeFeatureList(list);
            m_isDisposed = true;
        }

        private void Destruct()
        {
            DisposeUnmanaged();
        }
    }

    public partial class FeatureUserData
    {
        /// <summary>
        /// Adds one key and value to the native map.
        /// </summary>
        public unsafe void AddFeatureUserData(string key, string value)
        {
            // Pinning a string yields a pointer to its NUL-terminated characters, and a null
            // string yields a null pointer, which is what reaches the native map.
            fixed (char* k = key)
            fixed (char* v = value)
                NativeText.Check(Entitlibdll.LicenseClient_AddFeatureUserData(m_featureUserData, k, v));
        }

        private unsafe void DisposeUnmanaged()
        {
            if (m_isDisposed)
                return;
            fixed (FeatureUserDataMap** map = &m_featureUserData)
                Entitlibdll.LicenseClient_FreeFeatureUserDataMap(map);
            m_isDisposed = true;
        }

        private void Destruct()
        {
            DisposeUnmanaged();
        }
    }

    public partial class ClientAttributes
    {
        /// <summary>
        /// The native client lists the attribute names in one buffer, separated by ';'.
        /// </summary>
        internal unsafe IEnumerable<string> GetClientAttributeNames()
        {
            char* keys = stackalloc char[NativeText.BufferSize];
            NativeText.Check(Entitlibdll.LicenseClient_GetClientAttributeKeys(m_clientAttributesP, keys, NativeText.BufferSize));
            // Empty pieces are dropped, so "A;B;" gives A and B, and an empty buffer gives no
            // names.
            return new string(keys).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        internal unsafe ClientAttribute GetClientAttribute(string name)
        {
            char* value = stackalloc char[NativeText.BufferSize];
            char* metadata = stackalloc char[NativeText.BufferSize];
            // The name is pinned only for the call; the returned attribute keeps the managed name.
            fixed (char* n = name)
                NativeText.Check(Entitlibdll.LicenseClient_GetClientAttribute(m_clientAttributesP, n, value, NativeText.BufferSize, metadata, NativeText.BufferSize));
            return new ClientAttribute(name, new string(value), new string(metadata));
        }

        private unsafe void DisposeUnmanaged()
        {
            if (m_isDisposed)
                return;
            fixed (ClientAttrStruct** attributes = &m_clientAttributesP)
                Entitlibdll.LicenseClient_FreeClientAttributesStruct(attributes);
            m_isDisposed = true;
        }

        private void Destruct()
        {
            DisposeUnmanaged();
        }
    }

    public partial class BatchLicenseList
    {
        /// <summary>
        /// Release from Dispose(): the managed list and both native list handles go.
        /// </summary>
        private unsafe void Dispose__1_0()
        {
            // Once m_isDisposed is set, later calls return here without touching the fields.
            if (m_isDisposed)
                return;
            m_List = null;
            m_ListP = null;
            m_ListReturnP = null;
            m_isDisposed = true;
        }

        /// <summary>
        /// Release from finalization: only the native handles, other managed objects may be gone.
        /// </summary>
        private unsafe void Dispose_0_1()
        {
            // This also sets m_isDisposed, so a later Dispose__1_0 returns at its guard.
            m_ListP = null;
            m_ListReturnP = null;
            m_isDisposed = true;
        }
    }
}
