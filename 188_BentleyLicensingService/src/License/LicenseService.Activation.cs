/*
 * Exposes the service's license activation, access key, policy and usage operations, most of them
 * forwarding to the shared instance returned by LicenseManager.GetManager() inside a
 * MethodTimeLogger scope that is disposed when the call ends. Client product starts register the
 * product with the calling session and replace a null feature string with an empty one. They then
 * build a fresh StartLicenseHandler from the manager's services and container-resolved providers
 * for each request. Server-product paths query a product status first, then record a usage, and
 * answer with a StartLicenseResponse whose Code is the integer value of the resulting status.
 * Async manager operations are run on the thread pool with Task.Run and blocked on with .Result,
 * so these service methods stay synchronous for their callers. Several paths rewrite upgrade
 * statuses to Entitled before returning.
 */
using Autofac;
using Autofac.Core;

using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Licensing.LicenseManagement.Interfaces;

using Bentley.Licensing.ServiceInterface;
using Bentley.Licensing.ServiceInterface.V1;

using Common.Logging;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading.Tasks;

using LicenseStatus = Bentley.Licensing.ServiceInterface.V1.LicenseStatus;
using Product = Bentley.Licensing.ServiceInterface.V1.Product;
using ProductType = Bentley.Licensing.ServiceInterface.V1.ProductType;

namespace Bentley.Licensing.Service.License
{
    public partial class LicenseService : ILicenseService, IAPIServiceBaseContract
    {
        /// <summary>
        /// The using statement without braces scopes the timer to the single return statement, so
        /// it is disposed only after MakeAPIServiceCall has produced its result. The lookup itself
        /// runs inside the delegate handed to MakeAPIServiceCall with a null first argument and
        /// true as the last.
        /// </summary>
        public Guid? GetUsageProjectId(Guid usageId)
        {
            using (var timer=new MethodTimeLogger("GetUsageProjectId"))
            return MakeAPIServiceCall(null, () =>
            {
                s_logger.Trace("GetUsageProjectId");
                return LicenseManager.GetManager().GetUsageProjectId(usageId);
            }, true);
        }

        /// <summary>
        /// Maps the manager's usage product onto the service-interface Product, and a null lookup
        /// result returns null rather than an empty Product.
        /// </summary>
        public Product GetUsageProduct(Guid usageId)
        {
            using (var timer = new MethodTimeLogger("GetUsageProduct"))
            {
                var result = MakeAPIServiceCall(null, () =>
                {
                    s_logger.Trace("GetUsageProduct");
                    return LicenseManager.GetManager().GetUsageProduct(usageId);
                }, true);
                if (result == null) return null;
                // Name is always set to the empty string rather than taken from the result.
                // Version goes through ToString because the service-side Product holds it as text.
                Product product = new Product()
                {
                    FeatureString = result.FeatureString,
                    Id = result.Id,
                    Name = string.Empty,
                    Version = result.Version.ToString()
                };
                return product;
            }
        }

        /// <summary>
        /// Returns the manager's refresh result directly and, unlike TryPolicyReset, leaves cached
        /// tokens in place.
        /// </summary>
        public bool TryPolicyRefresh()
        {
            using (var timer=new MethodTimeLogger("TryPolicyRefresh"))
            {
                s_logger.Trace("TryPolicyRefresh");
                return LicenseManager.GetManager().TryPolicyRefresh();
            }
        }

        public bool TryPolicyReset(bool ResetAll = false)
        {
            using (var timer=new MethodTimeLogger("TryPolicyReset"))
            {
                s_logger.Trace("TryPolicyReset");
                bool ok = LicenseManager.GetManager().TryPolicyReset(ResetAll);
                // Cached tokens are cleared after every reset attempt, whether or not it
                // succeeded, so no token cached before the reset outlives it. The caller still
                // receives the reset's own result.
                LicenseManager.GetManager().ClearCachedTokens();
                return ok;
            }
        }

        public void ClearCachedTokens()
        {
            using (var timer = new MethodTimeLogger("ClearCachedTokens"))
            {
                s_logger.Trace("ClearCachedTokens");
                LicenseManager.GetManager().ClearCachedTokens();
            }
        }

