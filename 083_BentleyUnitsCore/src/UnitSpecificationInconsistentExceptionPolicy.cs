using System;
using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// Exception policy for unit exceptions.
    /// </summary>
    public class UnitSpecificationInconsistentExceptionPolicy : Bentley.Exceptions.IExceptionHandler
        {
        // Application setting that suppresses the exceptions.
        private const string SUPPRESS_APP_SETTING = "SuppressUnitSpecificationInconsistentExceptions"; 

        /// <summary>
        /// Default constructor.  Exceptions are not suppressed.
        /// </summary>
        public UnitSpecificationInconsistentExceptionPolicy ()
            {
            }

        /// <summary>
        /// Creates an instance with the suppress exceptions option.
        /// </summary>
        public UnitSpecificationInconsistentExceptionPolicy (bool suppressExceptions)
            {
            SuppressExceptions = suppressExceptions;
            }

        /// <summary>
        /// Retrieve the 'singleton' policy instance out of the Bentley.Exceptions.ExceptionPolicyConfiguration.  If not
        /// found, create a new instance.  This allows us to get an exception policy to handle whatever
        /// compile or runtime settings we might want.
        /// </summary>
        public static UnitSpecificationInconsistentExceptionPolicy ObtainPolicy ()
            {
            IExceptionHandler handler;
            // The first caller registers a default instance under PolicyName, so later calls share
            // that same handler object.
            if (!ExceptionPolicyConfiguration.TryGetHandlingPolicy (PolicyName, out handler))
                {
                handler = new UnitSpecificationInconsistentExceptionPolicy ();
                ExceptionPolicyConfiguration.AddHandlingPolicy (PolicyName, handler);
                }

            // If a handler of another type was registered under this name, the cast yields null
            // rather than throwing.
            return handler as UnitSpecificationInconsistentExceptionPolicy;
            }

        /// <summary>
        /// Do not throw unit specification inconsistent exceptions when this is set.  The application
        /// setting, when present, takes precedence over the assigned value.
        /// </summary>
        public bool SuppressExceptions
            {
            get
                {
                bool val = false;
                // A missing or unparsable setting fails TryParse and falls through to the assigned
                // value; a valid "true" or "false" always overrides the constructor option and the
                // setter.
                if (bool.TryParse (System.Configuration.ConfigurationManager.AppSettings.Get (SUPPRESS_APP_SETTING), out val))
                    return val;

                return m_suppressExceptions;
                }
            set
                {
                m_suppressExceptions = value;
                }
            }
        bool m_suppressExceptions;

        /// <summary>
        /// The name you need to add to the configuration file in order for this policy object to be found and operate.
        /// </summary>
        public static string PolicyName
            {
            get
                {
                // This must match the name used when the policy is registered, or ObtainPolicy and
                // a configured entry would not find each other.
                return "UnitSpecificationInconsistentExceptionPolicy";
                }
            }

        /// <summary>
        /// Handler for unit exceptions.  Logs the exception and reports whether it should be thrown.
        /// </summary>
        public bool HandleException (System.Exception e)
            {
            string userMessage = null;
            string logMessage = null;
            Bentley.Exceptions.HandlingPolicy.BuildStandardExceptionMessages (e, out userMessage, out logMessage);

            // Every exception is logged before deciding, so suppressed errors still leave a
            // record.
            ExceptionPolicyConfiguration.LogException (e, userMessage, logMessage);
            return TryHandleException (e);
            }

        bool TryHandleException (System.Exception e)
            {
            // Only unit-inconsistency exceptions can be silenced; any other exception type is
            // always reported as to be thrown, whatever the setting.
            if (e is UnitSpecificationInconsistentException && SuppressExceptions)
                return false;   // do not throw

            return true;        // throw everything else
            }
        }    // Class UnitSpecificationInconsistentExceptionPolicy
    } 
