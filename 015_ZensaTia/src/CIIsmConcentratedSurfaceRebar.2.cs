/*
 * Wraps a Bentley ISM concentrated surface rebar object so it can be used through this assembly's
 * own interface set, from IIsmConcentratedSurfaceRebar down to ITypeCast. The constructor stores
 * the underlying object and builds one nullable-value adapter per optional scalar property, all
 * bound to that same object, and the public getters hand those adapters out. Object-valued
 * properties are rewrapped on every read in a new wrapper, with an underlying null passed back as
 * null; setters and method arguments are unwrapped through GetInterface before reaching the
 * underlying object. Every method forwards to the wrapped object, converting arguments in and
 * results out, and the class keeps no other state.
 */
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
using System.Runtime.InteropServices;


namespace ZensaTia
{
    /// <summary>
    /// The attribute keeps this class out of COM type exposure even though it implements the
    /// interfaces that COM clients see.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmConcentratedSurfaceRebar : ITypeCast, IIsmConcentratedSurfaceRebar, IIsmSurfaceRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        #region Data members
        /// <summary>
        /// The only link to the model: every property and method reads or writes through this
        /// reference, and each GetInterface overload returns it typed as a different API interface.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mIIsmConcentratedSurfaceRebar;
        /// <summary>
        /// These adapters are created once in the constructor, so each scalar property returns the
        /// same adapter instance on every read, unlike the object-valued properties, which build a
        /// new wrapper each time.
        /// </summary>
        private CIIsmConcentratedSurfaceRebar_BarLength mBarLength;
        private CIIsmConcentratedSurfaceRebar_StaggerLength mStaggerLength;
        private CIIsmConcentratedSurfaceRebar_BarCount mBarCount;
        private CIIsmConcentratedSurfaceRebar_AutoDetailedLength mAutoDetailedLength;
        private CIIsmConcentratedSurfaceRebar_AutoGroupBarWeight mAutoGroupBarWeight;
        private CIIsmConcentratedSurfaceRebar_BarSpacing mBarSpacing;
        private CIIsmConcentratedSurfaceRebar_StartHookDirection mStartHookDirection;
        private CIIsmConcentratedSurfaceRebar_EndHookDirection mEndHookDirection;
        private CIIsmConcentratedSurfaceRebar_CustomStartHookRadius mCustomStartHookRadius;
        private CIIsmConcentratedSurfaceRebar_CustomEndHookRadius mCustomEndHookRadius;
        private CIIsmConcentratedSurfaceRebar_CustomStartHookExtension mCustomStartHookExtension;
        private CIIsmConcentratedSurfaceRebar_CustomEndHookExtension mCustomEndHookExtension;
        private CIIsmConcentratedSurfaceRebar_Use mUse;
        private CIIsmConcentratedSurfaceRebar_StartHook mStartHook;
        private CIIsmConcentratedSurfaceRebar_EndHook mEndHook;
        #endregion

        #region Constructors
        /// <summary>
        /// The argument is not checked for null; it is stored and also passed to each of the
        /// fifteen adapters, so all of them share this one underlying object.
        /// </summary>
        public CIIsmConcentratedSurfaceRebar(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar IIsmConcentratedSurfaceRebar)
        {
            mIIsmConcentratedSurfaceRebar = IIsmConcentratedSurfaceRebar;
            mBarLength = new CIIsmConcentratedSurfaceRebar_BarLength(IIsmConcentratedSurfaceRebar);
            mStaggerLength = new CIIsmConcentratedSurfaceRebar_StaggerLength(IIsmConcentratedSurfaceRebar);
            mBarCount = new CIIsmConcentratedSurfaceRebar_BarCount(IIsmConcentratedSurfaceRebar);
            mAutoDetailedLength = new CIIsmConcentratedSurfaceRebar_AutoDetailedLength(IIsmConcentratedSurfaceRebar);
            mAutoGroupBarWeight = new CIIsmConcentratedSurfaceRebar_AutoGroupBarWeight(IIsmConcentratedSurfaceRebar);
            mBarSpacing = new CIIsmConcentratedSurfaceRebar_BarSpacing(IIsmConcentratedSurfaceRebar);
            mStartHookDirection = new CIIsmConcentratedSurfaceRebar_StartHookDirection(IIsmConcentratedSurfaceRebar);
            mEndHookDirection = new CIIsmConcentratedSurfaceRebar_EndHookDirection(IIsmConcentratedSurfaceRebar);
            mCustomStartHookRadius = new CIIsmConcentratedSurfaceRebar_CustomStartHookRadius(IIsmConcentratedSurfaceRebar);
            mCustomEndHookRadius = new CIIsmConcentratedSurfaceRebar_CustomEndHookRadius(IIsmConcentratedSurfaceRebar);
            mCustomStartHookExtension = new CIIsmConcentratedSurfaceRebar_CustomStartHookExtension(IIsmConcentratedSurfaceRebar);
            mCustomEndHookExtension = new CIIsmConcentratedSurfaceRebar_CustomEndHookExtension(IIsmConcentratedSurfaceRebar);
            mUse = new CIIsmConcentratedSurfaceRebar_Use(IIsmConcentratedSurfaceRebar);
            mStartHook = new CIIsmConcentratedSurfaceRebar_StartHook(IIsmConcentratedSurfaceRebar);
            mEndHook = new CIIsmConcentratedSurfaceRebar_EndHook(IIsmConcentratedSurfaceRebar);
        }
        #endregion

