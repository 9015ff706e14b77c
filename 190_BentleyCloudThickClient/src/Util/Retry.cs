using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Runs an action again after failures, sleeping retryInterval after each failed attempt.
    /// </summary>
    public static class Retry
    {
        /// <summary>
        /// Trys to execute the given action up to the default retry count, sleeping for retryInterval between executions.
        /// </summary>
        public static void Do(Action action, TimeSpan retryInterval)
        {
            // The default count of 3 gives up to 4 calls: one attempt plus three retries.
            Retry.Do(action, retryInterval, 3);
        }

        /// <summary>
        /// Trys to execute the given method up to retryCount times
        /// </summary>
        public static void Do(Action action, TimeSpan retryInterval, int retryCount)
        {
            // The action is wrapped as a Func returning null so the generic loop does the work.
            Retry.Do<Object>(() =>
            {
                action();
                return null;
            }, retryInterval, retryCount);
        }

        /// <summary>
        /// Do, with default retry count
        /// </summary>
        public static T Do<T>(Func<T> action, TimeSpan retryInterval)
        {
            return Retry.Do<T>(action, retryInterval, 3);
        }

        /// <summary>
        /// Tries to invoke the action up to retryCount times.
        /// </summary>
        public static T Do<T>(Func<T> action, TimeSpan retryInterval, int retryCount)
        {
            var exceptions = new List<Exception>();

            // i runs from 0 to retryCount inclusive, so retryCount 3 means 4 attempts. A negative
            // count makes no attempt and the final exceptions[0] throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i <= retryCount; i++)
            {
                try
                {
                    if (i > 0)
                    {
                        s_logger.TraceFormat("Retry #{0}...", i);
                    }
                    return action();
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                    // The sleep also follows the last failure, so total failure takes retryCount +
                    // 1 intervals before throwing.
                    Thread.Sleep(retryInterval);
                }
            }
            // Only the first failure is rethrown. Later ones are collected but never surfaced.
            throw exceptions[0];
        }

        /// <summary>
        /// Do and catching a specific exception.
        /// </summary>
        /// <typeparam name="T">Expected return type</typeparam>
        /// <typeparam name="T2">Intentionally caught exception type</typeparam>
        /// <param name="action">The action to retry</param>
        /// <param name="retryInterval">The interval</param>
        /// <returns>The result of the action</returns>
        public static T Do<T, T2>(Func<T> action, TimeSpan retryInterval) where T2 : Exception
        {
            return Retry.Do<T, T2>(action, retryInterval, 3);
        }

        public static T Do<T, T2>(Func<T> action, TimeSpan retryInterval, int retryCount) where T2 : Exception
        {
            var exceptions = new List<Exception>();

            for (int i = 0; i <= retryCount; i++)
            {
                try
                {
                    if (i > 0)
                    {
                        s_logger.TraceFormat("Retry #{0}...", i);
                    }
                    return action();
                }
                catch (Exception ex)
                {
                    var type = typeof(T2);
                    // The type must match T2 exactly. Subclasses of T2 are not retried and are
                    // rethrown at once.
                    if (ex.GetType().Equals(type))
                    {
                        exceptions.Add(ex);
                        Thread.Sleep(retryInterval);
                    }
                    else
                    {
                        // Other exception types propagate on their first occurrence, with no
                        // sleep.
                        throw ex; // Not an exception type we should be trying again on
                    }
                }
            }
            throw exceptions[0];
        }

        /// <summary>
        /// Trys to execute the given action up to retryCount times, sleeping for retryInterval between executions and stopping retries when EITHER executionValue has been met OR retryCount exceeded!
        /// 
        /// Returns the value from the last execution.
        /// 
        /// If the execution value is not met (hopefully on the FIRST try), retryCount is decremented and we retry. 
        /// </summary>
        public static T Do<T>(Func<T> action, T successValue, TimeSpan retryInterval)
        {
            return Retry.Do<T>(action, successValue, retryInterval, 3);
        }

        /// <summary>
        /// Allows retry with a return value that must match successValue or retry up to retryCount times.
        /// </summary>
        public static T Do<T>(Func<T> action, T successValue, TimeSpan retryInterval, int retryCount)
        {
            // The first call sits outside the loop. A matching result returns without logging or
            // sleeping.
            var returnValue = action();
            if (EqualityComparer<T>.Default.Equals(returnValue, successValue))
            {
                return returnValue;
            }
            else
            {
                int retryIter = 0;
                // After a mismatch the do-while always retries at least once, even when retryCount
                // is 0 or negative. With retryCount 3 and no match there are 4 calls and 3 sleeps.
                // Exceptions from the action are not caught here.
                do
                {
                    s_logger.TraceFormat("Retry #{0}...", ++retryIter);
                    returnValue = action();
                    retryCount--;
                    // The sleep follows every retry, including one that produced the success
                    // value.
                    Thread.Sleep(retryInterval);
                } while (!EqualityComparer<T>.Default.Equals(returnValue, successValue) && retryCount > 0);
            }

            // The last value is returned even when it never matched, so callers must compare it
            // themselves.
            return returnValue;
        }

        /// <summary>
        /// Tries to invoke the action up to retryCount times.
        /// </summary>
        public static T Do2<T>(Func<T> action, TimeSpan retryInterval, int retryCount, List<Type> exceptionTypeList)
        {
            var exceptions = new List<Exception>();

            for (int i = 0; i <= retryCount; i++)
            {
                try
                {
                    if (i > 0)
                    {
                        s_logger.TraceFormat("Retry #{0}...", i);
                    }
                    return action();
                }
                catch (Exception ex)
                {
                    // Cast a clast net of the given exception types to retry within the given count
                    bool exceptionTypeMatch = false;
                    foreach (var type in exceptionTypeList)
                    {
                        // IsAssignableFrom also matches derived types, unlike the exact match in
                        // Do<T, T2>. An empty list rethrows every exception.
                        if (type.IsAssignableFrom(ex.GetType()))
                        {
                            exceptionTypeMatch = true;
                            exceptions.Add(ex);
                            Thread.Sleep(retryInterval);
                            // The break keeps it to one record and one sleep per failure when
                            // several listed types match.
                            break;
                        }
                    }
                    if (!exceptionTypeMatch)
                    {
                        throw ex; // Not an exception type we should be trying again on
                    }
                }
            }
            throw exceptions[0];
        }

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(Retry));
    }
}
