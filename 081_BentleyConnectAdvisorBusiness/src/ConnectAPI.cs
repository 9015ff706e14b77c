using System;
using System.Diagnostics;
using System.Configuration;
using System.Reflection;
using System.Threading;


using Bentley.Connect.Client.API.V1;
using Bentley.Connect.Client.API.V1.Interface;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Wraps the sign-in client. Each call gets a new client instance on a worker thread, bounded
    /// by StandardMillisecondTimeout.
    /// </summary>
    public static class ConnectAPI
    {
        public static IUserInfo UserDetails { get; set; }

        public const int DEFAULT_StandardMillisecondTimeout = 30000;
        public static readonly int StandardMillisecondTimeout;

        /// <summary>
        /// Used to measure timing
        /// </summary>
        public static Stopwatch Watch = new Stopwatch();

        public const int CC_MillisecondTimeout = 120000;

        private static int s_currentRequestCount = 0;
        private const int MaxSimultaneousRequests = 20;

        private static ConnectClientAPI connectionClientAPI = new ConnectClientAPI();

        /// <summary>
        /// Reads the timeout from the app config. A missing, empty or non-numeric value falls back
        /// to 30000 ms.
        /// </summary>
        static ConnectAPI()
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
                if ((config.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"] != null) &&
                    (!String.IsNullOrEmpty(config.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"].Value)))
                {
                    StandardMillisecondTimeout = int.Parse(config.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"].Value);
                }
                else
                    StandardMillisecondTimeout = DEFAULT_StandardMillisecondTimeout;
            }
            catch (Exception e)
            {
                StandardMillisecondTimeout = DEFAULT_StandardMillisecondTimeout;
                Logger.Error("Error in getting standard millisecond timeout form the config file" + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the user is not logged in or the call fails. UserDetails is only
        /// overwritten on success, so otherwise it keeps its last value.
        /// </summary>
        public static IUserInfo GetUserInfo()
        {
            return DoWithApi((connectionClientAPI) =>
            {
                try
                {
                    if (connectionClientAPI.IsLoggedIn())
                    {
                        UserDetails = connectionClientAPI.GetUserInformation();
                        return UserDetails;
                    }
                }
                catch (Exception e)
                {
                    Logger.OperationError("getUserInfo", e);
                }
                return null;
            });
        }
        /// <summary>
        /// Gets the SAML SSO token for the specified relying party (must be HTTPS)
        /// </summary>
        /// <param name="relyingParty">URL of website requesting token for [must be HTTPS]</param>
        /// <returns>token</returns>
        public static string getSerializedDelegateSecurityToken(string relyingParty)
        {
            return DoWithApi((connectionClientAPI) =>
            {
                try
                {
                    // A failure inside the client gives string.Empty, but a timeout still throws
                    // TimeoutException to the caller.
                    return connectionClientAPI.GetSerializedDelegateSecurityToken(relyingParty);
                }
                catch (Exception e)
                {
                    Logger.OperationError("getSerializedDelegateSecurityToken", e);
                }
                return string.Empty;
            });
        }

        /// <summary>
        /// Uses the Connection Client API in a safe way, try to wrap all calls via this API to 
        /// make sure resources are disposed properly, which is especially important when using 
        /// the Connection Client API, which has external deadlock issues that could happen when
        /// multithreaded calls are made from the Main UI thread.
        /// <param name="action">Lambda or function that takes 1 ConnectClientAPI as a parameter
        /// in order to invoke calls with.</param>
        /// </summary>
        public static void DoWithApi(Action<ConnectClientAPI> action)
        {
            // The work runs on a pool thread, so the caller only blocks in Wait and never runs
            // client calls itself.
            Task apiInvokerTask = Task.Run(() =>
            {
                try
                {
                    // Admission gate: increment first, and if that goes past 20 callers, undo it
                    // and retry every 10 ms. The decrement in finally releases the slot taken when
                    // the loop exits.
                    while (Interlocked.Increment(ref s_currentRequestCount) > MaxSimultaneousRequests)
                    {
                        Interlocked.Decrement(ref s_currentRequestCount);
                        Task.Delay(10).Wait();
                    }
                    using (ConnectClientAPI connectClientApi = new ConnectClientAPI())
                    {
                        action(connectClientApi);
                    }
                }
                finally
                {
                    Interlocked.Decrement(ref s_currentRequestCount);
                }
            });

            bool success = false;
            try
            {
                // Returns false on timeout, but the task keeps running, and the client instance is
                // only disposed when the action ends.
                success = apiInvokerTask.Wait(StandardMillisecondTimeout);
            }
            catch (AggregateException ae)
            {
                Logger.OperationError("DowithAPI", ae);
                // An exception thrown by the action arrives here wrapped, and is logged without
                // being rethrown. Callers then see no error, and the generic overload returns
                // default(T).
                return;
            }
            catch (Exception e)
            {
                Logger.OperationError("Do with API",e);
                throw;
            }

            if (!success)
            {
                // The message is formatted with the timeout in ms, e.g. 30000.
                string msg = String.Format(Resources.TimeOutMessage, StandardMillisecondTimeout);
                throw new TimeoutException(msg);
            }

            return;
        }

        /// <summary>
        /// Uses the Connection Client API in a safe way, try to wrap all calls via this API to 
        /// make sure resources are disposed properly, which is especially important when using 
        /// the Connection Client API, which has external deadlock issues that could happen when
        /// multithreaded calls are made from the Main UI thread.
        /// </summary>
        /// <typeparam name="T">Function return type to pass back</typeparam>
        /// <param name="func">Function used to pass back a value to return</param>
        /// <returns></returns>
        public static T DoWithApi<T>(Func<ConnectClientAPI, T> func)
        {
            // This allows for passing back the return variable from DoWithApi() while the lambda runs asynchronously to the 
            // main return that also had to wait for its output..
            // I could not pass the variable in, as the lambda would just pass back a copy of the input, so I needed to
            // create the variable and return it such that I could ultimately get the output parsed correctly, which
            // is impossible without the inline lambda function..
            T returnMe = default(T);

            DoWithApi((connectClientApi) =>
            {
                // The captured local carries the result out of the worker thread. If func throws,
                // it stays default(T), for example null for getActive2Passive.
                returnMe = func(connectClientApi);
            });

            return returnMe;
        }

        /// <summary>
        /// Unlike IsConnectionClientUserLoggedIn, this waits after showing the sign-in UI. It polls
        /// once a second until login or until StandardMillisecondTimeout passes.
        /// </summary>
        public static bool IsConnectionClientUserLoggedInForSnoozable(bool silentCheck = false)
        {
            bool isCCLoggedIn = false;
            try
            {
                // Added to the method to check whether the product can be launched (will be launched if this is connected to CC)
                DoWithApi((clientApi) =>
                {
                    try
                    {
                        if ((clientApi.IsRunning()) && clientApi.IsLoggedIn())
                        {
                            isCCLoggedIn = true;
                        }
                        else if (!clientApi.IsRunning())
                        {
                            // In silent mode, no client is started and no UI is shown, so the
                            // result stays false.
                            if (silentCheck) return;

                            clientApi.StartClientApp();
                            clientApi.DisplayUI();
                            Stopwatch sw = Stopwatch.StartNew();
                            while (sw.ElapsedMilliseconds < StandardMillisecondTimeout)
                            {

                                if ((connectionClientAPI.IsLoggedIn() && connectionClientAPI.IsUserSessionActive()))
                                {
                                    isCCLoggedIn = true;
                                    break;
                                }
                                else
                                    isCCLoggedIn = false;

                                Thread.Sleep(1000);
                            }
                        }
                        else if ((clientApi.IsRunning()) && (!clientApi.IsLoggedIn()))
                        {
                            if (silentCheck) return;

                            clientApi.DisplayUI();
                            Stopwatch sw = Stopwatch.StartNew();
                            while (sw.ElapsedMilliseconds < StandardMillisecondTimeout)
                            {

                                if ((connectionClientAPI.IsLoggedIn() && connectionClientAPI.IsUserSessionActive()))
                                {
                                    isCCLoggedIn = true;
                                    break;
                                }
                                else
                                    isCCLoggedIn = false;

                                Thread.Sleep(1000);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.OperationError("IsConnectionClientUserLoggedIn", e);
                        isCCLoggedIn = false;
                    }
                });
            }
            catch (Exception e)
            {
                Logger.OperationError("IsConnectionClientUserLoggedIn", e);
                isCCLoggedIn = false;
            }

            return isCCLoggedIn;
        }

        /// <summary>
        /// Returns true only when the client is already running and logged in. Otherwise it may
        /// start the client or show its UI, but returns false without waiting for the user.
        /// </summary>
        public static bool IsConnectionClientUserLoggedIn(bool silentCheck = false)
        {
            bool isCCLoggedIn = false;
            try
            {
                // Added to the method to check whether the product can be launched (will be launched if this is connected to CC)
                DoWithApi((clientApi) =>
                {
                    try
                    {
                        if ((clientApi.IsRunning()) && clientApi.IsLoggedIn())
                        {
                            isCCLoggedIn = true;
                        }
                        else if (!clientApi.IsRunning())
                        {
                            if (silentCheck) return;

                            clientApi.StartClientApp();
                            clientApi.DisplayUI();
                        }
                        else if ((clientApi.IsRunning()) && (!clientApi.IsLoggedIn()))
                        {
                            if (silentCheck) return;

                            clientApi.DisplayUI();
                        }

                    }
                    catch (Exception e)
                    {
                        Logger.OperationError("IsConnectionClientUserLoggedIn", e);
                        isCCLoggedIn = false;
                    }
                });
            }
            catch (Exception e)
            {
                Logger.OperationError("IsConnectionClientUserLoggedIn", e);
                isCCLoggedIn = false;
            }

            return isCCLoggedIn;
        }

        public static bool ShowCCSnoozableLoginWindow(bool autoStart)
        {
            try
            {
                if (autoStart)
                {
                    // autoStart means a silent check, so no window opens at automatic startup.
                    return IsConnectionClientUserLoggedInForSnoozable(true);
                }
                else
                {
                    return IsConnectionClientUserLoggedInForSnoozable();
                }
            }
            catch (Exception excepmain)
            {
                Logger.OperationError("Exception in ShowCCSnoozableLoginWindow", excepmain);
                return false;
            }
        }
        /// <summary>
        /// Only checks whether the client is running and never starts it. Errors count as not
        /// running.
        /// </summary>
        public static bool IsConnectionClientLaunch()
        {
            bool isRunning = false;
            try
            {
                DoWithApi((clientApi) =>
                {
                    try
                    {
                        if ((clientApi.IsRunning()))
                        {
                            isRunning = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.OperationError("IsConnectionClientLaunch", e);
                        isRunning = false;
                    }
                });
            }
            catch (Exception e)
            {
                Logger.OperationError("IsConnectionClientLaunch", e);
                isRunning = false;
            }

            return isRunning;
        }
        public static bool IsConnectionClientRunning()
        {
            // Starts as true, so an active session returns true without a login check. It only
            // turns false while polling after the UI is shown, or on an error.
            bool isRunning = true;
            try
            {
                // Added to the method to check whether the product can be launched (will be launched if this is connected to CC)
                DoWithApi((clientApi) =>
                {
                    try
                    {
                        if (!clientApi.IsRunning())
                        {
                            clientApi.StartClientApp();
                        }

                        if (!clientApi.IsUserSessionActive())
                        {
                            clientApi.DisplayUI();
                            Stopwatch sw = Stopwatch.StartNew();
                            while (sw.ElapsedMilliseconds < StandardMillisecondTimeout)
                            {

                                if ((connectionClientAPI.IsLoggedIn() && connectionClientAPI.IsUserSessionActive()))
                                {
                                    isRunning = true;
                                    break;
                                }
                                else
                                    isRunning = false;

                                Thread.Sleep(1000);
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        Logger.OperationError("IsConnectionClientRunning", e);
                        isRunning = false;
                    }
                });
            }
            catch (Exception e)
            {
                Logger.OperationError("IsConnectionClientRunning", e);
                isRunning = false;
            }

            return isRunning;
        }

        public static void addClientEventListener(IConnectClientGenericEvents rssWindow)
        {
            try
            {
                // Registered on the long-lived static instance, not a per-call one from DoWithApi,
                // so the listener stays attached after the call.
                connectionClientAPI.AddGenericClientEventListener(rssWindow);
            }
            catch (Exception e)
            {
                Logger.OperationError("Exception in addClientEventListener", e);
            }
        }

        public static string getActive2Passive(string url)
        {
            // Any exception from GetA2PUrl is swallowed by DoWithApi, so this returns null instead
            // of throwing. A timeout still throws.
            return DoWithApi((connectionClientAPI) =>
            {
                return connectionClientAPI.GetA2PUrl(url);
            });
        }
    }
}
