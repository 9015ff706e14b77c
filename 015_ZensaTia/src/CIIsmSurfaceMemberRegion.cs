using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia {
using System;
using WellaNor;

// from class IIsmSurfaceMemberRegion
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmSurfaceMemberRegion : ITypeCast, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
        /// <summary>
        /// Holds the library region that every member forwards to, including the four
        /// nullable-value adapters.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion mIIsmSurfaceMemberRegion;
        /// <summary>
        /// The nullable adapters are created once in the constructor and handed out by reference.
        /// Repeated reads of PlacementSurface, BendingBehavior, Thickness and Offset return the
        /// same adapter instance.
        /// </summary>
        private CIIsmSurfaceMemberRegion_PlacementSurface mPlacementSurface;
        private CIIsmSurfaceMemberRegion_BendingBehavior mBendingBehavior;
        private CIIsmSurfaceMemberRegion_Thickness mThickness;
        private CIIsmSurfaceMemberRegion_Offset mOffset;
        public CIIsmSurfaceMemberRegion (Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion IIsmSurfaceMemberRegion)
        {
            mIIsmSurfaceMemberRegion = IIsmSurfaceMemberRegion;
            // Each adapter gets the raw library region, not this wrapper. The adapters read and
            // write the library object directly and see changes made through any other wrapper.
            mPlacementSurface = new CIIsmSurfaceMemberRegion_PlacementSurface(IIsmSurfaceMemberRegion);
            mBendingBehavior = new CIIsmSurfaceMemberRegion_BendingBehavior(IIsmSurfaceMemberRegion);
            mThickness = new CIIsmSurfaceMemberRegion_Thickness(IIsmSurfaceMemberRegion);
            mOffset = new CIIsmSurfaceMemberRegion_Offset(IIsmSurfaceMemberRegion);
        }
        IIsmTrimmedSurface3D IIsmSurfaceMemberRegion.Location
        {
          get
          {
              // Unlike the nullable adapters, the location is wrapped anew on every read. A null
              // location stays null.
              return mIIsmSurfaceMemberRegion.Location == null ? null : new CIIsmTrimmedSurface3D(mIIsmSurfaceMemberRegion.Location);
          }
          set
          {
            // The setter unwraps without a null check. Assigning null throws here.
            mIIsmSurfaceMemberRegion.Location = value.GetInterface();
          }
        }
        public INullableIsmPlacementSurface PlacementSurface
        {
          get
          {
            return mPlacementSurface;
          }
        }
        public INullableIsmSurfaceMemberBendingBehavior BendingBehavior
        {
          get
          {
            return mBendingBehavior;
          }
        }
        public INullableDouble Thickness
        {
          get
          {
            return mThickness;
          }
        }
        public INullableDouble Offset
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
              // The point is wrapped fresh on each read. Changes must be written back through the
              // setter to reach the library.
              return mIIsmSurfaceMemberRegion.RAxisOrientation == null ? null : new CIIsmPoint3D(mIIsmSurfaceMemberRegion.RAxisOrientation);
          }
          set
          {
            // The setter unwraps without a null check. A null orientation throws here.
            mIIsmSurfaceMemberRegion.RAxisOrientation = value.GetInterface();
          }
        }
        IIsmSurfaceMemberMaterial IIsmSurfaceMemberRegion.Material
        {
          get
          {
              // The material is wrapped fresh on each read. A null material stays null.
              return mIIsmSurfaceMemberRegion.Material == null ? null : new CIIsmSurfaceMemberMaterial(mIIsmSurfaceMemberRegion.Material);
          }
          set
          {
            // The setter unwraps without a null check. To leave a region without material, the
            // library must be used directly.
            mIIsmSurfaceMemberRegion.Material = value.GetInterface();
          }
        }
/// <summary>
/// Returns true if the region is planar.
/// </summary>
        public bool IsPlanar
        {
          get
          {
              return mIIsmSurfaceMemberRegion.IsPlanar;
          }
        }
/// <summary>
/// Indicates whether this region has a solid material.
/// </summary>
        public bool HasSolidMaterial
        {
          get
          {
              return mIIsmSurfaceMemberRegion.HasSolidMaterial;
          }
        }
         [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion GetInterface ()
        {
            return mIIsmSurfaceMemberRegion;
        }
        /// <summary>
        /// A null boundary from the library is returned as null.
        /// </summary>
        IIsmCurve3D IIsmSurfaceMemberRegion.GetPlanarBoundary()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D retValue = mIIsmSurfaceMemberRegion.GetPlanarBoundary();

            return retValue == null ? null : new CIIsmCurve3D(retValue);
        }
        void IIsmSurfaceMemberRegion.SetPlanarBoundary(IIsmCurve3D planarBoundary)
        {
            // The curve is unwrapped without a null check. A null argument throws before the
            // library call.
            mIIsmSurfaceMemberRegion.SetPlanarBoundary(planarBoundary.GetInterface());
        }
