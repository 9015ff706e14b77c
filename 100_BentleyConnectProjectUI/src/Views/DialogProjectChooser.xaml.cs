/*
 * Code-behind for a project chooser window that talks to its toolbar, search and project table
 * sub-views only through a shared EventsHandler. The constructor hands that handler to each
 * sub-view and subscribes this window's handlers. Selection events enable or disable the Assign
 * button and keep the chosen project, and filter events recolour the toolbar buttons. The assign
 * command or Cancel records IsOk, sets DialogResult when the window is shown modally, and closes
 * it. Unhandled dispatcher exceptions raised after loading become an error event instead of ending
 * the application, and closing removes that hook and the subscriptions this window made.
 */
using System;
using System.Windows;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Automation.Peers;
using Telerik.Windows.Automation.Peers;

namespace Bentley.Connect.Project.UI.Views
{
    /// <summary>
    /// Interaction logic for DialogProjectChooser.xaml
    /// </summary>
    public partial class DialogProjectChooser : Window
    {
        private const Int32 TIME_BENEFITS_MSG = 5000; // 5s

        /// <summary>
        /// Holds the last non-default project reported through the selected project event; a later
        /// empty or default selection does not clear it.
        /// </summary>
        ProjectData selectedProject;
        readonly EventsHandler m_events;

        private string m_prompt;

        public string Prompt
        {
            get { return m_prompt; }
            set { m_prompt = value; }
        }

        private bool m_isOk;

        public bool IsOk
        {
            get { return m_isOk; }
            set { m_isOk = value; }
        }

        private void InitializeViews()
        {
            toolbarView.Events = m_events;
            searchView.Events = m_events;
            projectTableView.Events = m_events;
            SubscribeEvents();
        }

        /// <summary>
        /// The FilteredProjectList overload of HighlightCurrentFilterView serves both the source
        /// update and the filter events, so either one recolours the toolbar.
        /// </summary>
        private void SubscribeEvents()
        {
            m_events.SubscribeSelectedProjectEvent(SelectedProjectHandler);
            m_events.SubscribeUpdateProjectsErrorEvent(SourceUpdateErrorHandler);
            m_events.SubscribeAssignCommandEvent(AssignCommandEventHandler);
            m_events.SubscribeUpdateProjectsSourceEvent(HighlightCurrentFilterView);
            m_events.SubscribeFilterProjectListEvent(HighlightCurrentFilterView);
        }

        /// <summary>
        /// Mirrors SubscribeEvents and also asks the search and table views to drop their own
        /// subscriptions.
        /// </summary>
        private void UnsubscribeEvents()
        {
            searchView.UnsubscribeEvents();
            projectTableView.UnsubscribeEvents();
            m_events.UnsubscribeSelectedProjectEvent(SelectedProjectHandler);
            m_events.UnsubscribeUpdateProjectsErrorEvent(SourceUpdateErrorHandler);
            m_events.UnsubscribeAssignCommandEvent(AssignCommandEventHandler);
            m_events.UnsubscribeUpdateProjectsSourceEvent(HighlightCurrentFilterView);
            m_events.UnsubscribeFilterProjectListEvent(HighlightCurrentFilterView);
        }

        /// <summary>
        /// A null list, as published by OnDispatcherUnhandledException, leaves the toolbar as it
        /// is.
        /// </summary>
        void HighlightCurrentFilterView(FilteredProjectList projectList)
        {
            if (projectList != null)
            {
                HighlightCurrentFilterView(projectList.FilterType);
            }
        }

        /// <summary>
        /// Paints the button for the active filter with the BrushBackgroundSelectedView resource
        /// and the other two white. All and Other both select the All button, and any other filter
        /// type changes nothing.
        /// </summary>
        void HighlightCurrentFilterView(ViewFilterType filterType)
        {
            ProjectChooserDialog.SyncUIElements(() =>
            {
                switch (filterType)
                {
                    default:
                        // Current filter view didn't changed.
                        return;
                    case ViewFilterType.Favorites:
                        toolbarView.btnAll.Background = Brushes.White;
                        toolbarView.btnRecent.Background = Brushes.White;
                        toolbarView.btnFavorites.Background = (Brush)FindResource("BrushBackgroundSelectedView");
                        return;
                    case ViewFilterType.Recent:
                        toolbarView.btnAll.Background = Brushes.White;
                        toolbarView.btnFavorites.Background = Brushes.White;
                        toolbarView.btnRecent.Background = (Brush)FindResource("BrushBackgroundSelectedView");
                        return;
                    case ViewFilterType.All:
                    case ViewFilterType.Other:
                        toolbarView.btnFavorites.Background = Brushes.White;
                        toolbarView.btnRecent.Background = Brushes.White;
                        toolbarView.btnAll.Background = (Brush)FindResource("BrushBackgroundSelectedView");
                        return;
                }
            }, this);
        }

