/*
 * Turns a schema class that carries the unit custom attribute into a Unit, reading its dimension,
 * unit system, conversion type and base unit name from that attribute. The base unit is looked up
 * first in the library units, then in the shared dictionary of units already built, and otherwise
 * built recursively from its own schema class. Each built unit is added to that dictionary, so
 * units built earlier can serve as base units for later ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.Units.Core;
using Bentley.Exceptions;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Units
    {
    public partial class UnitInitialization
        {
        #region Private Constants and Fields
        #endregion Private Constants and Fields
        #region Static Methods
        #endregion Static Methods
        #region Constructors
        #endregion Constructors
        #region Init Methods

        /// <summary>
        /// Returns the new unit and also registers it in unitsDictionary under its name, so the
        /// caller's dictionary grows as a side effect.
        /// </summary>
        private static Unit BuildUnitFromECClass (IECSchema unitsSchema, IECClass UnitClass, Dictionary<string, Unit> unitsDictionary)
            {
            IECInstance instance = UnitClass.GetCustomAttributes(UNIT_CUSTOMATTRIBUTE);

            if (instance == null)
                {
                string msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, "The Class '{0}' was expected to be a Unit but it does not have a '{1}' Custom Attribute", UnitClass.Name, UNIT_CUSTOMATTRIBUTE);
                throw ThrowingPolicy.Apply(new MalformedUnitException(msg));
                }

            string dimension = instance.GetAsString("Dimension");
            string unitSystem = instance.GetAsString("UnitSystem");
            string conversionType = instance.GetAsString("ConversionType");
            string baseUnitName = instance.GetAsString("BaseUnit");

            if (string.IsNullOrEmpty(baseUnitName))
                {
                string message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "The Unit '{0}' from the schema '{1}' does not have a base Unit.", UnitClass.Name, unitsSchema.FullName);
                throw ThrowingPolicy.Apply(new MalformedUnitException(message));
                }

            // Both values stay 0 unless the conversion type asks for them, so a unit of another
            // converter type carries a zero factor and offset.
            double conversionFactor = 0;
            double conversionOffset = 0;

            if (conversionType == FACTOR_CONVERTER || conversionType == FACTOR_OFFSET_CONVERTER)
                {
                IECPropertyValue value = instance.GetPropertyValue("ConversionFactor");
                if (null != value)
                    {
                    conversionFactor = value.DoubleValue;
                    }
                }

            if (conversionType == FACTOR_OFFSET_CONVERTER)
                {
                IECPropertyValue value = instance.GetPropertyValue("ConversionOffset");

                // The offset is read only for the factor-offset type and only when the value is
                // present and not null; otherwise it stays 0.
                if (value != null && !value.IsNull)
                    conversionOffset = value.DoubleValue;
                }

            UnitSystem unitsUnitSystem = UnitSystem.FromSerializedString(unitSystem);

            Dimension unitsDimension = LibraryUnits.Current.GetDimension(dimension);

            //convert the base unit if it exits in the dictionary
            Unit baseUnit = null;
            // A unit that names itself as its base is a base unit and keeps a null baseUnit.
            if (UnitClass.Name != baseUnitName)
                {
                // Units already known to the library take precedence over units built from this
                // schema.
                baseUnit = LibraryUnits.Current.GetUnit(baseUnitName);
                if (null == baseUnit)
                    {
                    if (!unitsDictionary.TryGetValue(baseUnitName, out baseUnit))
                        {
                        // The base unit was not found in the dictionary either ... which means, we have a problem.
                        // Its possible the base unit was missing.  But given that we've been passed all the units in
                        // schema it means that they had a loop
                        // OR...
                        // The base unit was defined later in the schema ... (not bloody likley, but it can happen)
                        // so lets go find it ourselves...
                        IECClass baseUnitClass = unitsSchema.GetClass(baseUnitName);

                        if (null == baseUnitClass)
                            {
                            throw ThrowingPolicy.Apply(new UnitDoesNotExistException(baseUnitName));
                            }

                        // The recursive call adds the base unit to the dictionary before
                        // returning, so later units that share this base find it there.
                        baseUnit = BuildUnitFromECClass(unitsSchema, baseUnitClass, unitsDictionary);
                        }
                    }
                }

            Unit newUnit = ConstructUnitInstance(unitsSchema, UnitClass, conversionType, baseUnit, conversionFactor, conversionOffset, unitsUnitSystem, unitsDimension);

            // Dictionary.Add throws if a unit with this name is already present.
            unitsDictionary.Add(newUnit.Name, newUnit);
            return newUnit;
            }

        #endregion
        }
    }
