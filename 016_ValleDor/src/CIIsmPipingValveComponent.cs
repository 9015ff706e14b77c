/*
 * Wraps one Api_7_0 piping valve component and exposes it through this namespace's own interfaces
 * by forwarding each member to the wrapped object. Getters for object-valued members return a new
 * wrapper around the API result, or null when that result is null. Setters and method arguments go
 * the other way: they call GetInterface on the caller's wrapper and cast the result back to the
 * API type. Nullable-valued properties are served by ten helper objects built once in the
 * constructor from the same API reference, so no property value is copied into the wrapper.
 * GetInterface, its per-interface variants and GetOriginalObject return the wrapped reference, the
 * same unwrapping this class performs on its own arguments.
 */
using System;

using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

// This class converts the IIsmPipingValveComponent interface to the old COM style
namespace ValleDor    {
/// <summary>
/// ComVisible(false) keeps the class out of COM exposure. Many members below are explicit interface
/// implementations, so they can only be reached through a reference typed as that interface, not
/// through a CIIsmPipingValveComponent variable.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
public class CIIsmPipingValveComponent : ITypeCast, IIsmPipingValveComponent, IIsmPipingComponent, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
	{

   /// <summary>
   /// The wrapped API object that every member reads from or writes to. It is assigned only in the
   /// constructor, so a wrapper stays bound to one valve for its whole life.
   /// </summary>
   private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mIIsmPipingValveComponent;
   /// <summary>
   /// Each helper field below is built in the constructor from the same API reference and returned
   /// unchanged by its property, so repeated reads of one property give the same helper instance.
   /// </summary>
   private CIIsmPipingValveComponent_ValveType mValveType;
   private CIIsmPipingValveComponent_ValveWeight mValveWeight;
   private CIIsmPipingValveComponent_HasActuator mHasActuator;
   private CIIsmPipingValveComponent_ActuatorWeight mActuatorWeight;
   private CIIsmPipingValveComponent_ActuatorLength mActuatorLength;
   private CIIsmPipingValveComponent_IsRigid mIsRigid;
   private CIIsmPipingValveComponent_Diameter mDiameter;
   private CIIsmPipingValveComponent_NominalDiameter mNominalDiameter;
   private CIIsmPipingValveComponent_WallThickness mWallThickness;
   private CIIsmPipingValveComponent_LoadResistance mLoadResistance;
        /// <summary>
        /// The constructor does not check for null. A null argument is stored as is and handed to
        /// every helper, and later member calls on this wrapper then dereference null.
        /// </summary>
        public CIIsmPipingValveComponent( Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent IIsmPipingValveComponent) {
            mIIsmPipingValveComponent = IIsmPipingValveComponent;
            // The parameter and the field hold the same reference here, so the helpers and this
            // wrapper all act on the same underlying valve.
            mValveType = new CIIsmPipingValveComponent_ValveType(IIsmPipingValveComponent);
            mValveWeight = new CIIsmPipingValveComponent_ValveWeight(IIsmPipingValveComponent);
            mHasActuator = new CIIsmPipingValveComponent_HasActuator(IIsmPipingValveComponent);
            mActuatorWeight = new CIIsmPipingValveComponent_ActuatorWeight(IIsmPipingValveComponent);
            mActuatorLength = new CIIsmPipingValveComponent_ActuatorLength(IIsmPipingValveComponent);
            mIsRigid = new CIIsmPipingValveComponent_IsRigid(IIsmPipingValveComponent);
            mDiameter = new CIIsmPipingValveComponent_Diameter(IIsmPipingValveComponent);
            mNominalDiameter = new CIIsmPipingValveComponent_NominalDiameter(IIsmPipingValveComponent);
            mWallThickness = new CIIsmPipingValveComponent_WallThickness(IIsmPipingValveComponent);
            mLoadResistance = new CIIsmPipingValveComponent_LoadResistance(IIsmPipingValveComponent);
        }

