namespace Bentley.RibbonView.Views
{
    using Bentley.MstnPlatformNET;
    using Bentley.MstnPlatformNET.Commands;
    using Bentley.MstnPlatformNET.Ribbon;
    using Bentley.MstnPlatformNET.Ribbon.Models;
    using Bentley.MstnPlatformNET.Ribbon.ViewModels;
    using Bentley.MstnPlatformNET.WPF;
    using Bentley.RibbonView.ViewModels;
    using Bentley.UI.Vendor.Wpf;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Color = System.Windows.Media.Color;
    using MouseEventArgs = System.Windows.Input.MouseEventArgs;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.RibbonView;
    using Telerik.Windows.Controls.GridView;

    /// <summary>
    /// Ribbon user control.
    /// </summary>
    /// <remark>
    /// Owns the ribbon view and search widget
    /// </remark>
    public partial class RibbonUserControl : UserControl, IRibbonActionProvider, IUISyncEventMonitor
    {
        #region Backstage Item Handling

        /// <summary>
        /// Shows the to backstage item.
        /// </summary>
        /// <param name="pathTokens">The path tokens.</param>
        private void ShowBackStageItem(string[] pathTokens)
        {
            // Only process path token containing at least two items
            this.OpenBackstage();

            // The backstage is opened even when the path is too short, so a one-token path only
            // shows the backstage with its current selection. Token 0 is never read. Token 1 names
            // the backstage item and token 2 names the group inside it.
            if (pathTokens.Length < 2)
                return;

            // A null or empty item collection leaves the backstage open with nothing newly
            // selected.
            if ((null == m_viewModel.BackStageItemCollection) || (m_viewModel.BackStageItemCollection.Items.Count == 0))
                return;

            // First, search for a backstage item at that matches the her path token.
            BackstageItemViewModel backStageItem = null;
            // This index counts every item, including those that are not BackstageItemViewModel.
            // That keeps it aligned with positions in Items, so it can be used directly as
            // SelectedBackstageItemIndex.
            int index = 0;
            foreach (IRibbonItemViewModel backStageViewItem in m_viewModel.BackStageItemCollection.Items)
            {
                // Check type 
                backStageItem = backStageViewItem as BackstageItemViewModel;
                if (null == backStageItem)
                {
                    // Not a backstage item
                    index++;
                    continue;
                }

                // The label match is ordinal and case-sensitive. The first match wins. If no label
                // matches, SelectedBackstageItemIndex keeps its previous value, and the deferred
                // group search below runs against that earlier item.
                if (backStageItem.Label.Equals(pathTokens[1]))
                {
                    m_viewModel.SelectedBackstageItemIndex = index;
                    break;
                }

                // Increment index
                index++;
            }

            // This action needs to be performed after the current update completes
            Dispatch(new Action(() =>
            {
            // Second, Search for a group item if any and if a backstage item was found
            // Look here for the desired group
            if (m_viewModel.SelectedBackstageItemIndex >= 0 && m_viewModel.SelectedBackstageItemIndex < m_viewModel.BackStageItemCollection.Items.Count)
            {
                // The item is read again from the collection because this runs after the current
                // update. By then the entry at that index may not be a BackstageItemViewModel or
                // may have no content.
                BackstageItemViewModel selectedBackStageItem = m_viewModel.BackStageItemCollection.Items[m_viewModel.SelectedBackstageItemIndex] as BackstageItemViewModel;
                if (null == selectedBackStageItem)
                    return;

                if (null == selectedBackStageItem.Content)
                    return;

                BackstageItemContent selectedBackStageItemContent = selectedBackStageItem.Content;
                // Groups are searched only when a third token is given and the content is a group
                // list. Otherwise only the backstage item itself is selected.
                if ((pathTokens.Length < 3) || (selectedBackStageItemContent.ContentType != BackstageContentType.GroupList))
                    return;

                // Yes this is a group list, so we will look for its groups
                BackstageGroupListViewModel selectedGroupList = selectedBackStageItemContent as BackstageGroupListViewModel;
                // This index counts every group, so it matches positions in Groups. The first
                // ordinal, case-sensitive label match wins. If no label matches, SelectedIndex is
                // left unchanged.
                int groupIndex = 0;
                foreach (BackstageGroupItemViewModel backStageGroup in selectedGroupList.Groups)
                {
                    if (backStageGroup.Label.Equals(pathTokens[2]))
                    {
                        selectedGroupList.SelectedIndex = groupIndex;
                        break;
                    }

                    // Increment index
                    groupIndex++;
                }
            }
            }));
        }

