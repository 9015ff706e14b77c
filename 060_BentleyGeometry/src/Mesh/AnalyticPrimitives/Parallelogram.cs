using System;
using System.Linq;

namespace Bentley.Geometry.Mesh.AnalyticPrimitives
{
    //! Analytic Functions for Mesh check figures.
    // These functions all map (0,1)x(0,1) to 3d space.
    /// <summary>
    /// Evaluations for a a parallelogram.
    /// </summary>
    [Serializable]
    public class Parallelogram : MappedUnitSquare
    {
        private DPoint3d origin;
        private DVector3d vec0;
        private DVector3d vec1;

        /// <summary>
        /// Constructor for a parallelogram from a corner and its two adjacent corners.
        /// </summary>
        /// <param name="_xyz00"></param>
        /// <param name="_xyz10"></param>
        /// <param name="_xyz01"></param>
        public Parallelogram(DPoint3d _xyz00, DPoint3d _xyz10, DPoint3d _xyz01)
        {
            origin = _xyz00;
            // vec0 and vec1 are edge vectors from the first corner, so the fourth corner is _xyz10
            // + vec1.
            vec0 = new DVector3d(ref  _xyz00, ref _xyz10);
            vec1 = new DVector3d(ref _xyz00, ref _xyz01);
        }

        /// <summary>
        /// Return the interpolated point of the parallelogram.
        /// </summary>
        /// <param name="fractionX"></param>
        /// <param name="fractionY"></param>
        /// <returns></returns>
        public DPoint3d FractionToPoint(double fractionX, double fractionY)
        {
            DPoint3d result = DPoint3d.Zero;
            // Fractions outside 0..1 extrapolate onto the rest of the plane without clamping.
            result.SumOf(ref origin, ref vec0, fractionX, ref vec1, fractionY);
            return result;
        }

    }
}
