/*
 * Serves as the shared base for property values whose data lives in a native-backed instance, with
 * the factory that builds them and some lookup and dump helpers. Each value holds its owning
 * instance, its property and an accessor that locates it, and it asks the instance about null
 * state and sibling values. The typed getters and setters here mostly log and refuse the
 * conversion, and subclasses override the ones their type supports. The static CreatePropertyValue
 * methods pick the subclass from the property's type and from whether the accessor points at an
 * array element. The helpers find classes across referenced schemas, resolve dotted access strings
 * and write a readable dump of a container's properties.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.ECObjects.XML;
using Bentley.Geometry.Common;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.Exceptions;

namespace Bentley.DgnPlatformNET.DgnEC.NativeBacked
    {
    using DPoint3d = Bentley.Geometry.DPoint3d;
    using DPoint2d = Bentley.Geometry.DPoint2d;
    public abstract partial class BasePropertyValue : IECPropertyValue, IECGeometryPropertyValueProvider
        { 
        /// <summary>
        /// The instance that stores the actual data; null checks, clearing to null and lookups of
        /// sibling values all go through it.
        /// </summary>
        private NativeBackedInstance m_instance;
        private IECProperty m_prop;
        public static readonly string SchemaLocationKey = "BasePropertyValue.SchemaLocationKey";
        /// <summary>
        /// Locates this value inside the instance; a non-negative arrayIndex on its deepest
        /// location marks a single array element rather than a whole property.
        /// </summary>
        private ECValueAccessor m_ecValueAccessor;
        #region Constructors

        /// <summary>
        /// Stores the three references without checks; CreatePropertyValue is the path that chooses
        /// which subclass wraps a given property and accessor.
        /// </summary>
        internal BasePropertyValue (NativeBackedInstance instance, IECProperty prop, ECValueAccessor va)
            {
            m_instance = instance;
            m_prop = prop;
            m_ecValueAccessor = va;
            }

        #endregion

        #region NullValues

        /// <summary>
        /// Two values are equal when their accessors compare equal and they belong to the same
        /// instance; the property reference itself is not compared.
        /// </summary>
        public override bool Equals(object obj)
            {
            BasePropertyValue otherPropertyValue = obj as BasePropertyValue;
            if (otherPropertyValue == null)
                return false;

            ECValueAccessor otherManagedValueAccessor = otherPropertyValue.m_ecValueAccessor;
            if (m_ecValueAccessor.op_Inequality (otherManagedValueAccessor))
                return false;

            if (m_instance != otherPropertyValue.m_instance)
                return false;
            return true;
            }

        /// <summary>
        /// XORs the hashes of the same two fields that Equals compares, so values that are equal
        /// also hash alike.
        /// </summary>
        public override int GetHashCode()
            {
            NativeBackedInstance ecInstance = m_instance;
            return m_ecValueAccessor.GetHashCode() ^ ecInstance.GetHashCode();
            }

        public virtual bool IsNull
            {
            get
                {
                // Nullness is read from the instance on every call, so it always reflects the
                // stored state rather than a cached flag.
                return m_instance.IsNullProperty (this);
                }
            }

        public virtual void SetToNull()
            {
            // The instance is cleared before listeners are told, so a handler that reads the value
            // back sees it as null.
            m_instance.SetPropertyToNull (this);
            IECInstance instance = Instance;
            // Instance is virtual, so a subclass may return null, in which case no change
            // notification is sent.
            if (null != instance)
                {
                instance.OnECPropertyValueChanged (this);
                }
            }

        #endregion

        public NativeBackedInstance NativeBackedECInstance
            {
            get { return m_instance; }
            }

        public ECValueAccessor ValueAccessor
            {
            get { return m_ecValueAccessor; }
            }

        #region IECPropertyValue Members

        public abstract IECType Type { get; }

        public virtual IECProperty Property
            {
            get { return m_prop; }
            }

        public virtual IECValueContainer Container
            {
            get
                {
                // An array element's container is its whole array: a copy of the accessor with the
                // index reset to -1 names the array, which is then looked up without creating
                // anything, so a missing or non-container result gives null.
                if (m_ecValueAccessor.DeepestLocation().arrayIndex >= 0)
                    {
                    // The accessor is copied so that this value's own accessor keeps its index.
                    ECValueAccessor testAccessor = new ECValueAccessor (m_ecValueAccessor);
                    testAccessor.DeepestLocation().arrayIndex = -1;
                    return m_instance.FindPropertyValue (testAccessor.GetManagedAccessString(), false, false, false) as IECValueContainer;
                    }
                else if (m_ecValueAccessor.GetDepth() > 1)
                    {
                    ECValueAccessor testAccessor = new ECValueAccessor (m_ecValueAccessor);
                    testAccessor.PopLocation();
                    return m_instance.FindPropertyValue (testAccessor.GetManagedAccessString(), false, false, false) as IECValueContainer;
                    }
                else
                    return m_instance;
                }
            }

        public virtual IECInstance Instance
            {
            get { return m_instance; }
            }

        /// <summary>
        /// Primitive values contain nothing; struct and array subclasses are the ones expected to
        /// override this.
        /// </summary>
        public virtual IECValueContainer ContainedValues
            {
            get { return null; }
            }

        /// <summary>
        /// XML text uses the same conversion as StringValue in both directions.
        /// </summary>
        public virtual string XmlStringValue
            {
            get { return StringValue; }
            set { StringValue = value; }
            }

        public virtual string AccessString
            {
            get { return m_ecValueAccessor.GetManagedAccessString(); }
            }

        /// <summary>
        /// These defaults describe a primitive, writable, nullable value; subclasses override
        /// whichever flags differ.
        /// </summary>
        public virtual bool IsPrimitive
            {
            get { return true; }
            }

        public virtual bool IsStruct
            {
            get { return false; }
            }

        public virtual bool IsArray
            {
            get { return false; }
            }

        public virtual bool IsAlwaysNull
            {
            get { return false; }
            }

        public virtual bool IsReadOnly
            {
            get { return false; }
            }

        /// <summary>
        /// Reads the deepest location's index, so it is negative for anything that is not an array
        /// element.
        /// </summary>
        public virtual int ArrayIndex
            {
            get
                {
                return m_ecValueAccessor.DeepestLocation().arrayIndex;
                }
            }

        /// <summary>
        /// Accepts any value; subclasses that need checks override it.
        /// </summary>
        public virtual void Validate (object value)
            {
            }

        public virtual void SetArrayIndex (int arrayIndex)
            {
            }

        /// <summary>
        /// The base class returns null, so callers get a copy only from subclasses that override
        /// this.
        /// </summary>
        public virtual IECPropertyValue Clone (IECValueContainer container)
            {
            return null;
            }

        /// <summary>
        /// Only rejects a null writer; primitive values write nothing here, and complex values rely
        /// on overrides.
        /// </summary>
        public virtual void Dump (TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new ArgumentError ("CantBeNullExceptionMessage", "output");
            }

        /// <summary>
        /// IsNull is checked first so LongValue is only read for a stored value; on null the out
        /// value is 0 and the result is false.
        /// </summary>
        public virtual bool TryGetLongValue (out long longValue)
            {
            if (IsNull)
                {
                longValue = 0L;
                return false;
                }

            longValue = LongValue;

            return true;
            }

        public virtual bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0.0;
                return false;
                }

            doubleValue = DoubleValue;

            return true;
            }

        /// <summary>
        /// Same pattern as the long and double variants: a null value yields 0 and false without
        /// calling IntValue.
        /// </summary>
        public virtual bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            intValue = IntValue;

            return true;
            }

        public virtual bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            // Text comes from the XML serializer rather than from StringValue, so StringValue can
            // call this method without recursing back into itself.
            ECInstanceXmlStringWriter serializer = new ECInstanceXmlStringWriter();
            stringValue = serializer.SerializePropertyValue (this);

            return true;
            }

        public virtual bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = NativeValue;
            
            return true;
            }

        /// <summary>
        /// The base getter yields null, and the setter only logs, so assigning through a type
        /// without an override leaves the value unchanged.
        /// </summary>
        public virtual object NativeValue
            {
            get
                {
                return null;
                }
            set
                {
                Log.Logger.error ("NativeValue property not implemented for this type.");
                }
            }

        public virtual int IntValue
            {
            // Logs and then throws CantConvert; a type that supports integers must override both
            // accessors.
            get
                {
                Log.Logger.error ("Cannot convert from " + Property.Type.Name + " to Int.");
                throw new CantConvert (Property.Type.Name, "Int");
                }
            set
                {
                Log.Logger.error ("Cannot convert from Int to " + Property.Type.Name);
                throw new CantConvert ("Int", Property.Type.Name);
                }
            }

        public virtual long LongValue
            {
            // Unlike the int and double accessors, these do not throw: the getter logs and returns
            // 0, and the setter logs and ignores the value.
            get
                {
                Log.Logger.error ("Cannot convert from " + Property.Type.Name + " to Long.");
                return 0;
                }
            set
                {
                Log.Logger.error ("Cannot convert from Long to " + Property.Type.Name);
                }
            }

        public virtual double DoubleValue
            {
            get
                {
                Log.Logger.error ("Cannot convert from " + Property.Type.Name + " to Double.");
                throw new CantConvert (Property.Type.Name, "Double");
                }
            set
                {
                Log.Logger.error ("Cannot convert from Double to " + Property.Type.Name);
                throw new CantConvert ("Double", Property.Type.Name);
                }
            }

        public virtual string StringValue
            {
            // A non-null value returns its serialized text, while a null value raises NullValue
            // for the instance and property.
            get
                {
                string value;
                if (TryGetStringValue (out value))
                    return value;

                // ThrowingPolicy.Apply receives the exception and the object it returns is what
                // gets thrown.
                throw ThrowingPolicy.Apply (new NullValue (Instance,Property));
                }
            set
                {
                // Strings can be read from any type but not assigned by default; string-capable
                // subclasses override the setter.
                Log.Logger.error ("Cannot convert from String to " + Property.Type.Name);
                throw new CantConvert ("String", Property.Type.Name);
                }
            }

        public virtual IGeometry GeometryValue
            {
            get
                {
                throw ThrowingPolicy.Apply (new CantConvert (Property.Type.Name, typeof(IGeometry).Name));
                }
            set
                {
                throw ThrowingPolicy.Apply (new CantConvert (value.GetType().Name, Property.Type.Name));
                }
            }

        /// <summary>
        /// Reports no geometry without throwing, unlike the GeometryValue getter.
        /// </summary>
        public virtual bool TryGetGeometryValue (out IGeometry geometryValue)
            {
            geometryValue = null;
            return false;
            }
        #endregion

        #region static methods

        /// <summary>
        /// Checks array types first, then matches the scalar type against the known primitive
        /// types; a type that matches none of them gives null. For example, an integer array with
        /// accessor index -1 gives an ArrayPropertyValue, while index 3 falls through with the
        /// element type and yields an IntegerPropertyValue.
        /// </summary>
        static internal BasePropertyValue CreatePropertyValue (IECProperty prop, NativeBackedInstance instance, ECValueAccessor va)
            {
            if (null == prop)
                throw ThrowingPolicy.Apply (new NullValue ("NULL IECProperty encountered"));

            BasePropertyValue _value = null;

            IECType type = prop.Type;
            IECArrayType arrayType = type as IECArrayType;
            if (null != arrayType)
                {
                // A negative index means the accessor names the whole array, so the array wrapper
                // depends only on whether the elements are struct classes.
                if (va.DeepestLocation().arrayIndex < 0)
                    {
                    IECClass structType = arrayType.ElementType as IECClass;
                    if (null != structType)
                        return new StructArrayPropertyValue (instance, prop, va);
                    else
                        return new ArrayPropertyValue (instance, prop, va);
                    }

                // create some sort of delegate array value.
                type = arrayType.ElementType;
                // A struct array element is built by the instance rather than by this factory.
                if (type.IsStruct())
                    {
                    return instance.CreateStructArrayEntryPropertyValue (va, prop);
                    }
                }

            if (type == ECObjects.ECObjects.IntegerType)
                {
                _value = new IntegerPropertyValue (instance, prop, va);
                }
            else if (type == ECObjects.ECObjects.StringType)
                {
                // String properties that carry the calculated-property custom attribute get the
                // calculated variant; all other string properties get the plain one.
                if (EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.ExistsOn (prop))
                    {
                    _value = new CalculatedStringPropertyValue (instance, prop, va);
                    }
                else
                    {
                    _value = new StringPropertyValue (instance, prop, va);
                    }
                }
            else if (type == ECObjects.ECObjects.DoubleType)
                {
                _value = new DoublePropertyValue (instance, prop, va);
                }
            else if (type == ECObjects.ECObjects.PointType)
                {
                _value = new DPoint3dPropertyValue (instance, prop, va);
                }
            else if (type == ECObjects.ECObjects.Point2dType)
                {
                _value = new DPoint2dPropertyValue (instance, prop, va);
                }
            else if (type == ECObjects.ECObjects.LongType)
                {
                _value = new LongPropertyValue (instance, prop, va);
                }
            else if (type == ECObjects.ECObjects.BooleanType)
                {
                _value = new BooleanPropertyValue (instance, prop, va);
                }
            else if (type == ECObjects.ECObjects.DateTimeType)
                {
                _value = new DateTimePropertyValue (instance, prop, va);
                }
            else if (type == ECObjects.ECObjects.BinaryType)
                {
                _value = new BinaryPropertyValue (instance, prop, va);
                }
            else if (type.IsStruct())
                {
                _value = new StructPropertyValue (instance, prop, va);
                }

            return _value;
            }

        /// <summary>
        /// Resolves the property by the accessor's property name in the instance's own class
        /// definition.
        /// </summary>
        static internal BasePropertyValue CreatePropertyValue (NativeBackedInstance instance, ECValueAccessor va)
            {
            return CreatePropertyValue (((IECNamedValueContainer) instance).ClassDefinition[va.PropertyName], instance, va);
            }

        static internal BasePropertyValue CreatePropertyValue (IECNamedValueContainer valueContainer, NativeBackedInstance instance, ECValueAccessor va)
            {
            // A null container falls back to the instance, so the property name is then resolved
            // against the instance's class.
            if (null == valueContainer)
                {
                valueContainer = instance;
                }
            return CreatePropertyValue (valueContainer.ClassDefinition[va.PropertyName], instance, va);
            }

        /// <summary>
        /// Throws only for a null property; a property that is not an array of structs gives null.
        /// </summary>
        static internal StructArrayEntryPropertyValue CreateStructArrayEntryPropertyValue (IECProperty prop, NativeBackedInstance instance, ECValueAccessor va, IECClass ecClass)
            {
            if (null == prop)
                throw ThrowingPolicy.Apply (new NullValue ("NULL IECProperty encountered"));

            IECType type = prop.Type;
            IECArrayType arrayType = type as IECArrayType;
            // the elements of the array are structs.
            if (null == arrayType)
                return null;

            type = arrayType.ElementType;
            if (!type.IsStruct())
                return null;

            return new StructArrayEntryPropertyValue (instance, prop, va, ecClass);
            }

        /// <summary>
        /// Searches depth first, checking the root schema and then each referenced schema
        /// recursively in array order, and returns the first class found under that name.
        /// </summary>
        static internal IECClass GetClassFromSchema (IECSchema rootSchema, string className)
            {
            IECClass ecClass = rootSchema.GetClass (className);

            if (null != ecClass)
                return ecClass;

            IECSchema[] referencedSchemas = rootSchema.GetReferencedSchemas();
            for (int i = 0; i < referencedSchemas.Length; ++i)
                {
                ecClass = GetClassFromSchema (referencedSchemas[i], className);
                if (null != ecClass)
                    return ecClass;
                }
            return null;
            }

        /// <summary>
        /// Resolves a dotted path one segment at a time, using each property's struct class as the
        /// container for the next. For "Address.City", Address is looked up in parentClass, and
        /// City is looked up in Address's class and returned.
        /// </summary>
        internal static IECProperty GetPropertyFromAccessString (IECClass parentClass, string accessString)
            {
            IECProperty property = null;

            IECSchema containerSchema = parentClass.Schema;

            // A name without dots is looked up directly in the class.
            if (-1 == accessString.IndexOf ('.'))
                {
                // no need to jump through hoops.
                return parentClass[accessString];
                }

            char[] delim = new Char[1]
                {
                '.'
                };
            IECClass containerClass = parentClass;
            // Empty segments are dropped, so "A..B" resolves the same as "A.B".
            String[] accessors = accessString.Split (delim, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < accessors.Length; i++)
                {
                String propName = accessors[i];
                property = containerClass[propName];
                // Any segment not found ends the walk with null.
                if (null == property)
                    return null;
                containerClass = property.Type as IECClass;
                }

            // The property found is returned only when the starting class has a schema; otherwise
            // the result is null.
            if (null != containerSchema)
                {
                return property;
                }
            return null;
            }

        unsafe internal static IECPropertyValue FindPropertyValue (NativeBackedInstance instance, IECClass ecClass,
            ECValueAccessor managedValueAccessor, Bentley.EC.ECEnabler* enabler, String accessor,
            Boolean createPropertyIfNotFound, Boolean createStructIfNotFound, Boolean createArrayIfNotFound)
            {
            // Forwards every argument to the fuller overload and passes null as its final string
            // argument.
            return FindPropertyValue (instance, ecClass, managedValueAccessor,enabler, accessor, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound, (string) null);
            }

        #endregion

        /// <summary>
        /// Writes one line per property of the container, and for complex values it calls their own
        /// Dump with four more spaces of prefix, so nested structs and arrays come out indented one
        /// level deeper each time.
        /// </summary>
        internal static void DumpProperties (TextWriter output, string linePrefix, IECValueContainer container)
            {

            foreach (IECPropertyValue propertyValue in container as IEnumerable<IECPropertyValue>)
                {
                if (propertyValue.IsPrimitive)
                    {
                    output.WriteLine (
                        "{0}[\"{1}\"], Type = {2}, Value = {3}",
                        linePrefix,
                        propertyValue.AccessString,
                        propertyValue.Property.Type.Name,
                        propertyValue.IsNull ? "NULL" : propertyValue.StringValue);
                    }
                else
                    {
                    output.WriteLine ("{0}[\"{1}\"], Type = {2}, Complex",
                        linePrefix,
                        propertyValue.AccessString,
                        propertyValue.Property.Type.Name);

                    IECDump dump = propertyValue;
                    // The value converted to IECDump may be null, and only a non-null result is
                    // asked to dump its contents.
                    if (null != dump)
                        {
                        dump.Dump (output, linePrefix + "    ");
                        }
                    }
                }
            }
        }
    }
