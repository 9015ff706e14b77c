/*
 * Keeps one process-wide settings dictionary and carries it through extended-parameter bags under
 * a fixed key. The singleton is created on first use of Instance. SetIn places its dictionary in a
 * bag, and the two static readers take it back out: TryGet returns the tracking dictionary itself,
 * and TryGetSettings returns a new outer dictionary built from it. A bag yields nothing to either
 * reader until SetIn, or other code, has stored a value under the key.
 */
namespace Bentley.EC.Controls.ECBSettings
{
    using System.Collections.Generic;
    using Bentley.Collections;
    
    /// <summary>
    /// ECBrowserSettings
    /// </summary>
    public class ECBrowserSettings
    {
        private const string ECSettingsKeyName = "ECSettingsKey";

        /// <summary>
        /// Null until the first read of Instance, which then keeps returning this same object.
        /// </summary>
        static ECBrowserSettings s_instance;

        private ECSettingsTrackingDictionary m_settings;

        private ECBrowserSettings()
        {
            m_settings = new ECSettingsTrackingDictionary();
        }

        internal static ECBrowserSettings Instance
        {
            get
            {
                if (null == s_instance)
                    s_instance = new ECBrowserSettings();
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

        internal void SetIn(IExtendedParameters extendedParameters)
        {
            // The stored value is the singleton's dictionary object, which TryGet and
            // TryGetSettings later look up by ECSettingsKeyName.
            extendedParameters[ECSettingsKeyName] = this.m_settings;
        }

        internal static bool TryGet(IExtendedParameters extendedParameters, out ECSettingsTrackingDictionary settings)
        {
            // Assigned first so the out value is null on every false path, including a null bag.
            settings = null;
            if (null == extendedParameters)
                return false;

            // The result is decided entirely by TryGetValueAs, so a bag without the key gives
            // false and leaves settings as that call sets it.
            return extendedParameters.TryGetValueAs(ECSettingsKeyName, out settings);
        }

        /// <summary>
        /// Get current to initialize from extended parameters
        /// </summary>
        /// <param name="extendedParameters">Extended parameters.</param>
        /// <param name="settings">Current settings.</param>
        /// <returns>True if current exists</returns>
        public static bool TryGetSettings(IExtendedParameters extendedParameters, out IDictionary<string, IDictionary<string, string>> settings)
        {
            settings = null;
            if (null == extendedParameters)
                return false;

            ECSettingsTrackingDictionary ecSettings;
            if (!extendedParameters.TryGetValueAs(ECSettingsKeyName, out ecSettings))
                return false;

            // clone this as not to plug the reference
            settings = new Dictionary<string, IDictionary<string, string>>();
            // Only the outer dictionary is new; each value added is the ECSettingsItem from the
            // tracking dictionary, used as an IDictionary<string, string>.
            foreach (KeyValuePair<string, ECSettingsItem> pair in ecSettings)
            {
                settings.Add(pair.Key, pair.Value);
            }

            return true;
        }
    }
}
