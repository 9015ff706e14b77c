/*
 * Exposes the license service's API operations: starting and stopping product licenses, moving a
 * usage into or out of a project, proxy settings, credential calls and policy imports. Almost
 * every operation hands its work to the shared object returned by LicenseManager.GetManager().
 * Most public methods open a MethodTimeLogger scope and pass a lambda to MakeAPIServiceCall,
 * MakeAPIServiceCallAsync or CallHandler, and return whatever that wrapper returns. The start
 * methods first default a null feature string to empty and record each product against the
 * caller's session, and only then run the async license work. Asynchronous manager calls are
 * turned into blocking calls by running them with Task.Run and reading Result. Private properties
 * read connection and timeout settings from app settings and the registry, falling back to the
 * DEFAULT_ constants.
 */
using Autofac;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.ServiceInterface;
using Bentley.Licensing.ServiceInterface.V1;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Reflection;
using Product = Bentley.Licensing.ServiceInterface.V1.Product;
using ProductType = Bentley.Licensing.ServiceInterface.V1.ProductType;
using ProxyInfo = Bentley.Licensing.ServiceInterface.V1.ProxyInfo;

namespace Bentley.Licensing.Service.License
{
    public partial class LicenseService : ILicenseService, IAPIServiceBaseContract
    {
        #region Events
        /// <summary>
        /// Declared here with no handler attached, so the event is null until a subscriber adds
        /// one, and any code raising it must check for null first.
        /// </summary>
        public event EventHandler<LicenseServiceErrorEventArgs> LicenseServiceStartErrorOccurred;
        #endregion Events

        #region Internal fields
        //Threads to handle the license service and pipe server accepts
        private Thread m_workerThread;
        /// <summary>
        /// Volatile, so a stop request written on one thread is seen right away by another thread
        /// that reads the flag, and not a stale cached value.
        /// </summary>
        private volatile bool m_shouldStop;
        private int m_openPipeRetryCount = 0;
        private Thread m_pipeThread;
        #endregion Internal fields

        #region Pipe Endpoint property
        /// <summary>
        /// The address ends in the Windows session id of the current process, so each session gets
        /// its own pipe; in session 1 it ends in "/BMAPapiservice/1". The value is rebuilt on every
        /// read.
        /// </summary>
        private string NET_NAMEDPIPE_ADDR_BMAP
        {
            get
            {
                return String.Format("net.pipe://localhost/licenseservice/client/BMAPapiservice/{0}", System.Diagnostics.Process.GetCurrentProcess().SessionId);
            }
        }
        #endregion Pipe Endpoint property



        #region Service Configuration private methods

        /// <summary>
        /// Reads APIService.MaxConnections from app settings. An empty or non-numeric value gives
        /// DEFAULT_MAXIMUM_CONNECTIONS; for "abc" the default comes back. Any integer that parses,
        /// including "0" or "-5", is returned as written.
        /// </summary>
        private int MaxConnections
        {
            get
            {
                String strMaxConnections = ConfigurationManager.AppSettings["APIService.MaxConnections"];
                // A failed TryParse sets maxConnections to 0. That is why the failure branch
                // returns the constant and not the variable.
                int maxConnections = DEFAULT_MAXIMUM_CONNECTIONS;
                if(String.IsNullOrEmpty(strMaxConnections) || (!Int32.TryParse(strMaxConnections, out maxConnections)))
                {
                    return DEFAULT_MAXIMUM_CONNECTIONS;
                }

                return maxConnections;
            }
        }

        /// <summary>
        /// The registry value is cast with "as int?", so a missing value or one of another type
        /// becomes null and then 0. Only a nonzero integer gives true.
        /// </summary>
        private bool IsBMAP()
        {
            int? regRes = RegistryHelper.GetRegistryValue(@"Software\Bentley\LicenseService", "IsBMAP") as int?;
            return ((regRes ?? 0) != 0);
        }

