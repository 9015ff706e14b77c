using System;
using System.Diagnostics;
using System.Reflection;
using System.Collections;

namespace Renbevia.DotNetDSI
{
    public static class LogUtilities
    {
        /// <summary>
        /// Method to log an error message via Renbevia.DotNetDSI.DSILogger.LogError
        /// using information from the calling method (namespace, class, and method names, passed exception's messages).
        /// It does nothing if the logger is not enabled.
        /// </summary>
        /// <param name="log">The logger object to use.</param>
        /// <param name="e">The exception to log an description of.</param>
        public static void LogError(ILogger log, Exception e)
        {
            Utilities.NullCheck("log", log);
            // Returns before the exception null check, so a null exception goes unnoticed while
            // logging is off.
            if (!log.IsEnabled) { return; }
            Utilities.NullCheck("e", e);

            StackTrace stackTrace = new StackTrace();
            // Frame 1 is the method that called this helper, so it must be called directly and not
            // through another wrapper.
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string methodName = methodBase.Name;
            // A constructor's method name is ".ctor", so the type name is used in its place.
            if (methodBase.IsConstructor) { methodName = methodBase.DeclaringType.Name; }
            // The message and stack trace go on separate lines of the same log entry.
            log.LogError(
                methodBase.DeclaringType.Namespace,
                methodBase.DeclaringType.Name,
                methodName, e.Message + Environment.NewLine + e.StackTrace);
        }
        
        /// <summary>
        /// Method to log an error message via Renbevia.DotNetDSI.DSILogger.LogError
        ///     using information from the calling method (namespace, class, and method names, passed in message).
        /// It does nothing if the logger is not enabled.
        /// </summary>
        /// <param name="log">The logger object to use.</param>
        /// <param name="message">The message to write.</param>
        public static void LogError(ILogger log, string message)
        {
            Utilities.NullCheck("log", log);
            if (!log.IsEnabled) { return; }
            StackTrace stackTrace = new StackTrace();
            // Same caller lookup as above; inlining by the JIT can make it report a different
            // frame.
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string methodName = methodBase.Name;
            if (methodBase.IsConstructor) { methodName = methodBase.DeclaringType.Name; }
            log.LogError(
                methodBase.DeclaringType.Namespace,
                methodBase.DeclaringType.Name,
                methodName, message);
        }

        /// <summary>
        /// Method to log a warning message via Renbevia.DotNetDSI.DSILogger.LogWarning
        ///     using information from the calling method (namespace, class, and method names, passed in message).
        /// It does nothing if the logger is not enabled.
        /// </summary>
        /// <param name="log">The logger object to use.</param>
        /// <param name="message">The message to write.</param>
        public static void LogWarning(ILogger log, string message)
        {
            Utilities.NullCheck("log", log);
            if (!log.IsEnabled) { return; }
            StackTrace stackTrace = new StackTrace();
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string methodName = methodBase.Name;
            if (methodBase.IsConstructor) { methodName = methodBase.DeclaringType.Name; }
            log.LogWarning(
                methodBase.DeclaringType.Namespace,
                methodBase.DeclaringType.Name,
                methodName, message);
        }

        /// <summary>
        /// Method to log a tracing message via Renbevia.DotNetDSI.DSILogger.LogTrace
        ///     using information from the calling method (namespace, class, and method names, passed in message).
        /// It does nothing if the logger is not enabled.
        /// </summary>
        /// <param name="log">The logger object to use.</param>
        /// <param name="message">The message to write.</param>
        public static void LogTrace(ILogger log, string message)
        {
            Utilities.NullCheck("log", log);
            if (!log.IsEnabled) { return; }
            StackTrace stackTrace = new StackTrace();
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string methodName = methodBase.Name;
            if (methodBase.IsConstructor) { methodName = methodBase.DeclaringType.Name; }
            log.LogTrace(
                methodBase.DeclaringType.Namespace,
                methodBase.DeclaringType.Name,
                methodName, message);
        }

        /// <summary>
        /// Method to log a function entrance via Renbevia.DotNetDSI.DSILogger.LogFunctionEntrance
        ///     using information from the calling method (namespace, class, and method names).
        /// It does nothing if the logger is not enabled.
        /// </summary>
        /// <param name="log">The logger object to use.</param>
        /// <remarks>This function should be called upon entering a function</remarks>
        public static void LogFunctionEntrance(ILogger log)
        {
            Utilities.NullCheck("log", log);
            if (!log.IsEnabled) { return; }
            StackTrace stackTrace = new StackTrace();
            // Frame 1 is the caller; the output reads as, for example, "Reset()".
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string methodName = methodBase.Name;
            if (methodBase.IsConstructor) { methodName = methodBase.DeclaringType.Name; }
            log.LogFunctionEntrance(
                methodBase.DeclaringType.Namespace,
                methodBase.DeclaringType.Name,
                methodName + "()");
        }
        
        /// <summary>
        /// Method to log a function entrance via Renbevia.DotNetDSI.DSILogger.LogFunctionEntrance
        ///     using information from the calling method (namespace, class, and method names, passed in parameters).
        /// It does nothing if the logger is not enabled.
        /// </summary>
        /// <param name="log">The logger object to use.</param>
        /// <param name="parameters">The list of parameter that the calling function was invoked with.</param>
        /// <remarks>This function should be called upon entering a function</remarks>
        public static void LogFunctionEntrance(ILogger log, params Object[] parameters)
        {
            Utilities.NullCheck("log", log);
            if (!log.IsEnabled) { return; }
            StackTrace stackTrace = new StackTrace();
            MethodBase methodBase = stackTrace.GetFrame(1).GetMethod();
            string methodName = methodBase.Name;
            if (methodBase.IsConstructor) { methodName = methodBase.DeclaringType.Name; }

            methodName += "(";
            // Only happens when null is passed as the whole array, which prints as "(null)".
            if (null == parameters)
            {
                methodName += "null";
            }
            else
            {
                bool firstParameter = true;
                foreach (Object param in parameters)
                {
                    if (!firstParameter) { methodName += ", "; }
                    firstParameter = false;

                    // String is also IEnumerable, but need to be handled differently
                    if (param is String)
                    {
                        string stringParam = (string)param;
                        if( stringParam == null )
                        {
                            methodName += "null";
                        }
                        else
                        {
                            // Strings are quoted, so "ab" is logged as "ab" wrapped in double
                            // quotes rather than left as a bare sequence of characters.
                            methodName += ( "\"" + stringParam + "\"" );
                        }
                    }
                    else if (param is IEnumerable)
                    {
                        methodName += "<";
                        firstParameter = true;
                        foreach (Object field in (IEnumerable)param)
                        {
                            if (!firstParameter) { methodName += ", "; }
                            firstParameter = false;
                            methodName += field == null ? "null" : field;
                        }
                        // Restores the flag after the inner loop, so the next outer argument still
                        // gets its comma.
                        firstParameter = false;
                        methodName += ">";
                    }
                    else
                    {
                        // Other values use their ToString; for example Move(Next, 1) logs
                        // "Move(Next, 1)".
                        methodName += param == null ? "null" : param;
                    }
                }
            }
            methodName += ")";

            log.LogFunctionEntrance(
                methodBase.DeclaringType.Namespace,
                methodBase.DeclaringType.Name,
                methodName);
        }
    }
}
