/*
 * Exposes the service's product, entitlement, checkout and license-type queries as synchronous
 * interface methods on the partial LicenseService class. Nearly every method opens a
 * MethodTimeLogger scope and hands a lambda to MakeAPIServiceCall, MakeAPIServiceCallAsync or
 * CallHandlerAsync. That lambda reaches the work through LicenseManager.GetManager() or through a
 * PeekEntitlementHandler resolved from the handler context. Arguments are often normalized on the
 * way in, for example a null feature string becomes empty, and results are converted from
 * LicenseManagement types to the ServiceInterface.V1 contract types on the way out. Status queries
 * fold the two upgrade statuses into NotCompatible2, and license-type queries pass through
 * RemapIfOldClientVersion so that clients sending no version receive older license-type values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using ProcessPrivileges;
using Common.Logging;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient.Util;
using System.Diagnostics;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Entitlement;
using Newtonsoft.Json.Linq;
using Bentley.Licensing.ServiceInterface;
using Bentley.Licensing.ServiceInterface.V1;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.ServiceUI;
using Bentley.Cloud.ThickClient;
using Bentley.FENLERIO.Licensing.Client;
using Bentley.Licensing.CloudServices.Interfaces;
using Autofac;
using Bentley.Entitlement.PolicyEntities;
using Serilog;
using System.Globalization;
using Product = Bentley.Licensing.ServiceInterface.V1.Product;
using ProductInfo = Bentley.Licensing.ServiceInterface.V1.ProductInfo;
using ProductMode = Bentley.Licensing.ServiceInterface.V1.ProductMode;
using LicenseStatus = Bentley.Licensing.ServiceInterface.V1.LicenseStatus;
using LicenseType = Bentley.Licensing.ServiceInterface.V1.LicenseType;
using PeekEntitlementInfo = Bentley.Licensing.ServiceInterface.V1.PeekEntitlementInfo;

namespace Bentley.Licensing.Service.License
{
    public partial class LicenseService : ILicenseService, IAPIServiceBaseContract
    {
        #region Interface Methods

        /// <summary>
        /// Gets all the Products No filtering.
        /// </summary>
        /// <returns>List of available products - no filtering</returns>
        public List<ProductInfo> GetAllProducts()
        {
            using (var methodTimer = new MethodTimeLogger("GetAllProducts"))
            {
                // Task.Factory.StartNew queues the manager call on the thread pool so that it can
                // be handed to MakeAPIServiceCallAsync as a Task. ConvertAll keeps the manager's
                // order and wraps each product in a V1 ProductInfo, with no filtering applied
                // here.
                return MakeAPIServiceCallAsync(() => Task<List<ProductInfo>>.Factory.StartNew(() => LicenseManager.GetManager().GetAllProducts().ConvertAll(p => new ProductInfo(p))));
            }
        }

        /// <summary>
        /// Gets the A2P Url from ALAMO for the given relying party.
        /// </summary>
        /// <param name="relyingParty">Identifies the relying party.</param>
        /// <param name="url">The url to convert.</param>
        /// <returns>The converted url, or the same url if the conversion fails.</returns>
        public string GetA2PUrl(string relyingParty, string url)
        {
            using (var methodTimer = new MethodTimeLogger("GetA2PUrl"))
            {
                return MakeAPIServiceCall<string>(null, () =>
                {
                    // The service container is cast to an Autofac ILifetimeScope and a child scope
                    // is begun for each call. The IAuthentication resolved below belongs to that
                    // scope, and any disposable instance it owns is released when the using block
                    // ends. If the container is not an ILifetimeScope, the cast throws
                    // InvalidCastException inside the wrapper.
                    using (ILifetimeScope dependencies = ((ILifetimeScope)LicenseManager.GetManager().ServiceContainer).BeginLifetimeScope())
                    {
                        var authentication = dependencies.Resolve<IAuthentication>();
                        return authentication.GetActiveToPassiveUrl(relyingParty, url);
                    }
                }, true);
            }
        }

        /// <summary>
        /// Gets the SEL children (products).
        /// </summary>
        /// <returns>The SEL children (products), or empty list if SEL has no children.</returns>
        public List<Product> GetSELChildren()
        {
            using (var methodTimer = new MethodTimeLogger("GetSELChildren"))
            {
                var result = MakeAPIServiceCall<List<LicenseManagement.Product>>(null, () =>
                {
                    // The wrapper takes a synchronous lambda, so .Result blocks until the
                    // manager's task completes. A faulted task surfaces here as an
                    // AggregateException.
                    return LicenseManager.GetManager().GetSELChildren().Result;
                }, true);

                // Only Id and Name are copied into each V1 Product, and every other field keeps
                // its default. When the manager returns no children, the loop does nothing and an
                // empty list is returned.
                List<Product> converted = new List<Product>();

                foreach (var product in result)
                {
                    Product entry = new Product()
                    {
                        Id = product.Id,
                        Name = product.Name
                    };

                    converted.Add(entry);
                }

                return converted;
            }
        }

        /// <summary>
        /// Checks whether non production mode is configured for a product.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>Returns.. whether non production mode is configured or not</returns>
        public bool IsConfiguredNonProductionMode(int productId)
        {
            using (var methodTimer = new MethodTimeLogger("IsConfiguredNonProductionMode"))
            {
                return MakeAPIServiceCall(null, () =>
                {
                    s_logger.Trace("IsConfiguredNonProductionMode");
                    return LicenseManager.GetManager().IsConfiguredNonProductionMode(productId);
                }, true);
            }
        }

        /// <summary>
        /// Sets the product mode.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        /// <param name="mode">The mode.</param>
        public void SetProductMode(int productId, ProductMode mode)
        {
            using (var methodTimer = new MethodTimeLogger("SetProductMode"))
            {
                MakeAPIServiceCall(null, () =>
                {
                    // ConvertMode maps the V1 ProductMode onto the LicenseManagement mode. The
                    // lambda returns true only because the wrapper needs a value to return, and
                    // that value is discarded.
                    LicenseManager.GetManager().SetProductMode(productId, mode.ConvertMode());
                    return true;
                }, true);
            }
        }

        /// <summary>
        /// Shuts down the given product through the license simulator.
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        public void LicenseSimulatorShutdownProduct(int productId)
        {
            using (var methodTimer = new MethodTimeLogger("LicenseSimulatorShutdownProduct"))
            {
                MakeAPIServiceCall(null, () => {
                    // True is a placeholder result that lets this void operation fit the
                    // value-returning wrapper.
                    LicenseManager.GetManager().LicenseSimulatorShutdownProduct(productId);
                    return true;
                }, true);
            }
        }

        /// <summary>
        /// Gets the Product License Status.
        /// </summary>
        /// <returns>The license status of the server product.</returns>
        public LicenseStatus GetProductLicenseStatusServerProduct(Product product)
        {
            using (var methodTimer = new MethodTimeLogger("GetProductLicenseStatusServerProduct"))
            {
                return MakeAPIServiceCall(null, () =>
                {
                    // Unlike GetProductLicenseStatus, this path does not register the product with
                    // the calling session or update the window handle. It also passes
                    // FeatureString as it is, so a null value reaches GetServerProductStatus. A
                    // null product throws NullReferenceException inside the lambda.
                    LicenseManagement.LicenseStatus result = LicenseManager.GetManager().GetServerProductStatus(product.Id, product.Version, product.FeatureString);

                    // UpgradeRequired and ClientUpgradeRequired are both reported as
                    // NotCompatible2, so V1 callers never see either upgrade status. For example,
                    // ClientUpgradeRequired from the manager leaves here as the converted
                    // NotCompatible2, while any other status converts directly.
                    if (result == LicenseManagement.LicenseStatus.UpgradeRequired || result == LicenseManagement.LicenseStatus.ClientUpgradeRequired)
                    {
                        result = LicenseManagement.LicenseStatus.NotCompatible2; // Default to license server incompatible with client
                    }
                    return result.ConvertStatus();
                }, true);
            }
        }

        /// <summary>
        /// Gets the Product License Status.
        /// </summary>
        /// <returns>The license status of the product.</returns>
        public LicenseStatus GetProductLicenseStatus(Product product)
        {
            using (var methodTimer = new MethodTimeLogger("GetProductLicenseStatus"))
            {
                // A null FeatureString is replaced with "" on the caller's own Product object. The
                // status lookup and any later use of that same object therefore see an empty
                // string.
                product.FeatureString = product.FeatureString ?? "";
                // The product id is recorded against the calling session before any status work,
                // so it stays recorded even if the lookup below fails.
                AddProductToSession(this.GetCallingSessionId(), product.Id);
                // The caller's process id is read here, outside the async lambda, and captured.
                // The lambda then uses this value instead of reading it again while it runs.
                var callingId = this.GetCallingProcessId();

                return MakeAPIServiceCallAsync(async () =>
                {
                    try
                    {
                        s_logger.Trace("GetProductLicenseStatus - Updating Window Handle");
                        // Process.GetProcessById throws when the calling process has already
                        // exited, and MainWindowHandle is zero for a process without a main
                        // window. On a throw, the catch below logs the error and the status lookup
                        // still runs.
                        LicenseManager.GetManager().UpdateWindowHandle(Process.GetProcessById(callingId).MainWindowHandle, callingId);
                    }
                    catch (Exception e)
                    {
                        // The error is logged and swallowed, so a window-handle failure never
                        // changes the status returned to the caller.
                        s_logger.ErrorFormat("Error updating window handle: {0}", e.PrintAllExceptions());
                    }

                    // The result is awaited inside the lambda, so MakeAPIServiceCallAsync receives
                    // the finished status. The named arguments bind features and version to the
                    // manager's parameters regardless of their declared order.
                    var result = await LicenseManager.GetManager().GetProductStatus(productId: product.Id,
                                                        features: product.FeatureString,
                                                        version: product.Version);

                    s_logger.TraceFormat("GetProductLicenseStatus - Status = {0}", result.ToString());
                    // This is the same folding as in the server variant. It runs after the trace
                    // above, so the log shows the manager's original status and not the remapped
                    // one.
                    if (result == LicenseManagement.LicenseStatus.UpgradeRequired || result == LicenseManagement.LicenseStatus.ClientUpgradeRequired)
                    {
                        result = LicenseManagement.LicenseStatus.NotCompatible2; // Default to license server incompatible with client
                    }

                    return result.ConvertStatus();
                });
            }
        }

        /// <summary>
        /// A null features string is replaced with empty. The user is not supplied by the caller
        /// but taken from the manager's current user id at call time.
        /// </summary>
        public DateTime GetExpirationDate(int productId, string version, string features)
        {
            using (var methodTimer = new MethodTimeLogger("GetExpirationDate"))
            {
                return MakeAPIServiceCall(null,
                        () => LicenseManager.GetManager().GetExpirationDate(productId, version, features ?? string.Empty, LicenseManager.GetManager().GetCurrentUserId()), true);
            }
        }

        /// <summary>
        /// This follows the GetExpirationDate pattern without a version: null features become
        /// empty, and the manager's current user id scopes the result.
        /// </summary>
        public int GetDaysUntilDisabled(int productId, string features)
        {
            using (var methodTimer = new MethodTimeLogger("GetDaysUntilDisabled"))
            {
                return MakeAPIServiceCall(null,
                        () => LicenseManager.GetManager().GetDaysUntilDisabled(productId, features ?? string.Empty, LicenseManager.GetManager().GetCurrentUserId()), true);
            }
        }

        /// <summary>
        /// Logs events on behalf of service client/APIs
        /// </summary>
        /// <param name="message">The message.</param>
        public bool LogOnBehalfOfServiceClientAPI(string message)
        {
            using (var methodTimer = new MethodTimeLogger("LogOnBehalfOfServiceClientAPI"))
            {
                return MakeAPIServiceCall(null, () =>
                {
                    s_logger.Trace("LogOnBehalfOfServiceClientAPI - License Service layer");

                    // The message is passed on unchanged, and the bool returned is the manager's
                    // own result.
                    return LicenseManager.GetManager().LogOnBehalfOfServiceClientAPI(message);
                }, true);
            }
        }

        public void DeleteAlertingHistory()
        {
            using (var methodTimer = new MethodTimeLogger("DeleteAlertingHistory"))
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().DeleteAlertingHistory();
                    // Zero is a placeholder result, as in the other void methods here, so the
                    // operation fits the value-returning wrapper. The value is discarded.
                    return 0;
                }, true);
            }
        }

        public List<int> GetRecentlyCheckedIn()
        {
            using (var methodTimer = new MethodTimeLogger("GetRecentlyCheckedIn"))
            {
                // The list of product ids is returned exactly as the manager produces it, with no
                // sorting or filtering here.
                return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetRecentlyCheckedIn(), true);
            }
        }

        /// <summary>
        /// No duplicate check is made in this layer. Adding an id that is already present is left
        /// entirely to the manager.
        /// </summary>
        public void AddToRecentlyCheckedIn(int productId)
        {
            using (var methodTimer = new MethodTimeLogger("AddToRecentlyCheckedIn"))
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().AddToRecentlyCheckedIn(productId);
                    return 0;
                }, true);
            }
        }

        /// <summary>
        /// The id is forwarded unchanged. Removing an id that is not present raises nothing in this
        /// layer.
        /// </summary>
        public void RemoveFromRecentlyCheckedIn(int productId)
        {
            using (var methodTimer = new MethodTimeLogger("RemoveFromRecentlyCheckedIn"))
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().RemoveFromRecentlyCheckedIn(productId);
                    return 0;
                }, true);
            }
        }

        public List<int> GetRecentlyUsed()
        {
            using (var methodTimer = new MethodTimeLogger("GetRecentlyUsed"))
            {
                return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetRecentlyUsed(), true);
            }
        }

        /// <summary>
        /// Unlike most methods here, featureString is not normalized, so a null value reaches the
        /// manager as null.
        /// </summary>
        public void AddToHiddenEntitlements(int productId, string featureString)
        {
            using (var methodTimer = new MethodTimeLogger("AddToHiddenEntitlements"))
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().AddToHiddenEntitlements(productId, featureString);
                    return 0;
                }, true);
            }
        }

        /// <summary>
        /// Nulls are normalized before the manager call: features becomes empty and a missing
        /// projectId becomes Guid.Empty. The user comes from the manager's current user id.
        /// </summary>
        public LicenseType GetLicenseType(int productId, string version, string features, Guid? projectId = null, string accessKeyName = "")
        {
            using (var methodTimer = new MethodTimeLogger("GetLicenseType"))
            {
                return MakeAPIServiceCall(null,
                    () =>
                    {
                        // The manager returns a tuple, and only Item1, the LicenseManagement
                        // license type, is used. The remaining items are discarded.
                        var result = LicenseManager.GetManager().GetLicenseType(productId, version,
                            features ?? string.Empty, LicenseManager.GetManager().GetCurrentUserId(), false, projectId ?? Guid.Empty, accessKeyName).Item1;

                        // No client version is passed, so RemapIfOldClientVersion always takes its
                        // no-version branch here. For example, CheckoutLicense is reported to the
                        // caller as DesktopNamedUser.
                        result = RemapIfOldClientVersion(result);
                        return result.ConvertType();
                    }, true);
            }
        }

        /// <summary>
        /// Gets the license type specific to the query.  Adds file version passed for old client version mapping
        /// </summary>
        /// <param name="productId">The product identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="features">The features.</param>
        /// <param name="dllpath">Path of the client file whose version is checked.</param>
        public LicenseType GetLicenseTypeWithPath(int productId, string version, string features, string dllpath = "", Guid projectId = default(Guid), string accessKeyName = "")
        {
            // Unlike GetLicenseType, projectId is a non-nullable Guid whose default is Guid.Empty
            // and is passed straight through. The dllpath argument names a file whose version
            // decides how the license type is remapped.
            using (var methodTimer = new MethodTimeLogger("GetLicenseTypeWithPath"))
            {
                return MakeAPIServiceCall(null,
                    () =>
                    {
                        // clientVersion starts empty. If no path is given, or reading the file's
                        // version fails before assignment, the remap therefore treats the client
                        // as one that sent no version.
                        string clientVersion = "";

                        var result = LicenseManager.GetManager().GetLicenseType(productId, version,
                            features ?? string.Empty, LicenseManager.GetManager().GetCurrentUserId(), false, projectId, accessKeyName).Item1;

                        if (string.IsNullOrEmpty(dllpath))
                        {
                            result = RemapIfOldClientVersion(result, clientVersion);
                        }
                        else
                        {
                            try
                            {
                                // FileVersionInfo.GetVersionInfo throws FileNotFoundException for
                                // a missing file. FileVersion can be null for a file without a
                                // version resource. In that case the Replace below throws, the
                                // catch logs it, and clientVersion stays null, which the remap
                                // also treats as no version.
                                clientVersion = FileVersionInfo.GetVersionInfo(dllpath).FileVersion;
                                s_logger.Trace("Client version : " + clientVersion + " retrieved from path : " + dllpath);
                                clientVersion = clientVersion.Replace(" (Debug)", "");
                            }
                            catch (Exception e)
                            {
                                s_logger.ErrorFormat("GetLicenseTypeWithPath exception occured -- " + e.Message + "  {0}", e.PrintAllExceptions());
                            }
                        }

                        // When clientVersion is empty or null, the old-value mapping applies. When
                        // a non-empty version was read, the type comes back unchanged.
                        result = RemapIfOldClientVersion(result, clientVersion);
                        return result.ConvertType();
                    }, true);
            }
        }

        /// <summary>
        /// Translates a LicenseManagement license type for clients according to the version string
        /// they supplied. Only the no-version branch can change the value. When a version is
        /// present, the type is returned as it came in, whether the version parses or not.
        /// </summary>
        private static LicenseManagement.LicenseType RemapIfOldClientVersion(LicenseManagement.LicenseType type, string clientVersion = "")
        {
            s_logger.Trace("RemapIfOldClientVersion - ClientVersion : " + clientVersion);

            // Null and empty versions are treated alike, and this is the only branch that alters
            // the type.
            if (string.IsNullOrEmpty(clientVersion))
            {
                s_logger.Warn("No client version detected, GetLicenseType will map license types to old values if applicable.");

                // Each case maps one newer type to one older type, and no mapped result is itself
                // a case label. The switch is therefore applied once and never chains, for example
                // NamedUserTimeLicense goes to StandAlone and stops there.
                switch (type)
                {
                    case LicenseManagement.LicenseType.NamedUserTimeLicense:
                        // Re-map license type to "Stand Alone"
                        type = LicenseManagement.LicenseType.StandAlone;
                        s_logger.Trace("Remapped LicenseType to " + type.ToString());
                        break;
                    case LicenseManagement.LicenseType.NamedUserConnectorLicense:
                        // Re-map license type to "Network Named User"
                        type = LicenseManagement.LicenseType.NetworkNamedUser;
                        s_logger.Trace("Remapped LicenseType to " + type.ToString());
                        break;
                    case LicenseManagement.LicenseType.CheckoutLicense:
                        // Re-map license type to "Desktop Named User"
                        type = LicenseManagement.LicenseType.DesktopNamedUser;
                        s_logger.Trace("Remapped LicenseType to " + type.ToString());
                        break;
                    case LicenseManagement.LicenseType.CheckinReturnedLicense:
                        // Re-map license type to "Cloud Concurrent"
                        type = LicenseManagement.LicenseType.CloudConcurrent;
                        s_logger.Trace("Remapped LicenseType to " + type.ToString());
                        break;
                    default:
                        // use the types that are returned from new APIS
                        s_logger.Trace("LicenseType did not need to be remapped");
                        break;
                }
            }
            else
            {
                // client sent version --> based on client version check LicenseType
                try
                {
                    System.Version ver11001813 = new System.Version("11.00.13.3"); // Release version for API "GetLicenseTypeWithPath"
                    // The System.Version constructor throws for a string it cannot parse, such as
                    // one with a single component or non-numeric parts. The catch below logs that,
                    // and the type is returned as given.
                    System.Version clientVer = new System.Version(clientVersion);
                    // Either outcome of this comparison leaves the type unchanged; the two paths
                    // differ only in whether the trace line is written.
                    if (clientVer >= ver11001813)
                    {
                        // new rest api is fine - call GetLicenseType - no change to LicenseType
                        s_logger.Trace("Client version equal or greater to license service Release version 11.00.13.3");
                    }
                }
                catch (Exception e)
                {
                    s_logger.ErrorFormat("RemapIfOldClientVersion exception occured with version init or compare-- " + e.Message + "  {0}", e.PrintAllExceptions());
                }
            }

            return type;
        }

        /// <summary>
        /// Gets the current culture name for the client UI (e.g. "en-US")
        /// </summary>
        public string GetCurrentCulture()
        {
            using (var methodTimer = new MethodTimeLogger("GetCurrentCulture"))
            {
                return MakeAPIServiceCall(null, () =>
                {
                    // The null-conditional guards against a null CurrentCulture. The value is the
                    // culture of the service thread that runs this lambda, not a culture sent by
                    // the client.
                    string result = CultureInfo.CurrentCulture?.Name;
                    // An empty or null name falls back to "en-US", so callers always receive a
                    // non-empty culture name.
                    if (string.IsNullOrEmpty(result))
                    {
                        s_logger.Warn("GetCurrentCulture - Could not detect CurrentCulture.Name, returning en-US");
                        result = "en-US";
                    }
                    return result;
                }, true);
            }
        }

        public Guid GetOrganizationId()
        {
            using (var methodTimer = new MethodTimeLogger("GetOrganizationId"))
            {
                return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetOrganizationId(), true);
            }
        }

        public string GetOrganizationName()
        {
            using (var methodTimer = new MethodTimeLogger("GetOrganizationName"))
            {
                return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetOrganizationName(), true);
            }
        }

        public string GetCurrentUserName()
        {
            using (var methodTimer = new MethodTimeLogger("GetCurrentUserName"))
            {
                return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetCurrentUserName(), true);
            }
        }

        public string GetActivatedCountry()
        {
            using (var methodTimer = new MethodTimeLogger("GetActivatedCountry"))
            {
                // The contract name GetActivatedCountry maps onto the manager's
                // GetCurrentUserCountryISO, and the string is returned unchanged.
                return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetCurrentUserCountryISO(), true);
            }
        }

        public string[] GetFeatureList(int productId)
        {
            using (var methodTimer = new MethodTimeLogger("GetFeatureList"))
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    // The array is awaited and returned as the manager produced it, with no
                    // copying or filtering in this layer.
                    var result = await LicenseManager.GetManager().GetFeatureList(productId);
                    return result;
                });
            }
        }

        public DateTime GetMaxCheckoutDate(int productId, string featureString)
        {
            using (var methodTimer = new MethodTimeLogger("GetMaxCheckoutDate"))
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    // featureString is passed without null normalization, unlike the license-type
                    // queries above.
                    var result = await LicenseManager.GetManager().GetMaxCheckoutDate(productId, featureString);
                    return result;
                });
            }
        }

        public string[] GetCheckoutFeatureList(int productId, string version)
        {
            using (var methodTimer = new MethodTimeLogger("GetCheckoutFeatureList"))
            {
                // This is a synchronous manager call, unlike the awaited GetFeatureList, and the
                // version string is forwarded unchanged.
                return MakeAPIServiceCall(null, () => LicenseManager.GetManager().GetCheckoutFeatureList(productId, version), true);
            }
        }

        public LicenseType PeekEntitlement(int productId, string version, string features, int processId = 0)
        {
            using (var methodTimer = new MethodTimeLogger("PeekEntitlement"))
            {
                // Peek operations go through CallHandlerAsync instead of the manager. The handler
                // is resolved from the context that the wrapper supplies to the lambda.
                return CallHandlerAsync(
                    async ctx =>
                    {
                        var peekEntitlementHandler = ctx.Resolve<PeekEntitlementHandler>();
                        // Null features become empty before the handler call, and processId, which
                        // defaults to 0, is forwarded. ConfigureAwait(false) lets the continuation
                        // run without returning to the original synchronization context.
                        var result = await peekEntitlementHandler.PeekEntitlement(productId, version, features ?? string.Empty, processId).ConfigureAwait(false);
                        return result.ConvertType();
                    }, false);
            }
        }

        public LicenseType PeekEntitlementServer(int productId, string version, string features, string accessKeyName, int processId = 0)
        {
            using (var methodTimer = new MethodTimeLogger("PeekEntitlementServer"))
            {
                return CallHandlerAsync(
                    async ctx =>
                    {
                        var peekEntitlementHandler = ctx.Resolve<PeekEntitlementHandler>();
                        // Here features is passed without null normalization, and accessKeyName
                        // selects the server-side entitlement. The handler's result is converted
                        // to the V1 LicenseType.
                        var result = await peekEntitlementHandler.PeekEntitlementServer(productId, version, features, accessKeyName).ConfigureAwait(false);
                        return result.ConvertType();
                    }, false);
            }
        }

        public List<PeekEntitlementInfo> PeekEntitlementBatch(PeekEntitlementInfo[] peekEntitlements, int processId = 0)
        {
            using (var methodTimer = new MethodTimeLogger("PeekEntitlementBatch"))
            {
                return CallHandlerAsync(
                    async ctx =>
                    {
                        var peekEntitlementHandler = ctx.Resolve<PeekEntitlementHandler>();
                        // Each V1 entry is converted to the internal form in array order, and the
                        // whole batch goes to the handler in one call. A null array makes Select
                        // throw ArgumentNullException inside the lambda.
                        var result = await peekEntitlementHandler.PeekEntitlementBatch(peekEntitlements.Select(info => info.ConvertPeekEntitlementInfo()).ToList()).ConfigureAwait(false);
                        // Results are converted back to V1 one by one. The count and order are
                        // whatever the handler returns.
                        return result.Select(info => info.ConvertPeekEntitlementInfo()).ToList();
                    }, false);
            }
        }

        public List<PeekEntitlementInfo> PeekEntitlementServerBatch(PeekEntitlementInfo[] peekEntitlements, string accessKeyName, int processId = 0)
        {
            using (var methodTimer = new MethodTimeLogger("PeekEntitlementServerBatch"))
            {
                return CallHandlerAsync(
                    async ctx =>
                    {
                        var peekEntitlementHandler = ctx.Resolve<PeekEntitlementHandler>();
                        // This works like PeekEntitlementBatch, except that one accessKeyName
                        // applies to every entry in the batch.
                        var result = await peekEntitlementHandler.PeekEntitlementServerBatch(peekEntitlements.Select(info => info.ConvertPeekEntitlementInfo()).ToList(), accessKeyName).ConfigureAwait(false);
                        return result.Select(info => info.ConvertPeekEntitlementInfo()).ToList();
                    }, false);
            }
        }

        /// <summary>
        /// Copies seven fields of each policy entitlement into a new V1 Entitlement and keeps the
        /// list order. A null list, or a null item in it, throws NullReferenceException.
        /// </summary>
        private List<ServiceInterface.V1.Entitlement> ConvertEntitlements(List<Bentley.Entitlement.PolicyEntities.Entitlement> eList)
        {
            List<ServiceInterface.V1.Entitlement> lm_eList = new List<ServiceInterface.V1.Entitlement>();
            foreach (var item in eList)
            {
                ServiceInterface.V1.Entitlement entitlement = new ServiceInterface.V1.Entitlement
                {
                    ExpiresOn = item.ExpiresOn,
                    FeatureString = item.FeatureString,
                    ProductId = item.ProductId,
                    Quantity = item.Quantity,
                    LicenseStatus = item.LicenseStatus,
                    ProductName = item.ProductName,
                    Version = item.Version
                };
                lm_eList.Add(entitlement);
            }
            return lm_eList;
        }

        public int CheckOutMultipleLicenses(List<Product> prodList, uint dayCount)
        {
            var isAdmin = UserUtils.IsUserAdministrator();
            // The conversion runs before the timer scope and outside the wrapper. Any exception it
            // raises, such as NullReferenceException for a null list, reaches the caller directly.
            var products = ConvertToLicenseManagementProducts(prodList);

            using (var methodTimer = new MethodTimeLogger("CheckOutMultipleLicenses"))
            {
                return MakeAPIServiceCallAsync(
                    async () =>
                    {
                        var result = await LicenseManager.GetManager().CheckOutMultipleLicenses(products, dayCount);
                        return result;
                    });
            }
        }

        /// <summary>
        /// Builds each LicenseManagement product from Id, FeatureString and a ThickClient Version
        /// constructed from the item's version string. Other fields keep their defaults, and the
        /// input order is preserved.
        /// </summary>
        private static List<Bentley.Licensing.LicenseManagement.Product> ConvertToLicenseManagementProducts(List<Product> prodList)
        {
            List<Bentley.Licensing.LicenseManagement.Product> lm_prodList = new List<Bentley.Licensing.LicenseManagement.Product>();

            foreach (var item in prodList)
            {
                Bentley.Licensing.LicenseManagement.Product lm_prodItem = new Bentley.Licensing.LicenseManagement.Product
                {
                    Id = item.Id,
                    FeatureString = item.FeatureString,
                    Version = new Bentley.Cloud.ThickClient.Version(item.Version)
                };
                lm_prodList.Add(lm_prodItem);
            }

            return lm_prodList;
        }

        /// <summary>
        /// All arguments are forwarded unchanged, with features not normalized. parentWindowHandle
        /// defaults to null, and dayCount is unsigned, so a negative day count cannot be passed in.
        /// </summary>
        public int CheckOutLicense(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, uint dayCount, IntPtr? parentWindowHandle = default(IntPtr?))
        {
            using (var methodTimer = new MethodTimeLogger("CheckOutLicense"))
            {
                return MakeAPIServiceCallAsync(
                    async () =>
                    {
                        // The checkout result is awaited inside the lambda and returned as the int
                        // produced by the manager, with no mapping applied in this layer.
                        var result = await LicenseManager.GetManager().CheckOutLicense(productId, version, features, cappedPractitioner, practitionerId, dayCount, parentWindowHandle);
                        return result;
                    });
            }
        }
        #endregion // Interface Methods
    }
}
