/*
 * Exposes the AutoLogin and MinimizeOnSignIn preferences, reading and writing them straight
 * through ApplicationSettings on every access with no cached state. Two read-only flags from
 * Utils.IsSettingOverridden tell the view whether each setting is overridden.
 */
using GalaSoft.MvvmLight;
using Common.Logging;
using System.Reflection;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Client.ViewModel
{
    public class GeneralPreferencesViewModel :ViewModelBase
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(GeneralPreferencesViewModel));

        public bool AutoLogin
        {
            get
            {
                return ApplicationSettings.GetBoolSetting("AutoLogin");
            }
            set
            {
                // The click is recorded as a feature before the setting is stored, and a change is
                // raised even when the value is unchanged.
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Settings_AutoSignInClick);
                ApplicationSettings.SetBoolSetting("AutoLogin", value);
                RaisePropertyChanged("AutoLogin");
            }
        }

        public GeneralPreferencesViewModel()
        {
            // The constructor only writes trace entries.
            s_logger.Trace("Entering " + MethodBase.GetCurrentMethod().Name + "()");
            s_logger.Trace("Exiting " + MethodBase.GetCurrentMethod().Name + "()");
        }

        public bool MinimizeOnSignIn
        {
            get
            {
                return ApplicationSettings.GetBoolSetting("MinimizeOnSignIn");
            }

            set
            {
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Settings_MinimizeWindowCheckboxClick);
                ApplicationSettings.SetBoolSetting("MinimizeOnSignIn", value);
                RaisePropertyChanged("MinimizeOnSignIn");
            }
        }

        /// <summary>
        /// Evaluated on every read, with no change notification.
        /// </summary>
        public bool MinimizeOnSignInOverridden
        {
            get
            {
                return Utils.IsSettingOverridden("MinimizeOnSignIn");
            }
        }

        public bool AutoLoginInOverridden
        {
            get
            {
                return Utils.IsSettingOverridden("AutoLogin");
            }
        }
    }
}
