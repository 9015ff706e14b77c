using System;
using System.Configuration;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Bentley.Connect.Client.API.V1;

namespace Bentley.Recommendation.Service
{
    /// <summary>
    /// Manages creating and disposing of ConnectClientAPI.
    /// </summary>
    internal static class ConnectApi
    {
        /// <summary>
        /// Default of 60 seconds, used both as the ping timeout and as the overall wait in
        /// DoWithApi.
        /// </summary>
        public const int DEFAULT_StandardMillisecondTimeout = 60000;

        // Current recommendation's data service lets through only 20 at once
        private const int MaxSimultaneousRequests = 20;

        public static readonly int StandardMillisecondTimeout;
        static ConnectApi()
        {
            string millisecondsConfig = ConfigurationManager.AppSettings["Recommendation.StandardMillisecondTimeout"];
            int standardMillisecondTimeout;
            // An unparsable or missing setting falls back to the default; zero or negative values
            // are accepted as given.
            if (!string.IsNullOrEmpty( millisecondsConfig ) && int.TryParse( millisecondsConfig, out standardMillisecondTimeout ) )
            {
                StandardMillisecondTimeout = standardMillisecondTimeout;
            }
            else
            {
                StandardMillisecondTimeout = DEFAULT_StandardMillisecondTimeout;
            }
        }

        private static int s_currentRequestCount = 0;

        public static void DoWithApi(Action<ConnectClientAPI> action)
        {
            Task task = Task.Run(() =>             
            {
                try
                {
                    // Wait for request count to go below MaxSimultaneousRequests
                    // to avoid DoS protection 
                    while (Interlocked.Increment(ref s_currentRequestCount) > MaxSimultaneousRequests)
                    {
                        // "undo" the increment and try again, after waiting a bit
                        Interlocked.Decrement(ref s_currentRequestCount);
                        Task.Delay( 10).Wait();
                    }

                    // A fresh ConnectClientAPI is created per call and disposed on the same worker
                    // thread as the action.
                    using (ConnectClientAPI connectClientApi = new ConnectClientAPI())
                    {
                        action.Invoke(connectClientApi);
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
                // Wait throws AggregateException if the task faulted. On timeout it returns false,
                // but the task keeps running and keeps holding its slot.
                success = task.Wait(StandardMillisecondTimeout);
            }
            catch (AggregateException ae)
            {
                HandleExceptions(ae);
            }
            catch( Exception )
            {
                throw;
            }

            // When HandleExceptions rethrows, this point is never reached; success stays false
            // only for a timeout.
            if (!success)
            {
                string message = string.Format("ConnectClientAPI-related action did not complete in {0} milliseconds",
                        StandardMillisecondTimeout);
                throw new TimeoutException(message);
            }
        }

        /// <summary>
        /// result is assigned on the worker thread and read after Wait has observed completion. On
        /// timeout, the TimeoutException propagates instead.
        /// </summary>
        public static T DoWithApi<T>(Func<ConnectClientAPI, T> func)
        {
            T result = default(T);

            DoWithApi(connectClientApi =>
            {
                result = func.Invoke(connectClientApi);
            });

            return result;
        } 

        /// <summary>
        /// Determine whether any error conditions exist that would prevent any recommendations from being rendered.
        /// The presently-checked conditions are REALLY offline, lack of connectivity, and EULA. Lack of buddi sign-in
        /// is not dispositive of an error condition because if there's no data for the current Product, a message is displayed to that effect.
        /// Other conditions, such as being a member of the privileged group, are prevalent in other services, so this problem detector
        /// is scoped for general user issues. By "detect", we mean "Inform the user of a problem but do nothing about the future
        /// comportment of the service", since we don't have a management/configuration UE for Recommendations at this time.
        /// </summary>
        public static void DetectProblemsIfAny()
        {
            try
            {
                // Setting 'really offline' could just as easily make this call fail with a ConnectApiException : 'Could not complete your request'
                //
                Ping ping = new Ping();
                PingOptions pingOptions = new PingOptions();
                // Sent synchronously, so this call can block for up to StandardMillisecondTimeout.
                PingReply ca = ping.Send("www.vendorhome.example", StandardMillisecondTimeout);
                if (ca.Status != IPStatus.Success)
                {
                    string message = string.Format("Unable to reach www.vendorhome.example ({0})",
                        ca.Status);
                    throw new PingException(message);
                }
            }
            catch (Exception e)
            {
                Logging.OperationError("ping www.vendorhome.example", e);
                throw;
            }

            // Sign-in is checked before EULA acceptance, so a signed-out user only sees the login
            // message.
            DoWithApi(connectApi =>
            {
                if (!connectApi.IsLoggedIn())
                {
                    throw new Exception("Bentley Client login required.");
                }

                if (!connectApi.HasUserAcceptedEULA())
                {
                    throw new Exception("Bentley Client EULA acceptance required.");
                }
            });
        }

        /// <summary>
        /// Trims an aggregate exception down to InnerExceptions.Count == 1
        /// </summary>
        /// <param name="ae">AggregateException to process</param>
        private static void HandleExceptions(AggregateException ae)
        {
            // Single exceptions can just be thrown
            var inners = ae.InnerExceptions;
            // Rethrows the single inner exception with its original stack trace, so callers see it
            // unwrapped instead of as an AggregateException.
            if (inners.Count == 1)
            {
                ExceptionDispatchInfo.Capture(inners[0]).Throw();    
            }
            
            // No inners or multiple inners means an unlikely exception in the framework 
            // itself, so we just rethrow the original exception
            ExceptionDispatchInfo.Capture(ae).Throw();
        }
    }
}
