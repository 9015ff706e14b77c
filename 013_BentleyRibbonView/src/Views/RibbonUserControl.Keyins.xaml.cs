using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Bentley.UI.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.RibbonView;

using System.Windows.Controls.Primitives;
using Bentley.MstnPlatformNET;
using Bentley.RibbonView.ViewModels;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.KeyTips;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.Ribbon.Views;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.RibbonView.Properties;
using Bentley.UI.Vendor.Wpf;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.UI;
using KeyTipService = Telerik.Windows.Controls.RibbonView.KeyTipService;

namespace Bentley.RibbonView.Views
{
    /// <summary>
    /// This RibbonUserControl is a host container for the ribbon UI. UI extenders need to instanitiate
    /// this control and fill into the docking WindowHost.UIContent element.
    /// </summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    /// <seealso cref="IRibbonActionProvider" />
    /// <seealso cref="IStyleConnector" />
    /// <seealso cref="IUISyncEventMonitor" />
    /// <seealso cref="IComponentConnector" />
    public partial class RibbonUserControl : UserControl, IRibbonActionProvider, IUISyncEventMonitor
    {
        /// <summary>
        /// Gets the group view model from tab by zone.
        /// </summary>
        /// <param name="ribbonTab">The ribbon tab.</param>
        /// <param name="zone">The zone.</param>
        /// <returns>IRibbonItemViewModel.</returns>
        public IRibbonItemViewModel GetGroupViewModelFromTabByZone(RadRibbonTab ribbonTab, RibbonGroupZone zone)
        {
            if (null == ribbonTab)
            {
                return null;
            }

            foreach (RadRibbonGroup item in ribbonTab.Items)
            {
                IGroupSupportsPositionMapping groupZoneHolder = item.DataContext as IGroupSupportsPositionMapping;
                if (null != groupZoneHolder && zone == groupZoneHolder.GroupZone)
                {
                    IRibbonItemViewModel groupVm = groupZoneHolder as IRibbonItemViewModel;
                    return groupVm;
                }
            }

            return null;
        }

        /// <summary>
        /// Shows the popup context menu at cursor.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        /// <returns>StatusInt.</returns>
        StatusInt ShowPopupContextMenuAtCursor(ContextMenu contextMenu)
        {
            if (null == contextMenu)
            {
                return StatusInt.Error;
            }

            //you need to the following to the ContextMenu
            contextMenu.Placement = PlacementMode.MousePoint;  //this makes the ContextMenu appear at the cursor position
            s_ribbonUserControl.RibbonView.ContextMenu = contextMenu;
            contextMenu.IsOpen = true;
            contextMenu.Focusable = true; //need to set focus to the context menu so that it can switch focus to the real child items contextmenu

            //fake the ribbon is openning a pop, so that positional hint service init fine.
            //need to set this hint back to false when context menu are closing.
            RibbonBar.Instance.RibbonForMainWindow.RibbonPopupIsOpen = true;

            //since contextMenu is isolated from the real ribbon menu, need to manually assiste the highlight state back to the original ribbon items.
            contextMenu.Closed += new RoutedEventHandler(contextMenu_Closed);

            return StatusInt.Success;
        }

        /// <summary>
        /// Shows the ribbon group at cursor.
        /// </summary>
        /// <param name="groupVm">The group vm.</param>
        /// <returns>StatusInt.</returns>
        StatusInt ShowRibbonGroupAtCursor(RibbonGroupViewModel groupVm)
        {
            if (null == groupVm)
            {
                return StatusInt.Error;
            }

            if (!RibbonViewModelHelper.GroupCanBeRepresentedAsMenu(groupVm) || Session.PositionMappingGroupPresentation == Session.GroupPresentation.RibbonGroup)
            {
                return PopupRibbonGroup(groupVm, RibbonGroupPopupPosition.AtCursor);
            }

            //let's assume that we only have 3 zones currently so that what we map in the positional mapping is also text "1, 2, 3"
            ContextMenu mappingMenu = RibbonComponentHelper.CreatePosMappingContextMenuFromItemCollection(groupVm.Items);

            return ShowPopupContextMenuAtCursor(mappingMenu);
        }

