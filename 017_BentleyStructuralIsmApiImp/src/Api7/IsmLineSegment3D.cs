using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmLineSegment3D : Api_7_0.IIsmLineSegment3D
    {
        Api_7_0.IIsmPoint3D Api_7_0.IIsmLineSegment3D.Vector() { var r = ((Api_5_0.IIsmLineSegment3D)this).Vector(); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmLineSegment3D.UnitVector() { var r = ((Api_5_0.IIsmLineSegment3D)this).UnitVector(); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmLineSegment3D.ClosestLinePoint(Api_7_0.IIsmPoint3D point) { var r = ((Api_5_0.IIsmLineSegment3D)this).ClosestLinePoint((Api_5_0.IIsmPoint3D)point); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmLineSegment3D.ClosestSegmentPoint(Api_7_0.IIsmPoint3D point) { var r = ((Api_5_0.IIsmLineSegment3D)this).ClosestSegmentPoint((Api_5_0.IIsmPoint3D)point); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmLineSegment3D Api_7_0.IIsmLineSegment3D.Portion(double startRatio, double endRatio) { var r = ((Api_5_0.IIsmLineSegment3D)this).Portion(startRatio, endRatio); return (Api_7_0.IIsmLineSegment3D)r; }
        double Api_7_0.IIsmLineSegment3D.DistanceFromLine(Api_7_0.IIsmPoint3D point) { var r = ((Api_5_0.IIsmLineSegment3D)this).DistanceFromLine((Api_5_0.IIsmPoint3D)point); return r; }
        double Api_7_0.IIsmLineSegment3D.DistanceFromSegment(Api_7_0.IIsmPoint3D point) { var r = ((Api_5_0.IIsmLineSegment3D)this).DistanceFromSegment((Api_5_0.IIsmPoint3D)point); return r; }
        Api_7_0.IIsmLineSegment3D Api_7_0.IIsmLineSegment3D.SnappedToLine(Api_7_0.IIsmLineSegment3D line) { var r = ((Api_5_0.IIsmLineSegment3D)this).SnappedToLine((Api_5_0.IIsmLineSegment3D)line); return (Api_7_0.IIsmLineSegment3D)r; }
        Api_7_0.IIsmLineSegment3D Api_7_0.IIsmLineSegment3D.Offset(Api_7_0.IIsmPoint3D distance) { var r = ((Api_5_0.IIsmLineSegment3D)this).Offset((Api_5_0.IIsmPoint3D)distance); return (Api_7_0.IIsmLineSegment3D)r; }
        Api_7_0.IIsmLineSegment3D Api_7_0.IIsmLineSegment3D.Scaled(double scaleFactor) { var r = ((Api_5_0.IIsmLineSegment3D)this).Scaled(scaleFactor); return (Api_7_0.IIsmLineSegment3D)r; }
        Api_7_0.IIsmLineSegment3D Api_7_0.IIsmLineSegment3D.Reversed() { var r = ((Api_5_0.IIsmLineSegment3D)this).Reversed(); return (Api_7_0.IIsmLineSegment3D)r; }
        Api_7_0.IIsmLineSegment3D Api_7_0.IIsmLineSegment3D.InLocalCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmLineSegment3D)this).InLocalCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmLineSegment3D)r; }
        Api_7_0.IIsmLineSegment3D Api_7_0.IIsmLineSegment3D.InGlobalCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmLineSegment3D)this).InGlobalCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmLineSegment3D)r; }
        bool Api_7_0.IIsmLineSegment3D.AnyDirectionEquals(Api_7_0.IIsmLineSegment3D other, double proportionalTolerance, double absoluteTolerance) { var r = ((Api_5_0.IIsmLineSegment3D)this).AnyDirectionEquals((Api_5_0.IIsmLineSegment3D)other, proportionalTolerance, absoluteTolerance); return r; }
    }
}
