/*
 * Accumulates the signed XY area and the length of a loop as its points and curves are announced
 * one by one. Each point is joined to the previous one, and the trapezoid between that edge and
 * the first point's Y level is subtracted from the area. EndLoop adds the closing edge back to the
 * first point and reports the sums. Arcs contribute their chord this way, then add the area
 * between chord and arc.
 */
using System;

namespace Bentley.GeometryNET.Common
{
    struct LoopPropertySummations {
        DPoint3d mFirstPoint;
        DPoint3d mFinalPoint;
        double mArea;
        double mPerimeter;
        bool mFirstPointKnown;

        public double Area {
            get { return mArea; }
        }

        public double Perimeter {
            get { return mPerimeter; }
        }

        // Accumulate (Cross,Dot) to origin from face XYZ values.
        public void AccumulateUnderSegmentGo(DPoint3d xyzA, DPoint3d xyzB, bool includeLength) {
            double dX = xyzB.X - xyzA.X;
            double dY = xyzB.Y - xyzA.Y;
            // Y is measured from the first point, and that offset cancels around a closed loop.
            // Example, square (0,0),(1,0),(1,1),(0,1): only the top edge counts, with dx = -1 at
            // height 1, giving area +1, so counterclockwise loops come out positive.
            mArea -= (xyzB.X - xyzA.X) * (0.5 * (xyzB.Y + xyzA.Y) - mFirstPoint.Y);
            if (includeLength) {
                mPerimeter += Math.Sqrt(dX * dX + dY * dY);
            }
        }

        public void AnnouncePoint(DPoint3d xyz, bool includeLength)
            {
            if (mFirstPointKnown)
                this.AccumulateUnderSegmentGo(mFinalPoint, xyz, includeLength);
            else
                {
                mFirstPointKnown = true;
                mFirstPoint = xyz;                      // Only time mFirstPoint is defined.
                }
            mFinalPoint = xyz;
            }

        public void EndLoop(out double area, out double perimeter)
        {
        if (mFirstPointKnown)
            this.AccumulateUnderSegmentGo(mFinalPoint, mFirstPoint, true);
        // The running sums are not reset here, so a later loop on the same instance adds to them.
        mFirstPointKnown = false;
        area = mArea;
        perimeter = mPerimeter;
        }
        
        // Add X,Y portion of integral annulus sector of true length to the polygon area sums.
        // True length added to the polygon perimeter summation.
        public void AccumulateUnderArc(DEllipse3d arc)
        {
        DPoint3d startPoint = arc.PointAtFraction (0.0);       // compute start and end points for public methods dealing with polylines.
        DPoint3d endPoint = arc.PointAtFraction (1.0);
        this.AnnouncePoint(startPoint, true);
        // The chord goes into the area but not the perimeter, because the arc length is added
        // below instead.
        this.AnnouncePoint(endPoint, false);
        double angle = arc.SweepAngle.Radians;                 // Angle for arc in radians.
        double halfAngle = 0.5 * angle;

        // Equals half of (sweep minus sin sweep). Times the XY cross product of the axis vectors,
        // for a circle of radius r this is the area between chord and arc; a sweep of pi gives pi
        // r² / 2.
        double term = halfAngle - Math.Sin(halfAngle) * Math.Cos(halfAngle);

        var ex = arc.Vector0;


        var ey = arc.Vector90;
        ex.Z = 0.0;
        ey.Z = 0.0;
        this.mArea +=  term * ex.CrossProductXY(ey);

        DEllipse3d localArc = arc;

        localArc.Vector0 = ex;
        localArc.Vector90 = ey;
        this.mPerimeter += localArc.ArcLength();
        }

        public void AccumulateUnderLineSegment(ILineSegment geom)
        {
        if (null != geom)
            {
            DPoint3d P0, P1;

            
            geom.GetLineSegment (out P0, out P1);
            this.AnnouncePoint(P0, true);
            this.AnnouncePoint(P1, true);
            }
        }

        public void AccumulateUnderLineString(ILineString geom)
        {
        if (null != geom)
            {
            foreach(DPoint3d p in geom.Points())
                this.AnnouncePoint(p, true);
            }
        }

        public void AccumulateUnderCircularArc(ICircularArc geom)
            {
            DEllipse3d arc = Curve.AsDEllipse3d(geom);
            this.AccumulateUnderArc(arc);
            }

        public void AccumulateUnderEllipticArc(IEllipticArc geom)
            {
            DEllipse3d arc = Curve.AsDEllipse3d(geom);
            this.AccumulateUnderArc(arc);
            }
    }
}
