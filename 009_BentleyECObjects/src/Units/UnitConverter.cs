namespace Bentley.ECObjects.Units
    {
    using System;
    using System.Globalization;
    using System.Xml.Serialization;

    using Bentley.Exceptions;

    /// <summary>
    /// Implements a converter that does not modify the value at all.  
    /// This is used by the BaseUnit object, obviously, or to convert between an ECTicksCount and a ticksspertwelveths unit.
    /// </summary>
    public class NoOpConverter : IUnitConverter
        {
        /// <summary>
        /// Identity in both directions: a value of 5 stays 5.
        /// </summary>
        public double FromBaseUnit (double valueInBaseUnit)
            {
            // Don't convert it at all
            return valueInBaseUnit;
            }

        public double ToBaseUnit (double valueInThisUnit)
            {
            // Don't convert it at all
            return valueInThisUnit;
            }

        /// <summary>
        /// Gets a probably blank ECExpression that should produce the same effect as this converter.
        /// </summary>
        public string ECExpressionString
            {
            get
                {
                // Empty, because no conversion is needed.
                return string.Empty;
                }
            }
        }

    /// <summary>
    /// To be able to deserialize into the derived class without the schema changing it is necessary for the derived
    /// class to identify itself as an IUnitConverter when it is not.  We can't get around the inheritance of this
    /// otherwise.
    /// </summary>
    public class BaseUnitConverter : NoOpConverter {}


    /// <summary>
    /// Implements a converter that uses a factor to convert between the base unit and this unit.
    /// 
    /// It would be tempting to think that floats are subject to precision problems but they typically aren't -- especially
    /// where the values are pretty simple.
    /// </summary>
    public class FactorConverter : IUnitConverter
        {
        private double m_doubleFactor;

        /// <summary>
        /// Constructors a factor converter.  Note that the relation of a unit to a base unit is 
        /// the reciprocal of the relation of the base unit to the unit, hence the noninytuitive value for
        /// conversionFactor.
        /// </summary>
        /// <param name="factor">The factor to use to convert between the base unit and the conversion unit ( <code>X = 1.1737505 While Y = 1.0,  conversionFactor = 1.1737505</code>).</param>
        public FactorConverter (double factor)
            {
            // Zero is rejected because ToBaseUnit divides by the factor.
            if (0 == factor)
                {
                throw ThrowingPolicy.Apply(new ArgumentException("Conversion Factor can not be zero", "factor"));
                }

            m_doubleFactor = factor;
            }

        public double FromBaseUnit (double valueInBaseUnit)
            {
            // Example: factor 1000 turns 2 base units into 2000.
            return valueInBaseUnit * m_doubleFactor;
            }

        public double ToBaseUnit (double valueInThisUnit)
            {
            // The inverse of FromBaseUnit. Example: 2000 with factor 1000 gives 2.
            return valueInThisUnit / m_doubleFactor;
            }

        /// <summary>
        /// Gets an ECExpression that should produce the same effect as this converter.
        /// </summary>
        public string ECExpressionString
            {
            get
               {
                // The invariant culture keeps the decimal point a '.' regardless of the user's
                // locale. Example: factor 0.5 gives "::0.5".
                return string.Format(CultureInfo.InvariantCulture, "::{0}", m_doubleFactor);
               }
            }
        }

    /// <summary>
    /// Implements a converter that uses a factor and an offset to convert between the base unit and this unit.
    /// </summary>
    public class FactorOffsetConverter : IUnitConverter
        {
        private double m_factor;
        private double m_offset;

        /// <summary>
        /// Constructors a factor offset converter.   Note that the relation of a unit to a base unit is 
        /// the reciprocal of the relation of the base unit to the unit, hence the noninytuitive value for
        /// the factor and offsets.
        /// </summary>
        /// <param name="factor">The factor to use to convert between the base unit and this unit</param>
        /// <param name="offset">An offset added to value determined by conversion factor</param>
        public FactorOffsetConverter (double factor, double offset)
            {
            // Zero is rejected because ToBaseUnit divides by the factor.
            if (0 == factor)
                {
                throw ThrowingPolicy.Apply(new ArgumentException("Conversion Factor can not be zero", "factor"));
                }

            m_factor = factor;
            m_offset = offset;
            }

        public double FromBaseUnit (double valueInBaseUnit)
            {
            // Example: factor 2 and offset 3 turn 5 base units into 13.
            return m_factor * valueInBaseUnit + m_offset;
            }

        public double ToBaseUnit (double valueInThisUnit)
            {
            // The offset is removed before dividing, reversing the order of FromBaseUnit. Example:
            // (13 - 3) / 2 = 5.
            return (valueInThisUnit - m_offset) / m_factor;
            }

        /// <summary>
        /// Gets an ECExpression that should produce the same effect as this converter.
        /// </summary>
        public string ECExpressionString
            {
            get
                {
                // Writes factor then offset with the invariant culture. Example: "::2::3".
                return string.Format(CultureInfo.InvariantCulture, "::{0}::{1}", m_factor, m_offset);
                }
            }
        }

    /// <summary>
    /// Implements a converter that uses a slope -- the slope does not actually cause a distortion in
    /// the base unit. A slope always returns the same value (X value is ignored).  This might be useful
    /// for rotational frequency or angular deceleration.
    /// </summary>
    public class SlopeConverter : IUnitConverter
        {
        /// <summary>
        /// FromBaseUnit = 1/valueInBaseUnit or Y = 1/X,  if valueInBaseUnit is 0 return 0.
        /// </summary>
        /// <param name="valueInBaseUnit">Value in base unit</param>
        /// <returns>Converted value in base unit</returns>
        public double FromBaseUnit (double valueInBaseUnit)
            {
            // Zero maps to zero rather than to infinity.
            if (0 == valueInBaseUnit)
                {
                return 0;
                }
            else
                {
                // Reciprocal, so the conversion is its own inverse. Example: 4 becomes 0.25, and
                // 0.25 converts back to 4.
                return 1.0 / valueInBaseUnit;
                }
            }

        /// <summary>
        /// ToBaseUnit = 1/valueInBaseUnit or X = 1/Y,  if valueInThisUnit is 0 then return 0.
        /// </summary>
        /// <param name="valueInThisUnit">Value in this unit</param>
        /// <returns>Converted value in this unit</returns>
        public double ToBaseUnit (double valueInThisUnit)
            {
            // Mirrors FromBaseUnit: zero maps to zero and other values to their reciprocal.
            if (0 == valueInThisUnit)
                {
                return 0;
                }
            else
                {
                return 1.0 / valueInThisUnit;
                }
            }

        /// <summary>
        /// Gets an ECExpression that should produce the same effect as this converter.
        /// </summary>
        public string ECExpressionString
            {
            get
                {
                return "::0";
                }
            }
        }
    }
