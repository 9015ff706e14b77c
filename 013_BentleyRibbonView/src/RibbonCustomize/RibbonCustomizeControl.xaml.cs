/*
 * Hosts the ribbon customization page of an options dialog. It shows a source tree of available
 * ribbon components, a target tree holding the editable ribbon, and a property grid for the
 * selected target item. The page binds to a RibbonCustomizeViewModel created in the constructor,
 * and drag and drop, label edits and property grid saves each mark the parent dialog dirty. Each
 * drag movement over the target tree is checked by IsValidDrop, which sets the drop action and
 * preview line, and the insertion on drop is handed to AddCommand.AddSourceToTarget. Name searches
 * build root-to-item paths that are used to expand or select a target item.
 */
namespace Bentley.RibbonView.RibbonCustomize
{
    using Bentley.MstnPlatformNET;
    using Bentley.MstnPlatformNET.Ribbon;
    using Bentley.MstnPlatformNET.Ribbon.Models;
    using Bentley.UI;
    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.TreeView;
    using Telerik.Windows.DragDrop;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Bentley.UI.WpfComponents;
using MessageBox = Telerik.Windows.Controls.RadMessageBox;
    using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;

    /// <summary>
    /// Interaction logic for RibbonCustomizeControl.xaml
    /// </summary>
    public partial class RibbonCustomizeControl : UserControl, IOptionsDialog
    {
        /// <summary>
        /// View model shared with the XAML through DataContext; it is created once in the
        /// constructor and used by the handlers.
        /// </summary>
        private RibbonCustomizeViewModel m_viewModel;
        /// <summary>
        /// Distinguishes the first Loaded event, which chooses the initial workflow and component
        /// type, from later ones, which only restore the previously selected workflow.
        /// </summary>
        private bool m_isInitialized;
        /// <summary>
        /// Root-to-item path to NameOfRibbonItemToExpand, built lazily by OnItemPrepared and
        /// consumed one level at a time as tree items are prepared; once it is non-null it is not
        /// searched again, even after it has been emptied.
        /// </summary>
        private Stack<RibbonComponentSpec> m_pathFound;

        /// <summary>
        /// Records the selected target item as a modified local definition, then flags the parent
        /// dialog dirty; each step is skipped when its object is missing, and with no view model
        /// nothing happens.
        /// </summary>
        private void SetDialogDirtyFlag()
        {
            RibbonCustomizeViewModel model = this.DataContext as RibbonCustomizeViewModel;
            if (null == model)
                return;

            if (null != model.SelectedTargetItem)
                model.TrackModifiedLocalDefinitions(model.SelectedTargetItem);

            if (null == model.ParentDialogVm)
                return;

            model.ParentDialogVm.IsDirty = true;
        }

        public RibbonCustomizeControl(OptionsWindowViewModel parentDialogVm)
        {
            // OptionsWindow ViewModel
            m_viewModel = new RibbonCustomizeViewModel(parentDialogVm);
            // DataContext is assigned before InitializeComponent so that bindings created while
            // the XAML loads resolve against the view model.
            DataContext = m_viewModel;

            InitializeComponent();

            // Loaded can be raised again each time the control re-enters the visual tree, which
            // the handler allows for through m_isInitialized.
            this.Loaded += new RoutedEventHandler(RibbonCustomizeControl_Loaded);

            // Drag Drop Handlers
            DragDropManager.AddDragInitializeHandler(sourceTreeView, OnDragInitialize, true);
            // Both trees can start a drag, but only the target tree validates drag-over and
            // accepts drops; the tree fields exist only after InitializeComponent, so registration
            // must follow it. The final true makes each handler run even for events already marked
            // handled.
            DragDropManager.AddDragInitializeHandler(targetTreeView, OnDragInitialize, true);
            DragDropManager.AddDragOverHandler(targetTreeView, OnItemDragOver, true);
            DragDropManager.AddDragOverHandler(sourceTreeView, IgnoreDragOver, true); // when ignored, you suppress the no action (blue circle NA icon while dragging). The icon should be the drag default icon for a tree item and is determined by DataTemplate's DataTemplate.DragVisualTemplate property
            DragDropManager.AddDropHandler(targetTreeView, OnDropCompleted, true);
        }

