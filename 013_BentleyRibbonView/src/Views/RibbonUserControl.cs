using Bentley.DgnPlatformNET;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.UI.WpfComponents;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;
using IRibbonButton = Telerik.Windows.Controls.RibbonView.IRibbonButton;

namespace Bentley.RibbonView.Views
{
  /// <summary>
  /// Interaction logic for RibbonUserControl.xaml
  /// </summary>
  public partial class RibbonUserControl : UserControl, IRibbonActionProvider, IUISyncEventMonitor   
  {
    /// <summary>
    /// Used to set the Ribbon to normal or touch mode.
    /// </summary>
    public Internal.MstnPlatformNET.RibbonSize RibbonSize
    {
      get { return m_ribbonSize; }
      set
      {
        // Setting the same size returns early, so entering touch mode never merges the touch
        // dictionary twice and no dictionary is cleared needlessly.
        if (m_ribbonSize == value)
        {
          return;
        }

        Internal.MstnPlatformNET.RibbonSize prevSize = m_ribbonSize;

        // Leaving touch mode clears the last merged dictionary, which relies on the touch
        // dictionary having been appended last when touch mode was entered; clearing it leaves an
        // empty dictionary in the merged list.
        if (prevSize == Internal.MstnPlatformNET.RibbonSize.Touch) // was already in touch mode remove ribbon touch mode resource dictionary
        {
          this.m_ribbonView.Resources.MergedDictionaries.LastOrDefault().Clear();
        }
        else if (value == Internal.MstnPlatformNET.RibbonSize.Touch) //going to touch mode
        {
          // The pack URI loads the touch theme from the Bentley.MicroStation.Ribbon assembly;
          // being appended last, its entries take precedence over earlier merged dictionaries for
          // shared keys.
          ResourceDictionary touchModeResources = new ResourceDictionary()
          {
            Source = new Uri("pack://application:,,,/Bentley.MicroStation.Ribbon;component/Themes/TouchModeResources.xaml")
          };
          this.m_ribbonView.Resources.MergedDictionaries.Add(touchModeResources);
        }

        // Each size takes its height from RibbonManager; a value other than these three leaves
        // ContentHeight unchanged but is still recorded below.
        if (value == Internal.MstnPlatformNET.RibbonSize.Normal)
        {
          m_ribbonView.ContentHeight = RibbonManager.Manager.DefaultRibbonHeight;
        }
        else if (value == Internal.MstnPlatformNET.RibbonSize.Medium)
        {
          m_ribbonView.ContentHeight = RibbonManager.Manager.MediumRibbonHeight;
        }
        else if (value == Internal.MstnPlatformNET.RibbonSize.Touch)
        {
          m_ribbonView.ContentHeight = RibbonManager.Manager.TouchRibbonHeight;
        }

        m_ribbonSize = value;
      }
    }

    /// <summary>
    /// Children are built with no parent split-button control but with the inherited size override;
    /// items that produce null or a non-UIElement are skipped.
    /// </summary>
    private static RadCollapsiblePanel PopulateCollapsiblePanelFromData(RibbonGroupPanelViewModel itemVm, RibbonButtonSize overrideBtnSize)
    {
      RadCollapsiblePanel newPanel = new RadCollapsiblePanel();
      if (newPanel == null)
      {
        return null;
      }

      RibbonComponentHelper.SetPanelPropertiesFromVM(newPanel, itemVm);
      UIElement panelItem;

      foreach (IRibbonItemViewModel ribbonItemVm in itemVm.Items)
      {
        panelItem = (CreateRibbonItemFromData(ribbonItemVm, null, overrideBtnSize)) as UIElement;
        if (panelItem != null)
        {
          newPanel.Children.Add(panelItem);
        }
      }

      return newPanel;
    }

    /// <summary>
    /// Left and any unmatched value, including Undefined, map to HorizontalAlignment.Left.
    /// </summary>
    internal static HorizontalAlignment GetHorizontalAlignmentFromEnum(HorizontalAlignmentType ha)
    {
      switch (ha)
      {
        case HorizontalAlignmentType.Right: return HorizontalAlignment.Right;
        case HorizontalAlignmentType.Center: return HorizontalAlignment.Center;
        case HorizontalAlignmentType.Stretch: return HorizontalAlignment.Stretch;
        case HorizontalAlignmentType.Left:
        default: 
          return HorizontalAlignment.Left;
      }
    }

