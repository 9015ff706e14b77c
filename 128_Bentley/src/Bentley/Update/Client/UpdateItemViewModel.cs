/*
 * Shows one update package as a list row, built from that package's data. The constructor
 * subscribes to the planning, download and install events of UpdateClientModel.Model, and Dispose
 * removes each of those handlers again. Every package-specific handler first checks IsThis, so
 * only events for this row's package change it. Those events become State, StateMessage, Progress,
 * IsSelectionEnabled and visibility changes, which are announced through RaisePropertyChanged.
 * During planning the row also writes its checkbox choice back into the event arguments as INSTALL
 * or SKIP.
 */
using System;
using System.Windows;
using Bentley.Update.Data;

namespace Bentley.Update.Client
    {
    internal class UpdateItemViewModel : NotifyPropertyChanged, IDisposable
        {
        /// <summary>
        /// Starts as true, but the constructor overwrites it from the requested state through the
        /// IsChecked setter.
        /// </summary>
        private  Boolean                                   m_isChecked              = true;
        private  Boolean                                   m_isDisposed             = false;
        private  Boolean                                   m_isSelectionEnabled     = true;
        private  MachineState                              m_machineState;
        private  State                                     m_state;
        private  String                                    m_stateMessage;
        private  Boolean                                   m_indeteminateProgress   = false;
        /// <summary>
        /// A public delegate field that the IsChecked setter calls with the old and new checkbox
        /// values. It is still null while the constructor runs, so the initial IsChecked assignment
        /// notifies nobody.
        /// </summary>
        public   CheckBoxStatusChanged                     CheckBoxStatusChanged;
        /// <summary>
        /// Not initialised, so it starts at Visibility's default value (Visible) until
        /// SetProgressUIState changes it.
        /// </summary>
        private  Visibility                                m_releaseDataVisibility;
        /// <summary>
        /// Stays hidden until a state other than NONE reaches SetProgressUIState.
        /// </summary>
        private  Visibility                                m_progressBarVisibility  = Visibility.Hidden;
        private  UInt32                                    m_progress               = 0;

        /// <summary>
        /// MachineState is assigned before State, and both setters write StateMessage, so the
        /// message from State is the one kept. For example, machineState INSTALLED with state NONE
        /// ends with the State_None message. IsChecked becomes true only when the requested state
        /// is INSTALL or DOWNLOAD.
        /// </summary>
        public UpdateItemViewModel(String packageId, String updateName, String version, Boolean isNew , String description, String releaseteDate, State state, RequestedState requestedState, MachineState machineState, UpdateCategory category)
            {
            PackageId         = packageId;
            Name              = updateName;
            Version           = version;
            Category          = category;
            Description       = description;
            ReleaseDate       = releaseteDate;
            MachineState      = machineState;
            State             = state;
            IsChecked         = ((requestedState == RequestedState.INSTALL) || (requestedState == RequestedState.DOWNLOAD));

            // Clears the package's IsNew flag once a row has been built for it.
            var package = Database.INSTANCE.GetPackage (packageId);
            package.IsNew = false;

            // Each handler added here has a matching removal in Dispose. Without Dispose, the
            // model's events keep this instance reachable and it keeps reacting.
            UpdateClientModel.Model.PlanUpdatePackageBegin    += UpdateItem_PlanUpdatePackageBegin;
            UpdateClientModel.Model.DownloadPackageBegin      += UpdateItem_DownloadBegin;
            UpdateClientModel.Model.DownloadPackageComplete   += UpdateItem_DownloadComplete;
            UpdateClientModel.Model.DownloadPackageProgress   += UpdateItem_DownloadProgress;
            UpdateClientModel.Model.InstallPackageBegin       += UpdateItem_InstallBegin;
            UpdateClientModel.Model.InstallPackageProgress    += UpdateItem_InstallProgress;
            UpdateClientModel.Model.InstallPackageComplete    += UpdateItem_InstallComplete;
            UpdateClientModel.Model.PlanUpdateBegin           += Model_PlanUpdateBegin;

            // If a session is already running when the row is created, the checkbox starts locked,
            // as if Model_PlanUpdateBegin had already fired.
            if (UpdateClientModel.Model.IsSessionWorking)
                IsSelectionEnabled = false;
            }

        public void  Dispose ()
            {
            // A second call returns here, so the handlers are removed only once.
            if (m_isDisposed)
                return;
            
            UpdateClientModel.Model.PlanUpdatePackageBegin    -= UpdateItem_PlanUpdatePackageBegin;
            UpdateClientModel.Model.DownloadPackageBegin      -= UpdateItem_DownloadBegin;
            UpdateClientModel.Model.DownloadPackageComplete   -= UpdateItem_DownloadComplete;
            UpdateClientModel.Model.DownloadPackageProgress   -= UpdateItem_DownloadProgress;
            UpdateClientModel.Model.InstallPackageBegin       -= UpdateItem_InstallBegin;
            UpdateClientModel.Model.InstallPackageProgress    -= UpdateItem_InstallProgress;
            UpdateClientModel.Model.InstallPackageComplete    -= UpdateItem_InstallComplete;
            UpdateClientModel.Model.PlanUpdateBegin           -= Model_PlanUpdateBegin;

            m_isDisposed                                       = true;
            }

        public  String                      PackageId
            {
            get;
            private set;
            }
        
        public  String                      Name
            {
            get;
            private set;
            }

        public String ProductName { get; private set; }

        /// <summary>
        /// Appends the version in parentheses when there is one: Name "Tool" with Version "1.2"
        /// gives "Tool (1.2)". A null or empty Version gives just the Name.
        /// </summary>
        public String PackageCompleteName
            {
            get
                {           
                if (!String.IsNullOrEmpty (Version))
                    return String.Format ("{0} ({1})", Name, Version);
                else
                    return Name;
                }
            }

        public  String                      Version
            {
            get;
            private set;
            }
        
        public  String                      Description
            {
            get;
            private set;
            }

        public  String                      ReleaseDate
            {
            get;
            private set;
            }    
        
        public MachineState                 MachineState
            {
            get
                {
                return m_machineState;
                }
            // Only refreshes StateMessage and does not touch m_state or the visibilities. NONE,
            // INSTALLED and DOWNLOADED have their own messages, and any other machine state gets
            // the NONE message.
            set
                {
                m_machineState = value;
                
                switch (m_machineState)
                    {
                    case MachineState.NONE:
                        StateMessage = GetStateMessage (State.NONE);
                        break;
                    case MachineState.INSTALLED:
                        StateMessage = GetStateMessage (State.INSTALLED);
                        break;
                    case MachineState.DOWNLOADED:
                        StateMessage = GetStateMessage (State.DOWNLOADED);
                        break;
                    default:
                        StateMessage = GetStateMessage (State.NONE);
                        break;
                    }
                }
            }

        public  State                       State
            {
            get
                {
                return m_state;
                }
            // Every assignment rewrites StateMessage. The visibilities are recomputed only for
            // states other than NONE, so setting NONE leaves the current visibility as it is.
            set
                {
                m_state = value; 
                StateMessage = GetStateMessage (value);

                if (value != State.NONE)
                    SetProgressUIState ();
                }
            }

        public  String                     StateMessage
            {
            get
                {
                return m_stateMessage;
                }
            // Raises a change even when the text is the same. Several handlers set State and then
            // StateMessage, and the later assignment is the one shown.
            set
                {
                m_stateMessage = value;
                RaisePropertyChanged ("StateMessage");
                }
            }

        public  UpdateCategory              Category
            {
            get;
            private set;
            }

        public  Boolean                     IsCritical
            {
            get
                {
                return (Category == UpdateCategory.CRITICAL_UPDATE);
                }
            }

        public  Boolean                     IsRecommended
            {
            get
                {
                return (Category == UpdateCategory.RECOMMENDED_UPDATE);
                }
            }

        public  Boolean                     IsExpanded
            {
            get
                {
                return true;
                }
            }

        public  Boolean                     IndeterminateProgress 
            {
            get 
                {
                return m_indeteminateProgress;
                }
            set
                {
                m_indeteminateProgress = value;
                RaisePropertyChanged ("IndeterminateProgress");
                }
            }

        public  Boolean                     IsChecked
            {
            get
                {
                return m_isChecked;
                }
            // Keeps the previous value before overwriting it so CheckBoxStatusChanged gets both.
            // The notifications fire even when the value does not change.
            set
                {
                var isChecked = m_isChecked;
                m_isChecked = value;
                RaisePropertyChanged ("IsChecked");
                if (CheckBoxStatusChanged != null)
                    CheckBoxStatusChanged (isChecked, value);
                }
            }

        public Boolean              IsSelectionEnabled
            {
            get
                {
                return m_isSelectionEnabled;
                }
            set
                {
                m_isSelectionEnabled = value;
                RaisePropertyChanged ("IsSelectionEnabled");
                }
            }

        //================================================================================================================
        /// <summary>
        /// Gets the state message for the given state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private static String                       GetStateMessage (State state)
            {
            // States with no case here, including any added later, map to an empty message.
            switch (state)
                {
                case State.NONE:                return Properties.Resource.State_None;
                case State.DOWNLOADING:         return Properties.Resource.State_Downloading;
                case State.DOWNLOADED:          return Properties.Resource.State_Downloaded;
                case State.FAILED_DOWNLOAD:     return Properties.Resource.State_DowloadFailed;
                case State.INSTALLING:          return Properties.Resource.State_Installing;
                case State.INSTALLED:           return Properties.Resource.State_Installed;
                case State.CANCELLED_INSTALL:   return Properties.Resource.State_UserCancelledInstall;
                case State.PENDING_RESTART:     return Properties.Resource.State_PendingRestart;
                case State.FAILED_INSTALL:      return Properties.Resource.State_InstallFailed;
                default:                        return String.Empty;                
                }
            }

        //================================================================================================================
        // determines if this view model is the view model for package id. 
        private Boolean IsThis  (String packageId)
            {
            // The match is a case-insensitive suffix test, not an equality test. An event id "abc"
            // matches a PackageId of "pkg.ABC" as well as "abc" itself.
            return this.PackageId.EndsWith(packageId, StringComparison.InvariantCultureIgnoreCase);
            }

        //===============================================================================================================
        //  Determines the status text visibilities of the UpdateItemViewModel
        //
        public Visibility ReleaseDataVisiblity
            {
            get
                {
                return m_releaseDataVisibility;
                }
            set
                {
                m_releaseDataVisibility = value;
                RaisePropertyChanged ("ReleaseDataVisiblity");
                }
            }

        //===============================================================================================================
        //  Determines the progress bar visibility of the UpdateItemViewModel
        //
        public Visibility ProgressBarVisibility
            {
            get
                {
                return m_progressBarVisibility;
                }
            set
                {
                m_progressBarVisibility = value;
                RaisePropertyChanged ("ProgressBarVisibility");
                }
            }

        //===============================================================================================================
        //
        public UInt32                       Progress
            {
            get
                {
                return m_progress;
                }
            set
                {
                m_progress = value;
                RaisePropertyChanged ("Progress");
                }
            }

        //================================================================================================================
        private void            UpdateItem_DownloadProgress (object sender, DownloadPackageProgressArgs e)
            {
            if (!IsThis (e.PackageId))
                return;

            // Each progress event also re-asserts DOWNLOADING, which keeps the progress bar
            // visible through SetProgressUIState.
            State = State.DOWNLOADING;

            // Widens to UInt64 before multiplying by 100 so large byte counts do not overflow the
            // product. Example: 512 of 2048 bytes gives 51200 / 2048 = 25.
            this.Progress = (UInt32) ((UInt64) e.Progress * 100 / e.TotalSize);
            }

        //================================================================================================================
        private void            UpdateItem_DownloadComplete (object sender, DownloadPackageCompleteArgs e)
            {
            if (!IsThis (e.PackageId))
                return;

            // Progress is forced to 100 whether or not the download succeeded. The checkbox is
            // unlocked again so the user can choose before the install step.
            this.Progress               =   100;                
            this.IsSelectionEnabled     =   true;

            // Only a reported DOWNLOADED counts as success, and any other state the event carries
            // is shown as FAILED_DOWNLOAD.
            if (e.State == State.DOWNLOADED)
                {
                State = State.DOWNLOADED;
                StateMessage = UpdateItemViewModel.GetStateMessage (Client.State.DOWNLOADED);
                }
            else
                {
                State = State.FAILED_DOWNLOAD;
                StateMessage = UpdateItemViewModel.GetStateMessage (Client.State.FAILED_DOWNLOAD);
                }
            }

        //================================================================================================================
        // called to set the Progress UI state based on current state
        private void SetProgressUIState ()
        {
            // The three checks are independent and cover only five states. FAILED_DOWNLOAD,
            // FAILED_INSTALL, CANCELLED_INSTALL and PENDING_RESTART match none of them, so the
            // previous visibilities stay. For example, the progress bar stays visible after a
            // failed download.
            if (m_state == State.DOWNLOADED || m_state == State.INSTALLED)
            {
                this.ReleaseDataVisiblity = Visibility.Hidden;
                this.ProgressBarVisibility = Visibility.Hidden;
            }

            if (m_state == State.INSTALLING || m_state == State.DOWNLOADING)
            {
                this.ReleaseDataVisiblity = Visibility.Hidden;
                this.ProgressBarVisibility = Visibility.Visible;
            }

            if (m_state == State.NONE)
            {
                this.ReleaseDataVisiblity = Visibility.Visible;
                this.ProgressBarVisibility = Visibility.Hidden;
            }
        }

        //================================================================================================================
        private void            UpdateItem_PlanUpdatePackageBegin (object sender, PlanBeginPackageArgs e)
            {
            // This is the planning step. Every row answers only for its own package, turning the
            // checkbox into INSTALL when checked or SKIP when not.
            if (!IsThis (e.PackageId))
                return;
            
            if (IsChecked == true)             
                e.RequstedState = RequestedState.INSTALL;
            else
                e.RequstedState = RequestedState.SKIP;
            }

        //================================================================================================================
        private void            UpdateItem_DownloadBegin (object sender, DownloadBeginPackageArgs e)
            {
            if (!IsThis (e.PackageId))
                return;

            // Locks the checkbox for the whole download and resets the bar to 0 before progress
            // events start arriving.
            IsSelectionEnabled                  =   false;
            State                               =   State.DOWNLOADING;
            Progress                            =   0;            
            StateMessage                        =   UpdateItemViewModel.GetStateMessage (Client.State.DOWNLOADING);
            }

        //================================================================================================================
        private void            UpdateItem_InstallComplete (object sender, InstallPackageCompleteArgs e)
            {
            if (!IsThis (e.PackageId))
                return;

            // Unlike download completion, the checkbox stays locked after an install completes,
            // whatever the outcome.
            IsSelectionEnabled              =   false;
            IndeterminateProgress           =   false;
            // State comes straight from the event, so SetProgressUIState runs with the reported
            // outcome before the message is chosen below.
            State                           =   e.State;
            Progress                        =   100;
            

            // Messages are picked in this order: INSTALLED first. Next comes error code 3010, but
            // only together with IsRestartRequired; 3010 without that flag falls through. Then
            // code 1618, and otherwise the generic message for e.State.
            if (e.State == State.INSTALLED)
                {                
                StateMessage = UpdateItemViewModel.GetStateMessage (Client.State.INSTALLED);
                }
            else if ((e.ErrorCode == 3010) && (e.IsRestartRequired == true))
                {                
                StateMessage = Client.Properties.Resource.State_RestartRequired;
                }
            else if (e.ErrorCode == 1618)
                {
                StateMessage = Client.Properties.Resource.State_AnotherInstallInProgress;
                }
            else
                {
                StateMessage = GetStateMessage (e.State);               
                }
            }

        //================================================================================================================
        private void            Model_PlanUpdateBegin (object sender, PlanBeginArgs e)
            {
            // There is no package check here, so every row locks its checkbox as soon as any
            // planning begins.
            IsSelectionEnabled = false;
            }

        //================================================================================================================
        private void UpdateItem_InstallProgress (object sender, InstallPackageProgressArgs e)
            {
            if (!IsThis (e.PackageId))
                return;

            // Install progress does not update Progress. While installing, the bar relies on
            // IndeterminateProgress, which InstallBegin sets and InstallComplete clears.
            State = State.INSTALLING;            
            }

        //================================================================================================================
        private void            UpdateItem_InstallBegin (object sender, InstallPackageBeginArgs e)
            {
            if (!IsThis (e.PackageId))
                return;

            // Locks selection, switches to the installing state with a visible bar and makes the
            // bar indeterminate. These are undone only by UpdateItem_InstallComplete.
            IsSelectionEnabled                              =   false;
            State                                           =   State.INSTALLING;
            Progress                                        =   0;
            IndeterminateProgress                           =   true;
            StateMessage                                    =   UpdateItemViewModel.GetStateMessage (Client.State.INSTALLING);
            }
        }

}
