using System;
using Bentley.Geometry;
using Bentley.Exceptions;

namespace Bentley.Geometry.Common
    {
    struct LoopPropertySummations
        {
        // Private function to handle the first and final segments, where the segment is to
        // be accumulated with measurement to the polygon area origin.
        private void AccumulateUnderSegmentGo(ref DPoint3d xyzA, ref DPoint3d xyzB)
            {
            double dx = xyzB.x - xyzA.x;
            double dy = xyzB.y - xyzA.y;
            // The trapezoid area under the segment, measured from the first point's y, so
            // coordinates stay small. For example, a step from (0,0) to (2,0) with first y 0 adds
            // 0.
            mArea -= (xyzB.x - xyzA.x) * (0.5 * (xyzB.y + xyzA.y) - mFirstPoint.y);
            mPerimeter += Math.Sqrt(dx * dx + dy * dy);
            }
        public double Area { get { return mArea; } }
        public double Perimeter { get { return mPerimeter; } }

        // Accumulate signed area and perimeter for a closed loop part that is represented as an unclosed swept
        // (or unclosed, swept, planar) curve.
        public void AccumulateUnderArc(ref DEllipse3d arc)
            {
            // Recall that smallAngle * (unit triangle area)
            //    = (pie slice area) - (triangle from origin to start and end of arc)
            // and due to symmetry of the identical pie slice areas, that can be written as
            DPoint3d arcStartPoint = arc.PointAtFraction(0.0);
            DPoint3d arcEndPoint = arc.PointAtFraction(1.0);
            double tSweep = arc.SweepAngle.Radians;
            double halfSweep = 0.5 * tSweep;
            double unitArea = halfSweep - Math.Sin(halfSweep) * Math.Cos(halfSweep);
            DVector3d vector0 = arc.Vector0;
            DVector3d vector90 = arc.Vector90;
            // The sector-minus-chord area of the arc, scaled by the xy cross product of the axis
            // vectors. Its sign follows the arc's orientation.
            mArea += unitArea * vector0.CrossProductXY(ref vector90);

            // The chord adds its trapezoid area and, along with it, the chord length. That length
            // is removed next, so the perimeter does not count the chord.
            AccumulateUnderSegment(ref arcStartPoint, ref arcEndPoint);
            mPerimeter -= arcStartPoint.DistanceXY(ref arcEndPoint);
            mPerimeter += arc.ArcLength();
            }

        // Accumulate signed area and perimeter for a closed loop part that is a single line segment.
        public void AccumulateUnderSegment(ref DPoint3d xyzA, ref DPoint3d xyzB)
            {
            // After the first segment, the gap from the previous end to this start is also added,
            // so the parts need not touch.
            if (mFirstPointKnown)
                {
                AccumulateUnderSegmentGo(ref mFinalPoint, ref xyzA);
                AccumulateUnderSegmentGo(ref xyzA, ref xyzB);
                mFinalPoint = xyzB;
                }
            else
                {
                mFirstPointKnown = true;
                mFirstPoint = xyzA;
                AccumulateUnderSegmentGo(ref xyzA, ref xyzB);
                mFinalPoint = xyzB;
                }
            }

        // If a first point has been recorded, accumulate the area and perimeter measurements paired with that
        // first point.  Close the polygon back to the first point.
        public void EndLoop()
            {
            if (mFirstPointKnown)
                AccumulateUnderSegmentGo(ref mFinalPoint, ref mFirstPoint);
            // Resetting here lets the same summation start a new loop, while area and perimeter
            // keep accumulating across loops.
            mFirstPointKnown = false;
            }
        private DPoint3d mFirstPoint;
        private DPoint3d mFinalPoint;
        private double mArea;
        private double mPerimeter;
        private bool mFirstPointKnown;
        }

    }
