/*
 * Adapts objects from the Bentley ISM 5.0 structural API to the interfaces declared in this
 * project's own namespace: one class adapts a built-up section and the other adapts one of its
 * components. Each adapter holds one underlying API object and forwards every member to it.
 * Returned API objects are wrapped in matching C-prefixed adapters, and a null result stays null.
 * Arguments that are adapters are unwrapped with GetInterface before the call is forwarded. The
 * casts pick which inherited API interface a member is read from.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// Adapter for a built-up section. It keeps no state besides the wrapped reference, so every
	/// read reflects the current state of the underlying model object. ComVisible(false) hides the
	/// type from COM clients.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmBuiltUpSection : ITypeCast, IIsmBuiltUpSection, IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The only state in this class. It is set once in the constructor and never reassigned,
		/// and no member checks it for null, so a null passed to the constructor surfaces as a
		/// NullReferenceException on the first member access.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection mIIsmBuiltUpSection;

		/// <summary>
		/// Stores the given reference as is; later changes to that object are visible through this
		/// adapter.
		/// </summary>
		public CIIsmBuiltUpSection(Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection IIsmBuiltUpSection)
		{
			mIIsmBuiltUpSection = IIsmBuiltUpSection;
		}


		/// <summary>
		/// Returns null rather than an empty list when the underlying property is null. Each read
		/// builds a new list wrapper, so two reads are never the same reference even when they wrap
		/// the same underlying list.
		/// </summary>
		IList_IIsmBuiltUpSectionComponent_ IIsmBuiltUpSection.Components
		{
			get
			{
				if (mIIsmBuiltUpSection.Components != null) { return new CIList_IIsmBuiltUpSectionComponent_(mIIsmBuiltUpSection.Components); }
				return null;
			}
		}
		
		/// <summary>
		/// Same null-passing pattern as Components, but it reads a separate underlying property,
		/// and the two can differ in order.
		/// </summary>
		IList_IIsmBuiltUpSectionComponent_ IIsmBuiltUpSection.ComponentsInIndexOrder
		{
			get
			{
				if (mIIsmBuiltUpSection.ComponentsInIndexOrder != null) { return new CIList_IIsmBuiltUpSectionComponent_(mIIsmBuiltUpSection.ComponentsInIndexOrder); }
				return null;
			}
		}
		
		IIsmSectionProperties IIsmConstantSection.SectionProperties
		{
			get
			{
				// The explicit cast selects the member declared on the constant-section interface.
				// The underlying property is read twice, once for the null test and once for
				// wrapping, and a new CIIsmSectionProperties is built on every read.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).SectionProperties == null) { return null; }
				return new CIIsmSectionProperties(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).SectionProperties);
			}
		}
		
		IIsmSectionProperties IIsmConstantSection.MirroredSectionProperties
		{
			get
			{
				// Same pattern as SectionProperties, applied to the mirrored variant of the
				// underlying section.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).MirroredSectionProperties == null) { return null; }
				return new CIIsmSectionProperties(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).MirroredSectionProperties);
			}
		}
		
		IIsmShape2D IIsmConstantSection.Shape
		{
			get
			{
				// Reads the shape twice and wraps the second read in a new CIIsmShape2D; a null
				// shape is returned as null.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).Shape == null) { return null; }
				return new CIIsmShape2D(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).Shape);
			}
		}
		
		IIsmShape2D IIsmConstantSection.MirroredShape
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).MirroredShape == null) { return null; }
				return new CIIsmShape2D(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).MirroredShape);
			}
		}
		
		IList_IIsmBuiltUpSectionComponent_ IIsmConstantSection.UsedByBuiltUpSectionComponents
		{
			get
			{
				// Lists that refer back to this section are wrapped the same way as the component
				// lists: a null stays null and a non-null list gets a fresh wrapper per read.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).UsedByBuiltUpSectionComponents != null) { return new CIList_IIsmBuiltUpSectionComponent_(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).UsedByBuiltUpSectionComponents); }
				return null;
			}
		}
		
		IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtStart
		{
			get
			{
				// Start and end segment lists come from two distinct underlying properties; each
				// is null-checked and wrapped on its own.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).UsedByVaryingSectionSegmentsAtStart != null) { return new CIList_IIsmVaryingSectionSegment_(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).UsedByVaryingSectionSegmentsAtStart); }
				return null;
			}
		}
		
		IList_IIsmVaryingSectionSegment_ IIsmConstantSection.UsedByVaryingSectionSegmentsAtEnd
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).UsedByVaryingSectionSegmentsAtEnd != null) { return new CIList_IIsmVaryingSectionSegment_(((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).UsedByVaryingSectionSegmentsAtEnd); }
				return null;
			}
		}
		
		IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
		{
			get
			{
				// Read through the base section interface cast, then wrapped in a curve-member
				// list adapter.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmBuiltUpSection).UsedByCurveMembers != null) { return new CIList_IIsmCurveMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmBuiltUpSection).UsedByCurveMembers); }
				return null;
			}
		}
		
		public bool IncludesMaterial
		{
			get
			{
				// Value-typed and string members are returned unchanged, because they need no
				// adapter.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmBuiltUpSection).IncludesMaterial;
			}
		}
		
		public string Id
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).Id;
			}
		}
		
		public string ShortId
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).ShortId;
			}
		}
		
		public bool IsValid
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).IsValid;
			}
		}
		
		IIsmModel IIsmObject.Model
		{
			get
			{
				// The model is wrapped in a new CIIsmModel on each read, so comparing two reads by
				// reference gives false.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).Model == null) { return null; }
				return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).Model);
			}
		}
		
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				// The enum value is returned without any conversion.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).IsmType;
			}
		}
		
		/// <summary>
		/// Name is the only settable property in this class. Both accessors go straight to the
		/// underlying object and nothing is cached here.
		/// </summary>
		public string Name
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).Name;
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).Name = value;
			}
		}
		
		public bool IsSubObject
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).IsSubObject;
			}
		}
		
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				// The shadow object is wrapped as a plain CIIsmObject and not as a built-up
				// section adapter, so callers get only the IIsmObject view of it.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).ShadowObject == null) { return null; }
				return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).ShadowObject);
			}
		}
		
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).AssignedToSubStructures != null) { return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).AssignedToSubStructures); }
				return null;
			}
		}
		
		/// <summary>
		/// Public accessor for the raw API object. Other adapters call it when they need to pass
		/// this section back into the API.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection GetInterface()
		{
			return mIIsmBuiltUpSection;
		}

		/// <summary>
		/// Creates the component on the underlying section and wraps it in a component adapter. If
		/// the API returns null, null is returned and no adapter is built.
		/// </summary>
		IIsmBuiltUpSectionComponent IIsmBuiltUpSection.AddComponent()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent val = mIIsmBuiltUpSection.AddComponent();
			if (val == null) { return null; }
			return new CIIsmBuiltUpSectionComponent(val);
		}

		/// <summary>
		/// Forwarded with no local state to refresh, since the adapter caches nothing about the
		/// shape.
		/// </summary>
		void IIsmBuiltUpSection.RebuildShape()
		{
			mIIsmBuiltUpSection.RebuildShape();
		}

		/// <summary>
		/// The placement-point enum is passed straight through, so the value the caller supplies
		/// must be one the underlying API accepts. A null point comes back as null.
		/// </summary>
		IIsmPoint2D IIsmConstantSection.PlacementPointLocation(IsmSectionPlacementPoint placementPoint)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D val = ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).PlacementPointLocation(placementPoint);
			if (val == null) { return null; }
			return new CIIsmPoint2D(val);
		}

		IIsmPoint2D IIsmConstantSection.MirroredPlacementPointLocation(IsmSectionPlacementPoint placementPoint)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPoint2D val = ((Bentley.Structural.Ism.Api_5_0.IIsmConstantSection)mIIsmBuiltUpSection).MirroredPlacementPointLocation(placementPoint);
			if (val == null) { return null; }
			return new CIIsmPoint2D(val);
		}

		/// <summary>
		/// The wrapped reference is not cleared afterwards, so later calls on this adapter still
		/// reach the removed underlying object.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).SupportsCommand(command);
		}

		/// <summary>
		/// The parameters adapter is unwrapped before forwarding, so a null parameters argument
		/// throws NullReferenceException here. The command result comes back as a raw object with
		/// no wrapping.
		/// </summary>
		object IIsmObject.Command(string command, Object_Array parameters)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// The other object is unwrapped through its IIsmObject GetInterface, so the comparison
		/// runs between the two underlying API objects and not between adapters.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).DifferencesFrom(otherObject.GetInterface());
		}

		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			// The unwrapped skip list is cast to IEnumerable<string> before the call. Unlike the
			// property getters, the result is wrapped without a null check.
			return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSection).RemoveFromSubStructure(subStructure.GetInterface());
		}

		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			// Property values come back as raw objects. An API object stored as a property value
			// is not wrapped in an adapter.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			// The default value is forwarded untouched, so it also reaches the caller unwrapped.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).ClearProperty(propertyName);
		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// A null property info comes back as null; any other value is wrapped in a new
			// CIIsmPropertyInfo.
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo val = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).GetPropertyInfo(propertyName);
			if (val == null) { return null; }
			return new CIIsmPropertyInfo(val);
		}

		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// Wrapped with no null check, as with the other string-list results from the property
			// holder.
			return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).DefinedCustomProperties());
		}

		/// <summary>
		/// The keep list is unwrapped before forwarding, so a null argument throws
		/// NullReferenceException here instead of reaching the API.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSection).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// Each interface-specific GetInterface returns the same field. A built-up section converts
		/// implicitly to each of its base API interfaces, so no cast is needed, and the caller's
		/// static type decides which of these is used.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmConstantSection IIsmConstantSection.GetInterface()
		{
			return mIIsmBuiltUpSection;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
		{
			return mIIsmBuiltUpSection;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmBuiltUpSection;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmBuiltUpSection;
		}

		/// <summary>
		/// Returns the wrapped object typed as object, giving generic code a way to reach the raw
		/// instance without knowing its interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmBuiltUpSection;
		}
	}

	/// <summary>
	/// Adapter for one component of a built-up section. Besides forwarding calls, it keeps three
	/// helper objects for the nullable-valued members.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmBuiltUpSectionComponent : ITypeCast, IIsmBuiltUpSectionComponent, IIsmSubObject, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// Wrapped component, set once in the constructor. Every forwarded member reads it.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent mIIsmBuiltUpSectionComponent;
		/// <summary>
		/// The three helpers below are built once in the constructor over the same underlying
		/// component and are then returned as the same instances on every read.
		/// </summary>
		private CIIsmBuiltUpSectionComponent_PlacementPoint mPlacementPoint;
		private CIIsmBuiltUpSectionComponent_Rotation mRotation;
		private CIIsmBuiltUpSectionComponent_MirrorShapeAboutYAxis mMirrorShapeAboutYAxis;
		
		public CIIsmBuiltUpSectionComponent(Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent IIsmBuiltUpSectionComponent)
		{
			mIIsmBuiltUpSectionComponent = IIsmBuiltUpSectionComponent;
			// The helpers are built here, not in the getters, so that repeated reads of
			// PlacementPoint, Rotation and MirrorShapeAboutYAxis return the same object each time.
			mPlacementPoint = new CIIsmBuiltUpSectionComponent_PlacementPoint(IIsmBuiltUpSectionComponent);
			mRotation = new CIIsmBuiltUpSectionComponent_Rotation(IIsmBuiltUpSectionComponent);
			mMirrorShapeAboutYAxis = new CIIsmBuiltUpSectionComponent_MirrorShapeAboutYAxis(IIsmBuiltUpSectionComponent);
		}

		public int Index
		{
			get
			{
				// Forwarded as a plain int with no range check here.
				return mIIsmBuiltUpSectionComponent.Index;
			}
		}
		
		IIsmBuiltUpSection IIsmBuiltUpSectionComponent.BuiltUpSection
		{
			get
			{
				// The parent section is wrapped in a new CIIsmBuiltUpSection per read. Going from
				// section to component and back to section therefore yields a new adapter over the
				// same underlying parent.
				if (mIIsmBuiltUpSectionComponent.BuiltUpSection == null) { return null; }
				return new CIIsmBuiltUpSection(mIIsmBuiltUpSectionComponent.BuiltUpSection);
			}
		}
		
		public INullableIsmSectionPlacementPoint PlacementPoint
		{
			get
			{
				// Returns the cached helper built in the constructor and not a fresh wrapper,
				// unlike the object-valued getters.
				return mPlacementPoint;
			}
		}
		
		public INullableDouble Rotation
		{
			get
			{
				return mRotation;
			}
		}
		
		public INullableBool MirrorShapeAboutYAxis
		{
			get
			{
				return mMirrorShapeAboutYAxis;
			}
		}
		
		IIsmPoint2D IIsmBuiltUpSectionComponent.Offset
		{
			get
			{
				// The getter reads Offset twice and wraps the second read. The setter unwraps the
				// value through GetInterface, so assigning null throws NullReferenceException here
				// before the underlying setter runs.
				if (mIIsmBuiltUpSectionComponent.Offset == null) { return null; }
				return new CIIsmPoint2D(mIIsmBuiltUpSectionComponent.Offset);
			}
			set
			{
				mIIsmBuiltUpSectionComponent.Offset = value.GetInterface();
			}
		}
		
		IIsmConstantSection IIsmBuiltUpSectionComponent.Section
		{
			get
			{
				if (mIIsmBuiltUpSectionComponent.Section == null) { return null; }
				// The section is always wrapped as a CIIsmConstantSection, whatever concrete kind
				// the underlying section is. The setter unwraps the given adapter, so the same
				// NullReferenceException rule as Offset applies.
				return new CIIsmConstantSection(mIIsmBuiltUpSectionComponent.Section);
			}
			set
			{
				mIIsmBuiltUpSectionComponent.Section = value.GetInterface();
			}
		}
		
		public string Id
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).Id;
			}
		}
		
		public string ShortId
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).ShortId;
			}
		}
		
		public bool IsValid
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).IsValid;
			}
		}
		
		IIsmModel IIsmObject.Model
		{
			get
			{
				// Same model-wrapping pattern as the section adapter: a null model stays null and
				// otherwise a new CIIsmModel is built on each read.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).Model == null) { return null; }
				return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).Model);
			}
		}
		
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).IsmType;
			}
		}
		
		public string Name
		{
			get
			{
				// Name reads and writes go straight through to the component, with no caching.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).Name;
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).Name = value;
			}
		}
		
		public bool IsSubObject
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).IsSubObject;
			}
		}
		
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).ShadowObject == null) { return null; }
				// The shadow object is wrapped as a plain CIIsmObject, as in the section adapter.
				return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).ShadowObject);
			}
		}
		
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).AssignedToSubStructures != null) { return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).AssignedToSubStructures); }
				return null;
			}
		}
		
		/// <summary>
		/// Public raw accessor. Other adapters rely on it to unwrap a component before passing it
		/// into the API.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent GetInterface()
		{
			return mIIsmBuiltUpSectionComponent;
		}

		/// <summary>
		/// The adapter and its three helpers keep their references after removal, so later calls
		/// still forward to the removed component.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).SupportsCommand(command);
		}

		object IIsmObject.Command(string command, Object_Array parameters)
		{
			// Parameters are unwrapped first, so a null argument throws here; the raw command
			// result is returned as is.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).Command(command, parameters.GetInterface());
		}

		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			// Compares the underlying objects, reached through the other adapter's IIsmObject
			// GetInterface.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).DifferencesFrom(otherObject.GetInterface());
		}

		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			// The skip list is cast to IEnumerable<string> after unwrapping, and the result is
			// wrapped without a null check.
			return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmBuiltUpSectionComponent).RemoveFromSubStructure(subStructure.GetInterface());
		}

		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			// Values come back as raw objects with no adapter wrapping.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).ClearProperty(propertyName);
		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// A null property info stays null; otherwise it is wrapped in a new CIIsmPropertyInfo.
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo val = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).GetPropertyInfo(propertyName);
			if (val == null) { return null; }
			return new CIIsmPropertyInfo(val);
		}

		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// String lists from the property holder are wrapped with no null check.
			return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).DefinedCustomProperties());
		}

		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmBuiltUpSectionComponent).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// All interface-specific GetInterface methods return the same component reference through
		/// an implicit conversion to the requested base API interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
		{
			return mIIsmBuiltUpSectionComponent;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmBuiltUpSectionComponent;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmBuiltUpSectionComponent;
		}

		/// <summary>
		/// Exposes the raw component as object, matching the section adapter's GetOriginalObject.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmBuiltUpSectionComponent;
		}
	}
}
