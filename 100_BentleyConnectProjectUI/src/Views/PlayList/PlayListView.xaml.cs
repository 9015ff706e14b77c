/*
 * Code-behind for a list of PlayListItem entries that is fed and watched through an EventsHandler.
 * Assigning Events subscribes two handlers: one starts the loading animation when a search begins,
 * and the other replaces the whole PlayList with a new array, clears the selection and stops the
 * animation. Picking an item, directly or through its hyperlink, publishes that item's Name back
 * through the same EventsHandler. UnsubscribeEvents detaches both handlers from the current
 * EventsHandler.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Telerik.Windows.Automation.Peers;
using Telerik.Windows.Controls;

namespace Bentley.Connect.Project.UI.Views.PlayList
{
    /// <summary>
    /// Interaction logic for PlayListView.xaml
    /// </summary>
    public partial class PlayListView
    {
        private EventsHandler m_events;

        /// <summary>
        /// Each assignment subscribes this view's handlers to the new value, so Events must be set
        /// before any play list or search events are expected.
        /// </summary>
        public EventsHandler Events
        {
            get
            {
                return m_events;
            }
            set
            {
                m_events = value;
                SubscribeEvents();
            }
        }

        /// <summary>
        /// Defaults to false, and every change goes through OnLoadingDataChanged, which starts or
        /// stops the LoadingAnimation storyboard.
        /// </summary>
        public static readonly DependencyProperty LoadingDataProperty = DependencyProperty.Register("LoadingData", typeof(bool), typeof(PlayListView), new PropertyMetadata(false, OnLoadingDataChanged));

        private ObservableCollection<PlayListItem> m_playList;

        /// <summary>
        /// Created on first read, so it is never null.
        /// </summary>
        public ObservableCollection<PlayListItem> PlayList
        {
            get
            {
                if (m_playList == null)
                {
                    m_playList = new ObservableCollection<PlayListItem>();
                }
                return m_playList;
            }
        }

        void SourceUpdatedHandler(PlayListItem[] source)
        {
            ProjectChooserDialog.SyncUIElements(() =>
            {
                // The list is rebuilt rather than merged, and a null source leaves it empty.
                // Resetting SelectedIndex to -1 raises a selection change with nothing selected,
                // which publishes nothing.
                PlayList.Clear();
                if (source != null)
                {
                    foreach (var item in source)
                    {
                        PlayList.Add(item);
                    }
                }
                PlayListBox.SelectedIndex = -1;
                LoadingData = false;
            }, this);
        }

        void ProjectSearchingEventsHandler(object unused)
        {
            ProjectChooserDialog.SyncUIElements(() =>
            {
                LoadingData = true;
            }, this);
        }

        private void SubscribeEvents()
        {
            m_events.SubscribeUpdatePlayListSourceEvent(SourceUpdatedHandler);
            m_events.SubscribePlayListItemsSearchingEvent(ProjectSearchingEventsHandler);
        }

        public void UnsubscribeEvents()
        {
            m_events.UnsubscribeUpdatePlayListSourceEvent(SourceUpdatedHandler);
            m_events.UnsubscribePlayListItemsSearchingEvent(ProjectSearchingEventsHandler);
        }

        public PlayListView()
        {
            InitializeComponent();
        }

        private void PlayListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            RadListBox list = sender as RadListBox;

            // Only the first selected item is reported, and only if it is a PlayListItem.
            if (list.SelectedItems.Count <= 0)
            {
                return;
            }

            if (!(list.SelectedItems[0] is PlayListItem))
            {
                return;
            }

            PlayListItem server = (PlayListItem)list.SelectedItems[0];
            m_events.PublishSelectedPlayListItem(server.Name);
        }

        public bool LoadingData
        {
            get { return (bool)GetValue(LoadingDataProperty); }
            set { SetValue(LoadingDataProperty, value); }
        }

        private static void OnLoadingDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Make sure that the object is the correct type.
            var control = d as PlayListView;
            // Changes raised on anything other than a PlayListView are ignored.
            if (control == null)
            {
                return;
            }
            Storyboard storyBoard = control.FindResource("LoadingAnimation") as Storyboard;

            if ((bool)e.NewValue)
            {
                storyBoard.Begin();
            }
            else
            {
                storyBoard.Stop();
            }
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {

            try
            {
                Hyperlink link = (Hyperlink)sender;
                // The link's DataContext item is selected, which goes through
                // PlayListBox_SelectionChanged and publishes the item's name; a failed cast is
                // swallowed by the catch blocks.
                PlayListBox.SelectedItem = (PlayListItem)link.DataContext;
            }
            catch (InvalidOperationException)
            {
                // Should not happen, but gracefully check for null property.
            }
            catch (Exception)
            {
                // Should not happen, but gracefully check for null property.
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // With Telerik automation disabled the view exposes no automation peer.
            if (AutomationManager.AutomationMode == AutomationMode.Disabled)
            {
                return null;
            }

            return base.OnCreateAutomationPeer();
        }
    }
}
