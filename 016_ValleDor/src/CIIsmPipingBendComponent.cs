/*
 * Adapts an Api_7_0 piping bend component to the local ValleDor interfaces by holding one inner
 * object and forwarding every member to it. Property getters that return other model objects wrap
 * the inner result in a new C-prefixed adapter on each read, and return null when the inner value
 * is null. Setters and object parameters go the other way: they call GetInterface on the local
 * argument to reach its inner object. The six nullable-value properties are served by helper
 * objects built once in the constructor over the same inner object. Every GetInterface overload
 * and GetOriginalObject returns that single inner reference, so one adapter can be unwrapped
 * through any interface it implements.
 */
using System.Runtime.InteropServices; 
using Bentley.Structural.Ism.Api_7_0;

using CalteRio;
namespace ValleDor
{
/// <summary>
/// The class is excluded from COM type export, as are the helper fields and unwrap methods marked
/// the same way below.
/// </summary>
[ComVisible(false)] 
public class CIIsmPipingBendComponent: ITypeCast, IIsmPipingBendComponent{
/// <summary>
/// This is the single inner object that every member delegates to. It is assigned only in the
/// constructor and never replaced, so all helpers and wrappers refer to the same instance.
/// </summary>
private	Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent	mIIsmPipingBendComponent;

//--------------------------Utilities/Helpers------------------
#region Utilities/Helpers

public CIIsmPipingBendComponent(Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent	IIsmPipingBendComponent){
	// The inner object is stored, then passed to each of the six helpers, so each nullable
	// property is backed by the same underlying component. No null check is made on the argument
	// here.
	mIIsmPipingBendComponent	= IIsmPipingBendComponent;
	mBendType	= new CIIsmPipingBendComponent_BendType	(IIsmPipingBendComponent);
	mIsRigid	= new CIIsmPipingBendComponent_IsRigid	(IIsmPipingBendComponent);
	mDiameter	= new CIIsmPipingBendComponent_Diameter	(IIsmPipingBendComponent);
	mNominalDiameter	= new CIIsmPipingBendComponent_NominalDiameter	(IIsmPipingBendComponent);
	mWallThickness	= new CIIsmPipingBendComponent_WallThickness	(IIsmPipingBendComponent);
	mLoadResistance	= new CIIsmPipingBendComponent_LoadResistance	(IIsmPipingBendComponent);
}

#endregion 
//--------------------------Properties------------------

IIsmCircularArc3D				IIsmPipingBendComponent.Location{ 
	// Each read builds a new CIIsmCircularArc3D around the current inner arc, so two reads give
	// distinct wrapper instances. A null inner arc yields null rather than a wrapper.
	get {
		return (mIIsmPipingBendComponent.Location==null)?null:new CIIsmCircularArc3D(mIIsmPipingBendComponent.Location);
	}
	set {
		// The value is unwrapped with GetInterface before assignment, so a null argument cannot
		// clear the location: calling GetInterface on it throws NullReferenceException.
		mIIsmPipingBendComponent.Location = value.GetInterface();
	}
}

[ComVisible(false)] 
private	CIIsmPipingBendComponent_BendType		mBendType;
public INullableIsmPipingBendType	BendType{
	// This returns the helper built in the constructor, the same instance on every read, instead
	// of a fresh wrapper.
	get	{ return mBendType; }
}

[ComVisible(false)] 
private	CIIsmPipingBendComponent_IsRigid		mIsRigid;
public INullableBool				IsRigid{
	get	{ return mIsRigid; }
}

IIsmGeometric3D				IIsmPipingComponent.Location{ 
	get {
		// The null test reads the arc-typed Location, but the wrapped value is read through the
		// base IIsmPipingComponent view, which exposes it as a general IIsmGeometric3D.
		return (mIIsmPipingBendComponent.Location==null)?null:new CIIsmGeometric3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingBendComponent).Location);
	}
	set {
		// The unwrapped geometry is cast to IIsmCircularArc3D, so assigning any geometry whose
		// inner object is not a circular arc throws InvalidCastException.
		mIIsmPipingBendComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmCircularArc3D)value.GetInterface();
	}
}

