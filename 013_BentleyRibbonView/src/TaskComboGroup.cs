/*
 * Defines a ribbon group for a task combo box, plus a provider that exposes its settings for
 * editing and writes them back. The group definition creates one provider per ribbon item. The
 * provider's constructor loads built-in defaults and then overrides them from the item's
 * application parameters. AddPropertiesToCollection publishes the provider's public properties as
 * ribbon component properties, with the provider as their value holder.
 * SavePropertiesAsApplicationData then replaces the item's parameters with a fresh set built from
 * the edited values and reports whether any stored value changed.
 */
using System;
using System.ComponentModel;

using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon;

namespace Bentley.RibbonView
{
    /// <summary>
    /// Class that defines the Task ComboBox GroupDefinition node.
    /// </summary>
    public class TaskComboGroupDefinition : RibbonGroupDefinition, ISupportsComponentPropertiesProvider
    {
        public TaskComboGroupDefinition()
            : base("Mstn.Tasks.Group")
        {
            Label = Properties.Resources.TaskComboGroup_Label;
            // The flags are combined so customization can neither move this group nor modify it.
            CustomizationFlags = Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.NeverMovePosition | Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.NeverModify;
            // The named command is looked up once, when the definition is built, and wrapped in a
            // relay command for the group.
            Command = new Bentley.MstnPlatformNET.WPF.MstnRelayCommand(Bentley.MstnPlatformNET.Commands.MstnNamedCmdCache.GetNamedCommand("Mstn.UICustomization.Customize"));
        }

        public IComponentPropertiesProvider GetComponentPropertiesProvider(IRibbonItem item, bool isReadOnly)
        {
            // A null item yields no provider, because the provider's constructor dereferences the
            // item's application parameters.
            if (item == null)
                return null;
            else
                return new TaskComboPropertyProvider(item, isReadOnly);
        }
    }

    /// <summary>
    /// Class that implements the IComponentPropertiesProvider for TaskComboBox.
    /// </summary>
    public class TaskComboPropertyProvider : IComponentPropertiesProvider
    {
        /// <summary>
        /// Must implement ISupportsApplicationParams, since every access casts it. Its parameters
        /// are read in the constructor and replaced on save.
        /// </summary>
        IRibbonItem m_item;
        /// <summary>
        /// Passed to each created component property in AddPropertiesToCollection.
        /// </summary>
        bool m_itemIsReadOnly;

        public int ButtonWidth { get; set; }

        public string TaskComboPath { get; set; }

        public string TaskButtonAccessText { get; set; }

        public string TaskButtonPopupAccessText { get; set; }

        public string TaskToolButtonAccessText { get; set; }

        public string TaskToolButtonPopupAccessText { get; set; }

        /// <summary>
        /// Gives the display order for AddPropertiesToCollection, so each entry must match a public
        /// property name exactly.
        /// </summary>
        private static string[] s_propertyNames = new string[6] { "TaskComboPath", "TaskButtonAccessText", "TaskButtonPopupAccessText", "TaskToolButtonAccessText", "TaskToolButtonPopupAccessText", "ButtonWidth" };

        public TaskComboPropertyProvider(IRibbonItem item, bool itemIsReadOnly)
        {
            m_item = item;
            m_itemIsReadOnly = itemIsReadOnly;
            TaskComboPath = Properties.Resources.LABEL_None;
            // Defaults apply when the item has no parameters or lacks a key, and are then
            // overridden by any stored values found below.
            ButtonWidth = 160;

            TaskButtonAccessText = "TCT";
            TaskButtonPopupAccessText = "T";
            TaskToolButtonAccessText = "TCL";
            TaskToolButtonPopupAccessText = "L";
            if (null != ((ISupportsApplicationParams)item).ApplicationParams)
            {
                string value = null;
                if (((ISupportsApplicationParams)item).ApplicationParams.TryGetValue("TaskGroup.Width", out value))
                {
                    int val = 140;
                    // A stored width replaces the default only if it parses and exceeds 140. For
                    // example, "150" gives 150, while "140" or "abc" keep 160.
                    if (Int32.TryParse(value, out val) && val > 140)
                    {
                        ButtonWidth = val;
                    }
                }
                if (((ISupportsApplicationParams)item).ApplicationParams.TryGetValue("TaskGroup.TaskButton.AccessText", out value))
                {
                    TaskButtonAccessText = value;
                }
                if (((ISupportsApplicationParams)item).ApplicationParams.TryGetValue("TaskGroup.TaskButton.PopupAccessText", out value))
                {
                    TaskButtonPopupAccessText = value;
                }
                if (((ISupportsApplicationParams)item).ApplicationParams.TryGetValue("TaskGroup.TaskToolButton.AccessText", out value))
                {
                    TaskToolButtonAccessText = value;
                }
                if (((ISupportsApplicationParams)item).ApplicationParams.TryGetValue("TaskGroup.TaskToolButton.PopupAccessText", out value))
                {
                    TaskToolButtonPopupAccessText = value;
                }
                if (((ISupportsApplicationParams)item).ApplicationParams.TryGetValue("TaskGroup.TaskButton.RootTaskPath", out value))
                {
                    // A blank or whitespace-only stored path keeps the None label, so the combo
                    // path never holds an empty string after construction.
                    if (!string.IsNullOrWhiteSpace(value))
                        TaskComboPath = string.Copy(value);
                }
            }
        }

