/*
 * Adapts an underlying load object and an underlying load case object to the ZensaTia interfaces,
 * so callers work only with ZensaTia and WellaNor types. Each adapter keeps the one underlying
 * reference it was given at construction and forwards members to it. Objects that come back are
 * wrapped in new ZensaTia or WellaNor adapters, and a null result usually comes back as null.
 * ZensaTia arguments are unwrapped through their GetInterface methods before they are passed on.
 * The load case adapter also builds three helper objects for its nullable LoadCause, AnalysisKind
 * and IncludesSelfWeightLoads properties.
 */
using Bentley.Structural.Ism.Api_5_0;
using r = Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    using Bentley.Structural.Ism.Api_5_0;
    using WellaNor;

    /// <summary>
    /// Load applied to a member at a particular order in a particular load case
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmLoad: ITypeCast, IIsmLoad
    {
        /// <summary>
        /// The single underlying load that every member of this adapter reads from or writes to. It
        /// is set once in the constructor and never reassigned, so one adapter always stands for
        /// one underlying load.
        /// </summary>
        private global::Bentley.Structural.Ism.Api_5_0.IIsmLoad mIIsmLoad;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CIIsmLoad(global::Bentley.Structural.Ism.Api_5_0.IIsmLoad IIsmLoad)
        {
            // The argument is stored without a null check. A null reference is accepted here and
            // only fails, with a NullReferenceException, when a member first reads through it.
            mIIsmLoad = IIsmLoad;
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be reached only through a
        /// ZensaTia.IIsmLoad reference and not through a CIIsmLoad variable.
        /// </summary>
        IIsmLoadCase ZensaTia.IIsmLoad.LoadCase 
        { 
            get
            {
                // A null underlying load case is passed through as null rather than wrapped. This
                // lets callers test for a missing load case in the usual way.
                if (mIIsmLoad.LoadCase == null)
                {
                    return null;
                }
                else
                {
                    // A new CIIsmLoadCase is built on every read. Two reads therefore give
                    // different wrapper instances over the same underlying case, so compare them
                    // with EquivalentTo or by Id, not by reference.
                    return new CIIsmLoadCase(mIIsmLoad.LoadCase);
                }
            }
        }
            

        /// <summary>
        /// Id, ShortId and IsValid are public members of the class, so they can be called on a
        /// CIIsmLoad variable without a cast. The explicitly implemented members below cannot.
        /// </summary>
        public string Id { get { return mIIsmLoad.Id; } }


        public string ShortId { get { return mIIsmLoad.ShortId; } }


        public bool IsValid { get { return mIIsmLoad.IsValid; } }


        ZensaTia.IIsmModel ZensaTia.IIsmObject.Model 
        { 
            get
            {
                if (mIIsmLoad.Model == null)
                {
                    return null;
                }
                else
                {
                    // A new CIIsmModel wraps the owning model on each read, with the same null
                    // pass-through as LoadCase.
                    return new ZensaTia.CIIsmModel(mIIsmLoad.Model);
                }
            }
        }
            

        /// <summary>
        /// The object type comes back as the underlying enum value itself. No adapter is needed for
        /// a value type.
        /// </summary>
        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType { get { return mIIsmLoad.IsmType; } }


        /// <summary>
        /// Both the getter and the setter go straight to the underlying name. This wrapper does not
        /// cache or validate the value.
        /// </summary>
        public string Name { get { return mIIsmLoad.Name; } set { mIIsmLoad.Name = value; } }


        public bool IsSubObject { get { return mIIsmLoad.IsSubObject; } }


        ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject 
        { 
            get
            {
                if (mIIsmLoad.ShadowObject == null)
                {
                    return null;
                }
                else
                {
                    // The shadow object is wrapped in the general CIIsmObject adapter, not a
                    // load-specific one. Callers that need load members must get them some other
                    // way.
                    return new ZensaTia.CIIsmObject(mIIsmLoad.ShadowObject);
                }
            }
        }
            

        ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures 
        { 
            get
            {
                if (mIIsmLoad.AssignedToSubStructures == null)
                {
                    return null;
                }
                else
                {
                    // The underlying sub-structure list is wrapped in a list adapter rather than
                    // copied. A null list is returned as null.
                    return new ZensaTia.CIList_IIsmSubStructure_(mIIsmLoad.AssignedToSubStructures);
                }
            }
        }
            
        /// <summary>
        /// Get interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public global::Bentley.Structural.Ism.Api_5_0.IIsmLoad GetInterface() 
        { 
            // Returns the wrapped load with its own concrete interface type. Other adapters call
            // this to unwrap a ZensaTia load before they pass it to the underlying API.
            return mIIsmLoad; 
        }

        // IIsmLoad
        bool ZensaTia.IIsmLoad.IsStaticLoad()
        {
            return mIIsmLoad.IsStaticLoad();

        }

        void ZensaTia.IIsmObject.RemoveFromModel()
        {
            mIIsmLoad.RemoveFromModel();

        }

        string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmLoad.ErrorReportingTag(longTag);

        }

        bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmLoad.CopyShadowProperty(propertyName);

        }

        bool ZensaTia.IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmLoad.CopyAllShadowProperties();

        }

        bool ZensaTia.IIsmObject.SupportsCommand(string command)
        {
            return mIIsmLoad.SupportsCommand(command);

        }

        object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            // The WellaNor parameter array is unwrapped before forwarding. A null parameters
            // argument throws NullReferenceException here, before the underlying Command is
            // reached.
            return mIIsmLoad.Command(command, parameters.GetInterface());

        }

        bool ZensaTia.IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
        {
            // The other object is compared through its underlying interface. A null otherObject
            // throws at the GetInterface call.
            return mIIsmLoad.EquivalentTo(otherObject.GetInterface());

        }

        string ZensaTia.IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
        {
            return mIIsmLoad.DifferencesFrom(otherObject.GetInterface());

        }

        ZensaTia.IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            // Unlike the property getters, the result goes to the error-list adapter constructor
            // without a null check. Any ZensaTia wrapper can be passed in skipChecks because it is
            // unwrapped first.
            return new ZensaTia.CIList_IIsmStandardsError_(mIIsmLoad.StandardsCheck(skipChecks.GetInterface()));

        }

        void ZensaTia.IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            // The sub-structure adapter is unwrapped, and the underlying object does the
            // assignment. Its new membership then shows up in AssignedToSubStructures.
            mIIsmLoad.AssignToSubStructure(subStructure.GetInterface());

        }

        void ZensaTia.IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            mIIsmLoad.RemoveFromSubStructure(subStructure.GetInterface());

        }

        object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmLoad.GetProperty(propertyName);

        }

        object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            // The default value goes to the underlying call unchanged. This adapter adds no
            // fallback logic of its own.
            return mIIsmLoad.GetPropertyOrDefault(propertyName, defaultValue);

        }

        void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmLoad.SetProperty(propertyName, value);

        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmLoad.IsPropertySupported(propertyName);

        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmLoad.IsPropertyDefined(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmLoad.ClearProperty(propertyName);

        }

        ZensaTia.IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            var returnValue = mIIsmLoad.GetPropertyInfo(propertyName);
            // The property info is wrapped only when the underlying call returns one, so a null
            // result stays null.
            return returnValue == null ? null : new ZensaTia.CIIsmPropertyInfo(returnValue);

        }

        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
        {
            // Each call wraps the underlying string list in a new WellaNor adapter without a null
            // check. DefinedProperties and DefinedCustomProperties below work the same way.
            return new WellaNor.CIList_string_(mIIsmLoad.SupportedProperties());

        }

        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmLoad.DefinedProperties());

        }

        string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmLoad.GetUserValueString(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmLoad.SetUserValueString(propertyName, userValue);

        }

        string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmLoad.GetCustomProperty(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmLoad.SetCustomProperty(propertyName, value);

        }

        void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmLoad.ClearCustomProperty(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmLoad.ClearAllCustomProperties();

        }

        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmLoad.DefinedCustomProperties());

        }

        void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            // The keep-list is unwrapped to its underlying list first, so a null argument throws
            // before anything is cleared.
            mIIsmLoad.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());

        }

        /// <summary>
        /// These three explicit GetInterface methods return the same reference typed as different
        /// base interfaces. This compiles only because the underlying load interface converts
        /// implicitly to each of them, which lets any ZensaTia base-type view unwrap this adapter.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        r.IIsmSubObject ZensaTia.IIsmSubObject.GetInterface()
        {
            return mIIsmLoad;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        r.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return mIIsmLoad;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        r.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return mIIsmLoad;
        }
        /// <summary>
        /// Get interface for the original object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
          // Returns the same wrapped reference typed as object, for callers that hold the adapter
          // only through a non-specific type.
          return mIIsmLoad;
        }
    }

    /// <summary>
    /// Logical load case (i.e. a group of loads with a common cause). A subtype of IsmSubObject.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmLoadCase: ITypeCast, IIsmLoadCase
    {
        /// <summary>
        /// The single underlying load case that this adapter forwards to. It is set once in the
        /// constructor.
        /// </summary>
        private global::Bentley.Structural.Ism.Api_5_0.IIsmLoadCase mIIsmLoadCase;

        /// <summary>
        /// These helper objects back the three nullable properties. They are created once per
        /// adapter, so repeated reads of those properties return the same instances.
        /// </summary>
        private CIIsmLoadCase_LoadCause mLoadCause;
        private CIIsmLoadCase_AnalysisKind mAnalysisKind;
        private CIIsmLoadCase_IncludesSelfWeightLoads mIncludesSelfWeightLoads;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CIIsmLoadCase(global::Bentley.Structural.Ism.Api_5_0.IIsmLoadCase IIsmLoadCase)
        {
            mIIsmLoadCase = IIsmLoadCase;

            // The helpers are built from the constructor argument itself. They are created before
            // this constructor returns, so the nullable properties are ready as soon as the
            // adapter exists.
            mLoadCause = new CIIsmLoadCase_LoadCause(IIsmLoadCase);
            mAnalysisKind = new CIIsmLoadCase_AnalysisKind(IIsmLoadCase);
            mIncludesSelfWeightLoads = new CIIsmLoadCase_IncludesSelfWeightLoads(IIsmLoadCase);
        }


        /// <summary>
        /// Get or set the physical cause of the load (wind, snow, dead, live etc)
        /// </summary>
        /// <remarks>
        /// property is of type NullableIsmLoadCause
        /// </remarks>
        /// <value>
        /// The type is IsmLoadCause which is used by InspireModel
        /// </value>
        public INullableIsmLoadCause LoadCause
        {
            get
            {
                // Returns the cached helper instead of creating a new one. Reading and writing the
                // cause goes through the helper's own members.
                return mLoadCause;
            }
        }





        /// <summary>
        /// Get or set the analysis kind of this load case
        /// </summary>
        /// <remarks>
        /// property is of type NullableIsmAnalysisKind
        /// </remarks>
        /// <value>
        /// The type is IsmAnalysisKind which is used by InspireModel
        /// </value>
        public INullableIsmAnalysisKind AnalysisKind
        {
            get
            {
                // Returns the cached analysis-kind helper that was built in the constructor.
                return mAnalysisKind;
            }
        }





        /// <summary>
        /// Get or set a value setting wheteher the load case includes self weight
        /// loads. This setting overrides load cause. Thus, for instance:
        /// 
        /// if the load cause is dead, and this setting is false, no self-weight
        /// is applied although it is normally applied to a dead load
        /// 
        /// a load cause of gravity with the setting true, will include self weight,
        /// although it is not normal to apply it to a gravity load.
        /// 
        /// if the setting is null, self-weight loads will be included if the load
        /// cause is dead or gravity
        /// </summary>
        /// <remarks>
        /// property is of type NullableBool
        /// </remarks>
        /// <value>
        /// The type is bool? which is used by InspireModel
        /// </value>
        public global::WellaNor.INullableBool IncludesSelfWeightLoads
        {
            get
            {
                // Returns the cached helper for the three-state self-weight setting, where null
                // falls back to the load cause as the summary describes.
                return mIncludesSelfWeightLoads;
            }
        }


        IList_IIsmLoad_ ZensaTia.IIsmLoadCase.Loads 
        { 
            get
            {
                // The underlying list is null-checked first, and a non-null list is wrapped in a
                // new CIList_IIsmLoad_ on every read.
                if (mIIsmLoadCase.Loads == null)
                {
                    return null;
                }
                else
                {
                    // Each load reached through this list adapter is presumably wrapped on access.
                    // Reference identity is therefore not a way to match loads across two reads.
                    return new ZensaTia.CIList_IIsmLoad_(mIIsmLoadCase.Loads);
                }
            }
        }
            

        IList_IIsmReaction_ ZensaTia.IIsmLoadCase.Reactions 
        { 
            get
            {
                if (mIIsmLoadCase.Reactions == null)
                {
                    return null;
                }
                else
                {
                    // Reactions and PointReactions follow the same pattern: null passes through,
                    // otherwise a new list adapter wraps the underlying list.
                    return new ZensaTia.CIList_IIsmReaction_(mIIsmLoadCase.Reactions);
                }
            }
        }


        IList_IIsmPointReaction_ ZensaTia.IIsmLoadCase.PointReactions 
        { 
            get
            {
                if (mIIsmLoadCase.PointReactions == null)
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIList_IIsmPointReaction_(mIIsmLoadCase.PointReactions);
                }
            }
        }
            

        /// <summary>
        /// Id, ShortId and IsValid are public, so they can be called on a CIIsmLoadCase variable
        /// directly. The explicit members need a cast to the interface.
        /// </summary>
        public string Id { get { return mIIsmLoadCase.Id; } }


        public string ShortId { get { return mIIsmLoadCase.ShortId; } }


        public bool IsValid { get { return mIIsmLoadCase.IsValid; } }


        ZensaTia.IIsmModel ZensaTia.IIsmObject.Model 
        { 
            get
            {
                if (mIIsmLoadCase.Model == null)
                {
                    return null;
                }
                else
                {
                    // Each read wraps the owning model in a new CIIsmModel, and a missing model
                    // comes back as null.
                    return new ZensaTia.CIIsmModel(mIIsmLoadCase.Model);
                }
            }
        }
            

        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType { get { return mIIsmLoadCase.IsmType; } }


        public string Name { get { return mIIsmLoadCase.Name; } set { mIIsmLoadCase.Name = value; } }


        public bool IsSubObject { get { return mIIsmLoadCase.IsSubObject; } }


        ZensaTia.IIsmObject ZensaTia.IIsmObject.ShadowObject 
        { 
            get
            {
                if (mIIsmLoadCase.ShadowObject == null)
                {
                    return null;
                }
                else
                {
                    // The shadow is exposed only as a general CIIsmObject, as in CIIsmLoad.
                    return new ZensaTia.CIIsmObject(mIIsmLoadCase.ShadowObject);
                }
            }
        }
            

        ZensaTia.IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures 
        { 
            get
            {
                if (mIIsmLoadCase.AssignedToSubStructures == null)
                {
                    return null;
                }
                else
                {
                    return new ZensaTia.CIList_IIsmSubStructure_(mIIsmLoadCase.AssignedToSubStructures);
                }
            }
        }
            

        /// <summary>
        /// Get the encapsulated interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public global::Bentley.Structural.Ism.Api_5_0.IIsmLoadCase GetInterface() { return mIIsmLoadCase; }

        // IIsmLoadCase
        void ZensaTia.IIsmLoadCase.AssignToSubStructure(ZensaTia.IIsmSubStructure ismSubStructure, bool includeLoads, bool includeReactions)
        {
            // This overload passes the two flags to the underlying call, which decides whether the
            // case's loads and reactions are assigned as well. The single-argument
            // AssignToSubStructure further down passes no flags.
            mIIsmLoadCase.AssignToSubStructure(ismSubStructure.GetInterface(), includeLoads, includeReactions);

        }

        ZensaTia.IIsmPointForceMemberLoad ZensaTia.IIsmLoadCase.AddPointForce(ZensaTia.IIsmSpanningMember member, string id)
        {
            // The member adapter is unwrapped and the id is passed unchanged. The new underlying
            // load is wrapped as a point-force load only if one is returned, otherwise null comes
            // back.
            var returnValue = mIIsmLoadCase.AddPointForce(member.GetInterface(), id);
            return returnValue == null ? null : new ZensaTia.CIIsmPointForceMemberLoad(returnValue);

        }

        ZensaTia.IIsmCurveForceMemberLoad ZensaTia.IIsmLoadCase.AddCurveForce(ZensaTia.IIsmSpanningMember member, string id)
        {
            // Same pattern for a curve force on a spanning member: unwrap, forward, then wrap or
            // pass null through.
            var returnValue = mIIsmLoadCase.AddCurveForce(member.GetInterface(), id);
            return returnValue == null ? null : new ZensaTia.CIIsmCurveForceMemberLoad(returnValue);

        }

        ZensaTia.IIsmSurfaceForceMemberLoad ZensaTia.IIsmLoadCase.AddSurfaceForce(ZensaTia.IIsmSurfaceMember member, string id)
        {
            // A surface force takes a surface member rather than a spanning member. The result is
            // wrapped, or null is passed through.
            var returnValue = mIIsmLoadCase.AddSurfaceForce(member.GetInterface(), id);
            return returnValue == null ? null : new ZensaTia.CIIsmSurfaceForceMemberLoad(returnValue);

        }

        ZensaTia.IIsmPointReaction ZensaTia.IIsmLoadCase.AddPointReaction(ZensaTia.IIsmMember member, string id)
        {
            // Any member type is accepted for a point reaction. A null result is returned as null
            // rather than wrapped.
            var returnValue = mIIsmLoadCase.AddPointReaction(member.GetInterface(), id);
            return returnValue == null ? null : new ZensaTia.CIIsmPointReaction(returnValue);

        }

        bool ZensaTia.IIsmLoadCase.CopyCompatibleShadowLoadCause()
        {
            // Forwards the call directly. The boolean comes from the underlying load case and is
            // not interpreted here.
            return mIIsmLoadCase.CopyCompatibleShadowLoadCause();

        }

        void ZensaTia.IIsmObject.RemoveFromModel()
        {
            // From here on, the IIsmObject and IIsmPropertyHolder members repeat the forwarding
            // done in CIIsmLoad, but against the load case reference.
            mIIsmLoadCase.RemoveFromModel();

        }

        string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmLoadCase.ErrorReportingTag(longTag);

        }

        bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmLoadCase.CopyShadowProperty(propertyName);

        }

        bool ZensaTia.IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmLoadCase.CopyAllShadowProperties();

        }

        bool ZensaTia.IIsmObject.SupportsCommand(string command)
        {
            return mIIsmLoadCase.SupportsCommand(command);

        }

        object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            // A null parameters argument throws at the unwrap, before the underlying Command runs.
            return mIIsmLoadCase.Command(command, parameters.GetInterface());

        }

        bool ZensaTia.IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
        {
            return mIIsmLoadCase.EquivalentTo(otherObject.GetInterface());

        }

        string ZensaTia.IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
        {
            return mIIsmLoadCase.DifferencesFrom(otherObject.GetInterface());

        }

        ZensaTia.IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            // The standards-error list is wrapped without a null check, the same as in CIIsmLoad.
            return new ZensaTia.CIList_IIsmStandardsError_(mIIsmLoadCase.StandardsCheck(skipChecks.GetInterface()));

        }

        void ZensaTia.IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            mIIsmLoadCase.AssignToSubStructure(subStructure.GetInterface());

        }

        void ZensaTia.IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            mIIsmLoadCase.RemoveFromSubStructure(subStructure.GetInterface());

        }

        object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmLoadCase.GetProperty(propertyName);

        }

        object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmLoadCase.GetPropertyOrDefault(propertyName, defaultValue);

        }

        void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmLoadCase.SetProperty(propertyName, value);

        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmLoadCase.IsPropertySupported(propertyName);

        }

        bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmLoadCase.IsPropertyDefined(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmLoadCase.ClearProperty(propertyName);

        }

        ZensaTia.IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            var returnValue = mIIsmLoadCase.GetPropertyInfo(propertyName);
            // A property info is wrapped only when the underlying case returns one.
            return returnValue == null ? null : new ZensaTia.CIIsmPropertyInfo(returnValue);

        }

        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmLoadCase.SupportedProperties());

        }

        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmLoadCase.DefinedProperties());

        }

        string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return mIIsmLoadCase.GetUserValueString(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmLoadCase.SetUserValueString(propertyName, userValue);

        }

        string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmLoadCase.GetCustomProperty(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmLoadCase.SetCustomProperty(propertyName, value);

        }

        void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmLoadCase.ClearCustomProperty(propertyName);

        }

        void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmLoadCase.ClearAllCustomProperties();

        }

        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmLoadCase.DefinedCustomProperties());

        }

        void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            mIIsmLoadCase.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());

        }

        /// <summary>
        /// Both explicit GetInterface methods return the same load case reference, typed for the
        /// IIsmObject view and the IIsmPropertyHolder view.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        r.IIsmObject ZensaTia.IIsmObject.GetInterface()
        {
            return mIIsmLoadCase;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        r.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
        {
            return mIIsmLoadCase;
        }
        /// <summary>
        /// Get interface for the original object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
          // Returns the wrapped load case typed as object, the same reference that GetInterface
          // returns.
          return mIIsmLoadCase;
        }
    }

}
