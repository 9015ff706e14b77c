/*
 * Colours the updates icon: green when the update query service reports any updates, grey
 * otherwise. The constructor subscribes to UpdatesFound and loads once. Each later event re-runs
 * Load through a task factory bound to the synchronization context captured at construction, so
 * the brush change is raised on that thread. When update checks are set to Manual, Load returns
 * early and the brush keeps its last value.
 */
using Bentley.Connect.Client.Framework;
using Bentley.Update.Client;
using GalaSoft.MvvmLight;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;
using Common.Logging;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Connect.Client
{
    public class UpdatesViewModel : ViewModelBase
    {
        private TaskFactory uiFactory;

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(UpdatesViewModel));

        private IClientUpdateQueryService m_clientUpdateQueryService;

        private Brush m_updatesActiveBrush = null;
        public Brush UpdatesActiveBrush
        {
            get
            {
                // Lazy grey default. If conversion fails, the error is logged, null is returned,
                // and the next get tries again.
                if (m_updatesActiveBrush == null)
                {
                    try
                    {
                        m_updatesActiveBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");
                    }
                    catch (Exception e)
                    {
                        s_logger.ErrorFormat("Problem setting icon color - {0}", e.PrintAllExceptions());
                    }
                }

                return m_updatesActiveBrush;
            }

            set
            {
                // Compares references, and Load always builds a new Brush, so every Load that
                // reaches an assignment raises PropertyChanged even when the colour is unchanged.
                if (value == m_updatesActiveBrush)
                    return;

                m_updatesActiveBrush = value;
                RaisePropertyChanged("UpdatesActiveBrush");
            }
        }

        public UpdatesViewModel(IClientUpdateQueryService clientUpdateQueryService)
        {
            // Created before subscribing so the handler always has a scheduler. It must run on a
            // thread with a synchronization context, or FromCurrentSynchronizationContext throws.
            uiFactory = new TaskFactory(TaskScheduler.FromCurrentSynchronizationContext());

            // Hookup for updates
            m_clientUpdateQueryService = clientUpdateQueryService;
            clientUpdateQueryService.UpdatesFound += clientUpdateQueryService_UpdatesFound;
            Load();
        }

        private void clientUpdateQueryService_UpdatesFound(object sender, EventArgs e)
        {
            // ensure that the load runs in the UI thread
            uiFactory.StartNew(
                delegate
                {
                    Load();
                }
            );
        }

        /// <summary>
        /// The following private method loads all updates detected.
        /// </summary>
        private void Load()
        {
            if (SchedulerSettings.Settings.CheckUpdateOption == CheckUpdateOptions.Manual)
                return;

            // A single reported update is enough to turn the icon green.
            if (m_clientUpdateQueryService.GetUpdates().Count() > 0)
                // Setting this explicitly as ConvertFromString is not able to convert it properly
                UpdatesActiveBrush = (Brush)new BrushConverter().ConvertFromString("#56AA1C");
            else
                // Grey the icon out
                UpdatesActiveBrush = (Brush)new BrushConverter().ConvertFromString("#FF4E5961");
        }
    }
}
