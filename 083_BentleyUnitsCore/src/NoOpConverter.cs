namespace Bentley.Units.Core
    {
    /// <summary>
    /// Unit converter that returns values unchanged.
    /// </summary>    
    public class NoOpConverter:IUnitConverter
        {

        #region IUnitConverter Members

        /// <summary>
        /// Converts value from a given unit to the base unit.
        /// </summary>
        /// <param name="adouble">value in given unit to convert to base unit.</param>
        public double ToBaseUnit(double adouble)
            {
            // Identity conversion, for units whose values already equal base-unit values.
            return adouble;
            }

        /// <summary>
        /// Converts value from the base unit to a given unit.
        /// </summary>
        /// <param name="adouble">value in given unit to convert to base unit</param>
        public double FromBaseUnit(double adouble)
            {
            return adouble;
            }

        public string ECExpressionString
            {
            get { return string.Empty; }
            }

        #endregion
        }
    }
