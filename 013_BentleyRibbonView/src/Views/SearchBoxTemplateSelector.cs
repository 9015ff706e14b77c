/*
 * Picks the data template for each entry in the search results list by its runtime type. Items and
 * Show All markers get their own templates. Every other object, including group headers and
 * NoResults, gets GroupTemplate.
 */
using Bentley.MstnPlatformNET.Ribbon.ViewModels;

using System.Windows;
using System.Windows.Controls;

namespace Bentley.RibbonView.Views
{
    internal class SearchBoxTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate GroupTemplate { get; set; }
        public DataTemplate ShowAllTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is RibbonSearchItem)
                return ItemTemplate;
            else if (item is RibbonSearchShowAll)
                return ShowAllTemplate;
            else
                return GroupTemplate;
        }
    }
}