        /// <summary>
        /// Handles the Closed event of the contextMenu control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        void contextMenu_Closed(object sender, RoutedEventArgs e)
        {
            RibbonBar.Instance.RibbonForMainWindow.RibbonPopupIsOpen = false;
        }

        /// <summary>
        /// Popups the ribbon group by zone.
        /// </summary>
        /// <param name="zone">The zone.</param>
        /// <returns>StatusInt.</returns>
        public StatusInt PopupRibbonGroupByZone(RibbonGroupZone zone)
        {
            RadRibbonView ribbonView = RibbonUserControl.s_ribbonUserControl.m_ribbonView;
            RadRibbonTab selectedTab = ribbonView.SelectedTab;
            if (null == selectedTab)
            {
                selectedTab = LastSelectedTab; //user arbitrarily move mouse out of the ribbon bar from a backstage will result in selected tab cleared.

                if (null == selectedTab)
                {
                    return StatusInt.Error;
                }
            }

            RibbonGroupViewModel groupVm = GetGroupViewModelFromTabByZone(selectedTab, zone) as RibbonGroupViewModel;

            if (null != groupVm && StatusInt.Success == ShowRibbonGroupAtCursor(groupVm))
            {
                return StatusInt.Success;
            }
            else
            {
                groupVm = RibbonViewApp.Instance.GetRibbonGroupViewModelByZone(zone) as RibbonGroupViewModel;
                if (null != groupVm)
                {
                    return ShowRibbonGroupAtCursor(groupVm);
                }
            }

            return StatusInt.Error;
        }

        /// <summary>
        /// Popups the primary ribbon group.
        /// </summary>
        /// <returns>StatusInt.</returns>
        public StatusInt PopupPrimaryRibbonGroup()
        {
            return PopupRibbonGroupByZone(RibbonGroupZone.Primary);
        }

        /// <summary>
        /// Popups the attributes ribbon group.
        /// </summary>
        /// <returns>StatusInt.</returns>
        public StatusInt PopupAttributesRibbonGroup()
        {
            return PopupRibbonGroupByZone(RibbonGroupZone.Attributes);
        }

        /// <summary>
        /// If we are inside a group popup, then recursively update all the ISupportsToolTipTitle items with a route
        /// that indicaets this is a pos-group-popup situation.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="isForPopupGroup">if set to <c>true</c> [is for popup group].</param>
        static void UpdateToolTipTitleRecursive(IList<IRibbonItemViewModel> items, bool isForPopupGroup = false)
        {
            if (null == items || 0 == items.Count)
            {
                return;
            }

            foreach (IRibbonItemViewModel vm in items)
            {
                if (vm is ISupportsRibbonItems)
                {
                    UpdateToolTipTitleRecursive((vm as ISupportsRibbonItems).Items, isForPopupGroup);
                }
                if (vm is ISupportsToolTipTitle)
                {
                    (vm as ISupportsToolTipTitle).UpdateToolTipTitle(isForPopupGroup);
                }
            }
        }

