/*
 * COM-facing contract for a 2D polyline read by point index or by segment index. Its offset,
 * rotate and mirror operations each return an IIsmPolyline2D.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("5E4B1ACE-8D45-4685-BC19-871884BF559C")]
    public interface IIsmPolyline2D : ZensaTia.IIsmCurve2D
    {
        int PointCount { get; }
        int SegmentCount { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D GetInterface();

        /// <summary>
        /// Points and segments are indexed separately, with ranges given by PointCount and
        /// SegmentCount.
        /// </summary>
        ZensaTia.IIsmPoint2D Point(int index);

        ZensaTia.IIsmPolyline2D Offset(ZensaTia.IIsmPoint2D distance);

        ZensaTia.IIsmPolyline2D RotatedAbout(
            ZensaTia.IIsmPoint2D center,
            double angle
        );

        ZensaTia.IIsmPolyline2D Rotated(double angle);

        ZensaTia.IIsmPolyline2D MirroredAboutYAxis();

        ZensaTia.IIsmLineSegment2D Segment(int index);
    }
}
