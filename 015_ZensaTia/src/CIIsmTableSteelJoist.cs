/*
 * Forwards every call on the ZensaTia joist interfaces to a single library table steel joist,
 * converting values where they cross between the two type systems. Simple values and strings pass
 * through directly. Enum outputs go through library-typed locals and a cast. Object and list
 * results are wrapped in new ZensaTia wrapper objects: some getters turn a null result into null,
 * while others wrap without testing. ZensaTia arguments are unwrapped through their GetInterface
 * before they reach the library. The only state kept here is the wrapped object and three adapters
 * built in the constructor, so no call order is needed after construction.
 */
namespace ZensaTia
{
    /// <summary>
    /// Adapter that lets COM clients reach a library table steel joist through the ZensaTia
    /// interfaces. Every member forwards to the one wrapped library object, so reads always reflect
    /// its current state and nothing is cached here except the three nullable-value adapters.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmTableSteelJoist : ITypeCast, IIsmTableSteelJoist, IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The library object behind every member. It is set once in the constructor and never
        /// reassigned, so each GetInterface below hands back this same reference.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist mIIsmTableSteelJoist;
        /// <summary>
        /// All three adapters are built once from the same library object, so each read of
        /// MassPerLength, Bearing or JoistKind returns the same adapter instance rather than a new
        /// one.
        /// </summary>
        private CIIsmTableSteelJoist_MassPerLength mMassPerLength;
        private CIIsmTableSteelJoist_Bearing mBearing;
        private CIIsmTableSteelJoist_JoistKind mJoistKind;
        /// <summary>
        /// The argument is not checked for null. Every forwarding member dereferences the stored
        /// reference, so a null passed here only shows up when a member is first used.
        /// </summary>
        public CIIsmTableSteelJoist(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist IIsmTableSteelJoist)
        {
            mIIsmTableSteelJoist = IIsmTableSteelJoist;
            mMassPerLength = new CIIsmTableSteelJoist_MassPerLength(IIsmTableSteelJoist);
            mBearing = new CIIsmTableSteelJoist_Bearing(IIsmTableSteelJoist);
            mJoistKind = new CIIsmTableSteelJoist_JoistKind(IIsmTableSteelJoist);
        }
        /// <summary>
        /// Plain values and strings such as these are returned as the library gives them, with no
        /// conversion.
        /// </summary>
        public bool IsProxyJoist
        {
            get { return mIIsmTableSteelJoist.IsProxyJoist; }
        }
        public string Organization
        {
            get { return mIIsmTableSteelJoist.Organization; }
        }
        public string Revision
        {
            get { return mIIsmTableSteelJoist.Revision; }
        }
        public string JoistName
        {
            get { return mIIsmTableSteelJoist.JoistName; }
        }
        /// <summary>
        /// Returns the adapter built in the constructor, not a copy of a value, so the same object
        /// comes back on every read.
        /// </summary>
        public WellaNor.INullableDouble MassPerLength
        {
            get { return mMassPerLength; }
        }
        public INullableIsmSteelJoistBearing Bearing
        {
            get { return mBearing; }
        }
        public INullableIsmSteelJoistKind JoistKind
        {
            get { return mJoistKind; }
        }
        /// <summary>
        /// Implemented explicitly, so it is reachable only through an IIsmSection reference.
        /// </summary>
        IList_IIsmCurveMember_ IIsmSection.UsedByCurveMembers
        {
            get
            {
                // The library property is read twice, once for the null test and once to wrap. A
                // null list stays null instead of becoming a wrapper around null.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmTableSteelJoist).UsedByCurveMembers != null)
                {
                    return new CIList_IIsmCurveMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmTableSteelJoist).UsedByCurveMembers);
                }
                return null;
            }
        }
        public bool IncludesMaterial
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmSection)mIIsmTableSteelJoist)).IncludesMaterial; }
        }
        public string Id
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist)).Id; }
        }
        public string ShortId
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist)).ShortId; }
        }
        public bool IsValid
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist)).IsValid; }
        }
        /// <summary>
        /// Each read wraps the library model in a new CIIsmModel, so two reads give distinct
        /// wrapper objects; a null model gives null.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).Model == null)
                {
                    return null;
                }
                return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).Model);
            }
        }
        IsmObjectType IIsmObject.IsmType
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist)).IsmType; }
        }
        public string Name
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist)).Name; }
            // The setter writes straight through to the library object; nothing is stored in this
            // class.
            set { (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist)).Name = value; }
        }
        public bool IsSubObject
        {
            get { return (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist)).IsSubObject; }
        }
        /// <summary>
        /// A non-null shadow object is wrapped in a CIIsmObject rather than in a joist-specific
        /// wrapper.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).ShadowObject == null)
                {
                    return null;
                }
                return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).ShadowObject);
            }
        }
        /// <summary>
        /// Same null handling as UsedByCurveMembers: a null library list is returned as null, and
        /// anything else gets a new list wrapper on each read.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).AssignedToSubStructures);
                }
                return null;
            }
        }
        /// <summary>
        /// Hidden from COM because it returns the library type, which COM clients cannot use; other
        /// ZensaTia wrappers call it to unwrap arguments.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist GetInterface()
        {
            return mIIsmTableSteelJoist;
        }
        /// <summary>
        /// The library fills its own bearing enum, which is then cast to the ZensaTia enum by
        /// numeric value, so the two enums must keep matching values.
        /// </summary>
        bool IIsmParametricSteelJoist.GetParallelChord(out double depth, out IsmSteelJoistBearing bearing)
        {
            // Only the bearing needs a library-typed local and a cast before it reaches the
            // caller's out parameter; depth is a double that the library writes directly.
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing bearing_I = default(Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing);
            bool RetVal = (((Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist)mIIsmTableSteelJoist).GetParallelChord(out depth, out bearing_I));
            bearing = (global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing)bearing_I;
            // The library's success flag is returned unchanged, and bearing is assigned whether
            // that flag is true or false.
            return RetVal;
        }
        /// <summary>
        /// Both limit state and bearing are cast by numeric value, so the ZensaTia and library
        /// enums must stay aligned.
        /// </summary>
        bool IIsmParametricSteelJoist.GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing)
        {
            // Only the two enum outputs need locals. Depth, spaces and pointLoad are plain types
            // that the library writes straight into the caller's variables.
            Bentley.Structural.Ism.Api_5_0.IsmLimitState loadKind_I = default(Bentley.Structural.Ism.Api_5_0.IsmLimitState);
            Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing bearing_I = default(Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing);
            bool RetVal = (((Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist)mIIsmTableSteelJoist).GetSjiGirderParallelChord(out depth, out spaces, out pointLoad, out loadKind_I, out bearing_I));
            loadKind = (global::Bentley.Structural.Ism.Api_5_0.IsmLimitState)loadKind_I;
            bearing = (global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing)bearing_I;
            return RetVal;
        }
        /// <summary>
        /// The span length is passed through unchanged. The three outputs come back as library
        /// objects and are each wrapped before returning.
        /// </summary>
        bool IIsmSteelJoist.GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList_IIsmLineSegment2D_ web)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D topChord_I = default(Bentley.Structural.Ism.Api_5_0.IIsmCurve2D);
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D bottomChord_I = default(Bentley.Structural.Ism.Api_5_0.IIsmCurve2D);
            System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> web_I = default(System.Collections.Generic.IList<Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D>);
            bool RetVal = (((Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist)mIIsmTableSteelJoist).GetProfile(spanLength, out topChord_I, out bottomChord_I, out web_I));
            // All three outputs are wrapped without a null test, so the caller gets new wrapper
            // objects on every call, even when the library returns false.
            topChord = new ZensaTia.CIIsmCurve2D(topChord_I);
            bottomChord = new ZensaTia.CIIsmCurve2D(bottomChord_I);
            web = new ZensaTia.CIList_IIsmLineSegment2D_(web_I);
            return RetVal;
        }
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).SupportsCommand(command);
        }
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            // parameters is unwrapped through GetInterface, so it must be non-null. The library's
            // result object is passed back without wrapping.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).Command(command, parameters.GetInterface());
        }
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The comparison runs on the underlying library objects. otherObject is unwrapped
            // first, so it must be non-null, and which wrapper instance it is plays no part.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).DifferencesFrom(otherObject.GetInterface());
        }
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            // The skip list is unwrapped and the error list is wrapped, with no null test on
            // either side.
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).StandardsCheck(skipChecks.GetInterface()));
        }
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmTableSteelJoist).RemoveFromSubStructure(subStructure.GetInterface());
        }
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // Property values travel as untyped objects, so reads and writes through this holder
            // pass values through without any conversion.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).ClearProperty(propertyName);
        }
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // Unlike the list-returning members below, this result is null-tested, so a missing
            // info object reaches the caller as null rather than as a wrapper.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo RetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).GetPropertyInfo(propertyName);
            if (RetVal == null) return null;
            return new CIIsmPropertyInfo(RetVal);
        }
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // A new string-list wrapper is created on every call, here and in DefinedProperties
            // and DefinedCustomProperties.
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).SupportedProperties());
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).DefinedProperties());
        }
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).SetUserValueString(propertyName, userValue);
        }
        /// <summary>
        /// Custom properties are string-valued and managed entirely by the library; these members
        /// only forward.
        /// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).ClearAllCustomProperties();
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).DefinedCustomProperties());
        }
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmTableSteelJoist).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        /// <summary>
        /// Each per-interface GetInterface returns the same library reference. The return needs no
        /// cast because the library table joist interface converts implicitly to each of these
        /// interfaces.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist IIsmParametricSteelJoist.GetInterface()
        {
            return mIIsmTableSteelJoist;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSteelJoist IIsmSteelJoist.GetInterface()
        {
            return mIIsmTableSteelJoist;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSection IIsmSection.GetInterface()
        {
            return mIIsmTableSteelJoist;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmTableSteelJoist;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmTableSteelJoist;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmTableSteelJoist;
        }
    }
}
