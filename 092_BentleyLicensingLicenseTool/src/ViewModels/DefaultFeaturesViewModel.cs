/*
 * Presents a licensing tool page where the signed-in user sees the products in their contract,
 * sees which feature level of each is the default, and picks a new default. The constructor and
 * the refresh command both load products through ServiceClientAPI, which marks defaults and
 * checked-out items, and then fetch the user name. Two lists, CheckedOutProducts and
 * DefaultProducts, are filled during a load and read by later steps of that load, so they must be
 * cleared before any reload. Choosing a new default updates the list at once and then sends the
 * choice to the license service on a background task.
 */
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.Client.API.V1.Interface;
using Bentley.Licensing.LicenseTool.Properties;
using Bentley.Licensing.ServiceUI;
using Bentley.Licensing.ServiceUI.ViewModel;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    public class DefaultFeaturesViewModel : ViewModelBase
    {
        private ILog s_logger = LogManager.GetLogger<DefaultFeaturesViewModel>();
        private TaskFactory uiFactory;
        private string m_userName;
        private bool m_isLoggedIn;
        private bool m_CanSelect;
        private int m_ProductCount;
        private ObservableCollection<ProductViewModel> m_products = new ObservableCollection<ProductViewModel>();
        private ProductViewModel _selectedProduct;

        private string _notLoggedInText = Resources.Main_Loading;

        /// <summary>
        /// Names of products found to have a license checked out; a product whose name is here is
        /// skipped by FindDefaultProduct and later flagged as checked out unless it is the default
        /// itself.
        /// </summary>
        public List<string> CheckedOutProducts = new List<string>();
        /// <summary>
        /// Holds at most one entry per product name: FindDefaultProduct removes any earlier entry
        /// with the same name before it adds a checked-out product, and adds a matching product
        /// only when no entry with that name exists yet.
        /// </summary>
        public List<ProductViewModel> DefaultProducts = new List<ProductViewModel>();

        public RelayCommand<object> MarkDefaultCommand { get; private set; }
        /// <summary>
        /// Returns true for every parameter, so the command is enabled even with no selection;
        /// OnMarkDefaultCommand does nothing when SelectedProduct is null.
        /// </summary>
        public bool CanMarkDefaultCommandExecute(object parameter)
        {
            return true;
        }

        private void OnMarkDefaultCommand(object parameter)
        {
            // With a selection, a checked-out product is refused with an error box, a product with
            // non-zero Quantity becomes the default right away, and a zero-quantity product needs
            // the user to confirm in a warning dialog first.
            if (null != SelectedProduct)
            {
                if (SelectedProduct.IsCheckedOut)
                {
                    MessageBox.Show(Application.Current.MainWindow, Resources.DefaultFeatures_ProductCheckedOut, Resources.LogLevel_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                if (SelectedProduct.Quantity != 0)
                {
                    SetDefault(SelectedProduct, true);
                    return;
                }

                // Show this message only if quantity is zero
                var msg = new UIManager();
                // The dialog closes on its own after ten minutes and also offers a link to the
                // administrators list; only an Ok result goes on to SetDefault.
                var res = msg.ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, SelectedProduct.DisplayFeatureString, Resources.LogLevel_Warning,
                    Resources.DefaultFeatures_FeatureLevelSelection, TimeSpan.FromMinutes(10),
                    Resources.Yes, Resources.No,
                    Resources.Administrators, URLManager.GetUrl("ConnectPortalAdminList", "https://admin-portal.example/?showAdmin=true", UrlCache.GetBUDDIRegionCode()));

                if (res == DialogSelection.Ok)
                {
                    SetDefault(SelectedProduct, true);
                }
            }
        }

        public RelayCommand<object> RefreshCommand { get; private set; }
        private void OnRefreshCommand(object parameter)
        {
            // The lists must be emptied before reloading, because FindDefaultProduct skips any
            // product whose name is still in CheckedOutProducts and will not mark a default for a
            // name still in DefaultProducts.
            Products.Clear();
            CheckedOutProducts.Clear();
            DefaultProducts.Clear();

            ProductCount = 0;
            LoadProductsFromServer();
            GetUserName();
            // SelectedProduct is left as it was, so CanSelect only becomes true again once the
            // selection changes to a different object.
            CanSelect = false;
        }

        public RelayCommand<object> CommandSignIn { get; private set; }
        private void OnSignInCommand(object parameter)
        {
            // Do signin here
            try
            {
                using (var cc = new CCLicenseClient())
                {
                    // Starts the connection client when it is not running, because the login
                    // window is shown through it.
                    if (!cc.IsRunning())
                    {
                        cc.StartConnectionClient();
                    }

                    // Passes the main window handle, which is IntPtr.Zero when there is no main
                    // window.
                    cc.ShowLoginWindow(GetWindowPtr(), false);
                }

                // Now that we sign in retreive the username
                GetUserName();
            }
            catch (Exception ex)
            {
                s_logger.Error("Error displaying CC sign in window " + ex.ToString());
            }
        }

        /// <summary>
        /// Retrieve the username from the Authentication API if we are signed in, otherwise display that we aren't signed in.
        /// </summary>
        private void GetUserName()
        {
            using (var licenseServiceClientAPI = new ServiceClientAPI())
            {
                try
                {
                    // NotLoggedInText gets the same value in both branches; IsLoggedIn is what
                    // tells the two outcomes apart, and Username keeps its old value when the call
                    // throws.
                    NotLoggedInText = Resources.Main_NotLoggedIn;
                    Username = licenseServiceClientAPI.GetCurrentUserName();
                    IsLoggedIn = true;
                }
                catch (Exception ex)
                {
                    s_logger.Error("Error retrieving username:\n" + ex.ToString());
                    NotLoggedInText = Resources.Main_NotLoggedIn;
                    IsLoggedIn = false;
                }
            }
        }

        /// <summary>
        /// Gets the IntPtr of the MainWindow.  Note this may not work if we ever have more than one window.
        /// </summary>
        internal IntPtr GetWindowPtr()
        {
            var window = Window.GetWindow(Application.Current.MainWindow);
            // Returns IntPtr.Zero when no window can be found for the application's main window.
            if (window == null)
            {
                return IntPtr.Zero;
            }

            WindowInteropHelper helper = new WindowInteropHelper(window);
            return helper.Handle;
        }

        public string Username
        {
            get
            {
                return m_userName;
            }
            set
            {
                m_userName = value;
                RaisePropertyChanged(() => Username);
            }
        }
        public bool IsLoggedIn
        {
            get
            {
                return m_isLoggedIn;
            }
            set
            {
                m_isLoggedIn = value;
                RaisePropertyChanged(() => IsLoggedIn);
            }
        }
        // This is used to keep track of if the used has a product selected in the listbox or not.
        public bool CanSelect
        {
            get
            {
                return m_CanSelect;
            }
            set
            {
                m_CanSelect = value;
                RaisePropertyChanged(() => CanSelect);
            }
        }

        // This is the number of products contained in the user's contract.
        public int ProductCount
        {
            get
            {
                return m_ProductCount;
            }
            set
            {
                m_ProductCount = value;
                RaisePropertyChanged(() => ProductCount);
            }
        }

        public ObservableCollection<ProductViewModel> Products
        {
            get { return m_products; }
            private set
            {
                m_products = value;
                RaisePropertyChanged(() => Products);
            }
        }

        public ProductViewModel SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                if (_selectedProduct != value)
                {
                    _selectedProduct = value;
                    // Set to true on any change of selection, including a change back to null.
                    CanSelect = true; // indicates that we have select something in the listbox
                    RaisePropertyChanged(() => SelectedProduct);
                }
            }
        }

        /// <summary>
        /// Keeps track of if the user is signed in or not.  If the user isn't this will be displayed to be "Not Logged In" or if they are it will be the username
        /// that is returned from Authentication API's IIMSWrapper_GetUserName
        /// </summary>
        public string NotLoggedInText
        {
            get
            {
                return _notLoggedInText;
            }
            set
            {
                if (_notLoggedInText != value)
                {
                    _notLoggedInText = value;
                    RaisePropertyChanged(() => NotLoggedInText);
                }
            }
        }

        public DefaultFeaturesViewModel()
        {
            // Captures the scheduler of the thread that creates the view model.
            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());

            // Default Features
            MarkDefaultCommand = new RelayCommand<object>(OnMarkDefaultCommand, CanMarkDefaultCommandExecute);

            // This is the CC Sign in window
            CommandSignIn = new RelayCommand<object>(OnSignInCommand);

            RefreshCommand = new RelayCommand<object>(OnRefreshCommand);

            // Prepopulate Products from CC and IMS
            LoadProductsFromServer();

            // Get Username from IIMS
            GetUserName();
            // The backing field already starts as null, so this assignment changes nothing and
            // CanSelect stays false.
            SelectedProduct = null;
        }

        /// <summary>
        /// Retrieve the products from CC
        /// </summary>
        private void LoadProductsFromServer()
        {
            using (ServiceClientAPI client = new ServiceClientAPI())
            {
                // Get all the products
                List<ContractProductInfo> contractProducts;

                try
                {
                    s_logger.Trace("Loading products in users contract");
                    contractProducts = client.GetUserContractInformation().Products;
                    contractProducts.ForEach((cpi) =>
                    {
                        ProductViewModel pvm = new ProductViewModel(cpi);
                        // Only products with a non-empty FeatureString that the client reports as
                        // IsHHProduct are shown; every other contract product is dropped.
                        if (!string.IsNullOrEmpty(pvm.FeatureString) && client.IsHHProduct(pvm.Id))
                        {
                            pvm.Type = client.GetLicenseType(pvm.Id, "1.2.3.4", pvm.FeatureString).ToString();

                            // Must run before the second pass below, which reads the
                            // CheckedOutProducts and IsSelectedDefault values this call sets.
                            FindDefaultProduct(pvm, client);
                            Products.Add(pvm);
                        }
                    });
                    Products.ForEach((pvm) =>
                    {
                        // Flags the other feature levels of a product whose checked-out level is
                        // the default. For example, levels A and B share a name, and A is checked
                        // out, so A becomes the default and B is marked IsCheckedOut, which blocks
                        // it in OnMarkDefaultCommand.
                        if (CheckedOutProducts.Contains(pvm.Name) && !pvm.IsSelectedDefault)
                        {
                            pvm.IsCheckedOut = true;
                        }
                    });
                    ProductCount = Products.Count();
                }
                catch (Exception ex)
                {
                    // Any failure stops the load; products already added stay in the list, and
                    // ProductCount keeps its previous value.
                    s_logger.Error($"Error importing policy file: {ex.PrintAllExceptions()}");
                    return;
                }
            }
        }

        private void FindDefaultProduct(ProductViewModel pvm, ServiceClientAPI client)
        {
            // Once one entry with this name is known to be checked out, later entries with the
            // same name are neither checked nor marked.
            if (CheckedOutProducts.Contains(pvm.Name))
                return;

            // A checked-out product takes priority over a default from the server: it replaces any
            // earlier default with the same name and records its name as checked out.
            if (GetIsCheckedOut(pvm, client))
            {
                // Move products around if it has been checked out
                int index = DefaultProducts.FindIndex(item => item.Name == pvm.Name);
                if (index >= 0)
                {
                    DefaultProducts[index].IsSelectedDefault = false;
                    DefaultProducts.Remove(DefaultProducts[index]);
                }
                pvm.IsSelectedDefault = true;
                CheckedOutProducts.Add(pvm.Name);
                DefaultProducts.Add(pvm);
            }
            else if (!DefaultProducts.Any(p => p.Name == pvm.Name) && string.Compare(pvm.FeatureString, GetDefaultFromServer(pvm.Id, client), StringComparison.OrdinalIgnoreCase) == 0)
            {
                pvm.IsSelectedDefault = true;
                DefaultProducts.Add(pvm);
            }
        }

        private bool GetIsCheckedOut(ProductViewModel pvm, ServiceClientAPI client)
        {
            // Builds a Product with a fixed Version value and asks the client whether a license
            // for it is checked out.
            Product p = new Product()
            {
                FeatureString = pvm.FeatureString,
                Id = pvm.Id,
                Name = pvm.Name,
                Version = "1.2.3.4"
            };

            if (client.IsCheckedOutLicense(p, ""))
                return true;

            return false;
        }

        /// <summary>
        /// Sets the default level on license service.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        /// <param name="featureString">The FeatureString.</param>
        private void SetDefaultOnServer(int productId, string featureString)
        {
            using (var client = new ServiceClientAPI())
            {
                try
                {
                    s_logger.Debug("Sending SetFeatureLevelString[{0}] = {1}", productId, featureString);
                    // An empty feature string is sent as the word "empty", and anything else is
                    // sent in lower case, so "ABC" goes to the service as "abc";
                    // GetDefaultFromServer turns "empty" back into an empty string.
                    var f = (string.IsNullOrEmpty(featureString)) ? "empty" : featureString.ToLowerInvariant();
                    client.SetFeatureLevelString((int)productId, f);
                }
                catch (Exception ex)
                {
                    // Failures are only logged, so the list on screen may show a default the
                    // service did not store.
                    s_logger.Error("Error Setting default feature string in license service SetDefautlFeatureString({0},'{1}') - {2}", productId, featureString, ex.PrintAllExceptions());
                }
            }
        }

        private string GetDefaultFromServer(int productId, ServiceClientAPI client)
        {
            try
            {
                var featureString = client.GetFeatureLevelString((int)productId, false);
                s_logger.Debug("GetFeatureLevelString({0}) = '{1}'", productId, featureString);
                // The comparison ignores case, so "EMPTY" also gives string.Empty.
                return (0 == string.Compare(featureString, "empty", true)) ? string.Empty : featureString;
            }
            catch (Exception ex)
            {
                s_logger.Error("Error getting default feature string in license service SetDefautlFeatureString({0}) - {1}", productId, ex.PrintAllExceptions());
            }
            // Null means the call failed; an empty string means the service has no default for
            // this product.
            return null;
        }

        private void ClearDefaultFeatureStringOnServer(int productId)
        {
            using (var client = new ServiceClientAPI())
            {
                try
                {
                    // Failures are logged and not rethrown to the caller.
                    client.ClearDefaultFeatureString((int)productId);
                    s_logger.Debug("ClearDefaultFeatureString({0})", productId);
                }
                catch (Exception ex)
                {
                    s_logger.Error("Error clearing default feature string in license service ClearDefaultFeatureString({0}) - {1}", productId, ex.PrintAllExceptions());
                }
            }
        }


        /// <summary>
        /// Sets the default.
        /// </summary>
        /// <param name="pvm">The product.</param>
        private void SetDefault(ProductViewModel pvm, bool markOnServer = false)
        {
            // Update the user interface
            Products.Where(p => p.Id == pvm.Id).ForEach((p) =>
            {
                // Every product with the same Id is updated: each whose FeatureString matches the
                // chosen one without regard to case becomes the default, and the rest are cleared.
                p.IsSelectedDefault = (0 == string.Compare(p.FeatureString, pvm.FeatureString, true));
            });

            if (!markOnServer)
                return;

            // The server call runs on a background task and is not awaited, so the method returns
            // before the service has stored the value.
            Task.Factory.StartNew(() => { SetDefaultOnServer(pvm.Id, pvm.FeatureString); });
        }
    }
}
