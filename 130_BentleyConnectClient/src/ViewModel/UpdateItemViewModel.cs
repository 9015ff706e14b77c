/*
 * Presents one installable update as a bindable view model that turns update-session events into
 * UI state. The full constructor subscribes to plan, download, install and cancel events on the
 * shared UpdateClientModel.Model. Every one of those handlers except the plan-begin and
 * cancel-completed ones ignores events whose PackageId differs from UpdateId. During planning the
 * item reports its tick box as the requested state. Download and install events then drive State,
 * Progress and StateMessage, and StateMessage is built from State and ErrorCode. Dispose detaches
 * the handlers; until then the model's events hold a reference to the item.
 */
using Common.Logging;
using System.Diagnostics;
using System.Drawing;
using Bentley.QueryWindowsInstaller;
using Bentley.Update.Client;
using System.ComponentModel;
using Bentley.Connect.Client.Properties;
using System.Windows.Forms;
using System;
using Bentley.Cloud.ThickClient.Util;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RelayCommand = GalaSoft.MvvmLight.Command.RelayCommand;

namespace Bentley.Connect.Client.ViewModel
{

    public class UpdateItemViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Invoked from the IsChecked setter with the old and new values. It is a public field, so
        /// it is still null while the constructors assign IsChecked and no callback fires then.
        /// </summary>
        public CheckBoxStatusChanged CheckBoxStatusChanged;
        #region constructors
        /// <summary>
        /// full constructor
        /// </summary>
        /// <param name="updateId"></param>
        /// <param name="updateName"></param>
        /// <param name="version"></param>
        /// <param name="isNew"></param>
        /// <param name="description"></param>
        /// <param name="releaseteDate"></param>
        /// <param name="state"></param>
        /// <param name="requestedState"></param>
        /// <param name="machineState"></param>
        /// <param name="category"></param>
        /// <param name="upgradeCode"></param>
        /// <param name="helpPage"></param>
        /// <param name="isEnabled"></param>
        public UpdateItemViewModel(string updateId, string updateName, string version, bool isNew,
            string description,
            string releaseteDate,
            State state,
            RequestedState requestedState,
            MachineState machineState,
            UpdateCategory category,
            string upgradeCode,
            string helpPage,
            bool isEnabled)
        {
            this.UpdateId = updateId;
            this.Name = updateName;
            this.Version = version;
            this.Category = category;
            this.Description = description;
            this.ReleaseDate = releaseteDate;
            // MachineState is assigned before State because both setters write StateMessage. The
            // message derived from State, set on the next line, is the one that remains.
            this.MachineState = machineState;
            this.State = state;
            this.UpgradeCode = upgradeCode;
            // The tick box starts checked only when the requested state is INSTALL.
            // IsInstallRequested mirrors it until planning confirms or clears it.
            this.IsChecked = ((requestedState == RequestedState.INSTALL) || (requestedState == RequestedState.INSTALL));
            this.IsInstallRequested = this.IsChecked;
            this.HelpPage = (helpPage == null) ? "" : helpPage;
            // The IsEnabled setter also copies its value into IsSelectionEnabled, so this must run
            // before the session check below.
            this.IsEnabled = isEnabled;
            this.ErrorCode = 0;
            // These subscriptions pass handlers of this instance to the shared model. They keep
            // the item reachable, and keep it reacting to events, until Dispose removes them.
            UpdateClientModel.Model.PlanUpdateBegin += new EventHandler<PlanBeginArgs>(Model_PlanUpdateBegin);
            UpdateClientModel.Model.PlanUpdatePackageBegin += new EventHandler<PlanBeginPackageArgs>(UpdateItem_PlanUpdatePackageBegin);
            UpdateClientModel.Model.DownloadPackageBegin += new EventHandler<DownloadBeginPackageArgs>(UpdateItem_DownloadBegin);
            UpdateClientModel.Model.DownloadPackageComplete += new EventHandler<DownloadPackageCompleteArgs>(UpdateItem_DownloadComplete);
            UpdateClientModel.Model.DownloadPackageProgress += new EventHandler<DownloadPackageProgressArgs>(UpdateItem_DownloadProgress);
            UpdateClientModel.Model.InstallPackageBegin += new EventHandler<InstallPackageBeginArgs>(UpdateItem_InstallBegin);
            UpdateClientModel.Model.InstallPackageProgress += new EventHandler<InstallPackageProgressArgs>(UpdateItem_InstallProgress);
            UpdateClientModel.Model.InstallPackageComplete += new EventHandler<InstallPackageCompleteArgs>(UpdateItem_InstallComplete);
            UpdateClientModel.Model.PlanUpdateBegin += new EventHandler<PlanBeginArgs>(Model_PlanUpdateBegin);
            UpdateClientModel.Model.CancelCompleted += Model_CancelCompleted;
            // Joining a session that is already running locks the tick box, overriding the
            // IsSelectionEnabled value just copied from isEnabled.
            if (UpdateClientModel.Model.IsSessionWorking)
                this.IsSelectionEnabled = false;

            InitCommands();
        }

