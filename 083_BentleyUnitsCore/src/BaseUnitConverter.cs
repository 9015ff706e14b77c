namespace Bentley.Units.Core
    {
    /// <summary>
    /// To be used as unitconverter of a base unit
    /// </summary>
    public class BaseUnitConverter : NoOpConverter
        {
        }
    }
