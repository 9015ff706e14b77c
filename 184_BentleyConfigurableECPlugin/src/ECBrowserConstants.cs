using Bentley.Collections;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// The EC browser's display item types, as the browser stores them in a node's extended data
    /// (the same strings as <see cref="DisplayItemType"/>).
    /// </summary>
    internal static class ECBrowserConstants
    {
        internal const string ECSchemaItem = DisplayItemType.ECSchemaRoot_Item;
        internal const string ECClassItem = DisplayItemType.ECClass_Item;
        internal const string ECInstanceItem = DisplayItemType.ECInstance_Item;
        internal const string ECRelationshipClassItem = DisplayItemType.ECRelationshipClass_Item;
        internal const string ECBrowserSearchRootItem = DisplayItemType.ECBrowserSearchRoot_Item;
        internal const string ECBrowserTooManyResultsItem = DisplayItemType.ECBrowserTooManyResultsItem;
    }

    /// <summary>
    /// Details for a "too many items" node are those of the node it stands under.
    /// </summary>
    internal static class DelayedInfoRenderer
    {
        internal static NavNode GetParentNodeIfTooManyItems(NavNode navNode)
        {
            string displayItemType;
            if (null != navNode && NamedValueAccessor<DisplayItemType, string>.TryGetFrom(navNode.ExtendedData, out displayItemType)
                && ECBrowserConstants.ECBrowserTooManyResultsItem == displayItemType)
            {
                NavNode parent = NavigationHelper.GetParentNode(navNode) as NavNode;
                if (null != parent)
                    return parent;
            }
            return navNode;
        }
    }
}
