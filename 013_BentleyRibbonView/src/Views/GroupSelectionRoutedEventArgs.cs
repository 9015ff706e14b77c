/*
 * Routed event arguments that carry the RibbonSearchCategory of the selected search group, set
 * once when the event is created.
 */
using System.Windows;

using Bentley.MstnPlatformNET.Ribbon.ViewModels;

namespace Bentley.RibbonView.Views
{
    public class GroupSelectionRoutedEventArgs : RoutedEventArgs
    {
        public RibbonSearchCategory Category { get; private set; }
        public GroupSelectionRoutedEventArgs(RoutedEvent routedEvent, RibbonSearchCategory category) : base(routedEvent)
        {
            Category = category;
        }
    }
}