        /// <summary>
        /// A registry string value takes precedence over app.config. With registry "5" and
        /// app.config "10", the result is 5 minutes. A registry value that is not a string fails
        /// the "as string" cast and is ignored, and then app.config is used. All values are whole
        /// minutes.
        /// </summary>
        private TimeSpan SendTimeout
        {
            get
            {
                //first check the app.config file
                String strSendTimeout = ConfigurationManager.AppSettings["APIService.SendTimeout"];
                int sendTimeout = DEFAULT_SENDTIMEOUT_IN_MINUTES;
                //check the registry now and setup the send timeout
                String strNewSendTimeout = RegistryHelper.GetRegistryValue(@"SOFTWARE\Bentley\LicenseService", "ConnectAPI_SendTimeout") as string;
                // If this TryParse fails, sendTimeout is left at 0. The next branch then sets it
                // again from app.config or returns the default, so that 0 is never returned.
                if (!String.IsNullOrEmpty(strNewSendTimeout) && Int32.TryParse(strNewSendTimeout, out sendTimeout))
                {
                    return new TimeSpan(0, sendTimeout, 0);
                }

                if (String.IsNullOrEmpty(strSendTimeout) || (!Int32.TryParse(strSendTimeout, out sendTimeout)))
                {
                    return new TimeSpan(0, DEFAULT_SENDTIMEOUT_IN_MINUTES, 0);
                }

                return new TimeSpan(0, sendTimeout, 0);
            }
        }

        /// <summary>
        /// Same precedence as SendTimeout: the registry string ConnectAPI_ReceiveTimeout first,
        /// then APIService.ReceiveTimeout in app.config, then DEFAULT_RECEIVETIMEOUT_IN_MINUTES,
        /// all in minutes.
        /// </summary>
        private TimeSpan ReceiveTimeout
        {
            get
            {
                //first check the app.config file
                String strReceiveTimeout = ConfigurationManager.AppSettings["APIService.ReceiveTimeout"];
                int receiveTimeout = DEFAULT_RECEIVETIMEOUT_IN_MINUTES;
                //check the registry now and setup the receive timeout
                String strNewReceiveTimeout = RegistryHelper.GetRegistryValue(@"SOFTWARE\Bentley\LicenseService", "ConnectAPI_ReceiveTimeout") as string;
                // A failed parse here leaves receiveTimeout at 0, but the app.config branch below
                // sets it again before any return.
                if (!String.IsNullOrEmpty(strNewReceiveTimeout) && Int32.TryParse(strNewReceiveTimeout, out receiveTimeout))
                {
                    return new TimeSpan(0, receiveTimeout, 0);
                }

                if (String.IsNullOrEmpty(strReceiveTimeout) || (!Int32.TryParse(strReceiveTimeout, out receiveTimeout)))
                {
                    return new TimeSpan(0, DEFAULT_RECEIVETIMEOUT_IN_MINUTES, 0);
                }
                return new TimeSpan(0, receiveTimeout, 0);
            }
        }

        #endregion

        #region Service Authentication private methods