        /// <summary>
        /// Popups the ribbon group.
        /// </summary>
        /// <param name="groupVm">The group vm.</param>
        /// <param name="position">The position.</param>
        /// <returns>StatusInt.</returns>
        public StatusInt PopupRibbonGroup(IRibbonItemViewModel groupVm, RibbonGroupPopupPosition position)
        {
            if (null == groupVm || !(groupVm is ISupportsRibbonItems))
            {
                return StatusInt.Error;
            }

            RadRibbonGroup popupRibbonGroup = RibbonManager.Manager.RibbonGroupPopupManager.FindRibbonGroup(
                ((ISupportUniqueOccurrence)groupVm).UniqueOccurrenceName);
            if (null == popupRibbonGroup)
            {
                UpdateToolTipTitleRecursive((groupVm as ISupportsRibbonItems).Items, true);
                popupRibbonGroup = GetOrCreateGroupFromData(groupVm, false, false);
                popupRibbonGroup.DefaultVariant = RibbonGroupVariant.Large;

                RibbonGroupViewModel groupViewModel = groupVm as RibbonGroupViewModel;
                if (null != groupViewModel)
                {
                    groupViewModel.CurrentPinStatus = RibbonGroupPinStatus.Favorites;
                }

                if (popupRibbonGroup.Visibility != Visibility.Visible)
                {
                    if (null != groupVm.VisibilitySpec && !groupVm.VisibilitySpec.IsAllowed())
                    {
                        //It is supposed for us not to popup a disallowed items in the 1st place.
                        //However, we still give another chance here for not to popup it if we really need to.
                        //Maybe we do not need this chance.

                        return StatusInt.Error;
                    }

                    if (null != groupVm.VisibilitySpec)
                    {
                        groupVm.VisibilitySpec.InHiddenToolRsc = false;
                    }
                    popupRibbonGroup.Visibility = Visibility.Visible;
                }

                RibbonManager.Manager.RibbonGroupPopupManager.AddRibbonGroup(
                    ((ISupportUniqueOccurrence)groupVm).UniqueOccurrenceName, popupRibbonGroup);
            }

            RibbonGroupPopupWindow popWindow = new RibbonGroupPopupWindow(popupRibbonGroup);

            RibbonGroupViewModel gvm = groupVm as RibbonGroupViewModel;
            if (null != gvm)
            {
                popWindow.DisplayRowCount = gvm.PopupDisplayRowCount;
            }

            popWindow.PopupGroupAtCursor(position);

            return StatusInt.Success;
        }

        /// <summary>
        /// Popups the ribbon group.
        /// </summary>
        /// <param name="groupPath">The group path.</param>
        /// <param name="locateType">Type of the locate.</param>
        /// <param name="position">The position.</param>
        /// <returns>StatusInt.</returns>
        public StatusInt PopupRibbonGroup(string groupPath, ViewModelPathLocateType locateType, RibbonGroupPopupPosition position)
        {
            if (string.IsNullOrWhiteSpace(groupPath))
            {
                return StatusInt.Error;
            }

            string groupId;
            IRibbonItemViewModel groupVm = RibbonViewApp.Instance.GetRibbonGroupViewModelByPath(groupPath, locateType, out groupId);
            if (null == groupVm)
            {
                return StatusInt.Error;
            }

            return PopupRibbonGroup(groupVm, position);
        }

        /// <summary>
        /// Shows the ribbon group at cursor.
        /// </summary>
        /// <param name="groupPath">The group path.</param>
        /// <param name="locateType">Type of the locate.</param>
        /// <param name="position">The position.</param>
        /// <returns>StatusInt.</returns>
        StatusInt ShowRibbonGroupAtCursor(string groupPath, ViewModelPathLocateType locateType, RibbonGroupPopupPosition position)
        {
            if (string.IsNullOrWhiteSpace(groupPath))
            {
                return StatusInt.Error;
            }

            string groupId;
            IRibbonItemViewModel groupVm = RibbonViewApp.Instance.GetRibbonGroupViewModelByPath(groupPath, locateType, out groupId);
            if (null == groupVm)
            {
                return StatusInt.Error;
            }

            return ShowRibbonGroupAtCursor(groupVm as RibbonGroupViewModel);
        }

        /// <summary>
        /// Sets the ribbon enable state.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <returns>StatusInt.</returns>
        public StatusInt SetRibbonEnableState(bool enabled)
        {
            m_ribbonView.IsEnabled = enabled;
            m_backStage.IsEnabled = enabled;
            return StatusInt.Success;
        }

