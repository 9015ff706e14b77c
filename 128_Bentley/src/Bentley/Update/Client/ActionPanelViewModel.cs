/*
 * Drives the action panel of an update window: its tabs, its install, cancel, resume and close
 * buttons, and its reboot warning, all from events raised by the shared UpdateClientModel.Model.
 * The constructor subscribes to the model's events and replays packages already found if the check
 * has finished. It also reflects a running install session and any pending reboot. Each detected
 * package is routed by category into one of three lazily created lists, and each list's change
 * callback recomputes IsAnythingToInstall. The commands start, cancel, resume or close the
 * session, and the model's begin and complete events then switch which buttons are shown. Dispose
 * detaches the lists and all model subscriptions.
 */
using Bentley.AppInstall;
using System;
using System.Net.NetworkInformation;
using System.Windows;
using Bentley.Update.Client.Properties;

namespace Bentley.Update.Client
    {
    /// <summary>
    /// Action panel view model
    /// </summary>
    class ActionPanelViewModel : NotifyPropertyChanged, IDisposable
    {
        #region data members
        /// <summary>
        /// Makes Dispose run its body once; a second call returns at once instead of unsubscribing
        /// and disposing again.
        /// </summary>
        private bool m_isDisposed;

        // Update-tab and Product-tab
        private bool m_updatesTabSelected;
        /// <summary>
        /// Both tabs stay collapsed until a package of a matching category is added; the products
        /// tab starts out selected, and the updates tab takes the selection once it becomes
        /// visible.
        /// </summary>
        private Visibility m_isUpdateTabVisible = Visibility.Collapsed;
        private bool m_productsTabSelected = true;
        private Visibility m_isProductTabVisible = Visibility.Collapsed;

        // Install button
        private Visibility m_isInstallButtonVisible;
        /// <summary>
        /// Recomputed over all three lists by StatusChangedInList whenever a list reports a change;
        /// AddUpdateToList only ever sets it to true.
        /// </summary>
        private bool m_isAnythingToInstall;

        // Update list
        private UpdateClientListViewModel m_criticalUpdates;
        /// <summary>
        /// These lists and m_criticalUpdates stay null until first read through their properties,
        /// which also hook StatusChangedInList; Dispose unhooks them and sets them back to null.
        /// </summary>
        private UpdateClientListViewModel m_recommendedUpdates;
        private UpdateClientListViewModel m_recommendedProducts;

        //Delegate Commands
        private RelayCommand m_installCommand;
        /// <summary>
        /// Each command is created on the first read of its property and then reused.
        /// </summary>
        private RelayCommand m_cancelCommand;
        private RelayCommand m_closeCommand;
        private RelayCommand m_resumeCommand;

        //Visibility Of RebootWarning
        private Visibility m_isCancelInProgress = Visibility.Collapsed;
        private Visibility m_isPendingReboot = Visibility.Collapsed;
        /// <summary>
        /// Buttons start Hidden, which keeps their layout space, while the warnings start
        /// Collapsed; the install button's field has no initializer, so it starts as Visible, the
        /// enum's default value.
        /// </summary>
        private Visibility m_isCancelButtonVisible = Visibility.Hidden;
        private Visibility m_isCloseButtonVisible = Visibility.Hidden;
        private Visibility m_isResumeButtonVisible = Visibility.Hidden;
    #endregion

        #region constructor and disposer

        public ActionPanelViewModel ()
            {
            // The singleton model holds these handlers and so keeps this instance reachable;
            // Dispose must remove the same nine subscriptions.
            UpdateClientModel.Model.CheckUpdatePackageComplete += CheckUpdateDetected;
            UpdateClientModel.Model.CheckUpdateComplete += Model_CheckUpdateComplete;
            UpdateClientModel.Model.PlanUpdateBegin += Model_PlanUpdateBegin;
            UpdateClientModel.Model.PlanUpdateComplete += Model_PlanUpdateComplete;
            UpdateClientModel.Model.InstallComplete += Model_InstallComplete;
            UpdateClientModel.Model.CancelBegin += Model_CancelBegin;
            UpdateClientModel.Model.CancelCompleted += Model_CancelCompleted;
            UpdateClientModel.Model.ResumeBegin += Model_ResumeBegin;
            UpdateClientModel.Model.ResumeCompleted += Model_ResumeCompleted;

            // When the check finished before this view model existed, its events have already
            // fired, so the packages already in UpdatesList are added here with their current
            // state.
            if (UpdateClientModel.Model.IsCheckUpdateDone)
                {
                foreach (ProductUpdateItem additem in UpdateClientModel.Model.UpdatesList)
                    {
                    this.AddPackageToList (additem.Category, additem.PackageId, additem.State);
                    }
                }

            // A session that is already installing can only be cancelled, so cancel is the only
            // button shown.
            if (UpdateClientModel.Model.IsSessionInstalling)
                {
                IsCancelButtonVisible = Visibility.Visible;
                IsResumeButtonVisible = Visibility.Hidden;
                IsCloseButtonVisible = Visibility.Hidden;
                IsInstallButtonVisible = Visibility.Hidden;
                }

            IsCancelInProgress = Visibility.Collapsed;
            PendingRebootType pendingRebootType;
            // The pending reboot type is only logged; the panel shows a single warning for any
            // type.
            if (Utils.IsPendingReboot (out pendingRebootType))
                {
                LoggerManager.GetLogger ().Warn ("ActionPanelViewModel (): A reboot pending of type {0} is detected.", pendingRebootType.ToString());
                IsPendingReboot = Visibility.Visible;
                }
            else
                {
                LoggerManager.GetLogger ().Info ("ActionPanelViewModel (): There is no pending reboot detected.");
                IsPendingReboot = Visibility.Collapsed;
                }
            }

        /// <summary>
        /// Once planning starts, the reboot warning shown by the constructor is hidden.
        /// </summary>
        private void Model_PlanUpdateBegin (object sender, PlanBeginArgs e)
            {
            IsPendingReboot = Visibility.Collapsed;
            }

        /// <summary>
        /// Install is offered only when the check found at least one product or update; with both
        /// counts at zero, the buttons keep their current state.
        /// </summary>
        private void Model_CheckUpdateComplete (object sender, CheckCompleteArgs e)
            {
            if ((e.Products.Count > 0) || (e.Updates.Count > 0))
                {
                IsInstallButtonVisible = Visibility.Visible;
                IsCancelButtonVisible = Visibility.Hidden;
                IsResumeButtonVisible = Visibility.Hidden;
                IsCloseButtonVisible = Visibility.Hidden;
                }
            }

        /// <summary>
        /// A resumed session is running again, so cancel is the only action offered.
        /// </summary>
        private void Model_ResumeCompleted (object sender, EventArgs e)
            {
            IsCancelButtonVisible = Visibility.Visible;
            IsInstallButtonVisible = Visibility.Hidden;
            IsResumeButtonVisible = Visibility.Hidden;
            IsCloseButtonVisible = Visibility.Hidden;
            }

        /// <summary>
        /// While a resume is starting, every button is hidden until ResumeCompleted picks the next
        /// state.
        /// </summary>
        private void Model_ResumeBegin (object sender, EventArgs e)
            {
            IsResumeButtonVisible = Visibility.Hidden;
            IsCloseButtonVisible = Visibility.Hidden;
            IsInstallButtonVisible = Visibility.Hidden;
            IsCancelButtonVisible = Visibility.Hidden;
            }

        /// <summary>
        /// After a cancel, closing is the only action left, and the cancel progress indicator is
        /// removed.
        /// </summary>
        private void Model_CancelCompleted (object sender, EventArgs e)
            {
            IsResumeButtonVisible = Visibility.Hidden;
            IsCloseButtonVisible = Visibility.Visible;
            IsInstallButtonVisible = Visibility.Hidden;
            IsCancelButtonVisible = Visibility.Hidden;
            IsCancelInProgress = Visibility.Collapsed;
            }

        /// <summary>
        /// While a cancel runs, all buttons are hidden and the in-progress indicator is shown until
        /// CancelCompleted.
        /// </summary>
        private void Model_CancelBegin (object sender, EventArgs e)
            {
            IsCancelButtonVisible = Visibility.Hidden;
            IsResumeButtonVisible = Visibility.Hidden;
            IsCloseButtonVisible = Visibility.Hidden;
            IsInstallButtonVisible = Visibility.Hidden;
            IsCancelInProgress = Visibility.Visible;
            }

        /// <summary>
        /// Each list is unhooked from StatusChangedInList before being disposed and set to null,
        /// then the model subscriptions are removed; the flag is set last.
        /// </summary>
        public void Dispose ()
            {
            if (m_isDisposed)
                {
                return;
                }
            if (this.CriticalUpdates != null)
                {
                this.m_criticalUpdates.UpdateListChangedCallBack -= StatusChangedInList;
                this.CriticalUpdates.Dispose ();
                this.m_criticalUpdates = null;
                }
            if (this.RecommendedUpdates != null)
                {
                this.m_recommendedUpdates.UpdateListChangedCallBack -= StatusChangedInList;
                this.RecommendedUpdates.Dispose ();
                this.m_recommendedUpdates = null;
                }
            if (this.RecommendedProducts != null)
                {
                this.m_recommendedProducts.UpdateListChangedCallBack -= StatusChangedInList;
                this.RecommendedProducts.Dispose ();
                this.m_recommendedProducts = null;
                }
            // These mirror the nine subscriptions made in the constructor, one for one.
            UpdateClientModel.Model.CheckUpdatePackageComplete -= CheckUpdateDetected;
            UpdateClientModel.Model.CheckUpdateComplete -= Model_CheckUpdateComplete;
            UpdateClientModel.Model.PlanUpdateBegin -= Model_PlanUpdateBegin;
            UpdateClientModel.Model.PlanUpdateComplete -= Model_PlanUpdateComplete;
            UpdateClientModel.Model.InstallComplete -= Model_InstallComplete;
            UpdateClientModel.Model.CancelBegin -= Model_CancelBegin;
            UpdateClientModel.Model.CancelCompleted -= Model_CancelCompleted;
            UpdateClientModel.Model.ResumeBegin -= Model_ResumeBegin;
            UpdateClientModel.Model.ResumeCompleted -= Model_ResumeCompleted;
            m_isDisposed = true;
            }
        #endregion

        #region properties

        /// <summary>
        /// Raises a change and switches the selection only when the value actually changes, so
        /// adding many updates selects the updates tab once; becoming Visible moves the selection
        /// from the products tab to the updates tab.
        /// </summary>
        public Visibility IsUpdateTabVisible
            {
            get { return this.m_isUpdateTabVisible; }
            set
                {
                if (this.m_isUpdateTabVisible != value)
                    {
                    this.m_isUpdateTabVisible = value;
                    this.RaisePropertyChanged ("IsUpdateTabVisible");
                    if (this.m_isUpdateTabVisible == Visibility.Visible)
                        {
                        ProductsTabSelected = false;
                        UpdatesTabSelected = true;
                        }
                    }
                }
            }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public bool ProductsTabSelected
            {
            get { return this.m_productsTabSelected; }
            set
                {
                this.m_productsTabSelected = value;
                this.RaisePropertyChanged ("ProductsTabSelected");
                }
            }

        public bool UpdatesTabSelected
            {
            get { return this.m_updatesTabSelected; }
            set
                {
                this.m_updatesTabSelected = value;
                this.RaisePropertyChanged ("UpdatesTabSelected");
                }
            }

        /// <summary>
        /// Unlike the selection properties, this raises a change only when the value differs.
        /// </summary>
        public Visibility IsProductTabVisible
            {
            get { return this.m_isProductTabVisible; }
            set
                {
                if (this.m_isProductTabVisible != value)
                    {
                    this.m_isProductTabVisible = value;
                    this.RaisePropertyChanged ("IsProductTabVisible");
                    }
                }
            }

        /// <summary>
        /// Raises PropertyChanged on every set, so repeating the same value still notifies
        /// bindings.
        /// </summary>
        public Visibility IsInstallButtonVisible
            {
            get { return this.m_isInstallButtonVisible; }
            set
                {
                this.m_isInstallButtonVisible = value;
                this.RaisePropertyChanged ("IsInstallButtonVisible");
                }
            }

        public Visibility IsCancelInProgress
            {
            get { return this.m_isCancelInProgress; }
            set
                {
                this.m_isCancelInProgress = value;
                this.RaisePropertyChanged ("IsCancelInProgress");
                }
            }

        public Visibility IsPendingReboot
            {
            get { return this.m_isPendingReboot; }
            set
                {
                this.m_isPendingReboot = value;
                this.RaisePropertyChanged ("IsPendingReboot");
                }
            }

        public Visibility IsCancelButtonVisible
            {
            get { return this.m_isCancelButtonVisible; }
            set
                {
                this.m_isCancelButtonVisible = value;
                this.RaisePropertyChanged ("IsCancelButtonVisible");
                }
            }

        /// <summary>
        /// To judge whether there an update can be installed
        /// </summary>
        public bool IsAnythingToInstall
            {
            get { return this.m_isAnythingToInstall; }
            set
                {
                this.m_isAnythingToInstall = value;
                this.RaisePropertyChanged ("IsAnythingToInstall");
                }
            }

        public Visibility IsCloseButtonVisible
            {
            get { return this.m_isCloseButtonVisible; }
            set
                {
                this.m_isCloseButtonVisible = value;
                this.RaisePropertyChanged ("IsCloseButtonVisible");
                }
            }

        public Visibility IsResumeButtonVisible
            {
            get { return this.m_isResumeButtonVisible; }
            set
                {
                this.m_isResumeButtonVisible = value;
                this.RaisePropertyChanged ("IsResumeButtonVisible");
                }
            }

        #endregion

        #region operations

        /// <summary>
        /// Reuses the path for newly detected packages, so existing updates land in the same lists.
        /// </summary>
        private void ExistingUpdateDetected (object sender, ExistingUpdateDetectArgs e)
            {
            CheckUpdateDetected (sender, e);
            }

        /// <summary>
        /// Categories other than the three listed fall through the switch and are ignored. Critical
        /// and recommended updates reveal the updates tab, whose setter also selects it, while
        /// recommended products reveal only the products tab.
        /// </summary>
        private void AddPackageToList (UpdateCategory category, string packageId, State state = State.NONE)
            {
            switch (category)
                {
                case UpdateCategory.CRITICAL_UPDATE:
                    AddUpdateToList (this.CriticalUpdates, packageId, state);
                    IsUpdateTabVisible = Visibility.Visible;
                    break;
                case UpdateCategory.RECOMMENDED_UPDATE:
                    AddUpdateToList (this.RecommendedUpdates, packageId, state);
                    IsUpdateTabVisible = Visibility.Visible;
                    break;
                case UpdateCategory.RECOMMENDED_PRODUCT:
                    AddUpdateToList (this.RecommendedProducts, packageId, state);
                    IsProductTabVisible = Visibility.Visible;
                    break;
                }
            }

        /// <summary>
        /// The model raises this once per detected package; no state is passed, so the default NONE
        /// is used.
        /// </summary>
        private void CheckUpdateDetected (object sender, CheckUpdateDetectCompleteArgs e)
            {
            AddPackageToList (e.Category, e.PackageId);
            }

        /// <summary>
        /// Looks the package up again in the model and builds the item from the model's current
        /// fields; when the model returns null for the id, nothing is added.
        /// </summary>
        private void AddUpdateToList (UpdateClientListViewModel group, string packageId, State state)
            {
            ProductUpdateItem item = UpdateClientModel.Model.GetProductUpdateItem (packageId);
            if (item != null)
                {
                UpdateItemViewModel newItem = new UpdateItemViewModel (
                    packageId,
                    item.Name,
                    item.Version,
                    item.IsNew,
                    item.Description,
                    item.ReleaseDate,
                    item.State,
                    item.RequestedState,
                    item.MachineState,
                    item.Category);
                // A checked new item can make the flag true but never clears it; clearing is left
                // to StatusChangedInList.
                if (newItem.IsChecked && !this.IsAnythingToInstall)
                    {
                    this.IsAnythingToInstall = true;
                    }
                // Progress is copied only for items that are still downloading, so the list
                // resumes showing the download where it stands.
                if (item.State == State.DOWNLOADING)
                    {
                    newItem.Progress = item.ProgressPercentage;
                    }
                group.Add (newItem);
                }
            }

        /// <summary>
        /// Returns true at the first checked item; a null list, a null item collection or an empty
        /// one counts as nothing selected.
        /// </summary>
        private bool IsAnythingSelectedInList (UpdateClientListViewModel list)
            {
            if (list == null)
                {
                return false;
                }
            if ((list.UpdateItems != null) && (list.UpdateItems.Count > 0))
                {
                foreach (UpdateItemViewModel item in list.UpdateItems)
                    {
                    if (item.IsChecked)
                        {
                        return true;
                        }
                    }
                }
            return false;
            }

        /// <summary>
        /// Checks the list that changed first, then each of the three lists, and sets the flag to
        /// false only when none has a checked item. For example, unchecking the last critical
        /// update while a recommended product is still checked gives false for the changed list,
        /// false for critical, false for recommended updates and true for products, so the flag
        /// stays true. The getters used here create any list that does not exist yet.
        /// </summary>
        private void StatusChangedInList (UpdateClientListViewModel list, UpdateItemViewModel item)
            {
            if (IsAnythingSelectedInList (list))
                {
                this.IsAnythingToInstall = true;
                }
            else
                {
                if (IsAnythingSelectedInList (this.CriticalUpdates))
                    {
                    this.IsAnythingToInstall = true;
                    }
                else
                    {
                    if (IsAnythingSelectedInList (this.RecommendedUpdates))
                        {
                        this.IsAnythingToInstall = true;
                        }
                    else
                        {
                        if (IsAnythingSelectedInList (this.RecommendedProducts))
                            {
                            this.IsAnythingToInstall = true;
                            }
                        else
                            {
                            this.IsAnythingToInstall = false;
                            }
                        }
                    }
                }
            }

        #endregion
        #region ViewModel Properties
        /// <summary>
        /// Creates the list with its localized group title and hooks StatusChangedInList on first
        /// read, so this getter never returns null.
        /// </summary>
        public UpdateClientListViewModel CriticalUpdates
            {
            get
                {
                if (m_criticalUpdates == null)
                    {
                    m_criticalUpdates = new UpdateClientListViewModel (Properties.Resource.ActionPanel_CriticalUpdateGroupTitle);
                    m_criticalUpdates.UpdateListChangedCallBack += StatusChangedInList;
                    }
                return m_criticalUpdates;
                }
            }

        public UpdateClientListViewModel RecommendedUpdates
            {
            get
                {
                if (m_recommendedUpdates == null)
                    {
                    m_recommendedUpdates = new UpdateClientListViewModel (Properties.Resource.ActionPanel_RecommendedUpdateGroupTitle);
                    m_recommendedUpdates.UpdateListChangedCallBack += StatusChangedInList;
                    }
                return m_recommendedUpdates;
                }
            }

        public UpdateClientListViewModel RecommendedProducts
            {
            get
                {
                if (m_recommendedProducts == null)
                    {
                    m_recommendedProducts = new UpdateClientListViewModel (Properties.Resource.ActionPanel_ProductsGroupTitle);
                    m_recommendedProducts.UpdateListChangedCallBack += StatusChangedInList;
                    }
                return m_recommendedProducts;
                }
            }

        /// <summary>
        /// The click swaps the install button for cancel, marks the call as a user action, and then
        /// picks the next step from the model's current stage. DOWNLOAD or DOWNLOADED needs only
        /// Install. PLANNED needs Download then Install. Any other stage starts Plan, and
        /// Model_PlanUpdateComplete then calls Download and Install.
        /// </summary>
        public RelayCommand InstallCommand
            {
            get
                {
                if (null == m_installCommand)
                    {
                    m_installCommand = new RelayCommand (() =>
                        {
                        IsInstallButtonVisible = Visibility.Hidden;
                        IsCancelButtonVisible = Visibility.Visible;
                        IsResumeButtonVisible = Visibility.Hidden;
                        IsCloseButtonVisible = Visibility.Hidden;
                        // Set before any model call so that the plan, download or install started
                        // below runs as a user action.
                        UpdateClientModel.Model.CallingAgent = CallingAgent.USER_ACTION;

                        if (UpdateClientModel.Model.CurrentStage == Stage.DOWNLOAD || UpdateClientModel.Model.CurrentStage == Stage.DOWNLOADED)
                            {
                            LoggerManager.GetLogger ().Info ("InstallCommand (): Calling Install () chain, as Download is already in progress or completed");
                            UpdateClientModel.Model.Install ();
                            }
                        else if (UpdateClientModel.Model.CurrentStage == Stage.PLANNED)
                            {
                            LoggerManager.GetLogger ().Info ("InstallCommand (): Calling Download () and Install () chain, as Planning is already is already done");
                            UpdateClientModel.Model.Download ();
                            UpdateClientModel.Model.Install ();
                            }
                        else
                            {
                            LoggerManager.GetLogger ().Info ("InstallCommand (): Calling Plan () as, not the Plan is not done.");
                            UpdateClientModel.Model.Plan ();
                            }
                        });
                    }
                return m_installCommand;
                }
            }

        /// <summary>
        /// Asks for confirmation first; answering No leaves the session running. The buttons are
        /// then changed by the CancelBegin and CancelCompleted handlers, not here.
        /// </summary>
        public RelayCommand CancelCommand
            {
            get
                {
                if (null == m_cancelCommand)
                    {
                    m_cancelCommand = new RelayCommand (() =>
                        {
                        if (MessageBoxResult.Yes == MessageBox.Show (Resource.ActionPanel_VerifyUserCancel, Resource.UpdateClient_Title, MessageBoxButton.YesNo))
                            {
                            UpdateClientModel.Model.CancelSessionAsync ();
                            }
                        });
                    }
                return m_cancelCommand;
                }
            }

        /// <summary>
        /// Closes the session with false and then closes the client window.
        /// </summary>
        public RelayCommand CloseCommand
            {
            get
                {
                if (null == m_closeCommand)
                    {
                    m_closeCommand = new RelayCommand (() =>
                        {
                        UpdateClientModel.Model.CloseSession (false);
                        UpdateClient.Client.CloseWindow ();
                        });
                    }
                return m_closeCommand;
                }
            }

        /// <summary>
        /// Starts the resume asynchronously; the buttons are changed by the ResumeBegin and
        /// ResumeCompleted handlers.
        /// </summary>
        public RelayCommand ResumeCommand
            {
            get
                {
                if (null == m_resumeCommand)
                    {
                    m_resumeCommand = new RelayCommand (() =>
                        {
                        UpdateClientModel.Model.ResumeSessionAsync ();
                        });
                    }
                return m_resumeCommand;
                }
            }
            #endregion

        /// <summary>
        /// Once installation finishes, close is the only action offered.
        /// </summary>
        private void Model_InstallComplete (object sender, InstallCompleteArgs e)
            {
            IsCloseButtonVisible = Visibility.Visible;
            IsInstallButtonVisible = Visibility.Hidden;
            IsCancelButtonVisible = Visibility.Hidden;
            IsResumeButtonVisible = Visibility.Hidden;
            }

        /// <summary>
        /// Continues the chain that InstallCommand starts with Plan, by downloading and installing
        /// the same way as its PLANNED branch.
        /// </summary>
        private void Model_PlanUpdateComplete (object sender, PlanCompleteArgs e)
            {
            UpdateClientModel.Model.Download ();
            UpdateClientModel.Model.Install ();
            }
        }
    }
