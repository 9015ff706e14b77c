/*
 * Exposes a Bentley.Structural.Ism Api_5_0 cartesian grid through the ZensaTia interface set by
 * wrapping one underlying grid object and forwarding every member to it. The object is supplied
 * once to the constructor and never replaced. Values come back from the underlying grid in one of
 * two ways: plain values pass through as they are, and object results are wrapped in a fresh
 * ZensaTia wrapper on each read, with null passed through as null. Wrapper arguments go the other
 * way: they are unwrapped with GetInterface before the call is forwarded. The four grid-coordinate
 * wrappers are the exception: they are built once in the constructor and the same instances are
 * returned on every read.
 */
namespace ZensaTia {

    /// <summary>
    /// ComVisible(false) hides the class from COM. Most members are explicit interface
    /// implementations, so they can only be reached through a reference typed as that interface,
    /// not through a CIIsmCartesianGrid variable.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class CIIsmCartesianGrid: global::ZensaTia.ITypeCast  , global::ZensaTia.IIsmCartesianGrid {
        /// <summary>
        /// Every member reads from or writes to this object, so the wrapper itself holds no grid
        /// state apart from the four coordinate wrappers.
        /// </summary>
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid mIIsmCartesianGrid;

        /// <summary>
        /// These hold the raw grid, not this wrapper, so they read the underlying object directly.
        /// </summary>
        private global::ZensaTia.CIIsmCartesianGrid_MinimumRGridCoordinate mMinimumRGridCoordinate;
        private global::ZensaTia.CIIsmCartesianGrid_MaximumRGridCoordinate mMaximumRGridCoordinate;
        private global::ZensaTia.CIIsmCartesianGrid_MinimumSGridCoordinate mMinimumSGridCoordinate;
        private global::ZensaTia.CIIsmCartesianGrid_MaximumSGridCoordinate mMaximumSGridCoordinate;

        /// <summary>
        /// The argument is not checked; a null grid is stored as is, and the first member that
        /// dereferences the field will throw.
        /// </summary>
        public CIIsmCartesianGrid (global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid IIsmCartesianGrid) { 
            mIIsmCartesianGrid = IIsmCartesianGrid;

            mMinimumRGridCoordinate = new global::ZensaTia.CIIsmCartesianGrid_MinimumRGridCoordinate(IIsmCartesianGrid);
            mMaximumRGridCoordinate = new global::ZensaTia.CIIsmCartesianGrid_MaximumRGridCoordinate(IIsmCartesianGrid);
            mMinimumSGridCoordinate = new global::ZensaTia.CIIsmCartesianGrid_MinimumSGridCoordinate(IIsmCartesianGrid);
            mMaximumSGridCoordinate = new global::ZensaTia.CIIsmCartesianGrid_MaximumSGridCoordinate(IIsmCartesianGrid);
        }

        /// <summary>
        /// Read live from the underlying grid on every access, with nothing cached, so changes to
        /// the grid's lines or axes show up on the next read.
        /// </summary>
        public bool IsOrthogonal { get { return mIIsmCartesianGrid.IsOrthogonal; } }
        public bool IsSkew { get { return mIIsmCartesianGrid.IsSkew; } }
        /// <summary>
        /// The same instance is returned on each call, unlike the line-list getters below, which
        /// build a new wrapper on each read.
        /// </summary>
        public global::WellaNor.INullableDouble MinimumRGridCoordinate { get { return mMinimumRGridCoordinate; } }
        public global::WellaNor.INullableDouble MaximumRGridCoordinate { get { return mMaximumRGridCoordinate; } }
        public global::WellaNor.INullableDouble MinimumSGridCoordinate { get { return mMinimumSGridCoordinate; } }
        public global::WellaNor.INullableDouble MaximumSGridCoordinate { get { return mMaximumSGridCoordinate; } }

