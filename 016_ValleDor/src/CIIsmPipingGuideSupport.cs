/*
 * Wraps one piping guide support object from the Api_7_0 library and exposes it through this
 * assembly's own interface family, so callers work with wrapper types instead of the library's
 * types. The constructor stores the wrapped object and builds one nullable-value wrapper for each
 * optional scalar property, handing every one of them the same object; the matching properties
 * then return those cached wrappers. Every other member forwards straight to the wrapped object.
 * References coming out are wrapped in a new C-prefixed wrapper, or returned as null when the
 * library gives null, and wrapper arguments going in are unwrapped with GetInterface before the
 * call. Beyond these references the class holds no state, so all reads and writes land on the
 * library object.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CalteRio;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
    /// <summary>
    /// ComVisible(false) keeps this public class from being exposed to COM, as the same attribute
    /// does on the GetInterface members further down.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmPipingGuideSupport : ITypeCast, IIsmPipingGuideSupport, IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The single wrapped library object that every member reads or writes through; it is
        /// assigned only in the constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport mIIsmPipingGuideSupport;

        /// <summary>
        /// These wrappers are created once, in the constructor, so repeated reads of a property
        /// such as Stiffness return the same wrapper instance rather than a new one each time.
        /// </summary>
        private CIIsmPipingGuideSupport_Stiffness mStiffness;
        private CIIsmPipingGuideSupport_GapUp mGapUp;
        private CIIsmPipingGuideSupport_GapDown mGapDown;
        private CIIsmPipingGuideSupport_GapLeft mGapLeft;
        private CIIsmPipingGuideSupport_GapRight mGapRight;
        private CIIsmPipingGuideSupport_FrictionCoefficient mFrictionCoefficient;
        private CIIsmPipingGuideSupport_GapType mGapType;
        private CIIsmPipingGuideSupport_ComponentWeight mComponentWeight;
        private CIIsmPipingGuideSupport_IsConnectedToGround mIsConnectedToGround;
        private CIIsmPipingGuideSupport_PipeDiameter mPipeDiameter;
        private CIIsmPipingGuideSupport_LoadResistance mLoadResistance;

        /// <summary>
        /// Each sub-wrapper receives the constructor parameter directly rather than the field, so
        /// the order of these assignments does not affect the result.
        /// </summary>
        public CIIsmPipingGuideSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport IIsmPipingGuideSupport)
        {
            mIIsmPipingGuideSupport = IIsmPipingGuideSupport;
            mStiffness = new CIIsmPipingGuideSupport_Stiffness(IIsmPipingGuideSupport);
            mGapUp = new CIIsmPipingGuideSupport_GapUp(IIsmPipingGuideSupport);
            mGapDown = new CIIsmPipingGuideSupport_GapDown(IIsmPipingGuideSupport);
            mGapLeft = new CIIsmPipingGuideSupport_GapLeft(IIsmPipingGuideSupport);
            mGapRight = new CIIsmPipingGuideSupport_GapRight(IIsmPipingGuideSupport);
            mFrictionCoefficient = new CIIsmPipingGuideSupport_FrictionCoefficient(IIsmPipingGuideSupport);
            mGapType = new CIIsmPipingGuideSupport_GapType(IIsmPipingGuideSupport);
            mComponentWeight = new CIIsmPipingGuideSupport_ComponentWeight(IIsmPipingGuideSupport);
            mIsConnectedToGround = new CIIsmPipingGuideSupport_IsConnectedToGround(IIsmPipingGuideSupport);
            mPipeDiameter = new CIIsmPipingGuideSupport_PipeDiameter(IIsmPipingGuideSupport);
            mLoadResistance = new CIIsmPipingGuideSupport_LoadResistance(IIsmPipingGuideSupport);
        }

        /// <summary>
        /// There is no setter: the returned wrapper is the only route this class offers to the
        /// value.
        /// </summary>
        public INullableDouble Stiffness { get { return mStiffness; } }
        public INullableDouble GapUp { get { return mGapUp; } }
        public INullableDouble GapDown { get { return mGapDown; } }
        public INullableDouble GapLeft { get { return mGapLeft; } }
        public INullableDouble GapRight { get { return mGapRight; } }
        public INullableDouble FrictionCoefficient { get { return mFrictionCoefficient; } }
        public INullableIsmPipingSupportGapType GapType { get { return mGapType; } }
        /// <summary>
        /// Tag and AttachmentId pass strings straight through with no conversion, so a null string
        /// reaches the library unchanged.
        /// </summary>
        public string Tag { get { return mIIsmPipingGuideSupport.Tag; } set { mIIsmPipingGuideSupport.Tag = value; } }
        public string AttachmentId { get { return mIIsmPipingGuideSupport.AttachmentId; } set { mIIsmPipingGuideSupport.AttachmentId = value; } }
        public INullableDouble ComponentWeight { get { return mComponentWeight; } }
        public INullableBool IsConnectedToGround { get { return mIsConnectedToGround; } }
        /// <summary>
        /// This is an explicit interface implementation, reachable only through an
        /// IIsmPipingSupport reference. The getter reads StartPoint from the library twice and
        /// builds a new CIIsmPoint3D on every read, so two reads give two distinct wrapper objects.
        /// The setter calls GetInterface on the value, so callers must pass a non-null point.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.StartPoint { get { return mIIsmPipingGuideSupport.StartPoint != null ? new CIIsmPoint3D(mIIsmPipingGuideSupport.StartPoint) : null; } set { mIIsmPipingGuideSupport.StartPoint = value.GetInterface(); } }
        IIsmPoint3D IIsmPipingSupport.EndPoint { get { return mIIsmPipingGuideSupport.EndPoint != null ? new CIIsmPoint3D(mIIsmPipingGuideSupport.EndPoint) : null; } set { mIIsmPipingGuideSupport.EndPoint = value.GetInterface(); } }
        /// <summary>
        /// Read-only here; each read wraps the library's node list in a new CIList_IIsmNode_.
        /// </summary>
        IList_IIsmNode_ IIsmPipingSupport.NodesInOrder { get { return mIIsmPipingGuideSupport.NodesInOrder != null ? new CIList_IIsmNode_(mIIsmPipingGuideSupport.NodesInOrder) : null; } }
        public INullableDouble PipeDiameter { get { return mPipeDiameter; } }
        /// <summary>
        /// The three axes have getters only; R and S are changed together through SetRAxisSAxis.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.RAxis { get { return mIIsmPipingGuideSupport.RAxis != null ? new CIIsmPoint3D(mIIsmPipingGuideSupport.RAxis) : null; } }
        IIsmPoint3D IIsmPipingSupport.SAxis { get { return mIIsmPipingGuideSupport.SAxis != null ? new CIIsmPoint3D(mIIsmPipingGuideSupport.SAxis) : null; } }
        IIsmPoint3D IIsmPipingSupport.TAxis { get { return mIIsmPipingGuideSupport.TAxis != null ? new CIIsmPoint3D(mIIsmPipingGuideSupport.TAxis) : null; } }

        /// <summary>
        /// As with StartPoint, both setters unwrap the value with GetInterface, so a non-null
        /// wrapper is required.
        /// </summary>
        IIsmPipingLine IIsmPipingMember.PipingLine { get { return mIIsmPipingGuideSupport.PipingLine != null ? new CIIsmPipingLine(mIIsmPipingGuideSupport.PipingLine) : null; } set { mIIsmPipingGuideSupport.PipingLine = value.GetInterface(); } }
        IIsmPipingMemberMaterial IIsmPipingMember.Material { get { return mIIsmPipingGuideSupport.Material != null ? new CIIsmPipingMemberMaterial(mIIsmPipingGuideSupport.Material) : null; } set { mIIsmPipingGuideSupport.Material = value.GetInterface(); } }
        /// <summary>
        /// Each of these member-level lists comes back as a fresh wrapper on every read, or as null
        /// when the library list is null.
        /// </summary>
        IList_IIsmNode_ IIsmMember.Nodes { get { return mIIsmPipingGuideSupport.Nodes != null ? new CIList_IIsmNode_(mIIsmPipingGuideSupport.Nodes) : null; } }
        IList_IIsmMember_ IIsmMember.NodeConnectedMembers { get { return mIIsmPipingGuideSupport.NodeConnectedMembers != null ? new CIList_IIsmMember_(mIIsmPipingGuideSupport.NodeConnectedMembers) : null; } }
        IList_IIsmMemberLoad_ IIsmMember.Loads { get { return mIIsmPipingGuideSupport.Loads != null ? new CIList_IIsmMemberLoad_(mIIsmPipingGuideSupport.Loads) : null; } }
        /// <summary>
        /// Like the other nullable properties, this returns the wrapper cached by the constructor.
        /// </summary>
        public INullableIsmLoadResistance LoadResistance { get { return mLoadResistance; } }
        IIsmStory IIsmMember.Story { get { return mIIsmPipingGuideSupport.Story != null ? new CIIsmStory(mIIsmPipingGuideSupport.Story) : null; } set { mIIsmPipingGuideSupport.Story = value.GetInterface(); } }
        /// <summary>
        /// Identity and validity values are passed through with no wrapping or caching.
        /// </summary>
        public string Id { get { return mIIsmPipingGuideSupport.Id; } }
        public string ShortId { get { return mIIsmPipingGuideSupport.ShortId; } }
        public bool IsValid { get { return mIIsmPipingGuideSupport.IsValid; } }
        /// <summary>
        /// The owning model is wrapped in a new CIIsmModel on each read.
        /// </summary>
        IIsmModel IIsmObject.Model { get { return mIIsmPipingGuideSupport.Model != null ? new CIIsmModel(mIIsmPipingGuideSupport.Model) : null; } }
        IsmObjectType IIsmObject.IsmType { get { return mIIsmPipingGuideSupport.IsmType; } }
        public string Name { get { return mIIsmPipingGuideSupport.Name; } set { mIIsmPipingGuideSupport.Name = value; } }
        public bool IsSubObject { get { return mIIsmPipingGuideSupport.IsSubObject; } }
        /// <summary>
        /// The shadow object is wrapped as a plain CIIsmObject, whatever its concrete library type.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject { get { return mIIsmPipingGuideSupport.ShadowObject != null ? new CIIsmObject(mIIsmPipingGuideSupport.ShadowObject) : null; } }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures { get { return mIIsmPipingGuideSupport.AssignedToSubStructures != null ? new CIList_IIsmSubStructure_(mIIsmPipingGuideSupport.AssignedToSubStructures) : null; } }

        /// <summary>
        /// Other wrappers' setters and methods call this to unwrap an instance of this class before
        /// passing it to the library.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport GetInterface() { return mIIsmPipingGuideSupport; }
        /// <summary>
        /// Both axis arguments are unwrapped before the call, so neither may be null.
        /// </summary>
        void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis) { mIIsmPipingGuideSupport.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface()); }
        bool IIsmPipingSupport.CopyShadowId(double tolerance) { return mIIsmPipingGuideSupport.CopyShadowId(tolerance); }
        /// <summary>
        /// The member argument is unwrapped through its own GetInterface, so the library compares
        /// library objects, not wrappers.
        /// </summary>
        bool IIsmMember.IsNodeConnectedTo(IIsmMember member) { return mIIsmPipingGuideSupport.IsNodeConnectedTo(member.GetInterface()); }
        bool IIsmMember.TouchesStory(IIsmStory story) { return mIIsmPipingGuideSupport.TouchesStory(story.GetInterface()); }
        bool IIsmMember.TouchesOrOnStory(IIsmStory story) { return mIIsmPipingGuideSupport.TouchesOrOnStory(story.GetInterface()); }
        /// <summary>
        /// Unlike the properties, these two methods wrap the returned list without checking it for
        /// null.
        /// </summary>
        IList_IIsmStory_ IIsmMember.StoriesTouched() { return new CIList_IIsmStory_(mIIsmPipingGuideSupport.StoriesTouched()); }
        IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn() { return new CIList_IIsmStory_(mIIsmPipingGuideSupport.StoriesTouchedOrOn()); }
        void IIsmObject.RemoveFromModel() { mIIsmPipingGuideSupport.RemoveFromModel(); }
        string IIsmObject.ErrorReportingTag(bool longTag) { return mIIsmPipingGuideSupport.ErrorReportingTag(longTag); }
        bool IIsmObject.CopyShadowProperty(string propertyName) { return mIIsmPipingGuideSupport.CopyShadowProperty(propertyName); }
        bool IIsmObject.CopyAllShadowProperties() { return mIIsmPipingGuideSupport.CopyAllShadowProperties(); }
        bool IIsmObject.SupportsCommand(string command) { return mIIsmPipingGuideSupport.SupportsCommand(command); }
        /// <summary>
        /// The parameters wrapper is unwrapped for the call, but the result comes back as the
        /// library's raw object with no wrapping.
        /// </summary>
        object IIsmObject.Command(string command, Object_Array parameters) { return mIIsmPipingGuideSupport.Command(command, parameters.GetInterface()); }
        bool IIsmObject.EquivalentTo(IIsmObject otherObject) { return mIIsmPipingGuideSupport.EquivalentTo(otherObject.GetInterface()); }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject) { return mIIsmPipingGuideSupport.DifferencesFrom(otherObject.GetInterface()); }
        /// <summary>
        /// The unwrapped skipChecks value is cast to IEnumerable&lt;string&gt;; if it is not one,
        /// the cast throws InvalidCastException before the library is called.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks) { return new CIList_IIsmStandardsError_(mIIsmPipingGuideSupport.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface())); }
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) { mIIsmPipingGuideSupport.AssignToSubStructure(subStructure.GetInterface()); }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) { mIIsmPipingGuideSupport.RemoveFromSubStructure(subStructure.GetInterface()); }
        /// <summary>
        /// Property values move in and out as raw objects, with no wrapping or unwrapping.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName) { return mIIsmPipingGuideSupport.GetProperty(propertyName); }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return mIIsmPipingGuideSupport.GetPropertyOrDefault(propertyName, defaultValue); }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value) { mIIsmPipingGuideSupport.SetProperty(propertyName, value); }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) { return mIIsmPipingGuideSupport.IsPropertySupported(propertyName); }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return mIIsmPipingGuideSupport.IsPropertyDefined(propertyName); }
        void IIsmPropertyHolder.ClearProperty(string propertyName) { mIIsmPipingGuideSupport.ClearProperty(propertyName); }
        /// <summary>
        /// The result is held in a local so the library is called only once, then wrapped, or
        /// returned as null when the library gives null.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) { var retVal = mIIsmPipingGuideSupport.GetPropertyInfo(propertyName); return retVal != null ? new CIIsmPropertyInfo(retVal) : null; }
        /// <summary>
        /// These name lists are wrapped without a null check, so a null from the library still
        /// yields a CIList_string_ around it.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties() { return new CIList_string_(mIIsmPipingGuideSupport.SupportedProperties()); }
        IList_string_ IIsmPropertyHolder.DefinedProperties() { return new CIList_string_(mIIsmPipingGuideSupport.DefinedProperties()); }
        string IIsmPropertyHolder.GetUserValueString(string propertyName) { return mIIsmPipingGuideSupport.GetUserValueString(propertyName); }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { mIIsmPipingGuideSupport.SetUserValueString(propertyName, userValue); }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName) { return mIIsmPipingGuideSupport.GetCustomProperty(propertyName); }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { mIIsmPipingGuideSupport.SetCustomProperty(propertyName, value); }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) { mIIsmPipingGuideSupport.ClearCustomProperty(propertyName); }
        void IIsmPropertyHolder.ClearAllCustomProperties() { mIIsmPipingGuideSupport.ClearAllCustomProperties(); }
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties() { return new CIList_string_(mIIsmPipingGuideSupport.DefinedCustomProperties()); }
        /// <summary>
        /// The list of names to keep is unwrapped, so it must be non-null.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep) { mIIsmPipingGuideSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }

        /// <summary>
        /// These per-interface GetInterface methods all return the same wrapped object, typed as
        /// each base library interface, so code holding any of the implemented interfaces can
        /// unwrap this instance.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport.GetInterface() { return mIIsmPipingGuideSupport; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface() { return mIIsmPipingGuideSupport; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface() { return mIIsmPipingGuideSupport; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface() { return mIIsmPipingGuideSupport; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmPipingGuideSupport; }
        /// <summary>
        /// Returns the same wrapped object typed as object, for callers that need it without
        /// knowing its interface type.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject() { return mIIsmPipingGuideSupport; }
    }
}