    /// <summary>
    /// Top and any unmatched value map to VerticalAlignment.Top.
    /// </summary>
    internal static VerticalAlignment GetVerticalAlignmentFromEnum(VerticalAlignmentType ha)
    {
      switch (ha)
      {
        case VerticalAlignmentType.Bottom: return VerticalAlignment.Bottom;
        case VerticalAlignmentType.Center: return VerticalAlignment.Center;
        case VerticalAlignmentType.Stretch: return VerticalAlignment.Stretch;
        case VerticalAlignmentType.Top:
        default:
          return VerticalAlignment.Top;
      }
    }

    private static StackPanel PopulateStackedPanelFromData(RibbonGroupPanelViewModel itemVm, object parentSplitButtonControl, 
      RibbonButtonSize overrideBtnSize)
    {
      StackPanel newPanel = new StackPanel();
      if (newPanel == null)
      {
        return null;
      }

      // ContentHorizontal produces a vertically stacked panel and ContentVertical a horizontal
      // one, so the panel type names the direction of the content rather than of the stacking.
      newPanel.Orientation = (itemVm.PanelType == RibbonGroupPanelType.ContentHorizontal) ? Orientation.Vertical : Orientation.Horizontal;

      // Alignment and margin are only set when the view model has a value, leaving the WPF
      // defaults otherwise; SetPanelPropertiesFromVM runs afterwards and so gets the last word on
      // any property it also sets.
      if (itemVm.VerticalAlignment != null)
      {
        newPanel.VerticalAlignment = GetVerticalAlignmentFromEnum(itemVm.VerticalAlignment.Value);
      }

      if (itemVm.HorizontalAlignment != null)
      {
        newPanel.HorizontalAlignment = GetHorizontalAlignmentFromEnum(itemVm.HorizontalAlignment.Value);
      }

      if (itemVm.Margin != null)
      {
        newPanel.Margin = itemVm.Margin.Value;
      }

      RibbonComponentHelper.SetPanelPropertiesFromVM(newPanel, itemVm);
      UIElement panelItem;

      foreach (IRibbonItemViewModel ribbonItemVm in itemVm.Items)
      {
        panelItem = (CreateRibbonItemFromData(ribbonItemVm, parentSplitButtonControl, overrideBtnSize)) as UIElement;
        if (panelItem != null)
        {
          newPanel.Children.Add(panelItem);
        }
      }

      return newPanel;
    }

    private static Object PopulateGroupPanelFromData(RibbonGroupPanelViewModel itemVm, object parentSplitButtonControl,
      RibbonButtonSize overrideBtnSize)
    {
      if (itemVm == null)
      {
        return null;
      }

      // Application-generated panels go to RibbonManager before the allowable-items check, so they
      // are created even if they hold nothing allowable here.
      if (itemVm.IsApplicationGenerated)
      {
        return RibbonManager.Manager.CreateApplicationProvidedGroupPanel(itemVm);
      }
      // A panel with no allowable items yields null, and callers then add nothing for it.
      if (itemVm != null && !RibbonViewModelHelper.ContainsAllowableItems(itemVm))
      {
        return null;
      }

      // Only the stacked panel types pass the parent split-button control on; ordered-wrap and
      // collapsible panels do not receive it, and an unknown panel type yields null.
      switch (itemVm.PanelType)
      {
        case RibbonGroupPanelType.ContentHorizontal:
        case RibbonGroupPanelType.ContentVertical:
          {
            return PopulateStackedPanelFromData(itemVm, parentSplitButtonControl, overrideBtnSize);
          }
        case RibbonGroupPanelType.OrderedWrap:
          {
            return PopulateOrderedWrapPanelFromData(itemVm, overrideBtnSize);
          }
        case RibbonGroupPanelType.Collapsible:
          {
            return PopulateCollapsiblePanelFromData(itemVm, overrideBtnSize);
          }
        default:
          return null;
      }
    }


