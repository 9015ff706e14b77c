/*
 * Describes, for COM clients, a 2D line segment with vector, transform, closest-point, distance,
 * portion and ratio queries.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("10BDA48A-8AF1-4F70-A016-5BD544841C25")] public interface IIsmLineSegment2D: IIsmCurve2D {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D GetInterface();
        IIsmPoint2D Vector();
        IIsmPoint2D UnitVector();
        IIsmLineSegment2D Offset(IIsmPoint2D distance);
        IIsmLineSegment2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmLineSegment2D Rotated(double angle);
        IIsmLineSegment2D MirroredAboutYAxis();
        /// <summary>
        /// The Line forms treat the segment as an unbounded line, while the Segment forms stay
        /// between its end points. For the segment (0,0)-(1,0) and the point (2,1), the line
        /// distance is 1 but the segment distance is about 1.41.
        /// </summary>
        IIsmPoint2D ClosestLinePoint(IIsmPoint2D point);
        IIsmPoint2D ClosestSegmentPoint(IIsmPoint2D point);
        double DistanceFromLine(IIsmPoint2D point);
        double DistanceFromSegment(IIsmPoint2D point);
        IIsmLineSegment2D SnappedToLine(IIsmLineSegment2D line);
        IIsmLineSegment2D Portion(double startRatio, double endRatio);
        double Ratio(IIsmPoint2D point);
        double LimitedRatio(IIsmPoint2D point);
    }
}
