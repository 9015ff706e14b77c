/*
 * Starts licence usages for products and returns a status code with a usage id, or a per-product
 * list for a batch. Each entry point first sets processRecord.ImsId from the manager's current
 * user for the calling process. It then builds a key-to-(value, metadata) dictionary from the
 * client attributes and a delegate that looks up a Policy. It asks LicenseManager for a
 * LicenseStatus and records the start through StartLicense or StartServerLicense. The
 * single-product paths can reject early: code 110 when server mode has no user and no valid cloud
 * token, and -1 when a named access key fails. CheckedOut and Evaluation are passed to the manager
 * unchanged but reported to the caller as Ok.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.ServiceInterface.V1;
using Common.Logging;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement.Handlers
{
	/// <summary>
	/// The fields are assigned only in the constructor. Per-request data lives in locals and in the
	/// ProcessRecord, which every entry point changes by overwriting its ImsId.
	/// </summary>
	public class StartLicenseHandler
	{
		private LicenseManager manager;
		private readonly CurrentUser _user;
		/// <summary>
		/// The logger is obtained for the LicenseManager type, so entries from this handler appear
		/// under that logger's name, not under StartLicenseHandler.
		/// </summary>
		private static ILog Logger = LogManager.GetLogger<LicenseManager>();
		/// <summary>
		/// This Serilog logger is the second target of DoubleLog. Only the application-start paths
		/// use DoubleLog; the other paths write to Logger alone.
		/// </summary>
		private static ILogger quick_logger = QuickLogger.QuickLog;
		private IPolicyProvider _policyProvider;
		private IMachineConfigResolver _machineConfigResolver;
		private ICloudTokenHandler _cloudTokenHandler;

		/// <summary>
		/// Maps Common.Logging levels onto the Serilog method names: Trace goes to Verbose, Info to
		/// Information and Warn to Warning. A level not tested here, such as All or Off, writes
		/// nothing to either logger.
		/// </summary>
		private void DoubleLog(LogLevel logLevel, string message)
		{
			if (logLevel == LogLevel.Trace)
			{
				Logger.Trace((object)message);
				quick_logger.Verbose(message);
			}
			else if (logLevel == LogLevel.Debug)
			{
				Logger.Debug((object)message);
				quick_logger.Debug(message);
			}
			else if (logLevel == LogLevel.Info)
			{
				Logger.Info((object)message);
				quick_logger.Information(message);
			}
			else if (logLevel == LogLevel.Warn)
			{
				Logger.Warn((object)message);
				quick_logger.Warning(message);
			}
			else if (logLevel == LogLevel.Error)
			{
				Logger.Error((object)message);
				quick_logger.Error(message);
			}
			else if (logLevel == LogLevel.Fatal)
			{
				Logger.Fatal((object)message);
				quick_logger.Fatal(message);
			}
		}

		/// <summary>
		/// dbManager, authenticationService, accessKeyProvider and buddiProvider are not kept as
		/// fields. They are used only to build the CurrentUser that the StartApplication paths ask
		/// to validate named access keys.
		/// </summary>
		public StartLicenseHandler(LicenseManager licenseManager, IDbManager dbManager, IAuthentication authenticationService, IAccessKeyProvider accessKeyProvider, IMachineConfigResolver machineConfigResolver, IBuddiProvider buddiProvider, IPolicyProvider policyProvider, ICloudTokenHandler cloudTokenHandler)
		{
			manager = licenseManager;
			_policyProvider = policyProvider;
			_machineConfigResolver = machineConfigResolver;
			_user = new CurrentUser(machineConfigResolver, accessKeyProvider, authenticationService, dbManager, buddiProvider);
			_cloudTokenHandler = cloudTokenHandler;
		}

		/// <summary>
		/// A non-zero handle marks an interactive caller. A zero handle sends the application-start
		/// paths to the server status and start calls.
		/// </summary>
		private bool ShouldShowGui(IntPtr parentWindowHandle)
		{
			return parentWindowHandle != IntPtr.Zero;
		}

		public async Task<StartLicenseResponse> StartLicenseForProject(IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType)
		{
			Logger.Debug((object)string.Format("StartLicenseForProject - ParentWindowHandle[{0}], ProductID[{1}], ProjectID[{2}], ProductType[{3}]", new object[4]
			{
				parentWindowHandle,
				product.Id,
				projectId,
				productType
			}));
			// Guid.Empty here means the manager knows no signed-in user for this process. The
			// server-mode checks below depend on that value.
			processRecord.ImsId = manager.GetCurrentUserId(processRecord.ProcessId);
			// All three conditions must hold before the request is refused: server mode, no valid
			// cloud token for the product and feature, and no user. The refusal returns code 110
			// with an empty usage id, and nothing is started.
			if (_machineConfigResolver.ServerModeEnabled && !_cloudTokenHandler.ValidCloudToken(product.Id, product.FeatureString) && processRecord.ImsId == Guid.Empty)
			{
				Logger.Warn((object)"StartLicenseForProject - Servermode, no current user logged in returning not entitled");
				return new StartLicenseResponse
				{
					Status = new LicenseServiceStatus
					{
						Code = 110
					},
					UsageId = Guid.Empty
				};
			}
			// A null or empty list leaves the dictionary empty. With duplicate keys the last one
			// wins: attributes A=1 then A=2 leave A mapped to ("2", its metadata).
			ConcurrentDictionary<string, Tuple<string, string>> attributeDict = new ConcurrentDictionary<string, Tuple<string, string>>();
			if (attributes != null && attributes.Count > 0)
			{
				attributes.ForEach(delegate (ClientAttribute attribute)
				{
					Tuple<string, string> valueMetadataPair = new Tuple<string, string>(attribute.Value, attribute.Metadata);
					attributeDict.AddOrUpdate(attribute.Key, valueMetadataPair, (string key, Tuple<string, string> oldValue) => valueMetadataPair);
				});
			}
			// Behalf picks the on-behalf-of lookup, which also takes the machine name. The user id
			// is fetched again each time the delegate runs instead of reusing processRecord.ImsId.
			// An empty string is passed as the access key name.
			Func<bool, bool, Policy> GetPolicy = (bool Behalf, bool isCheckedOut) => Behalf ? _policyProvider.GetProjectPolicyOnBehalfOf(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), processRecord.MachineName, projectId, "", isCheckedOut) : _policyProvider.GetProjectPolicy(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), projectId, "", isCheckedOut);
			// This copy of projectId is passed as the entitlement project argument of
			// StartLicense. The non-project StartLicense passes null in that position.
			Guid entitlementProjectId = projectId;
			// The delegate itself is handed over so the manager can fetch a policy when it needs
			// one. The client flag is productType == ProductType.Client.
			LicenseStatus status = await manager.GetProductStatus(product.Id, product.FeatureString, product.Version.ToString(), processRecord.UserSID, processRecord.MachineName, processRecord.ImsId, parentWindowHandle, true, productType == ProductType.Client, GetPolicy);
			// The policy is fetched again here. Behalf is true only for client products, and
			// isCheckedOut comes from the status. The status is passed before the Ok remapping
			// below, so the manager still sees CheckedOut or Evaluation.
			Guid guid = manager.StartLicense(product.Id, product.Version.ToString(), product.FeatureString, attributeDict, processRecord.Username, processRecord.UserSID, processRecord.MachineName, processRecord.MachineSID, processRecord.ProcessId, processRecord.SessionId, projectId, productType, processRecord.ImsId, status, parentWindowHandle, entitlementProjectId, GetPolicy(productType == ProductType.Client, status == LicenseStatus.CheckedOut), "");
			// The caller gets the enum cast to int as Code. A checked-out or evaluation licence
			// therefore reads the same as Ok.
			if (status == LicenseStatus.CheckedOut || status == LicenseStatus.Evaluation)
			{
				status = LicenseStatus.Ok;
			}
			Logger.Debug((object)$"StartLicenseForProject UsageId ({product.Id}, '{product.FeatureString}', {product.Version}, {productType.ToString()}, {status}) = {guid}.");
			return new StartLicenseResponse
			{
				Status = new LicenseServiceStatus
				{
					Code = ((int)status)
				},
				UsageId = guid
			};
		}

		/// <summary>
		/// Same flow as StartLicenseForProject, except that it uses the non-project policy lookups,
		/// logs the attributes and passes no entitlement project id.
		/// </summary>
		public async Task<StartLicenseResponse> StartLicense(IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType)
		{
			// Only the presence of attributes is logged at this point; their contents are logged
			// once the dictionary is built.
			Logger.Debug((object)string.Format("StartLicense - ParentWindowHandle[{0}], ProductID[{1}], ProjectID[{2}], ProductType[{3}], Attributes are [{4}]", parentWindowHandle, product.Id, projectId, productType, (attributes == null) ? "NULL" : "not NULL"));
			processRecord.ImsId = manager.GetCurrentUserId(processRecord.ProcessId);
			if (_machineConfigResolver.ServerModeEnabled && !_cloudTokenHandler.ValidCloudToken(product.Id, product.FeatureString) && processRecord.ImsId == Guid.Empty)
			{
				Logger.Warn((object)"StartLicense - Servermode, no current user logged in returning not entitled");
				return new StartLicenseResponse
				{
					Status = new LicenseServiceStatus
					{
						Code = 110
					},
					UsageId = Guid.Empty
				};
			}
			ConcurrentDictionary<string, Tuple<string, string>> attributeDict = new ConcurrentDictionary<string, Tuple<string, string>>();
			if (attributes != null && attributes.Count > 0)
			{
				attributes.ForEach(delegate (ClientAttribute attribute)
				{
					Tuple<string, string> valueMetadataPair = new Tuple<string, string>(attribute.Value, attribute.Metadata);
					attributeDict.AddOrUpdate(attribute.Key, valueMetadataPair, (string key, Tuple<string, string> oldValue) => valueMetadataPair);
				});
			}
			// The manager formats the merged dictionary, so duplicate keys show only their last
			// value.
			Logger.Debug((object)("StartLicense client attributes: [" + manager.GetClientAttributesForLogging(attributeDict) + "]"));
			Func<bool, bool, Policy> GetPolicy = (bool Behalf, bool isCheckedOut) => Behalf ? _policyProvider.GetPolicyOnBehalfOf(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), processRecord.MachineName, "", isCheckedOut) : _policyProvider.GetPolicy(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), "", isCheckedOut);
			LicenseStatus status = await manager.GetProductStatus(product.Id, product.FeatureString, product.Version.ToString(), processRecord.UserSID, processRecord.MachineName, processRecord.ImsId, parentWindowHandle, true, productType == ProductType.Client, GetPolicy);
			Logger.Debug((object)$"StartLicense Status = {status}");
			// The null argument is the entitlement project id, while projectId is still passed as
			// the ordinary project argument.
			Guid guid = manager.StartLicense(product.Id, product.Version.ToString(), product.FeatureString, attributeDict, processRecord.Username, processRecord.UserSID, processRecord.MachineName, processRecord.MachineSID, processRecord.ProcessId, processRecord.SessionId, projectId, productType, processRecord.ImsId, status, parentWindowHandle, null, GetPolicy(productType == ProductType.Client, status == LicenseStatus.CheckedOut), "");
			if (status == LicenseStatus.CheckedOut || status == LicenseStatus.Evaluation)
			{
				status = LicenseStatus.Ok;
			}
			Logger.Debug((object)$"StartLicense UsageId ({product.Id}, '{product.FeatureString}', {product.Version}, {productType.ToString()}, {status}) = {guid}.");
			return new StartLicenseResponse
			{
				Status = new LicenseServiceStatus
				{
					Code = ((int)status)
				},
				UsageId = guid
			};
		}

		/// <summary>
		/// An access-key-based start. A caller with a window handle goes through the user-status
		/// path, and a caller without one goes through the server status and start calls.
		/// </summary>
		public async Task<StartLicenseResponse> StartApplication(string accessKeyName, IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType)
		{
			DoubleLog(LogLevel.Debug, $"StartApplication - AccessKeyName[{accessKeyName}] ParentWindowHandle[{parentWindowHandle}], ProductID[{product?.Id}], ProjectID[{projectId}], ProductType[{productType}]");
			processRecord.ImsId = manager.GetCurrentUserId(processRecord.ProcessId);
			// This changes the caller's Product, so HasCheckout, the cloud-token check, the policy
			// lookups and the log message all see an empty string instead of null.
			if (product.FeatureString == null)
			{
				product.FeatureString = string.Empty;
			}
			// Both gates below are skipped when a local checkout exists or the cloud token is
			// valid. In that case neither the server-mode user check nor the access key check
			// runs.
			if (!manager.HasCheckout(product.Id, product.FeatureString) && !_cloudTokenHandler.ValidCloudToken(product.Id, product.FeatureString))
			{
				// Unlike StartLicense, this check also needs a window handle. A zero-handle
				// server-mode caller with no user goes on to the access key check instead of
				// getting 110.
				if (_machineConfigResolver.ServerModeEnabled && ShouldShowGui(parentWindowHandle) && processRecord.ImsId == Guid.Empty)
				{
					DoubleLog(LogLevel.Warn, "StartApplication - Servermode, no current user logged in returning not entitled");
					return new StartLicenseResponse
					{
						Status = new LicenseServiceStatus
						{
							Code = 110
						},
						UsageId = Guid.Empty
					};
				}
				// A missing or invalid key returns -1 with an empty usage id before any status is
				// requested.
				if (!(await _user.NamedAccessKeyValid(accessKeyName)))
				{
					DoubleLog(LogLevel.Error, "StartApplication - Named Access Key missing or invalid");
					return new StartLicenseResponse
					{
						Status = new LicenseServiceStatus
						{
							Code = -1
						},
						UsageId = Guid.Empty
					};
				}
			}
			ConcurrentDictionary<string, Tuple<string, string>> attributeDict = new ConcurrentDictionary<string, Tuple<string, string>>();
			if (attributes != null && attributes.Count > 0)
			{
				attributes.ForEach(delegate (ClientAttribute attribute)
				{
					Tuple<string, string> valueMetadataPair = new Tuple<string, string>(attribute.Value, attribute.Metadata);
					attributeDict.AddOrUpdate(attribute.Key, valueMetadataPair, (string key, Tuple<string, string> oldValue) => valueMetadataPair);
				});
			}
			// This default lookup ignores Behalf and reads processRecord.ImsId when it runs. It is
			// the lookup used on the zero-handle path.
			Func<bool, bool, Policy> GetPolicy = (bool Behalf, bool isCheckedOut) => _policyProvider.GetPolicy(product.Id, product.FeatureString, product.Version, processRecord.ImsId, accessKeyName, isCheckedOut);
			Guid id;
			LicenseStatus status;
			// With a handle, the delegate is replaced by a Behalf-aware one that re-reads the user
			// id. The client flag is forced true, and the policy for StartLicense is fetched with
			// Behalf true whatever the productType.
			if (ShouldShowGui(parentWindowHandle))
			{
				DoubleLog(LogLevel.Debug, "StartApplication called with a window handle by product Id " + product?.Id.ToString());
				GetPolicy = ((bool Behalf, bool isCheckedOut) => Behalf ? _policyProvider.GetPolicyOnBehalfOf(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), processRecord.MachineName, accessKeyName, isCheckedOut) : _policyProvider.GetPolicy(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), accessKeyName, isCheckedOut));
				status = await manager.GetProductStatus(product.Id, product.FeatureString, product.Version.ToString(), processRecord.UserSID, processRecord.MachineName, processRecord.ImsId, parentWindowHandle, true, true, GetPolicy);
				DoubleLog(LogLevel.Debug, "StartApplication Status =  " + status.ToString());
				id = manager.StartLicense(product.Id, product.Version.ToString(), product.FeatureString, attributeDict, processRecord.Username, processRecord.UserSID, processRecord.MachineName, processRecord.MachineSID, processRecord.ProcessId, processRecord.SessionId, projectId, productType, processRecord.ImsId, status, parentWindowHandle, null, GetPolicy(true, status == LicenseStatus.CheckedOut), accessKeyName);
			}
			else
			{
				// Without a handle, the server status call receives false, an empty string and an
				// empty Guid, with the unevaluated delegate. StartServerLicense gets the string
				// form of Guid.Empty as its project argument.
				status = manager.GetServerProductStatus(product.Id, product.Version.ToString(), product.FeatureString, false, GetPolicy, "", default(Guid));
				DoubleLog(LogLevel.Debug, "StartApplication Status = " + status.ToString());
				id = manager.StartServerLicense(product.Id, product.Version.ToString(), product.FeatureString, attributeDict, status, GetPolicy, Guid.Empty.ToString(), accessKeyName);
			}
			if (status == LicenseStatus.CheckedOut || status == LicenseStatus.Evaluation)
			{
				status = LicenseStatus.Ok;
			}
			DoubleLog(LogLevel.Debug, $"StartApplication UsageId ({product.Id}, '{product.FeatureString}', {product.Version}, {productType.ToString()}, {status}) = {id}.");
			return new StartLicenseResponse
			{
				Status = new LicenseServiceStatus
				{
					Code = ((int)status)
				},
				UsageId = id
			};
		}

		/// <summary>
		/// Same flow as StartApplication, but with the project policy lookups. projectId reaches
		/// the user path as the entitlement project and the server path as a string.
		/// </summary>
		public async Task<StartLicenseResponse> StartApplicationForProject(string accessKeyName, IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType)
		{
			DoubleLog(LogLevel.Debug, $"StartApplicationForProject - AccessKeyName[{accessKeyName}] ParentWindowHandle[{parentWindowHandle}], ProductID[{product?.Id}], ProjectID[{projectId}], ProductType[{productType}]");
			processRecord.ImsId = manager.GetCurrentUserId(processRecord.ProcessId);
			// As in StartApplication, this changes the caller's Product so that the later checks
			// and lookups use an empty string.
			if (product.FeatureString == null)
			{
				product.FeatureString = string.Empty;
			}
			if (!manager.HasCheckout(product.Id, product.FeatureString) && !_cloudTokenHandler.ValidCloudToken(product.Id, product.FeatureString))
			{
				// A zero-handle caller in server mode with no user is not refused here and goes on
				// to the access key check.
				if (_machineConfigResolver.ServerModeEnabled && ShouldShowGui(parentWindowHandle) && processRecord.ImsId == Guid.Empty)
				{
					DoubleLog(LogLevel.Warn, "StartApplicationForProject - Servermode, no current user logged in returning not entitled");
					return new StartLicenseResponse
					{
						Status = new LicenseServiceStatus
						{
							Code = 110
						},
						UsageId = Guid.Empty
					};
				}
				// The named access key is validated only when there is no local checkout and no
				// valid cloud token.
				if (!(await _user.NamedAccessKeyValid(accessKeyName)))
				{
					DoubleLog(LogLevel.Error, "StartApplicationForProject - Named Access Key missing or invalid");
					return new StartLicenseResponse
					{
						Status = new LicenseServiceStatus
						{
							Code = -1
						},
						UsageId = Guid.Empty
					};
				}
			}
			ConcurrentDictionary<string, Tuple<string, string>> attributeDict = new ConcurrentDictionary<string, Tuple<string, string>>();
			if (attributes != null && attributes.Count > 0)
			{
				attributes.ForEach(delegate (ClientAttribute attribute)
				{
					Tuple<string, string> valueMetadataPair = new Tuple<string, string>(attribute.Value, attribute.Metadata);
					attributeDict.AddOrUpdate(attribute.Key, valueMetadataPair, (string key, Tuple<string, string> oldValue) => valueMetadataPair);
				});
			}
			// The default project lookup ignores Behalf and uses processRecord.ImsId as it stands
			// when the delegate runs.
			Func<bool, bool, Policy> GetPolicy = (bool Behalf, bool isCheckedOut) => _policyProvider.GetProjectPolicy(product.Id, product.FeatureString, product.Version, processRecord.ImsId, projectId, accessKeyName, isCheckedOut);
			Guid id;
			LicenseStatus status;
			if (ShouldShowGui(parentWindowHandle))
			{
				DoubleLog(LogLevel.Debug, "StartApplicationForProject called with a window handle by product Id " + product?.Id.ToString());
				GetPolicy = ((bool Behalf, bool isCheckedOut) => Behalf ? _policyProvider.GetProjectPolicyOnBehalfOf(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), processRecord.MachineName, projectId, accessKeyName, isCheckedOut) : _policyProvider.GetProjectPolicy(product.Id, product.FeatureString, product.Version, manager.GetCurrentUserId(processRecord.ProcessId), projectId, accessKeyName, isCheckedOut));
				// Wrapped as a Guid? for StartLicense. The server path below passes
				// projectId.ToString() instead.
				Guid entitlementProjectId = projectId;
				status = await manager.GetProductStatus(product.Id, product.FeatureString, product.Version.ToString(), processRecord.UserSID, processRecord.MachineName, processRecord.ImsId, parentWindowHandle, true, true, GetPolicy);
				DoubleLog(LogLevel.Debug, "StartApplicationForProject Status =  " + status.ToString());
				id = manager.StartLicense(product.Id, product.Version.ToString(), product.FeatureString, attributeDict, processRecord.Username, processRecord.UserSID, processRecord.MachineName, processRecord.MachineSID, processRecord.ProcessId, processRecord.SessionId, projectId, productType, processRecord.ImsId, status, parentWindowHandle, new Guid?(entitlementProjectId), GetPolicy(true, status == LicenseStatus.CheckedOut), accessKeyName);
			}
			else
			{
				// The delegate still uses the non-project-specific arguments of the server status
				// call; projectId reaches the manager only through StartServerLicense below.
				status = manager.GetServerProductStatus(product.Id, product.Version.ToString(), product.FeatureString, false, GetPolicy, "", default(Guid));
				DoubleLog(LogLevel.Debug, "StartApplicationForProject Status = " + status.ToString());
				// Here the project id is passed as its string form, where StartApplication passes
				// the string form of Guid.Empty.
				id = manager.StartServerLicense(product.Id, product.Version.ToString(), product.FeatureString, attributeDict, status, GetPolicy, projectId.ToString(), accessKeyName);
			}
			if (status == LicenseStatus.CheckedOut || status == LicenseStatus.Evaluation)
			{
				status = LicenseStatus.Ok;
			}
			DoubleLog(LogLevel.Debug, $"StartApplicationForProject UsageId ({product.Id}, '{product.FeatureString}', {product.Version}, {productType.ToString()}, {status}) = {id}.");
			return new StartLicenseResponse
			{
				Status = new LicenseServiceStatus
				{
					Code = ((int)status)
				},
				UsageId = id
			};
		}

		/// <summary>
		/// Starts each product in the array in turn and returns the same BatchLicenseInfo objects,
		/// filled in, in input order. This path has no server-mode early refusal and no access key
		/// check.
		/// </summary>
		public async Task<List<BatchLicenseInfo>> BatchStartLicense(IntPtr parentWindowHandle, BatchLicenseInfo[] products, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType)
		{
			List<BatchLicenseInfo> resultList = new List<BatchLicenseInfo>();
			Logger.Debug((object)$"BatchStartLicense - ParentWindowHandle[{parentWindowHandle}], ProjectID[{projectId}], ProductType[{productType}]");
			// Set once, and shared by the batch policy lookup, each status request and the
			// background feature tracking.
			processRecord.ImsId = manager.GetCurrentUserId(processRecord.ProcessId);
			ConcurrentDictionary<string, Tuple<string, string>> attributeDict = new ConcurrentDictionary<string, Tuple<string, string>>();
			if (attributes != null && attributes.Count > 0)
			{
				attributes.ForEach(delegate (ClientAttribute attribute)
				{
					Tuple<string, string> valueMetadataPair = new Tuple<string, string>(attribute.Value, attribute.Metadata);
					attributeDict.AddOrUpdate(attribute.Key, valueMetadataPair, (string key, Tuple<string, string> oldValue) => valueMetadataPair);
				});
			}
			// One policy request covers the whole array. Each product is then matched against the
			// returned list.
			Func<bool, bool, List<Policy>> GetPolicyForBatch = (bool Behalf, bool isCheckedOut) => Behalf ? _policyProvider.GetPolicyForBatchOnBehalfOf(products, processRecord.ImsId, processRecord.MachineName, "", isCheckedOut) : _policyProvider.GetPolicyForBatch(products, processRecord.ImsId, "", isCheckedOut);
			bool onBehalf = false;
			// The on-behalf choice reads the static MachineConfiguration, not the injected
			// _machineConfigResolver that the other methods consult.
			if (MachineConfiguration.ServerModeEnabled)
			{
				onBehalf = true;
			}
			// This ends true only if every product has a checkout. The first product without one
			// sets it false and stops the loop. For example, [checked out, not, checked out] gives
			// false, and an empty array leaves it false.
			bool isCheckedOutLocation = false;
			foreach (BatchLicenseInfo batchLicenseInfo in products)
			{
				if (manager.HasCheckout(batchLicenseInfo.ProductId, batchLicenseInfo.Features ?? string.Empty))
				{
					isCheckedOutLocation = true;
				}
				else
				{
					isCheckedOutLocation = false;
					break;
				}
			}
			List<Policy> policyList = GetPolicyForBatch(onBehalf, isCheckedOutLocation);
			BatchLicenseInfo[] array = products;
			foreach (BatchLicenseInfo product in array)
			{
				// Takes the first policy whose product list contains the (ProductId, Features)
				// pair. A null policyList gives a null policy through the ?. operator.
				Policy policy = policyList?.FirstOrDefault((Policy p) => new PolicyHelper(p).GetProducts().Contains(new Tuple<int, string>(product.ProductId, product.Features)));
				// A constant delegate that returns the matched policy whatever its arguments, so
				// the manager sees the same policy on every call.
				Func<bool, bool, Policy> policyFunc = (bool Behalf, bool isCheckedOut) => policy;
				if (policy == null)
				{
					Logger.Warn((object)$"BatchStartLicense - No Policy found for product {product.ProductId} {product.Features} {product.Version}");
					// With no match, a null delegate goes to GetProductStatus and a null policy
					// goes to StartLicense.
					policyFunc = null;
				}
				LicenseStatus status = await manager.GetProductStatus(product.ProductId, product.Features, product.Version.ToString(), processRecord.UserSID, processRecord.MachineName, processRecord.ImsId, parentWindowHandle, true, productType == ProductType.Client, policyFunc);
				Logger.Debug((object)$"BatchStartLicense ProductId = {product.ProductId} Status = {status}");
				// As in the single-product paths, the raw status is passed before the Ok
				// remapping. The policy delegate is called only when a policy was matched.
				Guid id = manager.StartLicense(product.ProductId, product.Version.ToString(), product.Features, attributeDict, processRecord.Username, processRecord.UserSID, processRecord.MachineName, processRecord.MachineSID, processRecord.ProcessId, processRecord.SessionId, projectId, productType, processRecord.ImsId, status, parentWindowHandle, null, (policyFunc == null) ? null : policyFunc(productType == ProductType.Client, status == LicenseStatus.CheckedOut), "");
				if (status == LicenseStatus.CheckedOut || status == LicenseStatus.Evaluation)
				{
					status = LicenseStatus.Ok;
				}
				// These writes change the caller's BatchLicenseInfo instances, because resultList
				// holds the same objects as products.
				product.LicenseStatus = (int)status;
				product.usageId = id;
				// The licence type is read again after the start, with internalUse false and no
				// access key name, and only Item1 of the result is kept.
				product.LicenseType = (int)manager.GetLicenseType(product.ProductId, product.Version, product.Features, processRecord.ImsId, internalUse: false, projectId, "").Item1;
				resultList.Add(product);
			}
			// Feature tracking is queued on the thread pool and not awaited. The list returns
			// before tracking finishes, and an exception thrown there is not seen by this method.
			Task.Run(delegate
			{
				manager.FeatureTrackBatchStart(resultList, processRecord.ImsId);
			});
			return resultList;
		}
	}
}
