/*
 * Stores a geometry property value as bytes in the binary value it inherits from ECDBinaryValue.
 * Writing geometry checks read-only state and the property's declared type, then stores the buffer
 * produced by CGToFB.Write. Reading back in the Try methods deserializes those bytes with a
 * CommonGeometryBinarySerializer, falling back to parsing them as UTF-8 XML text when that raises
 * XmlException. The context-aware byte methods take a serializer from the extended parameters when
 * one is registered, and XML serialization goes through DynamicXmlSerializer; conversions to
 * double and int always throw.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Text;
using Bentley.GeometryNET.Common;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.GeometryNET.FB;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDGeometryValue : ECDBinaryValue, IECGeometryValue, IXmlSerializable, IECBinaryFormattableValueWithContext
        {
        /// <summary>
        /// Returns the serializer registered in the context when one is found there, otherwise a
        /// new default CommonGeometryBinarySerializer.
        /// </summary>
        private static CommonGeometryBinarySerializer GetCommonGeometryBinarySerializer(IExtendedParameters serializationContext)
            {
            CommonGeometryBinarySerializer cgSerializer;
            if (NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.TryGetFrom(serializationContext, out cgSerializer))
                return cgSerializer;

            return new CommonGeometryBinarySerializer();
            }

        #region IECPropertyValue Members  
        /// <override></summary>
        public override Object NativeValue
            {
            get { return GeometryValue; }
            set
                {
                // A null value passes the check below and clears the property through the
                // GeometryValue setter; any non-null object that is not an IGeometry raises
                // CantConvert.
                IGeometry geometry = value as IGeometry;

                if (null == geometry && null != value)
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(value.GetType().Name, typeof(IGeometry).Name));

                GeometryValue = geometry;
                }
            }

        /// <override></summary>
        public override string StringValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Instance, Property));

                // The string form is the XML text of the geometry, not the stored binary bytes.
                return CGXmlSerializationHelper.SerializeGeometry(GeometryValue);
                }
            }

        /// <override></summary>
        public override double DoubleValue
            {
            get 
                {
                // A null value reports NullValue before the conversion error, so callers can tell
                // an empty property from an unsupported conversion.
                if (IsNull)
                    throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Instance, Property));

                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert((this.Property.Type as IECNamed).Name, "Double"));
                }
            set 
                { 
                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("Double", (this.Property.Type as IECNamed).Name)); 
                }
            }

        /// <override></summary>
        public override int IntValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Instance, Property));
                
                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert((this.Property.Type as IECNamed).Name, "Int")); 
                }
            set 
                { 
                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("Int", (this.Property.Type as IECNamed).Name)); 
                }
            }

        /// <summary>
        /// Sets/Gets the value as a IGeometry object.
        /// </summary>
        public override IGeometry GeometryValue 
            {
            set
                {
                // The read-only check comes before both branches, so even clearing the value is
                // refused on a read-only property.
                CheckReadOnly();    // throws if we are read only

                if (null == value)
                    {
                    // SetToNull is skipped when the value is already null.
                    if (!IsNull)
                        SetToNull();
                    }
                else
                    {
                    IECPrimitiveType pType;

                    IECType t = Property.Type;

                    // For an array property the allowed type comes from the array's element type,
                    // so each array entry is validated against the element primitive type rather
                    // than the array type.
                    IECArrayType asArrayType = t as IECArrayType;
                    if (null != asArrayType)
                        pType = asArrayType.ElementType as IECPrimitiveType;
                    else
                        pType = t as IECPrimitiveType;

                    // The runtime type of the geometry must inherit from the primitive type's
                    // NativeCLRType; for example, a type that does not derive from it raises
                    // NotDerivedClass and leaves the stored bytes unchanged.
                    if (ECGeometryType.TypeInheritsFromInterface(value.GetType(), pType.NativeCLRType))
                        BinaryValue = CGToFB.Write(value);
                    else
                        throw ThrowingPolicy.Apply(new ECObjectsException.NotDerivedClass(value.GetType().FullName, pType.Name, "NotDerivedClassExceptionMessage"));
                    }
                }
            }

        /// <override></summary>
        public override IECType Type{ get { return Bentley.ECObjects.ECObjects.GeometryType.IGeometry; } }

        /// <override></summary>
        public override bool TryGetGeometryValue(out IGeometry geometryValue)
            {
            byte[] bytes = null;
            // Returns false with a null geometry when no binary value is stored.
            if (TryGetBinaryValue(out bytes))
                {
                try
                    {
                    CommonGeometryBinarySerializer cgSerializer = new CommonGeometryBinarySerializer();
                    geometryValue = cgSerializer.DeserializeGeometry(this.BinaryValue);
                    }
                catch (XmlException)
                    {
                    // Only XmlException triggers this fallback, which reads the same bytes as
                    // UTF-8 XML text; any other exception from the binary serializer propagates to
                    // the caller.
                    geometryValue = CGXmlSerializationHelper.DeserializeGeometry(Encoding.UTF8.GetString(BinaryValue));
                    }

                // True only when one of the two decoders produced a non-null geometry.
                return (null != geometryValue);
                }
            else
                {
                geometryValue = null;
                return false;
                }
            }

        /// <override></summary>
        public override bool TryGetNativeValue(out object nativeValue)
            {
            byte[] bytes = null;
            // Uses the same binary-then-XML decoding as TryGetGeometryValue, exposing the geometry
            // as an object.
            if (TryGetBinaryValue(out bytes))
                {
                try
                    {
                    CommonGeometryBinarySerializer cgSerializer = new CommonGeometryBinarySerializer();
                    nativeValue = cgSerializer.DeserializeGeometry(this.BinaryValue);
                    }
                catch (XmlException)
                    {
                    nativeValue = CGXmlSerializationHelper.DeserializeGeometry(Encoding.UTF8.GetString(BinaryValue));
                    }

                return (null != nativeValue);
                }
            else
                {
                nativeValue = null;
                return false;
                }
            }
        #endregion // IECPropertyValue Members

        #region IECBinaryFormattableValueWithContext Members

        /// <summary>
        /// Gets the byte array for the value using the given context for serialization.
        /// </summary>
        public virtual byte[] GetByteArrayValue(IExtendedParameters serializationContext)
            {
            CommonGeometryBinarySerializer cgSerializer;
            // A serializer supplied through the context takes precedence, which lets a caller
            // control the binary encoding; without one a default serializer is created.
            if (!NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.TryGetFrom(serializationContext, out cgSerializer))
                cgSerializer = new CommonGeometryBinarySerializer();

            return cgSerializer.SerializeGeometry(GeometryValue);
            }

        /// <summary>
        /// Sets the value to the given byte array using the given context for deserialization.
        /// </summary>
        public virtual void SetByteArrayValue(byte[] byteArrayData, IExtendedParameters serializationContext)
            {
            CommonGeometryBinarySerializer cgSerializer;
            if (!NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.TryGetFrom(serializationContext, out cgSerializer))
                cgSerializer = new CommonGeometryBinarySerializer();

            // Assigning through the GeometryValue setter means the read-only check and the type
            // check also apply to deserialized data.
            GeometryValue = cgSerializer.DeserializeGeometry(byteArrayData);
            }

        #endregion IECBinaryFormattableValueWithContext Members
        
        /// <summary>
        /// <see cref="IXmlSerializable.WriteXml"/>
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
            {
            Bentley.Serialization.DynamicXmlSerializer.Serialize(writer, GeometryValue);
            }

        /// <summary>
        /// <see cref="IXmlSerializable.ReadXml"/>
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
            {
            // A deserialized object that is not an IGeometry becomes null through the cast, which
            // clears the value instead of throwing.
            GeometryValue = Bentley.Serialization.DynamicXmlSerializer.Deserialize(reader) as IGeometry;
            }

        /// <summary>
        /// <see cref="IXmlSerializable.GetSchema"/>
        /// </summary>
        public virtual XmlSchema GetSchema()
            {
            // No XML schema is provided; the NotImplementedException is passed through
            // ThrowingPolicy before being thrown.
            throw ThrowingPolicy.Apply(new NotImplementedException("The method or operation is not implemented."));
            }
        }
    }
