/*
 * Adapts a ribbon menu item for a property grid. Create copies a RibbonComponentSpec's label,
 * description, access text and visibility expression, plus a keyin or command id and icon name
 * when a relay command holds one of those command kinds. GetProperties then shows only the
 * properties that apply, each marked read-only from deletion state, customization lock flags and
 * custom-definition state. SavePropertyChanges writes edited non-blank values back to the item's
 * source and command, sets IsDirty on real changes and passes dirtiness up to the nearest
 * Component ancestor. The Allows* and IsSubMenu flags set by Create drive both later calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BMRP = Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView.RibbonCustomize
    {
    public class MenuItemProperties : RibbonEditorCustomTypeDescriptor
        {
        /// <summary>
        /// Serves both as the resource key for the class label and as the class name key handed to
        /// the base constructor.
        /// </summary>
        private static string        s_classNameKey           = "MenuItemProperties";
        /// <summary>
        /// Filled on the first Create call and reused after that; null means the resource has not
        /// yet been looked up.
        /// </summary>
        private static string        s_classLabel             = null;
        /// <summary>
        /// Holds the only names GetProperties may expose, and their order here is the display order
        /// passed to Sort.
        /// </summary>
        private static string[]      s_propertyNames = new string[]
            {
            "Label", "Description", "Keyin", "CommandName", "IconName", "AccessText", "VisibilityExpression",
            };
        private static List<string>                 s_allowablePropertyNameList  = new List<string>(s_propertyNames);
        /// <summary>
        /// Editability of these names depends on custom-definition state; AccessText and
        /// VisibilityExpression are absent, so only lock flags or deletion make them read-only.
        /// </summary>
        private static List<string>                 s_readOnlyPropertyNameList   = new List<string>(new string[] { "Label", "Description", "Keyin", "CommandName", "IconName"} );
        /// <summary>
        /// Shown only when GetIsCustomDefinition returns true.
        /// </summary>
        private static List<string>                 s_hidePropertyNameList = new List<string>(new string[] {"VisibilityExpression" });

        /// <summary>
        /// True for SubMenuItem specs; Description is then hidden in the grid and skipped on save.
        /// </summary>
        internal bool IsSubMenu { get; set; }
        /// <summary>
        /// Set only by Create, when the relay command wraps a UserKeyinCommand; gates the Keyin row
        /// and the keyin save path.
        /// </summary>
        internal bool AllowsKeyin { get; set; }
        /// <summary>
        /// Set only for a NamedMstnCommand; besides showing CommandName, it forces the listed
        /// read-only names to read-only in GetProperties.
        /// </summary>
        internal bool AllowsCmdName { get; set; }
        /// <summary>
        /// Set only when the wrapped command already has a non-blank icon name, so an item without
        /// an icon never offers one.
        /// </summary>
        internal bool AllowsIconName { get; set; }
        public BMRP.CustomizationProcessingFlags Flags { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string AccessText { get; set; }
        public string VisibilityExpression { get; set; }
        public string Keyin { get; set; }
        public string CommandName { get; set; }
        public string IconName { get; set; }

        /// <summary>
        /// Private, so instances come only from Create, which sets the flags the other members rely
        /// on.
        /// </summary>
        MenuItemProperties (string classLabel, string classNameKey, string ownerName, bool isCustomDefinition) : base (classLabel, classNameKey, ownerName, isCustomDefinition) {}

        // intended to be called lots of times - keep it efficient.
        public static MenuItemProperties Create (RibbonComponentSpec item)
            {
            // Only the first call pays for the resource lookup.
            if (null == s_classLabel)
                s_classLabel = Bentley.RibbonView.Properties.Resources.ResourceManager.GetString(s_classNameKey, Bentley.RibbonView.Properties.Resources.Culture);
            
            // The owner comes from the ribbon item's owner interface and is null when the spec has
            // no RibbonItem.
            BMRP.IRibbonItemOwner   owner = (null != item.RibbonItem && null != (item.RibbonItem as BMRP.ISupportsRibbonItemOwner).Owner) ? (item.RibbonItem as BMRP.ISupportsRibbonItemOwner).Owner : null;
            string                  ownerName = (null != owner) ? owner.Name : Properties.Resources.LABEL_Unspecified;

            // With no owner, the flag is just IsItemSpecifiedByReference; with an owner it starts
            // true.
            bool                    isCustomDefinition = (null == owner) ? item.IsItemSpecifiedByReference : true;
            // For a custom item with an owner, the flag is recomputed when there is no RibbonItem,
            // the reference and definition share an owner, or the item is not by reference.
            // Example: a read-only owner that is not a personal dgnlib gives true.
            if (isCustomDefinition && item.IsCustom && null != owner)
                {
                if ((null == item.RibbonItem) || item.ReferenceAndDefinitionHasSameOwner() || !item.IsItemSpecifiedByReference)
                    isCustomDefinition = owner.IsReadOnly && !owner.IsPersonalDgnlib;
                }

            // The local flag is negated before it reaches the base, so in the example above the
            // base receives false for isCustomDefinition.
            MenuItemProperties props = new MenuItemProperties(s_classLabel, s_classNameKey, ownerName, !isCustomDefinition);

            props.IsSubMenu = (item.RibbonComponentType == RibbonComponentType.SubMenuItem);

            props.Label = item.Label;
            props.Flags = item.CustomizationFlags;

            if (item.Source is  Bentley.UI.WpfComponents.ISupportsAccessText)
                props.AccessText = (item.Source as Bentley.UI.WpfComponents.ISupportsAccessText).AccessText;

            // The source is cast with as, so GetVisibilitySpec is passed null when the source does
            // not support a visibility spec.
            props.VisibilityExpression = props.GetVisibilitySpec(item.Source as Bentley.MstnPlatformNET.Ribbon.ISupportsVisibilitySpec);
            // A deleted item shows every property read-only, and SavePropertyChanges refuses to
            // save it.
            props.AllPropertiesReadOnly = item.IsDeleted;

            Bentley.MstnPlatformNET.Ribbon.ISupportsMstnRelayCommand    relayCommand = item.Source as Bentley.MstnPlatformNET.Ribbon.ISupportsMstnRelayCommand;
            if (item.Source is Bentley.UI.WpfComponents.ISupportsDescription)
                {
                props.Description = (item.Source as Bentley.UI.WpfComponents.ISupportsDescription).Description;
                // A blank source description falls back to the command's own description, matching
                // the fallback used when saving.
                if (string.IsNullOrWhiteSpace(props.Description) && null != relayCommand && null != relayCommand.Command)
                    props.Description = relayCommand.Command.Description;
                }

            // Keyin and named commands are exclusive branches, so AllowsKeyin and AllowsCmdName
            // are never both set by one call.
            if (null != relayCommand && null != relayCommand.Command)
                {
                if (relayCommand.Command.Command is Bentley.MstnPlatformNET.Commands.UserKeyinCommand)
                    {
                    Bentley.MstnPlatformNET.Commands.UserKeyinCommand   cmd = relayCommand.Command.Command as Bentley.MstnPlatformNET.Commands.UserKeyinCommand;
                    props.AllowsKeyin = true;
                    props.Keyin = cmd.Keyin;
                    if (!string.IsNullOrWhiteSpace(cmd.IconName ))
                        {
                        props.AllowsIconName = true;
                        props.IconName = cmd.IconName;
                        }
                    }
                else if (relayCommand.Command.Command is Bentley.MstnPlatformNET.Commands.NamedMstnCommand)
                    {
                    props.AllowsCmdName = true;
                    Bentley.MstnPlatformNET.Commands.NamedMstnCommand   cmd = relayCommand.Command.Command as Bentley.MstnPlatformNET.Commands.NamedMstnCommand;
                    props.CommandName = cmd.CommandId;
                    if (!string.IsNullOrWhiteSpace(cmd.IconName ))
                        {
                        props.AllowsIconName = true;
                        props.IconName = cmd.IconName;
                        }
                    }
                }

            return props;
            }

        /// <summary>
        /// Returns item.IsDirty, so the result is also true if the item was already dirty before
        /// this call.
        /// </summary>
        public bool SavePropertyChanges (RibbonComponentSpec item)
            {
            if (null == item || item.IsDeleted)
                return false;

            // Only sources that are menu item definitions can be written to.
            BMRP.IMenuItemDefinition itemDef = item.Source as BMRP.IMenuItemDefinition;
            if (null == itemDef)
                return false;

            Bentley.MstnPlatformNET.Ribbon.ISupportsMstnRelayCommand relayCommand = null;
            if (item.Source is Bentley.MstnPlatformNET.Ribbon.ISupportsMstnRelayCommand)
                relayCommand = item.Source as Bentley.MstnPlatformNET.Ribbon.ISupportsMstnRelayCommand;

            if (itemDef is Bentley.UI.WpfComponents.ISupportsLabel)
                {
                // The old label falls back first to the command label and then to this.Label.
                // Example: blank source label with no command makes the old label equal
                // this.Label, so nothing is written.
                string      oldLabel = (item.Source as Bentley.UI.WpfComponents.ISupportsLabel).Label;
                if (string.IsNullOrWhiteSpace(oldLabel))
                    {
                    if (null != relayCommand && null != relayCommand.Command)
                        oldLabel = relayCommand.Command.Label;
                    else
                        oldLabel = this.Label;
                    }
                    
                Bentley.UI.WpfComponents.ISupportsLabel   itemAsSupportsLabel = itemDef as Bentley.UI.WpfComponents.ISupportsLabel;
                // A blank edit never clears the label, and a change updates both the spec and the
                // definition.
                if (!string.IsNullOrWhiteSpace(this.Label) && !oldLabel.Equals(this.Label))
                    {
                    item.Label = itemAsSupportsLabel.Label = this.Label;
                    item.IsDirty = true;
                    }
                }

            // Submenus skip this block because GetProperties hides their Description.
            if (itemDef is Bentley.UI.WpfComponents.ISupportsDescription && !this.IsSubMenu)
                {
                string      oldDescription = (item.Source as Bentley.UI.WpfComponents.ISupportsDescription).Description;
                // The same fallback as in Create, so typing in the command's own description over
                // a blank source value writes nothing.
                if (string.IsNullOrWhiteSpace(oldDescription) && null != relayCommand && null != relayCommand.Command)
                    oldDescription = relayCommand.Command.Description;

                Bentley.UI.WpfComponents.ISupportsDescription itemAsSupportsDescription = itemDef as Bentley.UI.WpfComponents.ISupportsDescription;
                if (!string.IsNullOrWhiteSpace(this.Description)) 
                    { 
                    // A blank old value counts as a change, which avoids calling Equals on null.
                    if (string.IsNullOrWhiteSpace(oldDescription) || !oldDescription.Equals(this.Description))
                        {
                        itemAsSupportsDescription.Description = this.Description;
                        item.IsDirty = true;
                        }
                    }
                }

            // Holds the command's current icon name, taken from whichever branch matches, for the
            // icon comparison below.
            string    iconName = null;    
            if (null != relayCommand && null != relayCommand.Command)
                {
                // The keyin branch also needs AllowsKeyin, while the named-command branch below
                // checks only the command type.
                if (this.AllowsKeyin && relayCommand.Command.Command is Bentley.MstnPlatformNET.Commands.UserKeyinCommand)
                    {
                    Bentley.MstnPlatformNET.Commands.UserKeyinCommand   cmd = relayCommand.Command.Command as Bentley.MstnPlatformNET.Commands.UserKeyinCommand;
                    iconName = cmd.IconName;
                    if (!string.IsNullOrWhiteSpace(this.Keyin))
                        { 
                        if (string.IsNullOrWhiteSpace(cmd.Keyin) || !cmd.Keyin.Equals(this.Keyin))
                            {
                            cmd.Keyin = this.Keyin;
                            item.IsDirty = true;
                            }
                        }
                    }
                else if (relayCommand.Command.Command is Bentley.MstnPlatformNET.Commands.NamedMstnCommand)
                    {
                    Bentley.MstnPlatformNET.Commands.NamedMstnCommand   cmd = relayCommand.Command.Command as Bentley.MstnPlatformNET.Commands.NamedMstnCommand;
                    iconName = cmd.IconName;
                    if (!string.IsNullOrWhiteSpace(this.CommandName))
                        {
                        if (string.IsNullOrWhiteSpace(cmd.CommandId) || !cmd.CommandId.Equals(this.CommandName))
                            {
                            cmd.CommandId = this.CommandName;
                            item.IsDirty = true;
                            }
                        }
                    }

                // The icon is written to the wrapped command whatever its kind, and only when a
                // non-blank icon name differs from the current one.
                if (this.AllowsIconName && null != relayCommand.Command && null != relayCommand.Command.Command && !string.IsNullOrWhiteSpace(this.IconName))
                    {
                    if (string.IsNullOrWhiteSpace(iconName) || !iconName.Equals(this.IconName))
                        {
                        relayCommand.Command.Command.IconName = this.IconName;
                        item.IsDirty = true;
                        }
                    }
                }

            if (itemDef is Bentley.UI.WpfComponents.ISupportsAccessText)
                {
                Bentley.UI.WpfComponents.ISupportsAccessText   itemAsAccessText = itemDef as Bentley.UI.WpfComponents.ISupportsAccessText;
                if (!string.IsNullOrWhiteSpace(this.AccessText)) 
                    { 
                    // A null current access text counts as a change, so Equals is never called on
                    // null.
                    if (null == itemAsAccessText.AccessText || !itemAsAccessText.AccessText.Equals(this.AccessText))
                        {
                        itemAsAccessText.AccessText = this.AccessText;
                        item.IsDirty = true;
                        }
                    }

                }

            // Visibility is saved on every call; any effect on IsDirty is left to the base method.
            this.SaveVisibilityChanges (item, this.VisibilityExpression, false);

            // Marks the enclosing button dirty so a change inside its menu is saved with it.
            if (item.IsDirty)
            {
                var parentItem = GetParentButton(item);
                if (null != parentItem)
                {
                    parentItem.IsDirty = true;
                }
            }
                

            return (item.IsDirty);
            }

        /// <summary>
        /// Walks up through parents until one is a Component. Example: an item in a submenu under a
        /// button returns the button. With no Component ancestor it returns the topmost spec, so a
        /// non-null input never yields null.
        /// </summary>
        private static RibbonComponentSpec GetParentButton(RibbonComponentSpec selectedItem)
        {
            if (null == selectedItem.Parent)
                return selectedItem;
            if (selectedItem.Parent.RibbonComponentType == RibbonComponentType.Component)
            {
                return selectedItem.Parent;                
            }
            return GetParentButton(selectedItem.Parent);
            
        }


        // Called very very often - make it efficient
        public override PropertyDescriptorCollection GetProperties()
            {
            Type thisType = GetType();
            // gets called a LOT. It's deliberately uninitialized by the base so as to require the explicit creation of a new object via 'new' on every call
            PropertyDescriptorCollection    propertyCollection = new PropertyDescriptorCollection(null);
            string                  key;
            string                  label;
            bool                    readOnly;

            // synthesize the type descriptors into full-fledged property descriptors capable of twiddling the properties on demand.
            PropertyDescriptorCollection    baseProps = TypeDescriptor.GetProperties(this, true).Sort(s_propertyNames);
            foreach (PropertyDescriptor prop in baseProps)
                {
                // Each filter below drops a row the item cannot use, in the same terms Create used
                // to set the flags.
                if (!s_allowablePropertyNameList.Contains(prop.Name))
                    continue;

                if (s_hidePropertyNameList.Contains(prop.Name) && !GetIsCustomDefinition())
                    continue;

                if (this.IsSubMenu && prop.Name.Equals("Description"))
                    continue;

                if (prop.Name.Equals("Keyin") && !AllowsKeyin)
                    continue;

                if (prop.Name.Equals("CommandName") && !AllowsCmdName)
                    continue;

                if (prop.Name.Equals("IconName") && !AllowsIconName)
                    continue;

                // Builds resource keys such as PROPERTY_Label for the displayed label.
                key   = string.Format("PROPERTY_{0}", prop.Name);
                label = Bentley.RibbonView.Properties.Resources.ResourceManager.GetString(key, Bentley.RibbonView.Properties.Resources.Culture);
                
                // check for read-only
                readOnly = this.AllPropertiesReadOnly;
                // Precedence runs from deletion, to the LockProperties flag, to the name list, to
                // the per-property locks.
                if (!readOnly)
                    {
                    if (Bentley.MstnPlatformNET.Ribbon.Models.RibbonHelper.CustomizationFlagSet (Flags, Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.LockProperties))
                        readOnly = true;
                    else 
                        {
                        if (s_readOnlyPropertyNameList.Contains(prop.Name))
                            readOnly = !GetIsCustomDefinition() || this.AllowsCmdName;

                        if (!readOnly)
                            {
                            if (prop.Name.Equals("Label"))
                                {
                                if (Bentley.MstnPlatformNET.Ribbon.Models.RibbonHelper.CustomizationFlagSet (Flags, Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.LockLabel))
                                    readOnly = true;
                                }
                            else if (prop.Name.Equals("AccessText"))
                                {
                                // AccessText is locked by the LockKeyin flag rather than a flag of
                                // its own.
                                if (Bentley.MstnPlatformNET.Ribbon.Models.RibbonHelper.CustomizationFlagSet (Flags, Bentley.MstnPlatformNET.Ribbon.Models.CustomizationProcessingFlags.LockKeyin))
                                    readOnly = true;
                                }
                            }
                        }
                    }

                BMRP.RibbonComponentProperty prop2 = BMRP.RibbonComponentProperty.Create(prop, label, readOnly);
                // A null descriptor from Create is left out of the collection rather than added.
                if (null != prop2)
                    propertyCollection.Add(prop2);
                }

            return propertyCollection;
            }
        }
    }
