using System;

using Bentley.Exceptions;

namespace Bentley.Units.Core
    {
    /// <summary>
    /// unit defined using factor with respect to base unit eg Length cm  { Factor = 1/100 m }
    /// </summary>    
    public class FactorConverter : IUnitConverter
        {
        double m_doubleFactor;

#region Constructor
         ///   <summary>
        ///  given a factor,creates instance of unitconverter for a given unit related to base unit
        ///  </summary>
        /// <param name="factor">a factor with respect to base unit eg(Length,m ,base unit)(Length,cm,Factor=1/1000m)</param>
        
        public FactorConverter(double factor)
            {
            // Only an exact zero is rejected, because ToBaseUnit divides by the factor. Negative,
            // tiny or NaN factors are accepted.
            if (0 == factor)
                {
                throw ThrowingPolicy.Apply(new ArgumentException("Conversion Factor can not be zero", "factor"));
                }
            
            m_doubleFactor = factor;  
            }
#endregion

#region IUnitConverter Members

        /// <summary>
        /// converts given value in the base unit to the unit from which the method is invoked
        /// eg.(Length,cm,Factor=1/100)(2 Length,m)->200 cm
        /// </summary>
        public double FromBaseUnit(double valueInBaseUnit)
            {
            // The factor is units of this unit per base unit: with factor 100, 2 base units become
            // 200.
            return valueInBaseUnit * m_doubleFactor;
            }

        /// <summary>
        /// convert given value to base unit
        /// eg.(Length,cm,Factor=1/1000)(100 Length,cm)->.1m
        /// </summary>
        public double ToBaseUnit(double valueInThisUnit)
            {          
                // Inverse of FromBaseUnit: with factor 100, 150 becomes 1.5.
                return valueInThisUnit/ m_doubleFactor; ;

            }

        public string ECExpressionString
            {
            get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "::{0}", m_doubleFactor); }
            }
        #endregion
        }
    }
