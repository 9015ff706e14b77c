/*
 * Handles server-side usage requests: it checks the caller's user and machine, asks the license
 * manager for the product status, and only when that status is not invalid logs a usage and
 * returns its id with a status code. Token requests follow the same path, after reading an
 * identity from an OIDC or SAML token when no local checkout or cloud token exists. Status-only
 * checks run inside MakeAPIServiceCall and hide usage-limit statuses. The constructor ties manager
 * events to registered client callbacks. Each event handler notifies every listener key, marks
 * listeners whose channel was aborted as inactive, and then removes inactive ones.
 */
namespace Bentley.Licensing.Service.License
{
    #region Using Directives
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;

    using Bentley.FENLERIO.Licensing.Client;
    using Bentley.Cloud.ThickClient.Util;
    using Bentley.Licensing.CloudServices.Interfaces;
    using Bentley.Licensing.ServiceInterface.V1;

    using global::Common.Logging;
    using Bentley.Entitlement.PolicyEntities;
    using Bentley.Licensing.Common;
    using Bentley.Licensing.LicenseManagement;
    using MetadataMap = System.Collections.Concurrent.ConcurrentDictionary<string, System.Tuple<string, string>>;
    using System.Reflection;
    using LicenseStatus = Bentley.Licensing.ServiceInterface.V1.LicenseStatus;
    using Product = Bentley.Licensing.ServiceInterface.V1.Product;
    using Newtonsoft.Json;

    #endregion

    /// <summary>
    /// Implementation of ThickClientLicenseService (ILicenseService)
    /// </summary>
    public partial class LicenseService : ILicenseService
    {
        #region ThickClientLicenseService Members

        /// <summary>
        /// Calls the underlying license checkout API.
        /// </summary>
        /// <param name="product">the product</param> 
        /// <param name="username"> The username we are logging usage for </param>
        /// <param name="clientMachineName"> The machine name that we are logging usage for </param>
        /// <param name="attributes">attributes to log with usage </param>
        /// <param name="accessKeyName">access key name to search for (may be empty string for legacy)</param>
        /// <returns></returns>
        public StartLicenseResponse LogServerUsageForUserWithAlias
            (Product product,string username, string clientMachineName,List<ClientAttribute> attributes, string accessKeyName = "" , Guid projectId = default(Guid))
        {
            // This writes back into the caller's product object, so a null feature string becomes
            // empty for the status check, the usage log and the log text alike.
            product.FeatureString = product.FeatureString ?? String.Empty;

            DoubleLog(
                LogLevel.Trace, String.Format(
                    "LogServerUsageForUserWithAlias (pID={0}, ver={1}, fs={2}, username=[{3}], accessKeyName=[{4}], projectId={5}, username=[{6}])",
                    product.Id, product.Version, product.FeatureString, username, accessKeyName, projectId.ToString(), username));
            // Attributes are converted before the user and machine check, so a null list simply
            // yields an empty map rather than failing.
            MetadataMap cAttrs = ConvertClientAttributes(attributes);

            // A blank user or machine name is rejected with code -1 before any license lookup, so
            // no status is read and no usage is recorded.
            if (username.IsNullOrWhiteSpace() || clientMachineName.IsNullOrWhiteSpace())
            {
                DoubleLog(LogLevel.Trace, "LogServerUsageForUserWithAlias - Username or MachineName were blank, returning error.");
                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = -1 },
                    UsageId = Guid.Empty
                };
            }

            // An empty or null access key name uses the plain server product status. Any other
            // name checks that named key, scoped to projectId, which defaults to Guid.Empty when
            // the caller omits it.
            LicenseManagement.LicenseStatus productStatus = string.IsNullOrEmpty(accessKeyName) ?
                                LicenseManager.GetManager().GetServerProductStatus(product.Id, product.Version, product.FeatureString, false) :
                                LicenseManager.GetManager().NamedKeyCheckServerLicenseForUserWithAlias(accessKeyName, product.Id, product.Version, product.FeatureString, projectId) ;

