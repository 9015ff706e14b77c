using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmPoint3D : Api_7_0.IIsmPoint3D
    {
        double Api_7_0.IIsmPoint3D.X
        {
            get { return ((Api_5_0.IIsmPoint3D)this).X; }
        }
        double Api_7_0.IIsmPoint3D.Y
        {
            get { return ((Api_5_0.IIsmPoint3D)this).Y; }
        }
        double Api_7_0.IIsmPoint3D.Z
        {
            get { return ((Api_5_0.IIsmPoint3D)this).Z; }
        }
        bool Api_7_0.IIsmPoint3D.Equals(Api_7_0.IIsmPoint3D other) { var r = ((Api_5_0.IIsmPoint3D)this).Equals((Api_5_0.IIsmPoint3D)other); return r; }
        bool Api_7_0.IIsmPoint3D.Equals(Api_7_0.IIsmPoint3D other, double proportionalTolerance, double absoluteTolerance) { var r = ((Api_5_0.IIsmPoint3D)this).Equals((Api_5_0.IIsmPoint3D)other, proportionalTolerance, absoluteTolerance); return r; }
        double Api_7_0.IIsmPoint3D.Magnitude() { var r = ((Api_5_0.IIsmPoint3D)this).Magnitude(); return r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.CrossProduct(Api_7_0.IIsmPoint3D other) { var r = ((Api_5_0.IIsmPoint3D)this).CrossProduct((Api_5_0.IIsmPoint3D)other); return (Api_7_0.IIsmPoint3D)r; }
        double Api_7_0.IIsmPoint3D.DotProduct(Api_7_0.IIsmPoint3D other) { var r = ((Api_5_0.IIsmPoint3D)this).DotProduct((Api_5_0.IIsmPoint3D)other); return r; }
        double Api_7_0.IIsmPoint3D.Distance(Api_7_0.IIsmPoint3D other) { var r = ((Api_5_0.IIsmPoint3D)this).Distance((Api_5_0.IIsmPoint3D)other); return r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.Offset(Api_7_0.IIsmPoint3D distance) { var r = ((Api_5_0.IIsmPoint3D)this).Offset((Api_5_0.IIsmPoint3D)distance); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.Plus(Api_7_0.IIsmPoint3D other) { var r = ((Api_5_0.IIsmPoint3D)this).Plus((Api_5_0.IIsmPoint3D)other); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.Minus(Api_7_0.IIsmPoint3D other) { var r = ((Api_5_0.IIsmPoint3D)this).Minus((Api_5_0.IIsmPoint3D)other); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.Times(double scaleFactor) { var r = ((Api_5_0.IIsmPoint3D)this).Times(scaleFactor); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.UnitVector() { var r = ((Api_5_0.IIsmPoint3D)this).UnitVector(); return (Api_7_0.IIsmPoint3D)r; }
        bool Api_7_0.IIsmPoint3D.HasStandardRAxisDirection() { var r = ((Api_5_0.IIsmPoint3D)this).HasStandardRAxisDirection(); return r; }
        bool Api_7_0.IIsmPoint3D.HasStandardTAxisDirection() { var r = ((Api_5_0.IIsmPoint3D)this).HasStandardTAxisDirection(); return r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.InLocalCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmPoint3D)this).InLocalCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.InGlobalCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmPoint3D)this).InGlobalCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.InLocalVectorCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmPoint3D)this).InLocalVectorCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmPoint3D)r; }
        Api_7_0.IIsmPoint3D Api_7_0.IIsmPoint3D.InGlobalVectorCoordinates(Api_7_0.IIsmCoordinateSystem3D coordinateSystem) { var r = ((Api_5_0.IIsmPoint3D)this).InGlobalVectorCoordinates((Api_5_0.IIsmCoordinateSystem3D)coordinateSystem); return (Api_7_0.IIsmPoint3D)r; }
    }
}
