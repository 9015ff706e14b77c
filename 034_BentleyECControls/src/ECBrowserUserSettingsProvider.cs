/*
 * Presents the browser's tree layout as one editable user setting and stores it by name.
 * GetSettings builds a schema holding one integer BrowseLayout property, prepares that property
 * for the property pane, and returns one instance filled from ActiveTreeGroupingType. SaveSettings
 * reads such an instance back, maps the integer to TreeGroupingType, stores the enum name through
 * ECBrowserUserSettingsManager and raises ECBrowserUserSettingsChanged. ActiveTreeGroupingType
 * parses that stored name back, so the read and write sides share BrowseLayoutUserSettingsKey and
 * the enum-name text form.
 */
namespace Bentley.EC.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Bentley.Collections;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.UI;
    using Bentley.ECSystem.Session;


    internal class ECBrowserUserSettingsProvider : IECBUserSettingsProvider
    {
        private const string BrowseLayoutUserSettingsKey = "ECBrowser_BrowseLayout";
        private const string UserSettingsSchemaName = "ECBrowserControlUserSettingsSchema";
        private const string UserSettingsSchemaPrefix = "ECBUSS";
        private const string UserSettingsClassName = "ECBrowserUserSettings";
        private const string UserSettingsBrowseLayoutPropertyName = "BrowseLayout";
        private const string UserSettingsCategoryName = "DialogProperties";

        /// <summary>The handler event of ECBrowserUserSettingsChanged.</summary>
        public static event ECBrowserUserSettingsChangedHandler ECBrowserUserSettingsChanged;

        /// <summary>
        /// Gets the Active Tree Grouping Type
        /// </summary>
        public static TreeGroupingType ActiveTreeGroupingType
        {
            get
            {
                // When the manager is disabled the layout is Tab, whatever value was stored
                // earlier.
                if (ECBrowserUserSettingsManager.IsEnabled == false)
                    return TreeGroupingType.Tab;

                string settingValue = ECBrowserUserSettingsManager.GetSettingValue(BrowseLayoutUserSettingsKey);
                TreeGroupingType activeTreeGroupingMode;
                // Parsing ignores case, so "grouppanel" is accepted; a missing or unparseable
                // value gives GroupPanel. Enum.TryParse also accepts numeric text such as "1".
                if (!Enum.TryParse(settingValue, true, out activeTreeGroupingMode))
                    return TreeGroupingType.GroupPanel;

                return activeTreeGroupingMode;
            }
        }

        /// <summary>
        /// Gets all of the user settings for the ECBrowser.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The collection of settings instances.</returns>
        public override ICollection<IECInstance> GetSettings(ECSession session, IExtendedParameters extendedParameters)
        {
            // A new schema and class are built on every call, so SaveSettings can only recognise
            // the instance by its class name.
            IECSchema userSettingsSchema = new ECSchema(UserSettingsSchemaName, 1, 0, UserSettingsSchemaPrefix);
            IECClass userSettingsClass = new ECClass(UserSettingsClassName);
            IECProperty browseLayoutProperty = new ECProperty(UserSettingsBrowseLayoutPropertyName, ECObjects.IntegerType);
            userSettingsClass.Add(browseLayoutProperty);
            userSettingsSchema.AddClass(userSettingsClass);

            ECPropertyPane.SetPriority(browseLayoutProperty, 120);
            IECInstance dialogPropertiesCategory = ECPropertyPane.CreateCategory(UserSettingsCategoryName, LocalizedStrings.ECBrowserControl_DialogProperties, "", 100, true);
            ECPropertyPane.SetCategory(browseLayoutProperty, dialogPropertiesCategory);
            // The two labels are tied to 0 and 1, the same integers that SaveSettings casts back
            // to TreeGroupingType, so these numbers must match the enum's values.
            ECPropertyPane.SetStandardIntValues(browseLayoutProperty, true, new string[] { LocalizedStrings.ECBrowserControl_Tab, LocalizedStrings.ECBrowserControl_GroupPanel }, new int[] { 0, 1 });

            browseLayoutProperty.DisplayLabel = LocalizedStrings.ECBrowserControl_BrowseLayout;

            IECInstance settingsInstance = userSettingsClass.CreateInstance();
            // The current layout is written as its integer enum value, so the pane opens on the
            // active choice.
            settingsInstance[UserSettingsBrowseLayoutPropertyName].IntValue = (int)ActiveTreeGroupingType;

            var settings = new[] { settingsInstance };
            return settings;
        }

        /// <summary>
        /// Saves the user settings for the ECBrowser.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="settings">The settings instances to save.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public override void SaveSettings(ECSession session, ICollection<IECInstance> settings, IExtendedParameters extendedParameters)
        {
            // Anything other than exactly one instance is ignored: nothing is stored and no event
            // is raised.
            if (settings == null || settings.Count != 1)
                return;

            IECInstance settingsInstance = settings.FirstOrDefault();
            // An instance of another class is ignored in the same way.
            if (settingsInstance.ClassDefinition.Name != UserSettingsClassName)
                return;

            // A null BrowseLayout value is read as 0.
            var browseLayoutMode = settingsInstance[UserSettingsBrowseLayoutPropertyName].IsNull
                ? 0
                : settingsInstance[UserSettingsBrowseLayoutPropertyName].IntValue;

            // An integer that is not a TreeGroupingType value, such as 7, falls back to 0, so an
            // undefined layout is never stored.
            TreeGroupingType groupType = (TreeGroupingType)((Enum.IsDefined(typeof(TreeGroupingType), browseLayoutMode)) ? browseLayoutMode : 0);

            if (ECBrowserUserSettingsManager.IsEnabled)
                ECBrowserUserSettingsManager.SetSettingValue(BrowseLayoutUserSettingsKey, groupType.ToString());

            // The event fires even when the manager is disabled and nothing was stored.
            if (ECBrowserUserSettingsChanged != null)
                { ECBrowserUserSettingsChanged(this, EventArgs.Empty); }
        }
    }
}
