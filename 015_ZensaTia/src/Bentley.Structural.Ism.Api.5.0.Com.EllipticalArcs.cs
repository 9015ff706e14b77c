/*
 * Wraps the library's 2D and 3D elliptical arc objects in adapter classes that implement this
 * namespace's matching interfaces. Each adapter holds one wrapped reference and forwards every
 * property and method to it. Results of the namespace's own interface types come back wrapped in
 * the matching adapter (point, polyline, curve or arc). Adapter arguments are unwrapped through
 * their GetInterface method before they are passed on. The only state is the reference set by the
 * constructor, so calls may come in any order.
 */
#pragma warning restore 0169, 0219, 0414, 1591
namespace ZensaTia {
 /// <summary>
 /// The class is hidden from COM type export by this attribute, but .NET callers can still use it
 /// through ITypeCast or IIsmEllipticalArc2D.
 /// </summary>
 [System.Runtime.InteropServices.ComVisibleAttribute(false)]
 public class CIIsmEllipticalArc2D: ITypeCast, IIsmEllipticalArc2D{
  /// <summary>
  /// This is the wrapper's only state: it is set once by the constructor, never reassigned, and
  /// read by every member, so each call goes to this one object.
  /// </summary>
  private Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D  mIIsmEllipticalArc2D;
#region Constructors
  /// <summary>
  /// The reference is stored as given, with no null check or copy. A null argument builds fine, but
  /// each later member then throws NullReferenceException when it dereferences the field.
  /// </summary>
  public CIIsmEllipticalArc2D(Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D IIsmEllipticalArc2D ) {
   mIIsmEllipticalArc2D = IIsmEllipticalArc2D;
  }
#endregion Constructors
#region Methods and Properties
  /// <summary>
  /// This is an explicit implementation, so Center is reachable only through an
  /// IIsmEllipticalArc2D-typed reference, not through a variable of the class type.
  /// </summary>
  IIsmPoint2D IIsmEllipticalArc2D .Center {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
    lReturnValue = mIIsmEllipticalArc2D .Center;
    // A null result is passed back as null and not wrapped, so callers can test for a missing
    // center just as they would on the wrapped object.
    if (lReturnValue == null) {
     return null;
    }else {
     // Each read builds a new CIIsmPoint2D, so two reads of Center give two distinct wrapper
     // objects and reference comparison between them is false.
     return new CIIsmPoint2D (lReturnValue);
    }
   }
  }
 
