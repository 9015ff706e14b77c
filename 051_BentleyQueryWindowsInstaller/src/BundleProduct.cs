using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// A Burn bundle, known by its provider key: its values are read from its entry under the
    /// uninstall key (32-bit view), its kind and language from its bundle tag, and its children
    /// from the dependents registered on its provider key.
    /// </summary>
    public class BundleProduct : IProduct
        {
        private readonly string m_upgradeCode;
        private readonly string m_providerKey;

        /// <summary>
        /// The installed bundle of that upgrade code; throws when there is none.
        /// </summary>
        public BundleProduct (string upgradeCode)
            {
            m_upgradeCode = upgradeCode;
            m_providerKey = QueryWindowsInstaller.GetBundleProviderKey (upgradeCode);
            if (string.IsNullOrEmpty (m_providerKey))
                throw new ArgumentException ("No bundle is installed with upgrade code " + upgradeCode);
            }

        public BundleProduct (string upgradeCode, string providerKey)
            {
            m_upgradeCode = upgradeCode;
            m_providerKey = providerKey;
            }

        /// <summary>
        /// The bundle of that provider key; its upgrade code is read from its entry.
        /// </summary>
        public BundleProduct (string providerKey, bool isProviderKey)
            {
            m_providerKey = providerKey;
            string[] upgradeCodes = GetValue (BundleUtil.UNINSTALL_REG_UPGRADECODE) as string[];
            m_upgradeCode = upgradeCodes != null && upgradeCodes.Length > 0 ? upgradeCodes[0].Trim () : null;
            }

        public string BundleProviderKey
            {
            get { return m_providerKey; }
            }

        public string BundleUpgradeCode
            {
            get { return m_upgradeCode; }
            }

        /// <summary>
        /// A value of the bundle's uninstall entry: the subkey named by the provider key, else the
        /// one whose BundleProviderKey value is it. Null when there is none.
        /// </summary>
        private object GetValue (string name)
            {
            try
                {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey uninstall = baseKey.OpenSubKey (BundleUtil.UNINSTALL_REG_KEY))
                    {
                    if (uninstall == null || string.IsNullOrEmpty (m_providerKey))
                        return null;
                    foreach (string subKeyName in uninstall.GetSubKeyNames ())
                        {
                        using (RegistryKey entry = uninstall.OpenSubKey (subKeyName))
                            {
                            if (entry == null)
                                continue;
                            string providerKey = entry.GetValue ("BundleProviderKey") as string;
                            if (string.Equals (subKeyName, m_providerKey, StringComparison.OrdinalIgnoreCase) ||
                                string.Equals (providerKey, m_providerKey, StringComparison.OrdinalIgnoreCase))
                                return entry.GetValue (name);
                            }
                        }
                    }
                }
            catch
                {
                }
            return null;
            }

        private BundleTag Tag
            {
            get { return new BundleTag (GetValue (BundleUtil.UNINSTALL_REG_BUNDLETAG) as string); }
            }

        public bool IsBentleyBundle (string bundleTagName)
            {
            BundleTag tag = Tag;
            return tag.IsBentleyBundle && (string.IsNullOrEmpty (bundleTagName) || tag.Properties.ContainsKey (bundleTagName.ToUpperInvariant ()));
            }

        public string GetUpgradeCode ()
            {
            return m_upgradeCode;
            }

        public string GetName ()
            {
            return GetValue (BundleUtil.UNINSTALL_REG_DISPLAY_NAME) as string;
            }

        public bool GetVersion (out Version version)
            {
            return Version.TryParse (GetValue (BundleUtil.UNINSTALL_REG_VERSION) as string ?? string.Empty, out version);
            }

        /// <summary>
        /// The version the bundle targets (its TV tag), else its own version.
        /// </summary>
        public bool GetRTMVersion (out Version rtmVersion)
            {
            rtmVersion = Tag.TargetVersion;
            return rtmVersion != null || GetVersion (out rtmVersion);
            }

        public bool GetServicePackLevel (out Int32 servicePack)
            {
            servicePack = Tag.ServicePack;
            return true;
            }

        public bool IsWin64 ()
            {
            return Tag.IsWin64;
            }

        public uint GetLanguage ()
            {
            return Tag.Language;
            }

        public Classfication GetClassification ()
            {
            return Patch.GetClassificationFromString (Tag.Classification);
            }

        public TargetType GetProductType ()
            {
            return TargetType.TARGETTYPE_BUNDLE;
            }

        /// <summary>
        /// The bundles registered as dependents of this bundle's provider key.
        /// </summary>
        public IEnumerable<IProduct> GetChildren ()
            {
            List<IProduct> children = new List<IProduct> ();
            try
                {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey (RegistryHive.ClassesRoot, RegistryView.Registry32))
                using (RegistryKey dependents = baseKey.OpenSubKey (BundleUtil.DEPENDENCY_REG_KEY + "\\" + m_providerKey + "\\" + BundleUtil.DEPENDENT_REG_SUBKEY_NAME))
                    {
                    if (dependents != null)
                        children.AddRange (dependents.GetSubKeyNames ().Select (key => new BundleProduct (key, true)));
                    }
                }
            catch
                {
                }
            return children;
            }

        /// <summary>
        /// The installed bundles that have this bundle among their dependents.
        /// </summary>
        public IEnumerable<IProduct> GetParents ()
            {
            return QueryWindowsInstaller.GetAllBundles (RegistryView.Registry32)
                .Where (b => b.GetChildren ().OfType<BundleProduct> ().Any (c => string.Equals (c.BundleProviderKey, m_providerKey, StringComparison.OrdinalIgnoreCase)))
                .Cast<IProduct> ()
                .ToList ();
            }

        /// <summary>
        /// The patch bundles applied to this bundle.
        /// </summary>
        public IEnumerable<BundleProduct> GetPatchBundles ()
            {
            return GetChildren ().OfType<BundleProduct> ().Where (b => b.Tag.IsPatch).ToList ();
            }

        public object GetProperty (ProductPropertyEx propertyType)
            {
            if (propertyType == ProductPropertyEx.PRODUCT_ICON)
                {
                string icon = GetValue (BundleUtil.UNINSTALL_REG_DISPLAYICON) as string;
                return string.IsNullOrEmpty (icon) ? null : Util.GetExeIcon (icon);
                }
            return null;
            }
        }
    }
