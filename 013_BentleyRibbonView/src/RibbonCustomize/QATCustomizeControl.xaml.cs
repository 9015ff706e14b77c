using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.WpfComponents;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.DragDrop;

namespace Bentley.RibbonView.RibbonCustomize
{
  /// <summary>
  /// Interaction logic for QATCustomizeControl.xaml
  /// </summary>
  public partial class QATCustomizeControl : UserControl, IOptionsDialog
  {
    private QATCustomizeViewModel m_viewModel;
    private bool _isInitialized = false;
    private Stack<RibbonComponentSpec> m_pathFound = null;

    #region Initialize Data

    /// <summary>
    /// Constructor for the QAT Customize control.
    /// </summary>
    /// <param name="parentDialogVm">view model of the parent dialog, needed to check for other opened ribbon workflows</param>
    public QATCustomizeControl(OptionsWindowViewModel parentDialogVm)
    {
      m_viewModel = new QATCustomizeViewModel(parentDialogVm);

      this.DataContext = m_viewModel;

      InitializeComponent();

      this.Loaded += QATCustomizeControl_Loaded;

      // Assign event handlers for drag-and-drop.
      // The events occur on the TreeView.
      DragDropManager.AddDragOverHandler(targetTreeView, OnItemDragOver, true);
      // The source tree never accepts drops. Its DragOver always sets DropAction to None, so
      // dragging back out of the target tree cannot remove or add items there.
      DragDropManager.AddDragOverHandler(sourceTreeView, IgnoreDragOver, true);
      DragDropManager.AddDropHandler(targetTreeView, OnDropCompleted, true);
      // Both trees share one initializer so that only the item under the pointer, when it is among
      // the dragged items and draggable, can start a drag.
      DragDropManager.AddDragInitializeHandler(sourceTreeView, OnDragInitialize, true);
      DragDropManager.AddDragInitializeHandler(targetTreeView, OnDragInitialize, true);
    }

    /// <summary>
    /// Mark the parent dialog as dirty.
    /// </summary>
    private void SetDialogDirtyFlag()
    {
      if (!(this.DataContext is QATCustomizeViewModel cvm))
        return;

      if (cvm.ParentDialogVm == null)
        return;

      cvm.ParentDialogVm.IsDirty = true;
    }

    /// <summary>
    /// Handle DragOver event of source tree view to ignore it (by disabling drop)
    /// </summary>
    /// <param name="sender">target tree view</param>
    /// <param name="e">TELERIK event data from target tree</param>
    private void IgnoreDragOver(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
    {
      TreeViewDragDropOptions options = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;
      if (null == options)
        return;
      options.DropAction = DropAction.None;
      HandleDropImpossible(options);
    }

    /// <summary>
    /// Called on the DragInitialize event of the tree view.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void OnDragInitialize(object sender, DragInitializeEventArgs args)
    {
      TreeViewDragDropOptions dragData = DragDropPayloadManager.GetDataFromObject(args.Data, TreeViewDragDropOptions.Key)
        as TreeViewDragDropOptions;
      if (null == dragData)
        return;

      // The pointer may be on a child element rather than the item container; then spec stays null
      // and the drag is cancelled below.
      RibbonComponentSpec spec = args.OriginalSource is RadTreeViewItem
        ? (args.OriginalSource as RadTreeViewItem).Item as RibbonComponentSpec
        : null;

      // Dragging the currently selected item, okay, but only if it is allowed to be dragged.
      if (dragData.DraggedItems.Contains(spec))
      {
        // Reached only when spec is among the dragged items, so it is not null here.
        args.Cancel = !spec.IsDraggable;
        return;
      }

      // If not dragging the selected item, don't allow the drag.
      args.Cancel = true;
      return; // not dragging the selected item in the source treeview.

    }
    /// <summary>
    /// Called when the OK or Apply button
    /// is pressed.
    /// </summary>
    public void OnApply()
    {
      m_viewModel.ApplyChanges();
    }

    public void RefreshContents()
    {
      m_viewModel.ReloadCustomizationData();
    }
    #endregion Initialize Data

    private void QATCustomizeControl_Loaded(object sender, RoutedEventArgs e)
    {
      if (!_isInitialized)
      {
        // Runs once per control instance; later Loaded events, such as after the control is
        // re-hosted, keep whatever component type the user picked.
        m_viewModel.SelectedComponentType = m_viewModel.ComponentTypes.FirstOrDefault(w => w.Label == Properties.Resources.RibbonCustomize_Buttons);
        _isInitialized = true;
      }
    }

    private void RadContextMenu_Opening(object sender, RoutedEventArgs e)
    {
      QATCustomizeViewModel model = DataContext as QATCustomizeViewModel;
      // A right-click on empty space yields no item, and operations are prepared for null. A
      // clicked container without a spec prepares nothing and keeps the previous list.
      RadTreeViewItem treeViewItem = radContextMenu.GetClickedElement<RadTreeViewItem>();
      if (null != treeViewItem)
      {
        RibbonComponentSpec selectedItem = treeViewItem.Item as RibbonComponentSpec;
        if (null != selectedItem)
          model.PrepareContextOperationsForItem(selectedItem);
      }
      else
      {
        model.PrepareContextOperationsForItem(null);
      }

      // Handling the event stops an empty menu from showing.
      if (0 == model.ContextOperations.Count)
        e.Handled = true; //Disable opening the context menu (CanOpen="true" won't work to do this).
    }

    private void tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (!(sender is RadComboBox combo))
        return;

      if (null != combo.SelectedItem)
      {
        ComponentType component = combo.SelectedItem as ComponentType;
        if (component.RibbonType == RibbonComponentType.Component)
        {
          // The negative left margin shifts the component list left, while other types keep no
          // offset.
          sourceTreeView.Margin = new Thickness(-20, 0, 0, 0);
        }
        else
        {
          sourceTreeView.Margin = new Thickness(0);
        }
      }
    }

