using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia {
using WellaNor;

// from class IIsmSurfaceMemberOpening
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmSurfaceMemberOpening : ITypeCast, IIsmSurfaceMemberOpening, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Holds the library object this wrapper forwards every call to. Every GetInterface
        /// overload and GetOriginalObject hand back this same reference.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening mIIsmSurfaceMemberOpening;
        /// <summary>
        /// The constructor does not check its argument. Callers in this file only build wrappers
        /// after testing the library value for null, and other callers are expected to do the same.
        /// </summary>
        public CIIsmSurfaceMemberOpening (Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening IIsmSurfaceMemberOpening)
        {
            mIIsmSurfaceMemberOpening = IIsmSurfaceMemberOpening;
        }
        /// <summary>
        /// A new wrapper is built on every read, so two reads return different wrapper instances
        /// around the same surface member. Compare them through GetInterface, not by reference.
        /// </summary>
        IIsmSurfaceMember IIsmSurfaceMemberOpening.SurfaceMember
        {
            get
            {
                // The library property is read twice, once for the null test and once for the
                // wrapper. If it changed between the two reads, the wrapper could hold a different
                // value than the one tested.
                return mIIsmSurfaceMemberOpening.SurfaceMember == null ? null : new CIIsmSurfaceMember(mIIsmSurfaceMemberOpening.SurfaceMember);
            }
        }
        IIsmTrimmedSurface3D IIsmSurfaceMemberOpening.Location
        {
            get
            {
                // A null location from the library stays null here instead of becoming an empty
                // wrapper.
                return mIIsmSurfaceMemberOpening.Location == null ? null : new CIIsmTrimmedSurface3D(mIIsmSurfaceMemberOpening.Location);
            }

            set
            {
                    // The setter unwraps the value and never checks it for null. Assigning null
                    // throws a NullReferenceException in this wrapper before the library is
                    // reached.
                    mIIsmSurfaceMemberOpening.Location = value.GetInterface();
            }
        }
/// <summary>
/// Returns the unique ID of the object.
/// </summary>
        public string Id
        {
          get
          {
              return mIIsmSurfaceMemberOpening.Id;
          }
        }
/// <summary>
/// Returns the short ID of the object.
/// </summary>
        public string ShortId
        {
          get
          {
              return mIIsmSurfaceMemberOpening.ShortId;
          }
        }
/// <summary>
/// Indicates whether or not the object is in a valid state. Note that the Ids of invalid objects return as empty.
/// </summary>
        public bool IsValid
        {
          get
          {
              return mIIsmSurfaceMemberOpening.IsValid;
          }
        }
        IIsmModel IIsmObject.Model
        {
          get
          {
              // The owning model is wrapped fresh on every read. A null model is passed through as
              // null.
              return mIIsmSurfaceMemberOpening.Model == null ? null : new CIIsmModel(mIIsmSurfaceMemberOpening.Model);
          }
        }
        IsmObjectType IIsmObject.IsmType
        {
          get
          {
              return mIIsmSurfaceMemberOpening.IsmType;
          }
        }
        public string Name
        {
          get
          {
              return mIIsmSurfaceMemberOpening.Name;
          }

          set
          {
            mIIsmSurfaceMemberOpening.Name = value;
          }
        }
        public bool IsSubObject
        {
          get
          {
              return mIIsmSurfaceMemberOpening.IsSubObject;
          }
        }
/// <summary>
/// Returns the ISM shadow object, if any, of this object.
/// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
          get
          {
              // The shadow object is wrapped as the generic CIIsmObject rather than an opening
              // wrapper. Callers must cast through the ITypeCast route to reach opening-specific
              // members.
              return mIIsmSurfaceMemberOpening.ShadowObject == null ? null : new CIIsmObject(mIIsmSurfaceMemberOpening.ShadowObject);
          }
        }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
          get
          {
              // A null sub-structure list is returned as null, not as an empty list. Callers must
              // test for null before iterating.
              return mIIsmSurfaceMemberOpening.AssignedToSubStructures != null ? new CIList_IIsmSubStructure_(mIIsmSurfaceMemberOpening.AssignedToSubStructures) : null;
          }
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening GetInterface ()
        {
            return mIIsmSurfaceMemberOpening;
        }
        /// <summary>
        /// The tolerance is passed unchanged to the library. Its units and valid range are set by
        /// the library.
        /// </summary>
        bool IIsmSurfaceMemberOpening.CopyShadowId(double tolerance)
        {
            return mIIsmSurfaceMemberOpening.CopyShadowId(tolerance);
        }
       bool IIsmSurfaceMemberOpening.CopyShadowBoundaryPointOrder()
       {
            return mIIsmSurfaceMemberOpening.CopyShadowBoundaryPointOrder();
       }
       /// <summary>
       /// The boundary curve is wrapped only when the library returns one. A null curve means null
       /// is returned.
       /// </summary>
       IIsmCurve3D IIsmSurfaceMemberOpening.GetPlanarBoundary()
       {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve3D retValue = mIIsmSurfaceMemberOpening.GetPlanarBoundary();

            return retValue == null ? null : new CIIsmCurve3D(retValue);
        }
       void IIsmSurfaceMemberOpening.SetPlanarBoundary(IIsmCurve3D planarBoundary)
       {
            // The argument is unwrapped without a null check. A null curve throws before the
            // library call.
            mIIsmSurfaceMemberOpening.SetPlanarBoundary(planarBoundary.GetInterface());
        }
       /// <summary>
       /// This only forwards the call. Any change it makes to the boundary is done inside the
       /// library object.
       /// </summary>
       void IIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface()
       {
            mIIsmSurfaceMemberOpening.ForceBoundaryToBeInSurfaceMemberSurface();
        }
