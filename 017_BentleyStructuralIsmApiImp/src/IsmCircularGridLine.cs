/*
 * Implements a grid line shaped as a circular arc on a radial grid. It stores a radius and
 * optional minimum and maximum angles as EC properties, which the static constructor registers
 * once. The Arc getter combines the owning grid's origin and R/T axes with this line's radius and
 * effective angles. Each effective angle uses the line's own value and falls back to the grid's
 * limit when that value is unset. CopyShadowId finds a circular line with the same radius on the
 * grid's shadow and adopts that line's Id. Three explicit interface blocks forward each versioned
 * API member to the same public member.
 */
namespace Bentley.Structural.Ism.ApiImp
{
    using System;
    using System.Collections.Generic;
    using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
    using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
    using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
    using Bentley.ECObjects.Instance;
    using Bentley.Structural.PropertyCatalog.Client;

    /// <summary>
    /// Ism Circular Grid Line
    /// </summary>
    /// <note>
    /// Base Class:  IsmGridLine
    /// </note>
    public class IsmCircularGridLine : IsmGridLine, Api_5_0.IIsmCircularGridLine, Api_4_0.IIsmCircularGridLine, Api_3_0.IIsmCircularGridLine
    {
        /// <summary>
        /// Schema shared by every instance. The static constructor fills it once and
        /// PropertyHolderInfo returns it.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmCircularGridLine()
        {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.CircularGridLine, "IsmCircularGridLine");

            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The body is empty, but calling a static method runs the static constructor first, so the
        /// properties are registered before any instance needs them.
        /// </summary>
        public static void InitializeClass() { }

        /// <summary>
        /// The base grid line properties are registered first. Then three editable double
        /// properties are added, valid from API V2 to V5. The last argument is "L" for Radius and
        /// "PA" for both angles.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmGridLine.InitializePropertyHolderInfo(info);

            info.AddEcDoubleProperty("Radius", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("MinimumAngle", Api.V2, Api.V5, PropertyEditability.Editable, "PA");
            info.AddEcDoubleProperty("MaximumAngle", Api.V2, Api.V5, PropertyEditability.Editable, "PA");
        }

        public IsmCircularGridLine(IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        #region Essential Behavior
        /// <summary>
        /// Expects references[0] to be a string and references[1] to be an IsmGrid. An array
        /// shorter than two, or a value of another type, throws. The grid is stored with
        /// ForceSetProperty instead of SetProperty.
        /// </summary>
        public override void InitializeReferences(object[] references)
        {
            string id = (string)references[0];
            IsmGrid grid = (IsmGrid)references[1];
            ForceSetProperty("Grid", grid);
        }
        #endregion Essential Behavior

        #region StandardsCheck Support
        /// <summary>
        /// Only Radius is added as a requirement on top of the base checks. The angles are not
        /// checked here because a missing angle falls back to the grid's limit in the Effective
        /// properties.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);

            checkResults.CheckNonNull("Radius.Required", this, Radius, "Radius must be set.");
        }
        #endregion StandardsCheck Support

        #region IIsmGridLine Members
        /// <summary>
        /// Returns the arc as the generic curve, so it is null in every case where Arc is null.
        /// </summary>
        public override IsmCurve3D Curve
        {
            get { return this.Arc; }
        }

        public override Api_5_0.IsmGridLineKind GridLineKind
        {
            get { return Api_5_0.IsmGridLineKind.Circular; }
        }
        #endregion IIsmGridLine Members

