using System.Linq;
using System.Collections.Generic;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// A collection of live methods for computations with DPoint3d arrays.
    ///</summary>
    public class DPoint3dArray
        {
        /// <summary>
        /// Return the average of all points in the enumerable.
        /// </summary>
        public static DPoint3d? Centroid (IEnumerable<DPoint3d> points)
            {
            // Points are summed first and scaled once, e.g. (0,0,0),(2,0,0),(4,6,0) sum to (6,6,0)
            // and scale by 1/3 to (2,2,0).
            DPoint3d sum = DPoint3d.Zero;
            int n = 0;

            foreach (var point in points)
                {
                sum += point;
                n += 1;
                }
            // An empty enumerable has no average, so null is returned rather than dividing by
            // zero.
            if (n == 0)
                return null;
            sum.ScaleInPlace ( 1.0 / n);
            return sum;
            }

        /// <summary>
        /// Returns a vector with maximum cross product with given vector0.
        /// <para></para>Optional second output is the source (largest) vector from point0
        /// </summary>
        public static DVector3d? SearchMaximumCrossProductTarget(IEnumerable<DPoint3d> points, DPoint3d point0, DVector3d vector0, out DVector3d? vector1)
            {
            DVector3d maxCross = DVector3d.Zero;
            vector1 = null;
            DVector3d vector2 = DVector3d.Zero;
            DVector3d crossProduct = DVector3d.Zero;
            // Starting the metric at zero means vectors parallel to vector0 never win, and a set
            // that is collinear with it yields null.
            double metric = 0.0;
            int n = 0;

            foreach (var point in points) 
                {
                vector2 = point - point0;
                crossProduct = vector0.CrossProduct(vector2);
                double a = crossProduct.MagnitudeSquared;
                // Strict greater keeps the first of equal cross products.
                if (a > metric)
                    {
                    metric = a;
                    vector1 = vector2;
                    maxCross = crossProduct;
                    }
                n += 1;
                }
            // vector1 may still be null when the result is null, so callers must check the return
            // value before reading it.
            if (n > 0 && metric > 0.0)
                return maxCross;
            return null;
            }

        /// <summary>
        /// Return the point farthest from basePoint, or null if no point is at positive distance.
        /// </summary>
        public static DPoint3d? SearchDistantPoint(IEnumerable<DPoint3d> points, DPoint3d basePoint)
            {
            DPoint3d? extremePoint = null;
            // Starting at zero skips points that coincide with basePoint, so a set with all points
            // equal returns null.
            double maxDelta2 = 0.0;
            foreach (var point in points) 
                {
                double delta2 = basePoint.DistanceSquared(point);
                if (delta2 > maxDelta2) 
                    {
                    maxDelta2 = delta2;
                    extremePoint = point;
                    }
                }
            return extremePoint;
            }


        /**
         * Compute a plane through the centroid of the points, or null if the points do not determine one.
         * <p>
         * For more precise control, look at TryApproximatePlaneTransforms.
         *
         *
         */
        static public DPlane3d? ApproximatePlane (IEnumerable<DPoint3d> points)
            {
            // The enumerable is walked three times (centroid, distant point, cross product), so it
            // must give the same points each time.
            var centroid = Centroid(points);

            if (!centroid.HasValue)
                return null;

            // Find an extreme point -- it's quite arbitrary!!!
            DPoint3d? extremePoint = SearchDistantPoint(points, centroid.Value);
            // All points equal to the centroid: no direction to build a plane from.
            if (extremePoint == null)
                return null;

            DVector3d extremeVector = extremePoint.Value - centroid.Value;
            DVector3d? crossProductVector;
            DVector3d? searchResult = SearchMaximumCrossProductTarget(points, centroid.Value, extremeVector, out crossProductVector);
            // All points on one line through the centroid: the normal is undefined.
            if (searchResult == null)
                return null;
            // The cross product of the extreme vector with the best in-plane vector is
            // perpendicular to both, giving the plane normal before normalizing.
            DVector3d normal = searchResult.Value;
            if (normal.TryNormalizeInPlace())
                return new DPlane3d (centroid.Value, normal);

            return null;
            }



        /**
         * Find the plane through 3 points, optionally with parametric transform and local to world.
         * <p>
         * The plane passes through
         * <ul>
         * <li>The centroid (xyz average) of the points.
         * <li>Another "extreme" point, picked for algorithmic convenience because it has maximum distance from the centroid.
         * <li>The (normalized) z direction of the frame with origin of the centroid, x axis from centroid to extreme point, y
         *       axis complete to a proper right handed frame.
         * </ul>
         *
         */
        static public bool TryApproximatePlaneTransforms (IEnumerable<DPoint3d> points, out DTransform3d? worldToLocal, out DTransform3d? localToWorld)
            {
            localToWorld = null;
            worldToLocal = null;

            var centroid = Centroid(points);

            if (!centroid.HasValue)
                return false;

            // Find an extreme point -- it's quite arbitrary!!!
            DPoint3d? extremePoint = SearchDistantPoint(points, centroid.Value);
            if (extremePoint == null)
                return false;

            DVector3d extremeVector = extremePoint.Value - centroid.Value;
            DVector3d? crossProductVector;
            DVector3d? searchResult = SearchMaximumCrossProductTarget(points, centroid.Value, extremeVector, out crossProductVector);
            if (searchResult == null)
                return false;
            DTransform3d lToW, wToL;
            // The x axis points from the centroid to the extreme point; the second vector only
            // fixes the xy plane and y is made perpendicular to x.
            if (DTransform3d.TryOrthogonalFrameFromOriginAndXYVectors(
                centroid.Value,
                extremeVector,
                crossProductVector.Value,
                out lToW,
                out wToL)
                )
                {
                worldToLocal = wToL;
                localToWorld = lToW;
                return true;
                }
            return false;
            }

       /// <summary>
       /// Return a MinMaxIndexedPoint structure containing :
       /// <ul>
       /// <li>numData -- the number of points in the enumerable.</li>
       /// <li>minValue -- the smallest signed value of a plane produced by the plane evaluation.</li>
       /// <li>minPoint -- the point associated with the minValue.</li>
       /// <li>minIndex -- the index of the point in the enumerable associated with the minValue.</li>
       /// <li>maxValue -- the largest signed value of a plane produced by the plane evaluation.</li>
       /// <li>maxPoint -- the point associated with the maxValue.</li>
       /// <li>maxIndex -- the index of the point in the enumerable associated with the maxValue.</li>
       /// </ul>
       /// </summary>
        public static MinMaxIndexedPoint? SearchExtremeEvaluate(IEnumerable<DPoint3d> points, DPlane3d plane)
            {
            // Any() walks the enumerable once more before the loop below, so a one-shot sequence
            // would be used up here.
            if (!points.Any ())
                return null;
            // The index counts position in the enumeration, starting at zero.
            int index = 0;
            MinMaxIndexedPoint extreme = new MinMaxIndexedPoint();

            foreach (var point in points)
                extreme.Extend(plane.Evaluate(point), index++, point);
            return extreme;
            }

}
}
