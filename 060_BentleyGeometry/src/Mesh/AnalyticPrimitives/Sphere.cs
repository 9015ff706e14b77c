using System;
using System.Linq;

namespace Bentley.Geometry.Mesh.AnalyticPrimitives
{
    //! Analytic Functions for Mesh check figures.
    // These functions all map (0,1)x(0,1) to 3d space.
    /// <summary>
    /// Mapping of unit square to a sphere.
    /// X mapps around meridians.
    /// Y mapps from south pole to north pole.
    /// </summary>
    [Serializable]
    public class Sphere : MappedUnitSquare
    {
        private DTransform3d basis;
        /// <summary>
        /// constructor , with sphere defined by center and radius.
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="radius"></param>
        public Sphere(DPoint3d origin, double radius)
        {
            // A uniform scale plus translation maps unit-sphere coordinates to the sphere with
            // this center and radius.
            basis = new DTransform3d(radius, 0.0, 0.0, origin.x,
                                            0.0, radius, 0.0, origin.y,
                                            0.0, 0.0, radius, origin.z);
        }

        /// <summary>
        /// Map the unit squre to a sphere.
        /// </summary>
        /// <param name="fractionX">east longitude</param>
        /// <param name="fractionY">north latitude</param>
        /// <returns></returns>
        public DPoint3d FractionToPoint(double fractionX, double fractionY)
        {
            double p = fractionX * 2.0 * Math.PI;
            // fractionY 0 maps to the south pole (t = -pi/2), 0.5 to the equator and 1 to the
            // north pole.
            double t = (fractionY - 0.5) * Math.PI;
            double cosT = Math.Cos(t);
            double sinT = Math.Sin(t);
            double cosP = Math.Cos(p);
            double sinP = Math.Sin(p);
            DPoint3d xyz = DPoint3d.Zero;
            // At fractionX 0 and 1 the same meridian is produced, so a seam appears at that edge.
            xyz.ProductOf(ref basis, cosP * cosT, sinP * cosT, sinT);
            return xyz;
        }
    }
}
