/*
 * Wraps the SELECT Server license client for one product, in either desktop or server mode.
 * StartLicense chooses the mode: desktop mode makes one StartDesktopLicense call, while server
 * mode starts a worker thread that wakes every 250 ms and, once the configured number of minutes
 * has passed, either extends the current usage or starts a new server license. Every license call
 * goes through MakeLicenseAPICall, which applies the free-product override, builds the native
 * client attribute struct and then frees it. The delegates passed to it store the resulting usage
 * id in UsageID, which the feature, restart and stop methods later read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Common;
using Common.Logging;
using Bentley.Select.Shareable;

namespace Bentley.Connect.Client.Framework.Licensing
{
	public class ClassicLicense : ILicense, IDisposable
	{
		#region Fields

		private static readonly ILog s_logger = LogManager.GetLogger(typeof(ClassicLicense));

		private Thread m_workerThread;
		/// <summary>
		/// Set by the one-shot timer callback and waited on by the worker loop, so the loop sleeps
		/// between heartbeat checks instead of spinning.
		/// </summary>
		private AutoResetEvent m_waitHandle = new AutoResetEvent(false);
		/// <summary>
		/// Volatile because RequestStop writes it on the caller's thread while DoWork reads it on
		/// the worker thread.
		/// </summary>
		private volatile bool m_shouldStop;
		/// <summary>
		/// While true, IsTimeToHeartbeat reports false, so a heartbeat never starts while another
		/// is still running.
		/// </summary>
		private bool m_isHeartBeating;
		private DateTime LastHeartbeatTime = DateTime.MinValue;
		private System.Threading.Timer m_timer;
		/// <summary>
		/// Records whether the last license call had to start a new license rather than extend an
		/// existing usage; only that case is logged.
		/// </summary>
		private bool m_newLicense = true;
		private bool m_isDesktopLicense;
		/// <summary>
		/// DateTime.MinValue makes the first SendLogs call always pass the ten-minute throttle.
		/// </summary>
		private DateTime m_lastSentLogsDateTime = DateTime.MinValue;
		private const int SEND_LOGS_THRESHOLD_IN_MINUTES = 10;

		/// <summary>
		/// Used as the override server only when IsFreeProduct is true.
		/// </summary>
		private string m_freeProductSelectServer = "selectserver-view.example";
		private string m_freeProductActivationKey = "ACTIVATION_KEY_PLACEHOLDER";

		#endregion

		#region Constructors

		/// <summary>
		/// Chains to the full constructor with no client attributes, so MakeLicenseAPICall passes
		/// IntPtr.Zero for them.
		/// </summary>
		public ClassicLicense(int productId, String featureString, String version, String displayName, bool desktop) : this(productId, featureString, version, displayName, desktop, null)
        {

        }


        public ClassicLicense(int productId, String featureString, String version, String displayName, bool desktop, List<LicenseAttribute> clientAttributes)
		{
			this.Id = productId;
			this.Features = featureString;
			this.DisplayName = displayName;
			this.Version = version;
			this.ClientAttributes = clientAttributes;
			this.m_isDesktopLicense = desktop;
		}

		#endregion

		#region Properties

		/// <summary>
		/// In server mode this holds whole minutes taken from the configured duration; in desktop
		/// mode it is zero and is not used because no worker thread runs.
		/// </summary>
		private TimeSpan HeartBeatInterval { get; set; }


		protected int Id { get; set; }

		protected string Features { get; set; }

		protected string DisplayName { get; set; }

		protected string Version { get; set; }

		protected List<LicenseAttribute> ClientAttributes { get; set; }


		/// <summary>
		/// Guid.Empty until a start or restart call returns a usage id; feature and stop calls use
		/// whatever value it holds at that time.
		/// </summary>
		public Guid UsageID { get; private set; }

		public bool IsDesktopLicenseStarted { get; private set; }

		public bool IsFreeProduct { get; set; }

		/// <summary>
		/// The SELECT Server Name to connect to while the product activation
		/// key is being read on the SELECT Server. The default is set to
		/// selectserver-view.example
		/// </summary>
		public string FreeProductSelectServer
		{
			get { return m_freeProductSelectServer; }
			set { m_freeProductSelectServer = value; }
		}

		/// <summary>
		/// The activation key to use while reading the free activation key from
		/// the SELECT Server.
		/// </summary>
		public string FreeProductActivationKey
		{
			get { return m_freeProductActivationKey; }
			set { m_freeProductActivationKey = value; }
		}

		#endregion

		#region Methods

		#region Public Methods

		/// <summary>
		/// Must be called once after construction; a second server-mode call would start another
		/// worker thread that overwrites m_workerThread.
		/// </summary>
		public void StartLicense()
		{
			if (m_isDesktopLicense)
			{
				// Desktop licenses take a duration, but it seems to be ignored.
				// Setting duration to 0 as well
				HeartBeatInterval = new TimeSpan(0, 0, 0);
				StartDesktopLicense();
			}
			else
			{
				// Example: a configured duration of 5 gives TimeSpan(0, 5, 0), so the worker
				// heartbeats once at least five minutes have passed since the last successful
				// heartbeat.
				HeartBeatInterval =
					new TimeSpan(0,
						Bentley.SelectServer.Client.LicenseClient.GetConfiguredDuration(Id)
						, 0);
				Run();
			}
		}

		/// <summary>
		/// Static, so it needs no license instance; an empty id is skipped and any nonzero status
		/// from AddUserLogin is logged as an error rather than thrown.
		/// </summary>
		public static void RecordSELECTUserLogin(Guid imsUserId)
		{
			LoggerManager.GetLogger().Debug("{0}({1}) called... ", new object[] { MethodBase.GetCurrentMethod().Name, imsUserId });

			if (Guid.Empty == imsUserId)
			{
				LoggerManager.GetLogger().Debug("{0} passed empty guid. it will not be recorded in the license client. ", new object[] { MethodBase.GetCurrentMethod().Name, imsUserId });
				return;
			}

			int status = 0;
			if ((status = Bentley.SelectServer.Client.LicenseClient.AddUserLogin(imsUserId)) != 0)
			{
				LoggerManager.GetLogger().Error("{0}({1}) encountered an error - {2}", new object[] { MethodBase.GetCurrentMethod().Name, imsUserId, status });
			}
		}

		/// <summary>
		/// Only sets the stop flag; the worker leaves its loop the next time it wakes, within about
		/// 250 ms, and this method does not wait for that.
		/// </summary>
		public void StopLicense()
		{
			RequestStop();
		}

		public void Run()
		{
			InitThread();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Spins until the new thread reports alive, so Run returns only after the worker has
		/// actually started.
		/// </summary>
		private void InitThread()
		{
			// Start thread.
			m_workerThread = new Thread(new ThreadStart(this.DoWork));
			m_workerThread.Start();
			while (!m_workerThread.IsAlive)
				;
		}

		private void LogLicenseMessage(string message)
		{
			LogLicenseMessage(LogLevel.DEBUG, message);
		}

		/// <summary>
		/// Passes a null args array on purpose, so the message is logged as-is and braces in it are
		/// not treated as format items.
		/// </summary>
		private void LogLicenseMessage(LogLevel level, string message)
		{
			LogLicenseMessage(level, message, null);
		}

		/// <summary>
		/// Any level other than DEBUG is written as an error.
		/// </summary>
		private void LogLicenseMessage(LogLevel level, string format, params object[] args)
		{
			string formatedMessage = format;
			if (args != null)
			{
				formatedMessage = string.Format(format, args);
			}

			if (LogLevel.DEBUG == level)
			{
				s_logger.Debug(formatedMessage);
			}
			else
			{
				s_logger.Error(formatedMessage);
			}
		}

		/// <summary>
		/// LastHeartbeatTime is updated only after AddLicenseEntry returns without throwing.
		/// </summary>
		private void HeartBeatLicense()
		{
			m_isHeartBeating = true;
			try
			{
				AddLicenseEntry();

				LastHeartbeatTime = System.DateTime.Now;
			}
			catch (Exception ex)
			{
				LogLicenseMessage(LogLevel.ERROR, string.Format("HeartBeatLicense failed! Here's why: \n\n" + ex.Message));
				return;
			}

			m_isHeartBeating = false;
		}

		/// <summary>
		/// The delegate first tries to extend the existing usage; only when there is no usage id
		/// yet, or the update does not return SUCCESS, does it start a new server license and store
		/// the returned id.
		/// </summary>
		public Bentley.SelectServer.Client.LicenseStatus AddLicenseEntry()
		{
			Bentley.SelectServer.Client.LicenseStatus status = MakeLicenseAPICall(
			  delegate(IntPtr clientAttributes, Guid usageId)
			  {
				  Bentley.SelectServer.Client.LicenseStatus st = Bentley.SelectServer.Client.LicenseStatus.NOT_LOGGED_IN;
				  if (UsageID != Guid.Empty && Bentley.SelectServer.Client.LicenseClient.UpdateUsageEndTime(Id, UsageID) == (int)Bentley.SelectServer.Client.LicenseStatus.SUCCESS)
				  {
						// All good.  Do not log event
						m_newLicense = false;
					  return st;
				  }

					// Update without previous usageId failed.  Treat this as a boot event
					m_newLicense = true;
				  st = Bentley.SelectServer.Client.LicenseClient.StartServerLicense(Id, Version, null, null, Features, clientAttributes, null, ref usageId);
				  UsageID = usageId;
				  return st;
			  });

			// Logging is limited to the new-license path, so routine extensions every interval
			// leave nothing in the log.
			if (m_newLicense)
			{
				LogLicenseMessage(string.Format("StartServerLicense[{0} ({1})] = {2}",
					DisplayName,
					Id,
					Enum.GetName(typeof(Bentley.SelectServer.Client.LicenseStatus), status)));

				LogLicenseMessage(string.Format("License UsageId = {0}", UsageID));
			}


			return status;
		}

		/// <summary>
		/// Follows the same extend-or-start pattern as AddLicenseEntry but starts a desktop license
		/// with no project id, and marks the desktop license as started whatever status comes back.
		/// </summary>
		private Bentley.SelectServer.Client.LicenseStatus StartDesktopLicense()
		{
			Bentley.SelectServer.Client.LicenseStatus status = MakeLicenseAPICall(
			   delegate(IntPtr clientAttributes, Guid usageId)
			   {
				   Bentley.SelectServer.Client.LicenseStatus st = Bentley.SelectServer.Client.LicenseStatus.NOT_LOGGED_IN;
				   if (UsageID != Guid.Empty && Bentley.SelectServer.Client.LicenseClient.UpdateUsageEndTime(Id, UsageID) == (int)Bentley.SelectServer.Client.LicenseStatus.SUCCESS)
				   {
						// All good.  Do not log event
						m_newLicense = false;
					   return st;
				   }

					// Update without previous usageId failed.  Treat this as a boot event
					m_newLicense = true;
				   st = Bentley.SelectServer.Client.LicenseClient.StartDesktopLicense(Id, Version, Features, clientAttributes, Bentley.SelectServer.Client.LicenseClient.LICCLIENT_NULL_PROJECT_ID, ref usageId);
				   UsageID = usageId;
				   return st;

			   });

			if (m_newLicense)
			{
				LogLicenseMessage(string.Format("StartDesktopLicense[{0} ({1})] = {2}",
					DisplayName,
					Id,
					Enum.GetName(typeof(Bentley.SelectServer.Client.LicenseStatus), status)));

				LogLicenseMessage(string.Format("License UsageId = {0}", UsageID));
			}

			IsDesktopLicenseStarted = true;

			return status;
		}

		/// <summary>
		/// Starts a separate desktop license for another product with no features or attributes and
		/// returns its usage id, leaving UsageID untouched; Guid.Empty comes back if the client
		/// assigns none.
		/// </summary>
		public Guid StartAdditionalLicense(int productId, string version)
		{
			Guid id = Guid.Empty;
			Bentley.SelectServer.Client.LicenseClient.StartDesktopLicense(productId, version, "", IntPtr.Zero, Bentley.SelectServer.Client.LicenseClient.LICCLIENT_NULL_PROJECT_ID, ref id);
			return id;
		}

		/// <summary>
		/// Restart a desktop license
		/// </summary>
		public void RestartDesktopLicense(List<LicenseAttribute> attributesCollection = null )
		{
			Bentley.SelectServer.Client.LicenseStatus status = _RestartDesktopLicense(attributesCollection);
			if (Bentley.SelectServer.Client.LicenseStatus.FAIL == status)
			{
				string strError = String.Format("License restart failed, status = {0}", status);
				LoggerManager.GetLogger().Error(strError);
			}
		}


		/// <summary>
		/// A null or empty list keeps the current ClientAttributes; a non-empty list replaces them
		/// for this and all later calls.
		/// </summary>
		private Bentley.SelectServer.Client.LicenseStatus _RestartDesktopLicense(List<LicenseAttribute> attributesCollection)
		{
			if (attributesCollection != null && attributesCollection.Count > 0)
			{
				ClientAttributes = attributesCollection;
			}
		
			Bentley.SelectServer.Client.LicenseStatus status = Bentley.SelectServer.Client.LicenseStatus.SOCKET_FAIL;

			// With no desktop license started yet, it falls back to a fresh start instead of a
			// restart.
			if (!IsDesktopLicenseStarted)
			{
				LogLicenseMessage("A desktop license was not detected. Cannot restart. Calling StartDesktopLicense");
				status = StartDesktopLicense();
				IsDesktopLicenseStarted = true;
				return status;
			}

			status = MakeLicenseAPICall(
			  delegate(IntPtr clientAttributes, Guid usageId)
			  {
				  // MakeLicenseAPICall always passes Guid.Empty, so the current UsageID is copied
				  // in here for the restart to continue that usage; the id the client returns
				  // replaces it.
				  usageId = UsageID;
				  Bentley.SelectServer.Client.LicenseStatus st = Bentley.SelectServer.Client.LicenseClient.RestartDesktopLicense(Id, Version, Features, clientAttributes, Bentley.SelectServer.Client.LicenseClient.LICCLIENT_NULL_PROJECT_ID, ref usageId);
				  UsageID = usageId;
				  return st;
			  });

			LogLicenseMessage(string.Format("RestartDesktopLicense[{0} ({1})] = {2}",
				DisplayName,
				Id,
				Enum.GetName(typeof(Bentley.SelectServer.Client.LicenseStatus), status)));

			LogLicenseMessage(string.Format("License UsageId = {0}", UsageID));

			return status;
		}

		/// <summary>
		/// Does not clear IsDesktopLicenseStarted or UsageID, so a later RestartDesktopLicense
		/// still takes the restart path with the old usage id.
		/// </summary>
		public void StopDesktopLicense()
		{
			if (IsDesktopLicenseStarted == false)
			{
				LogLicenseMessage(string.Format("StopDesktopLicense called, but there was no desktop license running. no-op."));
				return;
			}

			int ret = Bentley.SelectServer.Client.LicenseClient.StopDesktopLicense(UsageID);
			LogLicenseMessage(string.Format("StopDesktopLicense[{0} ({1})]({2}) = {3}", DisplayName, Id, UsageID, ret));
		}

		delegate Bentley.SelectServer.Client.LicenseStatus desktopCallDelegate(IntPtr clientAttributes, Guid usageId);

		/// <summary>
		/// Returns whatever status the delegate returns; the delegate reads the prepared attribute
		/// pointer and reports its usage id through UsageID, not through the Guid argument it
		/// receives.
		/// </summary>
		private Bentley.SelectServer.Client.LicenseStatus MakeLicenseAPICall(desktopCallDelegate desktopLicenseCall)
		{

			// the SELECT Server name to connect to and the free product
			// activation key should be set before trying to validate a free
			// product license.
			if (!Bentley.SelectServer.Client.LicenseClient.IsConfigured(Id, Version, Features))
			{
				LogLicenseMessage(string.Format("SELECTServer name or site activation key missing for productId {0}\n", Id));
			}

			// the free product SELECT license works only with the override set
			if (IsFreeProduct)
			{
				LogLicenseMessage(string.Format("Free product flag set for Product [{0}].", Id));
				Bentley.SelectServer.Client.LicenseClient.SetOverrideServerInformation(Id, FreeProductSelectServer, FreeProductActivationKey, false);
			}

			// Stays IntPtr.Zero when there are no attributes, so the native struct is only
			// allocated when at least one attribute exists.
			IntPtr ca = IntPtr.Zero;
			if ((ClientAttributes != null) && (ClientAttributes.Count > 0))
			{
				Bentley.SelectServer.Client.LicenseClient.InitClientAttributesStruct(ref ca);
				foreach (LicenseAttribute attribute in ClientAttributes)
				{
					Bentley.SelectServer.Client.LicenseClient.AddClientAttribute(ca, attribute.Key, attribute.Value, attribute.Metadata ?? null);
				}
			}

			Guid id = Guid.Empty;

			Bentley.SelectServer.Client.LicenseStatus status = desktopLicenseCall.Invoke(ca, id);

			// The struct is released right after the call returns, so the native client must not
			// keep the pointer past that call.
			Bentley.SelectServer.Client.LicenseClient.FreeClientAttributesStruct(ref ca);

			return status;
		}

		/// <summary>
		/// Throttles log uploads to one per ten minutes; for example, a last send at 10:00 and a
		/// call at 10:07 gives 7 minutes, which is under 10, so nothing is sent and false is
		/// returned.
		/// </summary>
		public bool SendLogs()
		{
			if ((System.DateTime.Now - m_lastSentLogsDateTime).TotalMinutes < SEND_LOGS_THRESHOLD_IN_MINUTES)
			{
				LogLicenseMessage(String.Format("Skipping SendLogs. Last called @ {0}, which is less than {1} minutes ago",
						m_lastSentLogsDateTime, SEND_LOGS_THRESHOLD_IN_MINUTES));
				return false;
			}

			LogLicenseMessage("Calling SendLogs...");
			Bentley.SelectServer.Client.LicenseClient.SendLogs(false);
			m_lastSentLogsDateTime = System.DateTime.Now;
			return true;
		}

		/// <summary>
		/// Returns 0 both when the string is not a valid GUID and when the start call throws, so
		/// callers cannot tell these cases apart.
		/// </summary>
		public int StartFeature(string featureId)
		{
			int featureInstanceId = 0;
			Guid usageFeatureId = Guid.Empty;
			try
			{
				if (Guid.TryParse(featureId, out usageFeatureId))
				{
					featureInstanceId = StartFeature(usageFeatureId);
				}
			}
			catch (Exception e)
			{
				LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", e.Message));
			}
			return featureInstanceId;
		}

		public int StartFeature(Guid featureId)
		{
			int featureInstanceId = 0;
			try
			{
				// The client writes the new instance id into featureInstanceId; if the call
				// throws, the method returns 0.
				Bentley.SelectServer.Client.LicenseClient.StartFeature(UsageID, featureId, ref featureInstanceId, null, DateTime.UtcNow);
			}
			catch (Exception e)
			{
				LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", e.Message));
			}
			return featureInstanceId;
		}

		public void StopFeature(int featureInstanceId)
		{
			try
			{
				Bentley.SelectServer.Client.LicenseClient.EndFeature(featureInstanceId);
			}
			catch (Exception e)
			{
				LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", e.Message));
			}
		}

		public void MarkFeature(string featureId)
		{
			Guid usageFeatureId = Guid.Empty;
			try
			{
				if (Guid.TryParse(featureId, out usageFeatureId))
				{
					MarkFeature(usageFeatureId);
				}
			}
			catch (Exception e)
			{
				LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", e.Message));
			}
		}

		public void MarkFeature(Guid featureId)
		{
			MarkFeature(featureId, null);
		}

		/// <summary>
		/// userData may be null, which the single-argument overload passes.
		/// </summary>
		public void MarkFeature(Guid featureId, System.Collections.Specialized.StringDictionary userData)
		{
			try
			{
				Bentley.SelectServer.Client.LicenseClient.MarkFeature(UsageID, featureId, userData, DateTime.UtcNow);
				LogLicenseMessage(string.Format("MarkFeature: {0}", featureId.ToString()));
			}
			catch (Exception e)
			{
				LogLicenseMessage(LogLevel.ERROR, string.Format("Error on MarkFeature - {0}", e.Message));
			}
		}

		/// <summary>
		/// Marks the feature against an explicitly given usage, such as one returned by
		/// StartAdditionalLicense, rather than against UsageID.
		/// </summary>
		public void MarkFeature(Guid usageId, Guid featureId)
		{
			try
			{
				Bentley.SelectServer.Client.LicenseClient.MarkFeature(usageId, featureId, null, DateTime.UtcNow);
				LogLicenseMessage(string.Format("MarkFeature: {0}", featureId.ToString()));
			}
			catch (Exception e)
			{
				LogLicenseMessage(LogLevel.ERROR, string.Format("Error on MarkFeature - {0}", e.Message));
			}
		}

		/// <summary>
		/// Any failure to read or parse the organization id, such as a non-numeric value or an
		/// overflow, returns 0 instead of throwing.
		/// </summary>
		public int Organization
		{
			get
			{
				try
				{
					return Int32.Parse(Bentley.SelectServer.Client.LicenseClient.GetOrganizationID());
				}
				catch (Exception)
				{
				}
				return 0;
			}
		}

		#endregion

		#region Private Methods

		private void DoWork()
		{
			TimerCallback timerDelegate = new TimerCallback(delegate(object stateObj)
			{
				// Trigger the timer event!
				m_waitHandle.Set();
			});

			// Now create a timer that fires immediately.
			m_timer = new System.Threading.Timer(timerDelegate, null, 0, -1);
			try
			{
				while (!m_shouldStop)
				{
					// LastHeartbeatTime starts at DateTime.MinValue, so the first check is always
					// due.
					if (IsTimeToHeartbeat())
					{
						HeartBeatLicense();
					}

					// The thread will now sit and wait until the
					// timer expires.
					m_timer.Change(250, -1);
					m_waitHandle.WaitOne();
				}
			}
			catch (System.Threading.ThreadAbortException)
			{
				LogLicenseMessage("BentleyLicense thread stopped.");
			}
			catch (System.Threading.ThreadInterruptedException)
			{
				LogLicenseMessage("BentleyLicense thread interrupted");
			}
		}

		/// <summary>
		/// Example: with a five-minute interval, a last heartbeat at 10:00 and a check at 10:04:59,
		/// the elapsed time is under five minutes, so no heartbeat runs.
		/// </summary>
		private bool IsTimeToHeartbeat()
		{
			TimeSpan currentLifetime = System.DateTime.Now.Subtract(LastHeartbeatTime);
			return ((!m_isHeartBeating) && (currentLifetime >= HeartBeatInterval));
		}
		private void RequestStop()
		{
			m_shouldStop = true;

		}

		/// <summary>
		/// Interrupt makes a worker blocked in WaitOne throw ThreadInterruptedException, which
		/// DoWork catches and logs before the thread ends.
		/// </summary>
		private void HardStop()
		{
			if (m_workerThread != null)
				m_workerThread.Interrupt();
		}

		#region IDisposable Members

		private bool disposed = false;

		private void Dispose(bool disposing)
		{
			disposed = true;
		}

		/// <summary>
		/// Only signals the worker to stop and does not wait for it; the timer and wait handle are
		/// not disposed here.
		/// </summary>
		public void Dispose()
		{
			RequestStop();
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	

		#endregion

		#endregion

		#region ILicense API

		public void AlertConnectionClientAvailable(Guid userId)
		{
		}

		#endregion

		#endregion
	}
}