  /// <summary>
  /// Unlike Center, the radius getters are public, so they work on a CIIsmEllipticalArc2D variable
  /// directly. The value is passed through with no scaling.
  /// </summary>
  public double XAxisRadius {
   get {
    // The starting 0 is never returned: the next line always overwrites it with the wrapped value.
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc2D .XAxisRadius;
    return lReturnValue;
   }
  }
  public double YAxisRadius {
   get {
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc2D .YAxisRadius;
    return lReturnValue;
   }
  }
  /// <summary>
  /// The angle comes back exactly as the wrapped object reports it, and its unit is whatever that
  /// object uses. This wrapper does no conversion.
  /// </summary>
  public double StartAngle {
   get {
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc2D .StartAngle;
    return lReturnValue;
   }
  }
  public double SweepAngle {
   get {
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc2D .SweepAngle;
    return lReturnValue;
   }
  }
  /// <summary>
  /// CurveType belongs to the curve interface, not the arc interface, so it is implemented
  /// explicitly under IIsmCurve2D.
  /// </summary>
  IsmCurve2DType IIsmCurve2D .CurveType {
   get {
    Bentley.Structural.Ism.Api_5_0.IsmCurve2DType lReturnValue = 0;
    // The cast to the library's IIsmCurve2D picks the curve-level member of the wrapped object.
    // The same cast pattern is used for every IIsmCurve2D member below.
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).CurveType;
    return lReturnValue;
   }
  }
  /// <summary>
  /// The start and end points follow the same null-or-wrap pattern as Center, and each read makes a
  /// fresh CIIsmPoint2D.
  /// </summary>
  IIsmPoint2D IIsmCurve2D .StartPoint {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).StartPoint;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint2D (lReturnValue);
    }
   }
  }
  IIsmPoint2D IIsmCurve2D .EndPoint {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).EndPoint;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint2D (lReturnValue);
    }
   }
  }
  /// <summary>
  /// Directions come back as point-typed values, so they are wrapped in CIIsmPoint2D just like
  /// positions.
  /// </summary>
  IIsmPoint2D IIsmCurve2D .StartDirection {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).StartDirection;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint2D (lReturnValue);
    }
   }
  }
  IIsmPoint2D IIsmCurve2D .EndDirection {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).EndDirection;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint2D (lReturnValue);
    }
   }
  }
 
  /// <summary>
  /// Length comes from the curve interface but is declared public, so a variable of the class type
  /// can read it without a cast.
  /// </summary>
  public double Length {
   get {
    double lReturnValue = 0;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).Length;
    return lReturnValue;
   }
  }
  /// <summary>
  /// The public, arc-typed GetInterface lets other adapters reach the wrapped object when this arc
  /// is passed to them as an argument. COM visibility is switched off for it.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D GetInterface () {
   return mIIsmEllipticalArc2D;
  }
  /// <summary>
  /// This is the arc-level Offset, which returns an IIsmEllipticalArc2D so arc members stay
  /// reachable on the result. The curve-level Offset further down returns only a generic curve.
  /// </summary>
  IIsmEllipticalArc2D IIsmEllipticalArc2D .Offset(IIsmPoint2D distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D lReturnValue = null;
   // The distance must not be null, because GetInterface is called on it directly. For example, a
   // CIIsmPoint2D passes its wrapped library point, which the library's Offset then receives.
   lReturnValue = mIIsmEllipticalArc2D .Offset (distance .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    // The result is a new wrapper around whatever object the wrapped call returned. This wrapper's
    // field is not reassigned, so it still refers to the original object.
    return new CIIsmEllipticalArc2D (lReturnValue);
   }
  }
  /// <summary>
  /// The center point is unwrapped, and the angle is forwarded unchanged. The center must not be
  /// null for the same reason as distance in Offset.
  /// </summary>
  IIsmEllipticalArc2D IIsmEllipticalArc2D .RotatedAbout(IIsmPoint2D center, double angle ) {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc2D .RotatedAbout (center .GetInterface (), angle );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc2D (lReturnValue);
   }
  }
  /// <summary>
  /// Rotated takes only an angle, with no center argument, and forwards it as is.
  /// </summary>
  IIsmEllipticalArc2D IIsmEllipticalArc2D .Rotated(double angle ) {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc2D .Rotated (angle );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc2D (lReturnValue);
   }
  }
  /// <summary>
  /// With no arguments, this simply forwards the call and wraps a non-null result as an arc.
  /// </summary>
  IIsmEllipticalArc2D IIsmEllipticalArc2D .MirroredAboutYAxis () {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc2D .MirroredAboutYAxis ();
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc2D (lReturnValue);
   }
  }
  /// <summary>
  /// PointAlongLength takes a distance and PointAlongRatio takes a ratio. Both forward the number
  /// unchanged, so the accepted range and out-of-range behaviour belong to the wrapped object.
  /// </summary>
  IIsmPoint2D IIsmCurve2D .PointAlongLength(double distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).PointAlongLength (distance );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint2D (lReturnValue);
   }
  }
  IIsmPoint2D IIsmCurve2D .PointAlongRatio(double ratio ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).PointAlongRatio (ratio );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint2D (lReturnValue);
   }
  }
  /// <summary>
  /// The direction queries mirror the point queries but call the direction members. Their results
  /// are also wrapped as CIIsmPoint2D.
  /// </summary>
  IIsmPoint2D IIsmCurve2D .DirectionAlongLength(double distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).DirectionAlongLength (distance );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint2D (lReturnValue);
   }
  }
  IIsmPoint2D IIsmCurve2D .DirectionAlongRatio(double ratio ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).DirectionAlongRatio (ratio );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint2D (lReturnValue);
   }
  }
  /// <summary>
  /// The curve-level version wraps its result as a generic CIIsmCurve2D, so arc members such as
  /// XAxisRadius are not reachable on it. Use the IIsmEllipticalArc2D overload when they are
  /// needed.
  /// </summary>
  IIsmCurve2D IIsmCurve2D .Offset(IIsmPoint2D distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).Offset (distance .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve2D (lReturnValue);
   }
  }
  IIsmCurve2D IIsmCurve2D .RotatedAbout(IIsmPoint2D center, double angle ) {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).RotatedAbout (center .GetInterface (), angle );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve2D (lReturnValue);
   }
  }
  /// <summary>
  /// Rotated and MirroredAboutYAxis at curve level have the same arc-level twins above. The
  /// interface type the caller holds decides which one runs.
  /// </summary>
  IIsmCurve2D IIsmCurve2D .Rotated(double angle ) {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).Rotated (angle );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve2D (lReturnValue);
   }
  }
  IIsmCurve2D IIsmCurve2D .MirroredAboutYAxis () {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).MirroredAboutYAxis ();
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve2D (lReturnValue);
   }
  }
  /// <summary>
  /// maxError is forwarded unchanged, and a non-null result is wrapped as CIIsmPolyline2D.
  /// </summary>
  IIsmPolyline2D IIsmCurve2D .ToPolyline(double maxError ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPolyline2D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).ToPolyline (maxError );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPolyline2D (lReturnValue);
   }
  }
  /// <summary>
  /// Boolean results need no wrapping, so there is no null branch: the wrapped answer is returned
  /// directly.
  /// </summary>
  bool IIsmCurve2D .IsClosed(double proportionalTolerance, double absoluteTolerance ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).IsClosed (proportionalTolerance, absoluteTolerance );
   return lReturnValue;
  }
  /// <summary>
  /// The other curve is unwrapped through IIsmCurve2D.GetInterface, so it must be a non-null
  /// adapter. Both tolerances are forwarded unchanged.
  /// </summary>
  bool IIsmCurve2D .Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmEllipticalArc2D ).Equals (other  .GetInterface (), proportionalTolerance, absoluteTolerance );
   return lReturnValue;
  }
  /// <summary>
  /// This overload compares at the IIsmGeometric level and unwraps through that interface's
  /// GetInterface. The interface type of the argument decides which Equals is chosen.
  /// </summary>
  bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmEllipticalArc2D ).Equals (other  .GetInterface (), proportionalTolerance, absoluteTolerance );
   return lReturnValue;
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmCurve2D IIsmCurve2D .GetInterface () {
   return mIIsmEllipticalArc2D;
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D .GetInterface () {
   return mIIsmEllipticalArc2D;
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface () {
   return mIIsmEllipticalArc2D;
  }
#endregion Methods and Properties
 /// <summary>
 /// Through ITypeCast, this hands back the wrapped object typed as object. It is the same reference
 /// that the GetInterface members return.
 /// </summary>
 [System.Runtime.InteropServices.ComVisible(false)]
 public object GetOriginalObject() {
  return mIIsmEllipticalArc2D;
 }
 }
 /// <summary>
 /// This is the 3D counterpart. It has the same forwarding, null-pass-through and wrapping rules,
 /// plus axis, control-point, region and coordinate-system members.
 /// </summary>
 [System.Runtime.InteropServices.ComVisibleAttribute(false)]
 public class CIIsmEllipticalArc3D: ITypeCast, IIsmEllipticalArc3D{
  /// <summary>
  /// This is the only state of the 3D wrapper. It is assigned once in the constructor, and every
  /// member below reads it.
  /// </summary>
  private Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D  mIIsmEllipticalArc3D;
#region Constructors
  /// <summary>
  /// The reference is stored without validation or copying. A null here surfaces as
  /// NullReferenceException on the first member call.
  /// </summary>
  public CIIsmEllipticalArc3D(Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D IIsmEllipticalArc3D ) {
   mIIsmEllipticalArc3D = IIsmEllipticalArc3D;
  }
#endregion Constructors
#region Methods and Properties
  IIsmPoint3D IIsmEllipticalArc3D .Center {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = mIIsmEllipticalArc3D .Center;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
  /// <summary>
  /// RAxis, SAxis and TAxis each return a fresh CIIsmPoint3D per read, or null when the wrapped
  /// axis is null.
  /// </summary>
  IIsmPoint3D IIsmEllipticalArc3D .RAxis {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = mIIsmEllipticalArc3D .RAxis;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
  IIsmPoint3D IIsmEllipticalArc3D .SAxis {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = mIIsmEllipticalArc3D .SAxis;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
  IIsmPoint3D IIsmEllipticalArc3D .TAxis {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = mIIsmEllipticalArc3D .TAxis;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
 
  /// <summary>
  /// The radii are public doubles passed through unchanged. Only RAxisRadius and SAxisRadius are
  /// exposed here.
  /// </summary>
  public double RAxisRadius {
   get {
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc3D .RAxisRadius;
    return lReturnValue;
   }
  }
  public double SAxisRadius {
   get {
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc3D .SAxisRadius;
    return lReturnValue;
   }
  }
  public double StartAngle {
   get {
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc3D .StartAngle;
    return lReturnValue;
   }
  }
  public double SweepAngle {
   get {
    double lReturnValue = 0;
    lReturnValue = mIIsmEllipticalArc3D .SweepAngle;
    return lReturnValue;
   }
  }
  IsmCurve3DType IIsmCurve3D .CurveType {
   get {
    Bentley.Structural.Ism.Api_5_0.IsmCurve3DType lReturnValue = 0;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).CurveType;
    return lReturnValue;
   }
  }
  IIsmPoint3D IIsmCurve3D .StartPoint {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).StartPoint;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
  IIsmPoint3D IIsmCurve3D .EndPoint {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).EndPoint;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
  IIsmPoint3D IIsmCurve3D .StartDirection {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).StartDirection;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
  IIsmPoint3D IIsmCurve3D .EndDirection {
   get {
    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).EndDirection;
    if (lReturnValue == null) {
     return null;
    }else {
     return new CIIsmPoint3D (lReturnValue);
    }
   }
  }
 
  public double Length {
   get {
    double lReturnValue = 0;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).Length;
    return lReturnValue;
   }
  }
 
  /// <summary>
  /// This count is read from the wrapped curve. Use it to bound the index given to ControlPoint,
  /// since that method checks nothing itself.
  /// </summary>
  public int ControlPointCount {
   get {
    int lReturnValue = 0;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).ControlPointCount;
    return lReturnValue;
   }
  }
 
  /// <summary>
  /// RegionCount bounds the index given to IsRegionLinear, which is likewise forwarded without
  /// checks.
  /// </summary>
  public int RegionCount {
   get {
    int lReturnValue = 0;
    lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).RegionCount;
    return lReturnValue;
   }
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  public Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D GetInterface () {
   return mIIsmEllipticalArc3D;
  }
  IIsmEllipticalArc3D IIsmEllipticalArc3D .Offset(IIsmPoint3D distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc3D .Offset (distance .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc3D (lReturnValue);
   }
  }
  /// <summary>
  /// scaleFactor is forwarded unchanged, with no check for zero or negative values. A non-null
  /// result is wrapped as a new arc adapter.
  /// </summary>
  IIsmEllipticalArc3D IIsmEllipticalArc3D .Scaled(double scaleFactor ) {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc3D .Scaled (scaleFactor );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc3D (lReturnValue);
   }
  }
  /// <summary>
  /// Reversed takes no arguments. At arc level it returns an arc wrapper, while the curve-level
  /// Reversed below returns a generic curve wrapper.
  /// </summary>
  IIsmEllipticalArc3D IIsmEllipticalArc3D .Reversed () {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc3D .Reversed ();
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc3D (lReturnValue);
   }
  }
  /// <summary>
  /// The coordinate system is unwrapped through its GetInterface, so it must not be null. Both the
  /// local and global conversions follow this rule.
  /// </summary>
  IIsmEllipticalArc3D IIsmEllipticalArc3D .InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem ) {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc3D .InLocalCoordinates (coordinateSystem .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc3D (lReturnValue);
   }
  }
  IIsmEllipticalArc3D IIsmEllipticalArc3D .InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem ) {
   Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D lReturnValue = null;
   lReturnValue = mIIsmEllipticalArc3D .InGlobalCoordinates (coordinateSystem .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmEllipticalArc3D (lReturnValue);
   }
  }
  IIsmPoint3D IIsmCurve3D .PointAlongLength(double distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).PointAlongLength (distance );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint3D (lReturnValue);
   }
  }
  IIsmPoint3D IIsmCurve3D .PointAlongRatio(double ratio ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).PointAlongRatio (ratio );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint3D (lReturnValue);
   }
  }
  IIsmPoint3D IIsmCurve3D .DirectionAlongLength(double distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).DirectionAlongLength (distance );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint3D (lReturnValue);
   }
  }
  IIsmPoint3D IIsmCurve3D .DirectionAlongRatio(double ratio ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).DirectionAlongRatio (ratio );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint3D (lReturnValue);
   }
  }
  /// <summary>
  /// ClosestPoint unwraps the query point and wraps the returned point. A null from the wrapped
  /// call comes back as null.
  /// </summary>
  IIsmPoint3D IIsmCurve3D .ClosestPoint(IIsmPoint3D point ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).ClosestPoint (point .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint3D (lReturnValue);
   }
  }
  /// <summary>
  /// Ratio and LimitedRatio return doubles directly with no null branch. Both require a non-null
  /// point because of the GetInterface call.
  /// </summary>
  double IIsmCurve3D .Ratio(IIsmPoint3D point ) {
   double lReturnValue = 0;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).Ratio (point .GetInterface ());
   return lReturnValue;
  }
  double IIsmCurve3D .LimitedRatio(IIsmPoint3D point ) {
   double lReturnValue = 0;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).LimitedRatio (point .GetInterface ());
   return lReturnValue;
  }
  /// <summary>
  /// The index goes straight to the wrapped object, so the valid range and the behaviour for bad
  /// indexes are decided there.
  /// </summary>
  IIsmPoint3D IIsmCurve3D .ControlPoint(int index ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPoint3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).ControlPoint (index );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPoint3D (lReturnValue);
   }
  }
  IIsmPolyline3D IIsmCurve3D .ToControlPointPolyline () {
   Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).ToControlPointPolyline ();
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPolyline3D (lReturnValue);
   }
  }
  /// <summary>
  /// Unlike the other members, this result is wrapped without a null test. The method therefore
  /// never returns null itself; the list wrapper gets whatever the wrapped call returned.
  /// </summary>
  IList_IIsmPoint3D_ IIsmCurve3D .ControlPoints() {
   return new CIList_IIsmPoint3D_(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).ControlPoints ());
  }
  IIsmPolyline3D IIsmCurve3D .ToPolyline(double maxError ) {
   Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).ToPolyline (maxError );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPolyline3D (lReturnValue);
   }
  }
  /// <summary>
  /// ToDefaultPolyline takes no tolerance, unlike ToPolyline, and leaves the choice of tolerance to
  /// the wrapped object.
  /// </summary>
  IIsmPolyline3D IIsmCurve3D .ToDefaultPolyline () {
   Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).ToDefaultPolyline ();
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmPolyline3D (lReturnValue);
   }
  }
  /// <summary>
  /// The standard start-point and boundary queries forward plain bool or int results, so nothing is
  /// wrapped.
  /// </summary>
  bool IIsmCurve3D .HasStandardLocationStartPoint () {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).HasStandardLocationStartPoint ();
   return lReturnValue;
  }
  bool IIsmCurve3D .HasStandardBoundaryStartPoint () {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).HasStandardBoundaryStartPoint ();
   return lReturnValue;
  }
  /// <summary>
  /// The index is returned as reported, with no range check or adjustment.
  /// </summary>
  int IIsmCurve3D .StandardBoundaryStartPointIndex () {
   int lReturnValue = 0;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).StandardBoundaryStartPointIndex ();
   return lReturnValue;
  }
  bool IIsmCurve3D .HasStandardBoundaryDirection () {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).HasStandardBoundaryDirection ();
   return lReturnValue;
  }
  bool IIsmCurve3D .IsRegionLinear(int index ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).IsRegionLinear (index );
   return lReturnValue;
  }
  bool IIsmCurve3D .IsClosed(double proportionalTolerance, double absoluteTolerance ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).IsClosed (proportionalTolerance, absoluteTolerance );
   return lReturnValue;
  }
  /// <summary>
  /// IsPlanar takes a single tolerance, whereas IsClosed takes separate proportional and absolute
  /// tolerances. Each is forwarded as given.
  /// </summary>
  bool IIsmCurve3D .IsPlanar(double tolerance ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).IsPlanar (tolerance );
   return lReturnValue;
  }
  /// <summary>
  /// The curve-level transforms wrap their results as CIIsmCurve3D, so arc members are lost on the
  /// result. The arc-level twins above keep them.
  /// </summary>
  IIsmCurve3D IIsmCurve3D .Offset(IIsmPoint3D distance ) {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).Offset (distance .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve3D (lReturnValue);
   }
  }
  IIsmCurve3D IIsmCurve3D .Reversed () {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).Reversed ();
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve3D (lReturnValue);
   }
  }
  IIsmCurve3D IIsmCurve3D .Scaled(double scaleFactor ) {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).Scaled (scaleFactor );
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve3D (lReturnValue);
   }
  }
  IIsmCurve3D IIsmCurve3D .InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem ) {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).InLocalCoordinates (coordinateSystem .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve3D (lReturnValue);
   }
  }
  IIsmCurve3D IIsmCurve3D .InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem ) {
   Bentley.Structural.Ism.Api_5_0.IIsmCurve3D lReturnValue = null;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).InGlobalCoordinates (coordinateSystem .GetInterface ());
   if (lReturnValue == null) {
    return null;
   }else {
    return new CIIsmCurve3D (lReturnValue);
   }
  }
  /// <summary>
  /// The curve comparison unwraps the other curve through IIsmCurve3D.GetInterface, so other must
  /// be a non-null adapter.
  /// </summary>
  bool IIsmCurve3D .Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)mIIsmEllipticalArc3D ).Equals (other  .GetInterface (), proportionalTolerance, absoluteTolerance );
   return lReturnValue;
  }
  /// <summary>
  /// The geometric comparison goes through the IIsmGeometric cast and unwrap. The static type of
  /// the argument decides which overload runs.
  /// </summary>
  bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance ) {
   bool lReturnValue = false;
   lReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmEllipticalArc3D ).Equals (other  .GetInterface (), proportionalTolerance, absoluteTolerance );
   return lReturnValue;
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmCurve3D IIsmCurve3D .GetInterface () {
   return mIIsmEllipticalArc3D;
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D .GetInterface () {
   return mIIsmEllipticalArc3D;
  }
  [System.Runtime.InteropServices.ComVisible(false)]
  Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface () {
   return mIIsmEllipticalArc3D;
  }
#endregion Methods and Properties
 /// <summary>
 /// This returns the wrapped object as object for ITypeCast callers. It is the same reference the
 /// GetInterface members return.
 /// </summary>
 [System.Runtime.InteropServices.ComVisible(false)]
 public object GetOriginalObject() {
  return mIIsmEllipticalArc3D;
 }
 }
}
#pragma warning restore 0169, 0219, 0414, 1591
