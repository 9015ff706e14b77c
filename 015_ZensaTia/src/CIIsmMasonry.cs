/*
 * Wraps an ISM API 5.0 masonry material object so it can be handled through the ZensaTia material,
 * object and property-holder interfaces. The constructor stores one API reference, and every
 * member forwards to it. Flags, ids and names pass straight through, while members that return API
 * objects or lists wrap each result in the matching ZensaTia wrapper class, or return null when
 * the API gives null. Arguments that are ZensaTia wrappers go the other way: they are unwrapped
 * through their GetInterface methods before the API call. Most members are explicit interface
 * implementations, so they are reachable only through a reference typed as that interface.
 */
namespace ZensaTia
{
    /// <summary>
    /// ComVisible(false) hides this class from COM, so it is used only from .NET code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmMasonry : ITypeCast, IIsmMasonry, IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// This is the only state the class holds. It is set once in the constructor and never
        /// reassigned, so every member acts on the same underlying API object.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmMasonry mIIsmMasonry = null;
        
        /// <summary>
        /// The API object is accepted without a null check. If null is passed, construction
        /// succeeds, but the first member that dereferences the field throws
        /// NullReferenceException.
        /// </summary>
        public CIIsmMasonry(Bentley.Structural.Ism.Api_5_0.IIsmMasonry IIsmMasonry)
        {
            mIIsmMasonry = IIsmMasonry;
        }
        
