/*
 * Publishes one editable integer setting that chooses which parts of the property panel are shown,
 * and stores the choice under a single string key in ECBrowserUserSettingsManager. GetSettings
 * builds a one-property schema, class and category in memory on each call and returns one instance
 * filled from ActivePanelComponentsSettings. SaveSettings takes that same single instance back,
 * turns its integer into an enum value, persists the enum name and then raises
 * OnPropertyPanelUserSettingsChanged. The integer shown in the pane and the persisted enum name
 * are linked only through the enum cast, so the 0, 1, 2 list in GetSettings has to stay aligned
 * with the enum's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Provides user settings for ECPropertyPanel.
    /// </summary>
    internal class ECPropertyPanelUserSettingsProvider : IECBUserSettingsProvider
    {
        /// <summary>
        /// Key under which the enum name, such as "ShowBoth", is stored as a string.
        /// </summary>
        private const string PropertyDialogComponentsUserSettingsKey = "ECPropertyPanel_PropertyDialogComponents";

        private const string UserSettingsSchemaName = "ECPropertyPanelUserSettingsSchema";
        private const string UserSettingsSchemaPrefix = "ECPPUSS";
        private const string UserSettingsClassName = "ECPropertyPanelUserSettings";
        
        private const string UserSettingsComponentsVisibilityPropertyName = "PropertyDialogComponents";
        private const string UserSettingsCategoryName = "DialogProperties";

        /// <summary>
        /// Event that is triggered when user panel components settings are changed.
        /// </summary>
        public static event OnPropertyPanelUserSettingsChangedHandler OnPropertyPanelUserSettingsChanged;

        /// <summary>
        /// Gets active panel components visibility setting.
        /// </summary>
        public static ECPropertyPanelComponentsVisibility ActivePanelComponentsSettings
        {
            get
            {
                // When the settings manager is disabled, nothing is read and ShowBoth is used.
                if (!ECBrowserUserSettingsManager.IsEnabled)
                    return ECPropertyPanelComponentsVisibility.ShowBoth;

                string settingStr = ECBrowserUserSettingsManager.GetSettingValue(PropertyDialogComponentsUserSettingsKey);

                ECPropertyPanelComponentsVisibility settingValue;
                // The parse ignores case, and a null or unrecognised string fails, so a missing or
                // corrupted stored value falls back to ShowBoth.
                if (!Enum.TryParse(settingStr, true, out settingValue))
                    return ECPropertyPanelComponentsVisibility.ShowBoth;

                return settingValue;
            }
        }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="extendedParameters">The parameters.</param>
        /// <returns>Collection instances.</returns>
        public override ICollection<IECInstance> GetSettings(ECSession session, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            // The schema, class and property are rebuilt on every call, so each call returns an
            // instance of a new class object.
            IECSchema newSchema = new Bentley.ECObjects.Schema.ECSchema(UserSettingsSchemaName, 1, 0, UserSettingsSchemaPrefix);

            IECClass newClass = new ECClass(UserSettingsClassName);

            // The setting is an integer property so the pane can show it as a list of standard
            // values instead of free text.
            IECProperty componentsVisibilityProperty = new ECProperty(UserSettingsComponentsVisibilityPropertyName, ECObjects.ECObjects.IntegerType);
            newClass.Add(componentsVisibilityProperty);
            newSchema.AddClass(newClass);

            ECObjects.UI.ECPropertyPane.SetPriority(componentsVisibilityProperty, 110);
            IECInstance dialogColumnSettingsCategory = ECObjects.UI.ECPropertyPane.CreateCategory(UserSettingsCategoryName, LocalizedStrings.ECPropertyPanel_DialogProperties, "", 100, true);
            ECObjects.UI.ECPropertyPane.SetCategory(componentsVisibilityProperty, dialogColumnSettingsCategory);
            // The three labels are paired in order with the values 0, 1 and 2, which the pane
            // stores in the integer property.
            ECObjects.UI.ECPropertyPane.SetStandardIntValues(componentsVisibilityProperty, true, new[] { LocalizedStrings.ECPropertyPanel_ShowBoth, LocalizedStrings.ECPropertyPanel_ShowPropertyPaneOnly, LocalizedStrings.ECPropertyPanel_ShowPropertyTreeOnly }, new[] { 0, 1, 2 });
            componentsVisibilityProperty.DisplayLabel = LocalizedStrings.ECPropertyPanel_PropertyDialogComponents;

            IECInstance dialogComponentsLayoutSettings = newClass.CreateInstance();
            // Starts the instance from the currently stored choice, so the pane opens on the value
            // last saved.
            dialogComponentsLayoutSettings[UserSettingsComponentsVisibilityPropertyName].IntValue = (int)ActivePanelComponentsSettings;

            return new[] { dialogComponentsLayoutSettings };
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="settings">The user settings.</param>
        /// <param name="extendedParameters">The parameters.</param>
        public override void SaveSettings(ECSession session, ICollection<IECInstance> settings, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            // Only a collection of exactly one instance is handled; anything else is ignored
            // without saving or raising the event.
            if (null == settings || 1 != settings.Count)
                return;

            IECInstance settingsInstance = settings.FirstOrDefault();
            // The class is matched by name only, because GetSettings creates a new class object
            // each time.
            if (settingsInstance.ClassDefinition.Name != UserSettingsClassName)
                return;

            // A null property value is treated as 0.
            int settingValue = settingsInstance[UserSettingsComponentsVisibilityPropertyName].IsNull ? 0 : settingsInstance[UserSettingsComponentsVisibilityPropertyName].IntValue;
            // An integer with no matching enum member, for example 7, is replaced by ShowBoth
            // before it is stored.
            ECPropertyPanelComponentsVisibility value = Enum.IsDefined(typeof (ECPropertyPanelComponentsVisibility), settingValue) ? (ECPropertyPanelComponentsVisibility) settingValue : ECPropertyPanelComponentsVisibility.ShowBoth;

            // The value is persisted before the event is raised, so handlers that read
            // ActivePanelComponentsSettings see the new choice when the manager is enabled.
            if (ECBrowserUserSettingsManager.IsEnabled)
                ECBrowserUserSettingsManager.SetSettingValue(PropertyDialogComponentsUserSettingsKey, value.ToString());

            // The event is raised even when the manager is disabled and nothing was stored.
            if (null != OnPropertyPanelUserSettingsChanged) OnPropertyPanelUserSettingsChanged(this, EventArgs.Empty);
        }
    }
}