        #region IIsmCircularGridLine Members
        /// <summary>
        /// Returns null if there is no grid, if the grid's R axis, T axis or origin is missing, or
        /// if the radius or either effective angle is missing.
        /// </summary>
        public IsmCircularArc3D Arc
        {
            get
            {
                IsmRadialGrid grid = this.Grid;
                if (grid == null) return null;
                IsmPoint3D rAxis = grid.RAxis;
                IsmPoint3D tAxis = grid.TAxis;
                IsmPoint3D origin = grid.Origin;
                double? radius = this.Radius;
                double? minAngleRad = this.EffectiveMinimumAngle;
                double? maxAngleRad = this.EffectiveMaximumAngle;

                if (rAxis == null || tAxis == null || origin == null || 
                    !radius.HasValue || !minAngleRad.HasValue || !maxAngleRad.HasValue) return null;

                // Compared in API units before conversion. Equal limits return null, so a
                // zero-length sweep never reaches the arc constructor.
                if (maxAngleRad == minAngleRad) return null;

                // Both limits are converted to internal units before they are subtracted, so the
                // sweep is max minus min in internal units.
                double startAngle = IsmUnitConverter.ApiToInternalAngle(minAngleRad.Value);
                double maxAngle = IsmUnitConverter.ApiToInternalAngle(maxAngleRad.Value);
                double sweepAngle = maxAngle - startAngle;

                // Start and sweep are normalized separately. The raw sweep is kept so that the
                // threshold check below can still test it.
                double normalizedStartAngle = IsmMath.NormalizeAngle(startAngle);
                double normalizedSweepAngle = IsmMath.NormalizeAngle(sweepAngle);

                // A raw sweep above this fixed value is replaced by exactly 2π. For example,
                // internal limits of 0 and 2π give a sweep of 6.283…, which exceeds the threshold,
                // so the result is a full circle. A negative sweep, where max is below min, keeps
                // its normalized value.
                if (sweepAngle > 6.280043714525997)
                    normalizedSweepAngle = 2.0 * Math.PI;

                // The constructor receives the origin, the radius, the R and T axes in that order,
                // and then the normalized start and sweep.
                IsmCircularArc3D arc = new IsmCircularArc3D(origin, radius.Value, rAxis, tAxis, normalizedStartAngle, normalizedSweepAngle);
                return arc;
            }
        }

