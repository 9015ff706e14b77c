/*
 * Wraps another unit-square mapping and passes each of its points through one fixed transform, so
 * a child shape can be moved or scaled without changing it.
 */
using System;
using System.Linq;

namespace Bentley.Geometry.Mesh.AnalyticPrimitives
{
    /// <summary>
    /// Decorator to apply a transformation to results from a child mapping.
    /// </summary>
    [Serializable]
    public class TransformedMappedUnitSquare : MappedUnitSquare
    {
        private DTransform3d basis;
        private MappedUnitSquare childMap;
        public TransformedMappedUnitSquare(DTransform3d _basis, MappedUnitSquare _childMap)
        {
            basis = _basis;
            childMap = _childMap;
        }
        public DPoint3d FractionToPoint(double fractionX, double fractionY)
        {
            // The child is evaluated first; the transform acts on its output point, not on the
            // fractions.
            DPoint3d xyz0 = childMap.FractionToPoint(fractionX, fractionY);
            DPoint3d xyz = DPoint3d.Zero;
            xyz.ProductOf(ref basis, ref xyz0);
            return xyz;
        }
    }
}
