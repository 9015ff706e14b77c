/*
 * Defines the shared behavior of 2D curves: derived classes supply the geometry through abstract
 * members, and this class builds the common operations on top of them. The public transform
 * methods (Scaled, Rotated, Reversed, Offset, RotatedAbout, MirroredAboutYAxis) are non-virtual
 * wrappers that forward to protected *_Curve hooks. ToDefaultPolyline, ToPrimitiveList, IsCcw and
 * the array-returning LineIntersection are built from ToPolyline, ToPrimitiveChain and the
 * list-filling LineIntersection. The Api_3_0, Api_4_0 and Api_5_0 curve interfaces are implemented
 * explicitly by forwarding to the same members, with the curve-type enum and interface-typed
 * arguments passed through SC helpers.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    using System.Collections.Generic;

    using Bentley.Structural.Ism.Api_3_0;
    using Bentley.Structural.Ism.Api_4_0;
    using Bentley.Structural.Ism.Api_5_0;

    /// <summary>
    /// This is the base class that defines the base implementation for 2D curve abstract geometry types.
    /// </summary>
    public abstract class IsmCurve2D : IsmGeometric2D, Api_3_0.IIsmCurve2D, Api_4_0.IIsmCurve2D, Api_5_0.IIsmCurve2D
    {
        #region IIsmCurve2D interface

        #region IIsmCurve2D abstract members

        public abstract bool IsPrimitive { get; }

        public abstract bool IsClosed(double proportionalTolerance, double absoluteTolerance);

        /// <summary>
        /// Typed equality that the IsmGeometric override below funnels into once the other object
        /// is known to be a curve; the tolerances are passed through unchanged.
        /// </summary>
        public abstract bool Equals(IsmCurve2D other, double proportionalTolerance, double absoluteTolerance);

        public abstract Api_5_0.IsmCurve2DType CurveType { get; }

        public abstract double Length { get; }

        public abstract IsmPoint2D StartDirection { get; }

        public abstract IsmPoint2D StartPoint { get; }

        public abstract IsmPoint2D DirectionAlongLength(double distance);

        public abstract IsmPoint2D DirectionAlongRatio(double ratio);

        public abstract IsmPoint2D PointAlongLength(double distance);

        public abstract IsmPoint2D PointAlongRatio(double ratio);

        public abstract IsmPoint2D EndDirection { get; }

        public abstract IsmPoint2D EndPoint { get; }

        public abstract IsmCurve3D MappedToXYPlane();

        public abstract IsmCurve3D MappedToYZPlane();

        public abstract IsmCurve3D MappedToZXPlane();

        /// <summary>
        /// ToDefaultPolyline calls this with double.MaxValue, so implementations must accept that
        /// value as the loosest possible error bound.
        /// </summary>
        public abstract IsmPolyline2D ToPolyline(double maxError);

        /// <summary>
        /// ToPrimitiveList reads the resulting chain by index from 0 to CurveCount - 1, so the
        /// chain order becomes the list order.
        /// </summary>
        public abstract IsmCurveChain2D ToPrimitiveChain();

        /// <summary>
        /// Every public transform wrapper in this class forwards to exactly one of these hooks, so
        /// the transform behavior lives entirely in derived classes.
        /// </summary>
        protected abstract IsmCurve2D Offset_Curve(IsmPoint2D offset);

        protected abstract IsmCurve2D Reversed_Curve();

        protected abstract IsmCurve2D Rotated_Curve(double angle);

        protected abstract IsmCurve2D RotatedAbout_Curve(IsmPoint2D center, double angle);

        protected abstract IsmCurve2D MirroredAboutYAxis_Curve();

        protected abstract IsmCurve2D Scaled_Curve(double scaledFactor);

        /// <summary>
        /// Implementations append their results to the caller's list; the public overload always
        /// passes a new empty list and then converts it to an array.
        /// </summary>
        protected abstract void LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, List<IsmPoint2D> intersections, double tolerance);

        #endregion IIsmCurve2D abstract members

        #region IIsmGeometric2D implementations (read-only value types)

        /// <summary>
        /// Forwards through Scaled to Scaled_Curve, so scaling at the general geometric level still
        /// produces a curve.
        /// </summary>
        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            return this.Scaled(scaleFactor);
        }

        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // The as-cast yields null both for a null argument and for geometry that is not a
            // curve, so both cases return false instead of throwing.
            IsmCurve2D curve = other as IsmCurve2D;
            if (null == curve)
            {
                return false;
            }

            // Because curve is statically typed as IsmCurve2D, this call binds to the abstract
            // curve overload rather than recursing into this method.
            return this.Equals(curve, proportionalTolerance, absoluteTolerance);
        }

        #endregion IIsmGeometric2D implementations (read-only value types)

        #region IIsmCurve2D implementations (read-only value types)

        /// <summary>
        /// Non-virtual entry points; to change how a curve type transforms, override the matching
        /// protected *_Curve hook instead.
        /// </summary>
        public IsmCurve2D Scaled(double scaleFactor)
        {
            return this.Scaled_Curve(scaleFactor);
        }

        public IsmCurve2D Rotated(double angle)
        {
            return this.Rotated_Curve(angle);
        }

        public IsmCurve2D Reversed()
        {
            return this.Reversed_Curve();
        }

        public IsmCurve2D Offset(IsmPoint2D offset)
        {
            return this.Offset_Curve(offset);
        }

        public IsmCurve2D RotatedAbout(IsmPoint2D center, double angle)
        {
            return this.RotatedAbout_Curve(center, angle);
        }

        public IsmCurve2D MirroredAboutYAxis()
        {
            return this.MirroredAboutYAxis_Curve();
        }

        public IsmPolyline2D ToDefaultPolyline()
        {
            // Passing double.MaxValue as the maximum error asks the implementation for its
            // coarsest allowed polyline.
            return this.ToPolyline(double.MaxValue);
        }

        public List<IsmCurve2D> ToPrimitiveList()
        {
            // Capacity is preset to the chain's CurveCount; a chain with no curves yields an empty
            // list.
            IsmCurveChain2D chain = this.ToPrimitiveChain();
            int count = chain.CurveCount;
            List<IsmCurve2D> list = new List<IsmCurve2D>(count);
            for (int i = 0; i < count; i++)
            {
                list.Add(chain.Curve(i));
            }

            return list;
        }

        /// <summary>
        /// Test the sense of the curve.
        /// </summary>
        /// <returns>true if the curve is counterclockwise, false if the curve is clockwise.</returns>
        /// <remarks>The test is done by turning the curve into a polyline and sum up the curve and the enclosed polyline points into a weighted summation of signed area.
        ///          The curve is considered counterclockwise if its summation is positive otherwise it's clockwise.
        /// </remarks>
        public bool IsCcw()
        {
            // Orientation is computed on the coarsest polyline, so its correctness depends on that
            // polyline keeping the curve's turning sense.
            IsmPolyline2D polyline = this.ToDefaultPolyline();
            double signedArea = 0;
            int count = polyline.PointCount;
            // The first vertex is the fixed apex of a triangle fan: for points p0..p3 the loop
            // adds area(p0,p1,p2) and then area(p0,p2,p3), which together cover the whole polygon.
            IsmPoint2D v1 = polyline.Point(0);
            // The loop runs count - 2 times; with fewer than three points its body never runs and
            // signedArea stays 0.
            for (int i = 1; i < count - 1; i++)
            {
                IsmPoint2D v2 = polyline.Point(i), v3 = polyline.Point(i + 1);
                signedArea += IsmMath.ThreePointSignedArea(v1, v2, v3);
            }

            // Because the test is >= 0, a zero total, as for a degenerate or collinear polyline,
            // is reported as counterclockwise.
            return signedArea >= 0;
        }

        public IsmPoint2D[] LineIntersection(IsmPoint2D pt1, IsmPoint2D pt2, double tolerance)
        {
            // A new list is made on every call, so intersections from earlier calls never carry
            // over into the result.
            List<IsmPoint2D> intersections = new List<IsmPoint2D>();
            this.LineIntersection(pt1, pt2, intersections, tolerance);
            return intersections.ToArray();
        }

        #endregion IIsmCurve2D implementations (read-only value types)

        #endregion IIsmCurve2D interface

        /// <summary>
        /// Accepts distances in the closed range [0, Length], so both ends of the curve are valid;
        /// otherwise it throws through IsmExceptionHelper. Length is re-read on every call, so this
        /// check costs as much as the derived Length getter.
        /// </summary>
        protected void ValidatedPointAlongLengthDistance(double distance)
        {
            if (distance < 0.0)
            {
                // The negative check runs first, so a negative distance always gets this message
                // even when Length is also small.
                IsmExceptionHelper.ThrowArgumentInvalid("distance", "The distance along the curve cannot be less than zero.");
            }

            if (distance > this.Length)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("distance", "The distance along the curve cannot be greater than the Length.");
            }
        }

        #region IIsmCurve2D interface implementation

        #region Type-mismatched overloads (Api_3_0)

        /// <summary>
        /// Api_3_0 members forward to the current implementation; the current CurveType value is
        /// handed to SC.Cast3, whose result is this interface's enum type.
        /// </summary>
        Api_3_0.IsmCurve2DType Api_3_0.IIsmCurve2D.CurveType
        {
            get
            {
                return SC.Cast3(this.CurveType);
            }
        }

        /// <summary>
        /// The current IsmPoint2D result is returned directly as the Api_3_0 point interface type.
        /// </summary>
        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.DirectionAlongLength(double distance)
        {
            return this.DirectionAlongLength(distance);
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.DirectionAlongRatio(double ratio)
        {
            return this.DirectionAlongRatio(ratio);
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.EndDirection
        {
            get
            {
                return this.EndDirection;
            }
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.EndPoint
        {
            get
            {
                return this.EndPoint;
            }
        }

        /// <summary>
        /// The incoming interface reference goes through SC.Cast before it reaches the typed Equals
        /// overload.
        /// </summary>
        bool Api_3_0.IIsmCurve2D.Equals(Api_3_0.IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        bool Api_3_0.IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return this.IsClosed(proportionalTolerance, absoluteTolerance);
        }

        double Api_3_0.IIsmCurve2D.Length
        {
            get
            {
                return this.Length;
            }
        }

        Api_3_0.IIsmCurve2D Api_3_0.IIsmCurve2D.MirroredAboutYAxis()
        {
            return this.MirroredAboutYAxis();
        }

        /// <summary>
        /// Despite the parameter name, the value is used as the offset vector passed to Offset.
        /// </summary>
        Api_3_0.IIsmCurve2D Api_3_0.IIsmCurve2D.Offset(Api_3_0.IIsmPoint2D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.PointAlongLength(double distance)
        {
            return this.PointAlongLength(distance);
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.PointAlongRatio(double ratio)
        {
            return this.PointAlongRatio(ratio);
        }

        Api_3_0.IIsmCurve2D Api_3_0.IIsmCurve2D.Rotated(double angle)
        {
            return this.Rotated(angle);
        }

        /// <summary>
        /// Only the center needs SC.Cast; the angle is passed through as given.
        /// </summary>
        Api_3_0.IIsmCurve2D Api_3_0.IIsmCurve2D.RotatedAbout(Api_3_0.IIsmPoint2D center, double angle)
        {
            return this.RotatedAbout(SC.Cast(center), angle);
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.StartDirection
        {
            get
            {
                return this.StartDirection;
            }
        }

        Api_3_0.IIsmPoint2D Api_3_0.IIsmCurve2D.StartPoint
        {
            get
            {
                return this.StartPoint;
            }
        }

        Api_3_0.IIsmPolyline2D Api_3_0.IIsmCurve2D.ToPolyline(double maxError)
        {
            return this.ToPolyline(maxError);
        }

        #endregion Type-mismatched overloads (Api_3_0)

        #region Type-mismatched overloads (Api_4_0)

        /// <summary>
        /// Api_4_0 members follow the same forwarding pattern, with SC.Cast4 producing this
        /// interface's curve-type enum.
        /// </summary>
        Api_4_0.IsmCurve2DType Api_4_0.IIsmCurve2D.CurveType
        {
            get
            {
                return SC.Cast4(this.CurveType);
            }
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.DirectionAlongLength(double distance)
        {
            return this.DirectionAlongLength(distance);
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.DirectionAlongRatio(double ratio)
        {
            return this.DirectionAlongRatio(ratio);
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.EndDirection
        {
            get
            {
                return this.EndDirection;
            }
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.EndPoint
        {
            get
            {
                return this.EndPoint;
            }
        }

        /// <summary>
        /// As with the other API versions, the other curve is passed through SC.Cast before the
        /// typed comparison.
        /// </summary>
        bool Api_4_0.IIsmCurve2D.Equals(Api_4_0.IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        bool Api_4_0.IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return this.IsClosed(proportionalTolerance, absoluteTolerance);
        }

        double Api_4_0.IIsmCurve2D.Length
        {
            get
            {
                return this.Length;
            }
        }

        Api_4_0.IIsmCurve2D Api_4_0.IIsmCurve2D.MirroredAboutYAxis()
        {
            return this.MirroredAboutYAxis();
        }

        Api_4_0.IIsmCurve2D Api_4_0.IIsmCurve2D.Offset(Api_4_0.IIsmPoint2D distance)
        {
            return this.Offset(SC.Cast(distance));
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.PointAlongLength(double distance)
        {
            return this.PointAlongLength(distance);
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.PointAlongRatio(double ratio)
        {
            return this.PointAlongRatio(ratio);
        }

        Api_4_0.IIsmCurve2D Api_4_0.IIsmCurve2D.Rotated(double angle)
        {
            return this.Rotated(angle);
        }

        Api_4_0.IIsmCurve2D Api_4_0.IIsmCurve2D.RotatedAbout(Api_4_0.IIsmPoint2D center, double angle)
        {
            return this.RotatedAbout(SC.Cast(center), angle);
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.StartDirection
        {
            get
            {
                return this.StartDirection;
            }
        }

        Api_4_0.IIsmPoint2D Api_4_0.IIsmCurve2D.StartPoint
        {
            get
            {
                return this.StartPoint;
            }
        }

        Api_4_0.IIsmPolyline2D Api_4_0.IIsmCurve2D.ToPolyline(double maxError)
        {
            return this.ToPolyline(maxError);
        }

        #endregion Type-mismatched overloads (Api_4_0)

        #region Type-mismatched overloads (Api_5_0)

        /// <summary>
        /// Api_5_0 members follow the same pattern; the curve type is still routed through
        /// SC.Cast5, even though the public CurveType is already declared with the Api_5_0 enum
        /// type.
        /// </summary>
        Api_5_0.IsmCurve2DType Api_5_0.IIsmCurve2D.CurveType
        {
            get
            {
                return SC.Cast5(this.CurveType);
            }
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.DirectionAlongLength(double distance)
        {
            return this.DirectionAlongLength(distance);
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.DirectionAlongRatio(double ratio)
        {
            return this.DirectionAlongRatio(ratio);
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.EndDirection
        {
            get
            {
                return this.EndDirection;
            }
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.EndPoint
        {
            get
            {
                return this.EndPoint;
            }
        }

        bool Api_5_0.IIsmCurve2D.Equals(Api_5_0.IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
        {
            return this.Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        bool Api_5_0.IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return this.IsClosed(proportionalTolerance, absoluteTolerance);
        }

        double Api_5_0.IIsmCurve2D.Length
        {
            get
            {
                return this.Length;
            }
        }

        Api_5_0.IIsmCurve2D Api_5_0.IIsmCurve2D.MirroredAboutYAxis()
        {
            return this.MirroredAboutYAxis();
        }

        Api_5_0.IIsmCurve2D Api_5_0.IIsmCurve2D.Offset(Api_5_0.IIsmPoint2D distance)
        {
            // The offset argument is converted with SC.Cast and then goes through the public
            // Offset wrapper to Offset_Curve.
            return this.Offset(SC.Cast(distance));
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.PointAlongLength(double distance)
        {
            return this.PointAlongLength(distance);
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.PointAlongRatio(double ratio)
        {
            return this.PointAlongRatio(ratio);
        }

        Api_5_0.IIsmCurve2D Api_5_0.IIsmCurve2D.Rotated(double angle)
        {
            return this.Rotated(angle);
        }

        Api_5_0.IIsmCurve2D Api_5_0.IIsmCurve2D.RotatedAbout(Api_5_0.IIsmPoint2D center, double angle)
        {
            return this.RotatedAbout(SC.Cast(center), angle);
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.StartDirection
        {
            get
            {
                return this.StartDirection;
            }
        }

        Api_5_0.IIsmPoint2D Api_5_0.IIsmCurve2D.StartPoint
        {
            get
            {
                return this.StartPoint;
            }
        }

        Api_5_0.IIsmPolyline2D Api_5_0.IIsmCurve2D.ToPolyline(double maxError)
        {
            return this.ToPolyline(maxError);
        }

        #endregion Type-mismatched overloads (Api_5_0)

        #endregion IIsmCurve2D interface implementation

        /// <summary>
        /// Protected, so instances can only be created through derived curve types.
        /// </summary>
        protected IsmCurve2D()
        {
        }
    }
}