        /// <summary>
        /// Returns false if the grid, the radius or the shadow grid is missing, if no shadow line
        /// matches, if the matched Id already exists in this model, or if any exception is thrown,
        /// because the empty catch turns every exception into false.
        /// </summary>
        public bool CopyShadowId(double tolerance)
        {
            try
            {
                IsmRadialGrid grGrid = this.Grid;
                double? radius = this.Radius;
                if (grGrid == null || !radius.HasValue) return false;
                IsmRadialGrid rgGrid = (IsmRadialGrid)grGrid.ShadowObject();
                if (rgGrid == null) return false;

                List<IsmCircularGridLine> circularGridLines = rgGrid.CircularGridLines;
                string attachmentId = null;

                // The loop stops at the first line in list order whose radius is within tolerance.
                // If several shadow lines qualify, the earliest one wins.
                foreach (IsmCircularGridLine circularGridLine in circularGridLines)
                {
                    if (IsmMath.DoubleEquals(radius, circularGridLine.Radius, 0, tolerance))
                    {
                        attachmentId = circularGridLine.Id;
                        break;
                    }
                }
                if (attachmentId == null) return false;
                // An Id already held by an object in this model is refused, so ChangeObjectIds
                // never gives two objects the same Id.
                if (this.Model.FindObject(attachmentId) != null) return false;
                this.Model.ChangeObjectIds(this, this.Id, attachmentId);
                return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Uses the line's own MaximumAngle when it is set. Otherwise it uses the grid's
        /// MaximumAngle, or null if there is no grid. Example: line unset and grid at 1.5 gives
        /// 1.5; line at 0.5 gives 0.5 whatever the grid holds.
        /// </summary>
        public double? EffectiveMaximumAngle
        {
            get
            {
                double? maxAngleRad = MaximumAngle;
                if (maxAngleRad != null) return maxAngleRad;
                IsmRadialGrid radialGrid = Grid;
                if (radialGrid == null) return null;
                else return radialGrid.MaximumAngle;
            }
        }

        /// <summary>
        /// Follows the same fallback as EffectiveMaximumAngle, using MinimumAngle on the line and
        /// on the grid.
        /// </summary>
        public double? EffectiveMinimumAngle
        {
            get
            {
                double? minAngleRad = this.MinimumAngle;
                if (minAngleRad != null) return minAngleRad;
                IsmRadialGrid radialGrid = Grid;
                if (radialGrid == null) return null;
                else return radialGrid.MinimumAngle;
            }
        }

        /// <summary>
        /// Narrows the base Grid with a cast. Null passes through; a grid that is not an
        /// IsmRadialGrid throws InvalidCastException.
        /// </summary>
        public IsmRadialGrid Grid
        {
            get { return (IsmRadialGrid)base.Grid; }
        }

        /// <summary>
        /// Holds the API-unit value; Arc converts it to internal units. Null means the grid's
        /// maximum is used.
        /// </summary>
        public double? MaximumAngle
        {
            get { return (double?)GetProperty("MaximumAngle"); }
            set { SetProperty("MaximumAngle", value); }
        }

        public double? MinimumAngle
        {
            get { return (double?)GetProperty("MinimumAngle"); }
            set { SetProperty("MinimumAngle", value); }
        }

        /// <summary>
        /// Stays null until it is set. While it is null, StandardsCheck reports it, Arc returns
        /// null and CopyShadowId returns false.
        /// </summary>
        public double? Radius
        {
            get { return (double?)GetProperty("Radius"); }
            set { SetProperty("Radius", value); }
        }
        #endregion IIsmCircularGridLine Members

        #region IIsmCircularGridLine Members

        /// <summary>
        /// Every member in the 3.0, 4.0 and 5.0 blocks forwards to the public member of the same
        /// name, so all API versions share one behaviour.
        /// </summary>
        Api_3_0.IIsmCircularArc3D Api_3_0.IIsmCircularGridLine.Arc
        {
            get { return this.Arc; }
        }

        bool Api_3_0.IIsmCircularGridLine.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        double? Api_3_0.IIsmCircularGridLine.EffectiveMaximumAngle
        {
            get { return this.EffectiveMaximumAngle; }
        }

        double? Api_3_0.IIsmCircularGridLine.EffectiveMinimumAngle
        {
            get { return this.EffectiveMinimumAngle; }
        }

        Api_3_0.IIsmRadialGrid Api_3_0.IIsmCircularGridLine.Grid
        {
            get { return this.Grid; }
        }

        double? Api_3_0.IIsmCircularGridLine.MaximumAngle
        {
            get { return this.MaximumAngle; }
            set { this.MaximumAngle = value; }
        }

        double? Api_3_0.IIsmCircularGridLine.MinimumAngle
        {
            get { return this.MinimumAngle; }
            set { this.MinimumAngle = value; }
        }

        double? Api_3_0.IIsmCircularGridLine.Radius
        {
            get { return this.Radius; }
            set { this.Radius = value; }
        }

        #endregion

        #region IIsmCircularGridLine Members

        Api_4_0.IIsmCircularArc3D Api_4_0.IIsmCircularGridLine.Arc
        {
            get { return this.Arc; }
        }

        bool Api_4_0.IIsmCircularGridLine.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        double? Api_4_0.IIsmCircularGridLine.EffectiveMaximumAngle
        {
            get { return this.EffectiveMaximumAngle; }
        }

        double? Api_4_0.IIsmCircularGridLine.EffectiveMinimumAngle
        {
            get { return this.EffectiveMinimumAngle; }
        }

        Api_4_0.IIsmRadialGrid Api_4_0.IIsmCircularGridLine.Grid
        {
            get { return this.Grid; }
        }

        double? Api_4_0.IIsmCircularGridLine.MaximumAngle
        {
            get { return this.MaximumAngle; }
            set { this.MaximumAngle = value; }
        }

        double? Api_4_0.IIsmCircularGridLine.MinimumAngle
        {
            get { return this.MinimumAngle; }
            set { this.MinimumAngle = value; }
        }

        double? Api_4_0.IIsmCircularGridLine.Radius
        {
            get { return this.Radius; }
            set { this.Radius = value; }
        }

        #endregion

        #region IIsmCircularGridLine Members

        Api_5_0.IIsmCircularArc3D Api_5_0.IIsmCircularGridLine.Arc
        {
            get { return this.Arc; }
        }

        bool Api_5_0.IIsmCircularGridLine.CopyShadowId(double tolerance)
        {
            return this.CopyShadowId(tolerance);
        }

        double? Api_5_0.IIsmCircularGridLine.EffectiveMaximumAngle
        {
            get { return this.EffectiveMaximumAngle; }
        }

        double? Api_5_0.IIsmCircularGridLine.EffectiveMinimumAngle
        {
            get { return this.EffectiveMinimumAngle; }
        }

        Api_5_0.IIsmRadialGrid Api_5_0.IIsmCircularGridLine.Grid
        {
            get { return this.Grid; }
        }

        double? Api_5_0.IIsmCircularGridLine.MaximumAngle
        {
            get { return this.MaximumAngle; }
            set { this.MaximumAngle = value; }
        }

        double? Api_5_0.IIsmCircularGridLine.MinimumAngle
        {
            get { return this.MinimumAngle; }
            set { this.MinimumAngle = value; }
        }

        double? Api_5_0.IIsmCircularGridLine.Radius
        {
            get { return this.Radius; }
            set { this.Radius = value; }
        }

        #endregion
    }
}