        /// <summary>
        /// Tag is a plain pass-through: get and set go straight to the wrapped object, and nothing
        /// is cached.
        /// </summary>
        public string Tag
        {
            get { return mIIsmPipingValveComponent.Tag; }
            set { mIIsmPipingValveComponent.Tag = value; }
        }

        /// <summary>
        /// Reading this property does not call the API from this class. It returns the helper
        /// created in the constructor.
        /// </summary>
        public INullableIsmPipingValveType ValveType { get { 
            return mValveType; } }
		/// <summary>
		/// The valve interface types Location as a line segment. The IIsmPipingComponent version
		/// further down uses the broader geometry type.
		/// </summary>
		IIsmLineSegment3D IIsmPipingValveComponent.Location
        {
            get
            {
                // The inner Location is read twice, once for the null test and once to wrap it.
                // Each non-null read builds a new CIIsmLineSegment3D, so two reads never return
                // the same wrapper instance.
                return ((mIIsmPipingValveComponent.Location == null) ? null : new CIIsmLineSegment3D(mIIsmPipingValveComponent.Location));
            }
            set
            {
                // A null value throws NullReferenceException at GetInterface before the API is
                // reached, so Location cannot be cleared through this setter. Casting through
                // Object leaves the type check until run time.
                mIIsmPipingValveComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D)(Object)(value.GetInterface());
            }
        }
        /// <summary>
        /// ValveWeight, HasActuator, ActuatorWeight and ActuatorLength follow the ValveType pattern
        /// and return their constructor-built helpers.
        /// </summary>
        public INullableDouble ValveWeight { get { 
            return mValveWeight; } }

        public INullableBool HasActuator { get { 
            return mHasActuator; } }

        public INullableDouble ActuatorWeight { get { 
            return mActuatorWeight; } }

        public INullableDouble ActuatorLength { get { 
            return mActuatorLength; } }

        /// <summary>
        /// Unlike the weights, PressureRating has no nullable helper. The string, including null,
        /// goes directly to and from the API object.
        /// </summary>
        public string PressureRating
        {
            get { return mIIsmPipingValveComponent.PressureRating; }
            set { mIIsmPipingValveComponent.PressureRating = value; }
        }

