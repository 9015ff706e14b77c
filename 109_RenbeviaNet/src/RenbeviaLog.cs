namespace Renbevia.Net
{
    using System;
    using System.Reflection;
    using Renbevia.DotNetDSI;
    using Renbevia.DotNetDSI.DataEngine;

    /// <summary>
    /// Responsible for out putting logs from RenbeviaDotNet
    /// </summary>
    internal static class RenbeviaLog
    {
        #region Fields

        /// <summary>
        /// The registry key to check for run-time logging enablement.
        /// </summary>
        private static readonly string REGISTRY_PRELOADLOGGING_VALUE = "C#PreloadLogging";

        /// <summary>
        /// Whether or not this is enabled.
        /// </summary>
        private static bool m_IsEnabled = true;

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Gets or sets whether this logger is enabled.
        /// </summary>
        internal static bool IsEnabled
        {
            // Logging is on only when all three hold: the local flag is set, a logger is assigned,
            // and that logger is itself enabled. Clearing any one of them silences every method
            // below.
            get { return m_IsEnabled && null != Log && Log.IsEnabled; }
            set { m_IsEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the logger to use.
        /// </summary>
        internal static ILogger Log { get; set; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Logs an exception.
        /// The exception type, message, and stack trace are logged using the Error log level.
        /// </summary>
        /// <param name="e">The exception log.</param>
        internal static void LogError(Exception e)
        {
            if (!IsEnabled)
            {
                return;
            }
            // Frame 0 is this method and frame 1 is its caller, so the log names the method that
            // called into this class. Adding a wrapper between them would shift the frame and log
            // the wrong method.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            MethodBase method = stackTrace.GetFrame(1).GetMethod();
            string function = method.Name;
            // Constructor frames report a generic method name, so the declaring type's name is
            // used in its place.
            if (method.IsConstructor)
            {
                function = method.DeclaringType.Name;
            }

            Log.LogError(method.DeclaringType.Namespace, method.DeclaringType.Name, function, e.Message + Environment.NewLine + e.StackTrace);
        }
        
        /// <summary>
        /// Log function entrance.
        /// The calling function name is logged at the Function log level.
        /// </summary>
        internal static void LogFunctionEntrance()
        {
            if (!IsEnabled)
            {
                return;
            }
            // Frame 1 is the caller, as in the other logging methods.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            MethodBase method = stackTrace.GetFrame(1).GetMethod();
            string function = method.Name;
            if (method.IsConstructor)
            {
                function = method.DeclaringType.Name;
            }
            Log.LogFunctionEntrance(method.DeclaringType.Namespace, method.DeclaringType.Name, function + "()", LogLevel.Trace);
        }

        /// <summary>
        /// Log function entrance.
        /// The calling function name is logged at the Function log level.
        /// </summary>
        /// <param name="parameters">The parameters with which the function was called.</param>
        public static void LogFunctionEntrance(params object[] parameters)
        {
            if (!IsEnabled)
            {
                return;
            }

            // Frame 1 is the caller, as in the other logging methods.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            MethodBase method = stackTrace.GetFrame(1).GetMethod();
            string function = method.Name;
            if (method.IsConstructor)
            {
                function = method.DeclaringType.Name;
            }
            function += "(";

            // A single null passed as the whole params argument arrives here as a null array
            // rather than as an array holding one null.
            if (null == parameters)
            {
                function += "null";
            }
            else
            {
                bool isFirst = true;
                foreach (object curobj in parameters)
                {
                    if(!isFirst)
                    {
                        function += ", ";
                    }
                    isFirst = false;

                    // Strings are tested before IEnumerable because a string is also enumerable.
                    // Otherwise it would be logged character by character inside angle brackets.
                    if(curobj is string)
                    {
                        if(null == curobj)
                        {
                            function += "null";
                        }
                        else
                        {
                            function += "\"" + curobj + "\"";
                        }
                    }
                    else if (curobj is System.Collections.IEnumerable)
                    {
                        // Collections are written inline in angle brackets. For example, Foo("a",
                        // new[] {1, 2}, null) logs as Foo("a", <1, 2>, null).
                        function += "<";
                        // The same first-item flag is reused for the inner list's separators.
                        isFirst = true;
                        foreach (object curarrayobj in curobj as System.Collections.IEnumerable)
                        {
                            if (!isFirst)
                            {
                                function += ", ";
                            }
                            isFirst = false;
                            function += curarrayobj ?? "null";
                        }
                        // The flag is set again after the inner list so that the next outer
                        // argument is preceded by a comma.
                        isFirst = false;
                        function += ">";
                    }
                    else
                    {
                        function += curobj ?? "null";
                    }
                }
            }
            function += ")";
            Log.LogFunctionEntrance(method.DeclaringType.Namespace, method.DeclaringType.Name, function, LogLevel.Trace);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        internal static void LogError(string message)
        {
            if (!IsEnabled)
            {
                return;
            }
            // Frame 1 is the caller, as in the other logging methods.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            MethodBase method = stackTrace.GetFrame(1).GetMethod();
            string function = method.Name;
            if (method.IsConstructor)
            {
                function = method.DeclaringType.Name;
            }
            Log.LogError(method.DeclaringType.Namespace, method.DeclaringType.Name, function, message);
        }

        /// <summary>
        /// Log a warning.
        /// </summary>
        /// <param name="message">The message to log</param>
        internal static void LogWarning(string message)
        {
            if (!IsEnabled)
            {
                return;
            }
            // Frame 1 is the caller, as in the other logging methods.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            MethodBase method = stackTrace.GetFrame(1).GetMethod();
            string function = method.Name;
            if (method.IsConstructor)
            {
                function = method.DeclaringType.Name;
            }
            Log.LogWarning(method.DeclaringType.Namespace, method.DeclaringType.Name, function, message);
        }

        /// <summary>
        /// Log with a Trace level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        internal static void LogTrace(string message)
        {
            if (!IsEnabled)
            {
                return;
            }
            // Frame 1 is the caller, as in the other logging methods.
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            MethodBase method = stackTrace.GetFrame(1).GetMethod();
            string function = method.Name;
            if (method.IsConstructor)
            {
                function = method.DeclaringType.Name;
            }
            Log.LogTrace(method.DeclaringType.Namespace, method.DeclaringType.Name, function, message);
        }

        /// <summary>
        /// Checks whether or not the logging should be preloaded.
        /// </summary>
        /// <param name="useRegistry">True if the registry should be used, false if logging should not be preloaded.</param>
        internal static void SetPreloadLogging(bool useRegistry)
        {
            // An existing logger is kept, so only the first call can decide whether preloading
            // happens.
            if(null != Log)
            {
                // We already have logging.
                return;
            }

            bool enableLogging = true;
            if (useRegistry)
            {
                try
                {
                    string enabled = (Utilities.GetRenbeviaRegistryValue(REGISTRY_PRELOADLOGGING_VALUE) as string);
                    // Only the exact string "1" enables logging. A missing value, a non-string
                    // value or any other text disables it.
                    enableLogging = "1" == enabled;
                }
                catch
                {
                    // Errors in reading the enabled value disable logging.
                    enableLogging = false;
                }
            }

            // When the registry is not consulted, enableLogging stays true, so a logger is always
            // created.
            if(enableLogging)
            {
                // All levels are turned on and both enable flags are set, so everything passes the
                // IsEnabled check from this point on.
                Log = new DSILogger("RenbeviaDotNet.log");
                Log.Level = LogLevel.Trace;
                Log.IsEnabled = true;
                IsEnabled = true;
            }
        }
        #endregion // Methods
    }
}
