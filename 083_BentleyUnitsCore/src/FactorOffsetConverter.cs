using System;

using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// unit converter of a unit, defined with factor and offset with respect to base unit
    /// </summary>
    public class FactorOffsetConverter:IUnitConverter
        {
        double m_factor;
        double m_offset;

#region constructor
         ///   <summary>
        ///  given a factor and offset, creates instance of unit converter for a given unit
        ///  </summary>
        ///  <param name="factor">a factor as discussed in Bentley.Units.FactorConverter Class </param>
        /// <param name="offset">an offset  eg.{ factor=1.8, offset=32 for temperature} </param>
        public FactorOffsetConverter (double factor,double offset)
            {
             if (0 == factor)
                {
                throw ThrowingPolicy.Apply(new ArgumentException("Conversion Factor can not be zero", "factor"));                
                }

            m_factor = factor;
            m_offset = offset;          
            }               
#endregion

#region IUnitConverter Members
       /// <summary>
        /// converts given value in the base unit to the unit from which the method is invoked
        /// eg.(Length,cm,Factor=1/100 Offset=0)(2 Length,m)->200 cms
        /// </summary>
        public double FromBaseUnit(double valueInBaseUnit)
            {
            // With factor 1.8 and offset 32, a base value of 100 gives 1.8 × 100 + 32 = 212.
            return (m_factor * valueInBaseUnit + m_offset);
            }

         /// <summary>
        /// convert given value to base unit
        /// eg.(Length,cm,Factor=1/1000 Offset=0 )(100 cm)->.1m
        /// </summary>
        public double ToBaseUnit(double valueInThisUnit)
            {
            // The offset is removed before dividing: (212 − 32) / 1.8 = 100, undoing FromBaseUnit.
            return (valueInThisUnit - m_offset) / m_factor;
            }

        public string ECExpressionString
            {
            get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "::{0}::{1}", m_factor, m_offset); }
            }
        #endregion
        }
    }
