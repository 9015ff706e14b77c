/*
 * Provides the 2D counterpart of the axis-aligned bounding box: corners start at sentinel extremes
 * and are widened point by point, then frozen into two IsmPoint2D corners. Operations return new
 * boxes instead of changing this one. Besides union, expansion and the touch, overlap and
 * separation tests, it offers size queries and WithMinimumDimensions, which grows a box
 * symmetrically until it reaches requested sizes.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    public class IsmBoundingBox2D
    {
        /// <summary>
        /// Only InitBox assigns these corners, and only constructors call it, so
        /// WithMinimumDimensions can return this unchanged without risk of later mutation.
        /// </summary>
        private IIsmPoint2D m_minPoint;
        private IIsmPoint2D m_maxPoint;

        public IIsmPoint2D MinPoint
        {
            get { return m_minPoint; }
        }

        public IIsmPoint2D MaxPoint
        {
            get { return m_maxPoint; }
        }

        public IsmBoundingBox2D(double minX, double minY, double maxX, double maxY)
        {
            InitBox(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// Sorting per axis lets callers pass opposite corners in either order; for example, (4,1)
        /// and (2,3) store (2,1)-(4,3).
        /// </summary>
        public IsmBoundingBox2D(IIsmPoint2D aPoint, IIsmPoint2D anotherPoint)
        {
            double minX, minY, maxX, maxY;
            InitBoxCoordinate(out minX, out minY, out maxX, out maxY);

            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, aPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, anotherPoint);
            InitBox(minX, minY, maxX, maxY);
        }

        public IsmBoundingBox2D(IIsmLineSegment2D segment)
        {
            double minX, minY, maxX, maxY;
            InitBoxCoordinate(out minX, out minY, out maxX, out maxY);

            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, segment.StartPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, segment.EndPoint);
            InitBox(minX, minY, maxX, maxY);
        }

        public IsmBoundingBox2D(IIsmPolyline2D polyline)
        {
            double minX, minY, maxX, maxY;
            InitBoxCoordinate(out minX, out minY, out maxX, out maxY);

            // An empty polyline leaves the sentinels in place, giving MinPoint (Double.MaxValue,
            // Double.MaxValue) and MaxPoint (Double.MinValue, Double.MinValue).
            int pointCount = polyline.PointCount;
            for (int pointNumber = 0; pointNumber < pointCount; ++pointNumber)
            {
                ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, polyline.Point(pointNumber));
            }

            InitBox(minX, minY, maxX, maxY);
        }

        public IsmBoundingBox2D(IsmPolygon2D polygon)
        {
            double minX, minY, maxX, maxY;
            InitBoxCoordinate(out minX, out minY, out maxX, out maxY);

            int pointCount = polygon.PointCount;
            for (int pointNumber = 0; pointNumber < pointCount; ++pointNumber)
            {
                ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, polygon.Point(pointNumber));
            }

            InitBox(minX, minY, maxX, maxY);
        }

        private void InitBox(double minX, double minY, double maxX, double maxY)
        {
            m_minPoint = new IsmPoint2D(minX, minY);
            m_maxPoint = new IsmPoint2D(maxX, maxY);
        }

        /// <summary>
        /// The extremes guarantee that the first expanded point overwrites all four values.
        /// </summary>
        private static void InitBoxCoordinate(out double minX, out double minY, out double maxX, out double maxY)
        {
            // Set min as some big value and max as some small value.
            minX = Double.MaxValue;
            minY = Double.MaxValue;
            maxX = Double.MinValue;
            maxY = Double.MinValue;
        }

        private static void ExpandBoxAsNecessary(ref double minX, ref double minY, ref double maxX, ref double maxY, double x, double y)
        {
            minX = Math.Min(minX, x);
            minY = Math.Min(minY, y);
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
        }

        private static void ExpandBoxAsNecessary(ref double minX, ref double minY, ref double maxX, ref double maxY, IIsmPoint2D point)
        {
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, point.X, point.Y);
        }

        /// <summary>
        /// Rebuilds from the current corners plus the point, so the box only ever grows; for
        /// example, (0,0)-(2,2) with point (-1,5) becomes (-1,0)-(2,5).
        /// </summary>
        public IsmBoundingBox2D ExpandedToInclude(IIsmPoint2D point)
        {
            double minX, minY, maxX, maxY;
            InitBoxCoordinate(out minX, out minY, out maxX, out maxY);

            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, MinPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, MaxPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, point);
            return new IsmBoundingBox2D(minX, minY, maxX, maxY);
        }

        public IsmBoundingBox2D UnionedWith(IsmBoundingBox2D otherBox)
        {
            double minX, minY, maxX, maxY;
            InitBoxCoordinate(out minX, out minY, out maxX, out maxY);

            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, MinPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, MaxPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, otherBox.MinPoint);
            ExpandBoxAsNecessary(ref minX, ref minY, ref maxX, ref maxY, otherBox.MaxPoint);
            return new IsmBoundingBox2D(minX, minY, maxX, maxY);

        }

        /// <summary>
        /// The shifted corners go through the two-point constructor, which re-sorts each axis, so
        /// negative expansions that cross over still produce ordered corners.
        /// </summary>
        public IsmBoundingBox2D ExpandedBox(double xExpansion, double yExpansion)
        {
            IIsmPoint2D expansePoint = new IsmPoint2D(xExpansion, yExpansion);
            return new IsmBoundingBox2D(MinPoint.Minus(expansePoint), MaxPoint.Plus(expansePoint));
        }

        /// <summary>
        /// Only dimensions below the minimum grow, and by equal amounts on both sides. For a 2 by 5
        /// box with minimums 4 and 3, xExpansion is 2 and yExpansion is -2, clamped to 0. Each x
        /// side then moves out by 1, giving width 4 and an unchanged height of 5.
        /// </summary>
        public IsmBoundingBox2D WithMinimumDimensions(double minimumXDimension, double minimumYDimension)
        {
            IIsmPoint2D dimensions = m_maxPoint.Minus(m_minPoint);
            double xExpansion = minimumXDimension - dimensions.X;
            double yExpansion = minimumYDimension - dimensions.Y;

            if ((xExpansion > 0) || (yExpansion > 0))
            {
                xExpansion = Math.Max(xExpansion, 0);
                yExpansion = Math.Max(yExpansion, 0);
                return this.ExpandedBox(xExpansion / 2.0, yExpansion / 2.0);
            }
            else return this;
        }

        /// <summary>
        /// Equal limits count as contact, so boxes sharing only an edge or corner return true.
        /// </summary>
        public bool Touches(IsmBoundingBox2D otherBox)
        {
            double minTotalX = Math.Max(MinPoint.X, otherBox.MinPoint.X);
            double minTotalY = Math.Max(MinPoint.Y, otherBox.MinPoint.Y);
            double maxTotalX = Math.Min(MaxPoint.X, otherBox.MaxPoint.X);
            double maxTotalY = Math.Min(MaxPoint.Y, otherBox.MaxPoint.Y);

            return (minTotalX <= maxTotalX) && (minTotalY <= maxTotalY);
        }

        /// <summary>
        /// Strict comparison requires positive shared area; edge contact alone returns false.
        /// </summary>
        public bool Overlaps(IsmBoundingBox2D otherBox)
        {
            double minTotalX = Math.Max(MinPoint.X, otherBox.MinPoint.X);
            double minTotalY = Math.Max(MinPoint.Y, otherBox.MinPoint.Y);
            double maxTotalX = Math.Min(MaxPoint.X, otherBox.MaxPoint.X);
            double maxTotalY = Math.Min(MaxPoint.Y, otherBox.MaxPoint.Y);

            return (minTotalX < maxTotalX) && (minTotalY < maxTotalY);
        }

        /// <summary>
        /// Returns the largest one-axis gap beyond a side, negative inside the box. For box
        /// (0,0)-(10,10) and point (12,3), the x gap is 2, so 2 is returned; the point (5,5) gives
        /// -5.
        /// </summary>
        public double SeparationFrom(IIsmPoint2D point)
        {
            double minDistanceX = MinPoint.X - point.X;
            double minDistanceY = MinPoint.Y - point.Y;

            double maxDistanceX = point.X - MaxPoint.X;
            double maxDistanceY = point.Y - MaxPoint.Y;

            double minDistance = Math.Max(minDistanceX, minDistanceY);
            double maxDistance = Math.Max(maxDistanceX, maxDistanceY);

            return Math.Max(minDistance, maxDistance);
        }

        /// <summary>
        /// Only the X and Y values of the other box's corners are read, so its Z extent has no
        /// effect on the result.
        /// </summary>
        public double SeparationFrom(IsmBoundingBox otherBox)
        {
            double minDistanceX = MinPoint.X - otherBox.MaxPoint.X;
            double minDistanceY = MinPoint.Y - otherBox.MaxPoint.Y;

            double maxDistanceX = otherBox.MinPoint.X - MaxPoint.X;
            double maxDistanceY = otherBox.MinPoint.Y - MaxPoint.Y;

            double minDistance = Math.Max(minDistanceX, minDistanceY);
            double maxDistance = Math.Max(maxDistanceX, maxDistanceY);

            return Math.Max(minDistance, maxDistance);
        }

        public double Area()
        {
            return (MaxPoint.X - MinPoint.X) * (MaxPoint.Y - MinPoint.Y);
        }

        /// <summary>
        /// For box (0,0)-(3,4), this returns sqrt(9+16) = 5.
        /// </summary>
        public double DiagonalLength()
        {
            return Math.Sqrt(IsmMath.Sqr(MaxPoint.X - MinPoint.X) + IsmMath.Sqr(MaxPoint.Y - MinPoint.Y));
        }
            
        public double Width()
        {
            return MaxPoint.X - MinPoint.X;
        }

        public double Height()
        {
            return MaxPoint.Y - MinPoint.Y;
        }
    }
}
