using System;
using System.Collections;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// A com wrapper for IIsmParametricSteelJoist
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmParametricSteelJoist : ITypeCast, IIsmParametricSteelJoist
    {
        /// <summary>
        /// Every member forwards to this reference; the constructor stores it without a null check,
        /// so a null argument only fails on the first forwarded call.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist mIIsmParametricSteelJoist;
        private CIIsmParametricSteelJoist_Bearing mBearing;
        private CIIsmParametricSteelJoist_JoistKind mJoistKind;

        /// <summary>
        /// Constructor to wrap an existing interface
        /// </summary>
        public CIIsmParametricSteelJoist(Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist IIsmParametricSteelJoist)
        {
            mIIsmParametricSteelJoist = IIsmParametricSteelJoist;
            // The nullable Bearing and JoistKind wrappers are built once here over the same
            // underlying joist and returned by their properties on every read, so they reflect
            // later changes to the joist rather than a snapshot taken at construction.
            mBearing = new CIIsmParametricSteelJoist_Bearing(IIsmParametricSteelJoist);
            mJoistKind = new CIIsmParametricSteelJoist_JoistKind(IIsmParametricSteelJoist);
        }

        /// <summary>
        /// Nullable SteelJoistBearing property
        /// </summary>
        public INullableIsmSteelJoistBearing Bearing { get { return mBearing; } }
        /// <summary>
        /// Nullable SteelJoistKind property
        /// </summary>
        public INullableIsmSteelJoistKind JoistKind { get { return mJoistKind; } }
        /// <summary>
        /// IIsmCurveMemberList
        /// </summary>
        IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
        {
            // The underlying property is read twice, once for the null test and once to wrap, so a
            // null list stays null for COM callers instead of becoming an empty wrapper.
            get { return mIIsmParametricSteelJoist.UsedByCurveMembers == null ? null : new CIList_IIsmCurveMember_(mIIsmParametricSteelJoist.UsedByCurveMembers); } 
        }
        /// <summary>
        /// Whether or not the Section includes its material
        /// </summary>
		public bool IncludesMaterial
		{
			get {  return mIIsmParametricSteelJoist.IncludesMaterial; }
		}
        /// <summary>
        /// Returns the persistent, unique, alphanumeric indentifier for this model object
        /// </summary>
        public string Id { get {  return mIIsmParametricSteelJoist.Id; } }
        /// <summary>
        /// Returns the short, unique, alphanumeric indentifier for a model object that has been...
        /// </summary>
        public string ShortId { get {  return mIIsmParametricSteelJoist.ShortId; } }
        /// <summary>
        /// Returns whether or not the underlying database object is currently valid - objects ...
        /// </summary>
        public bool IsValid { get {  return mIIsmParametricSteelJoist.IsValid; } }
        /// <summary>
        /// The IIsmModel to which this IIsmObject is a part of
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            // A new CIIsmModel is created on each read, so two reads give different wrapper
            // instances even when they wrap the same model.
            get { return mIIsmParametricSteelJoist.Model == null ? null : new CIIsmModel(mIIsmParametricSteelJoist.Model); } 
        }
        /// <summary>
        /// Get the type of object this is
        /// </summary>
        IsmObjectType IIsmObject.IsmType { get {  return mIIsmParametricSteelJoist.IsmType; } }
        /// <summary>
        /// Gets and sets the user-assigned name of this object
        /// </summary>
        public string Name
        {
            get {  return mIIsmParametricSteelJoist.Name; }
            set {  mIIsmParametricSteelJoist.Name = value; } 
        }
        /// <summary>
        /// Tests if this object is a subobject of another one.
        /// </summary>
        /// <remarks>
        /// By default this is only true for objects that are part of an IIsmCommonShadow.
        /// </remarks>
        public bool IsSubObject { get {  return mIIsmParametricSteelJoist.IsSubObject; } }
        /// <summary>
        /// This object's shadow object.
        /// </summary>
        /// <remarks>
        /// For example, an IIsmTubularSection will have an IIsmLinearSection as a shadow.
        /// Often, shadow objects describe alternate views of one another - different ways
        /// of looking at the "same" object.  But in fact, they really are different objects 
        /// of effectively the same type. In other words "shadow objects" are an alternative 
        /// mechanism for type-relation besides inheritance. You use it when two objects of 
        /// different types are very similar to each other and you'd like to be able to easily 
        /// go from one object to the other.  
        /// </remarks>
        IIsmObject IIsmObject.ShadowObject
        {
            // The shadow is wrapped as a plain CIIsmObject, so callers see only the IIsmObject
            // members of it, whatever its concrete type.
            get { return mIIsmParametricSteelJoist.ShadowObject == null ? null : new CIIsmObject(mIIsmParametricSteelJoist.ShadowObject); } 
        }
        /// <summary>
        /// Returns any sub structures to which this object is assigned
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get { return mIIsmParametricSteelJoist.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(mIIsmParametricSteelJoist.AssignedToSubStructures); } 
        }

        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist GetInterface() { return mIIsmParametricSteelJoist; }
        /// <summary>
        /// Gets the parallel chord profile of the joist, and properties useful for the load tables.  Returns false if this joist does not have a parallel chord profile.  The units of 'depth' are 'length'.
        /// </summary>
        bool IIsmParametricSteelJoist.GetParallelChord(out double depth, out IsmSteelJoistBearing bearing)
        {
            // The out value is received into the underlying API enum and then assigned to the
            // COM-side out parameter, because the two enum types are distinct.
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing _bearing;
            // Depth and bearing are assigned whatever the underlying call produces, even when it
            // returns false, so callers should check the result before using them.
            bool result = mIIsmParametricSteelJoist.GetParallelChord(out depth, out _bearing);
            bearing = _bearing;
            return result;
        }
        
        /// <summary>
        /// Gets the SJI girder parallel chord profile of the joist, and properties useful for the load tables.  Returns false if this joist does not have a parallel chord girder profile.  The units of 'depth' are 'length'.
        /// </summary>
        bool IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing)
        {
            // Both enums come back through locals of the underlying API type and are then assigned
            // to the COM-side enum parameters; depth, spaces and pointLoad pass straight through
            // because they are primitive types.
            Bentley.Structural.Ism.Api_5_0.IsmLimitState _loadKind;
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing _bearing;
            bool result = mIIsmParametricSteelJoist.GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out _loadKind, out _bearing);
            loadKind = _loadKind;
            bearing = _bearing;
            return result;
        }
        
        /// <summary>
        /// Gets the profile of the joist.
        /// </summary>
        bool IIsmSteelJoist.GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList_IIsmLineSegment2D_ web)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D topChordinterface;
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D bottomChordinterface;
            System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> webinterface;
            // The result flag is not used to guard the wrapping below.
            bool result = mIIsmParametricSteelJoist.GetProfile(spanLength, out topChordinterface, out bottomChordinterface, out webinterface);
            // Unlike the property getters, the out curves and web list are wrapped with no null
            // test, so a null from the underlying call reaches the caller as a wrapper around null
            // rather than as null.
            topChord = new CIIsmCurve2D(topChordinterface);
            bottomChord = new CIIsmCurve2D(bottomChordinterface);
            web = new CIList_IIsmLineSegment2D_(webinterface);
            return result;
        }
        
        /// <summary>
        /// Removes this object from its underlying model.
        /// </summary>
        /// <remarks>
        /// This will remove shadow objects as well, as well as severing all existing links to this object.
        /// </remarks>
        void IIsmObject.RemoveFromModel()
        {
            mIIsmParametricSteelJoist.RemoveFromModel();
        }
        
        /// <summary>
        /// Returns an error reporting tag including this object's name and id
        /// </summary>
        /// <remarks>
        /// Used in the implementation of ToString(), presented here for convenience
        /// </remarks>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmParametricSteelJoist.ErrorReportingTag(longTag);
        }
        
        /// <summary>
        /// Copies the specified property from the attributes of a shadow object
        /// </summary>
        /// <remarks>
        /// If the property cannot be found, false is returned with no change to the object
        /// </remarks>
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmParametricSteelJoist.CopyShadowProperty(propertyName);
        }
        
        /// <summary>
        /// Copies all properties possible from a shadow object
        /// </summary>
        /// <remarks>
        /// Properties that cannot be copied are ignored.  Returns false if no object properties were copied.
        /// </remarks>
        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmParametricSteelJoist.CopyAllShadowProperties();
        }
        
        /// <summary>
        /// Tests whether or not a custom behaviour is supported by this object
        /// </summary>
        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmParametricSteelJoist.SupportsCommand(command);
        }
        
        /// <summary>
        /// Invoke a custom behaviour supported by this object
        /// </summary>
        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // parameters is dereferenced through GetInterface, so a null argument throws here
            // rather than reaching the model.
            return mIIsmParametricSteelJoist.Command(command, parameters.GetInterface());
        }
        
        /// <summary>
        /// Tests if the other object is equivalent
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // otherObject is unwrapped to its underlying interface before comparison; a null
            // argument throws before the model is called.
            return mIIsmParametricSteelJoist.EquivalentTo(otherObject.GetInterface());
        }
        
        /// <summary>
        /// Returns a string representation of the differences between this object and the other
        /// </summary>
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmParametricSteelJoist.DifferencesFrom(otherObject.GetInterface());
        }
        /// <summary>
        /// Perform a standards check and return a list of errors found
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            // The skip list is unwrapped and cast to a generic string sequence because the
            // underlying API takes IEnumerable<string>; the returned list is wrapped without a
            // null test.
            return new CIList_IIsmStandardsError_(mIIsmParametricSteelJoist.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
        }
        
        /// <summary>
        /// Assigns this object to a substructure
        /// </summary>
        /// <remarks>
        /// This allows the object to be removed with a substructure
        /// </remarks>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            // The substructure is unwrapped through GetInterface, so a null argument throws here.
            mIIsmParametricSteelJoist.AssignToSubStructure(subStructure.GetInterface());
        }
        
        /// <summary>
        /// Removes an object from a substructure it is assigned to, or does nothing if not assigned.
        /// </summary>
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmParametricSteelJoist.RemoveFromSubStructure(subStructure.GetInterface());
        }
        
        /// <summary>
        /// Gets a user defined property by name
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmParametricSteelJoist.GetProperty(propertyName);
        }
        
        /// <summary>
        /// Gets a user defined property by name
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmParametricSteelJoist.GetPropertyOrDefault(propertyName, defaultValue);
        }
        
        /// <summary>
        /// Converts an external object into an acceptable property value and sets the property
        /// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmParametricSteelJoist.SetProperty(propertyName, value);
        }
        
        /// <summary>
        /// Tests whether or not a property is supported by the IIsmPropertyHolder
        /// </summary>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmParametricSteelJoist.IsPropertySupported(propertyName);
        }
        
        /// <summary>
        /// Tests wether or not a supported property is defined for this property holder
        /// </summary>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmParametricSteelJoist.IsPropertyDefined(propertyName);
        }
        
        /// <summary>
        /// Causes the specified supported property to be "cleared" - any value assigned to the property will be removed and IsPropertyDefined for this property will no longer return true
        /// </summary>
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmParametricSteelJoist.ClearProperty(propertyName);
        }
        
        /// <summary>
        /// Returns information about a supported property
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmParametricSteelJoist.GetPropertyInfo(propertyName);
            // A null result from the model is passed on as null rather than wrapped.
            return result == null ? null : new CIIsmPropertyInfo(result);
        }
        
        /// <summary>
        /// Returns a list of the names of all properties supported by this property holder
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // The returned name list is wrapped with no null test, unlike the property getters
            // above.
            return new CIList_string_(mIIsmParametricSteelJoist.SupportedProperties());
        }
        
        /// <summary>
        /// Returns a list of the properties defined by this object
        /// </summary>
        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(mIIsmParametricSteelJoist.DefinedProperties());
        }
        
        /// <summary>
        /// Gets the specified property from an IIsmUserNumericProperty object. Note that this will not work for other IIsmPropertyHolder types.
        /// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmParametricSteelJoist.GetUserValueString(propertyName);
        }
        
        /// <summary>
        /// Sets the specified property on an IIsmUserNumericProperty object using a string containing the user value. Note that this will not work for other IIsmPropertyHolder types.
        /// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmParametricSteelJoist.SetUserValueString(propertyName, userValue);
        }
        
        /// <summary>
        /// Gets the specified custom property, or returns an empty string
        /// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmParametricSteelJoist.GetCustomProperty(propertyName);
        }
        
        /// <summary>
        /// Sets the specified custom property
        /// </summary>
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmParametricSteelJoist.SetCustomProperty(propertyName, value);
        }
        
        /// <summary>
        /// Clears the specified custom property
        /// </summary>
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmParametricSteelJoist.ClearCustomProperty(propertyName);
        }
        
        /// <summary>
        /// Clears all custom properties
        /// </summary>
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmParametricSteelJoist.ClearAllCustomProperties();
        }
        
        /// <summary>
        /// Returns a list of all defined custom properties
        /// </summary>
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(mIIsmParametricSteelJoist.DefinedCustomProperties());
        }
        
        /// <summary>
        /// Clear all custom properties except those specified by name in the list
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            // The keep list is unwrapped, so a null argument throws before anything is cleared.
            mIIsmParametricSteelJoist.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        

        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist IIsmSteelJoist.GetInterface() { return mIIsmParametricSteelJoist; }
        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface() { return mIIsmParametricSteelJoist; }
        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() { return mIIsmParametricSteelJoist; }
        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() { return mIIsmParametricSteelJoist; }

        /// <summary>
        /// Get the wrapped object
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() { return mIIsmParametricSteelJoist; }
    }
}
