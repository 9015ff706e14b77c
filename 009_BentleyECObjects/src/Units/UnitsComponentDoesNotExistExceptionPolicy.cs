using System;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
{
    /// <summary>
    /// Implements an exception policy for handling <see cref="UnitDoesNotExistException"/>s and 
    /// <see cref="DimensionDoesNotExistException"/>s..
    /// </summary>
    public class UnitsComponentDoesNotExistExceptionPolicy : IExceptionHandler
        {
        #region Member variables

        /// <summary>
        /// This constant is not read anywhere in this class; the helper supplies its own
        /// placeholder dimension name.
        /// </summary>
        private const string    DUMMY_DIMENSION_NAME    = "UNKNOWN_DIMENSION";
        private const string    POLICY_NAME             = "UnitsComponentDoesNotExistExceptionPolicy";

        /// <summary>
        /// This defaults to true, so the parameterless constructor lets the user be asked.
        /// </summary>
        private bool            m_askIfElementShouldBeAdded = true;

        #endregion   

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="UnitsComponentDoesNotExistExceptionPolicy"/> class.</summary>
        public UnitsComponentDoesNotExistExceptionPolicy()
            {
            }

        /// <summary>Initializes a new instance of the <see cref="UnitsComponentDoesNotExistExceptionPolicy"/> class.</summary>
        /// <param name="askUserIfElementShouldBeAdded">
        /// Whether or not to ask the user if a missing element should be added.
        /// </param>
        public UnitsComponentDoesNotExistExceptionPolicy (bool askUserIfElementShouldBeAdded)
            {
            m_askIfElementShouldBeAdded = askUserIfElementShouldBeAdded;
            }

        #endregion

        #region Public properties

        /// <summary>As an internal setting indicates if it's ok to add elements.</summary>
        public bool AskUserIfElementShouldBeAdded
            {
            get { return m_askIfElementShouldBeAdded; }
            }

        /// <summary>Gets the name the exception policy</summary>
        ///<returns> The policy name. </returns>
        public static string PolicyName
            {
            get { return POLICY_NAME; }
            }

        #endregion

        #region Overrides

        /// <summary>
        /// Logs  and handles (sometimes) the passed in <see cref="UnitDoesNotExistException"/> or 
        /// <see cref="DimensionDoesNotExistException"/>.
        /// </summary>
        /// <param name="e">A <see cref="UnitDoesNotExistException"/> or <see cref="DimensionDoesNotExistException"/> to handle.</param>
        /// <returns><c>True</c> to allow the re-throwing of the exception, and <c>false</c> to allow the exception to be suppressed.</returns>
        public bool HandleException (Exception e)
            {
            string message = null;
            string message2 = null;
            // The exception is logged before any add attempt, so it is recorded even when the
            // missing element is then added and the exception suppressed.
            HandlingPolicy.BuildStandardExceptionMessages (e, out message, out message2, /*shouldHandleException*/ true);
            ExceptionPolicyConfiguration.LogException (e, message, message2);

            // The result is inverted: adding the element means the exception is suppressed, and
            // any failure or refusal means it is rethrown.
            return !TryAddingMissingElement (e);
            }
        #endregion

        #region Private member functions

        /// <summary>
        /// Tries to handle the <see cref="UnitsElementDoesNotExistException"/> that was thrown.
        /// </summary>
        /// <param name="e">The <see cref="UnitsElementDoesNotExistException"/> that was thrown.</param>
        /// <remarks>
        /// This will only try to handle the exception if the exception instance is one of a type that should be handled.  
        /// Those types are:
        /// <list type="bullet">
        /// <item>
        /// <description><see cref="UnitDoesNotExistException"/></description>
        /// </item>
        /// <item>
        /// <description><see cref="DimensionDoesNotExistException"/></description>
        /// </item>
        /// <item>
        /// <description><see cref="KindOfQuantityDoesNotExistException"/></description>
        /// </item>
        /// </list>
        /// <para>
        /// For any other reason this method will not adding any missing elements - and may throw an
        /// exception depending on logic contained in <see cref="HandleException"/>.
        /// </para>
        /// </remarks>
        /// <returns><c>true</c> if the missing element was added </returns>
        private bool TryAddingMissingElement (Exception e)
            {
            UnitDoesNotExistException           missingUnitException            = null;
            KindOfQuantityDoesNotExistException missingKoqException             = null;
            DimensionDoesNotExistException      missingDimensionException       = null;

            bool                                handled                         = false;

            // Only the first matching type is handled; exceptions of any other type return false
            // and are rethrown.
            if ((missingUnitException = e as UnitDoesNotExistException) != null)
                handled = HandleUnitDoesNotExistException (missingUnitException);
            else if ((missingKoqException = e as KindOfQuantityDoesNotExistException) != null)
                handled = HandleKindOfQuantityDoesNotExistException (missingKoqException);
            else if ((missingDimensionException = e as DimensionDoesNotExistException) != null)
                handled = HandleDimensionDoesNotExistException (missingDimensionException);

            return handled;
            }

        private bool HandleUnitDoesNotExistException (UnitDoesNotExistException missingUnitException)
            {
            if (String.IsNullOrEmpty (missingUnitException.UnitName))
                return false;

            // The exception message is used as the dialog caption. The flag from this policy can
            // stop the dialog, but a remembered user choice still applies.
            if (MissingUnitsElementHelper.ElementShouldBeAdded(missingUnitException.Message, LocalizableStrings.unitString, missingUnitException.UnitName, this.AskUserIfElementShouldBeAdded))
                {
                Unit missingUnit = null;
                MissingUnitsElementHelper.AddMissingUnit (missingUnitException.UnitName, missingUnitException.DimensionName, out missingUnit);
                // This returns true even when the unit already existed and AddMissingUnit added
                // nothing.
                return true;
                }

            return false;
            }

        private bool HandleKindOfQuantityDoesNotExistException (KindOfQuantityDoesNotExistException missingKOQException)
            {
            if (String.IsNullOrEmpty (missingKOQException.KindOfQuantityName))
                return false;

            if (MissingUnitsElementHelper.ElementShouldBeAdded (missingKOQException.Message, LocalizableStrings.kindOfQuantityString, missingKOQException.KindOfQuantityName, this.AskUserIfElementShouldBeAdded))
                {
                KindOfQuantity missingKoq = null;
                // A null or empty dimension name falls back to the placeholder dimension inside
                // the helper.
                MissingUnitsElementHelper.AddingMissingKindOfQuantity (missingKOQException.KindOfQuantityName, missingKOQException.DimensionName, out missingKoq);
                return true;
                }

            return false;
            }

        private bool HandleDimensionDoesNotExistException (DimensionDoesNotExistException missingDimensionException)
            {
            if (String.IsNullOrEmpty (missingDimensionException.DimensionName))
                return false;

            if (MissingUnitsElementHelper.ElementShouldBeAdded (missingDimensionException.Message, LocalizableStrings.dimensionString, missingDimensionException.DimensionName, this.AskUserIfElementShouldBeAdded))
                {
                Dimension missingDimension = null;
                MissingUnitsElementHelper.AddMissingDimension (missingDimensionException.DimensionName, out missingDimension);
                return true;
                }

            return false;
            }
        #endregion
        }
}
