/*
 * Adapts one wrapped Api_7_0 line stop support object to the local interface set by passing each
 * call through to it. The constructor stores that object and builds eight nullable-value helpers
 * from it, and the matching properties hand those helpers out. Object-valued reads wrap a non-null
 * result in a new local adapter. Local objects given as values or arguments are turned back into
 * API objects through their GetInterface. Apart from these references the class keeps no state, so
 * every value lives in the wrapped object and no call order is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using CalteRio;

namespace ValleDor
{
    /// <summary>
    /// The interface list runs from the most specific piping interface down to IIsmPropertyHolder,
    /// and the class has to satisfy each one. Most members are explicit interface implementations,
    /// so they can be reached only through a reference typed as that interface. Only the members
    /// marked public can be called on the class itself.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmPipingLineStopSupport : ITypeCast, IIsmPipingLineStopSupport, IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The wrapped API object that every member below reads from, writes to or forwards calls
        /// to. It is assigned only in the constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mIIsmPipingLineStopSupport;
        /// <summary>
        /// The eight helper fields are built once in the constructor, each from the same wrapped
        /// object. Every read of the matching property therefore returns the same helper instance
        /// rather than a new one.
        /// </summary>
        private CIIsmPipingLineStopSupport_Stiffness mStiffness;
        private CIIsmPipingLineStopSupport_GapForward mGapForward;
        private CIIsmPipingLineStopSupport_GapBackward mGapBackward;
        private CIIsmPipingLineStopSupport_GapType mGapType;
        private CIIsmPipingLineStopSupport_ComponentWeight mComponentWeight;
        private CIIsmPipingLineStopSupport_IsConnectedToGround mIsConnectedToGround;
        private CIIsmPipingLineStopSupport_PipeDiameter mPipeDiameter;
        private CIIsmPipingLineStopSupport_LoadResistance mLoadResistance;

        /// <summary>
        /// All helpers are created here, so their properties are usable as soon as construction
        /// finishes.
        /// </summary>
        public CIIsmPipingLineStopSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport IIsmPipingLineStopSupport)
        {
            mIIsmPipingLineStopSupport = IIsmPipingLineStopSupport;
            mStiffness = new CIIsmPipingLineStopSupport_Stiffness(IIsmPipingLineStopSupport);
            mGapForward = new CIIsmPipingLineStopSupport_GapForward(IIsmPipingLineStopSupport);
            mGapBackward = new CIIsmPipingLineStopSupport_GapBackward(IIsmPipingLineStopSupport);
            mGapType = new CIIsmPipingLineStopSupport_GapType(IIsmPipingLineStopSupport);
            mComponentWeight = new CIIsmPipingLineStopSupport_ComponentWeight(IIsmPipingLineStopSupport);
            mIsConnectedToGround = new CIIsmPipingLineStopSupport_IsConnectedToGround(IIsmPipingLineStopSupport);
            mPipeDiameter = new CIIsmPipingLineStopSupport_PipeDiameter(IIsmPipingLineStopSupport);
            mLoadResistance = new CIIsmPipingLineStopSupport_LoadResistance(IIsmPipingLineStopSupport);
        }

        /// <summary>
        /// These properties return the helper object itself, typed as its nullable interface,
        /// rather than a plain double or enum value.
        /// </summary>
        public INullableDouble Stiffness => this.mStiffness;
        public INullableDouble GapForward => this.mGapForward;
        public INullableDouble GapBackward => this.mGapBackward;
        public INullableIsmPipingSupportGapType GapType => this.mGapType;
        /// <summary>
        /// String properties such as Tag, AttachmentId and Name pass straight through to the
        /// wrapped object with no conversion or caching.
        /// </summary>
        public string Tag { get => this.mIIsmPipingLineStopSupport.Tag; set => this.mIIsmPipingLineStopSupport.Tag = value; }
        public string AttachmentId { get => this.mIIsmPipingLineStopSupport.AttachmentId; set => this.mIIsmPipingLineStopSupport.AttachmentId = value; }
        public INullableDouble ComponentWeight => this.mComponentWeight;
        public INullableBool IsConnectedToGround => this.mIsConnectedToGround;
        /// <summary>
        /// The getter tests the wrapped value for null before wrapping it. A non-null point gives a
        /// new CIIsmPoint3D on each read, so two reads never return the same instance. The setter
        /// stores the API object obtained from the given point's GetInterface.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.StartPoint { get => this.mIIsmPipingLineStopSupport.StartPoint == null ? null : new CIIsmPoint3D(this.mIIsmPipingLineStopSupport.StartPoint); set => this.mIIsmPipingLineStopSupport.StartPoint = value.GetInterface(); }
        IIsmPoint3D IIsmPipingSupport.EndPoint { get => this.mIIsmPipingLineStopSupport.EndPoint == null ? null : new CIIsmPoint3D(this.mIIsmPipingLineStopSupport.EndPoint); set => this.mIIsmPipingLineStopSupport.EndPoint = value.GetInterface(); }
        /// <summary>
        /// Node lists are wrapped in a new CIList_IIsmNode_ on each read, or returned as null when
        /// the wrapped list is null.
        /// </summary>
        IList_IIsmNode_ IIsmPipingSupport.NodesInOrder => this.mIIsmPipingLineStopSupport.NodesInOrder == null ? null : new CIList_IIsmNode_(this.mIIsmPipingLineStopSupport.NodesInOrder);
        public INullableDouble PipeDiameter => this.mPipeDiameter;
        /// <summary>
        /// The three axis properties are read-only here. SetRAxisSAxis below is the only way this
        /// class changes an axis.
        /// </summary>
        IIsmPoint3D IIsmPipingSupport.RAxis => this.mIIsmPipingLineStopSupport.RAxis == null ? null : new CIIsmPoint3D(this.mIIsmPipingLineStopSupport.RAxis);
        IIsmPoint3D IIsmPipingSupport.SAxis => this.mIIsmPipingLineStopSupport.SAxis == null ? null : new CIIsmPoint3D(this.mIIsmPipingLineStopSupport.SAxis);
        IIsmPoint3D IIsmPipingSupport.TAxis => this.mIIsmPipingLineStopSupport.TAxis == null ? null : new CIIsmPoint3D(this.mIIsmPipingLineStopSupport.TAxis);
        /// <summary>
        /// PipingLine and Material follow the same pattern as the points. The wrapped value is
        /// null-checked and wrapped on read, and converted through GetInterface on write.
        /// </summary>
        IIsmPipingLine IIsmPipingMember.PipingLine { get => this.mIIsmPipingLineStopSupport.PipingLine == null ? null : new CIIsmPipingLine(this.mIIsmPipingLineStopSupport.PipingLine); set => this.mIIsmPipingLineStopSupport.PipingLine = value.GetInterface(); }
        IIsmPipingMemberMaterial IIsmPipingMember.Material { get => this.mIIsmPipingLineStopSupport.Material == null ? null : new CIIsmPipingMemberMaterial(this.mIIsmPipingLineStopSupport.Material); set => this.mIIsmPipingLineStopSupport.Material = value.GetInterface(); }
        /// <summary>
        /// Member-level lists (Nodes, NodeConnectedMembers, Loads) each build a new list adapter
        /// per read over the wrapped list.
        /// </summary>
        IList_IIsmNode_ IIsmMember.Nodes => this.mIIsmPipingLineStopSupport.Nodes == null ? null : new CIList_IIsmNode_(this.mIIsmPipingLineStopSupport.Nodes);
        IList_IIsmMember_ IIsmMember.NodeConnectedMembers => this.mIIsmPipingLineStopSupport.NodeConnectedMembers == null ? null : new CIList_IIsmMember_(this.mIIsmPipingLineStopSupport.NodeConnectedMembers);
        IList_IIsmMemberLoad_ IIsmMember.Loads => this.mIIsmPipingLineStopSupport.Loads == null ? null : new CIList_IIsmMemberLoad_(this.mIIsmPipingLineStopSupport.Loads);
        public INullableIsmLoadResistance LoadResistance => this.mLoadResistance;
        IIsmStory IIsmMember.Story { get => this.mIIsmPipingLineStopSupport.Story == null ? null : new CIIsmStory(this.mIIsmPipingLineStopSupport.Story); set => this.mIIsmPipingLineStopSupport.Story = value.GetInterface(); }
        /// <summary>
        /// Id, ShortId and IsValid are read-only pass-throughs of the wrapped object's values.
        /// </summary>
        public string Id => this.mIIsmPipingLineStopSupport.Id;
        public string ShortId => this.mIIsmPipingLineStopSupport.ShortId;
        public bool IsValid => this.mIIsmPipingLineStopSupport.IsValid;
        /// <summary>
        /// Each read of Model wraps a non-null result in a new CIIsmModel.
        /// </summary>
        IIsmModel IIsmObject.Model => this.mIIsmPipingLineStopSupport.Model == null ? null : new CIIsmModel(this.mIIsmPipingLineStopSupport.Model);
        /// <summary>
        /// The type value is returned as given by the wrapped object, with no conversion.
        /// </summary>
        IsmObjectType IIsmObject.IsmType => this.mIIsmPipingLineStopSupport.IsmType;
        public string Name { get => this.mIIsmPipingLineStopSupport.Name; set => this.mIIsmPipingLineStopSupport.Name = value; }
        public bool IsSubObject => this.mIIsmPipingLineStopSupport.IsSubObject;
        /// <summary>
        /// A non-null shadow object is wrapped as a general CIIsmObject, whatever its concrete
        /// kind.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject => this.mIIsmPipingLineStopSupport.ShadowObject == null ? null : new CIIsmObject(this.mIIsmPipingLineStopSupport.ShadowObject);
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures => this.mIIsmPipingLineStopSupport.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(this.mIIsmPipingLineStopSupport.AssignedToSubStructures);

        /// <summary>
        /// Hidden from COM. It gives managed callers the wrapped API object under its most specific
        /// type.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport GetInterface()
        {
            return this.mIIsmPipingLineStopSupport;
        }

        /// <summary>
        /// Both points are unwrapped to API objects before the call, and the change happens on the
        /// wrapped object.
        /// </summary>
        void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
        {
            this.mIIsmPipingLineStopSupport.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
        }
        /// <summary>
        /// The tolerance is passed on unchanged, and the boolean result comes from the wrapped
        /// object.
        /// </summary>
        bool IIsmPipingSupport.CopyShadowId(double tolerance)
        {
            return (this.mIIsmPipingLineStopSupport.CopyShadowId(tolerance));
        }
        bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
        {
            return (this.mIIsmPipingLineStopSupport.IsNodeConnectedTo(member.GetInterface()));
        }
        bool IIsmMember.TouchesStory(IIsmStory story)
        {
            return (this.mIIsmPipingLineStopSupport.TouchesStory(story.GetInterface()));
        }
        bool IIsmMember.TouchesOrOnStory(IIsmStory story)
        {
            return (this.mIIsmPipingLineStopSupport.TouchesOrOnStory(story.GetInterface()));
        }
        /// <summary>
        /// Unlike the property getters, StoriesTouched and StoriesTouchedOrOn wrap their result
        /// with no null check.
        /// </summary>
        IList_IIsmStory_ IIsmMember.StoriesTouched()
        {
            return (new CIList_IIsmStory_(this.mIIsmPipingLineStopSupport.StoriesTouched()));
        }
        IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
        {
            return (new CIList_IIsmStory_(this.mIIsmPipingLineStopSupport.StoriesTouchedOrOn()));
        }
        void IIsmObject.RemoveFromModel()
        {
            this.mIIsmPipingLineStopSupport.RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return (this.mIIsmPipingLineStopSupport.ErrorReportingTag(longTag));
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return (this.mIIsmPipingLineStopSupport.CopyShadowProperty(propertyName));
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return (this.mIIsmPipingLineStopSupport.CopyAllShadowProperties());
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return (this.mIIsmPipingLineStopSupport.SupportsCommand(command));
        }
        /// <summary>
        /// Only the parameter array is unwrapped. The returned object comes back exactly as the
        /// wrapped Command returns it, without any local adapter.
        /// </summary>
        Object IIsmObject.Command(string command, Object_Array parameters)
        {
            return (this.mIIsmPipingLineStopSupport.Command(command, parameters.GetInterface()));
        }
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return (this.mIIsmPipingLineStopSupport.EquivalentTo(otherObject.GetInterface()));
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return (this.mIIsmPipingLineStopSupport.DifferencesFrom(otherObject.GetInterface()));
        }
        /// <summary>
        /// The unwrapped skip list is cast explicitly to IEnumerable&lt;string&gt;. If that object
        /// does not implement it, the cast throws InvalidCastException before the wrapped check
        /// runs.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            return (new CIList_IIsmStandardsError_(this.mIIsmPipingLineStopSupport.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface())));
        }
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            this.mIIsmPipingLineStopSupport.AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            this.mIIsmPipingLineStopSupport.RemoveFromSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Property values are returned as raw objects from the wrapped holder and are not wrapped
        /// in local adapters.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return (this.mIIsmPipingLineStopSupport.GetProperty(propertyName));
        }
        /// <summary>
        /// The default value is handed to the wrapped object, which decides whether to return it.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return (this.mIIsmPipingLineStopSupport.GetPropertyOrDefault(propertyName, defaultValue));
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            this.mIIsmPipingLineStopSupport.SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return (this.mIIsmPipingLineStopSupport.IsPropertySupported(propertyName));
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return (this.mIIsmPipingLineStopSupport.IsPropertyDefined(propertyName));
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            this.mIIsmPipingLineStopSupport.ClearProperty(propertyName);
        }
        /// <summary>
        /// The result is kept in a local so the wrapped call runs once. It is then null-checked and
        /// wrapped in a CIIsmPropertyInfo.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            var value = this.mIIsmPipingLineStopSupport.GetPropertyInfo(propertyName);
            return value == null ? null : new CIIsmPropertyInfo(value);
        }
        /// <summary>
        /// The lists from SupportedProperties, DefinedProperties and DefinedCustomProperties are
        /// each wrapped in a new CIList_string_ with no null check.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return (new CIList_string_(this.mIIsmPipingLineStopSupport.SupportedProperties()));
        }
        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return (new CIList_string_(this.mIIsmPipingLineStopSupport.DefinedProperties()));
        }
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return (this.mIIsmPipingLineStopSupport.GetUserValueString(propertyName));
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            this.mIIsmPipingLineStopSupport.SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return (this.mIIsmPipingLineStopSupport.GetCustomProperty(propertyName));
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            this.mIIsmPipingLineStopSupport.SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            this.mIIsmPipingLineStopSupport.ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            this.mIIsmPipingLineStopSupport.ClearAllCustomProperties();
        }
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return (new CIList_string_(this.mIIsmPipingLineStopSupport.DefinedCustomProperties()));
        }
        /// <summary>
        /// The keep-list is unwrapped through GetInterface before it is passed on.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            this.mIIsmPipingLineStopSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #region Value promoted from base interfaces / abstract classes.
        /// <summary>
        /// Each base interface declares its own GetInterface with its own API return type. Each one
        /// is implemented here by returning the same wrapped field, which works because the
        /// specific API type is also each of those base types.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport
            IIsmPipingSupport.GetInterface()
        {
            return this.mIIsmPipingLineStopSupport;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember
            IIsmPipingMember.GetInterface()
        {
            return this.mIIsmPipingLineStopSupport;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmMember
            IIsmMember.GetInterface()
        {
            return this.mIIsmPipingLineStopSupport;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject
            IIsmObject.GetInterface()
        {
            return this.mIIsmPipingLineStopSupport;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder
            IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmPipingLineStopSupport;
        }
        /// <summary>
        /// Returns the wrapped API object typed as object, for callers that need the underlying
        /// instance without knowing its interface.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return this.mIIsmPipingLineStopSupport;
        }
        #endregion
    }
}
