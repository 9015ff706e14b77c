/*
 * Backs a running-applications page: a list of applications, a rescan callback that refills it,
 * and a handshake. One thread blocks in Wait until Complete or Cancel records the result and
 * signals the event.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Threading;
using System.Collections.ObjectModel;
using WixInstallBA;

namespace SetupPagesLib {
	public class RunningAppsViewModel {
		public RunningAppsViewModel(Action rescanAction) {
			// The event field is static, so each construction replaces it for every instance. Once
			// set, it stays signalled.
			s_sResetEvent = new ManualResetEvent(false);
			_rescanAction = rescanAction;
		}
        public void ReScan() {
			try {
				// Clears the list before the callback repopulates it. A callback failure is logged
				// and leaves the list empty.
				Applications.Clear();
				_rescanAction();
			} catch (Exception exception) {
				WixInstallBA.WixInstallBA.SetupModel.Engine.Log(LogLevel.Error, string.Format("Failed rescan with error {0}", exception));
			}
		}

		public ObservableCollection<RunningApp> Applications {
			get {
				if (_runningApps == null)
                    _runningApps = new ObservableCollection<RunningApp>();
                return _runningApps;
            }
		}

		public void Complete() {
			_result = RunningAppResult.Completed;
			s_sResetEvent.Set();
		}

		public void Cancel() {
			_result = RunningAppResult.Cancelled;
			s_sResetEvent.Set();
		}

		public RunningAppResult Wait() {
			s_sResetEvent.WaitOne();
			return _result;
		}

		private readonly Action _rescanAction;
		private static ManualResetEvent s_sResetEvent = new ManualResetEvent(false);
		private RunningAppResult _result;
		private ObservableCollection<RunningApp> _runningApps;

	}

	/// <summary>How the running-applications page ended: the user went on, or cancelled.</summary>
	public enum RunningAppResult {
		Completed,
		Cancelled
	}

	public class RunningApp {
		public string Name { get; set; }
		public int ProcessId { get; set; }
	}
}