/// <summary>
/// Copies the point order of the boundary in the shadow region (if any) to directly agree with this region and then adjust the trim and z offset.
/// </summary>
        bool IIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll()
        {
            // The bool result comes straight from the library. Its meaning, including the case
            // with no shadow region, is defined there.
            return mIIsmSurfaceMemberRegion.CopyShadowBoundaryPointOrderAndAdjustAll();
        }
/// <summary>
/// Copies the Bending Behavior from the Shadow Object if it is "compatible" with this Region's behavior.
/// </summary>
        bool IIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior()
        {
            return mIIsmSurfaceMemberRegion.CopyCompatibleShadowBendingBehavior();
        }
/// <summary>
/// Returns the value of the specified property as an object.
/// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmSurfaceMemberRegion.GetProperty(propertyName);
        }
/// <summary>
/// Returns the value of the specified property as an object or a default value if the property doesn't contain a value or it isn't supported.
/// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmSurfaceMemberRegion.GetPropertyOrDefault(propertyName, defaultValue);
        }
/// <summary>
/// Sets the value of the specified property from an object.
/// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmSurfaceMemberRegion.SetProperty(propertyName, value);
        }
/// <summary>
/// Indicates whether this object supports the specified ISM property.
/// </summary>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmSurfaceMemberRegion.IsPropertySupported(propertyName);
        }
/// <summary>
/// Indicates whether this object has a defined (or assigned) value for the specified property.
/// </summary>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmSurfaceMemberRegion.IsPropertyDefined(propertyName);
        }
/// <summary>
/// Clears the value of the specified property, thus restoring it to an undefined (or unassigned) state. Do nothing if the property doesn't have a value already or isn't supported.
/// </summary>
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmSurfaceMemberRegion.ClearProperty(propertyName);
        }
/// <summary>
/// Returns an IIsmPropertyInfo instance that provides information about the given instance property. Returns null if the property isn't supported. 
/// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo retValue = mIIsmSurfaceMemberRegion.GetPropertyInfo(propertyName);

            // A null property info means the property is unsupported, so null is passed through
            // instead of wrapped.
            return retValue == null ? null : new CIIsmPropertyInfo(retValue);
        }
/// <summary>
/// Returns a list of supported property names.
/// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // The list wrapper is always created, even if the library returns null.
            return new CIList_string_(mIIsmSurfaceMemberRegion.SupportedProperties());
        }
/// <summary>
/// Returns a list of property names that have a value different from "undefined"
/// </summary>
        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(mIIsmSurfaceMemberRegion.DefinedProperties());
        }
/// <summary>
/// Returns the user value string of the specified property.
/// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmSurfaceMemberRegion.GetUserValueString(propertyName);
        }
/// <summary>
/// Sets the user value string of the specified property.
/// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmSurfaceMemberRegion.SetUserValueString(propertyName, userValue);
        }
/// <summary>
/// Returns the value of the custom property with the given name.
/// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmSurfaceMemberRegion.GetCustomProperty(propertyName);
        }
/// <summary>
/// Sets the value of the custom property with the given name.
/// </summary>
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmSurfaceMemberRegion.SetCustomProperty(propertyName, value);
        }
/// <summary>
/// Clears the value of the custom property with the given name.
/// </summary>
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmSurfaceMemberRegion.ClearCustomProperty(propertyName);
        }
/// <summary>
/// Clears all custom properties.
/// </summary>
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmSurfaceMemberRegion.ClearAllCustomProperties();
        }
/// <summary>
/// Returns all custom properties that have a defined value.
/// </summary>
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(mIIsmSurfaceMemberRegion.DefinedCustomProperties());
        }
/// <summary>
/// Clears all custom properties but the ones in the given list. Custom properties in the given list that don't exist will be created but won't have a defined value.
/// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The keep-list is unwrapped without a null check. A null argument throws here.
            mIIsmSurfaceMemberRegion.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
         /// <summary>
         /// This region wrapper does not implement IIsmObject, so the property-holder view is the
         /// only unwrapping interface it offers besides the public GetInterface.
         /// </summary>
         [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmSurfaceMemberRegion;
        }
         [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmSurfaceMemberRegion;
        }
    }
}