        public bool RefreshBuddiCache()
        {
            using (var timer=new MethodTimeLogger("RefreshBuddiCache"))
            {
                s_logger.Trace("RefreshBuddiCache");
                // Returns the manager's result directly, with no token clearing or other follow-up
                // step here.
                return LicenseManager.GetManager().RefreshBuddiCache();
            }
        }

        public int RemoveAccessKey()
        {
            using (var timer=new MethodTimeLogger("RemoveAccessKey"))
            {
                s_logger.Trace("RemoveAccessKey");
                // Task.Run moves the async removal onto the thread pool, where no synchronization
                // context is captured, and .Result blocks this service thread until it finishes. A
                // failure inside the removal surfaces here wrapped in an AggregateException.
                return Task.Run(async () => { return await LicenseManager.GetManager().RemoveAccessKey(); }).Result;
            }
        }
        

        public bool SetAccessKey(string accessKey, long ultimateId)
        {
            using (var timer=new MethodTimeLogger("SetAccessKey"))
            {
                // Only ultimateId goes into the trace, and the access key value itself is kept out
                // of the log.
                s_logger.Trace($"SetAccessKey (ultimateId={ultimateId})");
                return LicenseManager.GetManager().SetAccessKey(accessKey, ultimateId);
            }
        }
        
        public bool SetNamedAccessKey(string accessKey, string accessKeyName, long ultimateId)
        {
            using (var timer=new MethodTimeLogger("SetNamedAccessKey"))
            {
                // The key name and ultimateId are traced, but the key itself is not.
                s_logger.Trace($"SetNamedAccessKey (accesskeyname={accessKeyName} ultimateId={ultimateId})");
                return LicenseManager.GetManager().SetNamedAccessKey(accessKey, accessKeyName, ultimateId);
            }
        }

        /// <summary>
        /// Unlike the setters, neither this getter nor HasValidAccessKey writes a trace entry. Only
        /// the timer scope wraps the manager call.
        /// </summary>
        public string GetAccessKey()
        {
            using (var timer=new MethodTimeLogger("GetAccessKey"))
            {
                return LicenseManager.GetManager().GetAccessKey();
            }
        }
        
        public bool HasValidAccessKey()
        {
            using (var timer=new MethodTimeLogger("HasValidAccessKey"))
            {
                return LicenseManager.GetManager().HasValidAccessKey();
            }
        }
    

        public bool RegisterServer(Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey)
        {
            using (var timer=new MethodTimeLogger("RegisterServer"))
            {
                s_logger.Trace($"RegisterServer (adminImsId={imsId})");
                // Follows the same blocking pattern as RemoveAccessKey: the registration runs on
                // the thread pool and .Result waits for its boolean.
                return Task.Run(async () => { return await LicenseManager.GetManager().RegisterServer(imsId, accountId, countryIso, canQueryCrossUlt, accessKey); }).Result;
            }
        }

        public bool CreateNamedAccessKey(string accessKeyName, Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey = null)
        {
            using (var timer = new MethodTimeLogger("CreateNamedAccessKey"))
            {
                s_logger.Trace($"RegisterServer (adminImsId={imsId})");
                // accessKey defaults to null and is passed through unchanged, so how a missing key
                // is handled depends entirely on the manager.
                return Task.Run(async () => { return await LicenseManager.GetManager().CreateNamedAccessKey(accessKeyName, imsId, accountId, countryIso, canQueryCrossUlt, accessKey); }).Result;
            }
        }

