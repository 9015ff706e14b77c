/*
 * Exposes the licensing service's checkout, check-in, entitlement, feature-level, reset-mode,
 * policy and machine or user queries as a thin facade over the licensing manager. Almost every
 * public method gets the manager from LicenseManager.GetManager(), calls the matching member, and
 * returns its result through MakeAPIServiceCall or, when the manager call is awaited,
 * MakeAPIServiceCallAsync, which hands the awaited value back to the caller as a plain return
 * value. Where the manager returns LicenseManagement or usage-logging types, the result is copied
 * or converted into the V1 interface types first. StartServerHeartbeat instead resolves a handler
 * from an Autofac lifetime scope through CallHandler. The private helpers at the end track which
 * product ids were started in each session in m_productSessionList, and write one message to both
 * loggers at a matching level.
 */
using Autofac;
using Bentley.Cloud.ThickClient;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.LicenseManagement.Handlers;
using Bentley.Licensing.ServiceInterface;
using Bentley.Licensing.ServiceInterface.V1;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Common.Logging;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ILicenseService = Bentley.Licensing.ServiceInterface.V1.ILicenseService;
using Product = Bentley.Licensing.ServiceInterface.V1.Product;
using AvailableLicenseItem = Bentley.Licensing.ServiceInterface.V1.AvailableLicenseItem;
using ContractInfo = Bentley.Licensing.ServiceInterface.V1.ContractInfo;
using ContractProductInfo = Bentley.Licensing.ServiceInterface.V1.ContractProductInfo;
using Checkout = Bentley.Licensing.ServiceInterface.V1.Checkout;
using AvailableCheckoutResponse = Bentley.Licensing.ServiceInterface.V1.AvailableCheckoutResponse;
using FlsResetMode = Bentley.Licensing.ServiceInterface.V1.FlsResetMode;
using ProcessRecord = Bentley.Licensing.ServiceInterface.V1.ProcessRecord;
using ProductType = Bentley.Licensing.ServiceInterface.V1.ProductType;

namespace Bentley.Licensing.Service.License
{
    public partial class LicenseService : ILicenseService, IAPIServiceBaseContract
    {
        /// <summary>
        /// Returns the XML license string built by the manager; note that the manager takes
        /// dayCount before imsId, the reverse of this method's parameter order, so keep the two
        /// lists aligned when editing.
        /// </summary>
        public string CheckOutOnBehalfOf(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, string imsId, uint dayCount)
        {
            // The MethodTimeLogger scope encloses the whole wrapped call, so whatever it records
            // on disposal covers the full call, including the wait for the asynchronous manager
            // work.
            using (new MethodTimeLogger())
            {
                // The async lambda's awaited string is what this method returns, so the caller
                // waits here until the manager's checkout finishes.
                return this.MakeAPIServiceCallAsync(async () =>
                {
                    string xmlLicense = await LicenseManager.GetManager().CheckOutOnBehalfOf(productId, version, features, cappedPractitioner, practitionerId, dayCount, imsId);
                    return xmlLicense;
                });
            }
        }

