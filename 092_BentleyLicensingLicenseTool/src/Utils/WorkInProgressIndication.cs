using System;
using System.Windows;
using System.Windows.Controls;
using Bentley.Licensing.LicenseTool.ViewModels;
using Microsoft.Practices.ServiceLocation;
using Common.Logging;

namespace Bentley.Licensing.LicenseTool.Utils
{
    /// <summary>
    /// Shows the busy indicator for the lifetime of the instance, so wrap long work in a using
    /// block. Both updates go through the dispatcher, so an instance may be created and disposed on
    /// a worker thread.
    /// </summary>
    public class WorkInProgressIndication : IDisposable
    {
        private static readonly ILog s_logger = LogManager.GetLogger<WorkInProgressIndication>();
        private bool disposedValue = false;

        public WorkInProgressIndication(string workInProgressText)
        {

            // enable work in progress control and disable whole page
            Application.Current.Dispatcher.Invoke(() =>
            {
                // A null or empty text falls back to "Working...".
                ServiceLocator.Current.GetInstance<MainWindowViewModel>().StatusText = string.IsNullOrEmpty(workInProgressText) ? "Working..." : workInProgressText;
                ServiceLocator.Current.GetInstance<MainWindowViewModel>().ShowWorkInProgressIndicator = true;
            });
        }

        protected virtual void Dispose(bool disposing)
        {
            // After the first call, further Dispose calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        // disable work in progress control and enable whole page again
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ServiceLocator.Current.GetInstance<MainWindowViewModel>().StatusText = String.Empty;
                            ServiceLocator.Current.GetInstance<MainWindowViewModel>().ShowWorkInProgressIndicator = false;

                        });
                    }
                    catch (Exception e)
                    {
                        // Errors while hiding the indicator are logged rather than rethrown, so
                        // they do not escape Dispose.
                        s_logger.Error(e.Message);
                    }
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }

    }
}