        /// <summary>
        ///  constructor without emty update
        /// </summary>
        /// <param name="updateId"></param>
        /// <param name="updateName"></param>
        /// <param name="version"></param>
        /// <param name="isNew"></param>
        /// <param name="state"></param>
        /// <param name="requestedState"></param>
        /// <param name="machineState"></param>
        /// <param name="category"></param>
        /// <param name="upgradeCode"></param>
        /// <param name="helpPage"></param>
        public UpdateItemViewModel(string updateId, string updateName, string version, bool isNew,
            State state,
            RequestedState requestedState,
            MachineState machineState,
            UpdateCategory category,
            string upgradeCode,
            string helpPage)
        {
            this.UpdateId = updateId;
            this.Name = updateName;
            this.Version = version;
            this.Category = category;
            // Description and ReleaseDate get fixed literal text here instead of caller-supplied
            // values.
            this.Description = "~Desc";
            this.ReleaseDate = "~date";
            this.MachineState = machineState;
            this.State = state;
            this.UpgradeCode = upgradeCode;
            this.HelpPage = (helpPage == null) ? "" : helpPage;
            this.IsChecked = ((requestedState == RequestedState.INSTALL) || (requestedState == RequestedState.INSTALL));
            this.IsInstallRequested = this.IsChecked;
            // This constructor subscribes to no model events, so marking the item disposed turns
            // Dispose into a no-op.
            this.m_isDisposed = true;

            InitCommands();
        }
        #endregion

        #region dispose
        /// <summary>
        /// Guards Dispose so a second call does not try to unsubscribe again.
        /// </summary>
        bool m_isDisposed = false;
        public void Dispose()
        {
            if (m_isDisposed)
                return;
            // Removing a newly created delegate works because delegate equality compares target
            // and method, so it matches the instance added in the constructor.
            UpdateClientModel.Model.PlanUpdatePackageBegin -= new EventHandler<PlanBeginPackageArgs>(UpdateItem_PlanUpdatePackageBegin);
            UpdateClientModel.Model.DownloadPackageBegin -= new EventHandler<DownloadBeginPackageArgs>(UpdateItem_DownloadBegin);
            UpdateClientModel.Model.DownloadPackageComplete -= new EventHandler<DownloadPackageCompleteArgs>(UpdateItem_DownloadComplete);
            UpdateClientModel.Model.DownloadPackageProgress -= new EventHandler<DownloadPackageProgressArgs>(UpdateItem_DownloadProgress);
            UpdateClientModel.Model.InstallPackageBegin -= new EventHandler<InstallPackageBeginArgs>(UpdateItem_InstallBegin);
            UpdateClientModel.Model.InstallPackageProgress -= new EventHandler<InstallPackageProgressArgs>(UpdateItem_InstallProgress);
            UpdateClientModel.Model.InstallPackageComplete -= new EventHandler<InstallPackageCompleteArgs>(UpdateItem_InstallComplete);
            UpdateClientModel.Model.PlanUpdateBegin -= new EventHandler<PlanBeginArgs>(Model_PlanUpdateBegin);
            UpdateClientModel.Model.CancelCompleted -= Model_CancelCompleted;
            m_isDisposed = true;
        }
        #endregion dispose

        #region commands
        /// <summary>
        /// Public, so the command can be re-created after construction. Both constructors call it.
        /// </summary>
        public void InitCommands()
        {
            WhatsNewCommand = new RelayCommand(OnWhatsNewCommand);
        }

