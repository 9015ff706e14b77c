/*
 * Computes and combines axis-aligned 3D bounding boxes. Every constructor except the
 * raw-coordinate one starts from sentinel extremes in InitBoxCoordinate and widens them point by
 * point with ExpandBoxAsNecessary. It then stores the result as two corner points through InitBox.
 * Queries such as ExpandedToInclude, UnionedWith and ExpandedBox never modify the box; they build
 * a new one from the current corners. Touches, Overlaps and SeparationFrom compare the corners
 * axis by axis.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmBoundingBox
    {
        /// <summary>
        /// Both corners are assigned only in InitBox, which only constructors call, so a box keeps
        /// its corners for its whole life.
        /// </summary>
        private IIsmPoint3D m_minPoint;
        private IIsmPoint3D m_maxPoint;

        public IIsmPoint3D MinPoint
        {
            get { return m_minPoint; }
        }

        public IIsmPoint3D MaxPoint
        {
            get { return m_maxPoint; }
        }

        public IsmBoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            InitBox(minX, minY, minZ, maxX, maxY, maxZ);
        }

        public IsmBoundingBox(IIsmPoint3D aPoint, IIsmPoint3D anotherPoint)
        {
            // The corners may be passed in any order because each axis is sorted separately; for
            // example, (5,0,2) and (1,3,2) give MinPoint (1,0,2) and MaxPoint (5,3,2).
            double minX, minY, minZ, maxX, maxY, maxZ;
            InitBoxCoordinate(out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, aPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, anotherPoint);
            InitBox(minX, minY, minZ, maxX, maxY, maxZ);
        }

        public IsmBoundingBox(IIsmLineSegment3D segment)
        {
            double minX, minY, minZ, maxX, maxY, maxZ;
            InitBoxCoordinate(out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, segment.StartPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, segment.EndPoint);
            InitBox(minX, minY, minZ, maxX, maxY, maxZ);
        }

        public IsmBoundingBox(IIsmPolyline3D polyline)
        {
            double minX, minY, minZ, maxX, maxY, maxZ;
            InitBoxCoordinate(out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            // With zero points the loop never runs, so the sentinels are stored unchanged:
            // MinPoint is Double.MaxValue and MaxPoint is Double.MinValue on every axis.
            int pointCount = polyline.PointCount;
            for (int pointNumber = 0; pointNumber < pointCount; ++pointNumber)
            {
                ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, polyline.Point(pointNumber));
            }
            
            InitBox(minX, minY, minZ, maxX, maxY, maxZ);
        }

        public IsmBoundingBox(IsmPolygon3D polygon)
        {
            double minX, minY, minZ, maxX, maxY, maxZ;
            InitBoxCoordinate(out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            int pointCount = polygon.PointCount;
            for (int pointNumber = 0; pointNumber < pointCount; ++pointNumber)
            {
                ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, polygon.Point(pointNumber));
            }

            InitBox(minX, minY, minZ, maxX, maxY, maxZ);
        }

        private void InitBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        {
            m_minPoint = new IsmPoint3D(minX, minY, minZ);
            m_maxPoint = new IsmPoint3D(maxX, maxY, maxZ);
        }

        /// <summary>
        /// Starting min at the largest double and max at the most negative one means the first
        /// point expanded into the box replaces all six values outright.
        /// </summary>
        private static void InitBoxCoordinate(out double minX, out double minY, out double minZ, out double maxX, out double maxY, out double maxZ)
        {
            // Set min as some big value and max as some small value.
            minX = Double.MaxValue;
            minY = Double.MaxValue;
            minZ = Double.MaxValue;
            maxX = Double.MinValue;
            maxY = Double.MinValue;
            maxZ = Double.MinValue;
        }

        /// <summary>
        /// Each axis is handled independently, so the box grows only along the axes where the point
        /// lies outside the current range.
        /// </summary>
        private static void ExpandBoxAsNecessary(ref double minX, ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ, double x, double y, double z)
        {
            minX = Math.Min(minX, x);
            minY = Math.Min(minY, y);
            minZ = Math.Min(minZ, z);
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
            maxZ = Math.Max(maxZ, z);
        }

        private static void ExpandBoxAsNecessary(ref double minX, ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ, IIsmPoint3D point)
        {
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Re-expands from the sentinels over the current corners plus the new point; for example,
        /// box (0,0,0)-(2,2,2) with point (3,-1,1) yields (0,-1,0)-(3,2,2).
        /// </summary>
        public IsmBoundingBox ExpandedToInclude(IIsmPoint3D point)
        {
            double minX, minY, minZ, maxX, maxY, maxZ;
            InitBoxCoordinate(out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, MinPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, MaxPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, point);
            return new IsmBoundingBox(minX, minY, minZ, maxX, maxY, maxZ);
        }

        /// <summary>
        /// The result is the smallest box holding all four corners; the boxes need not touch, and
        /// any gap between them is included.
        /// </summary>
        public IsmBoundingBox UnionedWith(IsmBoundingBox otherBox)
        {
            double minX, minY, minZ, maxX, maxY, maxZ;
            InitBoxCoordinate(out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, MinPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, MaxPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, otherBox.MinPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ, otherBox.MaxPoint);
            return new IsmBoundingBox(minX, minY, minZ, maxX, maxY, maxZ);
            
        }

        /// <summary>
        /// Each corner is pushed outward by the given amounts through Minus and Plus. The two-point
        /// constructor then re-sorts every axis, so the stored corners stay ordered even if the
        /// shifted points cross.
        /// </summary>
        public IsmBoundingBox ExpandedBox(double xExpansion, double yExpansion, double zExpansion)
        {
            IIsmPoint3D expancePoint = new IsmPoint3D(xExpansion,yExpansion,zExpansion);
            return new IsmBoundingBox(MinPoint.Minus(expancePoint), MaxPoint.Plus(expancePoint));
        }

        /// <summary>
        /// Intersects the ranges axis by axis and accepts an empty-width intersection, so boxes
        /// that only share a face, edge or corner still count; for example, x ranges [0,1] and
        /// [1,2] give 1 &lt;= 1.
        /// </summary>
        public bool Touches(IsmBoundingBox otherBox)
        {
            double minTotalX = Math.Max(MinPoint.X, otherBox.MinPoint.X);
            double minTotalY = Math.Max(MinPoint.Y, otherBox.MinPoint.Y);
            double minTotalZ = Math.Max(MinPoint.Z, otherBox.MinPoint.Z);
            double maxTotalX = Math.Min(MaxPoint.X, otherBox.MaxPoint.X);
            double maxTotalY = Math.Min(MaxPoint.Y, otherBox.MaxPoint.Y);
            double maxTotalZ = Math.Min(MaxPoint.Z, otherBox.MaxPoint.Z);

            return (minTotalX <= maxTotalX) && (minTotalY <= maxTotalY) && (minTotalZ <= maxTotalZ);
        }

        /// <summary>
        /// Uses strict comparison, so the boxes must share volume; for example, x ranges [0,1] and
        /// [1,2] give 1 &lt; 1, which is false, while Touches accepts them.
        /// </summary>
        public bool Overlaps(IsmBoundingBox otherBox)
        {
            double minTotalX = Math.Max(MinPoint.X, otherBox.MinPoint.X);
            double minTotalY = Math.Max(MinPoint.Y, otherBox.MinPoint.Y);
            double minTotalZ = Math.Max(MinPoint.Z, otherBox.MinPoint.Z);
            double maxTotalX = Math.Min(MaxPoint.X, otherBox.MaxPoint.X);
            double maxTotalY = Math.Min(MaxPoint.Y, otherBox.MaxPoint.Y);
            double maxTotalZ = Math.Min(MaxPoint.Z, otherBox.MaxPoint.Z);

            return (minTotalX < maxTotalX) && (minTotalY < maxTotalY) && (minTotalZ < maxTotalZ);
        }

        /// <summary>
        /// The result is the largest signed distance outside any face, not a Euclidean distance.
        /// For box (0,0,0)-(10,10,10) and point (13,14,5), the axis gaps are 3 and 4, so 4 is
        /// returned. For the inside point (5,5,5), the result is -5, the negative distance to the
        /// nearest face.
        /// </summary>
        public double SeparationFrom(IIsmPoint3D point)
        {
            double minDistanceX = MinPoint.X - point.X;
            double minDistanceY = MinPoint.Y - point.Y;
            double minDistanceZ = MinPoint.Z - point.Z;

            double maxDistanceX = point.X - MaxPoint.X;
            double maxDistanceY = point.Y - MaxPoint.Y;
            double maxDistanceZ = point.Z - MaxPoint.Z;

            double minDistance = Math.Max(minDistanceX, Math.Max(minDistanceY, minDistanceZ));
            double maxDistance = Math.Max(maxDistanceX, Math.Max(maxDistanceY, maxDistanceZ));

            return Math.Max(minDistance, maxDistance);
        }

        /// <summary>
        /// Measures the largest gap between the boxes along a single axis; it is negative when they
        /// overlap. For example, x ranges [0,10] and [12,20] give 2 if the other axes overlap.
        /// </summary>
        public double SeparationFrom(IsmBoundingBox otherBox)
        {
            double minDistanceX = MinPoint.X - otherBox.MaxPoint.X;
            double minDistanceY = MinPoint.Y - otherBox.MaxPoint.Y;
            double minDistanceZ = MinPoint.Z - otherBox.MaxPoint.Z;

            double maxDistanceX = otherBox.MinPoint.X - MaxPoint.X;
            double maxDistanceY = otherBox.MinPoint.Y - MaxPoint.Y;
            double maxDistanceZ = otherBox.MinPoint.Z - MaxPoint.Z;

            double minDistance = Math.Max(minDistanceX, Math.Max(minDistanceY, minDistanceZ));
            double maxDistance = Math.Max(maxDistanceX, Math.Max(maxDistanceY, maxDistanceZ));

            return Math.Max(minDistance, maxDistance);
        }
    }
}
