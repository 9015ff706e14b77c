/*
 * Defines an arc-shaped contour edge given by start, end, centre and turning direction. The centre
 * is either supplied directly or derived from a radius. Sweep, signed sweep and radius are
 * recomputed from the current points on each access, so flips and moves keep them consistent.
 * Tessellation, bounds and nearest-point queries all rely on GetPositionAlongEdge or on clamping a
 * point on the full circle back to the arc's ends. A start equal to the end is treated as a full
 * circle.
 */
using TALLENEX.StruCam.Utility;
using TALLENEX.Shared.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TALLENEX.StruCam
{
    [Serializable]
    public class ContourArcEdge : ContourEdge
    {
        public enum VendorCompatibility
        {
            VACAM,
            ATEK
        }

        /// <summary>
        /// This field is static, so one setting applies to every ContourArcEdge at once.
        /// </summary>
        public static ContourArcEdge.VendorCompatibility msCompatibilityMode;
        private Vector2 mCentre;

        private ArcDirection mDirection;

        public ContourArcEdge(Vector2 start, Vector2 end, Vector2 centre, ArcDirection direction)
            : base(start, end)
        {

            this.mCentre = centre;
            this.mDirection = direction;
        }

        //This assumes using the minor arc
        public ContourArcEdge(Vector2 start, Vector2 end, double radius, ArcDirection direction)
            : base(start, end)
        {
            // Places the centre on the chord's perpendicular bisector, at √(r² − (chord/2)²) from
            // the midpoint. For start (0,0), end (8,0) and radius 5, the midpoint is (4,0) and the
            // offset is 3, so the centre is (4,3) anticlockwise or (4,−3) clockwise. Either way
            // the sweep is the 106-degree minor arc.
            double r2 = radius * radius;
            Vector2 midPoint = (start + end) / 2;
            Vector2 mAB = end - start;
            double mABSum = mAB.X * mAB.X + mAB.Y * mAB.Y;
            double mABLen;
            if (mABSum <= 0)
            {
                mABLen = 0.0;
            }
            else
            {
                mABLen = Math.Sqrt(mABSum);
            }

            // When the radius is not larger than half the chord, the offset is 0 and the centre is
            // the chord midpoint, giving a semicircle. Coincident start and end put the centre on
            // the start point.
            double delFactor = r2 - (mABLen / 2) * ((mABLen / 2));
            double delLen;
            if (delFactor <= 0)
            {
                delLen = 0.0;
            }
            else
            {
                delLen = Math.Sqrt(delFactor);
            }


            double delX, delY;
            // (−y, x)/length is the chord direction turned 90 degrees anticlockwise. Adding it
            // puts the centre on the left for anticlockwise arcs, and subtracting it puts the
            // centre on the right for clockwise arcs.
            if (direction == ArcDirection.AntiClockwise)
            {
                // // s = ay - cy
                delX = mABLen == 0 ? midPoint.X : midPoint.X + delLen * (-mAB.Y / mABLen);
                delY = mABLen == 0 ? midPoint.Y : midPoint.Y + delLen * (mAB.X / mABLen);
            }
            else
            {
                // t = cx - ax
                delX = mABLen == 0 ? midPoint.X : midPoint.X - delLen * (-mAB.Y / mABLen);
                delY = mABLen == 0 ? midPoint.Y : midPoint.Y - delLen * (mAB.X / mABLen);
            }

            this.mCentre = new Vector2(delX, delY);
            this.mDirection = direction;

        }

        #region Accessors
        public Vector2 Centre { get { return this.mCentre; } set { this.mCentre = value; } }
        public ArcDirection Direction { get { return this.mDirection; } }
        /// <summary>
        /// Averages both endpoint distances, so a centre slightly off the bisector still gives one
        /// radius.
        /// </summary>
        public double Radius
        {
            get
            {
                double radiusA = this.mStart.DistanceToPoint(this.mCentre);
                double radiusB = this.mEnd.DistanceToPoint(this.mCentre);
                return (radiusA + radiusB) / 2;
            }
        }
        /// <summary>
        /// Measures the anticlockwise turn from start to end in [0, 2π) and takes its complement
        /// for clockwise arcs. For example, start at 0 degrees and end at 90 degrees give 90
        /// anticlockwise or 270 clockwise.
        /// </summary>
        public double AngleDegrees //always +ve
        {
            get
            {
                if (IsCircle)
                {
                    return 360.0;
                }
                else
                {
                    double dy1 = mStart.Y - mCentre.Y;
                    double dx1 = mStart.X - mCentre.X;
                    double dy2 = mEnd.Y - mCentre.Y;
                    double dx2 = mEnd.X - mCentre.X;
                    double a1 = Math.Atan2(dy1, dx1);
                    double a2 = Math.Atan2(dy2, dx2);
                    double angle = a2 - a1;
                    //catch Atan2 anomolies!, if not just add to -ve angle to 360 to get sensible number
                    if (angle < 0)
                        angle += (2 * Math.PI);
                    if (this.mDirection == ArcDirection.Clockwise)
                    {
                        angle = (2 * Math.PI) - angle;
                    }
                    return angle * 180 / Math.PI;
                }
            }
        }
        /// <summary>
        /// Positive for anticlockwise and negative for clockwise. GetPositionAlongEdge uses it to
        /// sweep in the right sense.
        /// </summary>
        public double SignedAngleDegrees
        {
            get
            {
                if (this.mDirection == ArcDirection.AntiClockwise)
                {
                    return this.AngleDegrees;
                }
                else
                {
                    return -this.AngleDegrees;
                }
            }
        }
        /// <summary>
        /// Atan2 puts this in −180 to 180 degrees, and EndAngleDegrees works the same way.
        /// </summary>
        public double StartAngleDegrees
        {
            get
            {
                Vector2 delta = this.mStart - this.mCentre;
                double rads = Math.Atan2(delta.Y, delta.X);
                return rads * 180 / Math.PI;
            }
        }
        public double EndAngleDegrees
        {
            get
            {
                Vector2 delta = this.mEnd - this.mCentre;
                double rads = Math.Atan2(delta.Y, delta.X);
                return rads * 180 / Math.PI;
            }
        }
        public bool IsCircle
        {
            get { return this.mStart == this.mEnd; }
        }
        public override bool IsArc
        {
            get
            {
                return true;
            }
        }
        #endregion

        /// <summary>
        /// The point must lie within tolerance of the circle and then be an endpoint or fall inside
        /// the sweep. For an anticlockwise 90-degree arc from 0 degrees, a point at 45 degrees
        /// passes (45 ≤ 90) and a point at 180 degrees fails.
        /// </summary>
        public bool PointOnEdge(Vector2 point, double tolerance)
        {
            double disTolerance = tolerance;
            double positionTolerance = tolerance;
            if (Math.Abs(this.Radius - point.DistanceToPoint(this.mCentre)) < disTolerance)
            {
                if (this.IsCircle)
                {
                    return true;
                }
                else
                {
                    //if on an end point then is true
                    if (point.DistanceToPoint(this.mStart) < positionTolerance ||
                        point.DistanceToPoint(this.mEnd) < positionTolerance)
                    {
                        return true;
                    }
                    double dy1 = mStart.Y - mCentre.Y;
                    double dx1 = mStart.X - mCentre.X;
                    double dy2 = point.Y - mCentre.Y;
                    double dx2 = point.X - mCentre.X;
                    double a1 = Math.Atan2(dy1, dx1);
                    double a2 = Math.Atan2(dy2, dx2);
                    double angle = a2 - a1;
                    //catch Atan2 anomolies!, if not just add to -ve angle to 360 to get sensible number
                    if (angle < 0)
                        angle += (2 * Math.PI);
                    if (this.mDirection == ArcDirection.Clockwise)
                    {
                        angle = (2 * Math.PI) - angle;
                    }

                    if (Math.Abs(angle * 180 / Math.PI) <= Math.Abs(this.SignedAngleDegrees))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// At least 5 straight segments are made. For radius 500 over 180 degrees, 1570.8/48 = 32.7
        /// against 10, so there are 33 segments. For radius 100 over 90 degrees, 3.27 against 5
        /// gives 5 segments.
        /// </summary>
        public List<ContourEdge> GetTessellatedEdges()
        {
            List<ContourEdge> edgeList = new List<ContourEdge>();

            double angle = Math.Abs(this.SignedAngleDegrees) * Math.PI / 180;//use arc length like this helps to increase number of points
            int numPoints = (int)Math.Ceiling(Math.Max(this.Radius * angle / 48, 10 * angle / Math.PI)); //one segment per 48 units of arc length or 10 per semi-circle
            numPoints = Math.Max(numPoints, 5);
            Vector2 previousPoint = this.mStart;
            for (int i = 1; i <= numPoints; i++)
            {
                double fraction = (double)i / numPoints;
                Vector2 nextPoint = GetPositionAlongEdge(fraction);
                edgeList.Add(new ContourEdge(previousPoint, nextPoint));
                previousPoint = nextPoint;
            }

            return edgeList;
        }

        /// <summary>
        /// Leaves a point that lies within the arc unchanged. Otherwise it returns whichever end is
        /// angularly nearer, with ties going to the end. For an anticlockwise arc from 0 to 90
        /// degrees, a point at 180 degrees is 90 degrees from the end and 180 degrees from the
        /// start, so the end is returned. A point at 300 degrees goes to the start.
        /// </summary>
        private Vector2 NearestPositionOnArcFromPositionOnCircle(Vector2 positionOnCircle)
        {
            double sa1 = Math.Atan2(this.mStart.Y - this.mCentre.Y, this.mStart.X - this.mCentre.X) * 180 / Math.PI;
            double sa2 = Math.Atan2(this.mEnd.Y - this.mCentre.Y, this.mEnd.X - this.mCentre.X) * 180 / Math.PI;
            double sa = Math.Atan2(positionOnCircle.Y - this.mCentre.Y, positionOnCircle.X - this.mCentre.X) * 180 / Math.PI;
            double a1 = sa1;
            double a2 = sa2;
            double a = sa;
            while (a1 < 0) { a1 += 360; }
            while (a2 < 0) { a2 += 360; }
            while (a < 0) { a += 360; }
            double d1 = 0;
            double d2 = 0;
            // d1 and d2 are only set when the point lies outside the swept span. A clockwise arc
            // with a2 > a1 covers everything except the open range (a1, a2).
            if (this.mDirection == ArcDirection.Clockwise)
            {
                if (a2 > a1)
                {
                    if ((a > a1) && (a < a2))
                    {
                        d1 = a - a1;
                        d2 = a2 - a;
                    }
                }
                else
                {
                    if (a < a2)
                    {
                        d2 = a2 - a;
                        d1 = 360 - a1 + a;
                    }
                    else if (a > a1)
                    {
                        d2 = a2 + (360 - a);
                        d1 = a - a1;
                    }
                }
            }
            else
            {
                if (a2 > a1)
                {
                    if (a < a1)
                    {
                        d1 = a1 - a;
                        d2 = 360 - a2 + a;
                    }
                    else if (a > a2)
                    {
                        d1 = a1 + (360 - a);
                        d2 = a - a2;
                    }
                }
                else
                {
                    if ((a > a2) && (a < a1))
                    {
                        d2 = a - a2;
                        d1 = a1 - a;
                    }
                }
            }

            // Both distances zero means the point was inside the span or exactly on a boundary
            // angle.
            if ((d1 != 0) || (d2 != 0))
            {
                if (d1 < d2)
                {
                    return this.mStart;
                }
                else
                {
                    return this.mEnd;
                }
            }
            else
            {
                return positionOnCircle;
            }
        }

        public override ContourEdge Clone()
        {
            return new ContourArcEdge(this.mStart, this.mEnd, this.mCentre, this.mDirection);
        }
        /// <summary>
        /// The direction is toggled here so that the arc keeps the same path once the base call has
        /// handled the endpoints.
        /// </summary>
        public override void FlipDirection()
        {
            this.mDirection = (this.mDirection == ArcDirection.Clockwise ? ArcDirection.AntiClockwise : ArcDirection.Clockwise);
            base.FlipDirection();
        }
        /// <summary>
        /// The centre is mirrored the same way, so a face height of 200 moves a centre at y=50 to
        /// y=150.
        /// </summary>
        public override void FlipInFaceYAxis(double faceHeight)
        {
            base.FlipInFaceYAxis(faceHeight);
            mCentre = new Vector2(this.mCentre.X, faceHeight - this.mCentre.Y);
        }
        public override void FlipInFaceXAxis(double faceWidth)
        {
            base.FlipInFaceXAxis(faceWidth);
            mCentre = new Vector2(faceWidth - this.mCentre.X, this.mCentre.Y);
        }
        /// <summary>
        /// Rotates the start about the centre by fraction × signed sweep. A fraction of 0 gives the
        /// start, and 1 reaches the end angle at the average radius.
        /// </summary>
        public override Vector2 GetPositionAlongEdge(double fraction)
        {
            Vector2 deltaStart = mStart - mCentre;
            double angleStartToMid = Math.Atan2(deltaStart.Y, deltaStart.X) + fraction * (SignedAngleDegrees * Math.PI / 180);
            return mCentre + Radius * new Vector2(Math.Cos(angleStartToMid), Math.Sin(angleStartToMid));
        }
        /// <summary>
        /// Projects p radially onto the full circle, ignoring the arc's ends.
        /// </summary>
        public override Vector2 NearestPointOnInfiniteEdge(Vector2 p)
        {
            Vector2 delta = (p - this.mCentre).GetNormalizedCopy();

            return this.Centre + delta * this.Radius;
        }
        /// <summary>
        /// Endpoints are returned directly. Other points are projected onto the circle and then
        /// clamped to the nearer end if they fall outside the sweep.
        /// </summary>
        public override Vector2 NearestPointOnFiniteEdge(Vector2 p)
        {
            if (p == mStart)
                return p;
            if (p == mEnd)
                return p;

            Vector2 pOnCircle = this.NearestPointOnInfiniteEdge(p);
            if (this.IsCircle)
            {
                return pOnCircle; //It is a circle - all positions possible
            }
            return this.NearestPositionOnArcFromPositionOnCircle(pOnCircle);
        }
        /// <summary>
        /// Combines the start, the end and the circle's four axis extremes, with each extreme
        /// clamped to the arc so an off-arc extreme collapses to an endpoint. For centre (0,0),
        /// radius 10 and an anticlockwise arc from (10,0) to (0,10), the extreme (−10,0) becomes
        /// (0,10), giving the box (0,0) to (10,10). Element 0 is the minimum corner and element 1
        /// is the maximum.
        /// </summary>
        public override Vector2[] GetBounds()
        {
            Vector2[] possibleBox = new Vector2[2];
            double startToEnd = Radius;
            Vector2 delX1, delX2, delY1, delY2;

            delX1 = mCentre + new Vector2(-startToEnd, 0);
            delX2 = mCentre + new Vector2(startToEnd, 0);
            delY1 = mCentre + new Vector2(0, -startToEnd);
            delY2 = mCentre + new Vector2(0, startToEnd);

            Vector2[] extremePoints = new Vector2[4];
            extremePoints[0] = NearestPositionOnArcFromPositionOnCircle(delX1);
            extremePoints[1] = NearestPositionOnArcFromPositionOnCircle(delX2);
            extremePoints[2] = NearestPositionOnArcFromPositionOnCircle(delY1);
            extremePoints[3] = NearestPositionOnArcFromPositionOnCircle(delY2);

            possibleBox[0] = possibleBox[1] = mStart;
            possibleBox[0].X = Math.Min(possibleBox[0].X, mEnd.X);
            possibleBox[0].Y = Math.Min(possibleBox[0].Y, mEnd.Y);
            possibleBox[1].X = Math.Max(possibleBox[1].X, mEnd.X);
            possibleBox[1].Y = Math.Max(possibleBox[1].Y, mEnd.Y);
            for (int i = 0; i < 4; i++)
            {
                possibleBox[0].X = Math.Min(possibleBox[0].X, extremePoints[i].X);
                possibleBox[0].Y = Math.Min(possibleBox[0].Y, extremePoints[i].Y);
                possibleBox[1].X = Math.Max(possibleBox[1].X, extremePoints[i].X);
                possibleBox[1].Y = Math.Max(possibleBox[1].Y, extremePoints[i].Y);
            }

            return possibleBox;
        }
    }
}