        /// <summary>
        /// Popups the dgnlib tool container.
        /// </summary>
        /// <param name="dataTreeNode">The data tree node.</param>
        /// <param name="autoSizeThreshold">The automatic size threshold.</param>
        /// <returns>StatusInt.</returns>
        /// <remarks>
        /// Build a task container ribbon group from the specified data tree node and show it.
        /// </remarks>
        StatusInt PopupDgnlibToolContainer(XDataTreeNode dataTreeNode, int autoSizeThreshold = 6)
        {
            RadRibbonGroup popupRibbonGroup;
            DgnlibToolType toolContainerType = DgnlibToolType.UserDgnlibTask;
            if (dataTreeNode.HandlerID == XDataTreeSessionMgr.MainTaskDataTrees.HandlerID)
            {
                toolContainerType = DgnlibToolType.MainDgnlibTask;
            }
            else if (dataTreeNode.HandlerID == XDataTreeSessionMgr.ToolBoxDataTrees.HandlerID)
            {
                toolContainerType = DgnlibToolType.DgnlibToolBoxTask;
            }

            string tnPath = dataTreeNode.FullPath;
            string keyString = string.Format("{0}:{1}",
                                             toolContainerType
                                             , tnPath);
            popupRibbonGroup = RibbonManager.Manager.RibbonGroupPopupManager.FindTaskRibbonGroup(keyString);
            if (null == popupRibbonGroup)
            {
                TaskNodeViewModel vm = new TaskNodeViewModel(dataTreeNode);
                ViewModelContext ctxt = new ViewModelContext(
                    vm,
                    null);
                RibbonGroupViewModel groupViewModel = RibbonViewModelHelper.CreateTaskContainerGroupViewModel(dataTreeNode, RibbonButtonSize.LargeWithTextUnderneath, string.Empty, true, true, ctxt, null, autoSizeThreshold);
                if (null == groupViewModel)
                {
                    string errMsg = string.Format(Bentley.RibbonView.Properties.Resources.FMT_UnableToFindToolContainerPath, tnPath);
                    MessageCenter.Instance.ShowInfoMessage(errMsg, errMsg, false);

                    return StatusInt.Error;
                }

                RibbonViewModelHelper.AssignAccessTextToItems(groupViewModel.Items, string.Empty);
                popupRibbonGroup = GetOrCreateGroupFromData(groupViewModel, false, false);
                RibbonManager.Manager.RibbonGroupPopupManager.AddTaskRibbonGroup(keyString, popupRibbonGroup);
            }

            if (Session.PositionMappingGroupPresentation == Session.GroupPresentation.RibbonGroup)
            {
                RibbonGroupPopupWindow popWindow = new RibbonGroupPopupWindow(popupRibbonGroup);
                popWindow.PopupGroupAtCursor();
            }
            else
            {
                ShowRibbonGroupAtCursor(popupRibbonGroup.DataContext as RibbonGroupViewModel);
            }

            return StatusInt.Success;
        }

        /// <summary>
        /// Popups the dgnlib tool container.
        /// </summary>
        /// <param name="taskPath">The task path.</param>
        /// <param name="toolContainerType">Type of the tool container.</param>
        /// <param name="autoSizeThreshold">The automatic size threshold.</param>
        /// <returns>StatusInt.</returns>
        /// <remarks>
        /// Build a task container ribbon group from the specified path and show it.
        /// </remarks>
        public StatusInt PopupDgnlibToolContainer(string taskPath, DgnlibToolType toolContainerType, int autoSizeThreshold = 6)
        {
            DataTreesProcessor dataTrees = null;
            switch (toolContainerType)
            {
                case DgnlibToolType.MainDgnlibTask:
                    dataTrees = XDataTreeSessionMgr.MainTaskDataTrees;
                    break;
                case DgnlibToolType.UserDgnlibTask:
                    dataTrees = XDataTreeSessionMgr.TaskDataTrees;
                    break;
                case DgnlibToolType.DgnlibToolBoxTask:
                    dataTrees = XDataTreeSessionMgr.ToolBoxDataTrees;
                    break;
                default:
                    return StatusInt.Error;
            }
            XDataTreeNode tn = dataTrees.FindNodeByPath(taskPath);
            if (null == tn)
            {
                string errMsg = string.Format(Bentley.RibbonView.Properties.Resources.FMT_UnableToFindToolContainerPath, taskPath);
                MessageCenter.Instance.ShowInfoMessage(errMsg, errMsg, false);

                return StatusInt.Error;
            }

            return PopupDgnlibToolContainer(tn, autoSizeThreshold);
        }

