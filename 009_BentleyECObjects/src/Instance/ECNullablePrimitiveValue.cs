using System;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// An <see cref="IECPropertyValue"/> that represents a value type. Nullable value type actually represented internally.
    /// </summary>
    /// <remarks>
    /// Born to kill the Primitive types and make the code less generic.
    /// </remarks>
    public abstract class ECNullablePrimitiveValue<T> : ECPrimitiveValue where T : struct
        {
        /// <summary>
        /// No value means null. Readers that don't check IsNull get DefaultInternalValue instead.
        /// </summary>
        private T? m_internalValue;
        
        /// <summary>
        /// Initializes an instance of ECNullablePrimitiveValue
        /// </summary>
        protected ECNullablePrimitiveValue(Schema.IECProperty property, IECValueContainer container, int arrayIndex)
            : base(property, container, arrayIndex)
        {
        }

        /// <summary>
        /// When overridden in a derived class, gets the default value used by this value when the value is null.
        /// </summary>
        protected virtual T DefaultInternalValue
            {
            get 
                {
                // Activator.CreateInstance on a struct type yields its zero value, such as 0 or
                // false. Subclasses may override this default.
                return (T)Activator.CreateInstance(typeof(T));
                }
            }


        /// <summary>
        /// Gets whether the value is null.
        /// </summary>
        public override bool IsNull
            {
            get { return !m_internalValue.HasValue; }
            }
        
        /// <summary>
        /// Gets whether the value is set internally without checking if it is null.
        /// </summary>/// <remarks>
        /// This just checks if the nullable value has a value and doesn't check DefaultInternalValue
        /// </remarks>
        internal bool HasValue
            {
            get { return m_internalValue.HasValue; }
            }

        protected internal override void CheckReadOnly()
            {
            // A read-only instance blocks every change.
            IECInstance instance = Instance;
            if (instance != null && instance.IsReadOnly)
                throw new ECObjectsException.ReadOnly(this);

            // A read-only property may be set once while it holds no value. Any later change
            // throws.
            if (HasValue && Property.IsReadOnly) // We want to allow setting one time for ReadOnly properties
                throw new ECObjectsException.ReadOnly(this);
            }

        /// <summary>
        /// Virtual so that calculated subclasses can route reads through their calculation.
        /// </summary>
        internal virtual T InternalValue
            {
            get
                {
                // A null value reads as the default, so callers must use IsNull to tell null apart
                // from zero or false.
                if (IsNull)
                    return DefaultInternalValue;
                return m_internalValue.Value;
                }
            set
                {
                m_internalValue = value;

                //Notify the instance that the value has been changed, if there is one.
                if (Instance != null)
                    {
                    Instance.OnECPropertyValueChanged(this);
                    }
                }
            }

        /// <summary>
        /// Not virtual and raises no change notification. The calculator uses it to touch the
        /// stored field without recalculating or notifying.
        /// </summary>
        internal T InternalValueWithoutNullCheck
            {
            get
                {
                if (!m_internalValue.HasValue)
                    return DefaultInternalValue;
                return m_internalValue.Value;
                }
            set
                {
                m_internalValue = value;
                }
            }

        /// <summary>
        /// Sets the value of the property to null.
        /// </summary>
        public override void SetToNull()
        {
            this.m_internalValue = null;

            // The change is reported after the field is cleared, so handlers already see IsNull as
            // true.
            IECInstance owningInstance = Instance;
            if (owningInstance != null)
                owningInstance.OnECPropertyValueChanged(this);
        }
        
        /// <summary>
        /// Tries to get the native (in this context, standard CLR) value of the property value. If there is no standard CLR value, out <see langword="null"/>
        /// </summary>
        /// <param name="nativeValue">out. value being tried, or null whne it is not a primitive value type</param>
        public override bool TryGetNativeValue(out object nativeValue)
            {
            if(!IsNull)
                {
                // For calculated subclasses, this read may run the calculation.
                nativeValue = this.InternalValue;;
                return true;
                }
            nativeValue = null;
            return false; 
            }

        /// <summary>
        /// Gets or sets the value of this property as it would be known by CLR. Primitives such as integers, nullable integers, boolean, and double.
        /// </summary>
        /// <remarks>Required by certain adapters (WPF PropertyGrid Model Element or MVC Views) and for special conversions such as from Display to Global</remarks>
        public override object NativeValue
            {
            get
                {
                // A null value comes back as the default value, not as null.
                return InternalValue;
                }
            set
                {
                // The read-only check comes before validation and before the cast to T.
                CheckReadOnly();
                Validate(value);
                if (value == null)
                    SetToNull();
                else
                    InternalValue = (T)value;
                }
            }

        }
}
