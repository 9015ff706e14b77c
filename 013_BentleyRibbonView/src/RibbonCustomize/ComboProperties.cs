/*
 * Lets a property editor show and change the label, access texts and width of a ribbon component,
 * then writes the edits back. Create copies these values and the component's customization flags
 * from a RibbonComponentSpec into a new instance. GetProperties then builds the descriptor list
 * the editor shows and decides for each property whether it can be edited. SavePropertyChanges
 * pushes non-blank, changed values onto the component's source and marks the component and its
 * parent dirty. Edits made in between live only on this instance, so nothing reaches the component
 * until SavePropertyChanges is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;

using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.UI.WpfComponents;
using Bentley.RibbonView.Properties;

namespace Bentley.RibbonView.RibbonCustomize
    {
    public class ComboProperties : RibbonEditorCustomTypeDescriptor
        {
        /// <summary>
        /// Resource key for the class caption; it is also passed to the base constructor.
        /// </summary>
        private static string s_classNameKey = "ComboProperties";
        /// <summary>
        /// Caption resolved from resources on the first Create call and then reused by every
        /// instance.
        /// </summary>
        private static string s_classLabel = null;
        /// <summary>
        /// Sets the order of properties in the editor; a name outside this array is never shown,
        /// which is how Flags stays out of the list.
        /// </summary>
        private static string[] s_propertyNames = new string[] { "Label", "AccessText", "PopupAccessText", "Width", "Owner" };
        private static List<string> s_allowablePropertyNameList = new List<string>(s_propertyNames);        
        /// <summary>
        /// Names that can be edited only when the item is a custom definition.
        /// </summary>
        private static List<string> s_readOnlyPropertyNameList = new List<string>(new string[] { "Label" });
        /// <summary>
        /// Names hidden unless the item is a custom definition; the list is empty, so the hide test
        /// drops nothing.
        /// </summary>
        private static List<string> s_hidePropertyNameList = new List<string>();
        /// <summary>
        /// Names that are shown but never editable.
        /// </summary>
        private static List<string> s_alwaysReadOnlyPropertyNameList = new List<string>(new string[] { "Owner" });

        public string Label { get; set; }
        public string AccessText { get; set; }
        public string PopupAccessText { get; set; }
        /// <summary>
        /// Zero means the source gave no width; SavePropertyChanges ignores any value that is not
        /// positive.
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// Customization flags copied from the component; GetProperties reads them to lock
        /// properties.
        /// </summary>
        public CustomizationProcessingFlags Flags { get; set; }


        /// <summary>
        /// Private, so instances come only from Create, which fills the properties.
        /// </summary>
        private ComboProperties(string classLabel, string classNameKey, string ownerName, bool isCustomTabDefinition)
            : base(classLabel, classNameKey, ownerName, isCustomTabDefinition)
            {
            }

        public static ComboProperties Create(RibbonComponentSpec item)
            {
            // One-time lookup into a shared static; a later change of resource culture does not
            // refresh it.
            if (null == s_classLabel)
                {
                s_classLabel = Resources.ResourceManager.GetString(s_classNameKey, Resources.Culture);
                }
            // Uses the ribbon item's owner name when an owner exists, otherwise the localized
            // unspecified label.
            string ownerName = (null != item.RibbonItem) && (null != (item.RibbonItem as ISupportsRibbonItemOwner).Owner) ? (item.RibbonItem as ISupportsRibbonItemOwner).Owner.Name : Resources.LABEL_Unspecified;
            ComboProperties comboProperties = new ComboProperties(s_classLabel, s_classNameKey, ownerName, item.IsCustom);
            comboProperties.Label = item.Label;
            comboProperties.Flags = item.CustomizationFlags;
            // Each value is copied only if the source supports it; otherwise the property keeps
            // its default of null text or zero width.
            if (item.Source is ISupportsAccessText)
                comboProperties.AccessText = (item.Source as ISupportsAccessText).AccessText;
            if (item.Source is ISupportsPopupAccessText)
                comboProperties.PopupAccessText = (item.Source as ISupportsPopupAccessText).PopupAccessText;
            if (item.Source is ISupportsWidthSpecification)
                {
                var spec = item.Source as ISupportsWidthSpecification;
                // A null source width becomes 0, while a width of 120 is copied as 120.
                comboProperties.Width = spec.Width.HasValue ? spec.Width.Value : 0;
                }
            comboProperties.AllPropertiesReadOnly = item.IsDeleted;     // Deleted items are fully read-only.
            return comboProperties;
            }

        /// <summary>
        /// Saves the property changes from this instance's label, access texts, and width to the component.
        /// </summary>
        /// <param name="item">The component.</param>
        /// <returns>True if the property value has been applied.</returns>
        public bool SavePropertyChanges(RibbonComponentSpec item)
            {
            // Deleted components are never changed, and false is returned whatever their dirty
            // state.
            if (item.IsDeleted)
                return false;

            // Only a source that implements IRibbonButton can take edits; any other source leaves
            // the component untouched and returns false.
            IRibbonButton button = item.Source as IRibbonButton;
            if (null == button)
                return false;

            if (button is ISupportsLabel)
                {
                var labeledItem = button as ISupportsLabel;
                // A blank label is ignored, so the label cannot be cleared; a label equal to the
                // component's current one is skipped too, leaving IsDirty as it was.
                if (!string.IsNullOrWhiteSpace(this.Label) && !item.Label.Equals(this.Label))
                    {// Label is always read-only for not-custom items. 
                    // The spec and its source get the same label so the tree and the definition
                    // agree.
                    item.Label = labeledItem.Label = this.Label;
                    // Remove/Add operations on custom item with MS container owner mean that container, unbeknownst to MS, has changed,
                    // so renaming may be active (although not current) in MS in this scenario we also have to sync the item+defintion names.
                    if (null == button.Owner)
                        {
                        item.Name = labeledItem.Label;
                        }
                    // Marks the definition as changed as well as the component; the access-text
                    // and width edits below set only IsDirty.
                    item.DefinitionIsDirty = true;
                    item.IsDirty = true;
                    }
                }
            // Null or whitespace access text leaves the button's current text in place; a null
            // current text always counts as different.
            if (!string.IsNullOrWhiteSpace(this.AccessText))
                {
                if (null == button.AccessText || !button.AccessText.Equals(this.AccessText))
                    {
                    button.AccessText = this.AccessText;
                    item.IsDirty = true;
                    }
                }
            if (!string.IsNullOrWhiteSpace(this.PopupAccessText))
                {
                if (null == button.PopupAccessText || !button.PopupAccessText.Equals(this.PopupAccessText))
                    {
                    button.PopupAccessText = this.PopupAccessText;
                    item.IsDirty = true;
                    }
                }
            if (button is ISupportsWidthSpecification)
                {
                var widthSpecification = button as ISupportsWidthSpecification;
                // Width is written only when the new value is positive and the button already has
                // a width: 120 on a button of width 100 sets 120, while a button with a null width
                // is left as is.
                if (this.Width > 0 && widthSpecification.Width.HasValue)
                    {
                    if (this.Width != widthSpecification.Width.Value)
                        {
                        widthSpecification.Width = this.Width;
                        item.IsDirty = true;
                        }
                    }
                }
            // Only the immediate parent is marked dirty here.
            if (item.IsDirty && (null != item.Parent))
                item.Parent.IsDirty = true;
            // Returns the component's IsDirty, which may already be true from earlier edits, so
            // true does not prove this call changed anything.
            return item.IsDirty;
            }
        #region ICustomTypeDescriptor Members

        public override PropertyDescriptorCollection GetProperties()
            {
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);

            // Passing true makes TypeDescriptor reflect the declared public properties without
            // custom type description; Sort then puts the names in s_propertyNames first, in that
            // order.
            PropertyDescriptorCollection standardProperties = TypeDescriptor.GetProperties(this, true).Sort(s_propertyNames);
            #region Populate PropertyDescriptorCollection
            string propertyListAttribute;
            string caption;
            bool isReadOnly;

            foreach (PropertyDescriptor pd in standardProperties)
                {
                // Skips every property not in the allowable list, such as Flags.
                if (!s_allowablePropertyNameList.Contains(pd.Name))
                    continue;

                if (s_hidePropertyNameList.Contains(pd.Name) && !GetIsCustomDefinition())
                    continue;

                // The caption's resource key is PROPERTY_ plus the property name, for example
                // PROPERTY_Width.
                propertyListAttribute = string.Format("PROPERTY_{0}", pd.Name);
                caption = Properties.Resources.ResourceManager.GetString(propertyListAttribute, Resources.Culture);
                // Starts from the instance-wide lock, which Create sets for deleted components; a
                // property locked here skips every check below.
                isReadOnly = this.AllPropertiesReadOnly;
                if (!isReadOnly)
                    {// Can't edit readonly items, don't allow user to change them in WPG.
                    // ProhibitUserCustomizationAfterCreation locks every property at once.
                    if (RibbonHelper.CustomizationFlagSet(this.Flags,
                                            CustomizationProcessingFlags.ProhibitUserCustomizationAfterCreation))
                        isReadOnly = true;
                    else
                        {
                        if (s_readOnlyPropertyNameList.Contains(pd.Name))
                            {
                            // Label stays editable only for custom definitions.
                            isReadOnly = GetIsCustomDefinition() ? false : true;
                            }
                        else if (s_alwaysReadOnlyPropertyNameList.Contains(pd.Name))
                            {
                            isReadOnly = true;
                            }
                        if (!isReadOnly)
                            { // RibbonHelper has reported that the item can be changed, but it may need individual attention.
                            // Flags can still lock a property that is otherwise editable. For a
                            // custom, undeleted item with only
                            // ValidateAgainstWidgetSuppliedMinWidth set, Label, AccessText and
                            // PopupAccessText stay editable, while Width and Owner are read-only.
                            if (pd.Name.Equals("Width"))
                                {
                                if (RibbonHelper.CustomizationFlagSet(this.Flags,
                                                            CustomizationProcessingFlags.ValidateAgainstWidgetSuppliedMinWidth))
                                    isReadOnly = true;
                                }
                            else if (pd.Name.Equals("Label"))
                                {
                                if (RibbonHelper.CustomizationFlagSet(this.Flags,
                                                            CustomizationProcessingFlags.ValidateAgainstWidgetSuppliedLabel))
                                    isReadOnly = true;
                                }
                            else if (pd.Name.Equals("AccessText"))
                                {
                                if (RibbonHelper.CustomizationFlagSet(this.Flags,
                                                            CustomizationProcessingFlags.ValidateAgainstWidgetSuppliedAccessText))
                                    isReadOnly = true;
                                }
                            else if (pd.Name.Equals("PopupAccessText"))
                                {
                                // PopupAccessText is locked by the same
                                // ValidateAgainstWidgetSuppliedAccessText flag as AccessText.
                                if (RibbonHelper.CustomizationFlagSet(this.Flags,
                                                            CustomizationProcessingFlags.ValidateAgainstWidgetSuppliedAccessText))
                                    isReadOnly = true;
                                }
                            }
                        }
                    }
                // Wraps the descriptor with its caption and lock state; a null result is not
                // added, so that property is left out.
                RibbonComponentProperty carcs = RibbonComponentProperty.Create(pd, caption, isReadOnly);
                if (null != carcs)
                    collection.Add(carcs);
                }
            #endregion Populate PropertyDescriptorCollection

            return collection;
            }
        #endregion ICustomTypeDescriptor Members
        }
    }