[ComVisible(false)] 
private	CIIsmPipingBendComponent_Diameter		mDiameter;
public INullableDouble				Diameter{
	get	{ return mDiameter; }
}

[ComVisible(false)] 
private	CIIsmPipingBendComponent_NominalDiameter		mNominalDiameter;
public INullableDouble				NominalDiameter{
	get	{ return mNominalDiameter; }
}

[ComVisible(false)] 
private	CIIsmPipingBendComponent_WallThickness		mWallThickness;
public INullableDouble				WallThickness{
	get	{ return mWallThickness; }
}

IList_IIsmNode_				IIsmPipingComponent.NodesInOrder{ 
	get {
		// This wraps the node list in a new list adapter per read. A null list from the inner
		// component comes back as null.
		return (mIIsmPipingBendComponent.NodesInOrder==null)?null:new CIList_IIsmNode_(mIIsmPipingBendComponent.NodesInOrder);
	}
}

IIsmPoint3D				IIsmPipingComponent.Orientation{ 
	get {
		return (mIIsmPipingBendComponent.Orientation==null)?null:new CIIsmPoint3D(mIIsmPipingBendComponent.Orientation);
	}
	set {
		mIIsmPipingBendComponent.Orientation = value.GetInterface();
	}
}

IIsmPipingLine				IIsmPipingMember.PipingLine{ 
	get {
		return (mIIsmPipingBendComponent.PipingLine==null)?null:new CIIsmPipingLine(mIIsmPipingBendComponent.PipingLine);
	}
	set {
		// The line adapter is unwrapped before assignment, so the inner component only ever
		// receives its own IIsmPipingLine type.
		mIIsmPipingBendComponent.PipingLine = value.GetInterface();
	}
}

IIsmPipingMemberMaterial				IIsmPipingMember.Material{ 
	get {
		return (mIIsmPipingBendComponent.Material==null)?null:new CIIsmPipingMemberMaterial(mIIsmPipingBendComponent.Material);
	}
	set {
		mIIsmPipingBendComponent.Material = value.GetInterface();
	}
}

IList_IIsmNode_				IIsmMember.Nodes{ 
	get {
		return (mIIsmPipingBendComponent.Nodes==null)?null:new CIList_IIsmNode_(mIIsmPipingBendComponent.Nodes);
	}
}

IList_IIsmMember_				IIsmMember.NodeConnectedMembers{ 
	get {
		return (mIIsmPipingBendComponent.NodeConnectedMembers==null)?null:new CIList_IIsmMember_(mIIsmPipingBendComponent.NodeConnectedMembers);
	}
}

IList_IIsmMemberLoad_				IIsmMember.Loads{ 
	get {
		return (mIIsmPipingBendComponent.Loads==null)?null:new CIList_IIsmMemberLoad_(mIIsmPipingBendComponent.Loads);
	}
}

[ComVisible(false)] 
private	CIIsmPipingBendComponent_LoadResistance		mLoadResistance;
public INullableIsmLoadResistance		LoadResistance{
	// Like the other nullable properties, this exposes the constructor-built helper rather than
	// wrapping on each read.
	get	{ return mLoadResistance; }
}

IIsmStory				IIsmMember.Story{ 
	get {
		return (mIIsmPipingBendComponent.Story==null)?null:new CIIsmStory(mIIsmPipingBendComponent.Story);
	}
	set {
		mIIsmPipingBendComponent.Story = value.GetInterface();
	}
}

public string				Id{ 
	get {
		// Scalar values such as this string are returned as they are, with no wrapping and no null
		// handling.
		return mIIsmPipingBendComponent.Id;
	}
}

public string				ShortId{ 
	get {
		return mIIsmPipingBendComponent.ShortId;
	}
}

public bool				IsValid{ 
	get {
		return mIIsmPipingBendComponent.IsValid;
	}
}

IIsmModel				IIsmObject.Model{ 
	get {
		return (mIIsmPipingBendComponent.Model==null)?null:new CIIsmModel(mIIsmPipingBendComponent.Model);
	}
}

IsmObjectType				IIsmObject.IsmType{ 
	get {
		// The inner enum value is returned unchanged, with no conversion.
		return mIIsmPipingBendComponent.IsmType;
	}
}

