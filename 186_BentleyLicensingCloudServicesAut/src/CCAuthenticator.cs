using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Common.Logging;

namespace Bentley.Licensing.CloudServices.Authentication.Client
{
    /// <summary>
    ///     The class is a wrapper for an IMS CC client.  It provides operations for query user authentication state and
    ///     generating security tokens.
    /// </summary>
    public partial class CCAuthenticator : IAuthentication, IDisposable
    {
        #region Data Members
        private static ILog s_logger = LogManager.GetLogger<CCAuthenticator>();
        /// <summary>
        /// Cache of user identities keyed by the client's user id, shared by every instance; all
        /// access goes through a lock on this dictionary.
        /// </summary>
        private static Dictionary<Guid, IMSUserInfo> s_imsUserInfos = new Dictionary<Guid, IMSUserInfo>();
        /// <summary>
        /// One client shared by every instance; only the first constructor creates it and wires its
        /// events and subscription.
        /// </summary>
        private static CCLicenseClient _client;
        private bool disposed;
        #endregion

        #region Events

        public event EventHandler<AuthEventArgs> AuthEvents;

        #endregion

        #region Constructors
        /// <summary>
        ///     The default constructor.
        /// </summary>
        public CCAuthenticator()
        {
            // Later instances reuse the existing client, so their own ClientOnCcEvents is never
            // attached and their AuthEvents is not raised from client events.
            if (_client == null)
            {
                _client = new CCLicenseClient();
                _client.CCEvents += ClientOnCcEvents;
                // A failed subscription is only logged, so the authenticator can still be built
                // when the client is unavailable.
                TryToSubcribe();
            }
        }

        private void ClientOnCcEvents(object sender, CCLicenseClient.CCEventArgs ccEventArgs)
        {
            if (AuthEvents != null)
            {
                var ag = new AuthEventArgs(ccEventArgs.EventId, ccEventArgs.EventData);
                AuthEvents(sender, ag);
            }
        }

        /// <summary>
        /// Attempt to subscribe  the connection client authentication state handler
        /// </summary>
        private void TryToSubcribe()
        {
            try
            {
                _client.SubscribeToEventNotifications();
            }
            catch (Exception e)
            {
                s_logger.Debug($"Unable to subscribe to CC Events: {e}");
            }
        }

        #endregion

        #region IAuthentication

