/*
 * Provides the base for property values that are views onto data stored in an ECDInstance. Each
 * object holds the instance, the property's layout, an array index and an optional parent value,
 * and it reads its data through the instance. FindPropertyValue resolves an access string to a
 * layout, CreatePropertyValue chooses the concrete value class from the property type and the
 * layout flags, and BuildAccessString rebuilds the access string from the chain of containers. The
 * typed getters and setters here are defaults that log or throw for unsupported conversions, and
 * derived classes override the ones they support.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Geometry.Common;
using System.IO;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// Internal class implementing IECPropertyValue
    /// </summary>
    public abstract class ECDValue : IECPropertyValue, IECGeometryPropertyValueProvider
        {
        /// <summary>
        /// Its memory holds the data. The Instance property can return a different object for
        /// nested values because it follows the parent chain.
        /// </summary>
        ECDInstance                         m_instance; // pointer back to the instance which contains the values. 
        /// <summary>
        /// Equals, GetHashCode, Container and the access-string builders all dereference this
        /// layout, so it must not be null.
        /// </summary>
        PropertyLayout                      m_propertyLayout;
        /// <summary>
        /// BuildAccessString treats exactly -1 as "not an element", and NativeAccessString treats
        /// any negative value as a whole array.
        /// </summary>
        int                                 m_arrayIndex;
        /// <summary>
        /// This is the enclosing value, such as a struct array entry, or null for a top-level
        /// property.
        /// </summary>
        ECDValue                            m_parentPropertyValue;
        /// <summary>
        /// IsReadOnly, the access strings and the conversion error messages all read this
        /// definition.
        /// </summary>
        IECProperty                         m_property;                 // used for giving out back access to the Property definition.

        // public interface to IECPropertyValue

        #region IECPropertyValue Members

        public abstract IECType Type { get; }

        /// <summary>
        /// Gets or sets the value of this property as an object of native type. If the Native type of this property is Point3d for example,
        /// that is the type of an instance of Native returned by accessing this property value.
        /// </summary>
        /// <value> object of the native type this property is of (e.g. Point3d).</value>
        public abstract object NativeValue { get; set; }

        /// <summary>
        /// The constructor only stores its arguments and validates none of them, so callers such as
        /// CreatePropertyValue must pass a property already found in the class definition.
        /// </summary>
        internal ECDValue ( ECDInstance instance, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue )
            {
            m_instance          = instance;
            m_propertyLayout    = propertyLayout;
            m_arrayIndex        = arrayIndex;
            m_parentPropertyValue = parentPropertyValue;
            m_property          = ecProperty;
            }

        public PropertyLayout Layout
            {
            get { return m_propertyLayout; }
            }

        /// <summary>
        /// Equality compares layout, instance, array index and parent, the same fields that
        /// GetHashCode mixes in.
        /// </summary>
        public override bool Equals ( object obj )
            {
            ECDValue value = obj as ECDValue;
            if ( null == value )
                return false;

            if ( m_propertyLayout != value.m_propertyLayout )
                return false;

            // Parents are compared with object.Equals, which comes back into this method when the
            // parent is an ECDValue, so two entries match only when their whole parent chains
            // match.
            if ( m_arrayIndex != value.m_arrayIndex || !object.Equals ( m_parentPropertyValue, value.m_parentPropertyValue ) )
                return false;

            return ( m_instance == value.m_instance );
            }

        public override int GetHashCode ( )
            {
            // XOR mixes the same four fields that Equals compares, so equal values share a hash.
            // The property definition takes part in neither.
            int parentvalue = (null != m_parentPropertyValue ? m_parentPropertyValue.GetHashCode( ) : 0) ^ m_propertyLayout.GetHashCode();
            return m_instance.GetHashCode( ) ^ m_arrayIndex ^ parentvalue;
            }

        //--------------------------------------------------------------------------------------
        // Access the IsNull property of the instances this Property is part of.
        //--------------------------------------------------------------------------------------
        public virtual bool IsNull
            {
            // Nullness is kept in the instance's per-property state, not in this object.
            get { return (m_instance.IsNullProperty (this)); }
            }

        public virtual void SetToNull ( )
            {
            // The write is skipped only when the property is already null and loaded. An unloaded
            // property is set to null explicitly even if it already reads as null, and a change
            // event fires whenever the write happens.
            if ( !IsNull || !m_instance.IsPropertyLoaded(this) )
                {
                m_instance.SetPropertyToNull (this);
                Instance.OnECPropertyValueChanged (this);
                }
            }

        //--------------------------------------------------------------------------------------
        // Gets the instance that contains this IECPropertyValue
        //--------------------------------------------------------------------------------------
        public virtual IECInstance Instance
            {
            // Nested values report the outermost parent's instance, found by walking the parent
            // chain, rather than their own m_instance.
            get { return (null != m_parentPropertyValue ? m_parentPropertyValue.Instance : m_instance); }
            }

        public ECDInstance BaseECDInstance
            {
            get { return (m_instance); }
            }

        //--------------------------------------------------------------------------------------
        // Gives access to the Property definition for this IECPropertyValue
        //--------------------------------------------------------------------------------------
        public virtual IECProperty Property
            {
            get { return m_property; }
            }

        public virtual IECValueContainer Container
            {
            get
                {
                IECValueContainer containerValue;

                // if the parentIndex is set, then this value is a member of a Struct
                // if we can find the parent property layout, then we want to get a new ECDStructValue
                // for it as our struct 
                uint parentStructIndex = m_propertyLayout.m_parentStructIndex;
                // A non-zero parent struct index marks a struct member. The struct's layout is
                // found by that index in the class layout, and a fresh value for it is built to
                // act as the container.
                if ( 0 != parentStructIndex )
                    {
                    PropertyLayout parentPropertyLayout = null;
                    ECDInstance instance = m_instance;
                    if ( ECOStatus.Success == instance.GetClassLayout().GetPropertyLayoutByIndex (ref parentPropertyLayout, parentStructIndex) )
                        {
                        ECDValue parentPropertyValue = m_parentPropertyValue;
                        // A struct array entry is passed on as the new container's own parent. For
                        // any other parent the grandparent is used, because the rebuilt container
                        // stands in for that parent.
                        if ( null != (parentPropertyValue as ECDStructArrayEntryValue) )
                            // if this is a StructArray entry, we want to return the container as the StructArray
                            containerValue = CreatePropertyValue (m_instance, parentPropertyLayout, -1, parentPropertyValue, null) as IECValueContainer;
                        else if ( null != parentPropertyValue )
                            containerValue = CreatePropertyValue (m_instance, parentPropertyLayout, -1, parentPropertyValue.m_parentPropertyValue, null) as IECValueContainer;
                        else
                            containerValue = CreatePropertyValue (m_instance, parentPropertyLayout, -1, null, null) as IECValueContainer;

                        // If the layout lookup fails or the created value is not an
                        // IECValueContainer, the code falls through to the parent value and then
                        // to the instance.
                        if ( null != containerValue )
                            return (containerValue);
                        }
                    }

                // if there is a parent property value, it is the container.
                if ( null != m_parentPropertyValue )
                    return (m_parentPropertyValue as IECValueContainer);

                // otherwise, we are our own container
                return (m_instance);
                }
            }

        public virtual IECValueContainer ContainedValues
            {
            // The default is null, and derived classes can override it.
            get { return (null); }
            }


        public virtual string XmlStringValue
            {
            get
                {
                // The XML text is the same as StringValue unless a derived class overrides this
                // property.
                return StringValue;
                }

            set
                {
                StringValue = value;
                }
            }


        public virtual string AccessString
            {
            // The access string is built recursively from the container's own access string, with
            // array indices included, for example "Items[2]" rather than "Items[]".
            get { return BuildAccessString (this, Container as IECPropertyValue, Property, true); }
            }
        
        public virtual bool IsPrimitive
            {
            get { return (false); }
            }

        public virtual bool IsStruct
            {
            get { return (false); }
            }

        public virtual bool IsArray
            {
            get { return (false); }
            }

        public virtual bool IsAlwaysNull
            {
            get { return (false); }
            }

        public virtual bool IsReadOnly
            {
            // Read-only state comes from the property definition, not from the instance.
            get { return (Property.IsReadOnly); }
            }

        public virtual int ArrayIndex
            {
            // Negative values mark non-elements, and NativeAccessString relies on this when it
            // decides whether to append "[]".
            get { return (m_arrayIndex); }
            }

        //--------------------------------------------------------------------------------------
        // Derived classes may provide value validation.
        //--------------------------------------------------------------------------------------
        public virtual void Validate ( object value )
            {
            }

        public virtual void SetArrayIndex ( int arrayIndex )
            {
            // This method never changes m_arrayIndex, so the index set at construction stays
            // fixed. At debug log level it only records a stack trace of the caller.
            if ( ECObjects.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_DEBUG) )
                {
                StackTrace stackTrace = new StackTrace ( );
                ECObjects.Logger.debug(string.Format(CultureInfo.InvariantCulture, "ECDValue.SetArrayIndex() was incorrectly called from the following.\n{0}", stackTrace.ToString()));
                }
            }

        //--------------------------------------------------------------------------------------
        // return null if value is null.
        //--------------------------------------------------------------------------------------
        public virtual IECPropertyValue Clone ( IECValueContainer container )
            {
            return (null);
            }


        //--------------------------------------------------------------------------------------
        // Dump this ECDValue -
        //--------------------------------------------------------------------------------------
        public virtual void Dump ( TextWriter output, string linePrefix )
            {
            // The base method writes nothing and only checks its writer. Derived values that have
            // content override it.
            if ( null == output )
                throw new ECObjectsException.ArgumentError ( "CantBeNullExceptionMessage", "output" );
            }

        //--------------------------------------------------------------------------------------
        // @returns true whether value conversion succeeded.
        // If the property is null, false is returned and longValue is set to it's default value (0)
        //--------------------------------------------------------------------------------------
        public virtual bool TryGetLongValue ( out long longValue )
            {
            longValue = 0;
            // A non-null value returns true even when LongValue falls back to 0 after logging an
            // unsupported conversion. TryGetDoubleValue and TryGetIntValue below behave the same
            // way.
            if ( IsNull )
                return false;

            longValue = LongValue;
            return true;
            }

        //--------------------------------------------------------------------------------------
        // @returns true whether value conversion succeeded.
        // If the property is null, false is returned and doubleValue is set to it's default value (0)
        //--------------------------------------------------------------------------------------
        public virtual bool TryGetDoubleValue ( out double doubleValue )
            {
            doubleValue = 0.0;
            if ( IsNull )
                return false;

            doubleValue = DoubleValue;
            return true;
            }

        //--------------------------------------------------------------------------------------
        // @returns true whether value conversion succeeded.
        // If the property is null, false is returned and intValue is set to it's default value (0)
        //--------------------------------------------------------------------------------------
        public virtual bool TryGetIntValue ( out int intValue )
            {
            intValue = 0;
            if ( IsNull )
                return false;

            intValue = IntValue;
            return true;
            }

        //--------------------------------------------------------------------------------------
        // @returns true whether value conversion succeeded.
        //--------------------------------------------------------------------------------------
        public virtual bool TryGetStringValue ( out string stringValue )
            {
            if ( IsNull )
                {
                stringValue = null;
                return false;
                }

            // At this level the text form is the XML serialization of this value, produced by
            // ECInstanceXmlStringWriter.
            ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter();
            stringValue = writer.SerializePropertyValue(this);
            return true;
            }

        //--------------------------------------------------------------------------------------
        // @returns true whether value conversion succeeded.
        // If the property is null, false is returned and nativeValue is set to null.
        //--------------------------------------------------------------------------------------
        public virtual bool TryGetNativeValue ( out object nativeValue )
            {
            nativeValue = null;
            // Null values report false with a null result, and otherwise the derived class's
            // NativeValue is returned.
            if ( IsNull )
                return false;
            nativeValue = NativeValue;
            return true;
            }

        #endregion


        #region IECTypedValue members

        //--------------------------------------------------------------------------------------
        // Gets - If this value is compatible with CanConvertToInt() this will return the 
        // value as an int. For some types of values, the value is converted. If an 
        // error occurs while converting then 0 will be returned. Sets - sets this value to be 
        // the int given. 
        //--------------------------------------------------------------------------------------
        public virtual int IntValue
            {
            get
                {
                // Int conversion is unsupported by default: the getter logs an error and returns 0
                // instead of throwing, while the setter throws CantConvert.
                ECObjects.Logger.error( "Cannot convert from " + Property.Type.Name + " to Int.");
                return 0;
                }

            set
                {
                throw new ECObjectsException.CantConvert ( "Int", Property.Type.Name );
                }
            }

        //--------------------------------------------------------------------------------------
        // @see IECValue.LongValue
        //--------------------------------------------------------------------------------------
        public virtual long LongValue
            {
            get
                {
                ECObjects.Logger.error("Cannot convert from " + Property.Type.Name + " to Long.");
                return 0;
                }

            set
                {
                // Unlike IntValue and DoubleValue, the Long setter only logs and does not throw,
                // so an assignment has no effect beyond the log entry.
                ECObjects.Logger.error("Cannot convert from Long to " + Property.Type.Name );
                }
            }

        //--------------------------------------------------------------------------------------
        // Gets - If this value is compatible with CanConvertToDouble() this will return the value as 
        // a double. For some types of values, the value is converted. If an error occurs
        // while converting then 0.0 will be returned. Sets - sets this value to be the double 
        // given. 
        //--------------------------------------------------------------------------------------
        public virtual double DoubleValue
            {
            get
                {
                ECObjects.Logger.error("Cannot convert from " + Property.Type.Name + " to Double." );
                return 0.0;
                }

            set
                {
                throw new ECObjectsException.CantConvert("Double", Property.Type.Name );
                }
            }

        //--------------------------------------------------------------------------------------
        // Gets - If this value is compatible with CanConvertToString() this will return the 
        // value as a string. For some types of values, the value is converted. If an error occurs 
        // while converting then null will be returned. Sets - sets this value to be the string given. 
        //--------------------------------------------------------------------------------------
        public virtual string StringValue
            {
            get
                {
                string ret;
                // Reading goes through TryGetStringValue, so overriding that method also changes
                // this getter. Null comes back when the value is null or the conversion fails.
                if (TryGetStringValue(out ret))
                    {
                    return ret;
                    }

                ECObjects.Logger.error("Cannot convert from " + Property.Type.Name + " to String");

                return null;
                }

            set
                {
                // Setting a string is unsupported at this level, so the setter both logs and
                // throws CantConvert.
                ECObjects.Logger.error("Cannot convert from String to " + Property.Type.Name);
                throw new ECObjectsException.CantConvert ( "String", Property.Type.Name );
                }
            }

        //--------------------------------------------------------------------------------------
        // Gets - If this value is compatible with CanConvertToGeometry() this will return the value as a IGeometry 
        // object. Sets - set this value to the IGeometry object given.  
        //--------------------------------------------------------------------------------------
        public virtual IGeometry GeometryValue
            {
            get
                {
                ECObjects.Logger.error("Cannot convert from" + Property.Type.Name + " to " + typeof(IGeometry).Name );
                return null;
                }

            set
                {
                // The error names the runtime type of the assigned object and passes through
                // ThrowingPolicy.Apply before it is thrown.
                throw Bentley.Exceptions.ThrowingPolicy.Apply ( new ECObjectsException.CantConvert(value.GetType().Name, Property.Type.Name ) );
                }
            }

        //--------------------------------------------------------------------------------------
        // @returns true whether value conversion succeeded.
        // If the property is null, false is returned and geometryValue is set to null.
        //--------------------------------------------------------------------------------------
        public virtual bool TryGetGeometryValue ( out IGeometry geometryValue)
            {
            // This base method holds no geometry, so it returns false with null whatever IsNull
            // reports.
            geometryValue = null;
            return false;
            }

        #endregion

        public string NativeAccessString
            {
            get
                {
                string accessString = BuildAccessString (this, Container as IECPropertyValue, Property, false);
                // Whole-array values (an array layout with a negative index) get a trailing "[]",
                // so an array property named Items reads "Items[]". Elements already end in "[]"
                // because BuildAccessString omits their indices here.
                if ( ValueKind.Array == m_propertyLayout.m_typeDescriptor.GetTypeKind() && 0 > ArrayIndex )
                    accessString += "[]";
                return accessString;
                }
            }


        // native static methods to support public instance implementations.
        #region static internal methods

        internal static string BuildAccessString ( IECPropertyValue propertyValue, IECPropertyValue parentContainer, IECProperty propertyToUseForName, bool includeArrayIndices )
            {
            string propertyName;
            
            int index = propertyValue.ArrayIndex; 
            propertyName = propertyToUseForName.Name;

            // Any index other than -1 is treated as an array element, which needs a parent
            // container to name it. Without one, ThrowingPolicy.Apply throws
            // PropertyContainerMissing.
            if ( -1 != index )
                {
                if ( null == parentContainer )
                    throw Bentley.Exceptions.ThrowingPolicy.Apply ( new ECObjectsException.PropertyContainerMissing( propertyName ) );

                if ( includeArrayIndices )
                    {
                    // An element inside a struct gets the member name inserted, so a container "S"
                    // gives "S.Items[2]". For other containers the container already names the
                    // array, giving "Items[2]".
                    if ( parentContainer.IsStruct )
                        return string.Format(CultureInfo.InvariantCulture, "{0}.{1}[{2}]", parentContainer.AccessString, propertyName, index );

                    return string.Format ( CultureInfo.InvariantCulture, "{0}[{1}]", parentContainer.AccessString, index );
                    }

                // Without indices the same shapes end in "[]", as in "S.Items[]" or "Items[]".
                if ( parentContainer.IsStruct )
                    return string.Format (CultureInfo.InvariantCulture, "{0}.{1}[]", parentContainer.AccessString, propertyName );

                return string.Format ( CultureInfo.InvariantCulture, "{0}[]", parentContainer.AccessString );
                }

            // A non-element value under a container is named as a member, for example
            // "Address.Street". A top-level value is just its own name.
            if ( null != parentContainer )
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", parentContainer.AccessString, propertyName);

            return (propertyToUseForName.Name);
            }

        internal static ECDValue CreatePropertyValue ( ECDInstance instance, PropertyLayout propertyLayout, int index, ECDValue parentPropertyValue, IECClass structArrayMemberType )
            {
            string accessString = propertyLayout.m_accessString;
            // The layout's access string is resolved against the instance's class definition, and
            // a layout with no matching property throws ArgumentError.
            IECProperty ecProperty = ECClassHelper.FindECProperty ( instance.ClassDefinition, accessString );

            if ( null == ecProperty )
                throw new ECObjectsException.ArgumentError ( "CantBeNullExceptionMessage", "ecProperty for " + accessString );

            IECType type = ecProperty.Type;

            ECDValue instanceValue = null;

            object obj = null;

            // Bit 128 of the type flags sends the layout down the array path. If the type there is
            // not an IECArrayType, the method returns null instead of throwing.
            if ( 128 == ((int)propertyLayout.m_typeFlags & 128) )
                {
                IECArrayType ecArrayType = type as IECArrayType;
                if ( null == ecArrayType )
                    {
                    // this shouldn't happen, but this is not the place to fail.
                    return (null);
                    }

                // A negative index asks for the whole array. Its value class depends on whether
                // the element type is an IECClass (struct array) or a primitive.
                if ( 0 > index )
                    {
                    if ( null != (ecArrayType.ElementType as IECClass) )
                        return (new ECDStructArrayValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue ));

                    return (new ECDArrayValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue ));
                    }

                // From here the element type drives the choice, so primitive array elements fall
                // through to the same type chain as plain properties.
                type = ecArrayType.ElementType;

                if ( ECTypeHelper.IsStruct (type) )
                    {
                    // The member class is chosen in this order: the explicit
                    // structArrayMemberType, then the class of the struct instance already stored
                    // at that index, then the declared element class.
                    IECClass memberType = structArrayMemberType as IECClass;
                    if ( null == memberType )
                        {
                        if ( ECOStatus.Success == instance.GetStructArrayValueFromMemory( out obj, propertyLayout, (uint)index) && null != obj )
                            memberType = (obj as ECDInstance).ClassDefinition;

                        if ( null == memberType )
                            memberType = type as IECClass;
                        }

                    return (new ECDStructArrayEntryValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue, memberType ));
                    }
                }

            // Types are compared by identity with the ECObjects type objects. A type that matches
            // no branch leaves null as the result.
            if ( ECObjects.IntegerType == type )
                instanceValue = new ECDIntegerValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECObjects.StringType == type )
                {
                // Bit 4 of the type flags, the same bit FindPropertyValue treats as calculated,
                // turns a string property into an ECDCalculatedStringValue.
                if ( 4 == ( (int)propertyLayout.m_typeFlags & 4 ) )
                    instanceValue = new ECDCalculatedStringValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
                else
                    instanceValue = new ECDStringValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
                }

            else if ( ECObjects.DoubleType == type )
                instanceValue = new ECDDoubleValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECObjects.PointType == type )
                instanceValue = new ECDDPoint3dValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECObjects.Point2dType == type )
                instanceValue = new ECDDPoint2dValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECObjects.LongType == type )
                instanceValue = new ECDLongValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECObjects.BooleanType == type )
                instanceValue = new ECDBooleanValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECObjects.DateTimeType == type )
                instanceValue = new ECDDateTimeValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECObjects.BinaryType == type )
                instanceValue = new ECDBinaryValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( type is ECGeometryType )
                instanceValue = new ECDGeometryValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            else if ( ECTypeHelper.IsStruct (type) )
                instanceValue = new ECDStructValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

            return instanceValue;
            }


        internal static IECPropertyValue FindPropertyValue ( ECDInstance memoryInstance, ECDValue parentProperty, string managedAccessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound )
            {
            // A null or empty access string throws ArgumentError, while malformed brackets only
            // log and return null.
            if ( string.IsNullOrEmpty(managedAccessString) )
                throw new ECObjectsException.ArgumentError ( "CantBeNullExceptionMessage", "accessString" );

            string accessString;
            accessString = managedAccessString;

            int firstIndex = managedAccessString.IndexOf ('[');
            int secondIndex;
            string subProperty = null;

            int structArrayIndex = -1;

            // Only the first bracket pair is parsed. For "Items[3].Name", firstIndex 5 gives the
            // base "Items", secondIndex 7 is the first ']', the text after "]." is the
            // sub-property "Name", and "3" is the index.
            if ( firstIndex > -1 )
                {
                accessString = managedAccessString.Substring ( 0, firstIndex );
                secondIndex = managedAccessString.IndexOf (']');
                if ( secondIndex < firstIndex )
                    {
                    ECObjects.Logger.error("Illegal managedAccessString: \"" + managedAccessString + "\": ']' missing or came before '['" );
                    return (null);
                    }

                // The +2 skips the ']' and the one separator after it, so a sub-property exists
                // only when characters follow them. "Items[3]" has none.
                if ( secondIndex + 2 < managedAccessString.Length )
                    subProperty = managedAccessString.Substring ( secondIndex + 2 );

                // NumberStyles.None accepts digits only, so "-1", " 3" or "+3" fail and the method
                // returns null.
                if ( !Int32.TryParse ( managedAccessString.Substring ( firstIndex + 1, secondIndex - firstIndex - 1 ), NumberStyles.None, CultureInfo.InvariantCulture, out structArrayIndex) )
                    {
                    ECObjects.Logger.error("Unable to parse array index in access string \"" + managedAccessString + "\"" );
                    return (null);
                    }
                }

            if ( null != parentProperty )
                {
                ECDStructValue parentStructValue = parentProperty as ECDStructValue;

                // Inside a struct the name is made absolute by prefixing the struct's layout
                // access string, so "Street" under "Address" becomes "Address.Street". Other kinds
                // of parent leave the name as it is.
                if ( null != parentStructValue )
                    accessString = String.Format ( CultureInfo.InvariantCulture, "{0}.{1}", parentStructValue.m_propertyLayout.m_accessString, accessString );
                }

            if ( firstIndex > -1 )
                accessString += "[]";

            ClassLayout classLayout = memoryInstance.GetClassLayout();
            PropertyLayout oPropertyLayout = null;

            // If the exact name fails, the "[]" form is tried next, so "Items" with no index still
            // finds the array layout and the whole array is returned.
            if ( ECOStatus.Success != classLayout.GetPropertyLayout ( ref oPropertyLayout, accessString ) && ECOStatus.Success != classLayout.GetPropertyLayout ( ref oPropertyLayout, accessString + "[]" ) )
                {
                if ( ECObjects.Logger.isSeverityEnabled (Bentley.Logging.SEVERITY.LOG_TRACE) )
                    ECObjects.Logger.trace("Unable to locate property in class layout \"" + accessString + "\"" );
                return (null);
                }

            uint propertyIndex = oPropertyLayout.m_propertyIndex;

            // For an unloaded property, null is returned unless it is calculated or the create
            // flag for its kind (primitive, struct or array) is set. When creation is allowed, the
            // loaded flag is set before the value is built.
            if ( !memoryInstance.IsPerPropertyBitSet ( PropertyFlagIndex.IsLoaded, propertyIndex ) )
                {
                // if the isCalculated bit is not set, and none of the "create" parameters are set
                // we want to return null, because this property is not currently sent.
                if (  4 != ((int)oPropertyLayout.m_typeFlags & 4) &&
                      !(
                        (createPropertyIfNotFound && oPropertyLayout.m_typeDescriptor.IsPrimitive()) ||
                        (createStructIfNotFound && oPropertyLayout.m_typeDescriptor.IsStruct()) ||
                        (createArrayIfNotFound && oPropertyLayout.m_typeDescriptor.IsArray())
                      )
                   )
                    {
                    return (null);
                    }
                
                memoryInstance.SetIsLoadedFlag ( oPropertyLayout );
                }

            // The whole property is built first with index -1, and it is the result when no index
            // was given.
            ECDValue instanceValue = CreatePropertyValue ( memoryInstance, oPropertyLayout, -1, parentProperty, null );

            if ( -1 == structArrayIndex )
                return (instanceValue);

            ECDStructArrayValue iArray = instanceValue as ECDStructArrayValue;

            if ( null != iArray )
                {
                // The struct array entry is fetched, or created when createPropertyIfNotFound is
                // set. Any remaining sub-property is then resolved inside that entry with the same
                // create flags.
                ECDStructArrayEntryValue structArrayEntryValue = memoryInstance.GetStructArrayEntry ( iArray, structArrayIndex, createPropertyIfNotFound, null );

                if ( string.IsNullOrEmpty(subProperty) )
                    return (structArrayEntryValue);

                return (structArrayEntryValue.FindPropertyValue ( subProperty, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound ));
                }

            ECDArrayValue instancePrimitiveArrayValue = instanceValue as ECDArrayValue;

            // An index on a property that is not an array logs an error and returns null.
            if ( null == instancePrimitiveArrayValue )
                {
                ECObjects.Logger.error( "Error processing a property that was expected to be an arrary with access string \"" + managedAccessString + "\"" );
                return null;
                }

            // Primitive elements come from the instance and are created only when
            // createPropertyIfNotFound is set.
            return (memoryInstance.GetPrimitiveArrayEntry ( instancePrimitiveArrayValue, structArrayIndex, createPropertyIfNotFound ));
            }

        internal static void DumpProperties ( TextWriter output, string linePrefix, IECValueContainer container )
            {
            // Each primitive prints one line with its access string, type and text, using "NULL"
            // for null values. Complex values print a "Complex" line and then dump their own
            // contents, indented by four more spaces.
            foreach ( IECPropertyValue propertyValue in container )
                {
                if ( propertyValue.IsPrimitive )
                    {
                    string primitiveString;

                    if ( propertyValue.IsNull )
                        primitiveString = "NULL";
                    else
                        primitiveString = propertyValue.StringValue;

                    output.WriteLine ( "{0}[\"{1}\"], Type = {2}, Value = {3}", linePrefix, propertyValue.AccessString, propertyValue.Property.Type.Name, primitiveString );
                    }
                else
                    {
                    output.WriteLine ( "{0}[\"{1}\"], Type = {2}, Complex", linePrefix, propertyValue.AccessString, propertyValue.Property.Type.Name );

                    if ( null != propertyValue )
                        propertyValue.Dump ( output, linePrefix + "    " );
                    }
                }
            }

        #endregion
        }
    }
