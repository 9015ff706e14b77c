/*
 * Lets .NET callers use a COM custom perpendicular rebar through the managed interfaces for custom
 * perpendicular rebar, perpendicular rebar, rebar, object, sub-object and property holder. Every
 * member delegates to the one COM reference given to the constructor. COM objects coming back are
 * wrapped in matching C-prefixed managed wrappers, and managed arguments are turned back into COM
 * objects with GetInterface before the call passes through. Nullable scalar properties are served
 * by per-property wrapper objects that are built once in the constructor and share that same COM
 * reference. Most getters that return a COM object test it for null and then return null rather
 * than a wrapper.
 */
namespace ZensaTia {
    using Bentley.Structural.Ism.Api_5_0;
    using WellaNor;
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime;


    /// <summary>The COM compliant .Net implementation of <see href="IIsmCustomPerpendicularRebar" />.</summary>
	[ComVisible(false)]
	public class CIIsmCustomPerpendicularRebar: ITypeCast, IIsmCustomPerpendicularRebar { 

        /// <summary>
        /// The single COM reference that every member delegates to. It is assigned only in the
        /// constructor and never replaced, so every wrapper handed out by this instance describes
        /// the same underlying rebar.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar mIIsmCustomPerpendicularRebar;

        /// <summary>
        /// One wrapper per nullable scalar property. Each is built in the constructor around the
        /// same COM reference and returned unchanged by its property getter, so repeated reads of
        /// Spacing, for example, give back the same wrapper object.
        /// </summary>
        private CIIsmCustomPerpendicularRebar_Spacing mSpacing;
        private CIIsmCustomPerpendicularRebar_ActualSpacing mActualSpacing;
        private CIIsmCustomPerpendicularRebar_SpaceCount mSpaceCount;
        private CIIsmCustomPerpendicularRebar_StartHookDirection mStartHookDirection;
        private CIIsmCustomPerpendicularRebar_EndHookDirection mEndHookDirection;
        private CIIsmCustomPerpendicularRebar_AutoBarCount mAutoBarCount;
        private CIIsmCustomPerpendicularRebar_AutoDetailedLength mAutoDetailedLength;
        private CIIsmCustomPerpendicularRebar_AutoLayoutLength mAutoLayoutLength;
        private CIIsmCustomPerpendicularRebar_AutoGroupBarWeight mAutoGroupBarWeight;
        private CIIsmCustomPerpendicularRebar_CustomStartHookRadius mCustomStartHookRadius;
        private CIIsmCustomPerpendicularRebar_CustomEndHookRadius mCustomEndHookRadius;
        private CIIsmCustomPerpendicularRebar_CustomStartHookExtension mCustomStartHookExtension;
        private CIIsmCustomPerpendicularRebar_CustomEndHookExtension mCustomEndHookExtension;
        private CIIsmCustomPerpendicularRebar_Use mUse;
        private CIIsmCustomPerpendicularRebar_StartHook mStartHook;
        private CIIsmCustomPerpendicularRebar_EndHook mEndHook;

