/*
 * Wraps single property values of an ECDInstance as IECPropertyValue objects, each identified by a
 * PropertyLayout, an array index (-1 when it is not an array entry) and an optional parent value
 * for values nested inside arrays or structs. FindPropertyValue parses a textual access string,
 * finds the layout in the instance's class layout, applies the loaded-flag rules and hands off to
 * CreatePropertyValue, which picks the concrete subclass from the layout flags and the property's
 * type. Reads and writes go through the IECDValueContainer taken from the instance at
 * construction. The base class supplies defaults that log or throw for conversions a type does not
 * support. ECDPrimitiveValue adds read-only and range checks, and ECDIntegerValue stores Int32
 * values, validating before each write and notifying the owning instance after a successful one.
 */
#pragma warning disable 1591   // disable warnings on XML comments not being present
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Private;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.GeometryNET;
using Bentley.GeometryNET.Common;
using System.Diagnostics.CodeAnalysis;
using Bentley.Logging;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;
using System.Globalization;

namespace Bentley.ECObjects.Instance
    {
/// <summary>
/// Base for every value wrapper here. Two wrappers describe the same slot when they share instance,
/// layout, array index and parent, which is what Equals and GetHashCode compare. Subclasses
/// override only the conversions their type supports; the rest fall back to the logging or throwing
/// defaults below.
/// </summary>
public abstract class ECDValue : IECPropertyValue, IECGeometryPropertyValueProvider
    {
    /// <summary>
    /// Storage that every read, write and null test of this value goes through; it is captured from
    /// the instance in the constructor.
    /// </summary>
    protected IECDValueContainer
    ECDValueContainer
        {
        get
            {
            return m_container;
            }
        }

    /// <summary>
    /// Builds the path used to address this value. Array entry: the parent array's access string,
    /// plus "[index]" when includeArrayIndices is set, so index 3 under "Points" gives "Points[3]"
    /// or "Points". Otherwise it starts from the layout's own access string and walks up the parent
    /// chain, skipping every ancestor whose ArrayIndex is -1. If an array-entry ancestor is found,
    /// that ancestor's AccessString is put in front, so layout "Name" under entry "Items[2]" gives
    /// "Items[2].Name". With no such ancestor the layout string is returned unchanged.
    /// </summary>
    [SuppressMessage ("Microsoft.Naming", "CA1726:UsePreferredTerms")]
    protected String BuildAccessString
    (
    [MarshalAs (UnmanagedType.U1)]
    Boolean includeArrayIndices

    )
        {
        // An array entry takes its name from the parent array value, so m_parentPropertyValue must
        // be set whenever ArrayIndex is not -1.
        if (-1 != ArrayIndex)
            {
            String result = this.m_parentPropertyValue.AccessString;

            if (includeArrayIndices)
                result = String.Format (CultureInfo.InvariantCulture, "{0}[{1}]", result, ArrayIndex);

            return result;
            }

        String parentAccessString = m_propertyLayout.m_accessString;
        ECDValue parentPropertyValue = this.m_parentPropertyValue;

        if (null != parentPropertyValue)
            {
            // Plain struct members in between already carry their full path in the layout's access
            // string, so only the nearest array-entry ancestor has to be prefixed.
            while (-1 == parentPropertyValue.ArrayIndex)
                {
                parentPropertyValue = parentPropertyValue.m_parentPropertyValue;

                if (null == parentPropertyValue)
                    break;
                }

            if (null != parentPropertyValue)
                parentAccessString = String.Format (CultureInfo.InvariantCulture, "{0}.{1}", parentPropertyValue.AccessString, parentAccessString);
            }

        return parentAccessString;
        }



    /// <summary>
    /// Captures the container from the source right away so that later reads do not have to go back
    /// through the instance. arrayIndex is -1 for values that are not array entries.
    /// </summary>
    internal ECDValue
    (
    ECDInstance source,
    IECProperty ecProperty,
    PropertyLayout propertyLayout,
    Int32 arrayIndex,
    ECDValue parentPropertyValue
    )
        {
        this.m_instance = source;
        this.m_container = source.ECDValueContainer;
        this.m_propertyLayout = propertyLayout;
        this.m_arrayIndex = arrayIndex;
        this.m_parentPropertyValue = parentPropertyValue;
        this.m_property = ecProperty;
        }

    public PropertyLayout Layout
        {
        get
            {
            return m_propertyLayout;
            }
        }

    /// <summary>
    /// Layout and instance are compared by reference and the parent by Object.Equals, which
    /// recurses up the parent chain. Two wrappers made separately for the same slot are therefore
    /// equal even though they are different objects.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public override bool Equals (Object obj)
        {
        ECDValue other = obj as ECDValue;
        if (other == null) return false;
        if ((object) m_propertyLayout != (object) other.m_propertyLayout) return false;
        if (m_arrayIndex != other.m_arrayIndex) return false;
        if (!Object.Equals (m_parentPropertyValue, other.m_parentPropertyValue)) return false;

        if (! ((object) m_instance == (object) other.m_instance))
            return false;
        return true;
        }

    /// <summary>
    /// XORs together the hashes of the same fields that Equals compares, so equal wrappers get
    /// equal hashes. For example, a value with no parent and a null layout hashes to the instance
    /// hash XOR the array index.
    /// </summary>
    public override Int32 GetHashCode()
        {
        Int32 t = m_instance.GetHashCode();
        if (null != m_parentPropertyValue)
            t = t ^ m_parentPropertyValue.GetHashCode ();

        if (this.m_propertyLayout != null)
            t = t ^ this.m_propertyLayout.GetHashCode ();

        int h = t ^ m_arrayIndex;
        return h;
        }

    public virtual bool IsNull
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return (m_container).IsNullProperty (this);
            }
        }

    /// <summary>
    /// Nothing is done when the value is already null and the instance reports it as loaded. In
    /// every other case the container clears the slot and the owning instance is told that the
    /// value changed, even if the value was already null but not yet loaded.
    /// </summary>
    public virtual void SetToNull()
        {
        if (IsNull && m_instance.IsPropertyLoaded (this))
            return;

        m_container.SetPropertyToNull (this);
        this.Instance.OnECPropertyValueChanged (this);
        }

    /// <summary>
    /// Recurses up to the top of the parent chain, so a value nested in a struct array entry
    /// reports the outermost instance rather than the entry's own m_instance.
    /// </summary>
    public virtual IECInstance Instance
        {
        get
            {
            ECDValue parentProvider = this.m_parentPropertyValue;
            if (null != parentProvider)
                return parentProvider.Instance;
            else
                return this.m_instance;
            }
        }

    public ECDValue ParentPropertyValue
        {
        get
            {
            return this.m_parentPropertyValue;
            }
        }

    public ECDInstance BaseECDInstance
        {
        get
            {
            return m_instance;
            }
        }

    public virtual IECProperty Property
        {
        get
            {
            return m_property;
            }
        }

    /// <summary>
    /// Picks the container in this order. First, an array parent is the container. Next, when the
    /// layout names a nonzero parent struct index, a struct value for that parent layout is
    /// rebuilt. That rebuilt value takes the current parent when the parent is a struct array
    /// entry, otherwise the parent's own parent. If neither case applies, the parent value or else
    /// the base instance is returned.
    /// </summary>
    public virtual IECValueContainer Container
        {
        get
            {
            ECDValue parentProvider = this.m_parentPropertyValue;
            if (null != parentProvider)
                if (parentProvider.IsArray)
                    {
                    return this.m_parentPropertyValue as IECValueContainer;
                    }

            uint parentIndex = m_propertyLayout.m_parentStructIndex;
            if (0 != parentIndex)
                {
                PropertyLayout parentLayout = null;
                // Index 0 means the property has no enclosing struct. If the lookup or the cast to
                // IECValueContainer fails, the code falls through to the parent or instance
                // fallback.
                if (ECOStatus.Success == this.m_instance.GetClassLayout().GetPropertyLayoutByIndex (ref parentLayout, parentIndex))
                    {
                    parentProvider = this.m_parentPropertyValue;
                    IECValueContainer result;

                    if (null != parentProvider as ECDStructArrayEntryValue)
                        result = CreatePropertyValue (m_instance, parentLayout, -1, parentProvider, null) as IECValueContainer;
                    else
                    if (null != parentProvider)
                        result = CreatePropertyValue (m_instance, parentLayout, -1, parentProvider.m_parentPropertyValue, null) as IECValueContainer;
                    else
                        result = CreatePropertyValue (m_instance, parentLayout, -1, null, null) as IECValueContainer;

                    if (null != result)
                        return result;
                    }
                }

            parentProvider = this.m_parentPropertyValue;
            if (null != parentProvider)
                return parentProvider as IECValueContainer;
            else
                return this.m_instance;
            }
        }

    public virtual IECValueContainer ContainedValues
        {
        get
            {
            return null;
            }
        }

    /// <summary>
    /// XML text defaults to the plain string form; subclasses may override either side
    /// independently.
    /// </summary>
    public virtual String XmlStringValue
        {
        get
            {
            return this.StringValue;
            }
        set
            {
            this.StringValue = value;
            }
        }

    public virtual String AccessString
        {
        get
            {
            return this.BuildAccessString (true);
            }
        }

    public virtual Boolean IsPrimitive
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return false;
            }
        }
    public virtual Boolean IsStruct
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return false;
            }
        }
    public virtual Boolean IsArray
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return false;
            }
        }
    public virtual Boolean IsAlwaysNull
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return false;
            }
        }

    /// <summary>
    /// Read-only when the property definition, the owning instance or the container says so; any
    /// one of the three is enough.
    /// </summary>
    public virtual Boolean IsReadOnly
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return Property.IsReadOnly || Instance.IsReadOnly || m_container.IsPropertyReadOnly (this);
            }
        }
    public virtual Int32 ArrayIndex
        {
        get
            {
            return m_arrayIndex;
            }
        }

    /// <summary>
    /// The base accepts every value; ECDPrimitiveValue adds validator and range checks.
    /// </summary>
    public virtual void Validate
    (
    Object value
    )
        {
        }

    /// <summary>
    /// Does not change the index; when debug logging is on, it only logs the caller's stack trace.
    /// </summary>
    public virtual void SetArrayIndex
    (
    Int32 arrayIndex
    )
        {
        if (ECObjects.Logger.isSeverityEnabled (SEVERITY.debug))
            {
            StackTrace stackTrace = new StackTrace ();
            ECObjects.Logger.debug (String.Format (CultureInfo.InvariantCulture,
                                    "ECDValue.SetArrayIndex() was incorrectly called from the following.\n{0}", stackTrace.ToString()));
            }
        }

    /// <summary>
    /// The base provides no copy and returns null for any container.
    /// </summary>
    public virtual IECPropertyValue Clone
    (
    IECValueContainer container
    )
        {
        return null;
        }

    public virtual void Dump (TextWriter output, String linePrefix)
    {
    if (null == output)               throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");

    // The impl of ECDValue (abstract base class) does nothing.
    }

    /// <summary>
    /// The TryGet methods share one pattern: a null value gives false and a default (0, 0.0 or
    /// null), otherwise the matching property is read. For the base class that property logs an
    /// error and returns 0, yet the method still returns true.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public virtual Boolean TryGetLongValue (out Int64 longValue)
    {
    if (IsNull)
        {
        longValue = 0;
        return false;
        }

    longValue = this.LongValue;
    return true;
    }

    [return: MarshalAs (UnmanagedType.U1)]
    public virtual Boolean TryGetDoubleValue (out Double doubleValue)
    {
    if (IsNull)
        {
        doubleValue = 0.0;
        return false;
        }

    doubleValue = this.DoubleValue;
    return true;
    }

    [return: MarshalAs (UnmanagedType.U1)]
    public virtual Boolean TryGetIntValue (out Int32 intValue)
    {
    if (IsNull)
        {
        intValue = 0;
        return false;
        }

    intValue = this.IntValue;
    return true;
    }

    [return: MarshalAs (UnmanagedType.U1)]
    public virtual Boolean TryGetStringValue (out String stringValue)
    {
    if (IsNull)
        {
        stringValue = null;
        return false;
        }

    // The base string form is the value's XML serialization, not a type-specific format.
    ECInstanceXmlStringWriter instanceXMLWriter = new ECInstanceXmlStringWriter();
    stringValue = instanceXMLWriter.SerializePropertyValue (this);
    return true;
    }

    [return: MarshalAs (UnmanagedType.U1)]
    public virtual Boolean TryGetNativeValue (out System.Object nativeValue)
    {
    if (IsNull)
        {
        nativeValue = null;
        return false;
        }

    nativeValue = this.NativeValue;
    return true;
    }

    // throws ECObjectsException.ValueError (etc)
    public virtual Int32 IntValue
    {
        get
        {
        ECObjects.Logger.error("Cannot convert from " + Property.Type.Name + " to Int.");
        return 0;
        }
        set
        {
#pragma warning disable 1634    // silence warnings about catching things like ECObjectsException.CantConvert
        throw new ECObjectsException.CantConvert ("Int", Property.Type.Name);
#pragma warning restore 1634
        }
    }        

    // throws ECObjectsException.ValueError (etc)
    public virtual Int64 LongValue
    {
        get
        {
        ECObjects.Logger.error ("Cannot convert from " + Property.Type.Name + " to Long.");
        return 0;
        }
        set
        {
#pragma warning disable 1634    // silence warnings about catching things like ECObjectsException.CantConvert
        ECObjects.Logger.error ("Cannot convert from Long to " + Property.Type.Name);
#pragma warning restore 1634
        }
    }        
    // throws ECObjectsException.ValueError (etc)
    public virtual Double DoubleValue
        {
        get
            {
            ECObjects.Logger.error ("Cannot convert from " + Property.Type.Name + " to Double.");
            return 0;
            }
        set
            {
#pragma warning disable 1634    // silence warnings about catching things like ECObjectsException.CantConvert
            throw new ECObjectsException.CantConvert ("Double", Property.Type.Name);
#pragma warning restore 1634
            }
        }        

    /// <summary>
    /// Returns whatever TryGetStringValue gives. In the base, that fails only when the value is
    /// null, so a null value yields null and an error log entry.
    /// </summary>
    public virtual String StringValue
        {
        get
            {
            String vString;
            if (this.TryGetStringValue (out vString))
                return vString;

            ECObjects.Logger.error ("Cannot convert from " + Property.Type.Name + " to String");
            return null;
            }
        set
            {
            ECObjects.Logger.error ("Cannot convert from String to " + Property.Type.Name);
#pragma warning disable 1634    // silence warnings about catching things like ECObjectsException.CantConvert
            throw new ECObjectsException.CantConvert ("String", Property.Type.Name);
#pragma warning restore 1634
            }
        }        

    /// <summary>
    /// The getter logs and returns null. The setter builds CantConvert from the runtime type of the
    /// assigned value and lets ThrowingPolicy decide what is thrown.
    /// </summary>
    public virtual IGeometry GeometryValue
        {
        get
            {
            ECObjects.Logger.error ("Cannot convert from" + Property.Type.Name + " to " + typeof (IGeometry).Name);
            return null;
            }

        set
            {
            // TFS#466179: All calls to ThrowingPolicy APIs should be wrapped or protected.
            throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (value.GetType ().Name, Property.Type.Name));
            }
        }

    /// <summary>
    /// Base values never hold geometry, so this reports failure without touching the container.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public virtual Boolean TryGetGeometryValue(out IGeometry geometryValue)
        {
        geometryValue = null;
        return false;
        }

    /// <summary>
    /// Path without array brackets for this value itself. Any array-entry ancestor prefix still
    /// comes from that ancestor's AccessString.
    /// </summary>
    public String
    NativeAccessString
        {
        get
            {
            return BuildAccessString (false);
            }
        }

    /// <summary>
    /// Factory that picks the wrapper class. The property is found by the layout's access string,
    /// and a missing property throws. When bit 0x80 of the layout type flags is set, the property
    /// must have an array type, or null is returned. With a negative index the whole array is
    /// wrapped, as a struct array when the element type is a class. With an index of 0 or more, the
    /// element type is used from then on. A struct element becomes a struct array entry, and any
    /// other element falls through to the primitive dispatch below with that index.
    /// </summary>
    public static ECDValue CreatePropertyValue ( ECDInstance instance, PropertyLayout propertyLayout, Int32 index, ECDValue parentPropertyValue, IECClass structArrayMemberType )
        {
        IECProperty ecProperty = instance.ClassDefinition.FindECProperty ( propertyLayout.m_accessString );

        if ( null == ecProperty )
            throw new ECObjectsException.ArgumentError ( "CantBeNullExceptionMessage", "ecProperty for " + propertyLayout.m_accessString );

        IECType  type        = ecProperty.Type;        // Type ( definition ) of the property, either an IECType or an IECArrayType
        ECDValue result      = null;
        Byte     typeFlags   = propertyLayout.m_typeFlags;

        if ( 0 != ( typeFlags & 0x80 ) )
            {
            IECArrayType arrayType = type as IECArrayType;

            if ( null == arrayType )
                return null;

            if ( 0 > index )
                {
                if ( null != arrayType.ElementType as IECClass )
                    return new ECDStructArrayValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

                return new ECDArrayValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
                }

            type = arrayType.ElementType;

            if ( type.IsStruct() )
                {
                // The entry's class is taken from the stored entry when one exists, which may
                // differ from the declared element class; otherwise the declared element class is
                // used.
                if ( null == structArrayMemberType )
                    {
                    ECDInstance arrayEntry = instance.ECDValueContainer.GetStructArrayValue ( parentPropertyValue as ECDStructArrayValue, index );

                    if ( null != arrayEntry )
                        structArrayMemberType = arrayEntry.ClassDefinition;

                    if ( null == structArrayMemberType )
                        structArrayMemberType = type as IECClass;
                    }

                return new ECDStructArrayEntryValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue, structArrayMemberType);
                }
            }

        // Modifier bit 0x04 selects the calculated variant of each primitive wrapper;
        // FindPropertyValue and CheckReadOnly test the same bit.
        Boolean isCalculated        = (propertyLayout.m_modifierFlags & 0x04) != 0;
        IECPrimitiveType primitiveType = type as IECPrimitiveType;

        // Integer
        if (  type == ECObjects.IntegerType || (null != primitiveType && typeof (Int32) == primitiveType.NativeCLRType))
            result = isCalculated ?
            (ECDValue)new ECDCalculatedIntegerValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDIntegerValue           ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // String
        if ( type == ECObjects.StringType || (null != primitiveType && typeof (String) == primitiveType.NativeCLRType) )
            result = isCalculated ?
            (ECDValue)new ECDCalculatedStringValue  ( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDStringValue            ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // Double
        if ( type == ECObjects.DoubleType || (null != primitiveType && typeof (Double) == primitiveType.NativeCLRType) )
            result = isCalculated ?
            (ECDValue)new ECDCalculatedDoubleValue  ( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDDoubleValue            ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // Point
        if ( type == ECObjects.PointType || (null != primitiveType && typeof (Bentley.ECObjects.Private.DPoint3d) == primitiveType.NativeCLRType) )
            result = isCalculated ?
            (ECDValue)new ECDCalculatedPoint3dValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDDPoint3dValue          ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // 2dPoint
        if ( type == ECObjects.Point2dType || (null != primitiveType && typeof (Bentley.ECObjects.Private.DPoint2d) == primitiveType.NativeCLRType) )
            result = isCalculated ?
            (ECDValue)new ECDCalculatedPoint2dValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDDPoint2dValue          ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // Long
        if ( type == ECObjects.LongType || (null != primitiveType && typeof (Int64) == primitiveType.NativeCLRType) )
            result = isCalculated ?
            (ECDValue)new ECDCalculatedLongValue    ( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDLongValue              ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // Boolean
        if ( type == ECObjects.BooleanType || (null != primitiveType && typeof (Boolean) == primitiveType.NativeCLRType) )
            result = isCalculated ?
            (ECDValue)new ECDCalculatedBooleanValue ( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDBooleanValue           ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // DateTime
        if ( type == ECObjects.DateTimeType || (null != primitiveType && typeof (System.DateTime) == primitiveType.NativeCLRType) )
            result = isCalculated ?
            (ECDValue)new ECDCalculatedDateTimeValue( instance, ecProperty, propertyLayout, index, parentPropertyValue ) :
            (ECDValue)new ECDDateTimeValue          ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // Binary
        if ( type == ECObjects.BinaryType )
            result      =   (ECDValue)new ECDBinaryValue           ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // Geometry
        if ( type is ECGeometryType )
            result      =   (ECDValue)new ECDGeometryValue         ( instance, ecProperty, propertyLayout, index, parentPropertyValue );
        else
        // Nested struct
        if (type.IsStruct())
            result      =   (ECDValue)new ECDStructValue           ( instance, ecProperty, propertyLayout, index, parentPropertyValue );

        return result;
        }

    /// <summary>
    /// Resolves an access string to a value. "Items[2].Name" is split into base "Items", index 2
    /// and member path "Name". The base is prefixed with the parent struct's access string when
    /// parentProperty is a struct value, then looked up in the class layout. A property that is not
    /// loaded and not calculated is returned only when the create flag for its kind (primitive,
    /// struct or array) is set, and in that case it is marked loaded first. Then the top-level
    /// value, a struct array entry (with the member path resolved inside it) or a primitive array
    /// entry is returned.
    /// </summary>
    internal static IECPropertyValue
    FindPropertyValue
    (
    ECDInstance     memoryInstance,
    ECDValue        parentProperty,
    String          managedAccessString,
    [MarshalAs (UnmanagedType.U1)]
    Boolean         createPropertyIfNotFound,
    [MarshalAs (UnmanagedType.U1)]
    Boolean         createStructIfNotFound,
    [MarshalAs (UnmanagedType.U1)]
    Boolean         createArrayIfNotFound
    )
        {
        PropertyLayout propertyLayout = null;

        if (String.IsNullOrEmpty (managedAccessString))
            throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");

        // common case - no array or struct array indices...
        Int32   arrayIndex  = -1;
        // Without brackets the whole string is the base access string, arrayIndex stays -1, and
        // the plain property value is returned.
        String  baseAccessString      = managedAccessString;
        String  structAccessString    = null;

        Int32 leftBracketIndex = managedAccessString.IndexOf ('[');

        if (-1 < leftBracketIndex)
            {
            baseAccessString         = managedAccessString.Substring (0, leftBracketIndex);

            // there are some array indices - check that there are not problems with the syntax...
            Int32 rightBracketIndex = managedAccessString.IndexOf (']');

            // IndexOf returns -1 for a missing ']', which is always below a found '[', so this one
            // test catches both a missing bracket and a reversed pair.
            if (rightBracketIndex < leftBracketIndex)
                {
                ECObjects.Logger.error ("Illegal managedAccessString: \"" + managedAccessString + "\": ']' missing or came before '['");
                return null;
                }

            // For "Items[2].Name", the ']' is at 7, so accessStringLength is 8; 9 < 13, so the
            // member path starts at 9 and is "Name". For "Points[3]" the test is 10 < 9, which
            // fails, so there is no member path. A lone trailing '.' is also dropped, because it
            // does not make the string long enough.
            Int32 accessStringLength = 1 + rightBracketIndex;
            if (accessStringLength + 1 < managedAccessString.Length)
                {
                // The remainder of the access string denotes a path to a member of the struct array -  this is only possible with struct arrays, of course.
                structAccessString = managedAccessString.Substring (accessStringLength + 1); // the +1 to skip over the '.'
                }

            // NumberStyles.None accepts digits only, so "-1", " 2" or "+2" fail to parse, and a
            // non-negative index is guaranteed once parsing succeeds.
            if (!Int32.TryParse (managedAccessString.Substring (leftBracketIndex + 1, rightBracketIndex - leftBracketIndex - 1),
                                NumberStyles.None, CultureInfo.InvariantCulture, out arrayIndex))
                {
                ECObjects.Logger.error ("Unable to parse array index in access string \"" + managedAccessString + "\"");
                return null;
                }
            }

        // Adjust the access string if the parameter property value is a class object...
        if (null != parentProperty)
            {
            ECDStructValue parentClass = parentProperty as ECDStructValue;

            if (null != parentClass)
                baseAccessString = String.Format (CultureInfo.InvariantCulture, "{0}.{1}", parentClass.m_propertyLayout.m_accessString, baseAccessString);
            }

        uint propertyIndex;
        ClassLayout classLayout = memoryInstance.GetClassLayout();
        if (ECOStatus.Success != classLayout.GetPropertyLayout (ref propertyLayout, baseAccessString))
            {
            if (ECObjects.Logger.isSeverityEnabled (SEVERITY.trace))
                ECObjects.Logger.trace ("Unable to locate property in class layout \"" + baseAccessString + "\"");

            return null;
            }

        propertyIndex = propertyLayout.m_propertyIndex;

        // Null is returned only when the value is not calculated, the create flag for its kind is
        // not set, and the IsLoaded bit is clear. Calculated values and already loaded values
        // always go on.
        if ((0 == (propertyLayout.m_modifierFlags & 0x04))
            && !(propertyLayout.m_typeDescriptor.GetTypeKind() == ValueKind.Primitive    && createPropertyIfNotFound
                 || propertyLayout.m_typeDescriptor.GetTypeKind() == ValueKind.Struct     && createStructIfNotFound
                 || propertyLayout.m_typeDescriptor.GetTypeKind() == ValueKind.Array      && createArrayIfNotFound
                )
            && !memoryInstance.IsPerPropertyBitSet (PropertyFlagIndex.IsLoaded, propertyIndex))
            return null;

        // Setting the loaded flag before creating the wrapper means that later lookups without
        // create flags still find this property.
        if (!memoryInstance.IsPerPropertyBitSet (PropertyFlagIndex.IsLoaded, propertyIndex))
            memoryInstance.SetIsLoadedFlag (propertyLayout);

        // The wrapper is always created for the whole property (index -1); indexed access is
        // resolved from that array wrapper below.
        ECDValue valueProvider = CreatePropertyValue (memoryInstance, propertyLayout, -1, parentProperty, null);

        if (0 > arrayIndex)
            // No array index, so simple use case for a "normal" class member
            return valueProvider;

        ECDStructArrayValue structArray = valueProvider as ECDStructArrayValue;

        if (null != structArray)
            {
            // createPropertyIfNotFound is passed on, so the container may create the entry. The
            // nested member lookup runs only when an entry came back.
            ECDStructArrayEntryValue structArrayEntry = memoryInstance.ECDValueContainer.GetStructArrayEntry (structArray, arrayIndex, createPropertyIfNotFound, null);

            // Check if this access string is for a member variable of a struct array.  If so, navigate to that part.
            if (!String.IsNullOrEmpty (structAccessString) && null != structArrayEntry)
                return structArrayEntry.FindPropertyValue (structAccessString, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);

            return structArrayEntry;
            }

        ECDArrayValue arrayValue = valueProvider as ECDArrayValue;

        if (null == arrayValue)
            {
            ECObjects.Logger.error ("Error processing a property that was expected to be an arrary with access string \"" + managedAccessString + "\"");
            return null;
            }

        // Primitive array based on non-calculated, native ECInstanceRuntime implementation
        return memoryInstance.ECDValueContainer.GetPrimitiveArrayEntry (arrayValue, arrayIndex, createPropertyIfNotFound);
        }


    /// <summary>
    /// Writes one line per value in the container. A primitive shows its value, or NULL when null.
    /// A complex value gets a "Complex" line and, if it implements IECDump, its own dump indented
    /// by four more spaces, which recurses through nested structs and arrays.
    /// </summary>
    static internal void DumpProperties (TextWriter output, String linePrefix, IECValueContainer container)
        {
        foreach (IECPropertyValue pv in container)
            {
            if (pv.IsPrimitive)
                output.WriteLine ("{0}[\"{1}\"], Type = {2}, Value = {3}", linePrefix, pv.AccessString, pv.Property.Type.Name, pv.IsNull ? "NULL" : pv.StringValue);
            else
                {
                output.WriteLine ("{0}[\"{1}\"], Type = {2}, Complex", linePrefix, pv.AccessString, pv.Property.Type.Name);
                IECDump dump = pv as IECDump;
                if (null != dump)
                    pv.Dump(output, linePrefix + "    ");
                }
            }
        }

    /// <summary>
    /// Instance the layout belongs to; for nested values Instance reports the top of the parent
    /// chain instead.
    /// </summary>
    private ECDInstance             m_instance;

    // we need to cache this since we may not have computed the class layout, yet
    private IECDValueContainer      m_container;

    private PropertyLayout          m_propertyLayout;
    private Int32                   m_arrayIndex;   // -1 for non-array entries. 0...size for the actual entry indices...

    /// <summary>
    /// Enclosing array, struct array entry or struct value. It is null for a top-level property and
    /// is used by Equals, access-string building and container lookup.
    /// </summary>
    private ECDValue                m_parentPropertyValue;
    private IECProperty             m_property;

    /// <summary>
    /// Type that the concrete wrapper represents, for example IntegerType for ECDIntegerValue.
    /// </summary>
    public abstract Bentley.ECObjects.Schema.IECType
    Type
        {
        get;
        }

    /// <summary>
    /// Boxed value in the wrapper's own CLR type; setters in subclasses cast the object back to
    /// that type.
    /// </summary>
    public abstract System.Object
    NativeValue
        {
        get;
        set;
        }
    }

/// <summary>
/// Shared base for single-valued primitive wrappers; it adds the read-only gate and min/max
/// validation used by setters before they write.
/// </summary>
internal abstract class ECDPrimitiveValue : ECDValue
    {
    protected ECDPrimitiveValue
    (
    ECDInstance     instance,
    IECProperty     ecProperty,
    PropertyLayout  propertyLayout,
    Int32           arrayIndex,
    ECDValue        parentPropertyValue
    )
        : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
        {
        }

    /// <summary>
    /// Throws ReadOnly through ThrowingPolicy in two cases. On a read-only instance, only a
    /// calculated value that is still null may be written. On a read-only property, only a null
    /// value may be written, so the first value can be stored but later changes are refused.
    /// </summary>
    protected virtual void
    CheckReadOnly()
        {
        IECInstance instance = this.Instance;

        if (null != instance && instance.IsReadOnly)
            { 
            if ( (this.Layout.m_modifierFlags & 0x04) == 0 || !this.ECDValueContainer.IsNullProperty (this))
                throw ThrowingPolicy.Apply (new ECObjectsException.ReadOnly (this));
            }

        if (!this.ECDValueContainer.IsNullProperty (this) && this.Property.IsReadOnly)
            throw ThrowingPolicy.Apply (new ECObjectsException.ReadOnly (this));
        }

    /// <summary>
    /// The base call throws when output is null, so that check runs before anything is written; a
    /// null linePrefix is treated as empty.
    /// </summary>
    public override void Dump (TextWriter output, String linePrefix)
        {
        base.Dump (output, linePrefix);

        if (null == linePrefix)
            linePrefix = "";

        if (IsNull)
            output.WriteLine (linePrefix + "ECDPrimitiveValue.StringValue = NULL");
        else
            output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, this.StringValue);
        }

    /// <summary>
    /// A validator delegate on the property replaces the range check completely. Without one,
    /// values that are not IComparable pass, and others are compared with MinimumValue and
    /// MaximumValue. For example, with a minimum of 0 the value -5 compares below it and throws
    /// Validation("MinimumValue"). A value equal to a bound passes.
    /// </summary>
    public override void Validate
    (
    Object value
    )
        {
        IECProperty ecProperty = this.Property;

        if (null == ecProperty)
            return;

        IECValidatorDelegate validator = ecProperty.Validator;
        if (null != validator)
            {
            validator (this, value);
            return;
            }
        
        IComparable item = value as IComparable;

        if (null == item)
            return;

        IComparable minVal = ecProperty.MinimumValue as IComparable;
        if (null != minVal && item.CompareTo (minVal) < 0)
            throw new ECObjectsException.Validation ("MinimumValue");
    
        IComparable maxVal = ecProperty.MaximumValue as IComparable;
        if (null != maxVal && item.CompareTo (maxVal) > 0)
            throw new ECObjectsException.Validation ("MaximumValue");
        }

    public override Boolean IsPrimitive
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get
            {
            return true;
            }
        }
    }

