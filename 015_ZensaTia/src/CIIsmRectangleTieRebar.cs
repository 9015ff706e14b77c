/*
 * Adapts one rectangle tie rebar object from the external structural API to this assembly's own
 * interfaces, so that callers work with ZensaTia and WellaNor types instead of the API's types.
 * The constructor stores the API object and builds one nullable-value wrapper for each scalar
 * property, and the property getters hand back those cached wrappers. Properties that hold objects
 * are wrapped again on every read, and a null from the API is passed through as null. Setters and
 * methods unwrap their arguments with GetInterface before forwarding the call. All fields are set
 * in the constructor and never reassigned.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
    #region CIIsmRectangleTieRebar
    /// <summary>
    /// Hidden from COM type export. Several interfaces are implemented explicitly, so their members
    /// can be reached only through a reference of that interface type, not through a variable of
    /// this class.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmRectangleTieRebar : ITypeCast
        ,  IIsmRectangleTieRebar
        ,  IIsmPerpendicularRebar
        ,  IIsmRebar
        ,  IIsmSubObject
        ,  IIsmObject
        ,  IIsmPropertyHolder
    {
        #region members
        /// <summary>
        /// The single API object that every member reads from or forwards to; the ITypeCast methods
        /// return it unchanged.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar mIIsmRectangleTieRebar;
        #endregion
        #region constructor
        /// <summary>
        /// The argument is not checked for null here. Each wrapper below receives this same API
        /// object, so every one of them and this instance share one underlying rebar.
        /// </summary>
        public CIIsmRectangleTieRebar(Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar IIsmRectangleTieRebar)
        {
            mIIsmRectangleTieRebar = IIsmRectangleTieRebar;
            // Each wrapper is created once here, so each scalar property returns the same instance
            // for the life of this object; for example, two reads of Depth give reference-equal
            // results.
            mDepth = new CIIsmRectangleTieRebar_Depth(IIsmRectangleTieRebar);
            mWidth = new CIIsmRectangleTieRebar_Width(IIsmRectangleTieRebar);
            mSpacing = new CIIsmRectangleTieRebar_Spacing(IIsmRectangleTieRebar);
            mActualSpacing = new CIIsmRectangleTieRebar_ActualSpacing(IIsmRectangleTieRebar);
            mSpaceCount = new CIIsmRectangleTieRebar_SpaceCount(IIsmRectangleTieRebar);
            mStartHookDirection = new CIIsmRectangleTieRebar_StartHookDirection(IIsmRectangleTieRebar);
            mEndHookDirection = new CIIsmRectangleTieRebar_EndHookDirection(IIsmRectangleTieRebar);
            mAutoBarCount = new CIIsmRectangleTieRebar_AutoBarCount(IIsmRectangleTieRebar);
            mAutoDetailedLength = new CIIsmRectangleTieRebar_AutoDetailedLength(IIsmRectangleTieRebar);
            mAutoLayoutLength = new CIIsmRectangleTieRebar_AutoLayoutLength(IIsmRectangleTieRebar);
            mAutoGroupBarWeight = new CIIsmRectangleTieRebar_AutoGroupBarWeight(IIsmRectangleTieRebar);
            mCustomStartHookRadius = new CIIsmRectangleTieRebar_CustomStartHookRadius(IIsmRectangleTieRebar);
            mCustomEndHookRadius = new CIIsmRectangleTieRebar_CustomEndHookRadius(IIsmRectangleTieRebar);
            mCustomStartHookExtension = new CIIsmRectangleTieRebar_CustomStartHookExtension(IIsmRectangleTieRebar);
            mCustomEndHookExtension = new CIIsmRectangleTieRebar_CustomEndHookExtension(IIsmRectangleTieRebar);
            mUse = new CIIsmRectangleTieRebar_Use(IIsmRectangleTieRebar);
            mStartHook = new CIIsmRectangleTieRebar_StartHook(IIsmRectangleTieRebar);
            mEndHook = new CIIsmRectangleTieRebar_EndHook(IIsmRectangleTieRebar);
        }
        #endregion
        #region IIsmRectangleTieRebar Members
        private CIIsmRectangleTieRebar_Depth mDepth;
        /// <summary>
        /// Returns the wrapper cached by the constructor. It is never null, because the field is
        /// assigned once with new and never reassigned.
        /// </summary>
        public WellaNor.INullableDouble Depth
        {
            get
            {
                return mDepth;
            }
        }
        private CIIsmRectangleTieRebar_Width mWidth;
        public WellaNor.INullableDouble Width
        {
            get
            {
                return mWidth;
            }
        }
        #endregion
        #region IIsmPerpendicularRebar Members
        /// <summary>
        /// Explicit implementation: reachable only through IIsmPerpendicularRebar. Each read builds
        /// a new CIIsmCurve3D, so two reads are not reference-equal even when they wrap the same
        /// curve.
        /// </summary>
        IIsmCurve3D IIsmPerpendicularRebar.BarShape
        {
            get
            {
                // The API property is read twice, once for the null test and once to wrap it; a
                // null result is returned as null instead of an empty wrapper.
                if (mIIsmRectangleTieRebar.BarShape == null) { return null; }
                return new CIIsmCurve3D(mIIsmRectangleTieRebar.BarShape);
            }
        }
        /// <summary>
        /// Same null passthrough as BarShape, but the value is wrapped as a 2D curve.
        /// </summary>
        IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape
        {
            get
            {
                if (mIIsmRectangleTieRebar.PlanarBarShape == null) { return null; }
                return new CIIsmCurve2D(mIIsmRectangleTieRebar.PlanarBarShape);
            }
        }
        /// <summary>
        /// The S and T axes are read-only here; both are written together through SetSAxisTAxis
        /// further down.
        /// </summary>
        IIsmPoint3D IIsmPerpendicularRebar.SAxis
        {
            get
            {
                if (mIIsmRectangleTieRebar.SAxis == null) { return null; }
                return new CIIsmPoint3D(mIIsmRectangleTieRebar.SAxis);
            }
        }
        IIsmPoint3D IIsmPerpendicularRebar.TAxis
        {
            get
            {
                if (mIIsmRectangleTieRebar.TAxis == null) { return null; }
                return new CIIsmPoint3D(mIIsmRectangleTieRebar.TAxis);
            }
        }
        IIsmCurve3D IIsmPerpendicularRebar.LayoutPath
        {
            get
            {
                if (mIIsmRectangleTieRebar.LayoutPath == null) { return null; }
                return new CIIsmCurve3D(mIIsmRectangleTieRebar.LayoutPath);
            }
            // value must be non-null, because GetInterface is called on it; a null argument raises
            // a NullReferenceException before the API is reached.
            set
            {
                mIIsmRectangleTieRebar.LayoutPath = value.GetInterface();
            }
        }
        /// <summary>
        /// Spacing and ActualSpacing are separate cached wrappers that share the same API object.
        /// </summary>
        private CIIsmRectangleTieRebar_Spacing mSpacing;
        public WellaNor.INullableDouble Spacing
        {
            get
            {
                return mSpacing;
            }
        }
        private CIIsmRectangleTieRebar_ActualSpacing mActualSpacing;
        public WellaNor.INullableDouble ActualSpacing
        {
            get
            {
                return mActualSpacing;
            }
        }
        private CIIsmRectangleTieRebar_SpaceCount mSpaceCount;
        /// <summary>
        /// Unlike the double-valued properties, this one is exposed as an INullableInt wrapper.
        /// </summary>
        public WellaNor.INullableInt SpaceCount
        {
            get
            {
                return mSpaceCount;
            }
        }
        private CIIsmRectangleTieRebar_StartHookDirection mStartHookDirection;
        public WellaNor.INullableDouble StartHookDirection
        {
            get
            {
                return mStartHookDirection;
            }
        }
        private CIIsmRectangleTieRebar_EndHookDirection mEndHookDirection;
        public WellaNor.INullableDouble EndHookDirection
        {
            get
            {
                return mEndHookDirection;
            }
        }
        /// <summary>
        /// All four hook axis getters follow the same pattern: null passes through as null, and
        /// anything else becomes a new CIIsmRebarHookAxes on each read.
        /// </summary>
        IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes
        {
            get
            {
                if (mIIsmRectangleTieRebar.StartHookLocalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(mIIsmRectangleTieRebar.StartHookLocalAxes);
            }
        }
        IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes
        {
            get
            {
                if (mIIsmRectangleTieRebar.StartHookGlobalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(mIIsmRectangleTieRebar.StartHookGlobalAxes);
            }
        }
        IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes
        {
            get
            {
                if (mIIsmRectangleTieRebar.EndHookLocalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(mIIsmRectangleTieRebar.EndHookLocalAxes);
            }
        }
        IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes
        {
            get
            {
                if (mIIsmRectangleTieRebar.EndHookGlobalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(mIIsmRectangleTieRebar.EndHookGlobalAxes);
            }
        }
        /// <summary>
        /// The Auto* properties return wrappers cached at construction. The Calculate* methods near
        /// the end instead return either null or a new wrapper on every call.
        /// </summary>
        private CIIsmRectangleTieRebar_AutoBarCount mAutoBarCount;
        public WellaNor.INullableInt AutoBarCount
        {
            get
            {
                return mAutoBarCount;
            }
        }
        private CIIsmRectangleTieRebar_AutoDetailedLength mAutoDetailedLength;
        public WellaNor.INullableDouble AutoDetailedLength
        {
            get
            {
                return mAutoDetailedLength;
            }
        }
        private CIIsmRectangleTieRebar_AutoLayoutLength mAutoLayoutLength;
        public WellaNor.INullableDouble AutoLayoutLength
        {
            get
            {
                return mAutoLayoutLength;
            }
        }
        private CIIsmRectangleTieRebar_AutoGroupBarWeight mAutoGroupBarWeight;
        public WellaNor.INullableDouble AutoGroupBarWeight
        {
            get
            {
                return mAutoGroupBarWeight;
            }
        }
        #endregion
        #region IIsmRebar Members
        /// <summary>
        /// A null list from the API gives null; otherwise each read wraps the API list in a new
        /// CIList_double_.
        /// </summary>
        WellaNor.IList_double_ IIsmRebar.CustomBendRadii
        {
            get
            {
                if (mIIsmRectangleTieRebar.CustomBendRadii != null)
                {
                    return new WellaNor.CIList_double_(mIIsmRectangleTieRebar.CustomBendRadii);
                }
                return null;
            }
            set
            {
                // value must be non-null for the same reason as the LayoutPath setter:
                // GetInterface is called on it directly.
                mIIsmRectangleTieRebar.CustomBendRadii = value.GetInterface();
            }
        }
        /// <summary>
        /// The four custom hook radius and extension properties are cached INullableDouble wrappers
        /// built in the constructor.
        /// </summary>
        private CIIsmRectangleTieRebar_CustomStartHookRadius mCustomStartHookRadius;
        public WellaNor.INullableDouble CustomStartHookRadius
        {
            get
            {
                return mCustomStartHookRadius;
            }
        }
        private CIIsmRectangleTieRebar_CustomEndHookRadius mCustomEndHookRadius;
        public WellaNor.INullableDouble CustomEndHookRadius
        {
            get
            {
                return mCustomEndHookRadius;
            }
        }
        private CIIsmRectangleTieRebar_CustomStartHookExtension mCustomStartHookExtension;
        public WellaNor.INullableDouble CustomStartHookExtension
        {
            get
            {
                return mCustomStartHookExtension;
            }
        }
        private CIIsmRectangleTieRebar_CustomEndHookExtension mCustomEndHookExtension;
        public WellaNor.INullableDouble CustomEndHookExtension
        {
            get
            {
                return mCustomEndHookExtension;
            }
        }
        /// <summary>
        /// The getter wraps the material in a new CIIsmRebarMaterial on each read; the setter
        /// unwraps its argument and so needs a non-null value.
        /// </summary>
        IIsmRebarMaterial IIsmRebar.Material
        {
            get
            {
                if (mIIsmRectangleTieRebar.Material == null) { return null; }
                return new CIIsmRebarMaterial(mIIsmRectangleTieRebar.Material);
            }
            set
            {
                mIIsmRectangleTieRebar.Material = value.GetInterface();
            }
        }
        /// <summary>
        /// Exposed through an INullableIsmRebarUse wrapper, not a WellaNor nullable, but it is
        /// cached the same way as the scalar properties.
        /// </summary>
        private CIIsmRectangleTieRebar_Use mUse;
        public INullableIsmRebarUse Use
        {
            get
            {
                return mUse;
            }
        }
        /// <summary>
        /// Same pattern as Material: null passthrough on read, and an unwrapped, non-null argument
        /// on write.
        /// </summary>
        IIsmRebarCage IIsmRebar.Cage
        {
            get
            {
                if (mIIsmRectangleTieRebar.Cage == null) { return null; }
                return new CIIsmRebarCage(mIIsmRectangleTieRebar.Cage);
            }
            set
            {
                mIIsmRectangleTieRebar.Cage = value.GetInterface();
            }
        }
        /// <summary>
        /// This list has no setter here; members are added or removed one at a time through
        /// AddMember and RemoveMember.
        /// </summary>
        IList_IIsmSpanningMember_ IIsmRebar.Members
        {
            get
            {
                if (mIIsmRectangleTieRebar.Members != null)
                {
                    return new CIList_IIsmSpanningMember_(mIIsmRectangleTieRebar.Members);
                }
                return null;
            }
        }
        /// <summary>
        /// StartHook and EndHook are cached INullableIsmRebarHook wrappers, separate from the hook
        /// direction, radius and extension wrappers.
        /// </summary>
        private CIIsmRectangleTieRebar_StartHook mStartHook;
        public INullableIsmRebarHook StartHook
        {
            get
            {
                return mStartHook;
            }
        }
        private CIIsmRectangleTieRebar_EndHook mEndHook;
        public INullableIsmRebarHook EndHook
        {
            get
            {
                return mEndHook;
            }
        }
        #endregion
        #region IIsmObject Members
        #region properties
        /// <summary>
        /// Id, ShortId and IsValid are public and are returned as the API gives them, because
        /// strings and bools need no wrapping.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmRectangleTieRebar.Id;
            }
        }
        public string ShortId
        {
            get
            {
                return mIIsmRectangleTieRebar.ShortId;
            }
        }
        public bool IsValid
        {
            get
            {
                return mIIsmRectangleTieRebar.IsValid;
            }
        }
        /// <summary>
        /// Returns a new CIIsmModel on each read, or null when the API reports no model.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                if (mIIsmRectangleTieRebar.Model == null) { return null; }
                return new CIIsmModel(mIIsmRectangleTieRebar.Model);
            }
        }
        /// <summary>
        /// The API value is returned without conversion.
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return mIIsmRectangleTieRebar.IsmType;
            }
        }
        /// <summary>
        /// Both accessors pass straight through; no check is made on the new name before it is
        /// written.
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmRectangleTieRebar.Name;
            }
            set
            {
                mIIsmRectangleTieRebar.Name = value;
            }
        }
        public bool IsSubObject
        {
            get
            {
                return mIIsmRectangleTieRebar.IsSubObject;
            }
        }
        /// <summary>
        /// The shadow object is always wrapped as a generic CIIsmObject, whatever kind of object
        /// the API returns.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmRectangleTieRebar.ShadowObject == null) { return null; }
                return new CIIsmObject(mIIsmRectangleTieRebar.ShadowObject);
            }
        }
        /// <summary>
        /// A null list gives null; otherwise each read builds a new CIList_IIsmSubStructure_.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                if (mIIsmRectangleTieRebar.AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(mIIsmRectangleTieRebar.AssignedToSubStructures);
                }
                return null;
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// The public GetInterface returns the most specific API type. The explicit ITypeCast
        /// overloads below return the same object typed as its base interfaces.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar GetInterface()
        {
            return mIIsmRectangleTieRebar;
        }
        /// <summary>
        /// Both axes are unwrapped before the single forwarded call, so neither argument may be
        /// null.
        /// </summary>
        void IIsmPerpendicularRebar.SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis)
        {
            mIIsmRectangleTieRebar.SetSAxisTAxis(sAxis.GetInterface(), tAxis.GetInterface());
        }
        bool IIsmPerpendicularRebar.HasSkewLayout()
        {
            return mIIsmRectangleTieRebar.HasSkewLayout();
        }
        bool IIsmPerpendicularRebar.HasPerpendicularLayout()
        {
            return mIIsmRectangleTieRebar.HasPerpendicularLayout();
        }
        /// <summary>
        /// A null from the API is returned as null rather than as a wrapper holding no value; for
        /// example, a count of 12 comes back as a new CINullableInt holding 12.
        /// </summary>
        WellaNor.INullableInt IIsmPerpendicularRebar.CalculateBarCount()
        {
            int? value = mIIsmRectangleTieRebar.CalculateBarCount();
            if (!value.HasValue) { return null; }
            return new WellaNor.CINullableInt(value);
        }
        /// <summary>
        /// Same null-or-new-wrapper rule as CalculateBarCount, applied to a double; for example,
        /// 3.5 becomes a new CINullableDouble holding 3.5.
        /// </summary>
        WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength()
        {
            double? value = mIIsmRectangleTieRebar.CalculateDetailedLength();
            if (!value.HasValue) { return null; }
            return new WellaNor.CINullableDouble(value);
        }
        WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength()
        {
            double? value = mIIsmRectangleTieRebar.CalculateLayoutLength();
            if (!value.HasValue) { return null; }
            return new WellaNor.CINullableDouble(value);
        }
        WellaNor.INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight()
        {
            double? value = mIIsmRectangleTieRebar.CalculateGroupBarWeight();
            if (!value.HasValue) { return null; }
            return new WellaNor.CINullableDouble(value);
        }
        /// <summary>
        /// PutInStandardForm, FlipLayoutPath and FlipSAxis forward with nothing to unwrap; the two
        /// flips pass the API's bool back unchanged.
        /// </summary>
        void IIsmPerpendicularRebar.PutInStandardForm()
        {
            mIIsmRectangleTieRebar.PutInStandardForm();
        }
        bool IIsmPerpendicularRebar.FlipLayoutPath()
        {
            return mIIsmRectangleTieRebar.FlipLayoutPath();
        }
        bool IIsmPerpendicularRebar.FlipSAxis()
        {
            return mIIsmRectangleTieRebar.FlipSAxis();
        }
        /// <summary>
        /// The three tolerances are forwarded in the same r, s, t order; nothing here checks their
        /// sign or range.
        /// </summary>
        bool IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
        {
            return mIIsmRectangleTieRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
        }
        bool IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            return mIIsmRectangleTieRebar.CopyShadowShapeDimensions(lengthTolerance, angleTolerance);
        }
        /// <summary>
        /// The member is unwrapped with GetInterface, so it must be non-null; the API's bool result
        /// is returned as given.
        /// </summary>
        bool IIsmRebar.AddMember(IIsmSpanningMember member)
        {
            return mIIsmRectangleTieRebar.AddMember(member.GetInterface());
        }
        bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
        {
            return mIIsmRectangleTieRebar.RemoveMember(member.GetInterface());
        }
        /// <summary>
        /// Forwards directly. This wrapper keeps its API reference afterwards, and what IsValid
        /// then reports is left to the API.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            mIIsmRectangleTieRebar.RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmRectangleTieRebar.ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmRectangleTieRebar.CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmRectangleTieRebar.CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmRectangleTieRebar.SupportsCommand(command);
        }
        /// <summary>
        /// The parameters array is unwrapped, but the result is returned as the raw object from the
        /// API, with no wrapping.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return mIIsmRectangleTieRebar.Command(command, parameters.GetInterface());
        }
        /// <summary>
        /// otherObject is unwrapped to its API interface before the comparison, so it must be
        /// non-null.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return mIIsmRectangleTieRebar.EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmRectangleTieRebar.DifferencesFrom(otherObject.GetInterface());
        }
        /// <summary>
        /// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;; an object that does not
        /// implement that interface raises an InvalidCastException. The API result is wrapped in a
        /// new CIList_IIsmStandardsError_.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(mIIsmRectangleTieRebar.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
        }
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmRectangleTieRebar.AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmRectangleTieRebar.RemoveFromSubStructure(subStructure.GetInterface());
        }
        /// <summary>
        /// Property values move in both directions as plain objects, with no wrapping or conversion
        /// here.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmRectangleTieRebar.GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmRectangleTieRebar.GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmRectangleTieRebar.SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmRectangleTieRebar.IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmRectangleTieRebar.IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmRectangleTieRebar.ClearProperty(propertyName);
        }
        /// <summary>
        /// The API result is stored in a local so that it is read once, then null passes through
        /// and anything else is wrapped.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo _ret_val_ = mIIsmRectangleTieRebar.GetPropertyInfo(propertyName);
            if (_ret_val_ == null) { return null; }
            return new CIIsmPropertyInfo(_ret_val_);
        }
        /// <summary>
        /// SupportedProperties, DefinedProperties and DefinedCustomProperties each wrap the API's
        /// string list in a new CIList_string_ on every call.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmRectangleTieRebar.SupportedProperties());
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmRectangleTieRebar.DefinedProperties());
        }
        /// <summary>
        /// The user value string and custom property calls pass names and values straight through
        /// as strings.
        /// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmRectangleTieRebar.GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmRectangleTieRebar.SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmRectangleTieRebar.GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmRectangleTieRebar.SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmRectangleTieRebar.ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmRectangleTieRebar.ClearAllCustomProperties();
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmRectangleTieRebar.DefinedCustomProperties());
        }
        /// <summary>
        /// propertiesToKeep is unwrapped with GetInterface, so it must be non-null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            mIIsmRectangleTieRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        #endregion
        #endregion
        #region ITypeCast Members
        /// <summary>
        /// Each ITypeCast overload returns the same stored object, typed as the API interface that
        /// matches the wrapper interface named in the method.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar IIsmPerpendicularRebar.GetInterface()
        {
            return mIIsmRectangleTieRebar;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
        {
            return mIIsmRectangleTieRebar;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            return mIIsmRectangleTieRebar;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmRectangleTieRebar;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmRectangleTieRebar;
        }
        /// <summary>
        /// Returns the wrapped API object typed only as object, for callers that do not know its
        /// interface.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmRectangleTieRebar;
        }
        #endregion
    }
    #endregion
}
