/*
 * Shows the list of running applications and lets the user retry or cancel. The constructor keeps
 * static references to the latest instance and its dispatcher, so ShowRunningApps can be called
 * from a non-UI thread and queue the page switch onto the UI thread. Retry and Cancel release the
 * thread waiting on the view model.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using WixInstallBA;

namespace SetupPagesLib {
	/// <summary>
	/// Interaction logic for RunningProcessesUserControl.xaml
	/// </summary>
	public partial class RunningProcessesUserControl : UserControlBase {
		private RunningAppsViewModel _runningAppsViewModel;
		static RunningProcessesUserControl s_sRunningAppView;
        static Dispatcher s_sUIThread;

        public RunningProcessesUserControl() {
			InitializeComponent();
			s_sUIThread = Dispatcher.CurrentDispatcher;
			s_sRunningAppView = this;
		}
		/// <summary>
		/// Closes the page and releases the waiter only when the rescan leaves the list empty;
		/// otherwise the page stays open with the new list.
		/// </summary>
		private void Retry_Click(object sender, RoutedEventArgs e) {
			if (_runningAppsViewModel != null) {
				_runningAppsViewModel.ReScan();
				if (_runningAppsViewModel.Applications.Count == 0) {
					_runningAppsViewModel.Complete();
					ButtonClick_PageChange_ModalBack(this, null, RunningProcessesPage);
				}
			}
        }

        private void Cancel_Click(object sender, RoutedEventArgs e) {
            if (_runningAppsViewModel != null) _runningAppsViewModel.Cancel();
            ButtonClick_CancelApplication(sender, e);
        }

        /// <summary>
        /// Does nothing when no instance has been built; BeginInvoke queues the work and returns
        /// without waiting for it.
        /// </summary>
        public static void ShowRunningApps(RunningAppsViewModel runningApps) {
			if (s_sRunningAppView != null) {

				s_sUIThread.BeginInvoke((Action)(() => {
					s_sRunningAppView._runningAppsViewModel = runningApps;
					s_sRunningAppView.DataContext = runningApps;
					WixInstallBA.WixInstallBA.SetupView.ButtonClick_PageChange_Modal(s_sRunningAppView, null, s_sRunningAppView.RunningProcessesPage, true);
				}));

			}
		}
    }
}