    /// <summary>
    /// Writes the override into the item's view model itself, so it persists there after the
    /// control is built. UnSpecified keeps each item's own size, and application-generated items
    /// are never resized.
    /// </summary>
    private static void ApplyButtonSizeOverride(IRibbonItemViewModel itemVm, RibbonButtonSize overrideBtnSize)
    {
      if (overrideBtnSize == RibbonButtonSize.UnSpecified)
      {
        return;
      }
      if (!itemVm.IsApplicationGenerated && itemVm as ISupportsButtonSizeParams != null)
      {
        ISupportsButtonSizeParams itemSizeSpecVm = itemVm as ISupportsButtonSizeParams;
        itemSizeSpecVm.Size = overrideBtnSize;
      }
    }

    private static RadRibbonRadioButton GetOrCreateRadioButtonFromData(IRibbonItemViewModel itemVm, object parentSplitButtonControl,
      RibbonButtonSize overrideBtnSize)
    {
      if (itemVm == null)
      {
        return null;
      }

      // The size override and parent control are written before the application-generated branch,
      // so RibbonManager's factory sees the updated view model as well.
      ApplyButtonSizeOverride(itemVm, overrideBtnSize);

      ISupportsParentControl itemSupportingParent = itemVm as ISupportsParentControl;
      if (itemSupportingParent != null)
      {
        itemSupportingParent.ParentControl = parentSplitButtonControl;
      }

      if (itemVm.IsApplicationGenerated)
      {
        return RibbonManager.Manager.CreateApplicationProvidedRadioButton(itemVm);
      }

      RadRibbonRadioButton newContent = new RadRibbonRadioButton();
      if (newContent == null)
      {
        return null;
      }

      newContent.DataContext = itemVm;
      RibbonComponentHelper.SetRadRibbonRadioButtonPropertiesFromVM(newContent, itemVm);
      // In medium-size mode auto sizing is turned off so the button keeps its set size.
      newContent.IsAutoSize = !ImageHelper.UseMediumSizeForMode;
      return newContent;
    }

    private static RadRibbonToggleButton GetOrCreateToggleButtonFromData(IRibbonItemViewModel itemVm, object parentSplitButtonControl,
      RibbonButtonSize overrideBtnSize)
    {
      if (itemVm == null)
      {
        return null;
      }

      ApplyButtonSizeOverride(itemVm, overrideBtnSize);

      ISupportsParentControl itemSupportingParent = itemVm as ISupportsParentControl;
      if (itemSupportingParent != null)
      {
        itemSupportingParent.ParentControl = parentSplitButtonControl;
      }

      if (itemVm.IsApplicationGenerated)
      {
        return RibbonManager.Manager.CreateApplicationProvidedToggleButton(itemVm);
      }

      // Non-application toggle buttons need a visible label; an empty or whitespace label shows an
      // error naming the item and yields null, so the item is left out of its container.
      if (string.IsNullOrWhiteSpace(itemVm.Label))
      {
        string errorMessage = string.Format(Bentley.RibbonView.Properties.Resources.FMT_UnableToCreateToggleButton, itemVm.Name);
        MessageCenter.Instance.ShowErrorMessage(errorMessage, errorMessage, false);
        return null;
      }

      RadRibbonToggleButton newContent = new RadRibbonToggleButton();
      if (newContent == null)
      {
        return null;
      }

      newContent.DataContext = itemVm;
      RibbonComponentHelper.SetRadRibbonToggleButtonPropertiesFromVM(newContent, itemVm);

      // HideLabel is applied after the property copy, otherwise
      // SetRadRibbonToggleButtonPropertiesFromVM could write the label back into Text.
      if(itemVm is RibbonToggleButtonViewModel)
      {
        RibbonToggleButtonViewModel itemVM = itemVm as RibbonToggleButtonViewModel;
        if(itemVM.HideLabel)
        {
          newContent.Text = string.Empty;
        }
      }

      newContent.IsAutoSize = !ImageHelper.UseMediumSizeForMode;
      return newContent;
    }

