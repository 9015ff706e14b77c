using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.Logging;

namespace Bentley.Exceptions
{
    /// <summary>
    /// Holds the exception settings and registries for the whole AppDomain, except
    /// IgnoringExceptions, which is kept per thread. Static field initializers run in declaration
    /// order, so any field an initializer reads must be declared above it.
    /// </summary>
    public static class ExceptionPolicyConfiguration
    {
        /// <summary>
        /// ThreadStatic gives each thread its own copy, which starts false on every thread. Setting
        /// it on one thread does not change logging levels or dialog checks on any other thread.
        /// </summary>
        [ThreadStatic]
        private static bool s_ignoringExceptions;

        #region Public Interface (SuppressDialogs)

        public static bool IgnoringExceptions
        {
            get { return s_ignoringExceptions; }
            set { s_ignoringExceptions = value; }
        }

        /// <summary>
        /// This must stay declared above s_suppressDialogs, because that field's initializer reads
        /// this name. A null name would make GetEnvironmentVariable throw during type
        /// initialization.
        /// </summary>
        private static string SuppressDialogsEnvironmentName = "BENTLEYEXCEPTIONS_SUPPRESSDIALOGS";

        private static bool InitializeSuppressDialoges()
        {
            string value = Environment.GetEnvironmentVariable(SuppressDialogsEnvironmentName);
            // If the variable is unset, dialogs are not suppressed.
            if (null == value)
                return false;

            // Accepts "true" or "false" in any letter case, with surrounding white space. Any
            // other text throws FormatException inside the static initializer, and it surfaces as
            // a TypeInitializationException on first use of the class.
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        //Set to true when the test your testing shouldn't bring up any dialoges
        private static bool s_suppressDialogs = InitializeSuppressDialoges();

        /// <summary>
        /// Set this to true if your testing should avoid bringing up dialoges
        /// </summary>
        public static bool SuppressDialogs
        {
            // The starting value comes from the environment variable, read once at type
            // initialization. Later changes to the variable are not seen.
            get { return s_suppressDialogs; }
            set { s_suppressDialogs = value; }
        }
        #endregion

        #region Public Interface (ShowUserDialogsForExceptions)
        private static bool s_showUserDialogs = true;

        /// <summary>
        /// Returns true if user is allowed to see dialog boxes for exceptions
        /// </summary>
        public static bool ShowUserDialogsForExceptions
        {
            get { return s_showUserDialogs; }
            set { s_showUserDialogs = value; }
        }

        /// <summary>
        /// Use this method to determine if it possible to show a dialog to the user.
        /// </summary>
        public static bool CanShowUserDialog()
        {
            // All four must hold: an interactive session (false in a Windows service), dialogs
            // allowed by the application, dialogs not suppressed, and the current thread not
            // ignoring exceptions.
            return (Environment.UserInteractive && ShowUserDialogsForExceptions && !SuppressDialogs && !IgnoringExceptions);
        }
        #endregion

        #region Public Interface (DefaultHandlePolicy)

        private static string s_defaultHandlePolicy = HandlingPolicy.Names.Core;

        /// <summary>
        /// This is the name of the default policy to use when calling HandlingPolicy.Apply().
        /// Use this property to set the default policy for the current AppDomain.
        /// Default Value - HandlingPolicy.Names.Core
        /// </summary>
        public static string DefaultHandlingPolicy
        {
            get { return s_defaultHandlePolicy; }

            set
            {
                // Only a registered name is accepted, and names compare case-sensitively, so
                // "core" is rejected. A null value throws ArgumentNullException from the
                // dictionary lookup, not ProgrammerException.
                if (HandlingPolicyExists(value))
                {
                    s_defaultHandlePolicy = value;
                    return;
                }
                throw new ProgrammerException("ExceptionPolicyConfiguration.DefaultHandlingPolicy: The policy name: " + value + " is not a known policy.");
            }
        }
        #endregion

        #region Public Interface (IExceptionHandler Policies)
        /// <summary>
        /// Keys are case-sensitive policy names. Nothing in this class removes or replaces an
        /// entry, so the two built-in handlers stay registered under their names.
        /// </summary>
        internal static Dictionary<string, IExceptionHandler> s_exceptionHandlers = InitializeExceptionHandlers();

        private static Dictionary<string, IExceptionHandler> InitializeExceptionHandlers()
        {
            //two built-in exception handlers, so two is the initial capacity
            Dictionary<string, IExceptionHandler> exceptionHandlers = new Dictionary<string, IExceptionHandler>(2);

            exceptionHandlers.Add(HandlingPolicy.Names.Core, new CoreExceptionHandler());
            exceptionHandlers.Add(HandlingPolicy.Names.LastChance, new LastChanceExceptionHandler());

            return exceptionHandlers;
        }

        #endregion

        #region Public Interface (ThrowingPolicies)

        private static string s_defaultThrowPolicy = ThrowingPolicy.Names.Logging;

        /// <summary>
        /// This is the name of the default policy to use when calling ThrowingPolicy.Apply().
        /// Use this property to set the default policy for the current AppDomain.
        /// </summary>
        public static string DefaultThrowingPolicy
        {
            get { return s_defaultThrowPolicy; }

            set
            {
                // Same rules as the handling-policy setter: the name must be registered and match
                // case exactly, and null throws ArgumentNullException.
                if (ThrowingPolicyExists(value))
                {
                    s_defaultThrowPolicy = value;
                    return;
                }
                throw new ProgrammerException("ExceptionPolicyConfiguration.DefaultThrowingPolicy: The policy name: " + value + " is not a known policy.");
            }
        }
        #endregion

        #region Public Interface (IExceptionThrower Policies)
        internal static Dictionary<string, IExceptionThrower> s_exceptionThrowers = InitializeExceptionThrowers();

        private static Dictionary<string, IExceptionThrower> InitializeExceptionThrowers()
        {
            //two built-in exception throwers, so two is the initial capacity
            Dictionary<string, IExceptionThrower> exceptionThrowers = new Dictionary<string, IExceptionThrower>(2);

            exceptionThrowers.Add(ThrowingPolicy.Names.Logging, new LoggingExceptionThrower());
            exceptionThrowers.Add(ThrowingPolicy.Names.NoLogging, new NonLoggingExceptionThrower());

            return exceptionThrowers;
        }
        #endregion

        #region Public Interface (ExceptionCategory)

        /// <summary>
        /// Lookup is by exact runtime type, not by inheritance. An unlisted subclass of IOException
        /// falls back to EnvironmentalException, while FileNotFoundException, which is listed
        /// itself, is UserFriendlyException. The Exception entry matches only objects whose exact
        /// type is System.Exception.
        /// </summary>
        internal static Dictionary<Type, ExceptionCategory> s_knownExceptionCategoryDictionary = InitializeCustomExceptionCategories();

        private static Dictionary<Type, ExceptionCategory> InitializeCustomExceptionCategories()
        {
            Dictionary<Type, ExceptionCategory> exceptionCategoryDictionary = new Dictionary<Type, ExceptionCategory>();

            #region programmer exception types
            exceptionCategoryDictionary.Add(typeof(ArgumentNullException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(ArgumentException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(ArgumentOutOfRangeException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(NullReferenceException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(InvalidCastException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(InvalidOperationException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(ObjectDisposedException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(NotSupportedException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(NotImplementedException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(System.Runtime.Serialization.SerializationException), ExceptionCategory.ProgrammerException);
            exceptionCategoryDictionary.Add(typeof(System.Collections.Generic.KeyNotFoundException), ExceptionCategory.ProgrammerException);
            #endregion

            #region environmental exception types
            exceptionCategoryDictionary.Add(typeof(UnauthorizedAccessException), ExceptionCategory.EnvironmentalException);
            exceptionCategoryDictionary.Add(typeof(System.Security.SecurityException), ExceptionCategory.EnvironmentalException);
            exceptionCategoryDictionary.Add(typeof(System.IO.IOException), ExceptionCategory.EnvironmentalException);

            // exception types that shouldn't be encountered and are unsolvable by user.
            exceptionCategoryDictionary.Add(typeof(Exception), ExceptionCategory.EnvironmentalException);
            exceptionCategoryDictionary.Add(typeof(ApplicationException), ExceptionCategory.EnvironmentalException);

            #endregion

            #region user input exception types
            exceptionCategoryDictionary.Add(typeof(System.IO.FileNotFoundException), ExceptionCategory.UserFriendlyException);
            exceptionCategoryDictionary.Add(typeof(System.IO.DirectoryNotFoundException), ExceptionCategory.UserFriendlyException);
            #endregion

            return exceptionCategoryDictionary;
        }

        /// <summary>
        /// Returns the ExceptionCategory value for the passed in exception.  If the exception isn't known, it
        /// will return ExceptionCategory.EnvironmentalException.
        /// </summary>
        /// <param name="e">Exception To Determine Category of</param>
        /// <returns></returns>
        public static ExceptionCategory GetExceptionCategory(System.Exception e)
        {
            // A BaseException carries its own Category, which takes precedence over the type
            // table. A null e throws from IsExceptionCategoryKnown.
            ExceptionCategory exceptionCategory = ExceptionCategory.EnvironmentalException;
            if (e is BaseException)
            {
                exceptionCategory = ((BaseException)e).Category;
            }
            else if (!ExceptionPolicyConfiguration.IsExceptionCategoryKnown(e, out exceptionCategory))
            {
                // This replaces the Unknown set by IsExceptionCategoryKnown, so an unlisted type
                // yields EnvironmentalException.
                exceptionCategory = ExceptionCategory.EnvironmentalException;
            }
            return exceptionCategory;
        }

        /// <summary>
        /// Registers a category for every later exception of exactly e's runtime type. The first
        /// registration wins: if the type is already listed, including the built-in types, nothing
        /// changes and false is returned. BaseException subclasses are unaffected, because their
        /// own Category is read first.
        /// </summary>
        public static bool SetCategoryForException(Exception e, ExceptionCategory exceptionCategory)
        {
            if (e == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("e", "ExceptionPolicyConfiguration.AddToExceptionTypeDictionary: Passed in exception is null."));
            }

            Type type = e.GetType();

            if (!s_knownExceptionCategoryDictionary.ContainsKey(type))
            {
                s_knownExceptionCategoryDictionary.Add(type, exceptionCategory);
                return true;
            }
            return false;
        }
        #endregion

        #region Public Interface (Policy Management)

        /// <summary>
        /// This method allows one to add a new policy into the system.  If added successfully, true is returned.  If the policy key
        /// already exists, the method doesn't insert the IExceptionHandler into the system and returns false.  If successful, 
        /// this IExceptionHandler can now participate in the exception policy.
        /// </summary>
        /// <param name="policyName">Name of the new policy to be used in calls to Apply passed as a string</param>
        /// <param name="exceptionHandler">The ExceptionHandler that will be called when this policy name is passed to apply</param>
        /// <returns></returns>
        public static bool AddHandlingPolicy(string policyName, IExceptionHandler exceptionHandler)
        {
            // Both null and "" are rejected, and each raises ArgumentNullException.
            if (String.IsNullOrEmpty(policyName))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("policyName", "ExceptionPolicyConfiguration.AddHandlingPolicy: parameter 'policyName' is null or empty."));
            }

            if (exceptionHandler == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("exceptionHandler", "ExceptionPolicyConfiguration.AddHandlingPolicy: parameter 'exceptionHandler' is null or empty."));
            }

            // Locks the dictionary itself; the Exists and TryGet methods take the same lock.
            lock (s_exceptionHandlers)
            {
                // An existing name is never overwritten. A second registration under "Core"
                // returns false, and the built-in handler stays.
                if (s_exceptionHandlers.ContainsKey(policyName))
                {
                    return false;
                }
                else
                {
                    s_exceptionHandlers.Add(policyName, exceptionHandler);
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns true if the policyName exists in the dictionary of handling policies.
        /// </summary>
        /// <param name="policyName"></param>
        /// <returns></returns>
        public static bool HandlingPolicyExists(string policyName)
        {
            lock (s_exceptionHandlers)
            {
                return s_exceptionHandlers.ContainsKey(policyName);
            }
        }

        /// <summary>
        /// Returns true if the exceptionHandler exist with this policy in the dictionary of handling policies.
        /// </summary>
        /// <param name="exceptionHandler"></param>
        /// <returns></returns>
        public static bool HandlingPolicyExists(IExceptionHandler exceptionHandler)
        {
            lock (s_exceptionHandlers)
            {
                // ContainsValue compares using the handler's Equals and scans every entry.
                return s_exceptionHandlers.ContainsValue(exceptionHandler);
            }
        }

        /// <summary>
        /// This method returns true if the policy named, policyName, exists in the system.  This policy,
        /// else, returns false and policy is null.
        /// </summary>
        /// <param name="policyName">Name of the policy to return if it exists in the system</param>
        /// <param name="policy">Pointer to the policy.  Will be null is return value is false</param>
        /// <returns></returns>
        public static bool TryGetHandlingPolicy(string policyName, out IExceptionHandler policy)
        {
            lock (s_exceptionHandlers)
            {
                // A null policyName throws ArgumentNullException. An unknown name returns false
                // and sets policy to null.
                return s_exceptionHandlers.TryGetValue(policyName, out policy);
            }
        }

        /// <summary>
        /// This method allows one to add a new policy into the system.  If added successfully, true is returned.  If the policy key
        /// already exists, the method doesn't insert the IExceptionThrower into the system and returns false.  If successful, 
        /// this IExceptionThrower can now participate in the exception policy.
        /// </summary>
        /// <param name="policyName">Name of the new policy to be used in calls to Apply and Throw passed as a string</param>
        /// <param name="exceptionThrower">The ExceptionThrower that will be called when this policy name is passed to apply</param>
        /// <returns></returns>
        public static bool AddThrowingPolicy(string policyName, IExceptionThrower exceptionThrower)
        {
            if (String.IsNullOrEmpty(policyName))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("policyName", "ExceptionPolicyConfiguration.AddThrowingPolicy: parameter 'policyName' is null or empty."));
            }

            if (exceptionThrower == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("exceptionThrower", "ExceptionPolicyConfiguration.AddThrowingPolicy: parameter 'exceptionThrower' is null or empty."));
            }

            lock (s_exceptionThrowers)
            {
                // A duplicate name returns false and keeps the first thrower registered under it.
                if (s_exceptionThrowers.ContainsKey(policyName))
                {
                    return false;
                }
                else
                {
                    s_exceptionThrowers.Add(policyName, exceptionThrower);
                    return true;
                }
            }
        }

        /// <summary>
        /// Returns true if the policyName exists in the system.
        /// </summary>
        /// <param name="policyName"></param>
        /// <returns></returns>
        public static bool ThrowingPolicyExists(string policyName)
        {
            lock (s_exceptionThrowers)
            {
                return s_exceptionThrowers.ContainsKey(policyName);
            }
        }

        /// <summary>
        /// This method returns true if the policy named, policyName, exists in the system.  This policy,
        /// else, returns false and policy is null.
        /// </summary>
        /// <param name="policyName">Name of the policy to return if it exists in the system</param>
        /// <param name="policy">Pointer to the policy.  Will be null is return value is false</param>
        /// <returns></returns>
        public static bool TryGetThrowingPolicy(string policyName, out IExceptionThrower policy)
        {
            lock (s_exceptionThrowers)
            {
                return s_exceptionThrowers.TryGetValue(policyName, out policy);
            }
        }

        #endregion

        #region Exception Logging

        /// <summary>
        /// The BentleyExceptionLoggerName is used to identify the name of the Logger log that
        /// exceptions which are caught using this policy are cast to.
        /// </summary>
        public static string BentleyExceptionLoggerName
        {
            get { return s_bentleyExceptionLoggerName; }
        }

        /// <summary>
        /// This must be declared above s_logger, whose initializer reads it through
        /// BentleyExceptionLoggerName. Declared later, it would still be null at that point.
        /// </summary>
        private static string s_bentleyExceptionLoggerName = "Bentley.Exceptions.Logger";

        private static ILogger s_logger = InitLogger();

        private static ILogger InitLogger()
        {
            return LoggerRegistry.CreateLogger(BentleyExceptionLoggerName);
        }

        /// <summary>
        /// Adds one line per inner exception, indented two spaces per level: the first inner
        /// exception at two spaces, its own inner exception at four. It recurses down the
        /// InnerException chain until that chain ends.
        /// </summary>
        private static void AppendInnerExceptionMessage(ref string message, Exception e, int depth)
        {
            var innerException = e.InnerException;

            if (null == innerException)
                return;

            string margin = new string(' ', (depth + 1) * 2);

            message += "\n" + margin + innerException.GetType().Name + ": " + innerException.Message;

            // A stack trace is added only for the innermost exception. It also requires that the
            // current thread is not ignoring exceptions and that the exception directly wrapping
            // it has not been marked as logged.
            if (null == innerException.InnerException && !IgnoringExceptions && !LoggedWhenThrown(e))
                message += "\n" + innerException.StackTrace;

            AppendInnerExceptionMessage(ref message, e.InnerException, ++depth);
        }

        /// <summary>
        /// Appends inner exceptions to the input message.  Handles all inner exceptions recursively.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="e"></param>
        public static void AppendInnerExceptionMessage(ref string message, Exception e)
        {
            // A null e throws NullReferenceException here. An exception without inner exceptions
            // leaves the message untouched, with no header line.
            if (null == e.InnerException)
                return;

            message += "\nNested exceptions:";

            AppendInnerExceptionMessage(ref message, e, 0);
        }

        /// <summary>
        /// Tracking entries older than this many minutes are pruned. Pruning runs only when
        /// MarkAsAlreadyLogged adds an entry, so until then old entries keep their exception
        /// objects referenced.
        /// </summary>
        internal static double LifetimeOfExceptionTrackingInMinutes = 5.0;

        // used to track if an exception has already been logged
        private static readonly Dictionary<Exception, DateTime> s_alreadyLoggedExceptions = new Dictionary<Exception, DateTime>();

        /// <summary>
        /// Returns true if the exception caught has been logged when it was thrown.
        /// </summary>
        /// <param name="e">Exception of interest</param>
        /// <returns></returns>
        public static bool LoggedWhenThrown(Exception e)
        {
            lock (s_alreadyLoggedExceptions)
            {
                return s_alreadyLoggedExceptions.ContainsKey(e);
            }
        }

        /// <summary>
        /// Log the exception without interfering with the exception being handled.  Attach the catchMessage to the
        /// logged exception.
        /// </summary>
        /// <param name="e">The exception being handled</param>
        /// <param name="fullMessage">The full log text being generated for the exception.  Logged when the exception is thrown.</param>
        /// <param name="catchMessage">Text added because of the exception being caught</param>
        public static void LogException(Exception e, string fullMessage, string catchMessage)
        {
            // If the exception HAS yet to be logged, then LOG the full message and..
            // #1: IS exception being ignored -> LOG an EXCEPTION DEBUG message 
            // #2: NOT ignoring exception -> LOG an EXCEPTION ERROR message.
            // If the exception HAS already been logged, then LOG that it was caught together with the catchMessage.

            if (!LoggedWhenThrown(e))
            {
                // While ignoring, the message is logged at debug level instead of error. The full
                // message is written only once per exception object while it is tracked.
                if (IgnoringExceptions)
                {
                    LogDebug(fullMessage);
                }
                else
                {
                    LogError(fullMessage);
                }

                // Marking after logging sends the next LogException call for the same object to
                // the else branch, which records only where the exception was caught.
                MarkAsAlreadyLogged(e);
            }
            else
            {
                // e.ToString() already holds the type, the message and the thrown stack.
                // catchMessage adds the catching location.
                string message = "\nThe Exception (" + e.GetType().Name + ") was caught.\nFULL MESSAGE - " + e.ToString() + "\n" + catchMessage + "\n";

                if (IgnoringExceptions)
                {
                    LogDebug(message);
                }
                else
                {
                    LogError(message);
                }
            }
        }

        private static void LogDebug(string message)
        {
            // Retries creating the logger if the initializer produced null. If it is still null,
            // the message is dropped without error.
            if (s_logger == null)
            {
                s_logger = LoggerRegistry.CreateLogger(BentleyExceptionLoggerName);
            }
            if (s_logger != null)
            {
                s_logger.debug(message);
            }
        }

        private static void LogError(string message)
        {
            if (s_logger == null)
            {
                s_logger = LoggerRegistry.CreateLogger(BentleyExceptionLoggerName);
            }
            if (s_logger != null)
            {
                s_logger.error(message);
            }
        }

        /// <summary>
        /// Add exception to dictionary so APIs can check later if exception has already been logged when thrown.
        /// </summary>
        /// <param name="e"></param>
        public static void MarkAsAlreadyLogged(Exception e)
        {
            // A single timestamp serves both as the new entry's time and as the base for the
            // pruning cutoff.
            DateTime ptime = DateTime.Now;
            lock (s_alreadyLoggedExceptions)
            {
                // Dictionary.Add throws ArgumentException if this exception is already tracked,
                // and ArgumentNullException for a null e. In either case the pruning below does
                // not run.
                s_alreadyLoggedExceptions.Add(e, ptime);

                DateTime dtime = ptime;
                // With the 5-minute lifetime, an entry stamped 6 minutes before the new one is
                // removed, and one stamped 4 minutes before stays. DateTime.Now is local time.
                dtime = dtime.AddMinutes(-LifetimeOfExceptionTrackingInMinutes);
                // Keys are collected first and removed after the loop, because removing from a
                // Dictionary while enumerating it throws InvalidOperationException.
                List<Exception> removeMe = null;
                foreach (KeyValuePair<Exception, DateTime> kvp in s_alreadyLoggedExceptions)
                {
                    if (kvp.Value < dtime)
                    {
                        if (null == removeMe)
                            removeMe = new List<Exception>();
                        removeMe.Add(kvp.Key);
                    }
                }
                if (null != removeMe)
                {
                    foreach (Exception xe in removeMe)
                    {
                        s_alreadyLoggedExceptions.Remove(xe);
                    }
                }
            }
        }

        #endregion

        #region Helper Methods (IsExceptionCategoryKnown)
        /// <summary>
        /// Returns true if the exception, e, has been added to the dictionary of known exceptions or
        /// returns true if e is a BaseException.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static bool IsExceptionCategoryKnown(System.Exception e, out ExceptionCategory exceptionCategory)
        {
            if (e == null)
            {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("e", "ExceptionPolicy.IsExceptionCategoryKnown: Passed in exception is null."));
            }
            Type type = e.GetType();

            if (e is BaseException)
            {
                exceptionCategory = ((BaseException)e).Category;
                return true;
            }
            else if (ExceptionPolicyConfiguration.s_knownExceptionCategoryDictionary.ContainsKey(type))
            {
                exceptionCategory = ExceptionPolicyConfiguration.s_knownExceptionCategoryDictionary[type];
                return true;
            }
            // Unknown is reported only by this method; GetExceptionCategory maps it to
            // EnvironmentalException.
            exceptionCategory = ExceptionCategory.Unknown;
            return false;
        }
        #endregion

        #region Public Methods for Controlling Ignoring Exceptions

        /// <summary>
        /// Returns an IDisposable scope object that when disposed restores the ignoring exceptions property to its previous value.
        /// </summary>
        /// <param name="ignoringExceptions"></param>
        /// <returns>IDisposable object</returns>
        public static IDisposable IgnoreExceptions(bool ignoringExceptions)
        {
            // The flag is per thread, so dispose the scope on the thread that created it. Nested
            // scopes restore the right value only when disposed in reverse order of creation.
            return new ControlsIgnoringExceptionsScope(ignoringExceptions);
        }

        /// <summary>
        /// Returns an IDisposable scope object that when disposed restores the ignoring exceptions property to its previous value.
        /// Note that this method will always enable the ignoring exceptions property.
        /// </summary>
        /// <returns>IDisposable object</returns>
        public static IDisposable StartIgnoringExceptions()
        {
            return new ControlsIgnoringExceptionsScope(true);
        }

        /// <summary>
        /// An IDisposable object that returns the ignoring exceptions property to the previous value when disposed
        /// </summary>
        private class ControlsIgnoringExceptionsScope : IDisposable
        {
            private readonly bool m_originalValue;

            internal ControlsIgnoringExceptionsScope(bool ignoringExceptions)
            {
                // The previous value is captured before the new one is set. Dispose restores that
                // captured value, so disposing twice just restores it again.
                m_originalValue = ExceptionPolicyConfiguration.IgnoringExceptions;
                ExceptionPolicyConfiguration.IgnoringExceptions = ignoringExceptions;
            }

            #region IDisposable Members

            public void Dispose()
            {
                ExceptionPolicyConfiguration.IgnoringExceptions = m_originalValue;
                GC.SuppressFinalize(this);
            }

            #endregion
        }

        #endregion
    }
}