        public LicenseStatus ActivateProduct(Product product)
        {
            using (var timer=new MethodTimeLogger("ActivateProduct"))
            {
                // Replaces a null feature string with an empty one on the caller's own Product
                // object before anything reads it, so activation never receives null.
                product.FeatureString = product.FeatureString ?? "";
                // The product is tied to the calling session before activation is attempted, so it
                // stays recorded even when activation later returns a failing status or throws.
                AddProductToSession(GetCallingSessionId(), product.Id);
                var pid = GetCallingProcessId();

                // Attempt to record client's main window handle, client might not have a UI though
                try
                {
                    // Process.GetProcessById throws if the pid no longer names a running process.
                    // The catch logs that and any other failure, so activation still proceeds
                    // without a window handle update.
                    LicenseManager.GetManager().UpdateWindowHandle(Process.GetProcessById(pid).MainWindowHandle, pid);
                }
                catch (Exception e)
                {
                    s_logger.ErrorFormat("Error updating window handle: {0}", e.PrintAllExceptions());
                }

                var status = LicenseManager.GetManager().ActivateProduct(product.Id, product.FeatureString, product.Version);
                // UpgradeMajor is reported to clients as Entitled before ConvertStatus maps the
                // license management status to the service-interface one. Example: if the manager
                // returns UpgradeMajor, the caller gets the converted Entitled value.
                if (status == Bentley.Licensing.LicenseManagement.LicenseStatus.UpgradeMajor)
                        {
                    status = Bentley.Licensing.LicenseManagement.LicenseStatus.Entitled;
                }

                return LicenseExtensions.ConvertStatus(status);
            }
        }

        /// <summary>
        /// Number of server products installed
        /// </summary>
        /// <returns>The number of ServerProducts installed</returns>
        public int InstalledServerProductCount()
        {
            using (var timer = new MethodTimeLogger("InstalledServerProductCount"))
            {

                s_logger.Trace("ServerProductCount()");

                // CallHandler supplies a context from which a ServerProductHandler is resolved for
                // this call. The count it returns is traced and passed back unchanged.
                return CallHandler(ctx =>
                {
                    var handler = ctx.Resolve<ServerProductHandler>();
                    int count = handler.ServerProductCount();
                    s_logger.Trace("ServerProductCount == " + count.ToString());
                    return count;
                });
            }
        }

        /// <summary>
        /// Record a new server product as installed
        /// </summary>
        /// <param name="ID">Product ID</param>
        /// <returns></returns>
        public bool TrackServerProductInstall(int ID)
        {
            using (var timer=new MethodTimeLogger("TrackServerProductInstall"))
            {
                s_logger.Trace("TrackServerProductInstall()");

                return CallHandler(ctx =>
                {
                    var handler = ctx.Resolve<ServerProductHandler>();
                    // True is returned once TrackInstall returns; the handler gives no result of
                    // its own, so true only means no exception escaped the delegate.
                    handler.TrackInstall(ID);
                    return true;
                });
            }
        }

        /// <summary>
        /// Record a server product as uninstalled
        /// </summary>
        /// <param name="ID">Product ID</param>
        /// <returns></returns>
        public bool TrackServerProductUninstall(int ID)
        {
            using (var timer=new MethodTimeLogger("TrackServerProductUninstall"))
            {
                s_logger.Trace("TrackServerProductUninstall()");

                return CallHandler(ctx =>
                {
                    var handler = ctx.Resolve<ServerProductHandler>();
                    // As with installs, true only reports that TrackUninstall returned.
                    handler.TrackUninstall(ID);
                    return true;
                });
            }
        }


        /// <summary>
        /// Activates a server product using product Id, feature string and version
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public bool ActivateServerProduct(Product product)
        {
            using (var timer=new MethodTimeLogger("ActivateServerProduct"))
            {
                s_logger.Trace($"ActivateServerProduct (pid={product.Id}, ver={product.Version}, fs={product.FeatureString})");

                // Arguments go in the order Id, Version, FeatureString, which differs from
                // ActivateProduct's Id, FeatureString, Version. The feature string is passed as
                // given, without the null-to-empty replacement used by the other activation paths.
                return LicenseManager.GetManager().ActivateServerProduct(product.Id, product.Version, product.FeatureString);
            }
        }

        /// <summary>
        /// Given the necessary data will attempt to start a product for a project using the given access key name
        /// </summary>
        /// <param name="accessKeyName"></param>
        /// <param name="parentWindowHandle"></param>
        /// <param name="product">productId, version and featureString are expected to be populated</param>
        /// <param name="attributes"></param>
        /// <param name="projectId"></param>
        /// <param name="processRecord">Client's processRecord</param>
        /// <param name="productType"></param>
        /// <returns>StartLicenseResponse</returns>
        public StartLicenseResponse StartApplicationForProject(string accessKeyName
                                                                , IntPtr parentWindowHandle
                                                                , Product product
                                                                , List<ClientAttribute> attributes
                                                                , Guid projectId
                                                                , ProcessRecord processRecord
                                                                , ProductType productType
                                                                )
        
