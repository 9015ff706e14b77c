/*
 * Shows the series of the product held by the shared GettingStartedViewModel and navigates to a
 * series' progress page, skipping the list when there is only one series. The constructor queues
 * Load on the UI thread's scheduler. Load resolves the navigation service and the product through
 * the service locator. The command then builds a (product, series) tuple and passes it as the
 * navigation parameter. Errors during loading and navigation are logged, not thrown.
 */
using System;
using Common.Logging;
using GalaSoft.MvvmLight;
using Microsoft.Practices.ServiceLocation;
using GalaSoft.MvvmLight.Command;
using System.ComponentModel;

namespace Bentley.Connect.Client.ViewModel.Productivity.GettingStarted
{
    public class GettingStartedSeriesListViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(GettingStartedSeriesListViewModel));
        

        private IGettingStartedSeriesNavigation _gettingStartedNavigation;
        /// <summary>
        /// Scheduler bound to the synchronization context captured at construction; both Load and
        /// the delayed auto-navigation are started through it.
        /// </summary>
        private System.Threading.Tasks.TaskFactory m_uiFactory;

        public GettingStartedSeriesListViewModel()
        {
            // FromCurrentSynchronizationContext throws InvalidOperationException when the current
            // thread has no synchronization context, so this view model must be created on the UI
            // thread. Load runs after the constructor returns, not inside it.
            m_uiFactory = new System.Threading.Tasks.TaskFactory(System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());


            // uiFactor wrap so user interface updates must be dispatchered to main thread
            m_uiFactory.StartNew(() =>
            {
                Load();
            });
        }

        private void Load()
        {
            try
            {
                // The result is cast to the concrete GettingStartedSeriesNavigation. Any other
                // registered implementation throws InvalidCastException, which the catch below
                // logs, and the product is then never assigned.
                _gettingStartedNavigation = (GettingStartedSeriesNavigation)ServiceLocator.Current.GetInstance<IGettingStartedSeriesNavigation>();

                var gettingStartedProductLst = ServiceLocator.Current.GetInstance<GettingStartedViewModel>()?.GettingStartedProd;
                GettingStartedProd  = gettingStartedProductLst;

                // With exactly one series the list is bypassed: when Series.Count is 1, the
                // command runs with Series[0] after a 250 ms pause. With zero or several series
                // the list stays on screen.
                if (GettingStartedProd != null && GettingStartedProd.Series.Count == 1)
                {
                    var usrTsk = m_uiFactory.StartNew(async () =>
                    {
                        // The await resumes on the UI context it captured, so the command below
                        // executes on the UI thread.
                        await System.Threading.Tasks.Task.Delay(250);

                        s_logger.Trace($"Product {GettingStartedProd.GprID} contains only 1 series, navigating to progress page");
                        NavigateToSeriesCommand.Execute(GettingStartedProd.Series[0]);
                    });
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("Error loading trial product list", ex);
            }

        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public RelayCommand<object> NavigateToSeriesCommand
        {
            get
            {
                return new RelayCommand<object>((object key) =>
                {
                    try
                    {
                        // Null navigates nowhere. A non-null argument that is not a series view
                        // model becomes null in the tuple's second item through the as cast.
                        if (key == null) return;

                        // parameter is the series that was clicked on
                        Tuple<GettingStartedProductViewModel, GettingStartedSeriesViewModel> termsParam = new Tuple<GettingStartedProductViewModel, GettingStartedSeriesViewModel>(this.GettingStartedProd, key as GettingStartedSeriesViewModel);
                        // The "GettingStartedSeriesProgress" key must already be configured on the
                        // navigation service; otherwise NavigateTo throws ArgumentException, which
                        // is logged below.
                        _gettingStartedNavigation.NavigateTo("GettingStartedSeriesProgress", termsParam);
                    }
                    catch (Exception ex)
                    {
                        s_logger.Error("Error navigating to 'Getting Started' series", ex);
                    }
                });
            }
        }

        private GettingStartedProductViewModel gettingStartedProd;

        public GettingStartedProductViewModel GettingStartedProd
        {
            get
            {
                return gettingStartedProd;
            }
            set
            {
                gettingStartedProd = value;
                // Raised on every assignment, even when the same product is assigned again.
                this.RaisePropertyChanged(() => this.GettingStartedProd);
            }
        }
        #region --IDisposable --

        private bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // nothing to dispose for the moment
                }

                disposed = true;
            }
        }
        #endregion
    }
}
