using System;
using System.Collections.Generic;

using F_3_0 = Bentley.Structural.Ism.Api_3_0;
using F_4_0 = Bentley.Structural.Ism.Api_4_0;
using F_5_0 = Bentley.Structural.Ism.Api_5_0;


namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// The base class for classes that implement the geometric curve interface of the API.
    /// </summary>
    public abstract partial class IsmCurve3D
        : IsmGeometric3D
        , F_3_0.IIsmCurve3D
        , F_4_0.IIsmCurve3D
        , F_5_0.IIsmCurve3D
    {
        #region Protected methods

        /// <summary>
        /// This method returns a new instance of a curve that is a copy of the current curve so any changes
        /// made to the new curve do not affect the current curve. Additionally the entire curve definition
        /// has been offset by distance.
        /// </summary>
        /// <param name="offset">The point that defines the offset from the curve's current position to a new position.</param>
        /// <returns>The new offset curve.</returns>
        protected abstract IsmCurve3D Offset_Curve(IsmPoint3D offset);

        /// <summary>
        /// This method returns a new instance of a curve that is a copy of the current curve so any changes
        /// made to the new curve does not affect the current curve. Additionally the curve defintion has
        /// been reversed so the new curve points in the opposite direction to the current curve. This method
        /// has the net effect of swapping the start and end points and the start and end directions and reversing
        /// the order of the control points. The shape of the curve does not change.
        /// </summary>
        /// <returns>The new reversed curve.</returns>
        protected abstract IsmCurve3D Reversed_Curve();

        /// <summary>
        /// This method returns a new instance of a curve that is a copy of the current curve so any changes
        /// made to the new curve does not affect the current curve. Additionally the entire curve defintion has
        /// been scaled about the origin by the scaleFactor. Conceptually each point in the defintion of the
        /// curve can be scaled by multiplying its x, y and z coordinates by the scaleFactor.
        /// </summary>
        /// <param name="scaledFactor">The factor to scale the curve to a new size.</param>
        /// <returns>The new scaled curve.</returns>
        protected abstract IsmCurve3D Scaled_Curve(double scaledFactor);

        /// <summary>
        /// This method returns a new instance of a curve that is the same as the current curve but is defined in
        /// the coordinate system of the current local system.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinate system used to define the curve.</param>
        /// <returns>The curve defined in local coordinates.</returns>
        protected abstract IsmCurve3D InLocalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// This method returns a new instance of a curve that is defined relative to the global coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinate system defining the original position of the curve.</param>
        /// <returns>The curve definied in global coordinates.</returns>
        protected abstract IsmCurve3D InGlobalCoordinates_Curve(IsmCoordinateSystem3D coordinateSystem);

        #endregion

        #region IIsmCurve3D Properties
        /// <summary>
        /// Get the type of the curve.
        /// </summary>
        public abstract Bentley.Structural.Ism.Api_5_0.IsmCurve3DType CurveType { get; }
        #endregion

        #region IIsmCurve3D Methods

        /// <summary>
        /// This method indicates whether the curve is closed. Closed curves either return the same start point
        /// and end point or loop around so the end of the curve is near the start of the curve.
        /// </summary>
        /// <param name="proportionalTolerance">The proportional tolerance to use for comparison.</param>
        /// <param name="absoluteTolerance">The absolute tolerance to use for comparison. If this value is 0
        /// then the proportional tolerance is used.</param>
        /// <returns>True if the curve is closed.</returns>
        public abstract bool IsClosed(double proportionalTolerance, double absoluteTolerance);

        /// <summary>
        /// This method returns the ratio of the closest point on the curve to the specified point. If the supplied
        /// point coincides with the start point then the ration will return 0. If the supplied point coincides with
        /// the end point of the curve then 1 is returned.
        /// </summary>
        /// <param name="point">The point to compare to the curve.</param>
        /// <returns>The position of the point along the curve.</returns>
        public abstract double Ratio(IsmPoint3D point);

        /// <summary>
        /// This method returns the point on the curve that is closest to the supplied point.
        /// </summary>
        /// <param name="point">The point to compare to the curve.</param>
        /// <returns>The closest point on the curve.</returns>
        public abstract IsmPoint3D ClosestPoint(IsmPoint3D point);
        #endregion

        #region IIsmCurve3DPrimitive Properties

        /// <summary>
        /// This method gets the total length of the curve.
        /// </summary>
        public abstract double Length { get; }

        /// <summary>
        /// This method returns a new instance of a curve that is the exact same shape as the current curve but with a new
        /// start point defined by the startControlPoint index. If the index is 0, the result is a new object that is
        /// copy of the origin curve that retains its start and end points.
        /// </summary>
        /// <param name="startControlPoint">The control point that should be the default start of the curve.</param>
        /// <returns>The new shifted curve.</returns>
        public abstract IsmCurve3D ShiftedToNewStartPoint(int startControlPoint);

        /// <summary>
        /// This method gets the end point of the curve. This is a convenience method because it is equivalent to
        /// the last control point in the curve definition.
        /// </summary>
        public abstract IsmPoint3D EndPoint { get; }

        /// <summary>
        /// This method gets the first control point on the curve. This is a convenience method because it is
        /// equivalent to the first control point in the curve definition.
        /// </summary>
        public abstract IsmPoint3D StartPoint { get; }

        /// <summary>
        /// This method gets the direction of the curve at the end of the curve.
        /// </summary>
        public abstract IsmPoint3D EndDirection { get; }

        /// <summary>
        /// This method gets the direction of the curve at the start of the curve.
        /// </summary>
        public abstract IsmPoint3D StartDirection { get; }
        #endregion

        #region IIsmCurve3DPrimitive Methods

        /// <summary>
        /// This method gets the position along the curve at a specified distance from beginning. The distance
        /// must be a value greater than or equal to zero and less that or equal to the length of the curve.
        /// </summary>
        /// <param name="distance">The distance along the curve to the point to return.</param>
        /// <returns>The point at distance along the curve</returns>
        public abstract IsmPoint3D PointAlongLength(double distance);

        /// <summary>
        /// This method gets the position along the curve at a scaled position between the start and end of the curve.
        /// A ratio of 0 returns the start point of the curve and a ratio of once returns the end point. Any value
        /// between 0 and 1 returns a value interpolated between the start and end according to the ratio.
        /// </summary>
        /// <param name="ratio">The ratio to the point to return.</param>
        /// <returns>The position along the curve at the supplied ratio.</returns>
        public abstract IsmPoint3D PointAlongRatio(double ratio);

        /// <summary>
        /// This property gets the vector direction of the curve at the specified distance from the start.
        /// </summary>
        /// <param name="distance">The distance along the curve to return the direction.</param>
        /// <returns>The direction of the curve at the specified distance along the curve from the start.</returns>
        public abstract IsmPoint3D DirectionAlongLength(double distance);

        /// <summary>
        /// This property gets the vector direction of the curve at the specified ratio between the start and end
        /// points of the curve.
        /// </summary>
        /// <param name="ratio">The ratio along the curve to find the direction.</param>
        /// <returns>The direction of the curve at the specified ratio between the start and end of the curve.</returns>
        public abstract IsmPoint3D DirectionAlongRatio(double ratio);

        /// <summary>
        /// This method returns a curve that approximates the supplied curve using only linear segments.
        /// The length of each segment is used to control how closely the polyline generated approximates
        /// the curve.
        /// </summary>
        /// <param name="maxError">The maximum error between any position along the polyline when compared
        /// to the supplied curve. If this parameter is set to 1 xth of the length of the corresponding
        /// curve, the corresponding polyline will have places that are within 1 xth of the length of its
        /// corresponding curve.</param>
        /// <returns>The polyline generated from the supplied curve.</returns>
        public abstract IsmPolyline3D ToPolyline(double maxError);

        /// <summary>
        /// This method gets the control point at the specified index.
        /// </summary>
        /// <param name="index">The index of the control point.</param>
        /// <returns>The control point at the index.</returns>
        public abstract IsmPoint3D ControlPoint(int index);

        /// <summary>
        /// This property gets the number of control points that define the curve.
        /// </summary>
        public abstract int ControlPointCount { get; }

        /// <summary>
        /// This method gets the region of the curve at the specified index.
        /// </summary>
        /// <param name="index">The index of the region.</param>
        /// <returns>The curve describing the region.</returns>
        public abstract IsmCurve3D Region(int index);

        /// <summary>
        /// This method indicates whether the region at the specified index is linear.
        /// </summary>
        /// <param name="index">The index of the region.</param>
        /// <returns>True if the region is linear.</returns>
        public abstract bool IsRegionLinear(int index);

        /// <summary>
        /// This property indicates whether the curve is a primitive curve.
        /// </summary>
        public abstract bool IsPrimitive { get; }

        /// <summary>
        /// This method returns the curve as a chain of primitive curves.
        /// </summary>
        /// <returns>The chain of primitive curves that describe this curve.</returns>
        public abstract IsmCurveChain3D ToPrimitiveChain();

        /// <summary>
        /// This method compares the curve to another curve using tolerances along each of the supplied axes.
        /// </summary>
        /// <param name="other">The other curve.</param>
        /// <param name="axes">The axes used for the comparison.</param>
        /// <param name="rAxisTolerance">The tolerance of the rAxis.</param>
        /// <param name="sAxisTolerance">The tolerance of the sAxis.</param>
        /// <param name="tAxisTolerance">The tolerance of the tAxis.</param>
        /// <returns>True if the curves are equal within the tolerances.</returns>
        public abstract bool AxesToleranceEquals(IsmCurve3D other, IsmAxesOrientation3D axes,
                                                 double rAxisTolerance, double sAxisTolerance,
                                                 double tAxisTolerance);

        /// <summary>
        /// This method compares the curve to another curve within the supplied tolerances.
        /// </summary>
        /// <param name="other">The other curve.</param>
        /// <param name="proportionalTolerance">The proportional tolerance to use for comparison.</param>
        /// <param name="absoluteTolerance">The absolute tolerance to use for comparison.</param>
        /// <returns>True if the curves are equal.</returns>
        public abstract bool Equals(IsmCurve3D other, double proportionalTolerance, double absoluteTolerance);

        /// <summary>
        /// This method flattens the curve onto the XY plane.
        /// </summary>
        /// <returns>The flattened curve.</returns>
        public abstract IsmCurve2D FlattenedToXYPlane();

        /// <summary>
        /// This method flattens the curve onto the ZX plane.
        /// </summary>
        /// <returns>The flattened curve.</returns>
        public abstract IsmCurve2D FlattenedToZXPlane();

        /// <summary>
        /// This method flattens the curve onto the YZ plane.
        /// </summary>
        /// <returns>The flattened curve.</returns>
        public abstract IsmCurve2D FlattenedToYZPlane();

        /// <summary>
        /// This method flattens the curve onto the supplied plane.
        /// </summary>
        /// <param name="plane">The plane onto which the curve is flattened.</param>
        /// <returns>The flattened curve.</returns>
        public abstract IsmCurve2D FlattenedToPlane(IsmPlane3D plane);

        /// <summary>
        /// This method returns a copy of the curve mirrored about the XY plane.
        /// </summary>
        /// <returns>The mirrored curve.</returns>
        public abstract IsmCurve3D MirroredAboutXYPlane();

        /// <summary>
        /// This method returns a copy of the curve mirrored about the ZX plane.
        /// </summary>
        /// <returns>The mirrored curve.</returns>
        public abstract IsmCurve3D MirroredAboutZXPlane();

        /// <summary>
        /// This method returns a copy of the curve mirrored about the YZ plane.
        /// </summary>
        /// <returns>The mirrored curve.</returns>
        public abstract IsmCurve3D MirroredAboutYZPlane();

        #endregion


        #region IIsmCurve3DDerived Methods

        /// <summary>
        /// This method indicates whether the curve is planar within a given tolerance.
        /// </summary>
        /// <param name="tolerance">The tolerance used to determine if the curve is planar.</param>
        /// <returns> True if the curve is planar with the given tolerance.</returns>
        public virtual bool IsPlanar(double tolerance)
        {
            // Planarity is judged on the points of the default polyline, not on the raw control
            // points, so spline-type curves are tested against their sampled shape rather than
            // their control polygon.
            List<IsmPoint3D> points = ToDefaultPolyline().ControlPoints();
            // Check colinear points first - because it is quicker and doesn't generate
            // spurious numerical results
            if (IsmMath3D.ColinearPoints(points, tolerance))
            {
                // Colinear points lie in infinitely many planes, so they count as planar; fitting
                // a plane to them could fail or give an arbitrary normal.
                return true;
            }

            // Check if the points are planar
            try
            {
                // Any exception from the plane fit is treated as non-planar rather than passed to
                // the caller.
                double maxDist = IsmMath.MaxDistanceOutOfPlane(points);
                // The comparison is inclusive, so a curve whose farthest point is exactly
                // tolerance out of plane is still planar.
                return (maxDist <= tolerance);
            }
            catch (Exception)
            {
                // Swallowing every exception here means a failed fit (for example too few or
                // degenerate points) reports false instead of throwing.
                return false;
            }


        }

        /// <summary>
        /// This method creates a polyline that represents this curve using the default tolerance of the systems.
        /// </summary>
        /// <returns>A polyline representation of this curve.</returns>
        public virtual IsmPolyline3D ToDefaultPolyline()
        {
            // double.MaxValue as the maximum error leaves the choice of segment density entirely
            // to the ToPolyline override; the result is only as fine as that implementation
            // decides for an unbounded error.
            return ToPolyline(double.MaxValue);
        }


        /// <summary>
        /// This method gets the list of all the control points on the curve.
        /// </summary>
        /// <returns>The list of all the control points.</returns>
        public virtual List<IsmPoint3D> ControlPoints()
        {
            // A new list is built on each call, so callers may modify it without affecting the
            // curve.
            List<IsmPoint3D> ptList = new List<IsmPoint3D>();
            // The count is read once so an override that computes ControlPointCount is not
            // re-evaluated on every loop step.
            int ctrlPointCount = ControlPointCount;
            for (int i = 0; i < ctrlPointCount; i++)
            {
                ptList.Add(ControlPoint(i));
            }
            return ptList;
        }

        /// <summary>
        /// This method returns the curve defined using only the control points. Linear lines are used between control points and no
        /// spline computations performed.
        /// </summary>
        /// <returns>A polyline approximation of the original curve using all the control points. In some cases
        /// this can be suprisingly close to the shape of original shape of the curve depending on the curve type.</returns>
        public virtual IsmPolyline3D ToControlPointPolyline()
        {
            // No creation flags are passed, so the points are joined exactly as given, one
            // straight segment between each consecutive pair.
            return new IsmPolyline3D(ControlPoints().ToArray(), IsmPolylineCreationFlags.None);
        }

        /// <summary>
        /// This method returns the number of regions in this curve. A region is a portion of the curve either defined by a single region
        /// of a primitive curve or by a set of primitive curves concatenated together as a curve chain.
        /// </summary>
        /// <returns>The number of regions in the curve.</returns>
        public virtual int RegionCount
        {
            get
            {
                // The default assumes one region between each pair of consecutive control points:
                // 4 control points give 3 regions. A curve with no control points yields -1, and
                // derived types with another region layout must override this.
                return ControlPointCount - 1;
            }
        }

        #endregion

        #region IIsmCurve3D Methods
        /// <summary>
        /// This method is used for comparison of two curves. This version incorporates a proportional and an absolute tolerance.
        /// </summary>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Any geometry that is not a curve compares unequal, including null, instead of
            // throwing.
            IsmCurve3D curve = other as IsmCurve3D;
            if (curve == null)
            {
                return false;
            }
            // Forwards to the curve-typed overload so derived classes only implement
            // curve-to-curve comparison.
            return Equals(curve, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// This method returns a new IsmGeometric3D object that is the current object scaled.
        /// </summary>
        /// <param name="scaleFactor">The amount by which to scale the coordinates.</param>
        /// <returns>The new curve created by scaling the coordinates throughout the current curve by the supplied amount.</returns>
        public override IsmGeometric Scaled_Geometric(double scaleFactor)
        {
            // Returns the curve-typed Scaled result through the general geometric entry point so
            // callers holding an IsmGeometric still get a curve.
            return Scaled(scaleFactor);
        }


        /// <summary>
        /// This method gets the primitive curves that comprise this curve.
        /// </summary>
        /// <returns>A list of simple curves that describe this curve as a set.</returns>
        public virtual List<IsmCurve3D> ToPrimitiveList()
        {
            // The chain is built once and its curves copied out; the list is sized up front to the
            // chain's curve count.
            IsmCurveChain3D cc = ToPrimitiveChain();
            int count = cc.CurveCount;
            List<IsmCurve3D> lc = new List<IsmCurve3D>(count);
            for (int i = 0; i < count; i++)
            {
                lc.Add(cc.Curve(i));
            }
            return lc;
        }

        /// <summary>
        /// This method return the axes orientation of the end of the current curve given the start of the curve.
        /// </summary>
        /// <param name="startAxes">The axes orientation at the start of the curve.</param>
        /// <returns>The axes orientation at the end of the curve.</returns>
        public virtual IsmAxesOrientation3D TransformAxesFromStartToEnd(IsmAxesOrientation3D startAxes)
        {
            // With zero regions the loop never runs and the supplied start axes are returned
            // unchanged.
            int regionCount = RegionCount;
            IsmPoint3D lastEndDirection = null;
            IsmAxesOrientation3D currentAxes = startAxes;
            for (int i = 0; i < regionCount; i++)
            {
                IsmCurve3D region = Region(i);
                IsmPoint3D curveStartDir = region.StartDirection;
                IsmPoint3D curveEndDir = region.EndDirection;
                // There is no previous region before the first one, so the start axes are assumed
                // to match its start direction already.
                if (lastEndDirection != null)
                {
                    // At each joint the axes are carried from the previous region's end tangent to
                    // this region's start tangent, which covers a kink between regions.
                    currentAxes = currentAxes.ParallelAxesTransform(lastEndDirection,
                                                                    curveStartDir);
                }
                // Each step transports the axes from the tangent they currently follow to the next
                // one, so the tangents must be chained in this order: previous end, region start,
                // region end.
                lastEndDirection = curveStartDir;
                // Within a region only its start and end tangents are used, so the axes are moved
                // in a single step across each region.
                currentAxes = currentAxes.ParallelAxesTransform(lastEndDirection,
                                                                curveEndDir);
                lastEndDirection = curveEndDir;
            }
            return currentAxes;
        }

        /// <summary>
        /// This method takes an axes that is coincident to the start of the curve and converts it to match an axes
        /// that is defined by the t-axis is tangent along the curve but all other axes are both tangent to
        /// the curve and perpendicular to other axes. This is important because by definition the t-axis can be moved to match
        /// the current curve or t-axis direction, but the shear strain (r-s axes) should only change as a means to minimize the
        /// errors in deflection calculations and to otherwise minimize the shear strain energy.
        /// </summary>
        /// <param name="startAxes">The axes coincident with the curve at the start position.</param>
        /// <param name="ratio">The ratio along the curve to compute the transformed axes.</param>
        /// <returns>The new shape axes placed so the origin is the same as startAxes but the t axes follow along the curve
        /// the the ratio and the remaining axes are parallel transported along the curve to remain perpendicular
        /// to the t axis at each point.</returns>
        public virtual IsmAxesOrientation3D TransformAxesFromStartToRatio(IsmAxesOrientation3D startAxes, double ratio)
        {
            // The ratio is turned into a distance using the total length: a ratio of 0.25 on a
            // curve 8 long gives a distance of 2.
            return TransformAxesFromStartToLength(startAxes, ratio * Length);
        }

        /// <summary>
        /// This method takes an axes that is coincident to the start of the curve and converts it to match an axes
        /// that is defined by the t-axis is tangent along the curve but all other axes are both tangent to
        /// the curve and perpendicular to other axes. This is important because by definition the t-axis can be moved to match
        /// the current curve or t-axis direction, but the shear strain (r-s axes) should only change as a means to minimize the
        /// errors in deflection calculations and to otherwise minimize the shear strain energy.
        /// </summary>
        /// <param name="startAxes">The axes coincident with the curve at the start position.</param>
        /// <param name="length">The length along the curve to compute the transformed axes.</param>
        /// <returns>The new shape axes placed so the origin is the same as startAxes but the t axes follow along the curve
        /// the the length and the remaining axes are parallel transported along the curve to remain perpendicular
        /// to the t axis at each point.</returns>
        public virtual IsmAxesOrientation3D TransformAxesFromStartToLength(IsmAxesOrientation3D startAxes, double length)
        {
            int regionCount = RegionCount;
            IsmPoint3D lastEndDirection = null;
            IsmAxesOrientation3D currentAxes = startAxes;
            // Running total of the lengths of the regions already passed.
            double lengthToGo = 0;
            for (int i = 0; i < regionCount; i++)
            {
                IsmCurve3D region = Region(i);
                IsmPoint3D curveStartDir = region.StartDirection;
                IsmPoint3D curveEndDir = region.EndDirection;
                double regionLength = region.Length;
                // The first region gets no joint transform, so the supplied axes are taken to
                // follow its start direction.
                if (lastEndDirection != null)
                {
                    currentAxes = currentAxes.ParallelAxesTransform(lastEndDirection,
                                                                    curveStartDir);
                }
                lastEndDirection = curveStartDir;
                // The target lies in this region once the cumulative length reaches it; a length
                // of 0 stops in the first region.
                if ((lengthToGo + regionLength) >= length)
                {
                    // The distance inside the region is clamped to its length so
                    // DirectionAlongLength is never asked for more than the region holds, even
                    // with rounding in the running sum.
                    double distAlongRegion = Math.Min(length - lengthToGo, regionLength);
                    IsmPoint3D tDir = region.DirectionAlongLength(distAlongRegion);
                    // The axes are transported from the region's start tangent straight to the
                    // tangent at the target point, skipping the region's end.
                    return currentAxes.ParallelAxesTransform(lastEndDirection, tDir);
                }
                // The target lies beyond this region, so the axes are carried to its end tangent
                // before moving on.
                currentAxes = currentAxes.ParallelAxesTransform(lastEndDirection,
                                                                curveEndDir);
                lastEndDirection = curveEndDir;
                lengthToGo += regionLength;
            }
            // Reached only when the length is beyond the summed region lengths, or when there are
            // no regions; the axes at the curve's end, or the supplied axes, are returned.
            return currentAxes;
        }

        /// <summary>
        /// This method returns true if the other curve transformed from the start location to the end location
        /// to are the same to the axes provided.
        /// </summary>
        /// <param name="other">The other curve.</param>
        /// <param name="axes">The axes at the start of the current curve.</param>
        /// <param name="rAxisTolerance">The tolerance of the rAxis.</param>
        /// <param name="sAxisTolerance">The tolerance of the sAxis.</param>
        /// <param name="tAxisTolerance">The tolerance of the tAxis.</param>
        /// <returns>True if the curves are equal within the axes orientations transformed along the curves.</returns>
        public virtual bool TransformedAxesToleranceEquals(IsmCurve3D other, IsmAxesOrientation3D axes,
                                                           double rAxisTolerance, double sAxisTolerance,
                                                           double tAxisTolerance)
        {
            int regionCount = RegionCount;
            int otherRegionCount = other.RegionCount;
            if (regionCount != otherRegionCount)
            {
                // Curves with different region counts cannot be compared region by region, so they
                // are unequal without any geometric test.
                return false;
            }
            IsmPoint3D lastEndDirection = null;
            IsmAxesOrientation3D currentAxes = axes;
            for (int i = 0; i < regionCount; i++)
            {
                IsmCurve3D region = Region(i);
                IsmCurve3D otherRegion = other.Region(i);
                IsmPoint3D curveStartDir = region.StartDirection;
                IsmPoint3D curveEndDir = region.EndDirection;
                IsmAxesOrientation3D transformedAxes;
                if (lastEndDirection != null)
                {
                    // The axes are carried across the joint before the comparison, so each region
                    // is compared using axes aligned with its own start.
                    transformedAxes = currentAxes.ParallelAxesTransform(lastEndDirection,
                                                                        curveStartDir);
                }
                else
                {
                    transformedAxes = currentAxes;
                }
                // Each region is compared with its own TransformedAxesToleranceEquals, so a region
                // type must override this method rather than inherit this loop, or the call
                // recurses without end.
                if (!region.TransformedAxesToleranceEquals(otherRegion, transformedAxes, rAxisTolerance, sAxisTolerance,
                                                     tAxisTolerance))
                {
                    // Stops at the first region that differs, so later regions are never built or
                    // compared.
                    return false;
                }
                // The axes at this region's end become the starting point for the next joint.
                IsmAxesOrientation3D newAxes = transformedAxes.ParallelAxesTransform(curveStartDir,
                                                                curveEndDir);
                currentAxes = newAxes;
                // The current curve's tangents drive the transport; the other curve's directions
                // are never used, so both are compared in the same frame.
                lastEndDirection = curveEndDir;
            }
            return true;
        }

        /// <summary>
        /// This method attempts to transform the current curve into an IsmCurve2D defined by the intersection of the
        /// current curve with the supplied plane.
        /// </summary>
        /// <param name="plane">A plane used to flatten the supplied IsmCurve3D object parallel to the plane until it lies
        /// in the plane.</param>
        /// <returns>The new object defined in the plane from the intersection of the current curve with the
        /// supplied plane. This method does no rotation of the axes. If there is a rotation needed then
        /// IsmCurve2D.InLocalCoordinates should be used.</returns>
        public virtual IsmCurve2D FlattenedToPlaneNoThrow(IsmPlane3D plane)
        {
            // The base version only forwards, so it throws whenever FlattenedToPlane throws; a
            // derived class must override it to avoid exceptions.
            return FlattenedToPlane(plane);
        }


        #endregion

        #region Static Methods
        /// <summary>
        /// This method scales a list of IsmCurve3D objects by an amount defined for all coordinates. Each curve will be
        /// scaled as if the supplied factor is its scale factor.
        /// </summary>
        /// <param name="curves">The list of curves to scale.</param>
        /// <param name="factor">The factor by which to scale the curves.</param>
        /// <returns>The new list of curves.</returns>
        public static List<IsmCurve3D> ScaleCurves(IList<IsmCurve3D> curves, double factor)
        {
            // Returns a new list of new curves; the input list and its curves are left as they
            // are. An empty input gives an empty list.
            List<IsmCurve3D> scaledCurves = new List<IsmCurve3D>();
            foreach (IsmCurve3D curve in curves)
            {
                // Each curve is scaled through its own override, so a mixed list keeps each
                // element's type.
                scaledCurves.Add(curve.Scaled(factor));
            }
            return scaledCurves;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// This method returns a new instance of an IIsmCurve3D object that is a copy of the current curve
        /// so any changes made to it do not effect the current curve. In addition the entire curve definition
        /// is moved by the amount specified by the supplied point.
        /// </summary>
        /// <param name="offset">The point defining the offset in the x, y and z directions.</param>
        /// <returns>The new curve that has been offset by the specified amount.</returns>
        public IsmCurve3D Offset(IsmPoint3D offset)
        {
            return Offset_Curve(offset);
        }

        /// <summary>
        /// This method returns a new instance of an IIsmCurve3D object that is a copy of the current curve
        /// so any changes made to it do not effect the current curve. In addition the curve has been
        /// reversed on the new object.
        /// </summary>
        /// <returns>The new reversed curve.</returns>
        public IsmCurve3D Reversed()
        {
            return Reversed_Curve();
        }

        /// <summary>
        /// This method returns a new instance of an IIsmCurve3D object that is a copy of the current curve
        /// so any changes made to it do not effect the current curve. In addition the curve has been
        /// scaled about the origin of the coordinate system used to define the curve. Each
        /// defining control point is now scaled by the value of the scaleFactor parameter.
        /// </summary>
        /// <param name="scaleFactor">The amount to scale the coordinates of the curve by.</param>
        /// <returns>The newly scaled curve.</returns>
        public IsmCurve3D Scaled(double scaleFactor)
        {
            return Scaled_Curve(scaleFactor);
        }

        /// <summary>
        /// This method returns a new instance of an IIsmCurve3D object that has been converted
        /// to be defined in the local coordinate system. This method is the inverse operation
        /// to InGlobalCoordinates.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinate system used to define the object
        /// is moved by the supplied coordinate system.</param>
        /// <returns>The new curve defined in local coordinates.</returns>
        public IsmCurve3D InLocalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates_Curve(coordinateSystem);
        }

        /// <summary>
        /// This method returns a new object that has been computed from the current curve in local
        /// coordinates but by defining it based on the supplied coordinate system. This method is the
        /// inverse operation to InLocalCoordinates.
        /// </summary>
        /// <param name="coordinateSystem">The local coordinates used to define the current curve.</param>
        /// <returns>The new curve defined in local coordinates.</returns>
        public IsmCurve3D InGlobalCoordinates(IsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates_Curve(coordinateSystem);
        }

        /// <summary>
        /// This method indicates if the curve has its end point at a location where all of its coordinates
        /// are positive with respect to the start point. The plane defined by the Z value has priority over
        /// all location coordinates but the Y value has priority over X. If the plane defined by the Z values
        /// separates the start and end of the curve then this method will return true if the end point has a value
        /// of Z greater than the start point.
        /// If the start and end points are in the same Z plane then, method checks the plane defined by the Y axis
        /// and returns true if the end point has a value of Y greater than the start point. If the values of Y are
        /// equal in both the start and end then true is returned if the end point has a positive X value with respect
        /// to the start point.
        /// If all the values are the same then true is returned.
        /// </summary>
        /// <returns>True if the start and end points are such that the end point is all of its coordinates are positive
        /// with respect to the start point.</returns>
        public bool HasStandardLocationStartPoint()
        {
            // The points are ordered by Z first, then Y, then X, each compared within the length
            // tolerance, so the first axis with a real difference decides the result.
            IsmPoint3D locationDiff = EndPoint.Minus(StartPoint);
            // Differences within the length tolerance count as equal, so tiny numerical noise
            // cannot flip the answer.
            if (Math.Abs(locationDiff.Z) > IsmTolerances.LengthTolerance)
            {
                if (locationDiff.Z > 0.0)
                {
                    return true;
                }
                return false;
            }
            if (Math.Abs(locationDiff.Y) > IsmTolerances.LengthTolerance)
            {
                if (locationDiff.Y > 0.0)
                {
                    return true;
                }
                return false;
            }
            if (Math.Abs(locationDiff.X) > IsmTolerances.LengthTolerance)
            {
                if (locationDiff.X > 0.0)
                {
                    return true;
                }
                return false;
            }
            // Start and end coincide, as for a closed curve, so the result is decided by the
            // directions instead. The start direction is compared with the reversed end direction,
            // using the same Z, Y, X order.
            IsmPoint3D endDirection = StartDirection;
            // Negating the end direction makes it point away from the shared point, so both
            // vectors leave the same point and can be compared directly.
            IsmPoint3D startDirection = EndDirection.Times(-1.0);
            if (Math.Abs(endDirection.Z - startDirection.Z) > IsmTolerances.LengthTolerance)
            {
                if (endDirection.Z > startDirection.Z)
                {
                    return true;
                }
                return false;
            }
            if (Math.Abs(endDirection.Y - startDirection.Y) > IsmTolerances.LengthTolerance)
            {
                if (endDirection.Y > startDirection.Y)
                {
                    return true;
                }
                return false;
            }
            if (Math.Abs(endDirection.X - startDirection.X) > IsmTolerances.LengthTolerance)
            {
                if (endDirection.X > startDirection.X)
                {
                    return true;
                }
                return false;
            }
            // Points and directions all equal within tolerance count as standard.
            return true;
        }

        /// <summary>
        /// This method indicates if the curve has its start point at a location that is near a "standard"
        /// position. The definition of "standard" position is a function of the values of the location properties
        /// computed first so those are the most important consideration and the direction properties so these
        /// are the least important.
        /// </summary>
        /// <returns>True if the curve start position is near the set of standard boundary start positions for the curve.</returns>
        public bool HasStandardBoundaryStartPoint()
        {
            // A curve with no control points returns -1 from the index search and so is not
            // standard.
            return StandardBoundaryStartPointIndex() == 0;
        }

        /// <summary>
        /// This method returns the index of the closest control point in the list that is at the standard boundary start
        /// position. The definition of "standard" position is a function of the points defining the curve.
        /// </summary>
        /// <returns>The index of the control point nearest a standard control point.</returns>
        public int StandardBoundaryStartPointIndex()
        {
            int ptCnt = ControlPointCount;
            // An empty curve has no start point, so -1 marks that no index exists.
            if (ptCnt == 0)
            {
                return -1;
            }
            IsmPoint3D pt = ControlPoint(0);
            int index = 0;
            // The search keeps the lowest point by Z, then Y, then X, each within the length
            // tolerance; on a full tie the earliest index is kept because only a strictly smaller
            // value replaces it.
            for (int i = 1; i < ptCnt; i++)
            {
                IsmPoint3D checkPt = ControlPoint(i);
                // A Z difference within tolerance passes the choice to Y, and then to X, so a
                // point lower in Z always wins whatever its Y or X.
                if (Math.Abs(pt.Z - checkPt.Z) > IsmTolerances.LengthTolerance)
                {
                    if (pt.Z > checkPt.Z)
                    {
                        index = i;
                        pt = checkPt;
                    }
                }
                else
                {
                    if (Math.Abs(pt.Y - checkPt.Y) > IsmTolerances.LengthTolerance)
                    {
                        if (pt.Y > checkPt.Y)
                        {
                            index = i;
                            pt = checkPt;
                        }
                    }
                    else
                    {
                        if (Math.Abs(pt.X - checkPt.X) > IsmTolerances.LengthTolerance)
                        {
                            if (pt.X > checkPt.X)
                            {
                                index = i;
                                pt = checkPt;
                            }
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// This method returns true if the axes of the curve aligns to the standard t-axis direction.
        /// </summary>
        /// <returns>True if the t-axis direction is the same as the standard t-axis direction.</returns>
        public bool HasStandardBoundaryDirection()
        {
            // The plane is fitted to the default polyline's points so curved shapes are
            // represented by their sampled shape.
            List<IsmPoint3D> cps = ToDefaultPolyline().ControlPoints();
            IsmPlane3D plane = IsmPlane3D.FitToPoints(cps);
            // No plane can be fitted, for example when the points are colinear, and such a curve
            // counts as standard.
            if (plane == null)
            {
                return true;
            }
            else
            {
                // The direction is standard when the fitted plane's normal has the standard t-axis
                // direction.
                return plane.Normal.HasStandardTAxisDirection();
            }
        }

        /// <summary>
        /// This method computes the ratio along the curve to the closest point to the supplied point
        /// but it forces the ration to be between 0 and 1. If the point is closer to the part of the extended
        /// curve that is not part of the curve then 0 or 1 is returned.
        /// </summary>
        /// <param name="point">The location of a point used to compute the ratio.</param>
        /// <returns>The ratio between 0 and 1 to the point either along the curve or left before the start or
        /// right after the end.</returns>
        public double LimitedRatio(IsmPoint3D point)
        {
            double ratio = Ratio(point);
            // A ratio below 0 is raised to 0 and one above 1 is lowered to 1: a ratio of -0.2
            // gives 0 and 1.3 gives 1.
            ratio = Math.Max(ratio, 0.0);
            ratio = Math.Min(ratio, 1.0);
            return ratio;
        }

        /// <summary>
        /// This method returns true if the bounding box of the curve is contained in the XY plane.
        /// If so then min Z equals 0 and max Z equals zero.
        /// </summary>
        /// <returns>True if the curve is a contained in the XY plane.</returns>
        public bool ContainedInXYPlane()
        {
            // The cast uses the version 5 polyline interface to select the bounding box
            // constructor for the default polyline.
            IsmBoundingBox bb = new IsmBoundingBox((F_5_0.IIsmPolyline3D)ToDefaultPolyline());
            // The test is exact equality with no tolerance, so a Z of even 1e-12 means the curve
            // is not in the XY plane.
            if ((bb.MinPoint.Z == 0.0)
                && (bb.MaxPoint.Z == 0.0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method returns true if the bounding box of the curve is contained in the XZ plane.
        /// If so then min Y equals 0 and max Y equals zero.
        /// </summary>
        /// <returns>True if the curve is a contained in the XZ plane.</returns>
        public bool ContainedInXZPlane()
        {
            IsmBoundingBox bb = new IsmBoundingBox((F_5_0.IIsmPolyline3D)ToDefaultPolyline());
            // Exact equality with no tolerance, as in ContainedInXYPlane.
            if ((bb.MinPoint.Y == 0.0)
                && (bb.MaxPoint.Y == 0.0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method returns true if the bounding box of the curve is contained in the YZ plane.
        /// If so then min X equals 0 and max X equals zero.
        /// </summary>
        /// <returns>True if the curve is a contained in the YZ plane.</returns>
        public bool ContainedInYZPlane()
        {
            IsmBoundingBox bb = new IsmBoundingBox((F_5_0.IIsmPolyline3D)ToDefaultPolyline());
            // Exact equality with no tolerance, as in ContainedInXYPlane.
            if ((bb.MinPoint.X == 0.0)
                && (bb.MaxPoint.X == 0.0))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Validation Helper Methods

        /// <summary>
        /// This method validates that the distance is valid according to the documented range in the IIsmCurve3D class
        /// definition.
        /// </summary>
        /// <param name="distance">The distance to validate. If this value is invalid an exception is thrown.</param>
        protected void ValidatedPointAlongLengthDistance(double distance)
        {
            // The valid range is 0 to Length inclusive; both ends are accepted.
            if (distance < 0.0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("distance", "The distance along the curve cannot be less than zero.");
            }
            // Length is read at the time of the check, so this uses whatever Length the derived
            // class currently reports.
            if (distance > Length)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("distance", "The distance along the curve cannot be greater than the Length.");
            }
        }

        /// <summary>
        /// This method validates that the index is valid for the number of control points in the curve.
        /// </summary>
        /// <param name="index">The index to validate.</param>
        protected void ValidateControlPointIndex(int index)
        {
            if (index < 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The control point index cannot be less than zero.");
            }
            // Valid indices run from 0 to ControlPointCount - 1; on a curve with no control points
            // every index is rejected.
            if (index >= ControlPointCount)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The control point index cannot be greater than or equal to the number of control points.");
            }
        }

        /// <summary>
        /// This method validates that the index is valid for the number of regions in the curve.
        /// </summary>
        /// <param name="index">The index to validates.</param>
        protected void ValidateRegionIndex(int index)
        {
            if (index < 0)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The region index cannot be less than zero.");
            }
            // Valid indices run from 0 to RegionCount - 1; with the default RegionCount a curve
            // with 1 control point has no region and every index is rejected.
            if (index >= RegionCount)
            {
                IsmExceptionHelper.ThrowArgumentInvalid("index", "The region index cannot be greater than or equal to the number of regions.");
            }
        }
        #endregion

        #region Explicit Implementation of IIsmCurve3D
        /// <summary>
        /// The version 3 interface forwards to the members above; arguments are converted with
        /// SC.Cast before use, and results are returned as the interface types.
        /// </summary>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmCurve3D.ClosestPoint
            (Bentley.Structural.Ism.Api_3_0.IIsmPoint3D point)
        {
            return ClosestPoint(SC.Cast(point));
        }
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmCurve3D.ControlPoint(int index)
        {
            return ControlPoint(index);
        }
        int Bentley.Structural.Ism.Api_3_0.IIsmCurve3D.ControlPointCount
        {
            get { return ControlPointCount; }
        }
        IList<Bentley.Structural.Ism.Api_3_0.IIsmPoint3D> Bentley.Structural.Ism.Api_3_0.IIsmCurve3D.ControlPoints()
        {
            // The list is converted into a list of version 3 point interfaces before it is
            // returned.
            return SC.Cast3(ControlPoints());
        }
        F_3_0.IsmCurve3DType F_3_0.IIsmCurve3D.CurveType
        {
            // The curve type is kept as a version 5 enumeration and converted to the version 3
            // enumeration here.
            get { return SC.Cast3(this.CurveType); }
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.DirectionAlongLength(double distance)
        {
            return DirectionAlongLength(distance);
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.DirectionAlongRatio(double ratio)
        {
            return DirectionAlongRatio(ratio);
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.EndDirection
        {
            get { return EndDirection; }
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.EndPoint
        {
            get { return EndPoint; }
        }
        bool F_3_0.IIsmCurve3D.Equals(Bentley.Structural.Ism.Api_3_0.IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
        {
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }
        bool F_3_0.IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return IsClosed(proportionalTolerance, absoluteTolerance);
        }
        bool F_3_0.IIsmCurve3D.HasStandardBoundaryStartPoint()
        {
            return HasStandardBoundaryStartPoint();
        }
        bool F_3_0.IIsmCurve3D.HasStandardBoundaryDirection()
        {
            return HasStandardBoundaryDirection();
        }
        bool F_3_0.IIsmCurve3D.HasStandardLocationStartPoint()
        {
            return HasStandardLocationStartPoint();
        }
        F_3_0.IIsmCurve3D F_3_0.IIsmCurve3D.InLocalCoordinates(F_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }
        F_3_0.IIsmCurve3D F_3_0.IIsmCurve3D.InGlobalCoordinates(F_3_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }
        bool F_3_0.IIsmCurve3D.IsPlanar(double tolerance)
        {
            return IsPlanar(tolerance);
        }
        bool F_3_0.IIsmCurve3D.IsRegionLinear(int index)
        {
            return IsRegionLinear(index);
        }
        double F_3_0.IIsmCurve3D.LimitedRatio(F_3_0.IIsmPoint3D point)
        {
            return LimitedRatio(SC.Cast(point));
        }
        double F_3_0.IIsmCurve3D.Length
        {
            get { return Length; }
        }
        F_3_0.IIsmCurve3D F_3_0.IIsmCurve3D.Offset(F_3_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.PointAlongLength(double distance)
        {
            return PointAlongLength(distance);
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.PointAlongRatio(double ratio)
        {
            return PointAlongRatio(ratio);
        }
        double F_3_0.IIsmCurve3D.Ratio(F_3_0.IIsmPoint3D point)
        {
            return Ratio(SC.Cast(point));
        }
        int F_3_0.IIsmCurve3D.RegionCount
        {
            get { return RegionCount; }
        }
        F_3_0.IIsmCurve3D F_3_0.IIsmCurve3D.Reversed()
        {
            return Reversed();
        }
        F_3_0.IIsmCurve3D F_3_0.IIsmCurve3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }
        int F_3_0.IIsmCurve3D.StandardBoundaryStartPointIndex()
        {
            return StandardBoundaryStartPointIndex();
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.StartDirection
        {
            get { return StartDirection; }
        }
        F_3_0.IIsmPoint3D F_3_0.IIsmCurve3D.StartPoint
        {
            get { return StartPoint; }
        }
        F_3_0.IIsmPolyline3D F_3_0.IIsmCurve3D.ToControlPointPolyline()
        {
            return ToControlPointPolyline();
        }
        F_3_0.IIsmPolyline3D F_3_0.IIsmCurve3D.ToDefaultPolyline()
        {
            return ToDefaultPolyline();
        }
        F_3_0.IIsmPolyline3D F_3_0.IIsmCurve3D.ToPolyline(double maxError)
        {
            return ToPolyline(maxError);
        }
        #endregion
        #region Explicit Implementation of IIsmCurve3D
        /// <summary>
        /// Same forwarding as for version 3, but with version 4 types.
        /// </summary>
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCurve3D.ClosestPoint
            (Bentley.Structural.Ism.Api_4_0.IIsmPoint3D point)
        {
            return ClosestPoint(SC.Cast(point));
        }
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmCurve3D.ControlPoint(int index)
        {
            return ControlPoint(index);
        }
        int Bentley.Structural.Ism.Api_4_0.IIsmCurve3D.ControlPointCount
        {
            get { return ControlPointCount; }
        }
        IList<Bentley.Structural.Ism.Api_4_0.IIsmPoint3D> Bentley.Structural.Ism.Api_4_0.IIsmCurve3D.ControlPoints()
        {
            // The list is converted into a list of version 4 point interfaces before it is
            // returned.
            return SC.Cast4(ControlPoints());
        }
        F_4_0.IsmCurve3DType F_4_0.IIsmCurve3D.CurveType
        {
            // The version 5 curve type is converted to the version 4 enumeration.
            get { return SC.Cast4(this.CurveType); }
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.DirectionAlongLength(double distance)
        {
            return DirectionAlongLength(distance);
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.DirectionAlongRatio(double ratio)
        {
            return DirectionAlongRatio(ratio);
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.EndDirection
        {
            get { return EndDirection; }
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.EndPoint
        {
            get { return EndPoint; }
        }
        bool F_4_0.IIsmCurve3D.Equals(Bentley.Structural.Ism.Api_4_0.IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
        {
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }
        bool F_4_0.IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return IsClosed(proportionalTolerance, absoluteTolerance);
        }
        bool F_4_0.IIsmCurve3D.HasStandardBoundaryStartPoint()
        {
            return HasStandardBoundaryStartPoint();
        }
        bool F_4_0.IIsmCurve3D.HasStandardBoundaryDirection()
        {
            return HasStandardBoundaryDirection();
        }
        bool F_4_0.IIsmCurve3D.HasStandardLocationStartPoint()
        {
            return HasStandardLocationStartPoint();
        }
        F_4_0.IIsmCurve3D F_4_0.IIsmCurve3D.InLocalCoordinates(F_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }
        F_4_0.IIsmCurve3D F_4_0.IIsmCurve3D.InGlobalCoordinates(F_4_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }
        bool F_4_0.IIsmCurve3D.IsPlanar(double tolerance)
        {
            return IsPlanar(tolerance);
        }
        bool F_4_0.IIsmCurve3D.IsRegionLinear(int index)
        {
            return IsRegionLinear(index);
        }
        double F_4_0.IIsmCurve3D.LimitedRatio(F_4_0.IIsmPoint3D point)
        {
            return LimitedRatio(SC.Cast(point));
        }
        double F_4_0.IIsmCurve3D.Length
        {
            get { return Length; }
        }
        F_4_0.IIsmCurve3D F_4_0.IIsmCurve3D.Offset(F_4_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.PointAlongLength(double distance)
        {
            return PointAlongLength(distance);
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.PointAlongRatio(double ratio)
        {
            return PointAlongRatio(ratio);
        }
        double F_4_0.IIsmCurve3D.Ratio(F_4_0.IIsmPoint3D point)
        {
            return Ratio(SC.Cast(point));
        }
        int F_4_0.IIsmCurve3D.RegionCount
        {
            get { return RegionCount; }
        }
        F_4_0.IIsmCurve3D F_4_0.IIsmCurve3D.Reversed()
        {
            return Reversed();
        }
        F_4_0.IIsmCurve3D F_4_0.IIsmCurve3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }
        int F_4_0.IIsmCurve3D.StandardBoundaryStartPointIndex()
        {
            return StandardBoundaryStartPointIndex();
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.StartDirection
        {
            get { return StartDirection; }
        }
        F_4_0.IIsmPoint3D F_4_0.IIsmCurve3D.StartPoint
        {
            get { return StartPoint; }
        }
        F_4_0.IIsmPolyline3D F_4_0.IIsmCurve3D.ToControlPointPolyline()
        {
            return ToControlPointPolyline();
        }
        F_4_0.IIsmPolyline3D F_4_0.IIsmCurve3D.ToDefaultPolyline()
        {
            return ToDefaultPolyline();
        }
        F_4_0.IIsmPolyline3D F_4_0.IIsmCurve3D.ToPolyline(double maxError)
        {
            return ToPolyline(maxError);
        }
        #endregion
        #region Explicit Implementation of IIsmCurve3D
        /// <summary>
        /// Same forwarding for version 5; the shared members already use version 5 types, yet
        /// arguments still go through SC.Cast.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCurve3D.ClosestPoint
            (Bentley.Structural.Ism.Api_5_0.IIsmPoint3D point)
        {
            return ClosestPoint(SC.Cast(point));
        }
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmCurve3D.ControlPoint(int index)
        {
            return ControlPoint(index);
        }
        int Bentley.Structural.Ism.Api_5_0.IIsmCurve3D.ControlPointCount
        {
            get { return ControlPointCount; }
        }
        IList<Bentley.Structural.Ism.Api_5_0.IIsmPoint3D> Bentley.Structural.Ism.Api_5_0.IIsmCurve3D.ControlPoints()
        {
            // The list is converted into a list of version 5 point interfaces before it is
            // returned.
            return SC.Cast5(ControlPoints());
        }
        F_5_0.IsmCurve3DType F_5_0.IIsmCurve3D.CurveType
        {
            // The curve type goes through SC.Cast5 even though it is already the version 5
            // enumeration.
            get { return SC.Cast5(this.CurveType); }
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.DirectionAlongLength(double distance)
        {
            return DirectionAlongLength(distance);
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.DirectionAlongRatio(double ratio)
        {
            return DirectionAlongRatio(ratio);
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.EndDirection
        {
            get { return EndDirection; }
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.EndPoint
        {
            get { return EndPoint; }
        }
        bool F_5_0.IIsmCurve3D.Equals(Bentley.Structural.Ism.Api_5_0.IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
        {
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }
        bool F_5_0.IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return IsClosed(proportionalTolerance, absoluteTolerance);
        }
        bool F_5_0.IIsmCurve3D.HasStandardBoundaryStartPoint()
        {
            return HasStandardBoundaryStartPoint();
        }
        bool F_5_0.IIsmCurve3D.HasStandardBoundaryDirection()
        {
            return HasStandardBoundaryDirection();
        }
        bool F_5_0.IIsmCurve3D.HasStandardLocationStartPoint()
        {
            return HasStandardLocationStartPoint();
        }
        F_5_0.IIsmCurve3D F_5_0.IIsmCurve3D.InLocalCoordinates(F_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InLocalCoordinates(SC.Cast(coordinateSystem));
        }
        F_5_0.IIsmCurve3D F_5_0.IIsmCurve3D.InGlobalCoordinates(F_5_0.IIsmCoordinateSystem3D coordinateSystem)
        {
            return InGlobalCoordinates(SC.Cast(coordinateSystem));
        }
        bool F_5_0.IIsmCurve3D.IsPlanar(double tolerance)
        {
            return IsPlanar(tolerance);
        }
        bool F_5_0.IIsmCurve3D.IsRegionLinear(int index)
        {
            return IsRegionLinear(index);
        }
        double F_5_0.IIsmCurve3D.LimitedRatio(F_5_0.IIsmPoint3D point)
        {
            return LimitedRatio(SC.Cast(point));
        }
        double F_5_0.IIsmCurve3D.Length
        {
            get { return Length; }
        }
        F_5_0.IIsmCurve3D F_5_0.IIsmCurve3D.Offset(F_5_0.IIsmPoint3D distance)
        {
            return Offset(SC.Cast(distance));
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.PointAlongLength(double distance)
        {
            return PointAlongLength(distance);
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.PointAlongRatio(double ratio)
        {
            return PointAlongRatio(ratio);
        }
        double F_5_0.IIsmCurve3D.Ratio(F_5_0.IIsmPoint3D point)
        {
            return Ratio(SC.Cast(point));
        }
        int F_5_0.IIsmCurve3D.RegionCount
        {
            get { return RegionCount; }
        }
        F_5_0.IIsmCurve3D F_5_0.IIsmCurve3D.Reversed()
        {
            return Reversed();
        }
        F_5_0.IIsmCurve3D F_5_0.IIsmCurve3D.Scaled(double scaleFactor)
        {
            return Scaled(scaleFactor);
        }
        int F_5_0.IIsmCurve3D.StandardBoundaryStartPointIndex()
        {
            return StandardBoundaryStartPointIndex();
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.StartDirection
        {
            get { return StartDirection; }
        }
        F_5_0.IIsmPoint3D F_5_0.IIsmCurve3D.StartPoint
        {
            get { return StartPoint; }
        }
        F_5_0.IIsmPolyline3D F_5_0.IIsmCurve3D.ToControlPointPolyline()
        {
            return ToControlPointPolyline();
        }
        F_5_0.IIsmPolyline3D F_5_0.IIsmCurve3D.ToDefaultPolyline()
        {
            return ToDefaultPolyline();
        }
        F_5_0.IIsmPolyline3D F_5_0.IIsmCurve3D.ToPolyline(double maxError)
        {
            return ToPolyline(maxError);
        }
        #endregion

    }
}
