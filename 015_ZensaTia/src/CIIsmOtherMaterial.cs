/*
 * Adapts one ISM API material object to the facade interfaces this class implements, so callers
 * use facade types while every call runs against the held API object. Each member casts the held
 * object to the API interface that declares the member and forwards the call. These casts are
 * upcasts, since the GetInterface variants below return the same field under each of those
 * interface types with no conversion. Models, shadow objects and lists coming back from the API
 * get new facade wrappers. Facade arguments going in are unwrapped through their GetInterface
 * first. The only state is the single wrapped reference, set once in the constructor.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Excluded from COM type export by ComVisible(false). Nothing is cached, so every read
    /// reflects the API object's state at the moment of the call.
    /// </summary>
    [ComVisible(false)]
    public class CIIsmOtherMaterial : ITypeCast, IIsmOtherMaterial
    {
        /// <summary>
        /// The one wrapped API object. Every GetInterface variant and GetOriginalObject return this
        /// same reference, so unwrapping a facade always yields the object given to the
        /// constructor.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial mIIsmOtherMaterial;

        /// <summary>
        /// No null check: a null argument is stored as is, and the first member access then throws
        /// NullReferenceException.
        /// </summary>
        public CIIsmOtherMaterial(Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial IIsmOtherMaterial)
        {
            this.mIIsmOtherMaterial = IIsmOtherMaterial;
        }

        #region IIsmCurveMemberMaterial Members

        IList_IIsmCurveMember_ IIsmCurveMemberMaterial.UsedByCurveMembers
        {
            get
            {
                // A null list from the API is returned as null. Otherwise a new list wrapper is
                // built on each read, so two reads give two distinct wrapper objects. The API
                // getter runs twice here, once for the test and once for the wrapping.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial)this.mIIsmOtherMaterial).UsedByCurveMembers != null) { return new CIList_IIsmCurveMember_(((Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial)this.mIIsmOtherMaterial).UsedByCurveMembers); }
                else return null;
            }
        }

        #endregion

        #region IIsmMaterial Members

        /// <summary>
        /// The three Is* flags are read from the API object on every call and returned unchanged.
        /// </summary>
        public bool IsCurveMemberMaterial
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)this.mIIsmOtherMaterial).IsCurveMemberMaterial; }
        }

        public bool IsSurfaceMemberMaterial
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)this.mIIsmOtherMaterial).IsSurfaceMemberMaterial; }
        }

        public bool IsFeatureMaterial
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)this.mIIsmOtherMaterial).IsFeatureMaterial; }
        }

        #endregion

        #region IIsmObject Members

        /// <summary>
        /// Id, ShortId and IsValid are plain read-throughs with no conversion or caching.
        /// </summary>
        public string Id
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).Id; }
        }

        public string ShortId
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).ShortId; }
        }

        public bool IsValid
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).IsValid; }
        }

        IIsmModel IIsmObject.Model
        {
            get
            {
                // A new CIIsmModel is created per read, so comparing two returned models by
                // reference gives false even when they wrap the same API model.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).Model == null) return null;
                else return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).Model);
            }
        }

        IsmObjectType IIsmObject.IsmType
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).IsmType; }
        }

        public string Name
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).Name; }
            // Writes straight to the API object with no validation here. Any rule on names is
            // enforced, if at all, by the API.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).Name = value; }
        }

        public bool IsSubObject
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).IsSubObject; }
        }

        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
                // Whatever the API's shadow object is, it is wrapped in a CIIsmObject and exposed
                // only as IIsmObject. Null stays null.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).ShadowObject == null) return null;
                else return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).ShadowObject);
            }
        }

        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
                // Same null-or-new-wrapper pattern as the other list properties.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).AssignedToSubStructures != null) { return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).AssignedToSubStructures); }
                else return null;
            }
        }

        #endregion

        #region IIsmSurfaceMemberMaterial Members

        IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
        {
            get
            {
                // Null passes through. Otherwise a fresh wrapper over the API list is built on
                // each read.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)this.mIIsmOtherMaterial).UsedBySurfaceMembers != null) { return new CIList_IIsmSurfaceMember_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)this.mIIsmOtherMaterial).UsedBySurfaceMembers); }
                else return null;
            }
        }

        IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
        {
            get
            {
                // Same null-or-new-wrapper pattern, for the surface member modifier list.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)this.mIIsmOtherMaterial).UsedBySurfaceMemberModifiers != null) { return new CIList_IIsmSurfaceMemberModifier_(((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)this.mIIsmOtherMaterial).UsedBySurfaceMemberModifiers); }
                else return null;
            }
        }

        public bool IncludesThickness
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)this.mIIsmOtherMaterial).IncludesThickness; }
        }

        #endregion

        #region IIsmFeatureMaterial Members

        IList_IIsmFeatureAddition_ IIsmFeatureMaterial.UsedByFeatures
        {
            get
            {
                // Same null-or-new-wrapper pattern, for the feature list.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial)this.mIIsmOtherMaterial).UsedByFeatures != null) { return new CIList_IIsmFeatureAddition_(((Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial)this.mIIsmOtherMaterial).UsedByFeatures); }
                else return null;
            }
        }

        #endregion

        #region IIsmMaterial Members

        /// <summary>
        /// Returns the API object typed as its most specific interface. The explicit GetInterface
        /// variants below serve callers who hold only one of the facade interfaces.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial GetInterface()
        {
            return this.mIIsmOtherMaterial;
        }

        bool IIsmMaterial.CopyShadowIdByName()
        {
            // The bool is the API's own result, returned unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)this.mIIsmOtherMaterial).CopyShadowIdByName();
        }

        #endregion

        #region IIsmObject Members

        /// <summary>
        /// Only the API object is removed. This wrapper keeps its reference and is not altered, so
        /// later calls still go to that API object.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).ErrorReportingTag(longTag);
        }

        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).CopyShadowProperty(propertyName);
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand(string command)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).SupportsCommand(command);
        }

        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // The parameters array is unwrapped via GetInterface, so a null parameters argument
            // throws NullReferenceException before the API is called. The result object is
            // returned as the API gives it, without facade wrapping.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).Command(command, parameters.GetInterface());
        }

        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // Compares the two underlying API objects, not the wrappers, by unwrapping
            // otherObject. A null otherObject throws here.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            // Same unwrapping as EquivalentTo. The string comes from the API unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).DifferencesFrom(otherObject.GetInterface());
        }

        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            // skipChecks is unwrapped and cast to IEnumerable<string>, the type the API method
            // takes. Unlike the properties above, the result is wrapped with no null test.
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// The sub-structure is unwrapped before forwarding, so a null argument throws
        /// NullReferenceException in this method.
        /// </summary>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).AssignToSubStructure(subStructure.GetInterface());
        }

        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)this.mIIsmOtherMaterial).RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion

        #region IIsmPropertyHolder Members

        /// <summary>
        /// Property values are returned as the API produces them; API objects inside them are not
        /// converted to facade types.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).GetProperty(propertyName);
        }

        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).GetPropertyOrDefault(propertyName, defaultValue);
        }

        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).SetProperty(propertyName, value);
        }

        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).IsPropertySupported(propertyName);
        }

        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).IsPropertyDefined(propertyName);
        }

        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).ClearProperty(propertyName);
        }

        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).GetPropertyInfo(propertyName);

            // A null info from the API yields null. Otherwise a new CIIsmPropertyInfo wraps it.
            if (propertyInfo == null) return null; else return new CIIsmPropertyInfo(propertyInfo);
        }

        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // Wrapped with no null test, as are DefinedProperties and DefinedCustomProperties
            // below.
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).SupportedProperties());
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).DefinedProperties());
        }

        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).GetUserValueString(propertyName);
        }

        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).SetUserValueString(propertyName, userValue);
        }

        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).GetCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).DefinedCustomProperties());
        }

        /// <summary>
        /// The keep-list is unwrapped via GetInterface, so a null list throws here rather than
        /// reaching the API.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)this.mIIsmOtherMaterial).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #endregion

        #region Methods (custom)

        /// <summary>
        /// Each explicit variant returns the same field typed as one base API interface. The return
        /// compiles only because the API other-material interface derives from that interface.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial IIsmCurveMemberMaterial.GetInterface()
        {
            return this.mIIsmOtherMaterial;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
        {
            return this.mIIsmOtherMaterial;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return this.mIIsmOtherMaterial;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return this.mIIsmOtherMaterial;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
        {
            return this.mIIsmOtherMaterial;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmFeatureMaterial IIsmFeatureMaterial.GetInterface()
        {
            return this.mIIsmOtherMaterial;
        }

        /// <summary>
        /// Hands back the same reference as every GetInterface, typed as object.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return this.mIIsmOtherMaterial;
        }

        #endregion
    }
}