    private static RadRibbonButton GetOrCreateButtonFromData(IRibbonItemViewModel itemVm, object parentSplitButtonControl, 
      RibbonButtonSize overrideBtnSize)
    {
      if (itemVm == null)
      {
        return null;
      }

      ApplyButtonSizeOverride(itemVm, overrideBtnSize);

      ISupportsParentControl itemSupportingParent = itemVm as ISupportsParentControl;
      if(itemSupportingParent != null)
      {
        itemSupportingParent.ParentControl = parentSplitButtonControl;
      }

      if (itemVm.IsApplicationGenerated)
      {
        return RibbonManager.Manager.CreateApplicationProvidedButton(itemVm);
      }

      if (string.IsNullOrWhiteSpace(itemVm.Label))
      {
        string errorMessage = string.Format(Bentley.RibbonView.Properties.Resources.FMT_UnableToCreateButton, itemVm.Name);
        MessageCenter.Instance.ShowErrorMessage(errorMessage, errorMessage, false);
        return null;
      }

      RadRibbonButton newContent = new RadRibbonButton();
      if (newContent == null)
      {
        return null;
      }

      RibbonComponentHelper.SetRadRibbonButtonPropertiesFromVM(newContent, itemVm);
      newContent.DataContext = itemVm;
      // Attached only to buttons built here; application-provided buttons do not get the
      // double-click filter.
      newContent.PreviewMouseDown += previewMouseDown_PreventDoubleClick;

      newContent.IsAutoSize = !ImageHelper.UseMediumSizeForMode;
      return newContent;
    }

    private static void previewMouseDown_PreventDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // In a double click the second press arrives with ClickCount 2 and a triple click's third
      // with 3; marking them handled in the tunnelling phase means the button fires its action
      // only for the first press.
      if (e.ClickCount >= 2)
      {
        e.Handled = true;
      }
    }

    // Fix for #MicroStationRibbon-350 : Dropdown panel doesn't close when mouse clicked anywhere outside it. 
    private static void RadRibbonDropDownButton_Click(object sender, RoutedEventArgs e)
    {
      // Closes the drop-down when the click came from a RadRibbonToggleButton; clicks from any
      // other source leave IsOpen as it is.
      if(e.OriginalSource is RadRibbonToggleButton)
      {
        (sender as RadDropDownButton).IsOpen = false;
      }
    }

    private static StackPanel PopulateButtonDropDownPanelFromData(RibbonDropDownPanelViewModel panelData, object parentSplitButtonControl)
    {
      StackPanel newPanel = new StackPanel();
      if (newPanel == null)
      {
        return null;
      }

      // As with group panels, ContentHorizontal stacks items vertically and ContentVertical stacks
      // them horizontally.
      newPanel.Orientation =
        panelData.PanelType == RibbonDropDownPanelType.ContentHorizontal ? Orientation.Vertical : Orientation.Horizontal;

      // Drop-down panels apply alignment to each child rather than to the panel; Undefined leaves
      // the matching value null so no adjustment is made on that axis.
      HorizontalAlignment? itemAlignment = null;
      VerticalAlignment? itemContentAlignment = null;

      if (panelData.VerticalAlignment != VerticalAlignmentType.Undefined)
      {
        itemContentAlignment = GetVerticalAlignmentFromEnum(panelData.VerticalAlignment);
      }

      if (panelData.HorizontalAlignment != HorizontalAlignmentType.Undefined)
      {
        itemAlignment = GetHorizontalAlignmentFromEnum(panelData.HorizontalAlignment);
      }

      newPanel.Margin = panelData.Margin;

      UIElement dropDownItem;

      foreach (IRibbonItemViewModel ribbonItemVm in panelData.Items)
      {
        // Children of a drop-down panel are built without a size override argument.
        dropDownItem = (CreateRibbonItemFromData(ribbonItemVm, parentSplitButtonControl)) as UIElement;
        if (dropDownItem != null)
        {
          IRibbonButton ribbonButton = dropDownItem as IRibbonButton;
          if (ribbonButton != null)
          {
            FrameworkElement newContentControl = dropDownItem as FrameworkElement;

            // Large buttons always stretch to the panel width with left-aligned content, whatever
            // the panel's alignment. Otherwise a vertical panel stretches the button across and
            // uses the panel's horizontal alignment for its content, and a horizontal panel does
            // the same vertically; for example a small button in a vertical panel set to Center is
            // stretched and its content centered.
            if (ribbonButton.Size == ButtonSize.Large) // full width for large button
            {
              newContentControl.HorizontalAlignment = HorizontalAlignment.Stretch;
              ContentControl btnContentControl = dropDownItem as ContentControl;
              btnContentControl.HorizontalContentAlignment = HorizontalAlignment.Left;
            }
            else if (Orientation.Vertical == newPanel.Orientation && itemAlignment != null)
            {
              newContentControl.HorizontalAlignment = HorizontalAlignment.Stretch;
              ContentControl itemContentControl = dropDownItem as ContentControl;
              itemContentControl.HorizontalContentAlignment = itemAlignment.Value;
            }
            else if (Orientation.Horizontal == newPanel.Orientation && itemContentAlignment != null)
            {
              newContentControl.VerticalAlignment = VerticalAlignment.Stretch;
              ContentControl itemContentControl = dropDownItem as ContentControl;
              itemContentControl.VerticalContentAlignment = itemContentAlignment.Value;
            }
          }

          // Children that are not ribbon buttons are added with no alignment changes.
          newPanel.Children.Add(dropDownItem);
        }
      }

      return newPanel;
    }

