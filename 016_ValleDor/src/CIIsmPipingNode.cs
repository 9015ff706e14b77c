/*
 * Adapts a native piping node object to this namespace's piping node, node, object and property
 * holder interfaces by holding one native reference and forwarding calls to it. Arguments that are
 * wrappers are turned back into native objects through their GetInterface before being forwarded.
 * Native results that are objects or lists are wrapped in new ValleDor or CalteRio wrapper objects
 * on the way out, and some getters pass a null native value straight through as null. The eight
 * nullable value properties are served by adapter objects built once in the constructor around the
 * same native node. Members implemented explicitly are reachable only through a reference typed as
 * the matching interface.
 */
namespace ValleDor
{
    /// <summary>
    /// This class wraps the Bentley.Structural.Ism.Api.IIsmPipingNode interface for COM com applications.  See the Bentley.Structural.Ism.Api.IIsmPipingNode documentation for details.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPipingNode : ITypeCast, IIsmPipingNode
    {
        /// <summary>
        /// The single native object every member delegates to; the constructor stores it without a
        /// null check, so a null here makes any member that dereferences it throw
        /// NullReferenceException.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingNode mIIsmPipingNode;

        /// <summary>
        /// This and the seven fields after it hold adapters for the nullable value properties; each
        /// is assigned once in the constructor and never replaced.
        /// </summary>
        private CIIsmPipingNode_JointType mJointType;

        private CIIsmPipingNode_WeldSize mWeldSize;

        private CIIsmPipingNode_OffsetJoint mOffsetJoint;

        private CIIsmPipingNode_OffsetAverage mOffsetAverage;

        private CIIsmPipingNode_OffsetMaximum mOffsetMaximum;

        private CIIsmPipingNode_StressIntensificationFactor mStressIntensificationFactor;

        private CIIsmPipingNode_InPlaneStressIntensificationFactor mInPlaneStressIntensificationFactor;

        private CIIsmPipingNode_OutPlaneStressIntensificationFactor mOutPlaneStressIntensificationFactor;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CIIsmPipingNode(Bentley.Structural.Ism.Api_7_0.IIsmPipingNode IIsmPipingNode)
        {
            // The reference is stored as given, not copied, so changes made through this wrapper
            // and through other holders of the same native object are seen by both.
            mIIsmPipingNode = IIsmPipingNode;
            // Each adapter receives the same native node as the wrapper itself, so all eight share
            // one underlying object with mIIsmPipingNode.
            mJointType = new CIIsmPipingNode_JointType(IIsmPipingNode);
            mWeldSize = new CIIsmPipingNode_WeldSize(IIsmPipingNode);
            mOffsetJoint = new CIIsmPipingNode_OffsetJoint(IIsmPipingNode);
            mOffsetAverage = new CIIsmPipingNode_OffsetAverage(IIsmPipingNode);
            mOffsetMaximum = new CIIsmPipingNode_OffsetMaximum(IIsmPipingNode);
            mStressIntensificationFactor = new CIIsmPipingNode_StressIntensificationFactor(IIsmPipingNode);
            mInPlaneStressIntensificationFactor = new CIIsmPipingNode_InPlaneStressIntensificationFactor(IIsmPipingNode);
            mOutPlaneStressIntensificationFactor = new CIIsmPipingNode_OutPlaneStressIntensificationFactor(IIsmPipingNode);
        }

        /// <summary>
        /// JointType
        /// </summary>
        public ValleDor.INullableIsmPipingJointType JointType
        {
            get
            {
                // Returns the same adapter instance on every call rather than building a new one,
                // unlike the object-valued getters below.
                return mJointType;
            }
        }

        /// <summary>
        /// WeldSize
        /// </summary>
        public CalteRio.INullableDouble WeldSize
        {
            get
            {
                return mWeldSize;
            }
        }

        /// <summary>
        /// OffsetJoint
        /// </summary>
        public CalteRio.INullableDouble OffsetJoint
        {
            get
            {
                return mOffsetJoint;
            }
        }

        /// <summary>
        /// OffsetAverage
        /// </summary>
        public CalteRio.INullableDouble OffsetAverage
        {
            get
            {
                return mOffsetAverage;
            }
        }

        /// <summary>
        /// OffsetMaximum
        /// </summary>
        public CalteRio.INullableDouble OffsetMaximum
        {
            get
            {
                return mOffsetMaximum;
            }
        }

        /// <summary>
        /// StressIntensificationFactor
        /// </summary>
        public CalteRio.INullableDouble StressIntensificationFactor
        {
            get
            {
                return mStressIntensificationFactor;
            }
        }

        /// <summary>
        /// InPlaneStressIntensificationFactor
        /// </summary>
        public CalteRio.INullableDouble InPlaneStressIntensificationFactor
        {
            get
            {
                return mInPlaneStressIntensificationFactor;
            }
        }

        /// <summary>
        /// OutPlaneStressIntensificationFactor
        /// </summary>
        public CalteRio.INullableDouble OutPlaneStressIntensificationFactor
        {
            get
            {
                return mOutPlaneStressIntensificationFactor;
            }
        }

        IIsmPoint3D IIsmNode.Location
        {
            get
            {
                // The native Location is read twice, once for the null test and once to wrap. Each
                // non-null read builds a new CIIsmPoint3D, so two reads give distinct objects and
                // ReferenceEquals on them is false even when they wrap the same native point.
                if (mIIsmPipingNode.Location == null) { return null; }
                return new ValleDor.CIIsmPoint3D(mIIsmPipingNode.Location);
            }
            set
            {
                // The value is unwrapped with GetInterface before assignment, so passing null
                // throws NullReferenceException here and never reaches the native setter.
                mIIsmPipingNode.Location = value.GetInterface();
            }
        }

        IList_IIsmMember_ IIsmNode.Members
        {
            get
            {
                // Same null-to-null rule as Location: the native list is wrapped only when
                // present, otherwise null is returned.
                if (mIIsmPipingNode.Members != null) { return new ValleDor.CIList_IIsmMember_(mIIsmPipingNode.Members); }
                return null;
            }
            set
            {
                // The whole native list is replaced with the unwrapped argument; a null argument
                // throws before the native call.
                mIIsmPipingNode.Members = value.GetInterface();
            }
        }

        /// <summary>
        /// Id
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmPipingNode.Id;
            }
        }

        /// <summary>
        /// ShortId
        /// </summary>
        public string ShortId
        {
            get
            {
                return mIIsmPipingNode.ShortId;
            }
        }

        /// <summary>
        /// IsValid
        /// </summary>
        public bool IsValid
        {
            get
            {
                return mIIsmPipingNode.IsValid;
            }
        }

        IIsmModel IIsmObject.Model
        {
            get
            {
                // Like the other object getters, a fresh CIIsmModel is built on each read, and
                // null passes through unwrapped.
                if (mIIsmPipingNode.Model == null) { return null; }
                return new ValleDor.CIIsmModel(mIIsmPipingNode.Model);
            }
        }

        Bentley.Structural.Ism.Api_7_0.IsmObjectType IIsmObject.IsmType
        {
            get
            {
                // The cast relies on Bentley.Structural.Ism.Api_7_0.IsmObjectType sharing numeric values with the
                // wrapped enum; a value with no named member still passes through unchanged.
                return (Bentley.Structural.Ism.Api_7_0.IsmObjectType) mIIsmPipingNode.IsmType;
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmPipingNode.Name;
            }
            set
            {
                mIIsmPipingNode.Name = value;
            }
        }

        /// <summary>
        /// IsSubObject
        /// </summary>
        public bool IsSubObject
        {
            get
            {
                return mIIsmPipingNode.IsSubObject;
            }
        }

        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmPipingNode.ShadowObject == null) { return null; }
                return new ValleDor.CIIsmObject(mIIsmPipingNode.ShadowObject);
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                // Returns null rather than an empty list when the native object has no
                // substructure list.
                if (mIIsmPipingNode.AssignedToSubStructures != null) { return new ValleDor.CIList_IIsmSubStructure_(mIIsmPipingNode.AssignedToSubStructures); }
                return null;
            }
        }

        /// <summary>
        /// Get the wrapped interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingNode GetInterface()
        {
            // Hands out the raw native reference itself, giving callers direct access that
            // bypasses this wrapper.
            return mIIsmPipingNode;
        }

        bool IIsmNode.CopyShadowId(double tolerance)
        {
            return mIIsmPipingNode.CopyShadowId(tolerance);
        }

        bool IIsmNode.AddMember(IIsmMember member)
        {
            // The member wrapper is unwrapped first, so a null member throws
            // NullReferenceException; the native bool result is returned unchanged.
            return mIIsmPipingNode.AddMember(member.GetInterface());
        }

        void IIsmNode.AddMembers(IList_IIsmMember_ members)
        {
            mIIsmPipingNode.AddMembers(members.GetInterface());
        }

        bool IIsmNode.RemoveMember(IIsmMember member)
        {
            return mIIsmPipingNode.RemoveMember(member.GetInterface());
        }

        bool IIsmNode.TouchesStory(IIsmStory story)
        {
            return mIIsmPipingNode.TouchesStory(story.GetInterface());
        }

        IList_IIsmStory_ IIsmNode.StoriesTouched()
        {
            // Unlike Members, there is no null test here; the result of StoriesTouched is always
            // passed to a new list wrapper, whatever the native call returned.
            return new ValleDor.CIList_IIsmStory_(mIIsmPipingNode.StoriesTouched());
        }

        void IIsmObject.RemoveFromModel()
        {
            mIIsmPipingNode.RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmPipingNode.ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmPipingNode.CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmPipingNode.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return mIIsmPipingNode.SupportsCommand(command);
        }

        object IIsmObject.Command(string command, CalteRio.Object_Array parameters)
        {
            // Only the parameter array is unwrapped; the native result is returned as a plain
            // object without wrapping, so callers receive native types.
            return mIIsmPipingNode.Command(command, parameters.GetInterface());
        }

        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // Comparison happens entirely on the native side after unwrapping the other object, so
            // any wrapper of the same native object compares the same way.
            return mIIsmPipingNode.EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmPipingNode.DifferencesFrom(otherObject.GetInterface());
        }

        ValleDor.IList_IIsmStandardsError_ IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks)
        {
            // The skip list is unwrapped and the native error list is always wrapped in a new list
            // object, with no null test.
            return new ValleDor.CIList_IIsmStandardsError_(mIIsmPipingNode.StandardsCheck(skipChecks.GetInterface()));
        }

        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmPipingNode.AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmPipingNode.RemoveFromSubStructure(subStructure.GetInterface());
        }

        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Property values cross in both directions unwrapped: GetProperty returns the native
            // object as is, and SetProperty forwards whatever object it is given without calling
            // GetInterface on it.
            return mIIsmPipingNode.GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmPipingNode.GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmPipingNode.SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmPipingNode.IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmPipingNode.IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmPipingNode.ClearProperty(propertyName);
        }

        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo nativeReturn = mIIsmPipingNode.GetPropertyInfo(propertyName);
            // A missing property info yields null instead of an empty wrapper, matching the
            // Location and Model getters.
            if (nativeReturn == null) { return null; }
            return new ValleDor.CIIsmPropertyInfo(nativeReturn);
        }

        CalteRio.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // This and the other property-name list methods wrap each native result in a new
            // CalteRio string list, with no null test.
            return new CalteRio.CIList_string_(mIIsmPipingNode.SupportedProperties());
        }

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CalteRio.CIList_string_(mIIsmPipingNode.DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmPipingNode.GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmPipingNode.SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmPipingNode.GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmPipingNode.SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmPipingNode.ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmPipingNode.ClearAllCustomProperties();
        }

        CalteRio.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CalteRio.CIList_string_(mIIsmPipingNode.DefinedCustomProperties());
        }

        void IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep)
        {
            // The keep list is unwrapped before forwarding, so a null list throws here instead of
            // clearing everything.
            mIIsmPipingNode.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmNode IIsmNode.GetInterface()
        {
            // Returning the piping node reference as the base node type compiles only because the
            // native piping node type converts implicitly to it; the same holds for the object and
            // property holder versions below, so all three hand back one object.
            return mIIsmPipingNode;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmPipingNode;
        }

        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmPipingNode;
        }

        /// <summary>
        /// Gets the object instance to which this object refers, if it is available.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            // Returns the same native reference as GetInterface, but typed as object, for callers
            // that only know this wrapper through ITypeCast.
            return mIIsmPipingNode;
        }
    }
}
