/*
 * Wraps a Bentley ISM API 7.0 piping nozzle component so that it can be used through this
 * library's own interfaces for a nozzle component, piping component, piping member, member, object
 * and property holder. Every member forwards to the single wrapped API object stored by the
 * constructor. API objects that come back are wrapped in matching C-prefixed adapters, and a null
 * result stays null. Arguments and assigned values go the other way, unwrapped with GetInterface
 * before they reach the API. The ten nullable attributes are adapter objects built once in the
 * constructor and handed out unchanged on every read.
 */
using Bentley.Structural.Ism.Api_7_0;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ValleDor
{
    /// <summary>
    /// ComVisible(false) keeps this class itself out of COM exposure.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmPipingNozzleComponent : ITypeCast, IIsmPipingNozzleComponent, IIsmPipingComponent, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The wrapped API object. Every member below reads it, and it is never reassigned after
        /// the constructor. The constructor stores it without a null check, so members that
        /// dereference it throw NullReferenceException if null was passed in.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent mIIsmPipingNozzleComponent;
        // Nullable attributes...
        private CIIsmPipingNozzleComponent_FlexibilityMethod mFlexibilityMethod;
        /// <summary>
        /// Each of these fields holds a nullable-value adapter built around the same wrapped object
        /// as mIIsmPipingNozzleComponent.
        /// </summary>
        private CIIsmPipingNozzleComponent_VesselDiameter mVesselDiameter;
        private CIIsmPipingNozzleComponent_RadialStiffness mRadialStiffness;
        private CIIsmPipingNozzleComponent_CircularStiffness mCircularStiffness;
        private CIIsmPipingNozzleComponent_LongitudinalStiffness mLongitudinalStiffness;
        private CIIsmPipingNozzleComponent_IsRigid mIsRigid;
        private CIIsmPipingNozzleComponent_Diameter mDiameter;
        private CIIsmPipingNozzleComponent_NominalDiameter mNominalDiameter;
        private CIIsmPipingNozzleComponent_WallThickness mWallThickness;
        /// <summary>
        /// Unlike the double and bool adapters above, this one is exposed as
        /// INullableIsmLoadResistance rather than a CalteRio nullable type.
        /// </summary>
        private CIIsmPipingNozzleComponent_LoadResistance mLoadResistance;

        /// <summary>
        /// All ten adapters are built here, each given the same wrapped object. The matching public
        /// properties therefore return these cached instances and never build new ones on each
        /// read.
        /// </summary>
        public CIIsmPipingNozzleComponent(Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent IIsmPipingNozzleComponent)
        {
            mIIsmPipingNozzleComponent = IIsmPipingNozzleComponent;

            // Create the nullable attribute, CIs, for the interface's Nullable Attributes...
            mFlexibilityMethod = new CIIsmPipingNozzleComponent_FlexibilityMethod(IIsmPipingNozzleComponent);
            mVesselDiameter = new CIIsmPipingNozzleComponent_VesselDiameter(IIsmPipingNozzleComponent);
            mRadialStiffness = new CIIsmPipingNozzleComponent_RadialStiffness(IIsmPipingNozzleComponent);
            mCircularStiffness = new CIIsmPipingNozzleComponent_CircularStiffness(IIsmPipingNozzleComponent);
            mLongitudinalStiffness = new CIIsmPipingNozzleComponent_LongitudinalStiffness(IIsmPipingNozzleComponent);
            mIsRigid = new CIIsmPipingNozzleComponent_IsRigid(IIsmPipingNozzleComponent);
            mDiameter = new CIIsmPipingNozzleComponent_Diameter(IIsmPipingNozzleComponent);
            mNominalDiameter = new CIIsmPipingNozzleComponent_NominalDiameter(IIsmPipingNozzleComponent);
            mWallThickness = new CIIsmPipingNozzleComponent_WallThickness(IIsmPipingNozzleComponent);
            mLoadResistance = new CIIsmPipingNozzleComponent_LoadResistance(IIsmPipingNozzleComponent);
        }

        /// <summary>
        /// This is the nozzle-specific Location, typed as a line segment. Each read builds a new
        /// CIIsmLineSegment3D, so two reads give different wrapper instances over the same API
        /// value.
        /// </summary>
        IIsmLineSegment3D IIsmPipingNozzleComponent.Location
        {
            // The getter reads the API Location twice: once for the null test and once to wrap the
            // result.
            get => mIIsmPipingNozzleComponent.Location == null ? (IIsmLineSegment3D)null : new CIIsmLineSegment3D(mIIsmPipingNozzleComponent.Location);
            // The incoming adapter is unwrapped with GetInterface so that the API receives its own
            // line-segment object.
            set => mIIsmPipingNozzleComponent.Location = value.GetInterface();
        }

        /// <summary>
        /// Returns the adapter cached by the constructor, so repeated reads give the same instance.
        /// </summary>
        public INullableIsmPipingNozzleFlexibilityType FlexibilityMethod => mFlexibilityMethod;

        /// <summary>
        /// A direction held as a point and wrapped in a new CIIsmPoint3D on each read. A null API
        /// value is returned as null.
        /// </summary>
        IIsmPoint3D IIsmPipingNozzleComponent.VesselDirection
        {
            get => mIIsmPipingNozzleComponent.VesselDirection == null ? (IIsmPoint3D)null : new CIIsmPoint3D(mIIsmPipingNozzleComponent.VesselDirection);
            set => mIIsmPipingNozzleComponent.VesselDirection = value.GetInterface();
        }

        /// <summary>
        /// These nullable attributes are implicit public implementations, unlike the explicit
        /// object-valued properties, so they can be reached without casting to an interface.
        /// </summary>
        public CalteRio.INullableDouble VesselDiameter => mVesselDiameter;

        public CalteRio.INullableDouble RadialStiffness => mRadialStiffness;

        public CalteRio.INullableDouble CircularStiffness => mCircularStiffness;

        public CalteRio.INullableDouble LongitudinalStiffness => mLongitudinalStiffness;

        public CalteRio.INullableBool IsRigid => mIsRigid;

        /// <summary>
        /// This is the piping-component view of Location, typed as general geometry. The getter
        /// tests the nozzle's own Location for null, then wraps the base-interface Location as
        /// CIIsmGeometric3D.
        /// </summary>
        IIsmGeometric3D IIsmPipingComponent.Location
        {
            get => mIIsmPipingNozzleComponent.Location == null ? (IIsmGeometric3D)null : new CIIsmGeometric3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingNozzleComponent).Location);
            // The setter casts the unwrapped geometry to a line segment. Assigning a geometry
            // whose API object is not a line segment therefore throws InvalidCastException.
            set => mIIsmPipingNozzleComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D)value.GetInterface();
        }

        public CalteRio.INullableDouble Diameter => mDiameter;

        public CalteRio.INullableDouble NominalDiameter => mNominalDiameter;

        public CalteRio.INullableDouble WallThickness => mWallThickness;

        /// <summary>
        /// Each read builds a new list wrapper over the API node list. A null list is returned as
        /// null.
        /// </summary>
        IList_IIsmNode_ IIsmPipingComponent.NodesInOrder => ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingNozzleComponent).NodesInOrder != null ? new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingNozzleComponent).NodesInOrder) : null;

        /// <summary>
        /// Orientation goes through the IIsmPipingComponent base interface of the wrapped object. A
        /// null value is passed back as null, and anything else is wrapped in a new point adapter.
        /// </summary>
        IIsmPoint3D IIsmPipingComponent.Orientation
        {
            get => ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingNozzleComponent).Orientation == null ? (IIsmPoint3D)null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingNozzleComponent).Orientation);
            set => ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingNozzleComponent).Orientation = value.GetInterface();
        }

        /// <summary>
        /// PipingLine is reached through the piping-member base interface and follows the same wrap
        /// and unwrap pattern as Location.
        /// </summary>
        IIsmPipingLine IIsmPipingMember.PipingLine
        {
            get => ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingNozzleComponent).PipingLine == null ? (IIsmPipingLine)null : new CIIsmPipingLine(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingNozzleComponent).PipingLine);
            set => ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingNozzleComponent).PipingLine = value.GetInterface();
        }

        /// <summary>
        /// The material getter wraps the API material in a new CIIsmPipingMemberMaterial on each
        /// read.
        /// </summary>
        IIsmPipingMemberMaterial IIsmPipingMember.Material
        {
            get => ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingNozzleComponent).Material == null ? (IIsmPipingMemberMaterial)null : new CIIsmPipingMemberMaterial(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingNozzleComponent).Material);
            set => ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)mIIsmPipingNozzleComponent).Material = value.GetInterface();
        }

        /// <summary>
        /// Nodes is read from the general member interface, separately from NodesInOrder on the
        /// piping-component interface. Both are wrapped in new CIList_IIsmNode_ objects.
        /// </summary>
        IList_IIsmNode_ IIsmMember.Nodes => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).Nodes != null ? new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).Nodes) : null;

        /// <summary>
        /// NodeConnectedMembers and Loads follow the same rule: a new list wrapper when the API
        /// list is non-null, and null otherwise.
        /// </summary>
        IList_IIsmMember_ IIsmMember.NodeConnectedMembers => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).NodeConnectedMembers != null ? new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).NodeConnectedMembers) : null;

        IList_IIsmMemberLoad_ IIsmMember.Loads => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).Loads != null ? new CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).Loads) : null;

        /// <summary>
        /// Returns the cached load-resistance adapter created in the constructor.
        /// </summary>
        public INullableIsmLoadResistance LoadResistance => mLoadResistance;

        IIsmStory IIsmMember.Story
        {
            // The story getter wraps the API story in a new CIIsmStory, or returns null when there
            // is none.
            get => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).Story == null ? (IIsmStory)null : new CIIsmStory(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).Story);
            set => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).Story = value.GetInterface();
        }

        /// <summary>
        /// Id, ShortId and IsValid are plain strings and bools, so they are passed through without
        /// any wrapping.
        /// </summary>
        public string Id => mIIsmPipingNozzleComponent.Id;

        public string ShortId => mIIsmPipingNozzleComponent.ShortId;

        public bool IsValid => mIIsmPipingNozzleComponent.IsValid;

        /// <summary>
        /// Each read wraps the owning model in a new CIIsmModel adapter.
        /// </summary>
        IIsmModel IIsmObject.Model => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).Model == null ? (IIsmModel)null : new CIIsmModel(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).Model);

        /// <summary>
        /// The API enum value is returned directly, with no conversion.
        /// </summary>
        IsmObjectType IIsmObject.IsmType => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).IsmType;

        /// <summary>
        /// Name is read and written directly on the API object through its IIsmObject interface.
        /// </summary>
        public string Name
        {
            get => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).Name;
            set => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).Name = value;
        }

        public bool IsSubObject => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).IsSubObject;

        /// <summary>
        /// The shadow object is wrapped in the general CIIsmObject adapter, whatever its concrete
        /// API type.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).ShadowObject == null ? (IIsmObject)null : new CIIsmObject(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).ShadowObject);

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).AssignedToSubStructures != null ? new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).AssignedToSubStructures) : null;

        /// <summary>
        /// Returns the raw API object. Other adapters call this when an instance of this class is
        /// passed to them as an argument.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent GetInterface() => mIIsmPipingNozzleComponent;

        /// <summary>
        /// The other member is unwrapped so that the API compares two of its own objects.
        /// </summary>
        bool IIsmMember.IsNodeConnectedTo(IIsmMember member) => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).IsNodeConnectedTo(member.GetInterface());

        bool IIsmMember.TouchesStory(IIsmStory story) => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).TouchesStory(story.GetInterface());

        bool IIsmMember.TouchesOrOnStory(IIsmStory story) => ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).TouchesOrOnStory(story.GetInterface());

        /// <summary>
        /// StoriesTouched and StoriesTouchedOrOn wrap the result without a null test, so unlike
        /// Nodes they always return a new list object.
        /// </summary>
        IList_IIsmStory_ IIsmMember.StoriesTouched() => new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).StoriesTouched());

        IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn() => new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)mIIsmPipingNozzleComponent).StoriesTouchedOrOn());

        /// <summary>
        /// Removal is forwarded to the API. This adapter keeps its reference to the wrapped object
        /// afterwards.
        /// </summary>
        void IIsmObject.RemoveFromModel() => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).RemoveFromModel();

        string IIsmObject.ErrorReportingTag(bool longTag) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).ErrorReportingTag(longTag);

        bool IIsmObject.CopyShadowProperty(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).CopyShadowProperty(propertyName);

        bool IIsmObject.CopyAllShadowProperties() => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).CopyAllShadowProperties();

        bool IIsmObject.SupportsCommand(string command) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).SupportsCommand(command);

        /// <summary>
        /// The parameter array adapter is unwrapped before the call. The result comes back as a
        /// plain object without any adapter wrapping.
        /// </summary>
        object IIsmObject.Command(string command, CalteRio.Object_Array parameters) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).Command(command, parameters.GetInterface());

        /// <summary>
        /// Equivalence is judged by the API on the two underlying objects, not on the adapter
        /// instances.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).EquivalentTo(otherObject.GetInterface());

        string IIsmObject.DifferencesFrom(IIsmObject otherObject) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).DifferencesFrom(otherObject.GetInterface());

        /// <summary>
        /// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;, which throws
        /// InvalidCastException if its API object is not one. The error list returned is always
        /// wrapped in a new list object.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks) => new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));

        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).AssignToSubStructure(subStructure.GetInterface());

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) => ((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingNozzleComponent).RemoveFromSubStructure(subStructure.GetInterface());

        /// <summary>
        /// Property values come back exactly as the API returns them. API objects reached this way
        /// are not wrapped in adapters.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).GetProperty(propertyName);

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).GetPropertyOrDefault(propertyName, defaultValue);

        void IIsmPropertyHolder.SetProperty(string propertyName, object value) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).SetProperty(propertyName, value);

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).IsPropertySupported(propertyName);

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).IsPropertyDefined(propertyName);

        void IIsmPropertyHolder.ClearProperty(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).ClearProperty(propertyName);

        /// <summary>
        /// This is the only block-bodied member. Storing the result in a local means the API is
        /// called once, whereas the expression-bodied getters call the API twice.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).GetPropertyInfo(propertyName);
            return propertyInfo == null ? (IIsmPropertyInfo)null : new CIIsmPropertyInfo(propertyInfo);
        }

        /// <summary>
        /// SupportedProperties, DefinedProperties and DefinedCustomProperties each wrap the API
        /// string list in a new CIList_string_ without a null test.
        /// </summary>
        CalteRio.IList_string_ IIsmPropertyHolder.SupportedProperties() => new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).SupportedProperties());

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedProperties() => new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).DefinedProperties());

        string IIsmPropertyHolder.GetUserValueString(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).GetUserValueString(propertyName);

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).SetUserValueString(propertyName, userValue);

        string IIsmPropertyHolder.GetCustomProperty(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).GetCustomProperty(propertyName);

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).SetCustomProperty(propertyName, value);

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).ClearCustomProperty(propertyName);

        void IIsmPropertyHolder.ClearAllCustomProperties() => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).ClearAllCustomProperties();

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() => new CalteRio.CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).DefinedCustomProperties());

        /// <summary>
        /// The list of names to keep is unwrapped to the API's own list before the call.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep) => ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)mIIsmPipingNozzleComponent).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());

        /// <summary>
        /// Each base interface declares its own GetInterface with a different API return type.
        /// These explicit versions return the same wrapped object typed as that base.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent IIsmPipingComponent.GetInterface() => mIIsmPipingNozzleComponent;

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface() => mIIsmPipingNozzleComponent;

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface() => mIIsmPipingNozzleComponent;

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface() => mIIsmPipingNozzleComponent;

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() => mIIsmPipingNozzleComponent;

        /// <summary>
        /// Returns the same wrapped object as GetInterface, but typed as object.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject() => mIIsmPipingNozzleComponent;
    }
}
