/*
 * Keeps a stack of breadcrumb way points for page navigation and lets a click on one crumb return
 * to that page. Each PageChanged event from the navigation service passes the current page key to
 * AddBreadCrumb, which skips pages with no display text and pages already on the stack. Clicking a
 * crumb pops every crumb above it and then asks the service to navigate to that crumb's Id. The
 * Position stored on each crumb equals the stack count at push time, and the click handler
 * compares against it when popping.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Common.Logging;
using Bentley.Select.Shareable;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows;
namespace Bentley.Connect.Client.ViewModel
{
    public class NavigationBreadCrumbViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        #region Members
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(NavigationBreadCrumbViewModel));

        /// <summary>
        /// Crumbs in push order; a crumb's Position is its depth from the bottom, starting at 0.
        /// </summary>
        private ObservableStack<NavigationWayPointViewModel> m_navigationPoints = new ObservableStack<NavigationWayPointViewModel>();
        private IAuthenticatedViewNavigation _authNavService;

        #endregion

        #region Properties
        public ObservableStack<NavigationWayPointViewModel> NavigationPoints
        {
            get { return m_navigationPoints; }

            set
            {
                m_navigationPoints = value;
                RaisePropertyChanged("NavigationPoints");
            }
        }

        /// <summary>
        /// Each read of this property builds a new command; the handler ignores a null parameter
        /// and logs any exception instead of throwing it.
        /// </summary>
        public RelayCommand<object> BreadCrumbClickCommand
        {
            get
            {
                return new RelayCommand<object>((parameter) =>
                {
                    try
                    {
                        if (parameter == null)
                            return;

                        NavigationWayPointViewModel selectedWayPoint = parameter as NavigationWayPointViewModel;

                        // Pops until the selected crumb is on top: with 4 crumbs and Position 1, i
                        // runs 3 then 2, leaving the crumbs at positions 0 and 1.
                        for (int i = NavigationPoints.Count - 1; i > selectedWayPoint.Position; i--)
                            PopBreadCrumb();

                        // Navigation happens after popping, so if it raises PageChanged,
                        // AddBreadCrumb finds this Id still on the stack and adds nothing.
                        _authNavService.NavigateTo(selectedWayPoint.Id);
                    }
                    catch (Exception ex)
                    {
                        s_logger.Error("Error when clicking breadcrumb", ex);
                    }
                });
            }

        }
        #endregion

        #region Constructors
        public NavigationBreadCrumbViewModel(IAuthenticatedViewNavigation authNavService)
        {
            // The service must be an AuthenticatedViewNavigationService, because the next line
            // casts to that class to subscribe to PageChanged.
            _authNavService = authNavService;
            ((AuthenticatedViewNavigationService)_authNavService).PageChanged += NavigationBreadCrumbViewModel_PageChanged;
        }
        #endregion

        private void NavigationBreadCrumbViewModel_PageChanged(object sender, EventArgs e)
        {
            s_logger.Debug("PageChanged event received. Current Page = " + _authNavService.CurrentPageKey);

            AddBreadCrumb(_authNavService.CurrentPageKey);
        }


        #region Member functions
        // Pop breadcrumb stack
        private void PopBreadCrumb()
        {
            NavigationPoints.Pop();
        }

        // Add breadcrumb
        public void AddBreadCrumb(string pageId, string defaultText = null)
        {
            try
            {
                if (string.IsNullOrEmpty(pageId))
                    return;

                // The label comes from the resource named after the page key plus "_BreadCrumb"
                // (page "Learning" reads "Learning_BreadCrumb"); defaultText is used only when
                // that resource is missing, and a page with neither gets no crumb.
                string text = Resources.ResourceManager.GetString(pageId + "_BreadCrumb") ?? defaultText;
                if (string.IsNullOrEmpty(text))
                    return;

                // Avoid duplicates (e.g. user navigates PortalNews -> Learning -> PortalNews -> Learning)
                if (NavigationPoints.Any(vm => string.Compare(vm.Id, pageId) == 0))
                    return;

                int index = this.NavigationPoints.Count; // index = position in the stack
                NavigationPoints.Push(new NavigationWayPointViewModel()
                {
                    Id = pageId,
                    DisplayText = text,
                    Position = index, // NOTE: index is only used in this instance of this collection for how to traverse back/forward in the breadcrumb page history.
                });
            }
            catch (Exception ex)
            {
                s_logger.Error("Error adding breadcrumb for '" + pageId + "' to list", ex);
            }
        }

        // Clear all the breadcrumb items.
        public void ClearBreadCrumbs()
        {
            try
            {
                // Clearing goes through the application dispatcher so the bound collection changes
                // on the UI thread; Invoke blocks until the clear is done.
                App.Current.Dispatcher.Invoke(delegate
                {
                    NavigationPoints.Clear();
                });
            }
            catch (Exception ex)
            {
                s_logger.Error("Error clearing breadcrumb list", ex);
            }
        }
        #endregion

        #region IDisposable Implement

        public void Dispose()
        {
        }

        #endregion

    }
}
