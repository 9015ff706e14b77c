using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using Bentley.Structural.Ism.Api_3_0;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Wraps a ModelerClientPropertyCatalogBase::PropertySetup
    /// with services useful in the .Net api world.
    /// 
    /// API users may use instances of this to examine properties in a much more convenient way,
    /// as a single call is all that is needed to get plain strings for all of a properties's
    /// properties like: name, value type, access control, and various other property metadatas.
    /// 
    /// IsmPropertyInfo instances can be obtained using the IPropertyCatalog interface.
    /// </summary>
    public abstract class IsmPropertyInfo : MarshalByRefObject, Api_3_0.IIsmPropertyInfo, Api_4_0.IIsmPropertyInfo, Api_5_0.IIsmPropertyInfo
    {
        #region Events

        /// <summary>
        /// Raised to validate a new property value before it is set.
        /// </summary>
        public event ValidatePropertyHandler ValidateProperty;

        /// <summary>
        /// Prototype for ValidatePropery event.
        /// An implementation of this delegate is used for ValidateProperty events.
        /// </summary>
        public delegate void ValidatePropertyHandler(IsmObject ismObject, string propertyName, object propertyValue);

        #endregion // Events

        #region Instance members

        string m_propertyName;
        private Api m_firstApiSupported;
        private Api m_lastApiSupported;

        /// <summary>
        /// Same value as PropertyName. It exists so the explicit interface members below have a
        /// Name to forward to.
        /// </summary>
        public string Name { get { return PropertyName; } }

        private PropertyEditability m_editability;
        private Type m_valueType;

        /// <summary>
        /// Both maps are created lazily by AddCustomMapping. While they are null, user strings pass
        /// through unchanged.
        /// </summary>
        private Dictionary<string, string> m_genericToCustomDictionary;
        private Dictionary<string, string> m_customToGenericDictionary;

        public string PropertyName { get { return m_propertyName; } }

        public Api FirstApiSupported { get { return m_firstApiSupported; } }

        public Api LastApiSupported { get { return m_lastApiSupported; } }

        /// <summary>
        /// Get the factor that convert the value in catalog to the value in Api
        /// For example, a LENGTH property in catalog is stored in units of [M], but in Api is stored in units of [MILLIMETER],
        /// then the ApiUnitConversionFactor is 1000.0
        /// </summary>
        public virtual double ApiUnitConversionFactor { get { return 1.0; } }

        /// <summary>
        /// Base returns an empty string. Derived classes supply the unit label.
        /// </summary>
        public virtual string UserUnits { get { return ""; } }

        /// <summary>
        /// Get the coordinate system to which the property value is related
        /// </summary>
        public virtual PropertyCoordinateSystem CoordinateSystem { get { return PropertyCoordinateSystem.None; } }

        public virtual bool IsGeometricProperty { get { return false; } }

        public virtual bool IsGeometricListProperty { get { return false; } }

        public virtual bool IsReferenceProperty { get { return false; } }

        public virtual bool IsReferenceListProperty { get { return false; } }

        public virtual bool IsControllingReferenceProperty { get { return false; } }

        public virtual bool IsListProperty { get { return false; } }

        public virtual bool IsCustomProperty { get { return false; } }

        public virtual PropertyGeometryType GeometryType { get { return PropertyGeometryType.None; } }

        /// <summary>
        /// True only for Nullable&lt;T&gt;. For example, int? gives true, while int and string give
        /// false.
        /// </summary>
        public bool IsNullableValueType
        {
            get
            {
                Type type = this.PropertyValueType;
                if (false == type.IsGenericType)
                    return false;

                Type genericTypeDefinition = type.GetGenericTypeDefinition();
                return genericTypeDefinition.Equals(typeof(Nullable<>));
            }
        }

        public Type NullableValueType
        {
            get
            {
                if (false == IsNullableValueType)
                    return null;

                // Nullable<T> has exactly one generic argument. For int? this returns typeof(int).
                Type[] genericArgs = this.PropertyValueType.GetGenericArguments();
                return genericArgs[0];
            }
        }

        /// <summary>
        /// Virtual, so a derived class may report a type other than the one given to the
        /// constructor. IsNullableValueType and the legal-type checks use the overridden value.
        /// </summary>
        public virtual Type PropertyValueType { get { return m_valueType; } }

        public virtual Type ListItemValueType { get { return null; } }

        public PropertyEditability Editability { get { return m_editability; } }

        /// <summary>
        /// Each flag is tested on its own. For example, Readable | Writable gives IsReadable and
        /// IsWritable true, and IsClearable and IsInternal false.
        /// </summary>
        public bool IsInternal { get { return ((m_editability & PropertyEditability.Internal) == PropertyEditability.Internal); } }

        public bool IsReadable { get { return ((m_editability & PropertyEditability.Readable) == PropertyEditability.Readable); } }

        public bool IsWritable { get { return ((m_editability & PropertyEditability.Writable) == PropertyEditability.Writable); } }

        public bool IsClearable { get { return ((m_editability & PropertyEditability.Clearable) == PropertyEditability.Clearable); } }

        /// <summary>
        /// Base answer is true. Derived classes may withhold change-management editing
        /// independently of the editability flags.
        /// </summary>
        public virtual bool IsChangeManagementEditable { get { return true; } }

        /// <summary>
        /// Calls the derived class to clear the given ECInstance's property value to the property's default value.
        /// </summary>
        protected abstract void InternalForceClearProperty(IECInstance ecInstance);

        /// <summary>
        /// Returns true if the given ECInstance's property for this PropertyInfo was set.
        /// </summary>
        public abstract bool IsPropertyDefined(IECInstance ecInstance);

        /// <summary>
        /// The interface for derived classes to get the value of this property, given an ECInstance
        /// </summary>
        protected abstract object InternalForceGetProperty(IECInstance ecInstance);

        /// <summary>
        /// The interface for derived classes to set the value of this property, given an ECInstance
        /// </summary>
        protected abstract void InternalForceSetProperty(IECInstance ecInstance, object newValue);

        /// <summary>
        /// Get the property value from another ECValue whose type may be convertable to the underlying property type.
        /// If appropriate, the returned value will be formatted with the specified number of significant figures.
        /// </summary>
        /// <param name="ecValue">ECValue containing new property value.</param>
        protected abstract string InternalGetUserValueString(IECPropertyValue ecValue, int significantFigures);

        /// <summary>
        /// Derived classes implement this method to retrieve the the value of the property from another ECInstance as a string for
        /// display to a user.
        ///
        /// If appropriate, the returned value will be formatted with the specified number of significant figures.
        /// </summary>
        /// <param name="ecInstance">ECInstance containing new property value.</param>
        protected abstract string InternalGetUserValueString(IECInstance ecInstance, int significantFigures);

        /// <summary>
        /// Provides debug-time consistency checking
        /// Column <=> Volum <=> etc should be consistentf
        /// We don't want that much debug time bloat
        /// </summary>
        [Conditional("DEBUG")]
        public abstract void Debug_CheckConsistency(IECClass ecClass);

        #endregion

        #region other methods
        /// <summary>
        /// Name, API range, value type and editability are fixed here. None of them has a setter
        /// afterwards.
        /// </summary>
        protected IsmPropertyInfo
        (
            string              propertyName,
            Api                 firstApiSupported,
            Api                 lastApiSupported,
            Type                valueType,
            PropertyEditability editability
        )
        {
            m_propertyName = propertyName;
            m_firstApiSupported = firstApiSupported;
            m_lastApiSupported = lastApiSupported;
            m_valueType = valueType;
            m_editability = editability;
        }

        /// <summary>
        /// Clears a property. Generates OnECPropertyValueChanged event.
        /// </summary>
        /// <remarks>
        /// Throws if property is not clearable.
        /// </remarks>
        /// <param name="propertyHolder">PropertyHolder to modify.</param>
        public void ClearProperty(IsmPropertyHolder propertyHolder)
        {
            ClearProperty(propertyHolder.EcInstance);
        }

        /// <summary>
        /// Clears a property. Generates OnECPropertyValueChanged event.
        /// </summary>
        /// <remarks>
        /// Throws if property is not clearable.
        /// </remarks>
        /// <param name="ecInstance">ECInstance to modify.</param>
        public virtual void ClearProperty(IECInstance ecInstance)
        {
            // Only the Clearable flag is checked. Internal properties can still be cleared this
            // way if they are clearable, and ForceClearProperty skips even this check.
            if (!IsClearable)
                IsmExceptionHelper.ThrowInvalidOperation("Property \"" + PropertyName + "\" is cannot be cleared.");

            ForceClearProperty(ecInstance);
        }

        /// <summary>
        /// This one is virtual so derived classes can pre-test that the particular termination
        /// we end up with in a <see cref="PropertyGroup"/> in the property catalog can actually
        /// be force cleared, so that there is no assert or unhandled ECObjects exception.
        ///
        /// Currently the only class override that returns not clearable is <see cref="IsmPropertyList"/>
        /// because it is tied to an ECArray where all derived from IECPropertyValue derived classes
        /// return IsLegalForECArray false.
        /// </summary>
        /// <returns>true if the property can be forcibly cleared</returns>
        public virtual bool CanForceClearProperty()
        {
            // Callers can ask this before ForceClearProperty. The base class answers true for
            // every property.
            return true;
        }

        /// <summary>
        /// Clears a property, even if it is flagged as internal.
        /// Generates OnECPropertyValueChanged event.
        /// </summary>
        /// <param name="propertyHolder">PropertyHolder to modify.</param>
        public void ForceClearProperty(IsmPropertyHolder propertyHolder)
        {
            ForceClearProperty(propertyHolder.EcInstance);
        }

        /// <summary>
        /// Clears a property, even if it is flagged as internal.
        /// Generates OnECPropertyValueChanged event.
        /// </summary>
        /// <param name="ecInstance">ECInstance to modify.</param>
        public void ForceClearProperty(IECInstance ecInstance)
        {
            // The old value is read before clearing, so the notice can carry it.
            object oldValue = InternalForceGetProperty(ecInstance);
            // The change index is taken before the clear. The notice reports the index reserved
            // when the change began, not one taken afterwards.
            int changeIndex = IsmModelChange.NextChangeIndex;
            InternalForceClearProperty(ecInstance);

            // Only notify property changed if the value is different
            if (oldValue != null)
                NotifyPropertyChanged(ecInstance, oldValue, null, changeIndex);
        }

        /// <summary>
        /// Issue PropertyChanged() method on IsmPropertyHolder.
        /// </summary>
        /// <param name="instance">ECInstance.</param>
        /// <param name="oldValue">Old property value.</param>
        /// <param name="newValue">New property value.</param>
        protected virtual void NotifyPropertyChanged
        (
            IECInstance instance,
            object oldValue,
            object newValue,
            int changeIndex
        )
        {
            // Instances with no IsmObject wrapper get no notification. The value still changes on
            // the ECInstance.
            if (!IsmWrapper.IsInstanceWrapped(instance))
                return;

            IsmObject ismObject = IsmWrapper.IsmObjectFromEcInstance(instance);
            ismObject.PropertyChanged(this, oldValue, newValue, changeIndex);
        }

        /// <summary>
        /// Tests if a property is defined in an ECInstance.
        /// </summary>
        /// <param name="propertyHolder">PropertyHolder to check.</param>
        /// <returns>true if the property was defined in the PropertyHolder.</returns>
        public bool IsPropertyDefined(IsmPropertyHolder propertyHolder)
        {
            return IsPropertyDefined(propertyHolder.EcInstance);
        }

        /// <summary>
        /// Gets property value.
        /// </summary>
        /// <remarks>
        /// Throws if property is not readable.
        /// </remarks>
        /// <param name="propertyHolder">PropertyHolder to read value from.</param>
        /// <returns>Property value.</returns>
        public object GetProperty(IsmPropertyHolder propertyHolder)
        {
            return GetProperty(propertyHolder.EcInstance);
        }

        /// <summary>
        /// Gets property value.
        /// </summary>
        /// <remarks>
        /// Throws if property is not readable.
        /// </remarks>
        /// <param name="ecInstance">ECInstance to read value from.</param>
        /// <returns>Property value.</returns>
        public virtual object GetProperty(IECInstance ecInstance)
        {
            // Only the Readable flag is checked. ForceGetProperty skips this check.
            if (!IsReadable)
                IsmExceptionHelper.ThrowInvalidOperation("Property \"" + PropertyName + "\" is internal and cannot be read.");

            return ForceGetProperty(ecInstance);
        }

        /// <summary>
        /// Gets property value, ignoring internal property restriction.
        /// </summary>
        /// <param name="propertyHolder">PropertyHolder to read value from.</param>
        /// <returns>Property value.</returns>
        public object ForceGetProperty(IsmPropertyHolder propertyHolder)
        {
            return ForceGetProperty(propertyHolder.EcInstance);
        }

        /// <summary>
        /// Gets property value, ignoring internal property restriction.
        /// </summary>
        /// <param name="ecInstance">ECInstance to read value from.</param>
        /// <returns>Property value.</returns>
        public object ForceGetProperty(IECInstance ecInstance)
        {
            return InternalForceGetProperty(ecInstance);
        }

        /// <summary>
        /// Sets property value.
        /// </summary>
        /// <remarks>
        /// Throws if property is not writable.
        /// </remarks>
        /// <param name="propertyHolder">PropertyHolder to set value.</param>
        /// <param name="newValue">Property value.</param>
        public void SetProperty(IsmPropertyHolder propertyHolder, object newValue)
        {
            SetProperty(propertyHolder.EcInstance, newValue);
        }

        /// <summary>
        /// Sets property value.
        /// </summary>
        /// <remarks>
        /// Throws if property is not writable.
        /// </remarks>
        /// <param name="ecInstance">ECInstance to set value.</param>
        /// <param name="newValue">Property value.</param>
        public virtual void SetProperty(IECInstance ecInstance, object newValue)
        {
            // A null value means "clear", so it requires Clearable. Any other value requires
            // Writable. A property that is writable but not clearable rejects null here.
            if (null == newValue)
            {
                if (!IsClearable)
                    IsmExceptionHelper.ThrowInvalidOperation("Property \"" + PropertyName + "\" cannot be cleared.");
            }
            else
            {
                if (!IsWritable)
                    IsmExceptionHelper.ThrowInvalidOperation("Property \"" + PropertyName + "\" cannot be set.");
            }

            // Validation handlers run before anything is written. An exception from a handler
            // leaves the stored value as it was.
            OnValidateProperty(ecInstance, newValue);

            ForceSetProperty(ecInstance, newValue);
        }

        /// <summary>
        /// Sets property value, ignoring internal property restriction.
        /// </summary>
        /// <param name="propertyHolder">PropertyHolder to set value.</param>
        /// <param name="newValue">Property value.</param>
        public void ForceSetProperty(IsmPropertyHolder propertyHolder, object newValue)
        {
            ForceSetProperty(propertyHolder.EcInstance, newValue);
        }

        /// <summary>
        /// Sets property value, ignoring internal property restriction.
        /// </summary>
        /// <param name="ecInstance">ECInstance to set value.</param>
        /// <param name="newValue">Property value.</param>
        public void ForceSetProperty(IECInstance ecInstance, object newValue)
        {
            object oldValue = InternalForceGetProperty(ecInstance);
            // The index is reserved before the write, matching ForceClearProperty, so the notice
            // carries the index from the start of the change.
            int changeIndex = IsmModelChange.NextChangeIndex;
            InternalForceSetProperty(ecInstance, newValue);

            //  Notify of value changes only.
            // Fetch as new value may be different from arg. For example, an
            // angle property may wrap around and new value fetched is different
            // from arg. This is normal and acceptable.
            newValue = InternalForceGetProperty(ecInstance);
            // The new value is compared against the value fetched back from the instance, not
            // against the argument. The notice therefore reports what was actually stored.
            if (!object.Equals(oldValue, newValue))
                NotifyPropertyChanged(ecInstance, oldValue, newValue, changeIndex);
        }

        protected virtual void OnValidateProperty(IECInstance ecInstance, object newValue)
        {
            // Validation needs an IsmObject to pass to handlers. Unwrapped instances skip
            // validation entirely.
            if (!IsmWrapper.IsInstanceWrapped(ecInstance))
                return;

            IsmObject ismObject = IsmWrapper.IsmObjectFromEcInstance(ecInstance);
            // The handler is copied to a local first, so an unsubscribe between the null test and
            // the call cannot leave a null delegate.
            ValidatePropertyHandler vph = ValidateProperty;
            if (vph != null)
                vph(ismObject, PropertyName, newValue);
        }

        protected bool IsLegalValueType(object value)
        {
            // Null is always legal. Any other value must be an instance of PropertyValueType, and
            // a derived type also passes.
            return (value == null || PropertyValueType.IsInstanceOfType(value));
        }

        /// <summary>
        /// Assertion routine to checks that the type of a property value is correct
        /// </summary>
        protected void CheckLegalType(object value)
        {
            if (!IsLegalValueType(value))
                IsmExceptionHelper.Throw("Invalid type (" + value.GetType().ToString() + ") for property " + PropertyName + "(required type is " + PropertyValueType.ToString() + ").");
        }

        #endregion // other methods

        #region string method implementations
        public string GetUserValueString(IECPropertyValue ecValue)
        {
            // int.MaxValue is passed as the significant-figure count. Only the derived class
            // decides how that count is applied.
            return GetUserValueString(ecValue, int.MaxValue);
        }

        public string GetUserValueString(IECPropertyValue ecValue, int significantFigures)
        {
            // Substitution happens after formatting. Only a display string that exactly equals a
            // registered generic string is replaced.
            return MapFromGenericToCustom(InternalGetUserValueString(ecValue, significantFigures));
        }

        public bool GetPropertyObjectTreeViewContent(IECPropertyValue ecValue, XmlDocument xmlDocument, int significantFigures)
        {
            return InternalGetPropertyObjectTreeViewContent(ecValue, xmlDocument, significantFigures);
        }

        protected virtual bool InternalGetPropertyObjectTreeViewContent(IECPropertyValue ecValue, XmlDocument xmlDocument, int significantFigures)
        {
            // The base class produces no tree-view content and returns false.
            return false;
        }

        public string GetUserValueString(IECInstance ecInstance)
        {
            return GetUserValueString(ecInstance, int.MaxValue);
        }

        public string GetUserValueString(IECInstance ecInstance, int significantFigures)
        {
            return MapFromGenericToCustom(InternalGetUserValueString(ecInstance, significantFigures));
        }

        public string GetUserValueString(IsmPropertyHolder propertyHolder)
        {
            // Uses the int.MaxValue overload, so the same mapping applies as in the instance form.
            return GetUserValueString(propertyHolder.EcInstance);
        }

        public string GetUserValueString(IsmPropertyHolder propertyHolder, int significantFigures)
        {
            return MapFromGenericToCustom(InternalGetUserValueString(propertyHolder.EcInstance, significantFigures));
        }

        public string GetSimplifiedUserValueString(IsmPropertyHolder propertyHolder)
        {
            return GetSimplifiedUserValueString(propertyHolder, int.MaxValue);
        }

        public string GetSimplifiedUserValueString(IsmPropertyHolder propertyHolder, int significantFigures)
        {
            return MapFromGenericToCustom(InternalGetSimplifiedUserValueString(propertyHolder, significantFigures));
        }

        protected virtual string InternalGetSimplifiedUserValueString(IsmPropertyHolder propertyHolder, int significantFigures)
        {
            // The base class falls back to the full user string. Derived classes may shorten it.
            return InternalGetUserValueString(propertyHolder.EcInstance, significantFigures);
        }

        public void SetUserValueString(IsmPropertyHolder propertyHolder, string userValue)
        {
            // The user's custom text is turned back into the generic string before the derived
            // class parses it.
            InternalSetUserValueString(propertyHolder.EcInstance, MapFromCustomToGeneric(userValue));
        }

        public virtual void SetUserValueString(IECInstance ecInstance, string userValue)
        {
            InternalSetUserValueString(ecInstance, MapFromCustomToGeneric(userValue));
        }

        protected virtual void InternalSetUserValueString(IECInstance ecInstance, string userValue)
        {
            // The base class throws. Only derived classes that override InternalSetUserValueString
            // accept user strings.
            IsmExceptionHelper.ThrowUnimplemented();
        }

        /// <summary>
        /// Adds a string substitution between the generic name returned by the API and a custom name that is substituted.
        /// </summary>
        /// <param name="generic">Generic string.</param>
        /// <param name="custom">Substitute string.</param>
        public void AddCustomMapping
        (
            string generic,
            string custom
        )
        {
            if (null == m_genericToCustomDictionary)
                m_genericToCustomDictionary = new Dictionary<string, string>();
            if (null == m_customToGenericDictionary)
                m_customToGenericDictionary = new Dictionary<string, string>();

            // Both directions are written, so each mapping round-trips. If the same generic is
            // added twice with different customs, for example ("A","B") then ("A","C"), display
            // shows C, and both B and C still map back to A.
            m_genericToCustomDictionary[generic] = custom;
            m_customToGenericDictionary[custom] = generic;
        }

        private string MapFromGenericToCustom(string userString)
        {
            // Null and unregistered strings are returned as they came in.
            if
            (
                null != m_genericToCustomDictionary &&
                null != userString &&
                m_genericToCustomDictionary.ContainsKey(userString)
            )
            {
                return m_genericToCustomDictionary[userString];
            }

            return userString;
        }

        private string MapFromCustomToGeneric(string genericString)
        {
            // Mirrors MapFromGenericToCustom. Text that was never registered as a custom string
            // reaches the parser unchanged.
            if
            (
                null != m_customToGenericDictionary &&
                null != genericString &&
                m_customToGenericDictionary.ContainsKey(genericString)
            )
            {
                return m_customToGenericDictionary[genericString];
            }

            return genericString;
        }
        #endregion string method implementations

        /// <summary>
        /// This method is called whenever a change is made to the units in WorkContext.
        /// It allows a dynamic IsmPropertyInfo a chance to update itself.
        /// </summary>
        public virtual void UpdateForCurrentUnits(IECClass ecClass)
        {
            // Do nothing by default
        }

        /// <summary>
        /// Override this as we don't want our objects to have a lease.
        /// </summary>
        /// <returns>null</returns>
        public override object InitializeLifetimeService()
        {
            // returning null will prevent expiration
            return null;
        }

        #region IIsmPropertyInfo Members

        /// <summary>
        /// The explicit members for API 3.0, 4.0 and 5.0 all forward to the public members.
        /// Overriding a virtual public member changes what every interface version reports.
        /// </summary>
        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsClearable
        {
            get { return this.IsClearable; }
        }

        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsGeometricListProperty
        {
            get { return this.IsGeometricListProperty; }
        }

        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsGeometricProperty
        {
            get { return this.IsGeometricProperty; }
        }

        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsListProperty
        {
            get { return this.IsListProperty; }
        }

        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsNullableValueType
        {
            get { return this.IsNullableValueType; }
        }

        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsReferenceListProperty
        {
            get { return this.IsReferenceListProperty; }
        }

        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsReferenceProperty
        {
            get { return this.IsReferenceProperty; }
        }

        bool Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.IsWritable
        {
            get { return this.IsWritable; }
        }

        Type Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.ListItemValueType
        {
            get { return this.ListItemValueType; }
        }

        string Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.Name
        {
            get { return this.Name; }
        }

        Type Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.NullableValueType
        {
            get { return this.NullableValueType; }
        }

        Type Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.PropertyValueType
        {
            get { return this.PropertyValueType; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsClearable
        {
            get { return this.IsClearable; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsGeometricListProperty
        {
            get { return this.IsGeometricListProperty; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsGeometricProperty
        {
            get { return this.IsGeometricProperty; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsListProperty
        {
            get { return this.IsListProperty; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsNullableValueType
        {
            get { return this.IsNullableValueType; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsReferenceListProperty
        {
            get { return this.IsReferenceListProperty; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsReferenceProperty
        {
            get { return this.IsReferenceProperty; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.IsWritable
        {
            get { return this.IsWritable; }
        }

        Type Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.ListItemValueType
        {
            get { return this.ListItemValueType; }
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.Name
        {
            get { return this.Name; }
        }

        Type Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.NullableValueType
        {
            get { return this.NullableValueType; }
        }

        Type Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.PropertyValueType
        {
            get { return this.PropertyValueType; }
        }
        string Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo.UserUnits
        {
            get { return this.UserUnits; }
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo.UserUnits
        {
            get { return this.UserUnits; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsClearable
        {
            get { return this.IsClearable; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsGeometricListProperty
        {
            get { return this.IsGeometricListProperty; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsGeometricProperty
        {
            get { return this.IsGeometricProperty; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsListProperty
        {
            get { return this.IsListProperty; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsNullableValueType
        {
            get { return this.IsNullableValueType; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsReferenceListProperty
        {
            get { return this.IsReferenceListProperty; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsReferenceProperty
        {
            get { return this.IsReferenceProperty; }
        }

        bool Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.IsWritable
        {
            get { return this.IsWritable; }
        }

        Type Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.ListItemValueType
        {
            get { return this.ListItemValueType; }
        }

        string Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.Name
        {
            get { return this.Name; }
        }

        Type Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.NullableValueType
        {
            get { return this.NullableValueType; }
        }

        Type Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.PropertyValueType
        {
            get { return this.PropertyValueType; }
        }

        string Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo.UserUnits
        {
            get { return this.UserUnits; }
        }

        #endregion
    }
}
