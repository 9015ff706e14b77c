using System;
using System.Globalization;

namespace Bentley.ECObjects.Units
    {
    /// <summary>
    /// Contains unit info to be used in units conversion.
    /// </summary>
    public class UnitInfo
        {
        /// <summary>
        /// The name of the unit this unit is based upon
        /// </summary>
        public string BaseUnitName { get; set; } 

        /// <summary>
        /// Conversion for this unit. 
        /// </summary>
        public IUnitConverter Converter { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="baseUnitName">The name of the unit this unit is based upon</param>
        /// <param name="converter">Conversion for this unit.</param>
        public UnitInfo (string baseUnitName, IUnitConverter converter)
            {
            this.BaseUnitName = baseUnitName;
            this.Converter = converter;
            }

        /// <summary>
        /// Tests if this unit is compatible (is of the same dimension) as the input unit.
        /// </summary>
        /// <param name="unit">Unit to test compatibility.</param>
        /// <returns>True if compatible.</returns>
        public bool IsCompatible (UnitInfo unit)
            {
            // string.Equals compares ordinally and is case-sensitive. Base names that differ only
            // in case count as incompatible.
            return this.BaseUnitName.Equals (unit.BaseUnitName);
            }

        /// <summary>
        /// Converts a value of this unit to ath of another unit.
        /// </summary>
        /// <param name="valueInThisUnit">Value of this unit to convert</param>
        /// <param name="newUnit">Unit to convert to.</param>
        /// <returns>Converted value.</returns>
        public double ConvertTo (double valueInThisUnit, UnitInfo newUnit)
            {
            // The check runs first, so units with different base units never reach the converters.
            if (!this.IsCompatible (newUnit))
                throw ThrowingPolicy.Apply (new Unit.ConversionException ("Cannot convert between incomatible units"));

            // The value always passes through the base unit. For example, a source converter that
            // multiplies by 1000 and a target that divides by 100 turn 2 into 2000 and then into
            // 20.
            return newUnit.Converter.FromBaseUnit (this.Converter.ToBaseUnit (valueInThisUnit));
            }

        /// <summary>
        /// Converts the unit to the expression required by EC.
        /// </summary>
        public string ECExpressionString
            {
            // Invariant culture keeps the result independent of the user's locale. The converter's
            // expression follows the base name with no separator.
            get { return string.Format (CultureInfo.InvariantCulture, "{0}{1}", BaseUnitName, Converter.ECExpressionString); }
            }
        }
    }
