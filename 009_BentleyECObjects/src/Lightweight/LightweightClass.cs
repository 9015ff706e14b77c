using System;

using System.Xml.Serialization;
using Bentley.Geometry.Common;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// An <see cref="ECClass"/> that defines a collection of properties through a property accessor of some user-defined 'INSTANCEDATA' (your business instance object).
    /// Derived IECLightweightClass subclasses must implement the essential Lightweight property get operations that eventually call into the 9 methods of 'IECLightweightPropertyAccessor', such as
    /// <c>object GetNativeValue(object propertyData, int arrayIndex, IECValue propVal);</c> which map the ECProperty values into your business object instance.
    /// Struct and array type Lightweight properties call into business methods instead of the 2 IECLightweightPropertyAccessor methods.
    /// </summary>
    public class LightweightClass : ECClass, IECLightweightType
        {
        /// <summary>
        /// Behaves like ECClass; the lightweight difference is in how instances and values are
        /// created.
        /// </summary>
        public LightweightClass(string className, IECClass baseClass, bool isStruct)
            : base( className, baseClass, isStruct )
            {
            }

        public LightweightClass(string className, IECClass baseClass)
            : base(className, baseClass, false)
            {
            }

        public LightweightClass(string className, bool isStruct)
            : base(className, null, isStruct)
            {

            }
        public LightweightClass(string className)
            : this (className, null, false)
            {
            }


        #region IECLightweightType members


        /// <summary>
        /// Create an IECLightweightInstance of an extended type (i.e not the internal ECInstance) for serialization, persistence, and schema-backed
        /// access to it as an IECInstance, thru an IECLightweightPropertyAccessor that calls back at all of the IECLightweightType property getter and setter methods.
        /// </summary>
        /// <param name="instanceData">Your object or 'data' that is providing the lightweight value.</param>
        public virtual IECInstance CreateInstance (object instanceData)
            {
            // A lightweight instance cannot exist without the business object its values come
            // from.
            if (null == instanceData)
                throw new ECObjectsException.UnsupportedOperation("NeedInstanceDataForLightweight");

            return new LightweightInstance (this, instanceData);
            }

        /// <summary>
        /// Not the preferred API, since you don't have a value to lightweight-ly provide.
        /// Look for the callback implementing the Lightweight interface only. 
        /// Your subclass must implement the member and check it.
        /// </summary>
        public override IECInstance CreateInstance()
            {
            // Overrides the parameterless path, so CreateInstance(int) from ECClass still builds
            // an ordinary ECInstance.
            throw new ECObjectsException.UnsupportedOperation("NeedInstanceDataForLightweight");
            }


        /// <summary>
        /// IECLightweightType instances call this to create 'Lightweight' values for Structs and Arrays.
        /// </summary>
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            // Note the argument order differs from ECStructValue: container comes first.
            return new LightweightStructValue(container, property, -1);
            }


        /// <summary>
        /// IECLightweightType instances call this to create 'Lightweight' values for array members of Structs and Arrays.
        /// </summary>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            // Unlike ECClass, no null or element type check is done; a null array throws when
            // Property is read.
            return new LightweightStructValue (owningArray, owningArray.Property, arrayIndex);
            }


        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="String"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual string GetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // The base lightweight class models a struct, which has no scalar value; subclasses
            // that map real data override these getters.
            throw new ECObjectsException.CantConvert("Struct", "String");
            }

        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="String"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="stringValue">The returned value of the property.</param>
        /// <returns>True if the value was converted successfully. Structs can't be converted to any other type.</returns>
        public virtual bool TryGetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            // The Try forms report failure instead of throwing, so callers can probe without
            // catching exceptions.
            stringValue = null;
            return false;
            }

        /// <summary>
        /// Gets an xml valid string value for the lightweight type.
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="String"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        public virtual string GetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            // A struct has no XML string value; subclasses that map real data override this
            // method or TryGetXmlStringValue.
            throw new ECObjectsException.CantConvert("Struct", "XmlString");
            }

        /// <summary>
        /// Gets an xml valid string value for the lightweight type.
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="String"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="stringValue">The returned value of the property.</param>
        /// <returns>True if the value was converted successfully. Structs can't be converted to any other type.</returns>
        public virtual bool TryGetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue)
            {
            // Defaults to the plain string form, so an override of TryGetStringValue also serves
            // XML unless this is overridden too.
            return TryGetStringValue(instanceData, propertyData, arrayIndex, propVal, out stringValue);
            }


        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="Int32"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual int GetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert("Struct", "Int");
            }

        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="Int32"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="intValue">The returned value of the property.</param>
        /// <returns>True if the value was converted successfully. Structs can't be converted to any other type.</returns>
        public virtual bool TryGetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue)
            {
            intValue = 0;
            return false;
            }

        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="Double"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual double GetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert("Struct", "Double");
            }

        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="Double"/>.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="doubleValue">The returned value of the property.</param>
        /// <returns>True if the value was converted successfully. Structs can't be converted to any other type.</returns>
        public virtual bool TryGetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue)
            {
            doubleValue = 0.0;
            return false;
            }

        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty in its native format.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual object GetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal)
            {
            throw new ECObjectsException.CantConvert("Struct", "Native");
            }

        /// <summary>
        /// Called by lightweight instances to get the value of a lightweight ECProperty in its native format.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="nativeValue">The returned value of the property.</param>
        /// <returns>True if the value was converted successfully. Structs can't be converted to any other type.</returns>
        public virtual bool TryGetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object nativeValue)
            {
            nativeValue = null;
            return false;
            }

        /// <summary> Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="Bentley.Geometry.Common.IGeometry"/>.</summary>
        /// <param name="instanceData">The custom data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <returns>The value of the property</returns>
        /// <exception cref="ECObjectsException.CantConvert">If no geometry is associated with the requested property.</exception>
        public virtual IGeometry GetGeometryValue(object instanceData, object propertyData, int arrayIndex,
            IECPropertyValue propVal)
            {
            // Goes through ThrowingPolicy, unlike the other getters, which throw directly.
            throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("Struct", "geometry"));
            }

        /// <summary> Called by lightweight instances to get the value of a lightweight ECProperty as a <see cref="Bentley.Geometry.Common.IGeometry"/>.</summary>
        /// <param name="instanceData">The custom data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="geometryValue">The returned value of the property</param>
        /// <returns>True if the value conversion was successful.</returns>
        public virtual bool TryGetGeometryValue(object instanceData, object propertyData, int arrayIndex,
            IECPropertyValue propVal, out IGeometry geometryValue)
            {
            geometryValue = null;
            return false;
            }


        /// <summary>
        /// Sets the value of a lightweight ECProperty from a <see cref="String"/> value.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="value">The value to assign to the datum.</param>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual void SetStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            throw new ECObjectsException.CantConvert("String", "Struct");
            }

        /// <summary>
        /// Sets the value of a lightweight ECProperty from a <see cref="Int32"/> value.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="value">The value to assign to the datum.</param>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual void SetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value)
            {
            throw new ECObjectsException.CantConvert("Int", "Struct");
            }

        /// <summary>
        /// Sets the value of a lightweight ECProperty from a <see cref="Double"/> value.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="value">The value to assign to the datum.</param>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual void SetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value)
            {
            throw new ECObjectsException.CantConvert("Double", "Struct");
            }


        /// <summary>
        /// Sets the value of a lightweight ECProperty from a XML-safe <see cref="String"/> value.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="value">The value to assign to the datum.</param>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual void SetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value)
            {
            // A struct cannot take an XML string value; subclasses that map real data override this.
            throw new ECObjectsException.CantConvert("XmlString", "Struct");
            }

        /// <summary>
        /// Sets the value of a lightweight ECProperty in its native format.
        /// </summary>
        /// <param name="instanceData">The data object.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="value">The value to assign to the datum.</param>
        /// <exception cref="ECObjectsException.CantConvert">Structs can't be converted to any other type.</exception>
        public virtual void SetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value)
            {
            throw new ECObjectsException.CantConvert("Native", "Struct");
            }


        /// <summary>
        /// Sets the value of a lightweight ECProperty with custom data as a <see cref="Bentley.Geometry.Common.IGeometry"/> object.
        /// </summary>
        /// <param name="instanceData">The data object to update.</param>
        /// <param name="propertyData">Information identifying the ECProperty in the custom data object.</param>
        /// <param name="arrayIndex">The zero-based index if the value is an array, otherwise -1.</param>
        /// <param name="propVal">The property value IECPropertyValue instance that was requested.</param>
        /// <param name="value">The Geometry to assign to the datum.</param>
        public virtual void SetGeometryValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal,
            IGeometry value)
            {
            // As with the geometry getter, the exception passes through ThrowingPolicy.
            throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("geometry", "Struct"));
            }
        #endregion

        #region IECLightweightType Members


        /// <summary>
        /// Gets/sets the delegate that decides whether an instance of this class is read-only.
        /// </summary>
        public ReadOnlyDelegate IsReadOnlyDelegate
            {
            get { return m_instanceReadOnlyDelegate; }
            // Null means no read-only decision is supplied.
            set { m_instanceReadOnlyDelegate = value; }
            }

        // used by ECDb
        private ReadOnlyDelegate    m_instanceReadOnlyDelegate = null;

        #endregion

        }
    }