        /// <summary>
        /// Popups the dgnlib tool container.
        /// </summary>
        /// <param name="taskPath">The task path.</param>
        /// <param name="autoSizeThreshold">The automatic size threshold.</param>
        /// <returns>StatusInt.</returns>
        /// <remarks>
        /// Build a task container ribbon group from the specified path and show it.
        /// </remarks>
        StatusInt PopupDgnlibToolContainer(string taskPath, int autoSizeThreshold = 6)
        {
            XDataTreeNode tn = UserInterfaceMgr.GetToolNodeToProcess(taskPath);
            if (null == tn)
            {
                return StatusInt.Error;
            }
            XDataTreeNode targetTreeNode = UserInterfaceMgr.GetEffectiveTaskContainerNode(tn);

            return PopupDgnlibToolContainer(targetTreeNode ?? tn, autoSizeThreshold);
        }

        /// <summary>
        /// Request ribbon rebuild static function.
        /// </summary>
        /// <param name="workflowName">Name of the workflow.</param>
        public static void RebuildRibbon(string workflowName)
        {
            s_ribbonUserControl?.ReloadRibbon(workflowName);
        }

        /// <summary>
        /// Exports the ribbon XML.
        /// </summary>
        public static void ExportRibbonXml()
        {
            s_ribbonUserControl?.ExportActiveRibbonXml();
        }

        /// <summary>
        /// Sets the workflow they keyin.
        /// </summary>
        /// <param name="unparsed">The unparsed.</param>
        public static void SetWorkflowKeyin(string unparsed)
        {
            s_ribbonUserControl?.ActivateWorkflow(unparsed, ViewModelPathLocateType.GlobalSearch);
        }

        /// <summary>
        /// Sets the active tab keyin.
        /// </summary>
        /// <param name="tabPath">The tab path.</param>
        public static void SetActiveTabKeyin(string tabPath)
        {
            if (null != s_ribbonUserControl)
            {
                s_ribbonUserControl.CloseBackstage();
                s_ribbonUserControl.ActivateTab(tabPath, ViewModelPathLocateType.GlobalSearch);
            }
        }

        /// <summary>
        /// Sets the ribbon keyin.
        /// </summary>
        /// <param name="unparsed">The unparsed.</param>
        public static void SetRibbonKeyin(string unparsed)
        {
            if (null == s_ribbonUserControl)
            {
                try
                {
                    s_ribbonUserControl = new RibbonUserControl();
                }
                catch (XamlParseException)
                {
                    ConfigurationManager.DefineVariable("MS_SHOWMAINMENU", "1");
                }
            }
        }

        /// <summary>
        /// Sets the title keyin.
        /// </summary>
        /// <param name="unparsed">The unparsed.</param>
        public static void SetTitleKeyin(string unparsed)
        {
            s_ribbonUserControl?.SetTitle(unparsed);
        }

        /// <summary>
        /// Popups the primary group.
        /// </summary>
        public static void PopupPrimaryGroup()
        {
            if (null != s_ribbonUserControl)
            {
                RibbonManager.Manager.CloseRibbonGroupPopup();
                s_ribbonUserControl.PopupPrimaryRibbonGroup();
            }
        }