        #region Properties
        IIsmPoint3D IIsmConcentratedSurfaceRebar.LayoutPoint
        {
            get
            {
                // The underlying point is read twice, once for the null test and once to wrap. A
                // missing point yields null rather than a wrapper around null, and each non-null
                // read returns a new CIIsmPoint3D, so two reads give two distinct wrapper objects.
                if (mIIsmConcentratedSurfaceRebar.LayoutPoint == null) { return null; }
                return new CIIsmPoint3D(mIIsmConcentratedSurfaceRebar.LayoutPoint);
            }
            set
            {
                // Callers must pass a non-null wrapper, because the setter calls GetInterface on
                // the value to get the API point it stores.
                mIIsmConcentratedSurfaceRebar.LayoutPoint = value.GetInterface();
            }
        }

        /// <summary>
        /// The direction is carried as a point, not as a separate vector type, and follows the same
        /// null-preserving wrap and unwrap as LayoutPoint.
        /// </summary>
        IIsmPoint3D IIsmConcentratedSurfaceRebar.LayoutDirection
        {
            get
            {
                if (mIIsmConcentratedSurfaceRebar.LayoutDirection == null) { return null; }
                return new CIIsmPoint3D(mIIsmConcentratedSurfaceRebar.LayoutDirection);
            }
            set
            {
                mIIsmConcentratedSurfaceRebar.LayoutDirection = value.GetInterface();
            }
        }

        public INullableDouble BarLength
        {
            // Returns the adapter built in the constructor; the getter itself never touches the
            // wrapped object.
            get { return mBarLength; }
        }

        public INullableDouble StaggerLength
        {
            get { return mStaggerLength; }
        }

        public INullableInt BarCount
        {
            // Unlike the neighbouring length and weight properties, the bar count is exposed
            // through an integer nullable adapter.
            get { return mBarCount; }
        }

        public INullableDouble AutoDetailedLength
        {
            get { return mAutoDetailedLength; }
        }

        public INullableDouble AutoGroupBarWeight
        {
            get { return mAutoGroupBarWeight; }
        }