        /// <summary>
        /// Allows a drag only when it starts on a tree item whose spec is among the dragged items
        /// and reports IsDraggable; a drag starting elsewhere yields a null spec, which is not in
        /// DraggedItems, so it is cancelled.
        /// </summary>
        private void OnDragInitialize(object sender, DragInitializeEventArgs args)
        {
            // Events that carry no tree view drag options are left untouched.
            TreeViewDragDropOptions options = args.Data.GetDataFromObject(TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

            if (options == null)
                return;

            //check if id draggable
            RibbonComponentSpec spec = ((RoutedEventArgs)args).OriginalSource is RadTreeViewItem ?
                                            (((RoutedEventArgs)args).OriginalSource as RadTreeViewItem).Item as RibbonComponentSpec : null;
            if (options.DraggedItems.Contains(spec))
                args.Cancel = !spec.IsDraggable;
            else
                args.Cancel = true;
        }

        public void OnApply()
        {
            //Handle the apply logic of the tab
            m_viewModel.ApplyChanges();
        }

        public void RefreshContents()
        {
            //Reset the Source and Target tabs to their ORIGINAL FILELOADEDDEFINITIONS state.
            //In EMS, all unsaved changes done to the ribbon need to be disregarded
            m_viewModel.ReloadCustomizationData();
        }

        void RibbonCustomizeControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!m_isInitialized)
            {
                if (m_viewModel.Workflows.Count > 0)
                {
                    // On first load prefer the workflow named as active in RibbonViewState,
                    // falling back to the first workflow when no name matches.
                    var workflow = m_viewModel.Workflows.FirstOrDefault(w => w.Name == RibbonViewState.StateData.ActiveWorkFlowName);
                    if (null == workflow)
                        workflow = m_viewModel.Workflows[0];
                    m_viewModel.SelectedWorkflow = workflow;
                }
                // Starts on the component type labelled with the Buttons resource string;
                // FirstOrDefault leaves it null if no label matches.
                m_viewModel.SelectedComponentType = m_viewModel.ComponentTypes.FirstOrDefault(w => w.Label == RibbonView.Properties.Resources.RibbonCustomize_Buttons);
                m_isInitialized = true;
                return;
            }
            // On later loads re-select by SelectedWorkflowName, which keeps the user's choice when
            // the page is shown again, with the first workflow as fallback; with no workflows the
            // selection is left as it was.
            if (m_viewModel.Workflows.Count > 0)
            {
                var workFlow = m_viewModel.Workflows.FirstOrDefault(w => w.Name == m_viewModel.SelectedWorkflowName);
                if (null == workFlow)
                    workFlow = m_viewModel.Workflows[0];

                m_viewModel.SelectedWorkflow = workFlow;
            }
        }

        /// <summary>
        /// Lets the view model build the operations for the target tree; when none are available
        /// the event is marked handled, which keeps the menu from opening.
        /// </summary>
        private void RadContextMenu_Opening(object sender, RoutedEventArgs e)
        {
            RibbonCustomizeViewModel viewModel = this.DataContext as RibbonCustomizeViewModel;
            viewModel.PrepareContextOperationsForItem(targetTreeView);

            if (viewModel.ContextOperations.Count == 0)
                e.Handled = true;
        }

        /// <summary>
        /// Reacts to the component type combo box: Component lists get a -20 left margin on the
        /// source tree, every other type none. Null senders and empty selections are ignored.
        /// </summary>
        private void tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cbx = sender as RadComboBox;
            if (null == cbx)
                return;

