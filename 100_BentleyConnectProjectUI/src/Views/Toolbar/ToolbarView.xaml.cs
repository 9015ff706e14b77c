/*
 * Turns toolbar button clicks into EventsHandler publications for adding a project, refreshing the
 * list, and choosing the All, Recent or Favorites filter.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Bentley.Connect.Project.UI.Views.Toolbar
{
    public partial class ToolbarView : UserControl
    {
        public ToolbarView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before any button is clicked; unlike the other views, setting it
        /// subscribes nothing.
        /// </summary>
        public EventsHandler Events { get; set; }

        private void AddNewProject_Click(object sender, RoutedEventArgs e)
        {
            Events.PublishAddNewProjectEvent();
        }

        private void RefreshProjects_Click(object sender, RoutedEventArgs e)
        {
            Events.PublishRefreshProjectListEvent();
        }

        private void FilterAllProjects_Click(object sender, RoutedEventArgs e)
        {
            PublishFilter(ViewFilterType.All);
        }
        private void FilterRecentProjects_Click(object sender, RoutedEventArgs e)
        {
            PublishFilter(ViewFilterType.Recent);

        }

        private void FilterFavoritesProjects_Click(object sender, RoutedEventArgs e)
        {
            PublishFilter(ViewFilterType.Favorites);

        }

        /// <summary>
        /// SearchView also handles this filter event and clears its search text when it arrives.
        /// </summary>
        private void PublishFilter(ViewFilterType filterType)
        {
            Events.PublishFilterProjectListEvent(filterType);
        }

        /// <summary>
        /// This function creates automation peer for current control
        /// </summary>
        /// <returns>automation peer for current control</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Returns no automation peer when Telerik automation is disabled, and the default peer
            // otherwise.
            if (Telerik.Windows.Automation.Peers.AutomationManager.AutomationMode == Telerik.Windows.Automation.Peers.AutomationMode.Disabled)
            {
                return null;
            }

            return base.OnCreateAutomationPeer();
        }
    }
    
}
