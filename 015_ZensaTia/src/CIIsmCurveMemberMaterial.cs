/*
 * Adapts an Api_5_0 curve member material to this namespace's IIsmCurveMemberMaterial interface by
 * forwarding each property and method to one held instance. Results that are themselves API
 * objects, such as the model, the shadow object, lists and property info, are wrapped in this
 * namespace's C-prefixed counterparts. Incoming arguments go the other way: each one's
 * GetInterface() is called to unwrap it before the call is forwarded. The only state is the field
 * set in the constructor, which every member reads and none replaces.
 */
using System.Collections;
namespace ZensaTia
{
	/// <summary>
	/// ComVisible(false) keeps this class out of COM type exposure even if the assembly as a whole
	/// is COM-visible.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmCurveMemberMaterial : ITypeCast, IIsmCurveMemberMaterial
	{
		/// <summary>
		/// The wrapped API object. The GetInterface overloads and GetOriginalObject return this
		/// same reference unchanged.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial mIIsmCurveMemberMaterial;
		/// <summary>
		/// The argument is stored as given, so a null here fails with NullReferenceException only
		/// when a member is first used.
		/// </summary>
		public CIIsmCurveMemberMaterial(Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial IIsmCurveMemberMaterial)
		{
			mIIsmCurveMemberMaterial = IIsmCurveMemberMaterial;
		}
		IList_IIsmCurveMember_ IIsmCurveMemberMaterial.UsedByCurveMembers
		{
			get
			{
				// The API property is read twice, once for the test and once to wrap it. A
				// non-null result gets a new CIList_IIsmCurveMember_ on every read, so two reads
				// give two distinct wrapper objects over the API's list.
				if(mIIsmCurveMemberMaterial.UsedByCurveMembers != null) return new CIList_IIsmCurveMember_(mIIsmCurveMemberMaterial.UsedByCurveMembers);else return null;
			}
		}
		public bool IsCurveMemberMaterial
		{
			get
			{
				return mIIsmCurveMemberMaterial.IsCurveMemberMaterial;
			}
		}
		public bool IsSurfaceMemberMaterial
		{
			get
			{
				return mIIsmCurveMemberMaterial.IsSurfaceMemberMaterial;
			}
		}
		public bool IsFeatureMaterial
		{
			get
			{
				return mIIsmCurveMemberMaterial.IsFeatureMaterial;
			}
		}
		/// <summary>
		/// As an explicit interface implementation, this method can be called only through an
		/// IIsmMaterial-typed reference, not on a CIIsmCurveMemberMaterial variable.
		/// </summary>
		bool IIsmMaterial.CopyShadowIdByName()
		{
			return mIIsmCurveMemberMaterial.CopyShadowIdByName();
		}
		public string Id
		{
			get
			{
				return mIIsmCurveMemberMaterial.Id;
			}
		}
		public string ShortId
		{
			get
			{
				return mIIsmCurveMemberMaterial.ShortId;
			}
		}
		public bool IsValid
		{
			get
			{
				return mIIsmCurveMemberMaterial.IsValid;
			}
		}
		IIsmModel IIsmObject.Model
		{
			get
			{
				// The test is reversed from the list getters but has the same effect: null stays
				// null, and otherwise a new CIIsmModel is built on each read.
				if(mIIsmCurveMemberMaterial.Model == null) return null;else return new CIIsmModel(mIIsmCurveMemberMaterial.Model);
			}
		}
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return mIIsmCurveMemberMaterial.IsmType;
			}
		}
		void IIsmObject.RemoveFromModel()
		{
			mIIsmCurveMemberMaterial.RemoveFromModel();
		}
		public string Name
		{
			get
			{
				return mIIsmCurveMemberMaterial.Name;
			}
			set
			{
				mIIsmCurveMemberMaterial.Name = value;
			}
		}
		public bool IsSubObject
		{
			get
			{
				return mIIsmCurveMemberMaterial.IsSubObject;
			}
		}
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				// A null shadow object is returned as null, and otherwise a fresh CIIsmObject is
				// built on each read.
				if(mIIsmCurveMemberMaterial.ShadowObject == null) return null;else return new CIIsmObject(mIIsmCurveMemberMaterial.ShadowObject);
			}
		}
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if(mIIsmCurveMemberMaterial.AssignedToSubStructures != null) return new CIList_IIsmSubStructure_(mIIsmCurveMemberMaterial.AssignedToSubStructures);else return null;
			}
		}
		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmCurveMemberMaterial.ErrorReportingTag(longTag);
		}
		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmCurveMemberMaterial.CopyShadowProperty(propertyName);
		}
		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmCurveMemberMaterial.CopyAllShadowProperties();
		}
		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmCurveMemberMaterial.SupportsCommand(command);
		}
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
		{
			// The parameters wrapper is unwrapped before forwarding, so a null parameters argument
			// throws NullReferenceException here without reaching the API.
			return mIIsmCurveMemberMaterial.Command(command, parameters.GetInterface());
		}
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			// otherObject is unwrapped to its API object so the comparison runs between two API
			// instances. A null argument throws here.
			return mIIsmCurveMemberMaterial.EquivalentTo(otherObject.GetInterface());
		}
		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmCurveMemberMaterial.DifferencesFrom(otherObject.GetInterface());
		}
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
		{
			// The unwrapped skipChecks object is cast to IEnumerable<string>, which throws
			// InvalidCastException if it is not one. The result is wrapped without a null test.
			return new CIList_IIsmStandardsError_(mIIsmCurveMemberMaterial.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			// The sub-structure is unwrapped with its GetInterface() before being passed on, as in
			// RemoveFromSubStructure below.
			mIIsmCurveMemberMaterial.AssignToSubStructure(subStructure.GetInterface());
		}
		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmCurveMemberMaterial.RemoveFromSubStructure(subStructure.GetInterface());
		}
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return mIIsmCurveMemberMaterial.GetProperty(propertyName);
		}
		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return mIIsmCurveMemberMaterial.GetPropertyOrDefault(propertyName, defaultValue);
		}
		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			mIIsmCurveMemberMaterial.SetProperty(propertyName, value);
		}
		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmCurveMemberMaterial.IsPropertySupported(propertyName);
		}
		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmCurveMemberMaterial.IsPropertyDefined(propertyName);
		}
		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmCurveMemberMaterial.ClearProperty(propertyName);
		}
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo retVal_ = mIIsmCurveMemberMaterial.GetPropertyInfo(propertyName);
			// The result is held in a local so the API is called once, and a null result stays
			// null instead of being wrapped.
			if(retVal_ == null) return null;else return new CIIsmPropertyInfo(retVal_);
		}
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// The API's list of names is wrapped in a new WellaNor.CIList_string_ on each call,
			// with no null test.
			return new WellaNor.CIList_string_(mIIsmCurveMemberMaterial.SupportedProperties());
		}
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new WellaNor.CIList_string_(mIIsmCurveMemberMaterial.DefinedProperties());
		}
		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmCurveMemberMaterial.GetUserValueString(propertyName);
		}
		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmCurveMemberMaterial.SetUserValueString(propertyName, userValue);
		}
		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmCurveMemberMaterial.GetCustomProperty(propertyName);
		}
		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmCurveMemberMaterial.SetCustomProperty(propertyName, value);
		}
		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmCurveMemberMaterial.ClearCustomProperty(propertyName);
		}
		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmCurveMemberMaterial.ClearAllCustomProperties();
		}
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new WellaNor.CIList_string_(mIIsmCurveMemberMaterial.DefinedCustomProperties());
		}
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
		{
			// propertiesToKeep is unwrapped before forwarding, so a null list throws here.
			mIIsmCurveMemberMaterial.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial GetInterface()
		{
			return mIIsmCurveMemberMaterial;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
		{
			return mIIsmCurveMemberMaterial;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmCurveMemberMaterial;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmCurveMemberMaterial;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmCurveMemberMaterial;
		}
	}
}
