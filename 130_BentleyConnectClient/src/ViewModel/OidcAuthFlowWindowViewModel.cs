/*
 * Exposes one read-only flag, read from the boolean application setting ShowTransferTokenWindow,
 * for a view to bind to, and logs its own creation.
 */
using System.ComponentModel;
using System.Threading.Tasks;

using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Properties;
using Bentley.STS.Client;
using Common.Logging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Connect.Client.ViewModel
{
    public class OidcAuthFlowWindowViewModel : ViewModelBase, INotifyPropertyChanged
    {
        #region MEMBERS

        // Obtain a new instane of the logger for this class
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(OidcAuthFlowWindowViewModel));

        // Task factory to sync with UI thread
        private TaskFactory m_uiFactory;

        #endregion

        #region Properties

        public bool ShowWindow
        {
            // The setting is read on every get, with no caching, so a changed value shows on the
            // next read; nothing in this class raises a change notification for ShowWindow.
            get { return ApplicationSettings.GetBoolSetting("ShowTransferTokenWindow"); }
        }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor
        /// </summary>
        public OidcAuthFlowWindowViewModel()
        {
            s_logger.Trace("View model created");
            // FromCurrentSynchronizationContext throws InvalidOperationException when the calling
            // thread has no synchronization context, so this view model must be built on the UI
            // thread.
            m_uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