public string				Name{ 
	get {
		return mIIsmPipingBendComponent.Name;
	}
	set {
		// The new name is passed straight to the inner component, including a null value.
		mIIsmPipingBendComponent.Name = value;
	}
}

public bool				IsSubObject{ 
	get {
		return mIIsmPipingBendComponent.IsSubObject;
	}
}

IIsmObject				IIsmObject.ShadowObject{ 
	get {
		return (mIIsmPipingBendComponent.ShadowObject==null)?null:new CIIsmObject(mIIsmPipingBendComponent.ShadowObject);
	}
}

IList_IIsmSubStructure_				IIsmObject.AssignedToSubStructures{ 
	get {
		return (mIIsmPipingBendComponent.AssignedToSubStructures==null)?null:new CIList_IIsmSubStructure_(mIIsmPipingBendComponent.AssignedToSubStructures);
	}
}

//--------------------------Methods (instance)------------------

[ComVisible(false)] 
public Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent GetInterface () {
	// This returns the inner reference itself, not a copy, so changes made through it are seen by
	// this adapter.
	return	mIIsmPipingBendComponent;
}

bool IIsmMember.IsNodeConnectedTo (IIsmMember			member) {
	// The other member is unwrapped before the call, so a null argument throws here before
	// anything reaches the inner component.
	return mIIsmPipingBendComponent.IsNodeConnectedTo (member.GetInterface());
}

bool IIsmMember.TouchesStory (IIsmStory			story) {
	return mIIsmPipingBendComponent.TouchesStory (story.GetInterface());
}

bool IIsmMember.TouchesOrOnStory (IIsmStory			story) {
	return mIIsmPipingBendComponent.TouchesOrOnStory (story.GetInterface());
}

IList_IIsmStory_ IIsmMember.StoriesTouched () {
	// Unlike the property getters, this makes no null check: the inner result goes straight into a
	// new CIList_IIsmStory_.
	return	new	CIList_IIsmStory_(mIIsmPipingBendComponent.StoriesTouched());
}

IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn () {
	return	new	CIList_IIsmStory_(mIIsmPipingBendComponent.StoriesTouchedOrOn());
}

void IIsmObject.RemoveFromModel () {
	// After removal, this adapter keeps its reference to the inner object.
	mIIsmPipingBendComponent.RemoveFromModel ();
}

string IIsmObject.ErrorReportingTag (bool				longTag) {
	return mIIsmPipingBendComponent.ErrorReportingTag (longTag);
}

bool IIsmObject.CopyShadowProperty (string				propertyName) {
	return mIIsmPipingBendComponent.CopyShadowProperty (propertyName);
}

bool IIsmObject.CopyAllShadowProperties () {
	return mIIsmPipingBendComponent.CopyAllShadowProperties ();
}

bool IIsmObject.SupportsCommand (string				command) {
	return mIIsmPipingBendComponent.SupportsCommand (command);
}

object IIsmObject.Command (string				command, 
				Object_Array	parameters) {
	// Only the parameter array is unwrapped. The command string and the returned object pass
	// through as they are, so the result is not wrapped in a local adapter.
	return mIIsmPipingBendComponent.Command (command, 
				parameters.GetInterface());
}

bool IIsmObject.EquivalentTo (IIsmObject				otherObject) {
	return mIIsmPipingBendComponent.EquivalentTo (otherObject.GetInterface());
}

string IIsmObject.DifferencesFrom (IIsmObject				otherObject) {
	return mIIsmPipingBendComponent.DifferencesFrom (otherObject.GetInterface());
}

