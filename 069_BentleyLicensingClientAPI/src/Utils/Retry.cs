/*
 * Runs a caller's action and repeats it when it throws, or when its result differs from a given
 * success value, pausing a fixed interval between tries and tracing each retry through the
 * supplied logger. Each overload without a count passes a default of 3 to its counterpart, and the
 * Action forms wrap the action as a function returning null so they share the generic loop. The
 * exception-based loops differ only in which exceptions lead to another try: any exception,
 * exactly one type, or any type in a list including subclasses. When all tries fail, the first
 * exception recorded is thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
namespace Bentley.Licensing.Client.API.Utils
{
    using global::Common.Logging;
    class Retry
    {
        /// <summary>
        /// Executes action.
        /// <para>Retries action on any exception.</para>
        /// </summary>
        public static void Do(ILog logger, Action action, TimeSpan retryInterval)
        {
            Do(logger, action, retryInterval, 3);
        }
        public static void Do(ILog logger, Action action, TimeSpan retryInterval, int retryCount)
        {
            // Wrapping the void action as a Func<object> that returns null lets the generic
            // exception loop do the work; the null result is discarded.
            Do<object>(logger, () =>
            {
                action();
                return null;
            }, retryInterval, retryCount);
        }
        /// <summary>
        /// Executes a function and returns its result.
        /// <para>Retries function on any exception.</para>
        /// </summary>
        public static T Do<T>(ILog logger, Func<T> action, TimeSpan retryInterval)
        {
            return Do<T>(logger, action, retryInterval, 3);
        }
        public static T Do<T>(ILog logger, Func<T> action, TimeSpan retryInterval, int retryCount)
        {
            var exceptions = new List<Exception>();
            int i;
            // The bound is inclusive, so retryCount counts tries beyond the first: with 3, i runs
            // 0 to 3 for four calls in all.
            for (i = 0; i <= retryCount; i++)
            {
                try
                {
                    // Only tries after the first are traced, numbered from 1.
                    if (i > 0)
                    {
                        logger.Trace($"Retry #{i}...");
                    }
                    return action();
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                    Thread.Sleep(retryInterval);
                }
            }
            throw exceptions[0];
        }

        /// <summary>
        /// Exception type based.
        /// </summary>
        /// <typeparam name="T">Function return type.</typeparam>
        /// <typeparam name="T2">Retry exception type.</typeparam>
        public static T Do<T, T2>(ILog logger, Func<T> action, TimeSpan retryInterval) where T2 : Exception
        {
            return Do<T, T2>(logger, action, retryInterval, 3);
        }
        public static T Do<T, T2>(ILog logger, Func<T> action, TimeSpan retryInterval, int retryCount) where T2 : Exception
        {
            var exceptions = new List<Exception>();
            int i;
            for (i = 0; i <= retryCount; i++)
            {
                try
                {
                    if (i > 0)
                    {
                        logger.Trace($"Retry #{i}...");
                    }
                    return action();
                }
                catch (Exception e)
                {
                    var type = typeof(T2);
                    // Comparing runtime types with Equals means only T2 itself qualifies; an
                    // exception of a subclass of T2 is rethrown at once with no retry.
                    if (e.GetType().Equals(type))
                    {
                        exceptions.Add(e);
                        Thread.Sleep(retryInterval);
                    }
                    else
                    {
                        throw e;
                    }
                }
            }
            throw exceptions[0];
        }

        /// <summary>
        /// Method return based.
        /// </summary>
        /// <typeparam name="T">Function return type.</typeparam>
        /// <param name="successValue">Result that ends the retries.</param>
        public static T Do<T>(ILog logger, Func<T> action, T successValue, TimeSpan retryInterval)
        {
            return Do<T>(logger, action, successValue, retryInterval, 3);
        }
        public static T Do<T>(ILog logger, Func<T> action, T successValue, TimeSpan retryInterval, int retryCount)
        {
            // The first call is made outside the loop and returned at once if it already equals
            // successValue, so no retry is traced then.
            var ret = action();

            if (EqualityComparer<T>.Default.Equals(ret, successValue))
            {
                return ret;
            }

            var i = 0;
            // A do-while runs at least once, so even a retryCount of 0 or less gives one retry;
            // with 3 there are at most three retries, four calls in all.
            // EqualityComparer<T>.Default gives reference equality for reference types that do not
            // override Equals.
            do
            {
                logger.Trace($"Retry #{++i}...");
                ret = action();
                retryCount--;
                Thread.Sleep(retryInterval);
            } while (!EqualityComparer<T>.Default.Equals(ret, successValue) && retryCount > 0);

            // When retries run out, the last result is returned even though it differs from
            // successValue; nothing is thrown.
            return ret;

        }

        /// <summary>
        /// Retry on exception option 2
        /// </summary>
        /// <typeparam name="T">Function return type.</typeparam>
        /// <param name="exceptionTypeList">Exception types that cause a retry.</param>
        public static T Do2<T>(ILog logger, Func<T> action, TimeSpan retryInterval, int retryCount, List<Type> exceptionTypeList)
        {
            var exceptions = new List<Exception>();
            int i;
            for (i = 0; i <= retryCount; i++)
            {
                try
                {
                    if (i > 0)
                    {
                        logger.Trace($"Retry #{i}...");
                    }
                    return action();
                }
                catch (Exception e)
                {
                    bool found = false;
                    foreach (Type type in exceptionTypeList)
                    {
                        // This matches when the thrown type is the listed type or derives from it.
                        if (type.IsAssignableFrom(e.GetType()))
                        {
                            found = true;

                            exceptions.Add(e);
                            Thread.Sleep(retryInterval);
                            break;
                        }
                    }

                    // An exception matching no entry in exceptionTypeList is rethrown without a
                    // retry, which is every exception when the list is empty.
                    if (!found)
                    {
                        throw e;
                    }
                }
            }
            // After all tries fail, the earliest collected exception is the one thrown.
            throw exceptions[0];
        }

    }
}