        /// <summary>
        /// Popups the attributes group.
        /// </summary>
        public static void PopupAttributesGroup()
        {
            if (null != s_ribbonUserControl)
            {
                RibbonManager.Manager.CloseRibbonGroupPopup();
                s_ribbonUserControl.PopupAttributesRibbonGroup();
            }
        }

        /// <summary>
        /// Popups the group.
        /// </summary>
        /// <param name="groupPath">The group path.</param>
        /// <param name="position">The position.</param>
        public static void PopupGroup(string groupPath, RibbonGroupPopupPosition position)
        {
            if (null != s_ribbonUserControl)
            {
                RibbonManager.Manager.CloseRibbonGroupPopup();
                s_ribbonUserControl.PopupRibbonGroup(groupPath, ViewModelPathLocateType.GlobalSearch, position);
            }
        }

        /// <summary>
        /// Popups the dgnlib tool container as group.
        /// </summary>
        /// <param name="taskPath">The task path.</param>
        /// <param name="toolContainerType">Type of the tool container.</param>
        public static void PopupDgnlibToolContainerAsGroup(string taskPath, DgnlibToolType toolContainerType)
        {
            if (null != s_ribbonUserControl)
            {
                RibbonManager.Manager.CloseRibbonGroupPopup();
                s_ribbonUserControl.PopupDgnlibToolContainer(taskPath, toolContainerType);
            }
        }

        /// <summary>
        /// Gets the data template.
        /// </summary>
        /// <param name="dataTemplateName">Name of the data template.</param>
        /// <returns>DataTemplate.</returns>
        /// <remarks>
        /// This static function makes it possible for BD/APP private extenders to define RadRibbonGroups in EXEs in its 
        /// .xaml files as if RadRibbonGroups are in the .xaml. File WorkflowViewModelDataTree.cs allows extenders to define 
        /// <see cref="RadRibbonGroup"/> from data trees and to use a DataTemplate defined in the xaml file.
        /// </remarks>
        public static DataTemplate GetDataTemplate(string dataTemplateName)
        {
            return (DataTemplate)s_ribbonUserControl?.FindResource(dataTemplateName);
        }

        /// <summary>
        /// Reloads the tasks.
        /// </summary>
        /// <returns>if UI items for the ribbon defined in the active task path, reload the ribbon. Otherwise, ignore it.</returns>
        public StatusInt ReloadTasks()
        {
            if (!(Session.Instance.IsReadyForUIProcessing
               && !Session.Instance.IsMasterFileClosing
               && !Session.Instance.InViewUpdate
               && !Session.Instance.IsInDrawingInitialization))
            {
                return StatusInt.Error;
            }

            //If tasks with a ribbon tab or a ribbon group are defined, then reload ribbon.
            //Otherwise there is no need to do anything. Tasks are processed by on ribbon recreation.
            if (!Bentley.Internal.MstnPlatformNET.SessionSymbols.AreCustomTasksAvailable() || !Session.IsTaskNavigationInRibbon)
            {
                return StatusInt.Error;
            }

            if (null == RibbonViewApp.Instance.WorkflowData)
            {
                return StatusInt.Error;
            }

            if (null == RibbonViewApp.Instance.WorkflowData.ActiveWorkflow)
            {
                return StatusInt.Error;
            }

            string name = RibbonViewState.StateData.ActiveWorkFlowName;
            if (!name.Equals(TaskNavigationWorkflowName))
            {
                return StatusInt.Error;
            }

            s_ribbonUserControl.ReloadRibbon(TaskNavigationWorkflowName);
            return StatusInt.Success;
        }

        /// <summary>
        /// Opens the backstage.
        /// </summary>
        public void OpenBackstage()
        {
            //Clear this service session since its init run on "OpenRibbonWhenIdle".
            m_PositionMappingHintService.ClearSession();

            m_ribbonView.IsBackstageOpen = true;
            if (Session.Instance.IsDoEventsAllowed)
            {
                DispatcherHelper.DoEvents();        // to make sure the Backstage is opened before the method return
            }
        }

