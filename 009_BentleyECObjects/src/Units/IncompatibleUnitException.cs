/*
 * Defines a user-facing exception for two units that cannot be used together, plus the usual
 * message, inner-exception and serialization constructors. The two-unit constructor builds its
 * message before the base constructor runs. CreateMessage asks SetStrings for each unit's name,
 * dimension name and base unit name, then fills a localized format string with the six values.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Thrown when two units are not compatible
    /// </summary>
    [Serializable]
    public class IncompatibleUnitException : UserFriendlyException
        {
        /// <summary>
        /// Default constructor
        /// </summary>
        public IncompatibleUnitException ()
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="unitA">The first unit.</param>
        /// <param name="unitB">The second unit.</param>
        public IncompatibleUnitException (Unit unitA, Unit unitB) : base (CreateMessage (unitA, unitB))
            {
            }

        /// <summary>
        /// Static because it runs inside the base-constructor call, before the instance exists. The
        /// format string receives its six arguments in this order: unit A's name, dimension and
        /// base unit, then the same three for unit B.
        /// </summary>
        private static string CreateMessage (Unit unitA, Unit unitB)
            {
            string unitAName, unitADimension, unitABaseUnit;
            SetStrings (unitA, out unitAName, out unitADimension, out unitABaseUnit);

            string unitBName, unitBDimension, unitBBaseUnit;
            SetStrings (unitB, out unitBName, out unitBDimension, out unitBBaseUnit);

            return string.Format (CultureInfo.CurrentCulture, LocalizableStrings.IncompatibleUnitsException, unitAName, unitADimension, unitABaseUnit, unitBName, unitBDimension, unitBBaseUnit);
            }

        private static void SetStrings (Unit unit, out string unitName, out string unitDimension, out string unitBaseUnit)
            {
            // A null unit yields the text "Null" for all three values, so the message can still be
            // built when either argument is missing.
            if (null == unit)
                {
                unitName = unitDimension = unitBaseUnit = "Null";
                return;
                }

            unitName = unit.Name;
            unitDimension = unit.Dimension.Name;
            unitBaseUnit = unit.BaseUnit.Name;
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public IncompatibleUnitException (string message) : base (message)
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        public IncompatibleUnitException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        protected IncompatibleUnitException (SerializationInfo serializationInfo, StreamingContext streamingContext) : base (serializationInfo, streamingContext)
            {
            }
        }
    }