/// <summary>
/// Removes this object from the ISM model.
/// </summary>
         void IIsmObject.RemoveFromModel()
        {
            mIIsmSurfaceMemberOpening.RemoveFromModel();
        }
/// <summary>
/// Returns an appropriate human-readable tag to be used when an error is reported with an ISM object. The <paramref name="longTag"/> selects the extent of the tag.
/// </summary>
/// <param name="longTag"> A boolean value that specifies whether the tag is to be long or short.</param>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmSurfaceMemberOpening.ErrorReportingTag(longTag);
        }
/// <summary>
/// Copies the specified property from the shadow object to this one.
/// </summary>
/// <param name="propertyName"> The name of the property to copy.</param>
/// <returns>
/// Returns <span style="color:olive"> <c>true</c> </span> if the given property has been copied, or <span style="color:olive"> <c>false</c> </span> if the copy failed (because the property values are not compatible or there's no shadow object).
/// </returns>
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmSurfaceMemberOpening.CopyShadowProperty(propertyName);
        }
/// <summary>
/// Copies all properties from the shadow object to the current one (unsupported properties are ignored).
/// </summary>
/// <returns>
/// Returns <span style="color:olive"> <c>true</c> </span> if ALL supported properties have been copied, <span style="color:olive"> <c>false</c> </span> if any of them have failed (because the property values are not compatible or there's no shadow object).
/// </returns>
        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmSurfaceMemberOpening.CopyAllShadowProperties();
        }
/// <summary>
/// Indicates whether this object supports the specified command.
/// </summary>
/// <param name="command"> The command name.</param>
/// <returns>
/// Returns <span style="color:olive"> <c>true</c> </span> if the given command is supported, <span style="color:olive"> <c>false</c> </span> if it is not.
/// </returns>
        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmSurfaceMemberOpening.SupportsCommand(command);
        }
/// <summary>
/// Executes a command on the the ISM object.
/// </summary>
/// <param name="command"> The name of the command.</param>
/// <param name="parameters"> An optional array of arguments. For specific commands, check the specific commands' documentation.</param>
/// <returns>
/// Generic object that specific commands may return. For specific commands, check the specific commands' documentation.
/// </returns>
        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // The parameters wrapper is unwrapped without a null check. Passing null instead of an
            // empty Object_Array throws in this wrapper.
            return mIIsmSurfaceMemberOpening.Command(command, parameters.GetInterface());
        }
/// <summary>
/// Indicates whether or not this object is structurally equivalent to <paramref name="otherObject"/>. It compare IDs and properties.
/// </summary>
/// <param name="otherObject"> The object to compare to.</param>
/// <returns>
/// Returns <span style="color:olive"> <c>true</c> </span> if this object is equivalent to <paramref name="otherObject"/>, or <span style="color:olive"> <c>false</c> </span> if it is not.
/// </returns>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The other object is unwrapped through its IIsmObject.GetInterface, so any IIsmObject
            // wrapper can be compared. A null argument throws here.
            return mIIsmSurfaceMemberOpening.EquivalentTo(otherObject.GetInterface());
        }
/// <summary>
/// Indicates where the current object and otherObject are structurally different. It compares IDs and properties.
/// </summary>
/// <param name="otherObject"> The object to compare to.</param>
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            // Same unwrapping as EquivalentTo. A null argument throws here rather than being
            // treated as "no object".
            return mIIsmSurfaceMemberOpening.DifferencesFrom(otherObject.GetInterface());
        }
/// <summary>
/// Returns a list of standards errors detected. See IIsmStandardsChecker documentation for how to skip Standards Checks.
/// </summary>
/// <param name="skipChecks"> List of checks to skip. If null, all checks will be performed. If not null, checks included in this list will not performed, thus shortening the execution time and excluding errors in this run. </param>
/// <returns>
/// A list of standards check errors, if any. If no standards check errors are found, returns an empty list.
/// </returns>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(mIIsmSurfaceMemberOpening.StandardsCheck(skipChecks == null ? null : skipChecks.GetInterface()));
        }
