/*
 * Builds the object a property grid edits for a ribbon workflow, and writes label and visibility
 * edits back to the workflow definition. Create copies label, flags, owner and visibility from a
 * RibbonComponentSpec. A workflow that modifies a baseline container is treated as non-custom and
 * fully read-only. GetProperties decides which rows are shown and which can be edited.
 * SavePropertyChanges takes the same spec, renames the definition (and a root workflow's name) and
 * saves visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView.RibbonCustomize
    {
    public class WorkflowProperties : RibbonEditorCustomTypeDescriptor
        {
        /// <summary>
        /// Row order and the set of names the grid may show; Flags is not listed.
        /// </summary>
        private static string[] s_propertyNames = new string[] { "Label", "VisibilityExpression", "Owner" };
        private static List<string> s_allowablePropertyNameList = new List<string> (s_propertyNames);
        private static List<string> s_readOnlyPropertyNameList = new List<string> (new String[] { "Label" });
        /// <summary>
        /// VisibilityExpression is shown only for custom definitions.
        /// </summary>
        private static List<string> s_hidePropertyNameList = new List<string> (new String[] { "VisibilityExpression" });
        private static List<string> s_alwaysReadOnlyPropertyNameList = new List<string> (new String[] { "Owner" });
        private static string s_classNameKey = "WorkflowProperties";
        /// <summary>
        /// Loaded from resources on the first Create and shared by all instances.
        /// </summary>
        private static string s_classLabel = null;
        public string Label { get; set; }
        public string VisibilityExpression { get; set; }
        public CustomizationProcessingFlags Flags { get; set; }
        /// <summary>
        /// Private so instances come only from Create.
        /// </summary>
        private WorkflowProperties (string classLabel, string classNameKey, string ownerName, bool isCustomTabDefinition)
            : base (classLabel, classNameKey, ownerName, isCustomTabDefinition)
            {
            }
        /// <summary>
        /// RibbonItem must implement ISupportsRibbonItemOwner or the owner cast throws.
        /// </summary>
        public static WorkflowProperties Create (RibbonComponentSpec item)
            {
            if (s_classLabel == null)
                s_classLabel = Properties.Resources.ResourceManager.GetString (s_classNameKey, Properties.Resources.Culture);

            string ownerName = (item.RibbonItem != null && ((ISupportsRibbonItemOwner)item.RibbonItem).Owner != null) ? ((ISupportsRibbonItemOwner)item.RibbonItem).Owner.Name : Properties.Resources.LABEL_Unspecified;
            // A custom workflow that modifies a baseline container counts as non-custom, so its
            // label is locked and its visibility row hidden.
            WorkflowProperties wfProps = new WorkflowProperties(s_classLabel, s_classNameKey, ownerName, item.IsCustom && !item.ModifiesBaselineContainer);
            wfProps.Label = item.Label;
            wfProps.Flags = item.CustomizationFlags;
            wfProps.VisibilityExpression = wfProps.GetVisibilitySpec (item.Source as ISupportsVisibilitySpec);
            // Deleted workflows and baseline-modifying ones show every row read-only.
            wfProps.AllPropertiesReadOnly = item.IsDeleted || item.ModifiesBaselineContainer;

            return wfProps;
            }
        /// <summary>
        /// Returns item.IsDirty, which may already be true; a deleted item returns false and
        /// nothing is saved.
        /// </summary>
        public bool SavePropertyChanges(RibbonComponentSpec item)
            {
            if (item.IsDeleted)
                return false;

            // A source that is not a workflow definition saves nothing.
            WorkflowDefinition workflowDefinition = item.Source as WorkflowDefinition;
            if (workflowDefinition != null)
                {
                // A blank label is ignored; item.Label must be non-null for Equals.
                if (!String.IsNullOrWhiteSpace (Label) && !item.Label.Equals(Label))
                    {
                    if (RibbonCustomizeControl.IsValidLabelChange(Label, item))
                        {
                        item.Label = workflowDefinition.Label = Label;
                        if (workflowDefinition.Owner == null)               // root-level component  
                            {
                            // A root workflow's name follows its new label.
                            item.Name = workflowDefinition.Name = workflowDefinition.Label;
                            }
                        item.IsDirty = true;
                        item.DefinitionIsDirty = true;
                        }
                    }

                this.SaveVisibilityChanges (item, this.VisibilityExpression, false);
                }
            return item.IsDirty;
            }

        /// <summary>
        /// Builds grid rows from reflected public properties: sorted, filtered, labelled from
        /// "PROPERTY_&lt;Name&gt;" resources and marked read-only.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
            {
            Type type = this.GetType ();
            PropertyDescriptorCollection outputProps = new PropertyDescriptorCollection (null);

            // Rows come out as Label, VisibilityExpression, Owner.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties (this, true).Sort(s_propertyNames);
            foreach (PropertyDescriptor prop in props)
                {
                if (!s_allowablePropertyNameList.Contains (prop.Name))
                    continue;
                if (s_hidePropertyNameList.Contains(prop.Name) && !this.GetIsCustomDefinition())
                    continue;
                
                string displayLabelKey = String.Format("PROPERTY_{0}", prop.Name);
                string displayLabel = Properties.Resources.ResourceManager.GetString(displayLabelKey, Properties.Resources.Culture);
                // Precedence: a fully read-only object, then the NoChange flag, then the name
                // lists, then the label flag.
                bool readonlyProperty = this.AllPropertiesReadOnly;
                if (!readonlyProperty)
                    {
                    if (Flags.CustomizationFlagSet(CustomizationProcessingFlags.NoChange))
                        {
                        readonlyProperty = true;
                        }
                    else
                        {
                        // Label is editable only on custom definitions; Owner never is.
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

                // Rows for which no grid property is created are skipped.
                RibbonComponentProperty rcp = RibbonComponentProperty.Create(prop, displayLabel, readonlyProperty);
                if (rcp != null)
                    outputProps.Add(rcp);
                }
            return outputProps;
            }
        } //class WorkflowProperties
    } //namespace Bentley.RibbonView.RibbonCustomize