        /// <summary>
        /// Processes the open backstage keyin.
        /// </summary>
        public static void ProcessOpenBackstageKeyin()
        {
            s_ribbonUserControl?.OpenBackstage();
        }

        /// <summary>
        /// Processes the close backstage keyin.
        /// </summary>
        public static void ProcessCloseBackstageKeyin()
        {
            s_ribbonUserControl?.CloseBackstage();
        }

        /// <summary>
        /// Closes the backstage.
        /// </summary>
        public void CloseBackstage()
        {
            if (m_ribbonView.IsBackstageOpen)
            {
                m_ribbonView.IsBackstageOpen = false;
                if (Session.Instance.IsDoEventsAllowed)
                {
                    DispatcherHelper.DoEvents();    // to make sure the Backstage is closed before the method return
                }
            }
        }

        /// <summary>
        /// Closes the minimized popup.
        /// </summary>
        public void CloseMinimizedPopup()
        {
            if (m_ribbonView.IsMinimizedPopupOpen)
            {
                Popup minimizedPopup = m_ribbonView.ChildrenOfType<Popup>().LastOrDefault();
                if (null != minimizedPopup && minimizedPopup.IsOpen)
                {
                    minimizedPopup.IsOpen = false;

                    if (Session.Instance.IsDoEventsAllowed)
                    {
                        DispatcherHelper.DoEvents();    // to make sure the minimized Popup is closed before the method return
                    }
                }
            }
        }

        /// <summary>
        /// Closes the QAT overflow menu.
        /// </summary>
        public void CloseQATOverflowMenu()
        {
            QuickAccessToolBar quickToolBar = m_ribbonView.QuickAccessToolBar;
            if (null != quickToolBar)
            {
                IEnumerable<RadRibbonDropDownButton> items = quickToolBar.ChildrenOfType<RadRibbonDropDownButton>();
                bool needDoEvents = false;
                if (null != items)
                {
                    foreach (RadRibbonDropDownButton item in items)
                    {
                        if (item.IsOpen)
                        {
                            item.IsOpen = false;
                            needDoEvents = true;
                        }
                    }
                    if (needDoEvents && Session.Instance.IsDoEventsAllowed)
                    {
                        DispatcherHelper.DoEvents();    // to make sure the overflow menu is closed before the method return
                    }
                }
            }
        }

        /// <summary>
        /// Clears the cached qat data.
        /// </summary>
        void ClearCachedQatData()
        {
            if (null != m_QuickAccessCollectionViewModels)
            {
                m_QuickAccessCollectionViewModels.Items.Clear();
                m_QuickAccessCollectionViewModels = null;
            }
        }

        /// <summary>
        /// Clears the cached backstage data.
        /// </summary>
        void ClearCachedBackstageData()
        {
            if (null != m_viewModel.BackStageItemCollection)
            {
                m_viewModel.BackStageItemCollection.Items.Clear();
                m_viewModel.BackStageItemCollection = null;
            }

            if (m_backStage.Items.Count > 0)
            {
                m_backStage.Items.Clear();
            }
        }

