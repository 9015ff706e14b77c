/*
 * Picks the style for each entry in the search results list. RibbonSearchItem gets ItemStyle and
 * RibbonSearchShowAll gets ShowAllStyle. Any other object, including group headers and NoResults,
 * falls back to GroupStyle.
 */
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

using System.Windows;
using System.Windows.Controls;

namespace Bentley.RibbonView.Views
{
    internal class SearchBoxStyleSelector : StyleSelector
    {
        public Style ItemStyle { get; set; }
        public Style GroupStyle { get; set; }
        public Style ShowAllStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is RibbonSearchItem)
                return ItemStyle;
            else if (item is RibbonSearchShowAll)
                return ShowAllStyle;
            else
                return GroupStyle;
        }
    }
}
