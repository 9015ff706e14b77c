/*
 * Models a group of surface rebar whose data sits in a per-type property table, read and written
 * by name through GetProperty and SetProperty. The static constructor builds that table once. It
 * holds editable count, length, stagger and layout values, two read-only computed values, and
 * validators that reject a bar direction nearly parallel to the layout direction, whichever of the
 * two is set second. GetAxes derives a local frame from those two directions, and flipping,
 * standard form and shadow-point copying all do nothing or return false when no frame can be
 * built. UpdateProperties refreshes the computed length and weight from a geometry object built
 * over the same instance, and the explicit members for three interface versions forward to the
 * public members.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {

    public class IsmConcentratedSurfaceRebar : IsmSurfaceRebar,
        Api_3_0.IIsmConcentratedSurfaceRebar,
        Api_4_0.IIsmConcentratedSurfaceRebar,
        Api_5_0.IIsmConcentratedSurfaceRebar {

        #region API

        /// <summary>
        /// Hides the inherited table so this type has its own; PropertyHolderInfo returns it, so
        /// name-based lookups in shared code find this type's properties rather than the base's.
        /// </summary>
        protected static new IsmPropertyHolderInfo s_propertyHolderInfo;

        /// <summary>
        /// Runs once per type before first use, filling the table with inherited entries followed
        /// by this type's own.
        /// </summary>
        static IsmConcentratedSurfaceRebar() {
            s_propertyHolderInfo = new IsmPropertyHolderInfo(
                IsmObjectType.ConcentratedSurfaceRebar, "IsmConcentratedSurfaceRebar");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// The body is empty; calling any static member forces the static constructor to run, so
        /// the table exists before instances are created.
        /// </summary>
        public static void InitializeClass() { }

        /// <summary>
        /// The base's entries are added first, so the table ends up holding inherited plus local
        /// properties.
        /// </summary>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info) {
            IsmSurfaceRebar.InitializePropertyHolderInfo(info);

            IsmEcIntPropertyInfo iep;
            iep = info.AddEcIntProperty("BarCount", Api.V2, Api.V5, PropertyEditability.Editable);
            // Sets the lowest accepted bar count to 1.
            iep.MinimumValidValue = 1;

            info.AddEcDoubleProperty("BarLength", Api.V2, Api.V5,
                PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("StaggerLength", Api.V2, Api.V5,
                PropertyEditability.Editable, "L");
            info.AddEcGeometryProperty("LayoutDirection", Api.V2, Api.V5,
                typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector,
                PropertyEditability.Editable, null);
            info.AddEcGeometryProperty("LayoutPoint", Api.V2, Api.V5,
                typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global,
                PropertyEditability.Editable, "L");

            // These two are registered as readable only and this class gives them getters alone;
            // their values are written by UpdateProperties.
            info.AddEcDoubleProperty("AutoDetailedLength", Api.V5, Api.V5,
                PropertyEditability.Readable, "L");
            info.AddEcDoubleProperty("AutoGroupBarWeight", Api.V5, Api.V5,
                PropertyEditability.Readable, "M");

            // BarDirection is not added in this method, yet it gets a validator here; each of the
            // two validators checks against the other direction, so a parallel pair is caught no
            // matter which one is set last.
            info.AddValidator("BarDirection",
                new IsmPropertyInfo.ValidatePropertyHandler(ValidateBarDirection));
            info.AddValidator("LayoutDirection",
                new IsmPropertyInfo.ValidatePropertyHandler(ValidateLayoutDirection));
        }

        public IsmConcentratedSurfaceRebar(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel)
            : base(ecInstance, ismModel) { }

        protected override IsmPropertyHolderInfo PropertyHolderInfo() {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// Adds findings to checkResults instead of throwing, after the base's checks. It repeats
        /// the parallel rule that the validators apply when a value is set.
        /// </summary>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults) {
            base.StandardsCheck(checkResults);

            checkResults.CheckNonNull("BarCount.Required", this,
                this.BarCount, "BarCount must be set.");
            checkResults.CheckNonNull("BarLength.Required", this,
                this.BarLength, "BarLength must be set.");
            checkResults.CheckNonNull("LayoutPoint.Required", this,
                this.LayoutPoint, "LayoutPoint must be set.");
            checkResults.CheckNonNull("LayoutDirection.Required", this,
                this.LayoutDirection, "LayoutDirection must be set.");
            checkResults.CheckUnitVector("LayoutDirection.UnitVector", this,
                this.LayoutDirection, "LayoutDirection must be unit vector.");
            checkResults.CheckNonNull("BarDirection.Required", this,
                this.BarDirection, "BarDirection must be set.");
            checkResults.CheckUnitVector("BarDirection.UnitVector", this,
                this.BarDirection, "BarDirection must be unit vector.");
            checkResults.CheckNotParallel("BarDirection.NotParallelToLayoutDirection", this,
                this.BarDirection, this.LayoutDirection,
                "BarDirection cannot be parallel to LayoutDirection.");
        }

        /// <summary>
        /// A null value is accepted, so the direction can be cleared. The unit-vector check runs
        /// before the cast. If LayoutDirection is still null there is nothing to compare, so
        /// whichever direction is set first never fails the parallel test. LooseVectorTolerance
        /// makes nearly parallel vectors fail as well.
        /// </summary>
        static private void ValidateBarDirection(IsmObject ismObject,
            string propertyName, object propertyValue) {
            if (propertyValue == null) {
                return;
            }
            IsmPropertyValidators.ValidateUnitVector(ismObject, propertyName, propertyValue);
            IsmPoint3D barDirection = (IsmPoint3D)propertyValue;
            IsmConcentratedSurfaceRebar rebar = (IsmConcentratedSurfaceRebar)ismObject;
            IsmPoint3D layoutDirection = rebar.LayoutDirection;
            if (layoutDirection == null) {
                return;
            }
            if (layoutDirection.IsParallel(barDirection, IsmTolerances.LooseVectorTolerance)) {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName,
                    "cannot be nearly parallel to LayoutDirection");
            }
        }

        /// <summary>
        /// Mirror of ValidateBarDirection with the roles swapped: null passes, the unit-vector
        /// check comes first, and the parallel check is skipped until BarDirection exists.
        /// </summary>
        static private void ValidateLayoutDirection(IsmObject ismObject,
            string propertyName, object propertyValue) {
            if (propertyValue == null) {
                return;
            }
            IsmPropertyValidators.ValidateUnitVector(ismObject, propertyName, propertyValue);
            IsmPoint3D layoutDirection = (IsmPoint3D)propertyValue;
            IsmPoint3D barDirection = ((IsmConcentratedSurfaceRebar)ismObject).BarDirection;
            if (barDirection == null) {
                return;
            }
            if (barDirection.IsParallel(layoutDirection, IsmTolerances.LooseVectorTolerance)) {
                IsmExceptionHelper.ThrowArgumentInvalid(propertyName,
                    "cannot be nearly parallel to BarDirection");
            }
        }

        /// <summary>
        /// Does nothing when no layout direction is set. Otherwise it negates the vector, for
        /// example (0,1,0) becomes (0,-1,0), and then calls AdjustForFlippedSAxisTAxis.
        /// </summary>
        public void FlipLayoutDirection() {
            IsmPoint3D oldVector = this.LayoutDirection;
            if (oldVector == null) {
                return;
            }
            // The negated vector keeps unit length, and its angle to the bar direction only
            // changes sign, so it passes the LayoutDirection validator whenever the old value did.
            LayoutDirection = oldVector.Times(-1.0);
            AdjustForFlippedSAxisTAxis();
        }

        /// <summary>
        /// Flips the layout direction only when the T axis from GetAxes lacks the standard
        /// direction. When no frame can be built, nothing changes.
        /// </summary>
        public void PutLayoutDirectionInStandardForm() {
            IsmAxesOrientation3D axes = GetAxes();
            if (axes == null) {
                return;
            }
            if (!axes.TAxis.HasStandardTAxisDirection()) {
                FlipLayoutDirection();
            }
        }

        protected override void AdjustForFlippedRAxis() {
            AdjustForFlippedRAxisTAxis();
        }

        /// <summary>
        /// Returns null when either direction is missing or the two are nearly parallel, because
        /// their cross product would then be close to zero. Example: bar (1,0,0) and layout (0,1,0)
        /// give r = bar × layout = (0,0,1), then t = r × bar = (0,1,0). So t is the part of the
        /// layout direction that is perpendicular to the bar, normalized.
        /// </summary>
        protected override IsmAxesOrientation3D GetAxes() {
            IsmPoint3D barDirection = this.BarDirection;
            IsmPoint3D layoutDirection = this.LayoutDirection;
            if ((barDirection == null) || (layoutDirection == null)) {
                return null;
            }
            if (barDirection.IsParallel(layoutDirection, IsmTolerances.LooseVectorTolerance)) {
                return null;
            }
            IsmPoint3D barVector = barDirection.UnitVector();
            IsmPoint3D rAxisIshVector = barVector.CrossProduct(layoutDirection).UnitVector();
            IsmPoint3D tAxisIshVector = rAxisIshVector.CrossProduct(barVector).UnitVector();
            // The frame is built from the bar vector and the derived t vector, not from the raw
            // layout direction, so a layout direction that is not perpendicular to the bar still
            // yields perpendicular axes.
            return new IsmAxesOrientation3D(barVector, tAxisIshVector);
        }

        /// <summary>
        /// The base is put in standard form first, then the layout direction, because the layout
        /// step reads axes that depend on the bar direction.
        /// </summary>
        public override void PutInStandardForm() {
            base.PutInStandardForm();
            PutLayoutDirectionInStandardForm();
        }

        #region Api_3_0.IIsmConcentratedSurfaceRebar Members

        public Nullable<Int32> BarCount {
            get {
                return (Nullable<Int32>)GetProperty("BarCount");
            }
            set {
                SetProperty("BarCount", value);
            }
        }

        public Nullable<double> BarLength {
            get {
                return (Nullable<double>)GetProperty("BarLength");
            }
            set {
                SetProperty("BarLength", value);
            }
        }

        /// <summary>
        /// Looks up the object with the same Id through Model.FindShadowObject. It returns false
        /// when that object is missing or not this type, when either layout point is null, or when
        /// no frame can be built. The two points are compared in this rebar's own axes, each axis
        /// with its own tolerance. Only when all three are within tolerance is the shadow point
        /// copied over this one, and only then does it return true.
        /// </summary>
        public bool CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance) {
            IsmConcentratedSurfaceRebar sb = Model.FindShadowObject(this.Id) as IsmConcentratedSurfaceRebar;
            if (sb == null) {
                return false;
            }

            IsmPoint3D layoutPoint = this.LayoutPoint;
            IsmPoint3D shadowLayoutPoint = sb.LayoutPoint;
            if ((layoutPoint == null) || (shadowLayoutPoint == null)) {
                return false;
            }

            IsmAxesOrientation3D axes = GetAxes();
            if (axes == null) {
                return false;
            }

            if (layoutPoint.AxesToleranceEquals(shadowLayoutPoint, axes,
                rAxisTolerance, sAxisTolerance, tAxisTolerance)) {
                LayoutPoint = shadowLayoutPoint;
                return true;
            }
            return false;
        }

        public IsmPoint3D LayoutDirection {
            get {
                return (IsmPoint3D)GetProperty("LayoutDirection");
            }
            set {
                SetProperty("LayoutDirection", value);
            }
        }

        public IsmPoint3D LayoutPoint {
            get {
                return (IsmPoint3D)GetProperty("LayoutPoint");
            }
            set {
                SetProperty("LayoutPoint", value);
            }
        }

        public Nullable<double> StaggerLength {
            get {
                return (Nullable<double>)GetProperty("StaggerLength");
            }
            set {
                SetProperty("StaggerLength", value);
            }
        }
        #endregion

        #region Api_3_0.IIsmObject Members

        /// <summary>
        /// Starts from the base's modified flag and ORs in each comparison, so the result is true
        /// if any property changed. When the geometry is not usable, each calculation returns null.
        /// </summary>
        public override bool UpdateProperties() {
            bool wasModified = base.UpdateProperties();

            // One geometry object is built and shared by both calculations.
            IsmConcentratedSurfaceRebarGeometry geom = new IsmConcentratedSurfaceRebarGeometry(EcInstance);
            Nullable<double> detailedLength = CalculateDetailedLength(geom);
            wasModified |= this.CompareAndUpdateAutoDoubleProperty(AutoDetailedLength,
                detailedLength, "AutoDetailedLength", 0.0, 1.0e-4);

            Nullable<double> barWeight = CalculateGroupBarWeight(geom);
            wasModified |= this.CompareAndUpdateAutoDoubleProperty(AutoGroupBarWeight,
                barWeight, "AutoGroupBarWeight", 0.0, 1.0e-3);

            return wasModified;
        }

        public Nullable<double> AutoDetailedLength {
            get {
                return (Nullable<double>)GetProperty("AutoDetailedLength");
            }
        }

        public Nullable<double> AutoGroupBarWeight {
            get {
                return (Nullable<double>)GetProperty("AutoGroupBarWeight");
            }
        }

        /// <summary>
        /// Returns null when the geometry is not usable. Otherwise it converts meters to API units;
        /// for example, 2.5 m times OneMeterInApiUnits().
        /// </summary>
        public Nullable<double> CalculateDetailedLength(IsmConcentratedSurfaceRebarGeometry geom) {
            if (!geom.IsUseable) {
                return null;
            }
            double detailedLength = geom.DetailedBarLength;
            return detailedLength * IsmUnits.OneMeterInApiUnits();
        }

        /// <summary>
        /// Same pattern as CalculateDetailedLength, converting mass in kilograms to API units with
        /// OneKilogramInApiUnits().
        /// </summary>
        public Nullable<double> CalculateGroupBarWeight(IsmConcentratedSurfaceRebarGeometry geom) {
            if (!geom.IsUseable) {
                return null;
            }
            double barWeight = geom.GroupBarMass;
            return barWeight * IsmUnits.OneKilogramInApiUnits();
        }

        #endregion

        #region Explicit interface members

        /// <summary>
        /// Every explicit member for the three interface versions forwards to the matching public
        /// member, so validation and side effects are the same through each version.
        /// </summary>
        Nullable<Int32> Api_3_0.IIsmConcentratedSurfaceRebar.BarCount {
            get { return BarCount; }
            set { BarCount = value; }
        }

        Nullable<double> Api_3_0.IIsmConcentratedSurfaceRebar.BarLength {
            get { return BarLength; }
            set { BarLength = value; }
        }

        bool Api_3_0.IIsmConcentratedSurfaceRebar.CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance) {
            return CopyShadowLayoutPoint(rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        void Api_3_0.IIsmConcentratedSurfaceRebar.FlipLayoutDirection() {
            FlipLayoutDirection();
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmConcentratedSurfaceRebar.LayoutDirection {
            get { return LayoutDirection; }
            // The incoming point is converted with SC.Cast and then assigned through the public
            // setter.
            set { LayoutDirection = SC.Cast(value); }
        }

        Api_3_0.IIsmPoint3D Api_3_0.IIsmConcentratedSurfaceRebar.LayoutPoint {
            get { return LayoutPoint; }
            set { LayoutPoint = SC.Cast(value); }
        }

        Nullable<double> Api_3_0.IIsmConcentratedSurfaceRebar.StaggerLength {
            get { return StaggerLength; }
            set { StaggerLength = value; }
        }

        Nullable<Int32> Api_4_0.IIsmConcentratedSurfaceRebar.BarCount {
            get { return BarCount; }
            set { BarCount = value; }
        }

        Nullable<double> Api_4_0.IIsmConcentratedSurfaceRebar.BarLength {
            get { return BarLength; }
            set { BarLength = value; }
        }

        bool Api_4_0.IIsmConcentratedSurfaceRebar.CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance) {
            return CopyShadowLayoutPoint(rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        void Api_4_0.IIsmConcentratedSurfaceRebar.FlipLayoutDirection() {
            FlipLayoutDirection();
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmConcentratedSurfaceRebar.LayoutDirection {
            get { return LayoutDirection; }
            set { LayoutDirection = SC.Cast(value); }
        }

        Api_4_0.IIsmPoint3D Api_4_0.IIsmConcentratedSurfaceRebar.LayoutPoint {
            get { return LayoutPoint; }
            set { LayoutPoint = SC.Cast(value); }
        }

        Nullable<double> Api_4_0.IIsmConcentratedSurfaceRebar.StaggerLength {
            get { return StaggerLength; }
            set { StaggerLength = value; }
        }

        Nullable<Int32> Api_5_0.IIsmConcentratedSurfaceRebar.BarCount {
            get { return BarCount; }
            set { BarCount = value; }
        }

        Nullable<double> Api_5_0.IIsmConcentratedSurfaceRebar.BarLength {
            get { return BarLength; }
            set { BarLength = value; }
        }

        bool Api_5_0.IIsmConcentratedSurfaceRebar.CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance) {
            return CopyShadowLayoutPoint(rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        void Api_5_0.IIsmConcentratedSurfaceRebar.FlipLayoutDirection() {
            FlipLayoutDirection();
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmConcentratedSurfaceRebar.LayoutDirection {
            get { return LayoutDirection; }
            set { LayoutDirection = SC.Cast(value); }
        }

        Api_5_0.IIsmPoint3D Api_5_0.IIsmConcentratedSurfaceRebar.LayoutPoint {
            get { return LayoutPoint; }
            set { LayoutPoint = SC.Cast(value); }
        }

        Nullable<double> Api_5_0.IIsmConcentratedSurfaceRebar.StaggerLength {
            get { return StaggerLength; }
            set { StaggerLength = value; }
        }

        Nullable<double> Api_5_0.IIsmConcentratedSurfaceRebar.AutoDetailedLength {
            get { return AutoDetailedLength; }
        }

        Nullable<double> Api_5_0.IIsmConcentratedSurfaceRebar.AutoGroupBarWeight {
            get { return AutoGroupBarWeight; }
        }

        /// <summary>
        /// Builds a new geometry object and returns the computed value without storing it, whereas
        /// UpdateProperties writes the result into AutoDetailedLength.
        /// </summary>
        Nullable<double> Api_5_0.IIsmConcentratedSurfaceRebar.CalculateDetailedLength() {
            IsmConcentratedSurfaceRebarGeometry geom = new IsmConcentratedSurfaceRebarGeometry(EcInstance);
            return CalculateDetailedLength(geom);
        }

        /// <summary>
        /// Like the detailed-length method above: computes a new weight without updating
        /// AutoGroupBarWeight.
        /// </summary>
        Nullable<double> Api_5_0.IIsmConcentratedSurfaceRebar.CalculateGroupBarWeight() {
            IsmConcentratedSurfaceRebarGeometry geom = new IsmConcentratedSurfaceRebarGeometry(EcInstance);
            return CalculateGroupBarWeight(geom);
        }

        #endregion

        #endregion /* API */
    }
}
