/*
 * Wraps an ISM API surface rebar object so that callers work against this program's own interfaces
 * instead of the API types. Every member forwards to the single wrapped object held in
 * mIIsmSurfaceRebar. Results that are API objects come back wrapped in this program's C-prefixed
 * wrapper classes. Arguments that are wrapper objects are turned back into API objects through
 * their GetInterface methods before being passed on. The nullable numeric and enum properties are
 * served by helper objects built once in the constructor, and all of them read from the same
 * wrapped object.
 */
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Excluded from COM type library export; clients reach it only through the interfaces it
    /// implements.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmSurfaceRebar : ITypeCast, IIsmSurfaceRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder 
    {
        /// <summary>
        /// The one API object every member reads from or writes to, set once by the constructor and
        /// never replaced.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mIIsmSurfaceRebar;
        /// <summary>
        /// These ten helpers are created once per wrapper, so their getters hand back the same
        /// instance on every call, and each helper receives the same API object.
        /// </summary>
        private CIIsmSurfaceRebar_BarSpacing mBarSpacing;
        private CIIsmSurfaceRebar_StartHookDirection mStartHookDirection;
        private CIIsmSurfaceRebar_EndHookDirection mEndHookDirection;
        private CIIsmSurfaceRebar_CustomStartHookRadius mCustomStartHookRadius;
        private CIIsmSurfaceRebar_CustomEndHookRadius mCustomEndHookRadius;
        private CIIsmSurfaceRebar_CustomStartHookExtension mCustomStartHookExtension;
        private CIIsmSurfaceRebar_CustomEndHookExtension mCustomEndHookExtension;
        private CIIsmSurfaceRebar_Use mUse;
        private CIIsmSurfaceRebar_StartHook mStartHook;
        private CIIsmSurfaceRebar_EndHook mEndHook;
        /// <summary>
        /// The argument is stored as given and passed to every helper.
        /// </summary>
        public CIIsmSurfaceRebar(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar IIsmSurfaceRebar) 
        { 
            mIIsmSurfaceRebar = IIsmSurfaceRebar; 
            mBarSpacing = new CIIsmSurfaceRebar_BarSpacing(IIsmSurfaceRebar);
            mStartHookDirection = new CIIsmSurfaceRebar_StartHookDirection(IIsmSurfaceRebar);
            mEndHookDirection = new CIIsmSurfaceRebar_EndHookDirection(IIsmSurfaceRebar);
            mCustomStartHookRadius = new CIIsmSurfaceRebar_CustomStartHookRadius(IIsmSurfaceRebar);
            mCustomEndHookRadius = new CIIsmSurfaceRebar_CustomEndHookRadius(IIsmSurfaceRebar);
            mCustomStartHookExtension = new CIIsmSurfaceRebar_CustomStartHookExtension(IIsmSurfaceRebar);
            mCustomEndHookExtension = new CIIsmSurfaceRebar_CustomEndHookExtension(IIsmSurfaceRebar);
            mUse = new CIIsmSurfaceRebar_Use(IIsmSurfaceRebar);
            mStartHook = new CIIsmSurfaceRebar_StartHook(IIsmSurfaceRebar);
            mEndHook = new CIIsmSurfaceRebar_EndHook(IIsmSurfaceRebar);

        }

        /// <summary>
        /// Explicit interface members such as this one can only be reached through an
        /// IIsmSurfaceRebar reference, not through a CIIsmSurfaceRebar variable.
        /// </summary>
        IIsmPoint3D IIsmSurfaceRebar.BarDirection 
        {
            get 
            {
                // The API property is read twice, once for the null test and again for the
                // wrapper. A non-null result gets a fresh CIIsmPoint3D on each get, so two reads
                // give different wrapper instances over the same point.
                if (mIIsmSurfaceRebar.BarDirection == null) return null;
                else return new CIIsmPoint3D(mIIsmSurfaceRebar.BarDirection);
            }
            set 
            {
                 // The value must not be null, because GetInterface is called on it to get the API
                 // point that is stored.
                 mIIsmSurfaceRebar.BarDirection = value.GetInterface(); ;
            }
        }
        /// <summary>
        /// Returns the cached helper rather than a number, so whether the spacing has a value, and
        /// what it is, is decided by the helper each time it is queried.
        /// </summary>
        public INullableDouble BarSpacing
        {
            get { return mBarSpacing; }
 
        }

        public INullableDouble StartHookDirection
        {
            get { return mStartHookDirection; }

        }

        /// <summary>
        /// The local and global hook axes follow the same rule: null stays null, and anything else
        /// is wrapped anew on each read. Neither has a setter on this interface.
        /// </summary>
        IIsmRebarHookAxes IIsmSurfaceRebar.HookLocalAxes 
        {
            get 
            {
                if (mIIsmSurfaceRebar.HookLocalAxes == null) return null; 
                else return new CIIsmRebarHookAxes(mIIsmSurfaceRebar.HookLocalAxes);
            }
        }

        IIsmRebarHookAxes IIsmSurfaceRebar.HookGlobalAxes 
        {
            get 
            {
                if (mIIsmSurfaceRebar.HookGlobalAxes == null) return null; 
                else return new CIIsmRebarHookAxes(mIIsmSurfaceRebar.HookGlobalAxes);
            }
        }

        public INullableDouble EndHookDirection
        {
            get { return mEndHookDirection; }

        }

        /// <summary>
        /// This getter tests for null before wrapping, so an unset list of radii comes back as null
        /// rather than as an empty wrapper.
        /// </summary>
        IList_double_ IIsmRebar.CustomBendRadii
        {
            get 
            {
                if(mIIsmSurfaceRebar.CustomBendRadii !=null) return new CIList_double_(mIIsmSurfaceRebar.CustomBendRadii);
                else return null;
            }
            // As with the other setters, the incoming list is unwrapped with GetInterface, so null
            // cannot be passed to clear the radii.
            set { mIIsmSurfaceRebar.CustomBendRadii = value.GetInterface(); }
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
                if (mIIsmSurfaceRebar.Material == null) return null; 
                else return new CIIsmRebarMaterial(mIIsmSurfaceRebar.Material);}
            set { mIIsmSurfaceRebar.Material = value.GetInterface(); }
        }

        public INullableIsmRebarUse Use
        {
            get { return mUse; }

        }

        IIsmRebarCage IIsmRebar.Cage
        {
            get 
            {
                if (mIIsmSurfaceRebar.Cage == null) return null; 
                else return new CIIsmRebarCage(mIIsmSurfaceRebar.Cage);}
            set { mIIsmSurfaceRebar.Cage = value.GetInterface(); }
        }

        /// <summary>
        /// The member list is exposed only for reading here. Changes go through AddMember and
        /// RemoveMember.
        /// </summary>
        IList_IIsmSpanningMember_ IIsmRebar.Members
        {
            get 
            {
                if (mIIsmSurfaceRebar.Members != null) return new CIList_IIsmSpanningMember_(mIIsmSurfaceRebar.Members); 
                else return null;
            }
        }

        /// <summary>
        /// Both operations run entirely on the API object. Wrappers already handed out for
        /// BarDirection or the hook axes are not refreshed by this class.
        /// </summary>
        void IIsmSurfaceRebar.PutInStandardForm() { mIIsmSurfaceRebar.PutInStandardForm(); }


        void IIsmSurfaceRebar.FlipBarDirection() { mIIsmSurfaceRebar.FlipBarDirection(); }

        public INullableIsmRebarHook StartHook
        {
            get { return mStartHook; }

        }

        public INullableIsmRebarHook EndHook
        {
            get { return mEndHook; }

        }

        /// <summary>
        /// The spanning member is unwrapped before the call. The bool comes straight from the API,
        /// and no membership is tracked on this side.
        /// </summary>
        bool IIsmRebar.AddMember(IIsmSpanningMember member) { return mIIsmSurfaceRebar.AddMember(member.GetInterface()); }

        bool IIsmRebar.RemoveMember(IIsmSpanningMember member) { return mIIsmSurfaceRebar.RemoveMember(member.GetInterface()); }

        /// <summary>
        /// Identity and validity values are plain strings and bools, so they are passed through
        /// without wrapping.
        /// </summary>
        public string Id
        {
            get{ return mIIsmSurfaceRebar.Id;}
        }

        public string ShortId
        {
            get { return mIIsmSurfaceRebar.ShortId; }
        }

        public bool IsValid
        {
            get { return mIIsmSurfaceRebar.IsValid; }
        }

        /// <summary>
        /// Wrapped with the same null test as the other object-valued getters, giving a new
        /// CIIsmModel per read.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get 
            {
                if (mIIsmSurfaceRebar.Model == null) return null; 
                else return new CIIsmModel(mIIsmSurfaceRebar.Model);}
        }

        IsmObjectType IIsmObject.IsmType
        {
            get { return mIIsmSurfaceRebar.IsmType; }
        }

        public string Name
        {
            get { return mIIsmSurfaceRebar.Name; }
            set { mIIsmSurfaceRebar.Name = value; }
        }

        public bool IsSubObject
        {
            get { return mIIsmSurfaceRebar.IsSubObject; }
        }

        void IIsmObject.RemoveFromModel() { mIIsmSurfaceRebar.RemoveFromModel(); }

        string  IIsmObject.ErrorReportingTag(bool longTag) { return mIIsmSurfaceRebar.ErrorReportingTag(longTag); }

        /// <summary>
        /// The shadow object is wrapped as a general CIIsmObject, whatever its concrete API type.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get 
            {
                if (mIIsmSurfaceRebar.ShadowObject == null) return null; 
                else return new CIIsmObject(mIIsmSurfaceRebar.ShadowObject);}
        }

        bool IIsmObject.CopyShadowProperty(string propertyName) { return mIIsmSurfaceRebar.CopyShadowProperty(propertyName); }

        bool  IIsmObject.CopyAllShadowProperties() { return mIIsmSurfaceRebar.CopyAllShadowProperties(); }

        bool IIsmObject.SupportsCommand(string command) { return mIIsmSurfaceRebar.SupportsCommand(command); }

        /// <summary>
        /// The command name goes through unchanged, while the parameter array wrapper is unwrapped.
        /// The returned object is passed back as the API gave it, without wrapping.
        /// </summary>
        object IIsmObject.Command(string command, Object_Array parameters) 
        { 
            return mIIsmSurfaceRebar.Command(command, parameters.GetInterface()); 
        }

        bool IIsmObject.EquivalentTo(IIsmObject otherObject) { return mIIsmSurfaceRebar.EquivalentTo(otherObject.GetInterface()); }

        string  IIsmObject.DifferencesFrom(IIsmObject otherObject) { return mIIsmSurfaceRebar.DifferencesFrom(otherObject.GetInterface()); }

        /// <summary>
        /// The skip list is unwrapped and cast to IEnumerable&lt;string&gt; for the API call. The
        /// result is wrapped without a null test, unlike the list properties above.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) 
        { 
            return new CIList_IIsmStandardsError_(mIIsmSurfaceRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface())); 
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get 
            {
                if (mIIsmSurfaceRebar.AssignedToSubStructures != null) return new CIList_IIsmSubStructure_(mIIsmSurfaceRebar.AssignedToSubStructures); 
                else return null;
            }
        }

        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) { mIIsmSurfaceRebar.AssignToSubStructure(subStructure.GetInterface()); }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) { mIIsmSurfaceRebar.RemoveFromSubStructure(subStructure.GetInterface()); }

        object IIsmPropertyHolder.GetProperty(string propertyName) { return mIIsmSurfaceRebar.GetProperty(propertyName); }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return mIIsmSurfaceRebar.GetPropertyOrDefault(propertyName, defaultValue); }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value) { mIIsmSurfaceRebar.SetProperty(propertyName, value); }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) { return mIIsmSurfaceRebar.IsPropertySupported(propertyName); }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return mIIsmSurfaceRebar.IsPropertyDefined(propertyName); }

        void IIsmPropertyHolder.ClearProperty(string propertyName) { mIIsmSurfaceRebar.ClearProperty(propertyName); }

        /// <summary>
        /// The API result is held in a local so it is read only once, then null is passed through
        /// and anything else is wrapped.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) 
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmSurfaceRebar.GetPropertyInfo(propertyName);
            if (propertyInfo == null) return null;
            return new CIIsmPropertyInfo(propertyInfo);
        }

        /// <summary>
        /// Supported, defined and defined-custom property name lists are each wrapped in a new
        /// CIList_string_ per call, without a null test.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties() { return new CIList_string_(mIIsmSurfaceRebar.SupportedProperties()); }

        IList_string_ IIsmPropertyHolder.DefinedProperties() { return new CIList_string_(mIIsmSurfaceRebar.DefinedProperties()); }

        string IIsmPropertyHolder.GetUserValueString(string propertyName) { return mIIsmSurfaceRebar.GetUserValueString(propertyName); }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { mIIsmSurfaceRebar.SetUserValueString(propertyName, userValue); }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName) { return mIIsmSurfaceRebar.GetCustomProperty(propertyName); }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { mIIsmSurfaceRebar.SetCustomProperty(propertyName, value); }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) { mIIsmSurfaceRebar.ClearCustomProperty(propertyName); }

        void IIsmPropertyHolder.ClearAllCustomProperties() { mIIsmSurfaceRebar.ClearAllCustomProperties(); }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties() { return new CIList_string_(mIIsmSurfaceRebar.DefinedCustomProperties()); }

        /// <summary>
        /// The keep list is unwrapped before the call, so it must not be null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep) { mIIsmSurfaceRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }

        /// <summary>
        /// Gives back the API object itself so that other wrappers can pass it on to API calls, as
        /// the setters here do with their arguments.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar GetInterface() { return mIIsmSurfaceRebar; }

        /// <summary>
        /// Each base interface gets its own GetInterface returning the same object typed as that
        /// interface. This compiles only because the API surface rebar type converts implicitly to
        /// each of those types.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface() { return mIIsmSurfaceRebar; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() { return mIIsmSurfaceRebar; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return mIIsmSurfaceRebar; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmSurfaceRebar; }

        /// <summary>
        /// Returns the same API object as GetInterface, typed as object so that callers not bound
        /// to the API type can reach it.
        /// </summary>
        [ComVisible(false)]
        public object  GetOriginalObject() { return mIIsmSurfaceRebar; }
    }
}