        {
            s_logger.Trace($"StartApplicationForProject (accessKeyName={accessKeyName}, pid={product.Id}, ver={product.Version}, fs={product.FeatureString} projectId={projectId})");
            var clientAttributesDictionary = ConvertClientAttributes(attributes);

            using (var timer = new MethodTimeLogger("StartApplicationForProject"))
            {
                // Ensure the feature string is not null
                product.FeatureString = product.FeatureString ?? "";
                // As in ActivateProduct, the product is added to the calling session before the
                // async start runs, so it stays recorded even if the start fails.
                AddProductToSession(GetCallingSessionId(), product.Id);

                // MakeAPIServiceCallAsync takes the async delegate and yields the
                // StartLicenseResponse that this synchronous method returns.
                return MakeAPIServiceCallAsync(
                    async () =>
                    {
                        var licMgr = LicenseManager.GetManager();

                        // A new StartLicenseHandler is built on every request. It gets the manager
                        // itself, its database, authentication, access key and machine
                        // configuration services, and three providers resolved from the manager's
                        // ServiceContainer, so no handler instance is shared between calls.
                        var handler = new StartLicenseHandler(licMgr
                                                            , licMgr.GetDbManager()
                                                            , licMgr.GetAuthenticationService()
                                                            , licMgr.GetAccessKeyProvider()
                                                            , licMgr.GetMachineConfigResolver()
                                                            , licMgr.ServiceContainer.Resolve<IBuddiProvider>()
                                                            , licMgr.ServiceContainer.Resolve<IPolicyProvider>()
                                                            , licMgr.ServiceContainer.Resolve<ICloudTokenHandler>()
                                                            );


                    // The V1 Product and ProductType are converted to their license management
                    // forms, while the attributes go through as the original list.
                    var result = await handler.StartApplicationForProject(accessKeyName, parentWindowHandle
                                                                          , product.ConvertProduct(),attributes,projectId, processRecord,LicenseExtensions.ConvertType(productType));

                        return result;
                    }
                );
            }
        }
    

        /// <summary>
        /// Given the necessary data will attempt to start a product using the given access key name
        /// </summary>
        /// <param name="accessKeyName"></param>
        /// <param name="parentWindowHandle"></param>
        /// <param name="product">productId, version and featureString are expected to be populated</param>
        /// <param name="attributes"></param>
        /// <param name="projectId"></param>
        /// <param name="processRecord">Client's processRecord</param>
        /// <param name="productType"></param>
        /// <returns>StartLicenseResponse</returns>
        public StartLicenseResponse StartApplication(string accessKeyName
                                                    , IntPtr parentWindowHandle
                                                    , Product product
                                                    , List<ClientAttribute> attributes
                                                    , Guid projectId
                                                    , ProcessRecord processRecord
                                                    , ProductType productType
                                                    )
        {
            // Follows the same flow as StartApplicationForProject, except that the handler's
            // StartApplication is called and the entry trace goes through DoubleLog instead of
            // s_logger.
            DoubleLog(LogLevel.Trace, $"StartApplication (accessKeyName={accessKeyName}, pid={product.Id}, ver={product.Version}, fs={product.FeatureString} projectId={projectId})");
            var clientAttributesDictionary = ConvertClientAttributes(attributes);

            using (var timer = new MethodTimeLogger("StartApplication"))
            {
                // Ensure the feature string is not null
                product.FeatureString = product.FeatureString ?? "";
                AddProductToSession(GetCallingSessionId(), product.Id);

                return MakeAPIServiceCallAsync(
                    async () =>
                    {
                        var licMgr = LicenseManager.GetManager();

                        // Built per call from the same services as in the other two start methods,
                        // so a change to the handler's constructor has to be made in all three
                        // places.
                        var handler = new StartLicenseHandler(licMgr
                                                            , licMgr.GetDbManager()
                                                            , licMgr.GetAuthenticationService()
                                                            , licMgr.GetAccessKeyProvider()
                                                            , licMgr.GetMachineConfigResolver()
                                                            , licMgr.ServiceContainer.Resolve<IBuddiProvider>()
                                                            , licMgr.ServiceContainer.Resolve<IPolicyProvider>()
                                                            , licMgr.ServiceContainer.Resolve<ICloudTokenHandler>()
                                                            );


                    // Uses the same argument conversions as the project variant, with
                    // accessKeyName passed first.
                    var result = await handler.StartApplication(accessKeyName, parentWindowHandle
                                                                , product.ConvertProduct(),attributes,projectId, processRecord, LicenseExtensions.ConvertType(productType));

                        return result;
                    }
                );
            }
        }

