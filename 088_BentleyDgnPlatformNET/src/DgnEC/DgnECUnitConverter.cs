using System;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using Bentley.ECObjects.Units;
using System.Runtime.InteropServices; // for UnmanagedType

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// Unit Converter that can convert a value from property unit to the expected working unit.
    /// </summary>
    public sealed partial class DgnECUnitConverter
        {
        // m_conversion converts from number in PropertyECUnit to WorkingUnit
        private double m_conversionFactor = 0.0;
        private Unit m_baseECUnit = null;
        private Unit m_propertyECUnit = null;

        // This is a private constructor since it should not be constructed by anyone but this class itself.
        private DgnECUnitConverter (double conversionFactor, Unit baseECUnit, Unit propertyECUnit)
            {
            m_conversionFactor = conversionFactor;
            m_baseECUnit = baseECUnit;
            m_propertyECUnit = propertyECUnit;
            }

        // Determine if Units are appropriate for UnitConverter
        [return: MarshalAs (UnmanagedType.U1)]

        private static bool AreUnitsValid (Unit baseECUnit, Unit propertyECUnit)
            {
            // make sure we can convert between the units
            if (!baseECUnit.CanConvertBetween (propertyECUnit))
                {
                // A failed conversion is logged only when error severity is enabled; the message
                // names the metre rather than the base unit passed in.
                if (Log.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_ERROR))
                    Log.Logger.error ("ToWorkingUnits: can't convert units from \"{0}\" to \"{1}\"", propertyECUnit.ToString (), StandardUnits.METRE.ToString ()) ;

                // Returning false means these units cannot back a converter.
                return false;
                }
            return true;
            }
        /// <summary>
        /// Method to convert a double value to working unit.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>The value converted to working unit.</returns>
        public double ToWorkingUnits (double value)
            {
            // When either unit is null the value passes through unconverted and only the
            // conversion factor is applied.
            double v = value;
            Unit baseECUnit = m_baseECUnit;
            if (null != baseECUnit)
                {
                Unit propertyECUnit = m_propertyECUnit;
                if (null != propertyECUnit)
                    {
                    // The value is first expressed in the base unit, then scaled to working units;
                    // for example, 2 in a unit worth 1000 base units with a factor of 0.001 gives
                    // 2.
                    double workingUnitValue = baseECUnit.ConvertFrom(value, propertyECUnit);
                    v = workingUnitValue;
                    }
                }
            // A factor of zero yields zero for every input.
            return (m_conversionFactor * v);
            }

        private static double _PI = 3.141592653589793;
        private static double _180_OVER_PI = (180.0 / _PI);
        private static double _200_OVER_PI = (200.0 / _PI);
        }
    }
