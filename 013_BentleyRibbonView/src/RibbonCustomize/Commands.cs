using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections;
using Telerik.Windows.Controls;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.Mvvm;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET;
using System.Windows;
using System.Text.RegularExpressions;
using Bentley.ECObjects.Schema;
using Bentley.UI.Threading;
using Bentley.UI.WpfComponents;
using Bentley.DgnPlatformNET;
using RibbonButtonSize = Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize;

namespace Bentley.RibbonView.RibbonCustomize
    {
    #region AddCommand

    /// <summary>
    /// AddCommand is added to the const command to add source to target.
    /// </summary>
    class AddCommand : ICommand
        {
        internal bool IsAddingToQAT { get; set; }
        public OptionsWindowViewModel ParentDialogVm { get; set; }
        internal static string SanitizeName(string proposedName)
            {
            // Backslashes become forward slashes and double quotes become single quotes, so a
            // label such as a\b"c is stored as a/b'c before it is tested for uniqueness.
            proposedName = proposedName.Replace('\\', '/');
            proposedName = proposedName.Replace('\"', '\'');
            return proposedName;
            }

        /// <summary>
        /// Generate unique name for given component from list of source components given
        /// </summary>
        /// <param name="siblingComponents"></param>
        /// <param name="seed"></param>
        /// <param name="forCopy"></param>
        public static string GenerateUniqueName(IList<RibbonComponentSpec> siblingComponents, string seed, bool forCopy = false)
            {
            // The seed is sanitized first so that the uniqueness test compares the label exactly
            // as it will be stored, not the raw text the user typed.
            seed = SanitizeName(seed);
            // A candidate counts as free only when no sibling has a Label equal to it under
            // ordinal, case-sensitive comparison. The caller in AddSourceToTarget then compares
            // the result ignoring case.
            return UniqueNameBuilder.BuildUniqueName(seed,
                (x) => (siblingComponents.Where((component) => component.Label.Equals(x)).FirstOrDefault() == null),
                forCopy);
            }

        /// <summary>
        /// Create the AddCommand Constructor
        /// </summary>
        /// <param name="parentVm"></param>
        /// <param name="addingToQAT"></param>
        public AddCommand(OptionsWindowViewModel parentVm, bool addingToQAT = false)
            {
            ParentDialogVm = parentVm;
            IsAddingToQAT = addingToQAT;
            }

        /// <summary>
        /// Evaluate whether command can be executed based on existing treeview state
        /// </summary>
        /// <param name="parameter"></param>
        public bool CanExecute(object parameter)
            {
            if (null == parameter)
                {
                return false;
                }

            // The command parameter must be a pair of tree views, source first and target second.
            // Any other non-null parameter makes this cast throw instead of returning false.
            Tuple<RadTreeView, RadTreeView> pair = (Tuple<RadTreeView, RadTreeView>)parameter;
            RadTreeView source = pair.Item1;
            RadTreeView target = pair.Item2;
            RibbonComponentSpec sourceItem = (RibbonComponentSpec)source.SelectedItem;
            RibbonComponentSpec targetItem = (RibbonComponentSpec)target.SelectedItem;

            if (null == sourceItem)
                {
                return false;
                }

            // With nothing selected in the target on the QAT page, the drop counts as an append to
            // the QAT root. Only the source's validity matters there, because there is no
            // container whose lock could apply.
            if (ParentDialogVm.SelectedItem.Category == OptionsCategory.QAT && null == targetItem)
                {
                // Always allow valid sources to be added to QAT panel.
                return sourceItem.IsValidComponentSource;
                }

            if (null == targetItem)
                {
                return false;
                }

            // Before going any further, check if the target is inside a locked tab, group or panel.  If so, prevent further processing
            if ((null != targetItem.Parent) && IsTargetContainersContentsLocked(targetItem.Parent))
                {
                return false;
                }

            switch (targetItem.RibbonComponentType)
                {
                case RibbonComponentType.Workflow:
                    if (IsTargetContainersContentsLocked(targetItem))
                        return false;
                    return sourceItem.IsValidTabSource;
                case RibbonComponentType.Tab:
                    if (IsTargetContainersContentsLocked(targetItem))
                        return false;
                    return sourceItem.IsValidTabSource || sourceItem.RibbonComponentType == RibbonComponentType.Group;
                case RibbonComponentType.Group:
                    if (IsTargetContainersContentsLocked(targetItem))
                        return false;
                    return sourceItem.IsValidGroupSource || sourceItem.IsValidComponentSource || RibbonComponentType.Panel == sourceItem.RibbonComponentType;
                case RibbonComponentType.Panel:
                    // A Panel target does not test its own LockChildren flag here. Only the
                    // ancestor check above guards it.
                    return RibbonComponentType.Panel == sourceItem.RibbonComponentType || sourceItem.IsValidComponentSource;
                case RibbonComponentType.Component:
                    if (IsTargetContainersContentsLocked(targetItem))
                        return false;
                    return sourceItem.IsValidComponentSource;
                case RibbonComponentType.SubMenuItem:
                case RibbonComponentType.MenuItem:
                    // Menu items only accept drops while a drop-down component above them exists.
                    // A null result means the chain of MenuItem and SubMenuItem parents never
                    // reaches a component whose source supports a drop-down container.
                    RibbonComponentSpec menu = GetDropDownComponent(targetItem);
                    if (null == menu)
                        {
                        return false;
                        }
                    // A non-custom item whose drop-down still has a specifying owner belongs to a
                    // standard definition. It can only be edited after the drop-down itself has
                    // been copied onto the custom ribbon.
                    if ((false == targetItem.IsCustom) && (null != menu.SpecifyingItemOwner))
                        {
                        // Standard/AppData menu component needs to be on the custom ribbon before individual items can be modified.
                        return false;
                        }
                    if (IsTargetContainersContentsLocked(targetItem))
                        {
                        // Container is locked. Cannot be modified
                        return false;
                        }
                    // The second semicolon is an empty statement and has no effect.
                    return sourceItem.IsValidMenuSource; ;
                default:
                    break;
                }
            return false;
            }

        public event EventHandler CanExecuteChanged
            {
            // Command availability is re-queried whenever WPF suggests a requery, such as on focus
            // or selection changes. The tree selection is read fresh each time CanExecute runs.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        #region static methods

        /// <summary>
        /// Generate a definition item for a component sourced from the XData tree
        /// </summary>
        /// <param name="source">The source component</param>
        /// <param name="parentComponent">The parent component of the source component</param>
        /// <param name="cache">The current ribbon definitions cache.</param>
        /// <param name="isAddingToQAT"></param>
        /// <returns></returns>
        /// <remarks>
        /// Method assumes that the source component originated in the XData tree
        /// </remarks>
        public static RibbonComponentSpec GenerateDefinitionFromXDataTreeNode(RibbonComponentSpec source, RibbonComponentSpec parentComponent, RibbonDefinitionsCache cache, bool isAddingToQAT = false)
            {
            // On the QAT path the workflow and tab branches are skipped entirely, and the source
            // always becomes a single button. The QAT path is also the only one on which
            // parentComponent may be null without throwing below.
            if (!isAddingToQAT)
                {
                // Validate the parent
                // Is this an addition to the workflow component
                if ((null == parentComponent) || (parentComponent.RibbonComponentType == RibbonComponentType.Workflow))
                    {
                    // Source component must be a tab container (task script, modelplus component, or xdatatree container)
                    if (!RibbonComponentSpec.IsXDataTreeToolContainer(source.RibbonComponentType))
                        {
                        return null;
                        }

                    // Add a new tab for this container
                    // Note: Since this tab is added at the workflow level, it is naturally custom, no need to flag it as such.
                    string tabLabel = RibbonCustomizeViewModel.BuildUniqueCustomTabDefinitionName(source.XDataTreeViewModelNode.DataTreeNode.Name);
                    RibbonTabDefinition tabDefinition = new RibbonTabDefinition(tabLabel);
                    // Sort priorities are spaced 1000 apart, so later items can be placed between
                    // existing ones without renumbering.
                    tabDefinition.SortPriority = 1000;
                    tabDefinition.Label = source.XDataTreeViewModelNode.DataTreeNode.Name;

                    // Create a task group for the contents. 
                    string suggestedId = source.XDataTreeViewModelNode.DataTreeNode.Name.Substring(0, Math.Min(2, source.XDataTreeViewModelNode.DataTreeNode.Name.Length));
                    ICollection<RibbonGroupDefinition> groupDefinitions = RibbonHelper.CreateRibbonGroupDefinitionsFromXDataTreeNode(source.XDataTreeViewModelNode.DataTreeNode, RibbonButtonSize.Small, suggestedId);
                    if (null == groupDefinitions)
                        {
                        // TG node missing or empty, cannot create the it
                        return null;
                        }
                    // Groups get 1000, 2000, 3000 and so on, in the order they are enumerated,
                    // which keeps the definition order on the new tab.
                    double initialSortPriorityGroup = 1000;
                    foreach (RibbonGroupDefinition groupDefinition in groupDefinitions)
                        {
                        // Now inject the group definition into the tab definition
                        groupDefinition.SortPriority = initialSortPriorityGroup;
                        initialSortPriorityGroup += 1000;
                        tabDefinition.Groups.Add(groupDefinition);
                        }

                    // Now create the actual spec for this tab, and then create its panels and components from the definition created above
                    RibbonComponentSpec tabItem = RibbonComponentSpec.CreateItemFromDefiniton(tabDefinition, cache);
                    if (null == tabItem)
                        {
                        return null;
                        }
                    // Groups are attached only after the tab spec exists, because the spec is the
                    // parent the group specs are built under.
                    OptionsWindowViewModel.AddGroupsToTab(tabDefinition, tabItem, cache);
                    return tabItem;
                    }
                }

            // Validate the parent - is this an addition to the tab (task script, modelplus component, or xdatatree container)
            if ((!isAddingToQAT) && (parentComponent.RibbonComponentType == RibbonComponentType.Tab))
                {
                // Source component must be a group container (task group) for this addition to be valid.
                if (!RibbonComponentSpec.IsXDataTreeToolContainer(source.RibbonComponentType))
                    {
                    return null;
                    }

                // Handle the "TG" case start by creating the spec from the XData tree node.
                RibbonGroupDefinition groupDefinition = RibbonHelper.CreateTaskContainerGroupDefinition(source.XDataTreeViewModelNode.DataTreeNode, RibbonButtonSize.Small, "TG", 0);
                if (null == groupDefinition)
                    {
                    return null;
                    }
                RibbonComponentSpec groupItem = RibbonComponentSpec.CreateItemFromDefiniton(groupDefinition, cache);
                if (null == groupItem)
                    {
                    return null;
                    }
                OptionsWindowViewModel.AddItemsToGroup(groupDefinition, groupItem, cache);
                return groupItem;
                }

            // Validate the parent - is this an addition to the Group or Panel (this supports the modelplus or xdatatree components)
            if ((isAddingToQAT) || (parentComponent.RibbonComponentType == RibbonComponentType.Group || parentComponent.RibbonComponentType == RibbonComponentType.Panel))
                {
                // Handle the "action button" case (xdatatree component)
                XDataTreeContainerToButtonOption parseTask = XDataTreeContainerToButtonOption.InternationalFromTaskEntries;
                RibbonButtonSize buttonSize = RibbonButtonSize.Medium;
                // Panels, and the QAT where the parent is null, get small buttons. Groups get
                // medium buttons unless the source is a custom menu.
                if ((null == parentComponent) || (parentComponent.RibbonComponentType == RibbonComponentType.Panel))
                    {
                        buttonSize = RibbonButtonSize.Small;
                    }
                // Custom menus are replicated rather than parsed from task entries, and they get
                // large buttons in every container.
                if (source.RibbonComponentType == RibbonComponentType.CustomMenu || source.RibbonComponentType == RibbonComponentType.CustomMenuItem)
                    {
                    parseTask = XDataTreeContainerToButtonOption.Replicate;
                    buttonSize = RibbonButtonSize.Large;
                    }
                ICollection<IRibbonItem> items = RibbonHelper.CreateRibbonItemsFromXDataTreeNode(source.XDataTreeViewModelNode.DataTreeNode, buttonSize, null, parseTask);
                // Anything other than exactly one generated item, for example a node that expands
                // to several tools, is refused rather than added in part.
                if ((null == items) || (1 != items.Count))
                    {
                    return null;
                    }
                RibbonComponentSpec item = RibbonComponentSpec.CreateGroupItemRecursive(items.ElementAt(0), cache);
                if (null == item)
                    {
                    return null;
                    }
                return item;
                }
            // XData sources dropped on any other parent type, such as a Component or a menu item,
            // produce nothing.
            return null;
            }

        /// <summary>
        /// Method to set component and all its children dirty
        /// </summary>
        /// <param name="item"></param>
        internal static void SetItemDirtyRecursive(RibbonComponentSpec item)
            {
            item.IsDirty = true;
            // The flag is pushed down the whole subtree, so every generated child is written out,
            // not only the root.
            foreach (RibbonComponentSpec child in item.Items)
                {
                SetItemDirtyRecursive(child);
                }
            }

        /// <summary>
        /// Returns true when the source and target tree views are the same tree view
        /// </summary>
        /// <param name="sourceTreeView"></param>
        /// <param name="targetTreeView"></param>
        /// <returns></returns>
        static private bool IsSourceTargetEqual(RadTreeView sourceTreeView, RadTreeView targetTreeView)
            {
            // Reference equality marks a move within one tree. Different trees mean a copy from a
            // palette, where the source is left in place.
            return object.ReferenceEquals(sourceTreeView, targetTreeView);
            }

        /// <summary>
        /// Returns true when the Ribbon component is locked (and therefore not editable)
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        static internal bool IsComponentLocked(RibbonComponentSpec target)
            {
            if (null == target)
                {
                return false;
                }
            // LockComponent freezes the item itself. LockChildren, tested in the next method,
            // freezes what the item contains.
            if (RibbonHelper.CustomizationFlagSet(target.CustomizationFlags, CustomizationProcessingFlags.LockComponent))
                {
                return true;
                }
            // An item waiting to be reverted is treated as locked, so no edit can be lost when the
            // revert runs.
            if (target.RevertPending)
                {
                return true;
                }
            if ((null != target.Parent) && IsTargetContainersContentsLocked(target.Parent))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Returns true when the target or any parent up the line is locked (and therefore not editable)
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        static internal bool IsTargetContainersContentsLocked(RibbonComponentSpec target)
            {
            if (null == target)
                {
                return false;
                }
            if (RibbonHelper.CustomizationFlagSet(target.CustomizationFlags, CustomizationProcessingFlags.LockChildren))
                {
                return true;
                }
            if (target.RevertPending)
                {
                return true;
                }
            if ((null != target.Parent) && IsTargetContainersContentsLocked(target.Parent))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Method to get the component from current ribbon component tree, which will first be a drop down component
        /// </summary>
        /// <param name="target"></param>
        private static RibbonComponentSpec GetDropDownComponent(RibbonComponentSpec target)
            {
            // target being null means this is the QAT panel dialog
            if (null == target)
                {
                // QAT dialog.
                return null;
                }
            if (RibbonComponentType.Component == target.RibbonComponentType)
                {
                // A plain button component is not a drop-down, so menu items cannot be hosted
                // under it.
                if (target.Source is ISupportsDropDownContainerDefinition)
                    {
                    return target;
                    }
                return null;
                }
            if (target.RibbonComponentType == RibbonComponentType.MenuItem || target.RibbonComponentType == RibbonComponentType.SubMenuItem)
                {
                return GetDropDownComponent(target.Parent);
                }
            return null;
            }

        /// <summary>
        /// Returns true when the drop down component holding the target, or any of its parents, is locked
        /// </summary>
        /// <param name="target"></param>
        internal static bool IsTargetMenuContainersLocked(RibbonComponentSpec target)
            {
            if (null == target)
                {
                return false;
                }
            RibbonComponentSpec menuContainer = GetDropDownComponent(target);
            if (null == menuContainer)
                {
                return false;
                }
            if (RibbonHelper.CustomizationFlagSet(menuContainer.CustomizationFlags, CustomizationProcessingFlags.LockChildren))
                {
                return true;
                }
            if (menuContainer.RevertPending)
                {
                return true;
                }
            // Recursing from the container's parent finds the next drop-down further up, if one
            // exists. Once no drop-down is found, the recursion stops with false.
            if ((null != menuContainer.Parent) && IsTargetMenuContainersLocked(menuContainer.Parent))
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// A drop lands in a menu when the target is already a menu entry, or when the item is
        /// placed as a child of a drop-down component. A drop beside a drop-down component goes
        /// into the component's container instead.
        /// </summary>
        private static bool IsAddingToDropDownMenu(RibbonComponentSpec targetItem, bool addAsChild)
            {
            if (null == targetItem)
                {
                return false;
                }
            if (targetItem.RibbonComponentType == RibbonComponentType.SubMenuItem || targetItem.RibbonComponentType == RibbonComponentType.MenuItem)
                {
                return true;
                }
            if (addAsChild && targetItem.Source is ISupportsDropDownContainerDefinition)
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Remove MenuItem Definition from parent object flatten as needed
        /// </summary>
        internal static void RemoveMenuItemDefFromParent(RibbonComponentSpec sourceItem)
            {
            RibbonComponentSpec parentMenu;
            // Drop-down components and submenus hold their own item lists. A plain menu item is
            // looked up in its parent's list.
            if ((sourceItem.Source is ISupportsDropDownContainerDefinition) || (sourceItem.RibbonComponentType == RibbonComponentType.SubMenuItem))
                {
                parentMenu = sourceItem;
                }
            else
                {
                parentMenu = sourceItem.Parent;
                }

            int itemIndex = 0;
            List<IMenuItemDefinition> items = null;
            RibbonSubMenuItemDefinition subMenuItemDefinition = parentMenu.Source as RibbonSubMenuItemDefinition;
            if (null != subMenuItemDefinition)
                {
                items = subMenuItemDefinition.Items;
                }

            // A drop-down with no item collection of its own, for example one backed by another
            // kind of container, is replaced here with an empty collection that can be edited.
            // This happens before the search, so later edits have a list to work on.
            if (null == items)
                {
                // Flatten as needed before finalizing source/target state
                ISupportsDropDownContainerDefinition sddDefinition = parentMenu.Source as ISupportsDropDownContainerDefinition;
                if (null != sddDefinition)
                    {
                    RibbonMenuItemCollectionDefinition container = sddDefinition.DropDownContainer as RibbonMenuItemCollectionDefinition;
                    if (null == container)
                        {
                        // Flatten
                        container = new RibbonMenuItemCollectionDefinition(parentMenu.Name);
                        // This replaces the drop-down's container definition in place, so the
                        // change reaches the shared definition object, not only this tree view.
                        sddDefinition.DropDownContainer = container;
                        }
                    items = container.Items;
                    }
                }

            if (null != items)
                {
                // Find the index of this item.
                for (itemIndex = 0; itemIndex < items.Count; itemIndex++)
                    {
                    IMenuItemDefinition currentItem = items[itemIndex];
                    if (null != currentItem)
                        {
                        // Matching is by reference to the definition object, so an equal copy with
                        // the same label is not removed.
                        if (currentItem == sourceItem.Source)
                            {
                            // Ok, found it.
                            break;
                            }
                        }
                    }
                // When no match is found, itemIndex equals Count and nothing is removed.
                if (itemIndex < items.Count)
                    {
                    items.RemoveAt(itemIndex);
                    }
                }
            }

        /// <summary>
        /// Add MenuItem Definition to parent object from target item flatten as needed
        /// </summary>
        /// <param name="targetItem">The target item that exists in the current menu</param>
        /// <param name="menuItemDef">The menuItem to add</param>
        /// <param name="addBeforeTarget">if true, add before the target, otherwise after</param>
        internal static void AddMenuItemDefToParent(RibbonComponentSpec targetItem, IMenuItemDefinition menuItemDef, bool addBeforeTarget)
            {
            RibbonComponentSpec parentMenu;
            // These same rules pick the parent list as in RemoveMenuItemDefFromParent, so an add
            // and a remove on the same target touch the same list.
            if ((targetItem.Source is ISupportsDropDownContainerDefinition) || (targetItem.RibbonComponentType == RibbonComponentType.SubMenuItem))
                {
                parentMenu = targetItem;
                }
            else
                {
                parentMenu = targetItem.Parent;
                }

            int itemIndex = 0;
            List<IMenuItemDefinition> items = null;
            RibbonSubMenuItemDefinition subMenuItemDefinition = parentMenu.Source as RibbonSubMenuItemDefinition;
            if (null != subMenuItemDefinition)
                {
                items = subMenuItemDefinition.Items;
                }

            if (null == items)
                {
                // Flatten as needed before finalizing source/target state
                ISupportsDropDownContainerDefinition sddDefinition = parentMenu.Source as ISupportsDropDownContainerDefinition;
                if (null != sddDefinition)
                    {
                    RibbonMenuItemCollectionDefinition container = sddDefinition.DropDownContainer as RibbonMenuItemCollectionDefinition;
                    if (null == container)
                        {
                        // Flatten
                        container = new RibbonMenuItemCollectionDefinition(parentMenu.Name);
                        sddDefinition.DropDownContainer = container;
                        }
                    items = container.Items;
                    }
                }

            if (null != items)
                {
                // Find the index of this item.
                for (itemIndex = 0; itemIndex < items.Count; itemIndex++)
                    {
                    IMenuItemDefinition currentItem = items[itemIndex];
                    if (null != currentItem)
                        {
                        // When the target is the drop-down or submenu itself, it is never in its
                        // own list. itemIndex then ends at Count, and the new item is appended.
                        if (currentItem == targetItem.Source)
                            {
                            // Ok, found it.
                            break;
                            }
                        }
                    }

                // Insert the menu item into the menu
                int insertAt = (addBeforeTarget) ? (itemIndex) : (itemIndex + 1);
                // With 3 items and the target at index 2 placed after it, insertAt is 3, which
                // equals Count, so the item is appended instead of inserted.
                if (insertAt >= items.Count)
                    {
                    items.Add(menuItemDef);
                    }
                else
                    {
                    items.Insert(insertAt, menuItemDef);
                    }

                // Repair sort order (just rewrite anything at this point)
                double initialSortPriorityMenuItem = 1000.0;
                foreach (IMenuItemDefinition menuItem in items)
                    {
                    menuItem.SortPriority = initialSortPriorityMenuItem;
                    initialSortPriorityMenuItem += 1000;
                    }                
                }
            }

        /// <summary>
        /// Add a source component to the target component in the treeview.
        /// </summary>
        /// <param name="sourceItem"></param>
        /// <param name="sourceTreeView"></param>
        /// <param name="targetTreeView"></param>
        /// <param name="targetTreeViewItem"></param>
        /// <param name="targetItem"></param>
        /// <param name="addAsChild"></param>
        /// <param name="addBeforeTarget"></param>
        /// <param name="cache"></param>
        /// <param name="isAddingToQAT"></param>
        public static void AddSourceToTarget(RibbonComponentSpec sourceItem, RadTreeView sourceTreeView, RadTreeView targetTreeView, RadTreeViewItem targetTreeViewItem, RibbonComponentSpec targetItem, bool addAsChild, bool addBeforeTarget, RibbonDefinitionsCache cache, bool isAddingToQAT)
            {
            IList targetItemList = null;
            int indexOfTargetInParentItemList = 0;
            RibbonComponentSpec targetParent = null;

            // Ok, we have finalized the placement of the target.
            if (null == targetItem)
                {
                // Root Target is being used (IsValidTarget, make sure root target widget keeps updated behavior).
                targetItemList = targetTreeView.ItemsSource as IList;
                // Dropping on the root appends to the end of the top-level list.
                indexOfTargetInParentItemList = targetItemList.Count;
                }
            else if (addAsChild)
                {
                targetItemList = targetTreeViewItem.ItemsSource as IList;
                targetParent = targetItem;
                // Children are inserted at the front of the target's list.
                indexOfTargetInParentItemList = 0;
                }
            else
                {
                // Start by obtaining a handle to the list. Find the parent treeview item.
                targetParent = targetItem.Parent;
                // The tree view item's visual parent gives the list that holds the target. When
                // the target is top-level, that list is the tree view's own items source.
                RadTreeViewItem targetParentTreeView = targetTreeViewItem.ParentOfType<RadTreeViewItem>();
                targetItemList = (null != targetParentTreeView) ? (IList)targetParentTreeView.ItemsSource : (IList)targetTreeView.ItemsSource;

                // Now compute the index of the target in the parent treeview item
                indexOfTargetInParentItemList = (addBeforeTarget) ? (targetTreeViewItem.Index) : (targetTreeViewItem.Index + 1);
                }

            // Complex Operation
            //  - Add and convert based on the target
            // - Remove if needed (and convert to deleted, or just remove the definition)

            // Use the source as a clone of the right type as to be added to the target
            RibbonComponentSpec targetItemClone = null;
            bool isSourceItemFromXDataTree = false;
            // When the source already sits under the destination parent, this is a reorder.
            // Renaming is then skipped, since the item would collide with itself.
            bool isAddSourceSame = object.ReferenceEquals(targetParent, sourceItem.Parent);
            if (RibbonComponentSpec.IsXDataTreeComponent(sourceItem.RibbonComponentType))
                {
                isSourceItemFromXDataTree = true;
                if (IsAddingToDropDownMenu(targetItem, addAsChild))
                    {
                    IMenuItemDefinition menuItemDefinition = RibbonHelper.CreateMenuItemFromXDataTreeNode(sourceItem.XDataTreeViewModelNode.DataTreeNode, null);
                    if (null == menuItemDefinition)
                        {
                        // Missing script?
                        return;
                        }
                    // This path assumes targetParent is set, which means a child drop or a drop
                    // beside an item with a parent. A root drop here would throw.
                    targetItemClone = RibbonComponentSpec.CreateMenuItemFromDefiniton(menuItemDefinition, menuItemDefinition.Label, cache, targetParent.DefinitionItemOwner);

                    // Note: if the source of this menuItem references a SubMenuItemidentifier, the client already resolved it.
                    // Load the menu items
                    if (null != targetItemClone && targetItemClone.RibbonComponentType == RibbonComponentType.SubMenuItem)
                        {
                        RibbonSubMenuItemDefinition subMenuItem = targetItemClone.Source as RibbonSubMenuItemDefinition;
                        if (null != subMenuItem)
                            {
                            // A submenu's entries are loaded as child specs so the new node shows
                            // its full contents straight away.
                            RibbonComponentSpec.LoadRibbonComponentsFromMenuItemsCollection(subMenuItem.Items, targetParent, targetItemClone, cache);
                            }
                        }

                    // Finally add the new item to the menu.
                    AddMenuItemDefToParent(targetItem, menuItemDefinition, addBeforeTarget);
                    }
                else
                    {
                    targetItemClone = GenerateDefinitionFromXDataTreeNode(sourceItem, targetParent, cache, isAddingToQAT);
                    if (null == targetItemClone)
                        {
                        return;
                        }
                    }
                
                }
            else
                {
                if (IsAddingToDropDownMenu(targetItem, addAsChild))
                    {
                    // Ribbon items dropped into a menu are converted to new menu item definitions
                    // owned by the destination's definition owner.
                    targetItemClone = RibbonComponentSpec.ConvertToNewMenuItemFromDefiniton(sourceItem, cache, targetParent.DefinitionItemOwner);
                    if (null != targetItemClone)
                        {
                        AddMenuItemDefToParent(targetItem, targetItemClone.Source as IMenuItemDefinition, addBeforeTarget);
                        }

                    // Came from the ribbon, so remove the old one.
                    if (sourceItem.Parent == targetItem.Parent)
                        {
                        RemoveMenuItemDefFromParent(sourceItem);
                        }
                    }
                else
                    {
                    // The last argument is true only for panels, and is passed through unchanged.
                    targetItemClone = RibbonComponentSpec.CreateNewTargetComponent(sourceItem, cache, sourceItem.RibbonComponentType == RibbonComponentType.Panel);
                    }

                if (null == targetItemClone)
                    {
                    return;
                    }

                }

            // Adjust DIRTY flag, but no need to adjust size
            if (!isAddSourceSame)
                {
                // Items built from the XData tree are entirely new, so the whole subtree is
                // flagged. A cloned ribbon item flags only its root.
                if (isSourceItemFromXDataTree)
                    {
                    // Set the item and all it's children as dirty,
                    SetItemDirtyRecursive(targetItemClone);
                    }
                else
                    {
                    targetItemClone.IsDirty = true;
                    }

                // Force a size of small button for anything added to a panel
                if ( (null != targetParent) && (RibbonComponentType.Panel == targetParent.RibbonComponentType) &&
                     (RibbonComponentType.Component == targetItemClone.RibbonComponentType) &&
                     (targetItemClone.Source is ISupportsButtonSizeParams) )
                    {
                    ISupportsButtonSizeParams buttonSize = targetItemClone.Source as ISupportsButtonSizeParams;
                    buttonSize.Size = RibbonButtonSize.Small;
                    }

                // Confirm that the name does not conflict with existing items before adding - then add it.
                if (targetItemClone.RibbonComponentType == RibbonComponentType.Workflow ||
                    targetItemClone.RibbonComponentType == RibbonComponentType.Tab ||
                    targetItemClone.RibbonComponentType == RibbonComponentType.Group ||
                    targetItemClone.RibbonComponentType == RibbonComponentType.Panel)
                    {
                    List<RibbonComponentSpec> items = new List<RibbonComponentSpec>(targetItemList.Count);
                    foreach (RibbonComponentSpec sibling in targetItemList)
                        {
                        items.Add(sibling);
                        }
                    string uniqueName = AddCommand.GenerateUniqueName(items, targetItemClone.Label, false);
                    // Renaming happens only when the new name differs ignoring case. A name that
                    // differs only in case from the generated one is left as it is.
                    if (!uniqueName.Equals(targetItemClone.Label, StringComparison.CurrentCultureIgnoreCase))
                        {
                        ISupportsLabel label = targetItemClone.Source as ISupportsLabel;

                        // Name was different
                        targetItemClone.Label = uniqueName;
                        // The source definition must carry the same label, or the saved definition
                        // would keep the name that collides. This assumes every container source
                        // supports ISupportsLabel.
                        label.Label = uniqueName; // Re-linking label implies that for this source clone, the naming scheme not longer valid.
                        }
                    }
                }
            else 
                {
                // Add/Cancel/Add. The dirty flag should be there to ensure that the add still occurs
                targetItemClone.IsDirty = true;
                }

            // Save pristine parent - if saved there is no need to save the pre-pristine state
            targetItemClone.PreviousParent = sourceItem.Parent;

            // Set as custom if added from standard treeview
            if ((null != sourceTreeView.Name) && (sourceTreeView.Name == "sourceTreeView") && (!targetItemClone.IsCustom))
                {
                // Related to defect #653443, 525065
                if (false == RibbonComponentSpec.IsXDataTreeToolContainer(sourceItem.RibbonComponentType))
                    {
                    targetItemClone.BaseDefinitionName = sourceItem.Name;
                    }
                targetItemClone.IsCustom = true;
                }

            // Insert it at the indicated place.
            targetItemList.Insert(indexOfTargetInParentItemList, targetItemClone);

            // Now, ensure that the old source is removed unless the source is a tree root or is being replicated.
            if (IsSourceTargetEqual(sourceTreeView, targetTreeView))
                {
                // The new heiarchy has been set. 
                // If possible unmap and remove the old definitions (as needed), then, flatten the source treeview state to match the new state.
                if ((null == targetParent) && (RibbonComponentType.RootTarget == sourceItem.Parent.RibbonComponentType))
                    {
                    // Example: The workflow component is being dragged to a tab (source = workflow, target = tab).
                    // In that case, both the source and the target define move (not copy) operations .
                    // For workflow, the parent is set to root, however, since this is a move, flatten source state to the target state
                    // (ie. remove the original, not the new)
                    targetParent = sourceItem.Parent;
                    }

                // Removal should only exist/apply for custom items (not passing idenfification of standard items )
                if ((true == object.ReferenceEquals(targetParent, sourceItem.Parent)) || (true == sourceItem.Parent.IsCustom) ||
                    ((sourceItem.RibbonComponentType == RibbonComponentType.Tab) && (null == targetParent)))
                    {
                    // This is a re-positioning. (The special tab case implies that this was the workflow component that was moved to a tab.  In this case the workflow should be removed).
                    RadTreeViewItem tvSource = sourceTreeView.ContainerFromItemRecursive(sourceItem);
                    RadTreeViewItem tvSourceParent = tvSource.ParentOfType<RadTreeViewItem>();
                    // When the source is top-level, the list used is the target tree's list. This
                    // is the same tree view in this branch.
                    IList sourceItemList = (null != tvSourceParent) ? (IList)tvSourceParent.ItemsSource : (IList)targetTreeView.ItemsSource;
                    if (null != sourceItemList)
                        {
                        // Remove control library ribbon component - old state.
                        sourceItemList.Remove(sourceItem);
                        // Dirty flag set after shifting the model heirarchy
                        }
                    }
                else
                    {
                    // Just mark it as deleted
                    sourceItem.IsDeleted = true;
                    sourceItem.IsDirty = true;
                    if (null != sourceItem.Parent)
                        {
                        sourceItem.Parent.IsDirty = true;
                        }
                    }
                }

            // Update layout then expand the parent node.
            // Related to defect #625189.
            targetTreeView.UpdateLayout();
            // The clone is assumed to have a parent by now. A root-level insert whose Parent is
            // null would throw here.
            targetItemClone.Parent.IsExpanded = true;
            // Clearing the selection first makes setting IsSelected on the clone register as a
            // change.
            targetTreeView.SelectedItem = null;
            targetItemClone.IsSelected = true;
            targetTreeView.Focus();
            }

        #endregion

        #region interface ICommand

        /// <summary>
        /// Execute Add command to exchange source to target
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
            {

            if (null == parameter)
                {
                return;
                }

            Tuple<RadTreeView, RadTreeView> pair = (Tuple<RadTreeView, RadTreeView>)parameter;
            RadTreeView source = pair.Item1;
            RadTreeView target = pair.Item2;
            RibbonComponentSpec sourceItem = (RibbonComponentSpec)source.SelectedItem;
            RibbonComponentSpec targetItem = (RibbonComponentSpec)target.SelectedItem;
            RadTreeViewItem targetRadTreeViewItem = (null != targetItem) ? target.ContainerFromItemRecursive(targetItem) : null;

            // Null check
            if (null == sourceItem)
                {
                return;
                }

            // Determine drag and dropped into a valid item type.
            bool intoFirstPosition = false;
            bool addAsChild = false;
            if (null == targetItem)
                {
                addAsChild = false;
                }
            else
                {
                switch (targetItem.RibbonComponentType)
                    {
                    case RibbonComponentType.Workflow:
                        addAsChild = true;
                        break;
                    case RibbonComponentType.Tab:
                        // A tab-level source goes beside the target tab. Anything else, such as a
                        // group, goes inside it.
                        addAsChild = (sourceItem.IsValidTabSource == false);
                        break;
                    case RibbonComponentType.Group:
                        // Groups and task containers are placed beside the target group, everything else goes into it
                        if ((sourceItem.RibbonComponentType == RibbonComponentType.Group) || (RibbonComponentSpec.IsXDataTreeToolContainer(sourceItem.RibbonComponentType)))
                            {
                            addAsChild = false;
                            }
                        else
                            {
                            addAsChild = true;
                            }
                        break;
                    case RibbonComponentType.Component:
                        if (targetItem.Source is ISupportsDropDownContainerDefinition)
                            {
                            // Drop down components take the source as a menu item
                            addAsChild = true;
                            }
                        break;
                    // A submenu takes the source as a child. A plain menu item takes it as the
                    // next sibling.
                    case RibbonComponentType.SubMenuItem:
                        addAsChild = true;
                        break;
                    case RibbonComponentType.MenuItem:
                        addAsChild = false;
                        break;
                    default:
                        break;
                    }
                }

            AddSourceToTarget(sourceItem, source, target, targetRadTreeViewItem, targetItem, addAsChild, intoFirstPosition, ParentDialogVm.DefinitionsCache, IsAddingToQAT);

            // Set the dialog dirty now (related to defect #512278). 
            ParentDialogVm.IsDirty = true;
            }

        #endregion
        }
    #endregion

    #region NewButtonCommand

    /// <summary>
    /// Create a new button and inline editor command.
    /// </summary>
    class NewButtonCommand : ICommand
        {
        // Parent dialog vm
        public OptionsWindowViewModel ParentDialogVm
            {
            get;
            set;
            }

        /// <summary>
        /// Generate unique definition label and name out of existing components.
        /// </summary>
        /// <param name="siblingComponents"></param>
        /// <param name="forCopy"></param>
        string GenerateUniqueDefinitionName(IList<RibbonComponentSpec> siblingComponents, bool forCopy = false)
            {
            // New buttons take the localized "new button" text as a seed and get a suffix when a
            // sibling already uses that label.
            return AddCommand.GenerateUniqueName(siblingComponents, RibbonView.Properties.Resources.RibbonCustomize_NewButton, forCopy);
            }

        private RibbonComponentSpec CreateButtonItem(RibbonComponentSpec parentItem)
            {
            string newName = GenerateUniqueDefinitionName(parentItem.Items);
            RibbonButtonDefinition buttonDefinition = new RibbonButtonDefinition(newName, newName, string.Empty, RibbonButtonSize.Small);
            // The new button gets a placeholder key-in command and the "Tool" icon until the user
            // edits it.
            buttonDefinition.Command = new MstnRelayCommand(UserKeyinCommand.Create("null"));
            buttonDefinition.Command.Command.IconName = "Tool";
            RibbonComponentSpec item = RibbonComponentSpec.CreateItemFromDefiniton(buttonDefinition, ParentDialogVm.DefinitionsCache);
            // The button is built outside the tree, so it is marked dirty here to make sure it is
            // saved once inserted.
            item.IsDirty = true;
            return item;
            }

        /// <summary>
        /// Constructor for a new button command.
        /// </summary>
        /// <param name="parentVm"></param>
        public NewButtonCommand(OptionsWindowViewModel parentVm)
            {
            ParentDialogVm = parentVm;
            }

        public bool CanExecute(object parameter)
            {
            RibbonComponentSpec item = parameter as RibbonComponentSpec;
            if (null == item)
                {
                return false;
                }

            //  Allow users to work with the ribbon items themselves - not the associated definitions.

            if ((item.RibbonComponentType == RibbonComponentType.Group) || (item.RibbonComponentType == RibbonComponentType.Panel))
                {
                // Groups and panels accept a new button unless they lock their children. Their
                // ancestors are not checked.
                return !RibbonHelper.CustomizationFlagSet(item.CustomizationFlags, CustomizationProcessingFlags.LockChildren);
                }
            if (item.RibbonComponentType == RibbonComponentType.Component)
                {
                // Make sure that the component parent is not locked.
                return !RibbonHelper.CustomizationFlagSet(item.Parent.CustomizationFlags, CustomizationProcessingFlags.LockChildren);
                }
            return false;
            }

        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        /// <summary>
        /// Create new button and inline editor
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
            {
            if ((null == parameter) || (!(parameter is RibbonComponentSpec)))
                {
                return;
                }
            RibbonComponentSpec item =  parameter as RibbonComponentSpec;
            RibbonComponentSpec newItem = null;
            RibbonComponentSpec containingGroup;

            // Support adding to the end of the group from Group item, add after when the source is a component
            if (item.RibbonComponentType == RibbonComponentType.Group || item.RibbonComponentType == RibbonComponentType.Panel)
                {
                containingGroup = item;
                newItem = CreateButtonItem(item);
                newItem.IsCustom = true;
                // Adding from a container appends the button at the end and expands the container
                // so it can be seen.
                item.Items.Add(newItem);
                newItem.IsSelected = true;
                item.IsExpanded = true;
                }
            else if (item.RibbonComponentType == RibbonComponentType.Component)
                {
                RibbonComponentSpec itemComponent = item;
                containingGroup = itemComponent.Parent;
                if (null == containingGroup)
                    {
                    return;
                    }
                int index = containingGroup.Items.IndexOf(itemComponent);
                newItem = CreateButtonItem(containingGroup);
                newItem.IsCustom = true;
                // Adding from a component places the button right after it. If the component is
                // not found, IndexOf returns -1, so the button goes first.
                containingGroup.Items.Insert(index + 1, newItem);
                newItem.IsSelected = true;
                }
            else
                {
                return;
                }

            // The dialog is marked dirty before edit mode starts, so the new button is kept even
            // if the inline rename is cancelled.
            ParentDialogVm.IsDirty = true;
            // Note: Error Message "There is no synchronization context associated with this thread". Mitigate through doevents
            DispatcherHelper.DoEvents();

            newItem.IsInEditMode = true;
            }

        }

    #endregion

    }