        /// <summary>
        /// WhatsNewCommand
        /// </summary>
        public RelayCommand WhatsNewCommand { get; private set; }
        /// <summary>
        /// An empty or null HelpPage shows a warning box. Otherwise Process.Start hands the string
        /// to the shell, which opens it with the associated handler, such as a browser for a URL.
        /// </summary>
        private void OnWhatsNewCommand()
        {
            if (string.IsNullOrEmpty(HelpPage))
            {
                MessageBox.Show(Resources.Message_LinkAccess, Resources.Message_LinkAccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                Process.Start(HelpPage);
        }
        #endregion commands

        public string UpdateId { get; private set; }

        public string Name { get; private set; }
        #region IsInstallRequested
        bool m_isInstallRequested;
        /// <summary>
        /// Set from the tick box at construction and again for this package when planning begins.
        /// It records what was actually requested, while IsChecked may still change.
        /// </summary>
        public bool IsInstallRequested
        {
            get
            {
                return m_isInstallRequested;
            }
            private set
            {
                m_isInstallRequested = value;
                RaisePropertyChanged("IsInstallRequested");
            }
        }
        #endregion property IsInstallRequested

        public string ProductName { get; private set; }

        /// <summary>
        /// Joins name and version for display. Name "Tool" with Version "2.1" gives "Tool (2.1)",
        /// and an empty Version gives just "Tool".
        /// </summary>
        public string PackageCompleteName
        {
            get
            {
                if (!string.IsNullOrEmpty(Version))
                    return String.Format("{0} ({1})", Name, Version);
                else
                    return Name;
            }
        }

        public string Version { get; private set; }

        /// <summary>
        /// Stays 0 until a failed download or install stores the code reported by the model.
        /// GetStateMessage reads it for the failure states.
        /// </summary>
        public int ErrorCode { get; private set; }

        public string Description { get; private set; }

        public string ReleaseDate { get; private set; }
    
        public string HelpPage { get; private set; }

        #region MachineState
        MachineState m_machineState;
        /// <summary>
        /// Maps the installer's machine state onto the matching State message. Any value other than
        /// DOWNLOADED or INSTALLED gets the NONE message, and the State property itself is left
        /// unchanged.
        /// </summary>
        public MachineState MachineState
        {
            get
            {
                return m_machineState;
            }
            set
            {
                m_machineState = value;
                RaisePropertyChanged("MachineState");
                switch (m_machineState)
                {
                    case MachineState.NONE:
                        StateMessage = GetStateMessage(State.NONE);
                        break;
                    case MachineState.DOWNLOADED:
                        StateMessage = GetStateMessage(State.DOWNLOADED);
                        break;
                    case MachineState.INSTALLED:
                        StateMessage = GetStateMessage(State.INSTALLED);
                        break;
                    default:
                        StateMessage = GetStateMessage(State.NONE);
                        break;
                }
            }
        }
        #endregion property MachineState

        #region IsEnabled
        bool m_isEnabled = true;
        public bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
            private set
            {
                m_isEnabled = value;
                RaisePropertyChanged("IsEnabled");
                // Enabling or disabling the item also enables or disables its tick box. Later
                // session events can still change IsSelectionEnabled on their own.
                this.IsSelectionEnabled = value;
            }
        }
        #endregion property IsEnabled
        #region State
        State m_state;
        public State State
        {
            get { return m_state; }
            // Every assignment refreshes StateMessage from the new state and the current
            // ErrorCode. Callers that change ErrorCode afterwards must recompute the message
            // themselves.
            set
            {
                m_state = value;
                RaisePropertyChanged("State");
                StateMessage = GetStateMessage(value);
            }
        }
        #endregion property State

        #region InstallationStartPending
        bool m_installationStartPending;
        /// <summary>
        /// Set when planning includes this package, and cleared when its install is cancelled or
        /// the cancellation completes.
        /// </summary>
        public bool InstallationStartPending
        {
            get
            {
                return m_installationStartPending;
            }
            set
            {
                m_installationStartPending = value;
                RaisePropertyChanged("InstallationStartPending");
            }
        }
        #endregion property InstallationStartPending

        #region StateMessage

        string m_stateMessage;
        public string StateMessage
        {
            get
            {
                return m_stateMessage;
            }
            set
            {
                m_stateMessage = value;
                RaisePropertyChanged("StateMessage");
            }
        }
        #endregion property StateMessage

        #region UpgradeCode

        string m_upgradeCode;
        public string UpgradeCode
        {
            get
            {
                return m_upgradeCode;
            }
            set
            {
                m_upgradeCode = value;
                RaisePropertyChanged("UpgradeCode");
            }
        }
        #endregion property UpgradeCode
        public UpdateCategory Category { get; private set; }

        public bool IsCritical
        {
            get
            {
                return (Category == UpdateCategory.CRITICAL_UPDATE);
            }
        }

        public bool IsRecommended
        {
            get
            {
                return (Category == UpdateCategory.RECOMMENDED_UPDATE);
            }
        }

        public bool IsExpanded { get { return true; } }

        #region IndeterminateProgress

        bool m_indeteminateProgress = false;
        public bool IndeterminateProgress
        {
            get
            {
                return m_indeteminateProgress;
            }
            set
            {
                m_indeteminateProgress = value;
                RaisePropertyChanged("IndeterminateProgress");
            }
        }
        #endregion property IndeterminateProgress

        #region IsChecked
        bool m_isChecked = true;
        #region CheckBoxStatusChanged
        /// <summary>
        /// The callback receives the old and new values on every assignment, even when the value
        /// does not change.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return m_isChecked;
            }
            set
            {
                var oldValue = m_isChecked;
                m_isChecked = value;
                RaisePropertyChanged("IsChecked");
                if (CheckBoxStatusChanged != null)
                {
                    CheckBoxStatusChanged(oldValue, value);
                }
            }
        }
        #endregion property IsChecked
        #endregion CheckBoxStatusChanged

        #region IsSelectionEnabled
        bool m_isSelectionEnabled = true;
        /// <summary>
        /// Controls whether the user may toggle the tick box. Plan begin, download begin and
        /// install begin turn it off, and a completed download turns it back on.
        /// </summary>
        public bool IsSelectionEnabled
        {
            get
            {
                return m_isSelectionEnabled;
            }
            set
            {
                m_isSelectionEnabled = value;
                RaisePropertyChanged("IsSelectionEnabled");
            }
        }
        #endregion property IsSelectionEnabled

        #region Progress
        private uint m_progress = 0;
        /// <summary>
        /// A percentage from 0 to 100. Download progress computes it, while completion handlers
        /// force it to 100.
        /// </summary>
        public uint Progress
        {
            get
            {
                return m_progress;
            }
            set
            {
                m_progress = value;
                RaisePropertyChanged("Progress");
            }
        }
        #endregion property Progress
        #region Icon
        Icon m_icon = null;
        /// <summary>
        /// Loaded lazily on first read. If the lookup yields null, the field stays null and the
        /// next read queries again.
        /// </summary>
        public Icon Icon
        {
            get
            {
                if (m_icon == null)
                    m_icon = QueryInstallerFxForIcon();
                return m_icon;
            }
            set
            {
                m_icon = value;
                RaisePropertyChanged("Icon");
            }
        }
        #endregion property Icon
        #region privates
        /// <summary>
        /// Translates a State into display text from the update client's resources. Both cancelled
        /// states share the user-cancelled message, and unknown states give an empty string.
        /// </summary>
        private string GetStateMessage(State state)
        {
            switch (state)
            {
                case State.NONE:
                    return Update.Client.Properties.Resource.State_None;
                case State.CANCELLED_DOWNLOAD:
                    return Update.Client.Properties.Resource.State_UserCancelledInstall;
                case State.DOWNLOADING:
                    return Update.Client.Properties.Resource.State_Downloading;
                case State.DOWNLOADED:
                    return Update.Client.Properties.Resource.State_Downloaded;
                case State.FAILED_DOWNLOAD:
                    {
                        // These two specific codes get a dedicated service message. Any other
                        // failure code is formatted into the generic download-failed text.
                        if (ErrorCode == -2147023838 || ErrorCode == 1058)
                            return Update.Client.Properties.Resource.State_BitsServiceNotFunctioning;
                        else
                            return string.Format(Update.Client.Properties.Resource.State_DowloadFailed, FormatErrorMessage(ErrorCode));
                    }
                case State.INSTALLING:
                    return Update.Client.Properties.Resource.State_Installing;
                case State.INSTALLED:
                    return Update.Client.Properties.Resource.State_Installed;
                case State.CANCELLED_INSTALL:
                    return Update.Client.Properties.Resource.State_UserCancelledInstall;
                case State.PENDING_RESTART:
                    return Update.Client.Properties.Resource.State_PendingRestart;
                case State.FAILED_INSTALL:
                    return string.Format(Update.Client.Properties.Resource.State_InstallFailed, FormatErrorMessage(ErrorCode));
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds "0x" plus eight upper-case hex digits, then appends a description when one is
        /// found. For example, 5 gives "0x00000005" and key "Error_00000005", and -1 gives
        /// "0xFFFFFFFF".
        /// </summary>
        private static string FormatErrorMessage(int errorCode)
        {
            string hexString = "0x" + errorCode.ToString("X8");
            string resourceKey = string.Format("Error_{0}", errorCode.ToString("X8"));
            // A resource keyed by the hex code takes precedence over the system message.
            string resourceString = Properties.Resources.ResourceManager.GetString(resourceKey);
            StringBuilder sb = new StringBuilder(hexString);

            if (null == resourceString)
            {
                try
                {
                    // Falls back to the Win32 system message for the code. Any exception here is
                    // swallowed, leaving just the hex text.
                    Win32Exception win32Exception = new Win32Exception(errorCode);
                    // Convert.ToString with base 16 gives lower-case, unpadded hex, for example
                    // "Unknown error (0x5)". This matches the generic text for codes the system
                    // cannot describe, and such text is not appended.
                    String unknownString = "Unknown error (0x" + Convert.ToString(errorCode, 16) + ")";
                    resourceString = win32Exception.Message;
                    if (!unknownString.Equals(resourceString))
                        sb.Append(": " + resourceString);
                }
                catch
                {
                }
            }
            else
            {
                sb.Append(": " + resourceString);
            }

            return sb.ToString();
        }

        private bool IsThis(string updateid)
        {
            return this.UpdateId == updateid;
        }


        #region UpdateItem ModelChanged handlers
        /// <summary>
        /// Converts bytes received into a percentage with whole-number division. For example, 250
        /// of 1000 gives 25, and 333 of 1000 gives 33.
        /// </summary>
        private void UpdateItem_DownloadProgress(object sender, DownloadPackageProgressArgs e)
        {
            if (!IsThis(e.PackageId))
                return;
            State = State.DOWNLOADING;
            Progress = e.Progress * 100 / e.TotalSize;
        }

        private void UpdateItem_DownloadComplete(object sender, DownloadPackageCompleteArgs e)
        {
            if (!IsThis(e.PackageId))
                return;

            // Completion forces a full bar whatever the outcome and lets the user change the tick
            // box again.
            Progress = 100;
            IsSelectionEnabled = true;

            if (e.DownloadState == DownloadCompleteState.SUCCESS)
            {
                State = State.DOWNLOADED;
                StateMessage = GetStateMessage(State.DOWNLOADED);
            }
            else
            {
                // State is assigned before ErrorCode, so the State setter formats with the
                // previous code. The message is recomputed on the next lines once the new code is
                // stored.
                State = e.State;
                ErrorCode = e.ErrorCode;
                StateMessage = GetStateMessage(e.State);
            }
        }

        private void UpdateItem_PlanUpdatePackageBegin(object sender, PlanBeginPackageArgs e)
        {
            // This first log line is written before the package filter, so every item logs it for
            // every package event.
            s_logger.InfoFormat("UpdateItemViewModel ({0}): PlanBeginPackageArgs.RequestedState={1}", UpdateId, e.RequestedState);
            if (!IsThis(e.PackageId))
                return;
            s_logger.InfoFormat("UpdateItemViewModel ({0}): PlanBeginPackageArgs.RequestedState={1}, IsChecked={2}", UpdateId, e.RequestedState, IsChecked);

            // The tick box decides the requested state written back into the event args. A checked
            // item is also flagged as pending installation.
            if (this.IsChecked)
            {
                e.RequestedState = RequestedState.INSTALL;
                InstallationStartPending = true;
                IsInstallRequested = true;
            }
            else
            {
                e.RequestedState = RequestedState.None;
                IsInstallRequested = false;
            }
            s_logger.InfoFormat("UpdateItemViewModel ({0}): PlanBeginPackageArgs.RequestedState={1}, IsChecked={2}", UpdateId, e.RequestedState, IsChecked);
        }

        private void UpdateItem_DownloadBegin(object sender, DownloadBeginPackageArgs e)
        {
            if (!IsThis(e.PackageId))
                return;
            // Locks the tick box while this package downloads and resets the bar to 0 for the new
            // transfer.
            IsSelectionEnabled = false;
            State = State.DOWNLOADING;
            Progress = 0;
            StateMessage = GetStateMessage(State.DOWNLOADING);
        }

        private void UpdateItem_InstallComplete(object sender, InstallPackageCompleteArgs e)
        {
            if (!IsThis(e.PackageId))
                return;

            IsSelectionEnabled = false;
            IndeterminateProgress = false;
            // The reported state is applied first, and its message is then overridden below
            // depending on the outcome and error code.
            State = e.State;
            Progress = 100;

            if (e.State == State.INSTALLED)
            {
                // A successful install unticks the item, which raises CheckBoxStatusChanged.
                IsChecked = false;
                StateMessage = GetStateMessage(State.INSTALLED);
            }
            else if (e.State == State.CANCELLED_INSTALL)
            {
                // A cancelled install re-ticks the item and clears the pending flag so it can be
                // requested again.
                IsChecked = true;
                StateMessage = GetStateMessage(e.State);
                InstallationStartPending = false;
            }
            else
            {
                // Specific codes get dedicated messages and leave ErrorCode unchanged. Code 3010
                // uses the restart-required text only when the args also report that a restart is
                // required.
                if (e.ErrorCode == 3010 && e.IsRestartRequired)
                {
                    StateMessage = Properties.Resources.State_RestartRequired;
                }
                else if (e.ErrorCode == 1702 || e.ErrorCode == -1702)
                {
                    StateMessage = Properties.Resources.State_PendingRestart;
                }
                else if (e.ErrorCode == 1618)
                {
                    StateMessage = Properties.Resources.State_AnotherInstallInProgress;
                }
                else
                {
                    // ErrorCode is stored before the message is recomputed, because the State
                    // setter above used the previous code.
                    ErrorCode = e.ErrorCode;
                    StateMessage = GetStateMessage(e.State);
                }
            }
        }


        /// <summary>
        /// Looks for an installed product whose upgrade code matches this item's and returns that
        /// product's icon. Any exception is logged, and when nothing matches the msiexec icon is
        /// returned instead.
        /// </summary>
        private Icon QueryInstallerFxForIcon()
        {
            try
            {
                List<IProduct> filteredList = new List<IProduct>();
                filteredList.AddRange(QueryWindowsInstaller.QueryWindowsInstaller.GetBentleyBundles("BentleyRegistration"));
                filteredList.AddRange(QueryWindowsInstaller.QueryWindowsInstaller.GetComponentClients("{474CE8D8-15C9-4AFB-B916-17963EFB9F46}"));
                // Both sides are parsed as Guid so that differences in letter case or formatting
                // do not prevent a match. An unparsable code throws and ends in the catch block.
                var mslp = filteredList.Where(bp => Guid.Parse(bp.GetUpgradeCode()) == Guid.Parse(UpgradeCode)).FirstOrDefault();
                if (mslp != null)
                    return mslp.GetProperty(ProductPropertyEx.PRODUCT_ICON) as Icon;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("{0}() encountered an error - {1}",
                    MethodBase.GetCurrentMethod().Name, ex.PrintAllExceptions());
            }
            return QueryWindowsInstaller.Util.GetMsiExecIcon();
        }

        /// <summary>
        /// Not filtered by package: any plan start locks the tick box of every subscribed item.
        /// </summary>
        private void Model_PlanUpdateBegin(object sender, PlanBeginArgs e)
        {
            IsSelectionEnabled = false;
        }

        /// <summary>
        /// Only marks the item as installing. The bar stays in indeterminate mode set by
        /// InstallBegin.
        /// </summary>
        private void UpdateItem_InstallProgress(object sender, InstallPackageProgressArgs e)
        {
            if (!IsThis(e.PackageId))
                return;
            State = State.INSTALLING;
        }

        private void UpdateItem_InstallBegin(object sender, InstallPackageBeginArgs e)
        {
            if (!IsThis(e.PackageId))
                return;
            IsSelectionEnabled = false;
            State = State.INSTALLING;
            Progress = 0;
            // The bar shows indeterminate activity until InstallComplete turns it off.
            IndeterminateProgress = true;
            StateMessage = GetStateMessage(State.INSTALLING);
        }
        /// <summary>
        /// Not filtered by package. Items left in CANCELLED_INSTALL when a cancel finishes are
        /// returned to NONE, which also resets their message.
        /// </summary>
        private void Model_CancelCompleted(object sender, EventArgs e)
        {
            if (State == State.CANCELLED_INSTALL)
            {
                InstallationStartPending = false;
                State = State.NONE;
            }
        }
        #endregion UpdateItem ModelChanged handlers

        /// <summary>
        /// Formats the automation text resource with the item's name and version.
        /// </summary>
        public override string ToString()
        {
            return string.Format(Resources.Automation_UpdateItem, Name, Version);
        }
        #endregion

        #region logging

        /// <summary>
        /// Shared by all instances. Used for the planning trace and for icon lookup errors.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(UpdateItemViewModel));
        #endregion logging
    }//cls
}//NS
