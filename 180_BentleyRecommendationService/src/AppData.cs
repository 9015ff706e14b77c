/*
 * Provides the service's support code: per-user registry storage of the last selected project and
 * of a favorites and recents list, synchronous HTTP requests sent through a client functionality
 * interface, lazily looked-up endpoint addresses, a retry helper, and startup of two named-pipe
 * service hosts. Startup.Initialize has to run first, because it hands RequestProcess the
 * interface that every request goes through, and only then opens the hosts and starts caching.
 * RegistryAPI funnels all of its registry access through one lock. Writing the last selected
 * project also stamps it as recent, clears the recent flag past the configured count and deletes
 * entries that are no longer needed. Endpoint URLs join a looked-up base address with the path
 * names in CommonObjectNames.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Bentley.Connect.Client.API.V1;
using Bentley.Recommendation.ServiceContract1;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Bentley.Select.Shareable;
using Microsoft.Win32;

namespace Bentley.Recommendation.Service
    {
    /// <summary>
    /// Used to read and write values to and from registry.
    /// </summary>
    internal static class RegistryAPI
        {
        // Singleton value for thread locking.
        static object m_RegistryLock = new object();

        /// <summary>
        /// Initializes static members of the <see cref="RegistryAPI"/> class.
        /// </summary>
        static RegistryAPI()
            {
            try
                {
                // Field initializers run before this constructor body, so m_RegistryLock and
                // m_registryPath are already set even though m_registryPath is declared further
                // down.
                lock (m_RegistryLock)
                    {
                    // Initialize registry contents.
                    RegistryKey key = Registry.CurrentUser.OpenSubKey(m_registryPath);
                    RegistryKey versionKey = null;
                    // The default tree is created only when the root key is missing; if the root
                    // exists but its version or favorites subkeys do not, nothing is added here,
                    // and later favorites reads and writes fail and log instead.
                    if (key == null)
                        {
                        // Adding entries to registry for storing the rest of the project information.
                        key = Registry.CurrentUser.CreateSubKey(m_registryPath);
                        key.SetValue("LastSelectedProject", string.Empty, RegistryValueKind.String);
                        // Default size of the recent list, read back by ReadMostRecentlyUsedCount
                        // and used as the cut-off index in TouchProject and CleanRegistry.
                        key.SetValue("MostRecentlyUsedCount", 5, RegistryValueKind.DWord);
                        versionKey = key.CreateSubKey("V1.0");
                        versionKey.CreateSubKey("FavoritesAndRecents");
                        }
                    }
                }
            catch (Exception e)
                {
                // Any failure is logged and swallowed, so the class still loads and each later
                // call handles a missing key on its own.
                Logging.OperationError("static constructor RegistryAPI", e);
                }
            }

        /// <summary>
        /// Reads the name of the last selected project from the registry.
        /// </summary>
        /// <returns></returns>
        public static string ReadLastSelectedProject()
            {
            RegistryKey key = null;
            // Returns the empty string when the root key is missing or reading fails; it returns
            // null when the key exists but has no LastSelectedProject value, because GetValue
            // yields null and the cast keeps it.
            string name = string.Empty;
            try
                {
                lock (m_RegistryLock)
                    {
                    key = Registry.CurrentUser.OpenSubKey(m_registryPath);
                    if (key != null)
                        {
                        name = (string)key.GetValue("LastSelectedProject");
                        }
                    }
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Reading last selected project", e);
                }

            return name;
            }

        /// <summary>
        /// Writes the name of the last selected project to the registry.
        /// </summary>
        /// <param name="lastSelectedProject">The last selected project.</param>
        public static void WriteLastSelectedProject(string lastSelectedProject)
            {
            RegistryKey key = null;
            try
                {
                lock (m_RegistryLock)
                    {
                    // The second argument opens the key writable; without it SetValue throws and
                    // the catch below would only log.
                    key = Registry.CurrentUser.OpenSubKey(m_registryPath, true);
                    if (key != null)
                        {
                        // TouchProject, which follows, runs after this lock is released and takes
                        // the same lock itself, so the last-selected value and the recents list
                        // are updated in two separate locked steps.
                        key.SetValue("LastSelectedProject", lastSelectedProject);
                        }
                    }

                // Maintain the list of the MRU projects.
                TouchProject(lastSelectedProject);
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Writing last selected project", e);
                }
            }

        /// <summary>
        /// Reads the most recently used project count from the registry.
        /// </summary>
        /// <returns></returns>
        public static int ReadMostRecentlyUsedCount()
            {
            RegistryKey key = null;
            // Returns 0 when the key is missing or the value is absent or not a DWORD: the cast
            // then throws and the catch leaves mru at 0.
            int mru = 0;
            try
                {
                lock (m_RegistryLock)
                    {
                    key = Registry.CurrentUser.OpenSubKey(m_registryPath);
                    if (key != null)
                        {
                        // Reading with a null value would cast null to int and throw, which is why
                        // callers see 0 rather than an exception.
                        mru = (int)key.GetValue("MostRecentlyUsedCount");
                        }
                    }
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Reading project MRU count", e);
                }

            return mru;
            }

        /// <summary>
        /// Writes the most recently used project count to the registry.
        /// </summary>
        /// <param name="countMRU">The count of MRU projects.</param>
        public static void WriteMostRecentlyUsedCount(int countMRU)
            {
            RegistryKey key = null;
            try
                {
                lock (m_RegistryLock)
                    {
                    // No range check is made here; the stored count is later used directly as an
                    // index into the date-sorted project list.
                    key = Registry.CurrentUser.OpenSubKey(m_registryPath, true);
                    if (key != null)
                        {
                        key.SetValue("MostRecentlyUsedCount", countMRU);
                        }
                    }
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Writing project MRU count", e);
                }
            }

        static string m_registryPath = @"Software\Bentley\RecommendationService";       // Registry path for the recommendation service.
        /// <summary>
        /// Starts with a backslash so that plain concatenation with m_registryPath gives the full
        /// favorites subkey path.
        /// </summary>
        static string m_FavAndRecPath = @"\V1.0\FavoritesAndRecents";                   // Registry path to Favorites and Recent values.

        /// <summary>
        /// Reads Favorites and Recent projects from the registry.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<Guid, RegistryProject> ReadFavoritesAndRecentProjects()
            {
            RegistryKey root = null;
            RegistryKey project = null;
            // Keyed by project GUID; subkey names are unique, so Add never meets a duplicate here.
            Dictionary<Guid, RegistryProject> projects = new Dictionary<Guid, RegistryProject>();
            RegistryProject registryProject;
            string[] projectGUIDs = null;
            Guid projectGUID;

            try
                {
                lock (m_RegistryLock)
                    {
                    // A missing subkey leaves root null, and GetSubKeyNames then throws into the
                    // catch, so an empty dictionary is returned.
                    root = Registry.CurrentUser.OpenSubKey(m_registryPath + m_FavAndRecPath);
                    projectGUIDs = root.GetSubKeyNames();
                    // Gather all projects.
                    foreach (string guid in projectGUIDs)
                        {
                        // OK for project to be null.
                        project = root.OpenSubKey(guid);
                        if (project != null)
                            {
                            // A subkey name that is not a GUID makes this throw; the catch then
                            // returns only the projects added before it.
                            projectGUID = new Guid(guid);
                            // DateAccessed is stored as a QWORD and both flags as DWORDs; a
                            // missing value makes its cast throw and ends the loop through the
                            // catch.
                            registryProject = new RegistryProject
                                (
                                projectGUID,
                                (Int64)project.GetValue("DateAccessed"),
                                Convert.ToBoolean((Int32)project.GetValue("IsFavorite")),
                                Convert.ToBoolean((Int32)project.GetValue("IsRecent"))
                                );

                            projects.Add(projectGUID, registryProject);
                            }
                        }
                    }
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Reading Favorites and Recent projects", e);
                }

            // May be partial after a logged failure part way through the loop; callers get no sign
            // of that.
            return projects;
            }

        /// <summary>
        /// Writes Favorites and Recent projects to the registry.
        /// </summary>
        /// <param name="projects">Project list from drop downs and select project window.</param>
        public static void WriteFavoritesAndRecentProjects(List<RegistryProject> projects)
            {
            RegistryKey root = null;
            RegistryKey project = null;

            try
                {
                lock (m_RegistryLock)
                    {
                    // Opened writable because entries may be created and flags changed; projects
                    // absent from the list are left untouched.
                    root = Registry.CurrentUser.OpenSubKey(m_registryPath + m_FavAndRecPath, true);
                    foreach (RegistryProject proj in projects)
                        {
                        // OK if project registry entry does not exist.
                        project = root.OpenSubKey(proj.ProjectGUID.ToString(), true);
                        // Only IsFavorite comes from the caller; an existing entry keeps its
                        // DateAccessed and IsRecent values.
                        if (project == null)
                            {
                            // Not there so create it.
                            project = root.CreateSubKey(proj.ProjectGUID.ToString());
                            // New entries get a zero access time, so they sort last in
                            // TouchProject and are the first candidates for deletion unless they
                            // are favorites.
                            project.SetValue("DateAccessed", 0, RegistryValueKind.QWord);
                            project.SetValue("IsRecent", 0, RegistryValueKind.DWord);
                            }

                        project.SetValue("IsFavorite", proj.IsFavorite ? 1 : 0, RegistryValueKind.DWord);
                        }
                    }
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Writing Favorites and Recent projects", e);
                }
            }

        /// <summary>
        /// Touches the project.
        /// </summary>
        /// <param name="selectedProjectGUID">The last selected project.</param>
        static void TouchProject(string selectedProjectGUID)
            {
            int countMRU = 0;
            string[] projectGUIDs = null;
            RegistryKey root = null;
            RegistryKey project = null;
            List<RegistryProject> projects = new List<RegistryProject>();
            RegistryProject registryProject = null;

            try
                {
                lock (m_RegistryLock)
                    {
                    // Everything that follows happens under one lock; ReadMostRecentlyUsedCount
                    // locks again, which a Monitor lock allows on the same thread.
                    root = Registry.CurrentUser.OpenSubKey(m_registryPath + m_FavAndRecPath, true);

                    // Get the selected project. Create if it does not exist.
                    project = root.OpenSubKey(selectedProjectGUID, true);
                    if (project == null)
                        {
                        // A project seen for the first time gets IsFavorite 0; its access time and
                        // recent flag are set just below for new and existing entries alike.
                        project = root.CreateSubKey(selectedProjectGUID);
                        // The access time that follows is DateTime.Now.Ticks, local time in
                        // 100-nanosecond units, so the touched project always has the largest
                        // value and sorts first.
                        project.SetValue("IsFavorite", 0, RegistryValueKind.DWord);
                        }

                    // Set it as the most recently accessed project.
                    project.SetValue("DateAccessed", DateTime.Now.Ticks, RegistryValueKind.QWord);

                    // Set it as a Recent project. The flags we are using are a bit redundant. 
                    // No controls for removing a project from MRU list.
                    project.SetValue("IsRecent", 1, RegistryValueKind.DWord);

                    // Gather all projects.
                    projectGUIDs = root.GetSubKeyNames();

                    // Populate the registry project objects.
                    foreach (string guid in projectGUIDs)
                        {
                        // Each entry is reopened read-only, which is enough to read the three
                        // values; a missing value throws and ends the whole touch through the
                        // catch.
                        project = root.OpenSubKey(guid);
                        registryProject = new RegistryProject
                            (
                            new Guid(guid),
                            (Int64)project.GetValue("DateAccessed"),
                            Convert.ToBoolean((Int32)project.GetValue("IsFavorite")),
                            Convert.ToBoolean((Int32)project.GetValue("IsRecent"))
                            );

                        projects.Add(registryProject);
                        }

                    // Newest first: index 0 is the project just touched and index N is the (N+1)th
                    // most recent.
                    projects = projects.OrderByDescending(o => o.DateAccessed).ToList();

                    // Make sure the count of projects flagged as most recent is equal to mru value.
                    countMRU = ReadMostRecentlyUsedCount();
                    // Only the one entry at index countMRU loses its recent flag. With a count of
                    // 5 and 7 projects, the sixth most recent is cleared on disk and in the list,
                    // and CleanRegistry can then delete it unless it is a favorite.
                    if (projects.Count > countMRU)
                        {
                        project = root.OpenSubKey(projects[countMRU].ProjectGUID.ToString(), true);
                        project.SetValue("IsRecent", 0, RegistryValueKind.DWord);
                        projects[countMRU].IsRecent = false;
                        }
                    }

                // Receives the sorted list with the updated flag, so the indices it checks match
                // the order used here.
                CleanRegistry(projects);
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Touching last accessed project.", e);
                }
            }

        /// <summary>
        /// Cleans the registry.
        /// </summary>
        /// <param name="projects">The projects.</param>
        static void CleanRegistry(List<RegistryProject> projects)
            {
            RegistryKey root = null;
            int count;

            try
                {
                lock (m_RegistryLock)
                    {
                    root = Registry.CurrentUser.OpenSubKey(m_registryPath + m_FavAndRecPath, true);
                    // Starts at the recent count, so the first count entries of the newest-first
                    // list are always kept; for example with 5 and 7 projects only indices 5 and 6
                    // are checked.
                    for (count = ReadMostRecentlyUsedCount(); count < projects.Count; count++)
                        {
                        // Favorites are kept at any position, and so is an entry still flagged
                        // recent even when it lies past the cut-off.
                        if (!projects[count].IsFavorite && !projects[count].IsRecent)
                            {
                            // Deletes the project's subkey, which has values and no subkeys of its
                            // own; the list object is not updated.
                            root.DeleteSubKey(projects[count].ProjectGUID.ToString());
                            }
                        }
                    }
                }
            catch (Exception e)
                {
                Logging.OperationError("REGISTRY: Cleaning registry", e);
                }
            }
        }

    /// <summary>
    /// Converts method strings into HttpRequestMessage objects, adds culture and product headers,
    /// and hands them to the stored client interface, returning the response body as a string.
    /// </summary>
    public static class RequestProcess
        {
        /// <summary>
        /// Null until Startup.Initialize sets it; any request before that throws a
        /// NullReferenceException at ProcessRequest.
        /// </summary>
        static Bentley.Connect.Client.Extensibility.Contracts.IExposedBentleyClientFunctionality s_bentleyClientFunctionality = null;

        public static void SetBentleyClientFunctionalityInterface(Bentley.Connect.Client.Extensibility.Contracts.IExposedBentleyClientFunctionality bentleyClientFunctionality)
            {
            s_bentleyClientFunctionality = bentleyClientFunctionality;
            }

        public static string ExecuteRequestForStringReturn(string httpMethod, string url)
            {
            // A null culture and a product ID of -1 are the defaults that all shorter overloads
            // pass to the four-argument form.
            string selectRequestCultureNameString = null;           // use default CULTURE Connect Message Service
            int productID = -1;
            return ExecuteRequestForStringReturn(productID, selectRequestCultureNameString, httpMethod, url);
            }

        /// <param name="cultureName"> given in the header to identify localization needs</param>
        /// <param name="httpMethod">The http method.</param>
        /// <param name="url">The URL.</param>
        public static string ExecuteRequestForStringReturn(string cultureName, string httpMethod, string url)
            {
            int productID = -1;
            // Sends "-1" in the product header, the same default as the first overload.
            return ExecuteRequestForStringReturn(productID, cultureName, httpMethod, url); ;
            }

        /// <param name="productID"> given in the header to identify localization needs</param>
        /// <param name="httpMethod">The http method.</param>
        /// <param name="url">The URL.</param>
        public static string ExecuteRequestForStringReturn(int productID, string httpMethod, string url)
            {
            string cultureName = null;           // use default CULTURE Connect Message Service
            return ExecuteRequestForStringReturn(productID, cultureName, httpMethod, url);
            }

        /// <param name="productID"> given in the header to identify localization needs</param>
        /// <param name="cultureName"> given in the header to identify localization needs</param>
        /// <param name="httpMethod">The http method.</param>
        /// <param name="url">The URL.</param>
        public static string ExecuteRequestForStringReturn(int productID, string cultureName, string httpMethod, string url)
            {
            // Every public overload ends here; a null body becomes an exception, so callers never
            // receive null.
            string result = ExecuteRequest(productID, cultureName, httpMethod, url);
            if (null == result)
                {
                throw new Exception("Null string returned from the web service");
                }

            return result;
            }

        static string ExecuteRequest(int productID, string cultureName, string httpMethod, string url)
            {
            System.Net.Http.HttpMethod requestType;
            // Matching is case-sensitive and covers the four HttpMethods constants; for example
            // "get" or "PATCH" throws InvalidOperationException before any request is built.
            switch (httpMethod)
                {
                case "GET":
                    requestType = System.Net.Http.HttpMethod.Get;
                    break;
                case "DELETE":
                    requestType = System.Net.Http.HttpMethod.Delete;
                    break;
                case "PUT":
                    requestType = System.Net.Http.HttpMethod.Put;
                    break;
                case "POST":
                    requestType = System.Net.Http.HttpMethod.Post;
                    break;
                default:
                    string exceptionText = string.Format("Unsupported HTTP operation \"{0}\"", httpMethod);
                    throw new InvalidOperationException(exceptionText);
                }

            return ExecuteRequest(requestType, productID, cultureName, url);
            }

        /// <summary>
        /// Also reachable directly from inside the assembly with an HttpMethod, which skips the
        /// string switch.
        /// </summary>
        internal static string ExecuteRequest(System.Net.Http.HttpMethod requestType, int productID, string cultureName, string url)
            {
            System.Net.Http.HttpRequestMessage req = new System.Net.Http.HttpRequestMessage(requestType, url);

            // Headers are added before sending; the culture goes under Accept-Language and the
            // product ID under the Product header.
            AddCultureHeader(req, cultureName);
            AddProductHeader(req, productID);
            return GetResponseString(req);
            }

        static void AddCultureHeader(System.Net.Http.HttpRequestMessage request, string cultureName)
            {
            request.Headers.Add(HeaderKeys.Culture, cultureName);
            }

        static void AddProductHeader(System.Net.Http.HttpRequestMessage request, int productId)
            {
            // The integer is sent in decimal text, for example 42 becomes "42".
            request.Headers.Add(HeaderKeys.ProductId, productId.ToString());
            }

        static string GetResponseString(System.Net.Http.HttpRequestMessage req)
            {
            // Timing starts before the call and ends with TimedOut or Finished below.
            LogDuration duration = new LogDuration(req.ToString());

            // This call blocks until the response message comes back; only reading its body is
            // bounded by the timeout below.
            System.Net.Http.HttpResponseMessage result = s_bentleyClientFunctionality.ProcessRequest(req);

            var readTask = result.Content.ReadAsStringAsync();

            // Give time for the request to complete
            bool timedout = readTask.Wait(ConnectApi.StandardMillisecondTimeout);

            // Task.Wait returns false when the timeout passes, so this branch is the timeout case
            // even though the variable is named the other way round.
            if (!timedout)
                {
                duration.TimedOut();
                string exceptionText = string.Format("Http Request \"{0}\" did not complete in {1} milliseconds", req, ConnectApi.StandardMillisecondTimeout);
                throw new System.TimeoutException(exceptionText);
                }
            duration.Finished();

            // The read has finished by this point, so Result returns the body without blocking
            // again.
            return readTask.Result;
            }
        }

    /// <summary>
    /// Looks up the service, portal and gateway base addresses on first use and caches each one for
    /// later calls.
    /// </summary>
    internal static class CONNECTAccess
        {
        static string s_baseEndpointAddress;
        internal static string BaseEndpointAddress
            {
            get
                {
                // Looked up on first access and cached; a null lookup result is tried again on the
                // next access. The check is not locked, so two threads may both do the lookup.
                if (s_baseEndpointAddress == null)
                    {
                    s_baseEndpointAddress = GetBuddiUrl("RecommendationServiceUrl");
                    }

                return s_baseEndpointAddress;
                }
            }

        static string s_connectPortalRegAddress = null;
        internal static string ConnectPortalRegAddress
            {
            get
                {
                if (s_connectPortalRegAddress == null)
                    {
                    s_connectPortalRegAddress = GetBuddiUrl("ConnectPortalRegisterProject");
                    }

                return s_connectPortalRegAddress;
                }
            }

        static string s_connectGatewayAddress = null;
        /// <summary>
        /// The key carries a fixed version suffix, so the gateway address is pinned to that version
        /// rather than the latest one.
        /// </summary>
        internal static string ConnectGatewayAddress
            {
            get
                {
                if (s_connectGatewayAddress == null)
                    {
                    // if we don't specify a version here, we'll get the latest released integrated version (from the CONNECTAdmin tool)
                    s_connectGatewayAddress = GetBuddiUrl("ConnectGatewayUrl.20");
                    }

                return s_connectGatewayAddress;
                }
            }

        static string GetBuddiUrl(string key)
            {
            LogDuration duration = new LogDuration("ConnectClientAPI.GetBuddiUrl");

            // The lookup runs through ConnectApi.DoWithApi, and its result is returned exactly as
            // given, null included.
            string result = ConnectApi.DoWithApi(connectApi =>
            {
                return connectApi.GetBuddiUrl(key);
            });

            duration.Finished();

            return result;
            }

        public static string RecommendationServiceEndPoint(string api, string queryString)
            {
            if (queryString == null)
                {
                // With no query, the URL is base, slash, "api/v1/", the api name and a trailing
                // slash; for example api "Industry" gives "<base>/api/v1/Industry/".
                return BaseEndpointAddress + "/" + CommonObjectNames.BaseApiSignature + api + "/";
                }

            // With a query, the trailing slash is trimmed before the question mark; for example
            // "Industry" with "a=1" gives "<base>/api/v1/Industry?a=1".
            return RecommendationServiceEndPoint(api, null).TrimEnd('/') + "?" + queryString;
            }

        public static string ConnectPortalEndPoint()
            {
            return CONNECTAccess.ConnectPortalRegAddress;
            }

        public static string ConnectGatewayEndPoint()
            {
            return CONNECTAccess.ConnectGatewayAddress;
            }
        }

    /// <summary>
    /// Repeats a delegate until it succeeds or the allowed number of tries is used up.
    /// </summary>
    public static class Retry
        {
        public static void Run(Action action, int maxTries, Action<System.Exception> afterException=null)
            {
            // With maxTries of 0 or less the action never runs and no exception is raised.
            for (int attempt = 0; attempt < maxTries; attempt++)
                {
                try
                    {
                    action();
                    }
                catch (Exception ex)
                    {
                    // The callback sees every failure, the last one included, before it is
                    // rethrown.
                    if(afterException != null)
                        {
                        afterException(ex);
                        }
                    // For example, with maxTries 3, failures on attempts 0 and 1 retry at once
                    // with no delay, and a failure on attempt 2 is rethrown.
                    bool lastAttempt = (attempt == maxTries - 1);
                    if (lastAttempt)
                        {
                        // A bare throw rethrows the original exception and keeps its stack trace.
                        throw;
                        }
                    continue;
                    }
                // Reached only after a success, ending the loop early.
                break;
                }
            }

        public static T Run<T>(Func<T> func, int maxTries, Action<System.Exception> afterException=null)
            {
            T retVal = default(T);
            // The closure stores the value from the successful call; if nothing runs because
            // maxTries is 0 or less, default(T) is returned.
            Action action = () =>
            {
                retVal = func();
            };
            Retry.Run(action, maxTries, afterException);
            return retVal;
            }
        }


    public static partial class Startup
        {
        /// <summary>
        /// Current hosts; each is replaced whenever its fault handler restarts it.
        /// </summary>
        static System.ServiceModel.ServiceHost s_Contract1ServiceHost = null;
        static System.ServiceModel.ServiceHost s_Contract1BServiceHost = null;

        /// <summary>
        /// Re-entry guards, one per host. A single fault can raise the event on both the host and
        /// its listener, and the restart would otherwise run twice.
        /// </summary>
        static volatile bool s_inContract1ServiceRestart = false;
        static volatile bool s_inContract1BServiceRestart = false;

        public static void Initialize(Bentley.Connect.Client.Extensibility.Contracts.IExposedBentleyClientFunctionality bentleyClientFunctionality)
            {
            Logging.Debug("Recommendation Service Initialization Starting");
            
            // The trust level is only logged; startup goes on either way.
            if(AppDomain.CurrentDomain.IsFullyTrusted)
                {
                Logging.Debug("Recommendation Service running under full trust (IsFullyTrusted == true)");
                }
            else
                {
                Logging.Error("Recommendation Service running under partial trust (IsFullyTrusted == false)");
                }

            // Set before the hosts open so that incoming calls can already send web requests.
            RequestProcess.SetBentleyClientFunctionalityInterface(bentleyClientFunctionality);

            StartContract1Service();
            StartContract1BService();
            Logging.Info("Recommendation Service Started");
            // Caching starts last, after both pipe endpoints are listening.
            StartupCaching.StartCaching();
            }

        /// <summary>
        /// Starts the contract service and begins listening for requests.
        /// </summary>
        static void StartContract1Service()
            {
            // We don't really need a bindingConfiguration passed, but here it is if you want to use it!
            const string bindingConfiguration = "";

            // address to use to communicate with service. The configuration tool will be using this name as well.
            const string fullAddress = @"net.pipe://localhost/Bentley.Recommendation.ServiceContract1.IServiceContract";
            // The service listens at this base address only.
            Uri[] addresses = new Uri[] { new Uri(fullAddress) };

            // Create the implementation of the interface
            Contract1Service serviceImplementation = new Contract1Service();

            // Cache service types
            Type contract = typeof(ServiceContract1.IServiceContract);

            // Hosting an instance rather than a type means every call on this host goes to that
            // one object.
            s_Contract1ServiceHost = new System.ServiceModel.ServiceHost(serviceImplementation, addresses);


            // Named pipes without transport security; open, close and send timeouts are one minute
            // each.
            System.ServiceModel.NetNamedPipeBinding bindingObject = new System.ServiceModel.NetNamedPipeBinding(System.ServiceModel.NetNamedPipeSecurityMode.None);
            bindingObject.CloseTimeout = new TimeSpan(0, 1, 0);
            bindingObject.OpenTimeout = new TimeSpan(0, 1, 0);
            // Idle connections are never closed by the receive timeout.
            bindingObject.ReceiveTimeout = TimeSpan.MaxValue;
            bindingObject.SendTimeout = new TimeSpan(0, 1, 0);
            bindingObject.MaxConnections = 50;
            // 10485760 bytes is 10 × 1024 × 1024, a 10 MiB cap per incoming message.
            bindingObject.MaxReceivedMessageSize = 10485760;

            // An empty address is relative to the base address, so the endpoint listens at
            // fullAddress itself.
            s_Contract1ServiceHost.AddServiceEndpoint(contract, bindingObject, bindingConfiguration);

            // Subscribed before Open so that a fault while opening also triggers a restart.
            s_Contract1ServiceHost.Faulted += Contract1ServiceFaulted;

            // Start Listening    
            s_Contract1ServiceHost.Open();

            // Register an event handler with the channel dispatchers
            // this allows us to respond when the client faults the connection
            // as well as any other channel issue (maxPendingAccepts, dropped connections)
            foreach (System.ServiceModel.Dispatcher.ChannelDispatcher dispatcher in s_Contract1ServiceHost.ChannelDispatchers)
                {
                // Listener faults call the same handler, so a failed channel also restarts the
                // whole host.
                dispatcher.Listener.Faulted += Contract1ServiceFaulted;
                }
            }

        /// <summary>
        /// Responds to a contract service faulting by restarting the service.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        static void Contract1ServiceFaulted(object sender, EventArgs eventArgs)
            {
            // Only the first fault during a restart acts; later ones are dropped until the flag is
            // cleared.
            if (!s_inContract1ServiceRestart)
                {
                s_inContract1ServiceRestart = true;
                try
                    {
                    Logging.Error("Contract1Service Faulted - Restarting");

                    // Abort rather than Close, because a faulted host cannot close normally;
                    // StartContract1Service then builds a new host and subscribes its handlers
                    // again.
                    s_Contract1ServiceHost.Abort();
                    s_Contract1ServiceHost = null;
                    StartContract1Service();

                    s_inContract1ServiceRestart = false;
                    }
                catch (Exception e)
                    {
                    Logging.OperationError("restart Contract1Service", e);
                    }
                // Cleared even when the restart throws, so a later fault can try once more.
                s_inContract1ServiceRestart = false;
                }
            }

        /// <summary>
        /// Starts the contract1 b service and begins listening for requests.
        /// </summary>
        static void StartContract1BService()
            {
            // We don't really need a bindingConfiguration passed, but here it is if you want to use it!
            const string bindingConfiguration = "";

            // address to use to communicate with service. The configuration tool will be using this name as well.
            const string fullAddress = @"net.pipe://localhost/Bentley.Recommendation.ServiceContract1B.IServiceContract";
            Uri[] addresses = new Uri[] { new Uri(fullAddress) };

            // Create the implementation of the interface
            Contract1BService serviceImplementation = new Contract1BService();

            // Cache service types
            Type contract = typeof(ServiceContract1B.IServiceContract);

            // Built the same way as the Contract1 host, with its own address, contract and
            // instance.
            s_Contract1BServiceHost = new System.ServiceModel.ServiceHost(serviceImplementation, addresses);

            System.ServiceModel.NetNamedPipeBinding bindingObject = new System.ServiceModel.NetNamedPipeBinding(System.ServiceModel.NetNamedPipeSecurityMode.None);
            bindingObject.CloseTimeout = new TimeSpan(0, 1, 0);
            bindingObject.OpenTimeout = new TimeSpan(0, 1, 0);
            bindingObject.ReceiveTimeout = TimeSpan.MaxValue;
            bindingObject.SendTimeout = new TimeSpan(0, 1, 0);
            bindingObject.MaxConnections = 50;
            bindingObject.MaxReceivedMessageSize = 10485760;

            s_Contract1BServiceHost.AddServiceEndpoint(contract, bindingObject, bindingConfiguration);

            s_Contract1BServiceHost.Faulted += Contract1BServiceFaulted;

            // Start Listening    
            s_Contract1BServiceHost.Open();

            // Register an event handler with the channel dispatchers
            // this allows us to respond when the client faults the connection
            // as well as any other channel issue (maxPendingAccepts, dropped connections)
            foreach (System.ServiceModel.Dispatcher.ChannelDispatcher dispatcher in s_Contract1BServiceHost.ChannelDispatchers)
                {
                dispatcher.Listener.Faulted += Contract1BServiceFaulted;
                }
            }
        /// <summary>
        /// Follows the same guarded abort-and-restart pattern as Contract1ServiceFaulted, using its
        /// own flag and host.
        /// </summary>
        static void Contract1BServiceFaulted(object sender, EventArgs eventArgs)
            {
            if (!s_inContract1BServiceRestart)
                {
                s_inContract1BServiceRestart = true;
                try
                    {
                    Logging.Error("Contract1BService Faulted - Restarting");

                    s_Contract1BServiceHost.Abort();
                    s_Contract1BServiceHost = null;
                    StartContract1BService();

                    s_inContract1BServiceRestart = false;
                    }
                catch (Exception e)
                    {
                    Logging.OperationError("restart Contract1BService", e);
                    }
                s_inContract1BServiceRestart = false;
                }
            }
        }

    /// <summary>
    /// Path segments and query names used to build service URLs; BaseApiSignature is inserted by
    /// RecommendationServiceEndPoint.
    /// </summary>
    internal static class CommonObjectNames
        {
        internal const string BaseApiSignature = "api/v1/";
        internal const string Industry = "Industry";
        internal const string IndustryAsset = "IndustryAssets";
        internal const string Asset = "Asset";
        internal const string Role = "Role";
        internal const string Recommendation = "Recommendation";
        internal const string Product = "Product";
        internal const string ProductId = "ProductId";
        internal const string MaxProductCount = "maxProductCount";
        internal const string MinMatchRequirement = "maxMatchRequirement";
        internal const string Modified = "Modified";
        internal const string SupportedCultures = "SupportedCultures";
        }

    internal static class HeaderKeys
        {
        /// <summary>
        /// Accept-Language is the standard HTTP header for the preferred language.
        /// </summary>
        internal const string Culture = "Accept-Language";
        internal const string ProductId = "Product";
        }

    /// <summary>
    /// These strings match the cases accepted by RequestProcess.ExecuteRequest; any other value is
    /// rejected there.
    /// </summary>
    internal static class HttpMethods
        {
        internal const string GET = "GET";
        internal const string PUT = "PUT";
        internal const string POST = "POST";
        internal const string DELETE = "DELETE";
        }
    }