        /// <summary>
        /// Stores the given COM object as is, with no null test, and passes it to every
        /// nullable-property wrapper. From construction on, this object and all those wrappers
        /// share that one reference.
        /// </summary>
        public CIIsmCustomPerpendicularRebar(Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar IIsmCustomPerpendicularRebar) {

            mIIsmCustomPerpendicularRebar = IIsmCustomPerpendicularRebar;

            // The wrappers are created eagerly here rather than on first access. The property
            // getters below return these fields directly and have no fallback, so these
            // assignments must stay in the constructor.
            mSpacing = new CIIsmCustomPerpendicularRebar_Spacing(IIsmCustomPerpendicularRebar);
            mActualSpacing = new CIIsmCustomPerpendicularRebar_ActualSpacing(IIsmCustomPerpendicularRebar);
            mSpaceCount = new CIIsmCustomPerpendicularRebar_SpaceCount(IIsmCustomPerpendicularRebar);
            mStartHookDirection = new CIIsmCustomPerpendicularRebar_StartHookDirection(IIsmCustomPerpendicularRebar);
            mEndHookDirection = new CIIsmCustomPerpendicularRebar_EndHookDirection(IIsmCustomPerpendicularRebar);
            mAutoBarCount = new CIIsmCustomPerpendicularRebar_AutoBarCount(IIsmCustomPerpendicularRebar);
            mAutoDetailedLength = new CIIsmCustomPerpendicularRebar_AutoDetailedLength(IIsmCustomPerpendicularRebar);
            mAutoLayoutLength = new CIIsmCustomPerpendicularRebar_AutoLayoutLength(IIsmCustomPerpendicularRebar);
            mAutoGroupBarWeight = new CIIsmCustomPerpendicularRebar_AutoGroupBarWeight(IIsmCustomPerpendicularRebar);
            mCustomStartHookRadius = new CIIsmCustomPerpendicularRebar_CustomStartHookRadius(IIsmCustomPerpendicularRebar);
            mCustomEndHookRadius = new CIIsmCustomPerpendicularRebar_CustomEndHookRadius(IIsmCustomPerpendicularRebar);
            mCustomStartHookExtension = new CIIsmCustomPerpendicularRebar_CustomStartHookExtension(IIsmCustomPerpendicularRebar);
            mCustomEndHookExtension = new CIIsmCustomPerpendicularRebar_CustomEndHookExtension(IIsmCustomPerpendicularRebar);
            mUse = new CIIsmCustomPerpendicularRebar_Use(IIsmCustomPerpendicularRebar);
            mStartHook = new CIIsmCustomPerpendicularRebar_StartHook(IIsmCustomPerpendicularRebar);
            mEndHook = new CIIsmCustomPerpendicularRebar_EndHook(IIsmCustomPerpendicularRebar);
        }


        /// <summary>
        /// Explicit implementation for the custom rebar interface. A non-null COM curve is wrapped
        /// in a new CIIsmCurve3D on every read, so two reads give two distinct wrapper objects
        /// around the result.
        /// </summary>
        IIsmCurve3D IIsmCustomPerpendicularRebar.BarShape {
            get {
                // The COM property is read once for the null test and again for the value, so on a
                // non-null result the COM getter runs twice.
                if (mIIsmCustomPerpendicularRebar.BarShape == null) {
                  return null;
                }
                else {
                  return new CIIsmCurve3D(this.mIIsmCustomPerpendicularRebar.BarShape);
                }
            }
            set {
              // Stores the COM curve taken from the managed argument through GetInterface. Nothing
              // is cached on this side, so the next get builds a fresh wrapper from whatever the
              // COM object then returns.
              this.mIIsmCustomPerpendicularRebar.BarShape = value.GetInterface();
            }
        }

        /// <summary>
        /// Same read-twice-and-wrap pattern as BarShape, but for the planar 2D shape, which is
        /// wrapped in CIIsmCurve2D.
        /// </summary>
        IIsmCurve2D IIsmCustomPerpendicularRebar.PlanarBarShape {
            get {
                if (mIIsmCustomPerpendicularRebar.PlanarBarShape == null) {
                  return null;
                }
                else {
                  return new CIIsmCurve2D(this.mIIsmCustomPerpendicularRebar.PlanarBarShape);
                }
            }
            // Writes the COM curve unwrapped from the argument. A later get returns a new
            // CIIsmCurve2D, not the object passed in here.
            set {
              this.mIIsmCustomPerpendicularRebar.PlanarBarShape = value.GetInterface();
            }
        }