        /// <summary>
        /// Each getter reads the underlying property twice, once for the null test and once to wrap
        /// it. Each non-null read returns a new CIList_IIsmCartesianGridLine_, so two reads are
        /// never reference-equal even when they come from the same underlying list.
        /// </summary>
        global::ZensaTia.IList_IIsmCartesianGridLine_ ZensaTia.IIsmCartesianGrid.RGridLines { get { if (mIIsmCartesianGrid.RGridLines == null) { return null;} return new global::ZensaTia.CIList_IIsmCartesianGridLine_(mIIsmCartesianGrid.RGridLines); } }  global::ZensaTia.IList_IIsmCartesianGridLine_ ZensaTia.IIsmCartesianGrid.RGridLinesInOrder { get { if (mIIsmCartesianGrid.RGridLinesInOrder == null) { return null;} return new global::ZensaTia.CIList_IIsmCartesianGridLine_(mIIsmCartesianGrid.RGridLinesInOrder); } }  global::ZensaTia.IList_IIsmCartesianGridLine_ ZensaTia.IIsmCartesianGrid.SGridLines { get { if (mIIsmCartesianGrid.SGridLines == null) { return null;} return new global::ZensaTia.CIList_IIsmCartesianGridLine_(mIIsmCartesianGrid.SGridLines); } }  global::ZensaTia.IList_IIsmCartesianGridLine_ ZensaTia.IIsmCartesianGrid.SGridLinesInOrder { get { if (mIIsmCartesianGrid.SGridLinesInOrder == null) { return null;} return new global::ZensaTia.CIList_IIsmCartesianGridLine_(mIIsmCartesianGrid.SGridLinesInOrder); } } 

        /// <summary>
        /// The tolerance is forwarded unchanged, and the underlying call decides what the returned
        /// flag means.
        /// </summary>
        bool global::ZensaTia.IIsmCartesianGrid.CopyGridLineShadowIds(double tolerance) { return mIIsmCartesianGrid.CopyGridLineShadowIds(tolerance); }
        /// <summary>
        /// If the underlying grid returns no line for this id, null comes back; otherwise the new
        /// line is wrapped in a CIIsmCartesianGridLine.
        /// </summary>
        global::ZensaTia.IIsmCartesianGridLine global::ZensaTia.IIsmCartesianGrid.AddRGridLine(string id) {global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine result = mIIsmCartesianGrid.AddRGridLine(id);if (result == null) { return null; }return new global::ZensaTia.CIIsmCartesianGridLine(result);}

        /// <summary>
        /// Same mapping as AddRGridLine, applied to the S direction.
        /// </summary>
        global::ZensaTia.IIsmCartesianGridLine global::ZensaTia.IIsmCartesianGrid.AddSGridLine(string id) {global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine result = mIIsmCartesianGrid.AddSGridLine(id);if (result == null) { return null; }return new global::ZensaTia.CIIsmCartesianGridLine(result);}