        /// <summary>
        /// Resets the QAT key tips.
        /// </summary>
        public void ResetQATKeyTips()
        {
            if (!IsInitialized || RibbonManager.Manager.LoadingRibbon)
            {
                return;
            }

            string keyTipScript = @"1,2,3,4,5,6,7,8,9,01,02,03,04,05,06,07,08,09,0A,0B,0C,0D,0E,0F,0G,0H,0I,0J,0K,0L,0M,0N,0O,0P,0Q,0R,0S,0T,0U,0V,0W,0X,0Y,0Z";
            string[] keyTips = keyTipScript.Split(new string[] { ","}, StringSplitOptions.None);

            int iTipIndex = 0;
            int iTipCount = keyTips.Length - 1;

            int iCount = (null == m_ribbonView.QuickAccessToolBar) ? 0 : m_ribbonView.QuickAccessToolBar.Items.Count;
            for (int i = 0; i < iCount; ++i)
            {
                FrameworkElement uiItem = m_ribbonView.QuickAccessToolBar.Items[i] as FrameworkElement;
                if (null != uiItem && uiItem.Visibility == Visibility.Visible)
                {
                    KeyTipService.SetAccessText(uiItem, keyTips[iTipIndex++]);

                    if (iTipIndex > iTipCount)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the backstage.
        /// </summary>
        public void ReloadBackstage()
        {
            if (m_ribbonView.IsBackstageOpen)
            {
                CloseBackstage();
            }
            
            ClearCachedBackstageData();
            EnsureBackstageIsPopulated(RibbonViewApp.Instance.WorkflowData.ActiveWorkflow);
        }

        /// <summary>
        /// Clears the cached ribbon data.
        /// </summary>
        private void ClearCachedRibbonData()
        {
            RibbonViewApp.Instance.RibbonCache.ClearCachedData();    //Clear cached workflow data, e.g., workflow ribbon tabs
            WorkflowViewModelManager.Manager.ClearCachedViewModels();    //Clear cached workflow viewModels
            m_cachedRibbonTabs.Clear();                                    //Clear cached ribbon tabs
            ClearCachedBackstageData();
            ClearCachedQatData();

            m_contextualTabViewModels.Clear();                        //Clear cached contextual tab viewModels
            ClearSiblingRibbonTabs();

            //Mark WorkflowViewModel for rebuild.
            RibbonViewApp.Instance.WorkflowData.IsDirty = true;
            RibbonViewApp.Instance.WorkflowVM.IsDirty = true;
        }

        /// <summary>
        /// Reloads the ribbon.
        /// </summary>
        /// <param name="workflowName">Name of the workflow.</param>
        /// <returns>StatusInt.</returns>
        public StatusInt ReloadRibbon(string workflowName)
        {
            if (!Session.Instance.IsReadyForUIProcessing ||
                 Session.Instance.IsMasterFileClosing ||
                 Session.Instance.InViewUpdate ||
                 Session.Instance.IsInDrawingInitialization)
            {
                return StatusInt.Error;
            }

            RibbonViewModel.RibbonIsDirty = false;  // We are in the process of rebuilding the ribbon, not ready to rebuild yet.

            ClearCachedRibbonData();

            RibbonViewApp.Instance.RibbonCache.Load(null);    //Needed so that any ribbon tabs in workflows are brought into the ribbon cache. 
            if (string.IsNullOrWhiteSpace(workflowName))
            {
                workflowName = RibbonViewState.StateData.ActiveWorkFlowName;   //if refresh was invoked without a workflow name, use the application's currently set workflow.
            }

            //Process UISync may process everything.  UISync processing must be thread safe because AppSrc/Builder/ExecutionControl may be running
            //this during Execution Control room building.
            Bentley.Internal.MstnPlatformNET.UMDialogManager.SendImmediateUISyncMessage("CustomizationChanged.AvailableTasksChanged");

            // Need to clear this dictionary whenever ribbon is refresh.
            // Because controls garbage collected, Group in popup does not work anymore.
            RibbonManager.Manager.RibbonGroupPopupManager.Clear();

            return StatusInt.Success;
        }

        /// <summary>
        /// Initializes the ribbon.
        /// </summary>
        /// <returns>StatusInt.</returns>
        public StatusInt InitializeRibbon()
        {
            RibbonViewApp.Instance.RibbonCache.ClearCachedData();              //Clear cached workflow data, e.g., workflow ribbon tabs
            WorkflowViewModelManager.Manager.ClearCachedViewModels();          //Clear cached workflow viewModels

            RibbonViewApp.Instance.RibbonCache.Load(null);    //Needed so that any ribbon tabs in workflows are brought into the ribbon cache.       

            RibbonViewApp.Instance.InitializeWorkflowPickerViewModel();

            return StatusInt.Success;
        }
    }
}
