/*
 * Runs one update session through a single shared model object. A caller starts a session, then
 * the model checks installed products against the update service, plans each returned package,
 * downloads it, installs it, and finally closes or cancels the session. Each stage method takes
 * lock(this), stores a Task in its field and returns at once. The task body first waits on the
 * earlier stage's task, so the stages run in order even when callers fire them back to back. The
 * ProductUpdateItem objects gathered during the check live in UpdatesList, which every later stage
 * walks, and their per-package events are re-raised through this model's own events.
 * CloseSessionSync waits for all stage tasks, releases the items and nulls the task fields so that
 * a new session can start.
 */
using Bentley.AppInstall;
using Bentley.QueryWindowsInstaller;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Xml;

namespace Bentley.Update.Client
{
    // Inside this namespace the name alone finds the namespace Bentley.AppInstall.
    using AppInstall = Bentley.AppInstall.AppInstall;
    /// <summary>
    /// Commands to send to the update client to control the installation process
    /// </summary>
    public partial class UpdateClientModel
    {
        #region Private members
        /// <summary>
        /// Backing field for Model. It is created on the first access, and nothing here sets it
        /// back to null, so every session in the process reuses one instance and its leftover
        /// state, such as WebProxy and DownloadFolder.
        /// </summary>
        private static UpdateClientModel sUpdateClientModel = null;
        /// <summary>
        /// Supplied by StartSession. PlanSync reads its DownloadFolder and CheckUpdatesSync writes
        /// LastCheckUpdateDate, so StartSession must run before those stages.
        /// </summary>
        ISettings m_settings;
        /// <summary>
        /// Compared by exact, case-sensitive string equality against each upgrade code the service
        /// returns. When it is present, GetProductUpdates marks every other returned package SKIP
        /// and disabled.
        /// </summary>
        static readonly string CONNECTION_CLIENT_UPGRADE_CODE = "{95926386-BC47-4F32-8BAF-BE09EE20CB34}";
        /// <summary>
        /// Non-null only while a close is running. CloseSession uses it as a guard against starting
        /// a second close, and CloseSessionSync clears it as its last step.
        /// </summary>
        Task m_closeSessionTask;
        /// <summary>
        /// Copied from CloseSession's forceClose argument before the close task starts, so anything
        /// reading it during the close sees the value passed to that call.
        /// </summary>
        internal bool ForceCloseSession = false;
        /// <summary>
        /// Set when CheckUpdates starts. A non-null value both blocks a second check and lets Plan
        /// run; only CloseSessionSync resets it.
        /// </summary>
        Task m_checkUpdatesTask;
        /// <summary>
        /// Set when Plan starts. A non-null value blocks a second plan and is required by Download
        /// and Install; only CloseSessionSync resets it.
        /// </summary>
        Task m_planTask;
        /// <summary>
        /// Set when Download starts. A non-null value blocks a second download, is required by
        /// Install and makes IsSessionWorking true until the task finishes.
        /// </summary>
        Task m_downloadTask;
        /// <summary>
        /// Static, so one lock object is shared across the whole process no matter which instance
        /// uses it.
        /// </summary>
        internal static Object m_installOnlyOnePackage = new Object();
        /// <summary>
        /// Static, so one lock object is shared across the whole process no matter which instance
        /// uses it.
        /// </summary>
        internal static Object m_downloadOnlyOnePackage = new Object();
        /// <summary>
        /// Created fresh by each Download call before its task starts. DownloadSync sets it once it
        /// has started every package download, and InstallSync blocks on it, so installing waits
        /// only for the downloads to begin, not to finish.
        /// </summary>
        ManualResetEvent m_downloadTaskInitializeComplete;
        /// <summary>
        /// Cleared by StartSession and by CancelSession. When it is true, CancelSession tries to
        /// resume the automatic update service.
        /// </summary>
        bool m_isUpdateServicePaused;
        /// <summary>
        /// Set when Install starts. A non-null value blocks a second install and makes
        /// IsSessionWorking true until the task finishes; only CloseSessionSync resets it.
        /// </summary>
        Task m_installTask;
        /// <summary>
        /// Keeps CancelSessionAsync from queuing a second cancel while one is pending.
        /// CancelSession nulls it when it finishes.
        /// </summary>
        Task m_cancelTask;
        /// <summary>
        /// App-settings key holding the path of an XML file of extra products. It is read only when
        /// the region setting matches the test value checked in ConfiguationData_CheckUpdateBegin.
        /// </summary>
        static readonly string KEY_BENTLEY_UPDATE_TEST_PACKAGES = "UpdateServiceTestPackages";
        /// <summary>
        /// App-settings key whose value, when present in test mode, replaces the live service call
        /// with a canned response.
        /// </summary>
        static readonly string KEY_BENTLEY_UPDATE_TEST_RESPONSE = "LocalUpdateResponse";
        /// <summary>
        /// Backing field for UpdatesList. It is created on the first access and emptied, not
        /// replaced, by CloseSessionSync.
        /// </summary>
        Collection<ProductUpdateItem> m_UpdatesList;
        #endregion

        #region Public Methods and Properties
        /// <summary>
        /// Ctor of UpdateClientModel
        /// </summary>
        private UpdateClientModel()
        {
            // Subscribed in the constructor, before any caller can reach the instance through
            // Model. A multicast delegate runs handlers in the order they were added, so this
            // handler runs first on every CheckUpdateBegin, and later subscribers can overwrite
            // what it sets.
            CheckUpdateBegin += new EventHandler<CheckBeginArgs>(ConfiguationData_CheckUpdateBegin);
            // Runs once, when Model first creates the instance.
            TrackStages();
        }

        /// <summary>
        /// Model to manage the Update Process
        /// </summary>
        public static UpdateClientModel Model
        {
            get
            {
                // Creates the instance lazily on first access. Every later access returns the same
                // object.
                if (sUpdateClientModel == null)
                {
                    sUpdateClientModel = new UpdateClientModel();
                }
                return sUpdateClientModel;
            }
        }

        /// <summary>
        /// Exit code of the Update Svc.
        /// </summary>
        public int ExitCode
        {
            // UpdateItem_InstallComplete sets this to the first non-zero package error it finds.
            // SessionClose handlers can overwrite it through the args copied back in
            // CloseSessionSync.
            get;
            private set;
        }

        /// <summary>
        /// Call Information of the session.
        /// </summary>
        internal CallingAgent CallingAgent
        {
            // StartSession resets this to USER_ACTION, and so does the end of PlanSync.
            // PlanUpdateBegin handlers can replace it for the rest of one plan.
            get;
            set;
        }

        /// <summary>
        /// Start time of the session
        /// </summary>
        public DateTime StartTime
        {
            // Local wall-clock time recorded by StartSession.
            get;
            private set;
        }

        /// <summary>
        /// Returns true of a restart is required at the end of the update session
        /// </summary>
        public bool IsRestartPending
        {
            // Set by UpdateItem_InstallComplete, can be changed by SessionClose handlers, and is
            // cleared only by RestartCompleted.
            get;
            private set;
        }

        /// <summary>
        /// Web proxy
        /// </summary>
        internal WebProxy WebProxy
        {
            // Taken from the first CheckUpdateBegin whose args carry a proxy. Once set, it is
            // never replaced, so later sessions keep using it.
            get;
            private set;
        }

