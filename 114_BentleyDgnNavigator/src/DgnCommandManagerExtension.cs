/*
 * Supplies a context menu for selected browser nodes whose display type is
 * ECBrowserSearchRoot_Item and that carry no custom ad hoc query data. Both GetCommandItems
 * overloads filter the selection through IsDisplayItemSupported and pass the accepted items to
 * CreateCommandList. That method builds an Edit entry for a single item and always adds a Delete
 * entry. The selected items travel in the command arguments under DISPLAY_ITEMS_KEY.
 */
using System;
using System.Collections.Generic;

using Bentley.Collections;

using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;

using Bentley.EC.AbstractUI;

namespace Bentley.DgnNavigator
    {
    [ECExtension]
    internal class DgnCommandManagerExtension : IAUICommandManagerExtension, IAUIMultiItemCommandManagerExtension
        {
        /// <summary>
        /// Display-type value a node must have in its extended data to get this menu.
        /// </summary>
        private static String ECBrowserSearchRoot_Item = "ECBrowserSearchRoot_Item";
        private static String Navigation_DisplayItemType = "Bentley.EC.Presentation.Navigation.StandardDisplayItemType";

        private static String MENU_ID = "DgnECPluginMenu";

        private static string COMMAND_ID_DELETE = "DeleteSearch";
        private static string COMMAND_ID_EDIT = "EditSearchNode";

        private static String DISPLAY_ITEMS_KEY = "DisplayItemsKey";

        public DgnCommandManagerExtension ()
            {
            }

        #region IAUIMultiItemCommandManagerExtension Members

        /// <summary>
        /// The filter is all-or-nothing: a single unsupported item in the selection returns null,
        /// so a mixed selection gets no menu. A missing session or an empty selection also returns
        /// null.
        /// </summary>
        public virtual AUICommandItemList GetCommandItems (ECSession session, IAUISelectionControl selectionControl, IExtendedParameters context)
            {
            if (null == session)
                return null;

            if (null != selectionControl && selectionControl.SelectedDisplayItemsCount > 0)
                {
                IList<AUIDisplayItem> displayItems = new List<AUIDisplayItem> ();
                foreach (AUIDisplayItem displayItem in selectionControl.SelectedDisplayItems)
                    {
                    if (!(DgnCommandManagerExtension.IsDisplayItemSupported (displayItem)))
                        return null;

                    displayItems.Add (displayItem);
                    }
                return CreateCommandList (displayItems);
                }
            return null;
            }

        #endregion

        #region IAUICommandManagerExtension Members

        /// <summary>
        /// Single-item overload; a null item, a null session or an unsupported item gives null.
        /// </summary>
        public virtual AUICommandItemList GetCommandItems (ECSession session, AUIDisplayItem displayItem, IExtendedParameters context)
            {
            if ((null != displayItem) && (null != session))
                {
                if (!(DgnCommandManagerExtension.IsDisplayItemSupported (displayItem)))
                    return null;
                IList<AUIDisplayItem> displayItems = new List<AUIDisplayItem> ();
                displayItems.Add (displayItem);
                return CreateCommandList (displayItems);
                }
            return null;
            }

        #endregion

        /// <summary>
        /// Loads strings from the LocalizableStrings resources of the assembly that contains
        /// DgnToolBarProvider, creating a new ResourceManager on each call. The one parameters
        /// object holding the item list is passed as arguments to both entries.
        /// </summary>
        private static AUICommandItemList CreateCommandList (IList<AUIDisplayItem> displayItems)
            {
            System.Resources.ResourceManager m_resourceManager;

            System.Reflection.Assembly a = System.Reflection.Assembly.GetAssembly (typeof (DgnToolBarProvider));

            m_resourceManager = new System.Resources.ResourceManager ("LocalizableStrings", a);

            IExtendedParameters parameters = ExtendedParameters.Create ();
            parameters.Add (DISPLAY_ITEMS_KEY, displayItems);

            String menuId = MENU_ID;
            AUICommandItemList commadnItemList = new AUICommandItemList (menuId, menuId);
            // Edit is offered only when exactly one node is selected; two or more nodes get Delete
            // alone.
            if (displayItems.Count == 1)
                {
                commadnItemList.Add (new AUICommandItem (
                    commandId: COMMAND_ID_EDIT,
                    commandArgs: parameters,
                    label: m_resourceManager.GetString ("Menu_Edit"),
                    description: m_resourceManager.GetString ("Menu_Edit"),
                    imageID: COMMAND_ID_EDIT,
                    isSeparator: false,
                    enabled: true,
                    visible: true
                ));
                }
            AUICommandItem deleteItem = new AUICommandItem (
                commandId: COMMAND_ID_DELETE,
                commandArgs: parameters,
                label: m_resourceManager.GetString ("Menu_Delete"),
                description: m_resourceManager.GetString ("Menu_Delete"),
                imageID: COMMAND_ID_DELETE,
                isSeparator: false,
                enabled: true,
                visible: true
                );
            // The Delete resource must exist as an Icon; it is added as a bitmap to the delete
            // item's arguments under the delete command id.
            System.Drawing.Icon deleteIcon = (System.Drawing.Icon)m_resourceManager.GetObject ("Delete");
            deleteItem.CommandArgs.Add (COMMAND_ID_DELETE, deleteIcon.ToBitmap ());
            commadnItemList.Add (deleteItem);
            return commadnItemList;
            }

        /// <summary>
        /// Accepts an item only when three things hold: its extended data has the navigation
        /// display-type key, that value equals ECBrowserSearchRoot_Item, and no
        /// CustomAdhocQueryNodeData is stored under the custom query key.
        /// </summary>
        internal static bool IsDisplayItemSupported (AUIDisplayItem displayItem)
            {
            if (null == displayItem)
                return false;
            if (!(displayItem.ExtendedData.ContainsKey (Navigation_DisplayItemType)))
                return false;
            if (((string)displayItem.ExtendedData[Navigation_DisplayItemType] != ECBrowserSearchRoot_Item))
                return false;
            // A node that has custom query data is rejected; only its absence gives true.
            if (null == displayItem.ExtendedData.GetValueAs<Bentley.ConfigurableECPlugin.CustomAdhocQueryNodeData> ("ConfigurableNavigationProviderCustomAdhocQuery", null))
                return true;

            return false;
            }

        }
    }
