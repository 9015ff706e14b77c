/*
 * Wraps an ISM surface-member-modifier API object and exposes it through the wrapper interfaces
 * the class implements. Each member forwards to the single wrapped reference, cast to whichever
 * API interface declares that member. API objects coming back are wrapped in the matching
 * C-prefixed wrapper, and wrapper arguments going in are unwrapped with GetInterface. The six
 * nullable-valued settings are served by helper objects that the constructor builds once over the
 * same wrapped reference. Beyond that reference and those helpers the class keeps no state, so
 * every read reflects the API object's current value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// Wrapper for IIsmSurfaceMemberModifier.
    /// </summary>
		[global::System.Runtime.InteropServices.ComVisible(false)]
	    public class CIIsmSurfaceMemberModifier : ITypeCast, IIsmSurfaceMemberModifier, IIsmSubObject, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
 		/// <summary>
 		/// The wrapped API object behind every property and method here; it is assigned only in the
 		/// constructor and never replaced.
 		/// </summary>
 		Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier mIIsmSurfaceMemberModifier;
		/// <summary>
		/// Helper objects for the nullable settings; each receives the same API reference as
		/// mIIsmSurfaceMemberModifier, so they act on the same underlying modifier as the rest of
		/// this wrapper.
		/// </summary>
		CIIsmSurfaceMemberModifier_Use mUse;
		CIIsmSurfaceMemberModifier_ModificationPriority mModificationPriority;
		CIIsmSurfaceMemberModifier_PlacementSurface mPlacementSurface;
		CIIsmSurfaceMemberModifier_BendingBehavior mBendingBehavior;
		CIIsmSurfaceMemberModifier_Thickness mThickness;
		CIIsmSurfaceMemberModifier_Offset mOffset;
		/// <summary>
		/// Wrapper for interface object.
		/// </summary>
        public CIIsmSurfaceMemberModifier(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier IIsmSurfaceMemberModifier)
		{
			// The argument is stored without a null check and handed unchanged to each helper
			// constructor below.
			mIIsmSurfaceMemberModifier = IIsmSurfaceMemberModifier;
			mUse = new CIIsmSurfaceMemberModifier_Use(IIsmSurfaceMemberModifier);
			mModificationPriority = new CIIsmSurfaceMemberModifier_ModificationPriority(IIsmSurfaceMemberModifier);
			mPlacementSurface = new CIIsmSurfaceMemberModifier_PlacementSurface(IIsmSurfaceMemberModifier);
			mBendingBehavior = new CIIsmSurfaceMemberModifier_BendingBehavior(IIsmSurfaceMemberModifier);
			mThickness = new CIIsmSurfaceMemberModifier_Thickness(IIsmSurfaceMemberModifier);
			mOffset = new CIIsmSurfaceMemberModifier_Offset(IIsmSurfaceMemberModifier);
		}
		public INullableIsmSurfaceMemberModifierUse Use
		{
			get
			{
				// Returns the helper instance created in the constructor, so every read of Use
				// yields the same object rather than a new one.
				return mUse;
			}
		}
		IIsmSurfaceMember IIsmSurfaceMemberModifier.SurfaceMember
		{
			get
			{
             	// The API property is read twice, once for the null test and once to wrap. A fresh
             	// CIIsmSurfaceMember is built on each access, so two reads give different wrapper
             	// instances over the underlying member.
             	if (mIIsmSurfaceMemberModifier.SurfaceMember == null) return null;
				return new CIIsmSurfaceMember(mIIsmSurfaceMemberModifier.SurfaceMember);
			}
		}
		public global::WellaNor.INullableInt ModificationPriority
		{
			get
			{
				// Like Use, this hands back the constructor-built helper rather than a plain int
				// value.
				return mModificationPriority;
			}
		}
		/// <summary>
		/// Unique solver ID.
		/// </summary>
		public string Id
		{
			get
			{
				// The cast picks the base API interface that declares Id; ShortId, IsValid, Name
				// and IsSubObject below use the same pattern.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).Id;
			}
		}
		/// <summary>
		/// An abbreviated ID if possible, otherwise the full ID.
		/// </summary>
		public string ShortId
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).ShortId;
			}
		}
		/// <summary>
		/// True if the object has not been deleted.  An object in a "valid" state may still be deleted by solvers.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).IsValid;
			}
		}
		IIsmModel IIsmObject.Model
		{
			get
			{
             	// A null model is passed through as null instead of being wrapped; otherwise a new
             	// CIIsmModel is created per read.
             	if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).Model == null) return null;
				return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).Model);
			}
		}
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				// IsmType is an API enum value and is returned as is, with no wrapping.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).IsmType;
			}
		}
		public string Name
		{
			get
			{
				// Reads and writes of Name go straight to the API object, so a name set here is
				// visible through any other wrapper of the same object.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).Name;
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).Name = value;
			}
		}
		/// <summary>
		/// True if the object is a sub-object, e.g., a load.
		/// </summary>
		public bool IsSubObject
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).IsSubObject;
			}
		}
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
             	// The shadow object is wrapped as a plain CIIsmObject whatever its actual API
             	// type, so callers only see the IIsmObject members on it.
             	if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).ShadowObject == null) return null;
				return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).ShadowObject);
			}
		}
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
             	// The test is written the other way round from the neighbouring getters but gives
             	// the same result: a list wrapper when the API list exists, null otherwise.
             	if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).AssignedToSubStructures != null) return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).AssignedToSubStructures);
				return null;
			}
		}
		IIsmTrimmedSurface3D IIsmSurfaceMemberRegion.Location
		{
			get
			{
             	// The getter maps null to null. The setter calls value.GetInterface() directly, so
             	// assigning null throws a NullReferenceException before the API is reached.
             	if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).Location == null) return null;
				return new CIIsmTrimmedSurface3D(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).Location);
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).Location = value.GetInterface();
			}
		}
		/// <summary>
		/// Overridden if non-null.
		/// </summary>
		public INullableIsmPlacementSurface PlacementSurface
		{
			get
			{
				// Returns the placement-surface helper built in the constructor; the same instance
				// comes back on every read.
				return mPlacementSurface;
			}
		}
		/// <summary>
		/// Overridden if non-null.
		/// </summary>
		public INullableIsmSurfaceMemberBendingBehavior BendingBehavior
		{
			get
			{
				// Bending behavior is served by its own constructor-built helper, shared across
				// reads.
				return mBendingBehavior;
			}
		}
		/// <summary>
		/// Overridden if non-null.
		/// </summary>
		public global::WellaNor.INullableDouble Thickness
		{
			get
			{
				// Thickness and Offset each have their own helper, both wrapping the same API
				// object.
				return mThickness;
			}
		}
		/// <summary>
		/// Overridden if non-null.
		/// </summary>
		public global::WellaNor.INullableDouble Offset
		{
			get
			{
				return mOffset;
			}
		}
		IIsmPoint3D IIsmSurfaceMemberRegion.RAxisOrientation
		{
			get
			{
             	// Null maps to null on read. On write the point wrapper is unwrapped first, so a
             	// null value throws before the API call.
             	if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).RAxisOrientation == null) return null;
				return new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).RAxisOrientation);
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).RAxisOrientation = value.GetInterface();
			}
		}
		IIsmSurfaceMemberMaterial IIsmSurfaceMemberRegion.Material
		{
			get
			{
             	// Material follows the same pattern as Location: it is wrapped per read and
             	// unwrapped on write.
             	if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).Material == null) return null;
				return new CIIsmSurfaceMemberMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).Material);
			}
			set
			{
				((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).Material = value.GetInterface();
			}
		}
		/// <summary>
		/// True if the region is contained within a planar surface.  This property is not stored, but is continuously computed.
		/// </summary>
		public bool IsPlanar
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).IsPlanar;
			}
		}
		public bool HasSolidMaterial
		{
			get
			{
				// Forwarded unchanged from the region interface of the wrapped object.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).HasSolidMaterial;
			}
		}
		[global::System.Runtime.InteropServices.ComVisible(false)]
	    public Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier GetInterface() 
		{
			return mIIsmSurfaceMemberModifier;
		}
		bool IIsmSurfaceMemberModifier.CopyShadowId(global::System.Double tolerance)
		{
			// The tolerance is passed to the API unchanged, and its boolean result is returned as
			// is.
			return mIIsmSurfaceMemberModifier.CopyShadowId(tolerance);
		}
		bool IIsmSurfaceMemberModifier.CopyShadowIdByModificationPriority()
		{
			return mIIsmSurfaceMemberModifier.CopyShadowIdByModificationPriority();
		}
		bool IIsmSurfaceMemberModifier.SetPlacementSurfaceAndAdjustOffset(Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface placementSurface)
		{
			// The placement surface is already an API enum, so no unwrapping is needed before
			// forwarding.
			return mIIsmSurfaceMemberModifier.SetPlacementSurfaceAndAdjustOffset(placementSurface);
		}
		bool IIsmSurfaceMemberModifier.CopyShadowPlacementSurfaceAndAdjustOffset()
		{
			return mIIsmSurfaceMemberModifier.CopyShadowPlacementSurfaceAndAdjustOffset();
		}
		void IIsmSurfaceMemberModifier.ForceBoundaryToBeInSurfaceMemberSurface()
		{
			// A void pass-through; any change to the boundary happens inside the API object.
			mIIsmSurfaceMemberModifier.ForceBoundaryToBeInSurfaceMemberSurface();
		}
		void IIsmObject.RemoveFromModel()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).RemoveFromModel();
		}
		global::System.String IIsmObject.ErrorReportingTag(global::System.Boolean longTag)
		{
			// longTag is forwarded unchanged, and the API's tag string is returned directly.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).ErrorReportingTag(longTag);
		}
		bool IIsmObject.CopyShadowProperty(global::System.String propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).CopyShadowProperty(propertyName);
		}
		bool IIsmObject.CopyAllShadowProperties()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).CopyAllShadowProperties();
		}
		bool IIsmObject.SupportsCommand(global::System.String command)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).SupportsCommand(command);
		}
		object IIsmObject.Command(global::System.String command, global::WellaNor.Object_Array parameters)
		{
			// The parameter array wrapper is unwrapped before the call, so a null parameters
			// argument throws a NullReferenceException. The result is returned as a raw object
			// without wrapping.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).Command(command, parameters.GetInterface());
		}
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			// The comparison runs on the unwrapped API objects, so otherObject must be a wrapper
			// that can supply its API interface.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).EquivalentTo(otherObject.GetInterface());
		}
		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			// Same unwrapping as EquivalentTo; the API's difference text is returned directly.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).DifferencesFrom(otherObject.GetInterface());
		}
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(global::WellaNor.IEnumerable_string_ skipChecks)
		{
			// The skip list is unwrapped and cast to IEnumerable<string>; a returned object that
			// doesn't implement it would raise an InvalidCastException. The resulting error list
			// is wrapped without a null test.
			return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		}
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).AssignToSubStructure(subStructure.GetInterface());
		}
		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSurfaceMemberModifier).RemoveFromSubStructure(subStructure.GetInterface());
		}
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			// The property-holder members forward by property name, and values pass through as raw
			// objects in both directions with no wrapping.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).GetProperty(propertyName);
		}
		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			// The fallback value is handed to the API unchanged; choosing between it and the
			// stored value happens there.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).GetPropertyOrDefault(propertyName, defaultValue);
		}
		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).SetProperty(propertyName, value);
		}
		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			// IsPropertySupported and IsPropertyDefined both return the API's answer for the given
			// name without caching.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).IsPropertySupported(propertyName);
		}
		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).IsPropertyDefined(propertyName);
		}
		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).ClearProperty(propertyName);
		}
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// The result is kept in a local, so the API is queried once, unlike the property
			// getters that read twice. Null is passed through, and any other result gets a new
			// CIIsmPropertyInfo.
			var result = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).GetPropertyInfo(propertyName);
          	if (result == null) return null;
			return new CIIsmPropertyInfo(result);
		}
		global::WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// Each call wraps the API's string list in a new CIList_string_; DefinedProperties and
			// DefinedCustomProperties below do the same.
			return new global::WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).SupportedProperties());
		}
		global::WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new global::WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).DefinedProperties());
		}
		/// <summary>
		/// Gets a "clean" string which represents the property's value.  For example, for GEOMETRY the cleaned up string is sent back without requiring the caller to parse the geometric object.   Similarly, LENGTHs are returned with their units as set in the property manager.
		/// </summary>
		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			// The formatting of the value string is done by the API; this wrapper adds nothing.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).GetUserValueString(propertyName);
		}
		/// <summary>
		/// Accepts a string which contains the value for the user to set, and sets the property.  For example, for ANGLEs you can pass the angle in with units of degrees.
		/// </summary>
		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).SetUserValueString(propertyName, userValue);
		}
		/// <summary>
		/// Gets a custom property setting in text form.  Returns an empty string if the property has not been set.  Whether or not a setting null represents has been set can be discerned using IsPropertyDefined method.
		/// </summary>
		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			// Passed through directly, so the empty-string-when-unset behaviour described above
			// comes from the API object.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).GetCustomProperty(propertyName);
		}
		/// <summary>
		/// Sets the custom user text property called by the passed propertyName.  This can be a string which represents custom data, or custom math.
		/// </summary>
		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).SetCustomProperty(propertyName, value);
		}
		/// <summary>
		/// Resets the custom user text property specified to the same value that is the case by default when no value has ever been set for a particular object.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).ClearCustomProperty(propertyName);
		}
		/// <summary>
		/// Clears all the custom properties that have been set on this object.
		/// </summary>
		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).ClearAllCustomProperties();
		}
		/// <summary>
		/// Lists the names of all the custom properties which are defined.
		/// </summary>
		global::WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new global::WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).DefinedCustomProperties());
		}
  		/// <summary>
  		/// The keep list is unwrapped before forwarding, so a null list throws a
  		/// NullReferenceException here.
  		/// </summary>
  		void IIsmPropertyHolder.ClearCustomPropertiesExcept(global::WellaNor.IList_string_ propertiesToKeep)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmSurfaceMemberModifier).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}
		IIsmCurve3D IIsmSurfaceMemberRegion.GetPlanarBoundary()
		{
			// Same single-read pattern as GetPropertyInfo: null stays null, and anything else is
			// wrapped in a new CIIsmCurve3D.
			var result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).GetPlanarBoundary();
          	if (result == null) return null;
			return new CIIsmCurve3D(result);
		}
		void IIsmSurfaceMemberRegion.SetPlanarBoundary(IIsmCurve3D planarBoundary)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).SetPlanarBoundary(planarBoundary.GetInterface());
		}
		bool IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll()
		{
			// These two shadow-copy operations return the API's boolean result unchanged.
			return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).CopyShadowBoundaryPointOrderAndAdjustAll();
		}
		bool IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion)mIIsmSurfaceMemberModifier).CopyCompatibleShadowBendingBehavior();
		}
		/// <summary>
		/// Each explicit GetInterface returns the same wrapped reference, which the API type
		/// implements for every base interface, so no conversion or new object is involved.
		/// </summary>
		[global::System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() 
		{
			return mIIsmSurfaceMemberModifier;
		}
		[global::System.Runtime.InteropServices.ComVisible(false)]
	    Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() 
		{
			return mIIsmSurfaceMemberModifier;
		}
		[global::System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() 
		{
			return mIIsmSurfaceMemberModifier;
		}
		[global::System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion IIsmSurfaceMemberRegion.GetInterface()
		{
			return mIIsmSurfaceMemberModifier;
		}
		[global::System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
		{
			// Returns the wrapped API object typed as object, for callers that need the raw
			// instance without a typed interface.
			return mIIsmSurfaceMemberModifier;
		}		
	}
}