        /// <summary>
        /// Given the necessary data will attempt to start a product for a project
        /// </summary>
        /// <param name="parentWindowHandle"></param>
        /// <param name="product">productId, version and featureString are expected to be populated</param>
        /// <param name="attributes"></param>
        /// <param name="projectId"></param>
        /// <param name="processRecord">Client's processRecord</param>
        /// <param name="productType"></param>
        /// <returns>StartLicenseResponse</returns>
        public StartLicenseResponse StartLicenseForProject(IntPtr parentWindowHandle
                                                            , Product product
                                                            , List<ClientAttribute> attributes
                                                            , Guid projectId
                                                            , ProcessRecord processRecord
                                                            , ProductType productType
                                                            )
        {

            // This variant has no access key name, so the handler's StartLicenseForProject
            // receives only the window handle, product, attributes, project, process record and
            // type.
            s_logger.Trace($"StartLicenseForProject (pid={product.Id}, ver={product.Version}, fs={product.FeatureString} projectId={projectId})");
            var clientAttributesDictionary = ConvertClientAttributes(attributes);

            using (var timer = new MethodTimeLogger("StartLicenseForProject"))
            {
                // Ensure the feature string is not null
                product.FeatureString = product.FeatureString ?? "";
                AddProductToSession(GetCallingSessionId(), product.Id);

                return MakeAPIServiceCallAsync(
                    async () =>
                    {
                        var licMgr = LicenseManager.GetManager();

                        var handler = new StartLicenseHandler(licMgr
                                                            , licMgr.GetDbManager()
                                                            , licMgr.GetAuthenticationService()
                                                            , licMgr.GetAccessKeyProvider()
                                                            , licMgr.GetMachineConfigResolver()
                                                            , licMgr.ServiceContainer.Resolve<IBuddiProvider>()
                                                            , licMgr.ServiceContainer.Resolve<IPolicyProvider>()
                                                            , licMgr.ServiceContainer.Resolve<ICloudTokenHandler>()
                                                            );


                        // projectId is forwarded as given, and a default Guid is not replaced or
                        // rejected here.
                        var result = await handler.StartLicenseForProject(parentWindowHandle
                                                                          , product.ConvertProduct(), attributes, projectId, processRecord, LicenseExtensions.ConvertType(productType));

                        return result;
                    }
                );
            }
        }



