/*
 * Backs a WPF window where the user picks one default feature string per product. It loads the
 * user's entitled products and evaluations through the licensing service client, marks which rows
 * are the current default or checked out, and exposes a filtered view of them. The constructor
 * wires the commands; init must run afterwards to read the user name, start the background product
 * load and read the reset-mode state. Loading runs on a thread-pool task and hands cursor,
 * refresh-button and filter updates to the dispatcher. Products, FilteredProducts,
 * CheckedOutProducts and DefaultProducts are shared state: refresh clears them,
 * RetrieveFeatureLevels rebuilds them, and SetDefault writes to the server and then re-flags the
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Bentley.FENLERIO.Licensing.Client;
using Common.Logging;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.ServiceUI;
using Bentley.Licensing.ServiceInterface.V1;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.ServiceUI.ViewModel;
using Bentley.Licensing.Common;
using Bentley.Licensing.FeatureLevelSelector.Properties;
using Bentley.Licensing.FeatureLevelSelector.Utils.Converters;
using Product = Bentley.Licensing.Client.API.V1.Product;
using FlsResetMode = Bentley.Licensing.ServiceInterface.V1.FlsResetMode;
using AvailableLicenseItem = Bentley.Licensing.ServiceInterface.V1.AvailableLicenseItem;
using ContractProductInfo = Bentley.Licensing.Client.API.V1.ContractProductInfo;

namespace Bentley.Licensing.FeatureLevelSelector.ViewModels
{
	/// <summary>
	/// FeatureLevelSelectorViewModel
	/// </summary>
	public class FeatureLevelSelectorViewModel : ViewModelBase
	{
		/// <summary>
		/// App-settings key read by GetUpdateServiceRegion; its value must be integer text, or the
		/// default region is used.
		/// </summary>
		internal static readonly string KEY_BENTLEY_BDDI_REGION = "BUDDI_REGION_CODE";

		//buddi url register keys
		/// <summary>
		/// BUDDI_KEY_FEATURE_SELECTOR_HELP
		/// </summary>
		private static readonly string BUDDI_KEY_FEATURE_SELECTOR_HELP = "FeatureLevelSelectorToolHelp";

		/// <summary>
		/// BUDDI_KEY_CONTACT_US
		/// </summary>
		private static readonly string BUDDI_KEY_FEATURE_SELECTOR_TOOL_CONTACTUS = "FeatureSelectorTool_ContactUs";

		//Use these when buddi has issues and returns empty or null for key
		/// <summary>
		/// Help link
		/// </summary>
		private static readonly string FeatureLevelSelectorToolHelpURL = "https://communities.bentley.com/products/hydraulics___hydrology/w/hydraulics_and_hydrology__wiki/39681";
		/// <summary>
		/// ContactUsURL
		/// </summary>
		private static readonly string FeatureLevelSelectorContactUsURL = "https://www.bentley.com/en/about-us/contact-us/sales-contact-request";

		/// <summary>
		/// Per-instance logger; the static helpers below fetch their own logger because they cannot
		/// reach this field.
		/// </summary>
		private ILog s_logger = LogManager.GetLogger<FeatureLevelSelectorViewModel>();
		/// <summary>
		/// _selectedFilter
		/// </summary>
		private KeyValuePair<string, FilterType> _selectedFilter = new KeyValuePair<string, FilterType>(Resources.LicenseType_AllLicenses, FilterType.All);

		/// <summary>
		/// _selectedResetMode
		/// </summary>
		private KeyValuePair<string, FlsResetMode> _selectedResetMode = new KeyValuePair<string, FlsResetMode>(Resources.ResetMode_NoReset, FlsResetMode.NoAction);

		/// <summary>
		/// Products
		/// </summary>
		private ObservableCollection<ProductViewModel> m_products = new ObservableCollection<ProductViewModel>();

		/// <summary>
		/// Filtered Products
		/// </summary>
		private ObservableCollection<ProductViewModel> m_filteredProducts = new ObservableCollection<ProductViewModel>();

		/// <summary>
		/// _notLoggedInText
		/// </summary>
		private string _notLoggedInText = Resources.Main_Loading;

		private string m_title = Resources.Main_Title;

		/// <summary>
		/// _checkedOutProducts
		/// </summary>
		public List<string> CheckedOutProducts = new List<string>();

		/// <summary>
		/// _defaultProducts
		/// </summary>
		public List<ProductViewModel> DefaultProducts = new List<ProductViewModel>();

		/// <summary>
		/// uiFactory
		/// </summary>
		private TaskFactory uiFactory;

		private bool _FlsResetModeEnabled;

		private bool _FlsResetModeVisible;

		private List<KeyValuePair<string, FilterType>> _licenseFilters;

		private List<KeyValuePair<string, FlsResetMode>> _resetModeOptions;

		/// <summary>
		/// Text of the reset duration; ApplyResetMode parses it as an int, treating null as 1.
		/// </summary>
		private string m_resetModeNumber;

		/// <summary>
		/// MarkDefaultCommand
		/// </summary>
		public RelayCommand<object> MarkDefaultCommand { get; private set; }

		/// <summary>
		/// CanMarkDefaultCommandExecute
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public bool CanMarkDefaultCommandExecute(object parameter)
		{
			// The mark-default command is always enabled; all checks happen inside
			// OnMarkDefaultCommand.
			return true;
		}

		/// <summary>
		/// OnMarkDefaultCommand
		/// </summary>
		/// <param name="parameter"></param>
		private void OnMarkDefaultCommand(object parameter)
		{
			// When the command gets a grid row, that row's data context becomes the selection;
			// otherwise the current SelectedProduct is used.
			if (parameter is Telerik.Windows.Controls.GridView.GridViewRow)
			{
				SelectedProduct = ((Telerik.Windows.Controls.GridView.GridViewRow)parameter).DataContext as ProductViewModel;
			}
			if (SelectedProduct != null && SelectedProduct != null)
			{
				// A denied row shows the service's access-denied dialog and stops before any
				// default is written.
				if (SelectedProduct.IsDenied)
				{
					using (ServiceClientAPI api = new ServiceClientAPI())
					{
						// Show Access Denied dialog
						api.FeatureLevelAccessDeniedDialog(Process.GetCurrentProcess().MainWindowHandle);
					}
					return;
				}
				// A checked-out row cannot become the default; the user gets an error box and
				// nothing changes.
				if (SelectedProduct.IsCheckedOut)
				{
					MessageBox.Show(Application.Current.MainWindow, Resources.DefaultFeatures_ProductCheckedOut, Resources.LogLevel_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
					return;
				}
				// The license probe runs only when the app was started with a product filter and
				// the user answers Yes; the dialog's default button is No.
				if (App.FilteredProducts.Count > 0 && MessageBox.Show(Application.Current.MainWindow, Resources.DefaultFeatures_CheckLicensestatus, Resources.DefaultFeatures_CheckLicenseStatusTitle, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
				{
					using (ServiceClientAPI cAPI = new ServiceClientAPI())
					{
						StartLicenseStatus response = null;
						try
						{
							// The wait cursor is cleared in the finally block, whichever way the
							// probe ends.
							Mouse.OverrideCursor = Cursors.Wait;
							// using non int overload for pre 9.1 compatibility -> passing null will cause empty response though -> fallback to IntPtr.Zero
							IntPtr hwnd = IntPtr.Zero;
							// If a window handle cannot be created, the probe still runs with a
							// zero handle.
							try
							{
								WindowInteropHelper helper = new WindowInteropHelper(Application.Current.MainWindow);
								hwnd = helper.EnsureHandle();
							}
							catch
							{
								hwnd = IntPtr.Zero;
							}
							// The probe product is built from the selected row with a fixed
							// version string.
							Product product = new Product() { Id = SelectedProduct.Id, FeatureString = SelectedProduct.FeatureString, Name = SelectedProduct.Name, Version = "10.02.00.00" };
							// Starts a license for the selected product to test its status before
							// it is set as the default.
							response = cAPI.StartLicense(hwnd, product, new ClientAttributeCollection(), Guid.Empty);

							// An expired status returns at once and leaves the default unchanged;
							// the finally block still stops the usage and restores the cursor.
							if (response.Code == LicenseStatusCode.Expired)// probably due to Evaluation
								return; // No default feature level since license status not valid
						}
						catch (Exception ex)
						{
							// A failed probe is only traced; the flow goes on to set the default
							// as if no probe had run.
							Trace.WriteLine(ex.Message);
							response = null; // continue
						}
						finally
						{
							// StopLicense runs only when StartLicense returned, so an exception
							// path has no usage to stop.
							if (response != null)
								cAPI.StopLicense(response.UsageId);
							Mouse.OverrideCursor = null;
						}
					}
				}
				// A non-zero quantity saves at once. A zero quantity saves only in ELS or E365
				// mode, or when the dialog returns Ok (its Yes button); any other dialog result
				// leaves the default unchanged.
				if (SelectedProduct.Quantity != 0)
				{
					ProductViewModel pvmDefault = SelectedProduct;
					SetDefault(pvmDefault);
				}
				else
				{
					var e365Licensemodes = new List<string> { "ELS", "E365" };
					DialogSelection selected;
					// Mode names are matched case-insensitively, so "els" or "e365" skip the
					// confirmation dialog just as "ELS" does.
					if (e365Licensemodes.Contains(GetLicensingMode(), StringComparer.OrdinalIgnoreCase))
					{
						selected = DialogSelection.Ok;
					}
					else
					{
						//Product not owned by user, will require check
						//Check for license that is available, prompt to ask to check for a license.
						selected = new UIManager().ShowCustomDialog(Process.GetCurrentProcess().MainWindowHandle, "", "", Resources.DefaultFeatures_FeatureLevelSelection, TimeSpan.FromMinutes(10), Resources.Yes, Resources.No, Resources.Administrators, URLManager.GetUrl("ConnectPortalAdminList", "https://connect.bentley.com/?showAdmin=true", UrlCache.GetBUDDIRegionCode()), false);
					}
					if (selected == DialogSelection.Ok)// Yes
					{
						ProductViewModel pvmDefault = SelectedProduct;
						SetDefault(pvmDefault);
					}
				}
			}
		}

		/// <summary>
		/// Opens its own service client per call; missing contract information yields an empty
		/// string, which matches neither ELS nor E365.
		/// </summary>
		private string GetLicensingMode()
		{
			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				s_logger.Debug("Retrieving Licensing Mode");
				string licenseMode = client.GetUserContractInformation()?.LicensingMode ?? String.Empty;
				s_logger.Debug("Licensing Mode is {0}", licenseMode);
				return licenseMode;
			}
		}

		/// <summary>
		/// SetDefaultFeatureLevel
		/// </summary>
		/// <param name="pvm"></param>
		public void SetDefaultFeatureLevel(ProductViewModel pvm)
		{
			// Programmatic counterpart of OnMarkDefaultCommand with no dialogs: it ignores null
			// and checked-out rows and writes a default only for a non-zero quantity.
			if (pvm != null)
			{
				if (pvm.IsCheckedOut)
				{
					return;
				}
				if (pvm.Quantity != 0)
				{
					SetDefault(pvm);
				}
			}
		}

		/// <summary>
		/// RefreshCommand
		/// </summary>
		public RelayCommand<object> RefreshCommand { get; private set; }

		/// <summary>
		/// OnRefreshCommand
		/// </summary>
		/// <param name="parameter"></param>
		private void OnRefreshCommand(object parameter)
		{
			// State is cleared before reloading so RetrieveFeatureLevels rebuilds the lists from
			// empty; LoadProductsFromServer returns at once, so GetUserName and the selection
			// reset run before the load completes.
			IsDone = false;
			Products.Clear();
			FilteredProducts.Clear();
			CheckedOutProducts.Clear();
			DefaultProducts.Clear();
			ProductCount = 0;
			LoadProductsFromServer();
			GetUserName();
			SelectedProduct = null;
		}

		/// <summary>
		/// HelpCommand
		/// </summary>
		public RelayCommand<object> HelpCommand { get; private set; }

		/// <summary>
		/// OnHelpCommand
		/// </summary>
		/// <param name="parameter"></param>
		private void OnHelpCommand(object parameter)
		{
			// Dispatcher.Invoke is synchronous, so the cursor and refresh button are set before
			// the URL lookup; the finally block restores them even if Process.Start throws, but
			// the exception still propagates.
			try
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					Mouse.OverrideCursor = Cursors.Wait;
					IsRefreshEnabled = false;
				});
				string strURL = GetBUDDIURL(BUDDI_KEY_FEATURE_SELECTOR_HELP);

				if (string.IsNullOrEmpty(strURL))
				{
					// Fall back to hard coded url
					strURL = FeatureLevelSelectorToolHelpURL;
				}

				// Starts the URL through the shell, which opens it with the system's default
				// handler.
				Process.Start(strURL);
			}
			finally
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					Mouse.OverrideCursor = null;
					IsRefreshEnabled = true;
				});
			}
		}

		/// <summary>
		/// ContactUsCommand
		/// </summary>
		public RelayCommand<object> ContactUsCommand { get; private set; }

		/// <summary>
		/// OnContactUsCommand
		/// </summary>
		/// <param name="parameter"></param>
		private void OnContactUsCommand(object parameter)
		{
			// Same pattern as OnHelpCommand, using the contact key and its fallback URL.
			try
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					Mouse.OverrideCursor = Cursors.Wait;
					IsRefreshEnabled = false;
				});
				string strURL = GetBUDDIURL(BUDDI_KEY_FEATURE_SELECTOR_TOOL_CONTACTUS);

				if (string.IsNullOrEmpty(strURL))
				{
					// Fall back to hard coded url
					strURL = FeatureLevelSelectorContactUsURL;
				}

				Process.Start(strURL);
			}
			finally
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					Mouse.OverrideCursor = null;
					IsRefreshEnabled = true;
				});
			}
		}

		/// <summary>
		/// CommandSignIn
		/// </summary>
		public RelayCommand<object> CommandSignIn { get; private set; }

		/// <summary>
		/// OnSignInCommand
		/// </summary>
		/// <param name="parameter"></param>
		private void OnSignInCommand(object parameter)
		{
			try
			{
				// Starts the connection client if it is not running, shows its login window, and
				// then rereads the user name; any failure is only logged.
				using (CCLicenseClient client = new CCLicenseClient())
				{
					if (!client.IsRunning())
					{
						client.StartConnectionClient();
					}
					// The command parameter can supply the owner window; see GetWindowPtr.
					client.ShowLoginWindow(GetWindowPtr(parameter), false);
				}
				GetUserName();
			}
			catch (Exception ex)
			{
				s_logger.Error("Error displaying CC sign in window " + ex.ToString());
			}
		}

		/// <summary>
		/// OnExitCommand
		/// </summary>
		/// <param name="parameter"></param>
		private void OnExitCommand(object parameter)
		{
			Application.Current.Shutdown();
		}

		/// <summary>
		/// ExitCommand
		/// </summary>
		public RelayCommand<object> ExitCommand { get; private set; }

		/// <summary>
		/// Set username variable for ui binding
		/// </summary>
		private void GetUserName()
		{
			// Both paths replace the loading text with the not-logged-in text; IsLoggedIn is true
			// only when GetCurrentUserName returns without throwing.
			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				try
				{
					NotLoggedInText = Resources.Main_NotLoggedIn;
					Username = client.GetCurrentUserName();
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
		/// Get correct pointer to main window
		/// </summary>
		/// <param name="parameter"></param>
		/// <returns></returns>
		internal IntPtr GetWindowPtr(object parameter)
		{
			// A Window passed as the parameter overrides the main window; with no window the
			// result is IntPtr.Zero, and a window whose handle is not yet created also yields
			// zero.
			Window mainWindow = Window.GetWindow(Application.Current.MainWindow);
			if ((parameter != null) && (parameter is Window))
				mainWindow = (Window)parameter;

			if (mainWindow == null)
				return IntPtr.Zero;

			WindowInteropHelper helper = new WindowInteropHelper(mainWindow);
			return helper.Handle;
		}

		/// <summary>
		/// Reset sign in check
		/// </summary>
		public void CheckSignInState()
		{
			// Callers use this to re-run the user-name check after sign-in may have changed.
			GetUserName();
		}

		public string SelectFeatureLevelForProduct
		{
			get
			{
				// For example, with one filtered product id and loaded rows, the label becomes the
				// product prompt followed by the first row's name; otherwise the generic prompt is
				// used.
				if (App.FilteredProducts.Count == 1 && Products.Count > 0)
				{
					return Resources.DefaultFeatureLevel_SFL_Product + Products[0].Name;
				}
				else
				{
					return Resources.DefaultFeatureLevel_SFL;
				}
			}
		}

		public bool ShowNameColumn
		{
			// The name column is hidden only when exactly one product id was passed in, since
			// every row then shares that product.
			get { return !(App.FilteredProducts.Count == 1); }
		}

		public bool FlsResetModeEnabled
		{
			get { return _FlsResetModeEnabled; }
			set
			{
				_FlsResetModeEnabled = value;
				RaisePropertyChanged(() => FlsResetModeEnabled);
			}
		}

		public bool FlsResetModeVisible
		{
			get { return _FlsResetModeVisible; }
			set
			{
				_FlsResetModeVisible = value;
				RaisePropertyChanged(() => FlsResetModeVisible);
			}
		}

		public List<KeyValuePair<string, FilterType>> LicenseFilters
		{
			get
			{
				// Built once, on first read. Order matters: LoadProductsFromServer uses index 0
				// for All and index 1 for Perpetual.
				if (_licenseFilters == null)
				{
					_licenseFilters = new List<KeyValuePair<string, FilterType>>();
					//all, perpetual, subscription
					_licenseFilters.Add(new KeyValuePair<string, FilterType>(Resources.LicenseType_AllLicenses, FilterType.All));
					_licenseFilters.Add(new KeyValuePair<string, FilterType>(Resources.LicenseType_PerpetualLicenses, FilterType.Perpetual));
					_licenseFilters.Add(new KeyValuePair<string, FilterType>(Resources.LicenseType_SubscriptionLicenses, FilterType.Subscription));
				}
				return _licenseFilters;
			}
		}

		public KeyValuePair<string, FilterType> SelectedFilter
		{
			get { return _selectedFilter; }
			set
			{
				// The setter refilters but raises no change for SelectedFilter itself;
				// LoadProductsFromServer raises it after choosing.
				_selectedFilter = value;
				ApplyFilter(value.Value);
			}
		}

		/// <summary>
		/// Perpetual keeps owned rows with quantity above 0; Subscription keeps unowned rows with
		/// quantity 0. An owned row with quantity 0, or an unowned row with quantity 2, shows only
		/// under All.
		/// </summary>
		private void ApplyFilter(FilterType filter)
		{
			FilteredProducts.Clear();
			switch (filter)
			{
				case FilterType.Perpetual:
					Products.ForEach(pvm =>
					{
						if (pvm.IsOwnedByUser && pvm.Quantity > 0)
						{
							FilteredProducts.Add(pvm);
						}
					});
					break;
				case FilterType.Subscription:
					Products.ForEach(pvm =>
					{
						if (!pvm.IsOwnedByUser && pvm.Quantity == 0)
						{
							FilteredProducts.Add(pvm);
						}
					});
					break;
				case FilterType.All:
				default:
					// All, and any unknown filter value, copies every row in load order.
					for (int i = 0; i < Products.Count; i++)
					{
						FilteredProducts.Add(Products[i]);
					}
					break;
			}
			RaisePropertyChanged(() => FilteredProducts);
		}

		public List<KeyValuePair<string, FlsResetMode>> ResetModeOptions
		{
			get
			{
				if (_resetModeOptions == null)
				{
					// Offers only DurationReset, so the user can choose just that mode.
					_resetModeOptions = new List<KeyValuePair<string, FlsResetMode>>();
					_resetModeOptions.Add(new KeyValuePair<string, FlsResetMode>(Resources.ResetMode_DurationReset, FlsResetMode.DurationReset));
				}
				return _resetModeOptions;
			}
		}

		public KeyValuePair<string, FlsResetMode> SelectedResetMode
		{
			get { return _selectedResetMode; }
			set
			{
				// Setting the mode writes to the service through ApplyResetMode before the change
				// is raised.
				_selectedResetMode = value;
				ApplyResetMode();
				RaisePropertyChanged(() => SelectedResetMode);
			}
		}

		private void ApplyResetMode()
		{
			// Only DurationReset sends anything; the duration comes from ResetModeNumber, with
			// null meaning 1, and the text must parse as an int.
			FlsResetMode mode = SelectedResetMode.Value;

			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				if (mode != FlsResetMode.DurationReset)
				{
					return;
				}
				else
				{
					// FlsResetMode.DurationReset
					client.SetFeatureLevelSelectorResetMode(FlsResetMode.DurationReset, int.Parse(ResetModeNumber ?? "1"));
				}
			}
		}

		public ImageSource CONNECTIconImageSource
		{
			// A new image source is converted from the resource bitmap on every read.
			get { return BitmapConversion.BitmapToBitmapSource(Bentley.Licensing.FeatureLevelSelector.Properties.Resources.CONNECT.ToBitmap()); }
		}

		public ImageSource RefreshImageSource
		{
			get { return BitmapConversion.BitmapToBitmapSource(Bentley.Licensing.FeatureLevelSelector.Properties.Resources.RefreshNoBorder.ToBitmap()); }
		}

		public bool IsTopMost
		{
			// The window is kept topmost only when started with a product filter and while no
			// custom dialog is open.
			get { return (App.FilteredProducts.Count > 0 && !App.CustomOpen); }
		}

		/// <summary>
		/// Username
		/// </summary>
		public string Username
		{
			get { return m_userName; }
			set
			{
				m_userName = value;
				RaisePropertyChanged(() => Username);
			}
		}
		private string m_userName;

		/// <summary>
		/// IsRefreshEnabled
		/// </summary>
		public bool IsRefreshEnabled
		{
			get { return m_isRefreshEnabled; }
			set
			{
				m_isRefreshEnabled = value;
				RaisePropertyChanged(() => IsRefreshEnabled);
			}
		}
		private bool m_isRefreshEnabled;

		/// <summary>
		/// IsLoggedIn
		/// </summary>
		public bool IsLoggedIn
		{
			get { return m_isLoggedIn; }
			set
			{
				m_isLoggedIn = value;
				RaisePropertyChanged(() => IsLoggedIn);
			}
		}
		private bool m_isLoggedIn;

		/// <summary>
		/// IsDone
		/// </summary>
		public bool IsDone
		{
			get { return m_isDone; }
			set
			{
				m_isDone = value;
				// Set true when a loaded row is already the default or after a successful server
				// write; refresh resets it to false.
				RaisePropertyChanged(() => IsDone);
			}
		}
		private bool m_isDone;

		/// <summary>
		/// ProductCount
		/// </summary>
		public int ProductCount
		{
			get { return m_ProductCount; }
			set
			{
				m_ProductCount = value;
				RaisePropertyChanged(() => ProductCount);
			}
		}
		private int m_ProductCount;

		/// <summary>
		/// Products
		/// </summary>
		public ObservableCollection<ProductViewModel> Products
		{
			get { return m_products; }
			private set
			{
				m_products = value;
				RaisePropertyChanged(() => Products);
			}
		}

		public ObservableCollection<ProductViewModel> FilteredProducts
		{
			get { return m_filteredProducts; }
			private set
			{
				m_filteredProducts = value;
				RaisePropertyChanged(() => FilteredProducts);
			}
		}

		/// <summary>
		/// SelectedProduct
		/// </summary>
		public ProductViewModel SelectedProduct
		{
			get { return _selectedProduct; }
			set
			{
				_selectedProduct = value;
				RaisePropertyChanged(() => SelectedProduct);
			}
		}
		private ProductViewModel _selectedProduct;

		/// <summary>
		/// NotLoggedInText
		/// </summary>
		public string NotLoggedInText
		{
			get
			{
				return _notLoggedInText;
			}
			set
			{
				// The change is raised only when the text actually differs.
				if (_notLoggedInText != value)
				{
					_notLoggedInText = value;
					RaisePropertyChanged(() => NotLoggedInText);
				}
			}
		}

		public string Title
		{
			get
			{
				return m_title;
			}
			set
			{
				if (m_title != value)
				{
					m_title = value;
					RaisePropertyChanged(() => Title);
				}
			}
		}

		/// <summary>
		/// FeatureLevelSelectorContactUsURL
		/// </summary>
		public string ContactUsURL
		{
			get
			{
				// Performs a fresh lookup on every read, with the same fallback as
				// OnContactUsCommand.
				string strURL = GetBUDDIURL(BUDDI_KEY_FEATURE_SELECTOR_TOOL_CONTACTUS);

				if (string.IsNullOrEmpty(strURL))
				{
					// Fall back to hard coded url
					strURL = FeatureLevelSelectorContactUsURL;
				}

				return strURL;
			}
		}

		/// <summary>
		/// ResetModeNumber
		/// </summary>
		public string ResetModeNumber
		{
			get { return m_resetModeNumber; }
			set
			{
				// Each edit writes to the service at once when the selected mode is DurationReset.
				m_resetModeNumber = value;
				ApplyResetMode();
				RaisePropertyChanged(() => ResetModeNumber);
			}
		}

		/// <summary>
		/// Read the BUDDI region code from the application settings
		/// </summary>
		/// <returns>true if a valid region code was found</returns>
		internal static bool GetUpdateServiceRegion(out int urlRegion)
		{
			// urlRegion is 0 on every false return.
			urlRegion = 0;
			string region = System.Configuration.ConfigurationManager.AppSettings[KEY_BENTLEY_BDDI_REGION];

			if (string.IsNullOrEmpty(region))
			{
				return false;
			}
			try
			{
				// Convert.ToInt32 throws on text such as "abc" or "99999999999"; the exception is
				// logged and false is returned.
				urlRegion = Convert.ToInt32(region);
				return true;
			}
			catch (Exception e)
			{
				LogManager.GetLogger<FeatureLevelSelectorViewModel>().Error("UpdateService::GetBUDDIURL () Cannot cast  {0} to int for BUDDI URL region. Excetion={1}", region, e.ToString());
			}
			return false;
		}

		/// <summary>
		/// Get constant value from BUDDI server for the url for help
		/// </summary>
		/// <param name="buddiName">string enum of url that needs to be retrieved</param>
		/// <returns>url that was retrieved</returns>
		private static string GetBUDDIURL(string buddiName)
		{
			// Any lookup failure is logged and leaves the empty string, so callers fall back to
			// their constant URLs; without a configured region, region 1 is used.
			string url = string.Empty;
			try
			{
				using (BUDDIClient client = new BUDDIClient())
				{
					int urlRegion = 0;
					if (GetUpdateServiceRegion(out urlRegion))
					{
						url = client.GetUrl(buddiName, urlRegion, "https://buddi.bentley.com/WebService");
					}
					else
					{
						url = client.GetUrl(buddiName, 1, "https://buddi.bentley.com/WebService");
					}

				}
			}
			catch (Exception e)
			{
				LogManager.GetLogger<FeatureLevelSelectorViewModel>().Error("UpdateService::GetBUDDIURL ({0}) Cannot get BUDDI URL Update Service. Exception={1}", buddiName, e.ToString());
			}
			return url;
		}

		/// <summary>
		/// FeatureLevelSelectorViewModel
		/// </summary>
		public FeatureLevelSelectorViewModel()
		{
			// TaskScheduler.FromCurrentSynchronizationContext throws when the current thread has
			// no synchronization context.
			uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());

			MarkDefaultCommand = new RelayCommand<object>(OnMarkDefaultCommand, CanMarkDefaultCommandExecute);
			CommandSignIn = new RelayCommand<object>(OnSignInCommand);
			RefreshCommand = new RelayCommand<object>(OnRefreshCommand);
			HelpCommand = new RelayCommand<object>(OnHelpCommand);
			ContactUsCommand = new RelayCommand<object>(OnContactUsCommand);
			ExitCommand = new RelayCommand<object>(OnExitCommand);
		}

		/// <summary>
		/// init
		/// </summary>
		public void init()
		{
			// The product load starts only for a logged-in user; the reset-mode lock and state are
			// read either way.
			GetUserName();
			if (IsLoggedIn)
			{
				LoadProductsFromServer();
			}

			CheckFlsResetModeLockStatus();
			GetFlsResetModeStatus();
			SelectedProduct = null;
		}

		/// <summary>
		/// LoadProductsFromServer
		/// </summary>
		private void LoadProductsFromServer()
		{
			// The whole load runs off the UI thread; each Dispatcher.Invoke blocks the task until
			// the UI work has finished.
			Task.Run(() =>
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					Mouse.OverrideCursor = Cursors.Wait;
					Application.Current.MainWindow.Activate();
					IsRefreshEnabled = false;
				});
				try
				{
					// The finally block resets the UI state and picks a filter even if
					// RetrieveFeatureLevels fails.
					RetrieveFeatureLevels();
				}
				finally
				{
					Application.Current.Dispatcher.Invoke(() =>
					{
						IsRefreshEnabled = true;
						Mouse.OverrideCursor = null;
						// Perpetual is tried first; for example, if every row is a subscription,
						// the perpetual view is empty and the filter falls back to All.
						SelectedFilter = LicenseFilters[1]; // default to the perpetuals
						if (FilteredProducts.Count == 0)
						{
							SelectedFilter = LicenseFilters[0]; // else show all
						}
						// Needed because the SelectedFilter setter raises no change notification
						// of its own.
						RaisePropertyChanged(() => SelectedFilter);
						Application.Current.MainWindow.Activate();
					});
				}
			});
		}

		private void CheckFlsResetModeLockStatus()
		{
			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				// The reset-mode controls are enabled only when the service reports the setting as
				// not locked.
				FlsResetModeEnabled = !client.GetFeatureLevelSelectorResetModeLockedStatus();
			}
		}

		private void GetFlsResetModeStatus()
		{
			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				var flsResetModeSetting = client.GetFeatureLevelSelectorResetMode();
				// Controls are shown unless the service reports NoAction.
				FlsResetModeVisible = (flsResetModeSetting.Item1 != FlsResetMode.NoAction);

				if (FlsResetModeVisible)
				{
					// Setting reset mode for controlled environment
					_selectedResetMode = ResetModeOptions.FirstOrDefault(x => x.Value == flsResetModeSetting.Item1);
					m_resetModeNumber = flsResetModeSetting.Item2.ToString();
				}
			}
		}

		/// <summary>
		/// ResetProducts
		/// </summary>
		public void ResetRetrievedProducts()
		{
			// Unlike OnRefreshCommand, this leaves FilteredProducts and IsDone untouched.
			Products.Clear();
			CheckedOutProducts.Clear();
			DefaultProducts.Clear();
			ProductCount = 0;
			IsRefreshEnabled = true;
		}

		/// <summary>
		/// Execute a call for each product line the user is allowed to see and have the proper license to see
		/// </summary>
		public void RetrieveFeatureLevels()
		{
			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				try
				{
					s_logger.Debug("Loading products in users contract");

					var contractProducts = client.GetFeatureStringProductsEntitlements();
					contractProducts.ForEach(p =>
					{
						ProductViewModel pvm = new ProductViewModel(p);
						// A contract row is kept only if it passes the startup product filter and
						// the service's IsHHProduct check, and has a non-empty feature string.
						if (IsFilteredProduct(pvm.Id) && client.IsHHProduct(pvm.Id) && !string.IsNullOrEmpty(pvm.FeatureString))
						{
							pvm.Type = client.GetLicenseType(pvm.Id, "1.2.3.4", pvm.FeatureString).ToString();
							// Default and checked-out flags are resolved before the row is added,
							// so it appears already marked.
							FindDefaultProduct(pvm, client);
							Products.Add(pvm);
							// An access kind of 3 marks the row as denied, which blocks it in
							// OnMarkDefaultCommand.
							if (pvm.AccessKind == 3)
							{
								pvm.IsDenied = true;
							}
							if (pvm.IsSelectedDefault)
							{
								IsDone = true;
							}
						}
					});

					foreach (AvailableLicenseItem eval in client.GetEvals())
					{
						if (IsFilteredProduct(eval.Id) && client.IsHHProduct(eval.Id) && !string.IsNullOrEmpty(eval.FeatureString))
						{
							// Evaluations become rows with quantity 1, so the mark-default paths
							// treat them as owned quantity and skip the confirmation dialog.
							ProductViewModel pvm = new ProductViewModel(new ContractProductInfo() { FeatureString = eval.FeatureString, Id = eval.Id, Name = eval.Name, Quantity = 1 });
							pvm.Type = "Evaluation";
							FindDefaultProduct(pvm, client);
							Products.Add(pvm);
							if (pvm.IsSelectedDefault)
							{
								IsDone = true;
							}
						}
					}

					// Second pass over all rows: once every checked-out name is known, any other
					// row of that name that is not the default is flagged checked out. For
					// example, with two rows named X where one is checked out, that one becomes
					// the default and the other is blocked.
					Products.ForEach(pvm =>
					{
						if (CheckedOutProducts.Contains(pvm.Name) && !pvm.IsSelectedDefault)
						{
							pvm.IsCheckedOut = true;
						}
					});

					ProductCount = Products.Count();
					RaisePropertyChanged(() => SelectFeatureLevelForProduct);
				}
				catch (Exception ex)
				{
					// Any exception ends the load at that point; rows already added stay in
					// Products.
					s_logger.Error("Error importing policy file: {0}" + LinqExtensions.PrintAllExceptions(ex));
				}
			}
		}

		private bool IsFilteredProduct(int productId)
		{
			// return true if no Filtered products have been set
			if (!App.FilteredProducts.Any())
			{
				// With no startup filter, every product id is accepted.
				return true;
			}
			return App.FilteredProducts.Contains(productId);
		}

		/// <summary>
		/// FindDefaultProduct
		/// </summary>
		/// <param name="pvm"></param>
		private void FindDefaultProduct(ProductViewModel pvm, ServiceClientAPI client)
		{
			// After a name is recorded as checked out, later rows of that name skip both checks
			// and stay non-default.
			if (CheckedOutProducts.Contains(pvm.Name))
			{
				return;
			}
			// A checked-out row replaces any earlier default row of the same name, so
			// DefaultProducts keeps one row per name.
			if (GetIsCheckedOut(pvm, client))
			{
				int index = DefaultProducts.FindIndex(item => item.Name == pvm.Name);
				if (index >= 0)
				{
					DefaultProducts[index].IsSelectedDefault = false;
					DefaultProducts.Remove(DefaultProducts[index]);
				}
				pvm.IsSelectedDefault = true;
				CheckedOutProducts.Add(pvm.Name);
				DefaultProducts.Add(pvm);
				return;
			}

			// these would be set as default in a cloud session that is after this client has started. (eg, within a 15 days, another client sets their default) 
			bool exists = DefaultProducts.Any(p => p.Name == pvm.Name);
			if (!exists && String.Compare(pvm.FeatureString, GetDefaultFromServer(pvm.Id, client), System.StringComparison.OrdinalIgnoreCase) == 0)
			{
				pvm.IsSelectedDefault = true;
				DefaultProducts.Add(pvm);
			}
		}

		private bool GetIsCheckedOut(ProductViewModel pvm, ServiceClientAPI client)
		{
			// Checked with a fixed version string and an empty second argument.
			Product product = new Product() { FeatureString = pvm.FeatureString, Id = pvm.Id, Name = pvm.Name, Version = "1.2.3.4" };

			if (client.IsCheckedOutLicense(product, ""))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// SetDefaultOnServer
		/// </summary>
		/// <param name="productId"></param>
		/// <param name="featureString"></param>
		private void SetDefaultOnServer(int productId, string featureString)
		{
			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				try
				{
					s_logger.Debug("Sending SetFeatureLevelString[{0}] = {1}", productId, featureString);
					// Null or empty is sent as the literal marker "empty", which
					// GetDefaultFromServer maps back; other values are lower-cased.
					string _featureString = String.IsNullOrEmpty(featureString) ? "empty" : featureString.ToLowerInvariant();
					client.SetFeatureLevelString(productId, _featureString);
					// IsDone becomes true only after the write succeeds; a failure is logged and
					// leaves it as it was.
					IsDone = true;
				}
				catch (Exception ex)
				{
					s_logger.Error("Error Setting default feature string in license service SetDefautlFeatureString({0},'{1}') - {2}", productId, featureString, LinqExtensions.PrintAllExceptions(ex));
				}
			}

		}

		/// <summary>
		/// GetDefaultFromServer
		/// </summary>
		/// <param name="productId"></param>
		/// <returns></returns>
		private string GetDefaultFromServer(int productId, ServiceClientAPI client)
		{
			try
			{
				string featureString = client.GetFeatureLevelString(productId, false);
				s_logger.Debug("GetDefaultFromServer({0}) = '{1}'", productId, featureString);
				// The marker is matched case-insensitively and returned as an empty string; any
				// exception makes the method return null.
				return (String.Compare(featureString, "empty", true) == 0) ? string.Empty : featureString;
			}
			catch (Exception ex)
			{
				s_logger.Error("Error getting default feature string in license service SetDefautlFeatureString({0}) - {1}", productId, LinqExtensions.PrintAllExceptions(ex));
			}
			return null;
		}

		/// <summary>
		/// ClearDefaultFeatureStringOnServer
		/// </summary>
		/// <param name="productId"></param>
		private void ClearDefaultFeatureStringOnServer(int productId)
		{
			using (ServiceClientAPI client = new ServiceClientAPI())
			{
				try
				{
					// Asks the service to drop the stored default for the product id; failures are
					// only logged.
					client.ClearDefaultFeatureString(productId);
					s_logger.Debug("ClearDefaultFeatureString({0})", productId);
				}
				catch (Exception ex)
				{
					s_logger.Error("Error clearing default feature string in license service ClearDefaultFeatureString({0})", productId, LinqExtensions.PrintAllExceptions(ex));
				}
			}
		}

		/// <summary>
		/// OnCommandSetDefault
		/// </summary>
		/// <param name="pvm"></param>
		private void SetDefault(ProductViewModel pvm)
		{
			// setting to empty product should clear it
			SetDefaultOnServer(pvm.Id, pvm.FeatureString);

			// Every row with the same product id is re-flagged by a case-insensitive
			// feature-string match, so the matching rows become default and the rest are cleared;
			// DefaultProducts is not updated here.
			Products.Where(p => p.Id == pvm.Id).ForEach(p =>
			{
				p.IsSelectedDefault = (String.Compare(p.FeatureString, pvm.FeatureString, true) == 0);
			});
		}
	}
}
