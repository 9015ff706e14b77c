/*
 * Builds and tracks the tree of observable nodes that a ribbon customization UI edits, each node
 * wrapping a ribbon or menu definition, an XDataTree node or a named command held in Source.
 * Static factories turn definitions, references resolved through RibbonDefinitionsCache, dgnlib
 * nodes and commands into nodes, recursing into panels, button groups and drop-down containers.
 * SetPropertiesFromDefintion then compares each node's owners against the application's ribbon
 * customizations file to decide whether it is custom, read-only, deleted or modifying a baseline
 * item. Parent links, dirtiness and draggability are set by the Items collection handler, so
 * children must be added through Items for them to exist. The resulting flags drive LabelSuffix,
 * IsRevertable and the choice between writing a definition or only a reference.
 */
using Bentley.Connect.Client;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.General;
using Bentley.GeometryNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.WPF;
using Bentley.RibbonView.Properties;
using Bentley.UI.Mvvm;
using Bentley.UI.Threading;
using Bentley.UI.WpfComponents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;

namespace Bentley.RibbonView.RibbonCustomize
    {
    /// <summary>
    /// Provides a common UI component (with properties) for a variety of ribbon/toolbox related items in
    /// order to apply common user interface functionalities.
    /// </summary>
    public class RibbonComponentSpec : ObservableObject
        {
        private string m_name = String.Empty;
        private string m_label = String.Empty;
        private bool m_isSelected = false;
        private bool m_isExpanded = false;
        private bool m_isInEditMode = false;
        private bool m_isVisible = true;
        private bool m_isDeleted = false;
        /// <summary>
        /// Set when this node has pending changes; the IsDirty setter pushes HasDirtyChildren up
        /// the Parent chain whenever it turns true.
        /// </summary>
        private bool m_isDirty = false;
        /// <summary>
        /// Marks that the wrapped definition itself changed, not only its placement; turning it on
        /// also turns on IsDirty, and NeedsDefinitionWritten and OnlyItemReferenceUpdateRequired
        /// both read it.
        /// </summary>
        private bool m_definitionIsDirty = false;
        private bool m_isEnabled = true;
        /// <summary>
        /// Backing field of ModifiesBaselineContainer.
        /// </summary>
        private bool m_modifiesBaselineDef = false;
        private bool m_isCustom = false;
        private bool m_hasDirtyChildren = false;
        /// <summary>
        /// Backing field of ModifiesBaselineRef; set by SetPropertiesFromDefintion when this node
        /// is a reference in the customizations file to an item defined elsewhere with no baseline
        /// item.
        /// </summary>
        private bool m_ModifiesBaselineRef = false;
        private bool m_RevertPending = false;
        /// <summary>
        /// Cache for ToolTipString; a null or blank value makes the getter rebuild it, and only the
        /// Name setter clears it, so later owner or IsCustom changes are not reflected until Name
        /// changes.
        /// </summary>
        private string m_ToolTipString = null;

        /// <summary>
        /// Stores a reference to the IRibbonItemOwner instance that specifies this component,
        /// if the component is specified by reference. Otherwise this will be null.
        /// </summary>
        public IRibbonItemOwner ItemReferenceOwner  { get; set; }

        /// <summary>
        /// Stores a reference to the IRibbonItemOwner instance that has the actual definition for this component.
        /// </summary>
        public IRibbonItemOwner DefinitionItemOwner { get; set; }

        /// <summary>
        /// Flag which indicates if the this item is one of the components that are populated at runtime by the application.
        /// </summary>
        public bool IsApplicationProvided {get; set;}

        /// <summary>
        /// Stores a reference to the source object for this component. This will normally be a
        /// IRibbonItem object. As a IRibbonItem or IMenuItemDefinition object carries all the information about this
        /// component in a way that sufficient to support a user customization.
        /// A RibbonComponentSpec is used to carry additional custom lightweight details (such as IsReadOnly etc.).
        /// However when custom components are created they may not take IRibbonItem as a Source. For 
        /// example the categories that are used in the toolbox are lightweight and Source will
        /// contain a value which is compatible the respective control in which this is ran.
        /// </summary>
        public Object Source { get; set; }

        /// <summary>
        /// Fixed at construction: the copy constructor copies it and the other constructor takes it
        /// as an argument; the IsValid*Source checks, IsContainerType and ToolTipString all branch
        /// on it.
        /// </summary>
        public RibbonComponentType RibbonComponentType { get; private set;}

        /// <summary>
        /// Each constructor creates this collection and hooks Children_CollectionChanged before
        /// anything is added, so every child added later gets its Parent set and inherits dirtiness
        /// and drag limits.
        /// </summary>
        public ObservableCollection<RibbonComponentSpec>  Items { get; private set; }
        
        public ImageSource Image { get; set; }

        /// <summary>
        /// Assigned by the parent's Children_CollectionChanged when this node is added to its
        /// Items; IsDirty and HasDirtyChildren propagate upward through it and LabelSuffix inspects
        /// it.
        /// </summary>
        public RibbonComponentSpec Parent { get; set; }

        public RibbonComponentSpec PreviousParent { get; set; }

        public Boolean HasModifiedProperties { get; set; }

        public Boolean IsReadOnly { get; set; }

        /// <summary>
        /// Set only by CreateItemFromDgnlibNodeViewModel, for Tasks nodes whose EC instance marks a
        /// verbose task; IsValidTabSource accepts a Tasks node only when this is true.
        /// </summary>
        public Boolean IsWorkflowTask { get; private set; }

        /// <summary>
        /// Set by SetPropertiesFromDefintion when the definition or the reference owner is the
        /// customizations file; the copy constructor does not carry it over.
        /// </summary>
        public Boolean IsPersistedCustomComponent { get; private set; }

        public Boolean HasDeletedPersistedChild { get; set; }

        /// <summary>
        /// The main constructor sets it true; it is cleared when the node's flags include
        /// IsNotAllowed, or when the node is added under a parent that isn't draggable or whose
        /// flags include ChildrenNotAllowed.
        /// </summary>
        public bool IsDraggable { get; set; }

        /// <summary>
        /// Initialised from the Priority of an IRibbonItem source; stays 0 for other sources.
        /// </summary>
        public Double SortPriority { get; set; }

        public string BaseDefinitionName { get; set; }

        /// <summary>
        /// Starts from the flags that RibbonHelper reports with the label lookup;
        /// SetPropertiesFromDefintion may OR ChildrenNotAllowed into it, and the factories read
        /// IsNotAllowed and ChildrenNotAllowed to set IsDraggable and IsEnabled.
        /// </summary>
        public CustomizationProcessingFlags CustomizationFlags { get; internal set; }  

        /// <summary>
        /// Set true by CreateNewTargetComponent on copies made with cleared customization flags,
        /// together with a null DefinitionItemOwner, IsDirty and IsCustom.
        /// </summary>
        public bool ImportLocalCopy { get; set; }

        //if true then a reference to an item in the personal dgnlib is written in the
        //RBN file otherwise a copy of the definition is stored. Items that do not normally
        //allow definitions to be stored in the RBN (tabs, groups, panels etc.) use a reference
        //to the equivalent category in the PWS dgnlib. 
        public bool IsItemSpecifiedByReference
            {
            // Only ItemReferenceOwner decides this; a node with a definition owner and no
            // reference owner counts as stored by definition.
            get { return null != ItemReferenceOwner; }
            }

        /// <summary>
        /// Convenience method to return the owner that specifies this item in XML (whether by definition or reference)
        /// </summary>
        public IRibbonItemOwner SpecifyingItemOwner
            {
            get { return null != ItemReferenceOwner ? ItemReferenceOwner : DefinitionItemOwner; }
            }

        /// <summary>
        /// Convenience method to check if a given item's owner is a DgnFileRibbonItemOwner instance.
        /// These are the only ribbon items whose definitions can be stored and updated in a dgnlib
        /// file that is not baseline or PWS dgnlib.
        /// </summary>
        /// <param name="owner">The item owner to test</param>
        public static bool ItemInEditableDgnlib(IRibbonItemOwner owner)
            {
            // Only owners backed by a dgnlib file can qualify; a null owner or any other owner
            // kind gives false.
            DgnFileRibbonItemOwner dgnFileOwner = owner as DgnFileRibbonItemOwner;
            if (null == dgnFileOwner )
                return false;

            // A writable dgnlib qualifies, and the personal dgnlib qualifies even when read-only.
            // Example: a read-only dgnlib that is not the personal one gives false || false, so
            // false.
            return !dgnFileOwner.IsReadOnly || dgnFileOwner.IsPersonalDgnlib;
            }

        /// <summary>
        /// Clears the CustomizationFlags property of this item and of all children.
        /// </summary>
        internal void ClearCustomizationFlags()
            {
            // Resets this node's own flags first, then those stored on the wrapped definition
            // tree; when Source is not an IRibbonItemDefinition only the node's own flags change.
            CustomizationFlags = CustomizationProcessingFlags.None;
            ClearCustomizationFlags(Source as IRibbonItemDefinition);
            }

        /// <summary>
        /// Clears the CustomizationFlags property on the given definition and on all of its children.
        /// </summary>
        /// <param name="itemDef"></param>
        internal static void ClearCustomizationFlags(IRibbonItemDefinition itemDef)
            {
            // Application-generated definitions are left untouched, and so are their children,
            // since recursion stops here.
            if (null == itemDef || itemDef.IsApplicationGenerated)
                {
                return;
                }

            List<IRibbonItem> itemsToInspect = null;
            // The definition's own flags are cleared before its type is examined, so non-container
            // definitions are still reset.
            itemDef.CustomizationFlags = CustomizationProcessingFlags.None;

            // Only panels and groups are descended into; every other type, tabs included, has just
            // its own flags cleared.
            switch (itemDef.ItemType)
                {
                case RibbonItemType.Panel:
                    {
                    RibbonGroupPanelDefinition gpDef = itemDef as RibbonGroupPanelDefinition;
                    itemsToInspect = gpDef.Items;
                    break;
                    }

                case RibbonItemType.Group:
                    {
                    RibbonGroupDefinition gDef = itemDef as RibbonGroupDefinition;
                    itemsToInspect = gDef.Items;
                    break;
                    }

                default:
                    {
                    break;
                    }
                }

            if (null != itemsToInspect)
                {
                foreach (IRibbonItem itemToInspect in itemsToInspect)
                    {
                    // Children that are not IRibbonItemDefinition arrive as null and are ignored
                    // by the null check at the top of the recursion.
                    ClearCustomizationFlags(itemToInspect as IRibbonItemDefinition);
                    }
                }
            }

        /// <summary>
        /// Builds the node to insert into the target tree for sourceItem. Named commands become new
        /// buttons, tabs, groups and panels get their definitions cloned and children rebuilt,
        /// drop-down containers are rebuilt by CreateGroupItemRecursive, and other items are copied
        /// with a cloned definition. With clearTabGroupPanelCustomizationFlags true the result
        /// becomes a dirty, custom local copy with no definition owner, which makes
        /// NeedsDefinitionWritten return true for it. A failed clone or component build returns
        /// null.
        /// </summary>
        internal static RibbonComponentSpec CreateNewTargetComponent(RibbonComponentSpec sourceItem, RibbonDefinitionsCache cache, bool clearTabGroupPanelCustomizationFlags)
            {
            // With the flag true the button gets GroupPanelSize, otherwise Default size.
            if (sourceItem.RibbonComponentType == RibbonComponentType.NamedCommand)
                {                
                //the source item is a command - create a button that can reference this command.
                return ConvertNamedCommandToNewButtonDefiniton(sourceItem, clearTabGroupPanelCustomizationFlags ? RibbonButtonSize.GroupPanelSize : RibbonButtonSize.Default);
                }

            //create a different component depending on the source item we are given.
            if (null == sourceItem.RibbonItem)
                return new RibbonComponentSpec(sourceItem);

            IRibbonItemDefinition itemDef = sourceItem.RibbonItem as IRibbonItemDefinition;
            // Sources that are not definitions, such as references, and application-provided items
            // fall back to a plain copy made by the copy constructor.
            if (null == itemDef || sourceItem.IsApplicationProvided)
            //following not supported at this time. This would be the case when a template has a structure predefined that should be copied. the tab
            //probably should only be loaded if the template is instantiated though.
                return new RibbonComponentSpec(sourceItem);

            switch (itemDef.ItemType)
                {
                case RibbonItemType.Tab:
                    {
                    // Work is done on a clone so the flag clearing and owner changes below land on
                    // the new node's definition rather than on sourceItem's.
                    RibbonTabDefinition newItemDef = itemDef.Clone() as RibbonTabDefinition;
                    if (null == newItemDef )
                        return null;

                    if (clearTabGroupPanelCustomizationFlags)
                        ClearCustomizationFlags(newItemDef);

                    // The owner handed to the new node is the cloned definition's own owner; a
                    // null component aborts the whole copy.
                    RibbonComponentSpec clone = CreateItemFromDefiniton(newItemDef, cache, newItemDef.Owner);
                    if (null == clone)
                        return null;

                    // These four settings turn the node into a new local copy: with
                    // DefinitionItemOwner null and IsDirty set, NeedsDefinitionWritten returns
                    // true for it.
                    if (clearTabGroupPanelCustomizationFlags )
                        {
                        clone.ImportLocalCopy   = true;
                        clone.DefinitionItemOwner = null;
                        clone.IsDirty           = true;
                        clone.IsCustom          = true;
                        }

                    // Child groups are filled in by OptionsWindowViewModel from the cloned tab
                    // definition, passing the same flag so the children are treated the same way.
                    OptionsWindowViewModel.AddGroupsToTab(newItemDef, clone, cache, clearTabGroupPanelCustomizationFlags);
                    return clone;
                    }

                case RibbonItemType.Group:
                    {
                    RibbonGroupDefinition newItemDef = itemDef.Clone() as RibbonGroupDefinition;
                    if (null == newItemDef)
                        return null;

                    if (clearTabGroupPanelCustomizationFlags)
                        ClearCustomizationFlags(newItemDef);

                    RibbonComponentSpec clone = CreateItemFromDefiniton(newItemDef, cache, newItemDef.Owner);
                    if (null == clone)
                        return null;

                    if (clearTabGroupPanelCustomizationFlags)
                        {
                        clone.ImportLocalCopy = true;
                        clone.DefinitionItemOwner = null;
                        clone.IsDirty = true;
                        clone.IsCustom = true;
                        }

                    // Group contents are rebuilt from the cloned group definition under the new
                    // node.
                    OptionsWindowViewModel.AddItemsToGroup(newItemDef, clone, cache, clearTabGroupPanelCustomizationFlags);
                    return clone;
                    }

                case RibbonItemType.Panel:
                    {
                    RibbonGroupPanelDefinition newItemDef = itemDef.Clone() as RibbonGroupPanelDefinition;
                    if (null == newItemDef)
                        return null;

                    if (clearTabGroupPanelCustomizationFlags)
                        ClearCustomizationFlags(newItemDef);

                    RibbonComponentSpec clone = CreateItemFromDefiniton(newItemDef, cache, newItemDef.Owner);
                    if (null == clone)
                        return null;
                    
                    if (clearTabGroupPanelCustomizationFlags)
                        {
                        clone.ImportLocalCopy = true;
                        clone.DefinitionItemOwner = null;
                        clone.IsDirty = true;
                        clone.IsCustom = true;
                        }

                    // Panel contents are rebuilt from the cloned panel definition under the new
                    // node.
                    OptionsWindowViewModel.AddItemsToPanel(newItemDef, clone, cache, true);
                    return clone;
                    }

                default:
                    {
                    //copy drop down button items newly added via the Options window
                    if (sourceItem.Source is ISupportsDropDownContainerDefinition)
                        {
                        // Drop-down style sources are cloned and, with the flag set, have their
                        // flags cleared and owner removed before the node tree is built from them.
                        IRibbonItemDefinition newItemDef = itemDef.Clone() as IRibbonItemDefinition;
                        if (null == newItemDef)
                            return null;

                        if (clearTabGroupPanelCustomizationFlags)
                            {
                            ClearCustomizationFlags(newItemDef);
                            (newItemDef as ISupportsRibbonItemOwner).Owner = null;
                            }

                        // CreateGroupItemRecursive builds the node and its drop-down children from
                        // the clone; a null result is returned unchanged.
                        RibbonComponentSpec clone = CreateGroupItemRecursive(newItemDef, cache, clearTabGroupPanelCustomizationFlags);
                        if ( null != clone )
                            {
                            if (clearTabGroupPanelCustomizationFlags)
                                {
                                clone.ImportLocalCopy = true;
                                clone.DefinitionItemOwner = null;
                                clone.IsDirty = true;
                                clone.IsCustom = true;
                                // The node's own flags are reset as well, because building it may
                                // have set flags from the label lookup or added ChildrenNotAllowed
                                // from the owner checks.
                                clone.CustomizationFlags = CustomizationProcessingFlags.None;
                                }
                            }

                        return clone;
                        }

                    // Remaining items are copied with the copy constructor, then given a fresh
                    // clone of the definition as Source; the clone becomes null if it is not a
                    // RibbonItem.
                    RibbonComponentSpec target = new RibbonComponentSpec(sourceItem);
                    RibbonItem newDef = itemDef.Clone() as RibbonItem;
                    target.Source = newDef;

                    // we need to clear the customization flags for a new ribbon components added from Options dlg
                    if (!itemDef.IsApplicationGenerated)
                        {          
                        // Flags are cleared only for definitions that are not application
                        // generated and only when the caller asked for it.
                        if (clearTabGroupPanelCustomizationFlags)
                            {   
                            ClearCustomizationFlags(newDef as IRibbonItemDefinition);
                            target.CustomizationFlags = CustomizationProcessingFlags.None;
                            }
                        }
                    
                    return target;
                    }
                }
            }

        /// <summary>
        /// Creates a copy of the given component, including copies of all of its children.
        /// </summary>
        public RibbonComponentSpec(RibbonComponentSpec item)
            {
            // Copies identity, state and presentation values; IsDirty, IsDeleted, IsEnabled,
            // IsWorkflowTask, ModifiesBaselineRef, Parent and other properties not listed keep
            // their defaults, so a copy starts clean, enabled and unattached.
            Name = item.Name;
            Label = item.Label;
            IsSelected = item.IsSelected;
            IsExpanded = item.IsExpanded;
            IsVisible = item.IsVisible;
            RibbonComponentType = item.RibbonComponentType;
            IsCustom = item.IsCustom;
            ModifiesBaselineContainer = item.ModifiesBaselineContainer;
            IsReadOnly = item.IsReadOnly;
            SortPriority = item.SortPriority;
            Image = item.Image;

            // An ICloneable Source is cloned so changes to the copy's definition stay off the
            // original; any other Source object is shared by both nodes.
            ICloneable cloneableSource = item.Source as ICloneable;
            if (null != cloneableSource)
                Source = cloneableSource.Clone();
            else
                Source = item.Source;

            BaseDefinitionName = item.BaseDefinitionName;
            ItemReferenceOwner = item.ItemReferenceOwner;
            DefinitionItemOwner = item.DefinitionItemOwner;
            Items = new ObservableCollection<RibbonComponentSpec>();
            // Flags and IsDraggable are set before the handler is attached and children are
            // copied, because Children_CollectionChanged reads this node's IsDraggable and
            // ChildrenNotAllowed flag for each child it receives.
            CustomizationFlags = item.CustomizationFlags;
            IsDraggable = item.IsDraggable;
            IsApplicationProvided = item.IsApplicationProvided;
            Items.CollectionChanged += Children_CollectionChanged;

            // Children are copied recursively and each passes through the handler, so every copied
            // child gets this copy as Parent and loses draggability if this copy forbids it.
            foreach (RibbonComponentSpec child in item.Items)
                {
                RibbonComponentSpec childCopy = new RibbonComponentSpec(child);
                if (null != childCopy)
                    Items.Add(childCopy);
                }
            }

        /// <summary>
        /// Builds a childless node; the optional image defaults to null, and the node starts
        /// draggable and enabled.
        /// </summary>
        public RibbonComponentSpec(string name, string label, object source, RibbonComponentType type, ImageSource image = null)
            {
            Name = name;
            Label = label;
            Source = source;
            RibbonComponentType = type;
            Image = image;
            IsDraggable = true;

            // Priority, application-generated state and base tab or group name are read only when
            // Source has the matching type; otherwise SortPriority stays 0, IsApplicationProvided
            // false and BaseDefinitionName null.
            if (source is IRibbonItem)
                SortPriority = (source as IRibbonItem).Priority;

            if (source is RibbonItem)
                IsApplicationProvided = (source as RibbonItem).IsApplicationGenerated;

            if (source is RibbonTabDefinition)
                {
                BaseDefinitionName = (source as RibbonTabDefinition).BaseTab;
                }
            else if (source is RibbonGroupDefinition && null != (source as RibbonGroupDefinition).BaseGroup)
                {
                BaseDefinitionName = (source as RibbonGroupDefinition).BaseGroup;
                }

            // Items is created last and hooked to the handler so children added by the factories
            // get their Parent link.
            Items = new ObservableCollection<RibbonComponentSpec>();
            Items.CollectionChanged += Children_CollectionChanged;
            }

        /// <summary>
        /// Creates a component from a ribbon item, using the label and image provided for the item.
        /// </summary>
        public static RibbonComponentSpec CreateItemFromDefiniton(IRibbonItem itemDef, RibbonDefinitionsCache cache, IRibbonItemOwner definitionOwner = null, IRibbonItemOwner referenceOwner = null)
            {
            if (null == itemDef)
                {
                return null;
                }

            // Item types with no mapping give RibbonComponentType.Unknown.
            RibbonComponentType componentType = GetComponentTypeFromRibbonItemType(itemDef.ItemType);
            string label;
            ImageSource image;
            CustomizationProcessingFlags processingFlags = CustomizationProcessingFlags.None;
            // The helper also returns customization flags; if it fails the label falls back to the
            // item's internal Name. Example: a definition whose label cannot be resolved appears
            // in the tree under its Name.
            if (StatusInt.Success != RibbonHelper.GetLabelAndImageForItem(out label, out image, out processingFlags, itemDef, cache))
                label = itemDef.Name;

            RibbonComponentSpec spec = new RibbonComponentSpec(itemDef.Name, label, itemDef, componentType, image);
            // Flags are assigned before SetPropertiesFromDefintion because that method ORs
            // ChildrenNotAllowed into them; swapping the two lines would lose that bit.
            spec.CustomizationFlags = processingFlags;
            spec.SetPropertiesFromDefintion(cache, definitionOwner, referenceOwner);

            // Items that customization forbids stay visible in the tree but cannot be dragged.
            if (RibbonHelper.CustomizationFlagSet(spec.CustomizationFlags, CustomizationProcessingFlags.IsNotAllowed))
                {
                spec.IsDraggable = false;
                }

            return spec;
            }

        internal static RibbonComponentSpec CreateItemFromDgnlibNodeViewModel(DgnlibNodeViewModel dgnlibNode, RibbonComponentType containerType, RibbonComponentType leafType, RibbonComponentSpec parent = null)
            {
            // A node with at least one child gets containerType, otherwise leafType; a null or
            // empty child list gives a leaf.
            bool hasChildren = null != dgnlibNode.ChildComponents && dgnlibNode.ChildComponents.Count > 0;
            RibbonComponentSpec spec = new RibbonComponentSpec(dgnlibNode.Name, dgnlibNode.Label, dgnlibNode, hasChildren ? containerType : leafType, dgnlibNode.Image);

            if (spec.RibbonComponentType == RibbonComponentType.Tasks)
                {
                // Only Tasks nodes are examined: the base UI class instance on the data tree node
                // must hold a true ToolContainer.VerboseTask value, read as false when missing.
                XDataTreeNode dataTreeNode = dgnlibNode.DataTreeNode;
                IECInstance instance = XDataTreeManager.GetECInstanceByClassName(dataTreeNode.OriginalECInstanceList, DgnlibUserInterfaceManager.BaseClassName);
                if (null != instance && ECInstanceHelper.GetInstanceBoolValue(instance, "ToolContainer.VerboseTask", false))
                    spec.IsWorkflowTask = true;
                }

            if (hasChildren)
                {
                foreach (DgnlibNodeViewModel childNode in dgnlibNode.ChildComponents)
                    {
                    // Children are built recursively with the same type pair and added through
                    // Items, so the handler links each one to this node.
                    RibbonComponentSpec child = CreateItemFromDgnlibNodeViewModel(childNode, containerType, leafType, spec);
                    if (null != child)
                        spec.Items.Add(child);
                    }
                }

            return spec;
            }

        /// <summary>
        /// Compares owners by full file name, ignoring case in the current culture. Two null owners
        /// count as the same, exactly one null counts as different, and distinct owner objects
        /// naming the same file count as the same.
        /// </summary>
        public bool ReferenceAndDefinitionHasSameOwner()
            {
            if (null == ItemReferenceOwner && null == DefinitionItemOwner)
                return true;

            if (null == ItemReferenceOwner || null == DefinitionItemOwner)
                return false;

            return 0 == String.Compare(ItemReferenceOwner.FullFileName, DefinitionItemOwner.FullFileName, StringComparison.CurrentCultureIgnoreCase);
            }

        /// <summary>
        /// Sets the owners and the custom, deleted and read-only state of this component from its definition.
        /// </summary>
        private void SetPropertiesFromDefintion(RibbonDefinitionsCache cache, IRibbonItemOwner definitionOwner, IRibbonItemOwner referenceOwner)
            {
            // The node starts read-only; only the paths that end by setting IsReadOnly false make
            // it editable, and IsCustom is left as it was on every path that returns early.
            IsReadOnly = true;
            IRibbonItem ribbonItem = RibbonItem;

            if (null != ribbonItem && ribbonItem.ItemType == RibbonItemType.WorkflowTask)
                {
                WorkflowDefinition workflowDef = ribbonItem as WorkflowDefinition;
                // A workflow not tied to a tab collection is made custom and editable at once, and
                // the method returns before assigning either owner property or computing any
                // flags.
                if (null == workflowDef.TabCollectionName)
                    {
                    IsCustom = true;
                    IsReadOnly = false;
                    return;
                    }

                // A removed workflow keeps the owners passed in by the caller.
                IsDeleted = (ribbonItem as ISupportsRemoveByReference).IsRemovedItem;
                if (!IsDeleted)
                    {
                    // For a workflow with a baseline, the workflow's own owner becomes the
                    // reference owner and the baseline's owner the definition owner; without a
                    // baseline its own owner is the definition owner and there is no reference.
                    // These replace the caller's arguments.
                    referenceOwner = null != ribbonItem.BaselineItem ? (ribbonItem as ISupportsRibbonItemOwner).Owner : null;
                    definitionOwner = null != ribbonItem.BaselineItem ? (ribbonItem.BaselineItem as ISupportsRibbonItemOwner).Owner : (ribbonItem as ISupportsRibbonItemOwner).Owner;
                    }
                }

            ItemReferenceOwner = referenceOwner;
            DefinitionItemOwner = definitionOwner;

            // Whether this node is custom depends entirely on whether its owners point at this
            // customizations file; with no such file the name is null.
            DgnFile customizationsFile = RibbonViewApp.Instance.RibbonCustomizationsFile;
            string customizationsFileName = null != customizationsFile ? customizationsFile.GetFileName() : null;

            DgnFileRibbonItemOwner dgnDefinitionOwner = definitionOwner as DgnFileRibbonItemOwner;
            DgnFileRibbonItemOwner dgnReferenceOwner = referenceOwner as DgnFileRibbonItemOwner;
            // Each test needs a dgnlib-backed owner whose full file name matches the
            // customizations file name, ignoring case.
            bool definitionInCustomizationsFile = null != dgnDefinitionOwner && 0 == String.Compare(dgnDefinitionOwner.FullFileName, customizationsFileName, StringComparison.CurrentCultureIgnoreCase);
            bool referenceInCustomizationsFile = null != dgnReferenceOwner && 0 == String.Compare(dgnReferenceOwner.FullFileName, customizationsFileName, StringComparison.CurrentCultureIgnoreCase);

            if (null != ribbonItem)
                {
                // Drop-down, split-button and gallery items can't take new children unless their
                // definition is in the customizations file, but an item with neither owner is
                // exempt; the quick access toolbar has no such exemption.
                switch (ribbonItem.ItemType)
                    {
                    case RibbonItemType.DropDownButton:
                    case RibbonItemType.SplitButton:
                    case RibbonItemType.Gallery:
                        {
                        if (!definitionInCustomizationsFile && (null != definitionOwner || null != referenceOwner))
                            CustomizationFlags |= CustomizationProcessingFlags.ChildrenNotAllowed;
                        break;
                        }

                    case RibbonItemType.QuickAccessToolbar:
                        {
                        if (!definitionInCustomizationsFile)
                            CustomizationFlags |= CustomizationProcessingFlags.ChildrenNotAllowed;
                        break;
                        }

                    default:
                        break;
                    }
                }

            // Nodes whose owners both lie outside the customizations file stop here, read-only,
            // with IsCustom and IsDeleted left as they were (a workflow may already have set
            // IsDeleted).
            if (!definitionInCustomizationsFile && !referenceInCustomizationsFile)
                return;

            if (null != ribbonItem)
                {
                if (ribbonItem.ItemType != RibbonItemType.WorkflowTask)
                    IsDeleted = (ribbonItem as ISupportsRemoveByReference).IsRemovedItem;

                // For a reference to an item with a baseline, container nodes are marked as
                // modifying a baseline container. Without a baseline, a reference in the
                // customizations file to a definition held elsewhere and not by the application
                // marks ModifiesBaselineRef. Example: a button referenced from the customizations
                // file but defined in another dgnlib gets ModifiesBaselineRef.
                if (IsItemSpecifiedByReference)
                    {
                    if (null != ribbonItem.BaselineItem)
                        {
                        if (IsContainerType(this))
                            ModifiesBaselineContainer = true;
                        }
                    else if (!definitionInCustomizationsFile && referenceInCustomizationsFile && !(definitionOwner is ApplicationRibbonItemOwner))
                        {
                        ModifiesBaselineRef = true;
                        }
                    }
                }

            // Reaching this line needs one of the two file checks to be true, so
            // IsPersistedCustomComponent is always true here.
            IsPersistedCustomComponent = definitionInCustomizationsFile || referenceInCustomizationsFile;
            IsCustom = true;
            IsReadOnly = false;
            }

        /// <summary>
        /// Returns a tool tip string that is suitable for user in a UI context as well as to print
        /// in an error message for a ribbon design issue. If the RBN_SHOW_RIBBON_ITEM_INTERNAL_NAME variable is true,
        /// includes an Internal Name: xxx prefix and if there is a source assigned a Source: XXX
        /// </summary>
        public string ToolTipString
            {
            get
                {
                // Built lazily and cached in m_ToolTipString; only Name changes clear the cache.
                if (String.IsNullOrWhiteSpace(m_ToolTipString))
                    {
                    string source;

                    // Source text: nodes without an owner show their XDataTree owner's label or
                    // else the customizations file name (or a not-found text); owned items with a
                    // ribbon owner show that owner's name, named commands the owner label, and
                    // anything else an unspecified text.
                    if (null == SpecifyingItemOwner)
                        {
                        if (null != XDataTreeViewModelNode)
                            {
                            source = XDataTreeViewModelNode.DataTreeNode.Owner.Label;
                            }
                        else
                            {
                            source = (null != RibbonViewApp.Instance.RibbonCustomizationsFile) ? System.IO.Path.GetFileName(RibbonViewApp.Instance.RibbonCustomizationsFile.GetFileName()) : Resources.RibbonCustomizationsFile_NotFound;
                            }
                        }
                    else if (null != RibbonItem && null != RibbonItem.Owner)
                        {
                        source = RibbonItem.Owner.Name;
                        }
                    else if (RibbonComponentType == RibbonComponentType.NamedCommand)
                        {
                        source = SpecifyingItemOwner.Label;
                        }
                    else
                        {
                        source = Resources.LABEL_Unspecified;
                        }

                    string customizeTreeToolTipFormatString;

                    // The internal name is dropped only for custom nodes when the configuration
                    // variable is defined and not true. Example: IsCustom true with the variable
                    // defined as false gives the format carrying only the source; with the
                    // variable undefined, Name and source both appear.
                    if (!IsCustom || !ConfigurationManager.IsVariableDefined(RibbonManager.CFGVAR_SHOWRIBBONITEMINTERNALNAME) || ConfigurationManager.IsVariableDefinedAndTrue(RibbonManager.CFGVAR_SHOWRIBBONITEMINTERNALNAME))
                        {
                        customizeTreeToolTipFormatString = String.Format(Resources.FORMAT_CustomizeTreeToolTip, Name, source);
                        }
                    else
                        {
                        customizeTreeToolTipFormatString = String.Format(Resources.FORMAT_CustomizeTreeToolTipWithoutInternalName, source);
                        }

                    // For named commands a description that differs from the label goes on the
                    // first line, followed by a newline and the name/source text.
                    if (RibbonComponentType == RibbonComponentType.NamedCommand)
                        {
			 MstnCommand cmd = Source as MstnCommand;
                        if (!String.IsNullOrWhiteSpace(cmd.Description) && !cmd.Description.Equals(cmd.Label))
                            {
                            m_ToolTipString = string.Format("{0}\n{1}", cmd.Description, customizeTreeToolTipFormatString);
                            return m_ToolTipString;
                            }
                        }
                    m_ToolTipString = customizeTreeToolTipFormatString;
                    }

                return m_ToolTipString;
                }
            }


        /// <summary>
        /// Component items, named commands from the command prompt and any XDataTree node type can
        /// be dropped as components.
        /// </summary>
        internal bool IsValidComponentSource
            {
            get
                {
                if (RibbonComponentType == RibbonComponentType.Component)
                    return true;

                if (RibbonComponentType == RibbonComponentType.NamedCommand) // components from Command Prompt
                    return true;

                if (IsXDataTreeComponent(RibbonComponentType))
                    return true;

                return false;
                }
            }

        /// <summary>
        /// Only Component nodes that wrap a button, plus XDataTree nodes, can become menu entries.
        /// </summary>
        internal bool IsValidMenuSource
            {
            get
                {
                if (RibbonComponentType == RibbonComponentType.Component)
                    {
                    // must be a button for the menu source                    
                    if (null != RibbonItem && RibbonItemType.Button == RibbonItem.ItemType)
                        return true;

                    return false; //other types not yet supported in menus
                    }

                if (IsXDataTreeComponent(RibbonComponentType))
                    return true;

                return false;
                }
            }

        /// <summary>
        /// Group nodes and XDataTree tool containers can supply a group.
        /// </summary>
        internal bool IsValidGroupSource
            {
            get
                {
                if (RibbonComponentType == RibbonComponentType.Group)
                    return true;

                if (IsXDataTreeToolContainer(RibbonComponentType))
                    return true;

                return false;
                }
            }
        /// <summary>
        /// Tab nodes, and Tasks nodes only when IsWorkflowTask is set, can supply a tab.
        /// </summary>
        internal bool IsValidTabSource
            {
            get
                {
                if (RibbonComponentType == RibbonComponentType.Tab)
                    return true;

                // Tasks XDataTree node can be used as a source for a tab as long as it is a workflow task
                if (RibbonComponentType == RibbonComponentType.Tasks && IsWorkflowTask)
                    return true;

                return false;
                }
            }

        //used to indicate a node type created dynamically from the XDataTree that can contain tools.
        internal static bool IsXDataTreeToolContainer(RibbonComponentType componentType)
            {
            // Five node types built from the XDataTree can hold tools; each of them is also in
            // IsXDataTreeComponent's list.
            if (RibbonComponentType.Tasks == componentType ||
                RibbonComponentType.MainTasks == componentType ||
                RibbonComponentType.ToolBox == componentType ||
                RibbonComponentType.CustomMenu == componentType ||
                RibbonComponentType.NamedToolboxes == componentType)
                return true;
            return false;
            }

        //used to indicate a node type created dynamically from the XDataTree.
        internal static bool IsXDataTreeComponent(RibbonComponentType componentType)
            {
            // Ten node types count as XDataTree components, covering both the containers and their
            // leaf tools, tasks and menu items.
            if (RibbonComponentType.Tasks == componentType ||
                RibbonComponentType.Task == componentType ||
                RibbonComponentType.ToolBox == componentType ||
                RibbonComponentType.Tool == componentType ||
                RibbonComponentType.NamedToolboxes == componentType ||
                RibbonComponentType.NamedTool == componentType ||
                RibbonComponentType.CustomMenu == componentType ||
                RibbonComponentType.CustomMenuItem == componentType  ||
                RibbonComponentType.MainTasks == componentType  ||
                RibbonComponentType.MainTask == componentType       )
                return true;
            return false;
            }

        /// <summary>
        /// Workflow, tab, group and panel nodes are containers; SetPropertiesFromDefintion uses
        /// this for ModifiesBaselineContainer and ContainsLocalChild uses it to gate its child
        /// scan.
        /// </summary>
        internal static bool IsContainerType(RibbonComponentSpec item)
            {
            switch (item.RibbonComponentType)
                {
                case RibbonComponentType.Workflow:
                case RibbonComponentType.Tab:
                case RibbonComponentType.Group:
                case RibbonComponentType.Panel:
                    {
                    return true;
                    }

                default:
                    return false;
                }
            }

        public IRibbonItem RibbonItem
            {
            // Null whenever Source is not an IRibbonItem, as for dgnlib nodes and, where they
            // aren't ribbon items, named commands.
            get { return Source as IRibbonItem; }
            }

        internal DgnlibNodeViewModel XDataTreeViewModelNode
            {
            // Null unless the node was built from a dgnlib data tree node.
            get { return Source as DgnlibNodeViewModel; }
            }

        /// <summary>
        /// Nine item types, from buttons to text boxes, map to Component; panels, groups, tabs and
        /// workflow tasks map to their own types, and anything else, gallery and quick access
        /// toolbar included, maps to Unknown.
        /// </summary>
        private static RibbonComponentType GetComponentTypeFromRibbonItemType (RibbonItemType itemType)
            {
            switch (itemType)
                {
                case RibbonItemType.Button:
                case RibbonItemType.DropDownButton:
                case RibbonItemType.SplitButton:
                case RibbonItemType.RadioButton:
                case RibbonItemType.ToggleButton:
                case RibbonItemType.CheckBox:
                case RibbonItemType.ButtonGroup:
                case RibbonItemType.ComboBox:
                case RibbonItemType.TextBox:
                    {
                    return RibbonComponentType.Component;
                    }

                case RibbonItemType.Panel:
                    {
                    return RibbonComponentType.Panel;
                    }

                case RibbonItemType.Group:
                    {
                    return RibbonComponentType.Group;
                    }

                case RibbonItemType.Tab:
                    {
                    return RibbonComponentType.Tab;
                    }

                case RibbonItemType.WorkflowTask:
                    {
                    return RibbonComponentType.Workflow;
                    }

                default:
                    return RibbonComponentType.Unknown;
                }
            }

        /// <summary>
        /// Converts a definition to a new component with a type intended for a menu item.
        /// </summary>
        internal static RibbonComponentSpec ConvertToNewMenuItemFromDefiniton(RibbonComponentSpec sourceItem, RibbonDefinitionsCache cache, IRibbonItemOwner definitionOwner)
            {
            // A null source gives null.
            if (null == sourceItem)
                {
                return null;
                }

            // Menu and submenu nodes are simply copied, children included.
            if (RibbonComponentType.MenuItem == sourceItem.RibbonComponentType || RibbonComponentType.SubMenuItem == sourceItem.RibbonComponentType)
                return new RibbonComponentSpec(sourceItem);

            // If sourceItem is a non-RNB-Command (such as an external tool) the source item is of IMstnCommand component type
            // The command can be referenced through the command ID and optionally parameters.
            if (RibbonComponentType.NamedCommand == sourceItem.RibbonComponentType)
                {
                // A command source that is not an MstnCommand gives null.
                MstnCommand namedCmd = sourceItem.Source as MstnCommand;
                if(namedCmd == null)
                    return null;

                var menuItemDef = new RibbonMenuItemDefinition(namedCmd.CommandId);
                var cmdToAssign = namedCmd;
                // A NamedMstnCommand is replaced by the instance that MstnNamedCmdCache returns
                // for the same id and parameters.
                if (sourceItem.Source is NamedMstnCommand)
                    {
                    var typedSource = sourceItem.Source as NamedMstnCommand;
                    cmdToAssign = MstnNamedCmdCache.GetNamedCommand(typedSource.CommandId, typedSource.CmdParameters);
                    }
                menuItemDef.Command = new MstnRelayCommand(cmdToAssign);
                // The command icon is shown when the command has either an icon spec or a
                // non-blank icon name.
                menuItemDef.ShowCmdIcon = (null != cmdToAssign.IconSpec || !string.IsNullOrWhiteSpace(cmdToAssign.IconName));

                // The node takes its label from the command and its image from the relay command's
                // small image.
                return new RibbonComponentSpec(menuItemDef.Name, cmdToAssign.Label, menuItemDef, RibbonComponentType.MenuItem, menuItemDef.Command.SmallImage);
                }

            IRibbonItem sourceRibbonItem = sourceItem.RibbonItem;
            if (null == sourceRibbonItem)
                {
                return null;
                }

            //used if this is a reference to a definition
            bool isReferencePersonalDgnlib = false;

            // Only Component nodes wrapping a button are converted from here; every other type
            // leaves the switch and returns null.
            switch (sourceItem.RibbonComponentType)
                {
                case RibbonComponentType.Component:
                    {
                    switch (sourceItem.RibbonItem.ItemType)
                        {
                        case RibbonItemType.Button:
                            {
                            // A button reference is resolved through the cache; if it cannot be
                            // resolved the conversion returns null.
                            RibbonButtonDefinition btnDef = sourceRibbonItem as RibbonButtonDefinition;
                            if (null == btnDef && sourceRibbonItem is RibbonButtonReference)
                                {
                                btnDef = cache.GetRibbonButtonByRef(sourceRibbonItem as RibbonButtonReference, ref isReferencePersonalDgnlib);
                                if (null == btnDef)
                                    return null;
                                }

                            var menuItemDef = new RibbonMenuItemDefinition(btnDef.Name);

                            // Label and description are copied from the button first and filled
                            // from the command only when empty, so an explicit button label wins
                            // over the command's.
                            menuItemDef.Label = btnDef.Label;
                            menuItemDef.Description = btnDef.Description;

                            //set the command after the label and description since the menu item doesnt inherit from the button def
                            if (null != btnDef.Command && null != btnDef.Command.Command)
                                {
                                //use the command label and description if a label and description weren't explicitly specified
                                if (String.IsNullOrEmpty(menuItemDef.Label))
                                    menuItemDef.Label = btnDef.Command.Command.Label;

                                if (String.IsNullOrEmpty(menuItemDef.Description))
                                    menuItemDef.Description = btnDef.Command.Command.Description;

                                menuItemDef.Command = new MstnRelayCommand(btnDef.Command.Command);
                                menuItemDef.ShowCmdIcon = (null != btnDef.Command.Command.IconSpec || !string.IsNullOrWhiteSpace(btnDef.Command.Command.IconName));
                                }

                            // The visibility spec is cloned so the menu item and button don't
                            // share one instance.
                            if (null != btnDef.VisibilitySpec)
                                menuItemDef.VisibilitySpec = btnDef.VisibilitySpec.Clone() as ItemVisibilitySpec;

                            // A button with no command gives a menu item with no image.
                            return new RibbonComponentSpec(menuItemDef.Name, menuItemDef.Label, menuItemDef, RibbonComponentType.MenuItem, null != menuItemDef.Command ? menuItemDef.Command.SmallImage : null);
                            }
                        }
                    break;
                    }
                }

            return null;
            }

        /// <summary>
        /// Converts a definition to a new component with a type intended for a toolbox tool.
        /// </summary>
        internal static RibbonComponentSpec ConvertNamedCommandToNewButtonDefiniton(RibbonComponentSpec sourceItem, RibbonButtonSize btnSize)
            {
            // Named command sources only: a null source or a non-MstnCommand source returns null.
            if (null == sourceItem)
                {
                return null;
                }

            MstnCommand namedCmd = sourceItem.Source as MstnCommand;
            if (namedCmd == null)
                {
                return null;
                }

            // The new button is named after the command id and given the requested size.
            var buttonDef = new RibbonButtonDefinition(namedCmd.CommandId);
            buttonDef.Size = btnSize;
            var cmdToAssign = namedCmd;
            if (sourceItem.Source is NamedMstnCommand)
                {
                var typedSource = sourceItem.Source as NamedMstnCommand;
                // As for menu items, a NamedMstnCommand is replaced by the cached named command
                // with its parameters.
                cmdToAssign = MstnNamedCmdCache.GetNamedCommand(typedSource.CommandId, typedSource.CmdParameters);
                }
            buttonDef.Command = new MstnRelayCommand(cmdToAssign);
            return new RibbonComponentSpec(buttonDef.Name, cmdToAssign.Label, buttonDef, RibbonComponentType.Component, buttonDef.Command.SmallImage);
            }

        //Creates a RibbonComponentSpec instance from an IMenuItemDefinition has been populated.
        //References are converted to concrete
        internal static RibbonComponentSpec CreateMenuItemFromDefiniton(IMenuItemDefinition menuItemDef, string label, RibbonDefinitionsCache cache, IRibbonItemOwner definitionOwner = null, IRibbonItemOwner referenceOwner = null)
            {
            // Turns a menu item definition into a node; a null definition gives null.
            if (null == menuItemDef)
                {
                return null;
                }

            // Always None here, so the node's flags come only from what SetPropertiesFromDefintion
            // adds.
            CustomizationProcessingFlags processingFlags = CustomizationProcessingFlags.None;

            RibbonComponentSpec spec;
            // A submenu takes its label from its own definition; the label argument is used only
            // for plain menu items.
            if (menuItemDef is RibbonSubMenuItemDefinition)
                {
                var subMenuDef = menuItemDef as RibbonSubMenuItemDefinition;
                spec = new RibbonComponentSpec(subMenuDef.Name, subMenuDef.Label, subMenuDef, RibbonComponentType.SubMenuItem);
                spec.DefinitionItemOwner = definitionOwner;
                spec.SetPropertiesFromDefintion(cache, definitionOwner, referenceOwner);
                }
            else
                {
                var typedMenuItemDef = menuItemDef as RibbonMenuItemDefinition;
                spec = new RibbonComponentSpec(typedMenuItemDef.Name, label, menuItemDef, RibbonComponentType.MenuItem, null != typedMenuItemDef.Command ? typedMenuItemDef.Command.SmallImage : null);
                }

            spec.CustomizationFlags = processingFlags;
            spec.SetPropertiesFromDefintion(cache, definitionOwner, referenceOwner);

            if (RibbonHelper.CustomizationFlagSet(spec.CustomizationFlags, CustomizationProcessingFlags.IsNotAllowed))
                {
                spec.IsDraggable = false;
                }

            return spec;
            }

        //Creates nested menu RibbonComponentSpec instances from the provided ICollection of IMenuItemDefinition
        internal static void LoadRibbonComponentsFromMenuItemsCollection(ICollection<IMenuItemDefinition> menuDefItems, RibbonComponentSpec parentControl, RibbonComponentSpec parentItem, RibbonDefinitionsCache cache, bool enableChildren = true)
            {
            // Null or empty collections add nothing.
            if (null == menuDefItems || 0 == menuDefItems.Count)
                {
                return;
                }

            // order the items by priority, items with lower priority will be displayed first.  Items that don't have a priority are displayed last.
            IEnumerable<IMenuItemDefinition> itemsEnum = menuDefItems.OrderBy<IMenuItemDefinition, double?>((iMenuItemDef) =>
            {
                return iMenuItemDef.SortPriority;
            });
            bool defCached;
            // OrderBy is stable, so items with equal priority keep their collection order.
            foreach (var itemDef in itemsEnum)
                {
                defCached = false;
                // A collection reference is resolved through the cache and its items are added
                // directly to parentControl, since both parent arguments of the recursive call are
                // parentControl.
                if (itemDef is RibbonMenuItemCollectionReference)
                    {
                    RibbonMenuItemCollectionDefinition menuCollection =
                        cache.GetRibbonMenuItemDefinitionCollectionByRef(itemDef as RibbonMenuItemCollectionReference, ref defCached);

                    if (null != menuCollection && !RibbonHelper.IsNotAllowed (menuCollection))
                        {
                        // loads the child nodes for a given menu item collection definition.
                        LoadRibbonComponentsFromMenuItemsCollection(menuCollection.Items, parentControl, parentControl, cache, enableChildren);
                        }
                    }
                else if (itemDef is RibbonSubMenuItemDefinition)
                    {
                    //load sub menu items
                    RibbonSubMenuItemDefinition subMenuDef = itemDef as RibbonSubMenuItemDefinition;
                    //dont create the component if the item is not allowed per the customization XML.
                    if(subMenuDef != null && !RibbonHelper.IsMenuItemNotAllowed(subMenuDef))
                        {
                        // A submenu node takes parentControl's definition owner, has its own
                        // children loaded first, and only then is added to parentItem.
                        RibbonComponentSpec curCnmpSpec = new RibbonComponentSpec(subMenuDef.Name, subMenuDef.Label, itemDef , RibbonComponentType.SubMenuItem);

                        curCnmpSpec.DefinitionItemOwner   = parentControl.DefinitionItemOwner;
                        curCnmpSpec.SetPropertiesFromDefintion(cache, curCnmpSpec.DefinitionItemOwner, null);

                        if (curCnmpSpec != null)
                            {
                            LoadRibbonComponentsFromMenuItemsCollection(subMenuDef.Items, parentControl, curCnmpSpec, cache, enableChildren);
                            parentItem.Items.Add(curCnmpSpec);
                            }
                        }
                    }
                else 
                    {
                    RibbonMenuItemDefinition menuBtn =
                        itemDef as RibbonMenuItemDefinition;
                    //dont create the component if the item is not allowed per the customization XML.
                    if(menuBtn != null && !RibbonHelper.IsMenuItemNotAllowed(menuBtn))
                        { 
                        // Separators become nodes named and labelled "-" with the same owner
                        // handling as submenus.
                        if (menuBtn.IsSeparator)
                            {
                            RibbonComponentSpec curCnmpSpec = new RibbonComponentSpec("-", "-", itemDef, RibbonComponentType.MenuItem);
                            curCnmpSpec.DefinitionItemOwner = parentControl.DefinitionItemOwner;
                            curCnmpSpec.SetPropertiesFromDefintion(cache, curCnmpSpec.DefinitionItemOwner, null);

                            if (null != curCnmpSpec)
                                parentItem.Items.Add(curCnmpSpec);
                            }
                        else if (null != menuBtn.Command)
                            {
                            //use the specified label, if there is none use the command label
                            string label = !string.IsNullOrWhiteSpace(menuBtn.Label) ? menuBtn.Label : menuBtn.Command.Label;
                            // Items that are neither separators nor carry a command are skipped;
                            // command items use their own owner and are the only entries whose
                            // IsEnabled comes from enableChildren.
                            RibbonComponentSpec curCnmpSpec = CreateMenuItemFromDefiniton(menuBtn, label, cache, menuBtn.Owner);
                            if (ReferenceEquals(null, curCnmpSpec))
                                continue;

                            curCnmpSpec.IsEnabled = enableChildren;
                            parentItem.Items.Add(curCnmpSpec);                                                                            

                            }
                        }
                    }
                }
            }

        //loads components from a dropdown container, if it is a menu item definition collection or dropdown panel collection.
        private static void LoadRibbonComponentsFromDropDownContainer(IDropDownContainerDefinition ddDef, RibbonComponentSpec parent, RibbonDefinitionsCache cache, bool enableChildren)
            {
            // A null container adds nothing.
            if (null == ddDef)
                return;

            // Only menu item collections and drop-down panel collections are handled; any other
            // container type adds no children.
            switch (ddDef.ContainerType)
                {
                case RibbonDropDownContainerType.MenuItemCollection:
                    {
                    RibbonMenuItemCollectionDefinition collectionDef = ddDef as RibbonMenuItemCollectionDefinition;                    
                    // enableChildren is passed on only on this path; the panel path computes
                    // enabling from the parent instead.
                    LoadRibbonComponentsFromMenuItemsCollection(collectionDef.Items, parent, parent, cache, enableChildren);
                    break;
                    }

                case RibbonDropDownContainerType.DropDownPanelCollection:
                    {
                    //Load panels based on a defined drop down button style. Only load free form items and rely on the 
                    //child components to figure out their parents
                    RibbonDropDownPanelDefinitionCollection collectionDef = ddDef as RibbonDropDownPanelDefinitionCollection;
                    // Panels are processed in priority order; OrderBy keeps the original order
                    // among equal priorities.
                    IEnumerable<RibbonDropDownPanelBase> panelsSortedByPriorityEnum = collectionDef.OrderBy<RibbonDropDownPanelBase, double?>((itemDef) =>
                        {
                        return itemDef.SortPriority;
                        });

                    bool refHitDefinitionCache;

                    foreach (var ddPanelRef in panelsSortedByPriorityEnum)
                        {
                        refHitDefinitionCache = false;
                        RibbonDropDownPanelDefinition panelDef = ddPanelRef as RibbonDropDownPanelDefinition;

                        if (null == panelDef && ddPanelRef is RibbonDropDownPanelReference)
                            {                            
                            // Panel references are resolved through the cache; an unresolved panel
                            // is skipped and the loop continues.
                            panelDef = cache.GetDropDownPanelByRef(ddPanelRef as RibbonDropDownPanelReference, ref refHitDefinitionCache);                            
                            }

                        if (null != panelDef)
                            {
                            // sort items so that lower priority is displayed first.  Items that don't have a priority are displayed last.
                            IEnumerable<IRibbonItem> itemsSortedByPriorityEnum = panelDef.Items.OrderBy<IRibbonItem, double?>((item) =>
                                {
                                return item.SortPriority;
                                });

                            // Children are enabled only if the parent allows children and is
                            // itself enabled. Example: a parent with ChildrenNotAllowed makes this
                            // false, so every child added below is disabled whatever its own
                            // flags.
                            bool isChildEnabled = !RibbonHelper.CustomizationFlagSet(parent.CustomizationFlags, CustomizationProcessingFlags.ChildrenNotAllowed)
                                                    & parent.IsEnabled;

                            foreach (IRibbonItem childItem in itemsSortedByPriorityEnum)
                                {
                                RibbonComponentSpec curCnmpSpec = CreateGroupItemRecursive(childItem, cache, false);
                                if (null != curCnmpSpec)
                                    {
                                    curCnmpSpec.IsEnabled = isChildEnabled & !RibbonHelper.CustomizationFlagSet(curCnmpSpec.CustomizationFlags, CustomizationProcessingFlags.IsNotAllowed);
                                    parent.Items.Add(curCnmpSpec);
                                    }
                                }
                            }
                        }
                    break;
                    }
                }
            }

        internal static RibbonComponentSpec CreateFromNamedCommand (IMstnCommand namedCommand)
            {
            if (namedCommand == null)
                return null;

            // The command id serves as the node's Name and the small icon size is used for its
            // image.
            RibbonComponentSpec csToReturn = new RibbonComponentSpec(namedCommand.CommandId, namedCommand.Label, namedCommand, RibbonComponentType.NamedCommand,
                                                                    MstnRelayCommand.GetSizedImageSourceFromMstnCommand (namedCommand, ImageHelper.GetImageSize (IconSize.Small)));

            // The command's owner is wrapped so the node has a definition owner for
            // SpecifyingItemOwner and the owner checks.
            csToReturn.DefinitionItemOwner = new MstnCommandOwner(namedCommand.Owner);
            return csToReturn;
            }

        /// <summary>
        /// Builds a node for one group item, resolving references through the cache and recursing
        /// into button groups, panels and drop-down containers. An unresolved reference returns
        /// null so the caller skips it. When clearCustomizationFlags is true the resolved
        /// definition's flags are cleared before the node is built.
        /// </summary>
        internal static RibbonComponentSpec CreateGroupItemRecursive(IRibbonItem itemDef, RibbonDefinitionsCache cache, bool clearCustomizationFlags = false)
            {
            if (null == itemDef)
                {
                return null;
                }
            bool itemRetrievedFromCache = false;

            RibbonComponentSpec clone = null;
            switch(itemDef.ItemType)
                {
                case RibbonItemType.DropDownButton:
                    {
                    RibbonDropDownButtonDefinition definition = itemDef as RibbonDropDownButtonDefinition;
                    // An unresolved drop-down reference returns null so the caller skips it.
                    if (null == definition && itemDef is RibbonDropDownButtonReference)
                        {
                        definition = cache.GetRibbonDropDownButtonByRef(itemDef as RibbonDropDownButtonReference, 
                                                                        ref itemRetrievedFromCache);
                        if (null == definition)
                            return null;
                        }

                    if (null != definition)
                        {                        
                        if (clearCustomizationFlags)
                            ClearCustomizationFlags(definition);
                            
                        // When the item is a button reference, its own owner is passed as the
                        // reference owner, making the node specified by reference.
                        clone = CreateItemFromDefiniton(definition, cache, definition.Owner, itemDef is RibbonButtonReferenceBase ? (itemDef as ISupportsRibbonItemOwner).Owner : null);                        
                        if (null != clone)
                            {
                            // Drop-down children are enabled unless this node's flags forbid
                            // children.
                            bool childrenEnabled = !RibbonHelper.CustomizationFlagSet(clone.CustomizationFlags, CustomizationProcessingFlags.ChildrenNotAllowed);
                            LoadRibbonComponentsFromDropDownContainer(definition.DropDownContainer, clone, cache, childrenEnabled);
                            }
                        }
                    break;
                    }

                case RibbonItemType.SplitButton:
                    {
                    RibbonSplitButtonDefinition definition = itemDef as RibbonSplitButtonDefinition;
                    if (null == definition && itemDef is RibbonSplitButtonReference)
                        {
                        definition = cache.GetRibbonSplitButtonByRef(itemDef as RibbonSplitButtonReference,
                                                                        ref itemRetrievedFromCache);
                        if (null == definition)
                            return null;
                        }

                    if (null != definition)
                        {                        
                        if (clearCustomizationFlags)
                            ClearCustomizationFlags(definition);

                        clone = CreateItemFromDefiniton(definition, cache, definition.Owner, itemDef is RibbonButtonReferenceBase ? (itemDef as ISupportsRibbonItemOwner).Owner : null);
                        if (null != clone)
                            {
                            bool childrenEnabled = !RibbonHelper.CustomizationFlagSet(clone.CustomizationFlags, CustomizationProcessingFlags.ChildrenNotAllowed);
                            // Same rule as for drop-down buttons: children are loaded from the
                            // drop-down container and enabled only if children are allowed.
                            LoadRibbonComponentsFromDropDownContainer(definition.DropDownContainer, clone, cache, childrenEnabled);
                            }
                        }
                    break;
                    }

                case RibbonItemType.ButtonGroup:
                    {
                    RibbonButtonGroupDefinition definition = itemDef as RibbonButtonGroupDefinition;
                    if (null == definition && itemDef is RibbonButtonGroupReference)
                        {                        
                        definition = cache.GetRibbonButtonGroupByRef(itemDef as RibbonButtonGroupReference,
                                                                     ref itemRetrievedFromCache);
                        if (null == definition)
                            return null;
                        }

                    if (clearCustomizationFlags)
                        ClearCustomizationFlags(definition);

                    // The original item, which may be the reference, becomes the node's Source
                    // here, while owners come from the resolved definition.
                    clone = CreateItemFromDefiniton(itemDef, cache, definition.Owner, itemDef is RibbonButtonGroupReference ? (itemDef as ISupportsRibbonItemOwner).Owner : null);
                    if (null != clone)
                        {
                        // With the flag set the button group becomes a dirty custom local copy
                        // with no definition owner.
                        if (clearCustomizationFlags)
                            {
                            clone.DefinitionItemOwner = null;
                            clone.IsDirty = true;
                            clone.IsCustom = true;
                            }

                        if (null != definition.Items && definition.Items.Count > 0)
                            {
                            // group all sub buttons by priority/sub priority, so that lower priority items are displayed first.  Items that don't have a priority are displayed last.
                            IEnumerable<IRibbonButton> itemsEnum = definition.Items.OrderBy<IRibbonButton, double?>((item) =>
                            {
                                return item.SortPriority;
                            });
                            // Example: a clone with ChildrenNotAllowed gives false here, and each
                            // child ends up disabled even if its own flags allow it.
                            bool childrenEnabled = !RibbonHelper.CustomizationFlagSet(clone.CustomizationFlags, CustomizationProcessingFlags.ChildrenNotAllowed)
                                                    & clone.IsEnabled;

                            foreach (var itemInDef in itemsEnum)
                                {
                                RibbonComponentSpec item = CreateGroupItemRecursive(itemInDef, cache, clearCustomizationFlags);
                                if (null != item)
                                    {
                                    item.IsEnabled = childrenEnabled & !RibbonHelper.CustomizationFlagSet(item.CustomizationFlags, CustomizationProcessingFlags.IsNotAllowed);
                                    clone.Items.Add(item);
                                    }
                                }
                            }
                        }
                    break;
                    }

                case RibbonItemType.Panel:
                    {
                    RibbonGroupPanelDefinition definition = itemDef as RibbonGroupPanelDefinition;
                    if (null == definition && itemDef is RibbonGroupPanelReference)
                        {
                        definition = cache.GetRibbonGroupPanelByRef(itemDef as RibbonGroupPanelReference,
                                                                     ref itemRetrievedFromCache);
                        if (null == definition)
                            return null;
                        }

                    if (clearCustomizationFlags)
                        ClearCustomizationFlags(definition);

                    // The panel node wraps the resolved definition, with the reference's owner as
                    // reference owner when the item was a panel reference.
                    clone = CreateItemFromDefiniton(definition, cache, definition.Owner, itemDef is RibbonGroupPanelReference ? (itemDef as ISupportsRibbonItemOwner).Owner : null);
                    if (null != clone)
                        {
                        if (clearCustomizationFlags)
                            {
                            clone.DefinitionItemOwner = null;
                            clone.IsDirty = true;
                            clone.IsCustom = true;
                            }

                        // Panel children are built recursively and enabled only if the panel
                        // allows children, is enabled, and the child isn't itself forbidden.
                        if (null != definition.Items && 0 < definition.Items.Count)
                            {
                            // group all sub buttons by priority/sub priority, so that lower priority items are displayed first.  Items that don't have a priority are displayed last.
                            IEnumerable<IRibbonItem> itemsEnum = definition.Items.OrderBy<IRibbonItem, double?>((item) =>
                            {
                                return item.SortPriority;
                            });
                            bool childrenEnabled = !RibbonHelper.CustomizationFlagSet(clone.CustomizationFlags, CustomizationProcessingFlags.ChildrenNotAllowed)
                                                    && clone.IsEnabled;

                            foreach (var itemInDef in itemsEnum)
                                {
                                RibbonComponentSpec item = CreateGroupItemRecursive(itemInDef, cache, clearCustomizationFlags);
                                if (null != item)
                                    {
                                    item.IsEnabled = childrenEnabled & !RibbonHelper.CustomizationFlagSet(item.CustomizationFlags, CustomizationProcessingFlags.IsNotAllowed);
                                    clone.Items.Add(item);
                                    }
                                }
                            }
                        }
                    break;
                    }
                        
                case RibbonItemType.Button:
                    {
                    RibbonButtonDefinition definition = itemDef as RibbonButtonDefinition;
                    if (null == definition && itemDef is RibbonButtonReference)
                    {
                        definition = cache.GetRibbonButtonByRef(itemDef as RibbonButtonReference, ref itemRetrievedFromCache);
                        if (null == definition)
                            return null;
                        }

                    if (null != definition)
                        {                        
                        if (clearCustomizationFlags)
                            ClearCustomizationFlags(definition);

                        // Buttons have no children, so the node is finished once it is built from
                        // the resolved definition.
                        clone = CreateItemFromDefiniton(definition, cache, definition.Owner, itemDef is RibbonButtonReferenceBase ? (itemDef as ISupportsRibbonItemOwner).Owner : null);
                        }
                    break;
                    }

                case RibbonItemType.RadioButton:
                    {
                    RibbonRadioButtonDefinition definition = itemDef as RibbonRadioButtonDefinition;
                    if (null == definition && itemDef is RibbonRadioButtonReference)
                        {
                        definition = cache.GetRibbonRadioButtonByRef(itemDef as RibbonRadioButtonReference, ref itemRetrievedFromCache);
                        if (null == definition)
                            return null;
                        }

                    if (null != definition)
                        {
                        // Radio buttons are built from the resolved definition with the same owner
                        // rule as buttons.
                        clone = CreateItemFromDefiniton(definition, cache, definition.Owner, itemDef is RibbonButtonReferenceBase ? (itemDef as ISupportsRibbonItemOwner).Owner : null);
                        }
                    break;
                    }

                case RibbonItemType.ToggleButton:
                    {
                    RibbonToggleButtonDefinition definition = itemDef as RibbonToggleButtonDefinition;
                    if (null == definition && itemDef is RibbonToggleButtonReference)
                        {
                        definition = cache.GetRibbonToggleButtonByRef(itemDef as RibbonToggleButtonReference, ref itemRetrievedFromCache);
                        if (null == definition)
                            return null;
                        }

                    if (null != definition)
                        {                        
                        if (clearCustomizationFlags)
                            ClearCustomizationFlags(definition);

                        // Toggle buttons follow the button path: resolve, optionally clear flags,
                        // then build.
                        clone = CreateItemFromDefiniton(definition, cache, definition.Owner, itemDef is RibbonButtonReferenceBase ? (itemDef as ISupportsRibbonItemOwner).Owner : null);
                        }
                    break;
                    }

                default:
                    {
                    // Any other item type is used as given, with its own owner as definition owner
                    // and no reference owner.
                    if (clearCustomizationFlags)
                        ClearCustomizationFlags(itemDef as IRibbonItemDefinition);

                    clone = CreateItemFromDefiniton(itemDef, cache, (itemDef as ISupportsRibbonItemOwner).Owner);
                    // The node is disabled only when its own flags mark it not allowed.
                    clone.IsEnabled = !RibbonHelper.CustomizationFlagSet(clone.CustomizationFlags, CustomizationProcessingFlags.IsNotAllowed);                    
                    break;
                    }
                }

            return clone;
            }


        //Determines if a definition for a given personal dgnlib item would modify a baseline or extension system item, if it is stored in the rbn that
        //that is shown in the current tree. Returns false if that is not likely - so is a definition that is new (no baseline definition) or is already in the PWS dgnlib.
        private bool IsDefinitionModifyingBaseline(IRibbonItem personalDgnlibItem, RibbonDefinitionsCache cache)
            {
            //determine if there is no definition but not using the definition cache - this way a missing item can be found if the XML file hasnt been reloaded since the definition was deleted.
            IRibbonItemDefinition personalDgnlibItemDef = personalDgnlibItem as IRibbonItemDefinition;
            // Non-definitions and definitions without an EC class name give false, since no stored
            // instance can be looked up for them.
            if (null == personalDgnlibItemDef)
                return false;

            if (String.IsNullOrWhiteSpace(personalDgnlibItemDef.ECClassName))
                return false;

            DgnFile dgnlibFile = Session.Instance.GetPersonalDgnlib();
            if (null != dgnlibFile)
                {
                RibbonDataHost ribbonDataHost = RibbonDataHost.GetForFile(dgnlibFile, false);
                if (null != ribbonDataHost)
                    {
                    // True when the personal dgnlib's ribbon data host holds an instance with the
                    // same EC class and item name; a missing dgnlib or host gives false.
                    return (null != ribbonDataHost.RetrieveSpecificInstance(personalDgnlibItemDef.ECClassName, personalDgnlibItem.Name));
                    }
                }
            return false;
            }


        // Summary:
        //     Gets a value indicating whether the element is enabled in the user interface
        public bool IsEditable
            {
            get
                {
                // The inverse of IsReadOnly; SetPropertiesFromDefintion sets IsReadOnly false only
                // for custom nodes.
                return !IsReadOnly;
                }
            }

        /// <summary>
        /// Gets a value indicating whether the element is enabled in the user interface
        /// (i.e. that customizations are allowed)
        /// </summary>
        public bool IsEnabled
            {
            get
                {
                return m_isEnabled;
                }
            set
                {
                m_isEnabled = value;
                // Raises the change notification on every assignment, even when the value doesn't
                // change.
                NotifyOfPropertyChange(() => IsEnabled);
                }
            }

        // Static method for determining if any ancestors already have an informative label.  
        // IsCustom to account for the case where the immediate parent's LabelSuffix is empty either because it is application defined, or 
        // just to spare connector UI from getting too congested 
        private static Boolean AnyAncestorLabeledCustom(RibbonComponentSpec item)
            {
            // Only a custom parent that modifies neither a baseline container nor a baseline
            // reference can suppress the child's suffix.
            if ((null == item) || (null == item.Parent) || !item.Parent.IsCustom || item.Parent.ModifiesBaselineContainer || item.Parent.ModifiesBaselineRef)
                {
                return false;
                }

            // The parent's LabelSuffix itself calls this method for the parent, so the check walks
            // up the chain. Example: a custom tab shows the custom text, a custom group under it
            // gets an empty suffix, and a custom button under that group also gets an empty one.
            if (item.Parent.LabelSuffix.Equals(Resources.RibbonCustomize_Custom))
                {
                return true;
                }

            if (String.IsNullOrWhiteSpace(item.Parent.LabelSuffix))
                {
                return true;
                }

            return false;
            }

        public string LabelSuffix
            {
            get
                {
                // Pending states come first: a dirty node shows revert-pending or pending text
                // even when it isn't custom.
                if (IsDirty)
                    {
                    if (RevertPending)
                        {
                        return Resources.RibbonCustomize_RevertPending;
                        }
                    return Resources.RibbonCustomize_Pending;
                    }

                if (!IsCustom)
                    {
                    return string.Empty;
                    }

                // Custom nodes that modify a baseline or are deleted show no suffix.
                if (ModifiesBaselineContainer || ModifiesBaselineRef || IsDeleted)
                    {
                    return String.Empty;
                    }

                if (AnyAncestorLabeledCustom(this))
                    {
                    return String.Empty;
                    }

                return Resources.RibbonCustomize_Custom;
                }
            }

        public Boolean RevertPending
            {
            get
                {
                return m_RevertPending;
                }
            set
                {
                // Assigning the current value does nothing; any real change also sets IsDirty, so
                // clearing a pending revert still leaves the node dirty.
                if (value == m_RevertPending)
                    return;

                m_RevertPending = value;
                IsDirty = true;
                NotifyOfPropertyChange(() => RevertPending);
                NotifyOfPropertyChange(() => LabelSuffix);
                NotifyOfPropertyChange(() => IsRevertable);
                }
            }

        public Boolean ContainsLocalChild
            {
            get
                {
                // Only container types are scanned, and only their direct children count.
                if (!IsContainerType(this))
                    {
                    return false;
                    }

                foreach (RibbonComponentSpec child in Items)
                    {
                    if (child.IsCustom)
                        return true;
                    }
                return false;
                }
            }

        public Boolean IsRevertable
            {
            // Example: a custom, clean, non-pending node that modifies a baseline container and
            // has a custom direct child is revertable; a deleted node is revertable regardless of
            // the other conditions.
            get { return (IsCustom && !IsDirty && !RevertPending && ModifiesBaselineContainer && ContainsLocalChild) || IsDeleted; }
            }

        internal bool NeedsDefinitionWritten()
            {
            // Clean and application-provided nodes never need a definition written; otherwise one
            // is needed when the definition changed, when the node has no definition owner (a new
            // local copy), or when its owner is an editable dgnlib.
            if (!IsDirty || IsApplicationProvided)
                return false;

            return (DefinitionIsDirty || (null == DefinitionItemOwner) || ItemInEditableDgnlib(DefinitionItemOwner));
            }

        internal bool OnlyItemReferenceUpdateRequired()
            {
            // Application-provided nodes only ever need their reference updated.
            if (IsApplicationProvided)
                return true;

            if (HasDirtyChildren || HasModifiedProperties || DefinitionIsDirty)
                return false;

            // Example: an unchanged tab whose definition lives in a read-only baseline dgnlib
            // returns true; an unchanged button in an editable dgnlib returns false because
            // buttons there may need their definition stored.
            if (null != DefinitionItemOwner && (!ItemInEditableDgnlib(DefinitionItemOwner) || this.RibbonComponentType != RibbonComponentType.Component))
               return true;

            return false;
            }

        public Boolean IsCustom
            {
            get
                {
                return m_isCustom;
                }
            set
                {
                // Raises notifications on every assignment; LabelSuffix and IsRevertable are
                // announced too because both depend on this value.
                m_isCustom = value;

                NotifyOfPropertyChange(() => IsCustom);
                NotifyOfPropertyChange(() => LabelSuffix);
                NotifyOfPropertyChange(() => IsRevertable);
                }
            }

        public Boolean ModifiesBaselineRef
            {
            get
                {
                return m_ModifiesBaselineRef;
                }
            set
                {
                m_ModifiesBaselineRef = value;

                NotifyOfPropertyChange(() => ModifiesBaselineRef);
                NotifyOfPropertyChange(() => LabelSuffix);
                NotifyOfPropertyChange(() => IsRevertable);
                }
            }

        public Boolean ModifiesBaselineContainer
            {
            get
                {
                return m_modifiesBaselineDef;
                }
            set
                {
                m_modifiesBaselineDef = value;

                NotifyOfPropertyChange(() => ModifiesBaselineContainer);
                NotifyOfPropertyChange(() => LabelSuffix);
                NotifyOfPropertyChange(() => IsRevertable);
                }
            }

        //Internal name field set by the application. Must not be null or empty
        public string Name
            {
            get
                {
                return m_name;
                }
            set
                {
                // A new name clears the cached tool tip so it is rebuilt with the new name.
                if (value != m_name)
                    {
                    m_name = value;
                    m_ToolTipString = null;
                    NotifyOfPropertyChange(() => Name);
                    NotifyOfPropertyChange(() => ToolTipString);
                    }
                }
            }

        public string Label
            {
            get
                {
                return m_label;
                }
            set
                {
                // Null or whitespace values are ignored, keeping the previous label; a node built
                // with a blank label keeps the empty initial value.
                if (value != m_label && !(String.IsNullOrWhiteSpace(value)))
                    {
                    m_label = value;

                    NotifyOfPropertyChange(() => Label);
                    }
                }
            }

        public Boolean HasDirtyChildren
            {
            get
                {
                return m_hasDirtyChildren;
                }
            set
                {
                // Only real changes act; turning it on marks each ancestor in turn and stops at
                // the first one already marked, while turning it off never propagates.
                if (value != m_hasDirtyChildren)
                    {
                    m_hasDirtyChildren = value;

                    // propagate dirtiness to other ancestors
                    if (value && null != Parent)
                        {
                        Parent.HasDirtyChildren = true;
                        }
                    }
                }
            }

        internal Boolean DefinitionIsDirty
            {
            get
                {
                return m_definitionIsDirty;
                }
            set
                {
                // Turning this on also turns on IsDirty; turning it off leaves IsDirty as it is.
                if (value != m_definitionIsDirty)
                    {
                    m_definitionIsDirty = value;
                    if (m_definitionIsDirty)
                        {
                        IsDirty = true;
                        }
                    }
                }
            }

        public Boolean IsDirty
            {
            get
                {
                return m_isDirty;
                }
            set
                {
                // Only real changes notify; turning dirtiness on marks the parent's
                // HasDirtyChildren, while turning it off leaves the ancestors marked.
                if (value != m_isDirty)
                    {
                    m_isDirty = value;

                    NotifyOfPropertyChange(() => IsDirty);
                    NotifyOfPropertyChange(() => LabelSuffix);
                    NotifyOfPropertyChange(() => IsRevertable);

                    // propagate dirtiness to other ancestors
                    if (m_isDirty && null != Parent)
                        {
                        Parent.HasDirtyChildren = true;
                        }
                    }
                }
            }

        public Boolean IsSelected
            {
            get
                {
                return m_isSelected;
                }
            set
                {
                if (value != m_isSelected)
                    {
                    m_isSelected = value;

                    NotifyOfPropertyChange(() => IsSelected);
                    }
                }
            }

        public Boolean IsExpanded
            {
            get
                {
                return m_isExpanded;
                }
            set
                {
                if (value != m_isExpanded)
                    {
                    m_isExpanded = value;

                    NotifyOfPropertyChange(() => IsExpanded);
                    }
                }
            }

        public Boolean IsInEditMode
            {
            get
                {
                return m_isInEditMode;
                }
            set
                {
                if (value != m_isInEditMode)
                    {
                    m_isInEditMode = value;

                    NotifyOfPropertyChange(() => IsInEditMode);
                    }
                }
            }

        public Boolean IsVisible
            {
            get
                {
                return m_isVisible;
                }
            set
                {
                if (value != m_isVisible)
                    {
                    m_isVisible = value;

                    NotifyOfPropertyChange(() => IsVisible);
                    }
                }
            }

        public Boolean IsDeleted
            {
            get
                {
                return m_isDeleted;
                }
            set
                {
                if (value != m_isDeleted)
                    {
                    m_isDeleted = value;

                    NotifyOfPropertyChange(() => IsDeleted);
                    }
                }
            }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
            // is the collection item added or removed
            if (NotifyCollectionChangedAction.Add == e.Action)
                {
                // Only the first item of the change is handled, which covers single Add calls;
                // Replace, Move and Reset changes are ignored.
                RibbonComponentSpec item = e.NewItems[0] as RibbonComponentSpec;
                if (null != item)
                    {
                    item.Parent = this;

                    if (item.IsDirty)
                        {
                        // A dirty child makes this node dirty, which in turn marks its own parent
                        // through the IsDirty setter.
                        IsDirty = item.IsDirty;
                        HasDirtyChildren = true;
                        }

                    // A child cannot be dragged out of a parent that isn't draggable or whose
                    // flags forbid children.
                    if (!item.Parent.IsDraggable || RibbonHelper.CustomizationFlagSet(item.Parent.CustomizationFlags,CustomizationProcessingFlags.ChildrenNotAllowed))
                        {
                        item.IsDraggable = false;
                        }
                    }
                }
            else if (NotifyCollectionChangedAction.Remove == e.Action)
                {
                // Removing a child marks its former parent dirty; the child's Parent link is left
                // pointing at that parent.
                RibbonComponentSpec item = e.OldItems[0] as RibbonComponentSpec;
                if (null != item)
                    {
                    item.Parent.IsDirty = true;
                    }
                }
            }
        }
    }
