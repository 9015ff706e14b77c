/*
 * Builds the context-menu command list for navigation display items. Both public GetCommandItems
 * overloads turn either a single item or a selection into one sequence and pass it to
 * GetCommandItemsForSelection. That method classifies every item by its DisplayItemType and
 * returns null if any item is untyped or is an ad hoc query item. It then adds focus, unfocus,
 * search and locate commands according to whether all items share one type, how many there are and
 * the focused-node data in the context. PrepareCommandItems finally attaches the selection to
 * every listed command as its arguments.
 */
using Bentley.Collections;
using Bentley.EC;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using System.Collections.Generic;
using System.Text;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// Extension for manage ECMenuItems.
    /// </summary>
    [ECExtension]
    public class MSAUICommandManagerExtension : IAUICommandManagerExtension, IAUIMultiItemCommandManagerExtension
    {
        /// <summary>
        /// Static, so all instances share these items; each constructor call replaces them, and
        /// PrepareCommandItems overwrites their CommandArgs on every request, so the last request's
        /// arguments remain on them.
        /// </summary>
        private static AUICommandItem m_createQueryCommand;
        private static AUICommandItem m_editQueryCommand;
        private static AUICommandItem m_deleteCommand;
        private static AUICommandItem m_locateInstanceCommand;
        private static AUICommandItem m_focusItemCommand;
        private static AUICommandItem m_unFocusItemCommand;

        /// <summary>
        /// Constructor
        /// </summary>
        public MSAUICommandManagerExtension()
        {
            // The first argument is the command ID; the label and description come from resource
            // strings.
            m_createQueryCommand = new AUICommandItem("NewSearch", ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderNewCommandLabel"), ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderNewCommandDescription"));
            m_editQueryCommand = new AUICommandItem("EditSearch", ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderEditCommandLabel"), ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderEditCommandDescription"));
            m_deleteCommand = new AUICommandItem("DeleteSearch", ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderDeleteCommandLabel"), ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderDeleteCommandDescription"));
            m_locateInstanceCommand = new AUICommandItem("Locate", ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderLocateCommandLabel"), ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderLocateCommandDescription"));
            m_focusItemCommand = new AUICommandItem("FocusItem", ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderFocusItemLabel"), ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderFocusItemDescription"));
            m_unFocusItemCommand = new AUICommandItem("UnFocusItem", ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderUnfocusItemLabel"), ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderUnfocusItemDescription"));
        }

        /// <summary>See interface definition.</summary>          
        public AUICommandItemList GetCommandItems(ECSession session, AUIDisplayItem displayItem, Bentley.Collections.IExtendedParameters context)
        {
            // A missing session, item or context yields null, meaning no menu at all.
            if (null == displayItem || null == session || null == context)
                return null;
            // Wraps the single item in a one-element list so both overloads share one code path.
            var displayItems = new List<AUIDisplayItem>(new AUIDisplayItem[] { displayItem });
            return GetCommandItemsForSelection(displayItems, context);
        }

        /// <summary>See interface definition.</summary>
        public AUICommandItemList GetCommandItems(ECSession session, Bentley.EC.AbstractUI.IAUISelectionControl selectionControl, Bentley.Collections.IExtendedParameters context)
        {
            // An empty selection returns null before anything is enumerated.
            if (null == session || null == context || null == selectionControl || selectionControl.SelectedDisplayItemsCount <= 0)
                return null;

            IEnumerable<AUIDisplayItem> displayItems = selectionControl.SelectedDisplayItems;
            return GetCommandItemsForSelection(displayItems, context);
        }

        /// <summary>
        /// Initializes an AUI command container and fills it with commands based on a collection of
        /// selected display items. Returns null if no commands are available. 
        /// </summary>
        private static AUICommandItemList GetCommandItemsForSelection(IEnumerable<AUIDisplayItem> displayItems, Bentley.Collections.IExtendedParameters context)
        {
            // The key's presence means focusing is supported here; focus and unfocus commands are
            // only considered when it is present.
            bool containsFocused = context.ContainsKey("ConfigurableFocusNode");

            // use this bool to check if command is enabled or not
            bool isFocusedEnabled = containsFocused;


            FocusedNodeData data = null;

            // If the value is missing or of another type, data is reset to null.
            if (isFocusedEnabled)
                if (!context.TryGetValueAs("ConfigurableFocusNode", out data))
                    data = null;

            // True only when the key exists, the value was read and it holds a node. For example,
            // key present with FocusedNode null gives containsFocused true and isFocusedEnabled
            // false, so Focus may be offered but Unfocus is not.
            isFocusedEnabled = isFocusedEnabled && null != data && null != data.FocusedNode;

            // preset bools - proove them in foreach loop
            bool allSearchDisplayItems = true;
            bool allInstanceDisplayItems = true;
            bool allClassDisplayItems = true;
            var itemCount = 0;
            AUIDisplayItem lastDisplayItem = null;

            foreach (AUIDisplayItem curDisplayItem in displayItems)
            {
                string displayItemType = null;
                // One item without a type, or with an empty type, suppresses the menu for the
                // whole selection.
                if (!(NamedValueAccessor<DisplayItemType, string>.TryGetFrom(curDisplayItem.ExtendedData, out displayItemType)) || string.IsNullOrEmpty(displayItemType))
                {
                    return null;
                }
                // Items carrying the ad hoc query key also suppress the whole menu.
                if (curDisplayItem.ExtendedData.ContainsKey("ConfigurableNavigationProviderCustomAdhocQuery"))
                    return null;
                // Only read where itemCount is 1, so there it is the sole selected item.
                lastDisplayItem = curDisplayItem;

                // check all selected items for conditions
                if (displayItemType != "ECBrowserSearchRoot_Item")
                    allSearchDisplayItems = false;
                if (displayItemType != "ECInstance_Item")
                    allInstanceDisplayItems = false;
                if (displayItemType != "ECClass_Item")
                    allClassDisplayItems = false;

                itemCount++;
            }

            // Guards against the all-true flags left by an empty sequence.
            if (itemCount < 1)
                return null;

            var itemList = new AUICommandItemList("NavigationContextMenu", ConfigurableECPluginResource.ResourceManager.GetString("MenuProviderContextMenuListLabel"));
            if (containsFocused)
            {
                // Focus is offered for a single class or instance item that differs from the
                // stored focused node; the leading !isFocusedEnabled test short-circuits, so data
                // is dereferenced only when it is known to be non-null.
                if ((allClassDisplayItems && itemCount == 1 && (!isFocusedEnabled || (isFocusedEnabled && lastDisplayItem != data.FocusedNode))) ||
                    (allInstanceDisplayItems && itemCount == 1 && (!isFocusedEnabled || (isFocusedEnabled && lastDisplayItem != data.FocusedNode))))
                {
                    // Items lying anywhere beneath a search root are not offered Focus.
                    if (!IsPartOfSearchResults(lastDisplayItem as NavNode))
                    {
                        itemList.Add(m_focusItemCommand);
                    }
                }
            }
            if (containsFocused)
            {
                if (isFocusedEnabled)
                {
                    // Unfocus appears whenever a focused node is stored, whatever the selection
                    // types.
                    itemList.Add(m_unFocusItemCommand);
                }
            }
            // The order of additions sets the menu order: focus, unfocus, new search, separator,
            // edit, delete.
            if (allSearchDisplayItems)
            {
                itemList.Add(m_createQueryCommand);
                itemList.Add(new AuiCommandSeparator());
            }
            // Editing needs exactly one search root; New and Delete accept several.
            if (allSearchDisplayItems && itemCount == 1)
            {
                itemList.Add(m_editQueryCommand);
            }
            if (allSearchDisplayItems)
            {
                itemList.Add(m_deleteCommand);
            }
            // Locate is offered only for a single instance whose direct parent is typed but is
            // neither a class nor a schema item; a missing or untyped parent gives no Locate.
            if (allInstanceDisplayItems && itemCount == 1)
            {

                var parentNode = NavigationHelper.GetParentNode(lastDisplayItem);
                if (parentNode != null)
                {
                    string nodeType = null;
                    if (NamedValueAccessor<DisplayItemType, string>.TryGetFrom(parentNode.ExtendedData, out nodeType))
                    {
                        if (nodeType != "ECClass_Item"
                            && nodeType != "ECSchema_Item")
                        {
                            itemList.Add(m_locateInstanceCommand);
                        }
                    }
                }

            }
            // Runs after the list is complete, so every added item, including the separator if it
            // is a command item, receives the arguments.
            PrepareCommandItems(itemList, displayItems, context);
            return itemList;
            
        }

        /// <summary>
        /// Walks ancestors recursively and returns true at the first one typed as a search root; it
        /// returns false at a null node or when the parent is absent or not a NavNode, because the
        /// as cast then yields null.
        /// </summary>
        private static bool IsPartOfSearchResults(NavNode node)
        {
            if (node == null)
                return false;
            var parentNode = NavigationHelper.GetParentNode(node) as NavNode;
            if (parentNode == null)
                return false;

            string nodeType;
            // Parents without ExtendedData or without a type are passed over, and the walk
            // continues upward.
            if (((AUIDisplayItem)parentNode).ExtendedData != null && NamedValueAccessor<DisplayItemType, string>.TryGetFrom(((AUIDisplayItem)parentNode).ExtendedData, out nodeType))
            {
                if (nodeType == "ECBrowserSearchRoot_Item")
                    return true;
            }

            return IsPartOfSearchResults(parentNode);
        }

        /// <summary>
        /// Checks if al support instances for menu extensions.
        /// </summary>
        /// <param name="displayItem">The display items to check.</param>
        /// <returns></returns>
        internal static bool IsDisplayItemSupported(AUIDisplayItem displayItem)
        {
            // Only items typed as search roots are supported; a null item or a missing type
            // returns false.
            if (displayItem == null)
            {
                return false;
            }
            string displayItemType = null;
            NamedValueAccessor<DisplayItemType, string>.TryGetFrom(displayItem.ExtendedData, out displayItemType);

            if (displayItemType == null)
            {
                return false;
            }
            if (displayItemType != "ECBrowserSearchRoot_Item")
            {
                return false;
            }
            return true;
        }

        private static void PrepareCommandItems(AUICommandItemList commandItems, IEnumerable<AUIDisplayItem> displayItems, Bentley.Collections.IExtendedParameters parameters)
        {
            foreach (AUICommandItem commandItem in commandItems)
            {
                // A new parameter set is built from the caller's context for each command and
                // given the selected items under DisplayItemsKey, so each command receives the
                // selection when it runs.
                Bentley.Collections.IExtendedParameters args = Bentley.Collections.ExtendedParameters.Create(parameters);
                args["DisplayItemsKey"] = displayItems;
                commandItem.CommandArgs = args;
            }
        }
    }
}
