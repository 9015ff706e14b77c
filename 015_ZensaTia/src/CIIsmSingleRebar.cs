/*
 * Adapts one Bentley ISM single-rebar object to the rebar, object and property-holder interfaces
 * that this class implements. Every member forwards to the wrapped instance in mIIsmSingleRebar.
 * Object-valued results are wrapped in new C-prefixed adapters on each read, and a null from the
 * API comes back as null. Going the other way, setter values and method arguments are unwrapped
 * with GetInterface before the API sees them. Nullable scalar properties are served by adapter
 * objects that the constructor builds once, each bound to the same wrapped rebar, and the getters
 * hand back those same instances every time.
 */
using Bentley.Structural.Ism.Api_5_0;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
/// <summary>
/// ComVisible(false) keeps this class out of the COM type library, so only .NET callers can use it.
/// </summary>
[ComVisible(false)]
public class CIIsmSingleRebar : ITypeCast, IIsmSingleRebar, IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
{
/// <summary>
/// The single wrapped API object. Only the constructor assigns it, and every GetInterface overload
/// and GetOriginalObject returns it.
/// </summary>
Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mIIsmSingleRebar;
#region Properties
/// <summary>
/// Each adapter in this region is created once in the constructor and returned as-is by its getter.
/// Repeated reads therefore give the same instance, unlike the object-valued properties, which
/// build a new wrapper on every read.
/// </summary>
CIIsmSingleRebar_StartHookDirection mStartHookDirection;
CIIsmSingleRebar_EndHookDirection mEndHookDirection;
CIIsmSingleRebar_BarCount mBarCount;
CIIsmSingleRebar_AutoBarCount mAutoBarCount;
CIIsmSingleRebar_AutoDetailedLength mAutoDetailedLength;
CIIsmSingleRebar_AutoLayoutLength mAutoLayoutLength;
CIIsmSingleRebar_AutoGroupBarWeight mAutoGroupBarWeight;
CIIsmSingleRebar_CustomStartHookRadius mCustomStartHookRadius;
CIIsmSingleRebar_CustomEndHookRadius mCustomEndHookRadius;
CIIsmSingleRebar_CustomStartHookExtension mCustomStartHookExtension;
CIIsmSingleRebar_CustomEndHookExtension mCustomEndHookExtension;
CIIsmSingleRebar_Use mUse;
CIIsmSingleRebar_StartHook mStartHook;
CIIsmSingleRebar_EndHook mEndHook;
#endregion
/// <summary>
/// Nothing here checks for null. A null argument is stored, and each adapter is built with it; any
/// later member that calls through mIIsmSingleRebar would then throw NullReferenceException.
/// </summary>
public CIIsmSingleRebar(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar IIsmSingleRebar)
{
	mIIsmSingleRebar = IIsmSingleRebar;
	mStartHookDirection = new CIIsmSingleRebar_StartHookDirection(IIsmSingleRebar);
	mEndHookDirection = new CIIsmSingleRebar_EndHookDirection(IIsmSingleRebar);
	mBarCount = new CIIsmSingleRebar_BarCount(IIsmSingleRebar);
	mAutoBarCount = new CIIsmSingleRebar_AutoBarCount(IIsmSingleRebar);
	mAutoDetailedLength = new CIIsmSingleRebar_AutoDetailedLength(IIsmSingleRebar);
	mAutoLayoutLength = new CIIsmSingleRebar_AutoLayoutLength(IIsmSingleRebar);
	mAutoGroupBarWeight = new CIIsmSingleRebar_AutoGroupBarWeight(IIsmSingleRebar);
	mCustomStartHookRadius = new CIIsmSingleRebar_CustomStartHookRadius(IIsmSingleRebar);
	mCustomEndHookRadius = new CIIsmSingleRebar_CustomEndHookRadius(IIsmSingleRebar);
	mCustomStartHookExtension = new CIIsmSingleRebar_CustomStartHookExtension(IIsmSingleRebar);
	mCustomEndHookExtension = new CIIsmSingleRebar_CustomEndHookExtension(IIsmSingleRebar);
	mUse = new CIIsmSingleRebar_Use(IIsmSingleRebar);
	mStartHook = new CIIsmSingleRebar_StartHook(IIsmSingleRebar);
	mEndHook = new CIIsmSingleRebar_EndHook(IIsmSingleRebar);
}
/// <summary>
/// Returns the cached adapter rather than a double, so callers read the value through
/// INullableDouble.
/// </summary>
public INullableDouble StartHookDirection
{
	get
	{
		return mStartHookDirection;
	}
}

public INullableDouble EndHookDirection
{
	get
	{
		return mEndHookDirection;
	}
}

/// <summary>
/// Because this is an explicit interface implementation, it is reachable only through an
/// IIsmParallelRebar reference. The API getter is called twice, once for the null test and once for
/// wrapping, and each read yields a new CIList_IIsmPoint2D_. Two reads are therefore never the same
/// reference.
/// </summary>
IList_IIsmPoint2D_ IIsmParallelRebar.BarPositions
{
	get
	{
		if (mIIsmSingleRebar.BarPositions != null)
		{
			return new CIList_IIsmPoint2D_(mIIsmSingleRebar.BarPositions);
		}
		else
		{
			return null;
		}
	}
}

IIsmCurve3D IIsmParallelRebar.LayoutPath
{
	get
	{
		if (mIIsmSingleRebar.LayoutPath == null)
		{
			return null;
		}
		else
		{
			return new CIIsmCurve3D(mIIsmSingleRebar.LayoutPath);
		}
	}
	// value.GetInterface() is called without a null test, so assigning null throws
	// NullReferenceException here instead of clearing the path.
	set
	{
		mIIsmSingleRebar.LayoutPath = value.GetInterface();
	}
}

IIsmPoint3D IIsmParallelRebar.TAxis
{
	get
	{
		if (mIIsmSingleRebar.TAxis == null)
		{
			return null;
		}
		else
		{
			return new CIIsmPoint3D(mIIsmSingleRebar.TAxis);
		}
	}
	// Same unwrapping as LayoutPath: a null value throws before the API is reached.
	set
	{
		mIIsmSingleRebar.TAxis = value.GetInterface();
	}
}

/// <summary>
/// Hands back the adapter built in the constructor. CalculateBarCount, by contrast, wraps a freshly
/// computed result on each call.
/// </summary>
public INullableInt BarCount
{
	get
	{
		return mBarCount;
	}
}

/// <summary>
/// The getter returns null when the API list is null, and otherwise returns a new CIList_double_
/// around it. The setter passes the unwrapped list straight to the API.
/// </summary>
IList_double_ IIsmParallelRebar.StartHookDirections
{
	get
	{
		if (mIIsmSingleRebar.StartHookDirections != null)
		{
			return new CIList_double_(mIIsmSingleRebar.StartHookDirections);
		}
		else
		{
			return null;
		}
	}
	set
	{
		mIIsmSingleRebar.StartHookDirections = value.GetInterface();
	}
}

IList_double_ IIsmParallelRebar.EndHookDirections
{
	get
	{
		if (mIIsmSingleRebar.EndHookDirections != null)
		{
			return new CIList_double_(mIIsmSingleRebar.EndHookDirections);
		}
		else
		{
			return null;
		}
	}
	set
	{
		mIIsmSingleRebar.EndHookDirections = value.GetInterface();
	}
}

/// <summary>
/// Read-only here, with no setter. The same null-or-new-wrapper pattern applies to the other three
/// hook-axes properties.
/// </summary>
IIsmRebarHookAxes IIsmParallelRebar.StartHookLocalAxes
{
	get
	{
		if (mIIsmSingleRebar.StartHookLocalAxes == null)
		{
			return null;
		}
		else
		{
			return new CIIsmRebarHookAxes(mIIsmSingleRebar.StartHookLocalAxes);
		}
	}
}

IIsmRebarHookAxes IIsmParallelRebar.EndHookLocalAxes
{
	get
	{
		if (mIIsmSingleRebar.EndHookLocalAxes == null)
		{
			return null;
		}
		else
		{
			return new CIIsmRebarHookAxes(mIIsmSingleRebar.EndHookLocalAxes);
		}
	}
}

IIsmRebarHookAxes IIsmParallelRebar.StartHookGlobalAxes
{
	get
	{
		if (mIIsmSingleRebar.StartHookGlobalAxes == null)
		{
			return null;
		}
		else
		{
			return new CIIsmRebarHookAxes(mIIsmSingleRebar.StartHookGlobalAxes);
		}
	}
}

IIsmRebarHookAxes IIsmParallelRebar.EndHookGlobalAxes
{
	get
	{
		if (mIIsmSingleRebar.EndHookGlobalAxes == null)
		{
			return null;
		}
		else
		{
			return new CIIsmRebarHookAxes(mIIsmSingleRebar.EndHookGlobalAxes);
		}
	}
}

public INullableInt AutoBarCount
{
	get
	{
		return mAutoBarCount;
	}
}

public INullableDouble AutoDetailedLength
{
	get
	{
		return mAutoDetailedLength;
	}
}

public INullableDouble AutoLayoutLength
{
	get
	{
		return mAutoLayoutLength;
	}
}

public INullableDouble AutoGroupBarWeight
{
	get
	{
		return mAutoGroupBarWeight;
	}
}

/// <summary>
/// Follows the same get/set wrapping as StartHookDirections, and a null value in the setter throws
/// in the same way.
/// </summary>
IList_double_ IIsmRebar.CustomBendRadii
{
	get
	{
		if (mIIsmSingleRebar.CustomBendRadii != null)
		{
			return new CIList_double_(mIIsmSingleRebar.CustomBendRadii);
		}
		else
		{
			return null;
		}
	}
	set
	{
		mIIsmSingleRebar.CustomBendRadii = value.GetInterface();
	}
}

public INullableDouble CustomStartHookRadius
{
	get
	{
		return mCustomStartHookRadius;
	}
}

public INullableDouble CustomEndHookRadius
{
	get
	{
		return mCustomEndHookRadius;
	}
}

public INullableDouble CustomStartHookExtension
{
	get
	{
		return mCustomStartHookExtension;
	}
}

public INullableDouble CustomEndHookExtension
{
	get
	{
		return mCustomEndHookExtension;
	}
}

/// <summary>
/// The setter unwraps through value.GetInterface(), so null cannot be assigned through it.
/// </summary>
IIsmRebarMaterial IIsmRebar.Material
{
	get
	{
		if (mIIsmSingleRebar.Material == null)
		{
			return null;
		}
		else
		{
			return new CIIsmRebarMaterial(mIIsmSingleRebar.Material);
		}
	}
	set
	{
		mIIsmSingleRebar.Material = value.GetInterface();
	}
}

public INullableIsmRebarUse Use
{
	get
	{
		return mUse;
	}
}

/// <summary>
/// Same wrap-on-read, unwrap-on-write pattern as Material.
/// </summary>
IIsmRebarCage IIsmRebar.Cage
{
	get
	{
		if (mIIsmSingleRebar.Cage == null)
		{
			return null;
		}
		else
		{
			return new CIIsmRebarCage(mIIsmSingleRebar.Cage);
		}
	}
	set
	{
		mIIsmSingleRebar.Cage = value.GetInterface();
	}
}

/// <summary>
/// Read-only list wrapper. Membership changes go through AddMember and RemoveMember instead.
/// </summary>
IList_IIsmSpanningMember_ IIsmRebar.Members
{
	get
	{
		if (mIIsmSingleRebar.Members != null)
		{
			return new CIList_IIsmSpanningMember_(mIIsmSingleRebar.Members);
		}
		else
		{
			return null;
		}
	}
}

public INullableIsmRebarHook StartHook
{
	get
	{
		return mStartHook;
	}
}

public INullableIsmRebarHook EndHook
{
	get
	{
		return mEndHook;
	}
}

/// <summary>
/// Id, ShortId, IsValid, IsmType, Name and IsSubObject are plain values, so they pass through
/// without wrapping.
/// </summary>
public string Id
{
	get
	{
		return mIIsmSingleRebar.Id;
	}
}

public string ShortId
{
	get
	{
		return mIIsmSingleRebar.ShortId;
	}
}

public bool IsValid
{
	get
	{
		return mIIsmSingleRebar.IsValid;
	}
}

/// <summary>
/// Every read that finds a model builds a new CIIsmModel.
/// </summary>
IIsmModel IIsmObject.Model
{
	get
	{
		if (mIIsmSingleRebar.Model == null)
		{
			return null;
		}
		else
		{
			return new CIIsmModel(mIIsmSingleRebar.Model);
		}
	}
}

IsmObjectType IIsmObject.IsmType
{
	get
	{
		return mIIsmSingleRebar.IsmType;
	}
}

public string Name
{
	set
	{
		mIIsmSingleRebar.Name = value;
	}
	get
	{
		return mIIsmSingleRebar.Name;
	}
}

public bool IsSubObject
{
	get
	{
		return mIIsmSingleRebar.IsSubObject;
	}
}

/// <summary>
/// The shadow is wrapped as a generic CIIsmObject whatever its actual API type, so callers see only
/// IIsmObject members on it.
/// </summary>
IIsmObject IIsmObject.ShadowObject
{
	get
	{
		if (mIIsmSingleRebar.ShadowObject == null)
		{
			return null;
		}
		else
		{
			return new CIIsmObject(mIIsmSingleRebar.ShadowObject);
		}
	}
}

IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
{
	get
	{
		if (mIIsmSingleRebar.AssignedToSubStructures != null)
		{
			return new CIList_IIsmSubStructure_(mIIsmSingleRebar.AssignedToSubStructures);
		}
		else
		{
			return null;
		}
	}
}

#region Interface Funcions
/// <summary>
/// This is the typed accessor for code that needs the raw API rebar, for example to pass it back
/// into Bentley API calls.
/// </summary>
[ComVisible(false)]
public Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar GetInterface()
{
	return mIIsmSingleRebar;
}

/// <summary>
/// This method and the ones below up to CopyShadowDimensions delegate directly. Their return
/// values, true or false included, come unchanged from the API.
/// </summary>
void IIsmParallelRebar.PutInStandardForm()
{
	mIIsmSingleRebar.PutInStandardForm();
}

bool IIsmParallelRebar.FlipLayoutPath()
{
	return mIIsmSingleRebar.FlipLayoutPath();
}

bool IIsmParallelRebar.FlipTAxis()
{
	return mIIsmSingleRebar.FlipTAxis();
}

void IIsmParallelRebar.SetStartHookDirectionsInward()
{
	mIIsmSingleRebar.SetStartHookDirectionsInward();
}

void IIsmParallelRebar.SetStartHookDirectionsOutward()
{
	mIIsmSingleRebar.SetStartHookDirectionsOutward();
}

void IIsmParallelRebar.SetEndHookDirectionsInward()
{
	mIIsmSingleRebar.SetEndHookDirectionsInward();
}

void IIsmParallelRebar.SetEndHookDirectionsOutward()
{
	mIIsmSingleRebar.SetEndHookDirectionsOutward();
}

void IIsmParallelRebar.SetUniformStartHookDirection(double direction)
{
	mIIsmSingleRebar.SetUniformStartHookDirection(direction);
}

void IIsmParallelRebar.SetUniformEndHookDirection(double direction)
{
	mIIsmSingleRebar.SetUniformEndHookDirection(direction);
}

/// <summary>
/// The API returns int?. When it has no value, this method returns a null reference instead of a
/// wrapper holding nothing. If the API returns 12, for example, the caller gets a new CINullableInt
/// built from 12.
/// </summary>
INullableInt IIsmParallelRebar.CalculateBarCount()
{
int? temp = mIIsmSingleRebar.CalculateBarCount();
if (temp == null)
	return null;
return new CINullableInt(temp);
}

/// <summary>
/// Same null-to-null mapping as CalculateBarCount, using CINullableDouble. CalculateLayoutLength
/// and CalculateGroupBarWeight follow the same pattern.
/// </summary>
INullableDouble IIsmParallelRebar.CalculateDetailedLength()
{
double? temp = mIIsmSingleRebar.CalculateDetailedLength();
if (temp == null)
	return null;
return new CINullableDouble(temp);
}

INullableDouble IIsmParallelRebar.CalculateLayoutLength()
{
double? temp = mIIsmSingleRebar.CalculateLayoutLength();
if (temp == null)
	return null;
return new CINullableDouble(temp);
}

INullableDouble IIsmParallelRebar.CalculateGroupBarWeight()
{
double? temp = mIIsmSingleRebar.CalculateGroupBarWeight();
if (temp == null)
	return null;
return new CINullableDouble(temp);
}

/// <summary>
/// The three tolerances are forwarded unchanged, and the API's bool result is returned as-is.
/// </summary>
bool IIsmParallelRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
{
	return mIIsmSingleRebar.CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
}

bool IIsmParallelRebar.CopyShadowDimensions(double tolerance)
{
	return mIIsmSingleRebar.CopyShadowDimensions(tolerance);
}

/// <summary>
/// member is unwrapped without a null test, so a null member throws NullReferenceException before
/// the API call. RemoveMember behaves the same way.
/// </summary>
bool IIsmRebar.AddMember(IIsmSpanningMember member)
{
	return mIIsmSingleRebar.AddMember(member.GetInterface());
}

bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
{
	return mIIsmSingleRebar.RemoveMember(member.GetInterface());
}

void IIsmObject.RemoveFromModel()
{
	mIIsmSingleRebar.RemoveFromModel();
}

string IIsmObject.ErrorReportingTag(bool longTag)
{
	return mIIsmSingleRebar.ErrorReportingTag(longTag);
}

bool IIsmObject.CopyShadowProperty(string propertyName)
{
	return mIIsmSingleRebar.CopyShadowProperty(propertyName);
}

bool IIsmObject.CopyAllShadowProperties()
{
	return mIIsmSingleRebar.CopyAllShadowProperties();
}

bool IIsmObject.SupportsCommand(string command)
{
	return mIIsmSingleRebar.SupportsCommand(command);
}

/// <summary>
/// parameters is unwrapped for the call, but the returned object is passed back raw, without any
/// adapter.
/// </summary>
object IIsmObject.Command(string command, Object_Array parameters)
{
	return mIIsmSingleRebar.Command(command, parameters.GetInterface());
}

/// <summary>
/// otherObject is unwrapped through its IIsmObject.GetInterface, so the comparison runs between the
/// two API objects. DifferencesFrom works the same way.
/// </summary>
bool IIsmObject.EquivalentTo(IIsmObject otherObject)
{
	return mIIsmSingleRebar.EquivalentTo(otherObject.GetInterface());
}

string IIsmObject.DifferencesFrom(IIsmObject otherObject)
{
	return mIIsmSingleRebar.DifferencesFrom(otherObject.GetInterface());
}

/// <summary>
/// skipChecks.GetInterface() is cast to IEnumerable&lt;string&gt;, and the cast throws
/// InvalidCastException if the object is not one. Unlike the list properties, the result is wrapped
/// with no null test.
/// </summary>
IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
{
	return new CIList_IIsmStandardsError_(mIIsmSingleRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
}

void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
{
	mIIsmSingleRebar.AssignToSubStructure(subStructure.GetInterface());
}

void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
{
	mIIsmSingleRebar.RemoveFromSubStructure(subStructure.GetInterface());
}

/// <summary>
/// Returns whatever object the API gives back, with no adapter. GetPropertyOrDefault likewise
/// passes defaultValue and the result through untouched.
/// </summary>
object IIsmPropertyHolder.GetProperty(string propertyName)
{
	return mIIsmSingleRebar.GetProperty(propertyName);
}

object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
{
	return mIIsmSingleRebar.GetPropertyOrDefault(propertyName, defaultValue);
}

void IIsmPropertyHolder.SetProperty(string propertyName, object value)
{
	mIIsmSingleRebar.SetProperty(propertyName, value);
}

bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
{
	return mIIsmSingleRebar.IsPropertySupported(propertyName);
}

bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
{
	return mIIsmSingleRebar.IsPropertyDefined(propertyName);
}

void IIsmPropertyHolder.ClearProperty(string propertyName)
{
	mIIsmSingleRebar.ClearProperty(propertyName);
}

/// <summary>
/// This is the one property-holder method that checks for null before wrapping.
/// </summary>
IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
{
	Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo iIsmPropertyInfo = mIIsmSingleRebar.GetPropertyInfo(propertyName);
	if (iIsmPropertyInfo == null)
	{
		return null;
	}
	else
	{
		return new CIIsmPropertyInfo(iIsmPropertyInfo);
	}
}

/// <summary>
/// SupportedProperties, DefinedProperties and DefinedCustomProperties wrap the API list without a
/// null test.
/// </summary>
IList_string_ IIsmPropertyHolder.SupportedProperties()
{
	return new CIList_string_(mIIsmSingleRebar.SupportedProperties());
}

IList_string_ IIsmPropertyHolder.DefinedProperties()
{
	return new CIList_string_(mIIsmSingleRebar.DefinedProperties());
}

string IIsmPropertyHolder.GetUserValueString(string propertyName)
{
	return mIIsmSingleRebar.GetUserValueString(propertyName);
}

void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
{
	mIIsmSingleRebar.SetUserValueString(propertyName, userValue);
}

string IIsmPropertyHolder.GetCustomProperty(string propertyName)
{
	return mIIsmSingleRebar.GetCustomProperty(propertyName);
}

void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
{
	mIIsmSingleRebar.SetCustomProperty(propertyName, value);
}

void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
{
	mIIsmSingleRebar.ClearCustomProperty(propertyName);
}

void IIsmPropertyHolder.ClearAllCustomProperties()
{
	mIIsmSingleRebar.ClearAllCustomProperties();
}

IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
{
	return new CIList_string_(mIIsmSingleRebar.DefinedCustomProperties());
}

/// <summary>
/// propertiesToKeep is unwrapped before the call, so a null list throws NullReferenceException.
/// </summary>
void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
{
	mIIsmSingleRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
}

#endregion
/// <summary>
/// Each explicit GetInterface returns the same wrapped instance, typed as a different API base
/// interface. The implicit conversion compiles because the API single-rebar interface derives from
/// each of these.
/// </summary>
[ComVisible(false)]
Bentley.Structural.Ism.Api_5_0.IIsmParallelRebar IIsmParallelRebar.GetInterface()
{
	return mIIsmSingleRebar;
}

[ComVisible(false)]
Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
{
	return mIIsmSingleRebar;
}

[ComVisible(false)]
Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
{
	return mIIsmSingleRebar;
}

[ComVisible(false)]
Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
{
	return mIIsmSingleRebar;
}

[ComVisible(false)]
Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
{
	return mIIsmSingleRebar;
}

/// <summary>
/// Returns the same wrapped instance as GetInterface, typed only as object.
/// </summary>
[ComVisible(false)]
public object GetOriginalObject()
{
	return mIIsmSingleRebar;
}
}
}
