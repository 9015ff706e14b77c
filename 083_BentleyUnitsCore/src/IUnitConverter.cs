namespace Bentley.Units.Core
    {
    /// <summary>
    /// allows one to convert to and from the given unit and some base-unit.
    /// </summary>
    public interface IUnitConverter
        {
         ///   <summary>
         /// converts value in the this(given) unit to valu in the base unit
         /// </summary>
        double ToBaseUnit(double valueInThisUnit);

        /// <summary>
        /// converts value in the base unit to value in given unit
        /// </summary>
        double FromBaseUnit(double valueInBaseUnit);
        }
    }
