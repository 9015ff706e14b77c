/*
 * Runs each call to the client API on a thread-pool task through DoWithApi, which creates a new
 * ConnectClientAPI for that call, limits how many such calls run at once, and waits no longer than
 * a timeout read once from the executable's config file. The user-information getters and the
 * token call go through the generic overload and turn client errors into an empty value. The
 * status checks wrap the whole call and report false on any failure, timeouts included. The shared
 * static instance is used directly only by the listener registration and the login poll.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Properties;
using Bentley.Connect.Client.API;
using Bentley.Connect.Client.API.V1;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Connection Class for Bentley Connection Client
    /// </summary>
    public static class ConnectAPI
    {
        //0.5 min
        public const int DEFAULT_StandardMillisecondTimeout = 30000;
        /// <summary>
        /// Upper bound on DoWithApi bodies in flight at once; a caller over the limit spins in 10
        /// ms steps until a slot frees.
        /// </summary>
        private const int MaxSimultaneousRequests = 20;
        /// <summary>
        /// Set once in the static constructor. It limits both the wait in DoWithApi and the login
        /// polling in IsConnectionClientRunning.
        /// </summary>
        public static readonly int StandardMillisecondTimeout;

        
        /// <summary>
        /// Count of DoWithApi bodies currently holding a slot. It is read and changed only through
        /// Interlocked, so concurrent callers never lose an update.
        /// </summary>
        private static int s_currentRequestCount = 0;
        /// <summary>
        /// Created when the type is initialized and kept for the process lifetime, unlike the
        /// per-call instances that DoWithApi creates and disposes.
        /// </summary>
        private static ConnectClientAPI connectionClientAPI = new ConnectClientAPI();


        /// <summary>
        /// Any failure here, such as a missing config file or a non-numeric value, falls back to
        /// 30000 ms rather than letting type initialization fail.
        /// </summary>
        static ConnectAPI()
        {
            try
            {
                System.Configuration.Configuration configuration =
                    ConfigurationManager.OpenExeConfiguration(
                        Assembly.GetExecutingAssembly().Location);

                if (configuration.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"] != null &&
                        !String.IsNullOrEmpty(
                            configuration.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"].Value))
                {
                    // For example, a setting of "60000" gives a one-minute limit. A value like
                    // "30s" makes Int32.Parse throw, and the catch below substitutes the default.
                    StandardMillisecondTimeout =
                        Int32.Parse(
                            configuration.AppSettings.Settings["CONNECTAdvisor.StandardMillisecondTimeout"].Value);
                }
                else
                {
                    StandardMillisecondTimeout = DEFAULT_StandardMillisecondTimeout;
                }
            }
            catch (Exception ex)
            {
                StandardMillisecondTimeout = DEFAULT_StandardMillisecondTimeout;
                CALogger.Instance.Error("Error in getting standard millisecond timeout form the config file" + ex.Message);
            }
        }

        /// <summary>
        /// getUserInfo from API
        /// </summary>
        public static string getUserInfo()
        {
            // Errors from the client are logged and become an empty string inside the task. A
            // timeout still escapes as a TimeoutException from DoWithApi.
            return DoWithApi(connectionClientAPI =>
            {
                try
                {
                    IUserInfo userInfo = connectionClientAPI.GetUserInformation();
                    return userInfo.UserFullName;
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("getUserInfo", e);
                }
                return string.Empty;
            });
        }

        /// <summary>
        /// get UserAccountd ID
        /// </summary>
        public static string getUserAccountID()
        {
            return DoWithApi(connectionClientAPI =>
            {
                try
                {
                    IUserInfo userInfo = connectionClientAPI.GetUserInformation();
                    return userInfo.UserUltimateSite;
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("getUserAccountID", e);
                }
                return string.Empty;
            });
        }

        /// <summary>
        /// get User EmailID
        /// </summary>
        public static string getUserEmailID()
        {
            return DoWithApi(connectionClientAPI =>
            {
                try
                {
                    IUserInfo userInfo = connectionClientAPI.GetUserInformation();
                    return userInfo.UserEmail;
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("getUserEmailID", e);
                }
                return string.Empty;
            });
        }

        /// <summary>
        /// get UserGuid
        /// </summary>
        public static Guid getUserGuid()
        {
            return DoWithApi(connectionClientAPI =>
            {
                try
                {
                    IUserInfo userInfo = connectionClientAPI.GetUserInformation();
                    // Guid.Empty below is this method's "no user" value, the counterpart of the
                    // empty strings that the other getters return.
                    return userInfo.UserId;
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("to execute getUserGuid ()", e);
                }

                return Guid.Empty;
            });
        }

        /// <summary>
        /// get userID
        /// </summary>
        public static string getUserID()
        {
            return DoWithApi(connectionClientAPI =>
            {
                try
                {
                    IUserInfo userInfo = connectionClientAPI.GetUserInformation();
                    return userInfo.UserId.ToString();
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("getUserID", e);
                }
                return string.Empty;
            });
        }

        /// <summary>
        /// get getSerializedDelegateSecurityToken
        /// </summary>
        public static string getSerializedDelegateSecurityToken(string relyingParty)
        {
            return DoWithApi(connectionClientAPI =>
            {
                try
                {
                    // relyingParty is passed through unchanged. On failure the caller receives an
                    // empty string, never null.
                    return connectionClientAPI.GetSerializedDelegateSecurityToken(relyingParty);
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("getSerializedDelegateSecurityToken", e);
                }
                return string.Empty;
            });
        }

        public static void DoWithApi(Action<ConnectClientAPI> action)
        {
            // The body runs on the thread pool so that the wait below can be bounded, even if the
            // client call blocks.
            Task task = Task.Run(() =>
            {
                ConnectClientAPI connectionClientAPI = null;
                try
                {
                    // Reserve a slot first and check afterwards. With 20 calls in flight, a 21st
                    // raises the count to 21, gives the slot back and retries after 10 ms. Once
                    // the loop exits, this call's increment stays counted.
                    while (Interlocked.Increment(ref s_currentRequestCount) > MaxSimultaneousRequests)
                    {
                        Interlocked.Decrement(ref s_currentRequestCount);
                        Task.Delay(10).Wait();
                    }
                    // Each call gets its own client instance, disposed as soon as the action
                    // returns or throws.
                    using (connectionClientAPI = new ConnectClientAPI())
                    {
                        action(connectionClientAPI);
                    }
                }
                finally
                {
                    // Runs even when the action throws, so a failing call cannot permanently
                    // consume one of the 20 slots.
                    Interlocked.Decrement(ref s_currentRequestCount);
                }
            });
            bool isCompletedSuccessfully = false;
            try
            {
                // Returns false if the task is still running when the time is up. The task is not
                // cancelled and releases its slot later on its own.
                isCompletedSuccessfully = task.Wait(StandardMillisecondTimeout);
            }
            catch (AggregateException ex)
            {
                // A faulted task arrives here wrapped in an AggregateException. It is logged and
                // the method returns normally, so the generic overload hands back default(T).
                CALogger.Instance.Error("DowithAPI", ex);
                return;
                //something wrong in ccSession -- user should sign in, but SmartAdvisor cannot just deal with it here
                //there should be some message to the user and a resolution
            }
            catch (Exception ex)
            {
                // Any other failure of the wait is logged and rethrown unchanged to the caller.
                CALogger.Instance.Error("Do with API", ex);
                throw;
            }
            if (!isCompletedSuccessfully)
            {
                // The message is built from the Resources.TimeOutMessage format string, with the
                // timeout in milliseconds inserted as argument 0.
                string TimeOutMessage = string.Format(Resources.TimeOutMessage, StandardMillisecondTimeout);
                throw new TimeoutException(TimeOutMessage);
            }
        }

        /// <summary>
        /// do with ConnectAPI
        /// </summary>
        public static T DoWithApi<T>(Func<ConnectClientAPI, T> func)
        {
            T result = default(T);
            // The result travels out through the captured local. If the action faulted, it keeps
            // default(T), for example null for a string.
            DoWithApi((ConnectClientAPI connectClientApi) => { result = func(connectClientApi); });
            return result;
        }

        /// <summary>
        /// Function to check whether the Connection Client is completely logged In or Not
        /// </summary>
        public static bool IsConnectionClientUserLoggedIn(bool silentCheck = false)
        {
            bool isCCLoggedIn = false;
            //Will not launch the clientApp application or ask for logIn if its not running when silentCheck is set
            try
            {
                // Exceptions inside the lambda and a TimeoutException from DoWithApi both end in
                // false. True means the client was running and logged in at the moment of the
                // check.
                DoWithApi((ConnectClientAPI clientApi) => {
                    try
                    {
                        if (clientApi.IsRunning() && clientApi.IsLoggedIn())
                        {
                            isCCLoggedIn = true;
                        }
                        else if (!clientApi.IsRunning())                        
                        {
                            // With silentCheck set, nothing is launched or displayed, and the
                            // method only reports the current state.
                            if (!silentCheck)
                            {
                                clientApi.StartClientApp();
                                clientApi.DisplayUI();
                            }
                        }
                        else if (clientApi.IsRunning() && !clientApi.IsLoggedIn() && !silentCheck)
                        {
                            // Running but not logged in: the client UI is shown so the user can
                            // sign in, yet this call still returns false.
                            clientApi.DisplayUI();
                        }
                    }
                    catch(Exception ex)
                    {
                        CALogger.Instance.Error("IsConnectionClientUserLoggedIn", ex);
                        isCCLoggedIn = false;
                    }
                });
    }
            catch (Exception ex)
            {
                CALogger.Instance.Error("IsConnectionClientUserLoggedIn", ex);
                isCCLoggedIn = false;
            }
            return isCCLoggedIn;
        }

        /// <summary>
        /// Function to check whether the Connection Client is Launch or Not
        /// </summary>
        public static bool IsConnectionClientLaunch()
        {
            bool isRunning = false;
            try
            {
                DoWithApi((ConnectClientAPI clientApi) =>
                {
                    try
                    {
                        if (clientApi.IsRunning())
                        {
                            // Only the IsRunning check is made here, so login state does not
                            // affect this method's result.
                            isRunning = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        CALogger.Instance.Error("IsConnectionClientLaunch", ex);
                        isRunning = false;
                    }
                });
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("IsConnectionClientLaunch", ex);
                isRunning = false;
            }
            return isRunning;
        }




        /// <summary>
        /// Function to check whether the Connection Client is completely running or Not
        /// </summary>
        public static bool IsConnectionClientRunning()
        {
            // Starts as true, so a client with an already active session returns true without
            // entering the polling loop.
            bool isRunning = true;
            //Will launch the clientApp application if its not running and wait until the User is logged In
            try
            {
                DoWithApi((ConnectClientAPI clientApi) => {
                    try
                    {
                        if (!clientApi.IsRunning())  /* to check and launch CC if it is not running already*/
                        {
                            // Launching is unconditional here, unlike IsConnectionClientLoggedIn,
                            // which has no silent option for this method.
                            clientApi.StartClientApp();
                        }

                        if (!clientApi.IsUserSessionActive())  /* if CC has a valid session then no need to login again and proceed with our work */
                        {

                            clientApi.DisplayUI();
                            Stopwatch elapsedTime = Stopwatch.StartNew();

                            // Polls once a second until the timeout. With the default 30000 ms,
                            // that is about 30 checks before giving up with false.
                            while (elapsedTime.ElapsedMilliseconds < StandardMillisecondTimeout) /* iterate until we get a valid CC sesion*/
                            {
                                if (connectionClientAPI.IsLoggedIn() && connectionClientAPI.IsUserSessionActive())
                                {
                                    isRunning = true;
                                    break;
                                }
                                else
                                {
                                    isRunning = false;
                                }
                                // Sleeps on the pool thread that DoWithApi started, so a slot
                                // stays held for the whole polling period.
                                Thread.Sleep(1000);   /* check for 1 sec in loop (ideal and rare case as user will login in just few secs) */
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CALogger.Instance.Error("IsConnectionClientRunning", ex);
                        isRunning = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Also reached when the DoWithApi wait expires while polling is still under way,
                // which reports false.
                CALogger.Instance.Error("IsConnectionClientRunning", ex);
                isRunning = false;
            }
            return isRunning;
        }

        /// <summary>
        /// addClientEventListener
        /// </summary>
        public static void addClientEventListener(IConnectClientGenericEvents rssWindow)
        {
            // The listener is attached to the shared static instance, which stays alive for the
            // whole process, not to one of the short-lived per-call instances.
            connectionClientAPI.AddGenericClientEventListener(rssWindow);
        }

        /// <summary>
        /// This method converts a active URL to Passive URL
        /// </summary>
        /// <param name="url">active URL</param>
        /// <returns>Passive URL</returns>
        public static string getActive2Passive(string url)
        {
            // There is no try block inside this lambda. A failure in GetA2PUrl therefore faults
            // the task, DoWithApi logs the AggregateException, and the caller receives null.
            return DoWithApi((ConnectClientAPI connectionClientAPI) =>
            {
                return connectionClientAPI.GetA2PUrl(url);
            });

        }
    }

}
