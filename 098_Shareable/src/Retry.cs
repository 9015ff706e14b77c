/*
 * Runs a delegate again until it succeeds, sleeping between attempts and tracing each retry. Every
 * overload without a count uses 3 retries. The exception-based forms make at most retryCount + 1
 * calls and then rethrow the first failure. The successValue form retries on a returned value
 * instead of on an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Bentley.Select.Shareable;

public static class Retry
{
    public static void Do(
        Action action,
        TimeSpan retryInterval)
    {
        Do(action, retryInterval, 3);
    }

    public static void Do(
        Action action,
        TimeSpan retryInterval,
        int retryCount)
    {
        // The Action is wrapped in a Func that returns null so that one generic loop serves both.
        Do<object>(() =>
        {
            action();
            return null;
        }, retryInterval, retryCount);
    }

    public static T Do<T>(
        Func<T> action,
        TimeSpan retryInterval)
    {
        return Do<T>(action, retryInterval, 3);
    }

    public static T Do<T>(
        Func<T> action,
        TimeSpan retryInterval,
        int retryCount)
    {
        var exceptions = new List<Exception>();

        // retry runs from 0 through retryCount, so retryCount 3 allows four calls; a sleep also
        // follows the final failure before the throw.
        for (int retry = 0; retry <= retryCount; retry++)
        {
            try
            {
                if (retry > 0) LoggerManager.GetLogger().Trace("Retry #{0}...",retry); 

                return action();
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
                Thread.Sleep(retryInterval);
            }
        }

        throw exceptions[0];
    }


    public static T Do<T,T2>(
        Func<T> action,
        TimeSpan retryInterval) where T2 : System.Exception
    {
        return Do<T,T2>(action, retryInterval, 3);
    }

    public static T Do<T, T2>(
        Func<T> action,
        TimeSpan retryInterval,
        int retryCount) where T2 : System.Exception
    {
        var exceptions = new List<Exception>();

        for (int retry = 0; retry <= retryCount; retry++)
        {
            try
            {
                if (retry > 0) LoggerManager.GetLogger().Trace("Retry #{0}...", retry);

                return action();
            }
            catch (Exception ex)
            {
                Type t2 = typeof(T2);
                // Only an exact type match is retried. An exception derived from T2 is rethrown at
                // once.
                if (ex.GetType().Equals(t2))
                {

                    exceptions.Add(ex);
                    Thread.Sleep(retryInterval);
                }
                else
                {
                    throw ex;
                }
            }
        }

        throw exceptions[0];
    }

    public static T Do<T>(Func<T> action, T successValue, TimeSpan retryInterval)
    {
        return Do<T>(action, successValue, retryInterval, 3);
    }

    public static T Do<T>(Func<T> action, T successValue, TimeSpan retryInterval, int retryCount)
    {
        T value = action();
        if (EqualityComparer<T>.Default.Equals(value, successValue))
            return value;

        // One call is made before the loop. If it misses, the do-while always calls at least once
        // more, even with retryCount 0. With retryCount 3 and no success, calls total 1 + 3 = 4.
        int retry = 0;
        do
        {
            LoggerManager.GetLogger().Trace("Retry #{0}...", ++retry);

            value = action();
            retryCount--;
            // The sleep follows every call in the loop, including one that just matched. The last
            // value is returned whether or not it matched.
            Thread.Sleep(retryInterval);
        } while (!EqualityComparer<T>.Default.Equals(value, successValue)
            && retryCount > 0);
        return value;
    }

    public static T Do2<T>(
        Func<T> action,
        TimeSpan retryInterval, int retryCount, List<Type> exceptionTypeList)
    {
        var exceptions = new List<Exception>();

        for (int retry = 0; retry <= retryCount; retry++)
        {
            try
            {
                if (retry > 0) LoggerManager.GetLogger().Trace("Retry #{0}...", retry);

                return action();
            }
            catch (Exception ex)
            {

                bool found = false;
                foreach (Type t2 in exceptionTypeList)
                {
                    // IsAssignableFrom also retries subclasses of any listed type. The first match
                    // wins, and any exception matching no listed type is rethrown.
                    if (t2.IsAssignableFrom(ex.GetType()))
                    {
                        found = true;
                        exceptions.Add(ex);
                        Thread.Sleep(retryInterval);
                        break;
                    }
                }
                if (!found)
                {
                    throw ex;
                }

            }
        }

        throw exceptions[0];
    }
}