    private static RadDropDownButton GetOrCreateDropDownButtonFromData(IRibbonItemViewModel itemVm, object parentSplitButtonControl,
      RibbonButtonSize overrideBtnSize)
    {
      if (itemVm == null)
      {
        return null;
      }

      ApplyButtonSizeOverride(itemVm, overrideBtnSize);

      ISupportsParentControl itemSupportingParent = itemVm as ISupportsParentControl;
      if (itemSupportingParent != null)
      {
        itemSupportingParent.ParentControl = parentSplitButtonControl;
      }

      if (itemVm.IsApplicationGenerated)
      {
        RadDropDownButton dropButton = RibbonManager.Manager.CreateApplicationProvidedDropDownButton(itemVm);
        if (dropButton != null)
        {
          // Application-provided drop-downs are wired to the same RibbonManager open and close
          // handlers as built ones, so the manager is notified about both kinds.
          dropButton.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
          dropButton.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;
        }
        return dropButton;
      }

      RadRibbonDropDownButton newDropButton = new RadRibbonDropDownButton();
      if (newDropButton == null)
      {
        return null;
      }

      newDropButton.DataContext = itemVm;
      RibbonComponentHelper.SetRadRibbonDropDownButtonPropertiesFromVM(newDropButton, itemVm);

      // A view model that does not expose a drop-down container gets a button with no drop-down
      // content; one whose container is null yields no button at all.
      if (itemVm is ISupportsDropDownContainer)
      {
        ISupportsDropDownContainer dropDownVm = itemVm as ISupportsDropDownContainer;
        IDropDownContainer dropDownContainer = dropDownVm.DropDownContainer;

        if(dropDownContainer == null)
        {
          return null;
        }

        // Menu-item collections become a context menu and drop-down panels a stacked panel, both
        // without a parent control; other container types leave DropDownContent unset.
        switch (dropDownContainer.ContainerType)
        {
          case RibbonDropDownContainerType.RibbonMenuItemCollection:
            {
              newDropButton.DropDownContent = RibbonComponentHelper.CreateRadContextMenuFromCollection(
                dropDownContainer as RibbonMenuItemCollectionViewModel, null);
              break;
            }
          case RibbonDropDownContainerType.RibbonDropDownPanel:
            {
              newDropButton.DropDownContent = PopulateButtonDropDownPanelFromData(
                dropDownContainer as RibbonDropDownPanelViewModel, null);
              break;
            }
        }
      }

      newDropButton.DropDownOpened += RibbonManager.Manager.RibbonDropDownOpened;
      newDropButton.DropDownClosed += RibbonManager.Manager.RibbonDropDownClosed;
      newDropButton.IsAutoSize = !ImageHelper.UseMediumSizeForMode;

      newDropButton.Click += RadRibbonDropDownButton_Click;

      return newDropButton;
    }