    private void RadMenuItem_Click(object sender, RadRoutedEventArgs e)
    {
      RadMenuItem source = e.OriginalSource as RadMenuItem;
      // Only tagged items get checked. Unchecking an item that is already checked is not done
      // here.
      if (!source.IsChecked && null != source.Tag)
      {
        source.IsChecked = true;
      }

      var dropdown = source.ParentOfType<RadDropDownButton>();
      if (null != dropdown)
        dropdown.IsOpen = false;
    }

    #region Drag And Drop

    private void LoadPropertyGrid()
    {
      QATCustomizeViewModel model = (targetTreeView as FrameworkElement).DataContext as QATCustomizeViewModel;
      if (null != model)
      {
        if (null != model.SelectedTargetItem)
        {
          // When no target item is selected, the previous instance stays and its definitions are
          // shown again.
          model.SelectedTargetInstance = PropertiesManager.CreateInstanceForPropertyGrid(model.SelectedTargetItem, true);
        }
        propertyGrid.PropertyDefinitions.Clear();
        RibbonEditorCustomTypeDescriptor desc = model.SelectedTargetInstance as RibbonEditorCustomTypeDescriptor;
        if (null != desc)
        {
          propertyGrid.PropertyDefinitions.AddRange(desc.PropertyDefinitions);
        }
      }
    }

    /// <summary>
    /// Raised when selecting items from the target tree.
    /// a property grid is loaded to edit the selected item.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ribbonTreeView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (0 < e.AddedItems.Count)
      {
        // The container may not be realized yet, for example inside a collapsed parent; then there
        // is no scrolling, but the grid still loads.
        RadTreeViewItem addedItem = targetTreeView.ContainerFromItemRecursive(e.AddedItems[0]) as RadTreeViewItem;
        if (null != addedItem)
          addedItem.BringIntoView();
        LoadPropertyGrid();
      }
    }

    /// <summary>
    /// Handle the right mouse button down event and set the item as the selected item before
    /// opening the context menu.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void RadTreeView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Selecting on right-button down makes the context menu operate on the item that was
      // clicked, not on the earlier selection.
      RadTreeViewItem item = (e.OriginalSource as FrameworkElement).ParentOfType<RadTreeViewItem>();

      if (null == item)
        return;

