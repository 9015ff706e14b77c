/*
 * Base type for model objects that keeps property values on a wrapped EC instance and routes every
 * property operation by name. Names that IsmCustomPropertyHelper recognises as tagged are stored
 * as string custom properties on the instance; all other names are resolved through the
 * IsmPropertyInfo table returned by the derived class's PropertyHolderInfo(). Mutating calls first
 * pass CheckMutable, and changes are reported to the owning model through ObjectPropertyChanged. A
 * cleared required reference removes the object from its model. Removal runs
 * AboutToBeRemovedFromModel then RemovedFromModel, which nulls the model so Deleted() turns true.
 * Explicit implementations for three API interface versions forward to the shared members.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
namespace Bentley.Structural.Ism.ApiImp
{
    using IIsmPropertyHolder30 = Bentley.Structural.Ism.Api_3_0.IIsmPropertyHolder;
    using IIsmPropertyInfo30 = Bentley.Structural.Ism.Api_3_0.IIsmPropertyInfo;

    using IIsmPropertyHolder40 = Bentley.Structural.Ism.Api_4_0.IIsmPropertyHolder;
    using IIsmPropertyInfo40 = Bentley.Structural.Ism.Api_4_0.IIsmPropertyInfo;

    using IIsmPropertyHolder50 = Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder;
    using IIsmPropertyInfo50 = Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo;
	/// <summary>
	/// Abstract base class for IsmObject and IsmModel. Holds a PropertyHolderInfo pointer.
	/// </summary>
	public abstract partial class IsmPropertyHolder : MarshalByRefObject,
		IIsmPropertyHolder30,
		IIsmPropertyHolder40,
		IIsmPropertyHolder50
    {
        /// <summary>
        /// The wrapped EC instance that holds both the built-in and the custom property values; it
        /// is replaced only through SetEcInstance.
        /// </summary>
        private IECInstance m_ecInstance;
        /// <summary>
        /// Owning model. Null means the object is not in a model, which Deleted() reports; the
        /// change-notification methods call into it.
        /// </summary>
        private IsmModel m_model;
        /// <summary>
        /// Set by AboutToBeRemovedFromModel and cleared by RemovedFromModel; while set,
        /// RemoveFromModel returns early, so clearing references during removal cannot start a
        /// second removal.
        /// </summary>
        private bool m_currentlyBeingRemoved;

        /// <summary>
        /// Supplies the name-to-IsmPropertyInfo table for the concrete type; every non-custom
        /// lookup, support check and property listing in this class goes through it.
        /// </summary>
        protected abstract IsmPropertyHolderInfo PropertyHolderInfo();

        public IECInstance EcInstance { get { return m_ecInstance; } }

        public IsmModel Model { get { return m_model; } }

        public bool CurrentlyBeingRemovedFromModel { get { return m_currentlyBeingRemoved; } }

        /// <summary>
        /// Has an empty body in this class.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
        }

        #region constructor

        /// <summary>
        /// The instance and model are stored as given. A null instance is accepted and skipped by
        /// the id step, and the removal flag always starts false. An instance that already has a
        /// non-empty InstanceId keeps it.
        /// </summary>
        public IsmPropertyHolder(IECInstance instance, IsmModel ismModel)
        {
            m_ecInstance = instance;
            m_model = ismModel;
            m_currentlyBeingRemoved = false;

            if (instance != null)
            {
                // Make sure every instance has a GUID set for the InstanceId
                if (instance.InstanceId == null || instance.InstanceId.Equals(String.Empty))
                {
                    instance.InstanceId = System.Guid.NewGuid().ToString();
                }
            }
        }   //constructor

        /// <summary>
        /// Returns null when the instance has no wrapping object. Otherwise it returns the wrapping
        /// object's model, which is itself null once that object has been removed.
        /// </summary>
        public static IsmModel RealModelFromInstance(IECInstance ecInstance)
        {
            if (!IsmWrapper.IsInstanceWrapped(ecInstance))
                return null;

            return IsmWrapper.IsmObjectFromEcInstance(ecInstance).Model;
        }

        #endregion constructor

        /// <summary>
        /// Read-only state lives on the EC instance, not on this object, so every holder that
        /// shares the instance sees the same state.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return EcInstance.IsReadOnly;
            }
        }

        /// <summary>
        /// Returns the previous state so a caller can restore it later. Caches are refreshed only
        /// on the change from writable to read-only, before the flag blocks writes. Example:
        /// writable object with on=true refreshes caches, sets the flag and returns false; calling
        /// again with on=true skips the refresh and returns true.
        /// </summary>
        public bool SetReadOnly(bool on)
        {
            bool wasReadOnly = IsReadOnly;
            if (on && !wasReadOnly)
            {
                EnsureCachesUpdated();
            }
            EcInstance.IsReadOnly = on;
            return wasReadOnly;
        }

        /// <summary>
        /// Called first by the mutating members so a read-only object rejects the change before any
        /// value or notification is produced.
        /// </summary>
        protected void CheckMutable()
        {
            if (IsReadOnly)
            {
                IsmExceptionHelper.ThrowInternalError("Object is in a read-only state.");
            }
        }

        // Generate a new EC instance id in case we need to clone an object.
        public void RegenerateEcInstanceId()
        {
            // Checked first, so a read-only object keeps its current id.
            CheckMutable();
            m_ecInstance.InstanceId = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Also true for a holder that was constructed with a null model.
        /// </summary>
        public bool Deleted()
        {
            // NOTE: When a object is removed from a model, the model to which it belongs is set
            // to null
            return Model == null;
        }

        /// <summary>
        /// Does nothing here. SetReadOnly calls it just before an object becomes read-only.
        /// </summary>
        public virtual void EnsureCachesUpdated()
        {
        }

        /// <summary>
        /// Tagged custom names return null before the table is consulted. Callers that handle
        /// custom names route them away first, so they never use this null.
        /// </summary>
        protected IsmPropertyInfo PropertyInfo(string propertyName)
        {
            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
                // Caller will catch and call ClearCustomProperty()
                return null;

            return PropertyHolderInfo().PropertyInfo(propertyName);
        }

        public void ClearProperty(string propertyName)
        {
            CheckMutable();
            // Custom names are routed before the lookup because PropertyInfo would return null for
            // them.
            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                ClearCustomProperty(propertyName);
                return;
            }

            IsmPropertyInfo propertyInfo = PropertyInfo(propertyName);
            propertyInfo.ClearProperty(this);
        }

        /// <summary>
        /// Each call for a tagged name builds a new IsmCustomPropertyInfo; built-in names return
        /// the table's entry.
        /// </summary>
        public IsmPropertyInfo GetPropertyInfo(string propertyName)
        {
            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
                return new IsmCustomPropertyInfo(propertyName);

            IsmPropertyInfo propertyInfo = PropertyInfo(propertyName);
            return propertyInfo;
        }

        public string GetCustomProperty(string propertyName)
        {
            return IsmCustomPropertyHelper.GetCustomProperty(EcInstance, propertyName);
        }

        public void SetCustomProperty(string propertyName, string value)
        {
            // The old value is read before the write so the model notification can carry both
            // values.
            string oldValue = IsmCustomPropertyHelper.GetCustomProperty(EcInstance, propertyName);
            IsmCustomPropertyHelper.SetCustomProperty(EcInstance, propertyName, value);
            // Each call draws a new change index, so every custom property write is a separate
            // change.
            CustomPropertyChanged(propertyName, oldValue, value, IsmModelChange.NextChangeIndex);
        }

        public void ClearCustomProperty(string propertyName)
        {
            string oldValue = IsmCustomPropertyHelper.GetCustomProperty(EcInstance, propertyName);
            IsmCustomPropertyHelper.ClearCustomProperty(EcInstance, propertyName);
            // A clear is reported to the model as a change whose new value is null.
            CustomPropertyChanged(propertyName, oldValue, null, IsmModelChange.NextChangeIndex);
        }

        public List<string> DefinedCustomProperties()
        {
            return IsmCustomPropertyHelper.DefinedCustomProperties(EcInstance);
        }

        /// <summary>
        /// The names are collected before any clearing begins. Each clear then sends its own
        /// notification with its own change index.
        /// </summary>
        public void ClearAllCustomProperties()
        {
            List<string> definedCustomProperties = IsmCustomPropertyHelper.DefinedCustomProperties(EcInstance);
            foreach (string propertyName in definedCustomProperties)
            {
                ClearCustomProperty(propertyName);
            }
        }

        /// <summary>
        /// Keeps a name only on an exact Contains match against the list. Names absent from the
        /// list are cleared one by one, each with its own notification.
        /// </summary>
        private void ClearCustomPropertiesExcept(IList<string> propertiesToKeep)
        {
            List<string> definedCustomProperties = IsmCustomPropertyHelper.DefinedCustomProperties(EcInstance);
            foreach (string propertyName in definedCustomProperties)
            {
                if (!propertiesToKeep.Contains(propertyName))
                {
                    ClearCustomProperty(propertyName);
                }
            }
        }

        /// <summary>
        /// Replaces only the instance reference. The model, the removal flag and the instance id
        /// are left as they are.
        /// </summary>
        protected virtual void SetEcInstance(IECInstance ecInstance)
        {
            m_ecInstance = ecInstance;
        }

        // called model to notify of custom property changes
        public virtual void CustomPropertyChanged(string propertyName, string oldValue, string newValue, int changeIndex)
        {
            // The model receives the name in the form produced by TaggedPropertyName. The cast to
            // IsmObject and the Model call require the holder to be an IsmObject that is still in
            // a model.
            string taggedPropertyName = IsmCustomPropertyHelper.TaggedPropertyName(propertyName);

            Model.ObjectPropertyChanged((IsmObject)this, taggedPropertyName, oldValue, newValue, changeIndex);
        }

        // called by derived object directly to notify of known property change
        public virtual void PropertyChanged(IsmPropertyInfo info, object oldValue, object newValue, int changeIndex)
        {
            // A reference-list property is recorded in the model only when it is a controlling
            // list, while any other kind of property is always recorded. Reference handling runs
            // after the model call and can remove the object. Example: a non-controlling required
            // list set to null writes no model entry, yet the object is still removed.
            bool addToModel = true;
            //If it's a reference list we need to determine if it's a controlling reference list.
            if (info.IsReferenceListProperty)
            {
                addToModel = info.IsControllingReferenceProperty;
            }
            if (addToModel)
            {
                Model.ObjectPropertyChanged((IsmObject)this, info.PropertyName, oldValue, newValue, changeIndex);
            }
            if (info.IsReferenceProperty || info.IsReferenceListProperty)
            {
                ReferencePropertyChanged(info, oldValue, newValue);
            }
        }	//PropertyChanged

        /// <summary>
        /// Called by derived object indirectly to notify of known property change. Mainly for member and point methods that were not known when the property was set.
        /// </summary>
        public virtual void PropertyChangedIndirectly(IsmPropertyInfo info, object oldValue, object newValue)
        {
            // A null model is logged here and the change is not reported, since the object is no
            // longer in a model.
            if (Model == null)
            {
                IsmLogger.error("Model is null in IsmPropertyHolder.PropertyChangedIndirectly");
                IsmLogger.error("   IsmObject = " + ((IsmObject)this).TypeAndIdString);
                IsmLogger.error("   Property = " + info.PropertyName);
                return;
            }
            // Uses the same recording rule as PropertyChanged.
            bool addToModel = true;
                //If it's a reference list we need to determine if it's a controlling reference list.
                if (info.IsReferenceListProperty)
                {
                    addToModel = info.IsControllingReferenceProperty;
                }

                if (addToModel)
                {
                    // The change index is drawn here, not supplied by the caller as in
                    // PropertyChanged.
                    Model.ObjectPropertyChanged((IsmObject)this, info.PropertyName, oldValue, newValue, IsmModelChange.NextChangeIndex);
                }

                if (info.IsReferenceProperty || info.IsReferenceListProperty)
                {
                    ReferencePropertyChanged(info, oldValue, newValue);
                }
        }	//PropertyChangedIndirectly

        /// <summary>
        /// Only clearing a reference matters, shown by a null new value. Info that is an
        /// IsmReferencePropertyInfo is treated as a single reference; any other info is treated as
        /// a reference list. In both cases the object leaves the model only when
        /// RequiredRelationship is set. Example: a required single reference set to null calls
        /// RemoveFromModel, while setting it to another object does nothing.
        /// </summary>
        protected virtual void ReferencePropertyChanged(IsmPropertyInfo info, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                return; // we only care about cleared references
            }
            IsmReferencePropertyInfo singleRef = info as IsmReferencePropertyInfo;
            IsmAbstractReferenceListPropertyInfo listRef = info as IsmAbstractReferenceListPropertyInfo;
            if (singleRef != null)
            {
                if (singleRef.RequiredRelationship)
                {
                    RemoveFromModel();	// this object is no longer required since its reference is gone :(
                }
            }
            else if (listRef.RequiredRelationship)
            {
                RemoveFromModel();	// this object is no longer required since all its references are gone :(
            }
        }	//ReferencePropertyChanged

        /// <summary>
        /// Remove the object from the model. This can be called from AboutToBeRemovedFromModel(). Must also call AboutToBeRemovedFromModel() in caller's object and notify the model of this removal.
        /// </summary>
        private void RemoveFromModel()
        {
            // The mutability check comes before the guards, so a read-only object throws even when
            // it is already being removed or has no model.
            CheckMutable();

            if (m_currentlyBeingRemoved)
            {
                // We're already in the process of removing ourselves from the model
                return;
            }

            if (Model == null)
            {
                return;	// the object has already been removed from the model, hence a required relationship is removed.
            }

            // The object is passed to its model's RemoveObject.
            Model.RemoveObject((IsmObject)this);
        }	//RemoveFromModel

        /// <summary>
        /// Version-aware read. The base ignores the version and reads the plain property. Derived
        /// types can override it to vary the result by API version, and the versioned interface
        /// members call it.
        /// </summary>
        protected virtual object GetProperty(Api apiVersion, string propertyName)
        {
            return GetProperty(propertyName);
        }

        public object GetProperty(string propertyName)
        {
            // The deleted check comes first, so custom properties of a removed object cannot be
            // read either.
            if (Deleted())
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot access properties of deleted object");
            }

            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                return GetCustomProperty(propertyName);
            }

            IsmPropertyInfo pi = PropertyInfo(propertyName);
            return pi.GetProperty(this);
        }

        protected List<ItemType> GetNeverNullListProperty<ItemType>(string propertyName)
        {
            // The stored value is cast straight to List<ItemType>, so a value of any other type
            // raises InvalidCastException. When the value is null, a new empty list is returned
            // and is not stored on the object.
            List<ItemType> list = (List<ItemType>)GetProperty(propertyName);
            if (list != null)
            {
                return list;
            }
            return new List<ItemType>(0);
        }

        public object ForceGetProperty(string propertyName)
        {
            // Does not check whether the object is deleted; it goes straight to the property
            // info's ForceGetProperty.
            IsmPropertyInfo pi = PropertyInfo(propertyName);
            return pi.ForceGetProperty(this);
        }

        protected object GetPropertyOrDefault(Api apiVersion, string propertyName, object defaultValue)
        {
            // Any null from the versioned read is replaced by the default, whether the property
            // was never set or was stored as null.
            return GetProperty(apiVersion, propertyName) ?? defaultValue;
        }

        public object GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return GetProperty(propertyName) ?? defaultValue;
        }

        /// <summary>
        /// Version-aware write. The base ignores the version, and derived types can override it.
        /// </summary>
        protected virtual void SetProperty(Api apiVersion, string propertyName, object value)
        {
            SetProperty(propertyName, value);
        }

        public void SetProperty(string propertyName, object value)
        {
            // Order: mutability, then deletion, then routing. A read-only deleted object therefore
            // reports the read-only error.
            CheckMutable();

            if (Deleted())
            {
                IsmExceptionHelper.ThrowInvalidOperation("Cannot set properties of deleted object");
            }

            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                // A custom value must be a string or null. Null passes through to
                // SetCustomProperty, while any non-string object is rejected.
                string stringValue = value as string;
                if (value != null && stringValue == null)
                {
                    IsmExceptionHelper.ThrowArgumentInvalid("value", "Custom properties must be strings.");
                }
                SetCustomProperty(propertyName, stringValue);
                return;
            }

            IsmPropertyInfo pi = PropertyInfo(propertyName);
            pi.SetProperty(this, value);
        }	//SetProperty

        // Added symmetric ops for forced property get/set/clear.
        public void ForceSetProperty(string propertyName, object value)
        {
            // Unlike SetProperty, this has no deleted check. Custom values are written straight
            // through the helper, so no CustomPropertyChanged notification is sent.
            CheckMutable();

            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                string stringValue = value as string;
                if (value != null && stringValue == null)
                {
                    IsmExceptionHelper.ThrowArgumentInvalid("value", "Custom properties must be strings.");
                }
                IsmCustomPropertyHelper.SetCustomProperty(EcInstance, propertyName, stringValue);
                return;
            }

            IsmPropertyInfo pi = PropertyInfo(propertyName);
            pi.ForceSetProperty(this, value);
        }

        public void ForceClearProperty(string propertyName)
        {
            // Has neither a mutability check nor a deleted check. Custom names are cleared through
            // the helper without a model notification.
            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                IsmCustomPropertyHelper.ClearCustomProperty(EcInstance, propertyName);
                return;
            }

            IsmPropertyInfo pi = PropertyInfo(propertyName);
            pi.ForceClearProperty(this);
        }

        // Returns true if the given property is supported by the object.
        public bool IsPropertySupported(string propertyName)
        {
            // Any tagged name counts as supported, whether or not a value is stored for it.
            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                return true;
            }

            IsmPropertyHolderInfo info = PropertyHolderInfo();
            return info.IsProperty(propertyName);
        }

        // Returns true if the given property is defined for the object.
        public bool IsPropertyDefined(string propertyName)
        {
            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                // A custom name counts as defined only when the helper finds a value stored for it
                // on the instance.
                return IsmCustomPropertyHelper.IsCustomPropertyDefined(EcInstance, propertyName);
            }

            IsmPropertyInfo pi = PropertyInfo(propertyName);
            return pi.IsPropertyDefined(this);
        }

        public bool IsAnyPropertyDefined(IList<string> properties)
        {
            // Stops at the first defined name. An empty list gives false.
            foreach (string propertyName in properties)
                if (IsPropertyDefined(propertyName))
                    return true;
            return false;
        }

        // set includes disabled properties (which for getting and setting cannot be ignored...)
        public IList<string> SupportedProperties()
        {
            // Lists the table's non-internal properties in table order. Custom properties are not
            // included.
            IsmPropertyHolderInfo info = PropertyHolderInfo();
            List<string> list = new List<string>();
            foreach (string propertyName in info.Properties)
            {
                IsmPropertyInfo pi = info.PropertyInfo(propertyName);
                if (!pi.IsInternal)
                {
                    list.Add(propertyName);
                }
            }
            return list;
        }

        // set includes disabled properties (which for getting and setting cannot be ignored...)
        public IList<string> SupportedProperties(Api apiVersion)
        {
            IsmPropertyHolderInfo info = PropertyHolderInfo();
            List<string> list = new List<string>();
            foreach (string propertyName in info.Properties)
            {
                IsmPropertyInfo pi = info.PropertyInfo(propertyName);
                // The version range is inclusive at both ends. Example: a property with
                // FirstApiSupported V4 and LastApiSupported V5 is listed for V4 and V5 but not for
                // V3.
                if (!pi.IsInternal && pi.FirstApiSupported <= apiVersion && pi.LastApiSupported >= apiVersion)
                {
                    list.Add(propertyName);
                }
            }
            return list;
        }

        // Returns a list of properties that are defined for the object.
        public IList<string> DefinedProperties()
        {
            // Uses the unversioned list, so the versioned interfaces also get properties outside
            // their API range. Built-in names come first, and the tagged custom names are appended
            // after them.
            IList<string> supportedProperties = SupportedProperties();
            List<string> properties = new List<string>();
            foreach (string propertyName in supportedProperties)
            {
                if (IsPropertyDefined(propertyName))
                {
                    properties.Add(propertyName);
                }
            }
            properties.AddRange(IsmCustomPropertyHelper.DefinedCustomPropertiesTagged(EcInstance));
            return properties;
        }

        public string GetUserValueString(string propertyName)
        {
            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                string customPropertyValue = IsmCustomPropertyHelper.GetCustomProperty(EcInstance, propertyName);
                // An unset custom property is shown as PropertyNotSetString, not as null.
                return customPropertyValue ?? IsmTranslation.PropertyNotSetString;
            }

            return PropertyInfo(propertyName).GetUserValueString(this);
        }

        public void SetUserValueString(string propertyName, string userValue)
        {
            CheckMutable();

            if (IsmCustomPropertyHelper.IsTaggedPropertyName(propertyName))
            {
                // This mirrors GetUserValueString: entering exactly PropertyNotSetString clears
                // the custom property. Both the clear and the write go straight to the helper, so
                // no model notification is sent.
                if (userValue == IsmTranslation.PropertyNotSetString)
                {
                    IsmCustomPropertyHelper.ClearCustomProperty(EcInstance, propertyName);
                    return;
                }

                IsmCustomPropertyHelper.SetCustomProperty(EcInstance, propertyName, userValue);
                return;
            }

            // Built-in names are converted from the user string by their property info.
            PropertyInfo(propertyName).SetUserValueString(this, userValue);
        }

        /// <summary>
        /// Prepares the object for removal from the model: clears its properties, custom properties and relationships.
        /// </summary>
        public void AboutToBeRemovedFromModel()
        {
            // A second call before RemovedFromModel resets the flag throws an internal error.
            if (m_currentlyBeingRemoved)
            {
                IsmExceptionHelper.ThrowInternalError("AboutToBeRemovedFromModel() removing an object that is already in the process of being removed - " + ((IsmObject)this).TypeAndIdString);
            }

            //ensure that we don't try to remove this object multiple times
            m_currentlyBeingRemoved = true;

            // The flag is set before anything is cleared. Reference clearing during this method
            // can reach RemoveFromModel, which then returns early.
            IsmPropertyHolderInfo info = PropertyHolderInfo();

            // Clear all internal and non-internal properties for this object.
            foreach (IsmPropertyInfo propInfo in info.GetAllPropertyInfos())
            {
                // Id and ShortId are kept so the object can still be identified. Properties whose
                // info says they cannot be force-cleared are also left in place. The clear acts
                // directly on the EC instance.
                if ((propInfo.Name != "Id") && (propInfo.Name != "ShortId") && (propInfo.CanForceClearProperty()))
                    propInfo.ForceClearProperty(EcInstance);
            }
            // Custom properties are cleared through ClearCustomProperty, so each one is still
            // reported to the model.
            ClearAllCustomProperties();

            // Relationships are removed last, after the property values are gone.
            IsmRelationshipHelper.RemoveAllRelationshipsAndNotifyAll(EcInstance);
        }	//AboutToBeRemovedFromModel

        /// <summary>
        /// The counter part to AboutToBeRemovedFromModel that should be call even if the implementer of AboutToBeRemovedFromModel forgot to call it.
        /// </summary>
        public void RemovedFromModel()
        {
            // Nulling the model is what makes Deleted() return true. Resetting the flag allows
            // AboutToBeRemovedFromModel to run again without throwing.
            m_model = null;
            m_currentlyBeingRemoved = false;
        }

        /// <summary>
        /// Returns true if the property was cleared or set to a different value than before
        /// </summary>	
        protected bool CompareAndUpdateAutoDoubleProperty(double? oldValue, double? newValue, string propertyName, double proportionalTolerance, double absoluteTolerance)
        {
            bool changedValue = false;
            if (oldValue.HasValue && newValue.HasValue)
            {
                // The change check uses the proportional and absolute tolerances passed in.
                changedValue = (!IsmMath.DoubleEquals(oldValue.Value, newValue, proportionalTolerance, absoluteTolerance));
            }
            else
            {
                changedValue = (oldValue.HasValue != newValue.HasValue);
            }

            if (!changedValue)
            {
                return false;
            }

            ForceSetProperty(propertyName, newValue);
            return true;
        }

        /// <summary>
        /// In .NET remoting, a null lease means this MarshalByRefObject is never collected by lease
        /// expiry while its application domain is alive.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// The version 3 members forward to the shared members. Only the GetProperty,
        /// GetPropertyOrDefault, SetProperty and SupportedProperties members pass Api.V3.
        /// </summary>
        void IIsmPropertyHolder30.ClearAllCustomProperties()
        {
            ClearAllCustomProperties();
        }

        void IIsmPropertyHolder30.ClearCustomPropertiesExcept(IList<string> propertiesToKeep)
        {
            ClearCustomPropertiesExcept(propertiesToKeep);
        }

        void IIsmPropertyHolder30.ClearCustomProperty(string propertyName)
        {
            ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder30.ClearProperty(string propertyName)
        {
            ClearProperty(propertyName);
        }

        IList<string> IIsmPropertyHolder30.DefinedCustomProperties()
        {
            return DefinedCustomProperties();
        }

        IList<string> IIsmPropertyHolder30.DefinedProperties()
        {
            return DefinedProperties();
        }

        string IIsmPropertyHolder30.GetCustomProperty(string propertyName)
        {
            return GetCustomProperty(propertyName);
        }

        object IIsmPropertyHolder30.GetProperty(string propertyName)
        {
            // The versioned read's result is passed to SC.UniversalCastOut3 before it is returned.
            return SC.UniversalCastOut3(GetProperty(Api.V3, propertyName));
        }

        IIsmPropertyInfo30 IIsmPropertyHolder30.GetPropertyInfo(string propertyName)
        {
            return GetPropertyInfo(propertyName);
        }

        object IIsmPropertyHolder30.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            object value = GetPropertyOrDefault(Api.V3, propertyName, defaultValue);

            // This uses reference equality on object. When the default was substituted, it is
            // returned without conversion. A stored boxed value that is equal but a different
            // object still goes through SC.UniversalCastOut3.
            if (value == defaultValue)
            {
                return defaultValue;
            }

            return SC.UniversalCastOut3(value);
        }

        string IIsmPropertyHolder30.GetUserValueString(string propertyName)
        {
            return GetUserValueString(propertyName);
        }

        bool IIsmPropertyHolder30.IsPropertyDefined(string propertyName)
        {
            return IsPropertyDefined(propertyName);
        }

        bool IIsmPropertyHolder30.IsPropertySupported(string propertyName)
        {
            return IsPropertySupported(propertyName);
        }

        void IIsmPropertyHolder30.SetCustomProperty(string propertyName, string value)
        {
            SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder30.SetProperty(string propertyName, object value)
        {
            // The incoming value is passed through SC.UniversalCastIn3 before the versioned write.
            SetProperty(Api.V3, propertyName, SC.UniversalCastIn3(value));
        }

        void IIsmPropertyHolder30.SetUserValueString(string propertyName, string userValue)
        {
            SetUserValueString(propertyName, userValue);
        }

        IList<string> IIsmPropertyHolder30.SupportedProperties()
        {
            // Filtered to Api.V3, unlike DefinedProperties, which is not filtered by version.
            return SupportedProperties(Api.V3);
        }

        /// <summary>
        /// The version 4 members follow the same forwarding pattern, with Api.V4 and the version 4
        /// cast helpers.
        /// </summary>
        void IIsmPropertyHolder40.ClearAllCustomProperties()
        {
            ClearAllCustomProperties();
        }

        void IIsmPropertyHolder40.ClearCustomPropertiesExcept(IList<string> propertiesToKeep)
        {
            ClearCustomPropertiesExcept(propertiesToKeep);
        }

        void IIsmPropertyHolder40.ClearCustomProperty(string propertyName)
        {
            ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder40.ClearProperty(string propertyName)
        {
            ClearProperty(propertyName);
        }

        IList<string> IIsmPropertyHolder40.DefinedCustomProperties()
        {
            return DefinedCustomProperties();
        }

        IList<string> IIsmPropertyHolder40.DefinedProperties()
        {
            return DefinedProperties();
        }

        string IIsmPropertyHolder40.GetCustomProperty(string propertyName)
        {
            return GetCustomProperty(propertyName);
        }

        object IIsmPropertyHolder40.GetProperty(string propertyName)
        {
            return SC.UniversalCastOut4(GetProperty(Api.V4, propertyName));
        }

        IIsmPropertyInfo40 IIsmPropertyHolder40.GetPropertyInfo(string propertyName)
        {
            return GetPropertyInfo(propertyName);
        }

        object IIsmPropertyHolder40.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            object value = GetPropertyOrDefault(Api.V4, propertyName, defaultValue);

            // The same reference-equality shortcut as in version 3 applies, before
            // SC.UniversalCastOut4.
            if (value == defaultValue)
            {
                return defaultValue;
            }

            return SC.UniversalCastOut4(value);
        }

        string IIsmPropertyHolder40.GetUserValueString(string propertyName)
        {
            return GetUserValueString(propertyName);
        }

        bool IIsmPropertyHolder40.IsPropertyDefined(string propertyName)
        {
            return IsPropertyDefined(propertyName);
        }

        bool IIsmPropertyHolder40.IsPropertySupported(string propertyName)
        {
            return IsPropertySupported(propertyName);
        }

        void IIsmPropertyHolder40.SetCustomProperty(string propertyName, string value)
        {
            SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder40.SetProperty(string propertyName, object value)
        {
            SetProperty(Api.V4, propertyName, SC.UniversalCastIn4(value));
        }

        void IIsmPropertyHolder40.SetUserValueString(string propertyName, string userValue)
        {
            SetUserValueString(propertyName, userValue);
        }

        IList<string> IIsmPropertyHolder40.SupportedProperties()
        {
            return SupportedProperties(Api.V4);
        }

        /// <summary>
        /// The version 5 members follow the same forwarding pattern, with Api.V5 and the version 5
        /// cast helpers.
        /// </summary>
        void IIsmPropertyHolder50.ClearAllCustomProperties()
        {
            ClearAllCustomProperties();
        }

        void IIsmPropertyHolder50.ClearCustomPropertiesExcept(IList<string> propertiesToKeep)
        {
            ClearCustomPropertiesExcept(propertiesToKeep);
        }

        void IIsmPropertyHolder50.ClearCustomProperty(string propertyName)
        {
            ClearCustomProperty(propertyName);
        }

        void IIsmPropertyHolder50.ClearProperty(string propertyName)
        {
            ClearProperty(propertyName);
        }

        IList<string> IIsmPropertyHolder50.DefinedCustomProperties()
        {
            return DefinedCustomProperties();
        }

        IList<string> IIsmPropertyHolder50.DefinedProperties()
        {
            return DefinedProperties();
        }

        string IIsmPropertyHolder50.GetCustomProperty(string propertyName)
        {
            return GetCustomProperty(propertyName);
        }

        object IIsmPropertyHolder50.GetProperty(string propertyName)
        {
            return SC.UniversalCastOut5(GetProperty(Api.V5, propertyName));
        }

        IIsmPropertyInfo50 IIsmPropertyHolder50.GetPropertyInfo(string propertyName)
        {
            return GetPropertyInfo(propertyName);
        }

        object IIsmPropertyHolder50.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            object value = GetPropertyOrDefault(Api.V5, propertyName, defaultValue);
            // The same reference-equality shortcut as in version 3 applies, before
            // SC.UniversalCastOut5.
            if (value == defaultValue)
            {
                return defaultValue;
            }

            return SC.UniversalCastOut5(value);
        }

        string IIsmPropertyHolder50.GetUserValueString(string propertyName)
        {
            return GetUserValueString(propertyName);
        }

        bool IIsmPropertyHolder50.IsPropertyDefined(string propertyName)
        {
            return IsPropertyDefined(propertyName);
        }

        bool IIsmPropertyHolder50.IsPropertySupported(string propertyName)
        {
            return IsPropertySupported(propertyName);
        }

        void IIsmPropertyHolder50.SetCustomProperty(string propertyName, string value)
        {
            SetCustomProperty(propertyName, value);
        }

        void IIsmPropertyHolder50.SetProperty(string propertyName, object value)
        {
            SetProperty(Api.V5, propertyName, SC.UniversalCastIn5(value));
        }

        void IIsmPropertyHolder50.SetUserValueString(string propertyName, string userValue)
        {
            SetUserValueString(propertyName, userValue);
        }

        IList<string> IIsmPropertyHolder50.SupportedProperties()
        {
            return SupportedProperties(Api.V5);
        }

    }	//IsmPropertyHolder
}	//namespace
