/*
 * Runs a repeating timer that checks whether client fallback is still active and calls TurnCFSOff
 * once it is not. The timer is created idle. Start arms it with the interval read from the
 * CFSRefresh database setting, and Stop disarms it. Each tick that finds fallback still active
 * re-reads the interval and reschedules, so a changed setting takes effect from the next tick.
 * Dispose releases the timer.
 */
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Providers;
using Common.Logging;
using System;
using System.Threading;

namespace Bentley.Licensing.LicenseManagement
{
	internal class CFSHeartbeat : IDisposable
	{
		private static readonly ILog s_logger = LogManager.GetLogger<CFSHeartbeat>();

		private Timer m_timerTask;
		private readonly IDbManager _dbManager;
		private readonly IBuddiProvider _buddiProvider;
		private readonly IAuthentication _authentication;
		private readonly ICFSProvider _CFSProvider;
		private bool disposed;
		private readonly int DEFAULT_CFS_HEARTBEAT_MINUTES = 15;

		/// <summary>
		/// Falls back to 15 minutes when the setting is missing, is not an integer, or is zero or
		/// negative. For example, "30" gives 30 minutes, while "-5" or "abc" gives 15.
		/// </summary>
		private TimeSpan CFSHeartbeatInterval
		{
			get
			{
				string stringCFSHeartbeatInterval = _dbManager.QuerySetting(CFSProvider.CFSRefresh, string.Empty);

				//No interval found, use  default
				if (string.IsNullOrEmpty(stringCFSHeartbeatInterval))
				{
					return TimeSpan.FromMinutes(DEFAULT_CFS_HEARTBEAT_MINUTES);
				}

				int minutes;

				try
				{
					minutes = int.Parse(stringCFSHeartbeatInterval);
				}
				catch
				{
					return TimeSpan.FromMinutes(DEFAULT_CFS_HEARTBEAT_MINUTES);
				}

				if (minutes > 0)
				{
					return TimeSpan.FromMinutes(minutes);
				}

				return TimeSpan.FromMinutes(DEFAULT_CFS_HEARTBEAT_MINUTES);
			}
		}

		public CFSHeartbeat(IDbManager dbManager,
							IBuddiProvider buddiProvider,
							IAuthentication authentication,
							ICFSProvider CFSProvider)
		{
			_dbManager = dbManager;
			_buddiProvider = buddiProvider;
			_authentication = authentication;
			_CFSProvider = CFSProvider;

			// Infinite due time and period mean nothing fires until Start is called.
			m_timerTask = new Timer(OnCFSHeartbeat, null, Timeout.Infinite, Timeout.Infinite);
		}

		private void OnCFSHeartbeat(Object state)
		{
			s_logger.Trace("CFS Heartbeat");

			//Are we still in CFS Mode?
			if (!_CFSProvider.IsClientFallbackActive())
			{
				_CFSProvider.TurnCFSOff();

				s_logger.Trace("CFS no longer on, CFS heartbeat stopped");
				return;
			}

			s_logger.TraceFormat("Next CFS Heartbeat: {0}", CFSHeartbeatInterval);

			try
			{
				//Update heartbeat interval
				m_timerTask.Change(CFSHeartbeatInterval, CFSHeartbeatInterval);
			}
			catch (ObjectDisposedException)
			{
				return;
			}
		}

		public void Start()
		{
			m_timerTask.Change(CFSHeartbeatInterval, CFSHeartbeatInterval);
		}

		public void Stop()
		{
			m_timerTask.Change(Timeout.Infinite, Timeout.Infinite);
		}

		/// <summary>
		/// The disposed flag makes repeated Dispose calls harmless, and the timer is released only
		/// on the explicit path.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					m_timerTask.Dispose();
				}
				disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
