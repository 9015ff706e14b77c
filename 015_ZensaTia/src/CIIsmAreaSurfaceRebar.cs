/*
 * Adapts one ISM API area-surface-rebar object to the unqualified interfaces of this layer by
 * holding it and routing every member through it. Object-valued results such as curves, points,
 * axes, materials, cages and lists come back in fresh C-prefixed wrappers on each read, with an
 * API null passed back as null. Incoming wrappers are unwrapped with GetInterface before they
 * reach the API. Nullable scalar properties instead return fourteen adapter objects that the
 * constructor builds once. Every GetInterface method and GetOriginalObject hands back the same
 * stored API object, typed as whichever view is asked for.
 */
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
#pragma warning disable 1591

namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) keeps this adapter out of COM type export. Implementing ITypeCast plus the
    /// whole chain from area-surface rebar down to property holder lets one instance be passed
    /// wherever any of those views is expected.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmAreaSurfaceRebar : ITypeCast, IIsmAreaSurfaceRebar
        , IIsmSurfaceRebar
        , IIsmRebar
        , IIsmSubObject
        , IIsmObject
        , IIsmPropertyHolder
    {

        #region protected def. vars.

        /// <summary>
        /// Stored by the constructor and never reassigned. Every member reaches the API through
        /// this field, either directly or through the adapter fields below, which were handed the
        /// same reference.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mIIsmAreaSurfaceRebar;
        /// <summary>
        /// Adapter fields for the nullable scalar properties. Each is created once by the
        /// constructor and returned as-is by its property, so callers get the identical, non-null
        /// instance on every read.
        /// </summary>
        private CIIsmAreaSurfaceRebar_EndAndSideCover mEndAndSideCover;
        private CIIsmAreaSurfaceRebar_ConsiderMemberOpenings mConsiderMemberOpenings;
        private CIIsmAreaSurfaceRebar_AutoBarCount mAutoBarCount;
        private CIIsmAreaSurfaceRebar_AutoGroupBarWeight mAutoGroupBarWeight;
        private CIIsmAreaSurfaceRebar_BarSpacing mBarSpacing;
        private CIIsmAreaSurfaceRebar_StartHookDirection mStartHookDirection;
        private CIIsmAreaSurfaceRebar_EndHookDirection mEndHookDirection;
        private CIIsmAreaSurfaceRebar_CustomStartHookRadius mCustomStartHookRadius;
        private CIIsmAreaSurfaceRebar_CustomEndHookRadius mCustomEndHookRadius;
        private CIIsmAreaSurfaceRebar_CustomStartHookExtension mCustomStartHookExtension;
        private CIIsmAreaSurfaceRebar_CustomEndHookExtension mCustomEndHookExtension;
        private CIIsmAreaSurfaceRebar_Use mUse;
        private CIIsmAreaSurfaceRebar_StartHook mStartHook;
        private CIIsmAreaSurfaceRebar_EndHook mEndHook;

        #endregion


        #region constructor

        /// <summary>
        /// The argument is stored as given, with no null check. The same reference is passed to all
        /// fourteen adapter constructors, so they and this class share one underlying object.
        /// </summary>
        public CIIsmAreaSurfaceRebar(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar IIsmAreaSurfaceRebar)
        {
            mIIsmAreaSurfaceRebar = IIsmAreaSurfaceRebar;
            mEndAndSideCover = new CIIsmAreaSurfaceRebar_EndAndSideCover(IIsmAreaSurfaceRebar);
            mConsiderMemberOpenings = new CIIsmAreaSurfaceRebar_ConsiderMemberOpenings(IIsmAreaSurfaceRebar);
            mAutoBarCount = new CIIsmAreaSurfaceRebar_AutoBarCount(IIsmAreaSurfaceRebar);
            mAutoGroupBarWeight = new CIIsmAreaSurfaceRebar_AutoGroupBarWeight(IIsmAreaSurfaceRebar);
            mBarSpacing = new CIIsmAreaSurfaceRebar_BarSpacing(IIsmAreaSurfaceRebar);
            mStartHookDirection = new CIIsmAreaSurfaceRebar_StartHookDirection(IIsmAreaSurfaceRebar);
            mEndHookDirection = new CIIsmAreaSurfaceRebar_EndHookDirection(IIsmAreaSurfaceRebar);
            mCustomStartHookRadius = new CIIsmAreaSurfaceRebar_CustomStartHookRadius(IIsmAreaSurfaceRebar);
            mCustomEndHookRadius = new CIIsmAreaSurfaceRebar_CustomEndHookRadius(IIsmAreaSurfaceRebar);
            mCustomStartHookExtension = new CIIsmAreaSurfaceRebar_CustomStartHookExtension(IIsmAreaSurfaceRebar);
            mCustomEndHookExtension = new CIIsmAreaSurfaceRebar_CustomEndHookExtension(IIsmAreaSurfaceRebar);
            mUse = new CIIsmAreaSurfaceRebar_Use(IIsmAreaSurfaceRebar);
            mStartHook = new CIIsmAreaSurfaceRebar_StartHook(IIsmAreaSurfaceRebar);
            mEndHook = new CIIsmAreaSurfaceRebar_EndHook(IIsmAreaSurfaceRebar);
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, LayoutBoundary

        IIsmCurve3D IIsmAreaSurfaceRebar.LayoutBoundary
        {
            get
            {
                // The API property is read twice, once for the null test and once to wrap it. Each
                // non-null read returns a new CIIsmCurve3D, so two reads give different wrapper
                // instances over the API's curve and should not be compared by reference.
                if (mIIsmAreaSurfaceRebar.LayoutBoundary == null) { return null; }
                return new CIIsmCurve3D(mIIsmAreaSurfaceRebar.LayoutBoundary);
            }
            set
            {
                // Unwraps the caller's curve wrapper with GetInterface and assigns the raw API
                // curve. The getter's null-to-null mapping has no counterpart on this side.
                mIIsmAreaSurfaceRebar.LayoutBoundary = value.GetInterface();
            }
        }

        #endregion

        #region Property EndAndSideCover

        /// <summary>
        /// Returns the adapter cached in the constructor, never null. Reading or setting the cover
        /// value happens through that adapter, not through this class.
        /// </summary>
        public INullableDouble EndAndSideCover
        {
            get
            {
                return mEndAndSideCover;
            }
        }

        #endregion

        #region Property ConsiderMemberOpenings

        public INullableBool ConsiderMemberOpenings
        {
            get
            {
                return mConsiderMemberOpenings;
            }
        }

        #endregion

        #region Property AutoBarCount

        /// <summary>
        /// This is the stored-count adapter. It is separate from CalculateBarCount further down,
        /// which asks the API to compute a count and can return null.
        /// </summary>
        public INullableInt AutoBarCount
        {
            get
            {
                return mAutoBarCount;
            }
        }

        #endregion

        #region Property AutoGroupBarWeight

        /// <summary>
        /// This is the stored-weight adapter. It is separate from CalculateGroupBarWeight, which
        /// asks the API for a computed value.
        /// </summary>
        public INullableDouble AutoGroupBarWeight
        {
            get
            {
                return mAutoGroupBarWeight;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, BarDirection

        /// <summary>
        /// Explicit implementation of IIsmSurfaceRebar. BarDirection is visible only when the
        /// object is held as an interface type, not through a CIIsmAreaSurfaceRebar variable.
        /// </summary>
        IIsmPoint3D IIsmSurfaceRebar.BarDirection
        {
            get
            {
                // Builds a new CIIsmPoint3D on every non-null read. A null direction from the API
                // is returned as null.
                if (mIIsmAreaSurfaceRebar.BarDirection == null) { return null; }
                return new CIIsmPoint3D(mIIsmAreaSurfaceRebar.BarDirection);
            }
            set
            {
                // Assigns the API point obtained from the caller's wrapper. There is no null
                // branch as in the getter.
                mIIsmAreaSurfaceRebar.BarDirection = value.GetInterface();
            }
        }

        #endregion

        #region Property BarSpacing

        /// <summary>
        /// Cached adapter, identical on every read.
        /// </summary>
        public INullableDouble BarSpacing
        {
            get
            {
                return mBarSpacing;
            }
        }

        #endregion

        #region Property StartHookDirection

        /// <summary>
        /// Like the other nullable doubles, the start hook direction is exposed only through its
        /// cached adapter. EndHookDirection below follows the same pattern.
        /// </summary>
        public INullableDouble StartHookDirection
        {
            get
            {
                return mStartHookDirection;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, HookLocalAxes
        /// <summary>
        /// The local and global hook axes have getters only, so they are read-only through this
        /// class. Each read wraps the API value anew, or returns null.
        /// </summary>
        IIsmRebarHookAxes IIsmSurfaceRebar.HookLocalAxes
        {
            get
            {
                if (mIIsmAreaSurfaceRebar.HookLocalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(mIIsmAreaSurfaceRebar.HookLocalAxes);
            }
        }
        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, HookGlobalAxes

        IIsmRebarHookAxes IIsmSurfaceRebar.HookGlobalAxes
        {
            get
            {
                if (mIIsmAreaSurfaceRebar.HookGlobalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(mIIsmAreaSurfaceRebar.HookGlobalAxes);
            }
        }
        #endregion

        #region Property EndHookDirection

        public INullableDouble EndHookDirection
        {
            get
            {
                return mEndHookDirection;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, CustomBendRadii

        IList_double_ IIsmRebar.CustomBendRadii
        {
            get
            {
                // The null test is written the other way round here, but the outcome matches the
                // other wrappers: a null API list gives null, otherwise a new CIList_double_ wraps
                // it.
                if (mIIsmAreaSurfaceRebar.CustomBendRadii != null) { return new CIList_double_(mIIsmAreaSurfaceRebar.CustomBendRadii); }
                return null;
            }
            set
            {
                // The list wrapper is unwrapped to the API list before assignment.
                mIIsmAreaSurfaceRebar.CustomBendRadii = value.GetInterface();
            }
        }

        #endregion

        #region Property CustomStartHookRadius

        /// <summary>
        /// The four custom hook radius and extension properties each return their own cached
        /// adapter. All four adapters share the same API object.
        /// </summary>
        public INullableDouble CustomStartHookRadius
        {
            get
            {
                return mCustomStartHookRadius;
            }
        }

        #endregion

        #region Property CustomEndHookRadius

        public INullableDouble CustomEndHookRadius
        {
            get
            {
                return mCustomEndHookRadius;
            }
        }

        #endregion

        #region Property CustomStartHookExtension

        public INullableDouble CustomStartHookExtension
        {
            get
            {
                return mCustomStartHookExtension;
            }
        }

        #endregion

        #region Property CustomEndHookExtension

        public INullableDouble CustomEndHookExtension
        {
            get
            {
                return mCustomEndHookExtension;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, Material

        IIsmRebarMaterial IIsmRebar.Material
        {
            get
            {
                // Material is reachable only through the IIsmRebar view. A null API material gives
                // null, otherwise a new CIIsmRebarMaterial.
                if (mIIsmAreaSurfaceRebar.Material == null) { return null; }
                return new CIIsmRebarMaterial(mIIsmAreaSurfaceRebar.Material);
            }
            set
            {
                mIIsmAreaSurfaceRebar.Material = value.GetInterface();
            }
        }

        #endregion

        #region Property Use

        /// <summary>
        /// Returns the cached rebar-use adapter built in the constructor.
        /// </summary>
        public INullableIsmRebarUse Use
        {
            get
            {
                return mUse;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, Cage

        IIsmRebarCage IIsmRebar.Cage
        {
            get
            {
                if (mIIsmAreaSurfaceRebar.Cage == null) { return null; }
                // Each non-null read builds a new CIIsmRebarCage. The setter unwraps the given
                // cage wrapper before assigning it.
                return new CIIsmRebarCage(mIIsmAreaSurfaceRebar.Cage);
            }
            set
            {
                mIIsmAreaSurfaceRebar.Cage = value.GetInterface();
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, Members

        IList_IIsmSpanningMember_ IIsmRebar.Members
        {
            get
            {
                // Members has no setter. Membership changes go through AddMember and RemoveMember,
                // and each read wraps the API's current list in a new CIList_IIsmSpanningMember_.
                if (mIIsmAreaSurfaceRebar.Members != null) { return new CIList_IIsmSpanningMember_(mIIsmAreaSurfaceRebar.Members); }
                return null;
            }
        }

        #endregion

        #region Property StartHook

        /// <summary>
        /// StartHook and EndHook return cached adapters typed as INullableIsmRebarHook.
        /// </summary>
        public INullableIsmRebarHook StartHook
        {
            get
            {
                return mStartHook;
            }
        }

        #endregion

        #region Property EndHook

        public INullableIsmRebarHook EndHook
        {
            get
            {
                return mEndHook;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, Id

        /// <summary>
        /// Strings, bools and the type enum need no wrapper and are returned straight from the API.
        /// Id, ShortId, IsValid and IsSubObject have no setters.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmAreaSurfaceRebar.Id;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, ShortId

        public string ShortId
        {
            get
            {
                return mIIsmAreaSurfaceRebar.ShortId;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, IsValid

        public bool IsValid
        {
            get
            {
                return mIIsmAreaSurfaceRebar.IsValid;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, Model

        IIsmModel IIsmObject.Model
        {
            get
            {
                if (mIIsmAreaSurfaceRebar.Model == null) { return null; }
                // A null model gives null, otherwise a new CIIsmModel on each read.
                return new CIIsmModel(mIIsmAreaSurfaceRebar.Model);
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, IsmType

        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                // Returned with no conversion, so the interface and the API must share the
                // IsmObjectType type.
                return mIIsmAreaSurfaceRebar.IsmType;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, Name

        /// <summary>
        /// Name is the one plain string property here with a setter. Whatever value the caller
        /// passes, null included, goes straight to the API.
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmAreaSurfaceRebar.Name;
            }
            set
            {
                mIIsmAreaSurfaceRebar.Name = value;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, IsSubObject

        public bool IsSubObject
        {
            get
            {
                return mIIsmAreaSurfaceRebar.IsSubObject;
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, ShadowObject

        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmAreaSurfaceRebar.ShadowObject == null) { return null; }
                // The shadow object is wrapped in the general CIIsmObject adapter, not in this
                // class. The declared result is IIsmObject.
                return new CIIsmObject(mIIsmAreaSurfaceRebar.ShadowObject);
            }
        }

        #endregion

        #region Property implementation IIsmAreaSurfaceRebar, AssignedToSubStructures

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                // Read-only list. Assignment changes go through AssignToSubStructure and
                // RemoveFromSubStructure, and a null API list gives null.
                if (mIIsmAreaSurfaceRebar.AssignedToSubStructures != null) { return new CIList_IIsmSubStructure_(mIIsmAreaSurfaceRebar.AssignedToSubStructures); }
                return null;
            }
        }

        #endregion

        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar GetInterface()
        {
            // The public GetInterface returns the stored API object typed as area-surface rebar.
            // The explicit versions further down return this same reference under base interface
            // types.
            return mIIsmAreaSurfaceRebar;
        }
        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, CopyShadowLayoutBoundary

        bool IIsmAreaSurfaceRebar.CopyShadowLayoutBoundary(double rTolerance, double sTolerance, double tTolerance)
        {
            // The three tolerances are passed through unchanged, in r, s, t order, and the API's
            // bool is returned as-is.
            return mIIsmAreaSurfaceRebar.CopyShadowLayoutBoundary(rTolerance, sTolerance, tTolerance);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, CalculateBarCount

        INullableInt IIsmAreaSurfaceRebar.CalculateBarCount()
        {
            // The API result is a nullable int, not an adapter.
            int? rVal = mIIsmAreaSurfaceRebar.CalculateBarCount();
            // An empty result maps to null rather than to a wrapper holding no value. For example,
            // an API result of 12 becomes a new CINullableInt over 12, while null stays null. The
            // AutoBarCount property, by contrast, never returns null.
            if (rVal == null) { return null; }
            return new CINullableInt(rVal);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, CalculateGroupBarWeight

        INullableDouble IIsmAreaSurfaceRebar.CalculateGroupBarWeight()
        {
            // The same mapping is used for the weight: a null double? gives null, any value gets a
            // new CINullableDouble.
            double? rVal = mIIsmAreaSurfaceRebar.CalculateGroupBarWeight();
            if (rVal == null) { return null; }
            return new CINullableDouble(rVal);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, ReverseLayoutBoundary

        void IIsmAreaSurfaceRebar.ReverseLayoutBoundary()
        {
            // Acts on the API object in place. The next LayoutBoundary read builds a new wrapper
            // from whatever the API then returns.
            mIIsmAreaSurfaceRebar.ReverseLayoutBoundary();
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, PutInStandardForm

        void IIsmSurfaceRebar.PutInStandardForm()
        {
            // PutInStandardForm and FlipBarDirection also change the API object in place.
            // BarDirection and the hook axes read afterwards reflect that, because every read goes
            // back to the API.
            mIIsmAreaSurfaceRebar.PutInStandardForm();
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, FlipBarDirection

        void IIsmSurfaceRebar.FlipBarDirection()
        {
            mIIsmAreaSurfaceRebar.FlipBarDirection();
        }

        #endregion

        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar IIsmSurfaceRebar.GetInterface()
        {
            // Returning the field as the API IIsmSurfaceRebar compiles only because the API's
            // area-surface-rebar interface converts implicitly to it. No new object is made.
            return mIIsmAreaSurfaceRebar;
        }
        #endregion
        #region Function implementation IIsmAreaSurfaceRebar, AddMember

        bool IIsmRebar.AddMember(IIsmSpanningMember member)
        {
            // The member wrapper is unwrapped and the API's bool is returned untouched. This class
            // keeps no member list of its own, so the change is visible only through what the API
            // later reports.
            return mIIsmAreaSurfaceRebar.AddMember(member.GetInterface());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, RemoveMember

        bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
        {
            return mIIsmAreaSurfaceRebar.RemoveMember(member.GetInterface());
        }

        #endregion

        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
        {
            return mIIsmAreaSurfaceRebar;
        }
        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, RemoveFromModel

        void IIsmObject.RemoveFromModel()
        {
            // This instance keeps its reference afterwards. IsValid then simply reports what the
            // API says.
            mIIsmAreaSurfaceRebar.RemoveFromModel();
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, ErrorReportingTag

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            // The long-tag flag is forwarded as given.
            return mIIsmAreaSurfaceRebar.ErrorReportingTag(longTag);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, CopyShadowProperty

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            // CopyShadowProperty copies one named property and CopyAllShadowProperties copies them
            // all. Both return the API's bool without interpretation.
            return mIIsmAreaSurfaceRebar.CopyShadowProperty(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, CopyAllShadowProperties

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmAreaSurfaceRebar.CopyAllShadowProperties();
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, SupportsCommand

        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmAreaSurfaceRebar.SupportsCommand(command);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, Command

        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // The parameter array is unwrapped, but the result is returned as the raw object from
            // the API, not wrapped like the property results.
            return mIIsmAreaSurfaceRebar.Command(command, parameters.GetInterface());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, EquivalentTo

        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The other object is unwrapped through its IIsmObject view, and the comparison is
            // done entirely by the API. DifferencesFrom below works the same way but returns the
            // API's description string.
            return mIIsmAreaSurfaceRebar.EquivalentTo(otherObject.GetInterface());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, DifferencesFrom

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmAreaSurfaceRebar.DifferencesFrom(otherObject.GetInterface());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, StandardsCheck

        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            // The skip list is unwrapped first. The result is always wrapped in a new
            // CIList_IIsmStandardsError_, with no null test.
            return new CIList_IIsmStandardsError_(mIIsmAreaSurfaceRebar.StandardsCheck(skipChecks.GetInterface()));
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, AssignToSubStructure

        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            // The sub-structure wrapper is unwrapped before the call. RemoveFromSubStructure
            // mirrors this.
            mIIsmAreaSurfaceRebar.AssignToSubStructure(subStructure.GetInterface());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, RemoveFromSubStructure

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmAreaSurfaceRebar.RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion

        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            // The sub-object and object views return the same stored reference.
            return mIIsmAreaSurfaceRebar;
        }
        #endregion
        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmAreaSurfaceRebar;
        }
        #endregion
        #region Function implementation IIsmAreaSurfaceRebar, GetProperty

        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Property values pass through as raw objects in both directions. GetPropertyOrDefault
            // forwards the caller's default unchanged.
            return mIIsmAreaSurfaceRebar.GetProperty(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, GetPropertyOrDefault

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmAreaSurfaceRebar.GetPropertyOrDefault(propertyName, defaultValue);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, SetProperty

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            // The value is handed to the API as given, with no unwrapping.
            mIIsmAreaSurfaceRebar.SetProperty(propertyName, value);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, IsPropertySupported

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmAreaSurfaceRebar.IsPropertySupported(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, IsPropertyDefined

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmAreaSurfaceRebar.IsPropertyDefined(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, ClearProperty

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmAreaSurfaceRebar.ClearProperty(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, GetPropertyInfo

        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo rVal = mIIsmAreaSurfaceRebar.GetPropertyInfo(propertyName);
            // A null property info stays null. Any other result gets a new CIIsmPropertyInfo.
            if (rVal == null) { return null; }
            return new CIIsmPropertyInfo(rVal);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, SupportedProperties

        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // The name lists from SupportedProperties, DefinedProperties and
            // DefinedCustomProperties are always wrapped in a new CIList_string_, with no null
            // test.
            return new CIList_string_(mIIsmAreaSurfaceRebar.SupportedProperties());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, DefinedProperties

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(mIIsmAreaSurfaceRebar.DefinedProperties());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, GetUserValueString

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // User value strings are read and written as plain strings by name.
            return mIIsmAreaSurfaceRebar.GetUserValueString(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, SetUserValueString

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmAreaSurfaceRebar.SetUserValueString(propertyName, userValue);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, GetCustomProperty

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            // Custom properties are string-valued here, both on get and on set.
            return mIIsmAreaSurfaceRebar.GetCustomProperty(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, SetCustomProperty

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmAreaSurfaceRebar.SetCustomProperty(propertyName, value);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, ClearCustomProperty

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmAreaSurfaceRebar.ClearCustomProperty(propertyName);
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, ClearAllCustomProperties

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            // Clears every custom property. ClearCustomPropertiesExcept below keeps the named ones
            // instead.
            mIIsmAreaSurfaceRebar.ClearAllCustomProperties();
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, DefinedCustomProperties

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(mIIsmAreaSurfaceRebar.DefinedCustomProperties());
        }

        #endregion

        #region Function implementation IIsmAreaSurfaceRebar, ClearCustomPropertiesExcept

        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The keep-list wrapper is unwrapped to the API list before the call.
            mIIsmAreaSurfaceRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #endregion

        #region GetInterface
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            // The property-holder view returns the same stored reference as every other
            // GetInterface.
            return mIIsmAreaSurfaceRebar;
        }
        #endregion
        #region TypeCast
        /// <exclude>Excluded</exclude>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            // The ITypeCast entry point returns the wrapped API object as a plain object. Generic
            // code can reach it without knowing this class's view types.
            return mIIsmAreaSurfaceRebar;
        }
        #endregion
    }

}
#pragma warning restore 1591
