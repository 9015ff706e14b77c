using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Xml;

using Bentley.Exceptions;

using Bentley.GeometryNET;
using Bentley.Geometry.Common;
using Bentley.Collections;
using Bentley.Logging;

using Bentley.Serialization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    internal class ECDGeometryValue : ECDBinaryValue, IECGeometryValue, System.Xml.Serialization.IXmlSerializable, IECBinaryFormattableValueWithContext
        {
        internal ECDGeometryValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
            : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        /// <summary>
        /// A serializer supplied in the context takes precedence. Without one, a default
        /// CommonGeometryBinarySerializer is used, so a null or empty context still works.
        /// </summary>
        static CommonGeometryBinarySerializer GetCommonGeometryBinarySerializer(IExtendedParameters serializationContext)
            {
            CommonGeometryBinarySerializer serializer;
            if (NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.TryGetFrom(serializationContext, out serializer))
                return serializer;
            return new CommonGeometryBinarySerializer();
            }


        public override object NativeValue
            {
            get { return GeometryValue; }
            set
                {
                // A null value passes through and clears the stored geometry. Any non-null object
                // that is not an IGeometry is rejected.
                var geomValue = value as IGeometry;
                if (null == geomValue && null != value)
                    throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert(value.GetType().Name, typeof(IGeometry).Name));
                GeometryValue = geomValue;
                }
            }
        
        public override string StringValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                // The string form is the geometry's XML text, regardless of how the bytes are
                // stored.
                return CGXmlSerializationHelper.SerializeGeometry (this.GeometryValue);
                }
            }

        public override double DoubleValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                // Geometry has no numeric form. A null value reports NullValue first, and a
                // non-null value reports CantConvert.
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert(Property.Type.Name, "Double"));
                }
            set
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert("Double", Property.Type.Name));
                }
            }
        public override int IntValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                // Same rule as DoubleValue: a null value reports NullValue, otherwise the
                // conversion is refused.
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert(Property.Type.Name, "Int"));
                }
            set
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert("Int", Property.Type.Name));
                }
            }

        /// <summary>
        /// Gets and sets the value as a geometry shape.
        /// This value is either IGeometry, ICurvePrimitive, CurveVector, ISolidPrimitive, SweptSolidNode or BrepNode.
        /// </summary>
        public override IGeometry GeometryValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                IGeometry geom = null;
                try
                    {
                    // Values are stored in two formats: the compact binary form for single
                    // properties and UTF-8 XML text for array elements (see the setter). Binary is
                    // tried first, and an XmlException means the bytes are the XML form.
                    geom = new CommonGeometryBinarySerializer().DeserializeGeometry(BinaryValue);
                    }
                catch (XmlException)
                    {
                    // This is the fallback for bytes written as XML text, which the setter
                    // produces for geometry held in an array property.
                    geom = CGXmlSerializationHelper.DeserializeGeometry (Encoding.UTF8.GetString (BinaryValue));
                    }

                return geom;
                }
            set
                {
                // The read-only check comes first, so a read-only value throws even when it is
                // being set to null.
                CheckReadOnly();

                // Assigning null clears the value. SetToNull is skipped when the value is already
                // null.
                if (null == value)
                    {
                    if (!IsNull)
                        SetToNull();
                    }
                else
                {
                // Handle array elements.
                IECPrimitiveType arrayElementType;
                IECType ecType = Property.Type;
                IECArrayType arrayType = ecType as IECArrayType;
                if (null != arrayType)
                    arrayElementType = arrayType.ElementType as IECPrimitiveType;
                else
                    arrayElementType = ecType as IECPrimitiveType;

                // Check if value types match
                bool setIt = ECGeometryType.TypeInheritsFromInterface (value.GetType(), arrayElementType.NativeCLRType);

                if (setIt)
                    {
                    // Single properties store the binary serializer's output, and array elements
                    // store UTF-8 encoded XML. Every reader must therefore try both formats, as
                    // the getter does.
                    if (arrayType == null)
                        {
                        CommonGeometryBinarySerializer serializer = new CommonGeometryBinarySerializer();
                        BinaryValue = serializer.SerializeGeometry (value);
                        }
                    else
                        {
                        string xmlValue = CGXmlSerializationHelper.SerializeGeometry (value);
                        BinaryValue = Encoding.UTF8.GetBytes (xmlValue);
                        }
                    }
                else
                    {
                    // A geometry whose runtime type does not derive from the declared element type
                    // is rejected, and the stored bytes stay unchanged.
                    throw ThrowingPolicy.Apply (new ECObjectsException.NotDerivedClass(value.GetType().FullName, arrayElementType.Name, "NotDerivedClassExceptionMessage"));
                    }
                }
            }
        }
        public override IECType Type
            {
            get
                {
                return ECObjects.GeometryType.IGeometry;
                }
            }

        [return:MarshalAs (UnmanagedType.U1)]
        public override bool TryGetGeometryValue(out IGeometry geometryValue)
            {
            if (TryGetBinaryValue (out byte[] value))
                {
                try
                    {
                    CommonGeometryBinarySerializer serializer = new CommonGeometryBinarySerializer();
                    geometryValue = serializer.DeserializeGeometry (BinaryValue);
                    }
                catch (XmlException)
                    {
                    geometryValue = CGXmlSerializationHelper.DeserializeGeometry (Encoding.UTF8.GetString (BinaryValue));
                    }

                return (null != geometryValue);
                }
            geometryValue = null;
            return false;
            }

        [return:MarshalAs (UnmanagedType.U1)]
        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (TryGetBinaryValue (out byte[] bValue))
                {
                try
                    {
                    CommonGeometryBinarySerializer serializer = new CommonGeometryBinarySerializer();
                    nativeValue = serializer.DeserializeGeometry (BinaryValue);
                    }
                catch (XmlException)
                    {
                    nativeValue = CGXmlSerializationHelper.DeserializeGeometry (Encoding.UTF8.GetString (BinaryValue));
                    }
                return (null != nativeValue);
                }
            nativeValue = null;
            return false;
            }

            #region IECBinaryFormattableValueWithContext Members

        /// <summary>
        /// Gets the native format geometry as the byte array. 
        /// </summary>
        /// <param name="serializationContext">The serialization context Use 
        /// IExtendedParameters.AddValue to pass native formatting and serialization values.
        /// Native geometry values are serialized to/from a particular implementation of
        /// serialization, and formatted in the manner of a specific implementation:
        /// The only serializer defined in geom.dll, to/from CommonGeometry, is the CommonGeometryBinarySerializer.
        /// This allows the most efficient representation. Other serialization methods, such as StructSerialization, are
        /// defined to serialize CommonGeometry values, and when directed, to unserialize to native geometry by
        /// the (re)creation of native objects using their constructors.
        /// See comments for CommonGeometryBinarySerializer and new StructuredCommonGeometryDomain type.
        /// </param>
        /// <returns>The native binary bytes serialized from the geometry.</returns>
        public virtual byte[] GetByteArrayValue (IExtendedParameters serializationContext)
            {
            // Output always uses the binary serializer, even if the stored bytes are in the XML
            // form used for array elements.
            return GetCommonGeometryBinarySerializer (serializationContext).SerializeGeometry (GeometryValue);
            }

        /// <summary>
        /// Set the underlying byte array to the specified native format bytes.
        /// </summary>
        /// <param name="byteArrayData">The source bytes.</param>
        /// <param name="serializationContext">The serialization context to configure the value.
        /// Use this to pass native formatting and serialization values.
        /// Native geometry values are serialized to/from a particular implementation of
        /// serialization, and formatted in the manner of a specific implementation:
        /// The only serializer defined in geom.dll, to/from CommonGeometry, is the CommonGeometryBinarySerializer.
        /// This allows the most efficient representation. Other serialization methods, such as StructSerialization, are
        /// defined to serialize CommonGeometry values, and when directed, to unserialize to native geometry by
        /// the (re)creation of native objects using their constructors.
        /// </param>
        public virtual void SetByteArrayValue (byte[] byteArrayData, IExtendedParameters serializationContext)
            {
            // The bytes are decoded and then set through GeometryValue. The type check and the
            // storage format choice therefore apply here too.
            GeometryValue = GetCommonGeometryBinarySerializer (serializationContext).DeserializeGeometry(byteArrayData);
            }

            #endregion IECBinaryFormattableValueWithContext Members

        #region IXmlSerializable Members

        /// <summary>
        /// For XML serialization. Serializes the value to an XmlWriter. 
        /// </summary>
        /// <param name="writer"></param>
        public virtual void WriteXml (XmlWriter writer)
            {
            // The geometry is read through GeometryValue, so a null value throws NullValue rather
            // than writing an empty element.
            DynamicXmlSerializer.Serialize (writer, GeometryValue);
            }

        /// <summary>
        /// For XML serialization. Deserialize the value from an XmlReader. 
        /// </summary>
        /// <param name="reader"></param>
        public virtual void ReadXml (XmlReader reader)
            {
            // A deserialized object that is not an IGeometry becomes null, which clears the value.
            GeometryValue = DynamicXmlSerializer.Deserialize(reader) as IGeometry;
            }

        /// <summary>
        /// For XML serialization.
        /// </summary>
        /// <returns></returns>
        public virtual System.Xml.Schema.XmlSchema GetSchema()
            {
            throw ThrowingPolicy.Apply (new NotImplementedException ("The method or operation is not implemented."));
            }
            #endregion IXmlSerializable Members
         }

    internal class ECDStructValue : ECDValue, IECStructValue
        {
        internal Collection<ECDValue> GetPropertyValues (bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues (this, includeNullValues);
            }

        public ECDStructValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue) : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            }

        public override object NativeValue
            {
            get
                {
                // The native form of a struct is the struct itself, acting as its own value
                // container.
                return this.ContainedValues;
                }
            set
                {
                // A struct cannot be assigned as a whole object. Members are set individually
                // through the access-string API.
                throw new ECObjectsException.CantConvert("object", this.Property.Type.Name);
                }
            }

        /// <summary>
        /// Answers whether the value is a primitive, that is, not a structure or an array.
        /// </summary>
        public override bool IsPrimitive
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Answers whether the value is a struct type, that is, a collection of named values.
        /// </summary>
        public override bool IsStruct
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Answers whether the value is null.
        /// </summary>
        public override bool IsNull
            {
            get
                {
                // A struct value is always treated as present. Clearing happens on its individual
                // members.
                return false;
                }
            }

        /// <summary>
        /// Get the ContainedValues for this value if it is a container.
        /// This should be overridden by a Container type, such as a StructValue and ArrayValue to return their ContainedValues.
        /// </summary>
        public override IECValueContainer ContainedValues
            {
            get
                {
                return this;
                }
            }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        public override IECType Type
            {
            get
                {
                return Property.Type;
                }
            }

        /// <summary>
        /// Gets the IECClass that defines the struct or class that exposes this value. This is normally the structure
        /// definition returned by the Type property, but in some cases, such as value objects returned from an IECArrayValue,
        /// the type is a more generic class that doesn't have access to specific struct that defines the contained structures.
        /// </summary>
        public virtual IECClass ClassDefinition
            {
            get
                {
                // This cast assumes the property type of a plain struct value is an IECClass.
                return (IECClass) this.Type;
                }
            }

        #region IECStructValue Members
        public virtual string GetAsString(string accessString)
            {
            return this[accessString].StringValue;
            }

        public virtual void SetAsString(string accessString, string value)
            {
            this[accessString].StringValue = value;
            }

        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                // The indexer creates missing properties, structs and arrays on demand, so reading
                // through it can make a property exist. GetPropertyValue does not.
                IECPropertyValue pv = this.FindPropertyValue (accessor, true, true, true);
                if (null == pv)
                    throw new ECObjectsException.PropertyNotFound (this.ClassDefinition, accessor);
                return pv;
                }
            }
        #endregion

        #region IECNamedValueIterable Members

        /// <summary>
        /// Get an enumerator to all property values in the container that have non-null values.
        /// </summary>
        /// <returns>an IEnumerator for IECPropertyValue instances.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            // Only members with values are enumerated. Use the overload with true to include null
            // members.
            return new ECDValueEnumerator (GetPropertyValues (false).GetEnumerator());
            }

        /// <summary>
        /// Get an enumerator to all property values in the container either with non-null values only, or all values.
        /// </summary>
        /// <param name="includeAll">if true, enumerate all available properties. If false, only propeties
        ///  with assigned values are included.</param>
        /// <returns>an IEnumerator of objects that implement IECPropertyValue.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            return new ECDValueEnumerator (GetPropertyValues (includeAll).GetEnumerator());
            }

        /// <summary>
        /// Removes a value from the collection, if it is a member.
        /// Use this if you have a value to a specific property and you want to not have it in the collection.
        /// It has no effect if the collection doesn't contain the specified value.
        /// </summary>
        /// <param name="propertyValue">The value to be removed.</param>
        public virtual void RemoveValue (IECPropertyValue propertyValue)
            {
            // Do nothing, a struct is not a container in this sense.
            // The corresponding struct array entry is a collection, although it is a fixed size.
            // Just set SetToNull() if it can be null.
            }

        /// <summary>
        /// If the specified access string names a property that is a member of this container, it
        /// returns that value. 
        /// Otherwise, it returns null. It does not create a member or cause it to exist. That is an extra step,
        /// that allows a caller to know whether a property exists or not.
        /// Use this if you have verified the property exists, and just need to access it. Use FindPropertyValue
        /// if you are not sure the property exists, and it will create the property or structure value if you need it to be there.
        /// </summary>
        /// <param name="accessor">If nested values are accessed using '.' syntax, this is the text of a single level name.</param>
        /// <returns>the IECPropertyValue if found, null if not.</returns>
        public virtual IECPropertyValue GetPropertyValue (string accessor)
            {
            // All creation flags are false, so this only reports existing values and returns null
            // otherwise.
            return FindPropertyValue (accessor, false, false, false);
            }

        /// <summary>
        /// This API is used for testing more than it is used directly by callers. It will traverse into sub structures
        /// and return the property value if it exists, and if createPropertyIfNotFound is true it will
        /// create the value.
        /// In many cases below it uses a special value object to allow setting the property without causing it actually
        /// to exist. The value is created and added to the structure when it is set, and that causes it to be included
        /// in GetPropertyValues queries based on a special flag.
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="createPropertyIfNotFound"></param>
        /// <param name="createStructIfNotFound"></param>
        /// <param name="createArrayIfNotFound"></param>
        /// <returns></returns>
        public virtual IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            // Lookup runs against the owning instance with this struct as the parent, so nested
            // access strings resolve relative to this struct.
            return FindPropertyValue (BaseECDInstance, this, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);
            }

        /// <summary>
        /// GetEnumerator of the non-generic IEnumerable interface.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        public virtual IEnumerator GetEnumerator2()
            {
            return this.GetEnumerator();
            }

        /// <summary>
        /// GetEnumerator of the non-generic IEnumerable interface.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }
        #endregion

        /// <summary>
        /// Dumps the structure value to the output.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            // The base fields are written first, then each member value on its own lines with the
            // same prefix.
            ECDValue.DumpProperties (output, linePrefix, this);
            }
        }


    /// <summary>
    /// Represents a single EC value that is an array type: consisting of multiple values of a certain type.
    /// </summary>
    public class ECDArrayValue : ECDValue, IECArrayValue
        {
        bool m_isFixedSize = false;

        #region IECValueiterable Members

        internal Collection<ECDValue> GetPropertyValues (bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues (this, includeNullValues);
            }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor constructs a PropertyValue for an Array Property.
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="ecProperty"></param>
        public ECDArrayValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue) : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            // Bit 0x2 of the layout type flags marks a fixed-size array. It is read once at
            // construction, so IsFixedSize never changes for this object.
            int isFixedBits = (0 != ((UInt32) this.Layout.m_typeFlags & ((UInt32) 0x00000002)) ? 1 : 0);
            m_isFixedSize = (0 != isFixedBits);
            }
        #endregion Constructor

        /// <summary>
        /// Gets the NativeValue as an object, which may be of any type.
        /// Primitive values are boxed to their CLR type. Object values return the native object that implements
        /// their own internal structure. Array values return themselves as ???
        /// This null means that the Value's internal structure's type is not an array.
        /// The nativevalue is null if the value IsNull.
        /// </summary>
        public override object NativeValue
            {
            get
                {
                // Arrays have no single native object in either direction. Elements are accessed
                // through the indexers.
                throw new ECObjectsException.CantConvert(Property.Type.Name, "object");
                }
            set
                {
                throw new ECObjectsException.CantConvert("object", this.Property.Type.Name);
                }
            }

        /// <summary>
        /// Answers whether the value is a primitive, that is, not a structure or an array.
        /// </summary>
        public override bool IsPrimitive
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Answers whether the value is a struct type, that is, a collection of named values.
        /// </summary>
        public override bool IsStruct
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Answers whether the value is an array type, that is, not a struct or any other type of container. 
        /// </summary>
        public override bool IsArray
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Answers whether the value is null.
        /// </summary>
        public override bool IsNull
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Get the ContainedValues for this value if it is a container.
        /// This should be overridden by a Container type, such as a StructValue and ArrayValue to return their ContainedValues.
        /// </summary>
        public override IECValueContainer ContainedValues
            {
            get
                {
                return this;
                }
            }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        public override IECType Type
            {
            get
                {
                return Property.Type;
                }
            }

        /// <summary>
        /// Sets the property to a NULL value.
        /// </summary>
        public override void SetToNull ()
            {
            }

        /// <summary>
        /// A program error that tries to set the array index of an array item value.
        /// </summary>
        /// <param name="arrayIndex"></param>
        public override void SetArrayIndex (int arrayIndex)
            {
            if (ECObjects.Logger.isSeverityEnabled (SEVERITY.LOG_DEBUG))
                ECObjects.Logger.debug (string.Format (CultureInfo.InvariantCulture, "ECDArrayValue.SetArrayIndex() was incorrectly called from the following.\n{0}", new StackTrace().ToString()));
            }

        #region IECIndexerContainer Members

        /// <summary>
        /// Gets a member by property's ECName. 
        /// The name has to match exactly.
        /// If a property is not found or you pass an empty name, and exception is thrown.
        /// </summary>
        /// <value>The name of the ECN to search for.</value>
        /// <returns></returns>
        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                // Access strings here must have the "[n]" form. Other text makes FindPropertyValue
                // return null, and the indexer then throws.
                IECPropertyValue pv = this.FindPropertyValue (accessor, true, true, true);
                if (null == pv)
                    throw new ECObjectsException.PropertyNotFound (this.Instance.ClassDefinition, accessor);
                return pv;
                }
            }

        /// <summary>
        /// Returns the ArrayValue of a given index value. If the index is bigger then the ArrayCount,
        /// the array will be expanded to ArrayCount + 1 and filled with default values.
        /// <note> 
        /// All the other arrays, that might be null will not be touched and will be null later on.
        /// </note>
        /// <note> This method can throw an exception if the array is fixed size and the specified index is
        /// greater then the current size of the array.
        /// </note>
        /// </summary>
        /// <param name="index">the arrayIndex.</param>
        /// <exception cref="ArrayFixedSize">
        /// </exception>
        /// <returns></returns>
        public virtual IECPropertyValue this[int index]
            {
            get
                {
                int count = this.Count;

                // Autoexpand if appropriate
                if (index >= count)
                    {
                    // A fixed-size array never grows, so any index at or beyond Count throws here.
                    if (this.IsFixedSize)
                        throw new ECObjectsException.ArrayFixedSize(Property.Name);

                    // Auto-expansion adds entries until the index exists. With count 3 and index
                    // 5, stub_members_count is 2, so 3 entries are added and the count becomes 6.
                    // With count 0 and index 0, one entry is added.
                    int stub_members_count = count - 1;
                    if (stub_members_count < index)
                        {
                        for (int i = index - stub_members_count; i > 0; i--)
                            {
                            this.Add();
                            }
                        }
                    }

                // A negative index is not expanded or checked here and is passed on as is.
                return ECDValue.CreatePropertyValue (BaseECDInstance, Layout, index, this, null);
                }
            }

        #endregion

        #region IECArrayValue Members

        /// <summary>
        /// Gets whether the array has a fixed size.
        /// </summary>
        public virtual bool IsFixedSize
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get
                {
                return m_isFixedSize;
                }
            }

        /// <summary>
        /// Clear clears the array.
        /// </summary>
        public virtual void  Clear()
            {
            // The array is emptied first and listeners are notified afterwards, so they observe
            // the cleared state.
            ECDValueContainer.ClearArray (this);
            BaseECDInstance.OnECArrayCountChanged (this);
            }


        /// <summary>
        /// Inserts a new entry at the end of an array. 
        /// </summary>
        /// <exception cref="ArrayFixedSize">
        /// </exception>
        public virtual IECPropertyValue Add()
            {
            if (IsFixedSize)
                throw new ECObjectsException.ArrayFixedSize(Property.Name);

            // The new entry goes at index Count. Listeners are notified only when an entry was
            // actually created.
            var valueToReturn = ECDValueContainer.GetPrimitiveArrayEntry (this, Count, true);
            if (null != valueToReturn)
                BaseECDInstance.OnECArrayCountChanged (this);
            return valueToReturn;
            }

        /// <summary>
        /// Removes an entry from the array.
        /// This may cause all ECSynchronizableContext within the array to be deallocated.
        /// </summary>
        /// <exception cref="ArrayFixedSize">
        /// </exception>
        /// <param name="index">the arrayIndex.</param>
        /// <exception cref="OutOfBounds">
        /// </exception>
        /// <note> This method can throw an exception if the array is fixed size and the array has
        /// minArrayCount number of entries.
        /// </note>
        public virtual void RemoveAt (int index)
            {
            // Removal happens before the notification, so listeners see the new count.
            ECDValueContainer.RemoveArrayElement (this, index);
            BaseECDInstance.OnECArrayCountChanged (this);
            }

        /// <summary>
        /// Inserts an empty entry in an array. The insert will be before the entry specified by the parameter index.
        /// <note> 
        /// If someone would need this in the futur, we should just implement another Add method to the ECMultiValue
        /// class with an additional parameter index. This way we will have the correct
        /// behavior in case the array has the EC_INLINE fixedSize flage. In such a case
        /// the array might accommodate the new entry.
        /// </note>
        /// </summary>
        /// <param name="index">arrayIndex of the new entry.</param>
        /// <returns>
        /// Null if the array is fixedSize and has the maximum size.
        /// Otherwise the MultiECValue of the newly added member.
        /// </returns>
        public virtual IECPropertyValue InsertAt (int index)
            {
            IECPropertyValue valueToReturn;

            // Inserting at Count is an append and goes through Add, which enforces the fixed-size
            // rule itself.
            if (index == Count)
                {
                valueToReturn = Add();
                }
            else
                {
                // Fixed-size arrays reject insertion before the range check, so an out-of-range
                // index on a fixed array reports ArrayFixedSize.
                if (IsFixedSize)
                    throw new ECObjectsException.ArrayFixedSize (this.Property.Name);

                // Valid positions for a true insert are 0 to Count - 1. Anything else, including
                // negative values, throws OutOfBounds.
                if (index >= 0 && index < Count)
                    {
                    // Null is returned when the container reports a failed insert. In that case no
                    // count-change notification is raised.
                    valueToReturn = null;
                    if (ECOStatus.Success == ECDValueContainer.InsertArrayElement (this, index))
                        {
                        valueToReturn = ECDValueContainer.GetPrimitiveArrayEntry (this, index, true);
                        BaseECDInstance.OnECArrayCountChanged (this);
                        }
                    }
                else
                    {
                    throw new ECObjectsException.OutOfBounds (this.Property.Name);
                    }
                }

            return valueToReturn;
            }

        #endregion

        #region IECNamedValueIterable Members

        /// <summary>
        /// Removes a value from the collection, if it is a member.
        /// Use this if you have a value to a specific property and you want to not have it in the collection.
        /// It has no effect if the collection doesn't contain the specified value.
        /// </summary>
        /// <param name="propertyValue">The value to be removed.</param>
        public virtual void RemoveValue (IECPropertyValue propertyValue)
            {
            // Values from another container are ignored, so passing a value from a different array
            // is a no-op rather than an error.
            if (propertyValue.Container == this)
                RemoveAt (propertyValue.ArrayIndex);
            }
        #endregion
        #region IECNamedValueCollection Members

        /// <summary>
        /// If the specified access string names a property that is a member of this container, it
        /// returns that value. 
        /// Otherwise, it returns null. It does not create a member or cause it to exist. That is an extra step,
        /// that allows a caller to know whether a property exists or not.
        /// Use this if you have verified the property exists, and just need to access it. Use FindPropertyValue
        /// if you are not sure the property exists, and it will create the property or structure value if you need it to be there.
        /// </summary>
        /// <param name="accessor">If nested values are accessed using '.' syntax, this is the text of a single level name.</param>
        /// <returns>the IECPropertyValue if found, null if not.</returns>
        public virtual IECPropertyValue GetPropertyValue (string accessor)
            {
            return FindPropertyValue (accessor, false, false, false);
            }

        /// <summary>
        /// This API is used for testing more than it is used directly by callers. It will traverse into sub structures
        /// and return the property value if it exists, and if createPropertyIfNotFound is true it will
        /// create the value.
        /// In many cases below it uses a speical value object to allow setting the property without causing it actually
        /// to exist. The value is created and added to the structure when it is set, and that causes it to be included
        /// in GetPropertyValues queries based on a special flag.
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="createPropertyIfNotFound"></param>
        /// <param name="createStructIfNotFound"></param>
        /// <param name="createArrayIfNotFound"></param>
        /// <returns></returns>
        public virtual IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            if (null == accessor)
                {
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");
                }

            if (0 == accessor.Length)
                {
                throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "accessString");
                }

            // Only the exact form "[n]" is accepted. Anything not starting with '[', missing ']',
            // or having text after ']' returns null rather than throwing.
            if (accessor[0] != '[')
                return null;
            int iclose = accessor.IndexOf (']');
            if (-1 == iclose)
                return null;
            string number_name = accessor.Substring (1, iclose - 1);
            if (accessor.Length > iclose + 1)
                return null;

            int array_index;
            // NumberStyles.None rejects signs, spaces and separators. For example, "[12]" gives
            // 12, while "[-1]", "[ 3]" and "[]" are logged and return null.
            if (! int.TryParse (number_name, NumberStyles.None, CultureInfo.InvariantCulture, out array_index))
                {
                ECObjects.Logger.error ("Unable to parse array index in access string \"" + accessor + "\"");
                return null;
                }

            // The parsed index is not compared with Count, so an index past the end still produces
            // a value object.
            return ECDValue.CreatePropertyValue (BaseECDInstance, Layout, array_index, this, null);
            }

        /// <summary>
        /// Returns the number of elements in the array
        /// </summary>
        public virtual int Count
            {
            get
                {
                return this.ECDValueContainer.GetArraySize (this);
                }
            }

        /// <summary>
        /// For non generic IEnumerable interface, this returns the array value itself.
        /// </summary>
        public virtual object SyncRoot
            {
            get
                {
                return this;
                }
            }

        /// <summary>
        /// For non generic IEnumerable interface, this always returns false.
        /// </summary>
        public virtual bool IsSynchronized
            {
            [return:MarshalAs(UnmanagedType.U1)]
            get
                {
                return false;
                }
            }

        /// <summary>
        /// For non generic IEnumerable interface, copies an array index to the target.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="index"></param>
        public virtual void CopyTo (System.Array target, int index)
            {
            if (target == null)
                {
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "target");
                }
            if (index < 0)
                {
                throw new ECObjectsException.ArgumentError ("OutOfRangeExceptionMessage", "targetIndex");
                }

            // The target must be one-dimensional with room for Count elements starting at index.
            // For example, 4 elements at index 2 need a target length of at least 6.
            if (target.Rank != 1 || ((index > target.Length) || ((this.Count + index) > target.Length)))
                {
                throw new ECObjectsException.ArgumentError ("IncorrectArrayExceptionMessage", "target");
                }

            int arrayIndex = 0;
            // Only int, string and object element types are supported. Any other element type
            // throws InvalidCastException before anything is copied.
            Type destElementType = target.GetType().GetElementType();
            if (destElementType == typeof (int))
                {
                // The enumerator yields only non-null entries, so null entries are skipped and
                // later entries shift down in the target.
                using (IEnumerator<IECPropertyValue> enumerator = GetEnumerator())
                    {
                    while (enumerator.MoveNext())
                        {
                        IECPropertyValue value = enumerator.Current;
                        int index2 = index + arrayIndex++;
                        target.SetValue (value.IntValue, index2);
                        }
                    }
                }
            else if (destElementType == typeof (string))
                {
                using (IEnumerator<IECPropertyValue> enumerator = GetEnumerator())
                    {
                    while (enumerator.MoveNext())
                        {
                        IECPropertyValue value = enumerator.Current;
                        int index2 = index + arrayIndex++;
                        target.SetValue (value.StringValue, index2);
                        }
                    }
                }
            else if (destElementType == typeof (object))
                {
                using (IEnumerator<IECPropertyValue> enumerator = GetEnumerator())
                    {
                    while (enumerator.MoveNext())
                        {
                        IECPropertyValue value = enumerator.Current;
                        int index2 = index + arrayIndex++;
                        target.SetValue (value.NativeValue, index2);
                        }
                    }
                return;
                }
            else
                {
                throw new InvalidCastException();
                }
            }

        #endregion

        #region IECNamedValueIterable Members

        /// <summary>
        /// Gets an enumerator to all property values in the container that have non-null values.
        /// </summary>
        /// <returns>an IEnumerator.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            // Only non-null entries are enumerated, which is why enumeration counts can be lower
            // than Count.
            return new ECDValueEnumerator (GetPropertyValues (false).GetEnumerator());
            }

        /// <summary>
        /// Gets an enumerator to all property values in the container either with non-null values only, or all values.
        /// </summary>
        /// <param name="includeAll">if true, enumerate all available properties. If false, only propeties
        ///  with assigned values are included.</param>
        /// <returns>an IEnumerator.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            return new ECDValueEnumerator (GetPropertyValues (includeAll).GetEnumerator());
            }
        #endregion

        /// <summary>
        ///  Non generic GetEnumerator.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator GetEnumerator2()
            {
            return this.GetEnumerator();
            }

        /// <summary>
        /// Non generic GetEnumerator.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }

        /// <summary>
        /// Dumps the array value to the output.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            // A null prefix is treated as empty so the formatted lines have no leading text.
            if (null == linePrefix)
                linePrefix = "";
            IECArrayType arrayType = this.Type as IECArrayType;
            output.WriteLine ("{0}ElementType {1}", linePrefix, arrayType.ElementType.Name);
            output.WriteLine ("{0}Array Elements : ", linePrefix);
            int arrayIndex = 0;

            using (IEnumerator<IECPropertyValue> enumerator = this.GetEnumerator())
                {
                while (enumerator.MoveNext())
                    {
                    IECPropertyValue member = enumerator.Current;
                    // arrayIndex counts enumerated entries, and enumeration skips null entries.
                    // The printed index can therefore differ from the stored array index after a
                    // null entry.
                    string structIndexString = linePrefix + "  [" + arrayIndex + "]";
                    output.WriteLine ("{0} : {1}", structIndexString, member.StringValue);
                    ++arrayIndex;
                    }
                }
            }
        }

    /// <summary>
    /// Represents a management (ECID) entry of an array containing structs.
    /// This makes "lazy" expansion over bound array entries.
    /// </summary>
    public class ECDStructArrayEntryValue : ECDValue, IECStructValue
        {
        IECClass m_type;

        #region IECValueiterable Members

        internal Collection<ECDValue> GetPropertyValues (bool includeNullValues)
            {
            return BaseECDInstance.GetPropertyValues (this, includeNullValues);
            }

        #endregion

        public ECDStructArrayEntryValue (ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue, IECClass type) : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
            {
            // The entry's type is supplied by the caller rather than read from the property,
            // because the property type here is the array type.
            m_type = type;
            }

        /// <summary>
        /// Gets the parent array containing this value if this value is an entry in an array of structs.
        /// </summary>
        public ECDStructArrayValue ParentArrayPropertyValue
            {
            get
                { return this.ParentPropertyValue as ECDStructArrayValue; }
            }

        /// <summary>
        /// Gets the NativeValue as an object, which may be of any type.
        /// Primitive values are boxed to their CLR type. Object values return the native object that implements
        /// their own internal structure. Array values return themselves as ???
        /// This null means that the Value's internal structure's type is not an array.
        /// The nativevalue is null if the value IsNull.
        /// </summary>
        public override object NativeValue
            {
            get
                {
                // An entry's native form is the entry itself, as its own container of member
                // values.
                return this.ContainedValues;
                }
            set
                {
                throw new ECObjectsException.CantConvert("object", this.Property.Type.Name);
                }
            }

        /// <summary>
        /// Answers whether the value is a primitive, that is, not a structure or an array.
        /// </summary>
        public override bool IsPrimitive
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Answers whether the value is a struct type, that is, a collection of named values.
        /// </summary>
        public override bool IsStruct
            {
            get
                {
                return true;
                }
            }

        /// <summary>
        /// Answers whether the value is null.
        /// </summary>
        public override bool IsNull
            {
            get
                {
                return false;
                }
            }

        /// <summary>
        /// Get the ContainedValues for this value if it is a container.
        /// This should be overridden by a Container type, such as a StructValue and ArrayValue to return their ContainedValues.
        /// </summary>
        public override IECValueContainer ContainedValues
            {
            get
                {
                return this;
                }
            }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        public override IECType Type
            {
            get
                {
                return m_type;
                }
            }

        /// <summary>
        /// Gets the IECClass that defines the struct or class that exposes this value. This is normally the structure
        /// definition returned by the Type property, but in some cases, such as value objects returned from an IECArrayValue,
        /// the type is a more generic class that doesn't have access to specific struct that defines the contained structures.
        /// </summary>
        public virtual IECClass ClassDefinition
            {
            get
                {
                return m_type;
                }
            }

        #region IECStructValue Members
        /// <summary>
        /// Returns the value of the property addressed by the access string as a string.
        /// </summary>
        /// <param name="accessString"></param>
        /// <returns></returns>
        public virtual string GetAsString(string accessString)
            {
            return this[accessString].StringValue;
            }

        /// <summary>
        /// Sets the value of a property where the property is addressed by a string access string.
        /// If the property value is an integer, this method will attempt to convert the text into an integer value.
        /// </summary>
        /// <param name="accessString"></param>
        /// <param name="value"></param>
        public virtual void SetAsString(string accessString, string value)
            {
            this[accessString].StringValue = value;
            }

        /// <summary>
        /// Gets a member by property's ECName. The name has to match exactly.
        /// If a property is not found or you pass an empty name, an exception is thrown.
        /// </summary>
        /// <value>The name of the ECN to search for.</value>
        /// <returns></returns>
        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                // The indexer asks for creation of missing properties, structs and arrays, so it
                // throws only when the name cannot be resolved at all.
                IECPropertyValue pv = this.FindPropertyValue (accessor, true, true, true);
                if (null == pv)
                    throw new ECObjectsException.PropertyNotFound (this.m_type, accessor);
                return pv;
                }
            }
        #endregion

        #region IECNamedValueIterable Members

        /// <summary>
        /// Get an enumerator to all property values in the container that have non-null values.
        /// </summary>
        /// <returns>an IEnumerator for IECPropertyValue instances.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator()
            {
            return new ECDValueEnumerator (GetPropertyValues (false).GetEnumerator());
            }

        /// <summary>
        /// Get an enumerator to all property values in the container either with non-null values only, or all values.
        /// </summary>
        /// <param name="includeAll">if true, enumerate all available properties. If false, only propeties
        ///  with assigned values are included.</param>
        /// <returns>an IEnumerator of objects that implement IECPropertyValue.</returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            return new ECDValueEnumerator (GetPropertyValues (includeAll).GetEnumerator());
            }


        /// <summary>
        /// Removes a value from the collection, if it is a member.
        /// Use this if you have a value to a specific property and you want to not have it in the collection.
        /// It has no effect if the collection doesn't contain the specified value.
        /// </summary>
        /// <param name="propertyValue">The value to be removed.</param>
        public virtual void RemoveValue (IECPropertyValue propertyValue)
            {
            // Do nothing, a struct is not a container in this sense.
            // The corresponding struct array entry is a collection, although it is a fixed size.
            // Just set SetToNull() if it can be null.
            }

        /// <summary>
        /// If the specified access string names a property that is a member of this container, it
        /// returns that value. 
        /// Otherwise, it returns null. It does not create a member or cause it to exist. That is an extra step,
        /// that allows a caller to know whether a property exists or not.
        /// Use this if you have verified the property exists, and just need to access it. Use FindPropertyValue
        /// if you are not sure the property exists, and it will create the property or structure value if you need it to be there.
        /// </summary>
        /// <param name="accessor">If nested values are accessed using '.' syntax, this is the text of a single level name.</param>
        /// <returns>the IECPropertyValue if found, null if not.</returns>
        public virtual IECPropertyValue GetPropertyValue (string accessor)
            {
            return FindPropertyValue (accessor, false, false, false);
            }

        /// <summary>
        /// This API is used for testing more than it is used directly by callers. It will traverse into sub structures
        /// and return the property value if it exists, and if createPropertyIfNotFound is true it will
        /// create the value.
        /// In many cases below it uses a special value object to allow setting the property without causing it actually
        /// to exist. The value is created and added to the structure when it is set, and that causes it to be included
        /// in GetPropertyValues queries based on a special flag.
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="createPropertyIfNotFound"></param>
        /// <param name="createStructIfNotFound"></param>
        /// <param name="createArrayIfNotFound"></param>
        /// <returns></returns>
        public virtual IECPropertyValue FindPropertyValue(string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            ECDInstance ecdStructInstance;


            // The entry's fields live in a separate struct instance held by the parent array at
            // this entry's ArrayIndex. Lookups are resolved against that instance.
            ECDStructArrayValue container = this.ParentPropertyValue as ECDStructArrayValue;
            ecdStructInstance = this.ECDValueContainer.GetStructArrayValue (container, ArrayIndex);

            // If the parent array holds no struct instance at this index, null is returned and no
            // creation flags take effect. The indexer then throws PropertyNotFound.
            if (null != ecdStructInstance)
                return ECDValue.FindPropertyValue (ecdStructInstance, this, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);

            return null;
            }

        /// <summary>
        /// GetEnumerator of the non-generic IEnumerable interface.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        public virtual IEnumerator GetEnumerator2()
            {
            return this.GetEnumerator();
            }

        /// <summary>
        /// GetEnumerator of the non-generic IEnumerable interface.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator2();
            }
        #endregion

        /// <summary>
        /// Dumps the struct array value to the output.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            // Members are listed through this entry's own enumeration with the same prefix as the
            // base fields.
            ECDValue.DumpProperties (output, linePrefix, this);
            }
        }

}