        /// <summary>
        /// Starts the server license
        /// </summary>
        /// <param name="product"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public StartLicenseResponse StartServerLicense(Product product, List<ClientAttribute> attributes)
        {
            using (var timer = new MethodTimeLogger("StartServerLicense"))
            {
                s_logger.Trace($"StartServerLicense (pid={product.Id}, ver={product.Version}, fs={product.FeatureString}");
                var clientAttributesDictionary = ConvertClientAttributes(attributes);

                // The status is queried before the usage is started and is handed to
                // StartServerLicense. The same value becomes the response code unless the steps
                // below override it.
                var prdStatus = LicenseManager.GetManager().GetServerProductStatus(product.Id, product.Version, product.FeatureString ?? string.Empty);

                var usageGuid = LicenseManager.GetManager().StartServerLicense(
                                                                    product.Id,
                                                                    product.Version,
                                                                    product.FeatureString ?? string.Empty,
                                                                    clientAttributesDictionary,
                                                                    prdStatus);

                // An empty usage Guid overrides whatever status was found with Error. This check
                // comes before the upgrade mapping below, and Error is not one of the mapped
                // values, so a failed start is always reported as Error.
                if (usageGuid == Guid.Empty)
                {
                    // Failed usage activation
                    prdStatus = Bentley.Licensing.LicenseManagement.LicenseStatus.Error;
                }
                s_logger.Debug($"StartServerLicense (pid={product.Id}, ver={product.Version}, fs={product.FeatureString}, prdStatus={prdStatus}, usageGuid={usageGuid}");
                // UpgradeMajor and Retry both become Entitled. Example: status UpgradeMajor with a
                // real usage Guid returns the Entitled code and that Guid, while the same status
                // with an empty Guid returns the Error code.
                if (prdStatus == Bentley.Licensing.LicenseManagement.LicenseStatus.UpgradeMajor ||
                    prdStatus == Bentley.Licensing.LicenseManagement.LicenseStatus.Retry)
                {
                    // This version of client library cannot differentiate between upgradeMajor and entitled (at least not for server products - which don't popup -
                    // which is why java service doesn't require license callback
                    prdStatus = Bentley.Licensing.LicenseManagement.LicenseStatus.Entitled;
                }
                // Code is the raw integer of the license management status, not a value passed
                // through ConvertStatus as in ActivateProduct.
                return new StartLicenseResponse() { Status = new LicenseServiceStatus() { Code = (int)prdStatus }, UsageId = usageGuid };
            }
        }
    

        /// <summary>
        /// Checks the license of the given user for a server product and, when entitled or free of charge,
        /// logs the server usage for that user
        /// </summary>
        /// <param name="product"></param>
        /// <param name="imsId"></param>
        /// <param name="attributes"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public StartLicenseResponse ActivateClientSideSession(Product product, Guid imsId, List<ClientAttribute> attributes,string accessKeyName = "", Guid projectId = default(Guid))
        {
            LicenseStatus prodStatus;
            // Only an exactly empty accessKeyName selects CheckServerLicenseForUser. Any other
            // value, including null, takes the named key check, which also receives projectId.
            if (accessKeyName != string.Empty)
                prodStatus = NamedKeyCheckServerLicenseForUser(accessKeyName, product.Id, product.Version, product.FeatureString, imsId, projectId);
            else
                prodStatus = CheckServerLicenseForUser(product.Id, product.Version, product.FeatureString, imsId);

            // Only Entitled and FreeOfCharge go on to log a usage. LogServerUsageForUser then runs
            // its own status check, using the license management statuses, before recording
            // anything.
            if ((prodStatus == LicenseStatus.Entitled) ||
                (prodStatus == LicenseStatus.FreeOfCharge)
                )
            {
                // Actually starts the server license use even though UI is not determining
                return LogServerUsageForUser(product, imsId, attributes, accessKeyName, projectId);
            }
            // Any other status is returned as its integer code with an empty UsageId, and no usage
            // is recorded.
            return new StartLicenseResponse() { Status = new LicenseServiceStatus() { Code = (int)prodStatus }, UsageId = Guid.Empty };

        }

