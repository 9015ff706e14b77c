/*
 * Sends the trimmed search box text to the EventsHandler as a project search, and empties the box
 * whenever a project list filter is published. Assigning Events subscribes the filter handler, and
 * UnsubscribeEvents removes it.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Bentley.Connect.Project.UI.Views.Search
{
    public partial class SearchView : UserControl
    {
        private EventsHandler m_events;

        public SearchView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the action synchronously on this control's dispatcher, so the text box is touched
        /// only on its UI thread whichever thread raised the event.
        /// </summary>
        private void SyncUIElements(Action Method)
        {
            Dispatcher.Invoke(() =>
            {
                Method();
            });
        }

        private void FiletProjectListHandler(ViewFilterType obj)
        {
            SyncUIElements(()=> {
                // Clearing non-empty text raises TextChanged, which then publishes an empty
                // search.
                SearchTextBox.Clear();
            });
        }

        private void SubscribeEvents()
        {
            m_events.SubscribeFilterProjectListEvent(FiletProjectListHandler);
        }
        public void UnsubscribeEvents()
        {
            m_events.UnsubscribeFilterProjectListEvent(FiletProjectListHandler);
        }

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Surrounding whitespace is dropped, so "  abc " is searched as "abc".
            m_events.PublishSearchProjectEvent(SearchTextBox.Text.Trim());
        }

        public EventsHandler Events
        {
            get { return m_events; }
            set
            {
                m_events = value;
                SubscribeEvents();
            }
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
