/*
 * Describes, for COM clients, a 3D line segment with vector, closest-point, distance and portion
 * queries, plus scaling, reversal, coordinate-system conversion and a comparison independent of
 * direction.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("E652F8D6-7906-4260-8DAC-938144E8EACA")] public interface IIsmLineSegment3D: IIsmCurve3D {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmLineSegment3D GetInterface();
        IIsmPoint3D Vector();
        IIsmPoint3D UnitVector();
        /// <summary>
        /// As with the 2D segment, the Line forms extend past the end points, while the Segment
        /// forms stay between them.
        /// </summary>
        IIsmPoint3D ClosestLinePoint(IIsmPoint3D point);
        IIsmPoint3D ClosestSegmentPoint(IIsmPoint3D point);
        IIsmLineSegment3D Portion(double startRatio, double endRatio);
        double DistanceFromLine(IIsmPoint3D point);
        double DistanceFromSegment(IIsmPoint3D point);
        IIsmLineSegment3D SnappedToLine(IIsmLineSegment3D line);
        IIsmLineSegment3D Offset(IIsmPoint3D distance);
        IIsmLineSegment3D Scaled(double scaleFactor);
        IIsmLineSegment3D Reversed();
        IIsmLineSegment3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmLineSegment3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Takes the same proportional and absolute tolerances as IIsmGeometric.Equals, but
        /// compares only with another IIsmLineSegment3D.
        /// </summary>
        bool AnyDirectionEquals(IIsmLineSegment3D other, double proportionalTolerance, double absoluteTolerance);
    }
}
