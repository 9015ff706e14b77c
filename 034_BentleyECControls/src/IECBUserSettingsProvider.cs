using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Base class for extensions that allow to load and store user settings.
    /// Once implemented and registered in the system, extensions of this class
    /// are able to provide settings for any place in the system that uses them.
    /// </summary>
    /// <remarks>
    /// Implementations of this class do not inherit the <see cref="ExtensionBase"/> class
    /// so that they can be found by <see cref="ExtensionDirectory.GetSharedImplementationsOf"/>
    /// method. They implement the <see cref="ECSystem.IPriority"/> to allow prioritizing
    /// between multiple providers.
    /// </remarks>
    /// <example>
    /// Here's how the ECPropertyPanelUserSettingsProvider is implemented: <code enumerate-lines="false" use-expanded-form="false">
    /// <![CDATA[
    /// using System;
    /// using System.Collections.Generic;
    /// using System.Linq;
    /// using Bentley.ECObjects.Instance;
    /// using Bentley.ECObjects.Schema;
    /// using Bentley.ECSystem.Session;
    /// 
    /// namespace Bentley.EC.Controls
    /// {
    ///     /// <summary>
    ///     /// Provides user settings for ECPropertyPanel.
    ///     /// </summary>
    ///     internal class ECPropertyPanelUserSettingsProvider : IECBUserSettingsProvider
    ///     {
    ///         private const string PropertyDialogComponentsUserSettingsKey = "ECPropertyPanel_PropertyDialogComponents";
    /// 
    ///         private const string UserSettingsSchemaName = "ECPropertyPanelUserSettingsSchema";
    ///         private const string UserSettingsSchemaPrefix = "ECPPUSS";
    ///         private const string UserSettingsClassName = "ECPropertyPanelUserSettings";
    ///         
    ///         private const string UserSettingsComponentsVisibilityPropertyName = "PropertyDialogComponents";
    ///         private const string UserSettingsCategoryName = "DialogProperties";
    /// 
    ///         /// <summary>
    ///         /// Event that is triggered when user panel components settings are changed.
    ///         /// </summary>
    ///         public static event OnPropertyPanelUserSettingsChangedHandler OnPropertyPanelUserSettingsChanged;
    /// 
    ///         /// <summary>
    ///         /// Gets active panel components visibility setting.
    ///         /// </summary>
    ///         public static ECPropertyPanelComponentsVisibility ActivePanelComponentsSettings
    ///         {
    ///             get
    ///             {
    ///                 if (!ECBrowserUserSettingsManager.IsEnabled)
    ///                     return ECPropertyPanelComponentsVisibility.ShowBoth;
    /// 
    ///                 string settingStr = ECBrowserUserSettingsManager.GetSettingValue(PropertyDialogComponentsUserSettingsKey);
    /// 
    ///                 ECPropertyPanelComponentsVisibility settingValue;
    ///                 if (!Enum.TryParse(settingStr, true, out settingValue))
    ///                     return ECPropertyPanelComponentsVisibility.ShowBoth;
    /// 
    ///                 return settingValue;
    ///             }
    ///         }
    /// 
    ///         public override ICollection<IECInstance> GetSettings(ECSession session, Bentley.Collections.IExtendedParameters extendedParameters)
    ///         {
    ///             IECSchema newSchema = new ECSchema (UserSettingsSchemaName, 1, 0, UserSettingsSchemaPrefix);
    /// 
    ///             IECClass newClass = new ECClass(UserSettingsClassName);
    /// 
    ///             IECProperty componentsVisibilityProperty = new ECProperty(UserSettingsComponentsVisibilityPropertyName, ECObjects.ECObjects.IntegerType);
    ///             newClass.Add(componentsVisibilityProperty);
    ///             newSchema.AddClass(newClass);
    /// 
    ///             ECObjects.UI.ECPropertyPane.SetPriority(componentsVisibilityProperty, 110);
    ///             IECInstance dialogColumnSettingsCategory = ECObjects.UI.ECPropertyPane.CreateCategory(UserSettingsCategoryName, LocalizedStrings.ECPropertyPanel_DialogProperties, "", 100, true);
    ///             ECObjects.UI.ECPropertyPane.SetCategory(componentsVisibilityProperty, dialogColumnSettingsCategory);
    ///             ECObjects.UI.ECPropertyPane.SetStandardIntValues(componentsVisibilityProperty, displayName: true, names: new[] {LocalizedStrings.ECPropertyPanel_ShowBoth, LocalizedStrings.ECPropertyPanel_ShowPropertyPaneOnly, LocalizedStrings.ECPropertyPanel_ShowPropertyTreeOnly}, values: new[] {0,1,2});
    ///             componentsVisibilityProperty.DisplayLabel = LocalizedStrings.ECPropertyPanel_PropertyDialogComponents;
    /// 
    ///             IECInstance dialogComponentsLayoutSettings = newClass.CreateInstance();
    ///             dialogComponentsLayoutSettings.Value(UserSettingsComponentsVisibilityPropertyName).IntValue = (int)ActivePanelComponentsSettings;
    /// 
    ///             return new[] {dialogComponentsLayoutSettings};
    ///         }
    /// 
    ///         public override void SaveSettings(ECSession session, ICollection<IECInstance> settings, Bentley.Collections.IExtendedParameters extendedParameters)
    ///         {
    ///             if (null == settings || 1 != settings.Count)
    ///                 return;
    /// 
    ///             IECInstance settingsInstance = settings.FirstOrDefault();
    ///             if (settingsInstance.ClassDefinition.Name != UserSettingsClassName)
    ///                 return;
    /// 
    ///             int settingValue = settingsInstance.Value(UserSettingsComponentsVisibilityPropertyName).IsNull ? 0 : settingsInstance.Value(UserSettingsComponentsVisibilityPropertyName).IntValue;
    ///             ECPropertyPanelComponentsVisibility value = Enum.IsDefined(typeof (ECPropertyPanelComponentsVisibility), settingValue) ? (ECPropertyPanelComponentsVisibility) settingValue : ECPropertyPanelComponentsVisibility.ShowBoth;
    /// 
    ///             if (ECBrowserUserSettingsManager.IsEnabled)
    ///                 ECBrowserUserSettingsManager.SetSettingValue(PropertyDialogComponentsUserSettingsKey, value.ToString());
    /// 
    ///             if (null != OnPropertyPanelUserSettingsChanged) OnPropertyPanelUserSettingsChanged(this, EventArgs.Empty);
    ///         }
    ///     }
    /// }
    /// 
    /// ]]>
    /// </code></example>
    public abstract class IECBUserSettingsProvider : IPriority
    {
        /// <summary>
        /// Overridable method that is called during system initialization to allow the component 
        /// to add its own user settings.
        /// </summary>
        /// <param name="session">The ECManagerSession created for the user.</param>
        /// <param name="extendedParameters">The ExtendedParameters passed to the ECInstance method.</param>
        /// <returns>An ICollection of IECInstances to be displayed to the user.</returns>
        /// <remarks> The IECInstances in the collection must not contain constraints of the following type:
        /// ConstraintRangeRelationship, ConstraintMaxValue, ConstraintMinValue.
        /// </remarks>
        public abstract ICollection<IECInstance> GetSettings(ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Overridable method that is called to allow the component to save its own user settings
        /// after user changed them through the properties pane.
        /// </summary>
        /// <param name="session">The ECManagerSession created for the user.</param>
        /// <param name="settings">The settings instances, with the values changed by the user.</param>
        /// <param name="extendedParameters">The ExtendedParameters passed to the ECInstance method.</param>
        public abstract void SaveSettings(ECSession session, ICollection<IECInstance> settings, IExtendedParameters extendedParameters);

        /// <summary>
        /// Overridable method that is called to allow the component to cancel changes 
        /// made in its user settings.
        /// </summary>
        /// <param name="session">The ECManagerSession created for the user.</param>
        /// <param name="settings">The settings instances which the user changed.</param>
        /// <param name="extendedParameters">The ExtendedParameters passed to the ECInstance method.</param>
        public virtual void CancelSettings(ECSession session, ICollection<IECInstance> settings, IExtendedParameters extendedParameters)
        {
            // do nothing by default, users should override this
        }

        /// <summary>
        /// The greater this value is, the earlier the provider's settings are returned.
        /// </summary>
        public virtual int Priority
        {
            // Providers that do not override this all share 1000, so they tie in the sort;
            // OrderByDescending is stable, so tied providers keep the order the extension
            // directory returned them in.
            get
            {
                return 1000;
            }
        }

        /// <summary>
        /// Gets provided settings from all providers.
        /// </summary>
        /// <param name="session">The ECManagerSession created for the user.</param>
        /// <param name="extendedParameters">The ExtendedParameters passed to the ECInstance method.</param>
        /// <returns>An object containing setting ECInstances for all implementations of this interface.</returns>
        internal static ECInstanceListSet GetSettingsFromAllProviders(ECSession session, IExtendedParameters extendedParameters)
        {
            // Every registered implementation is asked for settings, including any that do not
            // override Priority.
            IECBUserSettingsProvider[] providers = (IECBUserSettingsProvider[])ExtensionDirectory.GetSharedImplementationsOf(typeof(IECBUserSettingsProvider));

            // With no providers the result is null rather than an empty set, so callers must
            // handle null.
            if (null == providers || providers.Length <= 0)
                return null;

            // sort providers by priority (greater number comes first)
            providers = providers.OrderByDescending((extension) => extension.Priority).ToArray();

            // When any provider exists, the set always holds exactly one list, even if every
            // provider returns null and that list stays empty.
            ECInstanceListSet settingsCollection = new ECInstanceListSet();

            // put all user settings into one ECInstanceList
            ECInstanceList settingsList = new ECInstanceList();
            // The list is added before it is filled. Later adds still reach the set because it
            // holds this same list object.
            settingsCollection.Add(settingsList);

            foreach (IECBUserSettingsProvider extension in providers)
            {
                // A provider may return null to contribute nothing. Its instances are appended in
                // the order it returns them, after those of higher-priority providers.
                ICollection<IECInstance> settingsInstances = extension.GetSettings(session, extendedParameters);
                if (null != settingsInstances)
                {
                    foreach (IECInstance settingsInstance in settingsInstances)
                    {
                        // The provider is stored in the instance's extended data. Save and cancel
                        // read this tag to route each changed instance back to its provider, so an
                        // instance that loses it is never saved or cancelled.
                        NamedValueAccessor<IECBUserSettingsProvider, IECBUserSettingsProvider>.SetIn(settingsInstance.ExtendedDataValueSetter, extension);       // save extension for instance, it's needed to know which extension to call to save user's changes 
                        settingsList.Add(settingsInstance);
                    }
                }
            }

            return settingsCollection;
        }
        
        /// <summary>
        /// Saves settings for all providers where it is necessary.
        /// </summary>
        /// <param name="session">The ECManagerSession created for the user.</param>
        /// <param name="settingsCollection">The collection of instances changed by user.</param>
        /// <param name="extendedParameters">The ExtendedParameters passed to the ECInstance method.</param>
        internal static void SaveSettingsForAllProviders(ECSession session, ECInstanceListSet settingsCollection, IExtendedParameters extendedParameters)
        {
            // A null collection is a no-op, matching the null that GetSettingsFromAllProviders
            // returns when no provider exists.
            if (null == settingsCollection)
                return;

            // Only providers that still own at least one tagged instance in the collection get
            // called; a provider whose instances were all removed is not told about save.
            Dictionary<IECBUserSettingsProvider, List<IECInstance>> settingsByProvider = GetSettingsByProvider(settingsCollection);

            foreach (var settingsByProviderItem in settingsByProvider)
            {
                // Each provider gets only its own instances, in collection order. This loop does
                // not sort by Priority.
                settingsByProviderItem.Key.SaveSettings(session, settingsByProviderItem.Value, extendedParameters);
            }
        }

        /// <summary>
        /// Cancels settings for all providers where it is possible.
        /// </summary>
        /// <param name="session">The ECManagerSession created for the user.</param>
        /// <param name="settingsCollection">The collection of instances changed by user.</param>
        /// <param name="extendedParameters">The ExtendedParameters passed to the ECInstance method.</param>
        internal static void CancelSettingsForAllProviders(ECSession session, ECInstanceListSet settingsCollection, IExtendedParameters extendedParameters)
        {
            if (null == settingsCollection)
                return;

            // Grouping works as in save, so a provider is asked to cancel only the instances
            // tagged with it.
            Dictionary<IECBUserSettingsProvider, List<IECInstance>> settingsByProvider = GetSettingsByProvider(settingsCollection);

            foreach (var settingsByProviderItem in settingsByProvider)
            {
                // CancelSettings does nothing unless the provider overrides it, so most providers
                // ignore this call.
                settingsByProviderItem.Key.CancelSettings(session, settingsByProviderItem.Value, extendedParameters);
            }
        }

        /// <summary>
        /// Gets settings by provider.
        /// </summary>
        /// <param name="settingsCollection">The settings collection.</param>
        /// <returns>Dictionary with provider as a key and list of instances as a value.</returns>
        private static Dictionary<IECBUserSettingsProvider, List<IECInstance>> GetSettingsByProvider(ECInstanceListSet settingsCollection)
        {
            // Keys are the provider objects themselves, so all instances tagged with the same
            // provider object fall into one list.
            Dictionary<IECBUserSettingsProvider, List<IECInstance>> settingsByProvider = new Dictionary<IECBUserSettingsProvider, List<IECInstance>>();
            foreach (ECInstanceList settingsInstances in settingsCollection)
            {
                foreach (IECInstance settingsInstance in settingsInstances)
                {
                    IECBUserSettingsProvider provider;
                    // Instances without a provider tag are skipped, not reported as errors.
                    if (!NamedValueAccessor<IECBUserSettingsProvider, IECBUserSettingsProvider>.TryGetFrom(settingsInstance.ExtendedData, out provider))
                        continue;

                    List<IECInstance> providerInstances;
                    // The first instance seen for a provider creates its list; later ones append
                    // to it.
                    if (!settingsByProvider.TryGetValue(provider, out providerInstances))
                        settingsByProvider[provider] = providerInstances = new List<IECInstance>();

                    providerInstances.Add(settingsInstance);
                }
            }

            return settingsByProvider;
        }
    }
}
