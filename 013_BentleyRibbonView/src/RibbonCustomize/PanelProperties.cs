/*
 * Builds the object a property grid edits for a ribbon group panel, and writes the grid's edits
 * back to the panel definition. Create copies the label, flags and owner name from a
 * RibbonComponentSpec. It matches the panel's type against a lazily built list of localized panel
 * types, and sets a centering flag from the panel's alignment. GetProperties decides which
 * properties the grid shows, in what order and which are read-only. SavePropertyChanges later
 * takes the same spec and pushes a changed label, visibility, panel type and centering into the
 * definition, marking the spec dirty. Create reads item.RibbonItem, while SavePropertyChanges
 * reads item.Source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI;
using Bentley.UI.WpfComponents;

namespace Bentley.RibbonView.RibbonCustomize
    {
    public class PanelProperties : RibbonEditorCustomTypeDescriptor
        {
        /// <summary>
        /// Resource key for the localized class label; it is also passed to the base descriptor.
        /// </summary>
        private static string s_classNameKey = "PanelProperties";
        /// <summary>
        /// Filled from resources by the first Create call and reused by every later instance.
        /// </summary>
        private static string s_classLabel = null;
        /// <summary>
        /// Gives both the display order used by Sort in GetProperties and the set of names the grid
        /// may show; Flags is not listed, so it never appears.
        /// </summary>
        private static string[] s_propertyNames = new string[] { "Label", "PanelType", "CenterContent", "VisibilityExpression", "Owner" };
        private static List<string> s_allowablePropertyNameList = new List<string> (s_propertyNames);
        /// <summary>
        /// Label is editable only when the panel is a custom definition; see GetProperties.
        /// </summary>
        private static List<string> s_readOnlyPropertyNameList = new List<string> (new String[] { "Label" });
        /// <summary>
        /// Shown only for custom definitions; for other panels these rows are skipped entirely.
        /// </summary>
        private static List<string> s_hidePropertyNameList = new List<string> (new String[] { "PanelType", "VisibilityExpression" });
        /// <summary>
        /// Owner is shown but never editable.
        /// </summary>
        private static List<string> s_alwaysReadOnlyPropertyNameList = new List<string> (new String[] { "Owner" });
        /// <summary>
        /// Built on first read of LocalizablePanelTypes and kept for the life of the process.
        /// </summary>
        private static List<LocalizablePanelType> s_localizablePanelTypes = null;
        public string Label { get; set; }
        public string VisibilityExpression { get; set; }
        public bool CenterContent { get; set; }
        public CustomizationProcessingFlags Flags { get; set; }
        public LocalizablePanelType PanelType { get; set; }

        /// <summary>
        /// Four entries, one per supported panel type, each pairing a localized label with its
        /// RibbonGroupPanelType; the grid offers these as the choices for PanelType. Labels are
        /// read from resources once, so a later culture change is not reflected.
        /// </summary>
        public static List<LocalizablePanelType> LocalizablePanelTypes
            {
            get
                {
                // display strings must be localized...
                if (s_localizablePanelTypes == null)
                    {
                    s_localizablePanelTypes = new List<LocalizablePanelType>();
                    s_localizablePanelTypes.Add (new LocalizablePanelType () { Label = Properties.Resources.LABEL_HorizontalStacked, PanelType = RibbonGroupPanelType.HorizontalStacked });
                    s_localizablePanelTypes.Add(new LocalizablePanelType() { Label = Properties.Resources.LABEL_VerticalStacked, PanelType = RibbonGroupPanelType.VerticalStacked });
                    s_localizablePanelTypes.Add(new LocalizablePanelType() { Label = Properties.Resources.LABEL_Collapsible, PanelType = RibbonGroupPanelType.Collapsible });
                    s_localizablePanelTypes.Add(new LocalizablePanelType() { Label = Properties.Resources.LABEL_OrderedWrap, PanelType = RibbonGroupPanelType.OrderedWrap });
                    }
                return s_localizablePanelTypes;
                }
            }

        /// <summary>
        /// Private so instances are only made through Create, which fills every property.
        /// </summary>
        private PanelProperties (string classLabel, string classNameKey, string ownerName, bool isCustomDefinition)
            : base (classLabel, classNameKey, ownerName, isCustomDefinition)
            {
            }
        /// <summary>
        /// Snapshot of a panel spec for editing; nothing is written back until SavePropertyChanges
        /// is called with the same spec.
        /// </summary>
        public static PanelProperties Create (RibbonComponentSpec item)
            {
            if (s_classLabel == null)
                s_classLabel = Properties.Resources.ResourceManager.GetString (s_classNameKey, Properties.Resources.Culture);

            // Null when the ribbon item is not a panel definition; PanelType then stays null and
            // CenterContent stays false.
            RibbonGroupPanelDefinition panelDefinition = item.RibbonItem as RibbonGroupPanelDefinition;
            // RibbonItem must implement ISupportsRibbonItemOwner, or the cast throws; with no item
            // or no owner the localized "unspecified" label is used.
            string ownerName = (item.RibbonItem != null && ((ISupportsRibbonItemOwner)item.RibbonItem).Owner != null) ? ((ISupportsRibbonItemOwner)item.RibbonItem).Owner.Name : Properties.Resources.LABEL_Unspecified;
            PanelProperties panelProps = new PanelProperties(s_classLabel, s_classNameKey, ownerName, item.IsCustom);
            panelProps.Label = item.Label;
            panelProps.Flags = item.CustomizationFlags;
            if (panelDefinition != null)
                {
                // If the definition's type matches none of the four entries, PanelType is left
                // null.
                foreach (LocalizablePanelType lpt in LocalizablePanelTypes)
                    {
                    if (lpt.PanelType == panelDefinition.PanelType)
                    {
                        panelProps.PanelType = lpt;
                        break;
                    }
                    }

                    // How the panel will align the content when the panel has extra space
                    if (((panelDefinition.PanelType == RibbonGroupPanelType.HorizontalStacked &&
                    panelDefinition.HorizontalAlignment.HasValue && panelDefinition.HorizontalAlignment.Value == HorizontalAlignmentType.Center) ||
                    ((panelDefinition.PanelType == RibbonGroupPanelType.VerticalStacked && 
                    panelDefinition.VerticalAlignment.HasValue && panelDefinition.VerticalAlignment.Value == VerticalAlignmentType.Center))))
                        panelProps.CenterContent = true;
                }

            // Visibility comes from item.Source; a source without ISupportsVisibilitySpec is
            // passed as null.
            panelProps.VisibilityExpression = panelProps.GetVisibilitySpec (item.Source as ISupportsVisibilitySpec);
            // A deleted panel is shown with every property read-only.
            panelProps.AllPropertiesReadOnly = item.IsDeleted;

            return panelProps;
            }
        /// <summary>
        /// Returns item.IsDirty, which can already be true from earlier edits even when this call
        /// changes nothing; a deleted item returns false and nothing is saved.
        /// </summary>
        public bool SavePropertyChanges(RibbonComponentSpec item)
            {
            if (item.IsDeleted)
                return false;

            // When the source is not a panel definition nothing is written and the current dirty
            // state is returned.
            RibbonGroupPanelDefinition panelDefinition = item.Source as RibbonGroupPanelDefinition;
            if (panelDefinition != null)
                {
                // A blank label is ignored, so the label cannot be cleared; item.Label must be
                // non-null for Equals.
                if (!String.IsNullOrWhiteSpace (Label) && !item.Label.Equals(Label))
                    {
                    if (RibbonCustomizeControl.IsValidLabelChange(Label, item))
                        {
                        // Sets both the spec and the definition so they stay in step.
                        item.Label = panelDefinition.Label = Label;
                        item.DefinitionIsDirty = true;
                        item.IsDirty = true;
                        }
                    }

                this.SaveVisibilityChanges (item, this.VisibilityExpression, false);

                // Compares against the entry chosen in the grid, so PanelType must hold a value
                // here.
                if (panelDefinition.PanelType != this.PanelType.PanelType)
                    {
                    panelDefinition.PanelType = this.PanelType.PanelType;
                    item.DefinitionIsDirty = true;
                    item.IsDirty = true;
                    }

                // Worked out after any type change, so centering is judged for the new type: a
                // VerticalStacked panel centered vertically that becomes HorizontalStacked with no
                // horizontal alignment reads as not centered, and if CenterContent is true the
                // horizontal alignment is then set to Center.
                bool panelDefinitionCentersContent = false;
                if ((panelDefinition.PanelType == RibbonGroupPanelType.HorizontalStacked && panelDefinition.HorizontalAlignment.HasValue && panelDefinition.HorizontalAlignment.Value == HorizontalAlignmentType.Center) ||
                     (panelDefinition.PanelType == RibbonGroupPanelType.VerticalStacked && panelDefinition.VerticalAlignment.HasValue && panelDefinition.VerticalAlignment.Value == VerticalAlignmentType.Center))
                    {
                    panelDefinitionCentersContent = true;
                    }

            
                if (panelDefinitionCentersContent != CenterContent)
                    {
                    // Only the two stacked types carry an alignment that this code changes;
                    // unchecking resets to Left or Top.
                    if (panelDefinition.PanelType == RibbonGroupPanelType.HorizontalStacked)
                        {
                        panelDefinition.HorizontalAlignment = CenterContent ? HorizontalAlignmentType.Center : HorizontalAlignmentType.Left;
                        }
                    else if (panelDefinition.PanelType == RibbonGroupPanelType.VerticalStacked)
                        {
                        panelDefinition.VerticalAlignment = CenterContent ? VerticalAlignmentType.Center : VerticalAlignmentType.Top;
                        }

                    item.DefinitionIsDirty = true;
                    item.IsDirty = true;
                    }
                }
            return item.IsDirty;
            }
        /// <summary>
        /// Turns the reflected public properties into grid rows: sorted by s_propertyNames,
        /// filtered, given a localized label and a per-row read-only decision.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
            {
            Type type = this.GetType ();
            PropertyDescriptorCollection outputProps = new PropertyDescriptorCollection (null);

            // Sort with a name array puts the listed names first in that order: Label, PanelType,
            // CenterContent, VisibilityExpression, Owner.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties (this, true).Sort(s_propertyNames);
            foreach (PropertyDescriptor prop in props)
                {
                if (!s_allowablePropertyNameList.Contains (prop.Name))
                    continue;
                if (s_hidePropertyNameList.Contains(prop.Name) && !this.GetIsCustomDefinition())
                    continue;
                
                // For CenterContent the key is "PROPERTY_CenterContent".
                string displayLabelKey = String.Format("PROPERTY_{0}", prop.Name);
                string displayLabel = Properties.Resources.ResourceManager.GetString(displayLabelKey, Properties.Resources.Culture);
                // Precedence: a fully read-only object wins, then the NoChange flag, then the
                // per-name lists, then the label flag.
                bool readonlyProperty = this.AllPropertiesReadOnly;
                if (!readonlyProperty)
                    {
                    if (Flags.CustomizationFlagSet(CustomizationProcessingFlags.NoChange))
                        {
                        readonlyProperty = true;
                        }
                    else
                        {
                        // Label is editable only on custom definitions.
                        if (s_readOnlyPropertyNameList.Contains(prop.Name))
                            readonlyProperty = !this.GetIsCustomDefinition();
                        else if (s_alwaysReadOnlyPropertyNameList.Contains(prop.Name))
                            readonlyProperty = true;

                        // A specific LVL, keyin, or tab label cannot be changed. Changes to the label will be performed by edits to the attendant definitionLabel...the label will reflect these changes.
                        if (!readonlyProperty &&
                            (prop.Name.Equals("Label") && Flags.CustomizationFlagSet(CustomizationProcessingFlags.NoAccessTextOrLabelChange)))
                            {
                            readonlyProperty = true;
                            }
                        }
                    }
                    
                // Rows for which no grid property is created are dropped.
                RibbonComponentProperty rcp = RibbonComponentProperty.Create(prop, displayLabel, readonlyProperty);
                if (rcp != null)
                    outputProps.Add(rcp);
                }
            return outputProps;
            }
        }
    }