        /// <summary>
        /// Checks the server product status (or the named access key license of the user) and,
        /// unless the status is invalid, logs a server usage for the given user and machine
        /// </summary>
        /// <param name="product"></param>
        /// <param name="imsId"></param>
        /// <param name="attributes"></param>
        /// <param name="accessKeyName"></param>
        /// <param name="projectId"></param>
        /// <param name="username"></param>
        /// <param name="clientMachineName"></param>
        /// <returns></returns>
        public StartLicenseResponse LogServerUsageForUser(Product product, Guid imsId, List<ClientAttribute> attributes, string accessKeyName = "", Guid projectId = default(Guid), string username = "", string clientMachineName = "")
        {
            DoubleLog(LogLevel.Trace,$"LogServerUsageForUser (pID={product.Id }, ver={product.Version}, fs={product.FeatureString}, imsID={imsId.ToString()}, accessKeyName=[{accessKeyName}], projectId={projectId.ToString()}, username=[{username}])");
            var cAttrs = ConvertClientAttributes(attributes);

            // always ensure null feature strings are replaced
            product.FeatureString = product.FeatureString ?? string.Empty;

            // A blank username or machine name ends the call with the Error code and an empty
            // UsageId, before any status lookup or usage record.
            if (LinqExtensions.IsNullOrWhiteSpace(username) || LinqExtensions.IsNullOrWhiteSpace(clientMachineName))
            {
                DoubleLog(LogLevel.Debug, System.Reflection.MethodInfo.GetCurrentMethod().Name + " - Username or MachineName were blank, returning error.");
                return new StartLicenseResponse() { Status = new LicenseServiceStatus() { Code = (int)Bentley.Licensing.LicenseManagement.LicenseStatus.Error }, UsageId = Guid.Empty };
            }

            Bentley.Licensing.LicenseManagement.LicenseStatus prodStatus;

            // Here both null and empty access key names use the plain server product status. Only
            // a non-empty name runs the named key check for the user and project.
            if (string.IsNullOrEmpty(accessKeyName))
                prodStatus = LicenseManager.GetManager().GetServerProductStatus(product.Id, product.Version, product.FeatureString);
            else
                prodStatus = LicenseManager.GetManager().NamedKeyCheckServerLicenseForUser(accessKeyName, product.Id, product.Version, product.FeatureString, imsId, projectId);

            // Statuses the manager classes as invalid return their own code with an empty UsageId,
            // so the caller learns why the product must not start and no usage is logged.
            if (LicenseManager.GetManager().IsInvalidStatus(prodStatus))
            {
                DoubleLog(LogLevel.Warn, "LogServerUsageForUser - product status : " + prodStatus.ToString() + " will return with empty Guid, product should not start -- no usage will be logged. Username=[" + username + "], Machinename=[" + clientMachineName + "]");

                return new StartLicenseResponse() { Status = new LicenseServiceStatus() { Code = (int)prodStatus }, UsageId = Guid.Empty };
            }

            // The async usage log runs on the thread pool and is blocked on with .Result, as in
            // the other synchronous wrappers.
            var usageGuid = Task.Run(async () =>
            {
                var guid = await LicenseManager.GetManager().LogServerUsageForUser(product.Id, product.Version,
                                                                        product.FeatureString, imsId,
                                                                        cAttrs, accessKeyName, projectId, username,
                                                                        clientMachineName);
                return guid;
            }).Result;

            DoubleLog(LogLevel.Debug, $"LogServerUsageForUser returning with (pID={product.Id}, ver={product.Version}, fs={product.FeatureString}, imsID={imsId.ToString()}, accessKeyName=[{accessKeyName}], projectId={projectId.ToString()}) => usageGuid={usageGuid.ToString()} productstatus {prodStatus.ToString()} username {username} machinename {clientMachineName}");

            // UpgradeMajor and UpgradeMinor become Entitled on this path, whereas
            // StartServerLicense maps UpgradeMajor and Retry. Retry is therefore returned as its
            // own code here.
            if (prodStatus == Bentley.Licensing.LicenseManagement.LicenseStatus.UpgradeMajor ||
                prodStatus == Bentley.Licensing.LicenseManagement.LicenseStatus.UpgradeMinor)
            {
                // This version of client library cannot differentiate between upgradeMajor and entitled (at least not for server products - which don't popup -
                // which is why java service doesn't require license callback
                prodStatus = Bentley.Licensing.LicenseManagement.LicenseStatus.Entitled;
            }

            // An empty usage Guid returns Code -1 rather than the Error status that
            // StartServerLicense uses. Example: status Entitled with an empty Guid gives -1, while
            // UpgradeMinor with a real Guid gives the Entitled code and that Guid.
            if (usageGuid.Equals(Guid.Empty))
            {
                return new StartLicenseResponse() { Status = new LicenseServiceStatus() { Code = -1 }, UsageId = Guid.Empty };
            }
            return new StartLicenseResponse() { Status = new LicenseServiceStatus() { Code = (int)prodStatus }, UsageId = usageGuid };
        }
    }
}
