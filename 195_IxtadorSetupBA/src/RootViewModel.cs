/*
 * Holds the installer window's top-level UI state. RootViewModel owns the installation and
 * progress child view models and exposes the current InstallationState, which it maps to one of
 * the cached page views from IxtadorBA. In Full display mode, once detection has completed, each
 * state change posts a page refresh to the UI dispatcher. It also supplies the close and cancel
 * commands and the localized window strings, and re-raises those strings when the child's
 * SelectedLanguage changes. CheckResult carries the status and optional details of an external
 * check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ixtador.Setup.BA.View;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
namespace Ixtador.Setup.BA
{
    /// <summary>
    /// Outcome of an external check. Details holds extra data and is a string only when set by
    /// IxtadorTrustedStorageCheck.
    /// </summary>
    public class CheckResult
    {
        public CheckStatus checkStatus;
        public object details;

        public CheckResult()
        {
            // Defaults to NoConflict with no details, so a caller that never sets a status reports
            // no conflict.
            this.checkStatus = CheckStatus.NoConflict;
            this.details = null;
        }

        /// <summary>
        /// Returns only the status name, which is what the check methods write into their End log
        /// lines.
        /// </summary>
        public override string ToString()
        {
            return this.checkStatus.ToString();
        }
    } 
    
    public class RootViewModel : PropertyNotifyBase
    {
        public InstallationState PreApplyState { get; set; }

        public InstallationViewModel InstallationViewModel { get; private set; }

        public ProgressViewModel ProgressViewModel { get; private set; }

        public IntPtr ViewWindowHandle { get; set; }

        public RootViewModel()
        {
            this.InstallationViewModel = new InstallationViewModel(this);
            // Subscribed right after construction so that language changes in the child refresh
            // this object's localized strings.
            this.InstallationViewModel.PropertyChanged += InstallationViewModel_PropertyChanged;
            this.ProgressViewModel = new ProgressViewModel(this);
        }


        ICommand cancelCommand;
        ICommand closeCommand;

        public ICommand CloseCommand
        {
            get
            {
                if (this.closeCommand == null)
                {
                    // Closes the root window. RootView must exist, so this command only works when
                    // Run created a window.
                    this.closeCommand = new RelayCommand((param) => IxtadorBA.RootView.Close());
                }
                return this.closeCommand;
            }
        }


        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    // Cancel can run only while State is Applying. Answering Yes sets Canceled to
                    // true and answering No sets it to false, so a later No clears an earlier Yes.
                    this.cancelCommand = new RelayCommand(
                        (param) =>
                        {
                            lock (this)
                            {
                                this.Canceled = MessageBoxResult.Yes == MessageBox.Show(IxtadorBA.RootView, IxtadorBA.GetLocalizedString("Messagebox_CancelWarning"), IxtadorBA.GetLocalizedString("Title"), MessageBoxButton.YesNo, MessageBoxImage.Hand);
                            }
                        },
                        (param) => State == InstallationState.Applying);
                }

                return this.cancelCommand;
            }
        }

        public bool CancelEnabled
        {
            get
            {
                // Derived from the command's CanExecute, which is why the State setter also raises
                // CancelEnabled.
                return this.CancelCommand.CanExecute(this);
            }
        }

        bool canceled;
        public bool Canceled
        {
            get
            {
                return this.canceled;
            }

            set
            {
                // Raises a notification only on a real change, so assigning the same value again
                // raises nothing.
                if (this.canceled != value)
                {
                    this.canceled = value;
                    this.OnPropertyChanged("Canceled");
                }
            }
        }

        InstallationState state;
        public InstallationState State
        {
            get
            {
                return this.state;
            }

            set
            {
                // Raises State and the dependent CancelEnabled only when the value changes. The
                // page swap is posted with BeginInvoke, so a setter called from another thread
                // neither blocks nor touches the view itself.
                if (this.state != value)
                {
                    this.state = value;
                    this.OnPropertyChanged("State");
                    this.OnPropertyChanged("CancelEnabled");

                    //
                    // Only update the page if the custom view exists. Otherwise, silent and Basic UI levels
                    // will hang when the optional view is being checked for updates and it is null.
                    //
                    if (IxtadorBA.Model.Command.Display == Display.Full)
                    {
                        // Before detection completes, a state change updates bindings only and the
                        // shown page stays the same.
                        if (this.InstallationViewModel.DetectCompleted)
                        {
                            //
                            // Update to the correct view on the UI thread.
                            //
                            IxtadorBA.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    IxtadorBA.RootView.UpdateInnerView();
                                }
                                catch (Exception)
                                { }
                            }));
                        }
                    }
                }
            }
        }

        public UserControl GetCurrentView()
        {
            // Initializing, and any state not listed here, yields null, meaning there is no page
            // to show.
            switch (this.state)
            {
                case InstallationState.LanguageSelection:
                    return IxtadorBA.LanguageSelectionView;
                case InstallationState.DetectedAbsent:
                    return IxtadorBA.InstallView;
                case InstallationState.DetectedNewer:
                    return IxtadorBA.DowngradeView;
                case InstallationState.DetectedOlder:
                    return IxtadorBA.UpgradeView;
                case InstallationState.DetectedPresent:
                    return IxtadorBA.ModifyView;
                case InstallationState.TrustedStorageCheck:
                    return IxtadorBA.TrustedStorageView;
                case InstallationState.Applying:
                    return IxtadorBA.ProgressView;
                case InstallationState.Applied:
                    return IxtadorBA.AppliedView;
                case InstallationState.Failed:
                    return IxtadorBA.FailedView;
                case InstallationState.Initializing:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each localized getter calls GetLocalizedString on every read, so raising its change
        /// notification is enough for bindings to show the current culture's text.
        /// </summary>
        public string Title { get { return IxtadorBA.GetLocalizedString("Title"); } }

        public string LaunchHomePageCommand_ToolTip { get { return IxtadorBA.GetLocalizedString("LaunchHomePageCommand_ToolTip"); } }

        public string CancelCommand_Label { get { return IxtadorBA.GetLocalizedString("CancelCommand_Label"); } }

        public string CancelCommand_ToolTip { get { return IxtadorBA.GetLocalizedString("CancelCommand_ToolTip"); } }

        void InstallationViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a SelectedLanguage change re-raises the four localized properties; the child's
            // other property changes are ignored here.
            if ("SelectedLanguage" == e.PropertyName)
            {
                this.OnPropertyChanged("Title");
                this.OnPropertyChanged("LaunchHomePageCommand_ToolTip");
                this.OnPropertyChanged("CancelCommand_Label");
                this.OnPropertyChanged("CancelCommand_ToolTip");
            }
        }
    }
}