    private static RadComboBox CreateComboBoxFromData(IRibbonItemViewModel comboVM)
    {
      if (comboVM == null)
      {
        return null;
      }

      RadComboBox newContent = null;

      // Combo boxes are only created through RibbonManager for application-generated items; any
      // other view model yields null.
      if (comboVM.IsApplicationGenerated)
      {
        newContent = RibbonManager.Manager.CreateApplicationProvidedComboBox(comboVM);
        if (newContent == null)
        {
          return null;
        }
      }
      else
      {
        return null;
      }

      newContent.DropDownOpened += RibbonManager.Manager.RibbonComboBoxOpened;
      newContent.DropDownClosed += RibbonManager.Manager.RibbonComboBoxClosed;

      return newContent;
    }

    public static RadRibbonGroup CreateRibbonGroupFromData(RibbonGroupViewModel groupViewModel, bool registerHiddenToolsContextMenu = true)
    {
      if (groupViewModel == null)
      {
        return null;
      }

      if (!RibbonViewModelHelper.ContainsAllowableItems(groupViewModel))
      {
        return null;
      }

      // The override lookup key is the extended data entry XDataTreeNodePath when present,
      // otherwise the group name; a non-string entry turns the key into null through the as cast.
      string treeNodePath = groupViewModel.Name;
      object returnedPath;
      if (groupViewModel.TryGetExtendedData<object>(out returnedPath, "XDataTreeNodePath"))
      {
        treeNodePath = returnedPath as string;
      }
      // The override is stored on the group view model and passed to every child, where the button
      // builders copy it into each item's size.
      groupViewModel.CurrentSizeOverride = GetOverrideButtonSizeForGroup(treeNodePath);

      RadRibbonGroup newGroup = new RadRibbonGroup();
      newGroup.Header = groupViewModel.Label;
      newGroup.DataContext = groupViewModel;

      RibbonComponentHelper.SetRadRibbonGroupPropertiesFromVM(newGroup, groupViewModel);
      object groupControl;

      foreach (IRibbonItemViewModel childVm in groupViewModel.Items)
      {
        groupControl = CreateRibbonItemFromData(childVm, null, groupViewModel.CurrentSizeOverride);                

        if (groupControl != null)
        {
          // A separator is only added once the group already holds a control, so a group never
          // begins with one, and only when AddSeparatorBefore is explicitly true.
          if (childVm is ISupportsSeparatorBefore && newGroup.Items.Count > 0) // create and add separator object into the group
          {
            ISupportsSeparatorBefore itemSeparatorSupport = childVm as ISupportsSeparatorBefore;
            if (itemSeparatorSupport.AddSeparatorBefore != null && itemSeparatorSupport.AddSeparatorBefore == true)
            {
              Telerik.Windows.Controls.Separator newSeparator = RibbonComponentHelper.CreatePanelSeparator(childVm);
              if (newSeparator != null)
              {
                newGroup.Items.Add(newSeparator);
              }
            }
          }

          newGroup.Items.Add(groupControl);
        }
      }

      if (registerHiddenToolsContextMenu)
      {
        // Failing to attach the hidden-tools context menu shows an error but the group is still
        // returned and used.
        if (StatusInt.Success != RibbonComponentHelper.SetRibbonGroupShowHideContextMenu(newGroup))
        {
          string errorMessage = string.Format(Bentley.RibbonView.Properties.Resources.FMT_UnableToSetupHiddenToolsContextMenu, groupViewModel.Name);
          MessageCenter.Instance.ShowErrorMessage(errorMessage, errorMessage, false);
        }
      }                 

      return newGroup;
    }

