/*
 * Backs the share and sync preferences panel. It keeps the sync on/off flag and the sync frequency
 * in application settings, holds the frequency to 5..9999 and runs a manual sync. Text written to
 * SyncFrequency flows into SyncFrequencyInt, which stores it and calls CheckLimits, and
 * CheckLimits can force EnableSync off; EnableSync itself refuses to switch on while the stored
 * frequency is out of range. SyncNow runs the sync on a thread-pool task and posts the busy flag
 * and command-state refreshes back through uiFactory, so the object must be built on a thread with
 * a synchronization context. ShowShare follows the user's affiliation at start-up and on each
 * login.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Properties;
using Bentley.Connect.Client.Service.Server;
using Bentley.Discovery.Buddi.Client;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.ViewModel
{
    public class SharePreferencesViewModel :ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Inclusive bounds for a valid frequency; a stored value of 0 is read back as
        /// MinFrequencyLimit.
        /// </summary>
        private const Int32 MinFrequencyLimit = 5;
        private const Int32 MaxFrequencyLimit = 9999;
        /// <summary>
        /// Scheduler bound to the synchronization context that was current when Init ran;
        /// background work changes UI state only through it.
        /// </summary>
        private TaskFactory uiFactory;
        static readonly ILog s_logger = LogManager.GetLogger(typeof(SharePreferencesViewModel));
        ICommand learnMore;

        public RelayCommand SyncNowCommand { get; private set; }
        /// <summary>
        /// Records the click and starts the background sync, then queues one more command-state
        /// refresh after the ones SyncNow queues.
        /// </summary>
        private void OnSyncNowCommand()
        {
            Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Settings_SyncNowButtonClick);
            SyncNow();

            uiFactory.StartNew(() => {
                SyncNowCommand.RaiseCanExecuteChanged();
            });

        }

        /// <summary>
        /// Disables the Sync Now command while IsSyncExecuting is true, so the button can't start a
        /// second manual sync until the first has posted its end.
        /// </summary>
        private Boolean SyncNowCommandCanExecute()
        {
            return !IsSyncExecuting;
        }

        public RelayCommand EnableSyncCommand { get; private set; }
        private Boolean CanExecuteEnableSyncCommand()
        {
            return true;
        }

        /// <summary>
        /// Volatile, so a read from any thread sees the latest write.
        /// </summary>
        private volatile Boolean m_isSyncExecuting = false;
        /// <summary>
        /// Acts on the flag's value at the time of the call. On true it starts the share service
        /// and then either syncs at once or, if the frequency is out of range, shows the frequency
        /// error. On false it stops the service. EnableSync can refuse a change, so the value read
        /// here may differ from what the user asked for.
        /// </summary>
        private void OnEnableSyncCommand()
        {
            if (EnableSync)
            {
                Services.StartProjectShareService();
                var frequencyInt = SyncFrequencyInt;
                if (frequencyInt > 0)
                {
                    if (frequencyInt < MinFrequencyLimit || frequencyInt > MaxFrequencyLimit)
                    {
                        MessageBox.Show(Resources.ErrorSyncFrequency, Resources.App_Title);
                    }
                    else
                    {
                        SyncNow();
                    }
                }
            }
            else
            {
                Services.StopProjectShareService();
            }
        }
        //This is true or false depending on whether the sync flag is on.
        public Boolean EnableSync
        {
            get
            {
                return ApplicationSettings.GetBoolSetting("EnableSync");
            }
            set
            {
                // Only a real change is handled. If the stored frequency is outside 5..9999, the
                // flag is stored as false whatever was asked and the error box is shown; with a
                // frequency of 3, setting true leaves the flag false.
                if (value != EnableSync)
                {
                    if (SyncFrequencyInt < MinFrequencyLimit || SyncFrequencyInt > MaxFrequencyLimit)
                    {
                        ApplicationSettings.SetBoolSetting("EnableSync", false);
                        RaisePropertyChanged(nameof(EnableSync));
                        MessageBox.Show(Resources.ErrorSyncFrequency, Resources.App_Title);
                    }
                    else
                    {
                        ApplicationSettings.SetBoolSetting("EnableSync", value);
                        RaisePropertyChanged(nameof(EnableSync)); 
                    }
                }
            }
        }

       /// <summary>
       /// This function will check the user-entered sync limits and disable/enable the checkbox accordingly
       /// </summary>
       /// 
        public void CheckLimits(Int32 _syncFrequency)
        {
            // Setting EnableSync to false only takes effect, and only shows the error, when the
            // flag was on, because the setter ignores a value equal to the current one.
            if (_syncFrequency < 5 || _syncFrequency > MaxFrequencyLimit)
            {
                EnableSync = false;
            }
        }

        private Boolean m_showShare = true;
        public Boolean ShowShare
        {
            get { return m_showShare; }
            set
            {
                m_showShare = value;
                RaisePropertyChanged(nameof(ShowShare));
            }
        }

        /// <summary>
        /// Last text entered for SyncFrequency.
        /// </summary>
        private string _SyncFrequency;

        /// <summary>
        /// Property to show SyncFrequency.
        /// </summary>
        public String SyncFrequency
        {
            get
            {
                if (SyncFrequencyInt == 0)
                {
                    return null;
                }
                // Text is rebuilt from the stored setting rather than from _SyncFrequency, so what
                // is shown is the value actually saved.
                return SyncFrequencyInt.ToString();
            }   // gets the value.
            set
            {
                _SyncFrequency = value;
                Int32 val;
                // Text that does not parse as an Int32 stores 0, which SyncFrequencyInt reads back
                // as 5. So "abc" displays as 5, while "3" is stored as 3 and turns sync off
                // through CheckLimits.
                SyncFrequencyInt = Int32.TryParse(_SyncFrequency, out val)? val:0;
                
            }
        }

        public Int32 SyncFrequencyInt
        {
            get
            {
                Int32 i = ApplicationSettings.GetIntSetting("SyncFrequency");
                // An unset or zero setting counts as the minimum, 5.
                return i == 0 ? MinFrequencyLimit : i;
            }
            set
            {
                // Stores first and then validates the value read back, so an out-of-range value is
                // still saved while sync gets switched off.
                ApplicationSettings.SetIntSetting("SyncFrequency", value);
                RaisePropertyChanged("SyncFrequencyInt");
                CheckLimits(SyncFrequencyInt);
            }
        }

        public Boolean IsSyncExecuting
        {
            get
            {
                return m_isSyncExecuting;
            }
            set
            {
                m_isSyncExecuting = value;
                RaisePropertyChanged("IsSyncExecuting");
            }
        }


        public void SyncNow()
        {
            // The sync itself runs on a thread-pool thread, and the busy flag and command state
            // are touched only through uiFactory. Both UI posts are queued, not awaited, so
            // CheckForSyncNow can begin before the UI shows the busy state.
            Task.Factory.StartNew(() =>
            {
                s_logger.DebugFormat("Starting Sync...");
                uiFactory.StartNew(() =>
                {
                    IsSyncExecuting = true;
                    SyncNowCommand.RaiseCanExecuteChanged();
                });
                Services.CheckForSyncNow();
                uiFactory.StartNew(() =>
                {
                    IsSyncExecuting = false;
                    SyncNowCommand.RaiseCanExecuteChanged();
                }); 
                s_logger.DebugFormat("ending Sync...");
            });
        }

        #region LearnMore
        public string LearnMoreUrl
        {
            // Looked up again on each read.
            get { return URLManager.GetPWShareSyncLearnLink(); }
        }

        public ICommand LearnMoreCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                if (learnMore == null)
                {
                    learnMore = new RelayCommand<object>(OnLearnMoreCommand);
                }
                return learnMore;
            }
        }

        void OnLearnMoreCommand(object url)
        {
            Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Settings_ProjectwiseLearnMoreLinkClick);
            // The command parameter is used as the address to open; a parameter that is not a
            // string reaches Process.Start as null.
            Process.Start(url as string);
        }

        #endregion

        public SharePreferencesViewModel()
        {
            s_logger.Trace($"Entering {MethodBase.GetCurrentMethod().Name}()");
            try
            {
                // Any exception from Init is logged and swallowed, so the object still exists but
                // may lack its commands or uiFactory.
                Init();
        
            }
            catch (Exception e)
            {
                s_logger.Error("Error in SharePreferencesViewModel::Constructor ",e);
            }
            s_logger.Trace($"Exiting {MethodBase.GetCurrentMethod().Name}()");
        }

        void Init()
        {
            SyncNowCommand = new RelayCommand(OnSyncNowCommand, SyncNowCommandCanExecute);
            EnableSyncCommand = new RelayCommand(OnEnableSyncCommand, CanExecuteEnableSyncCommand);
            // FromCurrentSynchronizationContext captures the calling thread's context and throws
            // when there is none, so this must run on the UI thread.
            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());

            // Hide Share options if user is marketing or unaffiliated
            ShowShare = !Framework.Manager.GetManager().UserManager.IsMarketingOrUnaffiliated;
            // Re-evaluated on each login, because the signed-in user, and so the affiliation, can
            // change after construction.
            Bentley.Connect.Client.Framework.Manager.UserHasLoggedIn += (s, e) =>
            {
                // Hide Share options if user is marketing or unaffiliated
                ShowShare = !Framework.Manager.GetManager().UserManager.IsMarketingOrUnaffiliated;
            };
        }

    }

}