        /// <summary>
        /// This property is reached only through IIsmCurveMemberMaterial. The API property is read
        /// twice, once for the null test and once to build the wrapper, and a new
        /// CIList_IIsmCurveMember_ is created on each read, so two reads never return the same
        /// wrapper instance.
        /// </summary>
        IList_IIsmCurveMember_ ZensaTia.IIsmCurveMemberMaterial.UsedByCurveMembers
        {
            get
            {
                if (mIIsmMasonry.UsedByCurveMembers != null)
                {
                    return new CIList_IIsmCurveMember_(mIIsmMasonry.UsedByCurveMembers); 
                }
                else
                {
                    // Null from the API is passed on as null rather than as an empty wrapper list,
                    // so callers must test for null before iterating.
                    return null;
                }
            }
        }
        /// <summary>
        /// The three Is...Material flags come straight from the API object; this class adds no
        /// logic of its own to decide which material roles apply.
        /// </summary>
        public bool IsCurveMemberMaterial
        {
            get
            {
                return mIIsmMasonry.IsCurveMemberMaterial;
            }
        }
        public bool IsSurfaceMemberMaterial
        {
            get
            {
                return mIIsmMasonry.IsSurfaceMemberMaterial;
            }
        }
        public bool IsFeatureMaterial
        {
            get
            {
                return mIIsmMasonry.IsFeatureMaterial;
            }
        }
        /// <summary>
        /// Id and ShortId are forwarded unchanged, so callers see whatever identifier text the API
        /// object holds.
        /// </summary>
        public string Id
        {
            get
            {
                return mIIsmMasonry.Id;
            }
        }
        public string ShortId
        {
            get
            {
                return mIIsmMasonry.ShortId;
            }
        }
        public bool IsValid
        {
            get
            {
                return mIIsmMasonry.IsValid;
            }
        }
        /// <summary>
        /// This follows the same null-or-wrap pattern as the list properties: a non-null API model
        /// gets a fresh CIIsmModel each time the property is read.
        /// </summary>
        IIsmModel ZensaTia.IIsmObject.Model
        {
            get
            {
                if (mIIsmMasonry.Model != null)
                {
                    return new CIIsmModel(mIIsmMasonry.Model); 
                }
                else
                {
                    return null;
                }
            }
        }
        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType
        {
            get
            {
                // The API's IsmType value is cast to the API's own IsmObjectType enum and returned
                // without translation into any ZensaTia type.
                return (global::Bentley.Structural.Ism.Api_5_0.IsmObjectType)mIIsmMasonry.IsmType;
            }
        }
        public string Name
        {
            get
            {
                return mIIsmMasonry.Name;
            }
            // Name is the only settable member in this class. The assignment goes directly to the
            // API object, so any validation or rejection of the value happens there.
            set
            {
                mIIsmMasonry.Name = value;
            }
        }
        public bool IsSubObject
        {
            get
            {
                return mIIsmMasonry.IsSubObject;
            }
        }
        /// <summary>
        /// The shadow object is wrapped as the general CIIsmObject, not as a masonry wrapper, so
        /// callers reach only its IIsmObject members.
        /// </summary>
        IIsmObject ZensaTia.IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmMasonry.ShadowObject != null)
                {
                    return new CIIsmObject(mIIsmMasonry.ShadowObject); 
                }
                else
                {
                    return null;
                }
            }
        }
        IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
        {
            get
            {
                if (mIIsmMasonry.AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(mIIsmMasonry.AssignedToSubStructures); 
                }
                else
                {
                    return null;
                }
            }
        }
        IList_IIsmSurfaceMember_ ZensaTia.IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get
            {
                if (mIIsmMasonry.UsedBySurfaceMembers != null)
                {
                    return new CIList_IIsmSurfaceMember_(mIIsmMasonry.UsedBySurfaceMembers); 
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Surface member modifiers follow the same pattern: null stays null, and anything else
        /// gets a new wrapper on every read.
        /// </summary>
        IList_IIsmSurfaceMemberModifier_ ZensaTia.IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get
            {
                if (mIIsmMasonry.UsedBySurfaceMemberModifiers != null)
                {
                    return new CIList_IIsmSurfaceMemberModifier_(mIIsmMasonry.UsedBySurfaceMemberModifiers); 
                }
                else
                {
                    return null;
                }
            }
        }
        public bool IncludesThickness
        {
            get
            {
                return mIIsmMasonry.IncludesThickness;
            }
        }
        /// <summary>
        /// Features are exposed as CIList_IIsmFeatureAddition_, the list type that
        /// IIsmFeatureMaterial declares for UsedByFeatures.
        /// </summary>
        IList_IIsmFeatureAddition_ ZensaTia.IIsmFeatureMaterial.UsedByFeatures
        {
            get
            {
                if (mIIsmMasonry.UsedByFeatures != null)
                {
                    return new CIList_IIsmFeatureAddition_(mIIsmMasonry.UsedByFeatures); 
                }
                else
                {
                    return null;
                }
            }
        }
        
		/// <summary>
		/// This is the public accessor for the raw API object, typed as the masonry interface. It
		/// is the one GetInterface that callers can use without first casting to a ZensaTia
		/// interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmMasonry GetInterface()
        {
            return mIIsmMasonry;
        }
        
        /// <summary>
        /// CopyShadowIdByName and the IIsmObject operations below forward to the API and return its
        /// result unchanged; no exception is caught here.
        /// </summary>
        bool ZensaTia.IIsmMaterial.CopyShadowIdByName()
        {
            return mIIsmMasonry.CopyShadowIdByName();
        }
        
        void ZensaTia.IIsmObject.RemoveFromModel()
        {
            mIIsmMasonry.RemoveFromModel();
        }
        
        string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmMasonry.ErrorReportingTag(longTag);
        }
        
        bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmMasonry.CopyShadowProperty(propertyName);
        }
        
        bool ZensaTia.IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmMasonry.CopyAllShadowProperties();
        }
        
        bool ZensaTia.IIsmObject.SupportsCommand(string command)
        {
            return mIIsmMasonry.SupportsCommand(command);
        }
        
        /// <summary>
        /// The parameters wrapper is unwrapped with GetInterface before forwarding, so parameters
        /// must not be null, or the call throws NullReferenceException before it reaches the API.
        /// </summary>
        object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return mIIsmMasonry.Command(command, parameters.GetInterface());
        }
        
        /// <summary>
        /// The other object is unwrapped to its API interface, so the comparison runs entirely in
        /// the API. otherObject must be non-null; the same holds for DifferencesFrom below.
        /// </summary>
        bool ZensaTia.IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return mIIsmMasonry.EquivalentTo(otherObject.GetInterface());
        }
        
        string ZensaTia.IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmMasonry.DifferencesFrom(otherObject.GetInterface());
        }
        
        /// <summary>
        /// skipChecks is unwrapped and then cast to IEnumerable&lt;string&gt;. If its underlying
        /// object is not of that type, the cast throws InvalidCastException.
        /// </summary>
        IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new ZensaTia.CIList_IIsmStandardsError_(mIIsmMasonry.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
        }
        
        /// <summary>
        /// AssignToSubStructure and RemoveFromSubStructure both unwrap the subStructure argument.
        /// Sub-structure membership is held by the API object, not by this wrapper, which stores
        /// nothing besides its one reference.
        /// </summary>
        void ZensaTia.IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmMasonry.AssignToSubStructure(subStructure.GetInterface());
        }
        
        void ZensaTia.IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmMasonry.RemoveFromSubStructure(subStructure.GetInterface());
        }
        
        /// <summary>
        /// The property-holder members pass names, values and defaults through without conversion,
        /// so the values are whatever objects the API stores and accepts.
        /// </summary>
        object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmMasonry.GetProperty(propertyName);
        }
        
        object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmMasonry.GetPropertyOrDefault(propertyName, defaultValue);
        }
        
        void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmMasonry.SetProperty(propertyName, value);
        }
        
        bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmMasonry.IsPropertySupported(propertyName);
        }
        
        bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmMasonry.IsPropertyDefined(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmMasonry.ClearProperty(propertyName);
        }
        
        IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // The result is kept in a local so the API is called only once. It is then either
            // wrapped in CIIsmPropertyInfo or passed on as null when the API has no info for the
            // name.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmMasonry.GetPropertyInfo(propertyName);
            if (propertyInfo != null)
            {
                return new CIIsmPropertyInfo(propertyInfo); 
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// The name lists returned by the API are wrapped in CIList_string_ with no null test.
        /// </summary>
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmMasonry.SupportedProperties());
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmMasonry.DefinedProperties());
        }
    
        string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // The API result is passed through Convert.ToString before it is returned, so the
            // value is handed back typed as string.
            return System.Convert.ToString(mIIsmMasonry.GetUserValueString(propertyName));
        }
        
        void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmMasonry.SetUserValueString(propertyName, userValue);
        }
        
        string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmMasonry.GetCustomProperty(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmMasonry.SetCustomProperty(propertyName, value);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmMasonry.ClearCustomProperty(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmMasonry.ClearAllCustomProperties();
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmMasonry.DefinedCustomProperties());
        }
        
        /// <summary>
        /// propertiesToKeep is unwrapped to its API list before forwarding, so it must be non-null.
        /// </summary>
        void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            mIIsmMasonry.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        
        /// <summary>
        /// Each explicit GetInterface below returns the same stored reference, typed as the API
        /// interface that the matching ZensaTia interface expects. Unwrapping through any of these
        /// views therefore yields the one underlying masonry object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial IIsmCurveMemberMaterial.GetInterface()
        {
            return mIIsmMasonry;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
        {
            return mIIsmMasonry;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmMasonry;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmMasonry;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
        {
            return mIIsmMasonry;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial IIsmFeatureMaterial.GetInterface()
        {
            return mIIsmMasonry;
        }
        
		/// <summary>
		/// This returns the same stored reference again, typed only as object.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmMasonry;
        }
    }
}