        #region IComponentPropertiesProvider Members
        public void AddPropertiesToCollection(PropertyDescriptorCollection propertyCollection)
        {
            // Descriptors come back in s_propertyNames order, so the six properties appear in the
            // sequence listed there.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this, true).Sort(s_propertyNames);

            // Priorities step by 10 from 3010, so the six listed properties get 3010 through 3060
            // in order.
            int SortPriority = 3000;
            foreach (PropertyDescriptor propertyDescriptor in properties)
            {
                SortPriority += 10;
                // Display text comes from a resource named after the property. For example,
                // ButtonWidth reads PROPERTY_ButtonWidth in the resources' culture.
                string resourceName = String.Format("PROPERTY_{0}", propertyDescriptor.Name);
                string csValue = Properties.Resources.ResourceManager.GetString(resourceName, Properties.Resources.Culture);
                RibbonComponentProperty rcProp = RibbonComponentProperty.Create(propertyDescriptor as PropertyDescriptor, csValue, m_itemIsReadOnly);
                // Create can return null. Such a descriptor is skipped but still uses up a
                // priority step.
                if (null != rcProp)
                {
                    rcProp.ValueHolder = this; // for our generic purposes this may not be necessary
                    rcProp.SortPriority = SortPriority;
                    propertyCollection.Add(rcProp);
                }
            }
        }

        /// <summary>
        /// Adds all six pairs to a new ApplicationParameters and assigns it to the item, replacing
        /// any pairs stored there before. Returns true when at least one value differs from the
        /// stored one. Once a difference is found, the remaining comparisons are skipped, but every
        /// pair is still added.
        /// </summary>
        public bool SavePropertiesAsApplicationData()
        {
            string value = string.Empty;
            bool hasChanged = false;

            Bentley.MstnPlatformNET.Ribbon.Models.ApplicationParameters appParms = new Bentley.MstnPlatformNET.Ribbon.Models.ApplicationParameters();
            // A width below 140 is saved as 0. For example, 120 is stored as "0", while 140 is
            // kept.
            if (ButtonWidth < 140)
                ButtonWidth = 0;

            if (!hasChanged)
            {
                int oldValue = 0;
                // The width counts as changed only when a stored width exists and parses. With no
                // stored width, this check alone reports no change.
                if ((((ISupportsApplicationParams)m_item).ApplicationParams != null) &&
                     ((ISupportsApplicationParams)m_item).ApplicationParams.TryGetValue("TaskGroup.Width", out value) &&
                    Int32.TryParse(value, out oldValue))
                {
                    if (oldValue != ButtonWidth)
                        hasChanged = true;
                }
            }
            appParms.AddNameValuePair("TaskGroup.Width", ButtonWidth.ToString());

            if (!hasChanged)
            {
                // The value is reset so that, when the item has no parameters, the current text is
                // compared against an empty string.
                value = string.Empty;
                if (((ISupportsApplicationParams)m_item).ApplicationParams != null)
                    ((ISupportsApplicationParams)m_item).ApplicationParams.TryGetValue("TaskGroup.TaskButton.AccessText", out value);
                if (!TaskButtonAccessText.Equals(value))
                    hasChanged = true;
            }
            appParms.AddNameValuePair("TaskGroup.TaskButton.AccessText", TaskButtonAccessText);

            if (!hasChanged)
            {
                value = string.Empty;
                if (((ISupportsApplicationParams)m_item).ApplicationParams != null)
                    ((ISupportsApplicationParams)m_item).ApplicationParams.TryGetValue("TaskGroup.TaskButton.PopupAccessText", out value);
                if (!TaskButtonPopupAccessText.Equals(value))
                    hasChanged = true;
            }
            appParms.AddNameValuePair("TaskGroup.TaskButton.PopupAccessText", TaskButtonPopupAccessText);

            if (!hasChanged)
            {
                value = string.Empty;
                if (((ISupportsApplicationParams)m_item).ApplicationParams != null)
                    ((ISupportsApplicationParams)m_item).ApplicationParams.TryGetValue("TaskGroup.TaskToolButton.AccessText", out value);
                if (!TaskToolButtonAccessText.Equals(value))
                    hasChanged = true;
            }
            appParms.AddNameValuePair("TaskGroup.TaskToolButton.AccessText", TaskToolButtonAccessText);

            if (!hasChanged)
            {
                value = string.Empty;
                if (((ISupportsApplicationParams)m_item).ApplicationParams != null)
                    ((ISupportsApplicationParams)m_item).ApplicationParams.TryGetValue("TaskGroup.TaskToolButton.PopupAccessText", out value);
                if (!TaskToolButtonPopupAccessText.Equals(value))
                    hasChanged = true;
            }
            appParms.AddNameValuePair("TaskGroup.TaskToolButton.PopupAccessText", TaskToolButtonPopupAccessText);

            // The None label is turned into an empty string before comparing and storing. On
            // reload, the constructor ignores the blank value and shows the label again.
            if (TaskComboPath.Equals(Properties.Resources.LABEL_None))
                TaskComboPath = string.Empty;
            if (!hasChanged)
            {
                value = string.Empty;
                if (((ISupportsApplicationParams)m_item).ApplicationParams != null)
                    ((ISupportsApplicationParams)m_item).ApplicationParams.TryGetValue("TaskGroup.TaskButton.RootTaskPath", out value);
                if (!TaskComboPath.Equals(value))
                    hasChanged = true;
            }
            appParms.AddNameValuePair("TaskGroup.TaskButton.RootTaskPath", TaskComboPath);

            ((ISupportsApplicationParams)m_item).ApplicationParams = appParms;
            return hasChanged;
        }
        #endregion
    }
}