      item.Focus();
      item.IsSelected = true;
      // Handling the event stops the default selection handling from overriding the selection made
      // here.
      e.Handled = true;
    }

    private void OnItemDragOver(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
    {
      TreeViewDragDropOptions options = DragDropPayloadManager.GetDataFromObject(
        e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

      if (null == options)
        return;

      // Over an empty area.
      if (null == options.DropTargetItem)
      {
        HandleDropImpossible(options);
        return;
      }

      // Check to see if the target is a valid place to drop.
      RibbonComponentSpec sourceItem = options.DragSourceItem.Item as RibbonComponentSpec;

      bool isValidDrop = true;

      RibbonComponentSpec targetItem = options.DropTargetItem.Item as RibbonComponentSpec;

      // sourceItem comes from the drag source container; a target that is not a
      // RibbonComponentSpec makes targetItem null.
      isValidDrop = IsValidDrop(sourceItem, targetItem, options);
      if (isValidDrop)
      {
        HandleDropPossible(options);
        return;
      }

      HandleDropImpossible(options);

      return;
    }
    /// <summary>
    /// When the item is an XData tree node, it must be converted to a button.
    /// * XDataTreeNodes will have "group" or "column" in their names. Those are not unique and cannot be simply converted. 
    /// #$ "group columns" were present in verion 1 so we assume they mean "column group". Unless we need to change that.
    /// ** XDataTreeNodes are in these ribbonCollections
    /// *** Ribbon tabCollection where the tab has a contentCollection which includes group's that have xTreeView children.
    /// Those must be transformed to Ribbon buttonCollections
    /// *** Similarly for backstageCollection.tabCollection. Note that the  backstage's parent dd button may also be in the tree
    /// so the tree default of "needy" may need to be turned back to satisfied.
    /// *** Ribbon docking pane collections that have content collections
    /// ** XDataTreeNodes need to have a virtual repository flag set
    /// ** For the Repository customization, (it has no real associated ribbonFile) so it should be made entirely virtual
    /// ** For workflow customizations the button can be converted to an actual schema name but it will have to scan the schemas
    /// and the forms for that name to be generic. 
    /// </summary>
    /// <param name="source">The ribbon component selected to add or drag to the target</param>
    /// <param name="parentComponent">The target.Parent for getting the right customizationWorkflow in the conversion call</param>
    /// <returns></returns>
    private RibbonComponentSpec GenerateDefinitionFromXDataTreeNode(RibbonComponentSpec source, RibbonComponentSpec parentComponent)
    {
      // Custom menu and menu item nodes are converted as menus; every other node is converted as a
      // group item.
      XDataTreeContainerToButtonOption option = XDataTreeContainerToButtonOption.GroupItem;
      if (RibbonComponentType.CustomMenu == source.RibbonComponentType
            || RibbonComponentType.CustomMenuItem == source.RibbonComponentType)
      {
        option = XDataTreeContainerToButtonOption.Menu;
      }

      ICollection<IRibbonItem> ribbonItems = RibbonHelper.CreateRibbonItemsFromXDataTreeNode(
        source.XDataTreeViewModelNode.DataTreeNode,
        Bentley.MstnPlatformNET.Ribbon.RibbonButtonSize.Top,
        "XT",
        option);

      // Conversion must yield exactly one ribbon item; zero items, several items or a null result
      // give no definition.
      if (null == ribbonItems || (ribbonItems.Count != 1))
        return null;

      RibbonComponentSpec newSpec = RibbonComponentSpec.CreateGroupItemRecursive(ribbonItems.ElementAt(0),
        m_viewModel.DefinitionsCache, false);

      if (null == newSpec)
        return null;

      return newSpec;
    }

    /// <summary>
    /// Recursively set IsDirty flags.
    /// </summary>
    /// <param name="item"></param>
    private static void SetItemDirtyRecursive(RibbonComponentSpec item)
    {
      // The whole subtree is flagged, so descendants are saved along with the parent.
      item.IsDirty = true;
      foreach (RibbonComponentSpec child in item.Items)
        SetItemDirtyRecursive(child);
    }

    /// <summary>
    /// Event handler, returning items to the target tree.
    /// The target could be the source tree also.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnDropCompleted(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
    {
      TreeViewDragDropOptions options = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key)
        as TreeViewDragDropOptions;
      if (null == options)
        return;

      // dropin' on nothing or the target is wrong.
      if (options.DropAction == DropAction.None || options.DropPosition == DropPosition.None)
        return;

      // If Escape was pushed, DragSourceItem will be null
      RibbonComponentSpec sourceItem = options.DragSourceItem.Item as RibbonComponentSpec;

      // DropTargetItem can be null when dropping on empty space; the position check above already
      // returns early for DropPosition.None.
      RibbonComponentSpec targetItem = null != options.DropTargetItem ? options.DropTargetItem.Item as RibbonComponentSpec : null;

      RadTreeView sourceTreeView = options.DragSourceItem.ParentTreeView;
      RadTreeView targetTreeView = GetDropDestinationTreeView(options);

      AddCommand.AddSourceToTarget(
        sourceItem,
        sourceTreeView,
        targetTreeView,
        options.DropTargetItem,
        targetItem,
        options.DropPosition == DropPosition.Inside,
        options.DropPosition == DropPosition.Before,
        m_viewModel.ParentDialogVm.DefinitionsCache,
        true);

      // Marks the parent dialog dirty directly; this goes through ParentDialogVm without the null
      // check that SetDialogDirtyFlag makes.
      m_viewModel.ParentDialogVm.IsDirty = true;

      // Resetting to None after the items have been added keeps the drag source from also applying
      // its own move or copy.
      options.DropAction = DropAction.None;

    }

    /// <summary>
    /// DropTarget is locked if it's itself locked.
    /// Or, if any ancestor is locked.
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private static bool IsDropTargetLocked(RibbonComponentSpec target)
    {
      // (rrev 47503) If the target has been revert disabled, then return true.
      if (target.CustomizationFlags.CustomizationFlagSet(CustomizationProcessingFlags.RevertEnabled))
        return true;
      // if it's pending a revert, it's locked, too.
      if (target.RevertPending)
        return (true);
      // If it's parent is locked, then it's locked.
      if (null != target.Parent)
        return IsDropTargetLocked(target.Parent);

      // Reached only at the root with no lock found on the whole chain.
      return false;
    }

    /// <summary>
    /// Returns true if the dragged item can be converted to a menu item
    /// - Dragged item is a MenuItem
    /// - Dragged item is a button ( including macro and schema) that is not readonly
    /// - Dragged item is an XDataNode from a tree node.
    /// </summary>
    /// <param name="sourceItem">RibbonComponentSpec for the item that is dragged.</param>
    /// <returns>bool</returns>
    private bool CanConvertToMenuItem(RibbonComponentSpec sourceItem)
    {
      if (((sourceItem.RibbonComponentType == RibbonComponentType.Component)
          && (sourceItem.RibbonItem != null)
          && (Bentley.MstnPlatformNET.Ribbon.RibbonItemType.Button == sourceItem.RibbonItem.ItemType)
          && !sourceItem.IsApplicationProvided)
          || (RibbonComponentSpec.IsXDataTreeComponent(sourceItem.RibbonComponentType))
          || (sourceItem.RibbonComponentType == RibbonComponentType.NamedCommand))
        return true;

      return false;
    }

    /// <summary>
    /// Rules for inserting and positioning - Adjacent or as children.
    /// Decide whether the target is a valid drop target.
    /// Based on the old legacy options dialog
    /// C# and vba equivalents: OptionsProcs.CanDrop
    /// </summary>
    /// <param name="sourceItem"></param>
    /// <param name="targetItem"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    private bool IsValidDrop(RibbonComponentSpec sourceItem, RibbonComponentSpec targetItem,
        TreeViewDragDropOptions options)
    {
      // source treeView can never be considered the target now
      RadTreeView sourceView = options.DragSourceItem.ParentTreeView;

      // can not add to any child until they're unlocked and/or this node's unlocked
      if (IsDropTargetLocked(targetItem))
        return false;

      // can drop the item if it is not already in the list
      // or we are dropping inside a submenu
      RibbonComponentSpec targetParent = targetItem.Parent;
      // Matching names among the target's siblings block the drop, so the same command does not
      // appear twice at one level. Root items have no parent and skip this check.
      if (null != targetParent)
      {
        foreach (RibbonComponentSpec item in targetParent.Items)
        {
          if (!object.ReferenceEquals(item, sourceItem) && item.Name.Equals(sourceItem.Name))
          {
            return false;
          }
        }
      }

      // Special handling for dropping into group
      if (targetItem.RibbonComponentType == RibbonComponentType.Component)
      {
        // Set only when the target group item has a drop-down container; an Inside drop is then
        // accepted only for items that can become menu items.
        bool isDroppingInSubMenu = false;

        // buttons and custom menu can not be added to a group.
        // if the ACE is supposed to be readonly - nothing can be added to a group.
        if (sourceItem.RibbonComponentType == RibbonComponentType.MenuItem
          || sourceItem.RibbonComponentType == RibbonComponentType.SubMenuItem
            || AddCommand.IsTargetContainersContentsLocked(targetItem.Parent))
          return false;

        // splitbuttons can not be added as a drop down button's child.
        if (targetItem.Source is ISupportsDropDownContainerDefinition)
        {
          if (AddCommand.IsTargetContainersContentsLocked(targetItem))
            return false;
          isDroppingInSubMenu = true;
        }

        // Adding one level above the <Item> level is not allowed for custom items
        if (object.Equals(sourceView, targetTreeView))
        {
          // Within the target tree, moving an item to a different parent is refused unless it is
          // custom, and its parent does not derive from a base definition or modify a baseline
          // container.
          if (!object.Equals(sourceItem.Parent, targetItem.Parent))
          if (!sourceItem.IsCustom || (sourceItem.Parent.IsCustom && !string.IsNullOrWhiteSpace(sourceItem.Parent.BaseDefinitionName))
            || (sourceItem.ModifiesBaselineRef  && sourceItem.Parent.ModifiesBaselineContainer ))
              return false;
        }

        // Commands or buttons can be dropped inside or before of a group
        if (sourceItem.RibbonComponentType == RibbonComponentType.Component
            || RibbonComponentSpec.IsXDataTreeComponent(sourceItem.RibbonComponentType)
          || sourceItem.RibbonComponentType == RibbonComponentType.NamedCommand
          )
        {
          // There must be vertical space for before drops into a group.
          if (options.DropPosition == DropPosition.Before
            || options.DropPosition == DropPosition.After)
            return true;

          // If only horizontal space is available, then the source item must be convertable to a menu item.
          // For example of dragging a button into a normal
          // group, when the "normal" group is in the form "Text and Icon".
          if (options.DropPosition == DropPosition.Inside)
          {
            // An Inside drop onto a plain group component never qualifies; it needs a drop-down
            // container to hold the converted menu item.
            if (isDroppingInSubMenu && CanConvertToMenuItem(sourceItem))
              return true;
          }
        }
      }

      // Special handling for dropping into menu
      else if (targetItem.RibbonComponentType == RibbonComponentType.MenuItem
        || targetItem.RibbonComponentType == RibbonComponentType.SubMenuItem)
      {
        bool isSubMenu = RibbonComponentType.SubMenuItem == targetItem.RibbonComponentType;

        // if the ACE is supposed to be readonly - Nothing can be added to a menu
        if (AddCommand.IsTargetContainersContentsLocked(targetItem.Parent))
          return false;

        // Adding one level above the <Item> level is for custom items
        if (object.Equals(sourceView, targetTreeView))
        {
          // Within the target tree, a menu entry may change parent only when both the item and its
          // current parent are custom.
          if (!object.Equals(sourceItem.Parent, targetItem.Parent))
            if (!sourceItem.IsCustom || !sourceItem.Parent.IsCustom)
            {
              return false;
            }
        }

        if (sourceItem.RibbonComponentType == RibbonComponentType.MenuItem
            || CanConvertToMenuItem(sourceItem))
        {
          // Allow drop before or after a menu item if there is vertical space available
          if (options.DropPosition == DropPosition.Before
            || options.DropPosition == DropPosition.After)
            return true;

          // If only horizontal space is available, then only allow adding to the menu if the menu is
          // a sub menu. We don't allow turning a button that has a DD into a menu item, either.
          if (options.DropPosition == DropPosition.Inside)
          {
            // Dropping Inside is allowed only on a submenu. Dropping Inside a plain menu item is
            // refused.
            if (isSubMenu)
              return true;
          }

        }

      }

      // Any combination not accepted above, including targets that are neither groups nor menu
      // entries, is refused.
      return false;
    }

    /// <summary>
    /// Perform the default tasks for DropImpossible
    /// </summary>
    /// <param name="options"></param>
    private static void HandleDropImpossible(TreeViewDragDropOptions options)
    {
      if (null != options)
      {
        options.DropAction = DropAction.None;
        options.UpdateDragVisual();
        RadTreeView destinationTree = GetDropDestinationTreeView(options);
        if (null != destinationTree)
          destinationTree.IsDropPreviewLineEnabled = false;
      }
    }

    /// <summary>
    /// Perform the default tasks for DropPossible
    /// </summary>
    /// <param name="options"></param>
    private static void HandleDropPossible(TreeViewDragDropOptions options)
    {
      if (null != options)
      {
        // Same-tree drops copy and cross-tree drops move; with the source tree's own DragOver
        // forcing None, a drop that reaches here comes from the source tree into the target tree
        // or from within the target tree.
        options.DropAction = options.DropAction = IsSourceTargetEqual(options) ? DropAction.Copy : DropAction.Move;

        // draw the visual
        TreeViewDragVisual visual = options.DragVisual as TreeViewDragVisual;
        if (null != visual)
        {
          visual.DropActionText = null;
          visual.DropTarget = null;
          visual.DropTargetTemplate = null;
          visual.IsDropPossible = true;
        }

        // show arrow feedback between targets.
        RadTreeView destinationTree = GetDropDestinationTreeView(options);
        if (null != destinationTree)
          destinationTree.IsDropPreviewLineEnabled = true;
      }
    }

    /// <summary>
    /// Accessor for getting target tree from drag/drop options.
    /// </summary>
    /// <param name="options"></param>
    /// <returns></returns>
    private static RadTreeView GetDropDestinationTreeView(TreeViewDragDropOptions options)
    {
      RadTreeView tree = null;

      if (null != options)
      {
        tree = options.DropTargetTree ?? options.DropTargetItem?.ParentTreeView;
      }
      return tree;
    }

    /// <summary>
    /// Accessor for checking if target tree is "same as" the source tree from drag/drop options.
    /// </summary>
    /// <param name="options"></param>
    /// <returns></returns>
    private static bool IsSourceTargetEqual(TreeViewDragDropOptions options)
    {
      RadTreeView tree = GetDropDestinationTreeView(options);
      return object.ReferenceEquals(options.DragSourceItem.ParentTreeView, tree);
    }

    /// <summary>
    /// Edit a label where allowed by updating the RibbonComponentSpec to a copy of the definition
    /// and then revert the changes to the labels that we are not allowed to modify.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void targetTreeView_LabelEdited(object sender, Telerik.Windows.Controls.RadTreeViewItemEditedEventArgs e)
    {
      RibbonComponentSpec component = e.NewValue as RibbonComponentSpec;
      if (null == component)
        return;

      // If the source is a ribbon item, let the ribbon item update itself with its new name or label.
      if (component.Source is ISupportsLabel)
      {
        ISupportsLabel supportsLabel = component.Source as ISupportsLabel;
        // If the new label is valid, then update the ribbon item.
        if (RibbonCustomizeControl.IsValidLabelChange(component.Label, component))
        {
          // If the label really did change, update the label and name on the ribbon item
          if (!component.Label.Equals(supportsLabel.Label))
          {
            supportsLabel.Label = component.Label;
            // Name follows Label, so renaming also changes the duplicate-name check made on drop.
            component.Name = component.Label;

            // MenuItem and SubMenuitems have names, find them and correct those, as well.
            if (component.RibbonComponentType == RibbonComponentType.SubMenuItem || component.RibbonComponentType == RibbonComponentType.MenuItem)
            {
              Bentley.MstnPlatformNET.Ribbon.Models.RibbonMenuItemBase menuSpec = component.Source as Bentley.MstnPlatformNET.Ribbon.Models.RibbonMenuItemBase;
              if (null != menuSpec)
                menuSpec.Name = component.Label;
            }

            component.DefinitionIsDirty = true;
          }
        } // Don't replace old value with new, because its not valid.
        else
        {
          // Revert the label and the name back to the original value.
          component.Label = supportsLabel.Label;
          // An invalid edit restores the label that the ribbon item holds; the definition is still
          // flagged dirty.
          component.Name = component.Label;
          component.DefinitionIsDirty = true;
        }
      }
      // The dialog is marked dirty even when the label was unchanged or the component is not an
      // ISupportsLabel.
      SetDialogDirtyFlag();
      LoadPropertyGrid();

    }
    #endregion Drag and Drop

    /// <summary>
    /// When the properties get changed for the currently selected target tree item, then save them
    /// and mark the dialog as dirty.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void propertyGrid_LostFocus(object sender, RoutedEventArgs e)
    {
      if (null == m_viewModel || null == m_viewModel.SelectedTargetItem ||
          null == m_viewModel.SelectedTargetInstance)
        return;
      // The dialog is marked dirty only when the save reports a change; leaving the grid without
      // any edits keeps the dialog clean.
      if (PropertiesManager.SavePropertyChanges(m_viewModel.SelectedTargetItem, m_viewModel.SelectedTargetInstance))
        SetDialogDirtyFlag();
    }

    #region Text Search
    /// <summary>
    /// Ribbon item name to auto expand upon first display.
    /// Also select the item one the path is fully expanded.
    /// </summary>
    public string NameOfRibbonItemToExpand { get; set; }

    /// <summary>
    /// Find the path from the root of the custom work space to the ribbon item with a given name
    /// </summary>
    /// <param name="ribbonItemName">Name of the ribbon item of interest</param>
    /// <returns>Stack containing the path to important ribbon item</returns>
    private Stack<RibbonComponentSpec> FindFullPath(string ribbonItemName)
    {
      Stack<RibbonComponentSpec> pathFound = null;

      // Searches the top-level items in order, and the first match wins.
      foreach (RibbonComponentSpec item in m_viewModel.SelectedWorkflow.Items)
      {
        Stack<RibbonComponentSpec> path = new Stack<RibbonComponentSpec>();
        bool found = RibbonCustomizeControl.FindItemWithName(ref path, item, ribbonItemName);
        if (found)
        {
          pathFound = path;
          break;
        }
      }
      return pathFound;
    }

    /// <summary>
    /// Intercepts built in OnPreparing event on TreeView to ensure it is expanded to show 
    /// the item of interest.  This is done by building a stack of ribbon items on the expansion
    /// path that must be expanded and expanding each item as it is being prepared.
    /// </summary>
    /// <param name="sender">TreeView</param>
    /// <param name="args">Event args for the OnPrepared event</param>
    private void OnItemPrepared(object sender, RadTreeViewItemPreparedEventArgs args)
    {
      // If this method has already ran
      if (this.NameOfRibbonItemToExpand == null) return;

      // The path is computed on the first prepared item and then reused. When nothing matches, the
      // search is repeated for every prepared item.
      if (m_pathFound == null)
        m_pathFound = FindFullPath(NameOfRibbonItemToExpand);

      if (null == m_pathFound)
        return;

      RibbonComponentSpec null_or_curr_item = args.PreparedItem.Item as RibbonComponentSpec;

      if (m_pathFound.Count > 0)
      {
        //Stack sequence is last descendent to the root
        RibbonComponentSpec null_or_target_for_expand_top = m_pathFound.First();
       
        //If the top of the stack matches the prepared item hook it and expand en route to the target item.
        if (null_or_curr_item == null_or_target_for_expand_top)
        {
          (sender as RadTreeView)?.ExpandItemByPath(args.PreparedItem.FullPath);
          // Popping advances to the next level, so each container that is prepared later is
          // matched against the next item on the path.
          m_pathFound.Pop();
        }
      }

    }

    /// <summary>
    /// Called to find and select a ribbon item in the target tree.
    /// </summary>
    /// <param name="ribbonItemName"></param>
    public void SelectRibbonItem(string ribbonItemName)
    {
      foreach (RibbonComponentSpec item in m_viewModel.SelectedWorkflow.Items)
      {
        Stack<RibbonComponentSpec> path = new Stack<RibbonComponentSpec>();
        bool found = RibbonCustomizeControl.FindItemWithName(ref path, item, ribbonItemName);
        if (found)
        {
          // The path is emptied in full; only the last spec popped, once path.Count reaches 0, is
          // selected. Containers that are not yet realized return null and are skipped.
          while (path.Count > 0)
          {
            RibbonComponentSpec spec = path.Pop();

            var treeViewItem = targetTreeView.ContainerFromItemRecursive(spec);
            if (null != treeViewItem && path.Count == 0)
            {
              treeViewItem.IsSelected = true;
            }
          }
          break;
        }
      }
    }
    #endregion Text Search
  }
}
