/*
 * Backs a WPF page that lists available product updates grouped by category, tracks which items
 * the user has checked, and drives an update session through check, plan, download and install.
 * Init wires the query service's UpdatesFound and preference events and the login event to
 * reloads, which rebuild CategorizedUpdates from GetUpdates and recompute SelectedUpdates from
 * each item's IsChecked. The first install request subscribes to the update model's session
 * events: PlanUpdateComplete requests Download then Install, and InstallComplete or
 * CancelCompleted clear InstallationInProgress and set InstallationFinished. Handlers that touch
 * bound state marshal their work through uiFactory, so events raised on other threads update the
 * collections on the thread that ran Init.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using RelayCommand = GalaSoft.MvvmLight.Command.RelayCommand;
using Bentley.Update.Client;
using Bentley.Update.Data;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Helpers;
using Common.Logging;
using Bentley.Connect.Client.Properties;
using Bentley.Discovery.Buddi.Client;

namespace Bentley.Connect.Client.ViewModel
{
    /// <summary>
    /// This class contains all of the data required to display the 'InstallUpdateProducts' page. 
    /// </summary>
    public partial class UpdateListViewModel : ViewModelBase, IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(UpdateListViewModel));
        private IClientUpdateQueryService _clientUpdateQueryService;
        /// <summary>
        /// Task factory bound to the synchronization context captured when Init runs; every task
        /// started through it runs on that thread, so Init must run on the UI thread, where such a
        /// context exists, before any service event can arrive.
        /// </summary>
        private TaskFactory uiFactory = null;

        /// <summary>
        /// List of categories of available things that can be installed
        /// Under each category, a list of individual items
        /// </summary>
        private ObservableCollection<CategorizedUpdateListViewModel> m_categorizedUpdates;
        /// <summary>
        /// Lazily creates an empty collection on first read, so the getter never returns null;
        /// assigning replaces the whole collection and notifies bindings, while the Add and Clear
        /// calls elsewhere rely on the collection's own change notifications.
        /// </summary>
        public ObservableCollection<CategorizedUpdateListViewModel> CategorizedUpdates
        {
            get
            {
                if (m_categorizedUpdates == null)
                {
                    m_categorizedUpdates = new ObservableCollection<CategorizedUpdateListViewModel>();
                }
                return m_categorizedUpdates;
            }
            set 
            { 
                m_categorizedUpdates = value;
                RaisePropertyChanged ("CategorizedUpdates");
            }
        }

        /// <summary>
        /// collection of items that are checked for selection (can be bundled or individual)
        /// </summary>
        private ObservableCollection<UpdateItemViewModel> m_selectedUpdates = null;
        /// <summary>
        /// Rebuilt from scratch by UpdateSelectedList from the checked items of every category;
        /// InstallCommandCanExecute reads its Count, so an empty selection disables installing.
        /// </summary>
        public ObservableCollection<UpdateItemViewModel> SelectedUpdates
        {
            get
            {
                if (m_selectedUpdates == null) m_selectedUpdates = new ObservableCollection<UpdateItemViewModel>();
                return m_selectedUpdates;
            }
            set
            {
                m_selectedUpdates = value;
                RaisePropertyChanged("SelectedUpdates");
            }
        }

        private ObservableCollection<UpdateItemViewModel> m_cancellableUpdates = null;
        /// <summary>
        /// Read by CancelQueuedCommandCanExecute; UpdateCancellableList is called when an install
        /// run starts and again each time a package begins installing.
        /// </summary>
        public ObservableCollection<UpdateItemViewModel> CancellableUpdates
        {
            get
            {
                if (m_cancellableUpdates == null) m_cancellableUpdates = new ObservableCollection<UpdateItemViewModel>();
                return m_cancellableUpdates;
            }
            set 
            {
                m_cancellableUpdates = value;
                RaisePropertyChanged("CancellableUpdates");
            }
        }

        private bool m_installationInProgress;
        public bool InstallationInProgress
        {
            get
            {
                return m_installationInProgress;
            }

            set
            {
                m_installationInProgress = value;
                RaisePropertyChanged ("InstallationInProgress");
                // Re-queries the install command so its button is disabled as soon as a run starts
                // and re-enabled when InstallComplete or CancelCompleted clears the flag.
                InstallSelectedCommand.RaiseCanExecuteChanged();
            }
        }

        private bool m_installationFinished = false;
        public bool InstallationFinished
        {
            get
            {
                return m_installationFinished;
            }

            set
            {
                m_installationFinished = value;
                RaisePropertyChanged("InstallationFinished");
                // Re-queries CheckUpdatesCommand so its enabled state is refreshed whenever a run
                // ends or a new check resets the flag.
                CheckUpdatesCommand.RaiseCanExecuteChanged();
            }
        }

        private bool m_loadingList = false;
        public bool LoadingList
        {
            get
            {
                return m_loadingList;
            }

            set
            {
                m_loadingList = value;
                s_logger.DebugFormat ("LoadingList = {0}", value);
                RaisePropertyChanged("LoadingList");
            }
        }

        /// <summary>
        /// Gets the InstallSelectedCommand which installed all of the user's selected programs.
        /// </summary>
        public RelayCommand InstallSelectedCommand { get; set; }

        /// <summary>
        /// To install the user's selected programs.
        /// </summary>
        private void OnInstallSelected()
        {
            // Usage is recorded before any running-process check, so it is marked even when the
            // request is refused below.
            Manager.GetManager ().MarkFeature (ClientFeatureTracking.ID_Software_Updates_InstallSelected);

            // Guid.Parse makes the comparison independent of letter case and brace formatting; an
            // UpgradeCode that is not a GUID string makes Parse throw and the command stops here.
            bool queueCC = SelectedUpdates.Any (u => Guid.Parse(u.UpgradeCode) == Guid.Parse (Bentley.Connect.Client.Framework.MySelectConstants.UpgradeCode));

            if (queueCC)
            {
                // Executables that must not be running while the package with that upgrade code is
                // installed.
                List<string> ccRelatedExes = new List<string>  
                                                { 
                                                    "bentley.appinstall.app.exe",
                                                    "bentley.connect.client.exe"
                                                };

                var runningExes = Bentley.Connect.Client.Helpers.RunningProductCheck.GetBentleyRunningApplications(ccRelatedExes);

                // If any listed executable is running, the request is refused with a message
                // naming them and nothing is subscribed or planned; a null or empty result lets
                // installation proceed.
                if (runningExes != null && runningExes.Count > 0)
                {
                    s_logger.ErrorFormat ("Licensed products running, unable to update CC: {0}", string.Join(", ", runningExes));

                    string msg = string.Format ("{0}\n{1}", Resources.Updates_ProductsRunning, string.Join(", ", runningExes));
                    MessageBox.Show (msg, Resources.App_Title);
                    return;
                }
            }
            // Handlers are linked before Plan is requested so that its completion event reaches
            // the Download and Install chain; the flags are then set, which disables the install
            // button for the rest of the run.
            LinkInstallationEvents();
            StartInstallationSequence();
            InstallationInProgress = true;
            InstallationFinished = false;
            UpdateCancellableList();
        }

        /// <summary>
        /// Check to see if you can execute the command. In order to install, you must possess at least one selected item. 
        /// </summary>
        /// <returns>Whether the command <see cref="RelayCommand.CanExecute" /> passes or not.</returns>
        private bool InstallCommandCanExecute()
        {
            // All three conditions must hold: at least one checked item, no run in progress and a
            // started session; for example two checked items while InstallationInProgress is true
            // still gives false.
            return SelectedUpdates.Count > 0 && !InstallationInProgress && UpdateClientModel.Model.IsSessionStarted;
        }

        public RelayCommand CancelQueuedCommand { get; private set; }
        private void OnCancelQueuedCommand()
        {
            // Cancels only when the user answers Yes; completion comes back through
            // CancelCompleted, which ends the run in the handlers linked by
            // LinkInstallationEvents.
            if (MessageBoxResult.Yes == MessageBox.Show(Resources.Updates_VerifyUserCancel, Resources.App_Title, MessageBoxButton.YesNo))
                UpdateClientModel.Model.CancelSessionAsync();
        }

        private bool CancelQueuedCommandCanExecute()
        {
            // Enabled only during a run that still has cancellable items and a started session,
            // the opposite of the install command's in-progress condition.
            return CancellableUpdates.Count > 0 && InstallationInProgress && UpdateClientModel.Model.IsSessionStarted;
        }

        public RelayCommand CheckUpdatesCommand { get; private set; }
        /// <summary>
        /// once a user clicks on [ Check Updates ] button, session restarts. It is checked if any session was already in process, if yes, closes that session. 
        /// Calls Update Client Check Updates
        /// </summary>
        public void OnCheckUpdatesCommand()
        {
            // Does nothing while the session is working, matching CanCheckUpdatesExecute;
            // otherwise a started session is closed before a fresh one is started from the stored
            // settings, and the resulting CheckUpdateComplete triggers Load through the handler
            // linked in LinkStartAndCloseSession.
            if (!UpdateClientModel.Model.IsSessionWorking)
            {
                // If there is a session going, close it first
                if (UpdateClientModel.Model.IsSessionStarted)
                    UpdateClientModel.Model.CloseSession(true, true);

                UpdateClientModel.Model.StartSession(Bentley.Update.Data.Database.INSTANCE.Settings);
                UpdateClientModel.Model.CheckUpdates();
            }
        }

        private bool CanCheckUpdatesExecute()
        {
            // Ignores InstallationFinished; the command re-query in that property's setter just
            // refreshes this result.
            return !UpdateClientModel.Model.IsSessionWorking;
        }

        /// <summary>
        /// Get the CancelInstallCommand.
        /// </summary>
        public RelayCommand CancelInstallCommand { get; private set; }

        private void OnCancelInstallCommand()
        {
        }

        private bool CancelInstallCommandCanExecute()
        {
            return false;
        }

        public RelayCommand FindMoreCommand { get; private set;}
        private void OnFindMoreCommand()
        {
            // Exceptions from the URL lookup leave url null, and a null or empty URL means nothing
            // happens; otherwise usage is recorded and the URL is opened with the shell's default
            // handler.
            string url = null;
            try
            {
                url = URLManager.GetSoftwareDownloadsUrl();
            }
            catch (Exception)
            {
            }
            if (string.IsNullOrEmpty(url))
            {
            }
            else
            {
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Software_Updates_FindMore);
                Process.Start(url);
            }            
        }

        private bool FindMoreCommandCanExecute()
        {
            return true;
        }



        #region Constructors
        /// <summary>
        /// Guards that make each group of model event subscriptions happen at most once per
        /// instance, so repeated Init calls or install requests do not attach the same handlers
        /// again.
        /// </summary>
        private Boolean m_isCloseSessionLinked = false;
        private Boolean m_installEventsLinked = false;
        public UpdateListViewModel(IClientUpdateQueryService clientUpdateQueryService)
        {
            Init(clientUpdateQueryService);
        }
        public void Init(IClientUpdateQueryService clientUpdateQueryService)
        {
            // Must run on the UI thread, since the scheduler captured here decides where every
            // marshalled handler runs; commands are created before the first Load is queued
            // because Load calls InstallSelectedCommand.RaiseCanExecuteChanged.
            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
            _clientUpdateQueryService = clientUpdateQueryService;
            _clientUpdateQueryService.UpdatesFound += _clientUpdateQueryService_UpdatesFound;
            _clientUpdateQueryService.UpdatePreferencesChanged += _clientUpdateQueryService_PrefChanged;
            InstallSelectedCommand = new RelayCommand(OnInstallSelected, InstallCommandCanExecute);
            CancelQueuedCommand = new RelayCommand(OnCancelQueuedCommand, CancelQueuedCommandCanExecute);
            FindMoreCommand = new RelayCommand(OnFindMoreCommand, FindMoreCommandCanExecute);
            CancelInstallCommand = new RelayCommand(OnCancelInstallCommand, CancelInstallCommandCanExecute);
            CheckUpdatesCommand = new RelayCommand(OnCheckUpdatesCommand, CanCheckUpdatesExecute);
            Manager.UserHasLoggedIn += OnUserLoggedIn;
            // Load is queued rather than called directly, so it runs on the UI thread after Init
            // returns.
            uiFactory.StartNew(() =>
            {
                Load();
            });

            LinkStartAndCloseSession();
        }

        #endregion Constructors

        #region Update Client Event Handling
        private void LinkStartAndCloseSession()
        {
            // Together the two handlers bracket a refresh: SessionClose shows the loading state
            // and empties the list, and CheckUpdateComplete reloads it, with Load setting
            // LoadingList back to false only when the user is logged in and has accepted the EULA.
            if (m_isCloseSessionLinked) return;
            this.m_isCloseSessionLinked = true;
            UpdateClientModel.Model.SessionClose += (object s, SessionCloseArgs e) =>
            {
                uiFactory.StartNew(() =>
                {
                    LoadingList = true;
                    ClearCategorizeList();
                });
            };
            UpdateClientModel.Model.CheckUpdateComplete += (object s, CheckCompleteArgs e) =>
            {
                uiFactory.StartNew(() =>Load());
            };
        }
        public void UpdateSelectedList()
        {
            // Recomputing from IsChecked rather than tracking individual toggles keeps the
            // selection correct after any reload; it runs after each Load, each checkbox change
            // and each InstallComplete.
            SelectedUpdates.Clear();
            foreach (CategorizedUpdateListViewModel cat in CategorizedUpdates)
            {
                cat.UpdateItems.Where(item => item.IsChecked).ForEach(uivm => 
                {
                    SelectedUpdates.Add(uivm);
                });
            }
        }
        private void StartInstallationSequence()
        {
            s_logger.DebugFormat("Starting installation sequence...");
            s_logger.InfoFormat("InstallCommand (): Calling Plan () as, not the Plan is not done.");
            UpdateClientModel.Model.Plan();
        }

        /// <summary>
        /// Linked on the first install request only; later requests reuse the same handlers, so
        /// each model event triggers its work once per occurrence.
        /// </summary>
        private void LinkInstallationEvents() // will be called one time only.
        {
            if (m_installEventsLinked) return;

            UpdateClientModel.Model.CheckUpdateComplete += (object s, CheckCompleteArgs e) =>
            {
                s_logger.DebugFormat("CheckUpdateComplete event received. Setting CheckUpdates button to false...");
                uiFactory.StartNew(() =>
                {
                    InstallationFinished = false;
                });
            };
            // Runs on the model's thread rather than through uiFactory because it touches no bound
            // state; Download is requested before Install.
            UpdateClientModel.Model.PlanUpdateComplete += (object s, PlanCompleteArgs e) =>
            {
                s_logger.DebugFormat("PlanUpdateComplete event received. Initiating Download...");
                UpdateClientModel.Model.Download(); 
                s_logger.DebugFormat("Initiating Install...");
                UpdateClientModel.Model.Install();
            };
            UpdateClientModel.Model.InstallComplete += (object s, InstallCompleteArgs e) =>
            {
                // Refreshes the selection from the items' current check states and ends the run,
                // which re-enables installing and re-queries the check-updates command.
                uiFactory.StartNew(() =>
                {
                    UpdateSelectedList();
                    InstallationInProgress = false;
                    InstallationFinished = true;
                });
            };
            UpdateClientModel.Model.CancelCompleted += (object s, CancelCompleteArgs e) =>
            {
                // A cancelled run ends with the same flag values as a completed one, so the page
                // cannot tell them apart from these flags alone.
                uiFactory.StartNew(() =>
                {
                    InstallationInProgress = false;
                    InstallationFinished = true;
                });
            };

            UpdateClientModel.Model.InstallPackageBegin += (object s, InstallPackageBeginArgs e) =>
            {
                // Each package start refreshes the cancellable list so the cancel command reflects
                // what can still be stopped.
                uiFactory.StartNew(() =>
                {
                    UpdateCancellableList();
                });
            };
            m_installEventsLinked = true;
        }

        #endregion Update Client Event Handling

        #region Listview Event Handling
        private void _clientUpdateQueryService_UpdatesFound(object sender, EventArgs e)
        {
            // A full Load, including the login and EULA check, runs on the UI thread whenever the
            // query service reports new updates.
            uiFactory.StartNew(() =>
            {
                Load();
            });
            
        }

        private void _clientUpdateQueryService_PrefChanged(object sender, EventArgs e)
        {
            // Unlike Load, this rebuild skips the login and EULA check, does not toggle
            // LoadingList and does not recompute SelectedUpdates.
            uiFactory.StartNew(() =>
            {
                ClearCategorizeList();
                LoadCategorizedList(_clientUpdateQueryService.GetUpdates());
            }
            );
           
        }

        private void OnUserLoggedIn(object sender, EventArgs e)
        {
            uiFactory.StartNew(() =>
            {
                Load();
            });
        }
        #endregion // Listview Event Handling

        #region Load List View
        public void Load()
        {
            // Returns unless the user is both logged in and has accepted the EULA; in that case
            // LoadingList keeps its current value, for example true after a SessionClose.
            if (!(Manager.GetManager().UserLoginSucceeded && Manager.GetManager().UserAcceptedEULA)) return;
       
            LoadingList = true;

            LoadCategorizedList(_clientUpdateQueryService.GetUpdates());
            // The selection is recomputed after the rebuild because the old item view models were
            // disposed and replaced by new ones.
            UpdateSelectedList();
            InstallSelectedCommand.RaiseCanExecuteChanged();
            LoadingList = false;
        }
        public void LoadCategorizedList(IEnumerable<ProductUpdateItem> list)
        {
            // Builds one debug entry of the form [id | name | state] per item; the list is
            // enumerated again by each category query below.
            var productlist = list.Select(thing => string.Format("[{0} | {1} | {2}]", thing.PackageId, thing.Name, thing.State));
            s_logger.DebugFormat("Products in list: {0}", string.Join(",", productlist));

            if (CategorizedUpdates == null)
                CategorizedUpdates = new ObservableCollection<CategorizedUpdateListViewModel>();

            // If CheckUpdateOption is manual, nothing will be displayed in the categories. 
            if (SchedulerSettings.Settings.CheckUpdateOption == CheckUpdateOptions.Manual)
                return;
            {
                // Existing items are disposed and removed first, and categories are distinct, so
                // the lookup below builds a new category view model each time in this method.
                ClearCategorizeList();
                var categories = list.Select(c => c.Category).Distinct();

                // for each category 
                foreach (UpdateCategory category in categories)
                {
                    // category update item list is empty. 
                    // load category infor, capturing list to be updated
                    try
                    {
                        CategorizedUpdateListViewModel catUpdatesVM = GetCategorizedUpdateListViewModel(category, CategorizedUpdates);                        
                        // there is already a list of items for this category (in VM?), 
                        // When processing of the same list repeats, categories will be repeated, resulting in duplicates. Consume the existing lists to avoid duplicates. 
                        var loadedCatUpdates = list.Where(pui => pui.Category == category).Select(pui => LoadUpdateItemViewModel(pui)).ToList();

                        // to eliminate duplicates , consume before adding to existing list. 
                        var uniqueUdsToAdd = loadedCatUpdates.Except(catUpdatesVM.UpdateItems, GenericEqualityComparer<UpdateItemViewModel>.Create(uivm => uivm.UpdateId) );
                        catUpdatesVM.UpdateItems.AddRange(uniqueUdsToAdd);

                        // just a duplication check - may not be needed 
                        var catInCategorizedList = CategorizedUpdates.FirstOrDefault(cu => cu.Category.Type == category);
                        // Adds each category once; a failure in any one category is logged and the
                        // loop continues with the remaining categories.
                        if (catInCategorizedList == null)
                            CategorizedUpdates.Add(catUpdatesVM);
                    }
                    catch (Exception e)
                    {
                        s_logger.ErrorFormat("Error building update list by categories - {0}", e.PrintAllExceptions());
                    }
                }
            }
        }

        public void ClearCategorizeList()
        {
            // Items are disposed before the collection is cleared, with any dispose exception
            // ignored, so clearing also releases what the items hold; null categories and null
            // item lists are skipped.
            if (CategorizedUpdates == null) return;
            foreach (CategorizedUpdateListViewModel cuvm in CategorizedUpdates)
            {
                if (cuvm == null) continue;
                if (cuvm.UpdateItems == null) continue;

                foreach (UpdateItemViewModel uivm in cuvm.UpdateItems)
                {
                    try
                    {
                        uivm.Dispose();
                    }
                    catch { }
                }
            }
            CategorizedUpdates.Clear();
        }

        /// <summary>
        /// get from Collection list if exists, otherwise create 
        /// </summary>
        /// <param name="category"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public CategorizedUpdateListViewModel GetCategorizedUpdateListViewModel(UpdateCategory category, IEnumerable<CategorizedUpdateListViewModel> list)
        {
            // Matches on the category's Type; when none exists, the display name comes from the
            // resource key UpdateCategory_ followed by the enum name, falling back to showing the
            // key itself when no resource has that name.
            var vm = list.Where(cat => cat.Category.Type == category).FirstOrDefault();

            if (vm != null) return vm;

            string str_category = string.Format("UpdateCategory_{0}", Enum.GetName(typeof(UpdateCategory), category));
            string displayName = Resources.ResourceManager.GetString(str_category);
            var cat = new UpdateCategoryViewModel
            {
                Type = category,
                DisplayName = (displayName == null) ? str_category : displayName
            };

            // The new view model starts with an empty item list and is returned without being
            // added to the collection passed in; LoadCategorizedList adds it.
            return new CategorizedUpdateListViewModel(cat, new List<UpdateItemViewModel>());
        }
        public UpdateItemViewModel LoadUpdateItemViewModel(ProductUpdateItem productUpdateItem)
        {
            // Copies the product update item's fields into a new view model.
            UpdateItemViewModel updateItemVM = new UpdateItemViewModel(productUpdateItem.PackageId,
                productUpdateItem.Name, productUpdateItem.Version, true, productUpdateItem.Description,
                productUpdateItem.ReleaseDate, productUpdateItem.State, productUpdateItem.RequestedState,
                productUpdateItem.MachineState, productUpdateItem.Category, productUpdateItem.UpgradeCode,
                productUpdateItem.HelpPage, productUpdateItem.IsEnabled);
            // Every checkbox change queues a full UpdateSelectedList on the UI scheduler, so
            // SelectedUpdates follows the user's clicks without incremental bookkeeping.
            updateItemVM.CheckBoxStatusChanged += (bool oldValue, bool newValue) =>
            {
                uiFactory.StartNew(() =>
                {
                    UpdateSelectedList();
                });
            };
            return updateItemVM;
        }
        #endregion

        #region Dispose Methods

        //Flag: Has Dispose already been called? 
        private bool m_isDisposed = false;

        //Public implementation of Dispose pattern callable by consumers. 
        public void Dispose()
        {
            // Only the disposed flag is set, so a repeated call returns at once.
            if (m_isDisposed) return;
            m_isDisposed = true;
        }

        #endregion

    }
}
