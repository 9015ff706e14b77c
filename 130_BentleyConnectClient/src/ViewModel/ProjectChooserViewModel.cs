/*
 * Backs a WPF project chooser dialog. It loads the user's projects from IProjectService into a
 * bound collection and filters that list by a view-by choice: my projects, favorites, recent, or
 * everything. It also sorts the list by a chosen property and direction, runs server searches, and
 * lets the user favorite projects, expand details and pick the project that closes the window.
 * SortMenuItems also holds the menu's state: radio group "0" is the view choice, "1" the
 * arrange-by property and "2" the direction, and the sort and display code reads the checked items
 * to learn the current settings. Service calls run on the thread pool, and their results and
 * collection changes are applied on the UI thread through the dispatcher or m_uiFactory.
 * LoadProjects, ExecuteServerSearch and FindProject each replace a bound collection and its
 * default view, then reapply the checked sort and rebuild the sort button text.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.Menus;
using Bentley.Connect.Client.Projects;
using Bentley.Connect.Client.Properties;
using Bentley.Connect.Cloud.Interface;
using Bentley.Discovery.Buddi.Client;
using Bentley.Select.Shareable;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;

namespace Bentley.Connect.Client.ViewModel
{
    public class ProjectChooserViewModel : ViewModelBase
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(ProjectChooserViewModel));

        // Used for filtering ProjectList
        private List<StringPropertyFilter> m_propertyFilters = new List<StringPropertyFilter>();

        // Bindable Properties
        private bool m_isProjectListLoading = true;      
        /// <summary>
        /// Source of project lists, searches, MRU and favorite updates; supplied by the constructor
        /// and called from both thread-pool and UI-thread code.
        /// </summary>
        private IProjectService m_projectService;
        /// <summary>
        /// Created in the constructor from the current synchronization context, so work started on
        /// it runs on the thread that built the view model; AddProjectToMRUList and
        /// UpdateProjectFavoriteValue use it to change bound collections.
        /// </summary>
        private TaskFactory m_uiFactory;
        /// <summary>
        /// Main project list; LoadProjects replaces it and its view together, and the view carries
        /// CustomFilter and the sort descriptions.
        /// </summary>
        private ObservableCollection<ProjectInfo> m_projectListCollection;
        private CollectionView m_projectListCollectionView;
        /// <summary>
        /// Search results; null until the first search assigns them, which is why several commands
        /// reach it through ?.
        /// </summary>
        private ObservableCollection<ProjectInfo> m_projectSearchListCollection;
        private CollectionView m_projectSearchListCollectionView;
        private ProjectInfo m_selectedProject = null;
        /// <summary>
        /// Current view-by choice read by CustomFilter; starts as MyProjects to match the item the
        /// constructor checks in the menu.
        /// </summary>
        private ProjectView m_projectListView = ProjectView.MyProjects;
        private bool m_showSearchBar = true;
        private string m_searchText = string.Empty;
        /// <summary>
        /// Shown until UpdateSortButtonDisplay first runs after a load.
        /// </summary>
        private String m_sortButtonText = Resources.PCDV2_Sort_SortBy;
        /// <summary>
        /// Menu model for the sort button; its checked items are the only record of the chosen
        /// arrange-by property and direction.
        /// </summary>
        private ObservableCollection<GroupableMenuItem> m_sortMenuItems = new ObservableCollection<GroupableMenuItem>();
        private String m_sortDirectionDisplayText = string.Empty;

        #region Bindable Commands / Properties

        /// <summary>
        /// Starts true so the loading state shows until the first LoadProjects continuation clears
        /// it; unlike the other setters, this one raises the notification even for an unchanged
        /// value.
        /// </summary>
        public bool IsProjectListLoading
        {
            get
            {
                return m_isProjectListLoading;
            }
            set
            {
                m_isProjectListLoading = value;
                s_logger.Trace(string.Format("setting IsProjectListLoading = {0}", m_isProjectListLoading));
                RaisePropertyChanged("IsProjectListLoading");
            }
        }

        public ProjectInfo SelectedProject
        {
            get
            {
                return m_selectedProject;
            }
            set
            {
                m_selectedProject = value;
                RaisePropertyChanged("SelectedProject");
            }
        }

        public ObservableCollection<ProjectInfo> ProjectListCollection
        {
            get
            {
                return m_projectListCollection;
            }
            set
            {
                m_projectListCollection = value;
                RaisePropertyChanged("ProjectListCollection");
            }
        }

        public CollectionView ProjectListCollectionView
        {
            get
            {
                return m_projectListCollectionView;
            }
            set
            {
                m_projectListCollectionView = value;
                RaisePropertyChanged("ProjectListCollectionView");
            }
        }

        public ObservableCollection<ProjectInfo> ProjectSearchListCollection
        {
            get
            {
                return m_projectSearchListCollection;
            }
            set
            {
                m_projectSearchListCollection = value;
                RaisePropertyChanged("ProjectSearchListCollection");
            }
        }

        public CollectionView ProjectSearchListCollectionView
        {
            get
            {
                return m_projectSearchListCollectionView;
            }
            set
            {
                m_projectSearchListCollectionView = value;
                RaisePropertyChanged("ProjectSearchListCollectionView");
            }
        }

        public ProjectView ProjectListView
        {
            get
            {
                return m_projectListView;
            }
            set
            {
                // An unchanged value does nothing; a new one refreshes ProjectListCollectionView,
                // which reruns CustomFilter on every item because that filter reads this property.
                // The view must already exist by then, and LoadProjects sets it in its
                // continuation.
                if (value != m_projectListView)
                {
                    m_projectListView = value;
                    RaisePropertyChanged("ProjectListView");
                    ProjectListCollectionView.Refresh();
                }
            }
        }

        public bool ShowSearchBar
        {
            get
            {
                return m_showSearchBar;
            }
            set
            {
                if (value != m_showSearchBar)
                {
                    m_showSearchBar = value;
                    RaisePropertyChanged("ShowSearchBar");
                }
            }
        }

        /// <summary>
        /// Changing the text only raises the notification; no search or filter runs until
        /// ExecuteServerSearchCommand does.
        /// </summary>
        public string SearchText
        {
            get
            {
                return m_searchText;
            }
            set
            {
                if (value != m_searchText)
                {
                    m_searchText = value;
                    RaisePropertyChanged("SearchText");
                }
            }
        }

        public string SortButtonText
        {
            get
            {
                return m_sortButtonText;
            }
            set
            {               
                m_sortButtonText = value;
                RaisePropertyChanged("SortButtonText");
            }
        }

        public ObservableCollection<GroupableMenuItem> SortMenuItems
        {
            get
            {
                return m_sortMenuItems;
            }
            set
            {
                m_sortMenuItems = value;
                RaisePropertyChanged("SortMenuItems");
            }
        }

        public string SortDirectionDisplayText
        {
            get
            {
                return m_sortDirectionDisplayText;
            }
            set
            {
                m_sortDirectionDisplayText = value;
                RaisePropertyChanged("SortDirectionDisplayText");
            }
        }

        /// <summary>
        /// Returns a command that closes the ProjectChooserView
        /// </summary>
        public RelayCommand<object> AssociateProjectCommand
        {
            get
            {
                return
                    new RelayCommand<object>
                    (o =>
                        {
                            try
                            {
                                // The parameter must be an object array holding the window first
                                // and the chosen ProjectInfo second; any other shape throws a cast
                                // or index exception, which the catch below handles.
                                object[] commandParameters = (object[])o;
                                Window window = (Window)commandParameters[0];
                                SelectedProject = (ProjectInfo)commandParameters[1];

                                // With nothing chosen the window stays open and no MRU update
                                // happens.
                                if (null == SelectedProject)
                                {
                                    MessageBox.Show("Please select a project.");
                                    return;
                                }

                                s_logger.Debug("User selection: '" + SelectedProject.Name + "' (" + SelectedProject.Id + ") ");

                                // The flag is set on the chosen object right away;
                                // AddProjectToMRUList then marks matching rows on the UI thread,
                                // copies the project from the search results into the main list if
                                // it is not there, and tells the service.
                                SelectedProject.IsMRU = true;                                
                                AddProjectToMRUList(SelectedProject.Id, SelectedProject.Name);

                                // WPF only allows DialogResult on a window opened with ShowDialog
                                // and throws otherwise; that lands in the catch below and clears
                                // the selection.
                                window.DialogResult = true;
                                window.Close();
                            }
                            catch (Exception e)
                            {
                                // Any failure leaves no project chosen and the window open.
                                SelectedProject = null;
                                s_logger.Error("Error setting selected project", e);
                            }
                        }
                    );
            }
        }

        /// <summary>
        /// Shows/Hides the search bar
        /// </summary>
        public RelayCommand ShowSearchBarCommand
        {
            get
            {
                return
                    new RelayCommand
                    (
                        () =>
                        {
                            ShowSearchBar = !ShowSearchBar;
                        }
                    );
            }
        }

        /// <summary>
        /// Clears out current search text.
        /// </summary>
        public RelayCommand ClearSearchBarCommand
        {
            get
            {
                return
                    new RelayCommand
                    (
                        () =>
                        {
                            // Only the text is cleared; the search results and the SearchResults
                            // menu item stay until ResetWindowInformation.
                            SearchText = string.Empty;
                        }
                    );
            }
        }

        /// <summary>
        /// Executes the search performed by the user.
        /// </summary>
        public RelayCommand ExecuteServerSearchCommand
        {
            get
            {
                return
                    new RelayCommand
                    (
                        () =>
                        {
                            // Null or empty text is rejected before any tracking or service call.
                            if (string.IsNullOrEmpty(SearchText))
                            {
                                s_logger.Warn("Search attempted, with empty search text.");
                                return;
                            }

                            s_logger.Debug("executing server search command for '" + SearchText + "' ");
                            // Feature tracking runs on a background task so it does not hold up
                            // the search.
                            Task.Factory.StartNew(() => PCDFeatureTracking.MarkFeature(PCDFeatureTracking.SearchProjectList));

                            // The SearchResults menu item is made visible before
                            // ExecuteServerSearch checks it as the current view.
                            ShowSearchResults(true);
                            ExecuteServerSearch();
                        }
                    );
            }
        }

        /// <summary>
        /// Toggles favorited project.
        /// </summary>
        public RelayCommand<object> ToggleFavoriteProjectCommand
        {
            get
            {
                return
                    new RelayCommand<object>
                    (o =>
                        {
                            // The parameter must be the ProjectInfo whose favorite toggle was
                            // used; its flag is flipped first, so the value passed on below is
                            // already the new one.
                            SelectedProject = (ProjectInfo) o;
                            SelectedProject.IsFavorite = !SelectedProject.IsFavorite;

                            s_logger.Debug("Favoriting Project: '" + SelectedProject.Name + "' (" + SelectedProject.Id + ") ");
                            try
                            {
                                // Records the favorite locally and with the service. The MRU call
                                // passes informProjectService false, so from this command the
                                // service gets only the favorite update, while the project is
                                // still marked recent in the lists.
                                UpdateProjectFavoriteValue(SelectedProject.Id, SelectedProject.IsFavorite);
                                
                                SelectedProject.IsMRU = true;
                                AddProjectToMRUList(SelectedProject.Id, SelectedProject.Name, informProjectService: false);
                                
                            }
                            catch (Exception e)
                            {
                                s_logger.Error("Error favoriting project " + SelectedProject.Id, e);
                            }
                        }
                    );
            }
        }


        /// <summary>
        /// Toggles details view for a project
        /// </summary>
        public RelayCommand<object> ToggleProjectDetailsCommand
        {
            get
            {
                return
                    new RelayCommand<object>
                    (o =>
                        {
                            // Flips the flag on the given row only; SelectedProject changes to
                            // that row as a side effect.
                            SelectedProject = (ProjectInfo)o;
                            SelectedProject.ShowDetails = !SelectedProject.ShowDetails;
                            s_logger.Debug("Toggling Details for Project: '" + SelectedProject.Name + "' (" + SelectedProject.Id + ") ");
                        }
                    );
            }
        }

        /// <summary>
        /// Expaands project details for all projects
        /// </summary>
        public RelayCommand<object> ExpandAllProjectDetailsCommand
        {
            get
            {
                return
                    new RelayCommand<object>
                    (o =>
                        {
                            // Sets the flag on every row of both lists; the search list is skipped
                            // while no search has run.
                            ProjectListCollection.ForEach(project => project.ShowDetails = true);
                            ProjectSearchListCollection?.ForEach(project => project.ShowDetails = true);
                            s_logger.Debug("Expanding details for all projects");
                        }
                    );
            }
        }

        /// <summary>
        /// Collapses all project details
        /// </summary>
        public RelayCommand<object> CollapseAllProjectDetailsCommand
        {
            get
            {
                return
                    new RelayCommand<object>
                    (o =>
                        {
                            ProjectListCollection?.ForEach(project => project.ShowDetails = false);
                            ProjectSearchListCollection?.ForEach(project => project.ShowDetails = false);
                            s_logger.Debug("Collapsing details for all projects");
                        }
                    );
            }
        }

        /// <summary>
        /// Opens a browser to the connect project registration page.
        /// </summary>
        public RelayCommand RegisteryProjectCommand
        {
            get
            {
                return
                    new RelayCommand
                    (
                        () =>
                        {
                            // Records the click, then opens the registration URL from URLManager
                            // with Process.Start, which hands the URL to the shell's default
                            // handler.
                            PCDFeatureTracking.MarkFeature(PCDFeatureTracking.RegisterProjectClicked);
                                                        
                            string portalUrl = URLManager.GetConnectPortalRegisterProject();
                            s_logger.Debug("Launching Project Registration Url in Browser: " + portalUrl);
                            Process.Start(portalUrl);
                        }
                    );
            }
        }


        /// <summary>
        /// Refreshes ProjectListCollection with the latest data.
        /// </summary>
        public RelayCommand RefreshProjectListCommand
        {
            get
            {
                return
                    new RelayCommand
                    (
                        () =>
                        {
                            PCDFeatureTracking.MarkFeature(PCDFeatureTracking.ReloadProjectsClicked);                            
                            s_logger.Debug("Refreshing project list.");

                            // The current view-by, arrange-by and direction checks are reused when
                            // the new list arrives.
                            LoadProjects();
                        }
                    );
            }
        }

        /// <summary>
        /// Sorts the list on User Clicking the Sort Button.
        /// </summary>
        public RelayCommand<object> SortProjectListCommand
        {
            get
            {
                return new RelayCommand<object>(o =>
                {
                    // The parameter is the clicked menu item; every other item in its radio group
                    // is unchecked first, so at most the clicked item stays checked in that group.
                    var sel = (GroupableMenuItem)o;
                    SortMenuItems.Where(i => i.RadioGroup == sel.RadioGroup).Where(i => i != sel).ForEach(i => i.IsChecked = false);
                    // Group "0" picks which projects show; groups "1" and "2" set the sort.
                    if (sel.RadioGroup == "0")
                    {
                        var view = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "0").FirstOrDefault();
                        // If no view item is checked, for example when the clicked item ended up
                        // unchecked, MyProjects is used as the view without being checked in the
                        // menu.
                        if (view == null)
                        {
                            view = SortMenuItems.Where(d => d.RadioGroup == "0").Where(d => (ProjectView)d.Value == ProjectView.MyProjects).First();
                        }
                        // Setting the property refreshes the main view, so CustomFilter applies
                        // the new choice at once.
                        ProjectListView = (ProjectView)view.Value;

                        // SearchResults has no case here and records nothing.
                        switch (ProjectListView) {
                            case ProjectView.All:
                                PCDFeatureTracking.MarkFeature(PCDFeatureTracking.FilterByAllClicked);
                                break;
                            case ProjectView.MyProjects:
                                PCDFeatureTracking.MarkFeature(PCDFeatureTracking.FilterByMyProjectsClicked);
                                break;
                            case ProjectView.Favorites:
                                PCDFeatureTracking.MarkFeature(PCDFeatureTracking.FilterByFavoritesClicked);
                                break;
                            case ProjectView.Recent:
                                PCDFeatureTracking.MarkFeature(PCDFeatureTracking.FilterByRecentClicked);
                                break;
                        }

                        UpdateSortButtonDisplay();
                    }

                    else
                    {

                        var arrange = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "1").FirstOrDefault();
                        // Arrange-by falls back to Name and direction to Ascending when their
                        // group has no checked item, and SortProjectList then checks both, so the
                        // fallback shows in the menu. For example, clicking Descending with no
                        // property chosen sorts by Name descending and checks Name.
                        if (arrange == null)
                        {
                            arrange = SortMenuItems.Where(d => d.RadioGroup == "1").Where(d => d.Value == "Name").First();
                        }

                        var order = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "2").FirstOrDefault();
                        if (order == null)
                        {
                            order = SortMenuItems.Where(d => d.RadioGroup == "2").Where(d => (ListSortDirection)d.Value == ListSortDirection.Ascending).First();
                        }
                        SortProjectList((string)arrange.Value, (ListSortDirection)order.Value);
                        UpdateSortButtonDisplay();
                    }
                });
            }
        }

        /// <summary>
        /// Opens the Sort Menu Context Flyout.
        /// </summary>
        public RelayCommand<Object> OpenSortMenuCommand
        {
            get
            {
                // The sender must be a Button that has a ContextMenu; anchoring the menu to it
                // with Bottom placement opens it just below the button.
                return new RelayCommand<Object>(sender =>
                {
                    (sender as Button).ContextMenu.IsEnabled = true;
                    (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
                    (sender as Button).ContextMenu.Placement = PlacementMode.Bottom;
                    (sender as Button).ContextMenu.IsOpen = true;

                });
            }
        }

        /// <summary>
        /// Handles the SelectionChanged event on the Project List.
        /// </summary>
        public RelayCommand<Object> SelectionChangedCommand
        {
            get
            {
                return new RelayCommand<object>(o =>
                {
                    // Only records feature usage; SelectedProject is not changed here.
                    PCDFeatureTracking.MarkFeature(PCDFeatureTracking.ProjectListItemClicked);
                });
            }
        }

        public RelayCommand<Object> CloseCommand
        {
            get
            {
                return new RelayCommand<object>(o =>
                {
                    // Closing returns the menus, search state and details flags to their defaults.
                    ResetWindowInformation();
                });
            }
        }

        #endregion

        #region Constructor

        public ProjectChooserViewModel(IProjectService projectService)
        {
            s_logger.Debug("ProjectChooserViewModel loading");

            // FromCurrentSynchronizationContext throws when the calling thread has no
            // synchronization context, so the view model must be built on a thread that has one,
            // normally the UI thread.
            m_uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
            m_projectService = projectService;

            // Add properties that should be filtered
            m_propertyFilters.Add(new StringPropertyFilter() { PropertyName = "Name" });
            // Name, Number and Description are the properties IsMatchOnSearchText tests against
            // the search text.
            m_propertyFilters.Add(new StringPropertyFilter() { PropertyName = "Number" });
            m_propertyFilters.Add(new StringPropertyFilter() { PropertyName = "Description" });

            // The menu is built in this order: a view-by header, then the view items in group "0"
            // with MyProjects checked and SearchResults hidden until a search, then a separator.
            // Next come an arrange-by header, the property items in group "1", another separator,
            // an order-by header and the direction items in group "2". Headers and separators get
            // no RadioGroup here, so the group queries elsewhere skip them.
            SortMenuItems.Add(new GroupableMenuItem { Header = Resources.PCDV2_View_By });
            SortMenuItems.Add(new GroupableMenuItem { Value = ProjectView.MyProjects, Header = Resources.PCDV2_View_MyProjects, RadioGroup = "0", IsCheckable = true, IsChecked = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = ProjectView.Favorites, Header = Resources.PCDV2_View_Favorites, RadioGroup = "0", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = ProjectView.Recent, Header = Resources.PCDV2_View_Recent, RadioGroup = "0", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = ProjectView.SearchResults, Header = Resources.PCDV2_View_SearchResults, RadioGroup = "0", IsCheckable = true, IsVisible = false });
            SortMenuItems.Add(new GroupableMenuItem { IsSeparator = true });
            SortMenuItems.Add(new GroupableMenuItem { Header = Resources.PCDV2_Sort_ArrangeBy });
            // The arrange-by values are property names handed to SortDescription, so each must
            // name a property the list items expose.
            SortMenuItems.Add(new GroupableMenuItem { Value = "Name", Header = Resources.PCDV2_Property_Name, RadioGroup = "1", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = "Number", Header = Resources.PCDV2_Property_Number, RadioGroup = "1", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = "Location", Header = Resources.PCDV2_Property_Location, RadioGroup = "1", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = "Industry", Header = Resources.PCDV2_Property_Industry, RadioGroup = "1", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = "AssetType", Header = Resources.PCDV2_Property_AssetType, RadioGroup = "1", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { IsSeparator = true });
            SortMenuItems.Add(new GroupableMenuItem { Header = Resources.PCDV2_Sort_OrderBy });
            SortMenuItems.Add(new GroupableMenuItem { Value = ListSortDirection.Ascending, Header = Resources.PCDV2_Sort_Order_Ascending, RadioGroup = "2", IsCheckable = true });
            SortMenuItems.Add(new GroupableMenuItem { Value = ListSortDirection.Descending, Header = Resources.PCDV2_Sort_Order_Descending, RadioGroup = "2", IsCheckable = true });


            // Loading starts last because its UI-thread continuation reads SortMenuItems to
            // reapply the sort; the constructor returns before the projects arrive.
            LoadProjects();
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Hops to the thread pool and from there queues the work on m_uiFactory; the queued task
        /// is not awaited, so the returned task can finish before the rows change. On the UI
        /// thread, matching rows in the main list are marked recent. When there are none, matching
        /// search results are marked and appended to the main list so they show under Recent. Only
        /// then is the service told, unless informProjectService is false.
        /// </summary>
        private async Task AddProjectToMRUList(string projectId, string projectName, bool informProjectService = true)
        {
            await Task.Run(() => {
                m_uiFactory.StartNew(() =>
                {
                    var projectRows = from p in ProjectListCollection
                                      where p.Id == projectId
                                      select p;

                    if (projectRows.Any())
                    {
                        projectRows.ForEach(p => p.IsMRU = true);
                    }
                    else
                    {
                        // Reached only when the project is not in the main list; the search list
                        // must exist at this point, and a project absent from both lists still
                        // reaches the service call.
                        var searchProjRows = from s in ProjectSearchListCollection
                                       where s.Id == projectId
                                             select s;
                        searchProjRows.ForEach(s => { s.IsMRU = true; ProjectListCollection.Add(s); });
                    }

                    if (informProjectService)
                    {
                        m_projectService.AddProjectToMRUList(projectId, projectName);
                    }
                });
            });
        }

        /// <summary>
        /// The same local-update-then-service pattern as AddProjectToMRUList; the collection is
        /// read and appended to on the UI thread through m_uiFactory.
        /// </summary>
        private async Task UpdateProjectFavoriteValue(string projectId, bool isFavorite)
        {         
            // The awaited task completes once the queued UI work, including the service call, has
            // run. A project found only in the search results gets the new flag and is appended to
            // the main list, so it shows under Favorites; a project already in the main list just
            // gets the flag.
            await m_uiFactory.StartNew(() =>
            {
                var projectRows = from p in ProjectListCollection
                                  where p.Id == projectId
                                  select p;

                if (projectRows.Any() == false)
                {
                    var searchProjRows = from p in ProjectSearchListCollection
                                            where p.Id == projectId
                                            select p;
                    searchProjRows.ForEach(s => { s.IsFavorite = isFavorite; ProjectListCollection.Add(s); });
                }
                else
                    projectRows.Where(project => project.Id == projectId).ForEach(project => project.IsFavorite = isFavorite);

                // The service is told whether or not a local row was found.
                m_projectService.UpdateProjectFavoriteValue(projectId, isFavorite);
            });
        }

        /// <summary>
        /// Sorts the project list.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="direction"></param>
        private void SortProjectList(string property, ListSortDirection direction = ListSortDirection.Ascending)
        {
            // This overload always sorts ProjectListCollectionView, whichever list is on screen.
            SortProjectList(property, direction, ProjectListCollectionView);
        }

        private void SortProjectList(string property, ListSortDirection direction, CollectionView targetView)
        {
            // A null or empty property leaves both the menu checks and the current sort untouched.
            if (string.IsNullOrEmpty(property))
                return;

            // First throws if the property or direction has no menu item, so only the values built
            // in the constructor work; checking them here keeps the menu in step with the sort
            // even when the values came from a fallback.
            var arrangedItem = SortMenuItems.Where(d => d.RadioGroup == "1").Where(d => d.Value == property).First();
            arrangedItem.IsChecked = true;

            var orderedItem = SortMenuItems.Where(d => d.RadioGroup == "2").Where(d => (ListSortDirection)d.Value == direction).First();
            orderedItem.IsChecked = true;

            // Clearing first keeps a single sort key; the view re-sorts when the new description
            // is added.
            targetView.SortDescriptions.Clear();
            targetView.SortDescriptions.Add(new SortDescription(property, direction));
            s_logger.Debug("Sorting projects by " + property + "(" + Enum.GetName(typeof(ListSortDirection), direction) + ")");
        }

        /// <summary>
        /// Sets the Sort Button layout for when the Search Results Item is default.
        /// </summary>
        /// <param name="show"></param>
        public void ShowSearchResults(bool show)
        {
            // Only the visibility of the SearchResults item changes; its checked state and
            // ProjectListView are left as they are.
            SortMenuItems.Where(i => i.RadioGroup == "0").Where(i => (ProjectView)i.Value == ProjectView.SearchResults).ForEach(i => i.IsVisible = show);
        }

        /// <summary>
        /// Resets the Sort Button and component to default.
        /// </summary>
        public void ResetWindowInformation()
        {
            // The steps run in order: hide the SearchResults item, clear the text, empty the
            // search list in place, then run the sort command with MyProjects checked. That
            // command unchecks every other view item, switches ProjectListView back, records a
            // MyProjects filter click and rebuilds the button text. The arrange-by and direction
            // checks are kept.
            ShowSearchResults(false);
            ClearSearchBarCommand.Execute(null);
            ProjectSearchListCollection?.Clear();

            // Relies on the MyProjects item, which the constructor always adds.
            var selected = SortMenuItems.Where(i => i.RadioGroup == "0").Where(i => (ProjectView)i.Value == ProjectView.MyProjects).FirstOrDefault();
            selected.IsChecked = true;
            SortProjectListCommand.Execute(selected);

            CollapseAllProjectDetailsCommand.Execute(null);
        }

        /// <summary>
        /// Executes the search and stores the results inside a ProjectSearchListCollection.
        /// </summary>
        /// <returns></returns>
        public async Task ExecuteServerSearch()
        {
            // Runs synchronously on the UI thread: shows the loading state and makes SearchResults
            // the checked view through the sort command, which switches ProjectListView so
            // CustomFilter lets every project through the main list.
            Application.Current.Dispatcher.Invoke(() =>
            {
                IsProjectListLoading = true;

                var searchItem = SortMenuItems.Where(i => i.RadioGroup == "0").Where(i => (ProjectView)i.Value == ProjectView.SearchResults).FirstOrDefault();
                searchItem.IsChecked = true;
                SortProjectListCommand.Execute(searchItem);
            });

            // col is replaced inside the service continuation and read in the UI-thread
            // continuation below. The outer continuation waits on the Task.Run task, which awaits
            // the inner one, so the read sees the converted list. If the search faults, col stays
            // this empty collection and the search list becomes empty.
            var col = new ObservableCollection<ProjectInfo>();
            // Task.Run is not awaited, so the method returns right after the first dispatcher call
            // and the results are assigned later.
            Task.Run(async () =>
            {
                s_logger.Debug("Calling FindProject");
                await m_projectService.FindProject(SearchText).ContinueWith((task) =>
                {
                    s_logger.Debug("Project list returned from project service. Converting to collection.");
                    // Each IWSGProjectInfo from the service is wrapped in a new ProjectInfo.
                    var projects = task.Result.ToList().ConvertAll(new Converter<IWSGProjectInfo, ProjectInfo>
                    (
                        x => new ProjectInfo(x)
                    ));
                    col = projects.ToObservableCollection<ProjectInfo>();
                    s_logger.Debug(string.Format("Converted list with {0} projects to collection", col.Count));
                });
                s_logger.Debug("FindProject returned");
            }).ContinueWith(t => Application.Current.Dispatcher.Invoke(() =>
            {
                s_logger.Debug("Assigning list to ui-bound collection");
                ProjectSearchListCollection = col;
                // The search list gets a fresh default view with no filter.
                ProjectSearchListCollectionView = CollectionViewSource.GetDefaultView(ProjectSearchListCollection) as CollectionView;
                s_logger.Debug("list assigned to ui-bound element");

                var arrangedItem = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "1").FirstOrDefault();
                if (arrangedItem != null)
                {
                    
                    // order.Value assumes a direction is checked whenever a property is; the
                    // command path keeps that true because SortProjectList checks both together.
                    var order = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "2").FirstOrDefault();
                    SortProjectList((string)arrangedItem.Value, (ListSortDirection)order.Value);
                }

                // Set again after the results arrive; the main view refreshes only if the value
                // changed in the meantime.
                ProjectListView = ProjectView.SearchResults;
                UpdateSortButtonDisplay();
                IsProjectListLoading = false;
            }
            ));
        }

        /// <summary>
        /// Loads projects into a ProjectListCollection
        /// </summary>
        /// <returns></returns>
        public async Task LoadProjects()
        {
            // The same pattern as ExecuteServerSearch. If the service call faults, the error is
            // logged and a list already loaded is kept; only a first load takes the empty list.
            Application.Current.Dispatcher.Invoke(() => { IsProjectListLoading = true; });

            var col = new ObservableCollection<ProjectInfo>();
            Task.Run(async () =>
            {
                s_logger.Debug("Calling LoadProjects");                
                // The first argument is passed as false, so the cached list is not flushed first.
                await m_projectService.GetProjects(false)
                .ContinueWith((task) =>
                {
                    s_logger.Debug("Project list returned from project service. Converting to collection.");
                    var projects = task.Result.ToList().ConvertAll(new Converter<IWSGProjectInfo, ProjectInfo>
                    (
                        x => new ProjectInfo(x)
                    ));
                    col = projects.ToObservableCollection<ProjectInfo>();
                    s_logger.Debug(string.Format("Converted list with {0} projects to collection", col.Count));
                });
                s_logger.Debug("LoadProjects returned");
            }).ContinueWith(t => Application.Current.Dispatcher.Invoke(() =>
            {
                s_logger.Debug("Assigning list to ui-bound collection");
                if (t.IsFaulted)
                {
                    s_logger.Error("Error loading projects", t.Exception);
                    if (ProjectListCollection != null)
                    {
                        IsProjectListLoading = false;
                        return;
                    }
                }
                ProjectListCollection = col;
                // The new collection has its own default view, so the filter has to be set again
                // on it; CustomFilter then applies the current view-by choice.
                ProjectListCollectionView = CollectionViewSource.GetDefaultView(ProjectListCollection) as CollectionView;
                ProjectListCollectionView.Filter = CustomFilter;
                s_logger.Debug("list assigned to ui-bound element");

                // Nothing is sorted until a property has been checked; on the first load none is,
                // so the list keeps the order the service returned.
                var arrangedItem = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "1").FirstOrDefault();
                if (arrangedItem != null)
                {

                    var order = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "2").FirstOrDefault();
                    SortProjectList((string)arrangedItem.Value, (ListSortDirection)order.Value);
                }
                // Right after construction this gives the MyProjects header, "; " and
                // PCDV2_Sort_SortBy, with empty direction text.
                UpdateSortButtonDisplay();
                IsProjectListLoading = false;
            }
            ));
        }

        /// <summary>
        /// Fills the search list for searchString the same way ExecuteServerSearch does, but leaves
        /// the view-by choice alone and puts CustomFilter on the search view, so the results are
        /// narrowed by the current view-by choice. The method returns once the loading flag is set;
        /// the list arrives in the later continuation.
        /// </summary>
        public async Task FindProject(string searchString)
        {
            Application.Current.Dispatcher.Invoke(() => { IsProjectListLoading = true; });

            var col = new ObservableCollection<ProjectInfo>();
            Task.Run(async () =>
            {
                s_logger.Debug("Calling FindProject('" + searchString + "')");
                await m_projectService.FindProject(searchString)
                .ContinueWith((task) =>
                {
                    s_logger.Debug("Project list returned from project service. Converting to collection.");
                    var projects = task.Result.ToList().ConvertAll(new Converter<IWSGProjectInfo, ProjectInfo>
                    (
                        x => new ProjectInfo(x)
                    ));
                    col = projects.ToObservableCollection<ProjectInfo>();
                    s_logger.Debug(string.Format("Converted list with {0} projects to collection", col.Count));
                });
                s_logger.Debug("FindProject('"+ searchString + "') returned");
            }).ContinueWith(t => Application.Current.Dispatcher.Invoke(() =>
            {
                s_logger.Debug("Assigning list to ui-bound collection");
                ProjectSearchListCollection = col;
                ProjectSearchListCollectionView = CollectionViewSource.GetDefaultView(ProjectSearchListCollection) as CollectionView;
                ProjectSearchListCollectionView.Filter = CustomFilter;
                s_logger.Debug("list assigned to ui-bound element");

                var arrangedItem = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "1").FirstOrDefault();
                if (arrangedItem != null)
                {

                    var order = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "2").FirstOrDefault();
                    SortProjectList((string)arrangedItem.Value, (ListSortDirection)order.Value);
                }
                UpdateSortButtonDisplay();
                IsProjectListLoading = false;
            }
            ));
        }

        /// <summary>
        /// Filters project information based off of the current search text.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool IsMatchOnSearchText(object item)
        {
            //if they haven't typed anything into the box yet, return true for everything
            if (string.IsNullOrEmpty(SearchText))
            {
                return true;
            }

            // Each filter gets the current text as its pattern before testing, and the first
            // property that matches accepts the item.
            var proj = item as IWSGProjectInfo;
            foreach (StringPropertyFilter filter in m_propertyFilters)
            {
                try
                {
                    filter.RegexPattern = SearchText;
                    if (filter.Filter(proj))
                        return true;
                }
                catch (Exception e)
                {
                    // A filter that throws is logged and the next property is tried; if none
                    // matches, the item is rejected.
                    s_logger.Warn("Exception on filter", e);
                }
            }
            return false;
        }

        /// <summary>
        /// Custom favorites and recents filter.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool CustomFilter(object item)
        {
            bool checkList = false;
            var proj = item as IWSGProjectInfo;
            switch (ProjectListView)
            {
                // Favorites keeps favorites, Recent keeps MRU projects, MyProjects keeps projects
                // where HasInvitedMe is set, and any other view, such as All or SearchResults,
                // keeps everything.
                case ProjectView.Favorites: checkList = proj.IsFavorite; break;
                case ProjectView.Recent: checkList = proj.IsMRU; break;
                case ProjectView.MyProjects: checkList = proj.HasInvitedMe; break;
                default: checkList = true; break;
            };           

            return checkList;
        }

        /// <summary>
        /// Updates the Sort Button Display With Current Sort Option and Direction.
        /// </summary>
        public void UpdateSortButtonDisplay()
        {
            // Builds the text from the checked item of each group. With MyProjects, Number and
            // Descending checked, the text is the MyProjects header, "; ", PCDV2_Sort_By, a space
            // and the Number header, and the direction text is the down arrow. With no property
            // checked the text ends in PCDV2_Sort_SortBy and the direction text is empty.
            var header = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "0").FirstOrDefault();
            var sortOption = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "1").FirstOrDefault();
            var sortDirection = SortMenuItems.Where(p => p.IsChecked && p.RadioGroup == "2").FirstOrDefault();

            string sb = string.Empty;

            // The view header is left out only when the checked view is ProjectView.Search.
            if (header != null && (ProjectView)header.Value != ProjectView.Search)
                sb = header.Header + "; ";

            if (sortOption != null)
                sb = sb + Resources.PCDV2_Sort_By + " " + sortOption.Header;
            else
                sb = sb + Resources.PCDV2_Sort_SortBy;

            SortButtonText = sb;

            if (sortDirection != null)
            {
                SortDirectionDisplayText = ((ListSortDirection)sortDirection.Value == ListSortDirection.Ascending) ? "⭡" : "⭣";
            }
            else
                SortDirectionDisplayText = string.Empty;
        }

        #endregion
    }
}