        IIsmPoint3D IIsmSurfaceRebar.BarDirection
        {
            get
            {
                // The cast selects the surface rebar interface's BarDirection on the wrapped
                // object; the result is wrapped only when non-null.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).BarDirection == null) { return null; }
                return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).BarDirection);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).BarDirection = value.GetInterface();
            }
        }

        public INullableDouble BarSpacing
        {
            get { return mBarSpacing; }
        }

        public INullableDouble StartHookDirection
        {
            get { return mStartHookDirection; }
        }

        /// <summary>
        /// Read-only: the hook axes can be inspected but not replaced, and each read builds a new
        /// CIIsmRebarHookAxes around the API value.
        /// </summary>
        IIsmRebarHookAxes IIsmSurfaceRebar.HookLocalAxes
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).HookLocalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).HookLocalAxes);
            }
        }

        /// <summary>
        /// Same wrapping as HookLocalAxes, but reading the global-axes value from the wrapped
        /// object.
        /// </summary>
        IIsmRebarHookAxes IIsmSurfaceRebar.HookGlobalAxes
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).HookGlobalAxes == null) { return null; }
                return new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).HookGlobalAxes);
            }
        }

        public INullableDouble EndHookDirection
        {
            get { return mEndHookDirection; }
        }

        IList_double_ IIsmRebar.CustomBendRadii
        {
            get
            {
                // The list is wrapped only when present, so a missing list reads as null instead
                // of an empty wrapper.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).CustomBendRadii != null)
                {
                    return new CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).CustomBendRadii);
                }
                else { return null; }
            }
            // The setter unwraps the given list with GetInterface, so it needs a non-null value.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).CustomBendRadii = value.GetInterface();
            }
        }

        public INullableDouble CustomStartHookRadius
        {
            get { return mCustomStartHookRadius; }
        }

        public INullableDouble CustomEndHookRadius
        {
            get { return mCustomEndHookRadius; }
        }

        public INullableDouble CustomStartHookExtension
        {
            get { return mCustomStartHookExtension; }
        }

        public INullableDouble CustomEndHookExtension
        {
            get { return mCustomEndHookExtension; }
        }

        IIsmRebarMaterial IIsmRebar.Material
        {
            get
            {
                // The material is reached through the IIsmRebar cast and wrapped in a new
                // CIIsmRebarMaterial on each read.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Material == null) { return null; }
                return new CIIsmRebarMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Material);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Material = value.GetInterface();
            }
        }

        public INullableIsmRebarUse Use
        {
            // The rebar use is exposed through a nullable enum adapter rather than a nullable
            // number.
            get { return mUse; }
        }

        IIsmRebarCage IIsmRebar.Cage
        {
            get
            {
                // The cage follows the same pattern: an underlying null reads as null, a value as
                // a new CIIsmRebarCage, and the setter unwraps its argument.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Cage == null) { return null; }
                return new CIIsmRebarCage(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Cage);
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Cage = value.GetInterface();
            }
        }

        /// <summary>
        /// No setter: the member list can only change through AddMember and RemoveMember below.
        /// </summary>
        IList_IIsmSpanningMember_ IIsmRebar.Members
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Members != null)
                {
                    return new CIList_IIsmSpanningMember_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).Members);
                }
                else { return null; }
            }
        }

        public INullableIsmRebarHook StartHook
        {
            get { return mStartHook; }
        }

        public INullableIsmRebarHook EndHook
        {
            get { return mEndHook; }
        }

        /// <summary>
        /// Plain values such as identifiers, names and flags are passed straight through without
        /// any wrapping.
        /// </summary>
        public string Id
        {
            get { return mIIsmConcentratedSurfaceRebar.Id; }
        }

        public string ShortId
        {
            get { return mIIsmConcentratedSurfaceRebar.ShortId; }
        }

        public bool IsValid
        {
            get { return mIIsmConcentratedSurfaceRebar.IsValid; }
        }

        IIsmModel IIsmObject.Model
        {
            get
            {
                if (mIIsmConcentratedSurfaceRebar.Model == null) { return null; }
                // The owning model is wrapped in a new CIIsmModel on each read; a null model is
                // returned as null.
                return new CIIsmModel(mIIsmConcentratedSurfaceRebar.Model);
            }
        }

        IsmObjectType IIsmObject.IsmType
        {
            get { return mIIsmConcentratedSurfaceRebar.IsmType; }
        }

        public string Name
        {
            get { return mIIsmConcentratedSurfaceRebar.Name; }
            set { mIIsmConcentratedSurfaceRebar.Name = value; }
        }

        public bool IsSubObject
        {
            get { return mIIsmConcentratedSurfaceRebar.IsSubObject; }
        }

        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmConcentratedSurfaceRebar.ShadowObject == null) { return null; }
                // The shadow object is wrapped in the general CIIsmObject rather than in this
                // class, so only the IIsmObject members are reachable through it.
                return new CIIsmObject(mIIsmConcentratedSurfaceRebar.ShadowObject);
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                // An underlying null list reads as null; otherwise the substructure list is
                // wrapped on each read.
                if (mIIsmConcentratedSurfaceRebar.AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(mIIsmConcentratedSurfaceRebar.AssignedToSubStructures);
                }
                else { return null; }
            }
        }
        #endregion

        #region Methods
        #region Miscellaneous methods
        /// <summary>
        /// Gives code in this assembly the raw API object. It is hidden from COM because the API
        /// type is not part of the COM-facing surface.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar GetInterface()
        {
            return mIIsmConcentratedSurfaceRebar;
        }
        #endregion

        #region IIsmConcentratedSurfaceRebar method wrappers
        bool IIsmConcentratedSurfaceRebar.CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance)
        {
            // The three per-axis tolerances are forwarded unchanged, and the success flag comes
            // from the wrapped object.
            return mIIsmConcentratedSurfaceRebar.CopyShadowLayoutPoint(rAxisTolerance, sAxisTolerance, tAxisTolerance);
        }

        INullableDouble IIsmConcentratedSurfaceRebar.CalculateDetailedLength()
        {
            // The API returns a nullable double; an empty result becomes a null reference, and a
            // value becomes a new CINullableDouble, so a computed length of 2.5 is returned as a
            // wrapper holding 2.5. This is a fresh calculation, separate from the
            // AutoDetailedLength adapter.
            double? returnValue = mIIsmConcentratedSurfaceRebar.CalculateDetailedLength();
            if (!returnValue.HasValue) { return null; }
            else { return new CINullableDouble(returnValue); }
        }

        INullableDouble IIsmConcentratedSurfaceRebar.CalculateGroupBarWeight()
        {
            // Converts a nullable double result to null or a new CINullableDouble, as
            // CalculateDetailedLength does.
            double? returnValue = mIIsmConcentratedSurfaceRebar.CalculateGroupBarWeight();
            if (!returnValue.HasValue) { return null; }
            else { return new CINullableDouble(returnValue); }
        }

        void IIsmConcentratedSurfaceRebar.FlipLayoutDirection()
        {
            // The flip is done entirely by the wrapped object; this class caches no direction that
            // would need updating.
            mIIsmConcentratedSurfaceRebar.FlipLayoutDirection();
        }
        #endregion

        #region IIsmSurfaceRebar method wrappers
        /// <summary>
        /// The cast reaches the surface rebar interface's method on the wrapped object; the call is
        /// forwarded with nothing added.
        /// </summary>
        void IIsmSurfaceRebar.PutInStandardForm()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).PutInStandardForm();
        }

        void IIsmSurfaceRebar.FlipBarDirection()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)mIIsmConcentratedSurfaceRebar).FlipBarDirection();
        }
        #endregion

        #region IIsmRebar method wrappers
        /// <summary>
        /// This overload returns the wrapped object typed as the API surface rebar interface, so
        /// callers holding only IIsmSurfaceRebar can still reach the raw object.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar IIsmSurfaceRebar.GetInterface()
        {
            return mIIsmConcentratedSurfaceRebar;
        }

        bool IIsmRebar.AddMember(IIsmSpanningMember member)
        {
            // The member wrapper is unwrapped before the call, so a null member cannot be passed.
            // The boolean result comes from the wrapped object.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).AddMember(member.GetInterface());
        }

        bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
        {
            // Unwraps the member in the same way as AddMember and returns the wrapped object's
            // boolean result.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmConcentratedSurfaceRebar).RemoveMember(member.GetInterface());
        }
        #endregion

        #region IIsmSubObject method wrappers
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
        {
            // The same wrapped object is returned again, typed this time as the API rebar
            // interface.
            return mIIsmConcentratedSurfaceRebar;
        }
        #endregion

        #region IIsmObject method wrappers
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            return mIIsmConcentratedSurfaceRebar;
        }

        void IIsmObject.RemoveFromModel()
        {
            // Removal is carried out on the wrapped object; this wrapper is not cleared afterwards
            // and still refers to it.
            mIIsmConcentratedSurfaceRebar.RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            // The longTag flag is passed through to choose the form of tag the wrapped object
            // returns.
            return mIIsmConcentratedSurfaceRebar.ErrorReportingTag(longTag);
        }

        /// <summary>
        /// Copying from the shadow object is done by the wrapped object; the result reports whether
        /// it succeeded.
        /// </summary>
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmConcentratedSurfaceRebar.CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmConcentratedSurfaceRebar.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            // Command names are passed through unchanged, and the answer comes from the wrapped
            // object.
            return mIIsmConcentratedSurfaceRebar.SupportsCommand(command);
        }

        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // The parameter array is unwrapped before the call, and the result is returned as a
            // plain object without wrapping, so callers receive whatever the API returns.
            return mIIsmConcentratedSurfaceRebar.Command(command, parameters.GetInterface());
        }

        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The other object is unwrapped through IIsmObject.GetInterface, so the comparison
            // runs between two API objects, not between wrappers.
            return mIIsmConcentratedSurfaceRebar.EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            // The other object is unwrapped the same way as in EquivalentTo, and the difference
            // text comes from the wrapped object.
            return mIIsmConcentratedSurfaceRebar.DifferencesFrom(otherObject.GetInterface());
        }

        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            // The skip list is unwrapped and cast to IEnumerable<string> for the API call. Unlike
            // the list-valued properties, the result is wrapped directly with no null test.
            return new CIList_IIsmStandardsError_(mIIsmConcentratedSurfaceRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }

        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            // The substructure wrapper is unwrapped before the call, so it must be non-null.
            mIIsmConcentratedSurfaceRebar.AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            // Unwraps the substructure as AssignToSubStructure does before forwarding the removal.
            mIIsmConcentratedSurfaceRebar.RemoveFromSubStructure(subStructure.GetInterface());
        }
        #endregion

        #region IIsmPropertyHolder method wrappers
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            // The same wrapped object is returned, typed as the API object interface that
            // EquivalentTo and DifferencesFrom use for their arguments.
            return mIIsmConcentratedSurfaceRebar;
        }

        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Property values are returned as raw objects, not wrapped, unlike the typed
            // properties above.
            return mIIsmConcentratedSurfaceRebar.GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            // The default value is passed to the wrapped object, which chooses between it and the
            // stored value.
            return mIIsmConcentratedSurfaceRebar.GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            // The value is stored as given, with no unwrapping, so wrapper objects are not
            // converted here.
            mIIsmConcentratedSurfaceRebar.SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmConcentratedSurfaceRebar.IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmConcentratedSurfaceRebar.IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmConcentratedSurfaceRebar.ClearProperty(propertyName);
        }

        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // A missing property description reads as null; otherwise a new CIIsmPropertyInfo
            // wraps the API result.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo returnValue = mIIsmConcentratedSurfaceRebar.GetPropertyInfo(propertyName);
            if (returnValue == null) { return null; }
            return new CIIsmPropertyInfo(returnValue);
        }

        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // The name list from the wrapped object is wrapped directly, with no null test.
            return new CIList_string_(mIIsmConcentratedSurfaceRebar.SupportedProperties());
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            // Wraps the list of defined property names in the same way as SupportedProperties.
            return new CIList_string_(mIIsmConcentratedSurfaceRebar.DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // User value strings are read from and written to the wrapped object without any
            // conversion.
            return mIIsmConcentratedSurfaceRebar.GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmConcentratedSurfaceRebar.SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            // Custom properties are plain strings, so they pass through without any conversion.
            return mIIsmConcentratedSurfaceRebar.GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmConcentratedSurfaceRebar.SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmConcentratedSurfaceRebar.ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmConcentratedSurfaceRebar.ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            // Wraps the custom property name list directly, as the other name-list methods do.
            return new CIList_string_(mIIsmConcentratedSurfaceRebar.DefinedCustomProperties());
        }

        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The list of names to keep is unwrapped first, so it must be non-null.
            mIIsmConcentratedSurfaceRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        #endregion

        #region ITypeCast members
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            // Returns the same wrapped object again, typed as the API property holder interface.
            return mIIsmConcentratedSurfaceRebar;
        }

        [ComVisible(false)]
        public object GetOriginalObject()
        {
            // ITypeCast access to the wrapped object, returned as a plain object so callers can
            // cast it to any API interface it implements.
            return mIIsmConcentratedSurfaceRebar;
        }
        #endregion
        #endregion
    }
}
