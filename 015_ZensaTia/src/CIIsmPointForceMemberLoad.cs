/*
 * Wraps a library point force member load behind the WellaNor interfaces and forwards each
 * property and method to the held library object. Members of the base interfaces (member load,
 * load, object, property holder) reach that same object by first casting it to the matching
 * library interface. Wrapper arguments are unwrapped through GetInterface(). Library object
 * results are wrapped fresh on each access, with null passed through; strings, booleans, plain
 * objects and the type value are returned as they are. The two nullable-flag helpers are built
 * once in the constructor around the same library load and returned on every access.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
using WellaNor;
using System.Collections;

namespace ZensaTia
{
    [ComVisible(false)]
    public class CIIsmPointForceMemberLoad : ITypeCast, IIsmPointForceMemberLoad
    {
        /// <summary>
        /// The wrapped library load, assigned only in the constructor and shared by every member
        /// and by both flag helpers.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad mIIsmPointForceMemberLoad;
        /// <summary>
        /// Built once per wrapper, so repeated reads of IsNodalLoad or UseProjectedScale return the
        /// same helper instance.
        /// </summary>
        private CIIsmPointForceMemberLoad_IsNodalLoad mIsNodalLoad;
        private CIIsmPointForceMemberLoad_UseProjectedScale mUseProjectedScale;

        /// <summary>
        /// Both helpers receive the same library load as this wrapper, so all three act on one
        /// underlying object.
        /// </summary>
        public CIIsmPointForceMemberLoad(Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad IIsmPointForceMemberLoad)
        {
            mIIsmPointForceMemberLoad = IIsmPointForceMemberLoad;
            mIsNodalLoad = new CIIsmPointForceMemberLoad_IsNodalLoad(IIsmPointForceMemberLoad);
            mUseProjectedScale = new CIIsmPointForceMemberLoad_UseProjectedScale(IIsmPointForceMemberLoad);
        }

        /// <summary>
        /// The getter reads the library Force twice, once for the null test and once to wrap it,
        /// and it returns a new CIIsmPoint3D each time. The setter unwraps value, so assigning null
        /// throws at value.GetInterface().
        /// </summary>
        IIsmPoint3D IIsmPointForceMemberLoad.Force
        {
            get { if (mIIsmPointForceMemberLoad.Force == null) { return null; } else { return new CIIsmPoint3D(mIIsmPointForceMemberLoad.Force); } }
            set { mIIsmPointForceMemberLoad.Force = value.GetInterface(); }
        }

        /// <summary>
        /// Uses the same pattern as Force: a fresh wrapper on each read, null passed through, and a
        /// non-null value required on write.
        /// </summary>
        IIsmPoint3D IIsmPointForceMemberLoad.Moment
        {
            get { if (mIIsmPointForceMemberLoad.Moment == null) { return null; } else { return new CIIsmPoint3D(mIIsmPointForceMemberLoad.Moment); } }
            set { mIIsmPointForceMemberLoad.Moment = value.GetInterface(); }
        }

        /// <summary>
        /// Location follows the same read and write rules as Force and Moment.
        /// </summary>
        IIsmPoint3D IIsmPointForceMemberLoad.Location
        {
            get { if (mIIsmPointForceMemberLoad.Location == null) { return null; } else { return new CIIsmPoint3D(mIIsmPointForceMemberLoad.Location); } }
            set { mIIsmPointForceMemberLoad.Location = value.GetInterface(); }
        }

        public WellaNor.INullableBool IsNodalLoad { get { return mIsNodalLoad; } }

        public WellaNor.INullableBool UseProjectedScale { get { return mUseProjectedScale; } }
        /// <summary>
        /// The member is reached by casting to the library IIsmMemberLoad. There is no setter, so
        /// the member is read-only through this wrapper.
        /// </summary>
        IIsmSpanningMember IIsmMemberLoad.Member {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad)mIIsmPointForceMemberLoad).Member == null) { return null; }
                return new CIIsmSpanningMember(((Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad)mIIsmPointForceMemberLoad).Member);
            }
        }
        /// <summary>
        /// Read-only like Member: it casts to the library IIsmLoad and wraps a non-null load case
        /// in a new CIIsmLoadCase.
        /// </summary>
        IIsmLoadCase IIsmLoad.LoadCase {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmPointForceMemberLoad).LoadCase == null) { return null; }
                return new CIIsmLoadCase(((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmPointForceMemberLoad).LoadCase);
            }
        }
        /// <summary>
        /// Identity values come straight from the library IIsmObject view; of these properties,
        /// only Name has a setter.
        /// </summary>
        public string Id { get{ return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).Id); } }

        public string ShortId { get{ return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).ShortId); } }

        public bool IsValid { get{ return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).IsValid); } }
        /// <summary>
        /// Returns a new CIIsmModel on each read, or null when the library reports no model.
        /// </summary>
        IIsmModel IIsmObject.Model {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).Model == null) { return null; }
                return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).Model);
            }
        }
        /// <summary>
        /// The type value is returned without wrapping.
        /// </summary>
        IsmObjectType IIsmObject.IsmType { get{ return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).IsmType); } }

        public string Name { get{ return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).Name); } set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).Name = (value); } }

        public bool IsSubObject { get{ return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).IsSubObject); } }
        IIsmObject IIsmObject.ShadowObject {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).ShadowObject == null) { return null; }
                return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).ShadowObject);
            }
        }
        /// <summary>
        /// The list is wrapped in a new CIList_IIsmSubStructure_ adapter when present. The library
        /// property is read once for the null test and again to build the adapter.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).AssignedToSubStructures != null) { return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).AssignedToSubStructures); } else { return null; }
            }
        }
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad GetInterface()
        {
            return mIIsmPointForceMemberLoad;
        }

        /// <summary>
        /// The tolerance goes through unchanged, and the library's boolean result is returned as it
        /// is.
        /// </summary>
        bool IIsmForceMemberLoad.CopyShadowId(double tolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad)mIIsmPointForceMemberLoad).CopyShadowId(tolerance);
        }

        bool IIsmLoad.IsStaticLoad()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmLoad)mIIsmPointForceMemberLoad).IsStaticLoad();
        }

        /// <summary>
        /// Acts on the library object directly; this wrapper keeps its reference to it afterwards.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).SupportsCommand(command);
        }

        /// <summary>
        /// The parameter array is unwrapped to its library form, and the result is returned as the
        /// raw library object, with no wrapping.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// otherObject must be non-null, because it is unwrapped through its own GetInterface()
        /// before the comparison.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;; the cast throws
        /// InvalidCastException if the unwrapped value is not one. The returned list is wrapped in
        /// a new adapter.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).StandardsCheck((System.Collections.Generic.IEnumerable<System.String>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// The substructure is unwrapped before the call, so it must be non-null; the removal below
        /// follows the same rule.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmPointForceMemberLoad).RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Property-holder calls go through the library IIsmPropertyHolder view, and values pass in
        /// both directions as untouched boxed objects.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).ClearProperty(propertyName);
        }

        /// <summary>
        /// A non-null result is wrapped in a new CIIsmPropertyInfo, and null is passed through.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo ret = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).GetPropertyInfo(propertyName);
            if (ret == null) { return null; }
            return new CIIsmPropertyInfo(ret);
        }

        /// <summary>
        /// Each call wraps the returned library list in a new string-list adapter; the two list
        /// methods below do the same.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).SupportedProperties());
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).ClearAllCustomProperties();
        }

        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).DefinedCustomProperties());
        }

        /// <summary>
        /// propertiesToKeep is unwrapped to the library list before the call, so a null list throws
        /// here.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmPointForceMemberLoad).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        /// <summary>
        /// Each base-interface unwrapper returns the same inner load through an implicit upcast, so
        /// every view reaches one library object.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad IIsmForceMemberLoad.GetInterface()
        {
            return mIIsmPointForceMemberLoad;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad IIsmMemberLoad.GetInterface()
        {
            return mIIsmPointForceMemberLoad;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmLoad IIsmLoad.GetInterface()
        {
            return mIIsmPointForceMemberLoad;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            return mIIsmPointForceMemberLoad;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmPointForceMemberLoad;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmPointForceMemberLoad;
        }
        /// <summary>
        /// Returns the same instance as GetInterface, typed as object.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmPointForceMemberLoad;
        }
    }
}
