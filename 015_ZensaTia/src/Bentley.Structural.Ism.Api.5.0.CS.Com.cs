using IV = Bentley.Structural.Ism.Api_5_0;

using System.Runtime.InteropServices;

namespace ZensaTia
{
  #region CIIsmCircularArc2D

  /// <summary>
  /// Implementation of <see cref="IIsmCircularArc2D"/> 
  /// </summary>
  [ComVisible(false)]
  public class CIIsmCircularArc2D : ITypeCast, IIsmCircularArc2D
  {
    #region Data members
    /// <summary>
    /// The wrapped library arc. Every member forwards to it, so this wrapper keeps no geometry of
    /// its own and never caches a result.
    /// </summary>
    private IV.IIsmCircularArc2D mIIsmCircularArc2D;
    #endregion

    #region Constructor(s)
    /// <summary>
    /// Creates a new <see cref="CIIsmCircularArc2D"/>.
    /// </summary>
    /// <param name="IIsmCircularArc2D">the underlying <see cref="IIsmCircularArc2D"/>object.</param>
    public CIIsmCircularArc2D(IV.IIsmCircularArc2D IIsmCircularArc2D)
    {
      // No null check is made here. A null argument is stored as is, and every later member then
      // throws NullReferenceException on first use.
      this.mIIsmCircularArc2D = IIsmCircularArc2D;
    }
    #endregion

    #region IIsmCircularArc2D methods

    #region property Center
    /// <summary>
    /// Gets the <see cref="IIsmPoint2D"/>.
    /// </summary>
    IIsmPoint2D IIsmCircularArc2D.Center
    {
      get
      {
        // The underlying Center is read twice, once for the null test and once to wrap it. A null
        // center comes back as null rather than as an empty point. Each call builds a new
        // CIIsmPoint2D, so two reads never return the same wrapper instance.
        return this.mIIsmCircularArc2D.Center == null ? null : new CIIsmPoint2D(this.mIIsmCircularArc2D.Center);
      }
    }
    #endregion

    #region property Radius
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double Radius
    {
      get
      {

        // Passed through with no unit or angle conversion, so callers see exactly what the library
        // stores.
        return this.mIIsmCircularArc2D.Radius;
      }
    }
    #endregion

    #region property StartAngle
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double StartAngle
    {
      get
      {

        // Passed through with no conversion.
        return this.mIIsmCircularArc2D.StartAngle;
      }
    }
    #endregion

    #region property SweepAngle
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double SweepAngle
    {
      get
      {

        // Passed through with no conversion. The sign and range are whatever the library uses.
        return this.mIIsmCircularArc2D.SweepAngle;
      }
    }
    #endregion

    #endregion

    #region IIsmCurve2D methods

    #region property CurveType
    /// <summary>
    /// Gets the <see cref="IsmCurve2DType"/>. 
    /// </summary>
    IsmCurve2DType IIsmCurve2D.CurveType
    {
      get
      {
        // The cast to the library curve interface selects the curve member rather than the arc
        // member. This follows the same pattern as the other curve members below.
        return ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).CurveType;
      }
    }
    #endregion

