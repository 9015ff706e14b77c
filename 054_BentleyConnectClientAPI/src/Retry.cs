/*
 * Runs an action again after failures, sleeping a fixed interval between attempts and tracing each
 * retry number to the logger. Overloads without a count use 3, and the Action overloads wrap the
 * action as a Func. The exception-based variants differ in which exceptions they retry: any
 * exception, only the exact type T2, or any type assignable to an entry in a list. These variants
 * rethrow the first captured exception once all attempts fail. The successValue variant retries
 * when the result does not match, not when an exception occurs.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.API
{
    internal class Retry
    {
        public static void Do(ICCLogger logger, Action action, TimeSpan retryInterval)
        {
            Do(logger, action, retryInterval, 3);
        }

        public static void Do(ICCLogger logger, Action action, TimeSpan retryInterval, int retryCount)
        {
            // Wraps the action as a Func that returns null so the generic loop can run it; the
            // null result is discarded.
            Do<object>(logger, () => { action.Invoke(); return null; }, retryInterval, retryCount);
        }

        public static T Do<T>(ICCLogger logger, Func<T> action, TimeSpan retryInterval)
        {
            return Do<T>(logger, action, retryInterval, 3);
        }

        public static T Do<T>(ICCLogger logger, Func<T> action, TimeSpan retryInterval, int retryCount)
        {
            var exceptions = new List<Exception>();

            int i = 0;
            // The loop runs retryCount + 1 times, so the default of 3 gives up to four attempts;
            // it sleeps after every failure, including the last.
            while (i <= retryCount)
            {
                try
                {
                    if (i > 0)
                        logger.Trace($"Retry #{i}...");
                    return action();
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                    System.Threading.Thread.Sleep(retryInterval);
                }
                i++;
            }

            // Once all attempts have failed, the first exception is rethrown and the later ones
            // are dropped.
            throw exceptions[0];
        }

        public static T Do<T, T2>(ICCLogger logger, Func<T> action, TimeSpan retryInterval) where T2 : Exception
        {
            return Do<T, T2>(logger, action, retryInterval, 3);
        }

        public static T Do<T, T2>(ICCLogger logger, Func<T> action, TimeSpan retryInterval, int retryCount) where T2 : Exception
        {
            var exceptions = new List<Exception>();

            int i = 0;
            while (i <= retryCount)
            {
                try
                {
                    if (i > 0)
                        logger.Trace($"Retry #{i}...");
                    return action();
                }
                catch (Exception e)
                {
                    Type myType = typeof( T2 );
                    // Only the exact type T2 is retried; a subclass of T2, or any other exception,
                    // is rethrown at once.
                    if (e.GetType().Equals(myType))
                    {
                        exceptions.Add(e);
                        System.Threading.Thread.Sleep(retryInterval);
                    }
                    else
                    {
                        throw e;
                    }

                }
                i++;
            }

            throw exceptions[0];
        }

        public static T Do<T>(ICCLogger logger, Func<T> action, T successValue, TimeSpan retryInterval)
        {
            return Do<T>(logger, action, successValue, retryInterval, 3);
        }

        public static T Do<T>(ICCLogger logger, Func<T> action, T successValue, TimeSpan retryInterval, int retryCount)
        {
            // This variant retries based on the result, not on exceptions: an exception from
            // action goes straight to the caller.
            T result = action.Invoke();
            if ( EqualityComparer<T>.Default.Equals( result , successValue ) )
                return result;

            int retryTimes = 0;
            // With retryCount 3 and results that never match, action runs once plus three retries,
            // sleeping after each retry. Because the body runs before the test, a retryCount of 0
            // still gives one retry. The last result is returned whether or not it matched.
            do
            {
                logger.Trace( $"Retry #{++retryTimes}..." );
                result = action.Invoke();
                retryCount--;
                System.Threading.Thread.Sleep( retryInterval );
            } while ( !EqualityComparer<T>.Default.Equals( result , successValue ) && retryCount > 0 );

            return result;
        }

        /// <summary>
        /// Async with retry breaks connect client startup. Rewrite for support of backgrount connect client startup tasks and HUB calls.
        /// </summary>
        /// <param name="exceptionTypeList">List of exception type that needs retry attempt in case of exception</param>
        public static T Do2<T>(ICCLogger logger, Func<T> action, TimeSpan retryInterval, int retryCount, List<Type> exceptionTypeList)
        {
            var exceptions = new List<Exception>();

            int i = 0;
            while (i <= retryCount)
            {
                try
                {
                    if (i > 0)
                        logger.Trace($"Retry #{i}...");
                    return action();
                }
                catch (Exception e)
                {
                    bool isRetry = false;
                    foreach (Type exceptionType in exceptionTypeList)
                    {
                        // IsAssignableFrom lets subclasses of a listed type count as retryable;
                        // the first matching entry triggers the sleep and the retry.
                        if (exceptionType.IsAssignableFrom(e.GetType()))
                        {
                            isRetry = true;
                            exceptions.Add(e);
                            System.Threading.Thread.Sleep(retryInterval);
                            break;
                        }
                    }
                    
                    // An exception that matches no listed type, or any exception when the list is
                    // empty, is rethrown at once.
                    if (!isRetry)
                    {
                        throw e;
                    }
                }
                i++;
            }

            throw exceptions[0];
        }

    }
}
