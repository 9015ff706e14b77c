// Stand-in for the native licence client library (its LicenseClient_* exports, linked into the mixed
// assembly and held by no part). There is no licence server here, so it always refuses: lists are empty,
// nothing is initialized and every call that would configure or grant something fails.
// Called members only.
namespace Bentley.SelectServer.ManagedClient
{
    // The native client's handles: opaque to managed code.
    internal struct ProductItemList { }
    internal struct AvailableLicenseItemList { }
    internal struct BatchLicenseInfoList { }
    internal struct PeekEntitlementInfoList { }
    internal struct FeatureUserDataMap { }
    internal struct ClientAttrStruct { }

    internal enum ARCHITECTURE { ARCH_X86, ARCH_X64 }

    internal enum PLATFORM_TYPE { }

    /// <summary>
    /// The native client's exports.
    /// </summary>
    internal static unsafe class Entitlibdll
    {
        /// <summary>Status of every refused call: the client was never initialized (no licence server).</summary>
        internal const int Refused = (int)StatusInt.CLIENT_UNINITIALIZED;

        internal static uint LicenseClient_GetProductListSize(ProductItemList* list) { return 0; }
        internal static uint LicenseClient_GetAvailableLicensesListSize(AvailableLicenseItemList* list) { return 0; }
        internal static uint LicenseClient_GetPeekListSize(PeekEntitlementInfoList* list) { return 0; }
        internal static uint LicenseClient_GetFeatureUserDataMapSize(FeatureUserDataMap* map) { return 0; }
        internal static int LicenseClient_SetArchitecture(ClientAttrStruct* attributes, ARCHITECTURE arch) { return Refused; }
        internal static int LicenseClient_SetPlatformType(ClientAttrStruct* attributes, PLATFORM_TYPE platformType) { return Refused; }

        // Lists and maps: a local list is created empty; the server's lists are refused.
        internal static int LicenseClient_InitProductList(ProductItemList** list) { *list = null; return 0; }
        internal static int LicenseClient_GetListOfProducts(ProductItemList** list) { *list = null; return Refused; }
        internal static void LicenseClient_FreeProductList(ProductItemList** list) { *list = null; }
        internal static void LicenseClient_FreeAvailableLicensesList(AvailableLicenseItemList** list) { *list = null; }
        internal static void LicenseClient_FreePeekList(PeekEntitlementInfoList** list) { *list = null; }
        internal static void LicenseClient_FreeFeatureList(void** list) { *list = null; }
        internal static void LicenseClient_FreeFeatureUserDataMap(FeatureUserDataMap** map) { *map = null; }
        internal static void LicenseClient_FreeClientAttributesStruct(ClientAttrStruct** attributes) { *attributes = null; }
        internal static int LicenseClient_GetFeatureListSize(void* list, int* size) { *size = 0; return 0; }

        // Reading an entry of an (always empty) list, or adding to one: refused.
        internal static int LicenseClient_GetProductInfoFromList(ProductItemList* list, int index, int* id, char* name, int nameSize, char* features, int featuresSize, char* version, int versionSize, int* status) { return Refused; }
        internal static int LicenseClient_GetAvailableLicenseInfoFromList(AvailableLicenseItemList* list, int index, int* id, char* name, int nameSize, char* features, int featuresSize, char* version, int versionSize, int* numAvailable) { return Refused; }
        internal static int LicenseClient_GetFeatureString(void* list, int index, char* feature, uint size) { return Refused; }
        internal static int LicenseClient_AddFeatureUserData(FeatureUserDataMap* map, char* key, char* value) { return Refused; }
        internal static int LicenseClient_GetClientAttributeKeys(ClientAttrStruct* attributes, char* keys, uint size) { return Refused; }
        internal static int LicenseClient_GetClientAttribute(ClientAttrStruct* attributes, char* name, char* value, uint valueSize, char* metadata, uint metadataSize) { return Refused; }
    }

    /// <summary>
    /// The same exports under the name the batch-licence list calls them by.
    /// </summary>
    internal static unsafe class NativeCalls
    {
        internal static uint LicenseClient_GetBatchStartListSize(BatchLicenseInfoList* list) { return 0; }
    }
}
