/*
 * Shows the status of the licensed products and reloads them from its refresh command or when a
 * RefreshAllMessage arrives on the messenger. A reload runs on a background task under a
 * work-in-progress indication, then sets the main window's status text on the UI context. Products
 * come from ProductLoader unless server mode is active with an invalid access key, in which case
 * the current list is kept. ContactAdminVis turns visible when any loaded product reports the
 * expired-license status.
 */
using Bentley.Licensing.LicenseTool.Messages;
using Bentley.Licensing.LicenseTool.Properties;
using Bentley.Licensing.LicenseTool.Utils;
using Bentley.Licensing.LicenseTool.Utils.Model;
using Bentley.Licensing.LicenseTool.Utils.ModelLoaders;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    /// <summary>
    /// The view model for displaying the status of a list of products.
    /// </summary>
    public class ProductStatusViewModel : ViewModelBase
    {
        static ILog s_logger = LogManager.GetLogger<ProductStatusViewModel>();
        private ObservableCollection<Product> m_products;

        /// <summary>
        /// Gets or sets the products.
        /// </summary>
        public ObservableCollection<Product> Products
        {
            get { return m_products; }
            set
            {
                m_products = value;
                RaisePropertyChanged(() => Products);
            }
        }

        /// <summary>
        /// Collapsed until a load finds an expired product, and set back to collapsed when a later
        /// load finds none.
        /// </summary>
        public Visibility ContactAdminVis { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProductStatusViewModel()
        {
            InitCommands();
            // Don't display Contact License Admin row by default
            ContactAdminVis = Visibility.Collapsed;
        }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitCommands()
        {
            // Registered with this instance as recipient, so every RefreshAllMessage sent on the
            // messenger triggers a reload.
            MessengerInstance.Register<RefreshAllMessage>(this, OnRefreshProducts);
            CommandRefresh = new RelayCommand(OnRefreshProducts);
        }

        /// <summary>
        /// Gets the refresh button command.
        /// </summary>
        public RelayCommand CommandRefresh { get; private set; }

        /// <summary>
        /// Called when [refresh licenses].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void OnRefreshProducts(RefreshAllMessage msg)
        {
            OnRefreshProducts();
        }

        /// <summary>
        /// Called when [refresh licenses].
        /// </summary>
        private void OnRefreshProducts()
        {
            s_logger.TraceFormat("{0} started.", MethodBase.GetCurrentMethod().Name);

            // The continuation below shows this text whatever the outcome of the task, because
            // ContinueWith runs by default whether or not the task faulted.
            string result = Resources.ProductStatus_Refresh_Success;

            Task.Factory.StartNew(() =>
            {
                // The indication is disposed when LoadProducts returns, which happens as soon as
                // it has queued its own task, not when the products arrive.
                using (new WorkInProgressIndication(Resources.ProductStatus_Refresh_Working))
                {
                    LoadProducts();
                }
            })
                .ContinueWith((t) =>
                {
                    // FromCurrentSynchronizationContext is evaluated on the calling thread, so
                    // this update runs on the UI thread when the refresh is started from there.
                    ServiceLocator.Current.GetInstance<MainWindowViewModel>().StatusText = result;
                }
                , TaskScheduler.FromCurrentSynchronizationContext()
            );
        }

        private void LoadProducts()
        {
            Task.Factory.StartNew(() =>
            {
                if (!CommonResources.ServerModeWithInvalidAccessKey())
                {
                    try
                    {
                        var loader = new ProductLoader();
                        var productList = loader.LoadProductData().ToList<Product>();
                        // Compared with the localized resource text, so it matches only
                        // descriptions produced from the same resources.
                        ContactAdminVis = productList.Any(x => x.StatusDescription == Resources.ProductStatus_LicenseExpired) ? Visibility.Visible : Visibility.Collapsed;
                        // Replaces the whole collection instead of editing it, so the Products
                        // setter raises change notification.
                        Dispatcher.CurrentDispatcher.Invoke(() => Products = new ObservableCollection<Product>(productList));
                    }
                    catch (Exception ex)
                    {
                        s_logger.Error("Failed to load products.\n" + ex.ToString());
                        // Load failures are logged and shown in a message box through the
                        // application dispatcher; Products keeps its previous contents.
                        Application.Current.Dispatcher.Invoke(() =>
                            MessageBox.Show(Application.Current.MainWindow, Resources.ProductStatus_Error, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Hand)
                        );
                    }
                }
            });
        }
    }
}