        /// <summary>
        /// GridLines wraps the list as base IIsmGridLine items rather than cartesian lines.
        /// IsPlanGrid is public and read live.
        /// </summary>
        global::ZensaTia.IList_IIsmGridLine_ global::ZensaTia.IIsmGrid.GridLines { get { if (mIIsmCartesianGrid.GridLines == null) { return null;} return new global::ZensaTia.CIList_IIsmGridLine_(mIIsmCartesianGrid.GridLines); } } public bool IsPlanGrid { get { return mIIsmCartesianGrid.IsPlanGrid; } } bool global::ZensaTia.IIsmGrid.CopyShadowPlanGridOriginZ() { return mIIsmCartesianGrid.CopyShadowPlanGridOriginZ(); }
        /// <summary>
        /// The Origin setter and SetRAxisSAxis call GetInterface on their arguments, so null throws
        /// NullReferenceException before the underlying grid is reached. The Origin, RAxis, SAxis,
        /// TAxis and UsedByStories getters each return a new wrapper on every non-null read.
        /// includeGridLines is passed to the underlying AssignToSubStructure without change.
        /// </summary>
        global::ZensaTia.IIsmPoint3D global::ZensaTia.IIsmGrid.Origin { get { if (mIIsmCartesianGrid.Origin == null) { return null;} return new global::ZensaTia.CIIsmPoint3D(mIIsmCartesianGrid.Origin); } set { mIIsmCartesianGrid.Origin = value.GetInterface(); } }  global::ZensaTia.IIsmPoint3D global::ZensaTia.IIsmGrid.RAxis { get { if (mIIsmCartesianGrid.RAxis == null) { return null;} return new global::ZensaTia.CIIsmPoint3D(mIIsmCartesianGrid.RAxis); } }  global::ZensaTia.IIsmPoint3D global::ZensaTia.IIsmGrid.SAxis { get { if (mIIsmCartesianGrid.SAxis == null) { return null;} return new global::ZensaTia.CIIsmPoint3D(mIIsmCartesianGrid.SAxis); } }  global::ZensaTia.IIsmPoint3D global::ZensaTia.IIsmGrid.TAxis { get { if (mIIsmCartesianGrid.TAxis == null) { return null;} return new global::ZensaTia.CIIsmPoint3D(mIIsmCartesianGrid.TAxis); } } void global::ZensaTia.IIsmGrid.SetRAxisSAxis(global::ZensaTia.IIsmPoint3D rAxis,global::ZensaTia.IIsmPoint3D sAxis) {mIIsmCartesianGrid.SetRAxisSAxis(rAxis.GetInterface(),sAxis.GetInterface()); } global::ZensaTia.IList_IIsmStory_ global::ZensaTia.IIsmGrid.UsedByStories { get { if (mIIsmCartesianGrid.UsedByStories == null) { return null;} return new global::ZensaTia.CIList_IIsmStory_(mIIsmCartesianGrid.UsedByStories); } }  void global::ZensaTia.IIsmGrid.AssignToSubStructure(global::ZensaTia.IIsmSubStructure ismSubStructure,bool includeGridLines) {mIIsmCartesianGrid.AssignToSubStructure(ismSubStructure.GetInterface(),includeGridLines); }

        /// <summary>
        /// These identity and validity values are read-only and come straight from the underlying
        /// object.
        /// </summary>
        public string Id { get { return mIIsmCartesianGrid.Id; } }
        public string ShortId { get { return mIIsmCartesianGrid.ShortId; } }
        public bool IsValid { get { return mIIsmCartesianGrid.IsValid; } }

        /// <summary>
        /// After RemoveFromModel this wrapper still holds its reference to the underlying object,
        /// and later calls keep forwarding to it. Model returns a new CIIsmModel on each non-null
        /// read.
        /// </summary>
        global::ZensaTia.IIsmModel global::ZensaTia.IIsmObject.Model { get { if (mIIsmCartesianGrid.Model == null) { return null;} return new global::ZensaTia.CIIsmModel(mIIsmCartesianGrid.Model); } } global::Bentley.Structural.Ism.Api_5_0.IsmObjectType global::ZensaTia.IIsmObject.IsmType { get { return ((global::Bentley.Structural.Ism.Api_5_0.IsmObjectType)(mIIsmCartesianGrid.IsmType)); } }   void global::ZensaTia.IIsmObject.RemoveFromModel() {mIIsmCartesianGrid.RemoveFromModel(); } global::System.String global::ZensaTia.IIsmObject.ErrorReportingTag(bool longTag) {return mIIsmCartesianGrid.ErrorReportingTag(longTag); }

        /// <summary>
        /// Name is the only public read-write member; the setter forwards the value without
        /// checking it.
        /// </summary>
        public string Name { get { return mIIsmCartesianGrid.Name; } set { mIIsmCartesianGrid.Name = value; } }

