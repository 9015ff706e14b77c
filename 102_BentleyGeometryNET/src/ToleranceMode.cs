using System.ComponentModel;

namespace Bentley.GeometryNET
{
    //! enumeration to select from 'Coordinate' or 'Unit' tolerances.
    [System.Serializable]
    [Description("enumeration to select from 'Coordinate' or 'Unit' tolerances.")]
    public enum ToleranceMode
    {
        /// <summary>
        /// Selects whether tolerances are applied in coordinate units or unit-scale terms.
        /// </summary>
        Coordinate,
        Unit
    }
}
