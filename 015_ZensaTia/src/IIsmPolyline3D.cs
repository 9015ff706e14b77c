/*
 * COM-facing contract for a 3D polyline indexed by point or segment. Its offset, scale, reverse
 * and coordinate-system conversions each return an IIsmPolyline3D.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("B57312C1-B5B4-45E8-85BE-F50A7F98C5D5")]
    public interface IIsmPolyline3D : ZensaTia.IIsmCurve3D
    {
        int PointCount { get; }
        int SegmentCount { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D GetInterface();

        ZensaTia.IIsmPoint3D Point(int index);

        ZensaTia.IIsmLineSegment3D Segment(int index);

        ZensaTia.IIsmPolyline3D Offset(ZensaTia.IIsmPoint3D distance);

        ZensaTia.IIsmPolyline3D Scaled(double scaleFactor);

        ZensaTia.IIsmPolyline3D Reversed();

        /// <summary>
        /// Unlike IIsmPoint3D, there are no vector variants here, only the local and global
        /// conversions.
        /// </summary>
        ZensaTia.IIsmPolyline3D InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem);
        ZensaTia.IIsmPolyline3D InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem);
    }
}
