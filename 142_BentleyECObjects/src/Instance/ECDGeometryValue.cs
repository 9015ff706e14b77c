/*
 * Stores a geometry property value as bytes in the underlying binary value and converts it to and
 * from IGeometry on each access. Non-array properties are written with
 * CommonGeometryBinarySerializer, and array properties as UTF-8 XML text. Every read therefore
 * tries the binary deserializer first and falls back to XML parsing when that raises XmlException.
 * String, XML and context-aware byte-array writes all go through the GeometryValue property, so
 * its type check and choice of format apply to each of them. Double and Int conversions are
 * rejected with CantConvert.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.InteropServices;

using Bentley.Serialization;
using Bentley.Units;
using Bentley.Geometry.Common;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Formatting;
using Bentley.ECObjects.Properties;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.Instance
    {
    internal class ECDGeometryValue : ECDBinaryValue, IECGeometryValue, IXmlSerializable, IECBinaryFormattableValueWithContext
        {
        public override object NativeValue
            {
            get
                {
                return GeometryValue;
                }

            set
                {
                // Accepts null or an IGeometry. Null is forwarded so the setter clears the value;
                // anything else raises CantConvert through ThrowingPolicy.
                IGeometry geometry = value as IGeometry;

                if (null == geometry && null != value)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(value.GetType().Name, typeof (IGeometry).Name));
                    }

                GeometryValue = geometry;
                }
            }

        /// Serializes the geometry value to a string.
        ///<exception cref="Bentley.ECObjects.ECObjectsException.NullValue" />
        public override string StringValue
            {
            get
                {
                if (this.IsNull)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Instance, this.Property));
                    }
                
                // Serializes the decoded geometry as XML text, whichever format the bytes are
                // stored in.
                return CGXmlSerializationHelper.SerializeGeometry(this.GeometryValue);
                }
            }

        ///<exception cref="Bentley.ECObjects.ECObjectsException.NullValue" />
        ///<exception cref="Bentley.ECObjects.ECObjectsException.CantConvert" />
        public override double DoubleValue
            {
            get
                {
                // Null is checked before the conversion failure, so a null value raises NullValue
                // rather than CantConvert.
                if (this.IsNull)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Instance, this.Property));
                    }
                
                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(this.Property.Type.Name, "Double"));
                }

            set
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("Double", this.Property.Type.Name));
                }
            }

        ///<exception cref="Bentley.ECObjects.ECObjectsException.NullValue" />
        ///<exception cref="Bentley.ECObjects.ECObjectsException.CantConvert" />
        public override int IntValue
            {
            get
                {
                if (this.IsNull)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Instance, this.Property));
                    }
                
                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(this.Property.Type.Name, "Int"));
                }

            set
                {
                throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("Int", this.Property.Type.Name));
                }
            }

        ///<exception cref="Bentley.ECObjects.ECObjectsException.CantConvert" />
        ///<exception cref="Bentley.ECObjects.ECObjectsException.NullValue" />
        public override IGeometry GeometryValue
            {
            get
                {
                if (this.IsNull)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Instance, this.Property));
                    }

                IGeometry instance = null;
                // Binary decoding is tried first. Only an XmlException from it triggers the UTF-8
                // XML path; any other exception propagates.
                try
                    {
                    // assume binary first
                    CommonGeometryBinarySerializer serializer = new CommonGeometryBinarySerializer();
                    instance = serializer.DeserializeGeometry(this.BinaryValue);
                    }
                catch (XmlException)
                    {
                    instance = CGXmlSerializationHelper.DeserializeGeometry(Encoding.UTF8.GetString(this.BinaryValue));
                    }

                return instance;
                }

            set
                {
                // The read-only check comes before the null test, so clearing a read-only value
                // also fails.
                this.CheckReadOnly();

                if (null == value)
                    {
                    // Clearing is skipped when the value is already null.
                    if (!this.IsNull)
                        {
                        this.SetToNull();
                        }
                    }
                else
                    {

                    IECPrimitiveType geometryType;
                    IECType type = this.Property.Type;

                    // For an array property the element type is checked, otherwise the property's
                    // own primitive type. The assigned object's runtime type must derive from that
                    // type's NativeCLRType, or NotDerivedClass is thrown.
                    IECArrayType geometryArray = type as IECArrayType;
                    if (null != geometryArray)
                        geometryType = geometryArray.ElementType as IECPrimitiveType;
                    else
                        geometryType = type as IECPrimitiveType;

                    bool isCompatibleGeometryType = ECGeometryType.TypeInheritsFromInterface(value.GetType(), geometryType.NativeCLRType);
                    
                    if (isCompatibleGeometryType)
                        {
                        // Finally, we are ready to perform assignment
                        if (null == geometryArray)
                            {
                            CommonGeometryBinarySerializer serializer = new CommonGeometryBinarySerializer();
                            this.BinaryValue = serializer.SerializeGeometry(value);
                            }
                        else
                            {
                            String purePointsString = CGXmlSerializationHelper.SerializeGeometry(value);
                            this.BinaryValue = System.Text.Encoding.UTF8.GetBytes(purePointsString);
                            }
                        }
                    else
                        {
                        throw ThrowingPolicy.Apply(new ECObjectsException.NotDerivedClass(value.GetType().FullName, geometryType.Name, "NotDerivedClassExceptionMessage"));
                        }
                    }
                }
            }

        public override IECType Type
            {
            // Always the generic geometry type, whatever primitive type the property declares.
            get { return ECObjects.GeometryType.IGeometry; }
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool TryGetGeometryValue(out IGeometry geometryValue)
            {
            // TryGetBinaryValue only decides whether decoding happens; the bytes decoded are read
            // again from BinaryValue. The decoding order matches GeometryValue. Returns true only
            // when decoding yields a non-null geometry.
            CommonGeometryBinarySerializer serializer = null;
            Byte[] value = null;
            if (TryGetBinaryValue(out value))
                {
                try
                    {
                    serializer = new CommonGeometryBinarySerializer();
                    geometryValue = serializer.DeserializeGeometry(this.BinaryValue);
                    }
                catch (XmlException)
                    {
                    geometryValue = CGXmlSerializationHelper.DeserializeGeometry(Encoding.UTF8.GetString(this.BinaryValue));
                    }

                return null != geometryValue;
                }
            else
                {
                geometryValue = null;
                return false;
                }
            }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool TryGetNativeValue(out Object nativeValue)
            {
            // Same decoding as TryGetGeometryValue, with the geometry returned as an object.
            CommonGeometryBinarySerializer serializer = null;
            Byte[] value = null;
            if (TryGetBinaryValue(out value))
                {
                try
                    {
                    serializer = new CommonGeometryBinarySerializer();
                    nativeValue = serializer.DeserializeGeometry(this.BinaryValue);
                    }
                catch (XmlException)
                    {
                    nativeValue = CGXmlSerializationHelper.DeserializeGeometry(Encoding.UTF8.GetString(this.BinaryValue));
                    }

                return null != nativeValue;
                }
            else
                {
                nativeValue = null;
                return false;
                }
            }

        public virtual byte[] GetByteArrayValue(IExtendedParameters serializationContext)
            {
            // Always produces binary output using the context's serializer, even for array
            // properties whose stored form is XML text.
            CommonGeometryBinarySerializer serializer = GetCommonGeometryBinarySerializer(serializationContext);
            return serializer.SerializeGeometry(this.GeometryValue);
            }

        public virtual void SetByteArrayValue(byte[] byteArrayData, IExtendedParameters serializationContext)
            {
            // Decodes with the context's serializer and assigns through GeometryValue. The stored
            // bytes therefore follow that setter's rules and are re-encoded as XML for array
            // properties.
            CommonGeometryBinarySerializer serializer = GetCommonGeometryBinarySerializer(serializationContext);
            this.GeometryValue = serializer.DeserializeGeometry(byteArrayData);
            }
        
        public virtual void WriteXml(XmlWriter writer)
            {
            DynamicXmlSerializer.Serialize(writer, this.GeometryValue);
            }

        public virtual void ReadXml(XmlReader reader)
            {
            // A deserialized object that is not an IGeometry becomes null, which clears the value.
            this.GeometryValue = DynamicXmlSerializer.Deserialize(reader) as IGeometry;
            }

        public virtual XmlSchema GetSchema()
            {
            // No XML schema is supplied.
            return null;
            }

        private static CommonGeometryBinarySerializer GetCommonGeometryBinarySerializer(IExtendedParameters serializationContext)
            {
            // Uses a serializer placed in the serialization context when one is present; otherwise
            // a default-constructed one.
            CommonGeometryBinarySerializer serializer = null;
            if (NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.TryGetFrom(serializationContext, out serializer))
                {
                return serializer;
                }
            else
                {
                return new CommonGeometryBinarySerializer();
                }
            }
        }
    }
