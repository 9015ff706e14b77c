using System;
using System.Configuration;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
{
  /// <summary>
  /// Implements an exception policy for handling <see cref="UnitSpecificationInconsistentException"/>s.
  /// </summary>
  /// <example>
  /// The following example provides examples of implementing an exception policy, modifying it and 
  /// testing it in the context of the Libraries exception handling support.
  /// 
  /// <code language="C#">
  /// public void SampleMethod()
  ///     {
  ///     UnitSpecificationInconsistentExceptionPolicy policy = UnitSpecificationInconsistentExceptionPolicy.ObtainPolicy();
  ///     
  ///     // Show the questions
  ///     // Turn notifications on
  ///     policy.SuppressExceptions = false;
  ///     
  ///     // This will throw the exception
  ///     try
  ///         {
  ///         ExceptionPolicyConfiguration.Default.ThrowOrLog (new Exception (), UnitsLibrary.Current);
  ///         }
  ///     catch (Exception)
  ///         {
  ///         }
  ///     
  ///     // Suppress the exceptions
  ///     policy.SuppressExceptions = true;
  ///     
  ///     // This will not throw the exception
  ///     try
  ///         {
  ///         ExceptionPolicyConfiguration.Default.ThrowOrLog (new Exception (), UnitsLibrary.Current);
  ///         }
  ///     catch (Exception)
  ///         {
  ///         }
  ///     }
  /// </code>
  /// </example>
  public class UnitSpecificationInconsistentExceptionPolicy : IExceptionHandler
    {
        private const string SUPPRESS_APP_SETTING = "SuppressUnitSpecificationInconsistentExceptions";

        #region Member variables

        private bool    m_suppressExceptions;

        #endregion   

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitSpecificationInconsistentExceptionPolicy"/> class.
        /// </summary>
        public UnitSpecificationInconsistentExceptionPolicy()
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitSpecificationInconsistentExceptionPolicy"/> class
        /// with the specified indication of whether or not to suppress the underlying <see cref="Exception"/>s.
        /// </summary>
        /// <param name="suppressExceptions">
        /// Indicates whether or not to suppress the exceptions (i.e. do not throw them out of the calls to the policy).
        /// </param>
        public UnitSpecificationInconsistentExceptionPolicy (bool suppressExceptions)
            {
            this.SuppressExceptions = suppressExceptions;
            }

        #endregion

        #region Public properties

        /// <summary>After this policy is created, you can obtain the policy using the name.</summary>
        public static UnitSpecificationInconsistentExceptionPolicy ObtainPolicy()
            {
            IExceptionHandler policy;

            // The policy is created and registered on first use, so later calls return the same
            // registered instance.
            if (!ExceptionPolicyConfiguration.TryGetHandlingPolicy (PolicyName, out policy))
                {
                policy  = new UnitSpecificationInconsistentExceptionPolicy ();
                ExceptionPolicyConfiguration.AddHandlingPolicy (PolicyName, policy);
                }
            // If another handler type was already registered under this name, the cast yields
            // null.
            return policy as UnitSpecificationInconsistentExceptionPolicy;
            }

        /// <summary>As an internal setting indicates if the exception should be suppressed.</summary>
        public bool SuppressExceptions
            {
            get
                {
                bool    suppress        = false;
                // An app setting that parses as a boolean overrides the value set in code; a
                // missing or unparsable value (e.g. "yes") falls back to the field. The setting is
                // read again on every call.
                string  suppressSetting = ConfigurationManager.AppSettings.Get (SUPPRESS_APP_SETTING);
                if (Boolean.TryParse (suppressSetting, out suppress))
                    return suppress;
                else
                    return m_suppressExceptions;
                }

            set
                {
                m_suppressExceptions = value;
                }
            }

        /// <summary>Gets the name the exception policy</summary>
        ///<returns> The policy name. </returns>
        public static string PolicyName
            {
            get
                {
                return "UnitSpecificationInconsistentExceptionPolicy";
                }
            }

        #endregion

        #region Overrides

        /// <summary>
        /// Checks the passed in exception to see if it should be redone in some way
        /// or if it should be let be.
        /// </summary>
        /// <param name="e">Exception to check</param>
        /// <returns><c>True</c> if the exception should be rethrown, <c>False</c> if the exception
        /// can be suppressed.</returns>
        public bool HandleException (Exception e)
            {
            string message = null;
            string message2 = null;

            // The policy passes false for the "handle" argument, while the missing-element policy
            // passes true.
            HandlingPolicy.BuildStandardExceptionMessages (e, out message, out message2, /*handle*/ false);
            // Every exception is logged, including ones that are later suppressed.
            ExceptionPolicyConfiguration.LogException (e, message, message2);

            return TryHandleException (e);
            }
        #endregion

        #region Private member functions

        /// <summary>
        /// Tries to handle the exception.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <returns></returns>
        private bool TryHandleException (Exception e)
            {
            // Any other exception type is always rethrown; only this type can be suppressed.
            UnitSpecificationInconsistentException exceptionToHandle = e as UnitSpecificationInconsistentException;

            // Only handle conditions of this exceptional nature
            if (exceptionToHandle != null)
                {
                // If we're supposed to suppress them then just do that and return false (no re-thrown exception)
                if (SuppressExceptions)
                    return false;
                }
            
            // If we've made it this far, allow the exception to be re-thrown
            return true;
            }

        #endregion
    }
}
