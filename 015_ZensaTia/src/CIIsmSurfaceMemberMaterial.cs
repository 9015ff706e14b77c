/*
 * Wraps a Bentley ISM API surface-member material and exposes it through the interfaces named
 * without the Bentley.Structural.Ism.Api_5_0 prefix. Plain values such as strings, bools and the
 * object type are passed straight through from the wrapped object. Object and list results are
 * wrapped in new C-prefixed wrapper objects, and a null result is returned as null. Wrapper
 * arguments are unwrapped with GetInterface before the call is forwarded. The single field is the
 * only state, and the GetInterface methods and GetOriginalObject hand that same object back to
 * code that needs the raw API type.
 */
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia
{
	/// <summary>
	/// ComVisible(false) keeps this class from being exposed to COM clients.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
public class CIIsmSurfaceMemberMaterial : ITypeCast, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
{
	/// <summary>
	/// The wrapped API object that every member forwards to; it is set once in the constructor and
	/// never reassigned.
	/// </summary>
	private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial mIIsmSurfaceMemberMaterial;
	/// <summary>
	/// The argument is stored without a null test, so a null here makes the first member access
	/// throw NullReferenceException.
	/// </summary>
	public CIIsmSurfaceMemberMaterial (Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial)
	{
		mIIsmSurfaceMemberMaterial = IIsmSurfaceMemberMaterial;
	}
	#region interface IIsmSurfaceMemberMaterial implementation not provided by generator
	IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
	{
		get
		{
			// The API property is read twice, once for the null test and once to wrap it. Each
			// read of this getter builds a new CIList_IIsmSurfaceMember_, so two reads give two
			// distinct wrapper instances.
			if ( mIIsmSurfaceMemberMaterial.UsedBySurfaceMembers != null ) return new CIList_IIsmSurfaceMember_(mIIsmSurfaceMemberMaterial.UsedBySurfaceMembers);
			return null;
		}
	}
	IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
	{
		get
		{
			// Same pattern as UsedBySurfaceMembers: a null list stays null, and any other list
			// gets a fresh wrapper on each access.
			if ( mIIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers != null ) return new CIList_IIsmSurfaceMemberModifier_(mIIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers);
			return null;
		}
	}
	public bool IncludesThickness
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.IncludesThickness;
		}
	}
	#endregion
	#region interface IIsmMaterial implementation not provided by generator
	public bool IsCurveMemberMaterial
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.IsCurveMemberMaterial;
		}
	}
	public bool IsSurfaceMemberMaterial
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.IsSurfaceMemberMaterial;
		}
	}
	public bool IsFeatureMaterial
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.IsFeatureMaterial;
		}
	}
	/// <summary>
	/// The explicit implementation is reachable only through an IIsmMaterial reference. The call
	/// goes through the Bentley IIsmMaterial view of the wrapped object, and its bool result needs
	/// no wrapping.
	/// </summary>
	bool IIsmMaterial.CopyShadowIdByName()
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmSurfaceMemberMaterial).CopyShadowIdByName();
	}
	#endregion
	#region interface IIsmObject implementation not provided by generator
	public string Id
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.Id;
		}
	}
	public string ShortId
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.ShortId;
		}
	}
	public bool IsValid
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.IsValid;
		}
	}
	IIsmModel IIsmObject.Model
	{
		get
		{
			// Returns null instead of wrapping a missing model, so callers must test the result;
			// otherwise a new CIIsmModel is created on every access.
			if ( mIIsmSurfaceMemberMaterial.Model == null ) return null;
			return new CIIsmModel(mIIsmSurfaceMemberMaterial.Model);
		}
	}
	IsmObjectType IIsmObject.IsmType
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.IsmType;
		}
	}
	/// <summary>
	/// This is the only writable property; an assignment goes straight to the wrapped API object
	/// with no local copy kept.
	/// </summary>
	public string Name
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.Name;
		}
		set
		{
			mIIsmSurfaceMemberMaterial.Name = value;
		}
	}
	public bool IsSubObject
	{
		get
		{
			return mIIsmSurfaceMemberMaterial.IsSubObject;
		}
	}
	IIsmObject IIsmObject.ShadowObject
	{
		get
		{
			// The shadow object is wrapped as a plain CIIsmObject whatever its concrete API type,
			// so only IIsmObject members are available on the result.
			if ( mIIsmSurfaceMemberMaterial.ShadowObject == null ) return null;
			return new CIIsmObject(mIIsmSurfaceMemberMaterial.ShadowObject);
		}
	}
	IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
	{
		get
		{
			if ( mIIsmSurfaceMemberMaterial.AssignedToSubStructures != null ) return new CIList_IIsmSubStructure_(mIIsmSurfaceMemberMaterial.AssignedToSubStructures);
			return null;
		}
	}
	/// <summary>
	/// Like the other explicit implementations below, this is callable only through an IIsmObject
	/// reference to the wrapper.
	/// </summary>
	void IIsmObject.RemoveFromModel()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).RemoveFromModel();
	}
	string IIsmObject.ErrorReportingTag(bool longTag)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).ErrorReportingTag(longTag);
	}
	bool IIsmObject.CopyShadowProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).CopyShadowProperty(propertyName);
	}
	bool IIsmObject.CopyAllShadowProperties()
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).CopyAllShadowProperties();
	}
	bool IIsmObject.SupportsCommand(string command)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).SupportsCommand(command);
	}
	object IIsmObject.Command(string command, Object_Array parameters)
	{
		// The parameter wrapper is unwrapped before the call, so a null parameters argument throws
		// here. The returned object is passed back unwrapped, unlike Model or ShadowObject.
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).Command(command, parameters.GetInterface());
	}
	bool IIsmObject.EquivalentTo(IIsmObject otherObject)
	{
		// otherObject must be a wrapper whose GetInterface yields the raw API object; a null
		// argument throws NullReferenceException on that call.
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).EquivalentTo(((IIsmObject)otherObject).GetInterface());
	}
	string IIsmObject.DifferencesFrom(IIsmObject otherObject)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).DifferencesFrom(((IIsmObject)otherObject).GetInterface());
	}
	IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
	{
		// skipChecks is unwrapped and cast to IEnumerable<string> for the API. The result goes to
		// the wrapper without the null test that the list properties above use.
		return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
	}
	void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).AssignToSubStructure(((IIsmSubStructure)subStructure).GetInterface());
	}
	void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberMaterial).RemoveFromSubStructure(((IIsmSubStructure)subStructure).GetInterface());
	}
	#endregion
	#region interface IIsmPropertyHolder implementation not provided by generator
	object IIsmPropertyHolder.GetProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).GetProperty(propertyName);
	}
	object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).GetPropertyOrDefault(propertyName, defaultValue);
	}
	void IIsmPropertyHolder.SetProperty(string propertyName, object value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).SetProperty(propertyName, value);
	}
	bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).IsPropertySupported(propertyName);
	}
	bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).IsPropertyDefined(propertyName);
	}
	void IIsmPropertyHolder.ClearProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).ClearProperty(propertyName);
	}
	IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
	{
		// The result is held in a local so the API is called once for both the null test and the
		// wrapping.
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).GetPropertyInfo(propertyName);
		if ( propertyInfo == null ) return null;
		return new CIIsmPropertyInfo(propertyInfo);
	}
	IList_string_ IIsmPropertyHolder.SupportedProperties()
	{
		// The list is wrapped without a null test, the same as DefinedProperties and
		// DefinedCustomProperties.
		return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).SupportedProperties());
	}
	IList_string_ IIsmPropertyHolder.DefinedProperties()
	{
		return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).DefinedProperties());
	}
	string IIsmPropertyHolder.GetUserValueString(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).GetUserValueString(propertyName);
	}
	void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).SetUserValueString(propertyName, userValue);
	}
	string IIsmPropertyHolder.GetCustomProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).GetCustomProperty(propertyName);
	}
	void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).SetCustomProperty(propertyName, value);
	}
	void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).ClearCustomProperty(propertyName);
	}
	void IIsmPropertyHolder.ClearAllCustomProperties()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).ClearAllCustomProperties();
	}
	IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
	{
		return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).DefinedCustomProperties());
	}
	/// <summary>
	/// propertiesToKeep is unwrapped before the call, so it must not be null.
	/// </summary>
	void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberMaterial).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
	}
	#endregion
	#region Explicit interface implementation generated by generator
	/// <summary>
	/// Returns the raw surface-member material. The three explicit GetInterface methods below
	/// return the same reference typed as its base API interfaces, which lets code holding the
	/// wrapper through any one of these interfaces unwrap it, as EquivalentTo does.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial GetInterface()
	{
		return mIIsmSurfaceMemberMaterial;
	}
	#endregion
	#region interface ITypeCast implementation generated by generator
	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
	{
		return mIIsmSurfaceMemberMaterial;
	}
	#endregion
	#region interface ITypeCast implementation generated by generator
	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
	{
		return mIIsmSurfaceMemberMaterial;
	}
	#endregion
	#region interface ITypeCast implementation generated by generator
	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
	{
		return mIIsmSurfaceMemberMaterial;
	}
	#endregion
	#region interface ITypeCast implementation generated by generator
	/// <summary>
	/// Gives the same wrapped reference typed as object, for callers that only know the wrapper as
	/// an ITypeCast.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public object GetOriginalObject()
	{
		return mIIsmSurfaceMemberMaterial;
	}
	#endregion
}

}