            // Only statuses the manager calls invalid stop the request here. Their raw numeric
            // value goes back as the code and the usage id stays empty, so the product should not
            // start.
            if (LicenseManager.GetManager().IsInvalidStatus(productStatus))
            {
                DoubleLog(LogLevel.Warn, "LogServerUsageForUserWithAlias - product status : " + productStatus.ToString() + " will return with empty Guid, product should not start -- no usage will be logged");

                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = (int)productStatus },
                    UsageId = Guid.Empty,
                };
            }

            // Task.Run runs the async log on the thread pool, and .Result blocks this call until
            // it finishes. A failure inside it surfaces as an AggregateException.
            var usageGuid = Task.Run(async () => await LicenseManager.GetManager().LogServerUsageForUserWithAlias(product.Id, product.Version, product.FeatureString, username, clientMachineName, cAttrs, accessKeyName, projectId)).Result;

            DoubleLog(LogLevel.Debug, String.Format(
                    "LogServerUsageForUserWithAlias (pID={0}, ver={1}, fs={2}, username=[{3}], accessKeyName=[{4}], projectId={5}) => usageGuid={6}",
                    product.Id, product.Version, product.FeatureString, username, accessKeyName, projectId.ToString(), usageGuid.ToString()));

            // Hide blacklisted statuses from client
            if ((productStatus == LicenseManagement.LicenseStatus.ProductUsageLimitExceeded) ||
                (productStatus == LicenseManagement.LicenseStatus.ProductUsageLimitReached))
            {
                // This masking happens after usage has been logged and only changes the code
                // returned. It applies only when these statuses got past IsInvalidStatus above.
                productStatus = LicenseManagement.LicenseStatus.UnknownError;
            }

            // An empty usage id means the log produced nothing, so code -1 is returned whatever
            // the status was. For example, a valid status with an empty id still answers -1.
            if (usageGuid.Equals(Guid.Empty))
            {
                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = -1 },
                    UsageId = Guid.Empty,
                };
            }
            else
            {
                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = (int)productStatus },
                    UsageId = usageGuid,
                };
            }
        }

        /// <summary>
        /// Calls the underlying license checkout API with an OIDC Token. 
        /// </summary>
        /// <param name="product">the product</param> 
        /// <param name="token">OIDC Token.</param> 
        /// <param name="attributes">attributes to log with usage </param>
        public StartLicenseResponse LogServerUsageForUserWithOIDC
            (Product product, string token, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default(Guid), string username = "", string clientMachineName = "")
        {
            // Shares the token path with the SAML entry point and differs only in the token type.
            // The returned code is cast to the public status enum just for the log line.
            var retval = LogServerUsageForUserWithToken(TokenType.OIDC, product, token, attributes, accessKeyName, projectId, username, clientMachineName);

            DoubleLog(LogLevel.Info, string.Format("LogServerUsageForUserWithOIDC completed. Status is {0}", (LicenseStatus)retval.Status.Code));

            return retval;
        }

        /// <summary>
        /// Calls the underlying license checkout API with a SAML Token. 
        /// </summary>
        /// <param name="product">the product</param> 
        /// <param name="token">SAML Token.</param> 
        /// <param name="attributes">attributes to log with usage </param>
        public StartLicenseResponse LogServerUsageForUserWithSAML
            (Product product, string token, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default(Guid), string username = "", string clientMachineName = "")
        {
            // Same as the OIDC entry point, but the token is read as SAML when an identity has to
            // be taken from it.
            var retval = LogServerUsageForUserWithToken(TokenType.SAML, product, token, attributes, accessKeyName, projectId, username, clientMachineName);

            DoubleLog(LogLevel.Info, string.Format("LogServerUsageForUserWithSAML completed. Status is {0}", (LicenseStatus)retval.Status.Code));

            return retval;
        }

        /// <summary>
        /// Determines if an open checkout (i.e. usage) exists locally for a product. Considers checkouts logged as OIDC and SAML tokens.
        /// </summary>
        /// <param name="p">the product</param> 
        public bool HasCheckout(Product p)
        {
            // A null feature string is treated as empty here without changing the product object,
            // unlike the usage methods.
            bool retval = LicenseManager.GetManager().HasCheckout(p.Id, p.FeatureString ?? String.Empty);

            return retval;
        }

        /// <summary>
        /// Mirrors LogServerUsageForUserWithAlias, with a token as input. The checkout and cloud
        /// token state decides whether the token must yield an identity before the status check.
        /// </summary>
        private StartLicenseResponse LogServerUsageForUserWithToken(TokenType tokenType, Product product, string token, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default(Guid), string username = "", string clientMachineName = "")
        {
            DoubleLog(LogLevel.Trace, String.Format(
                    "LogServerUsageForUserWithToken start (type={0}, pID={1}, ver={2}, fs={3}, accessKeyName=[{4}], projectId={5}, username=[{6}])",
                    tokenType.ToString(), product.Id, product.Version, product.FeatureString, accessKeyName, projectId.ToString(), username));

            MetadataMap cAttrs = ConvertClientAttributes(attributes);

            product.FeatureString = product.FeatureString ?? String.Empty;


            // Both lookups use the product id and feature string only, not the version. If either
            // one finds something, the token is never parsed.
            bool hasCheckout = LicenseManager.GetManager().HasCheckout(product.Id, product.FeatureString ?? String.Empty);
            bool hasCloudToken = LicenseManager.GetManager().HasCloudToken(product.Id, product.FeatureString ?? String.Empty);
            // Stays Guid.Empty when a local checkout or cloud token exists, and that empty
            // identity is then passed to the status check and to the usage log.
            var tokenIMSIdentity = Guid.Empty;

            // Even for token requests the user and machine names are required, and blank ones end
            // the call with code -1.
            if (username.IsNullOrWhiteSpace() || clientMachineName.IsNullOrWhiteSpace())
            {
                DoubleLog(LogLevel.Trace, "LogServerUsageForUserWithToken - Username or MachineName were blank, returning error.");
                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = -1 },
                    UsageId = Guid.Empty,
                };
            }

            if (!hasCheckout && !hasCloudToken)
            {
                // Only OIDC and SAML are handled. Any other token type throws
                // NotSupportedException, and only when no checkout or cloud token exists;
                // otherwise the type is just passed through.
                if (tokenType == TokenType.OIDC)
                {
                    tokenIMSIdentity = LicenseManager.GetManager().GetIMSFromOIDCToken(token);
                }
                else if (tokenType == TokenType.SAML)
                {
                    tokenIMSIdentity = LicenseManager.GetManager().GetIMSFromSAMLToken(token);
                }
                else
                {
                    throw new NotSupportedException();
                }
                // An empty identity means the token gave no usable user, so the request fails with
                // -1 before any status lookup.
                if (tokenIMSIdentity.Equals(Guid.Empty))
                {
                    DoubleLog(LogLevel.Error, "LogServerUsageForUserWithToken - ensure that token is valid and not expired");
                    return new StartLicenseResponse
                    {
                        Status = new LicenseServiceStatus { Code = -1 },
                        UsageId = Guid.Empty,
                    };
                }
                DoubleLog(LogLevel.Debug, String.Format("Token IMS = [{0}]", tokenIMSIdentity));
            }

            // Same choice as the alias path: an empty key name uses the server product status,
            // otherwise the named key. The machine name and token identity are passed as named
            // arguments to both.
            LicenseManagement.LicenseStatus productStatus = string.IsNullOrEmpty(accessKeyName) ?
                                 LicenseManager.GetManager().GetServerProductStatus(product.Id, product.Version, product.FeatureString, false, clientMachineName: clientMachineName, tokenIMSIdentity: tokenIMSIdentity) :
                                 LicenseManager.GetManager().NamedKeyCheckServerLicenseForUserWithAlias(accessKeyName, product.Id, product.Version, product.FeatureString, projectId, clientMachineName: clientMachineName, tokenIMSIdentity: tokenIMSIdentity) ;
                                  

            // An invalid status ends the request without logging usage. Its raw code is returned,
            // and the warning names the user and machine.
            if (LicenseManager.GetManager().IsInvalidStatus(productStatus))
            {
                DoubleLog(LogLevel.Warn, string.Format("LogServerUsageForUserWithToken - product status: {0} is invalid for user [{1}] on machine [{2}]. Usage denied.", productStatus, username, clientMachineName));

                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = (int)productStatus },
                    UsageId = Guid.Empty,
                };
            }
            // Blocks on the async token log the same way as the alias path. The resolved identity,
            // or Guid.Empty, goes along with the raw token.
            var usageGuid = Task.Run(async () => await LicenseManager.GetManager().LogServerUsageForUserWithToken(tokenType, product.Id, product.Version, product.FeatureString, token, cAttrs, tokenIMSIdentity, username, clientMachineName, accessKeyName, projectId)).Result;

            DoubleLog(LogLevel.Debug, String.Format("LogServerUsageForUserWithToken after log. type=[{0}], pID=[{1}], ", tokenType, product.Id) + String.Format("ver=[{0}], fs=[{1}], productStatus=[{2}], accessKeyName=[{3}], ", product.Version, product.FeatureString, productStatus, accessKeyName) + String.Format("projectId=[{0}], usageGuid=[{1}], username=[{2}], machinename=[{3}]", projectId, usageGuid, username, clientMachineName));

            // Hide blacklisted statuses from client
            if ((productStatus == LicenseManagement.LicenseStatus.ProductUsageLimitExceeded) ||
                (productStatus == LicenseManagement.LicenseStatus.ProductUsageLimitReached))
            {
                // Only the returned code is masked here; productStatus has already been written to
                // the debug log above in its raw form.
                productStatus = LicenseManagement.LicenseStatus.UnknownError;
            }

            // Without a usage id the answer is -1 even if the status was valid, so callers can
            // tell a logging failure from a license status.
            if (usageGuid.Equals(Guid.Empty))
            {
                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = -1 },
                    UsageId = Guid.Empty,
                };
            }
            else
            {
                return new StartLicenseResponse
                {
                    Status = new LicenseServiceStatus { Code = (int)productStatus },
                    UsageId = usageGuid,
                };
            }
        }

        /// <summary>
        /// Gets the online/offline license status of a feature without registering usage
        /// </summary>
        /// <param name="productId">the product</param> 
        /// <param name="imsId">the username</param> 
        /// <param name="version">The version override these are typically passed in from the End Product via FlexToolUtils.  Hop this end of the connection we are at the edge of the app.</param> 
        /// <param name="features">The features.  These will be typically be rebuilt from the parameters passed in from FlexToolUtils</param> 
        public LicenseStatus CheckServerLicenseForUser(int productId, string version, string features, Guid imsId)
        {
            // Passing true and a null default leaves result and error handling to
            // MakeAPIServiceCall; the lambda holds the real work.
            return MakeAPIServiceCall<LicenseStatus>(null, () =>
            {
                s_logger.Trace(String.Format("CheckServerLicenseForUser (productId={0}, imsId={1}, version={2}, features={3})", productId, imsId, version, features));

                // Outside server mode no lookup is made and -1 is cast to the public status enum
                // as the error value.
                if (!MachineConfiguration.ServerModeEnabled)
                {
                    s_logger.Debug("CheckServerLicenseForUser - Server mode not enabled, returning error");
                    return (LicenseStatus) (-1);
                }

                // A null features string is replaced with empty before the lookup, but the log
                // lines still show the original value.
                var status = LicenseManager.GetManager().CheckServerLicenseForUser(productId, version, features ?? string.Empty, imsId);

                s_logger.Trace(String.Format("CheckServerLicenseForUser (productId={0}, imsId={1}, version={2}, features={3}) => status={4}", productId, imsId, version, features, status));

                // Hide blacklisted statuses from client
                if (status == LicenseManagement.LicenseStatus.ProductUsageLimitExceeded)
                {
                    // Only ProductUsageLimitExceeded is masked here. ProductUsageLimitReached,
                    // which the usage methods also hide, passes through ConvertStatus unchanged.
                    status = LicenseManagement.LicenseStatus.UnknownError;
                }
                return status.ConvertStatus();
            }, true);
        }


        /// <summary>
        /// The named key counterpart of CheckServerLicenseForUser, with no server mode check.
        /// features is passed to the manager as given, null included.
        /// </summary>
        public LicenseStatus NamedKeyCheckServerLicenseForUser(string accessKeyName, int productId, string version, string features, Guid imsId, Guid projectId)
        {
            return MakeAPIServiceCall<LicenseStatus>(null, () =>
            {
                s_logger.Trace(String.Format("NamedKeyCheckServerLicenseForUser (accessKeyName={0}, productId={1}, " + 
                    "imsId={2}, version={3}, features={4}, projectId={5})", accessKeyName, productId, imsId, version, features, projectId));

                var status = LicenseManager.GetManager().NamedKeyCheckServerLicenseForUser(accessKeyName, productId, version, features, imsId, projectId);

                s_logger.Trace(String.Format("NamedKeyCheckServerLicenseForUser (productId={0}, imsId={1}, version={2}, features={3}) => status={4}", productId, imsId, version, features, status));

                //// Hide blacklisted statuses from client
                if (status == LicenseManagement.LicenseStatus.ProductUsageLimitExceeded)
                {
                    // As in CheckServerLicenseForUser, only the exceeded status is masked before
                    // conversion to the public enum.
                    status = LicenseManagement.LicenseStatus.UnknownError;
                }
                return status.ConvertStatus();
            }, true);
        }


        public bool DoesServiceSessionSupportGui()
        {
			// The MethodTimeLogger is created in a using block, so it is disposed when the call
			// returns or throws.
			using (new MethodTimeLogger("DoesServiceSessionSupportGui"))
			{
				return MakeAPIServiceCall<bool>(GuiSupport.Enabled);
			}
        }
        #endregion
        /// <summary>
        /// Builds the metadata map keyed by attribute key, each entry holding value and metadata.
        /// With duplicate keys the later attribute replaces the earlier one, so keys A=1 then A=2
        /// leave A mapped to 2. A null key throws, as ConcurrentDictionary does.
        /// </summary>
        private ConcurrentDictionary<string, Tuple<string, string>> ConvertClientAttributes(IEnumerable<ClientAttribute> attributes)
        {
            MetadataMap retval = new ConcurrentDictionary<string, Tuple<string, string>>();
            if (attributes != null)
            {
                foreach (var attr in attributes)
                {
                    var data = new Tuple<string, string>(attr.Value, attr.Metadata);
                    retval.AddOrUpdate(attr.Key, data, (string k, Tuple<string,string> ov) => { return data; });
                }
            }
            return retval;
        }


 #region Events

        /// <summary>
        /// Constructor
        /// </summary>
        public LicenseService()
        {
            // The flag makes registration happen once for the first instance; later instances skip
            // both event wiring and CC subscription.
            if (!s_registeredForEvents)
            {
                // Manager events are wired before the CC client work, so listeners still get
                // notified if the subscription below fails.
                RegisterForEvents();
                try
                {
                    // If starting, subscribing or attaching the handler throws, the error is only
                    // logged and construction continues.
                    using (var ccLicenseClient = new CCLicenseClient())
                    {
                        if (!ccLicenseClient.IsRunning())
                        {
                            ccLicenseClient.StartConnectionClient();
                        }
                        ccLicenseClient.SubscribeToEventNotifications();
                        ccLicenseClient.CCEvents += LicenseServiceOnCcEvents;
                        s_logger.Trace("LicenseService - Subscribed to CC events");

                    }
                }
                catch (Exception ex)
                {
                    s_logger.Warn(String.Format("LicenseService - Unable to subscribe to CC events: {0}", ex));
                }
               
                // The flag is set even after a failed subscription, so no later instance retries
                // it.
                s_registeredForEvents = true;
            }
        }

        void LicenseServiceOnCcEvents(object sender, CCLicenseClient.CCEventArgs ccEventArgs)
        {
        }

        /// <summary>
        /// Clears cached identity tokens when the connection client logs out
        /// </summary>
        void OnCCLogout()
        {
            using (new MethodTimeLogger("OnCCLogout"))
            {
                s_logger.Trace("OnCCLogout - Connection client logged out: clear identity token from Cache");
                // Logout clears cached tokens with false; login clears them with true. What the
                // flag selects is decided inside ClearCachedTokens.
                LicenseManager.GetManager().ClearCachedTokens(false);
            }
        }

        /// <summary>
        /// Clears cached identity tokens and refreshes stale policies when the connection client logs in
        /// </summary>
        void OnCCLogin()
        {
            using (new MethodTimeLogger("OnCCLogin"))
            {
                s_logger.Trace("OnCCLogin - Connection client logged in: clear identity token from Cache");
                LicenseManager.GetManager().ClearCachedTokens(true);
                s_logger.Trace("Connection client logged in: refreshing user policies if older than 4 hours");
                // The lambda returns a dummy 0 only because MakeAPIServiceCall needs a result
                // type; the work is the policy check.
                MakeAPIServiceCall<int>(null, () =>
                {
                    Guid imsId = GetUserId(0);
                    // A refresh is tried only when the manager reports a stale policy for the user
                    // id from GetUserId(0).
                    if (LicenseManager.GetManager().AnyStalePolicies(imsId))
                        TryPolicyRefresh();
                    return 0;
                }, true);
            }
        }

        void RegisterForEvents()
        {
            // Each posted usage is sent to every listener as a checkout event when the report type
            // is Checkout, and as a checkin event for any other type. The event data is serialized
            // to JSON with Json.NET.
            LicenseManager.GetManager().UsagePosted += (s, e) =>
            {
                s_logger.Debug("usage posted event. Notifying {0} listeners.", m_callbackList.Count);
                // Listeners are the keys of m_callbackList. After all have been called, inactive
                // ones are removed, so a listener that failed this time is dropped before the next
                // event.
                m_callbackList.Select(i => i.Key).ForEach(callback =>
                {
                    var code = e.Type == ReportPathType.Checkout ? (int)BuddiEventType.CHECKOUT : (int)BuddiEventType.CHECKIN;
                    var strData = JsonConvert.SerializeObject(e.Data);

                    CallEventOnListener(callback, () => callback.EventRaised(code, strData));
                });
                RemoveInactiveListeners();
            };

            // Posting errors reach listeners as an ERROR event carrying only the error message.
            LicenseManager.GetManager().UsagePostingErrorOccurred += (s, e) =>
            {
                s_logger.Debug("error on usage posted event. Notifying {0} listeners.", m_callbackList.Count);
                m_callbackList.Select(i => i.Key).ForEach(callback =>
                {
                    CallEventOnListener(callback, () => callback.EventRaised((int)BuddiEventType.ERROR, e.Message));
                });
                RemoveInactiveListeners();
            };

            // The product id goes to listeners as a string with a SHUTTING_DOWN event.
            LicenseManager.GetManager().ProductShutdown += (s, productId) =>
            {
                s_logger.Debug("product {0} should shut down. Considering {1} listeners.", productId, m_callbackList.Count);
                m_callbackList.Select(i => i.Key).ForEach(callback =>
                {
                    try
                    {
                        // This skips callbacks removed from the list while the loop runs, and the
                        // extra try keeps one failure from stopping notices to the others.
                        if (m_callbackList.ContainsKey(callback))
                        {
                            CallEventOnListener(callback, () => callback.EventRaised((int)BuddiEventType.SHUTTING_DOWN, productId.ToString()));
                        }
                    }
                    catch (Exception ex)
                    {
                        s_logger.ErrorFormat("failed to notify product to shutdown: {0}", ex.PrintAllExceptions());
                    }
                });
                RemoveInactiveListeners();
            };

            LicenseManager.GetManager().AuthEvents += (s, e) =>
            {
                // Login and logout first run the local cache handlers, then the event is
                // translated for listeners below.
                if (e.EventId == (int)BuddiEventType.DM_LOGIN)
                {
                    OnCCLogin();
                }
                if (e.EventId == (int)BuddiEventType.DM_LOGOUT)
                {
                    OnCCLogout();
                }
                s_logger.Debug("Auth event occurred. Notifying {0} listeners.", m_callbackList.Count);
                m_callbackList.Select(i => i.Key).ForEach(callback =>
                {
                    // Only the five listed ids reach listeners, each one mapped to a global event.
                    // DM_LOGIN itself is not forwarded, and any other id notifies no one.
                    switch (e.EventId)
                    {
                        case (int)BuddiEventType.DM_LOGOUT:
                            CallEventOnListener(callback, () => callback.EventRaised((int)BuddiEventType.GLOBAL_STATUS_LOGGED_OUT));
                            break;
                        case (int)BuddiEventType.CC_LOGIN_SUCCESS:
                            CallEventOnListener(callback, () => callback.EventRaised((int)BuddiEventType.GLOBAL_STATUS_LOGGED_IN));
                            break;
                        case (int)BuddiEventType.DM_NEED_LOGIN:
                            CallEventOnListener(callback, () => callback.EventRaised((int)BuddiEventType.GLOBAL_AUTH_TOKEN_NEEDED));
                            break;
                        case (int)BuddiEventType.GE_UNAUTHORIZED_CRITICAL:
                            CallEventOnListener(callback, () => callback.EventRaised((int)BuddiEventType.GLOBAL_GE_NO_RESOURCE_AUTH));
                            break;
                        case (int)BuddiEventType.GLOBAL_STATUS_SIGNIN_ERROR:
                            // The sign-in error is the only forwarded event that carries its event
                            // data to the listener.
                            CallEventOnListener(callback, () => callback.EventRaised((int)BuddiEventType.GLOBAL_STATUS_SIGNIN_ERROR, e.EventData));
                            break;
                    }
                });
                RemoveInactiveListeners();
            };
        }

        /// <summary>
        /// Every listener call goes through here so that one failing listener cannot stop the loop
        /// or the handler.
        /// </summary>
        void CallEventOnListener(IAPILicenseCallback callback, Action eventCall)
        {
            try
            {
                eventCall();
            }
            catch (CommunicationObjectAbortedException)
            {
                s_logger.Debug("inactive\\invalid event listener. marking as invalid");
                CallbackInfo cbInfo = null;
                if (m_callbackList.TryGetValue(callback, out cbInfo))
                {
                    var newCbInfo = cbInfo;
                    newCbInfo.active = false;
                    // TryUpdate changes the entry only if it still holds cbInfo, so a change made
                    // in the meantime by another thread is not overwritten.
                    m_callbackList.TryUpdate(callback, newCbInfo, cbInfo);
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("{0}(): there was a problem try to notify a client encountered  - {1}", MethodBase.GetCurrentMethod().Name, ex.Message);
                s_logger.Error("{0}", ex.PrintAllExceptions());
            }
        }
        #endregion
    }
}
