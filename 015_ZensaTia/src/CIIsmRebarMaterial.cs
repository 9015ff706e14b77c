/*
 * Wraps an ISM API rebar material object so that callers can use it through this library's own
 * interfaces. The constructor stores the wrapped object and builds six nullable-value adapters
 * over it once. The matching getters hand back those cached adapters. Members that return other
 * API objects (model, shadow object, lists, property info) build a new wrapper on every call and
 * mostly pass null through as null. Arguments typed with this library's interfaces are unwrapped
 * through their GetInterface before the call is forwarded.
 */
using System.Collections.Generic;
namespace ZensaTia
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CIIsmRebarMaterial : ITypeCast, IIsmRebarMaterial
    {
        /// <summary>
        /// Every member reads through this field without a null check, so a null constructor
        /// argument makes those members throw NullReferenceException.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial mIIsmRebarMaterial = null;
        /// <summary>
        /// The six adapter fields are set only in the constructor, so each getter returns the same
        /// instance on every read, and all six adapters share one wrapped object.
        /// </summary>
        private CIIsmRebarMaterial_Area mArea = null;
        private CIIsmRebarMaterial_Diameter mDiameter = null;
        private CIIsmRebarMaterial_YieldStress mYieldStress = null;
        private CIIsmRebarMaterial_Coating mCoating = null;
        private CIIsmRebarMaterial_Surface mSurface = null;
        private CIIsmRebarMaterial_DetailingCode mDetailingCode = null;
        /// <summary>
        /// Stores the wrapped object first, then gives each adapter the same argument; no adapter
        /// gets its own copy.
        /// </summary>
        public CIIsmRebarMaterial(Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial IIsmRebarMaterial)
        {
            this.mIIsmRebarMaterial = IIsmRebarMaterial;
            this.mArea = new CIIsmRebarMaterial_Area(IIsmRebarMaterial);
            this.mDiameter = new CIIsmRebarMaterial_Diameter(IIsmRebarMaterial);
            this.mYieldStress = new CIIsmRebarMaterial_YieldStress(IIsmRebarMaterial);
            this.mCoating = new CIIsmRebarMaterial_Coating(IIsmRebarMaterial);
            this.mSurface = new CIIsmRebarMaterial_Surface(IIsmRebarMaterial);
            this.mDetailingCode = new CIIsmRebarMaterial_DetailingCode(IIsmRebarMaterial);
        }

        /// <summary>
        /// Returns the cached adapter object, not a number, so the caller reads or sets the value
        /// through the returned INullableDouble.
        /// </summary>
        public WellaNor.INullableDouble Area
        {
            get
            {
                return this.mArea;
            }
        }
        public WellaNor.INullableDouble Diameter
        {
            get
            {
                return this.mDiameter;
            }
        }
        public WellaNor.INullableDouble YieldStress
        {
            get
            {
                return this.mYieldStress;
            }
        }
        /// <summary>
        /// Coating, Surface and DetailingCode follow the same cached-adapter pattern as the numeric
        /// properties, using their own nullable interface types.
        /// </summary>
        public INullableIsmRebarCoating Coating
        {
            get
            {
                return this.mCoating;
            }
        }
        public INullableIsmRebarSurface Surface
        {
            get
            {
                return this.mSurface;
            }
        }
        /// <summary>
        /// Reads UsedByBars twice: once for the null test, once to wrap it. Each call builds a new
        /// list wrapper, so two reads are never the same reference.
        /// </summary>
        IList_IIsmRebar_ IIsmRebarMaterial.UsedByBars
        {
            get
            {
                return (this.mIIsmRebarMaterial.UsedByBars == null ? null : new CIList_IIsmRebar_(this.mIIsmRebarMaterial.UsedByBars));
            }
        }
        public INullableIsmRebarDetailingCode DetailingCode
        {
            get
            {
                return this.mDetailingCode;
            }
        }
        public string Id
        {
            get
            {
                return this.mIIsmRebarMaterial.Id;
            }
        }
        public string ShortId
        {
            get
            {
                return this.mIIsmRebarMaterial.ShortId;
            }
        }
        public bool IsValid
        {
            get
            {
                return this.mIIsmRebarMaterial.IsValid;
            }
        }
        /// <summary>
        /// A null model gives null; otherwise each read creates a new CIIsmModel, so comparing two
        /// results by reference will not match.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
                return (this.mIIsmRebarMaterial.Model == null ? null : new CIIsmModel(this.mIIsmRebarMaterial.Model));
            }
        }
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return this.mIIsmRebarMaterial.IsmType;
            }
        }
        /// <summary>
        /// The only settable property here; assignments go straight to the wrapped object with no
        /// checks or caching.
        /// </summary>
        public string Name
        {
            get
            {
                return this.mIIsmRebarMaterial.Name;
            }
            set
            {
                this.mIIsmRebarMaterial.Name = value;
            }
        }
        public bool IsSubObject
        {
            get
            {
                return this.mIIsmRebarMaterial.IsSubObject;
            }
        }
        /// <summary>
        /// Uses the same null-or-new-wrapper pattern as Model, exposed as the general CIIsmObject
        /// type.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                return (this.mIIsmRebarMaterial.ShadowObject == null ? null : new CIIsmObject(this.mIIsmRebarMaterial.ShadowObject));
            }
        }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                return (this.mIIsmRebarMaterial.AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(this.mIIsmRebarMaterial.AssignedToSubStructures));
            }
        }
        /// <summary>
        /// Public, typed accessor that returns the wrapped rebar material itself, for code that has
        /// this class rather than an interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial GetInterface()
        {
            return mIIsmRebarMaterial;
        }
        /// <summary>
        /// The three tolerances go to the wrapped object unchanged; this wrapper does not validate
        /// or convert them.
        /// </summary>
        bool IIsmRebarMaterial.CopyShadowId(double areaTolerance, double diameterTolerance, double stressTolerance)
        {
            return this.mIIsmRebarMaterial.CopyShadowId(areaTolerance, diameterTolerance, stressTolerance);
        }
        void IIsmObject.RemoveFromModel()
        {
            this.mIIsmRebarMaterial.RemoveFromModel();
        }
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return this.mIIsmRebarMaterial.ErrorReportingTag(longTag);
        }
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return this.mIIsmRebarMaterial.CopyShadowProperty(propertyName);
        }
        bool IIsmObject.CopyAllShadowProperties()
        {
            return this.mIIsmRebarMaterial.CopyAllShadowProperties();
        }
        bool IIsmObject.SupportsCommand(string command)
        {
            return this.mIIsmRebarMaterial.SupportsCommand(command);
        }
        /// <summary>
        /// parameters must be non-null, because GetInterface is called on it before forwarding; the
        /// result object comes back unwrapped.
        /// </summary>
        object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
        {
            return this.mIIsmRebarMaterial.Command(command, parameters.GetInterface());
        }
        /// <summary>
        /// otherObject is unwrapped through its IIsmObject.GetInterface, so a null argument throws
        /// before the wrapped object is reached.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            return this.mIIsmRebarMaterial.EquivalentTo(otherObject.GetInterface());
        }
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            return this.mIIsmRebarMaterial.DifferencesFrom(otherObject.GetInterface());
        }
        /// <summary>
        /// The unwrapped skipChecks object is cast to IEnumerable&lt;string&gt;; if it is another
        /// type, the cast throws InvalidCastException. Unlike the getters, the result list is
        /// wrapped with no null test.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
        {
            return new CIList_IIsmStandardsError_(this.mIIsmRebarMaterial.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }
        /// <summary>
        /// The substructure is unwrapped to its API form; RemoveFromSubStructure below follows the
        /// same pattern.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            this.mIIsmRebarMaterial.AssignToSubStructure(subStructure.GetInterface());
        }
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            this.mIIsmRebarMaterial.RemoveFromSubStructure(subStructure.GetInterface());
        }
        /// <summary>
        /// Property values are passed back and forth as raw objects, with no wrapping in either
        /// direction.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return this.mIIsmRebarMaterial.GetProperty(propertyName);
        }
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return this.mIIsmRebarMaterial.GetPropertyOrDefault(propertyName, defaultValue);
        }
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            this.mIIsmRebarMaterial.SetProperty(propertyName, value);
        }
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return this.mIIsmRebarMaterial.IsPropertySupported(propertyName);
        }
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return this.mIIsmRebarMaterial.IsPropertyDefined(propertyName);
        }
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            this.mIIsmRebarMaterial.ClearProperty(propertyName);
        }
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // The result is kept in a local so the API is asked once; null passes through as null,
            // and anything else gets a new CIIsmPropertyInfo.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo retVal = this.mIIsmRebarMaterial.GetPropertyInfo(propertyName);
            return (retVal == null ? null : new CIIsmPropertyInfo(retVal));
        }
        /// <summary>
        /// SupportedProperties, DefinedProperties and DefinedCustomProperties wrap their results
        /// without a null test, unlike GetPropertyInfo.
        /// </summary>
        WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new WellaNor.CIList_string_(this.mIIsmRebarMaterial.SupportedProperties());
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new WellaNor.CIList_string_(this.mIIsmRebarMaterial.DefinedProperties());
        }
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return this.mIIsmRebarMaterial.GetUserValueString(propertyName);
        }
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            this.mIIsmRebarMaterial.SetUserValueString(propertyName, userValue);
        }
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return this.mIIsmRebarMaterial.GetCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            this.mIIsmRebarMaterial.SetCustomProperty(propertyName, value);
        }
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            this.mIIsmRebarMaterial.ClearCustomProperty(propertyName);
        }
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            this.mIIsmRebarMaterial.ClearAllCustomProperties();
        }
        WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new WellaNor.CIList_string_(this.mIIsmRebarMaterial.DefinedCustomProperties());
        }
        /// <summary>
        /// propertiesToKeep is unwrapped to the API list it wraps; a null argument throws here.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
        {
            this.mIIsmRebarMaterial.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }
        /// <summary>
        /// Explicit forms of GetInterface return the same wrapped object, typed as the base API
        /// interface. Code holding only an IIsmObject reference uses this to unwrap it.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmRebarMaterial;
        }
        /// <summary>
        /// Does the same for code that holds the object through IIsmPropertyHolder.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmRebarMaterial;
        }

        /// <summary>
        /// Returns the same wrapped instance again, this time typed only as object.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public object GetOriginalObject()
        {
            return mIIsmRebarMaterial;
        }
    }
}
