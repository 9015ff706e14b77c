/*
 * Describes an array-valued lightweight property whose element operations are answered by
 * caller-supplied delegates rather than by stored data. The constructor keeps up to four
 * delegates. GetCount, IsFixedSize, RemoveAt and Clear forward instance data, property data and
 * the calling value to them. CreateValue checks its arguments and builds a LightweightArrayValue
 * bound to the property and container. Every scalar accessor refuses an array: Get and Set methods
 * throw CantConvert, and TryGet methods report false with a default out value.
 */
using System;

using Bentley.Geometry.Common;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
    {
    public class LightweightArrayType : ECArrayType, IECLightweightType
        {
        /// <summary>
        /// GetCount invokes this delegate with no null check, so it must be non-null before
        /// GetCount is reached.
        /// </summary>
        internal CountDelegate            m_countDelegate;
        /// <summary>
        /// Optional; when null, IsFixedSize reports true.
        /// </summary>
        internal IsFixedSizeDelegate      m_isFixedSizeDelegate;
        /// <summary>
        /// Optional; when null, RemoveAt returns without doing anything.
        /// </summary>
        internal RemoveAtDelegate         m_removeAtDelegate;
        /// <summary>
        /// Optional; when null, Clear returns without doing anything.
        /// </summary>
        internal ClearDelegate            m_clearDelegate;

        //***** Public Methods ****

        public LightweightArrayType (IECLightweightType elementType, CountDelegate countDelegate)
            : this (elementType, countDelegate, null, null, null)
            {
            }

        /// <summary>
        /// Hands the element type to ECArrayType and stores the delegates as given, nulls included.
        /// The two-argument overload chains here with the three optional delegates null, so such an
        /// array reports fixed-size and ignores removal and clearing.
        /// </summary>
        public LightweightArrayType (IECLightweightType elementType, CountDelegate countDelegate, IsFixedSizeDelegate isFixedSizeDelegate, RemoveAtDelegate removeAtDelegate, ClearDelegate  clearDelegate)
            : base (elementType)
            {
            m_countDelegate       = countDelegate;
            m_isFixedSizeDelegate = isFixedSizeDelegate;
            m_removeAtDelegate    = removeAtDelegate;
            m_clearDelegate       = clearDelegate;
            }
        /// <summary>
        /// The Count delegate defined for this instance of a <see cref="LightweightArrayType"/>
        /// <param name="instanceData">User instance data</param>
        /// <param name="propertyData">User property data</param>
        /// <param name="unused">Always zero</param>
        /// <param name="propVal">Calling IECPropertyValue</param>
        /// </summary>
        public delegate int CountDelegate (object instanceData, object propertyData, int unused, IECPropertyValue propVal);
        /// <summary>
        /// All four delegates share one parameter shape. The integer slot carries an index only for
        /// RemoveAt; the other forwarding methods pass zero in it.
        /// </summary>
        public delegate bool IsFixedSizeDelegate (object instanceData, object propertyData, int unused, IECPropertyValue propVal);
        public delegate void RemoveAtDelegate (object instanceData, object propertyData, int index, IECPropertyValue propVal);
        public delegate void ClearDelegate (object instanceData, object propertyData, int unused, IECPropertyValue propVal);


        //==============================================================================
        //  ECLightweight Array methods - Inherited from IECLightweightType
        //==============================================================================
        //
        public int  GetCount (object instanceData, object propertyData, IECPropertyValue propVal)
            {
            // The delegate's third argument is always 0 here, and the count comes straight from
            // the delegate on every call with nothing cached.
            return this.m_countDelegate (instanceData, propertyData, 0, propVal);
            }
        public bool IsFixedSize (object instanceData, object propertyData, IECPropertyValue propVal)
            {
                // With no delegate, the array is reported as fixed-size.
                if (null == m_isFixedSizeDelegate)
                    return true;

            return m_isFixedSizeDelegate (instanceData, propertyData, 0, propVal);
            }
        public void RemoveAt (object instanceData, object propertyData, int index, IECPropertyValue propVal)
            {
            // With no delegate the call returns without error. Otherwise the index is passed on
            // unchecked, so any range check is up to the delegate.
            if (null == this.m_removeAtDelegate)
                return;

            m_removeAtDelegate (instanceData, propertyData, index, propVal);
            }
        public void Clear (object instanceData, object propertyData, IECPropertyValue propVal)
            {
            // With no delegate, Clear returns without error; otherwise the delegate receives 0 in
            // its unused slot.
            if (null == m_clearDelegate)
                return;

            this.m_clearDelegate (instanceData, propertyData, 0, propVal);
            }
        //
        //  IECType methods
        //
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            // Validate the container and property args
            //
            if (null == property)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
            // The null check above must come first because this line dereferences property. The
            // property must carry this very array type object, not just some other array type.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "IECArrayType");

            // Any container that is not a lightweight container, including null, raises
            // CantConvert.
            IECLightweightContainer ecContainer;
            if (null == (ecContainer = container as IECLightweightContainer))
                throw new ECObjectsException.CantConvert ("Instance", "LightweightInstance");

            LightweightProperty ecProperty;
            // A property that passed the type check still fails here if it is not a
            // LightweightProperty.
            if (null == (ecProperty = property as LightweightProperty))
                throw new ECObjectsException.CantConvert ("Property", "LightweightProperty");

            // Each call builds a new value object; nothing is cached on the type.
            return new LightweightArrayValue (ecProperty, ecContainer);
            }
        public virtual string GetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // An array as a whole has no string form, so this and the other Get methods throw
            // CantConvert, while the matching TryGet methods return false instead.
            throw new ECObjectsException.CantConvert ("Array", "String");
            }

        public virtual bool TryGetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            // The out value is null and the result is false, with no exception, so callers can
            // probe an array property without a try block.
            stringValue = null;  return false;
            }

        public virtual int GetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("Array", "Int");
            }

        public virtual bool TryGetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            intValue = 0;  return false;
            }

        public virtual double GetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("Array", "Double");
            }

        public virtual bool TryGetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            doubleValue = 0;  return false;
            }

        public string GetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert ("Array", "XmlString");
            }
        public virtual bool TryGetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            stringValue = null;  return false;
            }

        public virtual object GetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
                {
                throw new ECObjectsException.CantConvert ("Array", "Native");
                }

        public virtual bool TryGetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object nativeValue)
            {
            nativeValue = null; return false;
            }

        //
        //  IECGeometry methods
        //
        public virtual IGeometry GetGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // Unlike most getters here, the geometry exception passes through
            // ThrowingPolicy.Apply, and the object it returns is what gets thrown.
            throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.CantConvert ("Array", "geometry"));
            }
        public virtual bool TryGetGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out IGeometry geometryValue)
            {
            geometryValue = null; return false;
            }

        //
        //  Set methods
        //
        public virtual void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            // Assigning any scalar to the array itself is refused. The exception names the source
            // kind first and Array second, the reverse of the getters.
            throw new ECObjectsException.CantConvert ("String", "Array");
            }

        public virtual void SetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            throw new ECObjectsException.CantConvert ("Int", "Array");
            }

        public virtual void SetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            throw new ECObjectsException.CantConvert ("Double", "Array");
            }

        public virtual void SetXmlStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            throw new ECObjectsException.CantConvert ("XmlString", "Array");
            }

        public virtual void SetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            throw new ECObjectsException.CantConvert ("Native", "Array");
            }

        public virtual void SetGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, IGeometry value)
            {
            throw Bentley.Exceptions.ThrowingPolicy.Apply (new ECObjectsException.CantConvert ("geometry", "Array"));
            }

        public ReadOnlyDelegate IsReadOnlyDelegate
            {
            // Always null, so LightweightProperty.ReadOnlyPerInstance is false for a property
            // whose type is this array type.
            get { return null; }
            }
        }
    }
