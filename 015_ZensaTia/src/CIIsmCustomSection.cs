/*
 * Adapts an API custom-section object (Bentley.Structural.Ism.Api_5_0.IIsmCustomSection) to this
 * namespace's interfaces by forwarding every member to the single held instance. Reference-typed
 * results are wrapped in new C-prefixed wrapper objects; where a null check is made, a null API
 * result is returned as null instead of being wrapped. Wrapper arguments are unwrapped with
 * GetInterface before being passed down. Nothing is cached, so each read of a non-null property
 * builds a fresh wrapper. Most members are explicit interface implementations, reachable only
 * after casting to IIsmObject, IIsmSection, IIsmConstantSection, IIsmCustomSection or
 * IIsmPropertyHolder.
 */
namespace ZensaTia
{
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	
	[ComVisible(false)]
	public class CIIsmCustomSection: ITypeCast, IIsmCustomSection
	{
		/// <summary>
		/// The only state of the class; it is set once in the constructor and read by every member.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmCustomSection mIIsmCustomSection;

		/// <summary>
		/// There is no null check, so a null argument is stored and only fails, with a
		/// NullReferenceException, when a member first dereferences the field.
		/// </summary>
		public CIIsmCustomSection(Bentley.Structural.Ism.Api_5_0.IIsmCustomSection IIsmCustomSection)
		{
			mIIsmCustomSection = IIsmCustomSection;
		}
		/// <summary>
		/// The getter reads Shape on the API object twice, once for the null test and once to wrap
		/// it.
		/// </summary>
		IIsmShape2D IIsmCustomSection.Shape
		{
			get
			{
				if(mIIsmCustomSection.Shape == null)
				{
					return null;
				}
				else
				{
					return new CIIsmShape2D(mIIsmCustomSection.Shape);
				}
			}
			set
			{
				// The setter has no null mapping: value is dereferenced to obtain the API shape,
				// so assigning null throws instead of clearing the shape.
				mIIsmCustomSection.Shape = value.GetInterface();
			}
		}

		/// <summary>
		/// Null maps to null; otherwise the API properties object is wrapped.
		/// </summary>
		IIsmSectionProperties IIsmConstantSection.SectionProperties
		{
			get
			{
				if(mIIsmCustomSection.SectionProperties == null)
				{
					return null;
				}
				else
				{
					return new CIIsmSectionProperties(mIIsmCustomSection.SectionProperties);
				}
			}
		}

		IIsmSectionProperties IIsmConstantSection.MirroredSectionProperties
		{
			get
			{
				if(mIIsmCustomSection.MirroredSectionProperties == null)
				{
					return null;
				}
				else
				{
					return new CIIsmSectionProperties(mIIsmCustomSection.MirroredSectionProperties);
				}
			}
		}

		/// <summary>
		/// Both the null test and the wrapped value read the held object's Shape, but the wrapped
		/// value is taken through a cast to the API constant-section interface, which selects that
		/// interface's member.
		/// </summary>
		IIsmShape2D IIsmConstantSection.Shape
		{
			get
			{
				if(mIIsmCustomSection.Shape == null)
				{
					return null;
				}
				else
				{
					return new CIIsmShape2D(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmCustomSection).Shape);
				}
			}
		}

		IIsmShape2D IIsmConstantSection.MirroredShape
		{
			get
			{
				if(mIIsmCustomSection.MirroredShape == null)
				{
					return null;
				}
				else
				{
					return new CIIsmShape2D(mIIsmCustomSection.MirroredShape);
				}
			}
		}

