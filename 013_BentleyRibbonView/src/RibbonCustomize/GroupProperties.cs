/*
 * Presents a ribbon group's settings as an object for a property grid. Create copies values from a
 * RibbonComponentSpec, its source group definition and its ribbon item's owner into plain
 * auto-properties. GetProperties rebuilds the visible descriptor list on every call and decides
 * which properties show and which are read-only. It bases that on whether the item is a custom
 * definition, on its customization flags and on whether it is deleted. SavePropertyChanges writes
 * edited values back into the RibbonGroupDefinition and raises dirty flags on the item and, for
 * some fields, on its parent. When the ribbon item supplies a component properties provider, its
 * extra properties are appended to the grid and saved through the provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BMRP = Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView.RibbonCustomize
    {
    public class GroupProperties : RibbonEditorCustomTypeDescriptor
        {
        /// <summary>
        /// Used both as the resource key for the localized class label and as the class name key
        /// handed to the base constructor.
        /// </summary>
        private static string        s_classNameKey           = "GroupProperties";
        /// <summary>
        /// Stays null until the first Create call looks it up, after which every instance shares
        /// the cached label.
        /// </summary>
        private static string        s_classLabel             = null;
        /// <summary>
        /// Fixes both which properties may appear and their display order, because GetProperties
        /// sorts the reflected descriptors by this array before filtering.
        /// </summary>
        private static string[]      s_propertyNames = new string[]
            {
            "Label", "AlwayCollapse", "VisibilityExpression", "DialogLauncherKeyin",
            "DialogLauncherLabel", "DialogLauncherDescription", "DialogLauncherAccessText", "IconName", "BaseGroup", "Owner",
            };
        private static List<string>                 s_allowablePropertyNameList  = new List<string>(s_propertyNames);
        /// <summary>
        /// Label is editable only when the item is a custom definition; GetProperties turns
        /// membership here into readOnly = !GetIsCustomDefinition().
        /// </summary>
        private static List<string>                 s_readOnlyPropertyNameList   = new List<string>(new string[] { "Label" });
        /// <summary>
        /// These are hidden unless the item is a custom definition and no component properties
        /// provider is present.
        /// </summary>
        private static List<string>                 s_hidePropertyNameList = new List<string>(new string[] { "VisibilityExpression", "DialogLauncherKeyin", "DialogLauncherLabel", "DialogLauncherDescription", "IconName" });
        /// <summary>
        /// BaseGroup and Owner are shown read-only whatever the flags or custom state.
        /// </summary>
        private static List<string>                 s_alwaysReadOnlyPropertyNameList = new List<string>(new string[] { "BaseGroup", "Owner" });
        
        public string Label { get; set; }
        public string BaseGroup { get; set; }
        public bool AlwayCollapse { get; set; }
        public string DialogLauncherAccessText { get; set; }
        public string DialogLauncherKeyin { get; set; }
        public string DialogLauncherLabel { get; set; }
        public string DialogLauncherDescription { get; set; }
        public string VisibilityExpression { get; set; }
        public string IconName { get; set; }

        public BMRP.IRibbonItem RibbonItem { get; set; }
        public BMRP.CustomizationProcessingFlags Flags { get; set; }
        /// <summary>
        /// When set, GetProperties hides the hide-list properties, appends the provider's own
        /// descriptors and requests a re-sort, and SavePropertyChanges asks it to persist them.
        /// </summary>
        public Bentley.MstnPlatformNET.Ribbon.IComponentPropertiesProvider ComponentPropertiesProvider { get; set; }

        /// <summary>
        /// The constructor is private, so instances come only from Create.
        /// </summary>
        GroupProperties (string classLabel, string classNameKey, string ownerName, bool isCustomTabDefinition) : base (classLabel, classNameKey, ownerName, isCustomTabDefinition) {}

        // intended to be called lots of times - keep it efficient.
        public static GroupProperties Create (RibbonComponentSpec item)
            {
            if (null == s_classLabel)
                s_classLabel = Bentley.RibbonView.Properties.Resources.ResourceManager.GetString(s_classNameKey, Bentley.RibbonView.Properties.Resources.Culture);
            // Falls back to the localized "unspecified" label when there is no ribbon item or it
            // reports no owner.
            string                  ownerName = (null != item.RibbonItem && null != (item.RibbonItem as BMRP.ISupportsRibbonItemOwner).Owner) ? (item.RibbonItem as BMRP.ISupportsRibbonItemOwner).Owner.Name : Properties.Resources.LABEL_Unspecified;
            // An item counts as a custom definition only if it is custom and either its reference
            // and definition share an owner or its owner is an ApplicationRibbonItemOwner. A
            // custom item owned by any other owner type yields false.
            bool isCustomDefinition = item.IsCustom && (item.ReferenceAndDefinitionHasSameOwner() || null != item.RibbonItem && null != (item.RibbonItem as BMRP.ISupportsRibbonItemOwner).Owner && null != (item.RibbonItem as BMRP.ISupportsRibbonItemOwner).Owner as BMRP.ApplicationRibbonItemOwner);
                
            GroupProperties props = new GroupProperties(s_classLabel, s_classNameKey, ownerName, isCustomDefinition)
                {
                Label       = item.Label,
                Flags       = item.CustomizationFlags,
                BaseGroup   = item.BaseDefinitionName,
                RibbonItem  = item.RibbonItem,
                };

            // The provider is requested with the inverse of the custom-definition flag as its
            // second argument.
            if (null != item.RibbonItem && item.RibbonItem is Bentley.MstnPlatformNET.Ribbon.ISupportsComponentPropertiesProvider )
                {
                Bentley.MstnPlatformNET.Ribbon.ISupportsComponentPropertiesProvider    supportsCpp = item.RibbonItem as Bentley.MstnPlatformNET.Ribbon.ISupportsComponentPropertiesProvider;
            
                if (null != supportsCpp)
                    props.ComponentPropertiesProvider = supportsCpp.GetComponentPropertiesProvider(item.RibbonItem, !isCustomDefinition);
                }

            // AlwayCollapse stays false unless the source exposes group parameters.
            if (item.Source is Bentley.MstnPlatformNET.Ribbon.ISupportsGroupParams)
                props.AlwayCollapse = (item.Source as Bentley.MstnPlatformNET.Ribbon.ISupportsGroupParams).AlwaysShowCollapsed;

            props.VisibilityExpression = props.GetVisibilitySpec(item.Source as Bentley.MstnPlatformNET.Ribbon.ISupportsVisibilitySpec);
            // A deleted item makes every property read-only in GetProperties.
            props.AllPropertiesReadOnly = item.IsDeleted;

            BMRP.RibbonGroupDefinition  groupDef = item.Source as BMRP.RibbonGroupDefinition;
            // Sources that are not group definitions return here, leaving the icon and dialog
            // launcher fields null.
            if (null == groupDef)
                return props;

            if (null != groupDef.IconSpec && !string.IsNullOrWhiteSpace(groupDef.IconSpec.IconName))
                props.IconName = groupDef.IconSpec.IconName;

            // The dialog launcher fields are filled only when the group has a command object
            // wrapping a real command.
            if (null != groupDef.Command && null != groupDef.Command.Command)
                {
                if (item.Source is Bentley.UI.WpfComponents.ISupportsAccessText)
                    props.DialogLauncherAccessText = (item.Source as Bentley.UI.WpfComponents.ISupportsAccessText).AccessText;
                // An empty string rather than null keeps DialogLauncherAccessText visible in
                // GetProperties for non-custom groups that have a launcher. A null value together
                // with a non-custom item hides it.
                if (null == props.DialogLauncherAccessText)
                    props.DialogLauncherAccessText = string.Empty;

                Bentley.MstnPlatformNET.Commands.UserKeyinCommand    cmd = groupDef.Command.Command as Bentley.MstnPlatformNET.Commands.UserKeyinCommand;
                if (null != cmd)
                    {
                    props.DialogLauncherKeyin       = cmd.Keyin;
                    // A non-blank tooltip title on the group wins over the command's own label;
                    // the description follows the same rule.
                    props.DialogLauncherLabel       = string.IsNullOrWhiteSpace(groupDef.TipTitle) ? cmd.Label : groupDef.TipTitle;
                    props.DialogLauncherDescription = string.IsNullOrWhiteSpace(groupDef.TipDescription) ? cmd.Description: groupDef.TipDescription;
                    }
                }

            return props;
            }

        /// <summary>
        /// Applies edited values to the group definition only where they are non-blank and differ
        /// from what is stored. It returns the item's IsDirty state, which can already be true from
        /// earlier edits even if this call changed nothing.
        /// </summary>
        public bool SavePropertyChanges (RibbonComponentSpec item)
            {
            // Deleted items and sources that are not group definitions are never written to.
            if (item.IsDeleted)
                return false;

            BMRP.RibbonGroupDefinition    groupDef = item.Source as BMRP.RibbonGroupDefinition;
            if (null == groupDef)
                return false;

            // A blank label, an unchanged label or one rejected by
            // RibbonCustomizeControl.IsValidLabelChange leaves both the item and the definition
            // untouched.
            if (!string.IsNullOrWhiteSpace(this.Label) && !item.Label.Equals(this.Label) && RibbonCustomizeControl.IsValidLabelChange(this.Label, item))  // don't bother if there's no change
                {
                item.Label = groupDef.Label = this.Label;
                // For a definition without an owner, the name is kept equal to the label, so a
                // rename also changes the name on both the item and the definition.
                if (null == ((BMRP.RibbonItem)groupDef).Owner)
                    {
                    item.Name = ((BMRP.RibbonItem)groupDef).Name = groupDef.Label;
                    }
                        
                item.DefinitionIsDirty     = true;
                item.IsDirty = true;
                }

            // A blank access text is ignored, so clearing the field in the grid does not clear the
            // stored value.
            if (!string.IsNullOrWhiteSpace(this.DialogLauncherAccessText))
                {
                if (null == groupDef.AccessText || !groupDef.AccessText.Equals(this.DialogLauncherAccessText))
                    {
                    groupDef.AccessText = this.DialogLauncherAccessText;
                    item.IsDirty = true;
                    // The parent is marked dirty too, which relies on the item having a parent.
                    item.Parent.IsDirty = true;
                    }
                }

            string    iconSpecString = null;
            if (null != groupDef.IconSpec)
                iconSpecString = groupDef.IconSpec.IconName;
            // The icon is replaced with a new IconSpecification only when a non-blank name differs
            // from the current one, or when no icon was set before.
            if (!string.IsNullOrWhiteSpace(this.IconName))
                {                            
                if (string.IsNullOrWhiteSpace(iconSpecString) || !iconSpecString.Equals(this.IconName))
                    {
                    groupDef.IconSpec = new BMRP.IconSpecification(this.IconName);
                    item.IsDirty = true;
                    item.DefinitionIsDirty = true;
                    item.Parent.IsDirty = true;
                    }
                }

            this.SaveVisibilityChanges (item, this.VisibilityExpression, false);
            if (!string.IsNullOrWhiteSpace(this.DialogLauncherKeyin))
                {
                // A non-blank keyin always builds a fresh command and replaces the group's
                // command. The item is then marked dirty even when the keyin matches the previous
                // one.
                Bentley.MstnPlatformNET.Commands.UserKeyinCommand cmd = Bentley.MstnPlatformNET.Commands.UserKeyinCommand.Create(this.DialogLauncherKeyin);
                if (null != cmd)
                    {
                    groupDef.Command = new Bentley.MstnPlatformNET.WPF.MstnRelayCommand(cmd);
                    item.IsDirty     = true;

                    // Label and description overrides go onto the newly created command, not onto
                    // the group's tooltip fields that Create read them from.
                    if (!string.IsNullOrWhiteSpace(this.DialogLauncherLabel) && !this.DialogLauncherLabel.Equals(cmd.Label))
                        cmd.Label = this.DialogLauncherLabel;
                    if (!string.IsNullOrWhiteSpace(this.DialogLauncherDescription) && !this.DialogLauncherDescription.Equals(cmd.Description))
                        cmd.Description = this.DialogLauncherDescription;
                    }
                }

            // Compared in both directions, so unchecking AlwayCollapse is saved as well as
            // checking it.
            if (groupDef.AlwaysShowCollapsed != this.AlwayCollapse)
                {
                groupDef.AlwaysShowCollapsed = this.AlwayCollapse;
                item.IsDirty = true;
                item.DefinitionIsDirty = true;
                item.Parent.IsDirty = true;
                }

            if (null != this.ComponentPropertiesProvider)
                { 
                // Provider properties are written separately as application data, and only a
                // successful save raises the item's dirty flag.
                if (this.ComponentPropertiesProvider.SavePropertiesAsApplicationData())
                    {
                    // Set isDirty (context is different from item), so that the ApplicationData will be serialized during ActionHandleSave
                    item.IsDirty = true;
                    }
                }
            return (item.IsDirty);
            }

        // Called very very often - make it efficient
        public override PropertyDescriptorCollection GetProperties()
            {
            Type thisType = this.GetType();

            // gets called a LOT. It's deliberately uninitialized by the base so as to require the explicit creation of a new object via 'new' on every call
            PropertyDescriptorCollection propertyCollection = new PropertyDescriptorCollection(null);
            string                  key;
            string                  label;
            bool                    readOnly;
            int                     sortIndex = 0;

            // synthesize the type descriptors into full-fledged property descriptors capable of twiddling the properties on demand.
            PropertyDescriptorCollection    baseProps = TypeDescriptor.GetProperties(this, true).Sort(s_propertyNames);
            // Each descriptor takes the next multiple of 1000 before filtering, so skipped names
            // still use a slot. When every listed name is a property, Label gets 1000 and
            // DialogLauncherAccessText 7000. The unlisted properties come after them and are
            // dropped by the allow-list check.
            foreach (PropertyDescriptor prop in baseProps)
                {
                sortIndex += 1000;

                if (!s_allowablePropertyNameList.Contains(prop.Name))
                    continue;

                // Hide-list properties appear only for custom definitions without a component
                // properties provider.
                if (s_hidePropertyNameList.Contains(prop.Name) && (!GetIsCustomDefinition() || ComponentPropertiesProvider != null))
                    continue;

                // BaseGroup shows only when the group actually derives from a base definition.
                if (prop.Name.Equals("BaseGroup") && string.IsNullOrWhiteSpace(BaseGroup))
                    continue;

                // This pairs with Create, which sets the access text to empty rather than null
                // whenever a launcher command exists.
                if (prop.Name.Equals("DialogLauncherAccessText") && null == DialogLauncherAccessText && !GetIsCustomDefinition())
                    continue;

                key   = string.Format("PROPERTY_{0}", prop.Name);
                label = Bentley.RibbonView.Properties.Resources.ResourceManager.GetString(key, Bentley.RibbonView.Properties.Resources.Culture);
                
                // check for read-only
                readOnly = this.AllPropertiesReadOnly;
                // Precedence runs deleted, then LockProperties, then the per-name lists, then
                // LockLabel for Label and LockKeyin for the access text. A later rule can only
                // make a property read-only, never editable again.
                if (!readOnly)
                    {
                    if (Bentley.MstnPlatformNET.Ribbon.Models.RibbonHelper.CustomizationFlagSet (Flags, Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.LockProperties))
                        readOnly = true;
                    else 
                        {
                        if (s_readOnlyPropertyNameList.Contains(prop.Name))
                            readOnly = !GetIsCustomDefinition();
                        else if(s_alwaysReadOnlyPropertyNameList.Contains(prop.Name))
                            readOnly = true;

                        if (!readOnly)
                            {
                            if (prop.Name.Equals("Label"))
                                {
                                if (Bentley.MstnPlatformNET.Ribbon.Models.RibbonHelper.CustomizationFlagSet (Flags, Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.LockLabel))
                                    readOnly = true;
                                }
                            else if (prop.Name.Equals("DialogLauncherAccessText"))
                                {
                                if (Bentley.MstnPlatformNET.Ribbon.Models.RibbonHelper.CustomizationFlagSet (Flags, Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.LockKeyin))
                                    readOnly = true;
                                }
                            }
                        }
                    }
                // A null descriptor from the factory is skipped rather than added.
                BMRP.RibbonComponentProperty prop2 = BMRP.RibbonComponentProperty.Create(prop, label, readOnly);
                if (null != prop2)
                    {  
                    prop2.SortPriority = sortIndex;
                    propertyCollection.Add(prop2);
                    }
                }

            // Provider descriptors are appended after the sorted ones, so ResortRequired asks the
            // base to order the combined list again.
            if (null != ComponentPropertiesProvider)
            {
                ComponentPropertiesProvider.AddPropertiesToCollection(propertyCollection);
                this.ResortRequired = true;
                }

            return propertyCollection;
            }
        }
    }
