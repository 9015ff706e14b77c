/*
 * Answers questions about what is installed on the machine, using the Windows Installer API
 * (msi.dll through MsiInterop) for MSI products and the HKLM Uninstall registry key for bundles.
 * MSI products are found by enumerating by component or by upgrade code, and each product code
 * becomes an MsiProduct. Bundles are found by scanning the Uninstall subkeys for a
 * BundleUpgradeCode and a BundleProviderKey. The three patching checks search the MSI side, the
 * bundle side or both, depending on TargetType, and treat language 1033 as 0 on both sides before
 * comparing. The enums give the update client's names the same numeric values, and the static
 * _lastError is the only shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Text;

namespace Bentley.QueryWindowsInstaller
    {
#pragma warning disable 1591 // disable missing documentation messages for public declarations

    /// <summary>
    /// Both MsiProduct and BundleProduct are handed out through this interface by GetProduct. The
    /// bool getters with out parameters report whether the value could be read, and the callers in
    /// this file skip a product when they return false.
    /// </summary>
    public interface IProduct
        {
        string GetUpgradeCode ();
        string GetName ();
        bool GetVersion (out Version version);
        /// <summary>
        /// IsUpdateApplicable reads this version instead of GetVersion when the classification is
        /// ServicePack.
        /// </summary>
        bool GetRTMVersion (out Version rtmVersion);
        bool GetServicePackLevel (out Int32 servicePack);
        bool IsWin64 ();
        /// <summary>
        /// Callers here map 1033 to 0 on both sides before comparing, so 1033 and 0 count as the
        /// same language.
        /// </summary>
        uint GetLanguage ();
        TargetType GetProductType ();
        IEnumerable <IProduct> GetChildren ();
        IEnumerable <IProduct> GetParents ();
        object GetProperty (ProductPropertyEx propertyType);
        }
    /// <summary>
    /// Only three distinct values exist: 0, 1 and 2. Every alias below shares one of them, so the
    /// update client's names and these names compare equal as values. Calling ToString on an
    /// aliased value may return any one of the names that share it.
    /// </summary>
    public enum TargetType
        {
        TARGETTYPE_NONE,
        TARGETTYPE_MSI,
        TARGETTYPE_BUNDLE,
        // The names the update client gives the same kinds.
        NONE = TARGETTYPE_NONE,
        None = TARGETTYPE_NONE,
        NA = TARGETTYPE_NONE,
        MSI = TARGETTYPE_MSI,
        MsiProduct = TARGETTYPE_MSI,
        Product = TARGETTYPE_MSI,
        BUNDLE = TARGETTYPE_BUNDLE,
        BundleProduct = TARGETTYPE_BUNDLE,
        /// <summary>
        /// Patch has the bundle value, so a Patch target is searched only on the bundle side by the
        /// checking methods.
        /// </summary>
        Patch = TARGETTYPE_BUNDLE,
        /// <summary>
        /// Undefined equals NONE. The checking methods then search both the MSI and bundle sides,
        /// but GetProduct returns null for it.
        /// </summary>
        Undefined = TARGETTYPE_NONE
        }

    /// <summary>
    /// There is a single value, 0. Both aliases resolve to it, so any of the three names selects
    /// the icon in GetProperty.
    /// </summary>
    public enum ProductPropertyEx
        {
        PRODUCT_ICON,
        // The names the update client gives the icon.
        IconUri = PRODUCT_ICON,
        MsiExecIcon = PRODUCT_ICON
        }

    /// <summary>
    /// Numbering starts at 1, so default(Classfication) is 0, which matches no named member. Each
    /// following member is one higher, as its trailing comment shows.
    /// </summary>
    public enum Classfication
        {
        CriticalUpdate = 1,  //Identifier - Critical Update, Value - 1
        Hotfix,  //Identifier - Hotfix, Value - 2
        SecurityRollup,  //Identifier - Security Rollup, Value - 3
        SecurityUpdate,  //Identifier - Security Update, Value - 4
        ServicePack,  //Identifier - Service Pack, Value - 5
        Update,  //Identifier - Update, Value - 6
        UpdateRollup,  //Identifier - Update Rollup, Value - 7
        // The names the update client gives them.
        CLASSIFICATION_CRITICALUPDATE = CriticalUpdate,
        CLASSIFICATION_SECURITY_UPDATE = SecurityUpdate,
        CLASSIFICATION_UPDATE = Update,
        }

    /// <summary>
    /// The members take 0, 1 and 2 by position, as their comments note.
    /// </summary>
    public enum Result
        {
        SUCCESS, // 0
        FAIL,    // 1
        SUCCES_RESTART_REQUIRED // 2
        }

    /// <summary>
    /// CORE is 0, and each following member is one higher, up to ADDON at 3.
    /// </summary>
    public enum BundleTypes
        {
        CORE = 0,
        LANGUAGE_PACK,
        PATCH,
        ADDON
        }

    /// <summary>
    /// The first five members take 0 through 4 by position. The patch-file mode is set to 32
    /// explicitly and does not follow that sequence.
    /// </summary>
    public enum MsiDatbaseMode
        {
        MSIDBOPENREADONLY,
        MSIDBOPENTRANSACT,
        MSIDBOPENDIRECT,
        MSIDBOPENCREATE,
        MSIDBOPENCREATEDIRECT,
        MSIDBOPENPATCHFILE = 32
        }

    /// <summary>
    /// The non-zero values are distinct powers of two, so they can be combined as flags. NONE is 0.
    /// </summary>
    internal enum PatchInstallContext
        {
        MSIINSTALLCONTEXT_NONE = 0,
        MSIINSTALLCONTEXT_USERMANAGED = 1,
        MSIINSTALLCONTEXT_USERUNMANAGED = 2,
        MSIINSTALLCONTEXT_MACHINE = 4
        }

    /// <summary>
    /// These are distinct powers of two, so several states can be OR-ed into one mask. INVALID is
    /// 0.
    /// </summary>
    internal enum PatchInstallState
        {
        MSIPATCHSTATE_INVALID = 0,
        MSIPATCHSTATE_APPLIED = 1,
        MSIPATCHSTATE_SUPERSEDED = 2,
        MSIPATCHSTATE_OBSOLETED = 4,
        MSIPATCHSTATE_REGISTERED = 8
        }

    /// <summary>
    /// These match the public InstallState values. ADVERTISED and REMOVED are both 1, so a value of
    /// 1 cannot tell them apart.
    /// </summary>
    internal enum ProductInstallState
        {
        INSTALLSTATE_NOTUSED    = -7,
        INSTALLSTATE_BADCONFIG  = -6,
        INSTALLSTATE_INCOMPLETE = -5,
        INSTALLSTATE_SOURCEABSENT = -4,
        INSTALLSTATE_MOREDATA   = -3,
        INSTALLSTATE_INVALIDARG = -2,
        INSTALLSTATE_UNKNOWN    = -1,
        INSTALLSTATE_BROKEN     =  0,
        INSTALLSTATE_ADVERTISED =  1,
        INSTALLSTATE_REMOVED    =  1,
        INSTALLSTATE_ABSENT     =  2,
        INSTALLSTATE_LOCAL      =  3,
        INSTALLSTATE_SOURCE     =  4,
        INSTALLSTATE_DEFAULT    =  5,
        }

#pragma warning restore 1591 // restore missing documentation messages

    /// <summary>
    /// Class that is used to query product information 
    /// that is stored in WindowsInstaller database.
    /// </summary>
    public sealed class QueryWindowsInstaller
        {
        #region Constants

        /// <summary>
        /// These are compared against codes returned by unmanaged calls. The methods here test only
        /// ERROR_SUCCESS and ERROR_NOMORE_ITEMS.
        /// </summary>
        internal const long ERROR_SUCCESS = 0;
        internal const long ERROR_NOMORE_ITEMS = 259;
        internal const long ERROR_MORE_DATA = 234;
        internal const long ERROR_BAD_CONFIGURATION = 1610;
        internal const long ERROR_INVALID_PARAMETERS = 87;
        internal const long ERROR_NOT_ENOUGH_MEMORY = 8;
        internal const long ERROR_UKNOWN_COMPONENT = 160;
        /// <summary>
        /// The path is relative to HKEY_LOCAL_MACHINE. GetAllBundles opens it under whichever
        /// registry view the caller passes.
        /// </summary>
        internal static readonly String UNINSTALL_REGISTRY_KEY = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
        #endregion
        #region Enums

        /// <summary>
        /// MSI Install States
        /// </summary>
        public enum InstallState
            {
            // Constants for bad parameters or internal errors
            INSTALLSTATE_NOTUSED    = -7,  // component disabled
            INSTALLSTATE_BADCONFIG  = -6,  // configuration data corrupt
            INSTALLSTATE_INCOMPLETE = -5,  // installation incomplete
            INSTALLSTATE_SOURCEABSENT = -4,  // source path unavailable
            INSTALLSTATE_MOREDATA   = -3,  // return buffer overflow
            INSTALLSTATE_INVALIDARG = -2,  // invalid function argument
            INSTALLSTATE_UNKNOWN    = -1,  // unrecognized product or feature
            // Constants for valid install states
            INSTALLSTATE_BROKEN     =  0,  // broken installation
            /// <summary>
            /// This shares the value 1 with ADVERTISED, so a returned 1 reads as either name.
            /// </summary>
            INSTALLSTATE_ADVERTISED =  1,  // advertised feature
            INSTALLSTATE_REMOVED    =  1,  // component being removed (action state, not settable)
            INSTALLSTATE_ABSENT     =  2,  // uninstalled (or action state absent but clients remain)
            /// <summary>
            /// This is the only state for which GetComponentPath fills in keyPathObj.
            /// </summary>
            INSTALLSTATE_LOCAL      =  3,  // installed on local drive
            INSTALLSTATE_SOURCE     =  4,  // install on source drive
            INSTALLSTATE_DEFAULT    =  5,  // use default install state
            }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the last error that was returned by an underlying unamanaged API call.
        /// 0 indicates success.
        /// </summary>
        public static long LastError
            {
            get
                {
                return _lastError;
                }
            }

        /// <summary>
        /// A single static field is shared by every caller and thread, and only GetComponentClients
        /// writes it. It keeps the code that ended the last enumeration. After a complete run that
        /// is ERROR_NOMORE_ITEMS (259) rather than 0, and the same is true when msi.dll is absent.
        /// </summary>
        private static long _lastError = 0;
        #endregion

        #region Public bootstrapper methods



        /// <summary>
        /// Retrives all products that contain a given component 
        /// </summary>
        /// <param name="componentGuid">component GUID</param>
        /// <returns>Collection of MSI product codes string</returns>
        public static ICollection<MsiProduct> GetComponentClients (String componentGuid)
            {
            // Only clients that report IsInstalled are kept, so the list can be shorter than the
            // number of codes enumerated.
            List<MsiProduct> clients = new List<MsiProduct> ();

            // The loop has no upper bound. It ends only when the enumeration returns a non-zero
            // code, and the index moves forward by one each round.
            for(uint i = 0; ; i++)
                {
                // A braced GUID product code is 38 characters, so 40 leaves room for the
                // terminator. A fresh buffer is made on each round.
                StringBuilder productCode = new StringBuilder (40);

                UInt32 clientRet;
                // Off Windows there is no msi.dll, so no product is installed.
                try { clientRet = MsiInterop.MsiEnumClients (componentGuid, i, productCode); }
                catch (DllNotFoundException) { clientRet = (UInt32)ERROR_NOMORE_ITEMS; }

                // Zero is ERROR_SUCCESS, meaning the buffer now holds the i-th client's product
                // code.
                if (clientRet == 0)
                    {
                    MsiProduct p = new MsiProduct (productCode.ToString ());

                    if (p.IsInstalled)
                        {
                        clients.Add (p);
                        }
                    }
                else
                    {
                    // Any non-zero code, whether it is the normal end or a real error, is stored
                    // and stops the loop. Nothing is thrown, so a failure partway through returns
                    // the clients collected so far.
                    _lastError = clientRet;
                    break;
                    }
                }

            return clients;
            }
        #endregion Public bootstrapper methods

        #region Public Patching companion methods
        /// <summary>
        /// Retrieves all Bundles installed on the system.
        /// </summary>
        /// <param name="registryView">Registry 32/64 view for accessing registry</param>
        /// <returns>retrieves all Windows Installer Bundles that are installed on this system</returns>
        public static ICollection<BundleProduct> GetAllBundles (RegistryView registryView)
            {
            List<BundleProduct> bundles = new List<BundleProduct> ();

            // Failing to open either key is swallowed. A null key then yields an empty list
            // instead of an exception.
            RegistryKey bundlekey = null;

            try
                {
                // registryView chooses between the 32-bit and 64-bit views of HKLM. The other
                // methods here always pass Registry32.
                var rootKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, registryView);
                bundlekey = rootKey.OpenSubKey (QueryWindowsInstaller.UNINSTALL_REGISTRY_KEY);
                }
            catch { }

            if (bundlekey == null)
                return bundles;

            try
                {
                if (bundlekey.SubKeyCount > 0)
                    {
                    foreach (string bundleProductCode in bundlekey.GetSubKeyNames ())
                        {
                        // A subkey that cannot be opened is skipped, and the scan continues with
                        // the next name.
                        RegistryKey patchkey = null;
                        try
                            {
                            patchkey = bundlekey.OpenSubKey (bundleProductCode);
                            }
                        catch
                            {
                            continue;
                            }

                        if (patchkey != null)
                            {
                            // preliminary: is this a bundle? check the upgradecode to verify this is really a bundle
                            string[] upgradecodes = patchkey.GetValue ("BundleUpgradeCode") as string[];
                            // The value is read as a multi-string. A value stored as any other
                            // type becomes null through the cast and the entry is skipped. Only
                            // the first entry is used, with whitespace trimmed, so ["  {A}  "]
                            // gives "{A}".
                            if (upgradecodes != null && upgradecodes.Count () != 0)
                                {
                                var upgradeCode = upgradecodes [0].Trim ();
                                if (!string.IsNullOrEmpty (upgradeCode))
                                    {
                                    // An entry with an upgrade code but no non-empty provider key
                                    // is not treated as a bundle. Every added BundleProduct
                                    // therefore has a non-empty upgrade code and provider key.
                                    var providerKey = patchkey.GetValue ("BundleProviderKey") as string;
                                    if (!string.IsNullOrEmpty (providerKey))
                                        bundles.Add (new BundleProduct (upgradeCode, providerKey));
                                    }
                                }
                            }
                        }
                    }
                }
            catch { }

            return bundles;
            }

        /// <summary>
        /// Merges foundList into existingList, skipping any bundle whose provider key is already
        /// present. Keys are compared after ToUpperInvariant, so "abc" and "ABC" count as
        /// duplicates and only the first one is kept. Duplicates inside foundList itself are caught
        /// as well, because each added key goes into keyList. If either list is null, nothing
        /// happens.
        /// </summary>
        private static void AddBundleProducts (List<BundleProduct> existingList, IEnumerable<BundleProduct> foundList)
            {
            if (existingList == null || foundList == null)
                return;

            // The key list is built once up front and then grows alongside existingList. Contains
            // is a linear search, so the cost rises with both list sizes.
            var keyList = existingList.ConvertAll (new Converter<BundleProduct, string>
                (delegate (BundleProduct b) { return b.BundleProviderKey.ToUpperInvariant (); }));

            foreach (var bp in foundList)
                {
                if (!keyList.Contains (bp.BundleProviderKey.ToUpperInvariant ()))
                    {
                    keyList.Add (bp.BundleProviderKey.ToUpperInvariant ());
                    existingList.Add (bp);
                    }
                }
            }

        /// <summary>
        /// Retrieves all Bentley Bundles installed on the system
        /// </summary>
        /// <param name="bundleTagName">optional name to filter only bundles containing that tag</param>
        /// <returns>Bentley Bundles</returns>
        public static ICollection<BundleProduct> GetBentleyBundles (string bundleTagName)
            {
            // Only the 32-bit registry view is scanned. Because the list starts empty, the merge
            // only drops provider-key duplicates among the bundles that pass IsBentleyBundle for
            // the given tag.
            List<BundleProduct> bundles = new List<BundleProduct> ();

            AddBundleProducts (bundles, GetAllBundles (RegistryView.Registry32).Where (b => b.IsBentleyBundle(bundleTagName)));

            return bundles;
            }

        /// <summary>
        /// Gets the bundle provider key from the bundle upgrade code
        /// </summary>
        /// <param name="bundleUpgradeCode"></param>
        /// <returns></returns>
        internal static string GetBundleProviderKey (string bundleUpgradeCode)
            {
            // GetAllBundles runs once, and Where filters its list lazily. The match uses string
            // ==, so it is exact and case-sensitive. When several bundles share the code, the
            // first in subkey enumeration order wins. If there is no match, the result is null.
            var bundles = GetAllBundles (RegistryView.Registry32).Where (b => b.BundleUpgradeCode == bundleUpgradeCode);
            if (bundles.Count () < 1)
                return null;

            return bundles.First ().BundleProviderKey;
            }


        /// <summary>
        /// Wraps MSIGetComponentPath API
        /// </summary>
        /// <param name="productCode"></param>
        /// <param name="componentCode"></param>
        /// <param name="keyPathObj"></param>
        /// <returns></returns>
        internal static InstallState GetComponentPath (string productCode, string componentCode, out object keyPathObj)
            {
            // The 2048-character buffer and its size are passed together, and the size goes by ref
            // so the API can report the length it needed or wrote. Unlike the enumerators, this
            // call does not catch DllNotFoundException, so a missing msi.dll propagates to the
            // caller.
            StringBuilder keyPathBuffer = new StringBuilder (2048);
            UInt32 kPBuffSize = 2048;
            Int32 keyPathRetNum = MsiInterop.MsiGetComponentPath (productCode, componentCode, keyPathBuffer, ref kPBuffSize);
            // The raw integer is cast directly, so a value with no matching name still comes back
            // as an InstallState.
            InstallState keyPathRet = (InstallState)keyPathRetNum;

            // Only a local install produces a key path that is turned into an object through
            // ComponentKeyPathTypes. Every other state leaves keyPathObj null.
            if (keyPathRet == InstallState.INSTALLSTATE_LOCAL)
                {
                var keyPathStr = keyPathBuffer.ToString ();
                keyPathObj = ComponentKeyPathTypes.KeyPathTypes.GetObject (keyPathStr);
                }
            else
                keyPathObj = null;

            return keyPathRet;
            }
        #endregion Public Patching companion methods

        #region Public Patching methods

        /// <summary>
        /// Gets the related products for the upgradeCode
        /// </summary>
        /// <param name="upgradeCode"></param>
        /// <returns></returns>
        public static IEnumerable<MsiProduct> GetRelatedProducts (String upgradeCode)
            {
            // One buffer is reused across rounds. Each yielded MsiProduct receives its own string
            // through ToString, so later overwrites of the buffer do not affect products already
            // returned.
            StringBuilder productCode = new StringBuilder (40);

            // This is an iterator, so nothing runs until the caller enumerates. Each new
            // enumeration starts again at index 0 and calls msi.dll afresh. The 0 passed to the
            // API is its reserved argument.
            for(uint i = 0; ; i++)
                {
                UInt32 relatedProductRet;
                // Off Windows there is no msi.dll, so no product is installed.
                try { relatedProductRet = MsiInterop.MsiEnumRelatedProducts (upgradeCode, 0, i, productCode); }
                catch (DllNotFoundException) { relatedProductRet = (UInt32)ERROR_NOMORE_ITEMS; }

                // ERROR_NOMORE_ITEMS ends the sequence quietly, and a missing msi.dll produces an
                // empty sequence. Any other failure code throws during enumeration, which the
                // callers here catch.
                if (relatedProductRet == QueryWindowsInstaller.ERROR_NOMORE_ITEMS)
                    yield break;

                if (relatedProductRet == QueryWindowsInstaller.ERROR_SUCCESS)
                    yield return new MsiProduct (productCode.ToString ());
                else
                    throw new Exception (string.Format ("Failed to find product with error code {0})", relatedProductRet));
                }
            }

        /// <summary>
        /// PatchBundle specific, check if upgradeCode, version is installed and language is for current language
        /// </summary>
        /// <param name="upgradeCode"></param>
        /// <param name="version"></param>
        /// <param name="language"></param>
        /// <param name="targetType">type of target, MSI, BUNDLE, or NONE</param>
        /// <returns></returns>
        public static bool IsUpgradeInstalled (String upgradeCode, Version version, uint language, TargetType targetType = TargetType.TARGETTYPE_NONE)
            {
            // The requested language gets the same 1033-to-0 mapping as each product's. A request
            // for 1033 therefore matches a product reporting 0 or 1033, while other languages must
            // match exactly.
            if (language == 1033)
                {
                // convert all neutral codes to 0
                language = 0;
                }

            // For NONE, the MSI side is tried first and then the bundle side. The first match
            // returns true.
            if (targetType == TargetType.TARGETTYPE_NONE || targetType == TargetType.TARGETTYPE_MSI)
                {
                // Any exception, including one thrown while enumerating related products, abandons
                // the MSI side. The method then continues with the bundle check, or returns false
                // if only MSI was requested.
                try
                    {
                    IEnumerable<MsiProduct> relatedProducts = QueryWindowsInstaller.GetRelatedProducts (upgradeCode);

                    foreach (MsiProduct product in relatedProducts)
                        {


                        Version productVersion;
                        // A product whose version cannot be read is skipped instead of failing the
                        // whole check.
                        if (!product.GetVersion (out productVersion))
                            continue;

                        uint lang = product.GetLanguage ();
                        if (lang == 1033)
                            {
                            // convert all neutral codes to 0
                            lang = 0;
                            }

                        if (lang == language)
                            {
                            if (productVersion >= version)
                                return true;
                            }

                        }
                    }
                catch { }
                }
            // might not have an upgrade code for the bundle...
            if (targetType == TargetType.TARGETTYPE_NONE || targetType == TargetType.TARGETTYPE_BUNDLE)
                {
                try
                    {
                    var bundles = QueryWindowsInstaller.GetAllBundles (RegistryView.Registry32);
                    if (bundles != null)
                        {
                        foreach (var b in bundles)
                            {
                            // Here the requested upgrade code must start with the bundle's code,
                            // ignoring case. The other two checks test the opposite direction.
                            // GetAllBundles never returns an empty bundle code, so this prefix
                            // test cannot match every bundle.
                            if(upgradeCode.StartsWith(b.BundleUpgradeCode, StringComparison.InvariantCultureIgnoreCase))
                                {
                                Version productVersion;
                                if (!b.GetVersion (out productVersion))
                                    continue;

                                uint lang = b.GetLanguage ();
                                if (lang == 1033)
                                    {
                                    // convert all neutral codes to 0
                                    lang = 0;
                                    }

                                if (lang == language)
                                    {
                                    if (productVersion >= version)
                                        return true;
                                    }

                                }
                            }
                        }
                    }
                catch { }
                }

            // False is returned when nothing matched, or when every searched side failed and its
            // exception was swallowed.
            return false;
            }

        /// <summary>
        /// PatchBundle specific check if update upgradeCode, version, language, classification and target version
        /// </summary>
        /// <param name="upgradeCode"></param>
        /// <param name="version"></param>
        /// <param name="language"></param>
        /// <param name="targetVersion"></param>
        /// <param name="classification"></param>
        /// <param name="targetType">type of target, MSI, BUNDLE, or NONE</param>
        /// <returns></returns>
        public static bool IsUpdateApplicable (String upgradeCode, Version version, uint language, Version targetVersion, Classfication classification, TargetType targetType = TargetType.TARGETTYPE_NONE)
            {
            // The same 1033-to-0 language mapping as in IsUpgradeInstalled is applied here. This
            // check compares against targetVersion and does not read the version parameter.
            if (language == 1033)
                {
                // convert all neutral codes to 0
                language = 0;
                }

            if (targetType == TargetType.TARGETTYPE_NONE || targetType == TargetType.TARGETTYPE_MSI)
                {
                try
                    {
                    IEnumerable<MsiProduct> relatedProducts = QueryWindowsInstaller.GetRelatedProducts (upgradeCode);
                    // The loop stops at the first product in the requested language whose version
                    // could be read. The RTM version is used for ServicePack and the current
                    // version for every other classification.
                    Version validVersion = null;
                    foreach (MsiProduct product in relatedProducts)
                        {
                        uint lang = product.GetLanguage ();
                        if (lang == 1033)
                            {
                            // convert all neutral codes to 0
                            lang = 0;
                            }

                        if (language == lang)
                            {
                            // If the RTM version cannot be read, the loop moves on to the next
                            // product. If no product breaks the loop, validVersion holds whatever
                            // the last out assignment left, or null if no product matched the
                            // language.
                            if (classification == Classfication.ServicePack)
                                {
                                if (!product.GetRTMVersion (out validVersion))
                                    continue;

                                break;
                                }
                            else
                                {
                                if (product.GetVersion (out validVersion))
                                    {
                                    break;
                                    }
                                }
                            }


                        }

                    if (validVersion == targetVersion)
                        return true;
                    }
                catch { }
                }

            if (targetType == TargetType.TARGETTYPE_NONE || targetType == TargetType.TARGETTYPE_BUNDLE)
                {
                try
                    {
                    var bundles = QueryWindowsInstaller.GetAllBundles (RegistryView.Registry32);
                    if (bundles != null)
                        {
                        // The bundle side keeps its own result. A mismatch on the MSI side
                        // therefore does not affect this comparison.
                        Version validVersion = null;
                        foreach (var b in bundles)
                            {
                            // The bundle's upgrade code must start with the requested code,
                            // ignoring case. For example, a requested "{AB" matches a bundle
                            // "{AB12}".
                            if (b.BundleUpgradeCode.StartsWith (upgradeCode, StringComparison.InvariantCultureIgnoreCase))
                                {
                                uint lang = b.GetLanguage ();
                                if (lang == 1033)
                                    {
                                    // convert all neutral codes to 0
                                    lang = 0;
                                    }

                                if (language == lang)
                                    {
                                    if (classification == Classfication.ServicePack)
                                        {
                                        if (!b.GetRTMVersion (out validVersion))
                                            continue;

                                        break;
                                        }
                                    else
                                        {
                                        if (b.GetVersion (out validVersion))
                                            {
                                            break;
                                            }
                                        }
                                    }
                                }
                            }

                        // This uses the same value comparison and the same null-equals-null
                        // outcome as on the MSI side.
                        if (validVersion == targetVersion)
                            return true;
                        }
                    }
                catch { }
                }

            return false;
            }


        /// <summary>
        /// query if an update, upgradecode, version, language, classification are installed
        /// </summary>
        /// <param name="upgradeCode"></param>
        /// <param name="version"></param>
        /// <param name="language"></param>
        /// <param name="classification"></param>
        /// <param name="targetType">type of target, MSI, BUNDLE, or NONE</param>
        /// <returns></returns>
        public static bool IsUpdateInstalled (String upgradeCode, Version version, uint language, Classfication classification, TargetType targetType = TargetType.TARGETTYPE_NONE)
            {
            // The same 1033-to-0 language mapping is applied. A match requires a patch or patch
            // bundle with the requested classification whose version is at least the requested
            // one.
            if (language == 1033)
                {
                // convert all neutral codes to 0
                language = 0;
                }

            if (targetType == TargetType.TARGETTYPE_NONE || targetType == TargetType.TARGETTYPE_MSI)
                {
                try
                    {
                    IEnumerable<MsiProduct> relatedProducts = QueryWindowsInstaller.GetRelatedProducts (upgradeCode);

                    foreach (MsiProduct product in relatedProducts)
                        {
                        // Patches are fetched before the language test, so they are read even for
                        // products in another language. A null result skips the product.
                        IEnumerable<Patch> patches = product.GetPatches ();

                        uint lang = product.GetLanguage ();
                        if (lang == 1033)
                            {
                            // convert all neutral codes to 0
                            lang = 0;
                            }

                        if (language == lang && patches != null)
                            {
                            foreach (var patch in patches)
                                {
                                if (classification == patch.Classification)
                                    {
                                    string patchvers = patch.GetPatchVersion ();

                                    try
                                        {
                                        Version pVersion = new Version (patchvers);
                                        if (pVersion >= version)
                                            return true;
                                        }
                                    catch { }
                                    }
                                }
                            }
                        }
                    }
                catch { }
                }

            if (targetType == TargetType.TARGETTYPE_NONE || targetType == TargetType.TARGETTYPE_BUNDLE)
                {
                try
                    {
                    var bundles = QueryWindowsInstaller.GetAllBundles (RegistryView.Registry32);
                    if (bundles != null)
                        {
                        foreach (var b in bundles)
                            {
                            // This uses the same prefix rule as IsUpdateApplicable: the bundle's
                            // code must start with the requested one.
                            if (b.BundleUpgradeCode.StartsWith (upgradeCode, StringComparison.InvariantCultureIgnoreCase))
                                {
                                uint lang = b.GetLanguage ();
                                if (lang == 1033)
                                    {
                                    // convert all neutral codes to 0
                                    lang = 0;
                                    }

                                if (lang == language)
                                    {
                                    var patchBundles = b.GetPatchBundles ();
                                    if (patchBundles != null)
                                        {
                                        foreach (var pb in patchBundles)
                                            {
                                            Version pbVersion;
                                            // The conditions short-circuit left to right. A patch
                                            // bundle whose version cannot be read is rejected
                                            // before its classification is looked at.
                                            if (pb.GetVersion (out pbVersion) && pb.GetClassification () == classification && pbVersion>=version)
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                catch { }
                }

            return false;
            }
        #endregion Public Patching methods

        #region Public General Managed Methods

        /// <summary>
        /// Gets a paritcular product
        /// </summary>
        /// <param name="upgradeCode"></param>
        /// <param name="productType"></param>
        /// <returns></returns>
        public static IProduct GetProduct (String upgradeCode, TargetType productType)
            {
            // NONE, and each alias that shares its value, returns null immediately.
            IProduct product = null;

            if (productType == TargetType.TARGETTYPE_NONE)
                return null;

            if (productType == TargetType.TARGETTYPE_BUNDLE)
                {
                try
                    {
                    // A bundle is built straight from the upgrade code. If construction throws,
                    // the exception is swallowed and null is returned, because the MSI branch
                    // below runs only for the MSI type.
                    BundleProduct b = new BundleProduct (upgradeCode);
                    product = b;
                    }
                catch { }
                }

            if (product != null)
                return product;

            if (productType == TargetType.TARGETTYPE_MSI)
                {
                try
                    {
                    IEnumerable<MsiProduct> relatedProducts = GetRelatedProducts (upgradeCode);

                    if (relatedProducts != null)
                        {
                        // Count enumerates the iterator, and ToList enumerates it again. Each pass
                        // restarts the msi.dll enumeration at index 0. The first related product
                        // in that order is returned.
                        if (relatedProducts.Count () >= 1)
                            {
                            product = relatedProducts.ToList ()[0];
                            }
                        }
                    }
                catch { }
                }

            // Null is returned when no product was found, when the type was NONE, or when the
            // lookup threw.
            return product;
            }

        #endregion Public Managed Methods
        }

    }
