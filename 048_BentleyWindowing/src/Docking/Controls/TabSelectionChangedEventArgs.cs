/*
 * Carries the newly active tab and the tab active before it for subscribers to
 * TabSelectionChangedEventHandler.
 */
using System;

namespace Bentley.Windowing.Docking.Controls
{
    public class TabSelectionChangedEventArgs : EventArgs
    {
        private Tab _activeTab;
        private Tab _previousActiveTab;

        public TabSelectionChangedEventArgs(Tab activeTab,
            Tab previousActiveTab)
        {
            _activeTab = activeTab;
            _previousActiveTab = previousActiveTab;
        }

        public Tab ActiveTab
        {
            get { return _activeTab; }
        }

        public Tab PreviousActiveTab
        {
            get { return _previousActiveTab; }
        }
    }
}