    #region property StartPoint
    /// <summary>
    /// Gets the <see cref="IIsmPoint2D"/>.
    /// </summary>
    IIsmPoint2D IIsmCurve2D.StartPoint
    {
      get
      {
        // The cast to IV.IIsmCurve2D is repeated on both reads. A null start point is passed on as
        // null.
        return ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).StartPoint == null ? null : new CIIsmPoint2D(((IV.IIsmCurve2D)this.mIIsmCircularArc2D).StartPoint);
      }
    }
    #endregion

    #region property EndPoint
    /// <summary>
    /// Gets the <see cref="IIsmPoint2D"/>.
    /// </summary>
    IIsmPoint2D IIsmCurve2D.EndPoint
    {
      get
      {
        // A null end point is passed on as null. Otherwise a new point wrapper is made on every
        // call.
        return ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).EndPoint == null ? null : new CIIsmPoint2D(((IV.IIsmCurve2D)this.mIIsmCircularArc2D).EndPoint);
      }
    }
    #endregion

    #region property StartDirection
    /// <summary>
    /// Gets the <see cref="IIsmPoint2D"/>.
    /// </summary>
    IIsmPoint2D IIsmCurve2D.StartDirection
    {
      get
      {
        // The direction is exposed as a point-typed value, following the library's own type.
        return ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).StartDirection == null ? null : new CIIsmPoint2D(((IV.IIsmCurve2D)this.mIIsmCircularArc2D).StartDirection);
      }
    }
    #endregion

    #region property EndDirection
    /// <summary>
    /// Gets the <see cref="IIsmPoint2D"/>.
    /// </summary>
    IIsmPoint2D IIsmCurve2D.EndDirection
    {
      get
      {
        // A null end direction is passed on as null.
        return ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).EndDirection == null ? null : new CIIsmPoint2D(((IV.IIsmCurve2D)this.mIIsmCircularArc2D).EndDirection);
      }
    }
    #endregion

    #region property Length
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double Length
    {
      get
      {

        // This is read through the curve interface, so it is the curve length, not a radius-based
        // value computed here.
        return ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).Length;
      }
    }
    #endregion

    #endregion

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmCircularArc2D"/>.
    /// </summary>
    [ComVisible(false)]
    public IV.IIsmCircularArc2D GetInterface()
    {
      // This gives access to the same library object, not a copy. Changes made through the result
      // are visible through this wrapper.
      return mIIsmCircularArc2D;
    }


    #region IIsmCircularArc2D methods

    #region method Offset
    /// <summary>
    /// Returns the argument offsetted by the given <see cref="IIsmPoint2D"/>..
    /// </summary>
    /// <param name="distance"><see cref="IIsmPoint2D"/></param>
    /// <returns>IIsmCircularArc2D</returns>
    IIsmCircularArc2D IIsmCircularArc2D.Offset(IIsmPoint2D distance)
    {

      // distance must not be null. GetInterface is called on it directly, so a null offset throws
      // here before the library is reached.
      IV.IIsmCircularArc2D symbolIV = mIIsmCircularArc2D.Offset
       (distance.GetInterface()
      );
        // A null result from the library becomes null instead of a wrapper around null. The result
        // is always wrapped as an arc, because the arc-typed member is called on the field.
        return symbolIV == null ? null : new CIIsmCircularArc2D(symbolIV);
    }
    #endregion

    #region method RotatedAbout
    /// <summary>
    /// Returns the argument rotated about the given <see cref="IIsmPoint2D"/> by the given angle.
    /// </summary>
    /// <param name="center"><see cref="IIsmPoint2D"/></param>
    /// <param name="angle">Double</param>
    /// <returns>IIsmCircularArc2D</returns>
    IIsmCircularArc2D IIsmCircularArc2D.RotatedAbout(IIsmPoint2D center, double angle)
    {

      // center must not be null, because it is unwrapped without a check.
      IV.IIsmCircularArc2D symbolIV = mIIsmCircularArc2D.RotatedAbout
       (center.GetInterface(),
        angle
      );
        // The arc-typed overload is used here, so the result keeps the arc wrapper type.
        return symbolIV == null ? null : new CIIsmCircularArc2D(symbolIV);
    }
    #endregion

    #region method Rotated
    /// <summary>
    /// Returns the argument rotated about the default <see cref="IIsmCoordinateSystem2D"/> origin by the given angle.
    /// </summary>
    /// <param name="angle">Double</param>
    /// <returns>IIsmCircularArc2D</returns>
    IIsmCircularArc2D IIsmCircularArc2D.Rotated(double angle)
    {

      // The angle is passed through unchanged. Rotation is about the default origin, as stated
      // above.
      IV.IIsmCircularArc2D symbolIV = mIIsmCircularArc2D.Rotated
       (angle
      );
        return symbolIV == null ? null : new CIIsmCircularArc2D(symbolIV);
    }
    #endregion

    #region method MirroredAboutYAxis
    /// <summary>
    /// Returns the argument changed to geometrically the equivalent curve with the x coordinate values reverted. 
    /// </summary>
    /// <returns>IIsmCircularArc2D</returns>
    IIsmCircularArc2D IIsmCircularArc2D.MirroredAboutYAxis()
    {

      // This is the arc overload. The curve overload further down calls the curve member and wraps
      // the result as a general curve.
      IV.IIsmCircularArc2D symbolIV = mIIsmCircularArc2D.MirroredAboutYAxis
      (
      );
        return symbolIV == null ? null : new CIIsmCircularArc2D(symbolIV);
    }
    #endregion

    #endregion

    #region IIsmCurve2D methods

    #region method PointAlongLength
    /// <summary>
    /// Returns the point of the curve at the given length along it.
    /// </summary>
    /// <param name="distance">Double</param>
    /// <returns>IIsmPoint2D</returns>
    IIsmPoint2D IIsmCurve2D.PointAlongLength(double distance)
    {

      // The cast is needed because the arc interface and the curve interface both declare members
      // with these names. Without it, the call could bind to the arc member with its different
      // return type.
      IV.IIsmPoint2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).PointAlongLength
       (distance
      );
        return symbolIV == null ? null : new CIIsmPoint2D(symbolIV);
    }
    #endregion

    #region method PointAlongRatio
    /// <summary>
    /// Returns the point of the curve at the given ratio of the length along it.
    /// </summary>
    /// <param name="ratio">Double</param>
    /// <returns>IIsmPoint2D</returns>
    IIsmPoint2D IIsmCurve2D.PointAlongRatio(double ratio)
    {

      // The ratio is passed through with no clamping. The library decides what happens outside 0
      // to 1.
      IV.IIsmPoint2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).PointAlongRatio
       (ratio
      );
        return symbolIV == null ? null : new CIIsmPoint2D(symbolIV);
    }
    #endregion

    #region method DirectionAlongLength
    /// <summary>
    /// Returns the direction of the curve at the given length along it; i.e. the direction at the intersection of the curve with the circle centred at the origin of radius the given length along it. The returned <see cref="IIsmPoint2D"/> is a unit length.
    /// </summary>
    /// <param name="distance">Double</param>
    /// <returns>IIsmPoint2D</returns>
    IIsmPoint2D IIsmCurve2D.DirectionAlongLength(double distance)
    {

      // The distance is passed through unchanged. Any unit-length guarantee comes from the
      // library.
      IV.IIsmPoint2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).DirectionAlongLength
       (distance
      );
        return symbolIV == null ? null : new CIIsmPoint2D(symbolIV);
    }
    #endregion

    #region method DirectionAlongRatio
    /// <summary>
    /// Returns the direction of the curve at the given ratio of the length along it; i.e. the direction at the intersection of the curve with the circle centred at the origin of radius the given ratio of the length along it. The returned <see cref="IIsmPoint2D"/> is a unit length.
    /// </summary>
    /// <param name="ratio">Double</param>
    /// <returns>IIsmPoint2D</returns>
    IIsmPoint2D IIsmCurve2D.DirectionAlongRatio(double ratio)
    {

      // The ratio is passed through with no clamping.
      IV.IIsmPoint2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).DirectionAlongRatio
       (ratio
      );
        return symbolIV == null ? null : new CIIsmPoint2D(symbolIV);
    }
    #endregion

    #region method Offset
    /// <summary>
    /// Returns the argument offsetted by the given <see cref="IIsmPoint2D"/>..
    /// </summary>
    /// <param name="distance"><see cref="IIsmPoint2D"/></param>
    /// <returns>IIsmCurve2D</returns>
    IIsmCurve2D IIsmCurve2D.Offset(IIsmPoint2D distance)
    {

      // This curve-interface version calls the library curve member and wraps the result in the
      // general CIIsmCurve2D. It does not use CIIsmCircularArc2D, even though the underlying
      // object is an arc.
      IV.IIsmCurve2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).Offset
       (distance.GetInterface()
      );
        // A null result is kept as null. The wrapper type here differs from the arc-typed Offset
        // above.
        return symbolIV == null ? null : new CIIsmCurve2D(symbolIV);
    }
    #endregion

    #region method RotatedAbout
    /// <summary>
    /// Returns the argument rotated about the given <see cref="IIsmPoint2D"/> by the given angle.
    /// </summary>
    /// <param name="center"><see cref="IIsmPoint2D"/></param>
    /// <param name="angle">Double</param>
    /// <returns>IIsmCurve2D</returns>
    IIsmCurve2D IIsmCurve2D.RotatedAbout(IIsmPoint2D center, double angle)
    {

      // center must not be null. The result is wrapped as a general curve.
      IV.IIsmCurve2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).RotatedAbout
       (center.GetInterface(),
        angle
      );
        return symbolIV == null ? null : new CIIsmCurve2D(symbolIV);
    }
    #endregion

    #region method Rotated
    /// <summary>
    /// Returns the argument rotated about the default <see cref="IIsmCoordinateSystem2D"/> origin by the given angle.
    /// </summary>
    /// <param name="angle">Double</param>
    /// <returns>IIsmCurve2D</returns>
    IIsmCurve2D IIsmCurve2D.Rotated(double angle)
    {

      // The result is wrapped as a general curve, unlike the arc-typed Rotated.
      IV.IIsmCurve2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).Rotated
       (angle
      );
        return symbolIV == null ? null : new CIIsmCurve2D(symbolIV);
    }
    #endregion

    #region method MirroredAboutYAxis
    /// <summary>
    /// Returns the argument changed to geometrically the equivalent curve with the x coordinate values reverted. 
    /// </summary>
    /// <returns>IIsmCurve2D</returns>
    IIsmCurve2D IIsmCurve2D.MirroredAboutYAxis()
    {

      // The result is wrapped as a general curve, unlike the arc-typed MirroredAboutYAxis.
      IV.IIsmCurve2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).MirroredAboutYAxis
      (
      );
        return symbolIV == null ? null : new CIIsmCurve2D(symbolIV);
    }
    #endregion

    #region method ToPolyline
    /// <summary>
    /// Returns a polyline representation of the curve using linear segments with sufficient end points that no point on the linear segments is further from the curve than the given maximum error.
    /// </summary>
    /// <param name="maxError">Double</param>
    /// <returns>IIsmPolyline2D</returns>
    IIsmPolyline2D IIsmCurve2D.ToPolyline(double maxError)
    {

      // maxError is passed through unchecked. The meaning of zero or negative values is left to
      // the library.
      IV.IIsmPolyline2D symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).ToPolyline
       (maxError
      );
        return symbolIV == null ? null : new CIIsmPolyline2D(symbolIV);
    }
    #endregion

    #region method IsClosed
    /// <summary>
    /// Returns TRUE if the start of the argument is coincident with the end.
    /// </summary>
    /// <param name="proportionalTolerance">Double</param>
    /// <param name="absoluteTolerance">Double</param>
    /// <returns>Boolean</returns>
    bool IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
    {

      // Both tolerances go to the library unchanged. No comparison is done in this wrapper.
      System.Boolean symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).IsClosed
       (proportionalTolerance,
        absoluteTolerance
      );
        return symbolIV;
    }
    #endregion

    #region method Equals
    /// <summary>
    /// Returns TRUE if the argument is equal to the given object.
    /// </summary>
    /// <param name="proportionalTolerance">Double</param>
    /// <param name="absoluteTolerance">Double</param>
    /// <param name="other"><see cref="IIsmCurve2D"/></param>
    /// <returns>Boolean</returns>
    bool IIsmCurve2D.Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
    {

      // other must not be null, because it is unwrapped before the library call. The comparison is
      // made between the library objects, not between wrappers.
      System.Boolean symbolIV = ((IV.IIsmCurve2D)this.mIIsmCircularArc2D).Equals
       (other.GetInterface(),
        proportionalTolerance,
        absoluteTolerance
      );
        return symbolIV;
    }
    #endregion

    #endregion

    #region IIsmGeometric methods

    #region method Equals
    /// <summary>
    /// Returns TRUE if the argument is equal to the given object.
    /// </summary>
    /// <param name="proportionalTolerance">Double</param>
    /// <param name="absoluteTolerance">Double</param>
    /// <param name="other"><see cref="IIsmGeometric"/></param>
    /// <returns>Boolean</returns>
    bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
    {

      // This calls the library's geometric Equals through the base interface. The curve-level
      // Equals above is a separate path.
      System.Boolean symbolIV = ((IV.IIsmGeometric)this.mIIsmCircularArc2D).Equals
       (other.GetInterface(),
        proportionalTolerance,
        absoluteTolerance
      );
        return symbolIV;
    }
    #endregion

    #endregion

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmCurve2D"/>.
    /// </summary>
    [ComVisible(false)]
    IV.IIsmCurve2D IIsmCurve2D.GetInterface()
    {
      // The same field is returned for each interface. This compiles only because the library arc
      // type derives from the curve, geometric 2D and geometric interfaces.
      return mIIsmCircularArc2D;
    }

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmGeometric2D"/>.
    /// </summary>
    [ComVisible(false)]
    IV.IIsmGeometric2D IIsmGeometric2D.GetInterface()
    {
      // This is the same object as GetInterface and GetOriginalObject return.
      return mIIsmCircularArc2D;
    }

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmGeometric"/>.
    /// </summary>
    [ComVisible(false)]
    IV.IIsmGeometric IIsmGeometric.GetInterface()
    {
      // This is the same object as the other unwrap members return.
      return mIIsmCircularArc2D;
    }


    /// <summary>
    /// ISM object model object is not exposed through COM interface. Returns 
    /// underlying object.
    /// </summary>
    [ComVisible(false)]
    public object GetOriginalObject()
    {
      // The result is typed as object. Callers must cast it to the library type themselves.
      return mIIsmCircularArc2D;
    }
  }
  #endregion

  #region CIIsmCircularArc3D

  /// <summary>
  /// Implementation of <see cref="IIsmCircularArc3D"/> 
  /// </summary>
  [ComVisible(false)]
  public class CIIsmCircularArc3D : ITypeCast, IIsmCircularArc3D
  {
    #region Data members
    /// <summary>
    /// The wrapped library 3D arc. All members forward to it, and none of its state is copied here.
    /// </summary>
    private IV.IIsmCircularArc3D mIIsmCircularArc3D;
    #endregion

    #region Constructor(s)
    /// <summary>
    /// Creates a new <see cref="CIIsmCircularArc3D"/>.
    /// </summary>
    /// <param name="IIsmCircularArc3D">the underlying <see cref="IIsmCircularArc3D"/>object.</param>
    public CIIsmCircularArc3D(IV.IIsmCircularArc3D IIsmCircularArc3D)
    {
      // No null check is made here. A null argument makes every member throw when it is first
      // used.
      this.mIIsmCircularArc3D = IIsmCircularArc3D;
    }
    #endregion

    #region IIsmCircularArc3D methods

    #region property Center
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCircularArc3D.Center
    {
      get
      {
        // A null center is passed on as null. Otherwise a new point wrapper is made on each read.
        return this.mIIsmCircularArc3D.Center == null ? null : new CIIsmPoint3D(this.mIIsmCircularArc3D.Center);
      }
    }
    #endregion

    #region property RAxis
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCircularArc3D.RAxis
    {
      get
      {
        // The axis is returned as a point-typed value. A null axis comes back as null.
        return this.mIIsmCircularArc3D.RAxis == null ? null : new CIIsmPoint3D(this.mIIsmCircularArc3D.RAxis);
      }
    }
    #endregion

    #region property SAxis
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCircularArc3D.SAxis
    {
      get
      {
        // A null S axis comes back as null.
        return this.mIIsmCircularArc3D.SAxis == null ? null : new CIIsmPoint3D(this.mIIsmCircularArc3D.SAxis);
      }
    }
    #endregion

    #region property TAxis
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCircularArc3D.TAxis
    {
      get
      {
        // A null T axis comes back as null.
        return this.mIIsmCircularArc3D.TAxis == null ? null : new CIIsmPoint3D(this.mIIsmCircularArc3D.TAxis);
      }
    }
    #endregion

    #region property Radius
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double Radius
    {
      get
      {

        // Passed through with no conversion.
        return this.mIIsmCircularArc3D.Radius;
      }
    }
    #endregion

    #region property StartAngle
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double StartAngle
    {
      get
      {

        // Passed through with no conversion.
        return this.mIIsmCircularArc3D.StartAngle;
      }
    }
    #endregion

    #region property SweepAngle
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double SweepAngle
    {
      get
      {

        // Passed through with no conversion.
        return this.mIIsmCircularArc3D.SweepAngle;
      }
    }
    #endregion

    #endregion

    #region IIsmCurve3D methods

    #region property CurveType
    /// <summary>
    /// Gets the <see cref="IsmCurve3DType"/>. 
    /// </summary>
    IsmCurve3DType IIsmCurve3D.CurveType
    {
      get
      {
        // The cast selects the library curve member over any member of the same name on the arc
        // interface.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).CurveType;
      }
    }
    #endregion

    #region property StartPoint
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCurve3D.StartPoint
    {
      get
      {
        // A null start point is kept as null.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).StartPoint == null ? null : new CIIsmPoint3D(((IV.IIsmCurve3D)this.mIIsmCircularArc3D).StartPoint);
      }
    }
    #endregion

    #region property EndPoint
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCurve3D.EndPoint
    {
      get
      {
        // A null end point is kept as null.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).EndPoint == null ? null : new CIIsmPoint3D(((IV.IIsmCurve3D)this.mIIsmCircularArc3D).EndPoint);
      }
    }
    #endregion

    #region property StartDirection
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCurve3D.StartDirection
    {
      get
      {
        // A null start direction is kept as null.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).StartDirection == null ? null : new CIIsmPoint3D(((IV.IIsmCurve3D)this.mIIsmCircularArc3D).StartDirection);
      }
    }
    #endregion

    #region property EndDirection
    /// <summary>
    /// Gets the <see cref="IIsmPoint3D"/>.
    /// </summary>
    IIsmPoint3D IIsmCurve3D.EndDirection
    {
      get
      {
        // A null end direction is kept as null.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).EndDirection == null ? null : new CIIsmPoint3D(((IV.IIsmCurve3D)this.mIIsmCircularArc3D).EndDirection);
      }
    }
    #endregion

    #region property Length
    /// <summary>
    /// Gets the Double. 
    /// </summary>
    public double Length
    {
      get
      {

        // The curve length is taken from the library unchanged.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).Length;
      }
    }
    #endregion

    #region property ControlPointCount
    /// <summary>
    /// Gets the int. 
    /// </summary>
    public int ControlPointCount
    {
      get
      {

        // The count comes from the library. ControlPoint and ControlPoints below rely on it for
        // valid indexes.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).ControlPointCount;
      }
    }
    #endregion

    #region property RegionCount
    /// <summary>
    /// Gets the int. 
    /// </summary>
    public int RegionCount
    {
      get
      {

        // The count comes from the library. It bounds the index passed to IsRegionLinear.
        return ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).RegionCount;
      }
    }
    #endregion

    #endregion

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmCircularArc3D"/>.
    /// </summary>
    [ComVisible(false)]
    public IV.IIsmCircularArc3D GetInterface()
    {
      // This returns the same library object, not a copy.
      return mIIsmCircularArc3D;
    }


    #region IIsmCircularArc3D methods

    #region method Offset
    /// <summary>
    /// Returns the argument offsetted by the given <see cref="IIsmPoint3D"/>.
    /// </summary>
    /// <param name="distance"><see cref="IIsmPoint3D"/></param>
    /// <returns>IIsmCircularArc3D</returns>
    IIsmCircularArc3D IIsmCircularArc3D.Offset(IIsmPoint3D distance)
    {

      // distance must not be null, because it is unwrapped without a check. The result keeps the
      // arc wrapper type.
      IV.IIsmCircularArc3D symbolIV = mIIsmCircularArc3D.Offset
       (distance.GetInterface()
      );
        return symbolIV == null ? null : new CIIsmCircularArc3D(symbolIV);
    }
    #endregion

    #region method Scaled
    /// <summary>
    /// Returns the argument scaled by the given factor centred at the origin of the default <see cref="IIsmCoordinateSystem3D"/>.
    /// </summary>
    /// <param name="scaleFactor">Double</param>
    /// <returns>IIsmCircularArc3D</returns>
    IIsmCircularArc3D IIsmCircularArc3D.Scaled(double scaleFactor)
    {

      // scaleFactor is passed through unchecked. The meaning of zero or negative factors is left
      // to the library.
      IV.IIsmCircularArc3D symbolIV = mIIsmCircularArc3D.Scaled
       (scaleFactor
      );
        return symbolIV == null ? null : new CIIsmCircularArc3D(symbolIV);
    }
    #endregion

    #region method Reversed
    /// <summary>
    /// Returns the argument with the direction of parameterisation reversed and the location, boundary start and end points coincident with the original. 
    /// </summary>
    /// <returns>IIsmCircularArc3D</returns>
    IIsmCircularArc3D IIsmCircularArc3D.Reversed()
    {

      // A null result is kept as null. Otherwise the result is wrapped as an arc.
      IV.IIsmCircularArc3D symbolIV = mIIsmCircularArc3D.Reversed
      (
      );
        return symbolIV == null ? null : new CIIsmCircularArc3D(symbolIV);
    }
    #endregion

    #region method InLocalCoordinates
    /// <summary>
    /// Transforms the argument from the given <see cref="IIsmCoordinateSystem3D"/> to the standard coordinate system of its type.
    /// </summary>
    /// <param name="coordinateSystem"><see cref="IIsmCoordinateSystem3D"/></param>
    /// <returns>IIsmCircularArc3D</returns>
    IIsmCircularArc3D IIsmCircularArc3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
    {

      // coordinateSystem must not be null, because it is unwrapped without a check.
      IV.IIsmCircularArc3D symbolIV = mIIsmCircularArc3D.InLocalCoordinates
       (coordinateSystem.GetInterface()
      );
        return symbolIV == null ? null : new CIIsmCircularArc3D(symbolIV);
    }
    #endregion

    #region method InGlobalCoordinates
    /// <summary>
    /// Transforms the argument from its standard <see cref="IIsmCoordinateSystem3D"/> to the given one.
    /// </summary>
    /// <param name="coordinateSystem"><see cref="IIsmCoordinateSystem3D"/></param>
    /// <returns>IIsmCircularArc3D</returns>
    IIsmCircularArc3D IIsmCircularArc3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
    {

      // coordinateSystem must not be null, because it is unwrapped without a check.
      IV.IIsmCircularArc3D symbolIV = mIIsmCircularArc3D.InGlobalCoordinates
       (coordinateSystem.GetInterface()
      );
        return symbolIV == null ? null : new CIIsmCircularArc3D(symbolIV);
    }
    #endregion

    #region method Normalized
    /// <summary>
    /// Returns for the argument the closest <see cref="IIsmCircularArc3D"/>  having the <see cref="Bentley.Structural.Ism.Api.IIsmCircularArc3D.gettSAxis"/> length and <see cref="Bentley.Structural.Ism.Api.IIsmCircularArc3D.getStartAngle"/> as required.
    /// </summary>
    /// <returns>IIsmCircularArc3D</returns>
    IIsmCircularArc3D IIsmCircularArc3D.Normalized()
    {

      // The result is wrapped as an arc. The normalising itself is done by the library.
      IV.IIsmCircularArc3D symbolIV = mIIsmCircularArc3D.Normalized
      (
      );
        return symbolIV == null ? null : new CIIsmCircularArc3D(symbolIV);
    }
    #endregion

    #endregion

    #region IIsmCurve3D methods

    #region method PointAlongLength
    /// <summary>
    /// Returns the point of the curve at the given length along it.
    /// </summary>
    /// <param name="distance">Double</param>
    /// <returns>IIsmPoint3D</returns>
    IIsmPoint3D IIsmCurve3D.PointAlongLength(double distance)
    {

      // The cast is needed because the arc interface also declares members with these names.
      // Without it, the call would bind to the wrong member.
      IV.IIsmPoint3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).PointAlongLength
       (distance
      );
        return symbolIV == null ? null : new CIIsmPoint3D(symbolIV);
    }
    #endregion

    #region method PointAlongRatio
    /// <summary>
    /// Returns the point of the curve at the given ratio of the length along it.
    /// </summary>
    /// <param name="ratio">Double</param>
    /// <returns>IIsmPoint3D</returns>
    IIsmPoint3D IIsmCurve3D.PointAlongRatio(double ratio)
    {

      // The ratio is passed through with no clamping.
      IV.IIsmPoint3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).PointAlongRatio
       (ratio
      );
        return symbolIV == null ? null : new CIIsmPoint3D(symbolIV);
    }
    #endregion

    #region method DirectionAlongLength
    /// <summary>
    /// Returns the direction of the curve at the given length along it; i.e. the direction at the intersection of the curve with the sphere centred at the origin of radius the given length along it. The returned <see cref="IIsmPoint3D"/> is a unit length. 
    /// </summary>
    /// <param name="distance">Double</param>
    /// <returns>IIsmPoint3D</returns>
    IIsmPoint3D IIsmCurve3D.DirectionAlongLength(double distance)
    {

      // The distance is passed through unchanged.
      IV.IIsmPoint3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).DirectionAlongLength
       (distance
      );
        return symbolIV == null ? null : new CIIsmPoint3D(symbolIV);
    }
    #endregion

    #region method DirectionAlongRatio
    /// <summary>
    /// Returns the direction of the curve at the given ratio of the length along it; i.e. the direction at the intersection of the curve with the sphere centred at the origin of radius the given ratio of the length along it. The returned <see cref="IIsmPoint3D"/> is a unit length. 
    /// </summary>
    /// <param name="ratio">Double</param>
    /// <returns>IIsmPoint3D</returns>
    IIsmPoint3D IIsmCurve3D.DirectionAlongRatio(double ratio)
    {

      // The ratio is passed through with no clamping.
      IV.IIsmPoint3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).DirectionAlongRatio
       (ratio
      );
        return symbolIV == null ? null : new CIIsmPoint3D(symbolIV);
    }
    #endregion

    #region method ClosestPoint
    /// <summary>
    /// Returns the point on the curve closest to the given <see cref="IIsmPoint3D"/>.
    /// </summary>
    /// <param name="point"><see cref="IIsmPoint3D"/></param>
    /// <returns>IIsmPoint3D</returns>
    IIsmPoint3D IIsmCurve3D.ClosestPoint(IIsmPoint3D point)
    {

      // point must not be null, because it is unwrapped without a check.
      IV.IIsmPoint3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).ClosestPoint
       (point.GetInterface()
      );
        return symbolIV == null ? null : new CIIsmPoint3D(symbolIV);
    }
    #endregion

    #region method Ratio
    /// <summary>
    /// Returns for the given <see cref="IIsmPoint3D"/> the ratio of the length along the curve from the start to its closest point on the curve to the total length.
    /// </summary>
    /// <param name="point"><see cref="IIsmPoint3D"/></param>
    /// <returns>Double</returns>
    double IIsmCurve3D.Ratio(IIsmPoint3D point)
    {

      // point must not be null. The ratio is returned as the library computes it, with no limiting
      // here.
      System.Double symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).Ratio
       (point.GetInterface()
      );
        return symbolIV;
    }
    #endregion

    #region method LimitedRatio
    /// <summary>
    /// Returns for the given <see cref="IIsmPoint3D"/> the value of <see cref="Bentley.Structural.Ism.Api.IIsmCurve3D.getRatio"/> limited to the interval [0, 1] of the parameterisation of the curve.
    /// </summary>
    /// <param name="point"><see cref="IIsmPoint3D"/></param>
    /// <returns>Double</returns>
    double IIsmCurve3D.LimitedRatio(IIsmPoint3D point)
    {

      // Any limiting to the interval is done by the library, not by this wrapper.
      System.Double symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).LimitedRatio
       (point.GetInterface()
      );
        return symbolIV;
    }
    #endregion

    #region method ControlPoint
    /// <summary>
    /// Returns the control point of the curve with the given index.
    /// </summary>
    /// <param name="index">int</param>
    /// <returns>IIsmPoint3D</returns>
    IIsmPoint3D IIsmCurve3D.ControlPoint(int index)
    {

      // index is passed through unchecked. Range checking against ControlPointCount is left to the
      // library.
      IV.IIsmPoint3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).ControlPoint
       (index
      );
        return symbolIV == null ? null : new CIIsmPoint3D(symbolIV);
    }
    #endregion

    #region method ToControlPointPolyline
    /// <summary>
    /// Returns a polyline representation of the curve using linear segments with the control points of the curve (without modifications) as the ends.
    /// </summary>
    /// <returns>IIsmPolyline3D</returns>
    IIsmPolyline3D IIsmCurve3D.ToControlPointPolyline()
    {

      // A null polyline is kept as null.
      IV.IIsmPolyline3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).ToControlPointPolyline
      (
      );
        return symbolIV == null ? null : new CIIsmPolyline3D(symbolIV);
    }
    #endregion

    #region method ControlPoints
    /// <summary>
    /// Returns an array of the control points of the curve without modifications (count is <see cref="Bentley.Structural.Ism.Api.IIsmCurve3D.gettControlPointCount"/>).
    /// </summary>
    /// <returns>IList_IIsmPoint3D_</returns>
    IList_IIsmPoint3D_ IIsmCurve3D.ControlPoints()
    {

      // Unlike the other members, this one always wraps the library list in a new
      // CIList_IIsmPoint3D_, with no null test.
      IList_IIsmPoint3D_ symbolIV = new CIList_IIsmPoint3D_(((IV.IIsmCurve3D)this.mIIsmCircularArc3D).ControlPoints
      (
      ));
        return symbolIV;
    }
    #endregion

    #region method ToPolyline
    /// <summary>
    /// Returns a polyline representation of the curve using linear segments with sufficient end points that no point on the linear segments is further from the curve than the given maximum error. The method always returns a polyline beginning at the start point and ending at the end point of the originating curve.
    /// </summary>
    /// <param name="maxError">Double</param>
    /// <returns>IIsmPolyline3D</returns>
    IIsmPolyline3D IIsmCurve3D.ToPolyline(double maxError)
    {

      // maxError is passed through unchecked.
      IV.IIsmPolyline3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).ToPolyline
       (maxError
      );
        return symbolIV == null ? null : new CIIsmPolyline3D(symbolIV);
    }
    #endregion

    #region method ToDefaultPolyline
    /// <summary>
    /// Returns a polyline representation of the curve using linear segments with sufficient end points that no point on the linear segments is further from the curve than the default 6.35 mm for all types of linear and area member. The method always returns a polyline beginning at the start point and ending at the end point of the originating curve.
    /// </summary>
    /// <returns>IIsmPolyline3D</returns>
    IIsmPolyline3D IIsmCurve3D.ToDefaultPolyline()
    {

      // The library chooses the default error. No tolerance is supplied here.
      IV.IIsmPolyline3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).ToDefaultPolyline
      (
      );
        return symbolIV == null ? null : new CIIsmPolyline3D(symbolIV);
    }
    #endregion

    #region method HasStandardLocationStartPoint
    /// <summary>
    /// Returns TRUE if the control point of the curve at index 0 is the location start point.
    /// </summary>
    /// <returns>Boolean</returns>
    bool IIsmCurve3D.HasStandardLocationStartPoint()
    {

      // The result comes straight from the library.
      System.Boolean symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).HasStandardLocationStartPoint
      (
      );
        return symbolIV;
    }
    #endregion

    #region method HasStandardBoundaryStartPoint
    /// <summary>
    /// Returns TRUE if the boundary start index is greater than 0.
    /// </summary>
    /// <returns>Boolean</returns>
    bool IIsmCurve3D.HasStandardBoundaryStartPoint()
    {

      // The result comes straight from the library.
      System.Boolean symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).HasStandardBoundaryStartPoint
      (
      );
        return symbolIV;
    }
    #endregion

    #region method StandardBoundaryStartPointIndex
    /// <summary>
    /// Returns the boundary start index if it is greater than 0, otherwise the index of the first control point that is not coincident with the location start point.
    /// </summary>
    /// <returns>Int32</returns>
    int IIsmCurve3D.StandardBoundaryStartPointIndex()
    {

      // The index comes straight from the library, with no adjustment.
      System.Int32 symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).StandardBoundaryStartPointIndex
      (
      );
        return symbolIV;
    }
    #endregion

    #region method HasStandardBoundaryDirection
    /// <summary>
    /// Returns TRUE if the <see cref="Bentley.Structural.Ism.Api.IIsmCurve3D.gettStartDirection"/> and / or <see cref="Bentley.Structural.Ism.Api.IIsmCurve3D.gettEndDirection"/> differ from the direction calculated from the standard boundary start point.
    /// </summary>
    /// <returns>Boolean</returns>
    bool IIsmCurve3D.HasStandardBoundaryDirection()
    {

      // The result comes straight from the library.
      System.Boolean symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).HasStandardBoundaryDirection
      (
      );
        return symbolIV;
    }
    #endregion

    #region method IsRegionLinear
    /// <summary>
    /// Returns TRUE if the given region of the curve is linear.
    /// </summary>
    /// <param name="index">int</param>
    /// <returns>Boolean</returns>
    bool IIsmCurve3D.IsRegionLinear(int index)
    {

      // index is passed through unchecked against RegionCount.
      System.Boolean symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).IsRegionLinear
       (index
      );
        return symbolIV;
    }
    #endregion

    #region method IsClosed
    /// <summary>
    /// Returns TRUE if the start of the argument is coincident with the end.
    /// </summary>
    /// <param name="proportionalTolerance">Double</param>
    /// <param name="absoluteTolerance">Double</param>
    /// <returns>Boolean</returns>
    bool IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
    {

      // Both tolerances are passed through unchanged.
      System.Boolean symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).IsClosed
       (proportionalTolerance,
        absoluteTolerance
      );
        return symbolIV;
    }
    #endregion

    #region method IsPlanar
    /// <summary>
    /// Returns TRUE provided that the curve has a plane in which all points in all regions, checked with the given tolerance, lie.
    /// </summary>
    /// <param name="tolerance">Double</param>
    /// <returns>Boolean</returns>
    bool IIsmCurve3D.IsPlanar(double tolerance)
    {

      // The tolerance is passed through unchanged.
      System.Boolean symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).IsPlanar
       (tolerance
      );
        return symbolIV;
    }
    #endregion

    #region method IIsmCurve3D.Offset
    /// <summary>
    /// Returns the argument offsetted by the given <see cref="IIsmPoint3D"/>.
    /// </summary>
    /// <param name="distance"><see cref="IIsmPoint3D"/></param>
    /// <returns>IIsmCurve3D</returns>
    IIsmCurve3D IIsmCurve3D.Offset(IIsmPoint3D distance)
    {

      // The curve-interface version is wrapped in CIIsmCurve3D, not CIIsmCircularArc3D, although
      // the object underneath is an arc.
      IV.IIsmCurve3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).Offset
       (distance.GetInterface()
      );
        return symbolIV == null ? null : new CIIsmCurve3D(symbolIV);
    }
    #endregion

    #region method IIsmCurve3D.Reversed
    /// <summary>
    /// Returns the argument with the direction of parameterisation reversed and the location, boundary start and end points coincident with the original. 
    /// </summary>
    /// <returns>IIsmCurve3D</returns>
    IIsmCurve3D IIsmCurve3D.Reversed()
    {

      // The result is wrapped as a general curve, unlike the arc-typed Reversed.
      IV.IIsmCurve3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).Reversed
      (
      );
        return symbolIV == null ? null : new CIIsmCurve3D(symbolIV);
    }
    #endregion

    #region method IIsmCurve3D.Scaled
    /// <summary>
    /// Returns the argument scaled by the given factor centred at the origin of the default <see cref="IIsmCoordinateSystem3D"/>.
    /// </summary>
    /// <param name="scaleFactor">Double</param>
    /// <returns>IIsmCurve3D</returns>
    IIsmCurve3D IIsmCurve3D.Scaled(double scaleFactor)
    {

      // The result is wrapped as a general curve, unlike the arc-typed Scaled.
      IV.IIsmCurve3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).Scaled
       (scaleFactor
      );
        return symbolIV == null ? null : new CIIsmCurve3D(symbolIV);
    }
    #endregion

    #region method IIsmCurve3D.InLocalCoordinates
    /// <summary>
    /// Transforms the argument from the given <see cref="IIsmCoordinateSystem3D"/> to the standard coordinate system of its type.
    /// </summary>
    /// <param name="coordinateSystem"><see cref="IIsmCoordinateSystem3D"/></param>
    /// <returns>IIsmCurve3D</returns>
    IIsmCurve3D IIsmCurve3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
    {

      // coordinateSystem must not be null. The result is wrapped as a general curve.
      IV.IIsmCurve3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).InLocalCoordinates
       (coordinateSystem.GetInterface()
      );
        return symbolIV == null ? null : new CIIsmCurve3D(symbolIV);
    }
    #endregion

    #region method IIsmCurve3D.InGlobalCoordinates
    /// <summary>
    /// Transforms the argument from its standard <see cref="IIsmCoordinateSystem3D"/> to the given one.
    /// </summary>
    /// <param name="coordinateSystem"><see cref="IIsmCoordinateSystem3D"/></param>
    /// <returns>IIsmCurve3D</returns>
    IIsmCurve3D IIsmCurve3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
    {

      // coordinateSystem must not be null. The result is wrapped as a general curve.
      IV.IIsmCurve3D symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).InGlobalCoordinates
       (coordinateSystem.GetInterface()
      );
        return symbolIV == null ? null : new CIIsmCurve3D(symbolIV);
    }
    #endregion

    #region method IIsmCurve3D.Equals
    /// <summary>
    /// Returns TRUE if the argument is equal to the given object.
    /// </summary>
    /// <param name="proportionalTolerance">Double</param>
    /// <param name="absoluteTolerance">Double</param>
    /// <param name="other"><see cref="IIsmCurve3D"/></param>
    /// <returns>Boolean</returns>
    bool IIsmCurve3D.Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
    {

      // other must not be null, because it is unwrapped first. The library compares the underlying
      // objects.
      System.Boolean symbolIV = ((IV.IIsmCurve3D)this.mIIsmCircularArc3D).Equals
       (other.GetInterface(),
        proportionalTolerance,
        absoluteTolerance
      );
        return symbolIV;
    }
    #endregion

    #endregion

    #region IIsmGeometric methods

    #region method IIsmGeometric.Equals
    /// <summary>
    /// Returns TRUE if the argument is equal to the given object.
    /// </summary>
    /// <param name="proportionalTolerance">Double</param>
    /// <param name="absoluteTolerance">Double</param>
    /// <param name="other"><see cref="IIsmGeometric"/></param>
    /// <returns>Boolean</returns>
    bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
    {

      // This calls the geometric-level Equals of the library, separate from the curve-level
      // Equals.
      System.Boolean symbolIV = ((IV.IIsmGeometric)this.mIIsmCircularArc3D).Equals
       (other.GetInterface(),
        proportionalTolerance,
        absoluteTolerance
      );
        return symbolIV;
    }
    #endregion

    #endregion

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmCurve3D"/>.
    /// </summary>
    [ComVisible(false)]
    IV.IIsmCurve3D IIsmCurve3D.GetInterface()
    {
      // The same field is returned for each interface. This relies on the library arc type
      // deriving from each interface.
      return mIIsmCircularArc3D;
    }

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmGeometric3D"/>.
    /// </summary>
    [ComVisible(false)]
    IV.IIsmGeometric3D IIsmGeometric3D.GetInterface()
    {
      // This is the same object as the other unwrap members return.
      return mIIsmCircularArc3D;
    }

    /// <summary>
    /// Return the underlying <see cref="IV.IIsmGeometric"/>.
    /// </summary>
    [ComVisible(false)]
    IV.IIsmGeometric IIsmGeometric.GetInterface()
    {
      // This is the same object as the other unwrap members return.
      return mIIsmCircularArc3D;
    }


    /// <summary>
    /// ISM object model object is not exposed through COM interface. Returns 
    /// underlying object.
    /// </summary>
    [ComVisible(false)]
    public object GetOriginalObject()
    {
      // The result is typed as object, so callers cast it to the library type themselves.
      return mIIsmCircularArc3D;
    }
  }
  #endregion
}