        /// <summary>
        /// Returns true of Session is going on especially the Download or Install
        /// </summary>
        public bool IsSessionWorking
        {
            // True only while the download or install task exists and has not finished. A running
            // check or plan does not count, and after CloseSessionSync nulls the fields the answer
            // is false.
            get
            {
                if (m_downloadTask != null && ! m_downloadTask.IsCompleted)
                {
                    return true;
                }

                if (m_installTask != null && ! m_installTask.IsCompleted)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Is Session Started?
        /// </summary>
        public bool IsSessionStarted
        {
            // Set by StartSession and cleared as the last step of CloseSessionSync. CheckUpdates
            // refuses to run while it is false.
            get;
            private set;
        }

        /// <summary>
        /// Is session in the process of Cancel?
        /// </summary>
        public bool IsCancelled
        {
            // Set by CancelSession. It is cleared by StartSession, by CloseSessionSync and at the
            // start of ResumeSession.
            get;
            set;
        }

        /// <summary>
        /// Did the user cancelled the install because of error?
        /// </summary>
        public bool UserCancelledInstallation
        {
            // Set when AppInstall.Session.Start throws or returns non-zero. While it is set,
            // DownloadSync skips every package and InstallSync cancels packages instead of
            // installing them.
            get;
            internal set;
        }

        /// <summary>
        /// Path to the download folder
        /// </summary>
        public string DownloadFolder
        {
            // Chosen by PlanSync. CloseSessionSync does not clear it, so a later session's plan
            // reuses it unless a PlanUpdateBegin handler supplies its own folder.
            get;
            internal set;
        }

        #region Test client section

        /// <summary>
        /// Test-mode handler. Only when the region setting matches the test value does it inject a
        /// canned service response and extra products read from an XML file. Otherwise it leaves
        /// the args untouched.
        /// </summary>
        private void ConfiguationData_CheckUpdateBegin(object sender, CheckBeginArgs e)
        {
            // The key name is defined on UpdateServiceClient, so this handler and the service
            // client read the same setting.
            String appSetting = ConfigurationManager.AppSettings[UpdateServiceClient.KEY_BENTLEY_BDDI_REGION];
            if (appSetting == "102")
            {
                // Any non-empty value here makes GetProductUpdates parse this text instead of
                // contacting the service, and it then reports both status codes as OK.
                String localUpdateResponse = ConfigurationManager.AppSettings[KEY_BENTLEY_UPDATE_TEST_RESPONSE];
                if (!String.IsNullOrEmpty(localUpdateResponse))
                    e.ProductUpdatesResponse = localUpdateResponse;

                // The value is passed to XmlDocument.Load, which treats it as a file path or URI.
                String testServicePackages = ConfigurationManager.AppSettings[KEY_BENTLEY_UPDATE_TEST_PACKAGES];
                if (!String.IsNullOrEmpty(testServicePackages))
                {
                    try
                    {
                        XmlDocument myXmlDocument = new XmlDocument();
                        myXmlDocument.Load(testServicePackages);
                        // GetElementsByTagName matches Product elements at any depth, and each one
                        // becomes a test product.
                        foreach (var element in myXmlDocument.GetElementsByTagName("Product"))
                        {
                            TestIProduct p =  new TestIProduct(element as XmlElement);
                            // Products added here are merged with the detected ones in
                            // DetectInstalledProducts, where any whose upgrade code is already
                            // covered are dropped.
                            e.InstalledIProducts.Add(p);
                        }
                    }
                    catch (Exception er)
                    {
                        // A load or parse failure is logged, not thrown. Products added before the
                        // failure stay in the list.
                        LoggerManager.GetLogger().Error("Cannot load file {0} Error {1}", testServicePackages, Utils.PrintAllExceptions(er));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set the Calling agent to the new Calling agent.
        /// </summary>
        /// <param name="newCallingAgent">New calling agent to be assigned</param>
        /// <returns>Calling agent which was present before the method call</returns>
        public CallingAgent SetCallingAgent(CallingAgent newCallingAgent)
        {
            // Returns the previous agent so the caller can put it back after a temporary change.
            CallingAgent originalCallingAgent = CallingAgent;
            CallingAgent = newCallingAgent;
            return originalCallingAgent;
        }

        /// <summary>
        /// Starts a Update Session
        /// Once Session is started the  CheckUpates should be called
        /// </summary>
        public void StartSession(ISettings settings)
        {
            m_settings = settings;
            if (m_settings == null)
                throw new Exception("Settings parameter cannot be null");
            // The same lock(this) guards every stage method and task body, so stages never change
            // shared state at the same time.
            lock (this)
            {
                // A second StartSession during a session is logged and ignored. Only
                // CloseSessionSync clears IsSessionStarted.
                if ( IsSessionStarted )
                {
                    LoggerManager.GetLogger().Error("UpdateClientModel::StartSession Cannot be called when Session is already started and CheckUpdates is running");
                    return;
                }
                LoggerManager.GetLogger().Info("UpdateClientModel::StartSession Started");

                // Resets the per-session flags so that state left by a cancelled or failed earlier
                // session does not carry over.
                IsSessionStarted = true;
                IsCancelled = false;
                UserCancelledInstallation = false;
                m_isUpdateServicePaused = false;
                StartTime = DateTime.Now;
                CallingAgent = CallingAgent.USER_ACTION;
                LoggerManager.GetLogger().Info("SessionBegin Task Initialized.");
                // Raised while holding the lock on the caller's thread. Monitor locks are
                // re-entrant, so a handler may call CheckUpdates on the same thread without
                // blocking.
                if (SessionBegin != null)
                {
                    SessionBegin(this, new SessionBeginArgs(false, CallingAgent));
                }
                LoggerManager.GetLogger().Info("SessionBegin Task Finalized.");
            }
         }

        /// <summary>
        /// Close the Session
        /// </summary>
        /// <param name="forceClose">Force close even though it might be using COM Objects by UI</param>
        /// <param name="waitToComplete">Pass true to make it synchronous</param>
        public void CloseSession(bool forceClose = false, bool waitToComplete = false)
        {
            // Kept outside the lock so it can be waited on after the field has been cleared.
            Task closeSessionTask;
            lock (this)
            {
                // Only one close runs at a time. Because CloseSessionSync nulls the field when it
                // ends, a later call can start a new close.
                if (m_closeSessionTask != null)
                {
                    LoggerManager.GetLogger().Info("Close session is already called");
                    return;
                }

                ForceCloseSession = forceClose;
                closeSessionTask = m_closeSessionTask = new Task(CloseSessionSync);
                m_closeSessionTask.Start();
            }

            if (waitToComplete)
            {
                // Waits on the task that was just started, outside the lock. Waiting inside would
                // deadlock, because CloseSessionSync needs the same lock. The task clears the field
                // when it ends, so the local copy is waited on.
                closeSessionTask.Wait();
            }
        }

        /// <summary>
        /// Tears down a session in a fixed order. It waits for the check and plan tasks, tells
        /// every item to close, waits for the download and install tasks, and only then takes the
        /// lock to clear state. The waits happen outside the lock because those task bodies need
        /// the lock to finish.
        /// </summary>
        void CloseSessionSync()
        {
            // Waiting on a task that already finished returns at once, so it does not matter which
            // stages actually ran.
            if (m_checkUpdatesTask != null)
            {
                m_checkUpdatesTask.Wait();
            }

            if (m_planTask != null)
            {
                m_planTask.Wait();
            }

            // First make sure that ProductUpdateItems are disposed.
            List<Task> closeTaskList = new List<Task>();

            // Each item closes on its own pool task. The foreach variable is a fresh variable on
            // every iteration, so each lambda captures its own item.
            foreach (ProductUpdateItem updateItem in UpdatesList)
            {
                closeTaskList.Add(Task.Factory.StartNew(()=> { updateItem.Close(); }));
            }
            // Every item is told to close before the download and install tasks are waited on.
            // With no items, the array is empty and WaitAll returns immediately.
            Task.WaitAll(closeTaskList.ToArray());

            if (m_downloadTask != null)
            {
                m_downloadTask.Wait();
            }

            if (m_installTask != null)
                m_installTask.Wait();

            lock (this)
            {
                // Unhooks the relay handlers, so an item still held elsewhere no longer raises
                // this model's events, and clears its failed state first.
                foreach (ProductUpdateItem updateItem in UpdatesList)
                {
                    updateItem.ResetFailedState();
                    UnRegisterForProgress(updateItem);
                }
                UpdatesList.Clear();

                // SessionClose handlers can change the exit code and the restart flag through the
                // args, and both are copied back. Without a handler, both keep the values gathered
                // during install.
                if (SessionClose != null)
                {
                    var sessionCloseArgs = new SessionCloseArgs(IsRestartPending, ExitCode, CallingAgent);
                    SessionClose(this, sessionCloseArgs);
                    ExitCode = sessionCloseArgs.ExitCode;
                    IsRestartPending = sessionCloseArgs.IsRestartRequired;
                }

                // Ends the AppInstall session that Install or ResumeSession started and that
                // PlanSync filled with packages.
                AppInstall.Session.Close();
                IsCancelled = false;
                UserCancelledInstallation = false;
                // Nulling the task fields lets the next session pass the "already executed"
                // guards. IsSessionStarted is cleared last, still inside the lock.
                m_checkUpdatesTask = null;
                m_planTask = null;
                m_downloadTask = null;
                m_installTask = null;
                m_closeSessionTask = null;
                IsSessionStarted = false;
            }
        }

        /// <summary>
        /// Checks updates to see if update is required
        /// Session should have been started before calls this method
        /// </summary>
        /// 
        public void CheckUpdates()
        {
            // Queues the check on a pool task and returns immediately. A check that already
            // started or finished in this session is logged and ignored until the session closes.
            lock (this)
            {
                if (m_checkUpdatesTask != null)
                {
                    LoggerManager.GetLogger().Info("CheckUpdates is already in execution or executed");
                    return;
                }
                if (!IsSessionStarted)
                {
                    LoggerManager.GetLogger().Error("CheckUpdates (): SessionStart was never called");
                    return;
                }

                m_checkUpdatesTask = new Task(CheckUpdatesSync);
                m_checkUpdatesTask.Start();
            }
        }

        /// <summary>
        /// Builds the product list sent to the service. It starts from the detected installs unless
        /// the args ask to skip them, adds products supplied through CheckBeginArgs that are not
        /// already covered, and then drops any product a handler disables or whose type is
        /// TargetType.None.
        /// </summary>
        private ICollection<IProduct> DetectInstalledProducts(CheckBeginArgs checkUpdateBeginArgs)
        {
            // Stays empty when detection is skipped, so only the supplied products, if any, are
            // checked.
            ICollection<IProduct> installedProducts = new List<IProduct>();
            if (!checkUpdateBeginArgs.SkipInstalledProducts)
            {
                installedProducts = Utils.GetInstalledProductList();
                LoggerManager.GetLogger().Info("CheckUpdatesSync (): Obtained installed product list");
            }
            else
                LoggerManager.GetLogger().Info("CheckUpdatesSync (): Skipped Obtaining installed product list");

            if (checkUpdateBeginArgs.InstalledIProducts != null)
            {
                foreach (IProduct product in checkUpdateBeginArgs.InstalledIProducts)
                {
                    bool foundProduct = false;
                    foreach (IProduct foundIProduct in installedProducts)
                    {
                        // A supplied product is skipped when a listed upgrade code starts with its
                        // code, ignoring case. For example, listed "ABCD" with supplied "ab" is
                        // skipped, while supplied "ABCDE" is added. Added products join the list,
                        // so duplicate supplied products are also dropped.
                        if (foundIProduct.GetUpgradeCode().StartsWith(product.GetUpgradeCode(), StringComparison.CurrentCultureIgnoreCase) )
                        {
                            LoggerManager.GetLogger().Info("CheckUpdatesSync (): Skipping addition of CheckBeginArgs::ProductName={0}, CheckBeginArgs::UpgradeCode={1}, Found ProductName={2}, as Upgrade Code already added", product.GetName(), product.GetUpgradeCode(), foundIProduct.GetName());
                            foundProduct = true;
                            break;
                        }
                    }
                    if (!foundProduct)
                    {
                        LoggerManager.GetLogger().Info("CheckUpdatesSync (): Adding product with UpgradeCode={0}, Name={1}", product.GetUpgradeCode(), product.GetName());
                        installedProducts.Add(product);
                    }
                }
            }

            // Products to drop are collected first and removed afterwards, because changing a
            // collection while enumerating it with foreach throws InvalidOperationException.
            List<IProduct> readOnlyProductList = new List<IProduct>();
            foreach (IProduct product in installedProducts)
            {
                // If user disabled the product or if the program is not installed, then skip this.
                CheckProductDetectedArgs args = new CheckProductDetectedArgs(product);
                // Each product is offered to CheckProductDetected handlers, which can mark it
                // disabled through args.IsDisabled.
                if (CheckProductDetected != null)
                    CheckProductDetected(this, args);

                if (args.IsDisabled || product.GetProductType() == TargetType.None)
                {
                    LoggerManager.GetLogger().Info("CheckUpdatesSync (): Removing ProductName={0}, Because IsDisabled={1} and ProductType={2}", product.GetName(), args.IsDisabled, product.GetProductType().ToString());
                    readOnlyProductList.Add(product);
                    continue;
                }
            }

            foreach (IProduct readOnlyProduct in readOnlyProductList)
            {
                installedProducts.Remove(readOnlyProduct);
            }
            return installedProducts;
        }

        /// <summary>
        /// Sends the product list to the service, or parses the canned response, and fills
        /// completeArgs.Products, completeArgs.Updates and UpdatesList with the packages that
        /// handlers allow. Every allowed item is also subscribed for event relaying. With a null
        /// collection, nothing is requested and completeArgs keeps its initial values.
        /// </summary>
        public void GetProductUpdates(CheckBeginArgs checkUpdateBeginArgs, CheckCompleteArgs completeArgs, ICollection<IProduct> productCollection)
        {
            bool recommendedProductExist = false;
            if (productCollection != null)
            {
                LoggerManager.GetLogger().Info("CheckUpdatesSync ().GetProductUpdateItems ({0})", productCollection.Count);
                // InstalledProducts has Revision number. If two products has the same upgrade code and packageid, service will not return the second item.
                UpdateServiceResult updateServiceResult ;
                // The canned-response path sends no request, so both status codes are reported as
                // OK.
                if (!String.IsNullOrEmpty(checkUpdateBeginArgs.ProductUpdatesResponse))
                {
                    updateServiceResult = UpdateServiceClient.GetProductUpdateItems(productCollection, checkUpdateBeginArgs.ProductUpdatesResponse, m_settings);
                    completeArgs.ServiceConnectionErrorCode = HttpStatusCode.OK;
                    completeArgs.ServiceErrorCode = HttpStatusCode.OK;
                }
                else
                {
                    updateServiceResult = UpdateServiceClient.GetProductUpdateItems(productCollection, checkUpdateBeginArgs.SecurityToken, WebProxy, m_settings);
                    completeArgs.ServiceConnectionErrorCode = updateServiceResult.ServiceConnectionErrorCode;
                    completeArgs.ServiceErrorCode = updateServiceResult.ServiceErrorCode;
                }

                bool gatherResponse = true;
                // A non-OK code of either kind is copied to completeArgs and suppresses gathering,
                // even when the result still carries a list of items.
                if ( updateServiceResult.ServiceConnectionErrorCode != HttpStatusCode.OK || updateServiceResult.ServiceErrorCode != HttpStatusCode.OK)
                {
                    completeArgs.ServiceConnectionErrorCode = updateServiceResult.ServiceConnectionErrorCode;
                    completeArgs.ServiceErrorCode = updateServiceResult.ServiceErrorCode;
                    gatherResponse = false;
                }

                if (updateServiceResult.ProductUpdateItems != null)
                {
                    if (gatherResponse)
                    {
                        //If Connection Client is present, then block everything else.
                        recommendedProductExist = updateServiceResult.ProductUpdateItems.ConvertAll(p => p.UpgradeCode).Contains(CONNECTION_CLIENT_UPGRADE_CODE);
                        LoggerManager.GetLogger().Info("CheckUpdatesSync ().ResponseUpdateItems ({0})", updateServiceResult.ProductUpdateItems.Count);

                        foreach (var updateItem in updateServiceResult.ProductUpdateItems)
                        {
                            updateItem.RequestedState = RequestedState.INSTALL;
                            if (recommendedProductExist)
                            {
                                if (updateItem.UpgradeCode == CONNECTION_CLIENT_UPGRADE_CODE)
                                {
                                    updateItem.RequestedState = RequestedState.INSTALL;
                                }
                                else
                                {
                                    updateItem.RequestedState = RequestedState.SKIP;
                                    updateItem.IsEnabled = false;
                                }
                            }

                            LoggerManager.GetLogger().Info("CheckUpdatesSync ().CheckUpdatePackageDetected (UpgradeCode={0}, Category={1}, CallingAgent={2})", updateItem.UpgradeCode, updateItem.Category.ToString(), CallingAgent.ToString());
                            // new Version throws if the item's Version string cannot be parsed,
                            // which ends the loop and the check task without raising
                            // CheckUpdateComplete.
                            var updateCheckPackageDetectedArgs = new CheckUpdateDetectedArgs(updateItem.PackageId, updateItem.UpgradeCode, updateItem.Category, new Version(updateItem.Version), CallingAgent, updateItem.State);
                            if (CheckUpdatePackageDetected != null)
                                CheckUpdatePackageDetected(this, updateCheckPackageDetectedArgs);
                            // Handlers can rewrite the item's State through the args, and the
                            // value is copied back before the failed state is reset.
                            updateItem.State = updateCheckPackageDetectedArgs.State;
                            updateItem.ResetFailedState();
                            // Only allowed packages enter UpdatesList. Items marked SKIP above can
                            // still be allowed, and later stages then skip them by RequestedState.
                            if (updateCheckPackageDetectedArgs.IsPackageAllowed)
                            {
                                LoggerManager.GetLogger().Info("CheckUpdatesSync ().CheckUpdatePackageComplete (UpgradeCode={0}, Category={1}, Version={2})", updateItem.UpgradeCode, updateItem.Category.ToString(), updateItem.Version);
                                // Packages in the RECOMMENDED_PRODUCT category are reported as
                                // products, and every other category is reported as an update.
                                if (updateItem.Category == UpdateCategory.RECOMMENDED_PRODUCT)
                                {
                                    completeArgs.Products.Add(new CheckUpdatePackage(updateItem.PackageId, updateItem.Name, updateItem.Version, updateItem.State, updateItem.HelpPage));
                                }
                                else
                                {
                                    completeArgs.Updates.Add(new CheckUpdatePackage(updateItem.PackageId, updateItem.Name, updateItem.Version, updateItem.State, updateItem.HelpPage));
                                }

                                // Subscribed once, when the item is added. CloseSessionSync
                                // unsubscribes it before clearing the list.
                                UpdatesList.Add(updateItem);
                                RegisterForProgress(updateItem);
                                if (CheckUpdatePackageComplete != null)
                                    CheckUpdatePackageComplete(this, new CheckUpdateDetectCompleteArgs(updateItem.PackageId, updateItem.Category, CallingAgent));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the whole check, including the service call, while holding the lock. Plan, Download
        /// and the other stage methods block on the lock until it finishes. Handlers are told first
        /// that checking is disabled and at the end that it is enabled again.
        /// </summary>
        void CheckUpdatesSync()
        {
            lock (this)
            {
                if (CheckUpdateCapabilityChanged != null)
                    CheckUpdateCapabilityChanged(this, new CheckUpdateCapabilityArgs(false, CallingAgent));

                var checkUpdateBeginArgs = new CheckBeginArgs(CallingAgent);
                if (CheckUpdateBegin != null)
                {
                    CheckUpdateBegin(this, checkUpdateBeginArgs);
                    // A proxy that is already set is kept, even if this session's handlers supply
                    // a different one.
                    if (WebProxy == null)
                    {
                        if (checkUpdateBeginArgs.WebProxy != null)
                        {
                            WebProxy = checkUpdateBeginArgs.WebProxy;
                        }
                    }
                }

                // CloseSession only queues a close task and returns. This method carries on with
                // the check, and the close task waits on m_checkUpdatesTask, so the session
                // actually closes after the check completes.
                if (checkUpdateBeginArgs.SecurityToken == null)
                {
                    LoggerManager.GetLogger().Error("CheckUpdatesSync (): Missing security token");
                    CloseSession(false, false);
                }

                // The merged and filtered product list is what gets sent to the service.
                ICollection<IProduct> installedProducts = DetectInstalledProducts(checkUpdateBeginArgs);

                CheckCompleteArgs completeArgs = new CheckCompleteArgs(CallingAgent);
                GetProductUpdates(checkUpdateBeginArgs, completeArgs, installedProducts);
                // Recorded even when the service call failed, because it runs no matter which
                // status codes came back.
                m_settings.LastCheckUpdateDate = DateTime.Now;
                if (CheckUpdateComplete != null)
                {
                    CheckUpdateComplete(this, completeArgs);
                }
                if (CheckUpdateCapabilityChanged != null)
                    CheckUpdateCapabilityChanged(this, new CheckUpdateCapabilityArgs(true, CallingAgent));
                LoggerManager.GetLogger().Info("CheckUpdatesSync ().CheckUpdateComplete ()");
            }
        }

        /// <summary>
        /// Calculates the state of the packages given RequestedState and MachineState
        /// This has be called after the CheckUpdates.
        /// </summary>
        public void Plan()
        {
            // Plan only needs the check to have started, because PlanSync waits for it to finish.
            // A second Plan in the same session is ignored.
            lock (this)
            {
                if (m_checkUpdatesTask == null)
                {
                    LoggerManager.GetLogger().Error("Plan (): CheckUpdates was never called.");
                    return;
                }

                if (m_planTask != null)
                {
                    LoggerManager.GetLogger().Info("Plan is already in execution or executed");
                    return;
                }

                m_planTask = new Task(PlanSync);
                m_planTask.Start();
            }
        }

        /// <summary>
        /// For each package, PlanSync picks a download folder, a job name and a local file path,
        /// lets handlers adjust the file path and requested state, and registers the package with
        /// the AppInstall session.
        /// </summary>
        void PlanSync()
        {
            // Waits outside the lock, because the check task holds the lock until it is done.
            m_checkUpdatesTask.Wait();
            lock (this)
            {
                PlanBeginArgs planBeginArgs = new PlanBeginArgs(CallingAgent, DownloadFolder);

                if (PlanUpdateBegin != null)
                {
                    PlanUpdateBegin(this, planBeginArgs);
                }

                // A PlanUpdateBegin handler can change the agent for the rest of this plan. It is
                // reset at the end.
                CallingAgent = planBeginArgs.CallingAgent;

                // The folder is chosen in this order: the handler's folder when marked
                // user-defined, then a folder kept from an earlier plan, then the settings value,
                // then a fixed folder under the user profile. For example, with no handler folder,
                // no earlier folder and empty settings, the profile folder is used.
                if (planBeginArgs.UserDefinedDownloadFolder)
                {
                    DownloadFolder = planBeginArgs.DownloadFolder;
                }
                else if (String.IsNullOrEmpty(DownloadFolder))
                {
                    if (String.IsNullOrEmpty(m_settings.DownloadFolder))
                        DownloadFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "BentleyDownloads");
                    else
                        DownloadFolder = m_settings.DownloadFolder;
                }

                foreach (ProductUpdateItem updateItem in UpdatesList)
                {
                    // Raised for every item, SKIP ones included, before that item's file path is
                    // worked out.
                    if (ResolveSources != null)
                    {
                        ResolveSources(this, new ResourceSourceArgs(updateItem.PackageId, CallingAgent));
                    }

                    // Assigned only once, as a fixed prefix, the package id and an upper-case
                    // braced GUID, so an item that already has a job name keeps it.
                    if (String.IsNullOrEmpty(updateItem.DownloadJobName))
                    {
                        updateItem.DownloadJobName = "Bentley.Update." + updateItem.PackageId + "." + Guid.NewGuid().ToString("B").ToUpper();
                    }

                    // An empty or relative path is replaced by a generated path under
                    // DownloadFolder, with the returned pair joined by Path.Combine. An absolute
                    // path is kept and recorded through AppendFilePathList.
                    if (String.IsNullOrEmpty(updateItem.FilePath) || ! Path.IsPathRooted(updateItem.FilePath))
                    {
                        Tuple<string, string> downloadFilePath = Utils.GenerateLocalDownloadFilePath(DownloadFolder, updateItem.FileName);
                        updateItem.FilePath = Path.Combine(downloadFilePath.Item1, downloadFilePath.Item2);
                    }
                    else
                    {
                        Utils.AppendFilePathList(updateItem.FilePath);
                    }

                    PlanBeginPackageArgs planBeginEventArgs = new PlanBeginPackageArgs(updateItem.PackageId, updateItem.State, updateItem.MachineState, updateItem.RequestedState, CallingAgent, updateItem.FilePath, updateItem.Category);
                    if (PlanUpdatePackageBegin != null)
                    {
                        PlanUpdatePackageBegin(this, planBeginEventArgs);
                        // RequestedState is read back only when a handler exists. FilePath is
                        // always read back, and stays as it was when no handler changed it.
                        updateItem.RequestedState = planBeginEventArgs.RequestedState;
                    }
                    updateItem.FilePath = planBeginEventArgs.FilePath;
                    // Every item in UpdatesList is registered, SKIP ones included, and its
                    // command-line arguments are joined with single spaces.
                    AppInstall.Session.AddInstallPackage(updateItem.PackageId, updateItem.FilePath, String.Join(" ", updateItem.GetCommandLineArgs()), updateItem.FileHash, updateItem.LogFilePath, updateItem.FormattedLogParameter);
                    if (PlanUpdatePackageComplete != null)
                    {
                        PlanCompletePackageArgs planCompleteEvent = new PlanCompletePackageArgs(updateItem.PackageId, updateItem.RequestedState, CallingAgent);
                        PlanUpdatePackageComplete(this, planCompleteEvent);
                        updateItem.RequestedState = planCompleteEvent.RequestedState;
                    }
                }

                if (PlanUpdateComplete != null)
                {
                    PlanUpdateComplete(this, new PlanCompleteArgs(CallingAgent));
                }

                // Puts the agent back to USER_ACTION, so a change made by PlanUpdateBegin lasts
                // only for this plan.
                CallingAgent = CallingAgent.USER_ACTION;
            }
        }

        /// <summary>
        /// Downloads the asset.
        /// This has be called after the Plan
        /// </summary>
        public void Download()
        {
            // Requires Plan to have started, since DownloadSync waits for it. The reset event is
            // created inside the lock before the task starts, so an Install that follows always
            // finds it.
            lock (this)
            {
                if (m_planTask == null)
                {
                    LoggerManager.GetLogger().Error("Download (): Plant () was never called.");
                    return;
                }

                if (m_downloadTask != null)
                {
                    LoggerManager.GetLogger().Info("Download is already in execution or executed");
                    return;
                }
                m_downloadTask = new Task(DownloadSync);
                m_downloadTaskInitializeComplete = new ManualResetEvent(false);
                m_downloadTask.Start();
            }
        }

        /// <summary>
        /// Starts the download of every package that is neither SKIP nor blocked by
        /// UserCancelledInstallation. It then signals Install that initialization is done, waits
        /// for the downloads outside the lock, and raises DownloadComplete.
        /// </summary>
        void DownloadSync()
        {
            // Waits outside the lock, because PlanSync holds the lock while it runs.
            m_planTask.Wait();

            List<Task> downloadEvents = new List<Task>();
            lock (this)
            {
                Utils.CreateDirectory(DownloadFolder);

                DowndloadBeginArgs downloadBeginArgs = new DowndloadBeginArgs(CallingAgent);
                if (DownloadBegin != null)
                {
                    DownloadBegin(this, downloadBeginArgs);
                }
                foreach (ProductUpdateItem productUpdateItem in UpdatesList)
                {
                    // Once UserCancelledInstallation is set, every remaining package is skipped,
                    // so no downloads are started.
                    if (productUpdateItem.RequestedState == RequestedState.SKIP || UserCancelledInstallation)
                        continue;

                    // Download may leave DownloadTask null, and such an item is not waited on.
                    productUpdateItem.Download();
                    if (productUpdateItem.DownloadTask != null)
                    {
                        downloadEvents.Add(productUpdateItem.DownloadTask);
                    }
                }

                // Set even when no download started, so InstallSync never blocks forever on an
                // empty session.
                m_downloadTaskInitializeComplete.Set();
            }

            // Waits outside the lock, so progress and completion relays, and other stage calls,
            // can run meanwhile.
            if (downloadEvents.Count > 0)
            {
                Task.WaitAll(downloadEvents.ToArray());
            }

            if (DownloadComplete != null)
            {
                // The first argument is 0, and both counts are the number of download tasks waited
                // on, not the number of packages.
                DownloadComplete(this, new DownloadCompleteArgs(0, CallingAgent, Convert.ToUInt32(downloadEvents.Count), Convert.ToUInt32(downloadEvents.Count)));
            }
        }

        /// <summary>
        /// Installs the updates
        /// </summary>
        public void Install()
        {
            // Requires Plan and Download to have been started. It starts the AppInstall session
            // synchronously under the lock and then queues the install task. A start failure does
            // not stop the task; it sets UserCancelledInstallation, so InstallSync cancels the
            // packages instead of installing them.
            lock (this)
            {
                if (m_planTask == null)
                {
                    LoggerManager.GetLogger().Error("Install (): Plan task was never created");
                    return;
                }

                if (m_downloadTask == null)
                {
                    LoggerManager.GetLogger().Error("Install (): Download Task was never created");
                    return;
                }

                if (m_installTask != null)
                {
                    LoggerManager.GetLogger().Info("Install is already in execution or executed");
                    return;
                }

                // Download creates the event before it starts its task, so this stays null only if
                // Download never ran in a way that created it.
                if (m_downloadTaskInitializeComplete == null)
                {
                    LoggerManager.GetLogger().Error("Download task initialization is not complete yet");
                    return;
                }
                int retCode = 0;
                try
                {
                    // We don't want to run it as a service. A UI need it to display some dialogs.
                    retCode = AppInstall.Session.Start(true);
                }
                catch (Win32Exception e)
                {
                    // For a Win32Exception, ErrorCode is the exception's HRESULT, not its
                    // NativeErrorCode.
                    retCode = e.ErrorCode;
                    UserCancelledInstallation = true;
                    LoggerManager.GetLogger().Error("Session::Install (): User cancelled the installation with error {0}", e.ToString());
                }
                catch (Exception e)
                {
                    // Any other exception leaves retCode at 0 but still marks the installation as
                    // cancelled.
                    UserCancelledInstallation = true;
                    LoggerManager.GetLogger().Error("Session::Install (): Installation failed with error {0}", e.ToString());
                }

                if (retCode != 0)
                {
                    UserCancelledInstallation = true;
                    LoggerManager.GetLogger().Error("Session::Install (): Install Session failed to start with error code {0}, error message '{1}' ", retCode, AppInstall.Session.ErrorMessage);
                }

                // Queued whether or not the session started, so install events still fire and the
                // packages are cancelled.
                m_installTask = new Task(InstallSync);
                m_installTask.Start();
            }
        }

        /// <summary>
        /// Waits for the plan and for the download initialization signal, not for m_downloadTask to
        /// finish. It then installs or cancels each package that is not SKIP and raises
        /// InstallComplete once all those tasks end.
        /// </summary>
        public void InstallSync()
        {
            m_planTask.Wait();
            m_downloadTaskInitializeComplete.WaitOne();

            List<Task> installTasks = new List<Task>();

            lock (this)
            {
                if (InstallBegin != null)
                {
                    InstallBegin(this, new InstallBeginArgs(CallingAgent));
                }

                foreach (ProductUpdateItem productUpdateItem in UpdatesList)
                {
                    if (productUpdateItem.RequestedState == RequestedState.SKIP)
                        continue;

                    // With the installation marked as cancelled, each package is cancelled on its
                    // own pool task instead of being installed.
                    if (UserCancelledInstallation)
                    {
                        Task cancelTask = Task.Factory.StartNew(() => { productUpdateItem.Cancel(); });
                        installTasks.Add(cancelTask);
                    }
                    else
                    {
                        // Install may leave InstallTask null, and such an item is not waited on.
                        productUpdateItem.Install();
                        if (productUpdateItem.InstallTask != null)
                        {
                            installTasks.Add(productUpdateItem.InstallTask);
                        }
                    }
                }
            }

            // Waits outside the lock, so the per-item completion relays that update ExitCode can
            // run.
            if (installTasks.Count > 0)
            {
                Task.WaitAll(installTasks.ToArray());
            }

            if (InstallComplete != null)
            {
                // ExitCode and IsRestartPending at this point are the values gathered by
                // UpdateItem_InstallComplete.
                InstallComplete(this, new InstallCompleteArgs(ExitCode, IsRestartPending, CallingAgent));
            }
        }

        /// <summary>
        /// Cancels the Session 
        /// </summary>
        public void CancelSessionAsync()
        {
            // Queues a cancel only if none is pending. CancelSession clears m_cancelTask when it
            // finishes.
            if (m_cancelTask != null)
            {
                LoggerManager.GetLogger().Debug("CancelSessionAsync () is already called and waiting for cancellations");
                return;
            }
            m_cancelTask = new Task(CancelSession);
            m_cancelTask.Start();
        }

        /// <summary>
        /// Performs the whole cancel under the lock. It cancels every package that is not SKIP in
        /// parallel, closes the AppInstall session and raises CancelCompleted. A call made while
        /// IsCancelled is already true returns at once.
        /// </summary>
        public void CancelSession()
        {
            lock (this)
            {
                if (IsCancelled)
                {
                    return;
                }

                IsCancelled = true;
                // Clears the list of download file paths kept by Utils, which PlanSync fills
                // through AppendFilePathList and GenerateLocalDownloadFilePath.
                Utils.ClearDownloadFileList();
                if (CancelBegin != null)
                {
                    CancelBegin(this, new CancelBeginArgs());
                }
                List<Task> cancelTasks = new List<Task>();
                foreach (ProductUpdateItem productUpdatetItem in UpdatesList)
                {
                    if (productUpdatetItem.RequestedState == RequestedState.SKIP)
                        continue;

                    // These cancels run on pool threads while this thread holds the lock. Anything
                    // they call that takes lock(this) would keep WaitAll from returning.
                    Task cancelTask = Task.Factory.StartNew(() => { productUpdatetItem.Cancel(); });
                    cancelTasks.Add(cancelTask);
                }

                Task.WaitAll(cancelTasks.ToArray());
                // Resuming the automatic update service is tried only when the session recorded it
                // as paused. Whatever the result, the flag ends up false.
                if (m_isUpdateServicePaused)
                {
                    try
                    {
                        LoggerManager.GetLogger().Info("Install (): Attempting to Resume Windows Update Service");
                        long errorCode = AppInstall.ResumeAutomaticUpdateService();
                        if (errorCode == 0)
                        {
                            m_isUpdateServicePaused = true;
                        }
                        LoggerManager.GetLogger().Info("Install (): Resume Update Service resulted in {0}", errorCode);
                    }
                    catch (Exception e)
                    {
                        // Errors from the resume are logged and not rethrown, so the rest of the
                        // cancel still runs.
                        LoggerManager.GetLogger().Error("Install (): Resume Update Service failed with exception {0}", e.ToString());
                    }
                    m_isUpdateServicePaused = false;
                }

                // Closes the AppInstall session. ResumeSession starts it again.
                AppInstall.Session.Close();
                if (CancelCompleted != null)
                {
                    CancelCompleted(this, new CancelCompleteArgs());
                }

                // Clearing these lets a later CancelSessionAsync queue a new cancel and lets a
                // resumed session download and install again.
                m_cancelTask = null;
                UserCancelledInstallation = false;
            }
        }

        /// <summary>
        /// Resumes the Session
        /// </summary>
        public void ResumeSessionAsync()
        {
            // Has no guard, so each call queues another ResumeSession.
            Task cancelTask = new Task(() => { ResumeSession(); });
            cancelTask.Start();
        }
        public void ResumeSession()
        {
            // Cleared before waiting for the lock, so CancelSession calls that take the lock after
            // this point are no longer ignored.
            IsCancelled = false;
            lock (this)
            {
                int retCode = 0;
                try
                {
                    // Same start handling as Install: a failure sets UserCancelledInstallation but
                    // does not stop the items from being resumed below.
                    retCode = AppInstall.Session.Start(true);
                }
                catch (Win32Exception e)
                {
                    retCode = e.ErrorCode;
                    UserCancelledInstallation = true;
                    LoggerManager.GetLogger().Error("ResumeSession (): User cancelled the installation with error {0}", e.ToString());
                }
                catch (Exception e)
                {
                    UserCancelledInstallation = true;
                    LoggerManager.GetLogger().Error("ResumeSession (): Installation failed with error {0}", e.ToString());
                }

                if (retCode != 0)
                {
                    UserCancelledInstallation = true;
                    LoggerManager.GetLogger().Error("ResumeSession (): Install Session failed to start with error code {0}", retCode);
                }

                if (ResumeBegin != null)
                {
                    ResumeBegin(this, new EventArgs());
                }

                // Every item is resumed, SKIP ones included.
                foreach (ProductUpdateItem updateItem in UpdatesList)
                {
                    updateItem.Resume();
                }

                if (ResumeCompleted != null)
                {
                    ResumeCompleted(this, new EventArgs());
                }
            }
        }
        #region RegisterEvents section
        /// <summary>
        /// Routes each item's per-package events through this model. It is called once per item
        /// when the item is added in GetProductUpdates.
        /// </summary>
        private void RegisterForProgress(ProductUpdateItem updateItem)
        {
            updateItem.DownloadBegin += new EventHandler<DownloadBeginPackageArgs>(UpdateItem_DownloadBegin);
            updateItem.DownloadProgress += new EventHandler<DownloadPackageProgressArgs>(UpdateItem_DownloProgress);
            updateItem.DownloadComplete += new EventHandler<DownloadPackageCompleteArgs>(UpdateItem_DownloadComplete);
            updateItem.InstallBegin += new EventHandler<InstallPackageBeginArgs>(UpdateItem_InstallBegin);
            updateItem.InstallProgress += new EventHandler<InstallPackageProgressArgs>(UpdateItem_InstallProgress);
            updateItem.InstallComplete += new EventHandler<InstallPackageCompleteArgs>(UpdateItem_InstallComplete);
            updateItem.CancelBegin += new EventHandler<CancelPackageBeginArgs>(UpdateItem_CancelBegin);
            updateItem.CancelComplete += new EventHandler<CancelPackageCompleteArgs>(UpdateItem_CancelComplete);
        }

        /// <summary>
        /// Each -= removes a handler because delegates built from the same method on the same
        /// target compare equal.
        /// </summary>
        private void UnRegisterForProgress(ProductUpdateItem updateItem)
        {
            updateItem.DownloadBegin -= new EventHandler<DownloadBeginPackageArgs>(UpdateItem_DownloadBegin);
            updateItem.DownloadProgress -= new EventHandler<DownloadPackageProgressArgs>(UpdateItem_DownloProgress);
            updateItem.DownloadComplete -= new EventHandler<DownloadPackageCompleteArgs>(UpdateItem_DownloadComplete);
            updateItem.InstallBegin -= new EventHandler<InstallPackageBeginArgs>(UpdateItem_InstallBegin);
            updateItem.InstallProgress -= new EventHandler<InstallPackageProgressArgs>(UpdateItem_InstallProgress);
            updateItem.InstallComplete -= new EventHandler<InstallPackageCompleteArgs>(UpdateItem_InstallComplete);
            updateItem.CancelBegin -= new EventHandler<CancelPackageBeginArgs>(UpdateItem_CancelBegin);
            updateItem.CancelComplete -= new EventHandler<CancelPackageCompleteArgs>(UpdateItem_CancelComplete);
        }

        /// <summary>
        /// Re-raises the item's event with this model as sender and the same args object, so
        /// subscribers see the model rather than the item.
        /// </summary>
        void UpdateItem_CancelComplete(object sender, CancelPackageCompleteArgs e)
        {
            if (CancelPackageComplete != null)
            {
                CancelPackageComplete(this, e);
            }
        }

        /// <summary>
        /// Same relay pattern for the start of a package cancel.
        /// </summary>
        void UpdateItem_CancelBegin(object sender, CancelPackageBeginArgs e)
        {
            if (CancelPackageBegin != null)
            {
                CancelPackageBegin(this, e);
            }
        }

        /// <summary>
        /// Same relay pattern for the start of a package download.
        /// </summary>
        void UpdateItem_DownloadBegin(object sender, DownloadBeginPackageArgs e)
        {
            if (DownloadPackageBegin != null)
            {
                DownloadPackageBegin(this, e);
            }
        }

        /// <summary>
        /// Runs on whatever thread the item reports progress from, so subscribers may be called off
        /// the UI thread.
        /// </summary>
        void UpdateItem_DownloProgress(object sender, DownloadPackageProgressArgs e)
        {
            if (DownloadPackageProgress != null)
            {
                DownloadPackageProgress(this, e);
            }
        }

        /// <summary>
        /// Same relay pattern for the end of a package download.
        /// </summary>
        void UpdateItem_DownloadComplete(object sender, DownloadPackageCompleteArgs e)
        {
            if (DownloadPackageComplete != null)
            {
                DownloadPackageComplete(this, e);
            }
        }

        /// <summary>
        /// Same relay pattern for the start of a package install.
        /// </summary>
        void UpdateItem_InstallBegin(object sender, InstallPackageBeginArgs e)
        {
            if (InstallPackageBegin != null)
            {
                InstallPackageBegin(this, e);
            }
        }

        /// <summary>
        /// Same relay pattern for install progress.
        /// </summary>
        void UpdateItem_InstallProgress(object sender, InstallPackageProgressArgs e)
        {
            if (InstallPackageProgress != null)
            {
                InstallPackageProgress(this, e);
            }
        }

        /// <summary>
        /// Relays the completion, then recomputes the session results over the whole list each time
        /// any package finishes installing.
        /// </summary>
        void UpdateItem_InstallComplete(object sender, InstallPackageCompleteArgs e)
        {
            if (InstallPackageComplete != null)
            {
                InstallPackageComplete(this, e);
            }

            bool isRestartNeeded = false;
            // ExitCode takes the first non-zero item error in list order and then stays fixed. For
            // example, item errors 0, 5 and 7 give ExitCode 5. IsRestartPending is only ever set
            // here, never cleared.
            foreach (ProductUpdateItem item in UpdatesList)
            {
                isRestartNeeded |= item.IsRestartNeeded;
                if (ExitCode == 0 && item.ErrorCode != 0)
                {
                    ExitCode = item.ErrorCode;
                }
                // When ExitCode equals 1702, the restart flag is set as well.
                if (ExitCode == 1702)
                {
                    IsRestartPending = true;
                }
            }

            if (isRestartNeeded)
            {
                IsRestartPending = true;
            }
        }

        #endregion

        /// <summary>
        /// List of ProductUpdateItems. 
        /// This retrieves after the CheckUpdates call. 
        /// </summary>
        public Collection<ProductUpdateItem> UpdatesList
        {
            // Created on the first access, and the same collection is kept for the life of the
            // model.
            get
            {
                if (m_UpdatesList == null)
                {
                    m_UpdatesList = new Collection<ProductUpdateItem>();
                }
                return m_UpdatesList;
            }
        }


        /// <summary>
        /// Gets the ProductUpdateItem corresponding to the PackageId
        /// </summary>
        /// <param name="packageId">PackageId to retrieve</param>
        /// <returns></returns>
        public ProductUpdateItem GetProductUpdateItem(string packageId)
        {
            // Linear search with a case-sensitive ordinal string comparison. It returns the first
            // matching item, or null when none matches.
            foreach (ProductUpdateItem item in UpdatesList)
            {
                if (packageId == item.PackageId)
                {
                    return item;
                }
            }
            return null;
        }

        public void RestartCompleted()
        {
            // The only place in the shown code that clears IsRestartPending.
            IsRestartPending = false;
        }
        #region Events
        /// <summary>
        /// Notifies when SessionBegin
        /// </summary>
        public event EventHandler<SessionBeginArgs> SessionBegin;

        /// <summary>
        /// Notifies when session is about to close.
        /// </summary>
        public event EventHandler<SessionCloseArgs> SessionClose;

        /// <summary>
        /// Notifies when the state of Check Update has changed to enabled or disabled and this will change when the session is working for Download or Install
        /// </summary>
        public event EventHandler<CheckUpdateCapabilityArgs> CheckUpdateCapabilityChanged;

        /// <summary>
        /// Notifies when CheckUpdateBegin starts, during which UI can change the value of the product list 
        /// and to be sent with this request
        /// </summary>
        public event EventHandler<CheckBeginArgs> CheckUpdateBegin;

        /// <summary>
        /// Notifies when a product is detected so that the client can decide if this product is to be examined
        /// </summary>
        public event EventHandler<CheckProductDetectedArgs> CheckProductDetected;

        /// <summary>
        /// Notifies when CheckUpatePackageDetected event. This will be raised before sending further selectively chosen packages to the service
        /// so that client application has the chance to change the state to install or skip.
        /// </summary>
        public event EventHandler<CheckUpdateDetectedArgs> CheckUpdatePackageDetected;

        /// <summary>
        /// Notifies when CheckUpdatePackageComplete event.
        /// </summary>
        public event EventHandler<CheckUpdateDetectCompleteArgs> CheckUpdatePackageComplete;

        /// <summary>
        /// Notifies when CheckUpdatesComplete event.
        /// </summary>
        public event EventHandler<CheckCompleteArgs> CheckUpdateComplete;

        /// <summary>
        /// Notifies when Update Process Begins
        /// </summary>
        public event EventHandler<PlanBeginArgs> PlanUpdateBegin;

        /// <summary>
        /// Notifies when Update Process Package Begins
        /// </summary>
        public event EventHandler<PlanBeginPackageArgs> PlanUpdatePackageBegin;

        /// <summary>
        /// Notifies when Update Package Process ends
        /// </summary>
        public event EventHandler<PlanCompletePackageArgs> PlanUpdatePackageComplete;

        /// <summary>
        /// Notifies when Update Process Ends
        /// </summary>
        public event EventHandler<PlanCompleteArgs> PlanUpdateComplete;

        /// <summary>
        /// Notifies when Source for Hotfix/Updates is requested
        /// </summary>
	    public event EventHandler<ResourceSourceArgs> ResolveSources;

        /// <summary>
        /// Notifies when Download Begins
        /// </summary>
        public event EventHandler<DowndloadBeginArgs> DownloadBegin;

        /// <summary>
        /// Notifies when Downlaod started for a package
        /// </summary>
        public event EventHandler<DownloadBeginPackageArgs> DownloadPackageBegin;
        /// <summary>
        /// Notifies actual progress while downloading a package
        /// </summary>
        public event EventHandler<DownloadPackageProgressArgs> DownloadPackageProgress;
        /// <summary>
        /// Notifies the completion of downloading a package
        /// </summary>
        public event EventHandler<DownloadPackageCompleteArgs> DownloadPackageComplete;
        /// <summary>
        /// Notifies completion of downloading all the packages.
        /// </summary>
        public event EventHandler<DownloadCompleteArgs> DownloadComplete;
        /// <summary>
        /// Notifies when install begins
        /// </summary>
        public event EventHandler<InstallBeginArgs> InstallBegin;
        /// <summary>
        /// Notifies when install started for each package
        /// </summary>
        public event EventHandler<InstallPackageBeginArgs> InstallPackageBegin;
        /// <summary>
        /// Notifies the status while installing a package
        /// </summary>
        public event EventHandler<InstallPackageProgressArgs> InstallPackageProgress;
        /// <summary>
        /// Notifies the completion of installing a package
        /// </summary>
        public event EventHandler<InstallPackageCompleteArgs> InstallPackageComplete;
        /// <summary>
        /// Notifies completion of install complete event for all packages
        /// </summary>
        public event EventHandler<InstallCompleteArgs> InstallComplete;

        /// <summary>
        /// Notifies when Cancel begin
        /// </summary>
        public event EventHandler<CancelBeginArgs> CancelBegin;

        /// <summary>
        /// Notifies when Cancel completes
        /// </summary>
        public event EventHandler<CancelCompleteArgs> CancelCompleted;


        /// <summary>
        /// Notifies when Cancel (stopping) on Package begins
        /// </summary>
        public event EventHandler<CancelPackageBeginArgs> CancelPackageBegin;

        /// <summary>
        /// Notifies when Cancel (stopping) of Package completes
        /// </summary>
        public event EventHandler<CancelPackageCompleteArgs> CancelPackageComplete;

        /// <summary>
        /// Notifies when Resume Starts (Continue/Restart)
        /// </summary>
        public event EventHandler<EventArgs> ResumeBegin;

        /// <summary>
        /// Notifies when Resume is complete.
        /// </summary>
        public event EventHandler<EventArgs> ResumeCompleted;
        #endregion

        #endregion

        #region Helper methods and functions
        static String CreatePackageId()
        {
            // Returns a new GUID in braced, upper-case form, 38 characters long, such as
            // {0A1B...}.
            return Guid.NewGuid().ToString("B").ToUpper();
        }
        #endregion
    }
}
