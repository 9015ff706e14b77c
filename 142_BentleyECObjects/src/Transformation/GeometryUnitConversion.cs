using Bentley.Geometry.Common;
using Bentley.Units.Core;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Unit conversion of a geometry value, as the transformation does it for geometry properties whose units differ:
    /// every length of the geometry is scaled by the factor between the two units.
    /// </summary>
    public static class GeometryUnitConversion
        {
        /// <summary>
        /// A copy of <paramref name="geometry"/> (given in <paramref name="sourceUnit"/>) with its lengths in
        /// <paramref name="targetUnit"/>.
        /// </summary>
        public static IGeometry ConvertFrom (this Unit targetUnit, IGeometry geometry, Unit sourceUnit)
            {
            // The factor without any offset of the units: lengths have none, so 1 source unit in the target unit.
            double scale = targetUnit.ConvertFrom (1.0, sourceUnit) - targetUnit.ConvertFrom (0.0, sourceUnit);
            return new CopyWithScale (scale).Copy (geometry);
            }
        }
    }
