/*
 * Backs a WPF screen for reserving product licenses for a chosen number of days and for releasing
 * existing reservations, exposing bindable collections, selections and relay commands.
 * Construction reuses or starts a shared connection client, loads structural child products on the
 * calling thread, then loads available products and the user's checkouts on background tasks.
 * Selecting a product fetches its versions, preselects the last-run version and sets the date
 * bounds, which OnReserveLicense turns into a day count for the checkout call. Check-in results
 * are matched on their returned text; not-found and connectivity failures can fall back to a
 * local-only check-in after the user confirms. Successful checkouts and completed check-ins reload
 * the checkouts list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.LicenseTool.Utils;
using Bentley.Licensing.LicenseTool.Utils.Model;
using Bentley.Licensing.LicenseTool.Utils.ModelLoaders;
using Bentley.Licensing.ServiceUI;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Bentley.Licensing.LicenseTool.Messages;
using Bentley.Licensing.LicenseTool.Properties;
using Bentley.Licensing.LicenseTool.Views;
using Bentley.Licensing.ServiceUI.ViewModel;
using Common.Logging;
using Application = System.Windows.Application;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    public class ReserveLicenseViewModel : ViewModelBase
    {
        /// <summary>
        /// Product id whose reservation goes to the structural dialog in OnReserveLicense instead
        /// of a direct checkout call, and which is refused while any current reservation name
        /// matches a structural product.
        /// </summary>
        private static readonly int SEL_Product_Id = 1602;
        /// <summary>
        /// Event id that ClientOnCcEvents compares against incoming client events; a match reloads
        /// the available products.
        /// </summary>
        private const int CCEventLoggedIn = 3;
        private static ILog s_logger = LogManager.GetLogger<ReserveLicenseViewModel>();
        /// <summary>
        /// Filled once by LoadSELProducts, then handed by reference to the structural checkout view
        /// and used to detect structural products that are already reserved.
        /// </summary>
        private ObservableCollection<StructuralProduct> _structuralProducts = new ObservableCollection<StructuralProduct>();

        public ObservableCollection<StructuralProduct> StructuralProducts
        {
            get { return _structuralProducts; }
            set
            {
                _structuralProducts = value;
                RaisePropertyChanged(() => StructuralProducts);
            }
        }
        /// <summary>
        /// Static, so every instance of this view model shares one connection client; initCommands
        /// creates it only while the field is still null.
        /// </summary>
        private static CCLicenseClient _client;

        // Controls the data context of the expiration date picker
        private bool _expirationDateEnabled;

        // Dates
        private DateTime m_selectedReserveDate = DateTime.MinValue;

        /// <summary>
        /// Becomes true whenever SelectedReserveDate is given a value other than DateTime.MinValue;
        /// a change notification is raised only when the value actually flips.
        /// </summary>
        public bool ExpirationDateEnabled
        {
            get
            {
                return _expirationDateEnabled;
            }
            set
            {
                if (_expirationDateEnabled != value)
                {
                    _expirationDateEnabled = value;
                    RaisePropertyChanged(() => ExpirationDateEnabled);
                }
            }
        }

        /// <summary>
        /// Reservation end date bound to the picker; the SelectedProduct setter sets it to the
        /// earlier of the product's maximum checkout date and one year from today, and
        /// OnReserveLicense converts it to a whole number of days.
        /// </summary>
        public DateTime SelectedReserveDate
        {
            get
            {
                // DateTime.MinValue marks a date not yet chosen; the first read then falls back to
                // ReserveMaxDate, so the result depends on whether a product has already set that
                // bound.
                if (DateTime.MinValue == m_selectedReserveDate)
                {
                    m_selectedReserveDate = ReserveMaxDate.AdjustToEndOfDay();
                }
                return m_selectedReserveDate;
            }
            set
            {
                // The stored value always passes through AdjustToEndOfDay, while the enable flag
                // below is computed from the raw value that was assigned.
                m_selectedReserveDate = value.AdjustToEndOfDay();
                ExpirationDateEnabled = value != DateTime.MinValue;
                RaisePropertyChanged(() => SelectedReserveDate);
            }
        }

        /// <summary>
        /// Computed once when the instance is created, as the current local time plus two days
        /// including the time of day; nothing in this class updates it afterwards.
        /// </summary>
        private DateTime m_reserveMinDate = DateTime.Now.AddDays(2);

        public DateTime ReserveMinDate
        {
            get
            {
                return m_reserveMinDate;
            }
            set
            {
                m_reserveMinDate = value;
                RaisePropertyChanged(() => ReserveMinDate);
            }
        }

        /// <summary>
        /// Stays DateTime.MinValue until a product is selected, when the SelectedProduct setter
        /// copies that product's CheckoutMaxDate here.
        /// </summary>
        private DateTime m_reserveMaxDate = DateTime.MinValue;
        public DateTime ReserveMaxDate
        {
            get
            {
                return m_reserveMaxDate;
            }
            set
            {
                m_reserveMaxDate = value;
                RaisePropertyChanged(() => ReserveMaxDate);
            }
        }

        /// <summary>
        /// Reservation row chosen by the user; OnReleaseLicense acts on it only while it is still
        /// contained in ReservedProducts, and clears it once a check-in attempt has finished.
        /// </summary>
        private CheckOut _selectedReserved;

        // Checkouts
        public CheckOut SelectedReserved
        {
            get
            {
                return _selectedReserved;
            }
            set
            {
                if (_selectedReserved != value)
                {
                    _selectedReserved = value;
                    RaisePropertyChanged(() => SelectedReserved);
                }
            }
        }

        private AvailableProduct _selectedProduct;
        /// <summary>
        /// Choosing a different product resets the version state, refetches versions and the
        /// last-run version, and recomputes the date bounds; assigning the same instance does
        /// nothing at all.
        /// </summary>
        public AvailableProduct SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                if (_selectedProduct != value)
                {
                    _selectedProduct = value;
                    // Clearing the old list and dropping the old selection first keeps versions of
                    // the previous product from staying selectable when the fetch below is
                    // skipped.
                    if (null != AvailableProductVersions)
                    {
                        AvailableProductVersions.Clear();
                    }
                    if (null != SelectedProductVersion)
                    {
                        SelectedProductVersion = null;
                    }

                    // Order matters: FetchLastRanVersion picks its selection out of
                    // AvailableProductVersions, so that list must be rebuilt first.
                    FetchAvailableVersions();
                    FetchLastRanVersion();

                    // The upper bound is set before the selected date. The default date is capped
                    // at one year: with a maximum two years away it becomes today plus one year,
                    // with a maximum thirty days away it becomes that maximum.
                    ReserveMaxDate = _selectedProduct.CheckoutMaxDate;
                    SelectedReserveDate = new DateTime(Math.Min(_selectedProduct.CheckoutMaxDate.Ticks, DateTime.Today.AddYears(1).Ticks));

                    RaisePropertyChanged(() => SelectedProduct);
                }
            }
        }

        private ObservableCollection<string> m_availableProductVersions;
        public ObservableCollection<string> AvailableProductVersions
        {
            get { return m_availableProductVersions; }
            set
            {
                if (m_availableProductVersions != value)
                {
                    m_availableProductVersions = value;
                    RaisePropertyChanged(() => AvailableProductVersions);
                }
            }
        }

        private bool m_showAllCheckouts;
        /// <summary>
        /// Every assignment, even of the current value, starts a new checkouts load; LoadCheckouts
        /// passes the negation of this flag to GetCheckoutsForUser.
        /// </summary>
        public bool ShowAllCheckouts
        {
            get { return m_showAllCheckouts; }
            set
            {
                m_showAllCheckouts = value;
                LoadCheckouts();
                RaisePropertyChanged(() => ShowAllCheckouts);
            }
        }

        /// <summary>
        /// Write-only entry point for a version typed into the version box. The text is added and
        /// selected only when it is non-empty, not already present by exact string match, and
        /// accepted by VersionNumberValidationRule, so '10.2' and '10.2.0' can become separate
        /// entries if the rule accepts both.
        /// </summary>
        public string NewItem
        {
            set
            {
                if (!string.IsNullOrEmpty(value) &&
                    !AvailableProductVersions.Contains(value) &&
                    new VersionNumberValidationRule().Validate(value, System.Globalization.CultureInfo.CurrentCulture) == ValidationResult.ValidResult)
                {
                    AvailableProductVersions.Add(value);
                    SelectedProductVersion = value;
                }
            }
        }

        private string m_selectedProductVersion;
        /// <summary>
        /// Set by FetchLastRanVersion, NewItem or the UI; whatever entry ends up selected must
        /// still pass VersionNumberValidationRule in OnReserveLicense before it reaches the
        /// checkout call.
        /// </summary>
        public string SelectedProductVersion
        {
            get
            {
                return m_selectedProductVersion;
            }
            set
            {
                if (m_selectedProductVersion != value)
                {
                    m_selectedProductVersion = value;
                    RaisePropertyChanged(() => SelectedProductVersion);
                }
            }
        }

        private ObservableCollection<CheckOut> _reservedProducts = new ObservableCollection<CheckOut>();
        /// <summary>
        /// LoadCheckouts always assigns a freshly built collection, so every reload raises a change
        /// notification; reassigning the same instance raises none.
        /// </summary>
        public ObservableCollection<CheckOut> ReservedProducts
        {
            get { return _reservedProducts; }
            set
            {
                if (!Equals(_reservedProducts, value))
                {
                    _reservedProducts = value;
                    RaisePropertyChanged(() => ReservedProducts);
                }
            }
        }

        private ObservableCollection<AvailableProduct> _availableProducts = new ObservableCollection<AvailableProduct>();
        /// <summary>
        /// Replaced by LoadAvailableProducts with a fresh collection on every load;
        /// OnReserveLicense requires the selected product to be contained in the current instance.
        /// </summary>
        public ObservableCollection<AvailableProduct> AvailableProducts
        {
            get { return _availableProducts; }
            set
            {
                if (!Equals(_availableProducts, value))
                {
                    _availableProducts = value;
                    RaisePropertyChanged(() => AvailableProducts);
                }
            }
        }

        private string m_filter;
        public string Filter
        {
            get
            {
                return m_filter;
            }
            set
            {
                m_filter = value;
                RaisePropertyChanged(() => Filter);
            }
        }

        private bool _isLoading;
        /// <summary>
        /// Busy flag shared by both background loaders; each sets it true when starting and false
        /// in its finally block, and a notification is raised only on an actual change.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (value != _isLoading)
                {
                    _isLoading = value;
                    RaisePropertyChanged(() => IsLoading);
                }
            }
        }

        /// <summary>
        /// Order of setup: the messenger registration lets other parts of the UI request a checkout
        /// refresh, commands and client wiring come next, structural products load on the calling
        /// thread, and the product and checkout loads start last on background tasks.
        /// </summary>
        public ReserveLicenseViewModel()
        {
            IsLoading = false;
            MessengerInstance.Register<RefreshCheckoutsMessage>(this, OnRefresh);
            this.initCommands();
            this.InitProducts();
            LoadAvailableProducts();
        }

        private void InitProducts()
        {
            LoadSELProducts();
        }

        /// <summary>
        /// Commands are created before the client work so they exist even if creating, starting or
        /// subscribing to the connection client throws; such failures are only logged as warnings.
        /// </summary>
        private void initCommands()
        {
            CommandRefresh = new RelayCommand(OnRefresh);
            CommandReleaseLicense = new RelayCommand(OnReleaseLicense);
            CommandReserveLicense = new RelayCommand(OnReserveLicense);
            CommandRefreshAvailableProducts = new RelayCommand(OnRefreshAvailableProducts);
            try
            {
                // Created once per process through the static field; later instances reuse it and
                // start it again only when IsRunning reports it is not running.
                if (null == _client)
                {
                    _client = new CCLicenseClient();
                }

                if (!_client.IsRunning())
                {
                    _client.StartConnectionClient();
                }

                // Repeated for each constructed instance, and each instance adds its own handler
                // to the shared static client.
                _client.SubscribeToEventNotifications();
                _client.CCEvents += ClientOnCcEvents;
            }
            catch (Exception e)
            {
                s_logger.Warn($"Unable to subscribe to CC events: {e}");
            }
        }

        public RelayCommand CommandReleaseLicense { get; private set; }
        public RelayCommand CommandReserveLicense { get; private set; }
        public RelayCommand CommandRefreshAvailableProducts { get; private set; }
        public RelayCommand CommandRefresh { get; private set; }
        /// <summary>
        /// Messenger callback for RefreshCheckoutsMessage; the message content is ignored and the
        /// checkouts are simply reloaded.
        /// </summary>
        private void OnRefresh(RefreshCheckoutsMessage msg)
        {
            OnRefresh();
        }

        private void OnRefresh()
        {
            LoadCheckouts();
        }

        private void OnRefreshAvailableProducts()
        {
            LoadAvailableProducts();
        }

        /// <summary>
        /// Checks in the selected reservation. The service first reports which products share its
        /// policy: a null list means failure, more than one entry hands off to MultiCheckIn, and
        /// otherwise the product is checked in here, with the returned text choosing between
        /// success, a local-only fallback and an error dialog.
        /// </summary>
        private void OnReleaseLicense()
        {
            // Yes/No error dialog; Yes opens the administrator list address that URLManager
            // resolves for the current region code, falling back to the fixed address given.
            void DisplayCheckinError()
            {
                var dialogResult = System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.UnableToCheckin, Resources.Error, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Hand);
                if (System.Windows.MessageBoxResult.Yes == dialogResult)
                {
                    Process.Start(URLManager.GetUrl("ConnectPortalAdminList", "https://connect.example/?showAdmin=true", UrlCache.GetBUDDIRegionCode()));
                }
            }

            try
            {
                // A null selection, or one no longer contained in the current collection, is
                // ignored without any message.
                if (SelectedReserved != null && ReservedProducts.Contains(SelectedReserved))
                {
                    s_logger.Info($"Checking in product ID {SelectedReserved?.Id}");
                    using (var api = new ServiceClientAPI())
                    {
                        var productList = api.GetProductsForMultipleCheckIn(SelectedReserved.Id, SelectedReserved.Version, SelectedReserved.FeatureString, SelectedReserved.PolicyJwt);

                        // No valid policy file was found; the selection and list are left
                        // untouched and no reload happens.
                        if (productList == null)
                        {
                            s_logger.Warn("Check in of " + SelectedReserved.Id + " failed. Valid policy file was not found.");
                            DisplayCheckinError();
                            return;
                        }

                        // MultiCheckIn clears the selection and reloads checkouts on its own, so
                        // this path returns before the shared cleanup below.
                        if (productList.Count > 1)
                        {
                            this.MultiCheckIn(api, productList, SelectedReserved.PolicyJwt);
                            return;
                        }

                        // Single-product check-in passes the practitioner details and policy token
                        // of the selected row.
                        var result = api.CheckInLicenseWithFullResult(SelectedReserved.Id, SelectedReserved.Version, SelectedReserved.FeatureString, SelectedReserved.CappedPractitioner, SelectedReserved.PractitionerId, SelectedReserved.PolicyJwt);
                        // Only SUCCESS is matched exactly; the other branches test substrings, so
                        // their order decides which dialog appears when a message contains both
                        // NotFound and Internet Issues.
                        if (result.Equals("SUCCESS"))
                        {
                            api.AddToRecentlyCheckedIn(SelectedReserved.Id);
                            ReservedProducts.Remove(SelectedReserved);
                        }
                        else if (result.Contains("NotFound") || result.Contains("Not Found"))
                        {
                            s_logger.Error("Check in of " + SelectedReserved.Id + " failed. Checkout not found, likely an organization change between check out/in");
                            // The license is released on this machine only after the user confirms
                            // with OK; any other choice returns, leaving the selection and list
                            // unchanged and skipping the reload.
                            var checkInResult = new UIManager().ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, Resources.Main_Title, Resources.Error, Resources.LocalCheckIn, TimeSpan.FromMinutes(10), Bentley.Licensing.ServiceUI.Properties.Resources.ServiceUI_OK, Resources.Options_Cancel, Resources.Administrators, URLManager.GetUrl("ConnectPortalAdminList", "https://connect.example/?showAdmin=true", UrlCache.GetBUDDIRegionCode()), false);
                            if (checkInResult != DialogSelection.Ok)
                            {
                                s_logger.Info("User refused local check in after check in failure (NotFound)");
                                return;
                            }

                            s_logger.Info($"Checking in product {SelectedReserved.Id} locally only");
                            api.CheckInLicenseLocal(SelectedReserved.Id, SelectedReserved.Version, SelectedReserved.FeatureString, SelectedReserved.PolicyJwt);
                            ReservedProducts.Remove(SelectedReserved);
                        }
                        else if (result.Contains("Internet Issues"))
                        {
                            s_logger.Error("Check in of " + SelectedReserved.Id + " failed. Could not connect to Webportal.");
                            // Same confirm-then-local-only flow as the not-found branch, shown
                            // with the offline message text.
                            var checkInResult = new UIManager().ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, Resources.Main_Title, Resources.Error, Resources.LocalCheckIn_Offline, TimeSpan.FromMinutes(10), Bentley.Licensing.ServiceUI.Properties.Resources.ServiceUI_OK, Resources.Options_Cancel, Resources.Administrators, URLManager.GetUrl("ConnectPortalAdminList", "https://connect.example/?showAdmin=true", UrlCache.GetBUDDIRegionCode()), false);
                            if (checkInResult != DialogSelection.Ok)
                            {
                                s_logger.Info("User refused local check in after check in failure (Internet Issues)");
                                return;
                            }

                            s_logger.Info($"Checking in product {SelectedReserved.Id} locally only");
                            api.CheckInLicenseLocal(SelectedReserved.Id, SelectedReserved.Version, SelectedReserved.FeatureString, SelectedReserved.PolicyJwt);
                            ReservedProducts.Remove(SelectedReserved);
                        }
                        else
                        {
                            s_logger.Error("Check in of " + SelectedReserved.Id + " failed. Result message : " + result);
                            DisplayCheckinError();
                        }

                        // No product selected since it is no longer checked out
                        SelectedReserved = null;
                        // Reached after success, a confirmed local check-in or an unrecognized
                        // failure; the reload brings the list back in line with the service in
                        // each case.
                        LoadCheckouts();
                    }
                }
            }
            // Adding error message instead or crash for now
            catch (Exception e)
            {
                // Any exception from the service calls or dialogs is shown as its full text
                // instead of escaping the command.
                System.Windows.MessageBox.Show(e.ToString());
            }

        }

        /// <summary>
        /// Checks in every reservation that shares one policy after a single summary confirmation.
        /// Once one product falls back to local-only check-in, the remaining ones are checked in
        /// locally without contacting the service or asking again; a refusal or unrecognized
        /// failure stops the loop, leaving earlier check-ins removed from the list but skipping the
        /// final reload.
        /// </summary>
        private void MultiCheckIn(ServiceClientAPI api, List<Tuple<int, string>> policyProducts, string policyJwt)
        {
            s_logger.Info("Checking in multiple products.");

            // Each {0} becomes a line break in string.Format below. Example: matching names A and
            // B build '{0}     A{0}     B{0}     ', formatted to a newline, five spaces, A, a
            // newline, five spaces, B, a newline and five spaces.
            string msg = "{0}     ";

            foreach (var tuple in policyProducts)
            {
                // Names are looked up by product id only, so an id with no row in ReservedProducts
                // is left out of the message.
                var reserved = this.ReservedProducts.FirstOrDefault(x => x.Id == tuple.Item1);
                if (reserved != null)
                {
                    msg = msg + reserved.ProductName + "{0}     ";
                }
            }

            msg = string.Format(msg, Environment.NewLine);

            var result = new UIManager().ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, Resources.Main_Title, Resources.License_CheckIn, Resources.Message_MultiCheckIn + msg, TimeSpan.FromMinutes(10), Bentley.Licensing.ServiceUI.Properties.Resources.ServiceUI_OK, Resources.Options_Cancel, null, null, false);
            if (result != DialogSelection.Ok)
            {
                s_logger.Info("MultiCheckin was canceled by user");
                return;
            }

            var onlyLocal = false;
            // onlyLocal starts false, so the first matching product always tries the service
            // check-in.
            foreach (var tuple in policyProducts)
            {
                // Here the row must also carry the same policy token, so fewer rows may be checked
                // in than names listed in the confirmation.
                var reserved = this.ReservedProducts.FirstOrDefault(x => x.Id == tuple.Item1 && x.PolicyJwt == policyJwt);

                if (reserved != null)
                {
                    string execResult;
                    if (onlyLocal)
                    {
                        s_logger.Info($"Checking in product {reserved.Id} for machine {reserved.CheckoutMachine} LOCAL ONLY - USAGE MAY STILL BE RUNNING");
                        api.CheckInLicenseLocal(reserved.Id, reserved.Version, reserved.FeatureString, reserved.PolicyJwt);
                        s_logger.Info("Product " + reserved.Id + " checked in successfully");
                        // Remove deletes only the first occurrence, so looping until Contains is
                        // false clears every copy of the row.
                        while (this.ReservedProducts.Contains(reserved))
                        {
                            this.ReservedProducts.Remove(reserved);
                            s_logger.Debug($"Product {reserved.Id} for machine {reserved.CheckoutMachine} removed from ReservedProducts List");
                        }

                        continue;
                    }

                    execResult = api.CheckInLicenseWithFullResult(reserved.Id, reserved.Version, reserved.FeatureString, reserved.CappedPractitioner, reserved.PractitionerId, reserved.PolicyJwt);

                    if (execResult.Equals("SUCCESS"))
                    {
                        s_logger.Info($"Product {reserved.Id} for machine {reserved.CheckoutMachine} checked in successfully");
                        while (this.ReservedProducts.Contains(reserved))
                        {
                            this.ReservedProducts.Remove(reserved);
                            s_logger.Debug($"Product {reserved.Id} for machine {reserved.CheckoutMachine} removed from ReservedProducts List");
                        }
                    }
                    else if (execResult.Contains("NotFound") || execResult.Contains("Not Found"))
                    {
                        s_logger.Error($"Check in of {reserved.Id} for machine {reserved.CheckoutMachine} failed. Checkout not found, likely an organization change between check out/in");
                        var checkInResult = new UIManager().ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, Resources.Main_Title, Resources.Error, Resources.LocalCheckIn, TimeSpan.FromMinutes(10), Bentley.Licensing.ServiceUI.Properties.Resources.ServiceUI_OK, Resources.Options_Cancel, null, null, false);
                        if (checkInResult != DialogSelection.Ok)
                        {
                            s_logger.Info("User refused local check in after check in failure (NotFound)");
                            return;
                        }

                        // Switches the rest of the loop to local-only mode after this first
                        // confirmed fallback.
                        onlyLocal = true;

                        s_logger.Info($"Checking in product {reserved.Id} for machine {reserved.CheckoutMachine} LOCAL ONLY - USAGE MAY STILL BE RUNNING");
                        api.CheckInLicenseLocal(reserved.Id, reserved.Version, reserved.FeatureString, reserved.PolicyJwt);
                        s_logger.Info($"Product {reserved.Id} for machine {reserved.CheckoutMachine} checked in successfully");
                        while (this.ReservedProducts.Contains(reserved))
                        {
                            this.ReservedProducts.Remove(reserved);
                            s_logger.Debug($"Product {reserved.Id} for machine {reserved.CheckoutMachine} removed from ReservedProducts List");
                        }
                    }
                    else if (execResult.Contains("Internet Issues"))
                    {
                        s_logger.Error("Check in of " + reserved.Id + " failed. Could not connect to Webportal.");
                        var checkInResult = new UIManager().ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, Resources.Main_Title, Resources.Error, Resources.LocalCheckIn_Offline, TimeSpan.FromMinutes(10), Bentley.Licensing.ServiceUI.Properties.Resources.ServiceUI_OK, Resources.Options_Cancel, Resources.Administrators, URLManager.GetUrl("ConnectPortalAdminList", "https://connect.example/?showAdmin=true", UrlCache.GetBUDDIRegionCode()), false);
                        if (checkInResult != DialogSelection.Ok)
                        {
                            s_logger.Info("User refused local check in after check in failure (Internet Issues)");
                            return;
                        }

                        onlyLocal = true;

                        s_logger.Info($"Checking in product {reserved.Id} for machine {reserved.CheckoutMachine} LOCAL ONLY - USAGE MAY STILL BE RUNNING");
                        api.CheckInLicenseLocal(reserved.Id, reserved.Version, reserved.FeatureString, reserved.PolicyJwt);
                        s_logger.Info($"Product {reserved.Id} for machine {reserved.CheckoutMachine} checked in successfully");
                        while (this.ReservedProducts.Contains(reserved))
                        {
                            this.ReservedProducts.Remove(reserved);
                            s_logger.Debug($"Product {reserved.Id} for machine {reserved.CheckoutMachine} removed from ReservedProducts List");
                        }
                    }
                    else
                    {
                        // Unrecognized result: offers the administrator link and abandons the
                        // remaining products.
                        s_logger.Error($"Check in of {reserved.Id} for machine {reserved.CheckoutMachine} failed. Result message : " + execResult);
                        var dialogResult = System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.UnableToCheckin, Resources.Error, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Hand);
                        if (System.Windows.MessageBoxResult.Yes == dialogResult)
                        {
                            Process.Start(URLManager.GetUrl("ConnectPortalAdminList", "https://connect.example/?showAdmin=true", UrlCache.GetBUDDIRegionCode()));
                        }

                        return;
                    }
                }
            }

            // No product selected since it is no longer checked out
            SelectedReserved = null;
            LoadCheckouts();
        }

        /// <summary>
        /// Reserves the selected product for the chosen number of days. The structural product id
        /// opens a separate modal dialog instead, unless a structural product is already reserved;
        /// any other product is checked out directly once its version passes validation.
        /// </summary>
        private void OnReserveLicense()
        {
            try
            {
                s_logger.Info($"Checking out product ID {SelectedProduct?.Id}");
                // Requires a selection present in the current AvailableProducts; otherwise the
                // command does nothing beyond the log line above.
                if (SelectedProduct != null && AvailableProducts.Contains(SelectedProduct))
                {
                    if (SelectedProduct.Id == SEL_Product_Id)
                    {
                        // Reservations are matched to structural products by name, so reserving
                        // any one of them blocks another structural checkout.
                        if (ReservedProducts.Any(x => StructuralProducts.Any(y => y.ProductName == x.ProductName)))
                        {
                            new UIManager().ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, Resources.Main_Title,
                                Resources.Structural_Enterprise, Resources.SEL_AlreadyCheckedOut,
                                TimeSpan.FromMinutes(10), Bentley.Licensing.ServiceUI.Properties.Resources.ServiceUI_OK);
                            return;
                        }

                        // The checkout continues in the view opened by this dialog, which receives
                        // the shared StructuralProducts collection.
                        ShowStructuralEnterpriseDialog();
                    }
                    else
                    {
                        using (var api = new ServiceClientAPI())
                        {
                            try
                            {
                                // An invalid version shows an error and returns before any
                                // checkout call is made.
                                if (ValidationResult.ValidResult != new VersionNumberValidationRule().Validate(SelectedProductVersion, System.Globalization.CultureInfo.CurrentCulture))
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.InvalidVersionNumber, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand));
                                    return;
                                }

                                // Whole days from today's midnight to the selected date;
                                // TimeSpan.Days truncates, so a date five days and 23 hours ahead
                                // gives 5.
                                var timeSpan = (uint)((TimeSpan)(SelectedReserveDate - DateTime.Today)).Days;

                                var result = api.CheckOutLicense(SelectedProduct.Id, SelectedProductVersion, SelectedProduct.FeatureString, SelectedProduct.CappedPractitioner, SelectedProduct.PractitionerLicenseId, timeSpan, Process.GetCurrentProcess().MainWindowHandle);
                                // A positive result means the checkout succeeded and -2 means an
                                // overage was declined; every other value counts as a failure
                                // below.
                                var checkedOut = result > 0;
                                var overageDeclined = result == -2;

                                if (checkedOut)
                                {
                                    // Removed from the recently checked-in list because it is
                                    // checked out again; the reload then shows the new
                                    // reservation.
                                    api.RemoveFromRecentlyCheckedIn(SelectedProduct.Id);
                                    LoadCheckouts();
                                }
                                else
                                {
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        if (overageDeclined)
                                        {
                                            System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.UnableToCheckout, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                        }
                                        else if (SelectedProduct.NumAvailable == "0")
                                        {
                                            // NumAvailable is compared as the text '0'; in that
                                            // case the message ends with the product id.
                                            s_logger.Info("Not enough licenses for " + SelectedProduct.Id);
                                            System.Windows.MessageBox.Show(Resources.NotEnoughLicensesFor + SelectedProduct.Id);
                                        }
                                        else
                                        {
                                            System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.UnableToCheckout, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                                        }
                                    });
                                }
                            }
                            catch (FormatException fex)
                            {
                                // FormatException gets its own message; the general catch after it
                                // handles every other exception from the checkout steps.
                                s_logger.Error("Tried to checkout on behalf of invalid ims id.\n" + fex);
                                Application.Current.Dispatcher.Invoke(() =>
                                System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.CheckoutOnBehalfOf_InvalidId, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand));
                            }
                            catch (Exception ex)
                            {
                                s_logger.Error("Tried to checkout with an invalid file path.\n" + ex);
                                Application.Current.Dispatcher.Invoke(() =>
                                System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.CheckoutOnBehalfOf_InvalidFilepath, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand));
                            }
                        }
                    }
                }
            }
            // Adding message box instead of crash
            catch (Exception e)
            {
                // Anything escaping the inner handling is shown as its full text instead of ending
                // the command with an exception.
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        //Set all loaded products to be displayed
        private void LoadAvailableProducts()
        {
            // The flag is raised on the calling thread before the task starts; loading, collection
            // replacement and the chained LoadCheckouts all run on a thread-pool task.
            IsLoading = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    s_logger.Trace("Loading product list");
                    AvailableProductLoader availableProductLoader = new AvailableProductLoader();
                    IEnumerable<AvailableProduct> products = availableProductLoader.LoadData();
                    AvailableProducts = new ObservableCollection<AvailableProduct>(products);
                    // Checkouts reload only after products load successfully; LoadCheckouts starts
                    // its own task, so this one does not wait for it.
                    LoadCheckouts();
                }
                catch (Exception ex)
                {
                    s_logger.Error("Failed to load available products.\n" + ex);
                    Application.Current.Dispatcher.Invoke(() =>
                    System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.AvailableProduct_Error, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand));
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }

        //Set all loaded checkouts to be displayed in the table
        public void LoadCheckouts()
        {
            // Public so other code can trigger it; each call starts a new background load, and
            // overlapping calls each replace ReservedProducts when they finish.
            s_logger.Trace("Loading checkouts");
            IsLoading = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // When CommonResources reports server mode with an invalid access key, nothing
                    // is fetched and the current list stays as it is.
                    if (!CommonResources.ServerModeWithInvalidAccessKey())
                    {
                        var checkoutsList = new List<CheckOut>();

                        //Populate local copy of checkouts
                        using (ServiceClientAPI api = new ServiceClientAPI())
                        {
                            // Guid.Empty is passed as the user id argument and the negation of
                            // ShowAllCheckouts as the flag.
                            var checkouts = api.GetCheckoutsForUser(Guid.Empty, !ShowAllCheckouts);

                            s_logger.Trace("Formatting checkouts");

                            //Check out date + version,
                            foreach (var co in checkouts)
                            {
                                // Expiration dates are converted to local time and passed through
                                // AdjustToEndOfDay, matching how SelectedReserveDate is stored.
                                checkoutsList.Add(new CheckOut
                                {
                                    Version = co.Version,
                                    FeatureString = co.FeatureString,
                                    Id = co.ProductId,
                                    ProductName = co.ProductName,
                                    CheckoutEndTime = co.ExpirationDate.ToLocalTime().AdjustToEndOfDay(),
                                    CheckoutMachine = co.Machine,
                                    PolicyJwt = co.PolicyJwt,
                                    CappedPractitioner = co.CappedPractitioner,
                                    PractitionerId = co.PractitionerId
                                });
                            }
                        }

                        // Rows are gathered in a local list and published as one new collection,
                        // so the bound table gets a single replacement notification instead of one
                        // per row.
                        ReservedProducts = new ObservableCollection<CheckOut>(checkoutsList);
                    }
                }
                catch (Exception ex)
                {
                    s_logger.Error("Failed to load checkouts.\n" + ex);
                    Application.Current.Dispatcher.Invoke(() =>
                    System.Windows.MessageBox.Show(Application.Current.MainWindow, Resources.Checkout_UnableToLoadCheckouts, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand));
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }

        /// <summary>
        /// Rebuilds the version list for the selected product, newest first, with the SelectVersion
        /// prompt at index 0; nothing happens when no product is selected or its id is not
        /// positive.
        /// </summary>
        private void FetchAvailableVersions()
        {
            if (null != SelectedProduct && SelectedProduct.Id > 0)
            {
                using (ServiceClientAPI serviceClientAPI = new ServiceClientAPI())
                {
                    try
                    {
                        var versions = serviceClientAPI.GetAvailableProductVersions(SelectedProduct.Id).ToList();
                        // An empty result is replaced by the NoVersionAvailable placeholder so the
                        // list is never empty.
                        if (!versions.Any())
                        {
                            versions.Add(Resources.NoVersionAvailable);
                        }

                        try
                        {
                            // Sorted by parsed Version, not by text: '10.2', '9.1', '10.10' become
                            // 10.10, 10.2, 9.1. An ArgumentException from parsing keeps the
                            // received order; other parse exceptions reach the outer catch.
                            versions = versions.OrderBy(x => new Version(x)).Reverse().ToList();
                        }
                        catch (ArgumentException)
                        {
                            s_logger.ErrorFormat("GetAvailableProductVersions(productId: {0}) returned \"{1}\" some of which could not be converted to a version number",
                                SelectedProduct.Id, versions);
                        }
                        AvailableProductVersions = new ObservableCollection<string>(versions);
                        // The prompt is inserted after sorting, so it is always first, and
                        // FetchLastRanVersion's fallback to First() selects it.
                        AvailableProductVersions.Insert(0, Resources.SelectVersion);

                        return;
                    }
                    catch (Exception ex)
                    {
                        s_logger.ErrorFormat("FetchAvailableVersions() - {0}", ex.Message);
                        // After a failure the list holds only the failure text, without the
                        // prompt.
                        AvailableProductVersions = new ObservableCollection<string> { Resources.FailedVersionFetch };
                    }
                }
            }
        }

        /// <summary>
        /// Right-hand side of ?? in FetchLastRanVersion: appends a last-run version the list lacks,
        /// drops the NoVersionAvailable placeholder if present, and returns the version so it
        /// becomes the selection.
        /// </summary>
        private string AddAndSelectVersion(string lastVersion)
        {
            AvailableProductVersions.Add(lastVersion);
            AvailableProductVersions.Remove(Resources.NoVersionAvailable);
            return lastVersion;
        }

        /// <summary>
        /// Preselects the version the user last ran. A non-empty last version is matched by Version
        /// equality against the entries other than the prompt and placeholder; an empty one selects
        /// the first entry.
        /// </summary>
        private void FetchLastRanVersion()
        {
            if (null != SelectedProduct && SelectedProduct.Id > 0)
            {
                using (ServiceClientAPI serviceClientAPI = new ServiceClientAPI())
                {
                    try
                    {
                        var lastVersion = serviceClientAPI.GetLastVersionRun(SelectedProduct.Id, SelectedProduct.FeatureString, serviceClientAPI.GetUserId());

                        if (string.Empty != lastVersion)
                        {
                            // Version equality compares components, so '10.02' matches '10.2', but
                            // '10.2' does not match '10.2.0', whose build is 0 instead of
                            // undefined. Two entries that parse equal make SingleOrDefault throw,
                            // and the catch then selects the first entry.
                            SelectedProductVersion = AvailableProductVersions
                                                    .Except(new List<string> { Resources.SelectVersion, Resources.NoVersionAvailable })
                                                    .SingleOrDefault(x => new Version(x) == new Version(lastVersion)) ?? AddAndSelectVersion(lastVersion);
                        }
                        else
                        {
                            SelectedProductVersion = AvailableProductVersions.First();
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        s_logger.ErrorFormat("FetchLastRanVersion() - {0}", ex.Message);
                        // Also reached when an entry or the last version fails to parse as a
                        // Version.
                        SelectedProductVersion = AvailableProductVersions.First();
                    }
                }
            }
        }

        //Calls the webportal to get the Structural Enterprise Licenses which the user owns 
        private void LoadSELProducts()
        {
            // Loads only while the collection is empty, so repeated calls add no duplicates; an
            // exception is logged and keeps whatever entries were added before it.
            try
            {
                using (var api = new ServiceClientAPI())
                {
                    if (this.StructuralProducts.Count == 0)
                    {
                        var results = api.GetSELChildren();
                        foreach (var result in results)
                        {
                            StructuralProducts.Add(new StructuralProduct()
                            {
                                ProductName = result.Name,
                                Id = result.Id
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.Error("LoadSELProducts() Exception: " + LinqExtensions.PrintAllExceptions(e));
            }
        }

        //Show Dialog
        private void ShowStructuralEnterpriseDialog()
        {
            //open window for checking out the selected products
            OpenWindowMessage msg = new OpenWindowMessage()
            {
                Content = new StructuralEnterpriseCheckoutView(this.StructuralProducts),
                IsModal = true,
                WindowTitle = Resources.Options_Title
            };
            //send message 
            MessengerInstance.Send(msg);
        }

        /// <summary>
        /// Handler attached to the shared client in initCommands; only the logged-in event id
        /// triggers CommandRefreshAvailableProducts, which reloads products and then checkouts.
        /// </summary>
        private void ClientOnCcEvents(object sender, CCLicenseClient.CCEventArgs ccEventArgs)
        {
            if (ccEventArgs.EventId == CCEventLoggedIn)
            {
                s_logger.Info("Connection client logged in: refreshing available checkouts");
                CommandRefreshAvailableProducts.Execute(null);
            }
        }
    }
}
