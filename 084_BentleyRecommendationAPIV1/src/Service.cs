using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Runtime.InteropServices;
using Bentley.Recommendation.ServiceContract1B;
using System.ServiceModel.Activation;
using Bentley.Connect.Client.API.V1;
using Bentley.Connect.Client.API.V1.Interface;
using System.ServiceModel.Dispatcher;

namespace Bentley.Recommendation.API.V1
    {
    /// <summary>
    /// The entry point for the Recommendation API.
    /// </summary>
    [ComVisible(false)]
    public static class Service
        {
        /// <summary>
        /// Provide an optional extra Logger for troubleshooting.
        /// </summary>
        /// <param name="logger">The optional Logger which should be called upon by this API.</param>
        public static void SetLogger(Logger logger)
            {
            // The caller's delegate is wrapped in the Logging.Logger delegate type through its
            // Invoke method, because the two delegate types are distinct and cannot be assigned to
            // each other directly. A null logger throws a NullReferenceException here before
            // anything is registered.
            Logging.SetLogger(new Logging.Logger(logger.Invoke));
            }

        /// <summary>
        /// Get the name of the Industry in the given Culture.
        /// </summary>
        /// <param name="industryID">The Industry ID for the desired name.</param>
        /// <param name="culture">The name of the Culture to get the Industry name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <returns>The Name of the requested Industry.</returns>
        public static string GetIndustryName(int industryID, string culture, Behavior behavior = null)
            {
            // No retry or caching happens at this level, so every call's errors reach the caller.
            // Only the Try form catches exceptions.
            return IpcApiSide.GetIndustryName(industryID, culture, behavior);
            }

        /// <summary>
        /// Get the name of the Industry in the given Culture, asynchronously.
        /// </summary>
        /// <param name="industryID">The Industry ID for the desired name.</param>
        /// <param name="culture">The name of the Culture to get the Industry name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static Task<string> GetIndustryNameAsync(int industryID, string culture, Behavior behavior = null)
            {
            // The blocking call runs on a thread-pool thread, so the returned task carries any
            // exception the call throws and rethrows it when awaited.
            return Task.Run(() => GetIndustryName(industryID, culture, behavior));
            }

        /// <summary>
        /// Get the name of the Industry in the given Culture, without risk of throwing any exceptions.
        /// </summary>
        /// <param name="industryID">The Industry ID for the desired name.</param>
        /// <param name="culture">The name of the Culture to get the Industry name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="industryName">The Name of the requested Industry. If any error occurs, this will be an empty string.</param>
        /// <returns>true if the names were successfully retrieved, false otherwise.</returns>
        public static bool TryGetIndustryName(int industryID, string culture, Behavior behavior, out string industryName)
            {
            // Failure is reported both for an exception and for a null or empty name, so callers
            // cannot tell "no name defined" apart from a failed call.
            try
                {
                industryName = GetIndustryName(industryID, culture, behavior);
                if (null != industryName && 0 < industryName.Length)
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryGetIndustryName", e);
                }
            // This replaces whatever value the try block may have assigned, so the out value on
            // failure is always the empty string and never null.
            industryName = "";
            return false;
            }

        /// <summary>
        /// Get the specific Asset of this Industry.
        /// </summary>
        /// <param name="industryID">The Industry ID containing the Asset.</param>
        /// <param name="assetID">The Asset ID for the desired name.</param>
        /// <param name="culture">The Culture to get the Asset name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <returns>The Name of the requested Asset. An empty string, if no name has been defined.</returns>
        public static string GetAssetName(int industryID, int assetID, string culture = null, Behavior behavior = null)
            {
            return IpcApiSide.GetAssetName(industryID, assetID, culture, behavior);
            }

        /// <summary>
        /// Get the specific Asset of this Industry.
        /// </summary>
        /// <param name="industryID">The Industry ID containing the Asset.</param>
        /// <param name="assetID">The Asset ID for the desired name.</param>
        /// <param name="culture">The Culture to get the Asset name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <returns>The Name of the requested Asset. An empty string, if no name has been defined.</returns>
        public static Task<string> GetAssetNameAsync(int industryID, int assetID, string culture = null, Behavior behavior = null)
            {
            return Task.Run(() => GetAssetName(industryID, assetID, culture, behavior));
            }

        /// <summary>
        /// Get the name of the Asset in the given Culture, without risk of throwing any exceptions.
        /// </summary>
        /// <param name="industryID">The Industry ID containing the Asset.</param>
        /// <param name="assetID">The Asset ID for the desired name.</param>
        /// <param name="culture">The name of the Culture to get the Asset name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="assetName">The Name of the requested Asset. An empty string, if no name has been defined.</param>
        /// <returns>true if the names were successfully retrieved, false otherwise.</returns>
        public static bool TryGetAssetName(int industryID, int assetID, string culture, Behavior behavior, out string assetName)
            {
            // This calls IpcApiSide directly instead of GetAssetName, but the behavior is the same
            // because GetAssetName only forwards the call.
            try
                {
                assetName = IpcApiSide.GetAssetName(industryID, assetID, culture, behavior);
                // An empty name counts as failure here, even though GetAssetName documents the
                // empty string as a valid "no name defined" result.
                if (null != assetName && 0 < assetName.Length)
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryGetAssetName", e);
                }
            assetName = "";
            return false;
            }

        /// <summary>
        /// Get Recommendation Roles that the specified Project is associated with. Returns an empty list on failure.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The currently selected project from which we want to get our Recommendation Roles.</param>
        /// <param name="culture">The Culture to get the Recommendation Role name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static List<RecommendationRole> GetRecommendationRoles(int productID, Guid projectID, string culture = null, Behavior behavior = null)
            {
            return IpcApiSide.GetRecommendationRoles(productID, projectID, culture, behavior);
            }

        /// <summary>
        /// Get Recommendation Roles that the specified Project is associated with. Returns an empty list on failure.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The currently selected project from which we want to get our Recommendation Roles.</param>
        /// <param name="culture">The Culture to get the Recommendation Role name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static Task<List<RecommendationRole>> GetRecommendationRolesAsync(int productID, Guid projectID, string culture = null, Behavior behavior = null)
            {
            return Task.Run(() => GetRecommendationRoles(productID, projectID, culture, behavior));
            }

        /// <summary>
        /// Get the Recommendation Roles associated with the specified Project, without risk of throwing any exceptions.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The currently selected project from which we want to get our Recommendation Roles.</param>
        /// <param name="culture">The Culture to get the Recommendation Role name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="recommendationRoles">The Recommendation Roles Associated with this project.</param>
        /// <returns>true if the Recommendation Roles were successfully retrieved, false otherwise.</returns>
        public static bool TryGetRecommendationRoles(int productID, Guid projectID, string culture, Behavior behavior, out List<RecommendationRole> recommendationRoles)
            {
            try
                {
                // An empty list still counts as success, because only a null result is treated as
                // failure.
                recommendationRoles = GetRecommendationRoles(productID, projectID, culture, behavior);
                if (null != recommendationRoles)
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryGetRecommendationRoles", e);
                }
            // A fresh list is handed back so callers can enumerate the result without a null
            // check.
            recommendationRoles = new List<RecommendationRole>();
            return false;
            }

        /// <summary>
        /// Get the given number of ProductIDs for a specific Project in a specific RecommendationRole.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The currently selected Project from which we want to get our user recommendations.</param>
        /// <param name="roleID">The Recommendation Role we are requesting information for.</param>
        /// <param name="maxProductCount">The Maximum amount of ProductIDs we want for the table. Default is 10 count.</param>
        /// <param name="minMatchRequrement">The minimum threshold for how close the recommendation results should be.x Default is 0.5. Values are between 0.0 and 1.0</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static List<int> GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount = 10, double minMatchRequrement = 0.5, Behavior behavior = null)
            {
            return IpcApiSide.GetUserRecommendations(productID, projectID, roleID, maxProductCount, minMatchRequrement, behavior);
            }


        /// <summary>
        /// Get the given number of ProductIDs for a specific project in a specific RecommendationRole.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The currently selected project from which we want to get our user recommendations.</param>
        /// <param name="roleID">The Recommendation Role we are requesting information for.</param>
        /// <param name="maxProductCount">The Maximum amount of ProductIDs we want for the table. Default is 10 count.</param>
        /// <param name="minMatchRequrement">The minimum threshold for how close the recommendation results should be.x Default is 0.5. Values are between 0.0 and 1.0</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static Task<List<int>> GetUserRecommendationsAsync(int productID, Guid projectID, int roleID, int maxProductCount = 10, double minMatchRequrement = 0.5, Behavior behavior = null)
            {
            return Task.Run(() => GetUserRecommendations(productID, projectID, roleID, maxProductCount, minMatchRequrement, behavior));
            }

        /// <summary>
        /// Get the given number of ProductIDs for a specific project in a specific RecommendationRole, without risk of throwing any exceptions.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The currently selected Project from which we want to get our user recommendations.</param>
        /// <param name="roleID">The Recommendation Role we are requesting information for.</param>
        /// <param name="maxProductCount">The Maximum amount of ProductIDs we want for the table. Default is 10 count.</param>
        /// <param name="minMatchRequrement">The minimum threshold for how close the recommendation results should be.x Default is 0.5. Values are between 0.0 and 1.0</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="userRecommendations">The recommended ProductIDs for this project. If any error occurs, this will be an empty collection.</param>
        /// <returns>true if the recommendations were successfully retrieved, false otherwise.</returns>
        public static bool TryGetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement, Behavior behavior, out List<int> userRecommendations)
            {
            try
                {
                userRecommendations = GetUserRecommendations(productID, projectID, roleID, maxProductCount, minMatchRequrement, behavior);
                // An empty list of recommendations still returns true; only an exception or a null
                // result returns false.
                if (null != userRecommendations)
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryGetUserRecommendations", e);
                }

            userRecommendations = new List<int>();
            return false;
            }

        /// <summary>
        /// Get information about one or more Products, following the order of the input list, IDs could be duplicated.
        /// </summary>
        /// <param name="productIDs">One or more Products that the caller is interested in getting information about. ID of 0 means non-existing product, caller must handle it.</param>
        /// <param name="culture">The Culture to get the Product Name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static List<ProductInfo> GetProductInfo(List<int> productIDs, string culture = null, Behavior behavior = null)
            {
            return IpcApiSide.GetProductInfo(productIDs, culture, behavior);
            }

        /// <summary>
        /// Get information about one or more Products, following the order of the input list, IDs could be duplicated.
        /// </summary>
        /// <param name="productIDs">One or more Products that the caller is interested in getting information about. ID of 0 means non-existing product, caller must handle it.</param>
        /// <param name="culture">The Culture to get the Product Name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static Task<List<ProductInfo>> GetProductInfoAsync(List<int> productIDs, string culture = null, Behavior behavior = null)
            {
            return Task.Run(() => GetProductInfo(productIDs, culture, behavior));
            }

        /// <summary>
        /// Get information about one or more Products, following the order of the input list, IDs could be duplicated.
        /// </summary>
        /// <param name="productIDs">One or more Products that the caller is interested in getting information about.</param>
        /// <param name="culture">The Culture to get the Product Name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="productInfo">The requested Product Information, or an empty list on failure.</param>
        public static bool TryGetProductInfo(List<int> productIDs, string culture, Behavior behavior, out List<ProductInfo> productInfo)
            {
            try
                {
                // The returned list follows the order of productIDs and may repeat entries, so
                // callers should match results by position rather than by ID.
                productInfo = GetProductInfo(productIDs, culture, behavior);
                if (null != productInfo)
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryGetProductInfo", e);
                }

            productInfo = new List<ProductInfo>();
            return false;
            }

        /// <summary>
        /// Adds the Real-Time Notification for Recommendation Services.
        /// </summary>
        /// <param name="hWnd">Handle to the top-level parent (shell) window where the target message resides.</param>
        /// <param name="signedInMessageID">Registered Window message ID when the client has signed in the user.</param>
        /// <param name="signedOutMessageID">Registered Window message ID when the client has signed out the user.</param>
        public static void AddEventListener(IntPtr hWnd, uint signedInMessageID, uint signedOutMessageID)
            {
            // A new listener and a new ConnectClientAPI are created on every call, and neither is
            // kept. Calling this twice registers two listeners, and nothing here removes them.
            ConnectClientEventListener eventListener = new ConnectClientEventListener(hWnd, signedInMessageID, signedOutMessageID);
            ConnectClientAPI clientController = new ConnectClientAPI();
            clientController.AddClientEventListener(eventListener);
            }

        /// <summary>
        /// Run the Recommendation Project Chooser Wizard.
        /// This will choose via a Wizard UI a Project and will return a ProjectInfo struct.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The Project that is currently selected. Has priority over windowTitle.</param>
        /// <param name="parentWindow">The parent window of the Wizard UI Chooser.</param>
        /// <param name="culture">The Culture to get the Project Name for.</param>
        /// <param name="windowTitle">Windows Title displayed using the Wizard UI as default.</param>
        /// <param name="prompt">Prompt is displayed on the UI as default.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt, Behavior behavior = null)
            {
            // A cancelled chooser returns a ProjectInfo with Guid.Empty as its ID instead of
            // throwing.
            return IpcApiSide.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt, behavior);
            }

        /// <summary>
        /// Try running the Recommendation Project Chooser Wizard, without risk of throwing any exceptions.
        /// The project may also be empty if user canceled out of choosing.
        /// </summary>
        /// <param name="productID">The product where this request was sent from.</param>
        /// <param name="projectID">The Project that is currently selected. Has priority over windowTitle.</param>
        /// <param name="parentWindow">The parent window of the Wizard UI Chooser.</param>
        /// <param name="culture">The Culture to get the Project Name for.</param>
        /// <param name="windowTitle">Windows Title displayed using the Wizard UI as default.</param>
        /// <param name="prompt">Prompt is displayed on the UI as default.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="project">The project that was selected. An empty GUID in the ID value means the user canceled.</param>
        /// <returns>true if the project was successfully retrieved, false otherwise.</returns>
        public static bool TryRunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt, Behavior behavior, out ProjectInfo project)
            {
            try
                {
                project = RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt, behavior);
                // A user cancel and an exception both produce false, so a caller that needs to
                // tell them apart has to call RunProjectChooser directly.
                if (project.ID != Guid.Empty)
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryRunProjectChooser", e);
                }
            // The default ProjectInfo has ID Guid.Empty and null strings, which is the same shape
            // a cancel produces.
            project = new ProjectInfo();
            return false;
            }

        /// <summary>
        /// Return information about the given project.
        /// </summary>
        /// <param name="projectID ">The project we are interested in getting information about.</param>
        /// <param name="culture">The Culture to get the Project Name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static ProjectInfo GetProjectInfo(Guid projectID, string culture = null, Behavior behavior = null)
            {
            return IpcApiSide.GetProjectInfo(projectID, culture, behavior);
            }

        /// <summary>
        /// Return information about the given project.
        /// </summary>
        /// <param name="projectID ">The project we are interested in getting information about.</param>
        /// <param name="culture">The Culture to get the Project Name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static Task<ProjectInfo> GetProjectInfoAsync(Guid projectID, string culture = null, Behavior behavior = null)
            {
            return Task.Run(() => GetProjectInfo(projectID, culture, behavior));
            }

        /// <summary>
        /// Return information about the given project, without risk of throwing any exceptions.
        /// </summary>
        /// <param name="projectID ">The project we are interested in getting information about.</param>
        /// <param name="culture">The Culture to get the Project Name for.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="project">The requested project Information. An empty GUID in the ID value means the project was not available.</param>
        /// <returns>true if the requested project was available, false otherwise.</returns>
        public static bool TryGetProjectInfo(Guid projectID, string culture, Behavior behavior, out ProjectInfo project)
            {
            try
                {
                project = GetProjectInfo(projectID, culture, behavior);
                // An empty ID counts as "not available" even when the call itself succeeds.
                if (project.ID != Guid.Empty)
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryGetProjectInfo", e);
                }
            project = new ProjectInfo();
            return false;
            }

        /// <summary>
        /// Return the display properties of the given project.
        /// </summary>
        /// <param name="projectID ">The project we are interested in getting information about.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static ProjectProperty[] GetProjectDisplayProperties(Guid projectID, Behavior behavior = null)
            {
            return IpcApiSide.GetProjectDisplayProperties(projectID, behavior);
            }

        /// <summary>
        /// Return the display properties of the given project.
        /// </summary>
        /// <param name="projectID ">The project we are interested in getting information about.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static Task<ProjectProperty[]> GetProjectDisplayPropertiesAsync(Guid projectID, Behavior behavior = null)
            {
            return Task.Run(() => GetProjectDisplayProperties(projectID, behavior));
            }

        /// <summary>
        /// Return the display properties of the given project, without risk of throwing any exceptions.
        /// </summary>
        /// <param name="projectID ">The project we are interested in getting information about.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="project">The requested project properties.</param>
        /// <returns>true if the requested project was available, false otherwise.</returns>
        public static bool TryGetProjectDisplayProperties(Guid projectID, Behavior behavior, out ProjectProperty[] project)
            {
            try
                {
                project = GetProjectDisplayProperties(projectID, behavior);
                // Success depends on an entry whose Key is exactly "Id" and whose Value is not
                // empty. Find returns a default ProjectProperty when there is no match, so a
                // missing key gives a null Value and the method returns false. A null array throws
                // and is logged.
                var value = project.ToList().Find(i => i.Key == "Id").Value;
                if (!string.IsNullOrEmpty(value))
                    return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryGetProjectDisplayProperties", e);
                }
            // On failure this returns a one-element array holding a default ProjectProperty with
            // null Key and Value, not an empty array, so callers must check the return value
            // before using it.
            project = new ProjectProperty[1];
            return false;
            }

        /// <summary>
        /// Tell if we support the given command.
        /// </summary>
        /// <param name="command">The command we are interested in. See documentation for available commands.</param>
        public static bool SupportsCommand(string command, Behavior behavior = null)
            {
            return IpcApiSide.SupportsCommand(command, behavior);
            }

        /// <summary>
        /// Send a Command to the Recommendation Service.
        /// </summary>
        /// <param name="command">The command to send. See documentation for available commands.</param>
        /// <param name="parameters">The optional parameters required for this command.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static string Command(string command, List<string> parameters = null, Behavior behavior = null)
            {
            return IpcApiSide.Command(command, parameters, behavior);
            }

        /// <summary>
        /// Send a Command to the Recommendation Service.
        /// </summary>
        /// <param name="command">The command to send. See documentation for available commands.</param>
        /// <param name="parameters">The optional parameters required for this command.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        public static Task<string> CommandAsync(string command, List<string> parameters = null, Behavior behavior = null)
            {
            // This calls IpcApiSide.Command directly, which skips the Command wrapper but behaves
            // the same.
            return Task.Run(() => IpcApiSide.Command(command, parameters, behavior));
            }

        /// <summary>
        /// Send a Command to the Recommendation Service, without risk of throwing any exceptions.
        /// </summary>
        /// <param name="command">The command to send. See documentation for available commands.</param>
        /// <param name="parameters">The optional parameters required for this command.</param>
        /// <param name="behavior">Any behavioral options to use during the call.</param>
        /// <param name="returnValue">The outcome of the Command sent. This value is undefined if the function returns false.</param>
        /// <returns>true if the Command was successfully sent, false otherwise.</returns>
        public static bool TryCommand(string command, List<string> parameters, Behavior behavior, out string returnValue)
            {
            try
                {
                // Any string from the service, including an empty one, counts as success. Only an
                // exception returns false.
                returnValue = Command(command, parameters, behavior);
                return true;
                }
            catch (Exception e)
                {
                LogNoThrow("Service.TryCommand", e);
                }
            returnValue = "";
            return false;
            }

        /// <summary>
        /// Asks the API to clear its caches.
        /// </summary>
        public static Task Test_ClearCaches(Behavior behavior = null)
            {
            // The Test_ methods return a task so their result is observed only if the caller
            // awaits it; exceptions stay inside the task.
            return Task.Run(() => IpcApiSide.Test_ClearCaches(behavior));
            }

        /// <summary>
        /// Asks the API to create a Fault.
        /// </summary>
        public static Task Test_Fault(Behavior behavior = null)
            {
            return Task.Run(() => IpcApiSide.Test_Fault(behavior));
            }

        /// <summary>
        /// Asks the API to run a GC.
        /// </summary>
        public static Task Test_GC(Behavior behavior = null)
            {
            return Task.Run(() => IpcApiSide.Test_GC(behavior));
            }

        private static void LogNoThrow(string methodName, Exception e)
            {
            // The cast to object picks the params overload of string.Format explicitly. The
            // message is produced through Logging only and is never rethrown.
            string message = string.Format("Exception swallowed in {0}", (object)methodName);
            Logging.Log(message);
            // Indent and Exdent must stay paired so that exception details nest under the header
            // line and later log lines are not left indented.
            Logging.Indent();
            Logging.LogException(e);
            Logging.Exdent();
            }

        /// <summary>
        /// The prototype for a Logger.
        /// </summary>
        /// <param name="message">An optional logging message.</param>
        public delegate void Logger(string message);

        /// <summary>
        /// Encapsulates optional behaviors in various API functions.
        /// </summary>
        [ComVisible(false)]
        public class Behavior
            {
            /// <summary>
            /// If true, automatically starts ConnectClient, if it isn't currently running. Has priority over PromptForLogin.
            /// </summary>
            public bool AutoStartConnectClient { get; set; }
            /// <summary>
            /// If true, prompts for login if the caller has not yet logged on to ConnectClient.
            /// </summary>
            public bool PromptForLogin { get; set; }
            /// <summary>
            /// A WCF timeout value (default is 30000) for how long until we give up trying to reach ConnectClient, or any running API.
            /// </summary>
            public int WcfTimeoutInMilliseconds { get; set; }
            /// <summary>
            /// ConnectClient timeout value (default is 60000) for how long we will wait for the login to complete.
            /// </summary>
            public int LoginTimeoutInMilliseconds { get; set; }
            /// <summary>
            /// This timeout value (default is int.MaxValue) controls how long we wait until the UI is closed.
            /// </summary>
            public int UiTimeoutInMilliseconds { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Behavior"/> class.
            /// </summary>
            public Behavior()
                {
                // These defaults apply only when a caller supplies a Behavior. When null is
                // passed, the defaults are up to IpcApiSide.
                AutoStartConnectClient = true;
                PromptForLogin = true;
                WcfTimeoutInMilliseconds = 30000;
                LoginTimeoutInMilliseconds = 60000;
                // int.MaxValue means the wait for the UI to close is effectively unbounded,
                // roughly 24.8 days.
                UiTimeoutInMilliseconds = int.MaxValue;
                }
            }

        }
    }
