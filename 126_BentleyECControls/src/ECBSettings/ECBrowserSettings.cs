/*
 * Holds one process-wide ECSettingsTrackingDictionary of settings items, created on first read of
 * Instance, and passes it between callers through an IExtendedParameters bag under a fixed key.
 * SetIn stores the dictionary object itself, so later readers work on that same object. TryGet
 * hands that object back, while TryGetSettings copies its entries into a new plain dictionary
 * keyed by item name. Both readers return false with a null result when the bag is null or the
 * lookup under the key fails.
 */
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;

namespace Bentley.EC.Controls.ECBSettings
    {
    /// <summary>
    /// The data structure for cached browser settings.
    /// </summary>
    public class ECBrowserSettings
        {
        private const string ECSettingsKey = "ECSettingsKey";

        /// <summary>
        /// Assigned only inside Instance when still null, so once created it is never replaced.
        /// </summary>
        private static ECBrowserSettings s_instance;
        private ECSettingsTrackingDictionary m_settings;

        #region Constructor
        private ECBrowserSettings ()
            {
            m_settings = new ECSettingsTrackingDictionary ();
            }
        #endregion

        internal static ECBrowserSettings Instance
            {
            get
                {
                if (s_instance == null)
                    s_instance = new ECBrowserSettings ();

                return s_instance;
                }
            }

        internal ECSettingsTrackingDictionary Settings
            {
            get
                {
                return m_settings;
                }
            }

        internal void SetIn (IExtendedParameters extendedParameters)
            {
            // The live dictionary is stored, not a copy, so changes made through Settings after
            // this call are seen by anyone reading the key.
            extendedParameters[ECSettingsKey] = this.m_settings;
            }

        internal static bool TryGet (IExtendedParameters extendedParameters, out ECSettingsTrackingDictionary settings)
            {
            settings = null;

            if (null == extendedParameters)
                return false;

            return extendedParameters.TryGetValueAs (ECSettingsKey, out settings);
            }

        /// <summary>
        /// Tries to get the settings info stored in ECBrowserSettings.
        /// </summary>
        /// <param name="extendedParameters">The named parameters</param>
        /// <param name="settings">The settings</param>
        /// <returns>true if the settings could be succesfully retrieved; otherwise false.</returns>
        public static bool TryGetSettings (IExtendedParameters extendedParameters, out IDictionary<string, IDictionary<string, string>> settings)
            {
            settings = null;

            if (null == extendedParameters)
                return false;

            ECSettingsTrackingDictionary trackingDictionary;
            if (!extendedParameters.TryGetValueAs (ECSettingsKey, out trackingDictionary))
                return false;

            // Each ECSettingsItem is itself a Dictionary<string, string>, so it is added as the
            // inner value directly; only the outer dictionary is new, and the inner items are the
            // same objects the tracking dictionary holds.
            settings = new Dictionary<string, IDictionary<string, string>> ();
            foreach (KeyValuePair<string, ECSettingsItem> pair in trackingDictionary)
                settings.Add (pair.Key, pair.Value);

            return true;
            }
        }
    }