        /// <summary>
        /// This view of BarShape has no setter; writes go through the custom interface's BarShape
        /// above. The null test reads the property on the custom interface, while the value is read
        /// through a cast to the COM perpendicular interface.
        /// </summary>
        IIsmCurve3D IIsmPerpendicularRebar.BarShape {
            get {
                if (mIIsmCustomPerpendicularRebar.BarShape == null) {
                  return null;
                }
                else {
                  return new CIIsmCurve3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).BarShape);
                }
            }
        }

        /// <summary>
        /// Read-only planar shape for the perpendicular interface. It follows the same split as the
        /// BarShape view: the null test uses the custom interface and the value goes through the
        /// perpendicular cast.
        /// </summary>
        IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape {
            get {
                if (mIIsmCustomPerpendicularRebar.PlanarBarShape == null) {
                  return null;
                }
                else {
                  return new CIIsmCurve2D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).PlanarBarShape);
                }
            }
        }

        /// <summary>
        /// SAxis has no setter on this view. Both axes are changed together through SetSAxisTAxis
        /// further down. A non-null result gets a new CIIsmPoint3D on each read.
        /// </summary>
        IIsmPoint3D IIsmPerpendicularRebar.SAxis {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).SAxis == null) {
                  return null;
                }
                else {
                  return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).SAxis);
                }
            }
        }

        /// <summary>
        /// TAxis is read the same way as SAxis, and the same pairing with SetSAxisTAxis applies to
        /// writes.
        /// </summary>
        IIsmPoint3D IIsmPerpendicularRebar.TAxis {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).TAxis == null) {
                  return null;
                }
                else {
                  return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).TAxis);
                }
            }
        }

        /// <summary>
        /// Here the null test, the wrapped value and the setter all go through the COM
        /// perpendicular interface. Each non-null read returns a new CIIsmCurve3D.
        /// </summary>
        IIsmCurve3D IIsmPerpendicularRebar.LayoutPath {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).LayoutPath == null) {
                  return null;
                }
                else {
                  return new CIIsmCurve3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).LayoutPath);
                }
            }
            // Writes the COM curve unwrapped from the managed argument through the perpendicular
            // interface.
            set {
              ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).LayoutPath = value.GetInterface();
            }
        }

        /// <summary>
        /// Returns the wrapper built in the constructor. The property itself is never null, even
        /// when the COM object holds no spacing value.
        /// </summary>
        public INullableDouble Spacing {
            get {
                return this.mSpacing;
            }
        }

        /// <summary>
        /// Returns the shared wrapper for the actual spacing, set up in the constructor like
        /// Spacing.
        /// </summary>
        public INullableDouble ActualSpacing {
            get {
                return this.mActualSpacing;
            }
        }

        /// <summary>
        /// Integer counterpart of the spacing wrappers. It returns the one
        /// CIIsmCustomPerpendicularRebar_SpaceCount instance created at construction.
        /// </summary>
        public INullableInt SpaceCount {
            get {
                return this.mSpaceCount;
            }
        }

        /// <summary>
        /// Start and end hook directions are exposed as the stored nullable-double wrappers, not as
        /// values read on each call.
        /// </summary>
        public INullableDouble StartHookDirection {
            get {
                return this.mStartHookDirection;
            }
        }

        public INullableDouble EndHookDirection {
            get {
                return this.mEndHookDirection;
            }
        }

        /// <summary>
        /// The hook-axes getters are read-only and build a new CIIsmRebarHookAxes on each non-null
        /// read. The local and global variants for both hook ends below follow this same pattern.
        /// </summary>
        IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).StartHookLocalAxes == null) {
                  return null;
                }
                else {
                  return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).StartHookLocalAxes);
                }
            }
        }

        IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).StartHookGlobalAxes == null) {
                  return null;
                }
                else {
                  return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).StartHookGlobalAxes);
                }
            }
        }

        IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).EndHookLocalAxes == null) {
                  return null;
                }
                else {
                  return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).EndHookLocalAxes);
                }
            }
        }

        IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).EndHookGlobalAxes == null) {
                  return null;
                }
                else {
                  return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mIIsmCustomPerpendicularRebar).EndHookGlobalAxes);
                }
            }
        }

        /// <summary>
        /// The Auto properties hand back the wrappers stored at construction. In contrast, the
        /// Calculate methods further down query the COM object on each call and return null when it
        /// yields no value.
        /// </summary>
        public INullableInt AutoBarCount {
            get {
                return this.mAutoBarCount;
            }
        }

        public INullableDouble AutoDetailedLength {
            get {
                return this.mAutoDetailedLength;
            }
        }

        public INullableDouble AutoLayoutLength {
            get {
                return this.mAutoLayoutLength;
            }
        }

        public INullableDouble AutoGroupBarWeight {
            get {
                return this.mAutoGroupBarWeight;
            }
        }

        /// <summary>
        /// CustomBendRadii tests for not-null first, then returns a new CIList_double_ around the
        /// COM list. A COM null comes back as null.
        /// </summary>
        IList_double_ IIsmRebar.CustomBendRadii {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomPerpendicularRebar).CustomBendRadii != null) {
                  return new CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mIIsmCustomPerpendicularRebar).CustomBendRadii);
                } else {
                  return null;
                }
            }
            // Replaces the COM list with the one unwrapped from the managed list through
            // GetInterface.
            set {
              ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mIIsmCustomPerpendicularRebar).CustomBendRadii = value.GetInterface();
            }
        }

        /// <summary>
        /// Custom hook radius and extension properties for both ends return the shared wrappers
        /// built in the constructor.
        /// </summary>
        public INullableDouble CustomStartHookRadius {
            get {
                return this.mCustomStartHookRadius;
            }
        }

        public INullableDouble CustomEndHookRadius {
            get {
                return this.mCustomEndHookRadius;
            }
        }

        public INullableDouble CustomStartHookExtension {
            get {
                return this.mCustomStartHookExtension;
            }
        }

        public INullableDouble CustomEndHookExtension {
            get {
                return this.mCustomEndHookExtension;
            }
        }

        /// <summary>
        /// Material is read and written through the COM rebar interface. A non-null read wraps the
        /// result in a new CIIsmRebarMaterial.
        /// </summary>
        IIsmRebarMaterial IIsmRebar.Material {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomPerpendicularRebar).Material == null) {
                  return null;
                }
                else {
                  return new CIIsmRebarMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mIIsmCustomPerpendicularRebar).Material);
                }
            }
            // Stores the COM material unwrapped from the managed argument.
            set {
              ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mIIsmCustomPerpendicularRebar).Material = value.GetInterface();
            }
        }

        /// <summary>
        /// Use returns its stored nullable-enum wrapper, the same instance on every read.
        /// </summary>
        public INullableIsmRebarUse Use {
            get {
                return this.mUse;
            }
        }

        /// <summary>
        /// Cage follows the Material pattern: the null test and the value go through the COM rebar
        /// interface, and each non-null read creates a new CIIsmRebarCage.
        /// </summary>
        IIsmRebarCage IIsmRebar.Cage {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomPerpendicularRebar).Cage == null) {
                  return null;
                }
                else {
                  return new CIIsmRebarCage(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mIIsmCustomPerpendicularRebar).Cage);
                }
            }
            set {
              ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mIIsmCustomPerpendicularRebar).Cage = value.GetInterface();
            }
        }

        /// <summary>
        /// Members has no setter. The membership list is changed through AddMember and RemoveMember
        /// below, and a non-null read wraps the COM list in a new CIList_IIsmSpanningMember_.
        /// </summary>
        IList_IIsmSpanningMember_ IIsmRebar.Members {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomPerpendicularRebar).Members != null) {
                  return new CIList_IIsmSpanningMember_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mIIsmCustomPerpendicularRebar).Members);
                } else {
                  return null;
                }
            }
        }

        /// <summary>
        /// StartHook and EndHook return the nullable hook wrappers created in the constructor.
        /// </summary>
        public INullableIsmRebarHook StartHook {
            get {
                return this.mStartHook;
            }
        }

        public INullableIsmRebarHook EndHook {
            get {
                return this.mEndHook;
            }
        }

        /// <summary>
        /// Id, ShortId, IsValid, Name and IsSubObject pass plain values straight through to and
        /// from the COM object, with no wrapping.
        /// </summary>
        public System.String Id {
            get {
                return this.mIIsmCustomPerpendicularRebar.Id;
            }
        }

        public System.String ShortId {
            get {
                return this.mIIsmCustomPerpendicularRebar.ShortId;
            }
        }

        public System.Boolean IsValid {
            get {
                return this.mIIsmCustomPerpendicularRebar.IsValid;
            }
        }

        /// <summary>
        /// Returns null when the COM model is null; otherwise it returns a new CIIsmModel around
        /// it.
        /// </summary>
        IIsmModel IIsmObject.Model {
            get {
                if (this.mIIsmCustomPerpendicularRebar.Model == null)
                    return null;
                return new CIIsmModel(this.mIIsmCustomPerpendicularRebar.Model);
            }
        }

        /// <summary>
        /// Returns the COM object's type value unchanged.
        /// </summary>
        IsmObjectType IIsmObject.IsmType {
            get {
                return this.mIIsmCustomPerpendicularRebar.IsmType;
            }
        }

        public System.String Name {
            set {
                // Name is the only plain-valued member here with a setter. The string goes to the
                // COM object as given.
                mIIsmCustomPerpendicularRebar.Name = value;
            }
            get {
                return this.mIIsmCustomPerpendicularRebar.Name;
            }
        }


        public System.Boolean IsSubObject {
            get {
                return this.mIIsmCustomPerpendicularRebar.IsSubObject;
            }
        }

        /// <summary>
        /// A non-null shadow is wrapped in the general CIIsmObject whatever its actual kind, so
        /// callers see only the object-level members.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject {
            get {
                if (this.mIIsmCustomPerpendicularRebar.ShadowObject == null)
                    return null;
                return new CIIsmObject(this.mIIsmCustomPerpendicularRebar.ShadowObject);
            }
        }

        /// <summary>
        /// The sub-structure list is wrapped in a new CIList_IIsmSubStructure_ on each non-null
        /// read. A COM null comes back as null.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
            get {
                if (this.mIIsmCustomPerpendicularRebar.AssignedToSubStructures == null)
                    return null;
                return new CIList_IIsmSubStructure_(this.mIIsmCustomPerpendicularRebar.AssignedToSubStructures);
            }
        }

        /// <summary>
        /// Converst the .Net object to an instance of the COM interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar GetInterface() {
            // Returns the reference stored at construction. This method, the explicit GetInterface
            // overloads below and GetOriginalObject all return that same object, typed as the
            // interface each caller asks for.
            return mIIsmCustomPerpendicularRebar;
        }

        /// <inherits doc="IIsmPerpendicularRebar.SetSAxisTAxis" />
        void IIsmPerpendicularRebar.SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).SetSAxisTAxis(sAxis.GetInterface(), tAxis.GetInterface());
        }

        /// <inherits doc="IIsmPerpendicularRebar.HasSkewLayout" />
        System.Boolean IIsmPerpendicularRebar.HasSkewLayout() {
            // Returns the COM boolean unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).HasSkewLayout();
        }

        /// <inherits doc="IIsmPerpendicularRebar.HasPerpendicularLayout" />
        System.Boolean IIsmPerpendicularRebar.HasPerpendicularLayout() {
            // Returns the COM boolean unchanged; it has no dependency on HasSkewLayout.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).HasPerpendicularLayout();
        }

        /// <inherits doc="IIsmPerpendicularRebar.CalculateBarCount" />
        INullableInt IIsmPerpendicularRebar.CalculateBarCount() {
            // The COM call yields a Nullable<int>. If it has no value, the method returns null; if
            // it returns 12, the caller gets a new CINullableInt built from that nullable 12.
            // Callers therefore test the result for null, not for an empty wrapper.
            Nullable<System.Int32> bar_count = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).CalculateBarCount();
            if (!bar_count.HasValue) {
              return null;
            }
            return new CINullableInt(bar_count);

        }

        /// <inherits doc="IIsmPerpendicularRebar.CalculateDetailedLength" />
        INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength() {
            // Same null-or-wrap rule as CalculateBarCount, here for a Nullable<double> length. A
            // missing value gives null, and any present value, including 0.0, gives a new
            // CINullableDouble.
            Nullable<System.Double> detailed_length = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).CalculateDetailedLength();
            if (!detailed_length.HasValue) {
              return null;
            }
            return new CINullableDouble(detailed_length);

        }

        /// <inherits doc="IIsmPerpendicularRebar.CalculateLayoutLength" />
        INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength() {
            // The layout length follows the same rule: null when the COM result has no value,
            // otherwise a new CINullableDouble around it.
            Nullable<System.Double> layout_length = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).CalculateLayoutLength();
            if (!layout_length.HasValue) {
              return null;
            }
            return new CINullableDouble(layout_length);

        }

        /// <inherits doc="IIsmPerpendicularRebar.CalculateGroupBarWeight" />
        INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight() {
            // The group weight is handled like the lengths: a Nullable<double> from COM becomes
            // null or a new CINullableDouble.
            Nullable<System.Double> weight = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).CalculateGroupBarWeight();
            if (!weight.HasValue) {
              return null;
            }
            return new CINullableDouble(weight);

        }

        /// <inherits doc="IIsmPerpendicularRebar.PutInStandardForm" />
        void IIsmPerpendicularRebar.PutInStandardForm() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).PutInStandardForm();
        }

        /// <inherits doc="IIsmPerpendicularRebar.FlipLayoutPath" />
        System.Boolean IIsmPerpendicularRebar.FlipLayoutPath() {
            // The COM boolean result is returned unchanged for the caller to inspect.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).FlipLayoutPath();
        }

        /// <inherits doc="IIsmPerpendicularRebar.FlipSAxis" />
        System.Boolean IIsmPerpendicularRebar.FlipSAxis() {
            // Passes through the COM boolean unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).FlipSAxis();
        }

        /// <inherits doc="IIsmPerpendicularRebar.CopyShadowLayoutPath" />
        System.Boolean IIsmPerpendicularRebar.CopyShadowLayoutPath(System.Double rTolerance, System.Double sTolerance, System.Double tTolerance) {
            // The three tolerance values go to the COM call unchanged and in the same order; its
            // boolean result is returned as is.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
        }

        /// <inherits doc="IIsmPerpendicularRebar.CopyShadowShapeDimensions" />
        System.Boolean IIsmPerpendicularRebar.CopyShadowShapeDimensions(System.Double lengthTolerance, System.Double angleTolerance) {
            // Passes the length and angle tolerances to the COM call unchanged and returns its
            // boolean.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmCustomPerpendicularRebar).CopyShadowShapeDimensions(lengthTolerance, angleTolerance);
        }

        /// <inherits doc="IIsmRebar.AddMember" />
        System.Boolean IIsmRebar.AddMember(IIsmSpanningMember member) {
            // The member is unwrapped through GetInterface, so the argument has to be a managed
            // wrapper able to produce its COM object. The COM boolean is returned as is.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomPerpendicularRebar).AddMember(member.GetInterface());
        }

        /// <inherits doc="IIsmRebar.RemoveMember" />
        System.Boolean IIsmRebar.RemoveMember(IIsmSpanningMember member) {
            // Mirrors AddMember: the member is unwrapped and the COM boolean is passed back.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmCustomPerpendicularRebar).RemoveMember(member.GetInterface());
        }

        /// <inherits doc="IIsmObject.RemoveFromModel" />
        void IIsmObject.RemoveFromModel() {
            // Acts on the COM object only. This wrapper and its nullable-property wrappers keep
            // holding the same reference afterwards.
            mIIsmCustomPerpendicularRebar.RemoveFromModel();
        }

        /// <inherits doc="IIsmObject.ErrorReportingTag" />
        System.String IIsmObject.ErrorReportingTag(System.Boolean longTag) {
            // Passes the longTag flag through and returns the COM string unchanged.
            return mIIsmCustomPerpendicularRebar.ErrorReportingTag(longTag);
        }

        /// <inherits doc="IIsmObject.CopyShadowProperty" />
        System.Boolean IIsmObject.CopyShadowProperty(System.String propertyName) {
            // The property name is passed as given, and the COM boolean comes straight back.
            return mIIsmCustomPerpendicularRebar.CopyShadowProperty(propertyName);
        }

        /// <inherits doc="IIsmObject.CopyAllShadowProperties" />
        System.Boolean IIsmObject.CopyAllShadowProperties() {
            return mIIsmCustomPerpendicularRebar.CopyAllShadowProperties();
        }

        /// <inherits doc="IIsmObject.SupportsCommand" />
        System.Boolean IIsmObject.SupportsCommand(System.String command) {
            // Passes the command string through unchanged and returns the COM result.
            return mIIsmCustomPerpendicularRebar.SupportsCommand(command);
        }

        /// <inherits doc="IIsmObject.Command" />
        System.Object IIsmObject.Command(System.String command, Object_Array parameters) {
            // The managed parameter array is unwrapped before the call. The returned object is
            // passed back without conversion, so COM objects inside it are not turned into managed
            // wrappers.
            return mIIsmCustomPerpendicularRebar.Command(command, parameters.GetInterface());
        }

        /// <inherits doc="IIsmObject.EquivalentTo" />
        System.Boolean IIsmObject.EquivalentTo(IIsmObject otherObject) {
            // The other object is unwrapped through GetInterface, so the comparison happens
            // entirely between COM objects.
            return mIIsmCustomPerpendicularRebar.EquivalentTo(otherObject.GetInterface());
        }

        /// <inherits doc="IIsmObject.DifferencesFrom" />
        System.String IIsmObject.DifferencesFrom(IIsmObject otherObject) {
            // Like EquivalentTo, this unwraps the other object and returns the COM string
            // unchanged.
            return mIIsmCustomPerpendicularRebar.DifferencesFrom(otherObject.GetInterface());
        }

        /// <inherits doc="IIsmObject.StandardsCheck" />
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) {
             // The COM error list is wrapped directly in a new CIList_IIsmStandardsError_; no null
             // test is made on it here. The skip list is unwrapped before the call.
             return new CIList_IIsmStandardsError_(mIIsmCustomPerpendicularRebar.StandardsCheck(skipChecks.GetInterface()));
        }

        /// <inherits doc="IIsmObject.AssignToSubStructure" />
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) {
            // The sub-structure is unwrapped and handed to the COM object. AssignedToSubStructures
            // reflects the change only through what the COM object reports.
            mIIsmCustomPerpendicularRebar.AssignToSubStructure(subStructure.GetInterface());
        }

        /// <inherits doc="IIsmObject.RemoveFromSubStructure" />
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) {
            // Unwraps the sub-structure and passes it to the COM removal call.
            mIIsmCustomPerpendicularRebar.RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <inherits doc="IIsmPropertyHolder.GetProperty" />
        System.Object IIsmPropertyHolder.GetProperty(System.String propertyName) {
            // The property-holder members cast the stored reference to the COM property-holder
            // interface. Names and values pass through as plain strings and objects, without
            // wrapping.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).GetProperty(propertyName);
        }

        /// <inherits doc="IIsmPropertyHolder.GetPropertyOrDefault" />
        System.Object IIsmPropertyHolder.GetPropertyOrDefault(System.String propertyName, System.Object defaultValue) {
            // The default value goes to the COM call unchanged, and the returned object is not
            // converted.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).GetPropertyOrDefault(propertyName, defaultValue);
        }

        /// <inherits doc="IIsmPropertyHolder.SetProperty" />
        void IIsmPropertyHolder.SetProperty(System.String propertyName, System.Object value) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).SetProperty(propertyName, value);
        }

        /// <inherits doc="IIsmPropertyHolder.IsPropertySupported" />
        System.Boolean IIsmPropertyHolder.IsPropertySupported(System.String propertyName) {
            // Returns the COM answer unchanged for the given name.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).IsPropertySupported(propertyName);
        }

        /// <inherits doc="IIsmPropertyHolder.IsPropertyDefined" />
        System.Boolean IIsmPropertyHolder.IsPropertyDefined(System.String propertyName) {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).IsPropertyDefined(propertyName);
        }

        /// <inherits doc="IIsmPropertyHolder.ClearProperty" />
        void IIsmPropertyHolder.ClearProperty(System.String propertyName) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).ClearProperty(propertyName);
        }

        /// <inherits doc="IIsmPropertyHolder.GetPropertyInfo" />
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(System.String propertyName) {
            // Returns null when COM gives no info for the name; otherwise it returns a new
            // CIIsmPropertyInfo around it.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo info = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).GetPropertyInfo(propertyName);
            if (info == null) {
              return null;
            }
            return new CIIsmPropertyInfo(info);
        }

        /// <inherits doc="IIsmPropertyHolder.SupportedProperties" />
        IList_string_ IIsmPropertyHolder.SupportedProperties() {
             // Wraps the COM name list in a new CIList_string_ on every call, with no null test.
             return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).SupportedProperties());
        }

        /// <inherits doc="IIsmPropertyHolder.DefinedProperties" />
        IList_string_ IIsmPropertyHolder.DefinedProperties() {
             // Same wrapping as SupportedProperties, applied to the defined-property list.
             return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).DefinedProperties());
        }

        /// <inherits doc="IIsmPropertyHolder.GetUserValueString" />
        System.String IIsmPropertyHolder.GetUserValueString(System.String propertyName) {
            // The user value string is read from COM for the named property and returned
            // unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).GetUserValueString(propertyName);
        }

        /// <inherits doc="IIsmPropertyHolder.SetUserValueString" />
        void IIsmPropertyHolder.SetUserValueString(System.String propertyName, System.String userValue) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).SetUserValueString(propertyName, userValue);
        }

        /// <inherits doc="IIsmPropertyHolder.GetCustomProperty" />
        System.String IIsmPropertyHolder.GetCustomProperty(System.String propertyName) {
            // Custom properties are read and written as strings through the COM interface,
            // separately from GetProperty and SetProperty.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).GetCustomProperty(propertyName);
        }

        /// <inherits doc="IIsmPropertyHolder.SetCustomProperty" />
        void IIsmPropertyHolder.SetCustomProperty(System.String propertyName, System.String value) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).SetCustomProperty(propertyName, value);
        }

        /// <inherits doc="IIsmPropertyHolder.ClearCustomProperty" />
        void IIsmPropertyHolder.ClearCustomProperty(System.String propertyName) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).ClearCustomProperty(propertyName);
        }

        /// <inherits doc="IIsmPropertyHolder.ClearAllCustomProperties" />
        void IIsmPropertyHolder.ClearAllCustomProperties() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).ClearAllCustomProperties();
        }

        /// <inherits doc="IIsmPropertyHolder.DefinedCustomProperties" />
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties() {
             // Wraps the COM list of defined custom property names in a new CIList_string_.
             return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).DefinedCustomProperties());
        }

        /// <inherits doc="IIsmPropertyHolder.ClearCustomPropertiesExcept" />
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep) {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCustomPerpendicularRebar).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        /// <summary>
        /// Converst the .Net object to an instance of the COM interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar IIsmPerpendicularRebar.GetInterface() {
            // Each explicit GetInterface returns the same stored reference, upcast to the COM
            // interface matching the managed one being implemented.
            return mIIsmCustomPerpendicularRebar;
        }

        /// <summary>
        /// Converst the .Net object to an instance of the COM interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface() {
            // Returns the stored reference typed as the COM rebar interface.
            return mIIsmCustomPerpendicularRebar;
        }

        /// <summary>
        /// Converst the .Net object to an instance of the COM interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() {
            // Returns the stored reference typed as the COM sub-object interface.
            return mIIsmCustomPerpendicularRebar;
        }

        /// <summary>
        /// Converst the .Net object to an instance of the COM interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() {
            // Returns the stored reference typed as the COM object interface.
            return mIIsmCustomPerpendicularRebar;
        }

        /// <summary>
        /// Converst the .Net object to an instance of the COM interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
            // Returns the stored reference typed as the COM property-holder interface.
            return mIIsmCustomPerpendicularRebar;
        }

        /// <summary>
        /// Converst the .Net object to an instance of the COM interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public System.Object GetOriginalObject() {
            // Returns the same COM reference as System.Object, for callers that work through
            // ITypeCast rather than a specific interface.
            return mIIsmCustomPerpendicularRebar;
        }
    }
}
