/*
 * Adapts one B-spline curve object from the underlying library to the ZensaTia interfaces by
 * forwarding every property and method call to it. When a call returns a library object (a point,
 * point list, list of doubles, polyline or curve), a new ZensaTia wrapper is built around it on
 * each call, and a null result is passed back as null rather than wrapped. Arguments that arrive
 * as ZensaTia wrappers are unwrapped with GetInterface before they are forwarded. The only state
 * is the field set in the constructor, and the curve, geometric, geometric 3D and type cast views
 * all return or cast that same field.
 */
using WellaNor;

namespace ZensaTia {

    /// <summary>
    /// A wrapper class that converts IIsmBsplineCurve3D to an object that can be used by a COM client.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmBsplineCurve3D : ZensaTia.ITypeCast, 
                                                    ZensaTia.IIsmBsplineCurve3D {

        // data members
        private Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D mIIsmBsplineCurve3D;

        /// <summary>
        /// A constructor used to wrap IIsmBsplineCurve3D.
        /// </summary>
        public CIIsmBsplineCurve3D(Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D IIsmBsplineCurve3D) {
            // The reference is stored as given, with no null test, so a null passed here only
            // shows up later, as a NullReferenceException from the first member that uses the
            // field.
            mIIsmBsplineCurve3D = IIsmBsplineCurve3D;
        }

        /// <summary>
        /// The wrapped ControlPoints property is read twice, once for the null test and once to
        /// build the wrapper. Every access creates a new CIList_IIsmPoint3D_, so two reads return
        /// two different wrapper objects.
        /// </summary>
        IList_IIsmPoint3D_ IIsmBsplineCurve3D.ControlPoints {
            get {
                if (mIIsmBsplineCurve3D.ControlPoints != null) {
                    return new CIList_IIsmPoint3D_(mIIsmBsplineCurve3D.ControlPoints);
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as ControlPoints: a null list from the wrapped curve comes back
        /// as null, and anything else is wrapped in a new WellaNor.CIList_double_ on each access.
        /// </summary>
        WellaNor.IList_double_ IIsmBsplineCurve3D.Weights {
            get {
                if (mIIsmBsplineCurve3D.Weights != null) {
                    return new WellaNor.CIList_double_(mIIsmBsplineCurve3D.Weights);
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Follows the same null-or-wrap pattern as Weights, over the wrapped curve's knot list.
        /// </summary>
        WellaNor.IList_double_ IIsmBsplineCurve3D.Knots {
            get {
                if (mIIsmBsplineCurve3D.Knots != null) {
                    return new WellaNor.CIList_double_(mIIsmBsplineCurve3D.Knots);
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Order, Closed, Length, ControlPointCount and RegionCount pass values straight through
        /// with no conversion, so their results and any exceptions come directly from the wrapped
        /// curve.
        /// </summary>
        public int Order {
            get {
                return mIIsmBsplineCurve3D.Order;
            }
        }

        public bool Closed {
            get {
                return mIIsmBsplineCurve3D.Closed;
            }
        }

        IsmCurve3DType ZensaTia.IIsmCurve3D.CurveType {
            get {
                // The outer cast converts the enum by its numeric value, not by name, so a library
                // value n becomes whichever IsmCurve3DType member has value n. The cast of the
                // field to the library curve interface makes each call in the IIsmCurve3D members
                // bind to that base interface's member.
                return (IsmCurve3DType)(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).CurveType);
            }
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.StartPoint {
            get {
                // The start point is fetched once for the null test and again for the wrapper, so
                // the wrapped curve is queried twice for each access.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).StartPoint != null) {
                    return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).StartPoint);
                }
                else {
                    return null;
                }
            }
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.EndPoint {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).EndPoint != null) {
                    return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).EndPoint);
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// Directions use the same point type as positions, so a direction is wrapped in
        /// CIIsmPoint3D exactly like StartPoint and EndPoint.
        /// </summary>
        IIsmPoint3D ZensaTia.IIsmCurve3D.StartDirection {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).StartDirection != null) {
                    return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).StartDirection);
                }
                else {
                    return null;
                }
            }
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.EndDirection {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).EndDirection != null) {
                    return new ZensaTia.CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).EndDirection);
                }
                else {
                    return null;
                }
            }
        }

        public double Length {
            get {
                return mIIsmBsplineCurve3D.Length;
            }
        }

        public int ControlPointCount {
            get {
                return mIIsmBsplineCurve3D.ControlPointCount;
            }
        }

        public int RegionCount {
            get {
                return mIIsmBsplineCurve3D.RegionCount;
            }
        }

        /// <summary>
        /// This method returns original object.
        /// </summary>
        /// <returns>original IIsmBsplineCurve3D object.</returns>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D GetInterface() {
            // Returns the stored field itself, not a wrapper, so the underlying library object can
            // be passed back to library calls, in the same way this class calls GetInterface on
            // its own point and coordinate system arguments.
            return mIIsmBsplineCurve3D;
        }

        IIsmBsplineCurve3D ZensaTia.IIsmBsplineCurve3D.Offset(ZensaTia.IIsmPoint3D distance) {
            // The distance argument is unwrapped with GetInterface first, so a null distance
            // throws NullReferenceException before the wrapped curve is called.
            Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D returnValue = mIIsmBsplineCurve3D.Offset(distance.GetInterface());
            if (returnValue == null) {
                return null;
            }
            // Wrapping the result in CIIsmBsplineCurve3D keeps the B-spline members available to
            // callers of this interface, unlike the curve-level Offset further down.
            return new CIIsmBsplineCurve3D(returnValue);
        }

        IIsmBsplineCurve3D ZensaTia.IIsmBsplineCurve3D.Scaled(double scaleFactor) {
            // The scale factor goes through unchanged, so any range rules are the wrapped curve's.
            Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D returnValue = mIIsmBsplineCurve3D.Scaled(scaleFactor);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmBsplineCurve3D(returnValue);
        }

        IIsmBsplineCurve3D ZensaTia.IIsmBsplineCurve3D.Reversed() {
            // The reversed curve returned by the library is wrapped in a new CIIsmBsplineCurve3D;
            // this wrapper's own field is not changed.
            Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D returnValue = mIIsmBsplineCurve3D.Reversed();
            if (returnValue == null) {
                return null;
            }
            return new CIIsmBsplineCurve3D(returnValue);
        }

        IIsmBsplineCurve3D ZensaTia.IIsmBsplineCurve3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem) {
            // The coordinate system is unwrapped with GetInterface, so a null argument throws
            // NullReferenceException before the wrapped call is made.
            Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D returnValue = mIIsmBsplineCurve3D.InLocalCoordinates(coordinateSystem.GetInterface());
            if (returnValue == null) {
                return null;
            }
            return new CIIsmBsplineCurve3D(returnValue);
        }

        IIsmBsplineCurve3D ZensaTia.IIsmBsplineCurve3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem) {
            // Mirrors InLocalCoordinates, with the same unwrap of the argument and the same
            // null-or-wrap handling of the result.
            Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D returnValue = mIIsmBsplineCurve3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            if (returnValue == null) {
                return null;
            }
            return new CIIsmBsplineCurve3D(returnValue);
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.PointAlongLength(double distance) {
            // Takes a distance along the curve, unlike PointAlongRatio, which takes a ratio. The
            // distance is forwarded as is, so what happens for values outside the curve's length
            // is up to the wrapped curve.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).PointAlongLength(distance);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPoint3D(returnValue);
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.PointAlongRatio(double ratio) {
            // The ratio is forwarded without any clamping or check, and a returned point is
            // wrapped in a new CIIsmPoint3D.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).PointAlongRatio(ratio);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPoint3D(returnValue);
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.DirectionAlongLength(double distance) {
            // The direction at the given distance comes back as a library point and is wrapped
            // like any other point.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).DirectionAlongLength(distance);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPoint3D(returnValue);
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.DirectionAlongRatio(double ratio) {
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).DirectionAlongRatio(ratio);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPoint3D(returnValue);
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.ClosestPoint(IIsmPoint3D point) {
            // The query point must be a ZensaTia wrapper because GetInterface is called on it; a
            // null point throws before the wrapped call is made.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).ClosestPoint(point.GetInterface());
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPoint3D(returnValue);
        }

        double ZensaTia.IIsmCurve3D.Ratio(IIsmPoint3D point) {
            // Ratio and LimitedRatio both return the library's double unchanged, so this class
            // adds no limiting of its own.
            double returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).Ratio(point.GetInterface());
            return returnValue;
        }

        double ZensaTia.IIsmCurve3D.LimitedRatio(IIsmPoint3D point) {
            double returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).LimitedRatio(point.GetInterface());
            return returnValue;
        }

        IIsmPoint3D ZensaTia.IIsmCurve3D.ControlPoint(int index) {
            // The index goes through unchanged, so the valid range and the result for an
            // out-of-range index are decided by the wrapped curve.
            Bentley.Structural.Ism.Api_5_0.IIsmPoint3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).ControlPoint(index);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPoint3D(returnValue);
        }

        IIsmPolyline3D ZensaTia.IIsmCurve3D.ToControlPointPolyline() {
            Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).ToControlPointPolyline();
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPolyline3D(returnValue);
        }

        IList_IIsmPoint3D_ ZensaTia.IIsmCurve3D.ControlPoints() {
            // Unlike the ControlPoints property, this method has no null branch and always builds
            // a new CIList_IIsmPoint3D_ around the returned value.
            return new CIList_IIsmPoint3D_(((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).ControlPoints());
        }

        IIsmPolyline3D ZensaTia.IIsmCurve3D.ToPolyline(double maxError) {
            // maxError is forwarded unchanged to the library, and a returned polyline is wrapped
            // in a new CIIsmPolyline3D.
            Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).ToPolyline(maxError);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPolyline3D(returnValue);
        }

        IIsmPolyline3D ZensaTia.IIsmCurve3D.ToDefaultPolyline() {
            // Takes no tolerance and otherwise works like ToPolyline.
            Bentley.Structural.Ism.Api_5_0.IIsmPolyline3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).ToDefaultPolyline();
            if (returnValue == null) {
                return null;
            }
            return new CIIsmPolyline3D(returnValue);
        }

        bool ZensaTia.IIsmCurve3D.HasStandardLocationStartPoint() {
            // This group of boolean and index queries returns the library's values directly, with
            // no wrapping or conversion.
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).HasStandardLocationStartPoint();
            return returnValue;
        }

        bool ZensaTia.IIsmCurve3D.HasStandardBoundaryStartPoint() {
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).HasStandardBoundaryStartPoint();
            return returnValue;
        }

        int ZensaTia.IIsmCurve3D.StandardBoundaryStartPointIndex() {
            int returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).StandardBoundaryStartPointIndex();
            return returnValue;
        }

        bool ZensaTia.IIsmCurve3D.HasStandardBoundaryDirection() {
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).HasStandardBoundaryDirection();
            return returnValue;
        }

        bool ZensaTia.IIsmCurve3D.IsRegionLinear(int index) {
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).IsRegionLinear(index);
            return returnValue;
        }

        bool ZensaTia.IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance) {
            // Both tolerances are passed in the same order they were received, so callers must
            // keep the proportional-then-absolute order.
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).IsClosed(proportionalTolerance, absoluteTolerance);
            return returnValue;
        }

        bool ZensaTia.IIsmCurve3D.IsPlanar(double tolerance) {
            // The single tolerance is passed straight to the wrapped curve.
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).IsPlanar(tolerance);
            return returnValue;
        }

        IIsmCurve3D ZensaTia.IIsmCurve3D.Offset(IIsmPoint3D distance) {
            // Called through IIsmCurve3D, the result is wrapped in the general CIIsmCurve3D, not
            // CIIsmBsplineCurve3D. Which wrapper a caller gets back therefore depends on the
            // interface the call went through.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).Offset(distance.GetInterface());
            if (returnValue == null) {
                return null;
            }
            return new CIIsmCurve3D(returnValue);
        }

        IIsmCurve3D ZensaTia.IIsmCurve3D.Reversed() {
            // Like the curve-level Offset, the reversed curve comes back wrapped in a
            // CIIsmCurve3D.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).Reversed();
            if (returnValue == null) {
                return null;
            }
            return new CIIsmCurve3D(returnValue);
        }

        IIsmCurve3D ZensaTia.IIsmCurve3D.Scaled(double scaleFactor) {
            // Returns a CIIsmCurve3D, while the B-spline-level Scaled returns a
            // CIIsmBsplineCurve3D around its result.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).Scaled(scaleFactor);
            if (returnValue == null) {
                return null;
            }
            return new CIIsmCurve3D(returnValue);
        }

        IIsmCurve3D ZensaTia.IIsmCurve3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem) {
            // The unwrap and null handling match the B-spline version, but the result is wrapped
            // as a general curve.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).InLocalCoordinates(coordinateSystem.GetInterface());
            if (returnValue == null) {
                return null;
            }
            return new CIIsmCurve3D(returnValue);
        }

        IIsmCurve3D ZensaTia.IIsmCurve3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem) {
            // Matches InLocalCoordinates at the curve level, with the result wrapped in a
            // CIIsmCurve3D.
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).InGlobalCoordinates(coordinateSystem.GetInterface());
            if (returnValue == null) {
                return null;
            }
            return new CIIsmCurve3D(returnValue);
        }

        bool ZensaTia.IIsmCurve3D.Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance) {
            // other is unwrapped with GetInterface, so it must be a ZensaTia wrapper, and a null
            // other throws before the comparison. The comparison itself is done entirely by the
            // wrapped curve.
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve3D)(mIIsmBsplineCurve3D)).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
            return returnValue;
        }

        bool ZensaTia.IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance) {
            // This is the geometric-level overload; it forwards through the library geometric
            // interface, with the same unwrapping of other and the same tolerance order.
            bool returnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)(mIIsmBsplineCurve3D)).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
            return returnValue;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurve3D ZensaTia.IIsmCurve3D.GetInterface() {
            // All three GetInterface variants return the same field, each upcast to the library
            // type that its ZensaTia interface expects.
            return mIIsmBsplineCurve3D;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D ZensaTia.IIsmGeometric3D.GetInterface() {
            return mIIsmBsplineCurve3D;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric ZensaTia.IIsmGeometric.GetInterface() {
            return mIIsmBsplineCurve3D;
        }

        /// <summary>
        /// Get value of wrapped object
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            // Returns the same stored field as GetInterface, typed as object.
            return mIIsmBsplineCurve3D;
        }
    }
}