        /// <summary>
        /// tokenXml is never read. The call only logs a deprecation warning through the wrapper,
        /// and the int it returns is discarded. SetOIDC and SetSAML both end here, so their tokens
        /// are not stored either.
        /// </summary>
        public void SetCredentials(string tokenXml)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                MakeAPIServiceCall<int>(null, () =>
                {
                    s_logger.Warn("SetCredentials is deprecated do not use this endpoint.");
                    return 0;
                }, true);
            }
        }

        /// <summary>
        /// The lambda returns 0 only because MakeAPIServiceCall needs a result type. The caller
        /// gets nothing back.
        /// </summary>
        public void ClearIMSCredentials()
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                MakeAPIServiceCall<int>(null, () =>
                {
                    LicenseManager.GetManager().ClearIMSCredentials();
                    s_logger.Debug("IMS Credentials have been cleared.");
                    return 0;

                }, true);
            }
        }

        /// <summary>
        /// Calls the manager directly, with no MakeAPIServiceCall wrapper and no timer. An
        /// exception from InternalFeatureTrack therefore reaches the caller unchanged. Otherwise
        /// the method always returns true.
        /// </summary>
        public bool FeatureTrack(string featureName, int processId)
        {
            s_logger.Debug("Internal Feature Track of: " + featureName +"process Id: "+ processId);
            LicenseManager.GetManager().InternalFeatureTrack(featureName, processId);
            return true;

        }

        #endregion

        #region ISTSLicenseService methods

        /// <summary>
        /// Same behaviour as StopLicense, reached under a second name.
        /// </summary>
        public bool StopServerLicense(Guid usageId)
        {
            return StopLicense(usageId);
        }
        /// <summary>
        /// Task.Run with Result blocks the calling thread until the async manager call finishes. A
        /// failure reaches the caller wrapped in an AggregateException.
        /// </summary>
        public List<string> GetAllValidUsageCountries()
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                s_logger.Trace("GetAllValidUsageCountries()");
                return System.Threading.Tasks.Task.Run<List<string>>(async () =>
                {
                   return  await LicenseManager.GetManager().GetAllValidUsageCountries();
                }).Result;
            }
        }

        /// <summary>
        /// Blocks on the async StopUsage in the same way as GetAllValidUsageCountries and returns
        /// its bool unchanged.
        /// </summary>
        public bool StopLicense(Guid usageId)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return System.Threading.Tasks.Task.Run<bool>(async () =>
                {
                    return await LicenseManager.GetManager().StopUsage(usageId);
                }).Result;
            }
        }

        /// <summary>
        /// The order matters. FeatureString is set to "" when null before the product is recorded
        /// in the caller's session and before ConvertProduct runs. The session entry is written
        /// before the async call, so it stays even if starting the license later fails.
        /// </summary>
        public StartLicenseResponse StartLicense(IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                s_logger.Trace("StartLicense - ClientVersion : pre-11.00.13.x ");
                product.FeatureString = product.FeatureString ?? "";
                AddProductToSession(GetCallingSessionId(), product.Id);

                return MakeAPIServiceCallAsync<StartLicenseResponse>(async () =>
                {
                    LicenseManager lm = LicenseManager.GetManager();


                    // A new handler is built on every call. Its services come from the manager and
                    // from the manager's Autofac container, and Autofac's Resolve throws if one of
                    // the three interfaces is not registered.
                    var startLicenseHandler = new StartLicenseHandler(lm,
                            lm.GetDbManager(),
                            lm.GetAuthenticationService(),
                            lm.GetAccessKeyProvider(),
                            lm.GetMachineConfigResolver(),
                            lm.ServiceContainer.Resolve<IBuddiProvider>(),
                            lm.ServiceContainer.Resolve<IPolicyProvider>(),
                            lm.ServiceContainer.Resolve<ICloudTokenHandler>());

                    // The V1 product and product type are converted to the licensing types before
                    // the call, so the handler never sees the service-interface types.
                    var res = await startLicenseHandler.StartLicense(parentWindowHandle, product.ConvertProduct(), attributes, projectId, processRecord, productType.ConvertType());

                    return res;
                });
            }
        }

        /// <summary>
        /// dllpath is only used to find a client version for the log. The version does not reach
        /// the handler, and the license flow after it is the same as StartLicense.
        /// </summary>
        public StartLicenseResponse StartLicenseWithPath(IntPtr parentWindowHandle, Product product, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType, string dllpath = "")
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                String clientVersion = "";

                if (string.IsNullOrEmpty(dllpath))
                {
                    s_logger.Trace("StartLicenseWithPath called with no dll path");
                }
                else
                {
                    try
                    {
                        clientVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(dllpath).FileVersion;
                        s_logger.Trace("Client version : " + clientVersion + " retrieved from path : " + dllpath);
                        clientVersion = clientVersion.Replace(" (Debug)", "");
                    }
                    catch (System.Exception e)
                    {
                        // A failure to read the version is logged and then ignored, so the license
                        // start goes on with whatever clientVersion holds.
                        s_logger.ErrorFormat("StartLicenseWithPath exception occured -- " + e.Message + "  {0}", e.PrintAllExceptions());
                    }
                }

                s_logger.Trace("StartLicenseWithPath called, client version : " + clientVersion);
                product.FeatureString = product.FeatureString ?? "";

                AddProductToSession(GetCallingSessionId(), product.Id);

                return MakeAPIServiceCallAsync<StartLicenseResponse>(async () =>
                {
                    LicenseManager lm = LicenseManager.GetManager();


                    var startLicenseHandler = new StartLicenseHandler(lm,
                            lm.GetDbManager(),
                            lm.GetAuthenticationService(),
                            lm.GetAccessKeyProvider(),
                            lm.GetMachineConfigResolver(),
                            lm.ServiceContainer.Resolve<IBuddiProvider>(),
                            lm.ServiceContainer.Resolve<IPolicyProvider>(),
                            lm.ServiceContainer.Resolve<ICloudTokenHandler>());

                    var res = await startLicenseHandler.StartLicense(parentWindowHandle, product.ConvertProduct(), attributes, projectId, processRecord, productType.ConvertType());

                    return res;
                });
            }
        }

        /// <summary>
        /// Handles several products in one call. The optional version lookup is the same as in
        /// StartLicenseWithPath, and the whole array goes to the handler's BatchStartLicense.
        /// </summary>
        public List<BatchLicenseInfo> BatchStartLicense(IntPtr parentWindowHandle, BatchLicenseInfo[] products, List<ClientAttribute> attributes, Guid projectId, ProcessRecord processRecord, ProductType productType, string dllpath)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                String clientVersion = "";

                if (string.IsNullOrEmpty(dllpath))
                {
                    s_logger.Trace("BatchStartLicense called with no dll path");
                }
                else
                {
                    try
                    {
                        clientVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(dllpath).FileVersion;
                        s_logger.Trace("Client version : " + clientVersion + " retrieved from path : " + dllpath);
                        clientVersion = clientVersion.Replace(" (Debug)", "");
                    }
                    catch (System.Exception e)
                    {
                        s_logger.ErrorFormat("BatchStartLicense exception occured -- " + e.Message + "  {0}", e.PrintAllExceptions());
                    }
                }


                s_logger.Trace("BatchStartLicense called, client version : " + clientVersion);

                // Changes each caller-supplied item in place, giving null Features an empty
                // string, and passes the same array on. An empty array skips the loop but still
                // calls the handler. A null array throws here, before any license work starts.
                foreach (var p in products)
                {
                    p.Features = p.Features ?? "";
                    // GetCallingSessionId is called again for each product, so every product is
                    // recorded against the caller's session one at a time.
                    AddProductToSession(GetCallingSessionId(), p.ProductId);
                }


                return MakeAPIServiceCallAsync<List<BatchLicenseInfo>>(async () =>
                {
                    LicenseManager lm = LicenseManager.GetManager();


                    var startLicenseHandler = new StartLicenseHandler(lm,
                            lm.GetDbManager(),
                            lm.GetAuthenticationService(),
                            lm.GetAccessKeyProvider(),
                            lm.GetMachineConfigResolver(),
                            lm.ServiceContainer.Resolve<IBuddiProvider>(),
                            lm.ServiceContainer.Resolve<IPolicyProvider>(),
                            lm.ServiceContainer.Resolve<ICloudTokenHandler>());

                    var res = await startLicenseHandler.BatchStartLicense(parentWindowHandle, products, attributes, projectId, processRecord, productType.ConvertType());

                    return res;
                });
            }
        }

        /// <summary>
        /// Passes the calling process id along with the usage and window handle. Unlike its
        /// neighbours, this method has no MethodTimeLogger scope.
        /// </summary>
        public bool UpdateWindowHandle(Guid usageId, IntPtr parentWindowHandle)
        {
            return MakeAPIServiceCall<bool>(null, () =>
            {
                return LicenseManager.GetManager().UpdateWindowHandle(usageId, parentWindowHandle, GetCallingProcessId());
            }, true);
        }

        /// <summary>
        /// Turns the manager's bool into the ErrorCode enum as an int: false becomes Failure and
        /// true becomes Success.
        /// </summary>
        public int UpdateUsageEndTime(int productId, Guid usageId)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<int>(null, () =>
                {
                    s_logger.Debug("UpdateUsageEndTime ({0}, {1}) received.", productId, usageId);

                    bool status = LicenseManager.GetManager().UpdateUsageEndTime(productId, usageId);

                    if (status == false)
                        return (int)LicenseService.ErrorCode.Failure;
                    else
                        return (int)LicenseService.ErrorCode.Success;

                }, true);
            }
        }

        /// <summary>
        /// The lookup uses only Id and FeatureString. Version only appears in the log line. A null
        /// FeatureString is set to "" first so the lookup and the log get a real string.
        /// </summary>
        public bool IsCheckedOutLicense(Product product)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                product.FeatureString = product.FeatureString ?? "";

                return MakeAPIServiceCall<bool>(null, () =>
                {
                    bool isCheckedOut = LicenseManager.GetManager().CheckoutExists(product.Id, product.FeatureString);
                    s_logger.Debug("IsCheckedOutLicense ({0},'{1}',{2}) = {3}.", product.Id, product.FeatureString, product.Version, isCheckedOut);
                    return isCheckedOut;
                }, true);
            }
        }

        /// <summary>
        /// The lambda always returns true, so what the caller sees depends only on
        /// MakeAPIServiceCall letting the call through.
        /// </summary>
        public bool IsRunning()
        {
            return MakeAPIServiceCall<bool>(null, () =>
            {
                return true;
            }, true);
        }

        #endregion

        #region IProxyProviderService methods

        /// <summary>
        /// Converts the V1 ProxyInfo to the licensing type before storing it. The lambda's true
        /// result is thrown away.
        /// </summary>
        public void SetProxyInformation(ProxyInfo proxyInfo)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                MakeAPIServiceCall<bool>(null, () =>
                {
                    IProxyProvider proxyProvider = LicenseManager.GetManager().GetProxyProvider();
                    proxyProvider.SetProxyInformation(proxyInfo.ConvertProxyInfo());
                    return true;
                }, true);


            }
        }

        /// <summary>
        /// Hands the token to SetCredentials, which does not keep it, and returns true in every
        /// case.
        /// </summary>
        public bool SetOIDC(string token)
        {
            SetCredentials(token);
            return true;
        }

        /// <summary>
        /// The token must be base64. It is decoded to bytes and read as UTF-8 text before it goes
        /// to SetCredentials. A null or badly formed token makes Convert.FromBase64String throw
        /// here, outside any wrapper.
        /// </summary>
        public bool SetSAML(string token)
        {
            byte[] base64EncodedBytes;
            base64EncodedBytes = Convert.FromBase64String(token);
            string tokenString = Encoding.UTF8.GetString(base64EncodedBytes);
            SetCredentials(tokenString);
            return true;
        }

        /// <summary>
        /// Converts the provider's proxy settings back to the V1 ProxyInfo type for the client.
        /// </summary>
        public ProxyInfo GetProxyInformation()
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<ProxyInfo>(null, () =>
                {
                    IProxyProvider proxyProvider = LicenseManager.GetManager().GetProxyProvider();
                    return proxyProvider.GetProxyInformation().ConvertProxyInfo();
                }, true);
            }
        }
        /// <summary>
        /// Runs the provider's setup directly, without MakeAPIServiceCall, so its exceptions reach
        /// the caller.
        /// </summary>
        public void SetupProxy()
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                IProxyProvider proxyProvider = LicenseManager.GetManager().GetProxyProvider();
                proxyProvider.SetupProxy();
            }
        }
        /// <summary>
        /// Returns the provider's WebProxy object through the wrapper, with no type conversion.
        /// </summary>
        public WebProxy GetSystemProxy()
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<WebProxy>(null, () =>
                {
                    IProxyProvider proxyProvider = LicenseManager.GetManager().GetProxyProvider();
                    return proxyProvider.GetSystemProxy();
                }, true);
            }
        }
        /// <summary>
        /// Converts the V1 settings before the test and returns the HTTP status code the provider
        /// reports.
        /// </summary>
        public HttpStatusCode TestProxy(ProxyInfo proxyInfo)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<HttpStatusCode>(null, () =>
                {
                    IProxyProvider proxyProvider = LicenseManager.GetManager().GetProxyProvider();
                    return proxyProvider.TestProxy(proxyInfo.ConvertProxyInfo());
                }, true);
            }
        }
        #endregion

        #region IImportCheckoutService methods

        /// <summary>
        /// Only the first imported checkout is returned. A null result gives null through "?[", but
        /// an empty, non-null result makes the index throw.
        /// </summary>
        public Product ImportReservedPolicy(string policyJwtAsString)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<Product>(null, () =>
                {
                    var returnCheckout = ImportPolicyReturnCheckouts(policyJwtAsString); //return the first one for now.
                    return returnCheckout?[0];
                }, true);
            }
        }

        /// <summary>
        /// Returns -1 when TokenCertPair.ParseFile yields null. Otherwise it returns the integer
        /// value of the ImportPolicyStatus from the manager. This is the only MakeAPIServiceCall
        /// here with a single argument.
        /// </summary>
        public int UploadPolicyFileAsString(string policyFileContents)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<int>(() =>
                {

                    //Attempt to parse the policy
                    TokenCertPair tokenCertPair = TokenCertPair.ParseFile(policyFileContents, s_logger);

                    if (tokenCertPair == null)
                        return -1;

                    string jwt = tokenCertPair.Token;
                    System.Security.Cryptography.X509Certificates.X509Certificate2 cert = tokenCertPair.Cert;

                    //Load the JWT into the LicenseManager
                    ImportPolicyStatus importPolicyStatus
                        = LicenseManager.GetManager().ImportPolicy(jwt, cert);

                    s_logger.Trace("{0} policy file upload", (importPolicyStatus == ImportPolicyStatus.Success) ? "Successful" : "Failed");
                    return (int)importPolicyStatus;
                });
            }
        }

        /// <summary>
        /// CallHandler supplies a context from which ImportCheckoutHandler is resolved. Each import
        /// status in the list is returned as its integer value, in the same order.
        /// </summary>
        public List<int> ImportPolicyFile(string filename)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return CallHandler(ctx =>
                {
                    ImportCheckoutHandler handler = ctx.Resolve<ImportCheckoutHandler>();
                    List<ImportPolicyStatus> results = handler.ImportPolicyFromFile(filename);
                    return results.Cast<int>().ToList();
                });
            }
        }

        /// <summary>
        /// Same as ImportPolicyFile, but for a folder, with false passed as the handler's second
        /// argument.
        /// </summary>
        public List<int> ImportPolicyFromFolder(string folder)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return CallHandler(ctx =>
                {
                    ImportCheckoutHandler handler = ctx.Resolve<ImportCheckoutHandler>();
                    List<ImportPolicyStatus> results = handler.ImportPolicyFromFolder(folder, false);
                    return results.Cast<int>().ToList();
                });
            }
        }

        #endregion

        #region IProjectService methods

        /// <summary>
        /// Checks run in this order: empty usageId, empty projectId, then whether the usage is
        /// active. Each failure returns Code -1 with no message. An active usage already on the
        /// same project returns its last license status without a transform. An active usage on
        /// another project falls through to ProjectTransform.
        /// </summary>
        public ProjectResponse StartProject(Guid usageId, Guid projectId, ProductType productType)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<ProjectResponse>(null, () =>
                {
                    if (usageId == Guid.Empty)
                    {
                        s_logger.Error("{0}({1},{2}) - passed empty usageId", System.Reflection.MethodBase.GetCurrentMethod().Name, usageId, projectId);
                        return new ProjectResponse() { Status = new LicenseServiceStatus() { Code = -1 } };
                    }

                    if (projectId == Guid.Empty)
                    {
                        s_logger.Error("{0}({1},{2}) - passed empty projectId", System.Reflection.MethodBase.GetCurrentMethod().Name, usageId, projectId);
                        return new ProjectResponse() { Status = new LicenseServiceStatus() { Code = -1 } };
                    }

                    s_logger.Debug("StartProject ({0}, {1}, {2}) received.", usageId, projectId, productType);

                    if (LicenseManager.GetManager().IsActiveUsage(usageId) == true)
                    {
                        // When the project is unchanged, the response describes the product and
                        // last license status of the current usage, and no project switch is made.
                        if (projectId.Equals(LicenseManager.GetManager().GetUsageProjectId(usageId)))
                        {
                            SessionContext activeProduct = LicenseManager.GetManager().GetProductFromUsage(usageId);

                            if (activeProduct != null)
                            {
                                // Code carries the integer value of the licensing LicenseStatus
                                // enum, looked up by product id, feature string, version text and
                                // the session's ImsId.
                                Bentley.Licensing.LicenseManagement.LicenseStatus status = LicenseManager.GetManager().GetLastLicenseStatus(activeProduct.Product.Id, activeProduct.Product.FeatureString, activeProduct.Product.Version.ToString(), activeProduct.ImsId);

                                return new ProjectResponse() {
                                    Status = new LicenseServiceStatus() { Code = (int)status },
                                    UsageId = usageId,
                                    Product = new Product()
                                    {
                                        Id = activeProduct.Product.Id,
                                        FeatureString = activeProduct.Product.FeatureString,
                                        Version = activeProduct.Product.Version.ToString(),
                                        Name                                   = activeProduct.Product.Name
                                    }
                                };
                            }
                            else
                            {
                                s_logger.Error("{0}({1},{2}) - No product found with corresponding usageID", System.Reflection.MethodBase.GetCurrentMethod().Name, usageId, projectId);
                                return new ProjectResponse() { Status = new LicenseServiceStatus() { Code = -1 } };
                            }
                        }
                    }
                    else
                    {
                        s_logger.Error("{0}({1},{2}) - passed invalid usageId. Usage must be active", System.Reflection.MethodBase.GetCurrentMethod().Name, usageId, projectId);
                        return new ProjectResponse() { Status = new LicenseServiceStatus() { Code = -1 } };
                    }

                    // Reached only for an active usage whose project differs from projectId. The
                    // response takes its usage id and product from the returned tuple's Item1 and
                    // Item2, not from the inputs, and its Code is always Ok.
                    var result = LicenseManager.GetManager().ProjectTransform(usageId, projectId, productType.ConvertType());

                    var transformRes = new ProjectResponse()
                    {
                        Status = new LicenseServiceStatus() { Code = (int)ServiceInterface.V1.LicenseStatus.Ok },
                        UsageId = result.Item1,
                        Product = result.Item2.ConvertProduct()
                    };

                    s_logger.Debug("StartProject ({0}, {1}, {2})  = {3}.", usageId, projectId, productType, transformRes.Status);

                    return transformRes;
                });
            }
        }

        /// <summary>
        /// Unlike StartProject, this checks UsageExists instead of IsActiveUsage, and its -1
        /// responses include a Message. Passing Guid.Empty as the project to ProjectTransform is
        /// how the usage is taken out of its project.
        /// </summary>
        public ProjectResponse StopProject(Guid usageId, ProductType productType)
        {
            using (MethodTimeLogger methodTimeLogger = new MethodTimeLogger())
            {
                return MakeAPIServiceCall<ProjectResponse>(null, () =>
                {
                    if (usageId == Guid.Empty)
                    {
                        s_logger.Error("{0}({1}) - passed empty usageId", MethodBase.GetCurrentMethod().Name, usageId);
                        return new ProjectResponse() { Status = new LicenseServiceStatus() { Code = -1, Message = "Empty UsageId" } };
                    }


                    if (!LicenseManager.GetManager().UsageExists(usageId))
                    {
                        s_logger.Error("{0}({1}) - passed invalid usageId", MethodBase.GetCurrentMethod().Name, usageId);
                        return new ProjectResponse() { Status = new LicenseServiceStatus() { Code = -1, Message = "Invalid UsageId" } };
                    }

                    s_logger.Debug("StopProject ({0}, {1}) received.", usageId, productType);

                    // The same transform call as StartProject, with Guid.Empty in place of a
                    // project id.
                    var result = LicenseManager.GetManager().ProjectTransform(usageId, Guid.Empty, productType.ConvertType());

                    var transformRes = new ProjectResponse()
                    {
                        Status = new LicenseServiceStatus() { Code = (int)ServiceInterface.V1.LicenseStatus.Ok },
                        UsageId = result.Item1,
                        Product = result.Item2.ConvertProduct()
                    };

                    s_logger.Debug("StopProject ({0}, {1}) = {2}.", usageId, productType, transformRes.Status);

                    return transformRes;
                });
            }
        }
        #endregion
    }
}
