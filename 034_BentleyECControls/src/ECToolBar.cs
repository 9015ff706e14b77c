using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Image;
using Bentley.ECObjects;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Helper class for creating ToolStrips from ECToolBarProviders.
    /// </summary>
    /// <remarks>All methods in this class should be static.</remarks>
    public class ECToolBarHelper
    {
        /// <summary>Prefix for passing toolbar item visibility settings to ECBrowserUserSettings</summary>
        public const string TOOLBAR_VISIBILITY_SETTINGS_PREFIX = "ToolbarItemVisible:";
        
        internal const string SHOW_ALL_MENU_ID = "SHOW_ALL_MENU_ID";

        /// <summary>
        /// Get all <see cref="ToolStrip"/>s, one for each <see cref="IECToolBarProvider.GetToolBars"/> call.
        /// </summary>
        /// <param name="session">Session object containing slice and project information.</param>
        /// <param name="extendedParameters">Additional parameters used to get ToolStrip.</param>
        /// <param name="handler">EventHandler object for ToolStrip items that implement IToolBarCommandItem.
        /// If ToolStrip item does not implement any IToolBarCommandItem, the handler is not added and returns null.</param>
        /// <returns>Array of ToolStrips.</returns>
        public static ToolStrip[] GetToolStrips(ECSession session, IExtendedParameters extendedParameters, EventHandler handler)
        {
            return GetToolStrips(session, extendedParameters, handler, null);
        }

        /// <summary>
        /// Get all <see cref="ToolStrip"/>s, one for each <see cref="IECToolBarProvider.GetToolBars"/> call., based on
        /// the given provider names.
        /// </summary>
        /// <param name="session">Session object containing slice and project information.</param>
        /// <param name="extendedParameters">Additional parameters used to get ToolStrip.</param>
        /// <param name="buttonClickHander">EventHandler object for ToolStrip items that implement IToolBarCommandItem.
        /// If ToolStrip item does not implement any IToolBarCommandItem, the handler is not added and returns null.</param>
        /// <param name="providers">If not null, only <see cref="IECToolBarProvider"/> with the one of the listed names
        /// should be loaded. If a provider does not implement <see cref="IECNamed"/>, it should ALWAYS be loaded.</param>        
        /// <returns>Array of ToolStrips.</returns>
        public static ToolStrip[] GetToolStrips(ECSession session, IExtendedParameters extendedParameters, EventHandler buttonClickHander, List<string> providers)
        {
            return GetToolStrips(session, extendedParameters, buttonClickHander, providers, "");
        }

        internal static ToolStrip[] GetToolStrips(ECSession session, IExtendedParameters extendedParameters, EventHandler buttonClickHander, List<string> providers, string stripId)
        {
            // data structure to hold results

            ArrayList toolStrips = new ArrayList();

            // get the background providers
            IECToolBarProvider[] backgroundProviders = (IECToolBarProvider[])ExtensionDirectory.GetSharedImplementationsOf(typeof(IECToolBarProvider));
            // Higher Priority values sort first because the key is negated. A provider without
            // IECBToolBarProvider gets key -1000, so it ranks as if its priority were 1000.
            // OrderBy is stable, so providers with equal keys keep the order that
            // ExtensionDirectory returned.
            var orderedbackgroundProviders = backgroundProviders.OrderBy(toolBarProvider => 
                toolBarProvider is IECBToolBarProvider ? -((IECBToolBarProvider)toolBarProvider).Priority : -1000);
 
            // for each provider, create a toolstrip and add to the result            
            foreach ( IECToolBarProvider provider in orderedbackgroundProviders )
            {
                // If an IECToolBarProvider type has not been implemented, is not found in backgroundProviders
                // and will not be loaded.
                // Adding IECNamed to the interface enabled loading only a specific IECToolBarProvider or a list
                // of the providers. Old IECToolBarProviders will not have this interface. If an IECToolBarProvider
                // does implement IECNamed, it is desireable to be able to only request specific ones.
                if (providers != null)
                {
                    // When a name filter is given, a provider without IECNamed is skipped here,
                    // even though the parameter docs say such providers should always load.
                    IECNamed toolBarPorvider = provider as IECNamed;
                    if (toolBarPorvider == null)
                        continue;

                    if (!providers.Contains(toolBarPorvider.Name))
                        continue;
                }

                AUICommandItemList[] commandLists = provider.GetToolBars(session, extendedParameters);

                // if there are toolbar items, create a toolstrip
                if ( commandLists != null )
                {
                    ToolStrip toolStrip = CreateToolStrip(commandLists, buttonClickHander, stripId, extendedParameters);

                    if (toolStrip != null)
                    {
                        // pass the provider through the Tag field so we can later look it up to determine
                        // if should if should float, dock, or show for each toolstrip
                        toolStrip.Tag = provider;

                        // add it to the result list
                        toolStrips.Add(toolStrip);
                    }
                }
            }

            // convert to a strongly typed array
            return (ToolStrip[]) toolStrips.ToArray( typeof( ToolStrip) );
        }

        /// <summary>
        /// Get ToolStrips and add them to the ToolStripContainer.
        /// </summary>
        /// <param name="toolStripContainer">ToolStripContainer to add ToolStrips to.</param>
        /// <param name="session">Session object containing slice and project information.</param>
        /// <param name="extendedParameters">Additional parameters used to get ToolStrip.</param>
        /// <param name="buttonClickHander">EventHandler object for ToolStrip items that implement IToolBarCommandItem.
        /// If ToolStrip item does not implement any IToolBarCommandItem, the handler is not added and returns null.</param>
        /// <param name="toolBarProviderInfo">Specific provider information used to move the ToolStrip to the specific
        /// position.</param>
        public static void AddToolStrips(ToolStripContainer toolStripContainer, ECSession session, IExtendedParameters extendedParameters, EventHandler buttonClickHander, ECToolBarInfo[] toolBarProviderInfo)
        {
            AddToolStrips(toolStripContainer, session, extendedParameters, buttonClickHander, toolBarProviderInfo, ToolStripGripStyle.Visible);
        }

        /// <summary>
        /// Get ToolStrips and add them to the ToolStripContainer.
        /// </summary>
        /// <param name="toolStripContainer">ToolStripContainer to add ToolStrips to.</param>
        /// <param name="session">Session object containing slice and project information.</param>
        /// <param name="extendedParameters">Additional parameters used to get ToolStrip.</param>
        /// <param name="buttonClickHander">EventHandler object for ToolStrip items that implement IToolBarCommandItem.
        /// If ToolStrip item does not implement any IToolBarCommandItem, the handler is not added and returns null.</param>
        /// <param name="toolBarProviderInfo">Specific provider information used to move the ToolStrip to the specific
        /// position.</param>
        /// <param name="gripStyle">Style used for ToolStrip GripStyle.</param>
        public static void AddToolStrips(ToolStripContainer toolStripContainer, ECSession session, IExtendedParameters extendedParameters, EventHandler buttonClickHander, ECToolBarInfo[] toolBarProviderInfo, ToolStripGripStyle gripStyle)
        {
            AddToolStrips(toolStripContainer, session, extendedParameters, buttonClickHander, toolBarProviderInfo, gripStyle, "");
        }

        public static void AddToolStrips(ToolStripContainer toolStripContainer, ECSession session, IExtendedParameters extendedParameters, EventHandler buttonClickHander, ECToolBarInfo[] toolBarProviderInfo, ToolStripGripStyle gripStyle, string stripId)
        {
            List<string> providers = null;
            if (toolBarProviderInfo != null)
            {
                providers = new List<string>();
                foreach (ECToolBarInfo info in toolBarProviderInfo)
                {
                    providers.Add(info.ProviderName);
                }
            }

            // get toolstrip array
            ToolStrip[] toolStrips = GetToolStrips(session, extendedParameters, buttonClickHander, providers, stripId);

            if (toolStrips != null)
                AddToolStrips(toolStripContainer, toolStrips, toolBarProviderInfo, providers, gripStyle);
        }

        /// <summary>
        /// Add ToolStrips to a ToolStripContainer.
        /// </summary>
        /// <param name="toolStripContainer">ToolStripContainer to add ToolStrips to.</param>
        /// <param name="toolStrips">ToolStrips to add to the ToolStripContainer.</param>
        /// <param name="toolBarProviderInfo">Specific provider information used to move the ToolStrip to the specific
        /// position.</param>
        /// <param name="providers">If not null, only <see cref="IECToolBarProvider"/> with the one of the listed names
        /// should be loaded. If a provider does not implement <see cref="IECNamed"/>, it should ALWAYS be loaded.</param>        
        /// <param name="gripStyle">Style used for ToolStrip GripStyle</param>
        internal static void AddToolStrips(ToolStripContainer toolStripContainer, ToolStrip[] toolStrips, ECToolBarInfo[] toolBarProviderInfo, List<string> providers, ToolStripGripStyle gripStyle)
        {
            // for each toolstrip, determine if it should dock or float, and what the dock and float
            // locations should be

            // note: location is (intelligently) calculated on a per row basis only for docked toolstrips.
            // it dont calculate this based on floating orders (at least for now)
            foreach ( ToolStrip toolStrip in toolStrips )
            {
                // Default settings
                DockLocation dock = DockLocation.Top;
                bool visible = true;
                bool stretch = false;
                bool hasSearchBar = false;
                // With no filter, every strip uses the defaults: top panel, visible, not
                // stretched, no search box.
                if (providers != null && toolBarProviderInfo != null)
                {
                    IECNamed toolBarProvider = toolStrip.Tag as IECNamed;
                    if (toolBarProvider == null)
                        continue;
                    else if (!providers.Contains(toolBarProvider.Name))
                        continue;
                    // Position in providers matches position in toolBarProviderInfo, because the
                    // list was filled from that array in the same order. With duplicate provider
                    // names, IndexOf returns the first match, so the first info entry wins.
                    ECToolBarInfo toolBarProviderInfoSingle = toolBarProviderInfo[providers.IndexOf(toolBarProvider.Name)];
                    dock = toolBarProviderInfoSingle.Dock;
                    visible = toolBarProviderInfoSingle.Visible;
                    stretch = toolBarProviderInfoSingle.Stretch;
                    hasSearchBar = toolBarProviderInfoSingle.SearchBar;
                }

                // Create unique GripStyle for each toolstrip
                toolStrip.GripStyle = gripStyle;

                // Search box
                if (hasSearchBar)
                {
                    var searchBox = new SearchBox(true);
                    searchBox.SearchTextPrompt = LocalizedStrings.SearchBox_SearchTextPrompt;
                    searchBox.Width = 225;

                    ToolStripControlHost searchBoxHost = new ToolStripControlHost(searchBox);
                    searchBoxHost.Alignment = ToolStripItemAlignment.Right;
                    toolStrip.Items.Add(searchBoxHost);
                }

                // Determine the parent tool strip panel
                ToolStripPanel panel = toolStripContainer.TopToolStripPanel;
                switch (dock)
                {
                    case DockLocation.Top:
                        panel = toolStripContainer.TopToolStripPanel;
                        break;
                    case DockLocation.Bottom:
                        panel = toolStripContainer.BottomToolStripPanel;
                        break;
                    case DockLocation.Left:
                        panel = toolStripContainer.LeftToolStripPanel;
                        break;
                    case DockLocation.Right:
                        panel = toolStripContainer.RightToolStripPanel;
                        break;
                }

                toolStrip.Visible = visible;

                if (stretch)
                {
                    // Turn off gripstyle if it is a stretched toolbar.
                    toolStrip.GripStyle = ToolStripGripStyle.Hidden;
                    // Stretch toolstrip to maximum length available.
                    toolStrip.Stretch = true;
                    // Both branches compute the location after Stretch is set, so a stretched
                    // strip on the panel pushes later strips onto a new row. Setting Location
                    // before Controls.Add places the strip at that spot rather than letting the
                    // panel pick one.
                    toolStrip.Location = GetNextToolBarLocation(panel);
                }
                else
                {
                    toolStrip.Location = GetNextToolBarLocation(panel);
                }

                
                // Strips are added in the order GetToolStrips produced them, so priority order
                // becomes left-to-right or top-to-bottom order.
                panel.Controls.Add(toolStrip);
            }
        }

        internal static void SetToolStripItemImage(ToolStripItem toolStripItem, AUICommandItem commandItem, bool imageStyle)
        {
            // Do not set image if there is no image id
            if (string.IsNullOrEmpty(commandItem.ImageID))
                return;

            Image image = null;
            if (commandItem.CommandArgs != null && commandItem.CommandArgs.ContainsKey(commandItem.ImageID))
            {
                image = (Image)commandItem.CommandArgs[commandItem.ImageID];
            }
            else
            {
                ECImage ecImage = ImageServiceFactory.GetService().GetImage(null,new ImageKey(commandItem.ImageID));
                if (ecImage != null)
                    image = ecImage.Image;
            }
            if (image != null)
            {
                if (imageStyle)
                    toolStripItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
                toolStripItem.Image = image;
            }
        }

        /// <summary>
        /// Get next location in ToolStripPanel.
        /// </summary>
        /// <param name="toolStripPanel">ToolStripPanel to create unique location.</param>
        /// <returns>Location.</returns>
        private static Point GetNextToolBarLocation(ToolStripPanel toolStripPanel)
        {
            // On an empty panel, the result is (0, 0).
            Point location = Point.Empty;

            // Get next location in toolstrip
            foreach (ToolStrip toolStrip in toolStripPanel.Controls)
            {
                // WinForms ToolStripManager creates MenuStrips that have an ActiveLayoutMode that differs from
                // their contained ToolStrips. Ignoring the MenuStrip fixes the issue, and does not cause a
                // problem for stretched toolstrips.
                if ((toolStrip is MenuStrip))
                    continue;


                // Horizontal toolstrip
                if (toolStripPanel.Orientation == Orientation.Horizontal)
                {
                    // Stretched - need to place toolstrip on its own row (horizontal)
                    if (toolStrip.Stretch)
                    {
                        // Set x to zero - this toolstrip is on its own row
                        location.X = 0;
                        // A stretched strip fills its own row, so the next location starts below
                        // it. For example, a strip at Y=0 with height 25 moves the next location
                        // to (0, 25).
                        if ((toolStrip.Location.Y + toolStrip.Height) > location.Y)
                        {
                            location.Y = toolStrip.Location.Y + toolStrip.Height;
                        }
                    }
                    // Not Stretched - will stack toolstrip horizontally
                    else
                    {
                        // New x location is in the same row
                        if ((toolStrip.Location.X + toolStrip.Width) > location.X)
                        {
                            // Non-stretched strips sit side by side. The next X is the right edge
                            // of the furthest strip, and Y is the lowest row start seen. For
                            // example, strips at X=0 (width 100) and X=100 (width 80) give X=180.
                            location.X = toolStrip.Location.X + toolStrip.Width;
                        }
                        // New y location is on the next row
                        if (toolStrip.Location.Y > location.Y)
                        {
                            location.Y = toolStrip.Location.Y;
                        }
                    }
                }
                // Vertical toolstrip
                else
                {
                    // All vertical toolstrips are stretched so this else is the same as
                    // the first if (this exists incase we ever allow non-streched vertical toolstrips)

                    // Stretch
                    if ((toolStrip.Location.Y + toolStrip.Height) > location.Y)
                    {
                        // Vertical panels stack strips downward in the same way. X tracks the
                        // right-most column start seen.
                        location.Y = toolStrip.Location.Y + toolStrip.Height;
                    }
                    // No stretch
                    if (toolStrip.Location.X > location.X)
                    {
                        location.X = toolStrip.Location.X;
                    }
                }
            }

            return location;
        }

        #region Toolbar Context Menu

        /// <summary>
        /// Keeps at least one toolbar item checked. When exactly one checked item is left, it is
        /// disabled so the user cannot hide the last button. Separators, the dash entry and Show
        /// All are not counted. Counting stops past 2 because only "exactly one" matters.
        /// </summary>
        private static void CorrectContextMenuAvailability(Menu menu)
        {
            // Make sure there's more than one available menu item
            int available = 0;
            MenuItem lastItemAvailable = null;
            foreach (MenuItem menuItem in menu.MenuItems)
            {
                if (menuItem.Break || menuItem.BarBreak || menuItem.Text == LocalizedStrings.Dash)
                    continue;
                if (menuItem.Name == ECToolBarHelper.SHOW_ALL_MENU_ID)
                    continue;

                if (menuItem.Checked)
                {
                    available++;
                    lastItemAvailable = menuItem;
                    if (available > 2)
                        break;
                }
            }
            if (available == 1 && lastItemAvailable != null)
            {
                // We don't want them to be able to uncheck this.
                lastItemAvailable.Enabled = false;
            }
            else
            {
                // Change back in case it changed.
                foreach (MenuItem menuItem in menu.MenuItems)
                {
                    // Re-enables every entry, including one disabled earlier, once two or more
                    // items are checked again.
                    menuItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Hides a separator that is not preceded by a visible item since the last separator. This
        /// removes leading and doubled separators. A trailing separator left after the loop is
        /// hidden too, when no visible item follows it.
        /// </summary>
        private static void CorrectSeparatorVisibility(ToolStrip toolStrip)
        {
            bool currentSeperatorIsNeeded = false;
            ToolStripItem lastSeparator = null;
            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (item is ToolBarSeparator)
                {
                    item.Visible = currentSeperatorIsNeeded;
                    currentSeperatorIsNeeded = false;
                    lastSeparator = item;
                }
                else if (item.Visible)
                {
                    currentSeperatorIsNeeded = true;
                    lastSeparator = null;
                }
            }
            if (lastSeparator != null && currentSeperatorIsNeeded == false)
                lastSeparator.Visible = false;
        }

        private static void ToggleToolBarMenuItem(MenuItem menuItem)
        {
            // Only entries tagged with their ToolStripItem can toggle. The dash separator and Show
            // All have no such tag, so they are ignored here.
            ToolStripItem toolStripItem = menuItem.Tag as ToolStripItem;
            if (toolStripItem == null)
                return;
            IToolBarCommandItem iToolBarCommandItem = toolStripItem as IToolBarCommandItem;
            if (iToolBarCommandItem == null)
                return;
            menuItem.Checked = !menuItem.Checked;
            // The setting key is prefix + strip id + ":" + command id. It must match the key read
            // in CreateToolStrip and CleanToolStrip, or saved choices are not found. The value is
            // stored as "True" or "False"; the readers compare it ignoring case.
            ECBrowserUserSettingsManager.SetSettingValue(TOOLBAR_VISIBILITY_SETTINGS_PREFIX + toolStripItem.Tag.ToString() + ":" + iToolBarCommandItem.CommandItem.CommandId, menuItem.Checked.ToString());
            toolStripItem.Visible = menuItem.Checked;
            if (toolStripItem.GetCurrentParent() != null)
                CorrectSeparatorVisibility(toolStripItem.GetCurrentParent());
        }

        private static void ToolbarMenuHandler(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem == null)
                return;

            if (menuItem.Name == ECToolBarHelper.SHOW_ALL_MENU_ID)
            {
                if (menuItem.Parent == null)
                    return;
                // Toggles only unchecked entries, so Show All never hides an item. The
                // availability check runs afterwards so a previously disabled last item gets
                // re-enabled.
                foreach (MenuItem menuChild in menuItem.Parent.MenuItems)
                {
                    if (menuChild.Checked == false)
                        ToggleToolBarMenuItem(menuChild);
                }
                CorrectContextMenuAvailability(menuItem.Parent);
                return;
            }

            ToggleToolBarMenuItem(menuItem);

            if (menuItem.Parent != null)
            {
                CorrectContextMenuAvailability(menuItem.Parent);
            }
        }

        #endregion

        internal static ToolStrip CreateToolStrip(AUICommandItemList[] commandLists, EventHandler handler, string stripId, IExtendedParameters extendedParameters)
        {
            // To create toolstrip we need:
            //  1. commandLists array
            //  2. EventHandler to handle ToolStripButton click events

            // create a new strip
            ToolStrip toolStrip;
            bool useUserSettings = ECBrowserUserSettingsManager.IsEnabled;
            List<MenuItem> contextMenu = useUserSettings ? new List<MenuItem>() : null;

            // The "CustomToolTipKey" parameter selects a strip that draws custom tooltips and
            // follows the Visible flag of its command lists.
            if((extendedParameters != null) && (extendedParameters.ContainsKey("CustomToolTipKey")))
                toolStrip = new ToolStripUpdateItem(commandLists);
            else
                toolStrip = new ToolStrip();

            bool first_CommandList = false;
            bool someVisible = false;

            // for each item list, create toolstrip buttons
            foreach (AUICommandItemList commandList in commandLists)
            {
                if (null != commandList)
                {
                    // Each non-null list overwrites the name, so the strip ends up named after the
                    // last non-null list.
                    toolStrip.Name = commandList.Name;

                    // add separator between the commands lists
                    if ( first_CommandList )
                    {
                        toolStrip.Items.Add( new ToolStripSeparator() );
                    }

                    first_CommandList = true;

                    // add the commands
                    foreach (AUICommandItem commandItem in commandList)
                    {
                        if (commandItem.IsSeparator)
                        {
                            toolStrip.Items.Add(new ToolBarSeparator(commandItem));
                        }
                        else
                        {
                            ToolStripItem item;
                            if (commandItem.DisplayType == AUICommandItemDisplayType.PushButton)
                            {
                                if (commandItem.Items.Count == 0)
                                {
                                    item = new ToolBarButton(commandItem, handler);
                                }
                                else
                                    item = new ToolBarSplitButton(commandItem, handler);
                            }
                            else
                            {
                                item = new ToolBarDropDownButton(commandItem, handler);
                            }
                            // The strip id is stored in each item's Tag. ToggleToolBarMenuItem and
                            // CleanToolStrip read it back to build the settings key.
                            item.Tag = stripId;

                            MenuItem contextMenuItem = null;
                            if (useUserSettings)
                            {
                                contextMenuItem = new MenuItem(commandItem.Label, new EventHandler(ToolbarMenuHandler));
                                contextMenu.Add(contextMenuItem);
                            }

                            // See if a UserSetting has been saved for this toolbar item. If so, let it override the preference.
                            bool isCommandVisible;
                            // A saved value overrides the provider default. An empty or missing
                            // value falls back to commandItem.Visible. Any saved text other than
                            // "true" (ignoring case) counts as hidden.
                            string isVisibleValue = ECBrowserUserSettingsManager.GetSettingValue(ECToolBarHelper.TOOLBAR_VISIBILITY_SETTINGS_PREFIX + stripId + ":" + commandItem.CommandId);
                            if (string.IsNullOrEmpty(isVisibleValue))
                                isCommandVisible = commandItem.Visible;
                            else
                                isCommandVisible = string.Equals(isVisibleValue, "true", StringComparison.OrdinalIgnoreCase);
                            item.Visible = isCommandVisible;
                            if (isCommandVisible)
                                someVisible = true;

                            if (useUserSettings)
                            {
                                contextMenuItem.Checked = isCommandVisible;
                                contextMenuItem.Tag = item;
                            }

                            toolStrip.Items.Add(item);
                        }
                    }
                }
            }
            // A strip with no items, or with none visible, is disposed together with its pending
            // menu items. Callers then get null and add nothing.
            if (toolStrip.Items.Count == 0 || someVisible == false)
            {
                toolStrip.Dispose();
                if (useUserSettings)
                {
                    foreach (MenuItem menuItem in contextMenu)
                        menuItem.Dispose();
                }
                return null;
            }

            // Add context menu
            if (useUserSettings)
            {
                // The dash entry separates the per-item toggles from Show All.
                // CorrectContextMenuAvailability skips it by its text.
                MenuItem separator = new MenuItem(LocalizedStrings.Dash, (EventHandler)null);
                contextMenu.Add(separator);
                MenuItem showAll = new MenuItem(LocalizedStrings.ShowAllMenuLabel, new EventHandler(ToolbarMenuHandler));
                showAll.Name = ECToolBarHelper.SHOW_ALL_MENU_ID;
                contextMenu.Add(showAll);
                toolStrip.ContextMenu = new ContextMenu(contextMenu.ToArray());
                CorrectContextMenuAvailability(toolStrip.ContextMenu);
            }
            // CleanToolStrip recomputes visibility and separators. CorrectSeparatorVisibility then
            // runs a second pass that also hides ToolBarSeparator items with nothing visible
            // before them.
            CleanToolStrip(toolStrip);
            CorrectSeparatorVisibility(toolStrip);


            // return the array
            return toolStrip;
        }

        internal static void CleanToolStrip(ToolStrip toolStrip)
        {
            if (toolStrip == null)
                return;

            foreach (ToolStripItem child in toolStrip.Items)
            {
                IToolBarCommandItem toolBarCommandButton = child as IToolBarCommandItem;
                if ( toolBarCommandButton != null ) 
                {
                    string isVisibleValue = ECBrowserUserSettingsManager.GetSettingValue(TOOLBAR_VISIBILITY_SETTINGS_PREFIX + child.Tag + ":" + toolBarCommandButton.CommandItem.CommandId);
                    if (string.IsNullOrEmpty(isVisibleValue))
                        child.Visible = toolBarCommandButton.CommandItem.Visible;
                    else
                        child.Visible = string.Equals(isVisibleValue, "true", StringComparison.OrdinalIgnoreCase);
                }
                ToolStripSeparator toolstripSeparator = child as ToolStripSeparator;
                if (toolstripSeparator != null)
                {
                    ToolStripItem prev = FindPreviousVisibleItem(toolstripSeparator);
                    ToolStripItem next = FindNextVisibleItem(toolstripSeparator);
                    // A ToolStripSeparator is shown only between two visible non-separator items.
                    // This runs in item order, so items after it may not have their final
                    // visibility yet.
                    if (prev == null || prev is ToolStripSeparator || next == null || next is ToolStripSeparator)
                        toolstripSeparator.Visible = false;
                    else
                        toolstripSeparator.Visible = true; 
                }
            }
            // To determine if we should hide the entire toolstrip, we need to go through the button visibility flags
            // to determine if there are any buttons present within the toolstrip.

            IToolBarCommandItem toolBarCmd;
            {
                bool toolStripHasVisibleButtons = false;
                foreach (ToolStripItem child in toolStrip.Items)
                {
                    toolBarCmd = child as IToolBarCommandItem;
                    if (toolBarCmd != null)
                    {
                        // Whether the whole strip shows depends on the provider's Visible flag,
                        // not on saved user settings. A strip whose buttons were all hidden by the
                        // user stays visible if any command is visible by default.
                        if (toolBarCmd.CommandItem.Visible)
                            toolStripHasVisibleButtons = true;
                    }
                }
                toolStrip.Visible = toolStripHasVisibleButtons;
            }
        }

        internal static ToolStripItem FindPreviousVisibleItem(ToolStripItem item)
        {
            ToolStrip owner = item.Owner;
            if (owner != null)
            {
                // If the item is not in the owner's list, IndexOf returns -1 and the loop does not
                // run.
                for (int index = owner.Items.IndexOf(item) - 1; index >= 0; --index)
                {
                    if (owner.Items[index].Visible)
                    {
                        return owner.Items[index];
                    }
                }
            }
            return null;
        }

        internal static ToolStripItem FindNextVisibleItem(ToolStripItem item)
        {
            ToolStrip owner = item.Owner;
            if (owner != null)
            {
                // If the item is not in the owner's list, IndexOf returns -1, so the search starts
                // at index 0.
                for (int index = owner.Items.IndexOf(item) + 1; index < owner.Items.Count; ++index)
                {
                    if (owner.Items[index].Visible)
                    {
                        return owner.Items[index];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Executes the command direct from the button in the toolbar.
        /// </summary>
        /// <param name="connection">The current repository connection.</param>
        /// <param name="toolBarCommandItem">The tool bar command button.</param>
        public static void ExecuteCommand(RepositoryConnection connection, IToolBarCommandItem toolBarCommandItem)
        {
            AUICommandItem item = toolBarCommandItem.CommandItem;

            AUICommandExecutor commandExecutor = AUICommandExecutor.GetInstance();
            commandExecutor.ExecuteCommand(connection, item.CommandId, item.CommandArgs);
        }
    }

    /// <summary>
    /// Replaces native tooltips with a popup. The first one appears after 500 ms of hovering. After
    /// a popup has shown, moving to another item reshows after 100 ms until the mouse leaves the
    /// strip or a button is pressed.
    /// </summary>
    internal class ToolTipToolStrip : ToolStrip
    {
        private Popup m_toolTip;
        private ToolStripItem m_item;
        private Timer m_timer;
        private Point m_currentPoint = Point.Empty;
        private bool m_immediateReshow = true;

        private int INITIAL_INTERVAL_TIME = 500;
        private int RESHOW_INTERVAL_TIME = 100;

        public ToolTipToolStrip()
        {
            // Disable the native tooltips
            ShowItemToolTips = false;

            // Setup our own tooltip
            m_timer = new Timer();
            m_timer.Interval = INITIAL_INTERVAL_TIME;
            m_timer.Tick += new EventHandler(Timer_Tick);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_timer != null)
                {
                    m_timer.Dispose();
                }

                if (m_toolTip != null)
                {
                    m_toolTip.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (m_item == null)
            {
                return;
            }

            var commandItem = m_item as IToolBarCommandItem;

            if (commandItem == null)
            {
                return;
            }

            // Any previous popup is disposed before a new one is made, so only one is ever owned.
            if (m_toolTip != null)
            {
                m_toolTip.Dispose();
            }

            InfoToolTip tt = new InfoToolTip();
            tt.Title = commandItem.CommandItem.Label;
            tt.ToolTipText = commandItem.CommandItem.Description;

            if (commandItem.CommandItem.CommandArgs != null)
            {
                String title = null;
                if (commandItem.CommandItem.CommandArgs.ContainsKey("ToolTipOverrideKey"))
                {
                    title = commandItem.CommandItem.CommandArgs["ToolTipOverrideKey"] as string;
                    tt.Title = title;
                }

                String footer = null;
                if (commandItem.CommandItem.CommandArgs.ContainsKey("ToolTipFooterKey"))
                {
                    footer = commandItem.CommandItem.CommandArgs["ToolTipFooterKey"] as string;
                    tt.Footer = footer;
                }

                Image footerImage = null;
                if (commandItem.CommandItem.CommandArgs.ContainsKey("ToolTipFooterImageKey"))
                {
                    footerImage = commandItem.CommandItem.CommandArgs["ToolTipFooterImageKey"] as Image;
                    tt.FooterImage = footerImage;
                }
            }

            m_toolTip = new Popup(tt);
            m_toolTip.AutoClose = false;
            m_toolTip.FocusOnOpen = false;
            m_toolTip.ShowingAnimation = m_toolTip.HidingAnimation = PopupAnimations.Blend;
            // The popup is shown 20 pixels below the last pointer position, in the strip's client
            // coordinates.
            m_toolTip.Show(new Point(m_currentPoint.X, m_currentPoint.Y + 20), this);

            // Stops the timer so the popup is shown only once per hover.
            m_timer.Stop();
            if (m_immediateReshow)
            {
                m_timer.Interval = RESHOW_INTERVAL_TIME;
            }
        }

        private void CloseToolTip()
        {
            if (m_toolTip != null)
            {
                m_toolTip.Close();
            }
        }

        private void Reset()
        {
            m_timer.Stop();
            m_timer.Interval = INITIAL_INTERVAL_TIME;
            CloseToolTip();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Reset();
            m_item = null;
        }

        protected override void OnMouseDown(MouseEventArgs mea)
        {
            base.OnMouseDown(mea);
            Reset();
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            base.OnMouseMove(mea);

            // While the mouse is captured, for example during a click or drag, the hovered item is
            // not tracked.
            if (Capture == false)
            {
                m_currentPoint = this.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));
                ToolStripItem item = GetItemAt(m_currentPoint);
                if (item == null)
                {
                    Reset();
                }
                else if (item != m_item)
                {
                    // Restarting the timer begins the delay again for the new item. Staying on the
                    // same item does not restart it.
                    CloseToolTip();
                    m_timer.Stop();
                    m_timer.Start();
                }

                m_item = item;
            }
        }
    }

    internal class ToolStripUpdateItem : ToolTipToolStrip
    {
        AUICommandItemList[] m_commandLists;
        AUICommandItemList.UpdatedEventHandler m_handler;

        public ToolStripUpdateItem(AUICommandItemList[] commandLists)
            : base()
        {
            // The list is required because its entries are subscribed to right away.
            if (commandLists == null)
                throw new NullReferenceException();

            m_commandLists = commandLists;

            m_handler = new AUICommandItemList.UpdatedEventHandler(OnUpdated);

            foreach (AUICommandItemList commandList in commandLists)
            {
                if (commandList == null)
                    continue;
                commandList.Updated += m_handler;
                // Each list overwrites Visible, so the last list's flag decides whether the strip
                // shows. Handlers are never removed.
                UpdateCommandList(commandList);
            }
        }
        public AUICommandItemList[] CommandItemLists
        {
            get
            {
                return m_commandLists;
            }
        }

        public void UpdateCommandList(AUICommandItemList commandList)
        {

            // if commandItemList is not visible, dont show the ToolStrip
            Visible = commandList.Visible;
        }

        public void OnUpdated(AUICommandItemList commandList)
        {
            UpdateCommandList(commandList);
        }
    }
}
