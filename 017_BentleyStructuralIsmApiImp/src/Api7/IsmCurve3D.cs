using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmCurve3D : Api_7_0.IIsmCurve3D
    {
        Api_7_0.IsmCurve3DType Api_7_0.IIsmCurve3D.CurveType
        {
            get { return (Api_7_0.IsmCurve3DType)((Api_5_0.IIsmCurve3D)this).CurveType; }
        }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.StartPoint
        {
            get { return (Api_7_0.IIsmPoint3D)((Api_5_0.IIsmCurve3D)this).StartPoint; }
        }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.EndPoint
        {
            get { return (Api_7_0.IIsmPoint3D)((Api_5_0.IIsmCurve3D)this).EndPoint; }
        }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.StartDirection
        {
            get { return (Api_7_0.IIsmPoint3D)((Api_5_0.IIsmCurve3D)this).StartDirection; }
        }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.EndDirection
        {
            get { return (Api_7_0.IIsmPoint3D)((Api_5_0.IIsmCurve3D)this).EndDirection; }
        }
        double Api_7_0.IIsmCurve3D.Length
        {
            get { return ((Api_5_0.IIsmCurve3D)this).Length; }
        }
        int Api_7_0.IIsmCurve3D.ControlPointCount
        {
            get { return ((Api_5_0.IIsmCurve3D)this).ControlPointCount; }
        }
        int Api_7_0.IIsmCurve3D.RegionCount
        {
            get { return ((Api_5_0.IIsmCurve3D)this).RegionCount; }
        }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.PointAlongLength(double distance) { var r = ((Api_5_0.IIsmCurve3D)this).PointAlongLength(distance); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.PointAlongRatio(double ratio) { var r = ((Api_5_0.IIsmCurve3D)this).PointAlongRatio(ratio); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.DirectionAlongLength(double distance) { var r = ((Api_5_0.IIsmCurve3D)this).DirectionAlongLength(distance); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.DirectionAlongRatio(double ratio) { var r = ((Api_5_0.IIsmCurve3D)this).DirectionAlongRatio(ratio); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.ClosestPoint(Api_7_0.IIsmPoint3D point) { var r = ((Api_5_0.IIsmCurve3D)this).ClosestPoint((Api_5_0.IIsmPoint3D)point); return (Api_7_0.IIsmPoint3D)r; }
        double Api_7_0.IIsmCurve3D.Ratio(Api_7_0.IIsmPoint3D point) { var r = ((Api_5_0.IIsmCurve3D)this).Ratio((Api_5_0.IIsmPoint3D)point); return r; }
        double Api_7_0.IIsmCurve3D.LimitedRatio(Api_7_0.IIsmPoint3D point) { var r = ((Api_5_0.IIsmCurve3D)this).LimitedRatio((Api_5_0.IIsmPoint3D)point); return r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmCurve3D.ControlPoint(int index) { var r = ((Api_5_0.IIsmCurve3D)this).ControlPoint(index); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPolyline3D Api_7_0.IIsmCurve3D.ToControlPointPolyline() { var r = ((Api_5_0.IIsmCurve3D)this).ToControlPointPolyline(); return (Api_7_0.IIsmPolyline3D)r; }
        IList<Api_7_0.IIsmPoint3D> Api_7_0.IIsmCurve3D.ControlPoints() { var r = ((Api_5_0.IIsmCurve3D)this).ControlPoints(); return r == null ? null : (IList<Api_7_0.IIsmPoint3D>)r.Cast<Api_7_0.IIsmPoint3D>().ToList(); }
        Api_7_0.IIsmPolyline3D Api_7_0.IIsmCurve3D.ToPolyline(double maxError) { var r = ((Api_5_0.IIsmCurve3D)this).ToPolyline(maxError); return (Api_7_0.IIsmPolyline3D)r; }
        Api_7_0.IIsmPolyline3D Api_7_0.IIsmCurve3D.ToDefaultPolyline() { var r = ((Api_5_0.IIsmCurve3D)this).ToDefaultPolyline(); return (Api_7_0.IIsmPolyline3D)r; }
        bool Api_7_0.IIsmCurve3D.HasStandardLocationStartPoint() { var r = ((Api_5_0.IIsmCurve3D)this).HasStandardLocationStartPoint(); return r; }
        bool Api_7_0.IIsmCurve3D.HasStandardBoundaryStartPoint() { var r = ((Api_5_0.IIsmCurve3D)this).HasStandardBoundaryStartPoint(); return r; }
        int Api_7_0.IIsmCurve3D.StandardBoundaryStartPointIndex() { var r = ((Api_5_0.IIsmCurve3D)this).StandardBoundaryStartPointIndex(); return r; }
        bool Api_7_0.IIsmCurve3D.HasStandardBoundaryDirection() { var r = ((Api_5_0.IIsmCurve3D)this).HasStandardBoundaryDirection(); return r; }
        bool Api_7_0.IIsmCurve3D.IsRegionLinear(int index) { var r = ((Api_5_0.IIsmCurve3D)this).IsRegionLinear(index); return r; }
        bool Api_7_0.IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance) { var r = ((Api_5_0.IIsmCurve3D)this).IsClosed(proportionalTolerance, absoluteTolerance); return r; }
        bool Api_7_0.IIsmCurve3D.IsPlanar(double tolerance) { var r = ((Api_5_0.IIsmCurve3D)this).IsPlanar(tolerance); return r; }
        Api_7_0.IIsmCurve3D Api_7_0.IIsmCurve3D.Offset(Api_7_0.IIsmPoint3D distance) { var r = ((Api_5_0.IIsmCurve3D)this).Offset((Api_5_0.IIsmPoint3D)distance); return (Api_7_0.IIsmCurve3D)r; }
        Api_7_0.IIsmCurve3D Api_7_0.IIsmCurve3D.Reversed() { var r = ((Api_5_0.IIsmCurve3D)this).Reversed(); return (Api_7_0.IIsmCurve3D)r; }
        Api_7_0.IIsmCurve3D Api_7_0.IIsmCurve3D.Scaled(double scaleFactor) { var r = ((Api_5_0.IIsmCurve3D)this).Scaled(scaleFactor); return (Api_7_0.IIsmCurve3D)r; }
        Api_7_0.IIsmCurve3D Api_7_0.IIsmCurve3D.InLocalCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmCurve3D)this).InLocalCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmCurve3D)r; }
        Api_7_0.IIsmCurve3D Api_7_0.IIsmCurve3D.InGlobalCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmCurve3D)this).InGlobalCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmCurve3D)r; }
        bool Api_7_0.IIsmCurve3D.Equals(Api_7_0.IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance) { var r = ((Api_5_0.IIsmCurve3D)this).Equals((Api_5_0.IIsmCurve3D)other, proportionalTolerance, absoluteTolerance); return r; }
    }
}
