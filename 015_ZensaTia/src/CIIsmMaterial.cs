/*
 * Wraps a general ISM API 5.0 material object behind the ZensaTia material, object and
 * property-holder interfaces. It works like the masonry wrapper but without the curve-member,
 * surface-member and feature lists, so it exposes only what every material shares. One API
 * reference, stored by the constructor, serves every member. Results that are API objects are
 * wrapped in fresh ZensaTia wrappers or passed on as null, and ZensaTia arguments are unwrapped
 * through GetInterface before the API is called.
 */
namespace ZensaTia
{
    /// <summary>
    /// Hiding the class from COM keeps it usable only from .NET callers.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmMaterial : ITypeCast, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// This single reference is the whole state of the wrapper. It is assigned only in the
        /// constructor, so all calls act on the same API material.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmMaterial mIIsmMaterial = null;
        
        /// <summary>
        /// No null check is made here. A null argument produces a wrapper whose members throw
        /// NullReferenceException when first used.
        /// </summary>
        public CIIsmMaterial(Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial)
        {
            mIIsmMaterial = IIsmMaterial;
        }
        
        /// <summary>
        /// The role flags are read directly from the API material. A caller can use them to see
        /// which roles the material has, but this wrapper exposes none of the role-specific member
        /// lists.
        /// </summary>
        public bool IsCurveMemberMaterial
        {
            get
            {
                return mIIsmMaterial.IsCurveMemberMaterial;
            }
        }
        public bool IsSurfaceMemberMaterial
        {
            get
            {
                return mIIsmMaterial.IsSurfaceMemberMaterial;
            }
        }
        public bool IsFeatureMaterial
        {
            get
            {
                return mIIsmMaterial.IsFeatureMaterial;
            }
        }
        public string Id
        {
            get
            {
                return mIIsmMaterial.Id;
            }
        }
        public string ShortId
        {
            get
            {
                return mIIsmMaterial.ShortId;
            }
        }
        public bool IsValid
        {
            get
            {
                return mIIsmMaterial.IsValid;
            }
        }
        /// <summary>
        /// Model is reached only through IIsmObject. The API property is read once for the null
        /// test and again to build the wrapper, and each read creates a new CIIsmModel.
        /// </summary>
        IIsmModel ZensaTia.IIsmObject.Model
        {
            get
            {
                if (mIIsmMaterial.Model != null)
                {
                    return new CIIsmModel(mIIsmMaterial.Model); 
                }
                else
                {
                    // Null from the API is returned as null, so callers must check for it before
                    // using the model.
                    return null;
                }
            }
        }
        global::Bentley.Structural.Ism.Api_5_0.IsmObjectType ZensaTia.IIsmObject.IsmType
        {
            get
            {
                return (global::Bentley.Structural.Ism.Api_5_0.IsmObjectType)mIIsmMaterial.IsmType;
            }
        }
        /// <summary>
        /// Setting Name writes straight through to the API material, and reading returns the API's
        /// current value, so no copy is kept here.
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmMaterial.Name;
            }
            set
            {
                mIIsmMaterial.Name = value;
            }
        }
        public bool IsSubObject
        {
            get
            {
                return mIIsmMaterial.IsSubObject;
            }
        }
        /// <summary>
        /// The shadow object is wrapped as a general CIIsmObject, so only IIsmObject members of it
        /// are reachable.
        /// </summary>
        IIsmObject ZensaTia.IIsmObject.ShadowObject
        {
            get
            {
                if (mIIsmMaterial.ShadowObject != null)
                {
                    return new CIIsmObject(mIIsmMaterial.ShadowObject); 
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// A fresh CIList_IIsmSubStructure_ is built on every read when the API list is non-null;
        /// callers should not rely on getting the same list wrapper twice.
        /// </summary>
        IList_IIsmSubStructure_ ZensaTia.IIsmObject.AssignedToSubStructures
        {
            get
            {
                if (mIIsmMaterial.AssignedToSubStructures != null)
                {
                    return new CIList_IIsmSubStructure_(mIIsmMaterial.AssignedToSubStructures); 
                }
                else
                {
                    return null;
                }
            }
        }
        
		/// <summary>
		/// This public method has the signature that IIsmMaterial declares, so it also serves as
		/// that interface's GetInterface. That is why only the IIsmObject and IIsmPropertyHolder
		/// versions are written out explicitly below.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmMaterial GetInterface()
        {
            return mIIsmMaterial;
        }
        
        /// <summary>
        /// The methods from here on forward to the API and return its result unchanged; any
        /// exception from the API reaches the caller.
        /// </summary>
        bool ZensaTia.IIsmMaterial.CopyShadowIdByName()
        {
            return mIIsmMaterial.CopyShadowIdByName();
        }
        
        void ZensaTia.IIsmObject.RemoveFromModel()
        {
            mIIsmMaterial.RemoveFromModel();
        }
        
        string ZensaTia.IIsmObject.ErrorReportingTag(bool longTag)
        {
            return mIIsmMaterial.ErrorReportingTag(longTag);
        }
        
        bool ZensaTia.IIsmObject.CopyShadowProperty(string propertyName)
        {
            return mIIsmMaterial.CopyShadowProperty(propertyName);
        }
        
        bool ZensaTia.IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmMaterial.CopyAllShadowProperties();
        }
        
        bool ZensaTia.IIsmObject.SupportsCommand(string command)
        {
            return mIIsmMaterial.SupportsCommand(command);
        }
        
        /// <summary>
        /// GetInterface is called on parameters before forwarding, so parameters must be non-null.
        /// </summary>
        object ZensaTia.IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return mIIsmMaterial.Command(command, parameters.GetInterface());
        }
        
        /// <summary>
        /// otherObject is unwrapped to its API interface before comparison and must be non-null;
        /// DifferencesFrom below does the same.
        /// </summary>
        bool ZensaTia.IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return mIIsmMaterial.EquivalentTo(otherObject.GetInterface());
        }
        
        string ZensaTia.IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return mIIsmMaterial.DifferencesFrom(otherObject.GetInterface());
        }
        
        /// <summary>
        /// The skip list is unwrapped and cast to IEnumerable&lt;string&gt;. A wrapper whose
        /// underlying object is of another type makes the cast throw InvalidCastException.
        /// </summary>
        IList_IIsmStandardsError_ ZensaTia.IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new ZensaTia.CIList_IIsmStandardsError_(mIIsmMaterial.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
        }
        
        /// <summary>
        /// Both sub-structure methods unwrap their argument, so a null subStructure throws before
        /// the API is reached.
        /// </summary>
        void ZensaTia.IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmMaterial.AssignToSubStructure(subStructure.GetInterface());
        }
        
        void ZensaTia.IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            mIIsmMaterial.RemoveFromSubStructure(subStructure.GetInterface());
        }
        
        /// <summary>
        /// Property names and values are forwarded as given; which names are valid is decided by
        /// the API material.
        /// </summary>
        object ZensaTia.IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return mIIsmMaterial.GetProperty(propertyName);
        }
        
        object ZensaTia.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return mIIsmMaterial.GetPropertyOrDefault(propertyName, defaultValue);
        }
        
        void ZensaTia.IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            mIIsmMaterial.SetProperty(propertyName, value);
        }
        
        bool ZensaTia.IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return mIIsmMaterial.IsPropertySupported(propertyName);
        }
        
        bool ZensaTia.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return mIIsmMaterial.IsPropertyDefined(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            mIIsmMaterial.ClearProperty(propertyName);
        }
        
        IIsmPropertyInfo ZensaTia.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // The API is queried once, and its answer is held in a local for the null test and the
            // wrapping.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = mIIsmMaterial.GetPropertyInfo(propertyName);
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
        /// The name lists are wrapped in CIList_string_ without a null test.
        /// </summary>
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmMaterial.SupportedProperties());
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(mIIsmMaterial.DefinedProperties());
        }
    
        string ZensaTia.IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // Convert.ToString turns the API result into the string return type before it is
            // handed back.
            return System.Convert.ToString(mIIsmMaterial.GetUserValueString(propertyName));
        }
        
        void ZensaTia.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            mIIsmMaterial.SetUserValueString(propertyName, userValue);
        }
        
        string ZensaTia.IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return mIIsmMaterial.GetCustomProperty(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            mIIsmMaterial.SetCustomProperty(propertyName, value);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            mIIsmMaterial.ClearCustomProperty(propertyName);
        }
        
        void ZensaTia.IIsmPropertyHolder.ClearAllCustomProperties()
        {
            mIIsmMaterial.ClearAllCustomProperties();
        }
        
        WellaNor.IList_string_ ZensaTia.IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(mIIsmMaterial.DefinedCustomProperties());
        }
        
        /// <summary>
        /// propertiesToKeep is unwrapped to its API list and must be non-null.
        /// </summary>
        void ZensaTia.IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            mIIsmMaterial.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        
        /// <summary>
        /// Both explicit GetInterface methods return the one stored reference, typed for the
        /// IIsmObject and IIsmPropertyHolder views.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmMaterial;
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmMaterial;
        }
        
		/// <summary>
		/// This returns the stored reference typed only as object, matching the masonry wrapper's
		/// version.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmMaterial;
        }
    }
}