/// <summary>
/// Assigns this object to a sub-structure.
/// </summary>
/// <param name="subStructure"> The sub-structure to assign the object to.</param>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            // The sub-structure is unwrapped without a null check. A null argument throws here.
            mIIsmSurfaceMemberOpening.AssignToSubStructure(subStructure.GetInterface());
        }
/// <summary>
/// Removes the object from a sub-structure. If the object was not assigned, the method does nothing.
/// </summary>
/// <param name="subStructure"> The sub-structure to remove the assignment for. It does nothing if the object isn't assigned.</param>
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            // Same rule as AssignToSubStructure: a null argument throws before the library's "does
            // nothing if not assigned" behaviour applies.
            mIIsmSurfaceMemberOpening.RemoveFromSubStructure(subStructure.GetInterface());
        }
/// <summary>
/// Returns the value of the specified property as an object.
/// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmSurfaceMemberOpening.GetProperty(propertyName);
        }
/// <summary>
/// Returns the value of the specified property as an object or a default value if the property doesn't contain a value or it isn't supported.
/// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmSurfaceMemberOpening.GetPropertyOrDefault(propertyName, defaultValue);
        }
/// <summary>
/// Sets the value of the specified property from an object.
/// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmSurfaceMemberOpening.SetProperty(propertyName, value);
        }
/// <summary>
/// Indicates whether this object supports the specified ISM property.
/// </summary>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmSurfaceMemberOpening.IsPropertySupported(propertyName);
        }
/// <summary>
/// Indicates whether this object has a defined (or assigned) value for the specified property.
/// </summary>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmSurfaceMemberOpening.IsPropertyDefined(propertyName);
        }
/// <summary>
/// Clears the value of the specified property, thus restoring it to an undefined (or unassigned) state. Do nothing if the property doesn't have a value already or isn't supported.
/// </summary>
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmSurfaceMemberOpening.ClearProperty(propertyName);
        }
/// <summary>
/// Returns an IIsmPropertyInfo instance that provides information about the given instance property. Returns null if the property isn't supported. 
/// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo retValue = mIIsmSurfaceMemberOpening.GetPropertyInfo(propertyName);

            // Only this property-holder method tests the library result for null, which keeps the
            // documented "null if unsupported" behaviour.
            return retValue == null ? null : new CIIsmPropertyInfo(retValue);
        }
/// <summary>
/// Returns a list of supported property names.
/// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // The wrapper is always built, even if the library returns null. Callers only see the
            // null when they use the list.
            return new CIList_string_(mIIsmSurfaceMemberOpening.SupportedProperties());
        }
/// <summary>
/// Returns a list of property names that have a value different from "undefined"
/// </summary>
        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(mIIsmSurfaceMemberOpening.DefinedProperties());
        }
/// <summary>
/// Returns the user value string of the specified property.
/// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmSurfaceMemberOpening.GetUserValueString(propertyName);
        }
/// <summary>
/// Sets the user value string of the specified property.
/// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmSurfaceMemberOpening.SetUserValueString(propertyName, userValue);
        }
/// <summary>
/// Returns the value of the custom property with the given name.
/// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmSurfaceMemberOpening.GetCustomProperty(propertyName);
        }
/// <summary>
/// Sets the value of the custom property with the given name.
/// </summary>
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmSurfaceMemberOpening.SetCustomProperty(propertyName, value);
        }
/// <summary>
/// Clears the value of the custom property with the given name.
/// </summary>
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmSurfaceMemberOpening.ClearCustomProperty(propertyName);
        }
/// <summary>
/// Clears all custom properties.
/// </summary>
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmSurfaceMemberOpening.ClearAllCustomProperties();
        }
/// <summary>
/// Returns all custom properties that have a defined value.
/// </summary>
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(mIIsmSurfaceMemberOpening.DefinedCustomProperties());
        }
/// <summary>
/// Clears all custom properties but the ones in the given list. Custom properties in the given list that don't exist will be created but won't have a defined value.
/// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The keep-list is unwrapped without a null check. To clear every custom property,
            // call ClearAllCustomProperties rather than passing null.
            mIIsmSurfaceMemberOpening.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
         /// <summary>
         /// The three explicit GetInterface overloads all return the same object. This works
         /// because the library opening type implements each of these interfaces.
         /// </summary>
         [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            return mIIsmSurfaceMemberOpening;
        }
         [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmSurfaceMemberOpening;
        }
         [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmSurfaceMemberOpening;
        }
         [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmSurfaceMemberOpening;
        }
    }
}