		/// <summary>
		/// These list properties follow one pattern: a null API list gives null, otherwise the list
		/// is wrapped in the matching CIList_ type.
		/// </summary>
		IList_IIsmBuiltUpSectionComponent_ IIsmConstantSection.UsedByBuiltUpSectionComponents
		{
			get
			{
				if(mIIsmCustomSection.UsedByBuiltUpSectionComponents != null)
				{
					return new CIList_IIsmBuiltUpSectionComponent_(mIIsmCustomSection.UsedByBuiltUpSectionComponents);
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The start and end variants differ only in which API list they read.
		/// </summary>
		IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
		{
			get
			{
				if(mIIsmCustomSection.UsedByVaryingSectionSegmentsAtStart != null)
				{
					return new CIList_IIsmVaryingSectionSegment_(mIIsmCustomSection.UsedByVaryingSectionSegmentsAtStart);
				}
				else
				{
					return null;
				}
			}
		}

		IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
		{
			get
			{
				if(mIIsmCustomSection.UsedByVaryingSectionSegmentsAtEnd != null)
				{
					return new CIList_IIsmVaryingSectionSegment_(mIIsmCustomSection.UsedByVaryingSectionSegmentsAtEnd);
				}
				else
				{
					return null;
				}
			}
		}

		IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
		{
			get
			{
				if(mIIsmCustomSection.UsedByCurveMembers != null)
				{
					return new CIList_IIsmCurveMember_(mIIsmCustomSection.UsedByCurveMembers);
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Plain values such as bool and string are returned unchanged and are public, so they work
		/// without a cast.
		/// </summary>
		public bool IncludesMaterial
		{
			get
			{
				return mIIsmCustomSection.IncludesMaterial;
			}
		}

		public string Id
		{
			get
			{
				return mIIsmCustomSection.Id;
			}
		}

		public string ShortId
		{
			get
			{
				return mIIsmCustomSection.ShortId;
			}
		}

		public bool IsValid
		{
			get
			{
				return mIIsmCustomSection.IsValid;
			}
		}

		IIsmModel IIsmObject.Model
		{
			get
			{
				if(mIIsmCustomSection.Model == null)
				{
					return null;
				}
				else
				{
					return new CIIsmModel(mIIsmCustomSection.Model);
				}
			}
		}

		/// <summary>
		/// The enum value comes back without conversion.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return mIIsmCustomSection.IsmType;
			}
		}

		public string Name
		{
			get
			{
				return mIIsmCustomSection.Name;
			}
			set
			{
				mIIsmCustomSection.Name = value;
			}
		}

		public bool IsSubObject
		{
			get
			{
				return mIIsmCustomSection.IsSubObject;
			}
		}

		/// <summary>
		/// The shadow object is wrapped in the generic CIIsmObject, not in a section wrapper, so
		/// callers get only the IIsmObject members.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if(mIIsmCustomSection.ShadowObject == null)
				{
					return null;
				}
				else
				{
					return new CIIsmObject(mIIsmCustomSection.ShadowObject);
				}
			}
		}

		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if(mIIsmCustomSection.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(mIIsmCustomSection.AssignedToSubStructures);
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns the held API instance itself, giving the same reference as every explicit
		/// GetInterface below.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmCustomSection GetInterface()
		{
			return mIIsmCustomSection;
		}

		/// <summary>
		/// placementPoint is passed down unchanged, and the call goes through the API
		/// constant-section interface; a null point gives null, otherwise a CIIsmPoint2D wrapper.
		/// </summary>
		IIsmPoint2D IIsmConstantSection.PlacementPointLocation(IsmSectionPlacementPoint placementPoint)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D PointResult;
			PointResult = ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmCustomSection).PlacementPointLocation(placementPoint);

			if(PointResult == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint2D(PointResult);
			}
		}

		IIsmPoint2D IIsmConstantSection.MirroredPlacementPointLocation(IsmSectionPlacementPoint placementPoint)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D PointResult;
			PointResult = ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmCustomSection).MirroredPlacementPointLocation(placementPoint);

			if(PointResult == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint2D(PointResult);
			}
		}

		void IIsmObject.RemoveFromModel()
		{
			mIIsmCustomSection.RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmCustomSection.ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmCustomSection.CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmCustomSection.CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmCustomSection.SupportsCommand(command);
		}

		/// <summary>
		/// parameters is unwrapped before the call, so passing null throws; the object result is
		/// returned without wrapping.
		/// </summary>
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
		{
			return mIIsmCustomSection.Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// otherObject is unwrapped through its own GetInterface, so the comparison runs between
		/// the two API objects.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return mIIsmCustomSection.EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmCustomSection.DifferencesFrom(otherObject.GetInterface());
		}

		/// <summary>
		/// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;. Unlike the property
		/// getters, the returned list is wrapped with no null test.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_(mIIsmCustomSection.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}

		/// <summary>
		/// The substructure wrapper is unwrapped before being passed down, here and in
		/// RemoveFromSubStructure.
		/// </summary>
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmCustomSection.AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmCustomSection.RemoveFromSubStructure(subStructure.GetInterface());
		}

		/// <summary>
		/// The property-holder methods forward names and untyped values unchanged; no conversion or
		/// validation happens in this layer.
		/// </summary>
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return mIIsmCustomSection.GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return mIIsmCustomSection.GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			mIIsmCustomSection.SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmCustomSection.IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmCustomSection.IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmCustomSection.ClearProperty(propertyName);
		}

		/// <summary>
		/// A missing property info gives null; otherwise it is wrapped in CIIsmPropertyInfo.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo PropertyInfoResult;
			PropertyInfoResult = mIIsmCustomSection.GetPropertyInfo(propertyName);

			if(PropertyInfoResult == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPropertyInfo(PropertyInfoResult);
			}
		}

		/// <summary>
		/// The string-list results are always wrapped, even if the API call returns null.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new WellaNor.CIList_string_(mIIsmCustomSection.SupportedProperties());
		}

		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new WellaNor.CIList_string_(mIIsmCustomSection.DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmCustomSection.GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmCustomSection.SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmCustomSection.GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmCustomSection.SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmCustomSection.ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmCustomSection.ClearAllCustomProperties();
		}

		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new WellaNor.CIList_string_(mIIsmCustomSection.DefinedCustomProperties());
		}

		/// <summary>
		/// propertiesToKeep is unwrapped to its API list before the call, so passing null throws.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
		{
			mIIsmCustomSection.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// Each explicit GetInterface returns the same field, typed as that interface's API
		/// counterpart; this works because the API custom-section type converts to each of them.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmConstantSection IIsmConstantSection.GetInterface()
		{
			return mIIsmCustomSection;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
		{
			return mIIsmCustomSection;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmCustomSection;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmCustomSection;
		}

		/// <summary>
		/// Returns the same held instance as GetInterface, typed as object.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmCustomSection;
		}
	}
}
