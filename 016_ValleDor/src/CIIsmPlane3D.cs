/*
 * Adapts an Api_7_0 plane to the ValleDor plane, surface and geometry interfaces by forwarding
 * each member to one wrapped object. Point and surface results come back wrapped in new ValleDor
 * adapters, and a null result stays null. Point, curve, geometry and coordinate-system arguments
 * are unwrapped with GetInterface before each call.
 */
namespace ValleDor {
  using System;
  using CalteRio;
  using System.Runtime.InteropServices;

  [System.Runtime.InteropServices.ComVisible(false)]
  public  class CIIsmPlane3D : ITypeCast, ValleDor.IIsmPlane3D, ValleDor.IIsmSurface3D, ValleDor.IIsmGeometric3D, ValleDor.IIsmGeometric {
    /// <summary>
    /// Set only by the constructor. Every member reads it.
    /// </summary>
    private Bentley.Structural.Ism.Api_7_0.IIsmPlane3D mIIsmPlane3D;

    public CIIsmPlane3D(Bentley.Structural.Ism.Api_7_0.IIsmPlane3D IIsmPlane3D) {
      mIIsmPlane3D = IIsmPlane3D;
    }
    /// <summary>
    /// OriginPoint and NormalVector are explicit implementations that can only be reached through
    /// IIsmPlane3D. Each read builds a new CIIsmPoint3D.
    /// </summary>
    ValleDor.IIsmPoint3D ValleDor.IIsmPlane3D.OriginPoint {
      get { return mIIsmPlane3D.OriginPoint == null ? null : new CIIsmPoint3D(mIIsmPlane3D.OriginPoint); }
    }
    ValleDor.IIsmPoint3D ValleDor.IIsmPlane3D.NormalVector {
      get { return mIIsmPlane3D.NormalVector == null ? null : new CIIsmPoint3D(mIIsmPlane3D.NormalVector); }
    }
    /// <summary>
    /// The API surface type is cast explicitly to IsmSurface3DType and passed through without any
    /// mapping.
    /// </summary>
    Bentley.Structural.Ism.Api_7_0.IsmSurface3DType ValleDor.IIsmSurface3D.SurfaceType {
      get { return (Bentley.Structural.Ism.Api_7_0.IsmSurface3DType)mIIsmPlane3D.SurfaceType; }
    }
    /// <summary>
    /// Public and forwarded, so the result is the wrapped plane's own answer rather than a
    /// constant.
    /// </summary>
    public bool IsPlanar {
      get { return mIIsmPlane3D.IsPlanar; }
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_7_0.IIsmPlane3D GetInterface() {
      return mIIsmPlane3D;
    }
    ValleDor.IIsmPoint3D ValleDor.IIsmSurface3D.ClosestPoint(ValleDor.IIsmPoint3D point) {
      var result = mIIsmPlane3D.ClosestPoint(point.GetInterface());
      return result == null ? null : new CIIsmPoint3D(result);
    }
    ValleDor.IIsmPoint3D ValleDor.IIsmSurface3D.NormalVectorAt(ValleDor.IIsmPoint3D point) {
      var result = mIIsmPlane3D.NormalVectorAt(point.GetInterface());
      return result == null ? null : new CIIsmPoint3D(result);
    }
    bool ValleDor.IIsmSurface3D.IsPointOnSurface(ValleDor.IIsmPoint3D point, double tolerance) {
      return mIIsmPlane3D.IsPointOnSurface(point.GetInterface(), tolerance);
    }
    bool ValleDor.IIsmSurface3D.IsCurveOnSurface(ValleDor.IIsmCurve3D curve, double tolerance) {
      return mIIsmPlane3D.IsCurveOnSurface(curve.GetInterface(), tolerance);
    }
    /// <summary>
    /// Offset and the two coordinate conversions wrap their results in CIIsmSurface3D rather than
    /// CIIsmPlane3D, so each result is exposed through the general surface adapter.
    /// </summary>
    ValleDor.IIsmSurface3D ValleDor.IIsmSurface3D.Offset(ValleDor.IIsmPoint3D distance) {
      var result = mIIsmPlane3D.Offset(distance.GetInterface());
      return result == null ? null : new CIIsmSurface3D(result);
    }
    ValleDor.IIsmSurface3D ValleDor.IIsmSurface3D.InLocalCoordinates(ValleDor.IIsmCoordinateSystem3D coordinateSystem) {
      var result = mIIsmPlane3D.InLocalCoordinates(coordinateSystem.GetInterface());
      return result == null ? null : new CIIsmSurface3D(result);
    }
    ValleDor.IIsmSurface3D ValleDor.IIsmSurface3D.InGlobalCoordinates(ValleDor.IIsmCoordinateSystem3D coordinateSystem) {
      var result = mIIsmPlane3D.InGlobalCoordinates(coordinateSystem.GetInterface());
      return result == null ? null : new CIIsmSurface3D(result);
    }
    /// <summary>
    /// This tolerance-based comparison is an explicit IIsmGeometric member, and both tolerances are
    /// passed as given. object.Equals is not overridden in this class, so an ordinary Equals call
    /// on the wrapper uses reference equality.
    /// </summary>
    bool ValleDor.IIsmGeometric.Equals(ValleDor.IIsmGeometric other, double proportionalTolerance, double absoluteTolerance) {
      return mIIsmPlane3D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
    }
    /// <summary>
    /// All three base GetInterface variants return the same wrapped plane, upcast to the API
    /// surface, geometric-3D and geometric interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmSurface3D ValleDor.IIsmSurface3D.GetInterface() {
      return mIIsmPlane3D;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmGeometric3D ValleDor.IIsmGeometric3D.GetInterface() {
      return mIIsmPlane3D;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_7_0.IIsmGeometric ValleDor.IIsmGeometric.GetInterface() {
      return mIIsmPlane3D;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject() {
      return mIIsmPlane3D;
    }
  }
}