        bool global::ZensaTia.IIsmObject.CopyShadowProperty(string propertyName) { return mIIsmCartesianGrid.CopyShadowProperty(propertyName); }
        bool global::ZensaTia.IIsmObject.CopyAllShadowProperties() { return mIIsmCartesianGrid.CopyAllShadowProperties(); }
        bool global::ZensaTia.IIsmObject.SupportsCommand(string command) { return mIIsmCartesianGrid.SupportsCommand(command); }
        /// <summary>
        /// parameters is unwrapped with GetInterface, so it must be non-null. The result is
        /// returned as is, with no wrapping.
        /// </summary>
        global::System.Object global::ZensaTia.IIsmObject.Command(string command, global::WellaNor.Object_Array parameters) {return mIIsmCartesianGrid.Command(command, parameters.GetInterface()); }

        public bool IsSubObject { get { return mIIsmCartesianGrid.IsSubObject; } }
        /// <summary>
        /// The shadow object is always wrapped as a general CIIsmObject, whatever its actual kind,
        /// so a caller that needs grid members cannot get them from this wrapper.
        /// </summary>
        global::ZensaTia.IIsmObject global::ZensaTia.IIsmObject.ShadowObject { get { if (mIIsmCartesianGrid.ShadowObject == null) { return null;} return new global::ZensaTia.CIIsmObject(mIIsmCartesianGrid.ShadowObject); } }
        /// <summary>
        /// The comparison is done by the underlying objects: otherObject is unwrapped to its raw
        /// IIsmObject first, so it must be non-null.
        /// </summary>
        bool global::ZensaTia.IIsmObject.EquivalentTo(global::ZensaTia.IIsmObject otherObject) { return mIIsmCartesianGrid.EquivalentTo(otherObject.GetInterface()); }
        global::System.String global::ZensaTia.IIsmObject.DifferencesFrom(global::ZensaTia.IIsmObject otherObject) {return mIIsmCartesianGrid.DifferencesFrom(otherObject.GetInterface()); }

        global::ZensaTia.IList_IIsmSubStructure_ global::ZensaTia.IIsmObject.AssignedToSubStructures { get { if (mIIsmCartesianGrid.AssignedToSubStructures == null) { return null;} return new global::ZensaTia.CIList_IIsmSubStructure_(mIIsmCartesianGrid.AssignedToSubStructures); } }
        /// <summary>
        /// The StandardsCheck result is wrapped directly, with no null branch. skipChecks is
        /// unwrapped, so it must be non-null.
        /// </summary>
        global::ZensaTia.IList_IIsmStandardsError_ global::ZensaTia.IIsmObject.StandardsCheck(global::WellaNor.IEnumerable_string_ skipChecks) {return new global::ZensaTia.CIList_IIsmStandardsError_(mIIsmCartesianGrid.StandardsCheck(skipChecks.GetInterface())); }
        /// <summary>
        /// Assignment to a sub-structure and removal from one both unwrap the argument and forward
        /// it; membership is tracked only by the underlying object.
        /// </summary>
        void global::ZensaTia.IIsmObject.AssignToSubStructure(global::ZensaTia.IIsmSubStructure subStructure) {mIIsmCartesianGrid.AssignToSubStructure(subStructure.GetInterface()); }
        void global::ZensaTia.IIsmObject.RemoveFromSubStructure(global::ZensaTia.IIsmSubStructure subStructure) {mIIsmCartesianGrid.RemoveFromSubStructure(subStructure.GetInterface()); }

