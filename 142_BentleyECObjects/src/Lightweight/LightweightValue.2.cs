/*
 * Represents one property value, or one array element, of a lightweight instance without storing
 * the value itself. Every read or write goes to the property's lightweight type along with the
 * instance's data object, the property's data object, the array index and this value. The type's
 * callbacks therefore decide what the value is. Setters first pass CheckWriteable, then write
 * through the type, then call the instance's OnECPropertyValueChanged. For an array property the
 * type used is the element type, so a value stands for one element, chosen by its index.
 */
using System;
using System.IO;

using Bentley.Geometry.Common;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace Bentley.ECObjects.Lightweight
{
    public class LightweightValue : IECPropertyValue
    {
        /// <summary>
        /// Held as the concrete lightweight property so its m_propertyData can be read directly for
        /// each callback.
        /// </summary>
        LightweightProperty m_property;
        /// <summary>
        /// For array properties this is the element type, not the array type; see the constructor.
        /// </summary>
        internal LightweightType m_type;
        /// <summary>
        /// Taken from the container at construction. It supplies m_instanceData to each type call
        /// and receives change notifications after every set.
        /// </summary>
        internal LightweightInstance m_instance;
        internal IECLightweightContainer m_container;
        /// <summary>
        /// The constructor may replace a negative argument with the container's own index.
        /// </summary>
        internal int m_arrayIndex;

        //***** Public Methods ****

        public LightweightValue(IECLightweightContainer container, LightweightProperty property, int arrayIndex)
        {
            m_property = property;
            m_container = container;
            // The container is dereferenced here, so it must be non-null.
            m_instance = container.LWInstance;
            // A negative index inherits the container's index: a container reporting 3 gives 3,
            // while a LightweightInstance container reports -1.
            if (arrayIndex < 0)
                {
                m_arrayIndex = container.ArrayIndex;
                }
            else
                {
                m_arrayIndex = arrayIndex;
                }
            // An array property resolves to its element type. That element type must be a
            // LightweightType, or the cast throws InvalidCastException.
            if (m_property.Type is IECArrayType)
                {
                m_type = (LightweightType)((LightweightArrayType)property.Type).ElementType;
                }
                else
                {
                m_type = (LightweightType)m_property.Type;
                }
        }

        public virtual IECType Type
        {
            get { return (IECType)m_type; }
        }

        public virtual IECProperty Property
        {
            get { return m_property; }
            set
                {
                // Repeats the constructor's type resolution so m_type stays in step with the new
                // property. A property that is not a LightweightProperty throws
                // InvalidCastException.
                m_property = (LightweightProperty)value;
                if (m_property.Type is IECArrayType)
                    {
                    m_type = (LightweightType)((LightweightArrayType)m_property.Type).ElementType;
                    }
                else
                    {
                    m_type = (LightweightType)m_property.Type;
                    }
                }
        }

        public virtual IECValueContainer Container
        {
            get { return m_container; }
        }

        /// <summary>
        /// Lets one value object be pointed at different elements; the index is not checked against
        /// the array's count.
        /// </summary>
        public void SetArrayIndex(int arrayIndex)
            {
            m_arrayIndex = arrayIndex;
            }

        public virtual IECValueContainer ContainedValues
        {
            get { return null; }
        }

        public virtual IECInstance Instance
        {
            get { return m_instance; }
        }

        public virtual bool IsPrimitive
        {
            get { return m_type is IECPrimitiveType; }
        }

        public virtual bool IsStruct
        {
            get { return m_type is IECClass; }
        }

        /// <summary>
        /// Because m_type holds the element type for arrays, this describes that element type, not
        /// whether the property itself is an array.
        /// </summary>
        public virtual bool IsArray
        {
            get { return m_type is IECArrayType; }
        }

        public virtual bool IsNull
        {
            get
                {
                // Nullness is decided entirely by the type's callback for this instance data,
                // property data and index.
                return m_type.IsNull(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this);
                }
        }

        public virtual bool IsAlwaysNull
        {
            get
            {
                return m_type.IsAlwaysNull(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this);
            }
        }

        public void SetToNull()
            {
            }

        public virtual bool IsReadOnly
        {
            get
            {
                // Checks run from broadest to narrowest and stop at the first read-only answer.
                // The type's callback is consulted only when both the instance and the property
                // are writable.
                if (this.Instance.IsReadOnly)
                {
                    return true;
                }

                if (this.Property.IsReadOnly)
                {
                    return true;
                }

                return m_type.IsReadOnly(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this);
            }
        }

        protected virtual void CheckWriteable()
        {
            // Read-only is tested before always-null, so a value that is both raises ReadOnly.
            if (this.IsReadOnly)
                throw new ECObjectsException.ReadOnly(this);

            if (this.IsAlwaysNull)
                throw new ECObjectsException.AlwaysNull(this);
        }

        //  String accessors are defined in terms of the type
        public virtual string XmlStringValue
        {
            get
                {
                // The null test comes first so the type's getter is never asked for a null value;
                // the exception is built through ThrowingPolicy.Apply.
                if (this.IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                return m_type.GetXmlStringValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this);
                }
            set
                {
                CheckWriteable();
                m_type.SetXmlStringValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this, value);
                // Notification happens only after the type's setter returns; if that setter
                // throws, no change is reported.
                m_instance.OnECPropertyValueChanged(this);
                }
        }

        public virtual string StringValue
        {
            get
                {
                string stringValue;
                // Unlike the other getters, this one relies on TryGetStringValue instead of
                // IsNull. Any false result, whether from a null or from a failed conversion, is
                // reported as NullValue.
                if (TryGetStringValue (out stringValue))
                    return stringValue;

                throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));
                }
            set
                {
                CheckWriteable();
                m_type.SetStringValue (m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue) this, value);
				m_instance.OnECPropertyValueChanged(this);
				}
        }

        public virtual bool TryGetStringValue (out string stringValue)
            {
            return m_type.TryGetStringValue (m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue) this, out stringValue);
            }

        public virtual int IntValue
        {
            get {
                if (this.IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                return m_type.GetIntValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this);
                }
            set
                {
                CheckWriteable();
                m_type.SetIntValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this, value);
                m_instance.OnECPropertyValueChanged(this);
                }
        }

        public virtual bool TryGetIntValue (out int intValue)
            {
            return m_type.TryGetIntValue (m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this, out intValue);
            }

        public virtual double DoubleValue
        {
            get {
                if (this.IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                return m_type.GetDoubleValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this);
                }
            set
                {
                CheckWriteable();
                m_type.SetDoubleValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, value);
                m_instance.OnECPropertyValueChanged(this);
                }
        }

        public virtual bool TryGetDoubleValue (out double doubleValue)
            {
            return m_type.TryGetDoubleValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, this, out doubleValue);
            }

        //  Native accessors are defined in terms of the property type
        public virtual object NativeValue
        {
            get
                {
                if (this.IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property));

                object vData = m_type.GetNativeValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this);
                return vData;
                }
            set
                {
                CheckWriteable();
                m_type.SetNativeValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this, value);
                m_instance.OnECPropertyValueChanged(this);
                }
        }

        public virtual bool TryGetNativeValue (out object nativeValue)
            {
            return m_type.TryGetNativeValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this, out nativeValue);
            }

        //  Geometry accessors are defined in terms of the container type
        public virtual IGeometry GeometryValue
        {
            get {
                // Here the NullValue exception is built from the property name alone, not from the
                // instance and property.
                if (this.IsNull)
                    throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Property.Name));

                return m_type.GetGeometryValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this);
                }
            set
                {
                CheckWriteable();
                m_type.SetGeometryValue(m_instance.m_instanceData, m_property.m_propertyData, m_arrayIndex, (IECPropertyValue)this, value);
                m_instance.OnECPropertyValueChanged(this);
                }
        }

        public string AccessString
        {
            get
                {
                IECPropertyValue pv = m_container as IECPropertyValue;
                string accessString;

                // For example, inside an array value with access string "Points", index 2 gives
                // "Points[2]". Inside a property value "Origin", property X gives "Origin.X".
                // Directly on an instance, the result is just the property name.
                if (m_container is LightweightArrayValue)
                    accessString = String.Format ("{0}[{1}]", pv.AccessString, this.ArrayIndex);
                else if (pv != null)
                    accessString = String.Format ("{0}.{1}", pv.AccessString, this.Property.Name);
                else
                    accessString = this.Property.Name;

                return accessString;
                }
            }

        public int ArrayIndex
        {
            get { return m_arrayIndex; }
        }

        public virtual void Validate(object value)
        {
	        IECProperty prop = this.Property;
	        if (prop == null)
		        return;
	        IECValidatorDelegate v = prop.Validator;
            // A validator delegate replaces the range checks entirely; when one is set, the
            // minimum and maximum are not consulted.
            if (v != null)
            {
                v(this, value);
                return;
            }

            //  Without a validator delegate, perform the range checks.
            IComparable value2;
            // Values that are not IComparable, including null, pass with no checks.
            if (null == (value2 = value as IComparable))
                return;

            // Each bound is checked only if it is itself IComparable. For example, with minimum 0
            // and maximum 10, a value of 12 compares greater than 10 and raises a MaximumValue
            // error, while 5 passes both.
            IComparable rangeValue = prop.MinimumValue as IComparable;
            if (rangeValue != null && value2.CompareTo(rangeValue) < 0)
                throw new ECObjectsException.Validation("MinimumValue", value, rangeValue);
            rangeValue = prop.MaximumValue as IComparable;
            if (rangeValue != null && value2.CompareTo(rangeValue) > 0)
                throw new ECObjectsException.Validation("MaximumValue", value, rangeValue);
	    }

        /// <summary>
        /// Write the access string and value, or that the value is null.
        /// </summary>
        public virtual void Dump(TextWriter output, string linePrefix)
        {
	        if (linePrefix == null)
		        linePrefix = "";

	        // With prefix "  " and value "abc" at access string "Name", this writes   ["Name"]=
	        // <abc>. The non-null branch reads StringValue, which can still throw if the type
	        // gives no string.
	        if (this.IsNull)
		        output.WriteLine("{0}[\"{1}\"] is Null", linePrefix, AccessString);
	        else
		        output.WriteLine("{0}[\"{1}\"]= <{2}>", linePrefix, AccessString, StringValue);
        }

        public IECPropertyValue Clone (IECValueContainer container)
            {
            // MemberwiseClone makes a shallow copy: property, type, instance and index carry over
            // from the original, and only the container is replaced. A container that is not a
            // lightweight container leaves m_container null, and m_instance is not re-read from
            // the new container.
            LightweightValue clone = MemberwiseClone() as LightweightValue;
            clone.m_container = container as IECLightweightContainer;
            return clone;
            }
    }
}