        public INullableBool IsRigid { get { 
            return mIsRigid; } }
		/// <summary>
		/// This Location is the IIsmPipingComponent view of the same property and is typed as
		/// IIsmGeometric3D.
		/// </summary>
		IIsmGeometric3D IIsmPipingComponent.Location
        {
            get
            {
                // The null test reads Location through the valve interface. The value that gets
                // wrapped is read through an IIsmPipingComponent cast of the same object and is
                // placed in a new CIIsmGeometric3D.
                return ((mIIsmPipingValveComponent.Location == null) ? null : new CIIsmGeometric3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(Object)mIIsmPipingValveComponent).Location));
            }
            set
            {
                // The unwrapped geometry is cast to IIsmLineSegment3D. Only geometry that is a
                // line segment underneath can be assigned; any other object makes the cast throw
                // InvalidCastException.
                mIIsmPipingValveComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D)(Object)(value.GetInterface());
            }
        }
        /// <summary>
        /// Diameter, NominalDiameter and WallThickness return their constructor-built helpers.
        /// </summary>
        public INullableDouble Diameter { get { 
            return mDiameter; } }

        public INullableDouble NominalDiameter { get { 
            return mNominalDiameter; } }

        public INullableDouble WallThickness { get { 
            return mWallThickness; } }

		/// <summary>
		/// This list is read-only here and gets a new CIList_IIsmNode_ on every non-null read. The
		/// cast to the API IIsmPipingComponent succeeds only if the wrapped object implements that
		/// interface at run time.
		/// </summary>
		IList_IIsmNode_ IIsmPipingComponent.NodesInOrder
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(Object)mIIsmPipingValveComponent).NodesInOrder == null) ? null : new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(Object)mIIsmPipingValveComponent).NodesInOrder));
            }
        }

		/// <summary>
		/// Orientation follows the same wrap-on-read and unwrap-on-write pattern. A null result
		/// maps to null.
		/// </summary>
		IIsmPoint3D IIsmPipingComponent.Orientation
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(Object)mIIsmPipingValveComponent).Orientation == null) ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(Object)mIIsmPipingValveComponent).Orientation));
            }
            // A null value throws at GetInterface, so a null orientation cannot be passed to the
            // API through this setter.
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)(Object)mIIsmPipingValveComponent).Orientation = (Bentley.Structural.Ism.Api_7_0.IIsmPoint3D)(Object)(value.GetInterface());
            }
        }

		/// <summary>
		/// PipingLine goes through the API IIsmPipingMember view of the wrapped object, and each
		/// non-null read gets a new CIIsmPipingLine.
		/// </summary>
		IIsmPipingLine IIsmPipingMember.PipingLine
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)(Object)mIIsmPipingValveComponent).PipingLine == null) ? null : new CIIsmPipingLine(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)(Object)mIIsmPipingValveComponent).PipingLine));
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)(Object)mIIsmPipingValveComponent).PipingLine = (Bentley.Structural.Ism.Api_7_0.IIsmPipingLine)(Object)(value.GetInterface());
            }
        }

		/// <summary>
		/// Material works like PipingLine. The setter unwraps the caller's material wrapper, so a
		/// null value throws before the API is called.
		/// </summary>
		IIsmPipingMemberMaterial IIsmPipingMember.Material
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)(Object)mIIsmPipingValveComponent).Material == null) ? null : new CIIsmPipingMemberMaterial(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)(Object)mIIsmPipingValveComponent).Material));
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)(Object)mIIsmPipingValveComponent).Material = (Bentley.Structural.Ism.Api_7_0.IIsmPipingMemberMaterial)(Object)(value.GetInterface());
            }
        }

		/// <summary>
		/// Nodes, NodeConnectedMembers and Loads are getter-only lists from the IIsmMember view.
		/// Each non-null read gets a new list wrapper.
		/// </summary>
		IList_IIsmNode_ IIsmMember.Nodes
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).Nodes == null) ? null : new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).Nodes));
            }
        }

		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).NodeConnectedMembers == null) ? null : new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).NodeConnectedMembers));
            }
        }

		IList_IIsmMemberLoad_ IIsmMember.Loads
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).Loads == null) ? null : new CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).Loads));
            }
        }

        /// <summary>
        /// LoadResistance returns its constructor-built helper like the other nullable properties.
        /// </summary>
        public INullableIsmLoadResistance LoadResistance { get { 
            return mLoadResistance; } }

		/// <summary>
		/// Story follows the wrap and unwrap pattern. Its setter cannot detach the member, because
		/// a null value throws at GetInterface.
		/// </summary>
		IIsmStory IIsmMember.Story
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).Story == null) ? null : new CIIsmStory(((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).Story));
            }
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).Story = (Bentley.Structural.Ism.Api_7_0.IIsmStory)(Object)(value.GetInterface());
            }
        }

        /// <summary>
        /// Strings and bools from IIsmObject are returned unwrapped, since they need no conversion
        /// between the two interface sets.
        /// </summary>
        public string Id { get { 
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).Id; } }

        public string ShortId { get { 
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).ShortId; } }

        /// <summary>
        /// IsValid is read live from the API object on each call, so it reflects later changes such
        /// as RemoveFromModel.
        /// </summary>
        public bool IsValid { get { 
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).IsValid; } }

		IIsmModel IIsmObject.Model
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).Model == null) ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).Model));
            }
        }

		/// <summary>
		/// The object type is returned directly, with no wrapping or cast.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).IsmType;
            }
        }

        /// <summary>
        /// Name passes both get and set straight through the IIsmObject cast.
        /// </summary>
        public string Name
        {
            get { return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).Name; }
            set { ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).Name = value; }
        }

        public bool IsSubObject { get { 
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).IsSubObject; } }

		/// <summary>
		/// The shadow object is wrapped as a generic CIIsmObject, not as a valve wrapper, so
		/// callers see only IIsmObject members on it.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).ShadowObject == null) ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).ShadowObject));
            }
        }

		/// <summary>
		/// AssignedToSubStructures gets a new CIList_IIsmSubStructure_ per non-null read. A null
		/// result maps to null.
		/// </summary>
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                return ((((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).AssignedToSubStructures == null) ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).AssignedToSubStructures));
            }
        }

		/// <summary>
		/// GetInterface returns exactly the reference given to the constructor, typed as the API
		/// valve interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent GetInterface() {
            return mIIsmPipingValveComponent; }

		/// <summary>
		/// The member argument is unwrapped through its own GetInterface. A null member throws
		/// NullReferenceException before the API sees it.
		/// </summary>
		Boolean IIsmMember.IsNodeConnectedTo(IIsmMember member)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).IsNodeConnectedTo((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)(member.GetInterface()));
        }

		/// <summary>
		/// TouchesStory and TouchesOrOnStory unwrap the story the same way, so a null story throws
		/// here.
		/// </summary>
		Boolean IIsmMember.TouchesStory(IIsmStory story)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).TouchesStory((Bentley.Structural.Ism.Api_7_0.IIsmStory)(Object)(story.GetInterface()));
        }

		Boolean IIsmMember.TouchesOrOnStory(IIsmStory story)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).TouchesOrOnStory((Bentley.Structural.Ism.Api_7_0.IIsmStory)(Object)(story.GetInterface()));
        }

		/// <summary>
		/// Unlike the property getters, StoriesTouched and StoriesTouchedOrOn skip the null test.
		/// The API result goes straight into a new CIList_IIsmStory_ on every call.
		/// </summary>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
        {
            return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).StoriesTouched());
        }

		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
        {
            return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)(Object)mIIsmPipingValveComponent).StoriesTouchedOrOn());
        }

		/// <summary>
		/// After removal this wrapper still holds its reference. Later reads still go to the same
		/// API object.
		/// </summary>
		void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).RemoveFromModel();
        }

		/// <summary>
		/// The longTag flag is passed through unchanged, and the API's string is returned as is.
		/// </summary>
		String IIsmObject.ErrorReportingTag(Boolean longTag )
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).ErrorReportingTag(longTag);
        }

		/// <summary>
		/// CopyShadowProperty and CopyAllShadowProperties forward to the API and return its Boolean
		/// result without change.
		/// </summary>
		Boolean IIsmObject.CopyShadowProperty(String propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).CopyShadowProperty(propertyName);
        }

		Boolean IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).CopyAllShadowProperties();
        }

		Boolean IIsmObject.SupportsCommand(String command)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).SupportsCommand(command);
        }

		/// <summary>
		/// The parameters wrapper is unwrapped and cast to object[], which throws
		/// InvalidCastException if its inner value is not an object array. The result comes back
		/// unwrapped, so the caller may receive an API-typed object.
		/// </summary>
		object IIsmObject.Command(String command,Object_Array parameters )
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).Command(command, (System.Object[])(parameters.GetInterface()));
        }

		/// <summary>
		/// EquivalentTo and DifferencesFrom unwrap the other object through its GetInterface, so it
		/// must be a non-null wrapper.
		/// </summary>
		Boolean IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).EquivalentTo((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)(otherObject.GetInterface()));
        }

		String IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).DifferencesFrom((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)(otherObject.GetInterface()));
        }

		/// <summary>
		/// skipChecks is unwrapped to IEnumerable&lt;string&gt;. The error list comes back in a new
		/// CIList_IIsmStandardsError_ with no null test.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).StandardsCheck((System.Collections.Generic.IEnumerable<System.String>)(skipChecks.GetInterface())));
        }

		/// <summary>
		/// AssignToSubStructure and RemoveFromSubStructure both unwrap the sub-structure argument
		/// before forwarding, so a null argument throws first.
		/// </summary>
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).AssignToSubStructure((Bentley.Structural.Ism.Api_7_0.IIsmSubStructure)(Object)(subStructure.GetInterface()));
        }

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmObject)(Object)mIIsmPipingValveComponent).RemoveFromSubStructure((Bentley.Structural.Ism.Api_7_0.IIsmSubStructure)(Object)(subStructure.GetInterface()));
        }

		/// <summary>
		/// Property values come back as raw objects, without any wrapper, so an object-valued
		/// property returns its API type.
		/// </summary>
		Object IIsmPropertyHolder.GetProperty(String propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).GetProperty(propertyName);
        }

		/// <summary>
		/// The default value is forwarded unchanged, and the API decides when to return it.
		/// </summary>
		Object IIsmPropertyHolder.GetPropertyOrDefault(String propertyName, Object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).GetPropertyOrDefault(propertyName, defaultValue);
        }

		/// <summary>
		/// The value is forwarded without unwrapping. A wrapper passed here reaches the API as the
		/// wrapper itself, not as its inner object.
		/// </summary>
		void IIsmPropertyHolder.SetProperty(String propertyName, Object value)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).SetProperty(propertyName, value);
        }

		Boolean IIsmPropertyHolder.IsPropertySupported(String propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).IsPropertySupported(propertyName);
        }

		Boolean IIsmPropertyHolder.IsPropertyDefined(String propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).IsPropertyDefined(propertyName);
        }

		void IIsmPropertyHolder.ClearProperty(String propertyName)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).ClearProperty(propertyName);
        }

		/// <summary>
		/// The info is stored in a local, so the API is called only once. A null result maps to
		/// null instead of an empty wrapper.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(String propertyName)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).GetPropertyInfo(propertyName);
            return ((propertyInfo == null) ? null : new CIIsmPropertyInfo(propertyInfo));
        }

		/// <summary>
		/// SupportedProperties, DefinedProperties and DefinedCustomProperties each wrap the API's
		/// list in a new CIList_string_ on every call, with no null test.
		/// </summary>
		IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).SupportedProperties());
        }

		IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).DefinedProperties());
        }

		/// <summary>
		/// User value strings are passed both ways with no conversion.
		/// </summary>
		String IIsmPropertyHolder.GetUserValueString(String propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).GetUserValueString(propertyName);
        }

		void IIsmPropertyHolder.SetUserValueString(String propertyName,String userValue )
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).SetUserValueString(propertyName, userValue);
        }

		/// <summary>
		/// Custom property get, set and clear are plain string pass-throughs to the property-holder
		/// view.
		/// </summary>
		String IIsmPropertyHolder.GetCustomProperty(String propertyName)
        {
            return ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).GetCustomProperty(propertyName);
        }

		void IIsmPropertyHolder.SetCustomProperty(String propertyName, String value)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).SetCustomProperty(propertyName, value);
        }

		void IIsmPropertyHolder.ClearCustomProperty(String propertyName)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).ClearCustomProperty(propertyName);
        }

		void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).ClearAllCustomProperties();
        }

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).DefinedCustomProperties());
        }

		/// <summary>
		/// The keep list is unwrapped to IList&lt;string&gt;. A null list throws at GetInterface
		/// before anything is cleared.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)(Object)mIIsmPipingValveComponent).ClearCustomPropertiesExcept((System.Collections.Generic.IList<System.String>)(propertiesToKeep.GetInterface()));
        }

		/// <summary>
		/// Each base interface gets its own GetInterface that returns the same wrapped reference
		/// under that interface's API type. This is what a call such as member.GetInterface() in
		/// IsNodeConnectedTo relies on when handed this object.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent IIsmPipingComponent.GetInterface() {
            return mIIsmPipingValveComponent; }
		[System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface() {
            return mIIsmPipingValveComponent; }
		[System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface() {
            return mIIsmPipingValveComponent; }
		[System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface() {
            return mIIsmPipingValveComponent; }
		[System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
            return mIIsmPipingValveComponent; }
		/// <summary>
		/// GetOriginalObject returns the same reference as GetInterface, typed as object, so a
		/// caller without the API type still gets the underlying instance.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            return mIIsmPipingValveComponent;
        }
}
}
