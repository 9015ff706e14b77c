/*
 * Holds the geometry value of one EC property or array element, and converts it to and from XML
 * strings, XML streams and byte arrays. Writes through NativeValue, ReadXml, SetByteArrayValue and
 * non-null StringValue all pass through the GeometryValue setter. That setter checks read-only
 * state, treats null as a reset, checks the value's runtime type against the property's native CLR
 * type and notifies the owning instance. Getters throw NullValue on a null value, while the TryGet
 * methods return false instead. A helper class turns geometry into XML text with reusable
 * per-thread writers and parses it back.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Bentley.Geometry.Common;
using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.Serialization;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    #region ECGeometryValue
    [Serializable()]
    public class ECGeometryValue : ECPrimitiveValue, IXmlSerializable, IECGeometryValue, IECGeometryPropertyValueProvider, IECBinaryFormattableValueWithContext
        {
        /// <summary>
        /// Null here means the property value is null; IsNull reads only this field, so there is no
        /// separate null flag to keep in step.
        /// </summary>
        protected IGeometry m_commonGeometryValue;

        #region Constructors
        public ECGeometryValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base(property, container, arrayIndex)
            {
            this.m_commonGeometryValue = null;
            }
        #endregion

        #region IECValue Members

        public override bool IsNull
            {
            get {return (null == m_commonGeometryValue);}
            }
        public override void SetToNull()
            {
            m_commonGeometryValue = null;
            // The change notice is raised only when an owning instance exists.
            if (null != this.Instance)
                this.Instance.OnECPropertyValueChanged(this);
            }

        #endregion
            #region public object NativeValue
            /// <summary>
            /// returns/sets the value of the object as its XML string form
            /// </summary>
            public override string StringValue
                {
                get
                    {
                    if (IsNull)
                        throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Property.Name));

                    // The geometry is serialized anew on every read; no text is cached.
                    return CGXmlSerializationHelper.SerializeGeometry(m_commonGeometryValue);
                    }
                set
                    {
                    // Read-only state is checked before the null test, so clearing a value also
                    // goes through CheckReadOnly.
                    CheckReadOnly();
                    if (value == null)
                        {
                        // Clearing a value that is already null returns early, so no change notice
                        // is raised.
                        if (this.IsNull == true)
                            return;
                        SetToNull();
                        return;
                        }
                    try
                        {
                        // If the XML parses to something that is not an IGeometry, the result is
                        // null and the value is cleared rather than rejected.
                        this.GeometryValue = CGXmlSerializationHelper.DeserializeGeometry(value);
                        }
                    catch (Exception e)
                        {
                        // Parse failures and type-check failures from the GeometryValue setter are
                        // both wrapped in CantChangeValue, which keeps the original message and
                        // inner exception.
                        throw ThrowingPolicy.Apply(new ECObjectsException.CantChangeValue(e.Message, e));
                        }
                    }
                }
            /// <summary>
            /// Unlike the getter, a null value gives false and a null string instead of an
            /// exception.
            /// </summary>
            public override bool TryGetStringValue(out string stringValue)
                {
                if (this.IsNull == true)
                    {
                    stringValue = null;
                    return false;
                    }
                stringValue = CGXmlSerializationHelper.SerializeGeometry(m_commonGeometryValue);
                return true;
                }
            /// <summary>
            /// not supported for geometry values; always throws.
            /// </summary>
            public override int IntValue
                {
                get
                    {
                    if (IsNull)
                        throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Property.Name));
                    // A null value reports NullValue, and only a non-null value reports
                    // CantConvert.
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(this.Property.Type.Name, "Int"));
                    }
                set
                    {
                    // The setter throws for every input, without checking read-only state or
                    // nullness.
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("Int",this.Property.Type.Name));
                    }
                }

            public override double DoubleValue
                {
                get
                    {
                    if (IsNull)
                        throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Property.Name));
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(this.Property.Type.Name, "Double"));
                    }
                set
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert("Double", this.Property.Type.Name));
                    }
                }

        /// <summary>
        /// returns/sets the value of the object as an object in it's native state
        /// </summary>
        public override object NativeValue
            {
            get
                {
                // Goes through GeometryValue, so reading a null value throws NullValue here too.
                return this.GeometryValue;
                }
            set
                {
                // Null passes the test and clears the value through the setter, while any other
                // non-geometry object is rejected using its runtime type name.
                if ((value == null) || (value is IGeometry))
                    this.GeometryValue = (IGeometry)value;
                else
                    throw ThrowingPolicy.Apply(new ECObjectsException.CantConvert(value.GetType().Name, typeof(IGeometry).Name));
                }
            }
        public override bool TryGetNativeValue(out object nativeValue)
            {
            if (IsNull == true)
                {
                nativeValue = null;
                return false;
                }
            nativeValue = m_commonGeometryValue;
            return true;
            }
            #endregion
        #region IECGeometryValue
        public override IGeometry GeometryValue
            {
            get
                {
                    if (IsNull)
                        throw ThrowingPolicy.Apply(new ECObjectsException.NullValue(this.Property.Name));
                return this.m_commonGeometryValue;
                }
            set
                {
                CheckReadOnly();
                if (value == null)
                    {
                    if (this.IsNull == true)
                        return;
                    SetToNull();
                    return;
                    }

                IECType type = this.Property.Type;
                IECPrimitiveType primitiveType;
                // For an array property, the check below uses the array's element type, so one
                // element's geometry must match that element type.
                IECArrayType arrayType = type as IECArrayType;
                if (null != arrayType)
                    primitiveType = arrayType.ElementType as IECPrimitiveType;
                else
                    primitiveType = type as IECPrimitiveType;

                // The test uses value.GetType(), the concrete runtime type, so a declared
                // IGeometry reference passes only if its actual class implements the property's
                // native type.
                bool doesInherit = ECGeometryType.TypeInheritsFromInterface(value.GetType(), primitiveType.NativeCLRType);

                if (doesInherit)
                    {
                    // As in SetToNull, the owning instance is told of the change when attached to one.
                    m_commonGeometryValue = value;
                    if (null != this.Instance)
                        this.Instance.OnECPropertyValueChanged(this);
                    }
                else
                    throw ThrowingPolicy.Apply(new ECObjectsException.NotDerivedClass(value.GetType().FullName, primitiveType.Name, "NotDerivedClassExceptionMessage"));
                }

            }
        #endregion
        #region IECDump Members

        public override void Dump(System.IO.TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            // A null prefix is treated as empty text.
            if (null == linePrefix)
                linePrefix = "";

            // Null is tested first because the StringValue getter throws on a null value.
            if (true == IsNull)
                {
                output.WriteLine(linePrefix + "ECGeometryValue.StringValue = NULL");
                return;
                }
            output.WriteLine("{0}ECGeometryValue.StringValue = <{1}>", linePrefix, StringValue);
            }
        #endregion
        #region IECClonable Methods
        /// <summary>
        /// Makes a copy of this object.
        /// </summary>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            // The copy is made by a round trip through the XML string, so the clone holds a
            // freshly parsed geometry object and not a shared reference.
            ECGeometryValue value = new ECGeometryValue(this.Property, container, this.ArrayIndex);
            if (false == this.IsNull)
                {
                // Assigning to the copy runs its setter, which raises a change notice on the
                // copy's instance if it has one.
                value.StringValue = this.StringValue;
                }
            return value;
            }
        #endregion

        #region IXmlSerializable Methods
        public void WriteXml(XmlWriter writer)
            {
            // Reads through GeometryValue, so writing a null value throws NullValue.
            DynamicXmlSerializer.Serialize(writer, GeometryValue);
            }
        public void ReadXml(XmlReader reader)
            {
            // A result that is not an IGeometry becomes null, which clears the value instead of
            // failing.
            GeometryValue = DynamicXmlSerializer.Deserialize(reader) as IGeometry;
            }
        public XmlSchema GetSchema()
            {
            throw ThrowingPolicy.Apply(new Exception("The method or operation is not implemented."));
            }
        #endregion

        public byte [] GetByteArrayValue (IExtendedParameters serializationContext)
            {
            CommonGeometryBinarySerializer geometrySerializer = GetCommonGeometryBinarySerializer (serializationContext);
            // A null value throws NullValue through GeometryValue before any bytes are produced.
            return geometrySerializer.SerializeGeometry(this.GeometryValue);
            }

        public void SetByteArrayValue (byte[] byteArrayData, IExtendedParameters serializationContext)
            {
            CommonGeometryBinarySerializer geometrySerializer = GetCommonGeometryBinarySerializer (serializationContext);
            // The parsed geometry goes through the same read-only and type checks as the other
            // setters.
            this.GeometryValue = geometrySerializer.DeserializeGeometry(byteArrayData);
            }

        private CommonGeometryBinarySerializer GetCommonGeometryBinarySerializer (IExtendedParameters serializationContext)
            {
            CommonGeometryBinarySerializer serializer = null;
            // A serializer stored in the context is used when present; otherwise each call makes a
            // new default serializer.
            if (NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.TryGetFrom (serializationContext, out serializer))
                return serializer;
            else
                return new CommonGeometryBinarySerializer();
            }
        }
    #endregion
    #region CGXmlSerializationHelper
    internal class CGXmlSerializationHelper
        {
        #region privates
        /// <summary>
        /// ThreadStatic fields start null on every thread, so the lazy getters below build one
        /// writer pair per thread, and concurrent serializations never share a buffer.
        /// </summary>
        [ThreadStatic]
        static StringWriter s_sw;
        [ThreadStatic]
        static XmlTextWriter s_xtw;

        private static StringWriter StringWriter
            {
            get
                {
                if (null == s_sw)
                    {
                    s_sw = new StringWriter();
                    }
                return s_sw;
                }
            }
        private static XmlTextWriter TextWriter
            {
            get
                {
                if (null == s_xtw)
                    {
                    // The XML writer wraps this thread's StringWriter, so its output lands in that
                    // writer's StringBuilder.
                    s_xtw = new System.Xml.XmlTextWriter(StringWriter);
                    }
                return s_xtw;
                }
            }
        #endregion
        #region internals
        internal static string SerializeGeometry(IGeometry commonGeometryValue)
            {
            StringWriter.Flush();
            DynamicXmlSerializer.Serialize(TextWriter, commonGeometryValue);
            // The text is taken directly from the builder, not from a new writer.
            StringBuilder sb = StringWriter.GetStringBuilder();
            String s = sb.ToString();
            // Emptying the builder after each call lets the next call on this thread start from an
            // empty buffer while the same writers are reused.
            sb.Length = 0;
            return s;
            }
        internal static IGeometry DeserializeGeometry(string cgString)
            {
            // Each parse gets its own reader; unlike serialization, no parsing state is kept
            // between calls.
            using (StringReader stringReader = new StringReader(cgString))
                {
                XmlReader reader = System.Xml.XmlReader.Create(stringReader);
                IGeometry geometry = DynamicXmlSerializer.Deserialize(reader) as IGeometry;
                return geometry;
                }
            }
        #endregion
        }
    #endregion
    }
