using System;
using System.Linq;

namespace Bentley.Geometry.Mesh.AnalyticPrimitives
{
    /// Analytic Functions for Mesh check figures.
    // These functions all map (0,1)x(0,1) to 3d space.
    /// <summary>
    /// A quadrilateral (possibly nonplanar) interpolated bilinearly between its four corners.
    /// </summary>
    [Serializable]
    public class BilinearPatch : MappedUnitSquare
    {
        private DTransform3d basis;
        /// <summary>
        /// COnstructor from corner coordinates
        /// </summary>
        /// <param name="xyz00"></param>
        /// <param name="xyz10"></param>
        /// <param name="xyz01"></param>
        /// <param name="xyz11"></param>
        public BilinearPatch(DPoint3d xyz00, DPoint3d xyz10, DPoint3d xyz01, DPoint3d xyz11)
        {
            DVector3d vector0 = new DVector3d(ref xyz00, ref xyz10);
            DVector3d vector1 = new DVector3d(ref xyz00, ref xyz01);
            DPoint3d xyz11Pre = xyz10;
            xyz11Pre.AddInPlace(ref vector1);
            // vectorC is how far the true fourth corner is from the parallelogram completion. It
            // is zero for a planar parallelogram.
            DVector3d vectorC = new DVector3d(ref xyz11Pre, ref xyz11);
            basis = new DTransform3d();
            basis.InitOriginAndColumnVectors(ref xyz00, ref vector0, ref vector1, ref vectorC);
        }

        /// <summary>
        /// return a point on the mapping.
        /// </summary>
        /// <param name="fractionX"></param>
        /// <param name="fractionY"></param>
        /// <returns></returns>
        public DPoint3d FractionToPoint(double fractionX, double fractionY)
        {
            DPoint3d xyz = DPoint3d.Zero;
            // The xy term adds vectorC only in full at (1,1), so the four corners are reproduced
            // exactly. E.g. (1,1) gives xyz00+vector0+vector1+vectorC = xyz11.
            xyz.ProductOf(ref basis, fractionX, fractionY, fractionX * fractionY);
            return xyz;
        }

    }
}
