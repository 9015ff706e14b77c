using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Bentley.Licensing.LicenseTool.LicenseEvents;
using Bentley.Licensing.LicenseTool.Messages;
using Bentley.Licensing.LicenseTool.Views;
using Bentley.Licensing.LicenseTool.Utils.ModelLoaders;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    using Entitlement = Bentley.Licensing.LicenseTool.Utils.Model.Entitlement;

    /// <summary>
    /// The main window: its status bar and busy indicator, the entitlements tab, and the reserve and product status
    /// tabs, made when the window has loaded (CommandLoad).
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private static readonly ILog s_logger = LogManager.GetLogger<MainWindowViewModel>();
        private string m_statusText = string.Empty;
        private bool m_showWorkInProgressIndicator;
        private ObservableCollection<Entitlement> m_entitlements = new ObservableCollection<Entitlement>();
        private ReserveLicenseViewModel m_reserveLicense;
        private ProductStatusViewModel m_productStatus;

        public MainWindowViewModel()
        {
            CommandLoad = new RelayCommand(OnLoad);
            CommandAbout = new RelayCommand(() => Open(new AboutView { DataContext = new AboutViewModel() }, Properties.Resources.About_Title));
            CommandLogComment = new RelayCommand(() => Open(new LogCommentView { DataContext = new LogCommentViewModel() }, Properties.Resources.LogComment_Title));
            CommandLogViewer = new RelayCommand(() => Open(new LogViewerView { DataContext = new LogViewerViewModel(new LicenseEventReceiver()) }, Properties.Resources.Main_LogViewer, false));
            CommandDefaultFeatures = new RelayCommand(() => Open(new DefaultFeaturesView { DataContext = new DefaultFeaturesViewModel() }, Properties.Resources.DefaultFeatures_Title));
        }

        public RelayCommand CommandLoad { get; private set; }
        public RelayCommand CommandAbout { get; private set; }
        public RelayCommand CommandLogComment { get; private set; }
        public RelayCommand CommandLogViewer { get; private set; }
        public RelayCommand CommandDefaultFeatures { get; private set; }

        /// <summary>Asks the application for a window showing the view.</summary>
        private void Open(object view, string title, bool modal = true)
        {
            MessengerInstance.Send(new OpenWindowMessage { Content = view, WindowTitle = title, IsModal = modal, Parent = GetType() });
        }

        public string StatusText
        {
            get { return m_statusText; }
            set { m_statusText = value; RaisePropertyChanged(() => StatusText); }
        }

        public bool ShowWorkInProgressIndicator
        {
            get { return m_showWorkInProgressIndicator; }
            set { m_showWorkInProgressIndicator = value; RaisePropertyChanged(() => ShowWorkInProgressIndicator); }
        }

        public ObservableCollection<Entitlement> Entitlements
        {
            get { return m_entitlements; }
            set { m_entitlements = value; RaisePropertyChanged(() => Entitlements); }
        }

        public ReserveLicenseViewModel ReserveLicense
        {
            get { return m_reserveLicense; }
            private set { m_reserveLicense = value; RaisePropertyChanged(() => ReserveLicense); }
        }

        public ProductStatusViewModel ProductStatus
        {
            get { return m_productStatus; }
            private set { m_productStatus = value; RaisePropertyChanged(() => ProductStatus); }
        }

        private void OnLoad()
        {
            ReserveLicense = new ReserveLicenseViewModel();
            ProductStatus = new ProductStatusViewModel();
            MessengerInstance.Send(new RefreshAllMessage());
            Task.Factory.StartNew(() =>
            {
                try
                {
                    Entitlements = new ObservableCollection<Entitlement>(new EntitlementLoader().LoadData());
                }
                catch (Exception ex)
                {
                    s_logger.Error("Failed to load entitlements.\n" + ex);
                    StatusText = Properties.Resources.Error;
                }
            });
        }
    }
}
