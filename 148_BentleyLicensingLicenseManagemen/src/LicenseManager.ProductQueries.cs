/*
 * Answers product, license and usage queries for the license manager, and posts usage logs. Stored
 * policies come from _policyProvider (or a checkout found by _checkoutResolver) and are turned
 * into IPolicy objects by _policyHelperFactory, which then give expiration dates, evaluation
 * status and usage types. Local records such as usages, IMS ids and offline grace start times go
 * through _dbManager. Usage entries and the alerting ping go through _ulasClient. When
 * _CFSProvider reports CFS active, the license type, hot check and example usage post all return
 * fixed answers without reading any policy.
 */
using ApplicationSettings = Bentley.Licensing.Client.API.Utils.ApplicationSettings;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Authentication.Client;
using Bentley.Licensing.Client.API;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceUI;
using Bentley.Licensing.ServiceUI.ViewModel;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.Client;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement
{
	public partial class LicenseManager : IDisposable
	{
		/// <summary>
		/// Returns null when the database has no product for the usage id; otherwise it copies the
		/// stored product fields and IMS id into a new SessionContext.
		/// </summary>
		public SessionContext GetProductFromUsage(Guid usageId)
		{
			ProductInfo productInfo = this._dbManager.GetProductFromUsage(usageId);
			if (productInfo == null)
			{
				return null;
			}
			Product product = new Product
			{
				Id = productInfo.Id,
				Version = productInfo.Version,
				FeatureString = productInfo.FeatureString,
				Name = productInfo.Name
			};
			return new SessionContext
			{
				ImsId = productInfo.ImsId,
				Product = product
			};
		}

		public IEnumerable<Guid> GetActiveUsageIds(int goBackInMinutes)
		{
			// The cutoff is in UTC: with goBackInMinutes = 30, only usages active since 30 minutes
			// before now are returned.
			DateTime lastActiveTime = DateTime.UtcNow.Subtract(TimeSpan.FromMinutes(goBackInMinutes));
			try
			{
				var activeUsages = this._dbManager.GetActiveUsages(lastActiveTime);
				s_logger.Debug("GetActiveUsageIds('{0}') returning {1} usage ids.", new object[]
				{
					lastActiveTime.ToString("o"),
					activeUsages?.Count ?? 0
				});
				// A null from the database yields an empty list, while an exception yields null,
				// so callers can tell "none found" from "query failed".
				if (activeUsages != null)
				{
					return (from u in activeUsages
						select u.UsageId).ToList<Guid>();
				}
			}
			catch (Exception ex)
			{
				s_logger.Error("GetActiveUsageIds('{0}') - Error occurred trying to get active usages from  with exception: {1}", new object[]
				{
					lastActiveTime.ToString("o"),
					ex.ToString()
				});
				return null;
			}
			return new List<Guid>();
		}

		public void UpdateImsId()
		{
			// Does nothing when no one is logged in, so the database never receives an IMS id for
			// a signed-out user.
			if (!this.IsLoggedIn())
			{
				return;
			}
			Guid userIdForIms = this.GetCurrentUserId(0);
			string currentUserName = this.GetCurrentUserName();
			string userSID = HostInfo.GetUserSID(currentUserName);
			this.UpdateImsId(userSID, userIdForIms, currentUserName);
		}

		public void UpdateImsId(string userSID, Guid imsId, string userName)
		{
			// An empty SID skips the update. An empty imsId skips it too, unless the SID equals
			// the literal string compared below.
			if (string.IsNullOrEmpty(userSID))
			{
				return;
			}
			if (userSID != "00000000-0000-0000-0000-000000000000" && imsId == Guid.Empty)
			{
				return;
			}
			this._dbManager.UpdateImsId(userSID, imsId, userName);
		}

		public ProductMode GetProductMode(int productId)
		{
			ProductMode result;
			try
			{
				// The key holds the product id, so product 42 reads the setting "ProductMode_42".
				string key = string.Format("ProductMode_{0}", productId);
				int intSetting = ApplicationSettings.GetIntSetting(key);
				// The stored integer is cast straight to ProductMode with no range check.
				result = (ProductMode)intSetting;
				return result;
			}
			catch (Exception ex)
			{
				s_logger.ErrorFormat("GetProductMode('{0}') - An error occurred parsing product mode with exception: {1}", new object[]
				{
					productId,
					ex.PrintAllExceptions()
				});
			}
			// Any failure to read or parse the setting falls back to Production.
			result = ProductMode.Production;
			return result;
		}

		public void SetProductMode(int productId, ProductMode mode)
		{
			try
			{
				string key = string.Format("ProductMode_{0}", productId);
				// Written under the same "ProductMode_{id}" key that GetProductMode reads.
				// Failures are only logged, so the caller is not told that the mode was not saved.
				ApplicationSettings.SetIntSetting(key, Convert.ToInt32(mode));
			}
			catch (Exception ex)
			{
				s_logger.ErrorFormat("SetProductMode('{0}') - An error occurred setting product mode with exception: {1}", new object[]
				{
					productId,
					ex.PrintAllExceptions()
				});
			}
		}

		public static string GetApplicationVersion()
		{
			// CodeBase is a URI, so it is turned into a local file path before the file's version
			// resource is read.
			string fileName = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(fileName);
			return string.Format("{0}.{1}.{2}.{3}", new object[]
			{
				versionInfo.FileMajorPart,
				versionInfo.FileMinorPart,
				versionInfo.FileBuildPart,
				versionInfo.FilePrivatePart
			});
		}

		public DateTime GetOfflineExpirationDate(int productId, string version, string features, Guid imsId)
		{
			// An empty imsId falls back to the current user; if that is empty as well, the date
			// returned lies one minute in the past, so the product counts as expired.
			imsId = (imsId.Equals(Guid.Empty) ? this.GetCurrentUserId(0) : imsId);
			DateTime result;
			if (imsId.Equals(Guid.Empty))
			{
				result = DateTime.UtcNow - TimeSpan.FromMinutes(1.0);
			}
			else
			{
				Product product = new Product
				{
					FeatureString = features,
					Id = productId,
					Version = new Bentley.Cloud.ThickClient.Version(version)
				};
				SessionContext sessionContext = new SessionContext
				{
					Product = product,
					ImsId = imsId
				};
				Policy mostRecentPolicy = this._policyProvider.GetMostRecentPolicy(product);
				IPolicy policy = this._policyHelperFactory.InterpretPolicy(mostRecentPolicy);
				// Once the grace period has started, expiry is fixed at its recorded start plus
				// the policy's offline duration in days. For example, a start on day 0 with a
				// 7-day duration expires on day 7.
				if (this.HasOfflineGracePeriodStarted(sessionContext))
				{
					DateTime offlineGracePeriodStartTime = this._dbManager.GetOfflineGracePeriodStartTime(productId, features, version, imsId);
					// MinValue means no start time was recorded, so the code falls through to the
					// "from now" calculation below.
					if (offlineGracePeriodStartTime != DateTime.MinValue)
					{
						result = offlineGracePeriodStartTime + TimeSpan.FromDays(policy.OfflineDuration(new int?(productId), features));
						return result;
					}
				}
				// Before the grace period starts, the expiry keeps sliding: it is always now plus
				// the full offline duration.
				result = (DateTime.Now.ToUniversalTime() + TimeSpan.FromDays(policy.OfflineDuration(new int?(productId), features)));
			}
			return result;
		}

		public DateTime GetExpirationDate(int productId, string version, string features, Guid imsId)
		{
			// A checked-out policy takes precedence over every other source of the expiration
			// date.
			if (this.HasCheckout(productId, features ?? string.Empty))
			{
				return this._checkoutResolver.SearchForCheckoutPolicy(productId, features, "").PolicyExpiresOn;
			}
			imsId = (imsId.Equals(Guid.Empty) ? this.GetCurrentUserId(0) : imsId);
			DateTime result;
			if (imsId.Equals(Guid.Empty))
			{
				result = DateTime.UtcNow - TimeSpan.FromMinutes(1.0);
			}
			else
			{
				Product product = new Product
				{
					FeatureString = features,
					Id = productId,
					Version = new Bentley.Cloud.ThickClient.Version(version)
				};
				SessionContext sessionContext = new SessionContext
				{
					Product = product,
					ImsId = imsId
				};
				// The checks below run in order: evaluation, then trial, then a valid stored
				// policy with an OK product license, then the offline grace period, and finally,
				// when not logged in, the most recent policy. Each later check applies only when
				// every earlier one fails.
				Policy storedPolicy = this._policyProvider.GetStoredPolicy(imsId, productId, features, true, default(Guid), "");
				IPolicy policy = this._policyHelperFactory.InterpretPolicy(storedPolicy);
				EvalStatusResult evalStatus = policy.GetEvalStatus(productId, features, version, out _, false);
				EvalStatusResult evalStatusResult = evalStatus;
				if (evalStatusResult.Status == LicenseStatus.Evaluation)
				{
					result = evalStatus.ExpiresOn;
				}
				else
				{
					if (policy.IsTrial(new int?(productId), features))
					{
						// A trial with no expiration recorded is treated as expiring now.
						result = (policy.GetTrialExpiration(productId, features) ?? DateTime.UtcNow);
					}
					else
					{
						if (storedPolicy != null && policy.IsValid() && policy.HasProductLicense(productId, features, version, false) == PolicyHelper.LicenseStatus.OK)
						{
							result = storedPolicy.PolicyExpiresOn.ToUniversalTime();
						}
						else if (this.HasOfflineGracePeriodStarted(sessionContext))
						{
							// Reuses the offline calculation, which adds the offline duration to
							// the recorded grace start time.
							result = this.GetOfflineExpirationDate(productId, version, features, imsId);
						}
						else
						{
							if (!this.IsLoggedIn())
							{
								Policy mostRecentPolicy = this._policyProvider.GetMostRecentPolicy(product);
								policy = this._policyHelperFactory.InterpretPolicy(mostRecentPolicy);
								if (mostRecentPolicy != null && policy.IsValid())
								{
									result = mostRecentPolicy.PolicyExpiresOn;
									return result;
								}
							}
							// No usable policy was found, so the date returned lies one minute in
							// the past and the product counts as expired.
							result = (DateTime.UtcNow - TimeSpan.FromMinutes(1.0));
						}
					}
				}
			}
			return result;
		}

		public int GetDaysUntilDisabled(int productId, string features, Guid imsId)
		{
			// Delegates entirely to the product status provider.
			return this._productStatusProvider.GetDaysUntilDisabled(productId, features, imsId);
		}

		public async Task<List<Product>> GetSELChildren()
		{
			List<Product> result;
			try
			{
				PagingWebApiResult<List<MasterChildProductsTableResponse>> masterChildProductsTableApiResult = await this._ulasClient.MasterChildProductsTable();
				List<Product> children = new List<Product>();
				// Keeps only rows whose MasterID is 1602, and below skips the row whose own
				// ProductID is 1602, so the master product never appears among its children.
				foreach (MasterChildProductsTableResponse masterChildProduct in (from p in masterChildProductsTableApiResult.Result
					where p.MasterID == 1602
					select p).ToList<MasterChildProductsTableResponse>())
				{
					if (masterChildProduct.ProductID != 1602)
					{
						Product product = new Product
						{
							Id = masterChildProduct.ProductID,
							Name = masterChildProduct.ChildDisplayName
						};
						children.Add(product);
					}
				}
				result = children;
			}
			catch (Exception ex)
			{
				// Any failure, including a failed service call, is logged and yields an empty list
				// rather than an exception.
				s_logger.Error(string.Format("GetSELChildren: Returning empty list because of following exception\n {0}", ex));
				result = new List<Product>();
			}
			return result;
		}

		public bool LogOnBehalfOfServiceClientAPI(string message)
		{
			// Writes the caller's message at trace level and always reports true.
			s_logger.Trace(message);
			return true;
		}

		public Tuple<LicenseType, string> GetLicenseType(int productId, string version, string features, Guid imsId, bool internalUse = false, Guid projectId = default(Guid), string accessKeyName = "")
		{
			// A valid cloud token for the product wins before anything else, including logging,
			// and maps to Commercial with usage type Production.
			if (this._cloudTokenHandler.ValidCloudToken(productId, ""))
			{
				return new Tuple<LicenseType, string>(LicenseType.Commercial, UsageType.Production.ToString());
			}
			s_logger.Trace("GetLicenseType called for Product: [{0}] Version: [{1}] FeatureString: [{2}] Internal: [{3}]", new object[]
			{
				productId,
				version,
				features,
				internalUse
			});
			if (this._CFSProvider.IsCFSActive())
			{
				s_logger.Trace("GetLicenseType - CFS active, returning Commercial");
				return new Tuple<LicenseType, string>(LicenseType.Commercial, UsageType.Production.ToString());
			}
			Product product = new Product
			{
				FeatureString = features,
				Id = productId
			};
			SessionContext sessionContext = new SessionContext
			{
				Product = product,
				ImsId = imsId
			};
			Tuple<LicenseType, string> result;
			try
			{
				// A checkout policy is preferred. The stored policy for the user, project and
				// access key is used only when no checkout exists.
				Policy policy = this._checkoutResolver.SearchForCheckoutPolicy(sessionContext.Product.Id, sessionContext.Product.FeatureString, "") ?? this._policyProvider.GetStoredPolicy(sessionContext.ImsId, sessionContext.Product.Id, sessionContext.Product.FeatureString, false, projectId, accessKeyName);
				if (policy != null)
				{
					IPolicy policy2 = this._policyHelperFactory.InterpretPolicy(policy);
					EvalStatusResult evalStatus = policy2.GetEvalStatus(productId, features, version, out ACL acl, internalUse);
					if (evalStatus.Status == LicenseStatus.Evaluation)
					{
						// Evaluation becomes EvalAndComm only for internal use with a grant ACL
						// that has not yet expired; otherwise it stays plain Evaluation.
						if (internalUse && acl != null && acl.AccessKind == AccessKind.Grant && acl.ExpiresOn > DateTime.UtcNow)
						{
							s_logger.Trace("returning license type eval and commercial");
							result = new Tuple<LicenseType, string>(LicenseType.EvalAndComm, "Evaluation And Commercial");
						}
						else
						{
							s_logger.Trace("returning license type eval");
							result = new Tuple<LicenseType, string>(LicenseType.Evaluation, "Evaluation");
						}
					}
					else
					{
						string text = policy2.GetUsageType(productId, features);
						// Hyphens are stripped so that a value such as "Home-Use" matches the enum
						// name "HomeUse" produced by ToString.
						text = text.Replace("-", "");
						if (text.Equals(UsageType.HomeUse.ToString()))
						{
							s_logger.Trace("returning license type homeuse");
							result = new Tuple<LicenseType, string>(LicenseType.HomeUse, text);
						}
						else
						{
							if (text.Equals(UsageType.NonProduction.ToString()) || text.Equals(UsageType.Trial.ToString()))
							{
								s_logger.Trace("returning license type trial");
								result = new Tuple<LicenseType, string>(LicenseType.Trial, text);
							}
							else
							{
								if (text.Equals(UsageType.Production.ToString()))
								{
									s_logger.Trace("returning license type prod");
									result = new Tuple<LicenseType, string>(LicenseType.Commercial, text);
								}
								else
								{
									if (text.Equals(UsageType.Evaluation.ToString()))
									{
										s_logger.Trace("returning license type eval");
										result = new Tuple<LicenseType, string>(LicenseType.Evaluation, text);
									}
									else
									{
										if (text.Equals(UsageType.Academic.ToString()))
										{
											s_logger.Trace("returning license type academic");
											result = new Tuple<LicenseType, string>(LicenseType.Academic, text);
										}
										else
										{
											if (text.Equals(UsageType.Practitioner.ToString()))
											{
												s_logger.Trace("returning license type practitioner");
												result = new Tuple<LicenseType, string>(LicenseType.Practitioner, text);
											}
											else
											{
												if (text.Equals(UsageType.Student.ToString()))
												{
													s_logger.Trace("returning license type student");
													result = new Tuple<LicenseType, string>(LicenseType.Student, text);
												}
												else
												{
													if (text.Equals(UsageType.NonProduction.ToString()))
													{
														s_logger.Trace("returning license type nonproduction");
														result = new Tuple<LicenseType, string>(LicenseType.NonProduction, text);
													}
													else
													{
														if (text.Equals(UsageType.ServerFailSafe.ToString()))
														{
															// A ServerFailSafe usage type is reported as
															// Commercial, and its usage type is rewritten to
															// Production.
															s_logger.Trace("Service ServerFailSafe -- returning licensetype Commercial, remapping usageType to Production");
															result = new Tuple<LicenseType, string>(LicenseType.Commercial, UsageType.Production.ToString());
														}
														else
														{
															s_logger.Trace("returning license type unknown");
															result = new Tuple<LicenseType, string>(LicenseType.Unknown, text);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// With no checkout and no stored policy, the result is Unknown rather than
					// Error. Error is kept for exceptions.
					s_logger.Trace("No policy -- returning license type unknown");
					result = new Tuple<LicenseType, string>(LicenseType.Unknown, "Unknown");
				}
			}
			catch (Exception ex)
			{
				s_logger.ErrorFormat("GetLicenseType: {0}", new object[]
				{
					ex.ToString()
				});
				s_logger.Trace("returning license type error");
				result = new Tuple<LicenseType, string>(LicenseType.Error, "Error");
			}
			return result;
		}

		public bool CanBeHot()
		{
			bool result;
			// Always false while CFS is active; otherwise the answer depends on whether the
			// alerting service ping succeeds.
			if (this._CFSProvider.IsCFSActive())
			{
				result = false;
			}
			else
			{
				try
				{
					HttpResponseMessage httpResponseMessage = this._ulasClient.AlertingServicePing();
					// A null response or a non-success HTTP status both count as false.
					bool flag = httpResponseMessage != null && httpResponseMessage.IsSuccessStatusCode;
					s_logger.Info(string.Format("CanBeHot returning {0}", flag));
					result = flag;
				}
				catch (Exception ex)
				{
					s_logger.Error(string.Format("CanBeHot returning false, exception: {0}", ex));
					result = false;
				}
			}
			return result;
		}

		public bool EndCFSLogin(IntPtr CCwindowHandle, bool alreadyLoggedIn = false)
		{
			bool end = false;
			int iterations = 0;
			// A caller that is already logged in only sees the CFS notice and gets true without
			// being asked to sign in.
			if (alreadyLoggedIn)
			{
				this._uiManager.ShowCFSOver(CCwindowHandle, this._CFSProvider.CustomOffMessage());
				return true;
			}
			do
			{
				// Sign-in succeeds only when the user picks SignIn and the client then reports
				// being logged in and connected.
				if (SignInSelection.SignIn == this._uiManager.ShowSignInCFSOver(CCwindowHandle, this._CFSProvider.CustomOffMessage()) && this.IsLoggedInAndConnected())
				{
					s_logger.TraceFormat("User logged in through CC", Array.Empty<object>());
					return true;
				}
				// Checked again so that a login completed some other way, even after a non-SignIn
				// choice, still counts.
				if (this.IsLoggedInAndConnected())
				{
					s_logger.TraceFormat("User logged in through CC", Array.Empty<object>());
					return true;
				}
				this._uiManager.ShowCCSignInDialog(CCwindowHandle, true, out end, true);
				iterations++;
				// The CC sign-in dialog is shown at most twice. After the second attempt fails,
				// the method returns false even if the loop would continue.
				if (iterations > 1)
				{
					return false;
				}
			}
			while (!end);
			// Reached only when the dialog sets end to true before the attempt limit is hit.
			s_logger.Trace("User logged in through CC");
			return true;
		}

		public async Task<LogPostingResponse> PostClientLog(UsageLogEntry logData, string accessKeyName = "")
		{
			s_logger.TraceFormat("PostingClientLog called.", Array.Empty<object>());
			LogPostingResponse result;
			AccessKeyLogPostingResponse response;
			// Three posting paths exist: a named access key, server mode with the server access
			// key, or a plain post with no key.
			if (!string.IsNullOrEmpty(accessKeyName))
			{
				string namedAccessKey = this._accessKeyProvider.GetNamedAccessKey(accessKeyName, false);
				string lookupSid = null;
				// A lookup SID, the real machine SID, is sent only for keys that are not ultimate
				// level; otherwise null is passed.
				if (!this._accessKeyProvider.IsUltimateLevelAccessKey(namedAccessKey))
				{
					lookupSid = HostInfo.GetRealMachineSID();
					s_logger.Trace("Using lookup SID [" + lookupSid + "]");
				}
				response = await this._ulasClient.PostClientLogAsync(logData, namedAccessKey, lookupSid, false);
				result = response;
				s_logger.TraceFormat("Response Type [{0}] Request Id: {1}", new object[]
				{
					response.GetType().Name,
					response.RequestId
				});
			}
			else if (this._machineConfigResolver.ServerModeEnabled)
			{
				string serverModeAccessKey = this._accessKeyProvider.GetAccessKey(true);
				// Server-mode posts with no user fill ImsUserId with the server user id. This
				// changes the caller's logData object.
				if (logData.ImsUserId == Guid.Empty)
				{
					logData.ImsUserId = this._accessKeyProvider.ServerUserId;
				}
				string lookupSid = null;
				if (!this._accessKeyProvider.IsUltimateLevelAccessKey(serverModeAccessKey))
				{
					lookupSid = HostInfo.GetRealMachineSID();
					s_logger.Trace("Using lookup SID [" + lookupSid + "]");
				}
				AccessKeyLogPostingResponse accessKeyLogPostingResponse = await this._ulasClient.PostClientLogAsync(logData, serverModeAccessKey, lookupSid, false);
				response = accessKeyLogPostingResponse;
				s_logger.TraceFormat("Response Type [{0}] Request Id: {1}", new object[]
				{
					response.GetType().Name,
					response.RequestId
				});
				result = response;
			}
			else
			{
				LogPostingResponse logPostingResponse = await this._ulasClient.PostClientLogAsync(logData);
				result = logPostingResponse;
				s_logger.TraceFormat("Response Type [{0}] Request Id: {1}", new object[]
				{
					result.GetType().Name,
					result.RequestId
				});
			}
			return result;
		}

		public async Task<string> SendExampleCcUsage()
		{
			string result;
			try
			{
				s_logger.Trace("SendExampleCcUsage started");

				// While CFS is active, nothing is posted and a fixed success-shaped JSON string is
				// returned instead.
				if (IsCFSActive())
				{
					var noAttemptResponse = "{ \"status\":\"Success\",\"msg\":\"Accepted\",\"time\":19,\"reqID\":\"491f15f0-6629-49b6-83d7-160fc815fa7c\"}";
					return noAttemptResponse;
				}

				Guid imsID = GetCurrentUserId(0);

				Policy policy = await this._policyProvider.GetPolicyAsync(ConnectionClientProduct.Id, ConnectionClientProduct.FeatureString, ConnectionClientProduct.Version, imsID, "", false);

				s_logger.Trace("Policy found, ID is " + policy.PolicyId);

				// Both the securable id and the master id come from the first securable entry for
				// the connection client product; they default to Guid.Empty and 0 when none
				// matches.
				Guid securableID = policy.SecurableData?.Where(data => data.ProductId.Equals(ConnectionClientProduct.Id)).Select(data => data.SecurableId).FirstOrDefault() ?? Guid.Empty;
				int masterID = policy.SecurableData?.Where(data => data.ProductId.Equals(ConnectionClientProduct.Id)).Select(master => master.MasterId).FirstOrDefault() ?? 0;

				// The principal is taken from the first ACL on that securable; if none is found it
				// defaults to Guid.Empty.
				Guid principalId = (policy.ACLs.Where(a => a.SecurableId == securableID).FirstOrDefault())?.PrincipalId ?? Guid.Empty;

				long ultimateId;
				// If UltimateSAPId does not parse as a long, TryParse leaves ultimateId at 0 and
				// the entry is still posted.
				long.TryParse(policy.UserData.UltimateSAPId, out ultimateId);

				s_logger.Trace("SendExampleCcUsage - Creating new UsageLogEntry.");
				UsageLogEntry usage = new UsageLogEntry
				{
					CorrelationId = Guid.NewGuid(),
					CountryIso = policy.UserData.UsageCountryISO,
					EventTimeUtc = DateTime.Now.ToUniversalTime(),
					FeatureString = ConnectionClientProduct.FeatureString,
					HostName = HostInfo.GetMachineName(),
					HostSid = HostInfo.GetMachineSID(null),
					ImsUserId = policy.AppliesToUserId,
					LogSource = LogPostingSource.ClientAntiHijack,
					LogVersion = GetSchemaVersion(),
					PolicyFileId = policy.PolicyId,
					PrincipalId = principalId.ToString(),
					ProductId = ConnectionClientProduct.Id,
					ProjectId = Guid.Empty,
					SecurableId = securableID.ToString(),
					UltimateId = ultimateId,
					UsageType = UsageType.Production.ToString(),
					UserName = HostInfo.GetUserName(),
					UserSid = HostInfo.GetUserSID(null),
					Version = ConnectionClientProduct.Version.VersionID,
					MasterId = masterID
				};

				// Goes through PostClientLog with no access key name, so server mode or the plain
				// path picks the credentials.
				LogPostingResponse response = await PostClientLog(usage, "").ConfigureAwait(false);

				s_logger.Info(string.Format("SendExampleCcUsage - Respond status {0}", response.Status));

				// Failure is recognised either as the shared Failure response instance or as any
				// response whose status is Failure; in both cases every field is logged for
				// diagnosis.
				if ((response == LogPostingResponse.Failure) || (response.Status == LogPostingResponseStatus.Failure))
				{
					this.LogUsageValues(usage, "SendExampleCcUsage");
				}
				else if (response.Status == LogPostingResponseStatus.Success)
				{
					// Only a Success status records the post time and clears the usage failure
					// flag; other statuses change neither.
					this._dbManager.SetLastSuccessfulCcUsagePost(null);
					this._usageSentCheck.ClearUsageFailureFlag();
				}

				// The caller receives the response serialized as JSON; any exception makes the
				// method return null instead.
				result = JsonConvert.SerializeObject(response);
			}
			catch (Exception e)
			{
				s_logger.Error("Error in SendExampleCcUsage " + e.PrintAllExceptions());
				result = null;
			}
			return result;
		}

		public void LogUsageValues(UsageLogEntry usage, string callingMethodName = "")
		{
			// A non-blank caller name becomes a " - " prefix on every line, for example
			// "SendExampleCcUsage - Usage Info"; a blank one adds no prefix.
			if (!callingMethodName.IsNullOrWhiteSpace())
			{
				callingMethodName += " - ";
			}
			// Each field is written as its own Info line so it can be searched for on its own in
			// the log.
			s_logger.Info(callingMethodName + "Usage Info");
			s_logger.Info(string.Format("{0}Correlation ID: {1}", callingMethodName, usage.CorrelationId));
			s_logger.Info(callingMethodName + "Country ISO: " + usage.CountryIso);
			s_logger.Info(string.Format("{0}Event Time UTC: {1}", callingMethodName, usage.EventTimeUtc));
			s_logger.Info(callingMethodName + "Feature String: " + usage.FeatureString);
			s_logger.Info(callingMethodName + "Host Name: " + usage.HostName);
			s_logger.Info(callingMethodName + "Host SID: " + usage.HostSid);
			s_logger.Info(string.Format("{0}IMS User ID: {1}", callingMethodName, usage.ImsUserId));
			s_logger.Info(string.Format("{0}Log Source: {1}", callingMethodName, usage.LogSource));
			s_logger.Info(string.Format("{0}Log Version: {1}", callingMethodName, usage.LogVersion));
			s_logger.Info(string.Format("{0}Policy File ID: {1}", callingMethodName, usage.PolicyFileId));
			s_logger.Info(callingMethodName + "Principal ID: " + usage.PrincipalId.ToString());
			s_logger.Info(string.Format("{0}Product ID: {1}", callingMethodName, usage.ProductId));
			s_logger.Info(string.Format("{0}Project ID: {1}", callingMethodName, usage.ProjectId));
			s_logger.Info(callingMethodName + "Securable ID: " + usage.SecurableId.ToString());
			s_logger.Info(string.Format("{0}Ultimate ID: {1}", callingMethodName, usage.UltimateId));
			s_logger.Info(callingMethodName + "Usage Type: " + usage.UsageType);
			s_logger.Info(callingMethodName + "User Name: " + usage.UserName);
			s_logger.Info(callingMethodName + "User SID: " + usage.UserSid);
			s_logger.Info(string.Format("{0}Version: {1}", callingMethodName, usage.Version));
			s_logger.Info(string.Format("{0}MasterId: {1}", callingMethodName, usage.MasterId));
		}
	}
}
