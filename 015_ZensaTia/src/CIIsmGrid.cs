/*
 * Wraps a grid object from the Bentley ISM API behind the ZensaTia interfaces IIsmGrid, IIsmObject
 * and IIsmPropertyHolder. Every member forwards to the one held field, mIIsmGrid. Bools, strings
 * and enum values pass straight through. Object-typed results are wrapped in new C-prefixed
 * wrappers on each read, and object-typed arguments are unwrapped with GetInterface before the
 * call. The class keeps no state beyond that reference, so wrappers built over the same grid see
 * the same data. Most members are explicit interface implementations, reachable only through a
 * reference of the matching interface type.
 */
namespace ZensaTia {
    // The following line defines the class for COM interop.
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmGrid : ITypeCast, IIsmGrid, IIsmObject, IIsmPropertyHolder {
        // The whole purpose of this wrapper class is to preserve Enums since the above TLB2NI generates
        // Interfaces that has only Enums converted to integers.  Sense Enums can not implement interfaces
        // we needed to create wrappers to preserve the Enums for methods and properties.  These wrappers also
        // wrap the parameters when called (for complex object type parameters only .. simple types do not get
        // wrapped.  This wrapping enables us to perform wrapping on the other side (Net to COM) which drastically
        // increasing the efficiency of the data marshaling.
        private Bentley.Structural.Ism.Api_5_0.IIsmGrid mIIsmGrid;
        // Constructor required to create a wrapper for a C# class instance.
        public CIIsmGrid(Bentley.Structural.Ism.Api_5_0.IIsmGrid IIsmGrid) {
            // The reference is stored as given, with no check. Every later member dereferences it,
            // so a null here only shows up when a member is first used.
            mIIsmGrid = IIsmGrid;
        }
        //
        // Member
        //  GridLines
        // 
        IList_IIsmGridLine_ IIsmGrid.GridLines {
            get {
                // The test keeps a missing list from being wrapped, so callers get null rather
                // than a wrapper around null. The API property is read twice, once for the test
                // and once for the wrap.
                if ((mIIsmGrid.GridLines != null)) {
                    // A new wrapper is built on every read, so two reads give two distinct wrapper
                    // objects over the same underlying list.
                    return (new CIList_IIsmGridLine_(mIIsmGrid.GridLines));
                }
                else {
                    return null;
                }
            }
        }
        //
        // Member
        //  IsPlanGrid
        // 
        public bool IsPlanGrid {
            get {
                // A simple type, so the value is returned as is with no wrapper.
                return mIIsmGrid.IsPlanGrid;
            }
        }
        //
        // Member
        //  Origin
        // 
        IIsmPoint3D IIsmGrid.Origin {
            get {
                // Same null-to-null rule as GridLines, written with the test the other way round.
                if ((mIIsmGrid.Origin == null)) {
                    return null;
                }
                else {
                    // Each read wraps the point afresh. Holding on to the returned wrapper does
                    // not cache anything in this class.
                    return (new CIIsmPoint3D(mIIsmGrid.Origin));
                }
            }
            set {
                // The setter hands the API its own point type, taken from the wrapper through
                // GetInterface, not the wrapper itself.
                mIIsmGrid.Origin = value.GetInterface();
            }
        }
        //
        // Member
        //  RAxis
        // 
        IIsmPoint3D IIsmGrid.RAxis {
            // Read-only through this interface. The R and S axes are written together through
            // SetRAxisSAxis further down.
            get {
                if ((mIIsmGrid.RAxis == null)) {
                    return null;
                }
                else {
                    return (new CIIsmPoint3D(mIIsmGrid.RAxis));
                }
            }
        }
        //
        // Member
        //  SAxis
        // 
        IIsmPoint3D IIsmGrid.SAxis {
            get {
                if ((mIIsmGrid.SAxis == null)) {
                    return null;
                }
                else {
                    return (new CIIsmPoint3D(mIIsmGrid.SAxis));
                }
            }
        }
        //
        // Member
        //  TAxis
        // 
        IIsmPoint3D IIsmGrid.TAxis {
            get {
                // Unlike RAxis and SAxis, no method in this class writes TAxis. It can only be
                // read here.
                if ((mIIsmGrid.TAxis == null)) {
                    return null;
                }
                else {
                    return (new CIIsmPoint3D(mIIsmGrid.TAxis));
                }
            }
        }
        //
        // Member
        //  UsedByStories
        // 
        IList_IIsmStory_ IIsmGrid.UsedByStories {
            get {
                if ((mIIsmGrid.UsedByStories != null)) {
                    // The story list gets its own list wrapper type, separate from the grid-line
                    // list wrapper used by GridLines.
                    return (new CIList_IIsmStory_(mIIsmGrid.UsedByStories));
                }
                else {
                    return null;
                }
            }
        }
        //
        // Member
        //  Id
        // 
        public string Id {
            get {
                return mIIsmGrid.Id;
            }
        }
        //
        // Member
        //  ShortId
        // 
        public string ShortId {
            get {
                return mIIsmGrid.ShortId;
            }
        }
        //
        // Member
        //  IsValid
        // 
        public bool IsValid {
            get {
                return mIIsmGrid.IsValid;
            }
        }
        //
        // Member
        //  Model
        // 
        IIsmModel IIsmObject.Model {
            get {
                // A missing model gives null. Otherwise the model is wrapped in CIIsmModel on each
                // read.
                if ((mIIsmGrid.Model == null)) {
                    return null;
                }
                else {
                    return (new CIIsmModel(mIIsmGrid.Model));
                }
            }
        }
        //
        // Member
        //  IsmType
        // 
        IsmObjectType IIsmObject.IsmType {
            get {
                // The enum value is returned directly with no wrapper, in the same way as the
                // simple-type properties.
                return mIIsmGrid.IsmType;
            }
        }
        //
        // Member
        //  Name
        // 
        public string Name {
            get {
                return mIIsmGrid.Name;
            }
            set {
                // Name and Origin are the only properties in this class with a setter. Both write
                // straight through to the API object.
                mIIsmGrid.Name = value;
            }
        }
        //
        // Member
        //  IsSubObject
        // 
        public bool IsSubObject {
            get {
                return mIIsmGrid.IsSubObject;
            }
        }
        //
        // Member
        //  ShadowObject
        // 
        IIsmObject IIsmObject.ShadowObject {
            get {
                if ((mIIsmGrid.ShadowObject == null)) {
                    return null;
                }
                else {
                    // The shadow object is wrapped as CIIsmObject, the general object wrapper, not
                    // as CIIsmGrid.
                    return (new CIIsmObject(mIIsmGrid.ShadowObject));
                }
            }
        }
        //
        // Member
        //  AssignedToSubStructures
        // 
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
            get {
                if ((mIIsmGrid.AssignedToSubStructures != null)) {
                    return (new CIList_IIsmSubStructure_(mIIsmGrid.AssignedToSubStructures));
                }
                else {
                    return null;
                }
            }
        }
        // Underlying method to support interop from COM and non ComSoft-to-ComSoft methods
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmGrid GetInterface() {
            // Returns the held reference itself, typed as the API grid interface. Other wrappers
            // holding an IIsmGrid call this to unwrap it before passing it to the API, as this
            // class does with points and substructures.
            return mIIsmGrid;
        }
        //
        // Member
        //  CopyShadowPlanGridOriginZ
        // 
        bool IIsmGrid.CopyShadowPlanGridOriginZ() {
            // The bool result of the API call is handed back unchanged.
            return mIIsmGrid.CopyShadowPlanGridOriginZ();
        }
        //
        // Member
        //  SetRAxisSAxis
        // 
        void IIsmGrid.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis) {
            // Both points are unwrapped before the single call, so the two axes reach the API
            // together.
            mIIsmGrid.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
        }
        //
        // Member
        //  AssignToSubStructure
        // 
        void IIsmGrid.AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGridLines) {
            // This is the IIsmGrid overload carrying includeGridLines. The one-argument
            // IIsmObject.AssignToSubStructure below forwards to the API overload without that
            // flag.
            mIIsmGrid.AssignToSubStructure(ismSubStructure.GetInterface(), includeGridLines);
        }
        //
        // interface IIsmObject
        //
        //
        // Member
        //  RemoveFromModel
        // 
        void IIsmObject.RemoveFromModel() {
            mIIsmGrid.RemoveFromModel();
        }
        //
        // Member
        //  ErrorReportingTag
        // 
        string IIsmObject.ErrorReportingTag(bool longTag) {
            return mIIsmGrid.ErrorReportingTag(longTag);
        }
        //
        // Member
        //  CopyShadowProperty
        // 
        bool IIsmObject.CopyShadowProperty(string propertyName) {
            return mIIsmGrid.CopyShadowProperty(propertyName);
        }
        //
        // Member
        //  CopyAllShadowProperties
        // 
        bool IIsmObject.CopyAllShadowProperties() {
            return mIIsmGrid.CopyAllShadowProperties();
        }
        //
        // Member
        //  SupportsCommand
        // 
        bool IIsmObject.SupportsCommand(string command) {
            return mIIsmGrid.SupportsCommand(command);
        }
        //
        // Member
        //  Command
        // 
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters) {
            // Only the parameter array is unwrapped. The object returned by the command comes back
            // as is, with no wrapper.
            return mIIsmGrid.Command(command, parameters.GetInterface());
        }
        //
        // Member
        //  EquivalentTo
        // 
        bool IIsmObject.EquivalentTo(IIsmObject otherObject) {
            // The other object is unwrapped through its IIsmObject.GetInterface, so the comparison
            // runs between underlying API objects, not between wrappers.
            return mIIsmGrid.EquivalentTo(otherObject.GetInterface());
        }
        //
        // Member
        //  DifferencesFrom
        // 
        string IIsmObject.DifferencesFrom(IIsmObject otherObject) {
            return mIIsmGrid.DifferencesFrom(otherObject.GetInterface());
        }
        //
        // Member
        //  StandardsCheck
        // 
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks) {
            // The skip list is unwrapped and cast to IEnumerable<string>. A cast failure would
            // surface as InvalidCastException. The returned error list is then wrapped.
            return (new CIList_IIsmStandardsError_(mIIsmGrid.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface())));
        }
        //
        // Member
        //  AssignToSubStructure
        // 
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) {
            // The other overload takes an extra includeGridLines flag; this one forwards just the
            // substructure.
            mIIsmGrid.AssignToSubStructure(subStructure.GetInterface());
        }
        //
        // Member
        //  RemoveFromSubStructure
        // 
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) {
            mIIsmGrid.RemoveFromSubStructure(subStructure.GetInterface());
        }
        //
        // interface IIsmPropertyHolder
        //
        //
        // Member
        //  GetProperty
        // 
        object IIsmPropertyHolder.GetProperty(string propertyName) {
            // Property values come back as untyped objects, passed through with no wrapping.
            return mIIsmGrid.GetProperty(propertyName);
        }
        //
        // Member
        //  GetPropertyOrDefault
        // 
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) {
            // The default value is forwarded to the API as is. Choosing between it and the stored
            // value happens inside the API call.
            return mIIsmGrid.GetPropertyOrDefault(propertyName, defaultValue);
        }
        //
        // Member
        //  SetProperty
        // 
        void IIsmPropertyHolder.SetProperty(string propertyName, object value) {
            mIIsmGrid.SetProperty(propertyName, value);
        }
        //
        // Member
        //  IsPropertySupported
        // 
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) {
            return mIIsmGrid.IsPropertySupported(propertyName);
        }
        //
        // Member
        //  IsPropertyDefined
        // 
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) {
            return mIIsmGrid.IsPropertyDefined(propertyName);
        }
        //
        // Member
        //  ClearProperty
        // 
        void IIsmPropertyHolder.ClearProperty(string propertyName) {
            mIIsmGrid.ClearProperty(propertyName);
        }
        //
        // Member
        //  GetPropertyInfo
        // 
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) {
            // Held in a local so the API is called once, unlike the property getters, which read
            // the API member twice.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmGrid.GetPropertyInfo(propertyName);
            // A missing property info gives null rather than a wrapper around null.
            if ((propertyInfo == null)) {
                return null;
            }
            else {
                return (new CIIsmPropertyInfo(propertyInfo));
            }
        }
        //
        // Member
        //  SupportedProperties
        // 
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties() {
            // The name list from the API is wrapped in the string-list wrapper on every call.
            return (new WellaNor.CIList_string_(mIIsmGrid.SupportedProperties()));
        }
        //
        // Member
        //  DefinedProperties
        // 
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() {
            return (new WellaNor.CIList_string_(mIIsmGrid.DefinedProperties()));
        }
        //
        // Member
        //  GetUserValueString
        // 
        string IIsmPropertyHolder.GetUserValueString(string propertyName) {
            // User value strings pass through as plain strings with no conversion.
            return mIIsmGrid.GetUserValueString(propertyName);
        }
        //
        // Member
        //  SetUserValueString
        // 
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) {
            mIIsmGrid.SetUserValueString(propertyName, userValue);
        }
        //
        // Member
        //  GetCustomProperty
        // 
        string IIsmPropertyHolder.GetCustomProperty(string propertyName) {
            return mIIsmGrid.GetCustomProperty(propertyName);
        }
        //
        // Member
        //  SetCustomProperty
        // 
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) {
            mIIsmGrid.SetCustomProperty(propertyName, value);
        }
        //
        // Member
        //  ClearCustomProperty
        // 
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) {
            mIIsmGrid.ClearCustomProperty(propertyName);
        }
        //
        // Member
        //  ClearAllCustomProperties
        // 
        void IIsmPropertyHolder.ClearAllCustomProperties() {
            mIIsmGrid.ClearAllCustomProperties();
        }
        //
        // Member
        //  DefinedCustomProperties
        // 
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() {
            // Custom property names come back wrapped in the same string-list wrapper as
            // SupportedProperties and DefinedProperties.
            return (new WellaNor.CIList_string_(mIIsmGrid.DefinedCustomProperties()));
        }
        //
        // Member
        //  ClearCustomPropertiesExcept
        // 
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) {
            // The keep list is unwrapped to its API form before the call, mirroring how the name
            // lists above are wrapped on the way out.
            mIIsmGrid.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        //
        // interface IIsmObject
        //
        // Method added to support the conversion from wrapper to original
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() {
            // Returns the same reference as the public GetInterface, typed as the base object
            // interface. Because this is an explicit implementation, the caller's reference type
            // picks which version runs.
            return mIIsmGrid;
        }
        //
        // interface IIsmPropertyHolder
        //
        // Method added to support the conversion from wrapper to original
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
            // Again the same reference, typed as the property-holder interface for code that
            // unwraps through IIsmPropertyHolder.
            return mIIsmGrid;
        }
        // Method added to support the conversion from wrapper to original
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            // Returns the same underlying reference as the GetInterface methods, typed as object.
            return mIIsmGrid;
        }
    }
}