            if (null != cbx.SelectedItem)
            {
                var compType = cbx.SelectedItem as ComponentType;
                if (compType.RibbonType == RibbonComponentType.Component)
                    sourceTreeView.Margin = new Thickness(-20, 0, 0, 0);
                else
                    sourceTreeView.Margin = new Thickness(0);
            }
        }

        /// <summary>
        /// Only items carrying a Tag are forced back to checked, so untagged items still toggle
        /// normally. The enclosing drop-down button, if any, is closed after every click.
        /// </summary>
        private void RadMenuItem_Click(object sender, RadRoutedEventArgs e)
        {
            RadMenuItem button = e.OriginalSource as RadMenuItem;
            // Radio buttons must alays be checked when they are clicked. They cannot be toggled.
            if (!button.IsChecked && (null != button.Tag))
            {
                button.IsChecked = true;
            }
            RadDropDownButton toggleButton = button.ParentOfType<RadDropDownButton>();
            if (null != toggleButton)
            {
                toggleButton.IsOpen = false;
            }
        }

        /// <summary>
        /// Rebuilds the property grid for the selected target item: a fresh instance is created
        /// from the item, the grid's definitions are cleared and refilled from it, and Rebind
        /// refreshes the display. With nothing selected the previously stored
        /// SelectedTargetInstance is shown again; when the instance is not a
        /// RibbonEditorCustomTypeDescriptor the grid is left empty.
        /// </summary>
        private void LoadPropertyGrid()
        {
            RibbonCustomizeViewModel model = targetTreeView.DataContext as RibbonCustomizeViewModel;
            if (null != model)
            {
                if (null != model.SelectedTargetItem)
                {
                    model.SelectedTargetInstance = PropertiesManager.CreateInstanceForPropertyGrid(model.SelectedTargetItem, false);
                }
                propertyGrid.PropertyDefinitions.Clear();
                RibbonEditorCustomTypeDescriptor ribbonPropertyGrid = model.SelectedTargetInstance as RibbonEditorCustomTypeDescriptor;
                if (null != ribbonPropertyGrid)
                {
                    // Items whose local definition conflicts with another modified one are still
                    // shown, but every property is made read-only so they cannot be edited here.
                    if (model.HasConflictingModifiedLocalDefinition(model.SelectedTargetItem))
                    {
                        (model.SelectedTargetInstance as RibbonEditorCustomTypeDescriptor).AllPropertiesReadOnly = true;
                    }
                    propertyGrid.PropertyDefinitions.AddRange(ribbonPropertyGrid.PropertyDefinitions);
                    propertyGrid.Rebind();
                }
            }
        }

        /// <summary>
        /// Only the first newly selected item is used; when ContainerFromItemRecursive finds no
        /// container for it, scrolling is skipped but the grid still reloads.
        /// </summary>
        private void ribbonTreeView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                RadTreeViewItem container = targetTreeView.ContainerFromItemRecursive(e.AddedItems[0]);
                if (null != container)
                    container.BringIntoView();
                LoadPropertyGrid();
            }
        }

        /// <summary>
        /// A right click focuses and selects the tree item under the pointer before the context
        /// menu opens; clicks outside any item are left unhandled.
        /// </summary>
        private void RadTreeView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var treeViewItem = (e.OriginalSource as FrameworkElement).ParentOfType<RadTreeViewItem>();
            if (null == treeViewItem)
                return;
            treeViewItem.Focus();
            treeViewItem.IsSelected = true;
            e.Handled = true;
        }

        /// <summary>
        /// A source can become a menu item when it is a small command button component that is not
        /// application provided, any XData tree component, or a named command; every other source
        /// returns false.
        /// </summary>
        private bool CanConvertToMenuItem(RibbonComponentSpec sourceItem)
        {
            if (((sourceItem.RibbonComponentType == RibbonComponentType.Component)
                && (null != sourceItem.RibbonItem)
                && (RibbonItemType.SmallCommandButton == sourceItem.RibbonItem.ItemType)
                && (false == sourceItem.IsApplicationProvided))
                || (RibbonComponentSpec.IsXDataTreeComponent(sourceItem.RibbonComponentType))
                || (RibbonComponentType.NamedCommand == sourceItem.RibbonComponentType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Decides by target type, then by source type and drop position, whether the dragged spec
        /// may land on the target; any unmatched case falls through to false. A recurring rule
        /// refuses a move within the same tree to a different parent for items that are not custom
        /// or that modify a baseline container or reference, while drags between trees skip it.
        /// Contents reported locked by AddCommand block drops inside.
        /// </summary>
        private bool IsValidDrop(RibbonComponentSpec sourceItem, RibbonComponentSpec targetItem, TreeViewDragDropOptions options)
        {
            var sourceTree = options.DragSourceItem.ParentTreeView;
            var targetTree = GetDropDestinationTreeView(options);

            // Workflows only reorder beside other workflows, and tab sources may go inside one;
            // other sources and positions reach the final false, because no later branch matches a
            // Workflow target.
            if (targetItem.RibbonComponentType == RibbonComponentType.Workflow)
            {
                if (sourceItem.RibbonComponentType == RibbonComponentType.Workflow)
                {
                    if (options.DropPosition == DropPosition.After || options.DropPosition == DropPosition.Before)
                        return true;
                }

                if (sourceItem.IsValidTabSource && options.DropPosition == DropPosition.Inside)
                    return true;
            }

            if (targetItem.RibbonComponentType == RibbonComponentType.Tab)
            {
                if (sourceItem.IsValidTabSource)
                {
                    // Example: dragging a non-custom tab from one workflow onto a tab of another
                    // workflow in the same tree finds different parents and returns false,
                    // whatever the position.
                    if (Object.Equals(sourceTree, targetTree) && !Object.Equals(sourceItem.Parent, targetItem.Parent))
                    {
                        if ((!sourceItem.IsCustom) || sourceItem.ModifiesBaselineContainer || sourceItem.ModifiesBaselineRef)
                            return false;
                    }

                    if (options.DropPosition == DropPosition.After || options.DropPosition == DropPosition.Before)
                        return true;
                }
                else if (sourceItem.RibbonComponentType == RibbonComponentType.Group || RibbonComponentSpec.IsXDataTreeToolContainer(sourceItem.RibbonComponentType))
                {
                    // Groups and tool containers only go inside a tab, so the parent is compared
                    // with the tab itself, which would become the new parent.
                    if (Object.Equals(sourceTree, targetTree) && !Object.Equals(sourceItem.Parent, targetItem))
                    {
                        if ((!sourceItem.IsCustom) || sourceItem.ModifiesBaselineContainer || sourceItem.ModifiesBaselineRef)
                            return false;
                    }

                    if (options.DropPosition == DropPosition.Inside)
                    {
                        return !AddCommand.IsTargetContainersContentsLocked(targetItem);
                    }
                }
            }
            else if (targetItem.RibbonComponentType == RibbonComponentType.Group)
            {
                // Groups only reorder beside other groups, so the check compares parents, since
                // the source ends up beside the target.
                if (sourceItem.RibbonComponentType == RibbonComponentType.Group)
                {
                    if (Object.Equals(sourceTree, targetTree) && !Object.Equals(sourceItem.Parent, targetItem.Parent))
                    {
                        if ((!sourceItem.IsCustom) || sourceItem.ModifiesBaselineContainer || sourceItem.ModifiesBaselineRef)
                            return false;
                    }

                    if (options.DropPosition == DropPosition.After || options.DropPosition == DropPosition.Before)
                        return true;
                }
                else if (RibbonComponentSpec.IsXDataTreeToolContainer(sourceItem.RibbonComponentType))
                {
                    // Tool containers may go before, after or inside a group, but not inside one
                    // whose contents are locked.
                    if ((options.DropPosition == DropPosition.Inside) && AddCommand.IsTargetContainersContentsLocked(targetItem))
                        return false;

                    if (options.DropPosition != DropPosition.None)
                        return true;
                }
                else if (sourceItem.RibbonComponentType == RibbonComponentType.Component
                    || RibbonComponentSpec.IsXDataTreeComponent(sourceItem.RibbonComponentType)
                    || sourceItem.RibbonComponentType == RibbonComponentType.Panel
                    || sourceItem.RibbonComponentType == RibbonComponentType.NamedCommand)
                {
                    if (Object.Equals(sourceTree, targetTree) && !Object.Equals(sourceItem.Parent, targetItem))
                    {
                        // Component-like sources are refused when not custom, when their parent is
                        // a custom container derived from a base definition, or when they modify a
                        // baseline reference inside a parent that modifies a baseline container.
                        if ((!sourceItem.IsCustom) || (((sourceItem.Parent.IsCustom && !String.IsNullOrWhiteSpace(sourceItem.Parent.BaseDefinitionName)) 
                                                        || (sourceItem.ModifiesBaselineRef && sourceItem.Parent.ModifiesBaselineContainer))))
                            return false;
                    }

                    // Only inside drops are accepted; Before and After on a group fall through to
                    // the final false.
                    if (options.DropPosition == DropPosition.Inside)
                    {
                        return !AddCommand.IsTargetContainersContentsLocked(targetItem);
                    }
                }
            }
            else if (targetItem.RibbonComponentType == RibbonComponentType.Panel)
            {
                // Panels and tool containers may take any position beside or inside a panel, with
                // no lock or parent check.
                if (sourceItem.RibbonComponentType == RibbonComponentType.Panel)
                {
                    if (options.DropPosition != DropPosition.None)
                        return true;
                }
                else if (RibbonComponentSpec.IsXDataTreeToolContainer(sourceItem.RibbonComponentType))
                {
                    if (options.DropPosition != DropPosition.None)
                        return true;
                }
                else if (sourceItem.RibbonComponentType == RibbonComponentType.Component || RibbonComponentSpec.IsXDataTreeComponent(sourceItem.RibbonComponentType)
                    || sourceItem.RibbonComponentType == RibbonComponentType.NamedCommand)
                {
                    if (Object.Equals(sourceTree, targetTree) && !Object.Equals(sourceItem.Parent, targetItem))
                    {
                        if ((!sourceItem.IsCustom) || (((sourceItem.Parent.IsCustom && !String.IsNullOrWhiteSpace(sourceItem.Parent.BaseDefinitionName))
                                                        || (sourceItem.ModifiesBaselineRef && sourceItem.Parent.ModifiesBaselineContainer))))
                            return false;
                    }

                    // Components and named commands only go inside a panel, and only while its
                    // contents are not locked.
                    if (options.DropPosition == DropPosition.Inside)
                    {
                        return !AddCommand.IsTargetContainersContentsLocked(targetItem);
                    }
                }
            }
            else if (targetItem.RibbonComponentType == RibbonComponentType.Component)
            {
                // Set when the target component is itself a drop-down container, the only kind of
                // component that accepts an Inside drop.
                bool isTargetDropDownContainer = false;
                // A drop onto or beside a component changes that component's parent, so a locked
                // parent refuses every position.
                if (AddCommand.IsTargetContainersContentsLocked(targetItem.Parent))
                {
                    return false;
                }

                // Issue with locking of tools from AddOns.
                // In this case we are dealing with a FeatureAspect tool.
                // If the tool is locked then we can't message the container.

                if (targetItem.Source is ISupportsDropDownContainerDefinition)
                {
                    // A locked drop-down container refuses every position, not only Inside.
                    if (AddCommand.IsTargetContainersContentsLocked(targetItem))
                        return false;

                    isTargetDropDownContainer = true;
                }

                if (Object.Equals(sourceTree, targetTree) && !Object.Equals(sourceItem.Parent, targetItem.Parent))
                {
                    if ((!sourceItem.IsCustom) || (((sourceItem.Parent.IsCustom && !String.IsNullOrWhiteSpace(sourceItem.Parent.BaseDefinitionName))
                                                    || (sourceItem.ModifiesBaselineRef && sourceItem.Parent.ModifiesBaselineContainer))))
                        return false;
                }

                // Component-like sources reorder beside the component or, when it is a drop-down
                // container, go inside it if CanConvertToMenuItem accepts them; other source types
                // fall to the final false.
                if (sourceItem.RibbonComponentType == RibbonComponentType.Component
                    || RibbonComponentSpec.IsXDataTreeComponent(sourceItem.RibbonComponentType)
                    || sourceItem.RibbonComponentType == RibbonComponentType.NamedCommand)
                {
                    if (options.DropPosition == DropPosition.After || options.DropPosition == DropPosition.Before)
                        return true;

                    if (options.DropPosition == DropPosition.Inside)
                    {
                        if (isTargetDropDownContainer && CanConvertToMenuItem(sourceItem))
                            return true;
                    }

                    return false;
                }
            }
            else if (targetItem.RibbonComponentType == RibbonComponentType.MenuItem || targetItem.RibbonComponentType == RibbonComponentType.SubMenuItem)
            {
                bool isTargetSubMenu = (RibbonComponentType.SubMenuItem == targetItem.RibbonComponentType);
                if (AddCommand.IsTargetContainersContentsLocked(targetItem.Parent))
                {
                    return false;
                }

                // Across parents in the same tree both the source and its current parent must be
                // custom; unlike the container cases, this check ignores the baseline flags.
                if (Object.Equals(sourceTree, targetTree) && !Object.Equals(sourceItem.Parent, targetItem.Parent))
                {
                    if ((!sourceItem.IsCustom) || (!sourceItem.Parent.IsCustom))
                        return false;
                }

                // Only sources that can become menu items are placed among menu items; Inside is
                // further limited to submenus.
                if (CanConvertToMenuItem(sourceItem))
                {
                    if (options.DropPosition == DropPosition.After || options.DropPosition == DropPosition.Before)
                        return true;

                    if (options.DropPosition == DropPosition.Inside)
                    {
                        // only submenus are currently allowing the drop inside operation
                        return isTargetSubMenu;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The source tree never accepts drops: each drag over it is marked impossible, which also
        /// hides the preview line.
        /// </summary>
        private void IgnoreDragOver(object sender, DragEventArgs e)
        {
            var options = e.Data.GetDataFromObject(TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

            if (options == null)
                return;

            options.DropAction = DropAction.None;
            HandleDropImpossible(options);
        }

        /// <summary>
        /// Runs on each drag movement over the target tree and sets the drop action and visual from
        /// IsValidDrop.
        /// </summary>
        private void OnItemDragOver(object sender, DragEventArgs e)
        {
            var options = e.Data.GetDataFromObject(TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

            if (options == null)
                return;

            var sourceItem = options.DragSourceItem.Item as RibbonComponentSpec;

            bool isDropPossible = true;

            // With no item under the pointer, such as over empty tree space, only workflows can be
            // dropped.
            if (null == options.DropTargetItem)
            {
                isDropPossible = sourceItem.RibbonComponentType == RibbonComponentType.Workflow;
            }
            else
            {
                var targetItem = options.DropTargetItem.Item as RibbonComponentSpec;
                // A target item that is not a spec leaves the previous drop state unchanged.
                if (null == targetItem)
                    return;
                isDropPossible = IsValidDrop(sourceItem, targetItem, options);
            }

            if (isDropPossible)
                HandleDropPossible(options);
            else
                HandleDropImpossible(options);
        }

        private void OnDropCompleted(object sender, DragEventArgs e)
        {
            var options = e.Data.GetDataFromObject(TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

            if (options == null)
                return;

            // A drop that drag-over marked impossible, or one without a position, does nothing.
            if (options.DropAction == DropAction.None || options.DropPosition == DropPosition.None)
                return;

            var sourceItem = options.DragSourceItem.Item as RibbonComponentSpec;
            var targetItem = null != options.DropTargetItem ? options.DropTargetItem.Item as RibbonComponentSpec : null;
            var sourceTree = options.DragSourceItem.ParentTreeView;
            var targetTree = GetDropDestinationTreeView(options);

            // The position is passed as two flags, Inside and Before; After is sent as both false.
            AddCommand.AddSourceToTarget(sourceItem, sourceTree, targetTree, options.DropTargetItem, 
                                         targetItem, (options.DropPosition == DropPosition.Inside),
                                         (options.DropPosition == DropPosition.Before),
                                         m_viewModel.ParentDialogVm.DefinitionsCache, false);
            // Every completed drop marks the dialog dirty directly, without the local-definition
            // tracking done by SetDialogDirtyFlag.
            m_viewModel.ParentDialogVm.IsDirty = true;

            options.DropAction = DropAction.None;
        }

        /// <summary>
        /// Marks the drop impossible: no action, the drag visual refreshed, and the destination
        /// tree's preview line hidden when a destination is known.
        /// </summary>
        private static void HandleDropImpossible(TreeViewDragDropOptions options)
        {
            if (options != null)
            {
                options.DropAction = DropAction.None;
                options.UpdateDragVisual();
                RadTreeView dest = GetDropDestinationTreeView(options);
                if (null != dest)
                    dest.IsDropPreviewLineEnabled = false;
            }
        }

        /// <summary>
        /// Marks the drop possible, with Copy within one tree and Move between trees; the visual's
        /// text and target templates are cleared and IsDropPossible is set, and the destination's
        /// preview line is shown.
        /// </summary>
        private static void HandleDropPossible(TreeViewDragDropOptions options)
        {
            if (options != null)
            {
                options.DropAction = IsSourceTargetEqual(options) ? DropAction.Copy : DropAction.Move;

                TreeViewDragVisual visual = options.DragVisual as TreeViewDragVisual;

                if (visual != null)
                {
                    visual.DropActionText = null;
                    visual.DropTarget = null;
                    visual.DropTargetTemplate = null;
                    visual.IsDropPossible = true;
                }
                RadTreeView dest = GetDropDestinationTreeView(options);
                if (null != dest)
                    dest.IsDropPreviewLineEnabled = true;
            }
        }

        /// <summary>
        /// Prefers the tree reported for the drop, then the tree of the item under the pointer;
        /// returns null when options are null or neither is known.
        /// </summary>
        private static RadTreeView GetDropDestinationTreeView(TreeViewDragDropOptions options)
        {
            RadTreeView target = null;
            if (null != options)
                target = options.DropTargetTree ?? (null != options.DropTargetItem ? options.DropTargetItem.ParentTreeView : null);
            return target;
        }

        /// <summary>
        /// Compares by reference the drag source's tree with the destination found by
        /// GetDropDestinationTreeView.
        /// </summary>
        private static bool IsSourceTargetEqual(TreeViewDragDropOptions options)
        {
            RadTreeView target = GetDropDestinationTreeView(options);
            return Object.ReferenceEquals(options.DragSourceItem.ParentTreeView, target);
        }

        /// <summary>
        /// Accepts a label only when it is not blank, the item has a parent, and no sibling already
        /// has it under a case-insensitive, current-culture comparison; the item itself is skipped.
        /// Example: renaming to "view" beside a sibling labelled "View" fails.
        /// </summary>
        internal static bool IsValidLabelChange(string label, RibbonComponentSpec item)
        {
            if (string.IsNullOrWhiteSpace(label))
                return false;

            RibbonComponentSpec parent = item.Parent;
            if (null == parent)
                return false;

            foreach (RibbonComponentSpec child in parent.Items)
            {
                // must use Object.Equals rather than ==
                if (Object.Equals(child, item))
                    continue;

                if (child.Label.Equals(label, StringComparison.CurrentCultureIgnoreCase))
                    return false;
            }

            return true;
        }

        private void targetTreeView_LabelEdited(object sender, RadTreeViewItemEditedEventArgs e)
        {
            RibbonComponentSpec componentSpec = e.NewValue as RibbonComponentSpec;
            if (null == componentSpec)
                return;

            // Only specs backed by an ISupportsLabel source are synchronised; the others still
            // reach the dirty flag and property grid reload below.
            if (componentSpec.Source is ISupportsLabel)
            {
                ISupportsLabel supportsLabel = componentSpec.Source as ISupportsLabel;
                if (IsValidLabelChange(componentSpec.Label, componentSpec))
                {
                    // An unchanged label leaves the source and the dirty state as they are.
                    if (!componentSpec.Label.Equals(supportsLabel.Label))
                    {
                        supportsLabel.Label = componentSpec.Label;
                        // A ribbon item without an owner has its name follow the new label, both
                        // on the item and on the spec.
                        if (null != componentSpec.RibbonItem && (null == componentSpec.RibbonItem.Owner))
                        {
                            RibbonItem ribbonItem = componentSpec.RibbonItem as RibbonItem;
                            if (null != ribbonItem)
                                componentSpec.Name = ribbonItem.Name = componentSpec.Label;
                        }
                        if (((RibbonComponentType.SubMenuItem == componentSpec.RibbonComponentType) ||
                             (RibbonComponentType.MenuItem == componentSpec.RibbonComponentType)))
                        {

                            // The user is allowed to modify the sub-menu and menu-item labels,
                            // however the name of the menu-item must be in sync with the label.
                            RibbonMenuItemBase menuItem = componentSpec.Source as RibbonMenuItemBase;
                            if (null != menuItem)
                                componentSpec.Name = menuItem.Name = componentSpec.Label;
                        }
                        componentSpec.DefinitionIsDirty = true;
                    }
                }
                else
                {
                    // A rejected label is reverted to the source's label, and the spec is still
                    // flagged dirty.
                    componentSpec.Label = supportsLabel.Label;
                    componentSpec.DefinitionIsDirty = true;
                }
            }

            // Runs for every edit that produced a spec, so the grid reflects the new or reverted
            // label.
            SetDialogDirtyFlag();
            LoadPropertyGrid();
        }

        /// <summary>
        /// Saves pending property grid edits when keyboard focus leaves the grid; the dialog is
        /// marked dirty only when SavePropertyChanges reports a change.
        /// </summary>
        private void propertyGrid_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (null == m_viewModel || null == m_viewModel.SelectedTargetItem)
                return;

            if (null == m_viewModel.SelectedTargetInstance)
                return;

            if (PropertiesManager.SavePropertyChanges(m_viewModel.SelectedTargetItem, m_viewModel.SelectedTargetInstance))
                SetDialogDirtyFlag();
        }

        /// <summary>
        /// Performs the same save when logical focus leaves the grid, with the same conditions for
        /// marking the dialog dirty.
        /// </summary>
        private void propertyGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            if (null == m_viewModel || null == m_viewModel.SelectedTargetItem)
                return;

            if (null == m_viewModel.SelectedTargetInstance)
                return;

            if (PropertiesManager.SavePropertyChanges(m_viewModel.SelectedTargetItem, m_viewModel.SelectedTargetInstance))
                SetDialogDirtyFlag();
        }

        /// <summary>
        /// Depth-first search by IRibbonItem name, using ordinal, case-sensitive Equals. On success
        /// it leaves the path on pathFound with the root on top and the match at the bottom,
        /// because each level pushes itself after its descendants. Example: for W containing T
        /// containing G named "G", the stack pops W, T, G. Only the first match in child order is
        /// reported, and on failure nothing is pushed.
        /// </summary>
        internal static bool FindItemWithName(ref Stack<RibbonComponentSpec> pathFound, RibbonComponentSpec rootSpec, string itemName)
        {
            IRibbonItem rootItem = rootSpec.Source as IRibbonItem;
            if ((null != rootItem) && rootItem.Name.Equals(itemName))
            {
                pathFound.Push(rootSpec);
                return true;
            }

            foreach (var childComponentSpec in rootSpec.Items)
            {
                IRibbonItem child = childComponentSpec.Source as IRibbonItem;
                // A matching child is caught here before any recursive call, giving the same
                // pushes the recursion would.
                if ((null != child) && child.Name.Equals(itemName))
                {
                    pathFound.Push(childComponentSpec);
                    pathFound.Push(rootSpec);
                    return true;
                }

                bool found = FindItemWithName(ref pathFound, childComponentSpec, itemName);
                if (found)
                {
                    pathFound.Push(rootSpec);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Name of a target item whose path is expanded as the tree prepares its items; while null,
        /// OnItemPrepared does nothing.
        /// </summary>
        public string NameOfRibbonItemToExpand { get; set; }

        /// <summary>
        /// Searches each root target item in turn and returns the first path found, or null when no
        /// root contains the name.
        /// </summary>
        private Stack<RibbonComponentSpec> FindFullPath(string ribbonItemName)
        {
            Stack<RibbonComponentSpec> pathFound = null;

            foreach (var rootComponentSpec in m_viewModel.TargetItems)
            {
                var tempStack = new Stack<RibbonComponentSpec>();
                var found = FindItemWithName(ref tempStack, rootComponentSpec, ribbonItemName);
                if (found)
                {
                    pathFound = tempStack;
                    break;
                }
            }

            return pathFound;
        }

        /// <summary>
        /// Expands the path to NameOfRibbonItemToExpand level by level: when the item being
        /// prepared is the top of the stack, it is expanded by its full path and popped, so the
        /// next entry can match one of its children once they are prepared.
        /// </summary>
        private void OnItemPrepared(object sender, RadTreeViewItemPreparedEventArgs args)
        {

            if (null == NameOfRibbonItemToExpand)
                return;

            if (null == m_pathFound)
                m_pathFound = FindFullPath(NameOfRibbonItemToExpand);

            if (null == m_pathFound)
                return;

            RibbonComponentSpec spec = args.PreparedItem.Item as RibbonComponentSpec;
            if (m_pathFound.Count > 0)
            {
                // First on a Stack returns its top, the same element that Pop removes.
                RibbonComponentSpec head = m_pathFound.First();
                if (spec == head)
                {
                    RadTreeView tv = sender as RadTreeView;
                    if (null != tv)
                        tv.ExpandItemByPath(args.PreparedItem.FullPath);
                    m_pathFound.Pop();
                }
            }
        }

        /// <summary>
        /// Finds the named item under the first root that contains it and pops the path from the
        /// root down; only the last entry, the matched item itself, is selected, and only if its
        /// container exists. A name that is not found selects nothing.
        /// </summary>
        public void SelectRibbonItem(string ribbonItemName)
        {
            foreach (var rootComponentSpec in m_viewModel.TargetItems)
            {
                var tempStack = new Stack<RibbonComponentSpec>();
                var found = FindItemWithName(ref tempStack, rootComponentSpec, ribbonItemName);
                if (found)
                {
                    while (tempStack.Count > 0)
                    {
                        RibbonComponentSpec spec = tempStack.Pop();
                        var container = targetTreeView.ContainerFromItemRecursive(spec);
                        if (null != container && (0 == tempStack.Count))
                        {
                            container.IsSelected = true;
                        }
                    }

                    break;
                }
            }
        }
    }
}