    private static void RegisterVisibilityWatchingOfChildControls(FrameworkElement d)
    {
      if (d == null)
      {
        return;
      }

      FrameworkElement firstChild = null;
      // Non-FrameworkElement children, such as plain content strings, are skipped along with
      // anything beneath them; the walk recurses into every FrameworkElement child whether or not
      // it is watched.
      foreach (Object childObject in System.Windows.LogicalTreeHelper.GetChildren(d))
      {
        if (childObject is FrameworkElement)
        {
          firstChild = childObject as FrameworkElement;

          // Watch visibility
          if (firstChild.DataContext is ISupportsVisibilitySpec)
          {
            // Removing before adding keeps a single subscription per element when the walk runs
            // again, as it does each time the group raises Loaded.
            firstChild.IsVisibleChanged -= control_IsVisibleChanged;
            firstChild.IsVisibleChanged += control_IsVisibleChanged;
          }

          RegisterVisibilityWatchingOfChildControls(firstChild);
        }
      }
    }

    private static void control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Visibility changes are ignored while the ribbon is loading and when automatic key tips are
      // disabled, avoiding reassignment during bulk construction.
      if (RibbonManager.Manager.LoadingRibbon)
      {
        return;
      }

      bool enableKeyTips = Session.AutoGenerateRibbonKeyTips;
      if (!enableKeyTips)
      {
        return;
      }

      FrameworkElement fe = sender as FrameworkElement;

      // The enclosing ribbon group's items all get their access text reassigned, so key tips are
      // recomputed against the items that are now visible; elements outside a group, or whose
      // group has no RibbonGroupViewModel, are left alone.
      RadRibbonGroup ribbonGroup = fe.ParentOfType<RadRibbonGroup>();
      if (ribbonGroup != null)
      {
        RibbonGroupViewModel childVM = ribbonGroup.DataContext as RibbonGroupViewModel;
        if (childVM == null)
        {
          return;
        }
        RibbonViewModelHelper.AssignAccessTextToItems(childVM.Items, childVM.PositionMappingChar);
      }
    }

    private static RadRibbonGroup GetOrCreateGroupFromData(IRibbonItemViewModel groupVm, bool useAutoGenerateKeyTips, 
     bool registerHiddenToolsContextMenu = true)
    {
      if (groupVm == null)
      {
        return null;
      }

      RadRibbonGroup newContent = null;
      // Application-generated groups get the hidden-tools context menu here because the
      // RibbonManager factory path does not pass through CreateRibbonGroupFromData, which sets it
      // for built groups.
      if (groupVm.IsApplicationGenerated)
      {
        newContent = RibbonManager.Manager.CreateApplicationProvidedGroup(groupVm);
        if (newContent == null)
        {
          return null;
        }

        if (registerHiddenToolsContextMenu && StatusInt.Success != RibbonComponentHelper.SetRibbonGroupShowHideContextMenu(newContent))
        {
          string errorMessage = string.Format(Bentley.RibbonView.Properties.Resources.FMT_UnableToSetupHiddenToolsContextMenu, groupVm.Name);
          MessageCenter.Instance.ShowErrorMessage(errorMessage, errorMessage, false);
        }

        if(useAutoGenerateKeyTips)
        {
          // Removing the handler first means the subscription added below leaves a handler already
          // attached once on an application-provided group attached only once.
          newContent.IsVisibleChanged -= group_IsVisibleChanged;
        }
      }
      else
      {
        newContent = CreateRibbonGroupFromData(groupVm as RibbonGroupViewModel, registerHiddenToolsContextMenu);
      }

      if (newContent != null)
      {
        // With key tips enabled, visibility of the group is watched and its child controls are
        // registered for visibility watching once the group loads.
        if (useAutoGenerateKeyTips)
        {
          newContent.IsVisibleChanged += group_IsVisibleChanged;
          newContent.Loaded += ribbonGroup_Loaded;
        }
      }

      return newContent;
    }

    private static void ribbonGroup_Loaded(object sender, RoutedEventArgs e)
    {
      // needed for dynamic keytip reassignment when some item visibility is toggled.
      if (sender is RadRibbonGroup)
      {
        // Loaded can fire each time the group re-enters the visual tree; the registration walk
        // removes before adding, so repeated loads do not stack handlers.
        RegisterVisibilityWatchingOfChildControls(sender as RadRibbonGroup);
      }
    }
  }
}
