using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using Microsoft.Practices.Prism.PubSubEvents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;

namespace Bentley.Connect.Project.UI.Views.ProjectList
{
    /// <summary>
    /// Project List view component.
    /// This component contains a Telerik Grid filled by public and user's favorite projects.
    /// </summary>
    public partial class ProjectListView : UserControl
    {
        #region Properties members
        public ProjectListView()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Assigning this subscribes every handler, so it must be set before any events are
        /// published. Each further assignment subscribes the handlers again.
        /// </summary>
        public EventsHandler Events
        {
            get { return m_events; }
            set
            {
                m_events = value;
                SubscribeEvents();
            }
        }

        public int Count
        {
            get {
                // Counts the whole loaded list, not the rows left visible by search or view
                // filter. Before any data arrives it returns 0.
                if (this != null && m_projectList != null) return m_projectList.Length;
                return 0;
            }
        }


        /// <summary>
        /// The Projects collection that represents the grid source in the UI.
        /// </summary>
        public ObservableCollection<ProjectData> Projects
        {
            get
            {
                // Created once and never replaced, because the grid binds to this instance.
                // SetItemsSource clears and refills it rather than assigning a new collection.
                if (m_projects == null)
                {
                    // THis condition is necesssary to perform filtering operations and at the same time
                    // keeping the Mvvm conestion between Connect and the component.
                    m_projects = new ObservableCollection<ProjectData>();
                }
                return m_projects;
            }
        }

        /// <summary>
        /// Keeps the Telerik CompositFilterDescriptor to be consummed by RadGridView.FilterDescriptor property
        /// </summary>
        public CustomFilterDescriptor CustomFilterDescriptor
        {
            get {
                // Built from the grid's columns as they exist at first access, and added to the
                // grid only once. Columns generated after that are not searched, so this must not
                // be touched before the columns exist.
                if (m_customFilterDescriptor == null)
                {
                    m_customFilterDescriptor =  new CustomFilterDescriptor(this.ProjectGrid.Columns.OfType<GridViewColumn>());
                    this.ProjectGrid.FilterDescriptors.Add(m_customFilterDescriptor);
                }
                return m_customFilterDescriptor; 
            }
        }

        /// <summary>
        /// Dependency property to link the LoadingData with TextBlock Loading
        /// </summary>
        public static readonly DependencyProperty LoadingDataProperty = 
            DependencyProperty.Register(
            "LoadingData",
            typeof(bool),
            typeof(ProjectListView),
            new PropertyMetadata(false, new PropertyChangedCallback(OnLoadingDataChanged)));

        /// <summary>
        /// Property to dipslay the "Loading..." string.
        /// </summary>
        public bool LoadingData
        {
            get { return (bool)GetValue(LoadingDataProperty); }
            set { SetValue(LoadingDataProperty, value); }
        }

        private static void OnLoadingDataChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            ProjectListView object_ = d as ProjectListView;
            if (object_ == null)
                return;

            Storyboard loading_ = object_.FindResource("LoadingAnimation") as Storyboard;
            // The spinner animation runs only while LoadingData is true.
            if ((bool)e.NewValue)
                loading_.Begin();
            else
                loading_.Stop();
        }

        /// <summary>
        /// Dependency property to show/hide the error textblock.
        /// </summary>
        public static readonly DependencyProperty ShowProjectNotFoundMessageProperty =
            DependencyProperty.Register(
            "ShowProjectNotFoundMessage",
            typeof(bool),
            typeof(ProjectListView),
            new PropertyMetadata(false));

        /// <summary>
        /// Property to display/hide the ProjectNotFoundMessage TextBlock
        /// </summary>
        public bool ShowProjectNotFoundMessage
        {
            get { return (bool)GetValue(ShowProjectNotFoundMessageProperty); }
            set { SetValue(ShowProjectNotFoundMessageProperty, value); }
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// It lets to raise the selection change event just when the user select something in the gridview.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            //Sets the user action.
            m_isUserAction = true;
        }