IList_IIsmStandardsError_ IIsmObject.StandardsCheck (IEnumerable_string_				skipChecks) {
	// The unwrapped skip list is cast to IEnumerable<string> before the call, and the returned
	// error list is wrapped without a null check.
	return	new	CIList_IIsmStandardsError_(mIIsmPipingBendComponent.StandardsCheck ((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
}

void IIsmObject.AssignToSubStructure (IIsmSubStructure				subStructure) {
	mIIsmPipingBendComponent.AssignToSubStructure (subStructure.GetInterface());
}

void IIsmObject.RemoveFromSubStructure (IIsmSubStructure				subStructure) {
	mIIsmPipingBendComponent.RemoveFromSubStructure (subStructure.GetInterface());
}

[ComVisible(false)] 
public object GetOriginalObject (){
	// This returns the same inner reference as GetInterface, typed as object.
	return	mIIsmPipingBendComponent;
}

object IIsmPropertyHolder.GetProperty (string	propertyName) {
	return mIIsmPipingBendComponent.GetProperty (propertyName);
}

object IIsmPropertyHolder.GetPropertyOrDefault (string	propertyName, 
				object	defaultValue) {
	// The default value is forwarded untouched, and whatever the inner component returns is passed
	// back without wrapping.
	return mIIsmPipingBendComponent.GetPropertyOrDefault (propertyName, 
				defaultValue);
}

void IIsmPropertyHolder.SetProperty (string	propertyName, 
				object	value) {
	mIIsmPipingBendComponent.SetProperty (propertyName, 
				value);
}

bool IIsmPropertyHolder.IsPropertySupported (string	propertyName) {
	return mIIsmPipingBendComponent.IsPropertySupported (propertyName);
}

bool IIsmPropertyHolder.IsPropertyDefined (string	propertyName) {
	return mIIsmPipingBendComponent.IsPropertyDefined (propertyName);
}

void IIsmPropertyHolder.ClearProperty (string	propertyName) {
	mIIsmPipingBendComponent.ClearProperty (propertyName);
}

IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo (string	propertyName) {
	// The inner property info is fetched first so that a missing one can be detected.
	Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo temp=mIIsmPipingBendComponent.GetPropertyInfo (propertyName);
	if (temp==null){return null;}
	// The result is wrapped only when present, so a missing entry comes back as null rather than
	// as an adapter around null.
	return new CIIsmPropertyInfo(temp);
}

IList_string_ IIsmPropertyHolder.SupportedProperties () {
	// The name list is wrapped without a null check, as with the other list-returning methods.
	return	new CIList_string_(mIIsmPipingBendComponent.SupportedProperties());
}

IList_string_ IIsmPropertyHolder.DefinedProperties () {
	return	new CIList_string_(mIIsmPipingBendComponent.DefinedProperties());
}

string IIsmPropertyHolder.GetUserValueString (string				propertyName) {
	return mIIsmPipingBendComponent.GetUserValueString (propertyName);
}

void IIsmPropertyHolder.SetUserValueString (string				propertyName, 
				string				userValue) {
	mIIsmPipingBendComponent.SetUserValueString (propertyName, 
				userValue);
}

string IIsmPropertyHolder.GetCustomProperty (string				propertyName) {
	return mIIsmPipingBendComponent.GetCustomProperty (propertyName);
}

void IIsmPropertyHolder.SetCustomProperty (string				propertyName, 
				string				value) {
	mIIsmPipingBendComponent.SetCustomProperty (propertyName, 
				value);
}

void IIsmPropertyHolder.ClearCustomProperty (string				propertyName) {
	mIIsmPipingBendComponent.ClearCustomProperty (propertyName);
}

void IIsmPropertyHolder.ClearAllCustomProperties () {
	mIIsmPipingBendComponent.ClearAllCustomProperties ();
}

IList_string_ IIsmPropertyHolder.DefinedCustomProperties () {
	return	new CIList_string_(mIIsmPipingBendComponent.DefinedCustomProperties());
}

void IIsmPropertyHolder.ClearCustomPropertiesExcept (IList_string_			propertiesToKeep) {
	// The keep list is unwrapped before forwarding, so the inner component receives its own list
	// type.
	mIIsmPipingBendComponent.ClearCustomPropertiesExcept (propertiesToKeep.GetInterface());
}

[ComVisible(false)] 
Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent IIsmPipingComponent.GetInterface () {
	// Each base-interface GetInterface returns the one inner reference, upcast implicitly, so
	// unwrapping through any view reaches the same object.
	return	mIIsmPipingBendComponent;
}

[ComVisible(false)] 
Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface () {
	return	mIIsmPipingBendComponent;
}

[ComVisible(false)] 
Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface () {
	return	mIIsmPipingBendComponent;
}

[ComVisible(false)] 
Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface () {
	return	mIIsmPipingBendComponent;
}

[ComVisible(false)] 
Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface () {
	return	mIIsmPipingBendComponent;
}


}
}
