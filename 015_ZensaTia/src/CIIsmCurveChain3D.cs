/*
 * Adapts an Api_5_0 curve chain object to the ZensaTia curve chain, curve and geometric interfaces
 * by holding it in one field and forwarding each property and method call to it. Object results
 * are wrapped in new ZensaTia wrappers (CIIsmPoint3D, CIIsmCurve3D, CIIsmCurveChain3D,
 * CIIsmPolyline3D, CIList_IIsmPoint3D_) on every call. Null results are passed back as null rather
 * than wrapped. Arguments flow the other way: ZensaTia wrappers passed in are unwrapped with
 * GetInterface before the Api call. Base curve members are reached by casting the field to the Api
 * curve or geometric interface, which picks the base member where the chain interface declares one
 * of the same name.
 */
namespace ZensaTia
{
  /// <summary>
  /// ComVisible(false) hides this wrapper from COM clients; .NET code uses it through the ZensaTia
  /// interfaces it implements.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class CIIsmCurveChain3D : ZensaTia.ITypeCast , ZensaTia.IIsmCurveChain3D
  {
    /// <summary>
    /// The wrapped Api chain, assigned only by the constructor and never reassigned, so every
    /// member reads and changes this one object. It converts implicitly to the Api curve and
    /// geometric interfaces, since the GetInterface methods below return it without a cast.
    /// </summary>
    private Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D mIIsmCurveChain3D;

    /// <summary>
    /// The argument is stored without a null test; a null chain is kept and only fails, with a
    /// NullReferenceException, on the first member access.
    /// </summary>
    public CIIsmCurveChain3D(Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D IIsmCurveChain3D)
    {
      mIIsmCurveChain3D = IIsmCurveChain3D;
    }

    /// <summary>
    /// Read from the Api chain on each access, so it reflects the current state of the wrapped
    /// object rather than a cached count.
    /// </summary>
    public int CurveCount
    {
      get
      {
        return mIIsmCurveChain3D.CurveCount;
      }
    }

    /// <summary>
    /// Explicit implementation, visible only to callers holding this object as
    /// ZensaTia.IIsmCurve3D; the cast selects the base Api curve member.
    /// </summary>
    global::Bentley.Structural.Ism.Api_5_0.IsmCurve3DType ZensaTia.IIsmCurve3D.CurveType
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).CurveType;
      }
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.StartPoint
    {
      get
      {
        // The Api StartPoint getter runs twice per read, once for the null test and once to wrap;
        // a null start point yields null, not a wrapper around null.
        if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).StartPoint == null) {
          return null;
        }
        // A new wrapper is built on every read, so two reads give distinct objects around the same
        // Api point and reference comparison between them is false.
        return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).StartPoint);
      }
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.EndPoint
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).EndPoint == null) {
          return null;
        }
        return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).EndPoint);
      }
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.StartDirection
    {
      get
      {
        // Direction vectors come back in the same CIIsmPoint3D wrapper as the end points, so
        // callers receive them as ZensaTia.IIsmPoint3D.
        if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).StartDirection == null) {
          return null;
        }
        return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).StartDirection);
      }
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.EndDirection
    {
      get
      {
        if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).EndDirection == null) {
          return null;
        }
        return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).EndDirection);
      }
    }

    /// <summary>
    /// Length, ControlPointCount and RegionCount are public rather than explicit, so they can be
    /// called on the class type itself as well as through the interface.
    /// </summary>
    public double Length
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).Length;
      }
    }

    public int ControlPointCount
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).ControlPointCount;
      }
    }

    public int RegionCount
    {
      get
      {
        return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).RegionCount;
      }
    }

    /// <summary>
    /// Returns the field typed as the Api chain; the explicit GetInterface versions further down
    /// return this same reference typed for the curve, geometric 3D and geometric interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D GetInterface()
    {
      return mIIsmCurveChain3D;
    }

    /// <summary>
    /// The chain member at index is wrapped as a plain CIIsmCurve3D, never as a chain wrapper.
    /// Index checking is left entirely to the Api call.
    /// </summary>
    ZensaTia.IIsmCurve3D ZensaTia.IIsmCurveChain3D.Curve(int index)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurve3D _result_objectRef = mIIsmCurveChain3D.Curve(index);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurve3D(_result_objectRef);
    }

    /// <summary>
    /// distance is unwrapped with GetInterface, so a null distance throws before the Api is called.
    /// This chain-level Offset returns a CIIsmCurveChain3D, while IIsmCurve3D.Offset below returns
    /// a CIIsmCurve3D; which one runs depends on the interface type the caller holds.
    /// </summary>
    ZensaTia.IIsmCurveChain3D ZensaTia.IIsmCurveChain3D.Offset(ZensaTia.IIsmPoint3D distance)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D _result_objectRef = mIIsmCurveChain3D.Offset(distance.GetInterface());
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurveChain3D(_result_objectRef);
    }

    /// <summary>
    /// The scale factor is passed unchanged; the result is a fresh wrapper and this wrapper keeps
    /// referring to the original chain.
    /// </summary>
    ZensaTia.IIsmCurveChain3D ZensaTia.IIsmCurveChain3D.Scaled(double scaleFactor)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D _result_objectRef = mIIsmCurveChain3D.Scaled(scaleFactor);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurveChain3D(_result_objectRef);
    }

    ZensaTia.IIsmCurveChain3D ZensaTia.IIsmCurveChain3D.Reversed()
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D _result_objectRef = mIIsmCurveChain3D.Reversed();
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurveChain3D(_result_objectRef);
    }

    /// <summary>
    /// Both coordinate conversions unwrap the coordinate system through GetInterface, so a null
    /// coordinate system throws NullReferenceException before the Api is reached.
    /// </summary>
    ZensaTia.IIsmCurveChain3D ZensaTia.IIsmCurveChain3D.InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D _result_objectRef = mIIsmCurveChain3D.InLocalCoordinates(coordinateSystem.GetInterface());
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurveChain3D(_result_objectRef);
    }

    ZensaTia.IIsmCurveChain3D ZensaTia.IIsmCurveChain3D.InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D _result_objectRef = mIIsmCurveChain3D.InGlobalCoordinates(coordinateSystem.GetInterface());
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurveChain3D(_result_objectRef);
    }

    /// <summary>
    /// Distance and ratio lookups forward the number as given; this wrapper does no range clamping,
    /// so out-of-range values behave as the Api call makes them behave.
    /// </summary>
    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.PointAlongLength(double distance)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).PointAlongLength(distance);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPoint3D(_result_objectRef);
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.PointAlongRatio(double ratio)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).PointAlongRatio(ratio);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPoint3D(_result_objectRef);
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.DirectionAlongLength(double distance)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).DirectionAlongLength(distance);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPoint3D(_result_objectRef);
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.DirectionAlongRatio(double ratio)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).DirectionAlongRatio(ratio);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPoint3D(_result_objectRef);
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.ClosestPoint(ZensaTia.IIsmPoint3D point)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).ClosestPoint(point.GetInterface());
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPoint3D(_result_objectRef);
    }

    /// <summary>
    /// Ratio and LimitedRatio return the Api double unchanged; the point is unwrapped first, so it
    /// must be non-null.
    /// </summary>
    double ZensaTia.IIsmCurve3D.Ratio(ZensaTia.IIsmPoint3D point)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).Ratio(point.GetInterface());
    }

    double ZensaTia.IIsmCurve3D.LimitedRatio(ZensaTia.IIsmPoint3D point)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).LimitedRatio(point.GetInterface());
    }

    ZensaTia.IIsmPoint3D ZensaTia.IIsmCurve3D.ControlPoint(int index)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPoint3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).ControlPoint(index);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPoint3D(_result_objectRef);
    }

    ZensaTia.IIsmPolyline3D ZensaTia.IIsmCurve3D.ToControlPointPolyline()
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).ToControlPointPolyline();
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPolyline3D(_result_objectRef);
    }

    /// <summary>
    /// Unlike the other object results, the list is wrapped without a null test, so this always
    /// returns a new CIList_IIsmPoint3D_ even when the Api returns null.
    /// </summary>
    ZensaTia.IList_IIsmPoint3D_ ZensaTia.IIsmCurve3D.ControlPoints()
    {
      return new ZensaTia.CIList_IIsmPoint3D_(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).ControlPoints());
    }

    /// <summary>
    /// maxError goes to the Api unchanged; ToDefaultPolyline below calls the Api variant that takes
    /// no tolerance.
    /// </summary>
    ZensaTia.IIsmPolyline3D ZensaTia.IIsmCurve3D.ToPolyline(double maxError)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).ToPolyline(maxError);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPolyline3D(_result_objectRef);
    }

    ZensaTia.IIsmPolyline3D ZensaTia.IIsmCurve3D.ToDefaultPolyline()
    {
      Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).ToDefaultPolyline();
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmPolyline3D(_result_objectRef);
    }

    /// <summary>
    /// These boolean and index queries pass their arguments and results straight through with no
    /// conversion.
    /// </summary>
    bool ZensaTia.IIsmCurve3D.HasStandardLocationStartPoint()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).HasStandardLocationStartPoint();
    }

    bool ZensaTia.IIsmCurve3D.HasStandardBoundaryStartPoint()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).HasStandardBoundaryStartPoint();
    }

    int ZensaTia.IIsmCurve3D.StandardBoundaryStartPointIndex()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).StandardBoundaryStartPointIndex();
    }

    bool ZensaTia.IIsmCurve3D.HasStandardBoundaryDirection()
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).HasStandardBoundaryDirection();
    }

    bool ZensaTia.IIsmCurve3D.IsRegionLinear(int index)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).IsRegionLinear(index);
    }

    /// <summary>
    /// Both tolerances go to the Api in the order proportional, absolute; swapping them at a call
    /// site still compiles because both are doubles.
    /// </summary>
    bool ZensaTia.IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).IsClosed(proportionalTolerance, absoluteTolerance);
    }

    bool ZensaTia.IIsmCurve3D.IsPlanar(double tolerance)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).IsPlanar(tolerance);
    }

    /// <summary>
    /// The cast selects the Api curve Offset, and the result is wrapped as CIIsmCurve3D, so callers
    /// holding IIsmCurve3D get a curve wrapper, not a chain wrapper. Reversed, Scaled and the
    /// coordinate conversions below follow the same rule.
    /// </summary>
    ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.Offset(ZensaTia.IIsmPoint3D distance)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurve3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).Offset(distance.GetInterface());
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurve3D(_result_objectRef);
    }

    ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.Reversed()
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurve3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).Reversed();
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurve3D(_result_objectRef);
    }

    ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.Scaled(double scaleFactor)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurve3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).Scaled(scaleFactor);
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurve3D(_result_objectRef);
    }

    ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurve3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).InLocalCoordinates(coordinateSystem.GetInterface());
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurve3D(_result_objectRef);
    }

    ZensaTia.IIsmCurve3D ZensaTia.IIsmCurve3D.InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem)
    {
      Bentley.Structural.Ism.Api_5_0.IIsmCurve3D _result_objectRef = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).InGlobalCoordinates(coordinateSystem.GetInterface());
      if (_result_objectRef == null) {
        return null;
      }
      return new ZensaTia.CIIsmCurve3D(_result_objectRef);
    }

    /// <summary>
    /// other is unwrapped to its Api curve and compared by the Api Equals overload that takes both
    /// tolerances.
    /// </summary>
    bool ZensaTia.IIsmCurve3D.Equals(ZensaTia.IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmCurveChain3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
    }

    /// <summary>
    /// Compares through the Api geometric interface; whether this or the curve-level Equals runs
    /// depends on whether the caller holds this as IIsmGeometric or IIsmCurve3D.
    /// </summary>
    bool ZensaTia.IIsmGeometric.Equals(ZensaTia.IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
    {
      return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmCurveChain3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmCurve3D ZensaTia.IIsmCurve3D.GetInterface()
    {
      return mIIsmCurveChain3D;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D ZensaTia.IIsmGeometric3D.GetInterface()
    {
      return mIIsmCurveChain3D;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    Bentley.Structural.Ism.Api_5_0.IIsmGeometric ZensaTia.IIsmGeometric.GetInterface()
    {
      return mIIsmCurveChain3D;
    }

    /// <summary>
    /// Returns the same reference as every GetInterface, typed as object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public object GetOriginalObject()
    {
      return mIIsmCurveChain3D;
    }
  }
}