/// <summary>
/// Wrapper for 32-bit integer values, including integer array elements, which CreatePropertyValue
/// builds with a non-negative index.
/// </summary>
internal class ECDIntegerValue : ECDPrimitiveValue
    {
    internal ECDIntegerValue
    (
    ECDInstance     instance,
    IECProperty     ecProperty,
    PropertyLayout  propertyLayout,
    Int32           arrayIndex,
    ECDValue        parentPropertyValue
    )
        : base (instance, ecProperty, propertyLayout, arrayIndex, parentPropertyValue)
        {
        }

    public override Int32
    IntValue
        {
        get
            {
            return InternalValue;
            }
        set
            {
            InternalValue = value;
            }
        }

    /// <summary>
    /// Every typed accessor goes through here. A write runs CheckReadOnly, then Validate, then the
    /// container write, and raises the instance change notification only when the container reports
    /// Success. A failed write is silent.
    /// </summary>
    public virtual Int32
    InternalValue
        {
        get
            {
            return ECDValueContainer.GetIntegerValue (this);
            }
        set
            {
            // BUILD_LIMITATION: "You cannot modify this property" does not specify which property, nor does ECObjectsException provide a facility to do so
            CheckReadOnly();
            Validate (value);

            if (Bentley.ECObjects.Private.ECOStatus.Success == ECDValueContainer.SetIntegerValue (this, value))
                {
                IECInstance instance = this.Instance;
                if (null != instance)
                    instance.OnECPropertyValueChanged (this);
                }
            }
        }

    /// <summary>
    /// The setter unboxes with a direct cast, so the object must be a boxed Int32; a boxed Int64 or
    /// Double throws InvalidCastException.
    /// </summary>
    public override System.Object
    NativeValue
        {
        get
            {
            return this.InternalValue;
            }
        set
            {
            this.InternalValue = (Int32) value;
            }
        }

    /// <summary>
    /// Formats with "d" and the invariant culture, so -42 becomes "-42" and no group separators
    /// appear.
    /// </summary>
    public override String
    StringValue
        {
        get
            {
            return IntValue.ToString ("d", NumberFormatInfo.InvariantInfo);
            }
        set
            {
            IntValue = ECObjects.StringToInt (value);
            }
        }

    /// <summary>
    /// A read widens the integer to Double without loss. A write casts to Int32, which truncates
    /// toward zero, so 2.7 stores 2 and -2.7 stores -2 before validation runs.
    /// </summary>
    public override Double
    DoubleValue
        {
        get
            {
            return IntValue;
            }
        set
            {
            IntValue = (Int32) value;
            }
        }

    public override IECType
    Type
        {
        get
            { 
            return ECObjects.IntegerType;
            }
        }

    [return: MarshalAs (UnmanagedType.U1)]
    public override Boolean
    TryGetDoubleValue (out Double doubleValue)
        {
        if (IsNull)
            {
            doubleValue = 0.0;
            return false;
            }

        doubleValue = DoubleValue;
        return true;
        }

    [return: MarshalAs (UnmanagedType.U1)]
    public override Boolean
    TryGetIntValue (out Int32 intValue)
        {
        if (IsNull)
            {
            intValue = 0;
            return false;
            }

        intValue = this.IntValue;
        return true;
        }

    /// <summary>
    /// Uses the same invariant "d" format as StringValue instead of the base XML serialization; it
    /// returns false with null when the value is null.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public override Boolean
    TryGetStringValue
    (
    out  String stringValue
    )
        {
        if (IsNull)
            {
            stringValue = null;
            return false;
            }

        Int32 i = this.InternalValue;
        stringValue = i.ToString ("d", NumberFormatInfo.InvariantInfo);
        return true;
        }

#pragma warning disable 3000
    /// <summary>
    /// Appends integer-specific lines after the base primitive dump, so the string form appears in
    /// both parts of the output.
    /// </summary>
    public override void
    Dump
    (
    System.IO.TextWriter output,
    System.String linePrefix
    )
        {
        base.Dump (output, linePrefix);

        if (null == linePrefix)
            linePrefix = "";

        if (IsNull)
            {
            output.WriteLine (linePrefix + "IECPrimitiveValue.StringValue = NULL");
            output.WriteLine (linePrefix + "IECIntegerValue.IntValue = NULL");
            }
        else
            {
            output.WriteLine ("{0}ECDPrimitiveValue.StringValue = <{1}>", linePrefix, this.StringValue);
            output.WriteLine ("{0}ECDIntegerValue.IntValue = <{1}>", linePrefix, this.IntValue);
            }
        }
#pragma warning restore 3000
    }
}
#pragma warning restore 1591   // disable warnings on XML comments not being present
