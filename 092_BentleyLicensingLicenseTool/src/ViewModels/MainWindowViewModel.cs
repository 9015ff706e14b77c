using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Bentley.Licensing.Client.API.Utils;
using Bentley.Licensing.Client.API.V1;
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
            CommandImportPolicyFile = new RelayCommand(() =>
            {
                var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "*.belic;*.zip|*.belic;*.zip" };
                if (dialog.ShowDialog() == true)
                    ImportPolicy(api => api.ImportPolicyFile(dialog.FileName));
            });
            CommandImportPolicyFolder = new RelayCommand(() =>
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        ImportPolicy(api => api.ImportPolicyFromFolder(dialog.SelectedPath));
            });
            CommandSendLogs = new RelayCommand(() => SendLogs());
            CommandActivationWizard = new RelayCommand(OnActivationWizard);
        }

        public RelayCommand CommandLoad { get; private set; }
        public RelayCommand CommandAbout { get; private set; }
        public RelayCommand CommandLogComment { get; private set; }
        public RelayCommand CommandLogViewer { get; private set; }
        public RelayCommand CommandDefaultFeatures { get; private set; }
        public RelayCommand CommandImportPolicyFile { get; private set; }
        public RelayCommand CommandImportPolicyFolder { get; private set; }
        public RelayCommand CommandSendLogs { get; private set; }
        public RelayCommand CommandActivationWizard { get; private set; }

        /// <summary>Asks the application for a window showing the view.</summary>
        private void Open(object view, string title, bool modal = true)
        {
            MessengerInstance.Send(new OpenWindowMessage { Content = view, WindowTitle = title, IsModal = modal, Parent = GetType() });
        }

        /// <summary>
        /// Imports through the licensing service and reports in the status bar: its answer per file is 0 imported,
        /// 1 expired, 2 another machine's, 4 not found, else failed.
        /// </summary>
        private Task ImportPolicy(Func<ServiceClientAPI, List<int>> import)
        {
            StatusText = Properties.Resources.ImportPolicy_Working;
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    List<int> statuses;
                    using (var api = new ServiceClientAPI())
                        statuses = import(api);
                    switch (statuses.Count == 0 ? -1 : statuses.FirstOrDefault(s => s != 0))
                    {
                        case 0: StatusText = statuses.Count > 1 ? Properties.Resources.ImportPolicy_Bulk : Properties.Resources.ImportPolicy_Success; break;
                        case 1: StatusText = Properties.Resources.ImportPolicy_PolicyExpired; break;
                        case 2: StatusText = Properties.Resources.ImportPolicy_InvalidMachine; break;
                        case 4: StatusText = Properties.Resources.ImportPolicy_FileNotFound; break;
                        default: StatusText = Properties.Resources.ImportPolicy_Failed; break;
                    }
                }
                catch (Exception ex)
                {
                    s_logger.Error("Failed to import the policy.\n" + ex);
                    StatusText = Properties.Resources.ImportPolicy_Failed;
                }
            });
        }

        private Task SendLogs()
        {
            StatusText = Properties.Resources.SendLogs_Working;
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    using (var api = new ServiceClientAPI())
                        StatusText = api.SendLogsNow() ? Properties.Resources.SendLogs_Success : Properties.Resources.SendLogs_Error;
                }
                catch (Exception ex)
                {
                    s_logger.Error("Failed to send the logs.\n" + ex);
                    StatusText = Properties.Resources.SendLogs_Error;
                }
            });
        }

        /// <summary>Starts the activation wizard from the licensing service's install folder.</summary>
        private void OnActivationWizard()
        {
            try
            {
                Process.Start(LicenseServiceInfo.GetActivationWizardPath());
            }
            catch (Exception ex)
            {
                s_logger.Error("Failed to start the activation wizard.\n" + ex);
                StatusText = Properties.Resources.Error;
            }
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
