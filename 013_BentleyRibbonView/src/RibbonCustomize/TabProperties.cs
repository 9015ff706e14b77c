/*
 * Exposes a ribbon tab's properties to a property grid and writes edits back to the tab. Create
 * copies a RibbonComponentSpec's label, access text, visibility expression, base tab name and
 * customization flags into a new instance. GetProperties then decides which properties appear and
 * which are read-only, based on the customization flags, whether the definition is custom and
 * whether the item is deleted. SavePropertyChanges compares the edited values with the spec passed
 * to it, pushes changes onto the spec's RibbonTabDefinition and sets dirty flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.WpfComponents;

namespace Bentley.RibbonView.RibbonCustomize
    {
    public class TabProperties : RibbonEditorCustomTypeDescriptor
        {
        /// <summary>
        /// Gives both the display order used by Sort in GetProperties and the only property names
        /// that may appear in the grid.
        /// </summary>
        private static string[] s_propertyNames = new string[] { "Label", "AccessText", "VisibilityExpression", "BaseTab", "Owner" };
        private static List<string> s_allowablePropertyNameList = new List<string> (s_propertyNames);
        /// <summary>
        /// Label is read-only unless the tab is a custom definition.
        /// </summary>
        private static List<string> s_readOnlyPropertyNameList = new List<string> (new String[] { "Label" });
        /// <summary>
        /// Hidden entirely for tabs that are not custom definitions.
        /// </summary>
        private static List<string> s_hidePropertyNameList = new List<string> (new String[] { "VisibilityExpression" });
        /// <summary>
        /// Shown but never editable.
        /// </summary>
        private static List<string> s_alwaysReadOnlyPropertyNameList = new List<string> (new String[] { "BaseTab", "Owner" });
        private static string s_classNameKey = "TabProperties";
        /// <summary>
        /// Localized class label, loaded on the first Create call and then reused by every later
        /// instance.
        /// </summary>
        private static string s_classLabel = null;
        public string BaseTab { get; set; }
        public string Label { get; set; }
        public string AccessText { get; set; }
        public string VisibilityExpression { get; set; }

        /// <summary>
        /// Copied from the spec in Create; GetProperties tests it to lock all properties or only
        /// some of them.
        /// </summary>
        public CustomizationProcessingFlags Flags { get; set; }

        private TabProperties (string classLabel, string classNameKey, string ownerName, bool isCustomTabDefinition)
            : base (classLabel, classNameKey, ownerName, isCustomTabDefinition)
            {
            }
        public static TabProperties Create (RibbonComponentSpec item)
            {
            if (s_classLabel == null)
                s_classLabel = Properties.Resources.ResourceManager.GetString (s_classNameKey, Properties.Resources.Culture);

            // Uses the owning item's name, or the localized unspecified label when the spec has no
            // ribbon item or that item has no owner.
            string ownerName = (item.RibbonItem != null && ((ISupportsRibbonItemOwner)item.RibbonItem).Owner != null) ? ((ISupportsRibbonItemOwner)item.RibbonItem).Owner.Name : Properties.Resources.LABEL_Unspecified;
            TabProperties tabProps = new TabProperties(s_classLabel, s_classNameKey, ownerName, item.IsCustom);
            tabProps.Label = item.Label;
            tabProps.Flags = item.CustomizationFlags;
            tabProps.BaseTab = item.BaseDefinitionName;
            if (item.Source is ISupportsAccessText)
                tabProps.AccessText = (item.Source as ISupportsAccessText).AccessText;
            tabProps.VisibilityExpression = tabProps.GetVisibilitySpec (item.Source as ISupportsVisibilitySpec);
            // A deleted tab is shown with every property read-only.
            tabProps.AllPropertiesReadOnly = item.IsDeleted;

            return tabProps;
            }
        /// <summary>
        /// Returns false for a deleted item without touching it; otherwise returns the item's
        /// IsDirty flag, which may already be true from earlier edits and not only from this call.
        /// </summary>
        public bool SavePropertyChanges(RibbonComponentSpec item)
            {
            if (item.IsDeleted)
                return false;

            RibbonTabDefinition tabDefinition = item.Source as RibbonTabDefinition;
            // Only tab definitions are updated; any other source falls through and returns the
            // current dirty state.
            if (tabDefinition != null)
                {
                // A blank or unchanged label is ignored, and a changed one is applied only if
                // IsValidLabelChange accepts it.
                if (!String.IsNullOrWhiteSpace (Label) && !item.Label.Equals(Label))
                    {
                    if (RibbonCustomizeControl.IsValidLabelChange(Label, item))
                        {
                        item.Label = tabDefinition.Label = Label;
                        if (tabDefinition.Owner == null)               // root-level component
                            {
                            // A root-level tab is named by its label, so renaming it renames both
                            // the spec and the definition.
                            item.Name = tabDefinition.Name = tabDefinition.Label;
                            }
                        item.DefinitionIsDirty = true;
                        item.IsDirty = true;
                        }
                    }
                // Blank access text is never written, so an existing access text cannot be cleared
                // here.
                if (!String.IsNullOrWhiteSpace (AccessText))
                    {
                    if (tabDefinition.AccessText == null || !tabDefinition.AccessText.Equals(AccessText))
                        {
                        tabDefinition.AccessText = AccessText;
                        item.IsDirty = true;
                        item.Parent.IsDirty = true;
                        }
                    }

                this.SaveVisibilityChanges (item, this.VisibilityExpression, false);
                }
            return item.IsDirty;
            }

        public override PropertyDescriptorCollection GetProperties()
            {
            Type type = this.GetType ();
            PropertyDescriptorCollection outputProps = new PropertyDescriptorCollection (null);

            // Sorting by s_propertyNames orders the grid as Label, AccessText,
            // VisibilityExpression, BaseTab, Owner.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties (this, true).Sort(s_propertyNames);
            foreach (PropertyDescriptor prop in props){
                if (!s_allowablePropertyNameList.Contains (prop.Name))
                    continue;
                if (s_hidePropertyNameList.Contains(prop.Name) && !this.GetIsCustomDefinition())
                    continue;
                // BaseTab will not be defined unless the tab is a BaseTabReference
                if (prop.Name.Equals("BaseTab") && String.IsNullOrWhiteSpace(BaseTab))
                    continue;
                
                // For example, the Label property looks up the resource key PROPERTY_Label.
                string displayLabelKey = String.Format("PROPERTY_{0}", prop.Name);
                string displayLabel = Properties.Resources.ResourceManager.GetString(displayLabelKey, Properties.Resources.Culture);
                // Traced example: a non-custom, undeleted tab with only NoAccessTextChange set
                // gets Label read-only because it is not custom, AccessText read-only because of
                // its flag, and VisibilityExpression hidden above; a custom tab with no flags
                // leaves Label, AccessText and VisibilityExpression editable.
                bool readonlyProperty = this.AllPropertiesReadOnly;
                if (!readonlyProperty)
                    {
                    // NoChange overrides every per-property rule and locks all properties.
                    if (this.Flags.CustomizationFlagSet( CustomizationProcessingFlags.NoChange))
                        {
                        readonlyProperty = true;
                        }
                    else
                        {
                        if (s_readOnlyPropertyNameList.Contains(prop.Name))
                            readonlyProperty = !this.GetIsCustomDefinition();
                        else if (s_alwaysReadOnlyPropertyNameList.Contains(prop.Name))
                            readonlyProperty = true;

                        if (!readonlyProperty)
                            {

                            // A specific LVL, keyin, or tab label cannot be changed. Changes to the label will be performed by edits to the attendant definitionLabel...the label will reflect these changes.
                            if (prop.Name.Equals("Label"))
                                {
                                if (this.Flags.CustomizationFlagSet(CustomizationProcessingFlags.NoAccessTextOrLabelChange))
                                    {
                                    readonlyProperty = true;
                                    }
                                }

                            // AccessText is locked by its own flag or by the combined label
                            // and access-text flag.
                            if (prop.Name.Equals("AccessText"))
                                {
                                if (this.Flags.CustomizationFlagSet(CustomizationProcessingFlags.NoAccessTextChange) || this.Flags.CustomizationFlagSet(CustomizationProcessingFlags.NoAccessTextOrLabelChange)){
                                    readonlyProperty = true;
                                    }
                                }
                            }
                        }
                    }

                // Properties for which Create returns null are left out of the grid.
                RibbonComponentProperty rcp = RibbonComponentProperty.Create(prop, displayLabel, readonlyProperty);
                if (rcp != null)
                    outputProps.Add(rcp);
                }
            return outputProps;
            }
        } //class TabProperties
    } //namespace Bentley.RibbonView.RibbonCustomize
