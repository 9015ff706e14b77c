/*
 * Describes MSI-installed language packs recorded as subkeys under a fixed HKLM registry key,
 * choosing the 32- or 64-bit view from the core MsiProduct's bitness. GetAllLanguagePacks wraps
 * each subkey with the core product and keeps those whose stored ProductCode Windows Installer
 * reports as installed. Name, version, language and upgrade code are re-read from the pack's
 * subkey on every call.
 */
using System.Collections.Generic;
using Microsoft.Win32;
using System;

namespace Bentley.QueryWindowsInstaller
    {
    internal class MsiLangPackProduct : ILangPack
        {
        internal static readonly string LANGUAGE_PACK_REGISTRY_KEY = @"SOFTWARE\Bentley\Installed_LanguagePacks";
        private static readonly string UPGRADECODE_KEY_NAME = "UpgradeCode";
        private static readonly string VERSION_KEY_NAME = "Version";
        private static readonly string PRODUCTCODE_KEY_NAME = "ProductCode";
        private static readonly string LANGUAGE_LCID_KEY_NAME = "Language";
        private static readonly string COREPRODUCTNAME_KEY_NAME = "DisplayProductName";

        /// <summary>
        /// Name of this pack's subkey under LANGUAGE_PACK_REGISTRY_KEY, as returned by the
        /// enumeration.
        /// </summary>
        private string m_languagePackKeyName;

        private MsiProduct m_coreProduct;

        private bool? _isInstalled = null;

        public MsiLangPackProduct (string languagePackKeyName, MsiProduct coreProduct)
            {
            m_languagePackKeyName = languagePackKeyName;
            m_coreProduct = coreProduct;
            }

        public bool IsInstalled
            {
            get
                {
                // call assiciated MSI

                string productCode = GetProperty (PRODUCTCODE_KEY_NAME);
                // No stored ProductCode means not installed, and the cached false skips the
                // Windows Installer query on later calls.
                if (string.IsNullOrEmpty (productCode))
                    _isInstalled = false;

                if (!_isInstalled.HasValue)
                    {
                    // Only 5 counts as installed, the INSTALLSTATE_DEFAULT value noted on
                    // MsiQueryProductState; any other state, such as 2 for absent, gives false.
                    int installState = MsiInterop.MsiQueryProductState (productCode);

                    _isInstalled = installState == 5;
                    }

                return _isInstalled.Value;
                }
            }

        private string GetProperty (string propertyName)
            {
            var regView = this.IsWinx64() ? RegistryView.Registry64 : RegistryView.Registry32;
            RegistryKey root = null;
            // Path.Combine joins with a backslash, giving LANGUAGE_PACK_REGISTRY_KEY followed by
            // the pack's key name.
            string regKey = System.IO.Path.Combine (LANGUAGE_PACK_REGISTRY_KEY, m_languagePackKeyName);
            
            try
                {
                RegistryKey baseKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, regView);
                root = baseKey.OpenSubKey (regKey);
                }
            catch
                {
                // No keys
                return null;
                }

            if (null == root)
                return null;

            try
                {
                // A value stored with a non-string registry type comes back as null through the as
                // cast.
                var value = root.GetValue (propertyName) as string;

                return value;
                }
            catch
                {
                return null;
                }
            }

        public string GetUpgradeCode()
            {
            return GetProperty (UPGRADECODE_KEY_NAME);
            }

        public string GetName()
            {
            return GetProperty (COREPRODUCTNAME_KEY_NAME);
            }

        public bool GetVersion (out Version version)
            {
            version = null;

            try
                {
                version = new Version (GetProperty (VERSION_KEY_NAME));

                return true;
                }
            catch
                {
                return false;
                }
            }

        public bool IsWinx64()
            {
            return this.m_coreProduct.IsWin64();
            }

        public uint GetLanguage()
            {
            string language = GetProperty (LANGUAGE_LCID_KEY_NAME);
            try
                {
                // Convert.ToUInt32 turns a missing value into 0 and throws on non-numeric text,
                // which is also mapped to 0; "1033" gives 1033.
                uint result = Convert.ToUInt32 (language);
                return result;
                }
            catch
                {
                return 0;
                }
            }

        public IProduct GetCoreProduct()
            {
            return this.m_coreProduct;
            }

        public static IEnumerable<MsiLangPackProduct> GetAllLanguagePacks (MsiProduct msiProduct)
            {
            var regView = msiProduct.IsWin64() ? RegistryView.Registry64 : RegistryView.Registry32;

            RegistryKey root = null;

            try
                {
                RegistryKey baseKey = RegistryKey.OpenBaseKey (RegistryHive.LocalMachine, regView);
                root = baseKey.OpenSubKey (LANGUAGE_PACK_REGISTRY_KEY);
                }
            catch
                {
                return null;
                }

            // Returns null rather than an empty list when the key is absent or cannot be opened,
            // so callers must test for null.
            if (null == root)
                return null;

            List<MsiLangPackProduct> result = new List<MsiLangPackProduct>();

            try
                {
                // Get all language pack
                foreach (var subKey in root.GetSubKeyNames())
                    {

                    try
                        {
                        // Construction only stores names; the registry and MSI work runs in
                        // IsInstalled, and an exception there drops just this subkey.
                        var langPackProduct = new MsiLangPackProduct (subKey, msiProduct);

                        if (langPackProduct.IsInstalled)
                            {
                            result.Add (langPackProduct);
                            }
                        }
                    catch
                        {
                        // Skip the bad one
                        }
                    }
                }
            catch
                {
                // If enumerating the subkey names fails, the packs gathered so far are returned.
                return result;
                }

            return result;
            }
        }
    }
