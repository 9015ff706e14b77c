namespace ZensaTia {
    // The following line defines the class for COM interop.
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmGridLine : ITypeCast, IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder {
        // The whole purpose of this wrapper class is to preserve Enums since the above TLB2NI generates
        // Interfaces that has only Enums converted to integers.  Sense Enums can not implement interfaces
        // we needed to create wrappers to preserve the Enums for methods and properties.  These wrappers also
        // wrap the parameters when called (for complex object type parameters only .. simple types do not get
        // wrapped.  This wrapping enables us to perform wrapping on the other side (Net to COM) which drastically
        // increasing the efficiency of the data marshaling.
        private Bentley.Structural.Ism.Api_5_0.IIsmGridLine mIIsmGridLine;
        /// <summary>
        /// These helper wrappers are built once in the constructor and then reused on every read,
        /// unlike the model-object getters, which build a new wrapper each time.
        /// </summary>
        private CIIsmGridLine_EndBubble mEndBubble;
        private CIIsmGridLine_StartBubble mStartBubble;
        private CIIsmGridLine_IsMajor mIsMajor;
        private CIIsmGridLine_StartBubbleOffset mStartBubbleOffset;
        private CIIsmGridLine_EndBubbleOffset mEndBubbleOffset;
        // Constructor required to create a wrapper for a C# class instance.
        public CIIsmGridLine(Bentley.Structural.Ism.Api_5_0.IIsmGridLine IIsmGridLine) {
            // The field must be set before the helper wrappers are built, since each of them is
            // given the same underlying grid line.
            mIIsmGridLine = IIsmGridLine;
            // These are the classes that contain Read/Write properties that can not be published due to TLB2NI
            // limitations.  Example: "bool x { get; set; }" can not be published directly as a COM method (in an interface).
            // We can publish it as a simple property: "bool x" or we can create a wrapper class and
            // publish it as a wrapper class type as "INullableBool x".  These wrapper classes do not get
            // wrapped when passing parameters to methods which eliminates any performance penalty.
            // Some class types are already marshalable across the interface (see the FastAccess attribute in the IDL).
            // These do not get a wrapper and appear directly in the class wrapper such as:
            // INullableBool EndBubble
            this.mEndBubble = new CIIsmGridLine_EndBubble(IIsmGridLine);
            // INullableBool StartBubble
            this.mStartBubble = new CIIsmGridLine_StartBubble(IIsmGridLine);
            // INullableBool IsMajor
            this.mIsMajor = new CIIsmGridLine_IsMajor(IIsmGridLine);
            // INullableDouble StartBubbleOffset
            this.mStartBubbleOffset = new CIIsmGridLine_StartBubbleOffset(IIsmGridLine);
            // INullableDouble EndBubbleOffset
            this.mEndBubbleOffset = new CIIsmGridLine_EndBubbleOffset(IIsmGridLine);
        }
        //
        // Member
        //  Curve
        // 
        IIsmCurve3D IIsmGridLine.Curve {
            get {
                // The curve is wrapped fresh on each read, and null is kept as null.
                if ((mIIsmGridLine.Curve == null)) {
                    return null;
                }
                else {
                    return (new CIIsmCurve3D(mIIsmGridLine.Curve));
                }
            }
        }
        //
        // Member
        //  EndBubble
        // 
        public WellaNor.INullableBool EndBubble {
            get {
                // The cached helper is returned, so repeated reads give the same object. Its value
                // is still read through the helper.
                return this.mEndBubble;
            }
        }
        //
        // Member
        //  Grid
        // 
        IIsmGrid IIsmGridLine.Grid {
            get {
                if ((mIIsmGridLine.Grid == null)) {
                    return null;
                }
                else {
                    // A new CIIsmGrid wrapper is made on each read, so the grid reached through
                    // different lines is never the same wrapper object.
                    return (new CIIsmGrid(mIIsmGridLine.Grid));
                }
            }
        }
        //
        // Member
        //  GridLineKind
        // 
        IsmGridLineKind IIsmGridLine.GridLineKind {
            get {
                // The enum is passed straight through so its type is kept for COM clients.
                return mIIsmGridLine.GridLineKind;
            }
        }
        //
        // Member
        //  StartBubble
        // 
        public WellaNor.INullableBool StartBubble {
            get {
                return this.mStartBubble;
            }
        }
        //
        // Member
        //  IsMajor
        // 
        public WellaNor.INullableBool IsMajor {
            get {
                return this.mIsMajor;
            }
        }
        //
        // Member
        //  StartBubbleOffset
        // 
        public WellaNor.INullableDouble StartBubbleOffset {
            get {
                // The offsets are exposed through INullableDouble helpers, so clients read and set
                // them on the returned object rather than through a setter here.
                return this.mStartBubbleOffset;
            }
        }
        //
        // Member
        //  EndBubbleOffset
        // 
        public WellaNor.INullableDouble EndBubbleOffset {
            get {
                return this.mEndBubbleOffset;
            }
        }
        //
        // Member
        //  Id
        // 
        public string Id {
            get {
                return mIIsmGridLine.Id;
            }
        }
        //
        // Member
        //  ShortId
        // 
        public string ShortId {
            get {
                return mIIsmGridLine.ShortId;
            }
        }
        //
        // Member
        //  IsValid
        // 
        public bool IsValid {
            get {
                return mIIsmGridLine.IsValid;
            }
        }
        //
        // Member
        //  Model
        // 
        IIsmModel IIsmObject.Model {
            get {
                if ((mIIsmGridLine.Model == null)) {
                    return null;
                }
                else {
                    return (new CIIsmModel(mIIsmGridLine.Model));
                }
            }
        }
        //
        // Member
        //  IsmType
        // 
        IsmObjectType IIsmObject.IsmType {
            get {
                return mIIsmGridLine.IsmType;
            }
        }
        //
        // Member
        //  Name
        // 
        public string Name {
            get {
                return mIIsmGridLine.Name;
            }
            set {
                mIIsmGridLine.Name = value;
            }
        }
        //
        // Member
        //  IsSubObject
        // 
        public bool IsSubObject {
            get {
                return mIIsmGridLine.IsSubObject;
            }
        }
        //
        // Member
        //  ShadowObject
        // 
        IIsmObject IIsmObject.ShadowObject {
            get {
                if ((mIIsmGridLine.ShadowObject == null)) {
                    return null;
                }
                else {
                    // The shadow is exposed only as IIsmObject, so grid-line members need a cast
                    // on the client side.
                    return (new CIIsmObject(mIIsmGridLine.ShadowObject));
                }
            }
        }
        //
        // Member
        //  AssignedToSubStructures
        // 
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures {
            get {
                if ((mIIsmGridLine.AssignedToSubStructures != null)) {
                    // Null lists stay null, and any other list is wrapped anew on each read.
                    return (new CIList_IIsmSubStructure_(mIIsmGridLine.AssignedToSubStructures));
                }
                else {
                    return null;
                }
            }
        }
        // Underlying method to support interop from COM and non ComSoft-to-ComSoft methods
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmGridLine GetInterface() {
            // This returns the held instance so that other wrappers can unwrap grid-line
            // arguments.
            return mIIsmGridLine;
        }
        //
        // interface IIsmObject
        //
        //
        // Member
        //  RemoveFromModel
        // 
        void IIsmObject.RemoveFromModel() {
            mIIsmGridLine.RemoveFromModel();
        }
        //
        // Member
        //  ErrorReportingTag
        // 
        string IIsmObject.ErrorReportingTag(bool longTag) {
            return mIIsmGridLine.ErrorReportingTag(longTag);
        }
        //
        // Member
        //  CopyShadowProperty
        // 
        bool IIsmObject.CopyShadowProperty(string propertyName) {
            return mIIsmGridLine.CopyShadowProperty(propertyName);
        }
        //
        // Member
        //  CopyAllShadowProperties
        // 
        bool IIsmObject.CopyAllShadowProperties() {
            return mIIsmGridLine.CopyAllShadowProperties();
        }
        //
        // Member
        //  SupportsCommand
        // 
        bool IIsmObject.SupportsCommand(string command) {
            return mIIsmGridLine.SupportsCommand(command);
        }
        //
        // Member
        //  Command
        // 
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters) {
            // The parameter wrapper is unwrapped first, so a null array throws here.
            return mIIsmGridLine.Command(command, parameters.GetInterface());
        }
        //
        // Member
        //  EquivalentTo
        // 
        bool IIsmObject.EquivalentTo(IIsmObject otherObject) {
            return mIIsmGridLine.EquivalentTo(otherObject.GetInterface());
        }
        //
        // Member
        //  DifferencesFrom
        // 
        string IIsmObject.DifferencesFrom(IIsmObject otherObject) {
            return mIIsmGridLine.DifferencesFrom(otherObject.GetInterface());
        }
        //
        // Member
        //  StandardsCheck
        // 
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks) {
            // The cast throws if the unwrapped skip list is not IEnumerable<string>. The result is
            // wrapped without a null test.
            return (new CIList_IIsmStandardsError_(mIIsmGridLine.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface())));
        }
        //
        // Member
        //  AssignToSubStructure
        // 
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure) {
            mIIsmGridLine.AssignToSubStructure(subStructure.GetInterface());
        }
        //
        // Member
        //  RemoveFromSubStructure
        // 
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure) {
            mIIsmGridLine.RemoveFromSubStructure(subStructure.GetInterface());
        }
        //
        // interface IIsmPropertyHolder
        //
        //
        // Member
        //  GetProperty
        // 
        object IIsmPropertyHolder.GetProperty(string propertyName) {
            return mIIsmGridLine.GetProperty(propertyName);
        }
        //
        // Member
        //  GetPropertyOrDefault
        // 
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) {
            return mIIsmGridLine.GetPropertyOrDefault(propertyName, defaultValue);
        }
        //
        // Member
        //  SetProperty
        // 
        void IIsmPropertyHolder.SetProperty(string propertyName, object value) {
            mIIsmGridLine.SetProperty(propertyName, value);
        }
        //
        // Member
        //  IsPropertySupported
        // 
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName) {
            return mIIsmGridLine.IsPropertySupported(propertyName);
        }
        //
        // Member
        //  IsPropertyDefined
        // 
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName) {
            return mIIsmGridLine.IsPropertyDefined(propertyName);
        }
        //
        // Member
        //  ClearProperty
        // 
        void IIsmPropertyHolder.ClearProperty(string propertyName) {
            mIIsmGridLine.ClearProperty(propertyName);
        }
        //
        // Member
        //  GetPropertyInfo
        // 
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName) {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmGridLine.GetPropertyInfo(propertyName);
            // A null info maps to null and is not wrapped.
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
            // The string list is wrapped with no null test.
            return (new WellaNor.CIList_string_(mIIsmGridLine.SupportedProperties()));
        }
        //
        // Member
        //  DefinedProperties
        // 
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties() {
            return (new WellaNor.CIList_string_(mIIsmGridLine.DefinedProperties()));
        }
        //
        // Member
        //  GetUserValueString
        // 
        string IIsmPropertyHolder.GetUserValueString(string propertyName) {
            return mIIsmGridLine.GetUserValueString(propertyName);
        }
        //
        // Member
        //  SetUserValueString
        // 
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) {
            mIIsmGridLine.SetUserValueString(propertyName, userValue);
        }
        //
        // Member
        //  GetCustomProperty
        // 
        string IIsmPropertyHolder.GetCustomProperty(string propertyName) {
            return mIIsmGridLine.GetCustomProperty(propertyName);
        }
        //
        // Member
        //  SetCustomProperty
        // 
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) {
            mIIsmGridLine.SetCustomProperty(propertyName, value);
        }
        //
        // Member
        //  ClearCustomProperty
        // 
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName) {
            mIIsmGridLine.ClearCustomProperty(propertyName);
        }
        //
        // Member
        //  ClearAllCustomProperties
        // 
        void IIsmPropertyHolder.ClearAllCustomProperties() {
            mIIsmGridLine.ClearAllCustomProperties();
        }
        //
        // Member
        //  DefinedCustomProperties
        // 
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties() {
            return (new WellaNor.CIList_string_(mIIsmGridLine.DefinedCustomProperties()));
        }
        //
        // Member
        //  ClearCustomPropertiesExcept
        // 
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep) {
            // The keep-list is unwrapped before the call, so null throws here.
            mIIsmGridLine.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        //
        // interface IIsmSubObject
        //
        // Method added to support the conversion from wrapper to original
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() {
            // All the GetInterface variants return the same grid-line instance, typed to the
            // interface being asked for.
            return mIIsmGridLine;
        }
        //
        // interface IIsmObject
        //
        // Method added to support the conversion from wrapper to original
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() {
            return mIIsmGridLine;
        }
        //
        // interface IIsmPropertyHolder
        //
        // Method added to support the conversion from wrapper to original
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() {
            return mIIsmGridLine;
        }
        // Method added to support the conversion from wrapper to original
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {
            // This returns the underlying object untyped, for generic unwrapping.
            return mIIsmGridLine;
        }
    }
}
