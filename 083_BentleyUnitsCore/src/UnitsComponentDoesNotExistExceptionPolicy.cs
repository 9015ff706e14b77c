using System;

using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// An exception policy implementation of a handler for <see cref="Bentley.Units.Core.UnitsComponentDoesNotExistException"/>.
    /// </summary>
    public class UnitsComponentDoesNotExistExceptionPolicy : IExceptionHandler
        {
        /// <summary>
        /// Same placeholder name as in MissingUnitsElementHelper; both must match for placeholders
        /// to share one Dimension.
        /// </summary>
        const string DUMMY_DIMENSION_NAME = "UNKNOWN_DIMENSION";     //  Used for missing dimension when the name of the dimension in the exception is null.
        const string POLICY_NAME = "UnitsComponentDoesNotExistExceptionPolicy";
	
        /// <summary>
        /// Default is to allow the dialog.
        /// </summary>
        bool m_askIfElementShouldBeAdded = true;

        /// <summary>
        /// Constructor, always asks user if missing element should be added to Library.
        /// </summary>
        public UnitsComponentDoesNotExistExceptionPolicy()
            {
            }

        /// <summary>
        /// Constructor to specify whether to ask the user whether to add missing element (<paramref name="askUserIfElementShouldBeAdded"/> == <code>true</code>)
        /// or not ask, always add missing element. (<paramref name="askUserIfElementShouldBeAdded"/> == <code>false</code>).
        /// </summary>
        public UnitsComponentDoesNotExistExceptionPolicy(bool askUserIfElementShouldBeAdded)
            {
            // With false, no dialog is shown; unless a choice was remembered, ElementShouldBeAdded
            // then returns false, nothing is added and the exception is rethrown.
            m_askIfElementShouldBeAdded = askUserIfElementShouldBeAdded;
            }

        /// <summary>
        /// Gets the flag set in the constructor whether to ask user if missing element should be temporarily to the Library.
        /// </summary>
        public bool AskUserIfElementShouldBeAdded 
            {
            get { return m_askIfElementShouldBeAdded; }
            }

        /// <summary>
        /// Gets the name of this unit specific exception policy.
        /// </summary>
        public static string PolicyName
            {
            get { return POLICY_NAME; }
            }

        /// <summary>
        /// Logs the exception then tries to add any missing user elements to the Library.
        /// </summary>
        /// <param name="e">The exception to handle.</param>
        /// <returns><code>true</code> if the application should rethrow the exception; otherwise, false.</returns>
        public bool HandleException(Exception e)
            {
            string message, title;
            HandlingPolicy.BuildStandardExceptionMessages(e, out message, out title);
            // Every exception passed in is logged, including types this policy does not add
            // elements for. The method returns the inverse of whether an element was added, so a
            // false result means the exception is not rethrown.
            ExceptionPolicyConfiguration.LogException(e, message, title);


            // If the element was added, do NOT rethrow, otherwise rethrow.
            return !TryAddingMissingElement(e);                 
            }

        #region Utility methods
        /// <summary>
        /// Exception types other than the three below return false, so they are always rethrown.
        /// </summary>
        bool TryAddingMissingElement (Exception e)
            {
            bool elementWasAdded = false;

            if (e is UnitDoesNotExistException)
                {
                elementWasAdded = HandleUnitDoesNotExistException((UnitDoesNotExistException)e);
                }
            else if (e is KindOfQuantityDoesNotExistException)
                {
                elementWasAdded = HandleKindOfQuantityDoesNotExistException((KindOfQuantityDoesNotExistException)e);
                }
            else if (e is DimensionDoesNotExistException)
                {
                elementWasAdded = HandleDimensionDoesNotExistException((DimensionDoesNotExistException)e);
                }

            return elementWasAdded;
            }


        bool HandleUnitDoesNotExistException (UnitDoesNotExistException missingUnitException)
            {
            // Without a name there is nothing to add, so the exception is rethrown.
            if (String.IsNullOrEmpty(missingUnitException.UnitName))
                {
                return false;
                }

            // The exception's own message becomes the dialog caption.
            if (MissingUnitsElementHelper.ElementShouldBeAdded(missingUnitException.Message, TextManager.Current["unitString"], 
                missingUnitException.UnitName, AskUserIfElementShouldBeAdded))
                {
                 Unit missingUnit = null;
                // True is returned even when a Unit of that name already existed, so the exception
                // is not rethrown in that case either.
                MissingUnitsElementHelper.AddMissingUnit (missingUnitException.UnitName, missingUnitException.DimensionName, out missingUnit);

                return true;
                }

            return false;
            }


        bool HandleKindOfQuantityDoesNotExistException(KindOfQuantityDoesNotExistException missingKOQException)
            {
            if (String.IsNullOrEmpty(missingKOQException.KindOfQuantityName))
                {
                return false;
                }

            if (MissingUnitsElementHelper.ElementShouldBeAdded(missingKOQException.Message, TextManager.Current["kindOfQuantityString"], 
                missingKOQException.KindOfQuantityName, AskUserIfElementShouldBeAdded))
                {
                KindOfQuantity missingKOQ = null;
                // An empty DimensionName is allowed here; the helper substitutes the placeholder
                // Dimension.
                MissingUnitsElementHelper.AddingMissingKindOfQuantity (missingKOQException.KindOfQuantityName, missingKOQException.DimensionName, out missingKOQ);

                return true;
                }

            return false;
            }

        bool HandleDimensionDoesNotExistException(DimensionDoesNotExistException missingDimensionException)
            {
            if (string.IsNullOrEmpty(missingDimensionException.DimensionName))
                {
                return false;
                }

            if (MissingUnitsElementHelper.ElementShouldBeAdded(missingDimensionException.Message, TextManager.Current["dimensionString"], missingDimensionException.DimensionName, AskUserIfElementShouldBeAdded))
                {
                Dimension missingDimension = null;
                MissingUnitsElementHelper.AddMissingDimension(missingDimensionException.DimensionName, out missingDimension);

                return true;
                }

            return false;
            }
        #endregion
        }
    }
