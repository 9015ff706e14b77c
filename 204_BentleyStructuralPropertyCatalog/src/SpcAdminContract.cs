using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
	/// <summary>
	/// One instance per client session, with concurrent calls allowed, so the callback field
	/// belongs to one session's client.
	/// </summary>
	[ServiceBehavior(InstanceContextMode=InstanceContextMode.PerSession, 
					 ConcurrencyMode= ConcurrencyMode.Multiple)]
	public class SpcAdminContract : ISpcAdminContract
	{
		ISpcAdminCallback callback = null;

		/// <summary>
		/// Reports the version of the assembly that holds this class.
		/// </summary>
		public String GetServerVersion()
		{
			Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			return asm.GetName().Version.ToString();
		}

		public string GetServerName()
		{
			return System.Environment.MachineName;
		}

		/// <summary>
		/// Returns null, not an empty array, when the database manager is not configured.
		/// </summary>
		public string[] GetAllAvailableCatalogVersions()
		{
			if (!SCDBManagerSingleton.Instance.IsProperlyConfigured())
				return null;
			else
				return SCDBManagerSingleton.Instance.GetAllAvailableCatalogVersions();
		}

		/// <summary>
		/// Must be called inside a duplex session, because the callback channel comes from the
		/// current operation context. Repeated calls keep a single handler on the static event.
		/// </summary>
		public void RegisterClient()
		{
			callback = OperationContext.Current.GetCallbackChannel<ISpcAdminCallback>();
			SCDBManagerSingleton.LogMessage -= new DBManagerLogMessage(OnLogMessage);
			SCDBManagerSingleton.LogMessage += new DBManagerLogMessage(OnLogMessage);
			IContextChannel channel = OperationContext.Current.Channel;
			channel.Closed -= OnChannelEnded;
			channel.Faulted -= OnChannelEnded;
			channel.Closed += OnChannelEnded;
			channel.Faulted += OnChannelEnded;
		}

		private void OnChannelEnded(object sender, EventArgs e)
		{
			UnRegisterClient();
		}
		
		public void UnRegisterClient()
		{
			callback = null;
			// Removing with a new delegate works because delegates for the same method and
			// instance compare equal.
			SCDBManagerSingleton.LogMessage -= new DBManagerLogMessage(OnLogMessage);
		}

		public void OnLogMessage(string msg)
		{
			// SCDBManager internally fires log message - SCDBManager doesnt know about its clients but the service does
			// since it created the SCDBManager.  Now is the opportunity to redirect this notification to
			// its proper client.
			if (callback != null)
			{
				callback.ServerLogMessages(msg);
			}
		}

		public String[] GetAllAvailableCultures(string strCatalogVersion)
		{
			return SCDBManagerSingleton.Instance.GetAllAvailableCultures(strCatalogVersion);
		}
	}
}
