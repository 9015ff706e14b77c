/*
 * Forwards IAuthentication calls to an optional inner authenticator held in a static field. The
 * constructor creates that authenticator only when useCC is true and deployed SES mode is off, and
 * SetCCAuthentication can replace it later. Events the inner authenticator raises are passed on
 * through AuthEvents. Several calls return false, null or Guid.Empty in deployed SES mode, and
 * every forwarding call does the same when no authenticator is set. GetInstance keeps one shared
 * instance, created on its first call.
 */
using System;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.Timers;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Licensing.CloudServices.Authentication.Client;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Common.Logging;

namespace Bentley.Licensing.LicenseManagement
{
	public class AuthenticatorWrapper : IAuthentication
	{
		private static readonly ILog s_logger = LogManager.GetLogger<AuthenticatorWrapper>();
		/// <summary>
		/// Static, so it is shared by all instances, and any later construction or
		/// SetCCAuthentication call replaces it for all of them.
		/// </summary>
		private static IAuthentication _ccAuthenticator { get; set; }
		private readonly IDbManager _dbManager;
		private TimeSpan _updateInterval { get; set; }
		private static AuthenticatorWrapper _instance;
		private static Timer _refreshInternalAuth;

		public event EventHandler<AuthEventArgs> AuthEvents;

		internal AuthenticatorWrapper(IDbManager dbManager, Func<string, string> GetUserSID, bool useCC)
		{
			// In deployed SES mode nothing is assigned, so the field keeps whatever value it
			// already had.
			if (useCC && !MachineConfiguration.DeployedSESMode)
			{
				_ccAuthenticator = new CCAuthenticator();
				_ccAuthenticator.AuthEvents += CcAuthenticatorOnAuthEvents;
			}
		}

		private void CcAuthenticatorOnAuthEvents(object sender, AuthEventArgs authEventArgs)
		{
			// The original sender is passed through, so subscribers see the inner authenticator as
			// the source.
			AuthEvents?.Invoke(sender, authEventArgs);
		}

		~AuthenticatorWrapper()
		{
			_refreshInternalAuth?.Stop();
			_refreshInternalAuth?.Dispose();
		}

		public static AuthenticatorWrapper GetInstance(IDbManager dbManager, Func<string, string> GetUserSID, bool useCC)
		{
			// The arguments only matter on the first call; later calls return the cached instance
			// and ignore them.
			return _instance ?? ( _instance = new AuthenticatorWrapper(dbManager, GetUserSID, useCC) );
		}

		public void SetCCAuthentication(IAuthentication ccAuth)
		{
			_ccAuthenticator = ccAuth;
			// ccAuth must not be null, because subscribing to its event dereferences it.
			_ccAuthenticator.AuthEvents += CcAuthenticatorOnAuthEvents;
		}

		public bool IsLoggedIn()
		{
			if (MachineConfiguration.DeployedSESMode)
			{
				return false;
			}

			return _ccAuthenticator != null && _ccAuthenticator.IsLoggedIn();
		}

		public bool IsCCLoggedIn()
		{
			// A process with this name must be running as well as the authenticator being logged
			// in; with no such process the result is false whatever the login state.
			var process = Process.GetProcessesByName("Bentley.Connect.Client");
			if (process.Length == 0)
			{
				return false;
			}

			return _ccAuthenticator != null && _ccAuthenticator.IsLoggedIn();
		}

		public string GetSerializedDelegateSecurityToken(string relyingParty)
		{
			if (MachineConfiguration.DeployedSESMode)
			{
				return null;
			}

			// Because this goes through IsCCLoggedIn, a token is returned only while that client
			// process is running.
			if (_ccAuthenticator != null && IsCCLoggedIn())
			{
				var token = _ccAuthenticator.GetSerializedDelegateSecurityToken(relyingParty);
				return token;
			}

			return null;
		}

		public IMSUserInfo GetUserInfo()
		{
			if (MachineConfiguration.DeployedSESMode)
			{
				return null;
			}

			// This calls the inner authenticator's own IsCCLoggedIn, not this class's process
			// check.
			if (_ccAuthenticator != null && _ccAuthenticator.IsCCLoggedIn())
			{
				return _ccAuthenticator.GetUserInfo();
			}

			return null;
		}

		public Guid GetClientUserId()
		{
			if (MachineConfiguration.DeployedSESMode)
			{
				return Guid.Empty;
			}

			if (_ccAuthenticator != null && _ccAuthenticator.IsCCLoggedIn())
			{
				return _ccAuthenticator.GetClientUserId();
			}

			return Guid.Empty;
		}

		public string GetActiveToPassiveUrl(string relyingParty, string url)
		{
			if (MachineConfiguration.DeployedSESMode)
			{
				return null;
			}

			// No login check is made here, so the URL request is forwarded whenever an
			// authenticator exists.
			if (_ccAuthenticator != null)
			{
				return _ccAuthenticator.GetActiveToPassiveUrl(relyingParty, url);
			}

			return null;
		}

		public SecurityToken DecryptToken(string token)
		{
			// There is no SES-mode check, so decryption still reaches the authenticator in that
			// mode.
			if (_ccAuthenticator != null)
			{
				return _ccAuthenticator.DecryptToken(token);
			}
			return null;
		}

		public bool IsTokenOIDC()
		{
			return _ccAuthenticator != null && _ccAuthenticator.IsTokenOIDC();
		}

		/// <summary>
		/// These four calls return false or null when no authenticator exists.
		/// </summary>
		public bool IsOIDCNotExpired(string token)
        {
			return _ccAuthenticator != null && _ccAuthenticator.IsOIDCNotExpired(token);
		}

		public bool IsSAMLNotExpired(string token)
		{
			return _ccAuthenticator != null && _ccAuthenticator.IsSAMLNotExpired(token);
		}

		public IMSUserInfo GetOIDCUserInfo(string token)
        {
			return _ccAuthenticator?.GetOIDCUserInfo(token);
        }

		public IMSUserInfo GetSAMLUserInfo(string token)
		{
			return _ccAuthenticator?.GetSAMLUserInfo(token);
		}

        public void ClearCachedTokens(bool isLogin = false)
		{
			// Does nothing when no authenticator is set.
			if (_ccAuthenticator != null)
			{
				_ccAuthenticator.ClearCachedTokens(isLogin);
			}
		}
	}
}
