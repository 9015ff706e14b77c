/*
 * Builds the roaming-profile plugins for one product by scanning the current-user registry in both
 * its 32-bit and 64-bit views for installed versions. It then creates one AutoPipeVesselPlugin per
 * distinct version string, keyed by product id and that version. The whole scan runs anew on each
 * GetAvailablePlugins call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

using Microsoft.Win32;
using Bentley.Connect.Client.PrefSyncPlugin.Interface.V1_0;
using Bentley.Connect.Client.PrefSyncAPI;
using Bentley.Connect.Client.Service;

namespace AutoPipeVesselPlugin

{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [InheritedExport(typeof(IRoamingProfileApp))]
    public class AutoPipeVesselSyncApp : IRoamingProfileApp
    {
        
        private SyncAPI m_syncAPI;

        /// <summary>
        /// Used by MEF composition; it takes the SyncAPI from the plugin parameters and hands it to
        /// the other constructor, which each created plugin then shares.
        /// </summary>
        [ImportingConstructor]
        public AutoPipeVesselSyncApp(PluginParams pluginParams)
            : this(pluginParams.GetSyncAPI())
        {            
        }

        readonly string REGISTRY_KEY = @"Software\Bentley Engineering";
        readonly string PRODUCT_ID = "2251";
        readonly string APP_NAME = "autopipe_vessel";
        public AutoPipeVesselSyncApp(SyncAPI syncAPI)
        {
            m_syncAPI = syncAPI;
        }
        
        /// <summary>
        /// Gets the available plugins.
        /// </summary>
        /// <returns></returns>
        public Dictionary<Tuple<string, string>, IRoamingProfilePlugin> GetAvailablePlugins()
        {
            // Tuple keys compare by value, and the versions come from a HashSet, so each version
            // yields exactly one entry.
            Dictionary<Tuple<string, string>, IRoamingProfilePlugin> plugins = new Dictionary<Tuple<string, string>, IRoamingProfilePlugin>();

            // list all versions based on registry regardless of 32/64
            foreach (var PRODUCT_VERSION in GetVersionsFromRegistry())
            {
                // return plugin instance
                plugins[new Tuple<string, string>(PRODUCT_ID, PRODUCT_VERSION)] = new AutoPipeVesselPlugin(m_syncAPI, PRODUCT_ID, PRODUCT_VERSION);
            }

            return plugins;
        }

        private HashSet<string> GetVersionsFromRegistry()
        {
            try
            {
                // Scanning both views and taking the union means a version registered in either
                // view, or in both, appears once.
                RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);

                HashSet<string> vset = GetVersionsFromRegistry(hklm);

                hklm = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
                HashSet<string> vset2 = GetVersionsFromRegistry(hklm);

                // union
                vset.UnionWith(vset2);
                return vset;
            }
            catch (Exception)
            {
                // An exception in either view discards everything, including versions already
                // found in the other view, and yields no plugins.
                return new HashSet<string>();
            }
        }

        private HashSet<string> GetVersionsFromRegistry(RegistryKey hklm)
        {
            HashSet<string> vset = new HashSet<string>();
            try
            {
                RegistryKey key = hklm.OpenSubKey(REGISTRY_KEY);
                foreach (var verkey in key.GetSubKeyNames())
                {
                    RegistryKey subKey = key.OpenSubKey(verkey);
                    // Name is the full registry path, lowercased before the check, so any letter
                    // case in the key name matches.
                    if (subKey.Name.ToLower().Contains(APP_NAME))
                    {
                        RegistryKey subKey2 = subKey.OpenSubKey("Common");
                        // Subkeys without a Common subkey or a Version value are skipped rather
                        // than ending the scan.
                        object regValue = subKey2 == null ? null : subKey2.GetValue("Version");
                        if (regValue == null)
                            continue;
                        NORLANIAVersion newVersion = new NORLANIAVersion(regValue.ToString());
                        // Only the string from GetVersionString(0, 2) is stored, so different full
                        // versions that give the same string collapse into one plugin.
                        vset.Add(newVersion.GetVersionString(0, 2));
                    }
                }
            }
            catch (Exception)
            {
                // Returns the versions gathered so far. A missing base key ends the scan
                // without an error.
                return vset;
            }
            return vset;
        }

    }
}