        /// <summary>
        /// Synchronous pass-through; the list of (int, string) pairs comes back from the manager
        /// unchanged.
        /// </summary>
        public List<Tuple<int, string>> GetProductsForMultipleCheckIn(int productId, string version, string features, string policyJwt)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    return LicenseManager.GetManager().GetProductsForMultipleCheckIn(productId, version, features, policyJwt);
                }, true);
            }
        }

        /// <summary>
        /// The int from the manager is passed back as is; this layer does not interpret it.
        /// </summary>
        public int CheckInLicense(int productId, string version, string features, string policyJwt)
        {
            using (new MethodTimeLogger())
            {
                return this.MakeAPIServiceCallAsync(async () =>
                {
                    int isUpdated = await LicenseManager.GetManager().CheckInLicense(productId, version, features, policyJwt);
                    return isUpdated;
                });
            }
        }
        /// <summary>
        /// The lambda returns 0 only so that it fits the value-returning wrapper; the value is
        /// discarded and the caller gets nothing back.
        /// </summary>
        public void CheckInLicenseLocal(int productId, string version, string features, string policyJwt)
        {
            using (new MethodTimeLogger())
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().CheckInLicenseLocal(productId, version, features, policyJwt);
                    return 0;
                }, true);
            }
        }
        /// <summary>
        /// The default machinename is forwarded unchanged; this method does not interpret it, and
        /// the dummy 0 is again discarded.
        /// </summary>
        public void CheckInAllLocalLicenses(int productId, string features, string machinename = "")
        {
            using (new MethodTimeLogger())
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().CheckInAllLocalLicenses(productId, features, machinename);
                    return 0;
                }, true);
            }
        }

        /// <summary>
        /// Forwards the practitioner flag, practitioner id and policy token unchanged, and returns
        /// the manager's result string.
        /// </summary>
        public string CheckInLicenseWithFullResult(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, string policyJwt)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    return LicenseManager.GetManager().CheckInLicenseWithFullResult(productId, version, features, cappedPractitioner, practitionerId, policyJwt);
                }, true);
            }
        }

        public string SendExampleCcUsage()
        {
            using (new MethodTimeLogger())
            {
                return this.MakeAPIServiceCallAsync(() =>
                {
                    return LicenseManager.GetManager().SendExampleCcUsage();
                });
            }
        }

        /// <summary>
        /// Awaits the manager's contract data and converts it with ConvertContract, so callers only
        /// ever see the V1 ContractInfo type.
        /// </summary>
        public ContractInfo GetUserContractInformation()
        {
            using (new MethodTimeLogger())
            {
                return this.MakeAPIServiceCallAsync(async () =>
                {
                    LicenseManagement.ContractInfo info = await LicenseManager.GetManager().GetUserContractInformation();
                    return info.ConvertContract();
                });
            }
        }
        /// <summary>
        /// Maps each internal ContractProductInfo from the manager to the V1 type, one for one and
        /// in the same order; an empty manager list gives an empty result.
        /// </summary>
        public List<ContractProductInfo> GetFeatureStringProductsEntitlements()
        {
            using (new MethodTimeLogger())
            {
                return this.MakeAPIServiceCallAsync(async () =>
                {
                    List<LicenseManagement.ContractProductInfo> infos = await LicenseManager.GetManager().GetFeatureStringProductsEntitlements();
                    List<ContractProductInfo> returnedInfos = new List<ContractProductInfo>();
                    foreach(LicenseManagement.ContractProductInfo info in infos)
                    {
                        // Only these seven properties are copied, so any property added to either
                        // type is not carried across unless it is also added here.
                        returnedInfos.Add(new ContractProductInfo()
                        {
                            Id = info.Id,
                            Name = info.Name,
                            FeatureString = info.FeatureString,
                            Quantity = info.Quantity,
                            AccessKind = info.AccessKind,
                            masterProductId = info.masterProductId,
                            masterProductName = info.masterProductName
                        });
                    }
                    return returnedInfos;
                });
            }
        }
        /// <summary>
        /// Unlike the manager wrappers, this goes through CallHandler, which supplies an Autofac
        /// lifetime scope; the handler's bool result is returned directly.
        /// </summary>
        public bool StartServerHeartbeat(Guid clientApiId, Guid usageId)
        {
            using (new MethodTimeLogger())
            {
                return CallHandler((ILifetimeScope ctx) =>
                {
                    // Resolving from the supplied ctx means the handler and its dependencies come
                    // from that scope, so StartServerHeartbeatHandler must be registered in the
                    // container.
                    var handler = ctx.Resolve<StartServerHeartbeatHandler>();
                    return handler.Run(clientApiId, usageId);
                }, false);
            }
        }

        /// <summary>
        /// Copies each evaluation item from the manager into the V1 AvailableLicenseItem, in order.
        /// </summary>
        public List<AvailableLicenseItem> GetEvals()
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    List<AvailableLicenseItem> toProducts = new List<AvailableLicenseItem>();

                    List<LicenseManagement.AvailableLicenseItem> products = await LicenseManager.GetManager().GetEvals();
                    foreach (var x in products)//this cast seems to be required to get the id, name, and fs
                    {
                        // Only Name, FeatureString, Id and NumAvailable are carried over; anything
                        // else on the manager's item is dropped.
                        toProducts.Add(new AvailableLicenseItem()
                        {
                            Name = x.Name,
                            FeatureString = x.FeatureString,
                            Id = x.Id,
                            NumAvailable = x.NumAvailable
                        });
                    }
                    return toProducts;
                });
            }
        }
        /// <summary>
        /// Same mapping as GetEvals, applied to the manager's full list of available licenses.
        /// </summary>
        public List<AvailableLicenseItem> GetAllAvailableLicensesList()
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    List<AvailableLicenseItem> toProducts = new List<AvailableLicenseItem>();

                    List<LicenseManagement.AvailableLicenseItem> products = await LicenseManager.GetManager().GetAllAvailableLicensesList();
                    foreach (var x in products)//this cast seems to be required to get the id, name, and fs
                    {
                        // As above, only the four listed properties reach the caller.
                        toProducts.Add(new AvailableLicenseItem()
                        {
                            Name = x.Name,
                            FeatureString = x.FeatureString,
                            Id = x.Id,
                            NumAvailable = x.NumAvailable
                        });
                    }
                    return toProducts;
                });
            }
        }

        /// <summary>
        /// Converts each usage-logging AvailableCheckoutResponse with
        /// ConvertAvailableCheckoutResponse, keeping the manager's order.
        /// </summary>
        public List<AvailableCheckoutResponse> GetAllAvailableNonCloud()
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    List<UsageLogging.ApiContracts.Checkout.AvailableCheckoutResponse> response = await LicenseManager.GetManager().GetAllAvailableNonCloud();
                    return response.Select(checkoutResponse => checkoutResponse.ConvertAvailableCheckoutResponse()).ToList();
                });
            }
        }

        /// <summary>
        /// productId and showGui are forwarded unchanged, and the manager's string is returned.
        /// </summary>
        public string GetFeatureLevelString(int productId, bool showGui)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    return LicenseManager.GetManager().GetFeatureLevelString(productId, showGui);
                }, true);
            }
        }


        /// <summary>
        /// Void wrapper; the 0 exists only for the wrapper's return type.
        /// </summary>
        public void SetFeatureLevelString(int productId, string featureString)
        {
            using (new MethodTimeLogger())
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().SetFeatureLevelString(productId, featureString);
                    return 0;
                }, true);
            }
        }

        /// <summary>
        /// Same void pattern; only the given productId is passed to the manager.
        /// </summary>
        public void ClearDefaultFeatureString(int productId)
        {
            using (new MethodTimeLogger())
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().ClearDefaultFeatureString(productId);
                    return 0;
                }, true);
            }
        }

        /// <summary>
        /// Awaits the manager's version list and returns the same list object to the caller.
        /// </summary>
        public List<string> GetAvailableProductVersions(int productId)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    List<String> availableVersions = await LicenseManager.GetManager().GetAvailableProductVersions(productId);
                    return availableVersions;
                });
            }
        }

        /// <summary>
        /// Here imsId is a Guid, whereas CheckOutOnBehalfOf takes it as a string; the manager's
        /// result is passed back unchanged.
        /// </summary>
        public string GetLastVersionRun(int productId, string featureString, Guid imsId)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    return LicenseManager.GetManager().GetLastVersionRun(productId, featureString, imsId);
                }, true);
            }
        }

        /// <summary>
        /// Returns the manager's bool as is.
        /// </summary>
        public bool SendLogsNow()
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    return LicenseManager.GetManager().SendLogsNow();
                }, true);
            }
        }

        /// <summary>
        /// Each V1 Product is converted with ConvertProduct into a new list before it is handed to
        /// AddToRelatedProductsList; a null array would make Select throw inside the wrapper.
        /// </summary>
        public void SetRelatedProducts(Product[] products)
        {
            using (new MethodTimeLogger())
            {
                MakeAPIServiceCall(null, () =>
                {
                    LicenseManager.GetManager().AddToRelatedProductsList(products.Select(p => p.ConvertProduct()).ToList());
                    return 0;
                }, true);
            }
        }

        public void ConnectionClientAvailable(Product product, Guid usageId, Guid userId, ProcessRecord processRecord, ProductType productType)
        {
            using (new MethodTimeLogger())
            {
            }
        }

        /// <summary>
        /// filterForMachine defaults to true and is forwarded as is; each manager checkout is
        /// copied field by field into a new V1 Checkout list.
        /// </summary>
        public List<Checkout> GetCheckouts(bool filterForMachine = true)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    var list = new List<Checkout>();
                    var checkouts = LicenseManager.GetManager().GetCheckouts(filterForMachine);
                    foreach (var checkout in checkouts)
                    {
                        // These ten properties are the whole mapping, so a new checkout property
                        // must be added here to reach callers.
                        list.Add(new Checkout()
                        {
                            ImsId = checkout.ImsId,
                            ProductId = checkout.ProductId,
                            ProductName = checkout.ProductName,
                            FeatureString = checkout.FeatureString,
                            PolicyJwt = checkout.PolicyJwt,
                            Version = checkout.Version,
                            ExpirationDate = checkout.ExpirationDate,
                            Machine = checkout.Machine,
                            CappedPractitioner = checkout.CappedPractitioner,
                            PractitionerId = checkout.PractitionerId,
                        });
                    }

                    return list;
                }, true);
            }
        }

        /// <summary>
        /// This and the next few getters run without a MethodTimeLogger scope, unlike most methods
        /// in this class.
        /// </summary>
        public bool IsUserAdmin()
        {
            return MakeAPIServiceCallAsync(async () =>
            {
                return await LicenseManager.GetManager().IsUserAdmin();
            });
        }

        public bool IsServerModeEnabled()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().IsServerModeEnabled();
            }, true);
        }

        public bool IsNamedKeySystemProcess()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().IsNamedKeySystemProcess();
            }, true);
        }

        public bool HasCustomProxy()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().HasCustomProxy();
            }, true);
        }

        public bool ProxyUsesDefaultCredentials()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().ProxyUsesDefaultCredentials();
            }, true);
        }

        /// <summary>
        /// Awaits the manager's stop for the given process id and returns its bool.
        /// </summary>
        public bool StopUsageForProcess(int processId)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    var mngr = LicenseManager.GetManager();
                    // Stop usage for the selected process
                    var closed = await mngr.StopUsageForProcess(processId);
                    return closed;
                });
            }
        }

        /// <summary>
        /// Parses the file contents into a token and certificate pair, imports that policy through
        /// the manager, and returns the converted products.
        /// </summary>
        public List<Product> ImportPolicyReturnCheckouts(string checkoutFileContents)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCallAsync(async () =>
                {
                    // s_logger is passed so that the parser can log through the class logger.
                    var thePair = TokenCertPair.ParseFile(checkoutFileContents, s_logger);
                    // A parse failure yields a null list, not an empty one, so callers must check
                    // for null.
                    if(thePair == null)
                    {
                        return null;
                    }

                    var token = thePair.Token;
                    var cert = thePair.Cert;
                    var checkouts = await LicenseManager.GetManager().ImportCheckedOutPolicy(token, cert);

                    // Each imported item is converted with ConvertProduct, in the order the
                    // manager returns them.
                    return checkouts.Select(x => x.ConvertProduct()).ToList();
                });
            }
        }

        /// <summary>
        /// The native window handle is forwarded untouched to the manager.
        /// </summary>
        public void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle)
        {
            MakeAPIServiceCall(null, () =>
            {
                LicenseManager.GetManager().FeatureLevelAccessDeniedDialog(parentWindowHandle);
                return 0;
            }, true);
        }

        /// <summary>
        /// Returns the manager's string from the prompt unchanged.
        /// </summary>
        public string ShowAccessKeyNeededPrompt()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().ShowAccessKeyNeededPrompt();
            }, true);
        }

        /// <summary>
        /// retVal starts as (NotConfigured, 0) and is overwritten only inside the lambda, so if the
        /// lambda does not reach the assignment the caller gets that default.
        /// </summary>
        public (FlsResetMode, int) GetFeatureLevelSelectorResetMode()
        {
            (FlsResetMode, int) retVal = (FlsResetMode.NotConfigured, 0);

            MakeAPIServiceCall(null, () =>
            {
                var retrieved = LicenseManager.GetManager().GetFeatureLevelSelectorResetMode();
                // Item1 is converted from the manager's mode type to the V1 FlsResetMode with
                // ConvertMode, while Item2 is copied unchanged.
                retVal = (retrieved.Item1.ConvertMode(), retrieved.Item2);
                return 0;
            }, true);

            return retVal;
        }

        /// <summary>
        /// The conversion runs the other way here: the V1 mode is converted with ConvertMode before
        /// it is passed to the manager, along with the unchanged value.
        /// </summary>
        public void SetFeatureLevelSelectorResetMode(FlsResetMode flsResetMode, int value)
        {
            MakeAPIServiceCall(null, () =>
            {
                LicenseManager.GetManager().SetFeatureLevelSelectorResetMode(flsResetMode.ConvertMode(), value);
                return 0;
            }, true);
        }

        /// <summary>
        /// Forwards the lock flag; the dummy 0 is discarded.
        /// </summary>
        public void SetLockFeatureLevelSelectorResetMode(bool lockVal)
        {
            MakeAPIServiceCall(null, () =>
            {
                LicenseManager.GetManager().SetLockFeatureLevelSelectorResetMode(lockVal);
                return 0;
            }, true);
        }

        /// <summary>
        /// Same captured-default pattern as GetFeatureLevelSelectorResetMode, but the second
        /// element is an object, so the default is a boxed int 0.
        /// </summary>
        public (FlsResetMode, object) GetDefaultFeatureStringResetSetting(int productId)
        {
            (FlsResetMode, object) retVal = (FlsResetMode.NotConfigured, 0);

            MakeAPIServiceCall(null, () =>
            {
                var retrieved = LicenseManager.GetManager().GetDefaultFeatureStringResetSetting(productId);
                // Only the mode is converted; the object part is passed through exactly as the
                // manager returned it.
                retVal = (retrieved.Item1.ConvertMode(), retrieved.Item2);
                return 0;
            }, true);

            return retVal;
        }

        /// <summary>
        /// Void wrapper with no arguments; the 0 only fits the wrapper's signature.
        /// </summary>
        public void ClearFeatureLevelSelectorResetMode()
        {
            MakeAPIServiceCall(null, () =>
            {
                LicenseManager.GetManager().ClearFeatureLevelSelectorResetMode();
                return 0;
            }, true);
        }

        /// <summary>
        /// Returns the manager's locked flag as is.
        /// </summary>
        public bool GetFeatureLevelSelectorResetModeLockedStatus()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().GetFeatureLevelSelectorResetModeLockedStatus();
            }, true);
        }

        /// <summary>
        /// Void wrapper; whatever the manager deletes, this layer adds no checks.
        /// </summary>
        public void DeleteAllDefaultFeatureStrings()
        {
            MakeAPIServiceCall(null, () =>
            {
                LicenseManager.GetManager().DeleteAllDefaultFeatureStrings();
                return 0;
            }, true);
        }

        /// <summary>
        /// Returns the manager's machine name string unchanged.
        /// </summary>
        public string GetMachineName()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().GetMachineName();
            }, true);
        }

        /// <summary>
        /// userName defaults to null and is forwarded as null; this method does not substitute a
        /// value.
        /// </summary>
        public string GetUserSID(string userName = null)
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().GetUserSID(userName);
            }, true);
        }

        /// <summary>
        /// machineName defaults to null and is likewise forwarded unchanged.
        /// </summary>
        public string GetMachineSID(string machineName = null)
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().GetMachineSID(machineName);
            }, true);
        }
        public string GetUserName()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().GetUserName();
            }, true);
        }
        /// <summary>
        /// Returns the manager's bool without change.
        /// </summary>
        public bool IsRunningWindowsTerminalServer()
        {
            return MakeAPIServiceCall(null, () =>
            {
                return LicenseManager.GetManager().IsRunningWindowsTerminalServer();
            }, true);
        }
        /// <summary>
        /// Logs a trace line before it calls the manager, then returns the Guid it gets.
        /// </summary>
        public Guid GetNamedAccessKeyIMS(string accessKeyName)
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    s_logger.Trace("GetNamedAccessKeyIMS");
                    return LicenseManagement.LicenseManager.GetManager().GetNamedAccessKeyIMS(accessKeyName);
                }, true);
            }
        }

        /// <summary>
        /// Returns whatever object the manager returns; the optional arguments are forwarded with
        /// their defaults (false, default Guid, "").
        /// </summary>
        public Object GetStoredPolicy(Guid imsId, int productId, string featureString, bool searchCheckedOut = false, Guid projectId = default, string accessKeyName = "")
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    return LicenseManager.GetManager().GetStoredPolicy(imsId, productId, featureString, searchCheckedOut, projectId, accessKeyName);
                }, true);
            }
        }

        /// <summary>
        /// Returns the manager's path string unchanged.
        /// </summary>
        public string GetDatabasePath()
        {
            using (new MethodTimeLogger())
            {
                return MakeAPIServiceCall(null, () =>
                {
                    return LicenseManagement.LicenseManager.GetManager().GetDatabasePath();
                }, true);
            }
        }

        /// <summary>
        /// Records productId under session, creating that session's list on first use; a product
        /// already present is not added again, so each list keeps the order of first addition.
        /// </summary>
        private bool AddProductToSession(string session, int productId)
        {
            // Creating the list first means the indexer read below always finds an entry for this
            // session.
            if (!m_productSessionList.ContainsKey(session))
            {
                m_productSessionList[session] = new List<int>();
            }

            List<int> thelist = m_productSessionList[session];

            // The duplicate check keeps each product id at most once per session, e.g. adding 5,
            // 7, 5 to one session leaves [5, 7].
            if (!thelist.Contains(productId))
            {
                thelist.Add(productId);
            }

            // Always returns true; no path here reports failure.
            return (true);
        }

        /// <summary>
        /// An unknown session gives false rather than an error, so callers need not check the
        /// session first.
        /// </summary>
        private bool IsProductInSession(string session, int productId)
        {
            if (!m_productSessionList.ContainsKey(session))
            {
                return (false);
            }

            return (m_productSessionList[session].Contains(productId));
        }

        /// <summary>
        /// True only when productId is the final entry in the session's list, e.g. for [5, 7] it is
        /// true for 7 and false for 5; since duplicates are never re-added, starting 5 again does
        /// not make it last.
        /// </summary>
        private bool IsLastProductStartedInSession(string session, int productId)
        {
            if (!m_productSessionList.ContainsKey(session))
            {
                return (false);
            }

            // An unknown session has already returned false above, so this lookup always finds a
            // list.
            List<int> thelist = m_productSessionList[session];

            // The Contains check also guards Last(): an empty list fails it, so Last() is never
            // called on an empty list, where it would throw.
            if (thelist.Contains(productId))
            {
                // is it the last in or not?
                if (m_productSessionList[session].Last() == productId)
                {
                    return (true);
                }
            }

            // Reached for a product not in the list and for a product that is present but not
            // last.
            return (false);
        }

        /// <summary>
        /// Sends the same message to both s_logger and the Serilog quick_logger, mapping each level
        /// to its Serilog counterpart; Trace maps to Verbose, Info to Information and Warn to
        /// Warning.
        /// </summary>
        private void DoubleLog(LogLevel logLevel, String message)
        {
            // Only the six levels tested here are logged; any other LogLevel value falls through
            // every branch and neither logger receives the message.
            if (logLevel == LogLevel.Trace)
            {
                s_logger.Trace(message);
                quick_logger.Verbose(message);
            }
            else if (logLevel == LogLevel.Debug)
            {
                s_logger.Debug(message);
                quick_logger.Debug(message);
            }
            else if (logLevel == LogLevel.Info)
            {
                s_logger.Info(message);
                quick_logger.Information(message);
            }
            else if (logLevel == LogLevel.Warn)
            {
                s_logger.Warn(message);
                quick_logger.Warning(message);
            }
            else if (logLevel == LogLevel.Error)
            {
                s_logger.Error(message);
                quick_logger.Error(message);
            }
            else if (logLevel == LogLevel.Fatal)
            {
                s_logger.Fatal(message);
                quick_logger.Fatal(message);
            }
        }
    }
}
