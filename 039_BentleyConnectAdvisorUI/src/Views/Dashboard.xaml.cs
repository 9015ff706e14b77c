/*
 * Checks, on a background thread, that the signed-in user has an access entry, builds the recorder
 * view model with read-only or read-write rights, then shows the data and hides the spinner on the
 * UI thread. Click and double-click handlers open modal windows. Create and edit dialogs get a
 * fresh edit view model that is disposed once the dialog returns. Preview windows are opened right
 * after the chosen items are placed in a shared cache property. Product-dependent actions first
 * require a selected product with a nonzero ID, and otherwise show an error popup.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Initializers;
using Bentley.Connect.Advisor.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for Dashboard.xaml
    /// </summary>
    public partial class Dashboard : Window
    {
        /// <summary>
        /// Assigned inside the task started by Window_Loaded and only made the DataContext once
        /// that task posts back to the dispatcher, so handlers reading SelectedProduct rely on that
        /// work having finished.
        /// </summary>
        public KMapRecorderViewModel ViewModel { get; set; }
        public EditKnowledgeMapViewModel EditViewModel { get; set; }
        /// <summary>
        /// Both hold the view model of the most recent dialog; each is disposed as soon as its
        /// modal dialog returns.
        /// </summary>
        public EditKnowledgeMapViewModel CreateViewModel { get; set; }

        private List<KnowledgeMapItem> items = new List<KnowledgeMapItem>();
        private List<KnowledgeMapItem> gridItems = new List<KnowledgeMapItem>();
        /// <summary>
        /// Holds the last preview window opened by any of the double-click or display-all handlers.
        /// </summary>
        private KMapMainWindow dashboard = null;
        private Application appInstance = Application.Current;
        /// <summary>
        /// Row last picked for editing, taken from the clicked button rather than the grid.
        /// </summary>
        KnowledgeMapItem edit_obj = null;

        /// <summary>
        /// Logger and ResourceProvider are initialized before any resource path is requested,
        /// because the spinner sources and the window icon are built from
        /// GetResourcesPathFromFileName.
        /// </summary>
        public Dashboard()
        {
            // Initialize Component.
            InitializeComponent();

            // Initialize logger.
            Logger.Initialize();

            // Initialize resources.
            ResourceProvider.Initialize();

            // Load loading spinner.
            spinner.Source = new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLoading));
            spinnerForGrid.Source = new Uri(ResourceProvider.GetResourcesPathFromFileName("loading.gif"));
            this.Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Configuration, user lookup and access lookup run off the UI thread so the spinner
            // keeps animating; every change to the window is posted back through a dispatcher.
            Task.Run(() =>
            {
                // Reinitialize CAConfigurationManager.
                if (!CAConfigurationManagerInitializer.Initialize())
                {
                    // A failed initialization is only logged; the rest of the startup still runs.
                    Logger.Info("CAConfigurationManager is not initialized.Please contact to system administrator.");
                }

                // Get ProductSettings service url by region code.
                var productServiceUrl = Utilities.GetProductSettingsServiceUrlByRegionCode("PROD");
                Utilities.GetLearnUrlByRegionCode("PROD");
                // Marks the shared session as running in recorder mode before any view model is
                // created.
                Globals.CASessionInformation.IsKMapRecorder = true;
                string access = "";
                Guid userId = getUserGuid();
				// getUserGuid returns Guid.Empty when the client is not logged in, which becomes
				// an empty string here and selects the log-in message branch.
				string UserGuid = userId == Guid.Empty ? string.Empty : userId.ToString();
                if (! string.IsNullOrEmpty(UserGuid))
                {
                    // An empty access string means the user has no rights, and the window is
                    // closed.
                    access = CacheProviderKMapRecorder.GetAccessList(UserGuid);
					if(string.IsNullOrEmpty(access))
					{
						MessageBox.Show("You dont have access to use this application.");
						// Close must run on the UI thread, so it is queued on the dispatcher
						// instead of being called from the task; the task itself carries on after
						// queueing it.
						Dispatcher.BeginInvoke(new Action(Close));
					}
                }
                else
                {
                    MessageBox.Show("Please log in into Connection Client.");
                    Dispatcher.BeginInvoke(new Action(Close));
                }

                // The Contains check keeps the key from being added a second time to the
                // application-wide resources.
                if (!appInstance.Resources.Contains("Telerik.Windows.Controls.Key"))
                {
                    appInstance.Resources.Add("Telerik.Windows.Controls.Key", "Telerik RadControls for WPF Support. Contoso Engineering Ltd.");
                }

                this.ViewModel = new KMapRecorderViewModel();
                // The access string is matched case-insensitively: "R" gives ReadOnly, "R,W" gives
                // Read_Write, and any other value, for example "W", leaves Access at the view
                // model's default.
                if(access.Equals("R", StringComparison.OrdinalIgnoreCase))
                {
                    ViewModel.Access = UserAccess.ReadOnly;
                }
                if (access.Equals("R,W", StringComparison.OrdinalIgnoreCase))
                {
                    // Only read-write users have their GUID stored in the session.
                    Globals.CASessionInformation.UserGuid = UserGuid;
                    ViewModel.Access = UserAccess.Read_Write;
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.DataContext = ViewModel;
                    Data.Visibility = System.Windows.Visibility.Visible;
                    this.Spinner.Visibility = System.Windows.Visibility.Collapsed;
                }));
            });
        }

        private void CreateKMap_Click(object sender, RoutedEventArgs e)
        {
            // A ProductID of 0 is treated as no product chosen.
            if(ViewModel.SelectedProduct.ProductID == 0)
            {
                var popup = new ShowError();
                popup.ResizeMode = ResizeMode.NoResize;
                popup.ShowDialog();
                return;
            }

            CreateViewModel = new EditKnowledgeMapViewModel(ViewModel.SelectedProduct.ProductID);
            var box = new CreateKnowledgeMap(CreateViewModel, "Create Knowledge Map");
            // The selected product is copied onto the new view model after the dialog is built and
            // before it is shown.
            CreateViewModel.SelectedProduct = ViewModel.SelectedProduct;
            box.DataContext = CreateViewModel;
            box.Owner = System.Windows.Window.GetWindow(this);
            box.ShowDialog();
            // Once the modal dialog closes, the owning window is shown again.
            box.Owner.Show();
            // Disposed only after ShowDialog returns, because the dialog uses this view model
            // while open.
            CreateViewModel.Dispose();
        }

        private void QAEdit_Button_Click(object sender, RoutedEventArgs e)
        {
            if (!(((FrameworkElement)sender).DataContext is KnowledgeMapItem))
            {
                return;
            }
            // The row comes from the clicked button's DataContext, not from the grid selection.
            edit_obj = ((FrameworkElement)sender).DataContext as KnowledgeMapItem;
            // The edit view model is built from the row itself, not from a product ID as in the
            // create path.
            EditViewModel = new EditKnowledgeMapViewModel(edit_obj);
            var box = new CreateKnowledgeMap(EditViewModel, "Edit Knowledge Map");
            box.Owner = System.Windows.Window.GetWindow(this);
            box.ShowDialog();
            EditViewModel.Dispose();
        }
        /// <summary>
        /// Same flow as QAEdit_Button_Click, used for rows of the production grid.
        /// </summary>
        private void ProdEdit_Button_Click(object sender, RoutedEventArgs e)
        {
            if (!(((FrameworkElement)sender).DataContext is KnowledgeMapItem))
            {
                return;
            }
            edit_obj = ((FrameworkElement)sender).DataContext as KnowledgeMapItem;
            EditViewModel = new EditKnowledgeMapViewModel(edit_obj);
            var box = new CreateKnowledgeMap(EditViewModel, "Edit Knowledge Map");
            box.Owner = System.Windows.Window.GetWindow(this);
            box.ShowDialog();
            EditViewModel.Dispose();
        }
        private void Delete_Button_Click(object sender, RoutedEventArgs e)
        {
            // The row to delete comes from the button's DataContext; only a Yes answer passes it
            // on to the view model.
            KnowledgeMapItem item = ((FrameworkElement)sender).DataContext as KnowledgeMapItem;
            MessageBoxResult result =MessageBox.Show("Are you sure?\nYou want to delete this KMap: "+item.Title, "Delete Confirmation", System.Windows.MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                ViewModel.DeleteButton_Click(item);
            }
        }
        private void ProdKMapItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on empty grid space leaves SelectedItem null, so nothing opens.
            if (ProdKMapItems.SelectedItem == null)
            {
                return;
            }
            // Set seleceted knowledge map for preview.
            CacheProviderKMapRecorder.GetSelectedKMapItems = new List<CommonItem>() { ProdKMapItems.SelectedItem as CommonItem };
            //Show knowlege map module.
            dashboard = new KMapMainWindow("Knowledge Map");
            // Setting Owner keeps the preview modal over this window.
            dashboard.Owner = System.Windows.Window.GetWindow(this);
            dashboard.ShowDialog();
        }
        private void QAKMapItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (QAKMapItems.SelectedItem == null)
            {
                return;
            }
            // Set seleceted knowledge map for preview.
            CacheProviderKMapRecorder.GetSelectedKMapItems = new List<CommonItem>() { QAKMapItems.SelectedItem as CommonItem };
            //Show knowlege map module
            dashboard = new KMapMainWindow("Knowledge Map");
            dashboard.Owner = System.Windows.Window.GetWindow(this);
            dashboard.ShowDialog();
        }

        private void DisplayAll_Click(object sender, RoutedEventArgs e)
        {
            // Same selected-product check as CreateKMap_Click before previewing every row.
            if (ViewModel.SelectedProduct.ProductID == 0)
            {
                var popup = new ShowError();
                popup.ResizeMode = ResizeMode.NoResize;
                popup.ShowDialog();
                return;
            }

            List<CommonItem> KnowledgeMapItems = new List<CommonItem>();
            // ToList takes a snapshot of the grid collection, so the cached list keeps the grid's
            // order and count at the moment of the click.
            foreach (var item in ViewModel.GridItems.ToList())
            {
                KnowledgeMapItems.Add(item as CommonItem);
            }
            // Set seleceted knowledge map for preview.
            CacheProviderKMapRecorder.GetSelectedKMapItems = KnowledgeMapItems;
            //Show knowlege map module.
            dashboard = new KMapMainWindow("Knowledge Map");
            dashboard.Owner = System.Windows.Window.GetWindow(this);
            dashboard.ShowDialog();
        }
        /// <summary>
        /// Same as DisplayAll_Click, but reads the QA grid and gives the preview a QA title.
        /// </summary>
        private void DisplayAllQAKmap_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedProduct.ProductID == 0)
            {
                var popup = new ShowError();
                popup.ResizeMode = ResizeMode.NoResize;
                popup.ShowDialog();
                return;
            }

            List<CommonItem> QAKnowledgeMapItems = new List<CommonItem>();
            foreach (var item in ViewModel.QAGridItems.ToList())
            {
                QAKnowledgeMapItems.Add(item as CommonItem);
            }
            // Set seleceted knowledge map for preview.
            CacheProviderKMapRecorder.GetSelectedKMapItems = QAKnowledgeMapItems;
            //Show knowlege map module.
            dashboard = new KMapMainWindow("QA Knowledge Map");
            dashboard.Owner = System.Windows.Window.GetWindow(this);
            dashboard.ShowDialog();
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // With no product chosen there is nothing to reload, so the error popup is shown
            // instead.
            if(ViewModel.SelectedProduct.ProductID == 0)
            {
                var popup = new ShowError();
                popup.ResizeMode = ResizeMode.NoResize;
                popup.ShowDialog();
                return;
            }
            // Reloading is left to the view model; the bound grids update from its collections.
            ViewModel.RefreshLists();
        }

        public static System.Guid getUserGuid()
        {
            // DoWithApi hands a connection client API to the lambda and returns its result: the
            // user's ID when logged in, Guid.Empty when not, and an exception from the client is
            // logged and thrown again.
            return ConnectAPI.DoWithApi<System.Guid>(connectionClientAPI =>
            {
                try
                {
                    if (connectionClientAPI.IsLoggedIn())
                    {
                        var userInfo = connectionClientAPI.GetUserInformation();
                        return userInfo.UserId;
                    }
                }
                catch (Exception ex)
                {
                    Logger.OperationError("to execute getUserGuid ()", ex);
                    throw ex;
                }
                return System.Guid.Empty;
            });
        }
    }
}
