/*
 * Adapts one Bentley ISM piping line to the ValleDor interfaces by keeping a single reference, set
 * in the constructor, and passing each call through to it. Calls that return ISM objects or lists
 * wrap the result in a matching C-prefixed ValleDor or CalteRio class, built fresh on each call.
 * Every single object, and some of the lists, is tested for null before it is wrapped. Arguments
 * that arrive as ValleDor or CalteRio wrappers go the other way: each is unwrapped through its
 * GetInterface method before the call is forwarded. The three GetInterface methods and
 * GetOriginalObject all return the same wrapped reference, which lets other wrappers unwrap this
 * one.
 */
namespace ValleDor
{

    /// <summary>
    /// Only the ValleDor interfaces are meant to reach COM clients. Most members are explicit
    /// interface implementations, so callers must go through those interfaces. Every call is
    /// forwarded to the one wrapped line.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPipingLine : ValleDor.ITypeCast, ValleDor.IIsmPipingLine, ValleDor.IIsmObject, ValleDor.IIsmPropertyHolder
    {

        #region private variables
        /// <summary>
        /// The single wrapped line, assigned only in the constructor. Every member of the class
        /// reads from or writes through it. It is also the reference handed back by all three
        /// GetInterface methods and by GetOriginalObject.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLine mIIsmPipingLine;
        #endregion

        #region constructor
        /// <summary>
        /// The argument is stored as given, with no null check. A null here shows up only later, as
        /// a NullReferenceException from the first member that touches the line.
        /// </summary>
        public CIIsmPipingLine(Bentley.Structural.Ism.Api_7_0.IIsmPipingLine IIsmPipingLine)
        {
            mIIsmPipingLine = IIsmPipingLine;
        }
        #endregion

        #region public properties
        public string Tag
        {
            get
            {
                string returnValue;
                // Tag is read from the wrapped line on every get and is never cached, so a change
                // made on the underlying object is visible here at once.
                returnValue = mIIsmPipingLine.Tag;
                return returnValue;
            }
            set
            {
                // The value is written through unchanged, null included; any rule on what a tag
                // may hold is left to the wrapped line.
                mIIsmPipingLine.Tag = value;
            }
        }
        #endregion
        #region GetInterface
        /// <summary>
        /// Public and typed as the piping-line interface itself, so .NET code holding this concrete
        /// class can unwrap it without a cast. The attribute keeps it off the COM surface, since it
        /// exposes the Bentley type.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_7_0.IIsmPipingLine GetInterface()
        {
            return mIIsmPipingLine;
        }
        #endregion
        #region public methods
        #region AddFlangeComponent
        /// <summary>
        /// Each Add method passes the id straight through, then wraps the new component in its
        /// matching ValleDor class. A null result is returned as null rather than wrapped. This
        /// keeps COM callers from receiving a wrapper around nothing.
        /// </summary>
        ValleDor.IIsmPipingFlangeComponent ValleDor.IIsmPipingLine.AddFlangeComponent(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingFlangeComponent returnValueIIsmPipingFlangeComponent;
            // The (string) cast changes nothing, because id is already a string. This method does
            // no checking of its own, so an empty, null or repeated id reaches the wrapped line
            // unchanged.
            returnValueIIsmPipingFlangeComponent = mIIsmPipingLine.AddFlangeComponent((string)id);
            if( returnValueIIsmPipingFlangeComponent == null)
            {
                return null;
            }
            // A new wrapper is built for each non-null result and is not stored, so this class
            // keeps no record of the components it has added.
            return new CIIsmPipingFlangeComponent(returnValueIIsmPipingFlangeComponent);
        }
        #endregion
        #region AddFlexibleJointComponent
        ValleDor.IIsmPipingFlexibleJointComponent ValleDor.IIsmPipingLine.AddFlexibleJointComponent(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent returnValueIIsmPipingFlexibleJointComponent;
            returnValueIIsmPipingFlexibleJointComponent = mIIsmPipingLine.AddFlexibleJointComponent((string)id);
            if( returnValueIIsmPipingFlexibleJointComponent == null)
            {
                return null;
            }
            return new CIIsmPipingFlexibleJointComponent(returnValueIIsmPipingFlexibleJointComponent);
        }
        #endregion
        #region AddValveComponent
        ValleDor.IIsmPipingValveComponent ValleDor.IIsmPipingLine.AddValveComponent(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent returnValueIIsmPipingValveComponent;
            returnValueIIsmPipingValveComponent = mIIsmPipingLine.AddValveComponent((string)id);
            if( returnValueIIsmPipingValveComponent == null)
            {
                return null;
            }
            return new CIIsmPipingValveComponent(returnValueIIsmPipingValveComponent);
        }
        #endregion
        #region AddRunComponent
        ValleDor.IIsmPipingRunComponent ValleDor.IIsmPipingLine.AddRunComponent(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingRunComponent returnValueIIsmPipingRunComponent;
            returnValueIIsmPipingRunComponent = mIIsmPipingLine.AddRunComponent((string)id);
            if( returnValueIIsmPipingRunComponent == null)
            {
                return null;
            }
            return new CIIsmPipingRunComponent(returnValueIIsmPipingRunComponent);
        }
        #endregion
        #region AddBendComponent
        ValleDor.IIsmPipingBendComponent ValleDor.IIsmPipingLine.AddBendComponent(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingBendComponent returnValueIIsmPipingBendComponent;
            returnValueIIsmPipingBendComponent = mIIsmPipingLine.AddBendComponent((string)id);
            if( returnValueIIsmPipingBendComponent == null)
            {
                return null;
            }
            return new CIIsmPipingBendComponent(returnValueIIsmPipingBendComponent);
        }
        #endregion
        #region AddReducerComponent
        ValleDor.IIsmPipingReducerComponent ValleDor.IIsmPipingLine.AddReducerComponent(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingReducerComponent returnValueIIsmPipingReducerComponent;
            returnValueIIsmPipingReducerComponent = mIIsmPipingLine.AddReducerComponent((string)id);
            if( returnValueIIsmPipingReducerComponent == null)
            {
                return null;
            }
            return new CIIsmPipingReducerComponent(returnValueIIsmPipingReducerComponent);
        }
        #endregion
        #region AddNozzleComponent
        ValleDor.IIsmPipingNozzleComponent ValleDor.IIsmPipingLine.AddNozzleComponent(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingNozzleComponent returnValueIIsmPipingNozzleComponent;
            returnValueIIsmPipingNozzleComponent = mIIsmPipingLine.AddNozzleComponent((string)id);
            if( returnValueIIsmPipingNozzleComponent == null)
            {
                return null;
            }
            return new CIIsmPipingNozzleComponent(returnValueIIsmPipingNozzleComponent);
        }
        #endregion
        #region AddSpringSupport
        /// <summary>
        /// The support Add methods follow the same steps: forward, test for null, then wrap. They
        /// are explicit implementations of ValleDor.IIsmPipingLine, so adding another kind takes a
        /// method on that interface, a method here and a wrapper class of the same shape.
        /// </summary>
        ValleDor.IIsmPipingSpringSupport ValleDor.IIsmPipingLine.AddSpringSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingSpringSupport returnValueIIsmPipingSpringSupport;
            returnValueIIsmPipingSpringSupport = mIIsmPipingLine.AddSpringSupport((string)id);
            if( returnValueIIsmPipingSpringSupport == null)
            {
                return null;
            }
            return new CIIsmPipingSpringSupport(returnValueIIsmPipingSpringSupport);
        }
        #endregion
        #region AddConstantSupport
        ValleDor.IIsmPipingConstantSupport ValleDor.IIsmPipingLine.AddConstantSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport returnValueIIsmPipingConstantSupport;
            returnValueIIsmPipingConstantSupport = mIIsmPipingLine.AddConstantSupport((string)id);
            if( returnValueIIsmPipingConstantSupport == null)
            {
                return null;
            }
            return new CIIsmPipingConstantSupport(returnValueIIsmPipingConstantSupport);
        }
        #endregion
        #region AddVStopSupport
        ValleDor.IIsmPipingVStopSupport ValleDor.IIsmPipingLine.AddVStopSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport returnValueIIsmPipingVStopSupport;
            returnValueIIsmPipingVStopSupport = mIIsmPipingLine.AddVStopSupport((string)id);
            if( returnValueIIsmPipingVStopSupport == null)
            {
                return null;
            }
            return new CIIsmPipingVStopSupport(returnValueIIsmPipingVStopSupport);
        }
        #endregion
        #region AddInclineSupport
        ValleDor.IIsmPipingInclineSupport ValleDor.IIsmPipingLine.AddInclineSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport returnValueIIsmPipingInclineSupport;
            returnValueIIsmPipingInclineSupport = mIIsmPipingLine.AddInclineSupport((string)id);
            if( returnValueIIsmPipingInclineSupport == null)
            {
                return null;
            }
            return new CIIsmPipingInclineSupport(returnValueIIsmPipingInclineSupport);
        }
        #endregion
        #region AddLineStopSupport
        ValleDor.IIsmPipingLineStopSupport ValleDor.IIsmPipingLine.AddLineStopSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport returnValueIIsmPipingLineStopSupport;
            returnValueIIsmPipingLineStopSupport = mIIsmPipingLine.AddLineStopSupport((string)id);
            if( returnValueIIsmPipingLineStopSupport == null)
            {
                return null;
            }
            return new CIIsmPipingLineStopSupport(returnValueIIsmPipingLineStopSupport);
        }
        #endregion
        #region AddGuideSupport
        ValleDor.IIsmPipingGuideSupport ValleDor.IIsmPipingLine.AddGuideSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingGuideSupport returnValueIIsmPipingGuideSupport;
            returnValueIIsmPipingGuideSupport = mIIsmPipingLine.AddGuideSupport((string)id);
            if( returnValueIIsmPipingGuideSupport == null)
            {
                return null;
            }
            return new CIIsmPipingGuideSupport(returnValueIIsmPipingGuideSupport);
        }
        #endregion
        #region AddRotationSupport
        ValleDor.IIsmPipingRotationSupport ValleDor.IIsmPipingLine.AddRotationSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingRotationSupport returnValueIIsmPipingRotationSupport;
            returnValueIIsmPipingRotationSupport = mIIsmPipingLine.AddRotationSupport((string)id);
            if( returnValueIIsmPipingRotationSupport == null)
            {
                return null;
            }
            return new CIIsmPipingRotationSupport(returnValueIIsmPipingRotationSupport);
        }
        #endregion
        #region AddDamperSupport
        ValleDor.IIsmPipingDamperSupport ValleDor.IIsmPipingLine.AddDamperSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport returnValueIIsmPipingDamperSupport;
            returnValueIIsmPipingDamperSupport = mIIsmPipingLine.AddDamperSupport((string)id);
            if( returnValueIIsmPipingDamperSupport == null)
            {
                return null;
            }
            return new CIIsmPipingDamperSupport(returnValueIIsmPipingDamperSupport);
        }
        #endregion
        #region AddTieLinkSupport
        ValleDor.IIsmPipingTieLinkSupport ValleDor.IIsmPipingLine.AddTieLinkSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport returnValueIIsmPipingTieLinkSupport;
            returnValueIIsmPipingTieLinkSupport = mIIsmPipingLine.AddTieLinkSupport((string)id);
            if( returnValueIIsmPipingTieLinkSupport == null)
            {
                return null;
            }
            return new CIIsmPipingTieLinkSupport(returnValueIIsmPipingTieLinkSupport);
        }
        #endregion
        #region AddAnchorSupport
        ValleDor.IIsmPipingAnchorSupport ValleDor.IIsmPipingLine.AddAnchorSupport(string id)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPipingAnchorSupport returnValueIIsmPipingAnchorSupport;
            returnValueIIsmPipingAnchorSupport = mIIsmPipingLine.AddAnchorSupport((string)id);
            if( returnValueIIsmPipingAnchorSupport == null)
            {
                return null;
            }
            return new CIIsmPipingAnchorSupport(returnValueIIsmPipingAnchorSupport);
        }
        #endregion
        #endregion
        #region public properties
        ValleDor.IList_IIsmPipingMember_ ValleDor.IIsmPipingLine.Members
        {
            get
            {
                ValleDor.IList_IIsmPipingMember_ returnValue;
                // The underlying Members property is read twice, once for this test and again for
                // the wrapper below. A null list comes back as null rather than as an empty
                // wrapped list.
                if( mIIsmPipingLine.Members == null)
                {
                    return null;
                }
                // Each get builds a new list wrapper, so two reads give two different objects.
                // Compare their contents, not their references.
                returnValue = new CIList_IIsmPipingMember_(mIIsmPipingLine.Members);
                return returnValue;
            }
        }
        #endregion
        #region IIsmObject
        /// <summary>
        /// The second GetInterface, reachable only through IIsmObject, returns the same wrapped
        /// line typed as the base object interface. EquivalentTo and DifferencesFrom call this
        /// method on the other object to unwrap it.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmObject ValleDor.IIsmObject.GetInterface()
        {
            return mIIsmPipingLine;
        }
        #region public properties
        /// <summary>
        /// Id, ShortId, IsValid, Name and IsSubObject are public rather than explicit, so they can
        /// be reached through the class type as well as the interface. Each one reads or writes the
        /// wrapped line directly, with no caching.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmPipingLine.Id;
            }
        }

        public string ShortId
        {
            get
            {
                return mIIsmPipingLine.ShortId;
            }
        }

        public bool IsValid
        {
            get
            {
                return mIIsmPipingLine.IsValid;
            }
        }

        ValleDor.IIsmModel ValleDor.IIsmObject.Model
        {
            get
            {
                if( mIIsmPipingLine.Model == null)
                {
                    return null;
                }
                // The model is read once for the null test and again for wrapping, and a new
                // CIIsmModel is made on every get.
                return new CIIsmModel(mIIsmPipingLine.Model);
            }
        }

        /// <summary>
        /// This cast converts by numeric value, so it relies on both enums giving each object type
        /// the same number. A value with no named ValleDor member still passes through as a bare
        /// number.
        /// </summary>
        Bentley.Structural.Ism.Api_7_0.IsmObjectType ValleDor.IIsmObject.IsmType
        {
            get
            {
                return (Bentley.Structural.Ism.Api_7_0.IsmObjectType) mIIsmPipingLine.IsmType;
            }
        }

        public string Name
        {
            get
            {
                return mIIsmPipingLine.Name;
            }
            set
            {
                mIIsmPipingLine.Name = value;
            }
        }

        public bool IsSubObject
        {
            get
            {
                return mIIsmPipingLine.IsSubObject;
            }
        }

        ValleDor.IIsmObject ValleDor.IIsmObject.ShadowObject
        {
            get
            {
                ValleDor.IIsmObject returnValue;
                if( mIIsmPipingLine.ShadowObject == null)
                {
                    return null;
                }
                // The shadow object is wrapped in the general CIIsmObject class whatever its
                // concrete kind, so callers receive only the IIsmObject members through it. The
                // cast only retypes the value for that constructor.
                returnValue = new CIIsmObject((Bentley.Structural.Ism.Api_7_0.IIsmObject)mIIsmPipingLine.ShadowObject);
                return returnValue;
            }
        }

        ValleDor.IList_IIsmSubStructure_ ValleDor.IIsmObject.AssignedToSubStructures
        {
            get
            {
                // A null list passes through as null; otherwise a fresh list wrapper is made on
                // every get, as with Members.
                if( mIIsmPipingLine.AssignedToSubStructures == null)
                {
                    return null;
                }
                return new CIList_IIsmSubStructure_(mIIsmPipingLine.AssignedToSubStructures);
            }
        }
        #endregion
        #region public methods
        void ValleDor.IIsmObject.RemoveFromModel()
        {
            // After this call the field still holds the same reference. Nothing here clears or
            // marks it, so later calls still forward to the removed line.
            mIIsmPipingLine.RemoveFromModel();
        }
        string ValleDor.IIsmObject.ErrorReportingTag(bool longTag)
        {
            // longTag is passed unchanged; the form of the returned text comes entirely from the
            // wrapped line.
            return mIIsmPipingLine.ErrorReportingTag(longTag);
        }
        bool ValleDor.IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmPipingLine.CopyShadowProperty(propertyName);
        }
        bool ValleDor.IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmPipingLine.CopyAllShadowProperties();
        }
        bool ValleDor.IIsmObject.SupportsCommand(string command)
        {
            return mIIsmPipingLine.SupportsCommand(command);
        }
        object ValleDor.IIsmObject.Command(string command, CalteRio.Object_Array parameters)
        {
            // parameters is unwrapped through its GetInterface first, so a null parameters
            // argument raises a NullReferenceException here instead of reaching the wrapped line.
            // The result is returned as is, with no ValleDor wrapping.
            return mIIsmPipingLine.Command(command, parameters.GetInterface());
        }
        bool ValleDor.IIsmObject.EquivalentTo(ValleDor.IIsmObject otherObject)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmObject setValueotherObject;
            // otherObject is unwrapped to its Bentley object, so the comparison runs between the
            // two underlying objects, not between wrappers. A null otherObject throws a
            // NullReferenceException before the forward.
            setValueotherObject = (Bentley.Structural.Ism.Api_7_0.IIsmObject)otherObject.GetInterface();
            return mIIsmPipingLine.EquivalentTo(setValueotherObject);
        }
        string ValleDor.IIsmObject.DifferencesFrom(ValleDor.IIsmObject otherObject)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmObject setValueotherObject;
            // Unwrapped the same way as in EquivalentTo; the returned text is passed back
            // unchanged.
            setValueotherObject = (Bentley.Structural.Ism.Api_7_0.IIsmObject)otherObject.GetInterface();
            return mIIsmPipingLine.DifferencesFrom(setValueotherObject);
        }
        ValleDor.IList_IIsmStandardsError_ ValleDor.IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks)
        {
            ValleDor.IList_IIsmStandardsError_ returnValue;
            System.Collections.Generic.IEnumerable<string> setValueskipChecks;
            // This is an explicit reference cast. It throws an InvalidCastException if the object
            // behind skipChecks does not implement IEnumerable<string>, and a null skipChecks
            // throws on GetInterface.
            setValueskipChecks = (System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface();
            // Unlike Members, the result is wrapped without a null test, so a null from the
            // wrapped line still yields a wrapper object.
            returnValue = new CIList_IIsmStandardsError_(mIIsmPipingLine.StandardsCheck(setValueskipChecks));
            return returnValue;
        }
        void ValleDor.IIsmObject.AssignToSubStructure(ValleDor.IIsmSubStructure subStructure)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmSubStructure setValuesubStructure;
            // The substructure's own GetInterface already yields the Bentley type, so no cast is
            // needed. A null subStructure throws before the forward.
            setValuesubStructure = subStructure.GetInterface();
            mIIsmPipingLine.AssignToSubStructure(setValuesubStructure);
        }
        void ValleDor.IIsmObject.RemoveFromSubStructure(ValleDor.IIsmSubStructure subStructure)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmSubStructure setValuesubStructure;
            // Unwrapped the same way as in AssignToSubStructure before the removal is forwarded.
            setValuesubStructure = subStructure.GetInterface();
            mIIsmPipingLine.RemoveFromSubStructure(setValuesubStructure);
        }
        #endregion

        #endregion

        #region IIsmPropertyHolder
        /// <summary>
        /// The third GetInterface, typed as the property holder interface. All three return the one
        /// wrapped line, so the same object backs the piping line, object and property holder
        /// views.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder ValleDor.IIsmPropertyHolder.GetInterface()
        {
            return mIIsmPipingLine;
        }
        #region public methods
        object ValleDor.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Names are handed over as given, and values come back as plain object with no
            // wrapping, so any conversion is the caller's task.
            return mIIsmPipingLine.GetProperty(propertyName);
        }
        object ValleDor.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            // Both the name and the default value are passed unchanged. Any choice between the
            // stored value and the default is made by the wrapped line, not here.
            return mIIsmPipingLine.GetPropertyOrDefault(propertyName, defaultValue);
        }
        void ValleDor.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            // Nothing is checked here before setting. Whether an unsupported name or a value of
            // the wrong type is refused is decided by the wrapped line.
            mIIsmPipingLine.SetProperty(propertyName, value);
        }
        bool ValleDor.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmPipingLine.IsPropertySupported(propertyName);
        }
        bool ValleDor.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmPipingLine.IsPropertyDefined(propertyName);
        }
        void ValleDor.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmPipingLine.ClearProperty(propertyName);
        }
        ValleDor.IIsmPropertyInfo ValleDor.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo returnValueIIsmPropertyInfo;
            // The only single-object result in this region that gets wrapped. Like the Add
            // methods, it maps null to null.
            returnValueIIsmPropertyInfo = mIIsmPipingLine.GetPropertyInfo((string)propertyName);
            if( returnValueIIsmPropertyInfo == null)
            {
                return null;
            }
            return new CIIsmPropertyInfo(returnValueIIsmPropertyInfo);
        }
        CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.SupportedProperties()
        {
            // This method and the two other string-list methods wrap whatever the wrapped line
            // returns in a new CalteRio string list, without a null test, so each call yields a
            // fresh wrapper.
            return new CalteRio.CIList_string_(mIIsmPipingLine.SupportedProperties());
        }
        CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedProperties()
        {
            return new CalteRio.CIList_string_(mIIsmPipingLine.DefinedProperties());
        }
        string ValleDor.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // The user value string is passed both ways unchanged; any parsing or formatting of it
            // happens in the wrapped line.
            return mIIsmPipingLine.GetUserValueString(propertyName);
        }
        void ValleDor.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmPipingLine.SetUserValueString(propertyName, userValue);
        }
        string ValleDor.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            // Custom property values are strings in both directions, unlike GetProperty and
            // SetProperty, which use object.
            return mIIsmPipingLine.GetCustomProperty(propertyName);
        }
        void ValleDor.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmPipingLine.SetCustomProperty(propertyName, value);
        }
        void ValleDor.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmPipingLine.ClearCustomProperty(propertyName);
        }
        void ValleDor.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmPipingLine.ClearAllCustomProperties();
        }
        CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CalteRio.CIList_string_(mIIsmPipingLine.DefinedCustomProperties());
        }
        void ValleDor.IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep)
        {
            // propertiesToKeep is unwrapped to the underlying string list first, so a null
            // argument throws a NullReferenceException here. An empty list is passed along like
            // any other.
            mIIsmPipingLine.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        #endregion

        #endregion

        #region ITypeCast
        /// <summary>
        /// Part of ITypeCast: returns the wrapped line typed as object, the same reference each
        /// GetInterface returns, for code that needs the underlying object without knowing its
        /// interface type. Kept off COM like the GetInterface methods.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmPipingLine;
        }
        #endregion
    }

}