        /// <summary>
        /// It lets to raise the selection change event just when the user select something in the gridview.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectGrid_LostFocus(object sender, RoutedEventArgs e)
        {
            //Sets the user action.
            m_isUserAction = false;
        }

        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // When Telerik automation is disabled, no automation peer is created for this control.
            if (Telerik.Windows.Automation.Peers.AutomationManager.AutomationMode == Telerik.Windows.Automation.Peers.AutomationMode.Disabled)
            {
                return null;
            }

            return base.OnCreateAutomationPeer();
        }

        /// <summary>
        /// It only sends to connect the command to open a project 
        /// after the user has done a double-click over a project row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var element = e.OriginalSource as FrameworkElement;
                if (element != null)
                {
                    // Only double-clicks that land inside a data row open a project; clicks on
                    // headers or empty space are ignored. Any exception here is swallowed.
                    GridViewRow row = element.ParentOfType<GridViewRow>();
                    if (row != null)
                    {
                        this.m_events.PublishAssignCommandEvent();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Private members
        /// <summary>
        /// Gets the projects marked yet as favorites
        /// </summary>
        /// <returns></returns>
        private ProjectData[] GetFavoriteProjects()
        {
            if (m_projectList == null)
                return null;
            // Where never returns null, so once a list is loaded the result is an array, possibly
            // empty. Null means nothing has been loaded yet.
            var collection = m_projectList.Where(project => project.IsFavorite == true);
            if (collection != null)
                return collection.ToArray<ProjectData>();
            return null; ;
        }

        /// <summary>
        /// Gets the projects marked as MRU
        /// </summary>
        /// <returns></returns>
        private ProjectData[] GetRecentProjects()
        {
            if (m_projectList == null)
                return null;

            var recentItems = new List<ProjectData>();

            // Gets recent projects from the MRU list
            if (m_mruList != null)
            {
                foreach (var item in m_mruList)
                {
                    var projectInstance = m_projectList.FirstOrDefault(x => x.ID == item);

                    if (projectInstance != null)
                        recentItems.Add(projectInstance);
                }
            }
            // Gets BE recent projects
            else
            {
                recentItems = m_projectList.Where(project => project.IsRecent == true).ToList();
            }


            if (recentItems != null)
                return recentItems.ToArray();
            return null;
        }

        private void SetItemsSource(ProjectData[] collection, ViewFilterType viewFilter = ViewFilterType.Other)
        {
            // The bound collection is refilled in place so the grid keeps its binding.
            Projects.Clear();

            if (collection != null)
            {
                foreach (var project in collection)
                {
                    Projects.Add(project);
                }
            }

            // A null collection and an empty one are treated alike. The Favorites and Recent views
            // get their own message, and every other view shares the default text.
            if (collection == null || collection.Length == 0)
            {
                switch (viewFilter)
                {
                    case ViewFilterType.Favorites:
                        ShowProjectNotFoundMessage = true;
                        ErrorMessageTxtBlock.Text = Properties.LanguageStrings.TXT_FAVORITE_PROJECTS_NOT_FOUND;
                        break;
                    case ViewFilterType.Recent:
                        ShowProjectNotFoundMessage = true;
                        ErrorMessageTxtBlock.Text = Properties.LanguageStrings.TXT_RECENT_PROJECTS_NOT_FOUND;
                        break;
                    default:
                        ShowProjectNotFoundMessage = true;
                        ErrorMessageTxtBlock.Text = Properties.LanguageStrings.TXT_PROJECTS_NO_FOUND;
                        break;
                }
            }
            else
            {
                ShowProjectNotFoundMessage = false;
            }
        }

        /// <summary>
        /// Selects the given project in list  and publishes the event to connect to update the UI.
        /// </summary>
        /// <param name="project"></param>
        private void SelectedProjectChangedHandler(ProjectData project)
        {
            FeatureItem eventItem = FeatureItem.None;

            // The click tag is used only when the grid had focus. The flag is then cleared, so
            // only one selection event is reported as a click.
            if (m_isUserAction)
            {
                eventItem = FeatureItem.ProjectListItemClicked;
                m_isUserAction = false;
            }

            ProjectChooserDialog.SyncUIElements( () =>
            {
                var data = project;
                // A null project or one with an empty ID is ignored, and the current selection is
                // kept.
                if (ProjectData.IsNullOrEmpty(data))
                {
                    return;
                }
                else
                {
                    // Skips re-selecting the row that is already selected. Setting SelectedItem
                    // would raise SelectionChanged and publish the same project again.
                    if(this.ProjectGrid.SelectedItem != null && 
                        (this.ProjectGrid.SelectedItem as ProjectData).ID == data.ID)
                        return;
                    
                    // Searches the grid's visible items, so a project hidden by the current search
                    // or view is not selected.
                    foreach (var item in this.ProjectGrid.Items)
                    {
                        if (((item as ProjectData).ID == data.ID))
                        {
                            this.ProjectGrid.SelectedItem = item;
                            this.ProjectGrid.ScrollIntoView(item);
                            m_selectedProject = item as ProjectData;
                            break;
                        }
                    }
                }
            }
            , this, eventItem);
        }

        private void SearchProjectHandler(string criteria)
        {
            ProjectChooserDialog.SyncUIElements( () =>
            {
                // Search requests are ignored until a project list has been received.
                if (m_projectList == null)
                {
                    return;
                }

                if (string.IsNullOrEmpty(criteria))
                {
                    this.CustomFilterDescriptor.FilterValue = string.Empty;
                }
                else
                {
                    this.CustomFilterDescriptor.FilterValue = criteria;
                    // Restores the remembered selection after the filter text changes.
                    this.ProjectGrid.SelectedItem = m_selectedProject;
                }

            },this, FeatureItem.SearchProjectList);
        }
        /// <summary>
        /// Checks if a projectData instance exists in the current collectio, allowing to maintain the project selection.
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        private bool ExistsProjectInCurrentCollection(ProjectData project)
        {
            // ProjectData does not override Equals, so this matches the same instance, not just
            // the same ID.
            return this.ProjectGrid.Items.IndexOf(project) == -1 ? false : true;
        }

        /// <summary>
        /// Updates the  projects data collection displayed in grid.
        /// </summary>
        /// <param name="collection"></param>
        private void SourceUpdatedHandler(FilteredProjectList collection)
        {
            ProjectChooserDialog.SyncUIElements( () =>
            {
                // Any list update ends the loading state, whether or not it carries data.
                if (LoadingData)
                    LoadingData = false;

                if (collection != null)
                {
                    m_projectList = collection.projectsList;

                    // For any view other than All, the subset is derived again from the new list
                    // through the same path used for a view switch.
                    if (collection.FilterType != ViewFilterType.All)
                    {
                        ProjectChooserDialog.SyncUIElements(UpdateProjectListByFilterType, this, collection.FilterType, false);
                    }
                    else
                    {
                        SetItemsSource(collection.projectsList, collection.FilterType);
                    }
                }
            }, this);
        }

        /// <summary>
        /// Notifies to the user that an error ocurred updating the list of projects.
        /// </summary>
        /// <param name="msg">The error message</param>
        private void SourceUpdateErrorHandler(ErrorMessageToUI msg)
        {
            ProjectChooserDialog.SyncUIElements( () =>
            {
                if (msg != null)
                {
                    ShowProjectNotFoundMessage = true;
                    this.root.ErrorMessageTxtBlock.Text = msg.GetMessage();
                }
            },this);
        }

        /// <summary>
        /// Remembered so sorting and the empty-list message use the active view.
        /// </summary>
        private ViewFilterType m_viewFilterType = ViewFilterType.All;

        /// <summary>
        /// Updates the list of recent <see cref="Guid"/>
        /// </summary>
        /// <param name="mruList"></param>
        private void MRUProjectsUpdatedHandler(List<Guid> mruList)
        {
            // A null update is ignored, so once an MRU list is set the view never goes back to the
            // IsRecent flags.
            if (mruList != null)
            {
                m_mruList = mruList;
            }
        }

        /// <summary>
        /// Filter the projects list by the currently selected ViewFilter
        /// </summary>
        /// <param name="filterType"></param>
        private void UpdateProjectListByFilterType(ViewFilterType filterType)
        {
            // Switching views always clears the search text.
            this.CustomFilterDescriptor.FilterValue = string.Empty;

            m_viewFilterType = filterType;

            ProjectData[] collection = GetFilteredProjectList(filterType);

            // For Other the rows stay as they are, but the selection check below still runs.
            if (filterType != ViewFilterType.Other)
            {
                SetItemsSource(collection, filterType);
            }

            if (ExistsProjectInCurrentCollection(m_selectedProject))
            {
                this.ProjectGrid.SelectedItem = m_selectedProject;
                this.ProjectGrid.ScrollIntoView(m_selectedProject);
            }
            else
            {
                // When the selected project is no longer shown, the selection is cleared and null
                // is published so listeners do not keep a hidden project.
                this.ProjectGrid.Select(null);
                // Refresh connect list view model to avoid unsync
                this.PublishItemSelectionChanged(null);
            }
        }

        private ProjectData[] GetFilteredProjectList(ViewFilterType filterType)
        {
            ProjectData[] collection = null;
            switch (filterType)
            {
                case ViewFilterType.Favorites:
                    collection = GetFavoriteProjects();
                    break;
                case ViewFilterType.Recent:
                    collection = GetRecentProjects();
                    break;
                case ViewFilterType.All:
                    collection = m_projectList;
                    break;
                case ViewFilterType.Other:
                    break;
            }
            return collection;
        }

        private void FilterProjectListEventHandler(ViewFilterType filterType)
        {
            ProjectChooserDialog.SyncUIElements(UpdateProjectListByFilterType, this, filterType,true);
        }

        private void StartProjecTableSourceCollectorHandler(object unused)
        {
            ProjectChooserDialog.SyncUIElements( () => 
            {
                LoadingData = true;
            }, this);

        }


        private void PublishItemSelectionChanged(ProjectData project)
        {
            m_events.PublishSelectedProjectEvent(project);
        }

        private void RadGridView_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                // Only the first added item is tracked and published.
                m_selectedProject = e.AddedItems[0] as ProjectData;
                this.PublishItemSelectionChanged(m_selectedProject);
            }
            else
            {
                this.PublishItemSelectionChanged(null);
            }
        }

        /// <summary>
        /// Sets the metadata for the new generated column. Sets the new column properties like DataMemberBinding,AutoSelectOnEdit...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectGrid_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            // Bool properties become 40-pixel editable checkbox columns. Every other property gets
            // a 150-pixel read-only column.
            if (e.ItemPropertyInfo.PropertyType == typeof(bool))
            {
                GridViewCheckBoxColumn myColumn = new GridViewCheckBoxColumn();
                myColumn.DataMemberBinding = new Binding(e.ItemPropertyInfo.Name);
                myColumn.AutoSelectOnEdit = true;
                myColumn.EditTriggers = GridViewEditTriggers.CurrentCellClick;
                e.Column = myColumn;
                e.Column.Width = new GridViewLength(40, GridViewLengthUnitType.Pixel);
                e.Column.IsReadOnly = false;
            }
            else
            {
                e.Column.Width = new GridViewLength(150, GridViewLengthUnitType.Pixel);
                e.Column.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Subscribes to all component events
        /// </summary>
        private void SubscribeEvents()
        {
            m_events.SubscribeUpdateProjectsErrorEvent(SourceUpdateErrorHandler);
            m_events.SubscribeUpdateProjectsSourceEvent(SourceUpdatedHandler);
            m_events.SubscribeUpdateMRUProjectsEvent(MRUProjectsUpdatedHandler);
            m_events.SubscribeSearchProjectEvent(SearchProjectHandler);
            m_events.SubscribeSelectedProjectEvent(SelectedProjectChangedHandler);
            m_events.SubscribeFilterProjectListEvent(FilterProjectListEventHandler);
            m_events.SubscribeProjectSearchingEvent(StartProjecTableSourceCollectorHandler);
        }

        public void UnsubscribeEvents()
        {
            m_events.UnsubscribeSelectedProjectEvent(SelectedProjectChangedHandler);
            this.ProjectGrid.AutoGeneratingColumn -= new EventHandler<GridViewAutoGeneratingColumnEventArgs>(this.ProjectGrid_AutoGeneratingColumn);
        }
        #endregion // Private

        private EventsHandler m_events;
        private CustomFilterDescriptor m_customFilterDescriptor;
        private ProjectData[] m_projectList;
        private List<Guid> m_mruList;
        private ProjectData m_selectedProject;
        private bool m_isUserAction;
        private ObservableCollection<ProjectData> m_projects;

        private void ProjectGrid_Sorting(object sender, GridViewSortingEventArgs e)
        {
            // The sort key is the column's UniqueName. When that is empty, it falls back to the
            // binding path, or to "Name" if the column is not a bound column. The key must name a
            // public ProjectData property, because the sorters look it up by reflection.
            string propertyName = e.Column == null || string.IsNullOrEmpty(e.Column.UniqueName)
                ? (e.Column is GridViewBoundColumnBase ? (e.Column as GridViewBoundColumnBase).DataMemberBinding.Path.Path : "Name")
                : e.Column.UniqueName;

            // With an MRU list, the recent rows cannot be rebuilt from flags, so the rows already
            // shown are sorted instead.
            IEnumerable<ProjectData> projects = m_viewFilterType == ViewFilterType.Recent && m_mruList != null
                ? this.ProjectGrid.Items.OfType<ProjectData>()
                : (GetFilteredProjectList(m_viewFilterType) ?? m_projectList);
            switch (e.NewSortingState)
            {
                // Apha sorting a-z applies some custom sorting
                case SortingState.Ascending:
                    SortAscendingAlphabetically(ref projects, propertyName);
                    break;
                // Apha sorting z-a applies some custom sorting
                case SortingState.Descending:
                    SortDescendingAlphabetically(ref projects, propertyName);
                    break;
                // With no sort state the source order is used as it is.
                case SortingState.None:
                    break;
            }

            // Update UI (sorted)
            SetItemsSource(projects.ToArray<ProjectData>(), m_viewFilterType);
        }

        private void SortAscendingAlphabetically(ref IEnumerable<ProjectData> projects, string dataMember)
        {
            // Rows with a non-null, non-blank value come first, since true sorts above false when
            // descending. The rest are then ordered by value. Example: "B", null, " ", "A" becomes
            // "A", "B", null, " ", with the blanks keeping their original relative order. Values
            // must be mutually comparable.
            projects = projects.OrderByDescending(project => project.GetType().GetProperty(dataMember).GetValue(project, null) != null // make sure, that explitive NULL values are searched bottom/last
                && project.GetType().GetProperty(dataMember).GetValue(project, null).ToString().Trim() != string.Empty) // make sure, that empty whitespaces are searched bottom/last
                .ThenBy(project => project.GetType().GetProperty(dataMember).GetValue(project, null));
            // Materialised once so the reflection-based key lookups are not repeated on each later
            // enumeration.
            projects = projects.ToArray<ProjectData>(); // copy sorted projects...
        }

        private void SortDescendingAlphabetically(ref IEnumerable<ProjectData> projects, string dataMember)
        {
            // Same grouping as the ascending sort, so null and blank values stay last even when
            // sorting descending.
            projects = projects.OrderByDescending(project => project.GetType().GetProperty(dataMember).GetValue(project, null) != null // make sure, that explitive NULL values are searched bottom/last
                && project.GetType().GetProperty(dataMember).GetValue(project, null).ToString().Trim() != string.Empty) // make sure, that empty whitespaces are searched bottom/last
                .ThenByDescending(project => project.GetType().GetProperty(dataMember).GetValue(project, null));
            projects = projects.ToArray<ProjectData>(); // copy sorted projects...
        }
    }
}