        /// <summary>
        /// Triggers when command have to be triggered.
        /// </summary>
        private void AssignCommandEventHandler(object parameter)
        {
            // DialogResult may only be set on a window opened with ShowDialog, so it is set only
            // when the thread is in a modal loop; IsOk carries the outcome either way.
            IsOk = true;
            if (ComponentDispatcher.IsThreadModal)
            {
                DialogResult = true;
            }
            this.Close();
        }

        void SelectedProjectHandler(ProjectData project)
        {
            // A null, empty or default project disables Assign and keeps the previous
            // selectedProject.
            if (ProjectData.IsNullOrEmpty(project) || project.IsDefault)
            {
                ProjectChooserDialog.SyncUIElements(() =>
                {
                    btnAssign.IsEnabled = false;
                }, this);
                return;
            }

            ProjectChooserDialog.SyncUIElements(() =>
            {
                btnAssign.IsEnabled = true;
                selectedProject = project;
            }, this);
        }

        /// <summary>
        /// Any error report disables Assign; the message itself is not read here.
        /// </summary>
        void SourceUpdateErrorHandler(ErrorMessageToUI msg)
        {
            ProjectChooserDialog.SyncUIElements(() =>
            {
                btnAssign.IsEnabled = false;
            }, this);
        }

        /// <summary>
        /// The click only publishes the assign command. Closing happens in
        /// AssignCommandEventHandler, which any other publisher of that event also reaches.
        /// </summary>
        private void btnAssign_Click(object sender, RoutedEventArgs e)
        {
            m_events.PublishAssignCommandEvent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            IsOk = false;
            if (ComponentDispatcher.IsThreadModal)
            {
                DialogResult = false;
            }
            this.Close();
        }

        private void DialogProjectChooser_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribe global events, to capture unhandled exceptions.
            Dispatcher.UnhandledException += OnDispatcherUnhandledException;
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // HighlightCurrentFilterView ignores the null source published first. The error event
            // then disables Assign, and Handled = true stops the exception from ending the
            // application.
            m_events.PublishUpdateProjectsSourceEvent(null);
            ErrorMessageToUI errorMessage = new ErrorMessageToUI(ErrorMessageToUI.Message.UNHANDLED_EXCEPTION_ERROR);
            m_events.PublishUpdateProjectsErrorEvent(errorMessage);
            e.Handled = true;
        }

        /// <summary>
        ///  Hides benefits message, with some delay.
        /// </summary>
        /// <param name="millisecondsDelay">Delay before start the transition</param>
        void TurnOffBenefitsMsg(int millisecondsDelay)
        {
            // The continuation runs on the synchronization context captured at call time, so this
            // must be called on the UI thread for FindResource and Storyboard.Begin to work.
            Task.Delay(millisecondsDelay).ContinueWith(
                             (t) =>
                             {
                                 System.Windows.Media.Animation.Storyboard sb = FindResource("VerticalScaleAnimation") as System.Windows.Media.Animation.Storyboard;
                                 sb.Begin();
                             }, System.Threading.CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public DialogProjectChooser(EventsHandler events, string windowTitle, string prompt)
        {
            // InitializeComponent must run first because it creates the sub-views that
            // InitializeViews uses. m_events must be set before InitializeViews because both the
            // sub-views and SubscribeEvents read it.
            InitializeComponent();
            Title = windowTitle;
            Prompt = prompt;
            
            // Each sub-view needs an EventsHandler, that serve to communicate between UI and main procedure.
            this.m_events = events;
            InitializeViews();
        }

        private void DialogProjectChooser_Closed(object sender, EventArgs e)
        {
            Dispatcher.UnhandledException -= OnDispatcherUnhandledException;
            UnsubscribeEvents();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // When Telerik automation is disabled no automation peer is created, so the window is
            // not visible to UI automation clients.
            if (AutomationManager.AutomationMode == AutomationMode.Disabled)
            {
                return null;
            }

            return base.OnCreateAutomationPeer();
        }
    }
}