        /// <summary>
        /// The property-holder members pass names and values straight to the underlying object, so
        /// which names are valid and what happens on an unknown name depend on that object.
        /// </summary>
        object global::ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName) { return mIIsmCartesianGrid.GetProperty(propertyName); }
        object global::ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { return mIIsmCartesianGrid.GetPropertyOrDefault(propertyName,defaultValue); }
        void global::ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value) {mIIsmCartesianGrid.SetProperty(propertyName,value); }
        bool global::ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName) { return mIIsmCartesianGrid.IsPropertySupported(propertyName); }
        bool global::ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName) { return mIIsmCartesianGrid.IsPropertyDefined(propertyName); }
        void global::ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName) {mIIsmCartesianGrid.ClearProperty(propertyName); }
        /// <summary>
        /// A missing property info maps to null; otherwise it is wrapped in a new
        /// CIIsmPropertyInfo.
        /// </summary>
        global::ZensaTia.IIsmPropertyInfo global::ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName) {global::Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo result = mIIsmCartesianGrid.GetPropertyInfo(propertyName);if (result == null) { return null; }return new global::ZensaTia.CIIsmPropertyInfo(result);}

        /// <summary>
        /// Each call wraps the returned name list in a new WellaNor.CIList_string_. Like
        /// StandardsCheck, it has no null branch.
        /// </summary>
        global::WellaNor.IList_string_ global::ZensaTia.IIsmPropertyHolder.SupportedProperties() {return new global::WellaNor.CIList_string_(mIIsmCartesianGrid.SupportedProperties()); }
        global::WellaNor.IList_string_ global::ZensaTia.IIsmPropertyHolder.DefinedProperties() {return new global::WellaNor.CIList_string_(mIIsmCartesianGrid.DefinedProperties()); }
        string global::ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName) { return mIIsmCartesianGrid.GetUserValueString(propertyName); }
        void global::ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) {mIIsmCartesianGrid.SetUserValueString(propertyName,userValue); }
        string global::ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName) { return mIIsmCartesianGrid.GetCustomProperty(propertyName); }
        void global::ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) {mIIsmCartesianGrid.SetCustomProperty(propertyName,value); }
        void global::ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName) {mIIsmCartesianGrid.ClearCustomProperty(propertyName); }
        void global::ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties() {mIIsmCartesianGrid.ClearAllCustomProperties(); }
        global::WellaNor.IList_string_ global::ZensaTia.IIsmPropertyHolder.DefinedCustomProperties() {return new global::WellaNor.CIList_string_(mIIsmCartesianGrid.DefinedCustomProperties()); }
        /// <summary>
        /// The keep-list is unwrapped with GetInterface, so passing null throws here rather than
        /// clearing everything.
        /// </summary>
        void global::ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(global::WellaNor.IList_string_ propertiesToKeep) {mIIsmCartesianGrid.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); }

        /// <summary>
        /// Returns the stored object itself, giving callers direct access to the underlying API.
        /// This is the way back from wrapper to raw object.
        /// </summary>
        [global::System.Runtime.InteropServices.ComVisible(false)]
        public global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid GetInterface() {  return mIIsmCartesianGrid;}
 
        /// <summary>
        /// These explicit versions return the same field as each base interface type. They compile
        /// with no cast, so the API's IIsmCartesianGrid must convert implicitly to IIsmGrid,
        /// IIsmObject and IIsmPropertyHolder.
        /// </summary>
        [global::System.Runtime.InteropServices.ComVisible(false)]
        global::Bentley.Structural.Ism.Api_5_0.IIsmGrid global::ZensaTia.IIsmGrid.GetInterface() {  return mIIsmCartesianGrid;}
        [global::System.Runtime.InteropServices.ComVisible(false)]
        global::Bentley.Structural.Ism.Api_5_0.IIsmObject global::ZensaTia.IIsmObject.GetInterface() {  return mIIsmCartesianGrid;}
        [global::System.Runtime.InteropServices.ComVisible(false)]
        global::Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder global::ZensaTia.IIsmPropertyHolder.GetInterface() {  return mIIsmCartesianGrid;}

        /// <summary>
        /// Returns the same raw object as GetInterface, typed as object, and it is also hidden from
        /// COM.
        /// </summary>
        [global::System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() {return mIIsmCartesianGrid;}
    }
}
