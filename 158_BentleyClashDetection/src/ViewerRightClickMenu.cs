/*
 * Builds the right-click menu of the interference results viewer from a shared ViewerState and
 * keeps it in step with that state. The constructor subscribes to the state's change, enable and
 * tooltip events, then creates the items, reading their first text, enabled flag, check mark,
 * color and icon from the state. After that, each state event copies one value onto its item, and
 * each click goes back to the state as a SetValue call or a Do call carrying a fresh argument
 * object. The argument classes at the end are what those Do calls take; CreateGroupOperationArgs
 * also carries back a list for new groups.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence;

namespace Bentley.ClashDetection
{
    #region ViewerRightClickMenu

    /// <summary>
    /// This class holds the right-click context menu for the Interference Results Viewer and
    /// provides functionality to disable / enable the menu items based on the current state.
    /// </summary>
    internal class ViewerRightClickMenu
    {
        #region Private Member Variables

        /// <summary>
        /// Supplies every label, enabled flag, value, color and icon, and receives every click, so
        /// the menu holds no state of its own beyond its items.
        /// </summary>
        private ViewerState m_viewerState;
        /// <summary>
        /// Top-level items in display order; the five grouping items are not in it but sit under
        /// the create-group item's drop-down.
        /// </summary>
        private List<ToolStripItem> m_menuItems;

        ToolStripMenuItem m_showElementAMenuItem;
        ToolStripMenuItem m_showElementBMenuItem;
        ToolStripMenuItem m_toggleOthersMenuItem;
        ToolStripMenuItem m_createMarkupMenuItem;
        ToolStripMenuItem m_viewMarkupMenuItem;
        ToolStripMenuItem m_addToSelectionSetMenuItem;
        ToolStripMenuItem m_createGroupMenuItem;
        ToolStripMenuItem m_groupEmptyMenuItem;
        ToolStripMenuItem m_groupSelectionMenuItem;
        ToolStripMenuItem m_groupByElementAMenuItem;
        ToolStripMenuItem m_groupByElementBMenuItem;
        ToolStripMenuItem m_groupByElementAandBMenuItem;
        ToolStripMenuItem m_removeSelectionMenuItem;

        #endregion

        #region Constructors

        /// <summary>
        /// Construction of the context menu uses the current viewer state..
        /// </summary>
        /// <param name="state"></param>
        internal ViewerRightClickMenu(ViewerState state)
        {
            // SetupState runs first, but the handlers it registers read item fields that are
            // assigned only in SetupMenuItems, so no handler may run before the constructor
            // finishes.
            this.m_viewerState = state;
            SetupState();
            SetupMenuItems();
        }

        #endregion

        #region State Event Handlers

        /// <summary>
        /// Each handler registered here is held by the state's events, so this menu stays reachable
        /// as long as the state does. Toggle Others has no enable event of its own; it follows
        /// HideBackground, and HideSurroundings only changes its icon.
        /// </summary>
        private void SetupState()
        {
            m_viewerState.OnSelectionSetChanged += new EventHandler(viewerState_OnSelectionSetChanged);

            m_viewerState.ShowElementA.OnChanged += new ViewerSettingChangedEventHandler(ShowElementA_OnChanged);
            m_viewerState.ShowElementA.OnEnabled += new EventHandler(ShowElementA_OnEnabled);
            m_viewerState.ShowElementB.OnChanged += new ViewerSettingChangedEventHandler(ShowElementB_OnChanged);
            m_viewerState.ShowElementB.OnEnabled += new EventHandler(ShowElementB_OnEnabled);
            m_viewerState.CurrentColorA.OnChanged += new ViewerSettingChangedEventHandler(CurrentColorA_OnChanged);
            m_viewerState.CurrentColorB.OnChanged += new ViewerSettingChangedEventHandler(CurrentColorB_OnChanged);
            m_viewerState.HideBackground.OnChanged += new ViewerSettingChangedEventHandler(HideBackground_OnChanged);
            m_viewerState.HideBackground.OnEnabled += new EventHandler(HideBackground_OnEnabled);
            m_viewerState.HideSurroundings.OnChanged += new ViewerSettingChangedEventHandler(HideSurroundings_OnChanged);            
            m_viewerState.CreateMarkup.OnEnabled += new EventHandler(CreateMarkup_OnEnabled);
            m_viewerState.CreateMarkup.OnToolTipChanged += new EventHandler(CreateMarkup_OnToolTipChanged);
            m_viewerState.ViewMarkup.OnEnabled += new EventHandler(ViewMarkup_OnEnabled);
            m_viewerState.ViewMarkup.OnToolTipChanged += new EventHandler(ViewMarkup_OnToolTipChanged);
            m_viewerState.AddToSelectionSet.OnEnabled += new EventHandler(AddToSelectionSet_OnEnabled);
            m_viewerState.CreateGroup.OnEnabled += new EventHandler(CreateGroup_OnEnabled);
            m_viewerState.GroupEmpty.OnEnabled += new EventHandler(GroupEmpty_OnEnabled);
            m_viewerState.GroupSelection.OnEnabled += new EventHandler(GroupSelection_OnEnabled);
            m_viewerState.GroupByElementA.OnEnabled += new EventHandler(GroupByElementA_OnEnabled);
            m_viewerState.GroupByElementB.OnEnabled += new EventHandler(GroupByElementB_OnEnabled);
            m_viewerState.GroupByElementAB.OnEnabled += new EventHandler(GroupByElementAandB_OnEnabled);
            m_viewerState.RemoveSelection.OnEnabled += new EventHandler(RemoveSelection_OnEnabled);
        }

        /// <summary>
        /// The selection set has no Enabled event for removal, so this handler recomputes it and
        /// then copies enabled flag, tooltip and localized text onto the item.
        /// </summary>
        void viewerState_OnSelectionSetChanged(object sender, EventArgs e)
        {
            // Must run before the two reads below, or they would copy the flag and tooltip from
            // before the selection changed.
            m_viewerState.RemoveSelection.UpdateEnabled();
            m_removeSelectionMenuItem.Enabled = m_viewerState.RemoveSelection.Enabled;
            m_removeSelectionMenuItem.ToolTipText = m_viewerState.RemoveSelection.ToolTipText;
            m_removeSelectionMenuItem.Text = Utility.GetLocalizedString("ContextMenu_DeleteGroups");
        }

        #endregion

        #region Menu Setup

        /// <summary>
        /// Returns the list of menu items that comprise the right-click menu.
        /// </summary>
        internal List<ToolStripItem> MenuItems
        {
            get{ return m_menuItems;}
        }

        /// <summary>
        /// Order of Add calls is the menu order: markup pair and separator (only when markup is
        /// allowed), Create Group, Add To Selection Set, separator, Show A, Show B, Toggle Others,
        /// separator, Remove. That gives 11 top-level entries with markup and 8 without.
        /// </summary>
        private void SetupMenuItems()
        {
            m_menuItems = new List<ToolStripItem>();

            //Create Markup
            m_createMarkupMenuItem = Utility.CreateToolStripMenuItem("ClashMarkup");
            // Text and tooltip come from the state's label and tooltip.
            m_createMarkupMenuItem.Text = m_viewerState.CreateMarkup.Label;
            m_createMarkupMenuItem.ToolTipText = m_viewerState.CreateMarkup.ToolTipText;
            m_createMarkupMenuItem.Enabled = m_viewerState.CreateMarkup.Enabled;
            m_createMarkupMenuItem.Click += new EventHandler(createMarkupMenuItem_Click);

            //View Markup
            m_viewMarkupMenuItem = Utility.CreateToolStripMenuItem("MarkupPreview");
            m_viewMarkupMenuItem.Text = m_viewerState.ViewMarkup.Label;
            m_viewMarkupMenuItem.ToolTipText = m_viewerState.ViewMarkup.ToolTipText;
            m_viewMarkupMenuItem.Enabled = m_viewerState.ViewMarkup.Enabled;
            m_viewMarkupMenuItem.Click += new EventHandler(viewMarkupMenuItem_Click);

            // Both markup items are always built and their state handlers wired; only their place
            // in the list depends on this flag, so the handlers always find a non-null item.
            if (FeatureAspectDependencies.CreateMarkupAllowed)
            {
                m_menuItems.Add(m_createMarkupMenuItem);
                m_menuItems.Add(m_viewMarkupMenuItem);
                m_menuItems.Add(new ToolStripSeparator());
            }

            //-Create Group
            m_createGroupMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_CreateGroup", "NewFolder");
            m_createGroupMenuItem.Enabled = m_viewerState.CreateGroup.Enabled;
            m_menuItems.Add(m_createGroupMenuItem);

            //--Group Empty
            m_groupEmptyMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_GroupEmpty", null);
            m_groupEmptyMenuItem.Enabled = m_viewerState.GroupEmpty.Enabled;
            m_groupEmptyMenuItem.Click += new EventHandler(groupEmptyMenuItem_Click);
            m_createGroupMenuItem.DropDownItems.Add(m_groupEmptyMenuItem);

            //--Group Selection
            m_groupSelectionMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_GroupSelection", null);
            m_groupSelectionMenuItem.Enabled = m_viewerState.GroupSelection.Enabled;
            m_groupSelectionMenuItem.Click += new EventHandler(groupSelectionMenuItem_Click);
            m_createGroupMenuItem.DropDownItems.Add(m_groupSelectionMenuItem);

            //--Group By Element A
            m_groupByElementAMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_GroupByElementA", null);
            m_groupByElementAMenuItem.Enabled = m_viewerState.GroupByElementA.Enabled;
            m_groupByElementAMenuItem.Click += new EventHandler(groupByElementAMenuItem_Click);
            m_createGroupMenuItem.DropDownItems.Add(m_groupByElementAMenuItem);

            //--Group By Element B
            m_groupByElementBMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_GroupByElementB", null);
            m_groupByElementBMenuItem.Enabled = m_viewerState.GroupByElementB.Enabled;
            m_groupByElementBMenuItem.Click += new EventHandler(groupByElementBMenuItem_Click);
            m_createGroupMenuItem.DropDownItems.Add(m_groupByElementBMenuItem);

            //--Group By Element A and B
            m_groupByElementAandBMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_GroupByElementAandB", null);
            m_groupByElementAandBMenuItem.Enabled = m_viewerState.GroupByElementAB.Enabled;
            m_groupByElementAandBMenuItem.Click += new EventHandler(groupByElementAandBMenuItem_Click);
            m_createGroupMenuItem.DropDownItems.Add(m_groupByElementAandBMenuItem);

            //-Add-To-SelectionSet
            m_addToSelectionSetMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_AddToSelectionSet", "SelectionAdd");
            m_addToSelectionSetMenuItem.Enabled = m_viewerState.AddToSelectionSet.Enabled;
            m_addToSelectionSetMenuItem.Click += new EventHandler(addToSelectionSetMenuItem_Click);
            m_menuItems.Add(m_addToSelectionSetMenuItem);
            m_menuItems.Add(new ToolStripSeparator());

            //-Show Element A
            m_showElementAMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_ShowElementA", "ShowElementA");
            m_showElementAMenuItem.Enabled = m_viewerState.ShowElementA.Enabled;
            // GetValue returns object; the cast throws InvalidCastException if the setting holds
            // anything but a bool.
            m_showElementAMenuItem.Checked = (bool)m_viewerState.ShowElementA.GetValue();
            m_showElementAMenuItem.Click += new EventHandler(showElementAMenuItem_Click);
            m_menuItems.Add(m_showElementAMenuItem);

            //-Show Element B
            m_showElementBMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_ShowElementB", "ShowElementB");
            m_showElementBMenuItem.Enabled = m_viewerState.ShowElementB.Enabled;
            m_showElementBMenuItem.Checked = (bool)m_viewerState.ShowElementB.GetValue();
            m_showElementBMenuItem.Click += new EventHandler(showElementBMenuItem_Click);
            m_menuItems.Add(m_showElementBMenuItem);

            //-Toggle Others
            m_toggleOthersMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_ToggleOthers", "ClashBackground");
            // Called after the item exists because UpdateToggleOthersIcon writes to its Image.
            UpdateToggleOthersIcon();
            // Starts enabled whatever the state holds; only HideBackground's enable event changes
            // it later.
            m_toggleOthersMenuItem.Enabled = true;
            // A click never flips a check mark here; the current state is shown through the icon
            // from ToggleOthers instead.
            m_toggleOthersMenuItem.CheckOnClick = false;
            m_toggleOthersMenuItem.Click += new EventHandler(toggleOthersMenuItem_Click);
            m_toggleOthersMenuItem.ToolTipText = m_viewerState.ToggleOthers.ToolTipText;
            m_menuItems.Add(m_toggleOthersMenuItem);

            m_menuItems.Add(new ToolStripSeparator());

            //-Remove Selection
            m_removeSelectionMenuItem = Utility.CreateToolStripMenuItem("ContextMenu_DeleteGroups", "Delete");
            m_removeSelectionMenuItem.Enabled = m_viewerState.RemoveSelection.Enabled;
            m_removeSelectionMenuItem.Click += new EventHandler(removeSelectionMenuItem_Click);
            m_menuItems.Add(m_removeSelectionMenuItem);

            // Runs last because it writes to four items created above.
            InitializeMenuColors();
        }

        /// <summary>
        /// Color A goes to Group By A and Show A, color B to Group By B and Show B; both are
        /// re-read on every call, so either color event can reuse it.
        /// </summary>
        private void InitializeMenuColors()
        {
            m_groupByElementAMenuItem.ForeColor = (Color)m_viewerState.CurrentColorA.GetValue();
            m_groupByElementBMenuItem.ForeColor = (Color)m_viewerState.CurrentColorB.GetValue();
            m_showElementAMenuItem.ForeColor = (Color)m_viewerState.CurrentColorA.GetValue();
            m_showElementBMenuItem.ForeColor = (Color)m_viewerState.CurrentColorB.GetValue();
        }

        #endregion

        #region Menu State

        /// <summary>
        /// Each enable and tooltip handler below copies exactly one property from the state onto
        /// its item and ignores the event arguments.
        /// </summary>
        void CreateMarkup_OnEnabled(object sender, EventArgs e)
        {
            m_createMarkupMenuItem.Enabled = m_viewerState.CreateMarkup.Enabled;
        }

        void CreateMarkup_OnToolTipChanged(object sender, EventArgs e)
        {
            m_createMarkupMenuItem.ToolTipText = m_viewerState.CreateMarkup.ToolTipText;
        }

        void ViewMarkup_OnEnabled(object sender, EventArgs e)
        {
            m_viewMarkupMenuItem.Enabled = m_viewerState.ViewMarkup.Enabled;
        }

        void ViewMarkup_OnToolTipChanged(object sender, EventArgs e)
        {
            m_viewMarkupMenuItem.ToolTipText = m_viewerState.ViewMarkup.ToolTipText;
        }

        void AddToSelectionSet_OnEnabled(object sender, EventArgs e)
        {
            m_addToSelectionSetMenuItem.Enabled = m_viewerState.AddToSelectionSet.Enabled;
        }

        void GroupByElementAandB_OnEnabled(object sender, EventArgs e)
        {
            m_groupByElementAandBMenuItem.Enabled = m_viewerState.GroupByElementAB.Enabled;
        }

        void GroupByElementB_OnEnabled(object sender, EventArgs e)
        {
            m_groupByElementBMenuItem.Enabled = m_viewerState.GroupByElementB.Enabled;
        }

        void GroupByElementA_OnEnabled(object sender, EventArgs e)
        {
            m_groupByElementAMenuItem.Enabled = m_viewerState.GroupByElementA.Enabled;
        }

        void GroupSelection_OnEnabled(object sender, EventArgs e)
        {
            m_groupSelectionMenuItem.Enabled = m_viewerState.GroupSelection.Enabled;
        }

        void GroupEmpty_OnEnabled(object sender, EventArgs e)
        {
            m_groupEmptyMenuItem.Enabled = m_viewerState.GroupEmpty.Enabled;
        }

        void CreateGroup_OnEnabled(object sender, EventArgs e)
        {
            m_createGroupMenuItem.Enabled = m_viewerState.CreateGroup.Enabled;
        }

        void RemoveSelection_OnEnabled(object sender, EventArgs e)
        {
            m_removeSelectionMenuItem.Enabled = m_viewerState.RemoveSelection.Enabled;
        }

        void ShowElementA_OnEnabled(object sender, EventArgs e)
        {
            m_showElementAMenuItem.Enabled = m_viewerState.ShowElementA.Enabled;
        }

        void ShowElementB_OnEnabled(object sender, EventArgs e)
        {
            m_showElementBMenuItem.Enabled = m_viewerState.ShowElementB.Enabled;
        }


        /// <summary>
        /// Re-reads the value from the state rather than using args.Value, so the check mark
        /// matches the stored setting.
        /// </summary>
        void ShowElementA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            m_showElementAMenuItem.Checked = (bool)m_viewerState.ShowElementA.GetValue();
        }

        void ShowElementB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            m_showElementBMenuItem.Checked = (bool)m_viewerState.ShowElementB.GetValue();
        }

        /// <summary>
        /// Reapplies both colors even though only B changed.
        /// </summary>
        void CurrentColorB_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            InitializeMenuColors();
        }

        void CurrentColorA_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            InitializeMenuColors();
        }

        /// <summary>
        /// The icon from ToggleOthers depends on both hide settings, so a change to either one
        /// refreshes it.
        /// </summary>
        void HideSurroundings_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            UpdateToggleOthersIcon();
        }

        void HideBackground_OnChanged(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args)
        {
            UpdateToggleOthersIcon();
        }

        private void UpdateToggleOthersIcon()
        {
            m_toggleOthersMenuItem.Image = (Image)m_viewerState.ToggleOthers.GetIcon();
        }

        /// <summary>
        /// Toggle Others has no enable event of its own, so its enabled flag follows
        /// HideBackground.
        /// </summary>
        void HideBackground_OnEnabled(object sender, EventArgs e)
        {
            m_toggleOthersMenuItem.Enabled = m_viewerState.HideBackground.Enabled;
        }

        #endregion

        #region Menu Event Handlers

        /// <summary>
        /// Requests the opposite of the current check mark without setting Checked here; the mark
        /// changes only when the state raises OnChanged. Example: checked true gives
        /// SetValue(false), then ShowElementA_OnChanged sets Checked to false.
        /// </summary>
        private void showElementAMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.ShowElementA.SetValue(!m_showElementAMenuItem.Checked);
        }

        private void showElementBMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.ShowElementB.SetValue(!m_showElementBMenuItem.Checked);
        }

        /// <summary>
        /// Every click builds new arguments, so a Cancel flag set during one operation never
        /// carries into the next.
        /// </summary>
        private void toggleOthersMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.ToggleOthers.Do(new ViewerOperationArgs());
        }

        private void addToSelectionSetMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.AddToSelectionSet.Do(new ViewerOperationArgs());
        }

        private void createMarkupMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.CreateMarkup.Do(new ViewerOperationArgs());
        }

        private void viewMarkupMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.ViewMarkup.Do(new ViewerOperationArgs());
        }

        /// <summary>
        /// Do returns false when it makes no group; the user then gets the error with these message
        /// keys. Groups A and B below follow the same pattern.
        /// </summary>
        private void groupByElementAandBMenuItem_Click(object sender, EventArgs e)
        {
            bool status = m_viewerState.GroupByElementAB.Do(new CreateGroupOperationArgs());
            if(!status)
                Utility.ShowErrorMessage("Message_NoOtherResultsFound", "Message_NoOtherResultsFoundErrorDetails", true);
        }

        private void groupByElementBMenuItem_Click(object sender, EventArgs e)
        {
            bool status = m_viewerState.GroupByElementB.Do(new CreateGroupOperationArgs());
            if (!status)
                Utility.ShowErrorMessage("Message_NoOtherResultsFound", "Message_NoOtherResultsFoundErrorDetails", true);
        }

        private void groupByElementAMenuItem_Click(object sender, EventArgs e)
        {
            bool status = m_viewerState.GroupByElementA.Do(new CreateGroupOperationArgs());
            if (!status)
                Utility.ShowErrorMessage("Message_NoOtherResultsFound", "Message_NoOtherResultsFoundErrorDetails", true);
        }

        private void groupSelectionMenuItem_Click(object sender, EventArgs e)
        {
            // The returned status is ignored here, as it is for the empty-group choice below.
            m_viewerState.GroupSelection.Do(new CreateGroupOperationArgs());
        }

        private void groupEmptyMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.GroupEmpty.Do(new CreateGroupOperationArgs());
        }

        private void removeSelectionMenuItem_Click(object sender, EventArgs e)
        {
            m_viewerState.RemoveSelection.Do(new ViewerOperationArgs());
        }

        #endregion
    }

    #endregion

    #region ViewerSettingChangedEventArgs
    /// <summary>
    /// Carries the new setting value as an untyped object; the menu's handlers re-read the state
    /// instead of using it.
    /// </summary>
    internal class ViewerSettingChangedEventArgs : EventArgs
    {
        private object m_value;

        internal object Value { get { return m_value; } }

        internal ViewerSettingChangedEventArgs(object value)
        {
            m_value = value;
        }
    }
    #endregion

    #region ViewerOperationArgs
    /// <summary>
    /// Extends CancelEventArgs, so the code running an operation can set Cancel on it; none of the
    /// menu's handlers read it after Do.
    /// </summary>
    internal class ViewerOperationArgs : System.ComponentModel.CancelEventArgs
    {
    }
    #endregion

    #region AddToNamedGroupOperationArgs
    /// <summary>
    /// Holds a group name fixed at construction for an operation that targets a named group.
    /// </summary>
    internal class AddToNamedGroupOperationArgs : ViewerOperationArgs
    {
        private string m_groupName;

        internal AddToNamedGroupOperationArgs(string groupName)
        {
            m_groupName = groupName;
        }

        internal string GroupName { get { return m_groupName; } }
    }

    #endregion

    #region CreateGroupOperationArgs
    /// <summary>
    /// Each instance starts with its own empty NewGroups list. The list reference cannot be
    /// replaced, but an operation can add to it; the menu's handlers discard it after Do.
    /// </summary>
    internal class CreateGroupOperationArgs : ViewerOperationArgs
    {
        private List<InterferenceResultGroup> m_newGroups;

        internal CreateGroupOperationArgs()
        {
            m_newGroups = new List<InterferenceResultGroup>();
        }

        internal List<InterferenceResultGroup> NewGroups { get { return m_newGroups; } }
    }

    #endregion

    #region ExportOperationArgs

    /// <summary>
    /// Holds the path given at construction for an export operation; nothing here checks it.
    /// </summary>
    internal class ExportOperationArgs : ViewerOperationArgs
    {
        private string m_pathname;

        internal ExportOperationArgs(string pathname)
        {
            m_pathname = pathname;
        }

        internal string Pathname { get { return m_pathname; } }        
    }

    #endregion

    #region ActivateChildGroupOperationArgs

    /// <summary>
    /// Names the child group an activation operation works on; the reference is stored as given,
    /// null included.
    /// </summary>
    internal class ActivateChildGroupOperationArgs : ViewerOperationArgs
    {
        private InterferenceResultGroup m_childGroup;

        internal ActivateChildGroupOperationArgs(InterferenceResultGroup childGroup)
        {
            m_childGroup = childGroup;
        }

        internal InterferenceResultGroup ChildGroup { get { return m_childGroup; } }        
    }

    #endregion
    
    #region AddSelectionToGroupOperationArgs

    /// <summary>
    /// Holds a group path string for adding the selection to a group; its format is not checked
    /// here.
    /// </summary>
    internal class AddSelectionToGroupOperationArgs : ViewerOperationArgs
    {
        private string m_groupPath;

        internal AddSelectionToGroupOperationArgs(string groupPath)
        {
            m_groupPath = groupPath;
        }

        internal string GroupPath { get { return m_groupPath; } }        
    }

    #endregion
}
