/*
 * Wraps a point-reaction object from the Api_5_0 namespace behind the matching ZensaTia
 * interfaces, passing every property and method call to the one inner object held in
 * mIIsmPointReaction. Reads that return Api_5_0 interface objects wrap them in new ZensaTia
 * wrapper objects, and a null result stays null. Arguments of ZensaTia types are turned back into
 * their inner objects with GetInterface before being passed on. The constructor is the only place
 * the inner object is set, and the GetInterface overloads all return that same object, each typed
 * as a different Api_5_0 interface.
 */
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
using ZensaTia;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) leaves this class out of COM type export even if the assembly is otherwise
    /// COM-visible.
    /// </summary>
    [ComVisible(false)]
	public class CIIsmPointReaction : ITypeCast, IIsmPointReaction, IIsmReaction, IIsmSubObject, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// Each read builds a new CIIsmPoint3D, so two reads give two different wrapper instances
		/// over the same inner point and reference equality between them fails; the setter stores
		/// the inner object taken from value.
		/// </summary>
		IIsmPoint3D IIsmPointReaction.Location
		{
			get
			{			    
			    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D rv_ = mIIsmPointReaction.Location;
				return rv_ != null ? new CIIsmPoint3D(rv_) as IIsmPoint3D : null;
			}
			set
			{			    
				mIIsmPointReaction.Location = value.GetInterface();
			}
		}
		/// <summary>
		/// Force and Moment use the same point type for their values and follow the same
		/// wrap-on-read, unwrap-on-write pattern as Location.
		/// </summary>
		IIsmPoint3D IIsmPointReaction.Force
		{
			get
			{			    
			    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D rv_ = mIIsmPointReaction.Force;
				return rv_ != null ? new CIIsmPoint3D(rv_) as IIsmPoint3D : null;
			}
			set
			{			    
				mIIsmPointReaction.Force = value.GetInterface();
			}
		}
		IIsmPoint3D IIsmPointReaction.Moment
		{
			get
			{			    
			    Bentley.Structural.Ism.Api_5_0.IIsmPoint3D rv_ = mIIsmPointReaction.Moment;
				return rv_ != null ? new CIIsmPoint3D(rv_) as IIsmPoint3D : null;
			}
			set
			{			    
				mIIsmPointReaction.Moment = value.GetInterface();
			}
		}
		/// <summary>
		/// LoadCase and Member have only getters, so through these interfaces a reaction's load
		/// case and member cannot be changed.
		/// </summary>
		IIsmLoadCase IIsmReaction.LoadCase
		{
			get
			{			    
			    Bentley.Structural.Ism.Api_5_0.IIsmLoadCase rv_ = mIIsmPointReaction.LoadCase;
				return rv_ != null ? new CIIsmLoadCase(rv_) as IIsmLoadCase : null;
			}
		}
		IIsmMember IIsmReaction.Member
		{
			get
			{			    
			    Bentley.Structural.Ism.Api_5_0.IIsmMember rv_ = mIIsmPointReaction.Member;
				return rv_ != null ? new CIIsmMember(rv_) as IIsmMember : null;
			}
		}
		/// <summary>
		/// String, bool and enum members return the inner values directly, with no wrapping.
		/// </summary>
		public string Id
		{
			get
			{			    
				return mIIsmPointReaction.Id
;
			}
		}
		public string ShortId
		{
			get
			{			    
				return mIIsmPointReaction.ShortId
;
			}
		}
		public bool IsValid
		{
			get
			{			    
				return mIIsmPointReaction.IsValid
;
			}
		}
		IIsmModel IIsmObject.Model
		{
			get
			{			    
			    Bentley.Structural.Ism.Api_5_0.IIsmModel rv_ = mIIsmPointReaction.Model;
				return rv_ != null ? new CIIsmModel(rv_) as IIsmModel : null;
			}
		}
		IsmObjectType IIsmObject.IsmType
		{
			get
			{			    
				return mIIsmPointReaction.IsmType
;
			}
		}
		public string Name
		{
			get
			{			    
				return mIIsmPointReaction.Name
;
			}
			set
			{			    
				mIIsmPointReaction.Name = value;
			}
		}
		public bool IsSubObject
		{
			get
			{			    
				return mIIsmPointReaction.IsSubObject
;
			}
		}
		/// <summary>
		/// The shadow is wrapped as the general CIIsmObject, whatever kind of object it is.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{			    
			    Bentley.Structural.Ism.Api_5_0.IIsmObject rv_ = mIIsmPointReaction.ShadowObject;
				return rv_ != null ? new CIIsmObject(rv_) as IIsmObject : null;
			}
		}
		/// <summary>
		/// The inner list is handed to a CIList_IIsmSubStructure_ wrapper rather than copied here,
		/// and a null list stays null.
		/// </summary>
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{			    
			    System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmSubStructure> rv_ = mIIsmPointReaction.AssignedToSubStructures;
				return rv_ != null ? new CIList_IIsmSubStructure_(rv_) as IList_IIsmSubStructure_ : null;
			}
		}
		/// <summary>
		/// This is the single object every member delegates to.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IIsmPointReaction mIIsmPointReaction;
		/// <summary>
		/// The argument is stored as given, with no null check, so a null argument gives a wrapper
		/// whose members then dereference a null field.
		/// </summary>
		public CIIsmPointReaction(Bentley.Structural.Ism.Api_5_0.IIsmPointReaction IIsmPointReaction)
		{
			mIIsmPointReaction = IIsmPointReaction;
		}
		/// <summary>
		/// This returns the inner object with its full point-reaction type, and ComVisible(false)
		/// hides the method from COM.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmPointReaction GetInterface()
		{
			return mIIsmPointReaction;
		}
		bool IIsmPointReaction.CopyShadowId(double tolerance)
		{		    
			return mIIsmPointReaction.CopyShadowId(tolerance)	;
		}
		void IIsmObject.RemoveFromModel()
		{		    
			mIIsmPointReaction.RemoveFromModel()	;
		}
		string IIsmObject.ErrorReportingTag(bool longTag)
		{		    
			return mIIsmPointReaction.ErrorReportingTag(longTag)	;
		}
		bool IIsmObject.CopyShadowProperty(string propertyName)
		{		    
			return mIIsmPointReaction.CopyShadowProperty(propertyName)	;
		}
		bool IIsmObject.CopyAllShadowProperties()
		{		    
			return mIIsmPointReaction.CopyAllShadowProperties()	;
		}
		bool IIsmObject.SupportsCommand(string command)
		{		    
			return mIIsmPointReaction.SupportsCommand(command)	;
		}
		/// <summary>
		/// The parameters wrapper is unwrapped before the call, but the returned object is passed
		/// back as is, so it may be an Api_5_0 object rather than a ZensaTia wrapper.
		/// </summary>
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
		{		    
			return mIIsmPointReaction.Command(command, parameters.GetInterface())	;
		}
		/// <summary>
		/// Both EquivalentTo and DifferencesFrom unwrap otherObject through its
		/// IIsmObject.GetInterface, so the comparison is made between the inner objects.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{		    
			return mIIsmPointReaction.EquivalentTo(otherObject.GetInterface())	;
		}
		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{		    
			return mIIsmPointReaction.DifferencesFrom(otherObject.GetInterface())	;
		}
		/// <summary>
		/// The skip list is unwrapped, and the inner result is placed in a new
		/// CIList_IIsmStandardsError_ on every call.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
		{		    
			return new CIList_IIsmStandardsError_(mIIsmPointReaction.StandardsCheck(skipChecks.GetInterface()))	;
		}
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{		    
			mIIsmPointReaction.AssignToSubStructure(subStructure.GetInterface())	;
		}
		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{		    
			mIIsmPointReaction.RemoveFromSubStructure(subStructure.GetInterface())	;
		}
		/// <summary>
		/// Property values come back as raw objects from the inner holder and are not wrapped.
		/// </summary>
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{		    
			return mIIsmPointReaction.GetProperty(propertyName)	;
		}
		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{		    
			return mIIsmPointReaction.GetPropertyOrDefault(propertyName, defaultValue)	;
		}
		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{		    
			mIIsmPointReaction.SetProperty(propertyName, value)	;
		}
		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{		    
			return mIIsmPointReaction.IsPropertySupported(propertyName)	;
		}
		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{		    
			return mIIsmPointReaction.IsPropertyDefined(propertyName)	;
		}
		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{		    
			mIIsmPointReaction.ClearProperty(propertyName)	;
		}
		/// <summary>
		/// Property info is wrapped only when the inner call returns non-null.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{		    
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo rv_ = mIIsmPointReaction.GetPropertyInfo(propertyName);
			return rv_ != null ? new CIIsmPropertyInfo(rv_) as IIsmPropertyInfo : null;
		}
		/// <summary>
		/// Each call wraps the inner string list in a new WellaNor.CIList_string_.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{		    
			return new WellaNor.CIList_string_(mIIsmPointReaction.SupportedProperties())	;
		}
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{		    
			return new WellaNor.CIList_string_(mIIsmPointReaction.DefinedProperties())	;
		}
		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{		    
			return mIIsmPointReaction.GetUserValueString(propertyName)	;
		}
		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{		    
			mIIsmPointReaction.SetUserValueString(propertyName, userValue)	;
		}
		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{		    
			return mIIsmPointReaction.GetCustomProperty(propertyName)	;
		}
		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{		    
			mIIsmPointReaction.SetCustomProperty(propertyName, value)	;
		}
		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{		    
			mIIsmPointReaction.ClearCustomProperty(propertyName)	;
		}
		void IIsmPropertyHolder.ClearAllCustomProperties()
		{		    
			mIIsmPointReaction.ClearAllCustomProperties()	;
		}
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{		    
			return new WellaNor.CIList_string_(mIIsmPointReaction.DefinedCustomProperties())	;
		}
		/// <summary>
		/// The list of property names to keep is unwrapped before the inner call.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
		{		    
			mIIsmPointReaction.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface())	;
		}
		/// <summary>
		/// These explicit overloads let a caller that holds only a base ZensaTia interface reach
		/// the same inner object, typed as the matching Api_5_0 base interface; the implicit
		/// conversions compile because the Api_5_0 point reaction implements those bases.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmReaction IIsmReaction.GetInterface()
		{
			return mIIsmPointReaction;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
		{
			return mIIsmPointReaction;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmPointReaction;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmPointReaction;
		}
		/// <summary>
		/// This returns the same inner object typed only as object.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPointReaction;
		}
	}
}
