using System;
using System.Collections.Generic;
using System.Linq;
using Api3 = Bentley.Structural.Ism.Api_3_0;
using Api4 = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A rebar that must be laid out at either a skew or perpendicular angle relative to its layout path
    /// </summary>
    /// <remarks>
    /// <para>
    /// A perpendicular rebar has several handles that to specify its 3D layout which can be complex.
    /// The first handle is the layout path used to specify its location, overall length, and the spacing between its individual bars. A
    /// rebar may be straight, curved, or a general 3D shape. A straight rebar usually start are the positive z, positive y, positive x point on its centerline.
    /// A curved rebar usually starts at the positive z, positive y, positive x point on its edge.
    /// </para>
    /// <para>
    /// The next three handles are SAxis (in the direction of the s-axis), TAxis (in the direction of the t-axis),
    /// and SAxis cross TAxis (in the direction of the r-axis). These three axes define the 3D orientation for the
    /// cross-section of the rebar. For each bar, the global point at the location of the centroid of the cross section (ignoring hooks) is called the bar's
    /// centroid location. For each bar, a three dimensional axes orientation whose r, s, and t directions match those of the handles is called the bar's local axes.
    /// See <see cref="BarShape"/> and <see cref="Api5.IIsmRebarHookAxes"/> for more information about a bar's local axes.
    /// </para>
    /// </remarks>
    public abstract class IsmPerpendicularRebar:
        IsmRebar,
        Api3.IIsmPerpendicularRebar,
        Api4.IIsmPerpendicularRebar,
        Api5.IIsmPerpendicularRebar
    {
        /// <summary>
        /// Adds ECProperties and ECValidators to the propertyHolderInfo
        /// </summary>
        /// <param name="info">The IsmPropertyHolderInfo to add definitions to</param>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // The base rebar properties and validators are registered before the ones specific to
            // this class.
            IsmRebar.InitializePropertyHolderInfo(info);
            // Editable properties have public setters. SAxis and TAxis are Readable and are
            // written only through ForceSetProperty, in SetSAxisTAxis, the flip methods and the
            // shadow copy.
            info.AddEcGeometryProperty("LayoutPath", Api.V2, Api.V5, typeof(IsmCurve3D), PropertyGeometryType.Curve3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
            info.AddEcGeometryProperty("SAxis", Api.V2, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Readable, null);
            info.AddEcGeometryProperty("TAxis", Api.V2, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Readable, null);
            info.AddEcDoubleProperty("EndHookDirection", Api.V2, Api.V5, PropertyEditability.Editable, "PA");
            info.AddEcDoubleProperty("StartHookDirection", Api.V2, Api.V5, PropertyEditability.Editable, "PA");
            info.AddEcDoubleProperty("Spacing", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            // The Auto properties exist only in API version 5, matching the Api5-only members at
            // the end of the class.
            info.AddEcIntProperty("AutoBarCount", Api.V5, Api.V5, PropertyEditability.Readable);
            info.AddEcDoubleProperty("AutoLayoutLength", Api.V5, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("AutoDetailedLength", Api.V5, Api.V5, PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("AutoGroupBarWeight", Api.V5, Api.V5, PropertyEditability.Readable, "M");
            // The path must have positive length, and both hook directions must be standard
            // angles; these validators run on top of the checks in StandardsCheck.
            info.AddValidator("LayoutPath", IsmPropertyValidators.ValidatePositiveLengthCurve3D);
            info.AddValidator("EndHookDirection", IsmPropertyValidators.ValidateStandardAngle);
            info.AddValidator("StartHookDirection", IsmPropertyValidators.ValidateStandardAngle);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ecInstance"></param>
        /// <param name="ismModel"></param>
        public IsmPerpendicularRebar(IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) { }

        /// <summary>
        /// Adjusts the derived-class representation after the SAxis (and therefore the r-axis) has been inverted
        /// </summary>
        protected abstract void InternalAdjustForFlippedRAxisSAxis();

        /// <summary>
        /// Copies shape dimensions from the shadow object to this object when they match within the given tolerances
        /// </summary>
        /// <param name="lengthTolerance">The acceptable length difference, in API units.</param>
        /// <param name="angleTolerance">The acceptable angle difference, in API units.</param>
        /// <returns>True if shape dimensions were copied.</returns>
        public abstract bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance);

        /// <summary>
        /// Builds the global representation of the bar's shape
        /// </summary>
        /// <returns></returns>
        protected abstract IsmCurve3D GetBarShape();

        /// <summary>
        /// Copies all shadowable properties from this object's shadow object to this object
        /// </summary>
        /// <remarks>
        /// This uses the base class implementation of <see cref="IsmObject.CopyAllShadowProperties"/> but
        /// ensures that SAxis and TAxis are forcibly copied (even if they are not publicly settable when
        /// they are unit vectors, which requires use of <see cref="IsmObject.ForceCopyShadowProperties"/>
        /// </remarks>
        public override bool CopyAllShadowProperties()
        {
            var shadow = ShadowObject();
            // With no shadow, nothing is copied and false is returned.
            if (shadow == null)
                return false;

            var properties = new List<string>();
            properties.Add("SAxis");
            properties.Add("TAxis");
            // SAxis and TAxis are Readable, so the base copy cannot set them, and they are
            // force-copied here instead. Nothing is force-copied when the shadow defines neither
            // of them.
            if (shadow.IsAnyPropertyDefined(properties))
                ForceCopyShadowProperties(properties);

            // The base copy runs after the axes are already in place.
            return base.CopyAllShadowProperties();
        }

        /// <summary>
        /// Runs property validators and some standards checks for IsmPerpendicularRebar properties
        /// </summary>
        /// <remarks>
        /// See <see cref="IsmObject.StandardsCheck"/> for general information
        /// <para>
        /// Checks include:
        /// <list type="bullet">
        /// <item>EndHookDirection is required</item>
        /// <item>StartHookDirection is required</item>
        /// <item>Spacing is required</item>
        /// <item>Spacing is in the range of 25 millimeters to 2000 millimeters</item>
        /// <item>LayoutPath is required</item>
        /// <item>LayoutPath has a standard start point (warning only)</item>
        /// <item>LayoutPath is a line segment (warning only)</item>
        /// <item>SAxis is required</item>
        /// <item>SAxis is a unit vector (warning only)</item>
        /// <item>TAxis is required</item>
        /// <item>TAxis is a unit vector (warning only)</item>
        /// <item>SAxis and TAxis are perpendicular (warning only)</item>
        /// <item>SAxis and LayoutPath are not parallel (warning only)</item>
        /// <item>TAxis and LayoutPath are not parallel (warning only)</item>
        /// <item>The r-axis (which is defined as SAxis cross TAxis) has a positive dot product with LayoutPath's starting direction (an error is reported otherwise)</item>
        /// </list>
        /// </para>
        /// </remarks>
        /// <param name="checkResults"></param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            // The spacing limits are written in millimetres and converted, so the range check
            // compares in API units whatever unit the model uses. For example, the limits become
            // 25 and 2000 times this factor.
            double millimeter = IsmUnitConverter.MillimetersToApi(1.0);

            // Check for valid hooks
            if (IsmRebar.HookNeedsDirection(this.EndHook))
                checkResults.CheckNonNull("EndHookDirection.Required", this, this.EndHookDirection, "EndHookDirection must be set for current EndHook type");
            // A hook direction is required only for hook types for which HookNeedsDirection is
            // true; for other hook types it may stay null.
            if (IsmRebar.HookNeedsDirection(this.StartHook))
                checkResults.CheckNonNull("StartHookDirection.Required", this, this.StartHookDirection, "StartHookDirection must be set for current StartHook type");

            // Check for valid layout
            checkResults.CheckNonNull("Spacing.Required", this, this.Spacing, "Spacing must be set.");
            checkResults.CheckRange("Spacing.Range", this, this.Spacing, 25.0 * millimeter, 2000 * millimeter, "Spacing is outside of expected range (warning only)");
            checkResults.CheckNonNull("LayoutPath.Required", this, LayoutPath, "LayoutPath must be set.");
            checkResults.CheckLocationStartPoint("LayoutPath.StartPoint", this, this.LayoutPath, "LayoutPath should be in increasing z, increasing y, increasing x order.");
            // A path that is not a line segment is reported through AddError, but its message
            // marks it as warning only, like the other warning-only checks.
            if (this.LayoutPath != null && !(this.LayoutPath is IsmLineSegment3D))
                checkResults.AddError("LayoutPath.LineSegment", this, "Graphics are not currently provided for LayoutPaths that are not line segments (warning only)");

            // Check axes
            checkResults.CheckNonNull("SAxis.Required", this, this.SAxis, "SAxis must be set.");
            checkResults.CheckUnitVector("SAxis.UnitVector", this, this.SAxis, "SAxis should be unit vector.");
            checkResults.CheckNonNull("TAxis.Required", this, this.TAxis, "TAxis must be set.");
            checkResults.CheckUnitVector("TAxis.UnitVector", this, this.TAxis, "TAxis should be unit vector.");
            checkResults.CheckPerpendicularUnitVectors("SAxis.TAxis.Perpendicular", this, this.SAxis, this.TAxis, "SAxis and TAxis should be perpendicular");
            checkResults.CheckNotParallel("LayoutPath.SAxis.NotParallel", this, this.LayoutPath, this.SAxis, "LayoutPath.StartDirection and SAxis should not be parallel");
            checkResults.CheckNotParallel("LayoutPath.TAxis.NotParallel", this, this.LayoutPath, this.TAxis, "LayoutPath.StartDirection and TAxis should not be parallel");
            // The r-axis test needs all three values. Any missing one has already been reported by
            // the checks above.
            if (this.SAxis != null && this.TAxis != null && this.LayoutPath != null)
            {
                var rAxis = this.SAxis.CrossProduct(this.TAxis);
                var layoutPathD1 = this.LayoutPath.StartDirection;
                var dotProduct = rAxis.DotProduct(layoutPathD1);
                // Zero counts as a failure as well, so an r-axis perpendicular to the start
                // direction is reported.
                if (dotProduct <= 0.0)
                    checkResults.AddError("RAxisOppositeLayoutPath", this, "The r-axis calculated from SAxis and TAxis should have a positive dot product with the LayoutPath start direction");
            }
        }

        /// <summary>
        /// Flips the start and end of the bar for internal use, which requires swapping the start and end hook directions
        /// </summary>
        protected override void FlipBarStartAndEnd()
        {
            base.FlipBarStartAndEnd();
            // The base call exchanges the bar's start and end. Swapping the directions here keeps
            // each hook direction attached to the hook that moved with that end.
            var endHook = this.EndHookDirection;
            this.EndHookDirection = this.StartHookDirection;
            this.StartHookDirection = endHook;
        }

        /// <summary>
        /// Returns the axes orientation built from SAxis cross TAxis and SAxis, or null if the axes are missing or not perpendicular
        /// </summary>
        /// <returns></returns>
        IsmAxesOrientation3D GetAxes()
        {
            var s = this.SAxis;
            var t = this.TAxis;
            // Missing or non-perpendicular axes give null. This makes the hook global axes null
            // and makes CopyShadowLayoutPath return false.
            if (s == null || t == null || !s.IsPerpendicular(t, IsmTolerances.LooseVectorTolerance))
                return null;
            s = s.UnitVector();
            t = t.UnitVector();
            // s and t are only required to be perpendicular within LooseVectorTolerance, so their
            // cross product can be slightly shorter than one and has to be normalised again. For
            // unit vectors 89.9 degrees apart, its length is sin(89.9°), about 0.9999985.
            var r = s.CrossProduct(t).UnitVector();
            // The orientation is built from r and s only; TAxis is not passed in.
            return new IsmAxesOrientation3D(r, s);
        }

        /// <summary>
        /// Negate the hook directions for internal use
        /// </summary>
        protected void NegateHookDirections()
        {
            var startHookDirection = this.StartHookDirection;
            // A missing direction stays null; only directions that are set get negated.
            if (startHookDirection.HasValue)
            {
                // The negation is done on the internal angle and then normalised, so the stored
                // API value is brought back into the range NormalizeAngle uses rather than stored
                // as a raw negated value.
                var internalStart = IsmUnitConverter.ApiToInternalAngle((Double)startHookDirection);
                var flippedStart = IsmMath.NormalizeAngle(-internalStart);
                this.StartHookDirection = IsmUnitConverter.InternalAngleToApi(flippedStart);
            }
            var endHookDirection = this.EndHookDirection;
            if (endHookDirection.HasValue)
            {
                var internalEnd = IsmUnitConverter.ApiToInternalAngle((Double)endHookDirection);
                var flippedEnd = IsmMath.NormalizeAngle(-internalEnd);
                this.EndHookDirection = IsmUnitConverter.InternalAngleToApi(flippedEnd);
            }
        }

        /// <summary>
        /// (Not for API clients) Alters representation of the bar so that layout path begins in increasing z, increasing y, and increasing x order, SAxis is an outward pointing vector perpendicular to the layout path, and TAxis is an inward pointing vector perpendicular to the layout path and with a positive dot product with SAxis cross TAxis.
        /// </summary>
        public void PutInStandardForm()
        {
            var layoutPath = this.LayoutPath;
            if (layoutPath != null)
            {
                var s = this.SAxis;
                var t = this.TAxis;
                if (s != null && t != null)
                {
                    var r = s.CrossProduct(t);
                    var startDirection = layoutPath.StartDirection;
                    var dotProduct = r.DotProduct(startDirection);
                    // Negating SAxis negates the r-axis, because r is SAxis cross TAxis, so this
                    // turns a negative dot product with the start direction into a positive one. A
                    // dot product of exactly zero is left alone here, while StandardsCheck reports
                    // zero as well as negative values.
                    if (dotProduct < 0.0)
                        this.FlipSAxis();
                }
                // This runs after the SAxis step because FlipLayoutPath also negates SAxis when it
                // reverses the path. For a straight path, reversing flips the start direction and
                // negating SAxis flips r, so the positive dot product from the step above
                // survives. A path that already starts at the standard point is not touched.
                if (!layoutPath.HasStandardLocationStartPoint())
                    this.FlipLayoutPath();
            }
        }

        /// <summary>
        /// Flips the LayoutPath in place by reversing the LayoutPath and negating the SAxis, keeping the BarShape in the same place
        /// </summary>
        /// <remarks>
        /// After flipping LayoutPath, the start and end of the BarShape may be interchanged, however the BarShape should not otherwise change in global space.
        /// </remarks>
        /// <returns>True if the LayoutPath or SAxis property was altered.</returns>
        public bool FlipLayoutPath()
        {
            var layoutPath = this.LayoutPath;
            if (layoutPath == null)
                return false;
            layoutPath = layoutPath.Reversed();
            this.LayoutPath = layoutPath;
            var s = this.SAxis;
            if (s != null)
                this.ForceSetProperty("SAxis", s.Times(-1.0));
            // This runs even when SAxis is null. The method returns true for any non-null path,
            // whether or not SAxis was changed.
            InternalAdjustForFlippedRAxisSAxis();
            return true;
        }

        /// <summary>
        /// Inverts the direction of SAxis but keeps BarShape in the same place.
        /// </summary>
        /// <remarks>
        /// This implementation negates <see cref="Api5.IIsmPerpendicularRebar.SAxis"/> and then performs the
        /// derived-class-implementable operation <see cref="InternalAdjustForFlippedRAxisSAxis"/>
        /// </remarks>
        /// <returns>True if SAxis was altered</returns>
        public bool FlipSAxis()
        {
            var s = this.SAxis;
            if (s == null)
                return false;
            // Negating SAxis on its own flips the sign of r against the layout start direction.
            // InternalAdjustForFlippedRAxisSAxis must then update the derived representation so
            // that BarShape stays in the same place in global space.
            this.ForceSetProperty("SAxis", s.Times(-1.0));
            InternalAdjustForFlippedRAxisSAxis();
            return true;
        }

        /// <summary>
        /// Returns a property which is a standard or adjusted spacing that divides LayoutPath length in
        /// <see cref="Api5.IIsmPerpendicularRebar.SpaceCount"/>
        /// equal parts
        /// </summary>
        public Double? ActualSpacing
        {
            get
            {
                var spacing = this.Spacing;
                var layoutPath = this.LayoutPath;
                // Null is returned when either input is missing; otherwise the path length and
                // requested spacing decide the effective spacing.
                if (!spacing.HasValue || layoutPath == null)
                    return null;
                return IsmRebarGeometryBuilder.EffectiveSpacing(layoutPath.Length, (Double)spacing);
            }
        }

        /// <summary>
        /// Returns a property which is the number of spaces along <see cref="Api5.IIsmPerpendicularRebar.LayoutPath"/> at
        /// the standard or adjusted <see cref="Api5.IIsmPerpendicularRebar.ActualSpacing"/>
        /// </summary>
        public Int32? SpaceCount
        {
            get
            {
                var layoutPath = this.LayoutPath;
                if (layoutPath == null)
                    return null;
                var spacingValue = this.Spacing;
                // A missing spacing is mapped to -1 so that it falls into the same rejection as
                // zero or negative spacing. As a result, EffectiveSpaceCount only ever receives a
                // positive spacing.
                double spacing = spacingValue.HasValue ? (Double)spacingValue : -1.0;
                if (spacing <= 0.0)
                    return null;
                return IsmRebarGeometryBuilder.EffectiveSpaceCount(layoutPath.Length, spacing);
            }
        }

        /// <summary>
        /// (Not for API clients) The global polyline representation of the bar's shape
        /// </summary>
        /// <remarks>
        /// <para>
        /// Hooks that continue in the same plane as the bar's end (like 180 degree hooks and 1-sided hooks) will have points after the end of the
        /// layout path. However, hooks that are perpendicular to the shape's plane only modify the shape near
        /// the start or end of the shape.
        /// </para>
        /// <para>
        /// The end of a hook's terminal perpendicular component is the end of the bar. The (possibly offset)
        /// beginning of the original layout path (layout path adjusted for side cover) is the start of the bar.
        /// </para>
        /// </remarks>
        public IsmCurve3D BarShape
        {
            get
            {
                return this.GetBarShape();
            }
        }

        /// <summary>
        /// Copies relevant 3D shape properties from a shadow object to this object
        /// </summary>
        /// <remarks>
        /// This does not change SAxis or TAxis directions unless flips were needed.
        /// </remarks>
        /// <param name="rTolerance">The acceptable length difference step for r direction vertices to be considered the same, in API units.</param>
        /// <param name="sTolerance">The acceptable length difference step for s direction vertices to be considered the same, in API units.</param>
        /// <param name="tTolerance">The acceptable length difference step for t direction vertices to be considered the same, in API units.</param>
        /// <returns>True if the shadow LayoutPath was copied.</returns>
        public bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
        {
            // The cast gives null both when there is no shadow and when the shadow is not a
            // perpendicular rebar. Either case returns false without changing anything.
            var shadow = this.Model.FindShadowObject(this.Id) as IsmPerpendicularRebar;

            if (shadow == null)
                return false;
            var axes = this.GetAxes();
            var curve1 = this.LayoutPath;
            var curve2 = shadow.LayoutPath;
            // A bar without usable axes never takes its shadow's path, even when the two paths are
            // identical.
            if (axes == null || curve1 == null || curve2 == null)
                return false;
            // The comparison is made in this rebar's own r, s and t axes, so each tolerance
            // applies along one local direction, whatever the bar's global position.
            if (curve1.TransformedAxesToleranceEquals(curve2, axes, rTolerance, sTolerance, tTolerance))
            {
                // Only the path is copied; SAxis and TAxis keep their current values.
                this.LayoutPath = curve2;

                return true;
            }
            return false;
        }

        // ============================================================
        // Public Properties and NOT for API clients
        // ============================================================
        #region Public properties

        /// <summary>
        /// (Not for API clients) The angle to the final hook portion of the rebar at the end of the layout path
        /// </summary>
        /// <remarks>
        /// See <see cref="EndHook"/>
        /// </remarks>
        public Double? EndHookDirection
        {
            get
            {
                return (Double?)this.GetProperty("EndHookDirection");
            }
            set
            {
                this.SetProperty("EndHookDirection", value);
            }
        }

        IsmRebarHookAxes EndHookGlobalAxes
        {
            get
            {
                // Global hook axes need both the bar's local axes orientation and the hook axes
                // within it. If either is missing, the result is null.
                var globalAxes = this.GetAxes();
                if (globalAxes == null)
                    return null;

                var localAxes = this.EndHookLocalAxes;
                if (localAxes == null)
                    return null;

                return localAxes.ToGlobalAxes(globalAxes);
            }
        }

        IsmRebarHookAxes EndHookLocalAxes
        {
            get
            {
                // BarShape calls GetBarShape on every read, so each read of the hook axes rebuilds
                // the shape.
                var endHook = this.BarShape;
                if (endHook == null)
                    return null;

                return IsmRebarGeometryBuilder.PerpendicularRebarEndHookAxes(endHook);
            }
        }

        /// <summary>
        /// (Not for API clients) Returns true if each vector from the layout path (adjusted for side cover) start to end has a perpendicular dot product with
        /// the SAxis and TAxis handles.
        /// </summary>
        /// <returns></returns>
        public bool HasPerpendicularLayout()
        {
            var layoutPath = this.LayoutPath;
            var s = this.SAxis;
            var t = this.TAxis;
            if (layoutPath == null || s == null || t == null)
                return false;

            var direction = layoutPath.StartDirection;
            var vectorTolerance = IsmTolerances.LooseVectorTolerance;
            // Only the direction at the start of the path is tested, not each segment of a curved
            // path.
            return direction.IsPerpendicular(s, vectorTolerance)
                && direction.IsPerpendicular(t, vectorTolerance);
        }

        /// <summary>
        /// (Not for API clients) Returns true if the each vector from the layout path (adjusted for side cover) start to end has a skew dot product with
        /// either the SAxis or TAxis handle.
        /// </summary>
        /// <returns></returns>
        public bool HasSkewLayout()
        {
            var layoutPath = this.LayoutPath;
            var s = this.SAxis;
            var t = this.TAxis;
            if (layoutPath == null || s == null || t == null)
                return false;

            var direction = layoutPath.StartDirection;
            var vectorTolerance = IsmTolerances.LooseVectorTolerance;
            // For the same non-null inputs this is the logical complement of
            // HasPerpendicularLayout. Both methods return false when any input is missing.
            return !direction.IsPerpendicular(s, vectorTolerance)
                || !direction.IsPerpendicular(t, vectorTolerance);
        }

        /// <summary>
        /// (Not for API clients) Defines the location of an individual bar. Multiple bars will be located using vectors parallel to this.
        /// </summary>
        /// <remarks>
        /// See <see cref="Api5.IIsmPerpendicularRebar.LayoutPath"/>
        /// </remarks>
        public IsmCurve3D LayoutPath
        {
            get
            {
                return (IsmCurve3D)this.GetProperty("LayoutPath");
            }
            set
            {
                this.SetProperty("LayoutPath", value);
            }
        }

        /// <summary>
        /// (Not for API clients) The bar shape flattened to a planar curve, or null if the shape is not contained in the global YZ plane
        /// </summary>
        /// <remarks>
        /// If the shape is still null or not planar, null is returned.
        /// </remarks>
        public IsmCurve2D PlanarBarShape
        {
            get
            {
                var bar = this.BarShape;
                if (bar == null)
                    return null;
                // Flattening is attempted only for shapes that lie in the global YZ plane; any
                // other shape gives null.
                if (!bar.ContainedInYZPlane())
                    return null;
                try
                {
                    return bar.FlattenedToYZPlane();
                }
                catch (Exception e)
                {
                    // Errors while flattening are logged together with the shape text and turned
                    // into null, so reading the property does not throw.
                    IsmLogger.error(e, "Exception in IsmPerpendicularRebar.PlanarBarShape", null);
                    IsmLogger.error("Problem BarShape was " + bar.ToString());
                    return null;
                }
            }
        }

        /// <summary>
        /// (Not for API clients) A property which is a unit vector in the global direction of the bar's S axis. This is the axis that is radial for curved bars.
        /// </summary>
        /// <remarks>
        /// See <see cref="Api5.IIsmPerpendicularRebar.SAxis"/>
        /// </remarks>
        public IsmPoint3D SAxis
        {
            get
            {
                return (IsmPoint3D)this.GetProperty("SAxis");
            }
        }

        /// <summary>
        /// Sets the vectors defining the axes of this rebar
        /// </summary>
        /// <param name="sAxis">The s axis in the global direction of the bar's s axis. This is the axis that is radial for curved bars.</param>
        /// <param name="tAxis">The t axis in the global direction of the bar's t axis</param>
        public void SetSAxisTAxis(IsmPoint3D sAxis, IsmPoint3D tAxis)
        {
            // Unit length is checked with LooseUnitVectorTolerance, while perpendicularity below
            // uses VectorTolerance rather than the LooseVectorTolerance used by GetAxes.
            if (sAxis != null && !sAxis.IsUnitVector(IsmTolerances.LooseUnitVectorTolerance))
                IsmExceptionHelper.ThrowArgumentInvalid("sAxis", "must be unit vector");
            if (tAxis != null && !tAxis.IsUnitVector(IsmTolerances.LooseUnitVectorTolerance))
                IsmExceptionHelper.ThrowArgumentInvalid("tAxis", "must be unit vector");
            if (sAxis != null && tAxis != null && !sAxis.IsPerpendicular(tAxis, IsmTolerances.VectorTolerance))
                IsmExceptionHelper.ThrowArgumentInvalid("tAxis", "must be perpendicular to sAxis");
            // Passing both as null clears the axes; passing exactly one as null is rejected. This
            // test comes after the unit and perpendicular tests, so a non-unit or skewed pair is
            // reported before a mismatched null.
            if ((sAxis == null) != (tAxis == null))
                IsmExceptionHelper.ThrowArgumentInvalid("tAxis", "must be null if sAxis is null (and vis-versa)");

            // Both axes are registered as Readable, so they are written with ForceSetProperty.
            this.ForceSetProperty("SAxis", sAxis);
            this.ForceSetProperty("TAxis", tAxis);
        }

        /// <summary>
        /// (Not for API clients) Defines the spacing between multiple bars.
        /// </summary>
        /// <remarks>
        /// See <see cref="Api5.IIsmPerpendicularRebar.Spacing"/>
        /// </remarks>
        public Double? Spacing
        {
            get
            {
                return (Double?)this.GetProperty("Spacing");
            }
            set
            {
                this.SetProperty("Spacing", value);
            }
        }

        /// <summary>
        /// (Not for API clients) The angle to the first hook portion of the rebar at the start of the layout path
        /// </summary>
        /// <remarks>
        /// See <see cref="StartHook"/>
        /// </remarks>
        public Double? StartHookDirection
        {
            get
            {
                return (Double?)this.GetProperty("StartHookDirection");
            }
            set
            {
                this.SetProperty("StartHookDirection", value);
            }
        }

        IsmRebarHookAxes StartHookGlobalAxes
        {
            get
            {
                var globalAxes = this.GetAxes();
                if (globalAxes == null)
                    return null;

                var localAxes = this.StartHookLocalAxes;
                if (localAxes == null)
                    return null;

                return localAxes.ToGlobalAxes(globalAxes);
            }
        }

        public IsmRebarHookAxes StartHookLocalAxes
        {
            get
            {
                // As with the end hook, this rebuilds the bar shape through GetBarShape on each
                // read.
                var startHook = this.BarShape;
                if (startHook == null)
                    return null;

                return IsmRebarGeometryBuilder.PerpendicularRebarStartHookAxes(startHook);
            }
        }

        /// <summary>
        /// (Not for API clients) A property which is a unit vector in the global direction of the bar's T axis.
        /// </summary>
        /// <remarks>
        /// See <see cref="Api5.IIsmPerpendicularRebar.TAxis"/>
        /// </remarks>
        public IsmPoint3D TAxis
        {
            get
            {
                return (IsmPoint3D)this.GetProperty("TAxis");
            }
        }

        #endregion

        // ============================================================
        // Read Only properties and NOT for API clients
        // ============================================================
        #region Read Only properties and NOT for API clients

        public override Boolean UpdateProperties()
        {
            var changed = base.UpdateProperties();

            #region attempt fetching readonly props
            // One geometry object is built from the current instance and shared by all four
            // calculations, so they all see the same state.
            IsmPerpendicularRebarGeometry geom = new IsmPerpendicularRebarGeometry(this.EcInstance);

            var autoBarCount = CalculateBarCount(geom);
            // The bar count is an integer and is compared exactly. AutoBarCount is registered as
            // Readable, so it has to be force-set.
            if (this.AutoBarCount != autoBarCount)
            {
                this.ForceSetProperty("AutoBarCount", autoBarCount);
            }

            var autoDetailedLength = CalculateDetailedLength(geom);
            // Lengths are compared with 0.0001 and the weight below with 0.001. The result of each
            // comparison is folded into the returned flag.
            changed |= CompareAndUpdateAutoDoubleProperty(this.AutoDetailedLength, autoDetailedLength, "AutoDetailedLength", 0.0, 0.0001);


            var autoLayoutLength = CalculateLayoutLength(geom);
            changed |= CompareAndUpdateAutoDoubleProperty(this.AutoLayoutLength, autoLayoutLength, "AutoLayoutLength", 0.0, 0.0001);


            var autoGroupBarWeight = CalculateGroupBarWeight(geom);
            changed |= CompareAndUpdateAutoDoubleProperty(this.AutoGroupBarWeight, autoGroupBarWeight, "AutoGroupBarWeight", 0.0, 0.001);
            #endregion

            return changed;
        }
        /// <summary>
        /// (Not for API clients) An attempt at a property defining the bar count based off of Spacing and LayoutPath
        /// </summary>
        public Int32? AutoBarCount
        {
            get
            {
                return (Int32?)this.GetProperty("AutoBarCount");
            }

        }


        /// <summary>
        /// (Not for API clients) An attempt at a property defining the length that makes the bar match the LayoutPath
        /// </summary>
        public Double? AutoDetailedLength
        {
            get
            {
                return (Double?)this.GetProperty("AutoDetailedLength");
            }

        }


        /// <summary>
        /// (Not for API clients) An attempt at a property defining the length of the LayoutPath
        /// </summary>
        public Double? AutoLayoutLength
        {
            get
            {
                return (Double?)this.GetProperty("AutoLayoutLength");
            }

        }


        /// <summary>
        /// (Not for API clients) An attempt at a property defining the theoretical weight (mass in Ism-speak) of the rebar group
        /// </summary>
        public Double? AutoGroupBarWeight
        {
            get
            {
                return (Double?)this.GetProperty("AutoGroupBarWeight");
            }

        }

        public Int32? CalculateBarCount(IsmPerpendicularRebarGeometry geom)
        {
            // Every calculation returns null when the geometry reports itself not usable.
            if (!geom.IsUseable)
                return null;
            return (Int32)geom.BarCount;
        }
        public Double? CalculateDetailedLength(IsmPerpendicularRebarGeometry geom)
        {
            if (!geom.IsUseable)
                return null;
            // The geometry gives the length in metres, and multiplying by the number of API units
            // in one metre converts it. For example, if one metre is 1000 API units, 2.5 becomes
            // 2500.
            Double cotMeters = geom.DetailedBarLength;
            return cotMeters * IsmUnits.OneMeterInApiUnits(); //convert
        }
        public Double? CalculateLayoutLength(IsmPerpendicularRebarGeometry geom)
        {
            if (!geom.IsUseable)
                return null;
            // The same metre-to-API conversion as the detailed length.
            Double cotMeters = geom.LayoutPathLength;
            return cotMeters * IsmUnits.OneMeterInApiUnits(); //convert
        }
        public Double? CalculateGroupBarWeight(IsmPerpendicularRebarGeometry geom)
        {
            if (!geom.IsUseable)
                return null;
            // The geometry value is a mass in kilograms, despite the local name, and this factor
            // converts it to API mass units.
            Double cotMeters = geom.GroupBarMass;
            return cotMeters * IsmUnits.OneKilogramInApiUnits();//convert
        }
        #endregion


        #region Generated Ism.Api_3_0.IIsmPerpendicularRebar
        /// <summary>
        /// All three API versions forward to the same members, so they behave identically; a change
        /// to a member here affects every version.
        /// </summary>
        Double? Api3.IIsmPerpendicularRebar.ActualSpacing
        {
            get
            {
                return ActualSpacing;
            }
        }

        Api3.IIsmCurve3D Api3.IIsmPerpendicularRebar.BarShape
        {
            get
            {
                return BarShape;
            }
        }

        Boolean Api3.IIsmPerpendicularRebar.CopyShadowShapeDimensions(Double lengthTolerance, Double angleTolerance)
        {
            return CopyShadowShapeDimensions(lengthTolerance,angleTolerance);
        }

        Boolean Api3.IIsmPerpendicularRebar.CopyShadowLayoutPath(Double rTolerance, Double sTolerance, Double tTolerance)
        {
            return CopyShadowLayoutPath(rTolerance,sTolerance,tTolerance);
        }

        Double? Api3.IIsmPerpendicularRebar.EndHookDirection
        {
            get
            {
                return EndHookDirection;
            }

            set
            {
                EndHookDirection = value;
            }
        }

        Api3.IIsmRebarHookAxes Api3.IIsmPerpendicularRebar.EndHookGlobalAxes
        {
            get
            {
                return EndHookGlobalAxes;
            }
        }

        Api3.IIsmRebarHookAxes Api3.IIsmPerpendicularRebar.EndHookLocalAxes
        {
            get
            {
                return EndHookLocalAxes;
            }
        }

        Boolean Api3.IIsmPerpendicularRebar.FlipLayoutPath()
        {
            return FlipLayoutPath();
        }

        Boolean Api3.IIsmPerpendicularRebar.FlipSAxis()
        {
            return FlipSAxis();
        }

        Boolean Api3.IIsmPerpendicularRebar.HasPerpendicularLayout()
        {
            return HasPerpendicularLayout();
        }

        Boolean Api3.IIsmPerpendicularRebar.HasSkewLayout()
        {
            return HasSkewLayout();
        }

        Api3.IIsmCurve3D Api3.IIsmPerpendicularRebar.LayoutPath
        {
            get
            {
                return LayoutPath;
            }

            set
            {
                this.LayoutPath = SC.Cast(value);
            }
        }

        Api3.IIsmCurve2D Api3.IIsmPerpendicularRebar.PlanarBarShape
        {
            get
            {
                return PlanarBarShape;
            }
        }

        void Api3.IIsmPerpendicularRebar.PutInStandardForm()
        {
            PutInStandardForm();
        }

        Api3.IIsmPoint3D Api3.IIsmPerpendicularRebar.SAxis
        {
            get
            {
                return SAxis;
            }
        }

        void Api3.IIsmPerpendicularRebar.SetSAxisTAxis(Api3.IIsmPoint3D sAxis, Api3.IIsmPoint3D tAxis)
        {
            SetSAxisTAxis(SC.Cast(sAxis), SC.Cast(tAxis));
        }

        Int32? Api3.IIsmPerpendicularRebar.SpaceCount
        {
            get
            {
                return SpaceCount;
            }
        }

        Double? Api3.IIsmPerpendicularRebar.Spacing
        {
            get
            {
                return Spacing;
            }

            set
            {
                Spacing = value;
            }
        }

        Double? Api3.IIsmPerpendicularRebar.StartHookDirection
        {
            get
            {
                return StartHookDirection;
            }

            set
            {
                StartHookDirection = value;
            }
        }

        Api3.IIsmRebarHookAxes Api3.IIsmPerpendicularRebar.StartHookGlobalAxes
        {
            get
            {
                return StartHookGlobalAxes;
            }
        }

        Api3.IIsmRebarHookAxes Api3.IIsmPerpendicularRebar.StartHookLocalAxes
        {
            get
            {
                return StartHookLocalAxes;
            }
        }

        Api3.IIsmPoint3D Api3.IIsmPerpendicularRebar.TAxis
        {
            get
            {
                return TAxis;
            }
        }
        #endregion
        #region Generated Ism.Api_4_0.IIsmPerpendicularRebar
        Double? Api4.IIsmPerpendicularRebar.ActualSpacing
        {
            get
            {
                return ActualSpacing;
            }
        }

        Api4.IIsmCurve3D Api4.IIsmPerpendicularRebar.BarShape
        {
            get
            {
                return BarShape;
            }
        }

        Boolean Api4.IIsmPerpendicularRebar.CopyShadowShapeDimensions(Double lengthTolerance, Double angleTolerance)
        {
            return CopyShadowShapeDimensions(lengthTolerance,angleTolerance);
        }

        Boolean Api4.IIsmPerpendicularRebar.CopyShadowLayoutPath(Double rTolerance, Double sTolerance, Double tTolerance)
        {
            return CopyShadowLayoutPath(rTolerance,sTolerance,tTolerance);
        }

        Double? Api4.IIsmPerpendicularRebar.EndHookDirection
        {
            get
            {
                return EndHookDirection;
            }

            set
            {
                EndHookDirection = value;
            }
        }

        Api4.IIsmRebarHookAxes Api4.IIsmPerpendicularRebar.EndHookGlobalAxes
        {
            get
            {
                return EndHookGlobalAxes;
            }
        }

        Api4.IIsmRebarHookAxes Api4.IIsmPerpendicularRebar.EndHookLocalAxes
        {
            get
            {
                return EndHookLocalAxes;
            }
        }

        Boolean Api4.IIsmPerpendicularRebar.FlipLayoutPath()
        {
            return FlipLayoutPath();
        }

        Boolean Api4.IIsmPerpendicularRebar.FlipSAxis()
        {
            return FlipSAxis();
        }

        Boolean Api4.IIsmPerpendicularRebar.HasPerpendicularLayout()
        {
            return HasPerpendicularLayout();
        }

        Boolean Api4.IIsmPerpendicularRebar.HasSkewLayout()
        {
            return HasSkewLayout();
        }

        Api4.IIsmCurve3D Api4.IIsmPerpendicularRebar.LayoutPath
        {
            get
            {
                return LayoutPath;
            }

            set
            {
                this.LayoutPath = SC.Cast(value);
            }
        }

        Api4.IIsmCurve2D Api4.IIsmPerpendicularRebar.PlanarBarShape
        {
            get
            {
                return PlanarBarShape;
            }
        }

        void Api4.IIsmPerpendicularRebar.PutInStandardForm()
        {
            PutInStandardForm();
        }

        Api4.IIsmPoint3D Api4.IIsmPerpendicularRebar.SAxis
        {
            get
            {
                return SAxis;
            }
        }

        void Api4.IIsmPerpendicularRebar.SetSAxisTAxis(Api4.IIsmPoint3D sAxis, Api4.IIsmPoint3D tAxis)
        {
            SetSAxisTAxis(SC.Cast(sAxis), SC.Cast(tAxis));
        }

        Int32? Api4.IIsmPerpendicularRebar.SpaceCount
        {
            get
            {
                return SpaceCount;
            }
        }

        Double? Api4.IIsmPerpendicularRebar.Spacing
        {
            get
            {
                return Spacing;
            }

            set
            {
                Spacing = value;
            }
        }

        Double? Api4.IIsmPerpendicularRebar.StartHookDirection
        {
            get
            {
                return StartHookDirection;
            }

            set
            {
                StartHookDirection = value;
            }
        }

        Api4.IIsmRebarHookAxes Api4.IIsmPerpendicularRebar.StartHookGlobalAxes
        {
            get
            {
                return StartHookGlobalAxes;
            }
        }

        Api4.IIsmRebarHookAxes Api4.IIsmPerpendicularRebar.StartHookLocalAxes
        {
            get
            {
                return StartHookLocalAxes;
            }
        }

        Api4.IIsmPoint3D Api4.IIsmPerpendicularRebar.TAxis
        {
            get
            {
                return TAxis;
            }
        }
        #endregion
        #region Generated Ism.Api_5_0.IIsmPerpendicularRebar
        Double? Api5.IIsmPerpendicularRebar.ActualSpacing
        {
            get
            {
                return ActualSpacing;
            }
        }

        Api5.IIsmCurve3D Api5.IIsmPerpendicularRebar.BarShape
        {
            get
            {
                return BarShape;
            }
        }

        Boolean Api5.IIsmPerpendicularRebar.CopyShadowShapeDimensions(Double lengthTolerance, Double angleTolerance)
        {
            return CopyShadowShapeDimensions(lengthTolerance,angleTolerance);
        }

        Boolean Api5.IIsmPerpendicularRebar.CopyShadowLayoutPath(Double rTolerance, Double sTolerance, Double tTolerance)
        {
            return CopyShadowLayoutPath(rTolerance,sTolerance,tTolerance);
        }

        Double? Api5.IIsmPerpendicularRebar.EndHookDirection
        {
            get
            {
                return EndHookDirection;
            }

            set
            {
                EndHookDirection = value;
            }
        }

        Api5.IIsmRebarHookAxes Api5.IIsmPerpendicularRebar.EndHookGlobalAxes
        {
            get
            {
                return EndHookGlobalAxes;
            }
        }

        Api5.IIsmRebarHookAxes Api5.IIsmPerpendicularRebar.EndHookLocalAxes
        {
            get
            {
                return EndHookLocalAxes;
            }
        }

        Boolean Api5.IIsmPerpendicularRebar.FlipLayoutPath()
        {
            return FlipLayoutPath();
        }

        Boolean Api5.IIsmPerpendicularRebar.FlipSAxis()
        {
            return FlipSAxis();
        }

        Boolean Api5.IIsmPerpendicularRebar.HasPerpendicularLayout()
        {
            return HasPerpendicularLayout();
        }

        Boolean Api5.IIsmPerpendicularRebar.HasSkewLayout()
        {
            return HasSkewLayout();
        }

        Api5.IIsmCurve3D Api5.IIsmPerpendicularRebar.LayoutPath
        {
            get
            {
                return LayoutPath;
            }

            set
            {
                this.LayoutPath = SC.Cast(value);
            }
        }

        Api5.IIsmCurve2D Api5.IIsmPerpendicularRebar.PlanarBarShape
        {
            get
            {
                return PlanarBarShape;
            }
        }

        void Api5.IIsmPerpendicularRebar.PutInStandardForm()
        {
            PutInStandardForm();
        }

        Api5.IIsmPoint3D Api5.IIsmPerpendicularRebar.SAxis
        {
            get
            {
                return SAxis;
            }
        }

        void Api5.IIsmPerpendicularRebar.SetSAxisTAxis(Api5.IIsmPoint3D sAxis, Api5.IIsmPoint3D tAxis)
        {
            SetSAxisTAxis(SC.Cast(sAxis), SC.Cast(tAxis));
        }

        Int32? Api5.IIsmPerpendicularRebar.SpaceCount
        {
            get
            {
                return SpaceCount;
            }
        }

        Double? Api5.IIsmPerpendicularRebar.Spacing
        {
            get
            {
                return Spacing;
            }

            set
            {
                Spacing = value;
            }
        }

        Double? Api5.IIsmPerpendicularRebar.StartHookDirection
        {
            get
            {
                return StartHookDirection;
            }

            set
            {
                StartHookDirection = value;
            }
        }

        Api5.IIsmRebarHookAxes Api5.IIsmPerpendicularRebar.StartHookGlobalAxes
        {
            get
            {
                return StartHookGlobalAxes;
            }
        }

        Api5.IIsmRebarHookAxes Api5.IIsmPerpendicularRebar.StartHookLocalAxes
        {
            get
            {
                return StartHookLocalAxes;
            }
        }

        Api5.IIsmPoint3D Api5.IIsmPerpendicularRebar.TAxis
        {
            get
            {
                return TAxis;
            }
        }
        #endregion
        #region IIsmPerpendicularRebar Members


        /// <summary>
        /// The Auto getters return the values last stored by UpdateProperties.
        /// </summary>
        Int32? Api5.IIsmPerpendicularRebar.AutoBarCount
        {
            get 
            {
                return this.AutoBarCount;
            }
        }

        Double? Api5.IIsmPerpendicularRebar.AutoDetailedLength
        {
            get
            {
                return this.AutoDetailedLength;
            }
        }

        Double? Api5.IIsmPerpendicularRebar.AutoLayoutLength
        {
            get
            {
                return this.AutoLayoutLength;
            }
        }

        Double? Api5.IIsmPerpendicularRebar.AutoGroupBarWeight
        {
            get
            {
                return this.AutoGroupBarWeight;
            }
        }

        Int32? Api5.IIsmPerpendicularRebar.CalculateBarCount()
        {
            // Each Api5 Calculate call builds its own geometry from the current instance instead
            // of reading the stored Auto values.
            var geom = new IsmPerpendicularRebarGeometry(this.EcInstance);
            return CalculateBarCount(geom);
        }

        Double? Api5.IIsmPerpendicularRebar.CalculateDetailedLength()
        {
            var geom = new IsmPerpendicularRebarGeometry(this.EcInstance);
            return CalculateDetailedLength(geom);
        }

        Double? Api5.IIsmPerpendicularRebar.CalculateLayoutLength()
        {
            var geom = new IsmPerpendicularRebarGeometry(this.EcInstance);
            return CalculateLayoutLength(geom);
        }

        Double? Api5.IIsmPerpendicularRebar.CalculateGroupBarWeight()
        {
            var geom = new IsmPerpendicularRebarGeometry(this.EcInstance);
            return CalculateGroupBarWeight(geom);
        }
        #endregion
    }
}
