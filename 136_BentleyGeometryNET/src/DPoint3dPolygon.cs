using System.Collections.Generic;


namespace Bentley.GeometryNET
{
/// <summary>
/// A collection of live methods for computations with polygons (represented by their vertex point arrays).
///</summary>
public class DPoint3dPolygon
    {
        /// <summary>
        ///  <para> Compute the vector area of the polygon.
        /// </para>
        /// </summary>
        public static DVector3d ProjectedAreaVector(IEnumerable<DPoint3d> points)
            {
            // Fewer than three points leave the sum at zero, so the area vector is zero.
            var sum = DVector3d.Zero;
            var e = points.GetEnumerator ();
            if (!e.MoveNext ())
                return sum;
            var initial = e.Current;

            if (!e.MoveNext ())
                return sum;
            var point1 = e.Current;

            while (e.MoveNext())
                {
                var point2 = e.Current;
                // Fans triangles from the first point; e.g. the unit square
                // (0,0,0),(1,0,0),(1,1,0),(0,1,0) gives cross products (0,0,1) twice, halved to
                // (0,0,1).
                sum += initial.CrossProductToPoints (point1, point2);
                point1 = point2;
                }
            sum.ScaleInPlace(0.5);

            return sum;
            }
    }

}
