/*
 * Wraps one Windows Installer patch, identified by its GUID, and answers questions about it.
 * Per-product state and display name come from the installer API. Other metadata comes from
 * opening the cached local .msp package through MsiDatabase and reading its MsiPatchMetadata
 * table. The name, the local package path and per-product installed state are cached in fields
 * after a successful lookup. Every metadata read first needs GetPatchLocalPath to resolve, and
 * Classification turns the Classification metadata string into an enum by matching prefixes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MSIINSTALLCONTEXT = Bentley.QueryWindowsInstaller.PatchInstallContext;

namespace Bentley.QueryWindowsInstaller
    {
    public sealed class Patch
        {
        /// <summary>
        /// These prefixes are compared case-insensitively with StartsWith in
        /// GetClassificationFromString, so extra trailing text in the metadata still matches.
        /// </summary>
        private const string Classification_CriticalUpdate = "Critical Update";
        private const string Classification_Hotfix = "Hotfix";
        private const string Classification_SecurityUpdate = "Security Update";
        private const string Classification_SecurityRollup = "Security Rollup";
        private const string Classification_ServicePack = "Service Pack";
        private const string Classification_Update = "Update";
        private const string Classification_UpdateRollup = "Update Rollup";

        private string _patchGuid;

        private string _name;

        /// <summary>
        /// Keyed by product code and created on first use. Only lookups whose API call succeeded
        /// are stored, so a failed query is retried on the next call.
        /// </summary>
        private Dictionary<string, bool> _isPatchInstalled;

        private string _patchLocalPath;
        public string PatchGuid
            {
            get { return _patchGuid; }
            }

        /// <summary>
        /// Starts as ServicePack and is overwritten each time the Classification property is read.
        /// </summary>
        private Classfication _classification = Classfication.ServicePack;

        public Patch(string patchGuid)
            {
            _patchGuid = patchGuid;
            }

        /// <summary>
        /// Get the name of the patch. This property is non-localized compare to the name
        /// retreive from the avaiable product caption. This caption is localized string
        /// </summary>
        /// <returns></returns>
        public string GetName()
            {
            // Only a non-empty name is cached. A patch with no DisplayName metadata reopens its
            // package on every call.
            if (!string.IsNullOrEmpty (_name))
                return _name;

            // For Bentley bundle, ResourceName is sufficient
            // For third part vendor who doens't supply ResourceName, display name is needed
            string result = GetPatchMetadata ("DisplayName");

            _name = result;
            return _name;
            }

        /// <summary>
        /// Get the display name of the patch as applied to the given product.
        /// Falls back to GetName() if it cannot be retrieved.
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public string GetName(string productCode)
            {
            StringBuilder lpValueBufName = new StringBuilder(256);
            // The length starts at 0, so the first call usually fails with 234 (more data) and
            // reports the needed length without the terminator.
            uint pcchValueBuf = 0;
            uint status = MsiInterop.MsiGetPatchInfoEx(_patchGuid, productCode, null, 
                (uint)MSIINSTALLCONTEXT.MSIINSTALLCONTEXT_MACHINE, "DisplayName", lpValueBufName, ref pcchValueBuf);
            if (status == 234)
            {
                // The pre-increment adds room for the terminating null. For example, a
                // 30-character name comes back as 30, and the buffer becomes 31 before the second
                // call.
                lpValueBufName.Capacity = (int)++pcchValueBuf;
                status = MsiInterop.MsiGetPatchInfoEx(_patchGuid, productCode, null,
                (uint)MSIINSTALLCONTEXT.MSIINSTALLCONTEXT_MACHINE, "DisplayName", lpValueBufName, ref pcchValueBuf);
            }
            if (status == 0)
            {
                return lpValueBufName.ToString();
            }
            // Any other failure, such as the patch not being applied to this product, falls back
            // to the DisplayName from the patch package metadata.
            return GetName();
        }

        public bool IsPatchInstalled(string productCode)
            {
            if (null == _isPatchInstalled)
                _isPatchInstalled = new Dictionary<string, bool>();

            bool result = false;

            // A cached answer is returned directly. Dictionary lookup throws if productCode is
            // null.
            if (_isPatchInstalled.TryGetValue (productCode, out result))
                return result;
            
            // A 40-character buffer is enough for the short State value, so no resize step is used
            // here.
            StringBuilder lpValueBuf = new StringBuilder (40);
            uint pcchValueBuf = (uint)lpValueBuf.Capacity;
            // Only the per-machine installation context is queried, so a patch applied only in a
            // per-user context is not reported as installed.
            uint status = MsiInterop.MsiGetPatchInfoEx (_patchGuid, productCode, null, (uint)MSIINSTALLCONTEXT.MSIINSTALLCONTEXT_MACHINE, "State", lpValueBuf, ref pcchValueBuf);
            if (status == 0)
                {
                string resultString = lpValueBuf.ToString();
                // Only the exact string "1" counts as installed. Any other state, or a failed
                // call, gives false.
                result = resultString == "1";
                _isPatchInstalled[productCode] = result;
                }

            return result;
            }

        public bool IsPatchInstalled(MsiProduct product)
            {
            return IsPatchInstalled (product.ProductCode);
            }

        private string GetPatchLocalPath()
            {
            if (!string.IsNullOrEmpty (_patchLocalPath))
                return _patchLocalPath;

            StringBuilder lpValueBufName = new StringBuilder (256);
            uint pcchValueBuf = 0;
            // This uses the same zero-length probe and resize as GetName(productCode), but asks
            // for the patch's cached package path without naming a product.
            uint status = MsiInterop.MsiGetPatchInfo (_patchGuid, "LocalPackage", lpValueBufName, ref pcchValueBuf);
            if (status == 234)
                {
                lpValueBufName.Capacity = (int)++pcchValueBuf;
                status = MsiInterop.MsiGetPatchInfo (_patchGuid, "LocalPackage", lpValueBufName, ref pcchValueBuf);
                }

            if (status == 0)
                {
                // The path is cached only on success. On failure the field stays null, which
                // callers treat as empty through IsNullOrEmpty.
                _patchLocalPath = lpValueBufName.ToString();
                }

            return _patchLocalPath;
            }

        public string GetPatchMetadata (string propertyName)
            {
            // Without a cached local package there is nothing to open, so the result is an empty
            // string.
            if (string.IsNullOrEmpty (GetPatchLocalPath()))
                return string.Empty;

            // Property names never contain quotes; refuse anything that would alter the query
            if (null != propertyName && propertyName.IndexOf ('\'') >= 0)
                return string.Empty;

            try
                {
                // The database is opened in patch-file mode. If the file is missing, MsiDatabase
                // does not throw; it stays invalid, OpenView returns null, and the method falls
                // through to an empty string.
                MsiDatabase database = new MsiDatabase (GetPatchLocalPath(), MsiDatbaseMode.MSIDBOPENPATCHFILE);
                MsiHandle view = database.OpenExecuteView (string.Format ("SELECT `Value` FROM `MsiPatchMetadata` WHERE `Property`='{0}'", propertyName));

                if (null != view)
                    {
                    // Only one record expected
                    MsiRecord record = database.Fetch (view);
                    // Fetch returns null when no row matched, which also ends in an empty string.
                    if (null != record)
                        {
                        string value = record.GetString (1);
                        record.Close ();
                        view.Close ();
                        return value;
                        }

                    view.Close ();
                    }
                }
            catch
                {
                // Don't handle errors in this method
                }

            // An empty string covers every failure here: a missing row, a failed view or a caught
            // exception.
            return string.Empty;
            }

        public string GetBentleyMetadata (string propertyName)
            {
            if (string.IsNullOrEmpty (GetPatchLocalPath()))
                return string.Empty;

            // Property names never contain quotes; refuse anything that would alter the query
            if (null != propertyName && propertyName.IndexOf ('\'') >= 0)
                return string.Empty;

            try
                {
                MsiDatabase database = new MsiDatabase (GetPatchLocalPath(), MsiDatbaseMode.MSIDBOPENPATCHFILE);
                // This is the same lookup as GetPatchMetadata, except that only rows with the
                // fixed Company value shown in the query can match.
                MsiHandle view = database.OpenExecuteView (string.Format ("SELECT `Value` FROM `MsiPatchMetadata` WHERE `Property`='{0}' AND `Company`='Bentley'", propertyName));

                if (null != view)
                    {
                    // Only one record expected
                    MsiRecord record = database.Fetch (view);
                    if (null != record)
                        {
                        string value = record.GetString (1);
                        record.Close ();
                        view.Close ();
                        return value;
                        }

                    view.Close ();
                    }
                }
            catch
                {
                // Don't handle errors in this method
                }

            return string.Empty;
            }

        // Get patch version from the location administrative image (.msp file)
        public string GetPatchVersion()
            {
            // The value is read through GetBentleyMetadata, so a PatchVersion row with any other
            // Company value is ignored.
            return GetBentleyMetadata ("PatchVersion");
            }


        public Classfication Classification
            {
            get
                {
                // The package is reopened and the value re-read on every get. A missing or empty
                // value maps to ServicePack.
                _classification = GetClassificationFromString (GetPatchMetadata ("Classification"));

                return _classification;
                }
            }

        /// <summary>
        /// Checks run top to bottom and the first match wins. An empty name, or one that matches no
        /// prefix, gives ServicePack.
        /// </summary>
        public static Classfication GetClassificationFromString(string classificationName)
            {
            if (string.IsNullOrEmpty(classificationName))
                {
                return Classfication.ServicePack;
                }
            if (classificationName.StartsWith(Classification_CriticalUpdate, StringComparison.InvariantCultureIgnoreCase))
                {
                return Classfication.CriticalUpdate;
                }
            else if (classificationName.StartsWith(Classification_Hotfix, StringComparison.InvariantCultureIgnoreCase))
                {
                return Classfication.Hotfix;
                }
            else if (classificationName.StartsWith(Classification_SecurityUpdate, StringComparison.InvariantCultureIgnoreCase))
                {
                return Classfication.SecurityUpdate;
                }
            else if (classificationName.StartsWith(Classification_SecurityRollup, StringComparison.InvariantCultureIgnoreCase))
                {
                return Classfication.SecurityRollup;
                }
            else if (classificationName.StartsWith(Classification_ServicePack, StringComparison.InvariantCultureIgnoreCase))
                {
                return Classfication.ServicePack;
                }
            else if (classificationName.StartsWith(Classification_UpdateRollup, StringComparison.InvariantCultureIgnoreCase))
                {
                return Classfication.UpdateRollup;
                }
            else if (classificationName.StartsWith(Classification_Update, StringComparison.InvariantCultureIgnoreCase))
                {
                return Classfication.Update;
                }

            // Unrecognized classification text falls back to the same default as empty input.
            return Classfication.ServicePack;
            }
        }
    }