        /// <summary>
        /// Interface provided to external clients to navigate to a specific backstage item.
        /// </summary>
        /// <param name="pathTokens">Array of strings containing the path to the target backstage item and group</param>
        internal static void NavigateToBackStageItem(string[] pathTokens)
        {
            // If no control instance is registered yet, the request is dropped without opening
            // anything.
            if (null == s_ribbonUserControl)
                return;

            s_ribbonUserControl.ShowBackStageItem(pathTokens);
        }

        #endregion

        #region Pin ribbon buttons	
        /// <summary>
        /// Sets the pinned group for the current user
        /// </summary>
        /// <param name="groupEntry">Target group entry</param>
        public void SetPinnedGroup(PinnedGroupEntry groupEntry)
        {
            // Removing first keeps at most one entry per group name. Pinning an already pinned
            // group therefore replaces its entry and moves it to the end of the ordered list. The
            // removal does not save, so state is written only once, after the add.
            RemovePinnedGroup(groupEntry.Name, false);
            PinnedGroups.Add(groupEntry);
            RibbonViewState.StateData.SavePinnedGroupList(this.PinnedGroups);
        }

        /// <summary>
        /// Return the group with matching groupName from m_PinnedGroups.
        /// </summary>
        /// <param name="groupName">Group to attempt to locate</param>
        public PinnedGroupEntry FindEntryForGroup(string groupName)
        {
            // The name match is ordinal and case-sensitive, and the first entry wins. Returns null
            // when the group is not pinned.
            foreach (PinnedGroupEntry entry in PinnedGroups)
            {
                if (entry.Name.Equals(groupName))
                {
                    return entry;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Unpin a pinned group
        /// </summary>
        /// <param name="groupName">Group to unpin</param>
        /// <param name="saveState">Specifics if all state should be saved</param>
        private void RemovePinnedGroup(string groupName, bool saveState)
        {

            // Removing inside the foreach works only because the loop returns immediately
            // afterwards; continuing the enumeration after Remove would throw. Only the first
            // matching entry is removed. When nothing matches, nothing is saved.
            foreach (PinnedGroupEntry entry in PinnedGroups)
            {
                if (entry.Name.Equals(groupName))
                {
                    PinnedGroups.Remove(entry);
                    if (saveState)
                    {
                        RibbonViewState.StateData.SavePinnedGroupList(this.PinnedGroups);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Unpin a pinned group
        /// </summary>
        /// <param name="groupName">Group to unpin</param>
        public void RemovePinnedGroup(string groupName)
        {
            RemovePinnedGroup(groupName, true);
        }

        /// <summary>
        /// Gets the pinned groups for the current user/workspace.
        /// </summary>
        /// <value>Ordered list of pinned groups for current user</value>
        public IList<PinnedGroupEntry> PinnedGroups
        {
            get
            {
                // The list is loaded on first access and then cached. Later changes are made to
                // this cached list and are written out explicitly by the callers.
                if (m_PinnedGroups == null)
                {
                    m_PinnedGroups = RibbonViewState.StateData.LoadPinnedGroups();
                }
                return m_PinnedGroups;
            }
        }

        /// <summary>
        /// Returns the pinned groups for a workflow. As a convenience, the HOME FILE pinned groups are also returned.
        /// </summary>
        /// <param name="workflowName">Name of Workflow requested</param>
        /// <returns>List of pinned groups in order for requested workflow</returns>
        public static IList<PinnedGroupEntry> GetPinnedGroupsForWorkflow(string workflowName)
        {
            // Building up a template list of pinned groups for a particular workflow, including HOME FILE.		
            List<PinnedGroupEntry> pinnedGroups = new List<PinnedGroupEntry>();

            // With no control instance, an empty list is returned.
            if (s_ribbonUserControl != null)
            {
                // Two passes fix the order. Entries with no workflow come first, then entries for
                // workflowName, each group in stored order. For example, stored [A(w1), B(none),
                // C(w2), D(w1)] requested for w1 gives [B, A, D].
                foreach (PinnedGroupEntry pinnedEntry in s_ribbonUserControl.PinnedGroups)
                {
                    // default to all pinned groups if pinned from within a workflow's local tab
                    if (String.IsNullOrWhiteSpace(pinnedEntry.Workflow))
                    {
                        pinnedGroups.Add(pinnedEntry);
                    }
                }

                foreach (PinnedGroupEntry pinnedEntry in s_ribbonUserControl.PinnedGroups)
                {
                    // add the groups pinned for the requested workflow
                    if (!String.IsNullOrWhiteSpace(pinnedEntry.Workflow) && pinnedEntry.Workflow.Equals(workflowName))
                    {
                        pinnedGroups.Add(pinnedEntry);
                    }
                }
            }
            return pinnedGroups;
        }

        #endregion

        #region Group size handling	
        /// <summary>
        /// Gets the groups with button size overrides for the current user/workspace.
        /// </summary>
        /// <value>List of button size overrides for current user</value>
        public IList<ButtonSizeOverrideEntry> OverriddenGroups
        {
            get
            {
                // Loaded on first access and cached, like PinnedGroups.
                if (m_OverriddenGroups == null)
                {
                    m_OverriddenGroups = RibbonViewState.StateData.LoadOverriddenGroups();
                }
                return m_OverriddenGroups;
            }
        }

        #region size override methods

        /// <summary>
        /// Recursively walks the logical tree under d but does not descend into buttons themselves.
        /// A button is resized only when its view model is not application generated and implements
        /// ISupportsButtonSizeParams. A null element is ignored.
        /// </summary>
        static void FindAndOverrideButtonSize(FrameworkElement d, Telerik.Windows.Controls.RibbonView.ButtonSize specifiedBtnSize, RibbonButtonSize specifiedVmSize)
        {
            if (d == null)
                return;
            FrameworkElement child = null;
            Telerik.Windows.Controls.RibbonView.ButtonSize btnSize = specifiedBtnSize;
            RibbonButtonSize vmSize = specifiedVmSize;
            foreach (Object obj in LogicalTreeHelper.GetChildren(d))
            {
                if (obj is FrameworkElement)
                {
                    child = obj as FrameworkElement;
                    if (obj is Telerik.Windows.Controls.RibbonView.IRibbonButton)
                    {
                        IRibbonItemViewModel itemViewModel = child.DataContext as IRibbonItemViewModel;
                        if (itemViewModel != null && itemViewModel.IsApplicationGenerated == false && itemViewModel is ISupportsButtonSizeParams)
                        {
                            // Default means reset. Each button returns to its own SpecifiedSize.
                            // Buttons without ISupportsSpecifiedSize, or without a value, are left
                            // as they are.
                            if (specifiedVmSize == RibbonButtonSize.Default)
                            {
                                // modify the size control only when specified explicitly
                                if (!(itemViewModel is ISupportsSpecifiedSize))
                                    continue;
                                RibbonButtonSize? itemViewModelSize = (itemViewModel as ISupportsSpecifiedSize).SpecifiedSize;
                                if (!(itemViewModelSize.HasValue))
                                    continue;
                                vmSize = (itemViewModel as ISupportsSpecifiedSize).SpecifiedSize.Value;
                                btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Default;
                                switch (vmSize)
                                {
                                    case RibbonButtonSize.Large:
                                        btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Large;
                                        break;
                                    case RibbonButtonSize.Medium:
                                        btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Medium;
                                        break;
                                    // Small and any unlisted size both map to the Telerik Default
                                    // size.
                                    case RibbonButtonSize.Small:
                                    default:
                                        btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Default;
                                        break;                                    
                                }
                            }

                            // Size is set per concrete Telerik type. Any other IRibbonButton
                            // implementation keeps its current size.
                            if (obj is Telerik.Windows.Controls.RadRibbonButton)
                            {
                                (obj as Telerik.Windows.Controls.RadRibbonButton).Size = btnSize;
                            }
                            else if (obj is Telerik.Windows.Controls.RadRibbonSplitButton)
                            {
                                (obj as Telerik.Windows.Controls.RadRibbonSplitButton).Size = btnSize;
                            }
                            else if (obj is Telerik.Windows.Controls.RadRibbonDropDownButton)
                            {
                                (obj as Telerik.Windows.Controls.RadRibbonDropDownButton).Size = btnSize;
                            }
                            else if (obj is Telerik.Windows.Controls.RadRibbonToggleButton)
                            {
                                (obj as Telerik.Windows.Controls.RadRibbonToggleButton).Size = btnSize;
                            }
                            else if (obj is Telerik.Windows.Controls.RadRibbonRadioButton)
                            {
                                (obj as Telerik.Windows.Controls.RadRibbonRadioButton).Size = btnSize;
                            }

                        } //end if 
                    }
                    else
                    {
                        // Recursion passes the original arguments, so each subtree starts from the
                        // size requested by the caller.
                        FindAndOverrideButtonSize(child, specifiedBtnSize, specifiedVmSize);
                    }

                } // end if obj is Frameworkelement

            } //end for

        }

        /// <summary>
        /// Sets the all button sizes for specified group
        /// </summary>
        /// <param name="groupName">Name of target group</param>
        private Boolean OverrideButtonSizeForButtonsInGroup(String groupName, RibbonButtonSize vmSize)
        {
            RadRibbonTab rTab;
            Telerik.Windows.Controls.RibbonView.ButtonSize btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Default;            
            Boolean GroupSizeSet = false;
            Boolean applicationgenerated = true;

            foreach (var item in RibbonView.Items)
            {
                rTab = item as RadRibbonTab;
                if (rTab != null)
                {
                    // Small maps to the Telerik Default size. RibbonButtonSize.Default leaves
                    // btnSize at Default, and FindAndOverrideButtonSize then treats the call as a
                    // reset to each button's specified size.
                    switch (vmSize)
                    {
                        case RibbonButtonSize.Large:
                            btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Large;
                            break;
                        case RibbonButtonSize.Medium:
                            btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Medium;
                            break;
                        case RibbonButtonSize.Small:
                            btnSize = Telerik.Windows.Controls.RibbonView.ButtonSize.Default;
                            break;                        
                    }
                    if (rTab != null)
                    {
                        foreach (Object obj in rTab.Items)
                        {
                            var rRtbGrp = obj as RadRibbonGroup;
                            if (rRtbGrp != null)
                            {
                                RibbonGroupViewModel groupViewModel = rRtbGrp.DataContext as RibbonGroupViewModel;
                                if (groupViewModel != null && groupViewModel.IsApplicationGenerated == false)
                                {
                                    applicationgenerated = false;
                                    String extendedName = String.Empty;
                                    Object extdata;
                                    // Groups that carry "XDataTreeNodePath" extended data are
                                    // matched by that value; all others are matched by Name. Both
                                    // comparisons ignore case, unlike the ordinal lookups in
                                    // OverriddenGroups.
                                    if (groupViewModel.TryGetExtendedData(out extdata, "XDataTreeNodePath"))
                                    {
                                        extendedName = extdata as String;
                                        applicationgenerated = true;
                                    }
                                    if (applicationgenerated)
                                    {
                                        if (false == extendedName.Equals(groupName, StringComparison.InvariantCultureIgnoreCase))
                                            continue;
                                    }
                                    else
                                    {
                                        if (false == groupViewModel.Name.Equals(groupName, StringComparison.InvariantCultureIgnoreCase))
                                            continue;
                                    }
                                    // Only the first matching group in a tab is changed; the break
                                    // leaves this tab only. Later tabs are still searched, so a
                                    // same-named group on another tab is also updated.
                                    groupViewModel.CurrentSizeOverride = vmSize;                                    
                                    FindAndOverrideButtonSize(rRtbGrp, btnSize, vmSize);
                                    GroupSizeSet = true;
                                    break;
                                }//end if 
                            }// end if rRtbGrp
                        } // end for
                    } // end if rTab
                }   //end if                            
            } // end for

            // Returns false when no live group matched, for example when the group is not on the
            // ribbon. Callers then save with a request for a complete refresh.
            return GroupSizeSet;
        }
        /// <summary>
        /// Resets the all button sizes for specified group
        /// </summary>
        /// <param name="groupName">Name of target group</param>
        private Boolean ResetButtonSizeForButtonsInGroup(String groupName)
        {
            RadRibbonTab rTab;
            Boolean GroupSizeSet = false;
            Boolean applicationgenerated = true;  // just to be on safe side
            foreach (var item in RibbonView.Items)
            {
                rTab = item as RadRibbonTab;
                if (rTab != null)
                {
                    foreach (Object obj in rTab.Items)
                    {
                        var rRtbGrp = obj as RadRibbonGroup;
                        if (rRtbGrp != null)
                        {
                            RibbonGroupViewModel groupViewModel = rRtbGrp.DataContext as RibbonGroupViewModel;
                            if (groupViewModel != null && groupViewModel.IsApplicationGenerated == false)
                            {
                                applicationgenerated = false;
                                String extendedName = String.Empty;
                                Object extdata;
                                if (groupViewModel.TryGetExtendedData(out extdata, "XDataTreeNodePath"))
                                {
                                    extendedName = extdata as String;
                                    applicationgenerated = true;
                                }
                                if (applicationgenerated)
                                {
                                    if (false == extendedName.Equals(groupName, StringComparison.InvariantCultureIgnoreCase))
                                        continue;
                                }
                                else
                                {
                                    if (false == groupViewModel.Name.Equals(groupName, StringComparison.InvariantCultureIgnoreCase))
                                        continue;
                                }
                                // Resets the view model's override and returns each button to its
                                // own specified size.
                                groupViewModel.CurrentSizeOverride = RibbonButtonSize.Default;
                                FindAndOverrideButtonSize(rRtbGrp, Telerik.Windows.Controls.RibbonView.ButtonSize.Default, RibbonButtonSize.Default);
                                GroupSizeSet = true;
                                break;
                            }//end if 
                        }// end if rRtbGrp
                    } // end for                           
                }   //end if                            
            } // end for

            // Returns false when no live group matched, which makes the caller request a complete
            // refresh.
            return GroupSizeSet;
        }
        #endregion
        /// <summary>
        /// Apply size override to buttons per the specified criteria
        /// </summary>
        /// <param name="overrideEntry">ButtonSizeOverrideEntry</param>
        public void SetButtonSizeOverride(ButtonSizeOverrideEntry overrideEntry)
        {            
            // The old entry is removed without saving, so the single save below carries the
            // correct refresh flag.
            RemoveButtonSizeOverride(overrideEntry.GroupName, false, false);
            OverriddenGroups.Add(overrideEntry);
            // Refresh is requested only when the group could not be found on the live ribbon.
            Boolean needCompleteRefresh = !OverrideButtonSizeForButtonsInGroup(overrideEntry.GroupName, overrideEntry.Size);
                RibbonViewState.StateData.SaveOverriddenGroupList(this.OverriddenGroups, needCompleteRefresh);            
        }

        /// <summary>
        /// Return the group button size override for specifed group.
        /// </summary>
        /// <param name="groupName">Group to attempt to locate</param>
        public RibbonButtonSize FindOverrideButtonSizeForGroup(string groupName)
        {
            foreach (ButtonSizeOverrideEntry entry in OverriddenGroups)
            {
                // Ordinal, case-sensitive match on the first entry. Returns Default when the group
                // has no override.
                if (entry.GroupName.Equals(groupName))
                {
                    return entry.Size;
                }
            }
            return  RibbonButtonSize.Default;
        }

        /// <summary>
        /// Unapply a button-size override on group
        /// </summary>
        /// <param name="groupName">Group impacted</param>
        /// <param name="saveState">Specifics if all state should be saved</param>
        private void RemoveButtonSizeOverride(string groupName, Boolean saveState, Boolean needCompleteRefresh)
        {
            foreach (ButtonSizeOverrideEntry entry in OverriddenGroups)
            {
                if (entry.GroupName.Equals(groupName))
                {
                    OverriddenGroups.Remove(entry);
                    if (saveState)  // pass bool value we got from the calling function
                    {
                        RibbonViewState.StateData.SaveOverriddenGroupList(this.OverriddenGroups, needCompleteRefresh);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Unapply a button-size override on group
        /// </summary>
        /// <param name="groupName">Group impacted</param>
        public void RemoveButtonSizeOverride(string groupName)
        {
            // The live ribbon is reset first so that the refresh flag reflects whether the group
            // was found. The saved list is written only if a stored entry existed.
            Boolean needCompleteRefresh = !ResetButtonSizeForButtonsInGroup(groupName);
            RemoveButtonSizeOverride(groupName, true, needCompleteRefresh);
        }

        /// <summary>
        /// Returns the group button size override for specifed group.
        /// </summary>
        /// <param name="groupName">Group couuld not be null</param>
        public static RibbonButtonSize GetOverrideButtonSizeForGroup(string groupName)
        {
            // Returns Default when no control instance is registered.
            if (s_ribbonUserControl != null)
            {
                return s_ribbonUserControl.FindOverrideButtonSizeForGroup(groupName);
            }
            return RibbonButtonSize.Default;
        }
        #endregion 
        /// <summary>
        /// Set the MouseWheelTabScrollingEnabled property
        /// </summary>
        public void SetMouseWheelTabScrollingEnabled(bool enabled)
        {
            // If the ribbon view is not created yet, the setting is not applied.
            if(RibbonView != null)
            {
                RibbonView.IsMouseWheelTabScrollingEnabled = enabled;
            }
        }

        #region IRibbonActionProvider methods

        #region BackStage
        /// <summary>
        /// Helper class that implements the IMstnCommand interface for the "open/close ribbon backstage" command
        /// </summary>
        private class BackStageOpenCmd : KeyinMstnCommand
        {
            /// <summary>
            /// Constructor of command implementation
            /// </summary>
            /// <remarks>
            /// Can be called from UI thread
            /// </remarks>
            public BackStageOpenCmd()
                : base("RibbonView RIBBON BACKSTAGE OPEN")
            {
            }
        }
        #endregion


        #region ActivationRelayCommand
        /// <summary>
        /// Helper class that implements the IMstnCommand interface for the "Virtual ribbon item" command
        /// </summary>
        private class ActivationRelayCommand : MstnRelayCommand
        {
            /// <summary>
            /// Constructor of command implementation
            /// </summary>
            /// <remarks>
            /// Can be called from UI thread
            /// </remarks>
            public ActivationRelayCommand(IMstnCommand mstnCommand)
                : base(mstnCommand)
            {
            }

        }
        #endregion


        #region ActivateTabCmd
        /// <summary>
        /// Helper class that implements the IMstnCommand interface for the "Activate ribbon tab" command
        /// </summary>
        private class ActivateTabCmd : KeyinMstnCommand
        {
            /// <summary>
            /// Constructor of command implementation
            /// </summary>
            /// <remarks>
            /// Can be called from UI thread
            /// </remarks>
            public ActivateTabCmd(String workflow, String tabLabel)
                : base(String.Format("RibbonView RIBBON SETACTIVETAB {0}\\{1}", workflow, tabLabel))
            {
            }
        }
        #endregion

        #region ActivateTaskByPathCmd
        /// <summary>
        /// Helper class that implements the IMstnCommand interface for the "activate task by path" command
        /// </summary>
        private class ActivateTaskByPathCmd : UserKeyinCommand
        {
            /// <summary>
            /// Constructor of command implementation
            /// </summary>
            /// <remarks>
            /// Can be called from UI thread
            /// </remarks>
            public ActivateTaskByPathCmd(String taskpath)
                : base(String.Format("TASK ACTIVE {0}", taskpath))
            {
            }
        }
        #endregion

        #region ActivateWorkflowByNameCmd
        /// <summary>
        /// Helper class that implements the IMstnCommand interface for the "activate workflow by name" command
        /// </summary>
        private class ActivateWorkflowByNameCmd : UserKeyinCommand
        {
            /// <summary>
            /// Constructor of command implementation
            /// </summary>
            /// <remarks>
            /// Can be called from UI thread
            /// </remarks>
            public ActivateWorkflowByNameCmd(String workflowName)
                : base(String.Format("RIBBON SETWORKFLOW {0}", workflowName))
            {
            }
        }
        #endregion

        #region ActivateTabByPathCmd

        /// <summary>
        /// Helper class that implements the IMstnCommand interface for the "activate ribbon tab by path" command
        /// </summary>
        private class ActivateTabByPathCmd : UserKeyinCommand
        {
            /// <summary>
            /// Constructor of command implementation
            /// </summary>
            /// <remarks>
            /// Can be called from UI thread
            /// </remarks>
            public ActivateTabByPathCmd(String tabPath)
                : base(String.Format("RIBBON SETACTIVETAB {0}", tabPath))
            {
            }
        }
        #endregion

    }
    #endregion
}