        /// <summary>
        ///     This method attempts to obtain a delegated security token from the Connection Client. This token can then be
        ///     passed to Service to authenticate a specific user for add-on operations.
        /// </summary>
        /// <param name="relyingParty">Service to which the token should be delegated.</param>
        public string GetSerializedDelegateSecurityToken(string relyingParty)
        {
            try
            {
                s_logger.Debug($"Getting security token from FENLERIO with relyingParty = {relyingParty}");
                var serializedSecurityToken = _client.GetUserSecurityToken(relyingParty);
                s_logger.Debug("DelegateSecurityToken successfully received from FENLERIO");
                return serializedSecurityToken;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Error GetSerializedDelegateSecurityToken(): {0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///     this method tests if Connection Client is logged in to IMS.
        /// </summary>
        public bool IsCCLoggedIn()
        {
            return IsLoggedIn();
        }

        /// <summary>
        ///     Checks whether CC is currently logged in or not
        /// </summary>
        /// <returns></returns>
        public bool IsLoggedIn()
        {
            // No sign-in client process means no session, so this returns false before any call is
            // made to the client.
            if (Process.GetProcessesByName("Bentley.Connect.Client").Length == 0)
            {
                return false;
            }

            // In server mode a system account is treated as signed out even when the client
            // process is running.
            if (MachineConfiguration.ServerModeEnabled && MachineConfiguration.IsSystemAccount())
            {
                return false;
            }

            try
            {
                var state = _client.IsUserSessionActive();
                // The message has only two possible texts, so LogStagger writes each at most about
                // once per second even when this is polled often.
                LogStagger($"User is {(state ? "" : "not ")}logged in");
                return state;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Error IsLoggedIn(): {0}", ex.ToString());
                // Any failure while querying the session is reported as signed out rather than
                // thrown, so callers can treat this as a plain state check.
                return false;
            }
        }

        /// <summary>
        ///     This method attempts to obtain a user info instance from the Connection Client. This user info field can be used to
        ///     identify the user.
        /// </summary>
        public IMSUserInfo GetUserInfo()
        {
            try
            {
                var userId = Guid.Empty;
                    userId = _client.GetUserID();
                
                IMSUserInfo userInfo;

                lock (s_imsUserInfos)
                {
                    if (s_imsUserInfos.ContainsKey(userId))
                    {
                        var cachedUserId = Guid.Empty;
                        // An entry is returned only when its stored UserId parses to the same Guid
                        // as its key; otherwise the identity is fetched again.
                        Guid.TryParse(s_imsUserInfos[userId].UserId, out cachedUserId);
                        if (cachedUserId.Equals(userId))
                        {
                            return s_imsUserInfos[userId];
                        }
                    }
                }

                var serializedSecurityToken =
                    GetSerializedDelegateSecurityToken(URLManager.GetIMSSearchServiceUrl());
                // An empty token yields an identity with Guid.Empty as its UserId instead of an
                // error, and nothing is cached.
                if (string.IsNullOrEmpty(serializedSecurityToken))
                {
                    return new IMSUserInfo { UserId = Guid.Empty.ToString("D") };
                }

                using (var restAuth = new RESTAuthHelper(URLManager.GetIMSSearchServiceUrl()))
                {
                    var securitytoken = restAuth.DeserializeToken(serializedSecurityToken);
                    userInfo = SearchAPIHelper.GetIMSUserInfo(securitytoken);

                    lock (s_imsUserInfos)
                    {
                        var testGuid = Guid.Empty;
                        Guid.TryParse(userInfo.UserId, out testGuid);
                        // The identity is cached only when the searched user matches the client's
                        // user; a mismatch throws, so a different user's identity is never
                        // returned or stored.
                        if (testGuid.Equals(userId))
                        {
                            // Any older entry is removed first because Dictionary.Add throws on a
                            // duplicate key.
                            if (s_imsUserInfos.ContainsKey(userId))
                            {
                                s_imsUserInfos.Remove(userId);
                            }
                            s_imsUserInfos.Add(userId, userInfo);
                        }
                        else
                        {
                            throw new Exception("Connection client UserId did not match IMS UserId.");
                        }
                    }
                }

                return userInfo;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Error GetUserInfo(): {0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///     This method gets the Connection Client userID.
        /// </summary>
        /// <returns>User id or Guid.Empty if no user id available.</returns>
        public Guid GetClientUserId()
        {
            try
            {
                var userID = Guid.Empty;
                // Any failure of the full lookup is ignored here so that the client's own user id
                // can still be returned.
                try
                {
                    Guid.TryParse(GetUserInfo().UserId, out userID);
                }
                catch(Exception)
                {
                    
                }
                // An empty or unparsable UserId, including the empty-token result of GetUserInfo,
                // falls back to the id the client reports.
                if (userID.Equals(Guid.Empty))
                {
                    return _client.GetUserID();
                }

                return userID;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Error GetClientUserId(): {0}", ex.ToString());
                throw;
            }
        }

        /// <summary>
        ///     This method gets the url for the requested relyingparty if it is an active mode url.  Otherwise it just returns the
        ///     argument url.
        /// </summary>
        /// <param name="relyingParty">Service to which the token should be delegated.</param>
        /// <param name="url">URL to check.</param>
        /// <returns></returns>
        public string GetActiveToPassiveUrl(string relyingParty, string url)
        {
            // When nobody is signed in, the URL is returned unchanged and no token is requested.
            if (!IsLoggedIn())
            {
                s_logger.Trace("User not logged in");
                return url;
            }

            try
            {
                var serializedSecurityToken =
                    GetSerializedDelegateSecurityToken(URLManager.GetIMSSearchServiceUrl());
                // An empty token also leaves the URL unchanged.
                if (string.IsNullOrEmpty(serializedSecurityToken))
                {
                    return url;
                }

                using (var restAuth = new RESTAuthHelper(URLManager.GetIMSSearchServiceUrl()))
                {
                    var securitytoken = restAuth.DeserializeToken(serializedSecurityToken);
                    return restAuth.GetActiveToPassiveUrl(securitytoken, relyingParty, url);
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Error GetActiveToPassiveUrl(): {0}", ex.ToString());
                throw;
            }
        }

        public bool IsTokenOIDC()
        {
            return false;
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// The client is shared by all instances, so disposing any one instance disposes it for
        /// every other instance as well.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                _client.Dispose();
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        private static readonly ConcurrentDictionary<string, DateTime> LastLogged = new ConcurrentDictionary<string, DateTime>();
        /// <summary>
        /// Writes a message at most once per secondsToWait seconds per distinct text. For example,
        /// with the default of 1, a repeat 0.4 s after the last write is dropped, while one 1.2 s
        /// later is written and resets the time. Entries are never removed, so each distinct text
        /// stays in memory.
        /// </summary>
        private void LogStagger(string logContents, int secondsToWait = 1)
        {
            if (LastLogged.TryGetValue(logContents, out var lastlogged))
                if ((DateTime.Now - lastlogged).TotalSeconds < secondsToWait)
                    return;
            LastLogged[logContents] = DateTime.Now;
            s_logger.Trace(logContents);
        }
    }
}
