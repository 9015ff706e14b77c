using Bentley.ECObjects.Schema;

namespace Bentley.DgnPlatformNET.DgnEC
    {
    // Written from its caller, the design-file ODBC driver (080), which converts a table's double columns to working units.
    public sealed partial class DgnECUnitConverter
        {
        /// <summary>
        /// A converter from the property's unit to the model's working units, or null when there is none. The units
        /// engine (Unit here) is a placeholder of the native one and converts nothing, so there is never one: values
        /// stay in the property's own unit.
        /// </summary>
        public static DgnECUnitConverter Create (DgnModel model, IECProperty property)
            {
            return null;
            }
        }
    }
