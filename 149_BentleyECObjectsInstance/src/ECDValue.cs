#define CODE_ANALYSIS

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Geometry.Common;
using Bentley.Logging;

namespace Bentley.ECObjects.Instance
    {
/// <summary>
/// ECDValue interface abstract base class
/// </summary>
	public abstract class ECDValue : IECPropertyValue, IECGeometryPropertyValueProvider
	    {
        private ECDInstance    m_instance;
        private IECDValueContainer  m_container;
        private PropertyLayout m_propertyLayout;           
        private int            m_arrayIndex;
        private ECDValue       m_parentPropertyValue;
        private IECProperty    m_property;

        /// <summary>
        /// Creates a value object of the type appropriate to the given ECProperty.
        /// </summary>
        /// <param name="instance">The ECDInstance that owns this value</param>
        /// <param name="propertyLayout">The layout information for this property</param>
        /// <param name="index">The array index of the value, or a negative number for the property itself</param>
        /// <param name="parentPropertyValue">The value that holds this value, if any</param>
        /// <param name="structArrayMemberType">The class of a struct array member, if known</param>
        /// <returns>The new value, or null if no value type fits the property</returns>
		public static ECDValue CreatePropertyValue (ECDInstance instance, PropertyLayout propertyLayout, int index, ECDValue parentPropertyValue, IECClass structArrayMemberType)
            {
            // Any layout whose type matches none of the branches below leaves this null, and the
            // null is returned unchanged.
            ECDValue            newValue = null;

            string              accessString = propertyLayout.m_accessString;            
            // The property is looked up on the instance's class by the layout's full access
            // string, so a layout that no longer matches the class fails loudly here instead of
            // yielding a value bound to nothing.
            IECProperty         ecProperty = ECClassHelper.FindECProperty (instance.ClassDefinition, accessString);
            if (null == ecProperty)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "ecProperty for " + accessString);

            IECType type = ecProperty.Type;            
            // Bit 0x80 of the type flags marks an array layout; a negative index asks for the
            // array itself, while a zero or positive index asks for one of its members.
            if (0 != ((uint)propertyLayout.m_typeFlags & 0x80))
                {
                IECArrayType arrayType = type as IECArrayType;
                // A layout flagged as array whose property type is not an array type yields no
                // value rather than an exception.
                if (null == arrayType)
                    return null;

                // The whole array is wrapped as a struct array when its element type is a class,
                // otherwise as a primitive array.
                if (index < 0)
                    {
                    IECClass    structAsClass    = arrayType.ElementType as IECClass;
                    if (null != structAsClass)
                        newValue = new ECDStructArrayValue (instance, ecProperty, propertyLayout, index, parentPropertyValue);
                    else
                        newValue = new ECDArrayValue (instance, ecProperty, propertyLayout, index, parentPropertyValue);
                    
                    return newValue;
                    }
                
                // From here on the member's element type drives the choice, so a primitive array
                // member falls through to the primitive branches below with its index kept.
                type = arrayType.ElementType;
                if (ECTypeHelper.IsStruct (type))
                    {
                    // The member class is resolved from the stored entry first, since a struct
                    // array member may hold a class other than the declared element class. The
                    // declared element class is only the fallback when no entry exists yet.
                    if (null == structArrayMemberType)
                        {
                        ECDInstance structAsIECInstance = instance.ECDValueContainer.GetStructArrayValue (parentPropertyValue as ECDStructArrayValue, index);
                        if (null != structAsIECInstance)
                            structArrayMemberType    = structAsIECInstance.ClassDefinition;

                        if (null == structArrayMemberType)
                            structArrayMemberType = type as IECClass;
                        }                            
                    
                    newValue = new ECDStructArrayEntryValue (instance, ecProperty, propertyLayout, index, parentPropertyValue, structArrayMemberType);
                    return newValue;
                    }
                }

            // Bit 0x04 of the modifier flags marks a calculated property; it picks the calculated
            // variant of each primitive value type. Binary, geometry and struct values have no
            // calculated variant.
            bool isCalculated = (0 != (propertyLayout.m_modifierFlags & 0x04));

            IECPrimitiveType primitiveType = type as IECPrimitiveType;
		    // Each test accepts either the well-known type object or any primitive type whose
		    // native CLR type matches. Order matters only in that the first match wins.
		    if (ECObjects.IntegerType == type || (null != primitiveType && typeof (int) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedIntegerValue (instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDIntegerValue(instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.StringType == type || (null != primitiveType && typeof (string) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedStringValue(instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDStringValue(instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.DoubleType == type || (null != primitiveType && typeof (double) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedDoubleValue(instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDDoubleValue(instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.PointType == type || (null != primitiveType && typeof (Private.DPoint3d) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedPoint3dValue(instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDDPoint3dValue(instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.Point2dType == type || (null != primitiveType && typeof (Private.DPoint2d) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedPoint2dValue(instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDDPoint2dValue(instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.LongType == type || (null != primitiveType && typeof (Int64) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedLongValue(instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDLongValue (instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.BooleanType == type || (null != primitiveType && typeof (bool) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedBooleanValue(instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDBooleanValue (instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.DateTimeType == type || (null != primitiveType && typeof (DateTime) == primitiveType.NativeCLRType))
			    newValue = isCalculated ? new ECDCalculatedDateTimeValue(instance, ecProperty, propertyLayout, index, parentPropertyValue) : new ECDDateTimeValue (instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECObjects.BinaryType == type)
			    newValue = new ECDBinaryValue (instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (type is ECGeometryType)
			    newValue = new ECDGeometryValue(instance, ecProperty, propertyLayout, index, parentPropertyValue);
		    else if (ECTypeHelper.IsStruct(type))
			    newValue = new ECDStructValue (instance, ecProperty, propertyLayout, index, parentPropertyValue);

		    return newValue;
            }

        /// <summary>
        /// Resolves an access string such as "Items[2].Name" to a value. Only the first bracket
        /// pair is parsed here; any remainder after "]." is resolved recursively on the struct
        /// array entry.
        /// </summary>
        internal static IECPropertyValue FindPropertyValue (ECDInstance memoryInstance, ECDValue parentProperty, string managedAccessString, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {            
            PropertyLayout      propertyLayout = null;            
            ClassLayout         classLayout;
            uint                propertyIndex;
            ECDValue            newValue;
            IECProperty         ecProperty;
            CalculatedECPropertySpecification   namedValueAttribute;
            string              accessStringWithoutArrayIndex = managedAccessString;
            int                 arrayOpeningBracketIndex;
            int                 arrayClosingBracketIndex;
            int                 arrayIndex = -1;
            string              accessStringRemainder = null;
            
            // An empty access string is treated like null and throws, while malformed brackets and
            // unknown properties return null.
            if (string.IsNullOrEmpty(managedAccessString))
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");

            // Get the array index out of the accessString
            arrayOpeningBracketIndex = managedAccessString.IndexOf('[');
            if (arrayOpeningBracketIndex > -1)
                {                
                accessStringWithoutArrayIndex = managedAccessString.Substring(0, arrayOpeningBracketIndex);

                arrayClosingBracketIndex = managedAccessString.IndexOf(']');
                // IndexOf returns -1 when ']' is absent, so this one comparison catches both a
                // missing and a misplaced closing bracket.
                if (arrayClosingBracketIndex < arrayOpeningBracketIndex)
                    {                    
                    ECObjects.Logger.error ("Illegal managedAccessString: \"" + managedAccessString + "\": ']' missing or came before '['");                    
                    return null;
                    }

                // The remainder starts two characters past ']' to skip the "]." separator. For
                // "A[3].B", ']' is at 3, so the remainder starts at 5 and is "B". A string ending
                // right after "]" or "]." has no remainder.
                if (arrayClosingBracketIndex + 2 < managedAccessString.Length)
                    {
                    accessStringRemainder = managedAccessString.Substring(arrayClosingBracketIndex+2);
                    }

                // NumberStyles.None rejects signs, whitespace and separators, so "[-1]" or "[ 2]"
                // fails here instead of producing a negative or padded index.
                if (!int.TryParse (managedAccessString.Substring(arrayOpeningBracketIndex+1, arrayClosingBracketIndex - arrayOpeningBracketIndex - 1), NumberStyles.None, CultureInfo.InvariantCulture, out arrayIndex))
                    {                    
                    ECObjects.Logger.error ("Unable to parse array index in access string \"" + managedAccessString + "\"");                    
                    return null;
                    }
                }

            if (null != parentProperty)
                {               
                // Inside a struct value, the relative name is prefixed with the struct's own
                // access string, because the class layout only knows full dotted paths.
                ECDStructValue parentAsStruct = parentProperty as ECDStructValue;
                if (null != parentAsStruct)
                    {
                    string parentAccessString = parentAsStruct.m_propertyLayout.m_accessString;                   
                    accessStringWithoutArrayIndex = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", parentAccessString, accessStringWithoutArrayIndex);                        
                    }
                }

            classLayout = memoryInstance.GetClassLayout();
            propertyLayout = null;
            
            if (ECOStatus.Success != classLayout.GetPropertyLayout (ref propertyLayout, accessStringWithoutArrayIndex))
                {
                if (ECObjects.Logger.isSeverityEnabled(SEVERITY.LOG_TRACE))
                    ECObjects.Logger.trace ("Unable to locate property in class layout \"" + accessStringWithoutArrayIndex + "\"");
                return null;
                }

            propertyIndex = propertyLayout.m_propertyIndex;
            // An unloaded property is only materialised when the caller asked to create values of
            // its kind. The exception is a calculated property that has a calculated specification
            // not limited to default values.
            if (!memoryInstance.IsPerPropertyBitSet (PropertyFlagIndex.IsLoaded, propertyIndex))
                {
                if (!(createPropertyIfNotFound && (ValueKind.Primitive == propertyLayout.m_typeDescriptor.GetTypeKind())) && !(createStructIfNotFound && (ValueKind.Struct == propertyLayout.m_typeDescriptor.GetTypeKind())) && !(createArrayIfNotFound && (ValueKind.Array == propertyLayout.m_typeDescriptor.GetTypeKind())))
                    {
                    if ((propertyLayout.m_modifierFlags & 0x04) == 0)
                        {
                        return null;
                        }

                    ecProperty    = ECClassHelper.FindECProperty (memoryInstance.ClassDefinition, propertyLayout.m_accessString);
                    if (null != ecProperty)
                        namedValueAttribute = EncapsulatedECCustomAttribute<IECProperty, CalculatedECPropertySpecification>.Get (ecProperty);
                    else
                        namedValueAttribute = null;

                    if (null == namedValueAttribute || namedValueAttribute.IsDefaultValueOnly)
                        {
                        return null;
                        }
                    }

                // Marking the property loaded before creating the value means later lookups skip
                // this check.
                memoryInstance.SetIsLoadedFlag (propertyLayout);
                }

            // The top-level value is always created with index -1; the array member, if any, is
            // then fetched from the container.
            newValue = ECDValue.CreatePropertyValue (memoryInstance, propertyLayout, -1, parentProperty, null);
            if (-1 == arrayIndex)
                return newValue;

            ECDStructArrayValue structArray = newValue as ECDStructArrayValue;
            if (null != structArray)
                {               
                // Entry lookup may create the entry when createPropertyIfNotFound is set. A null
                // entry ends the lookup and the remainder is ignored.
                ECDStructArrayEntryValue structValue = memoryInstance.ECDValueContainer.GetStructArrayEntry (structArray, arrayIndex, createPropertyIfNotFound, null);
                if (!string.IsNullOrEmpty (accessStringRemainder) && null != structValue)
                    return structValue.FindPropertyValue (accessStringRemainder, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);

                return structValue;
                }

            ECDArrayValue array = newValue as ECDArrayValue;
            if (null == array)
                {
                ECObjects.Logger.error ("Error processing a property that was expected to be an arrary with access string \"" + managedAccessString + "\"");                
                return null;
                }

            // Reaching here with an index means the layout was not an array, or was a primitive
            // array; anything else is logged and yields null.
            return memoryInstance.ECDValueContainer.GetPrimitiveArrayEntry (array, arrayIndex, createPropertyIfNotFound);

            }  // FindPropertyValue
            
        // These dumps look sort of recursive, but the body of Dump is overridden in the value classes (for example ECDPrimitiveValue).
        // After all, a ECInstance contains a ECPropertyValue,
        // which could be an ECDArrayValue or an ECDStructArrayValue, which in turn both contain ECDStructArrayEntryValues, which
        // are much like ECInstances themselves. So dumping those requires calling Dump on the full range of visibilities.
        internal static void DumpProperties (System.IO.TextWriter output, string linePrefix, IECValueContainer container)
            {
            // Primitive children print their value inline, with null shown as "NULL". Complex
            // children print a header and then dump their own children four spaces deeper when
            // they implement IECDump.
            foreach (IECPropertyValue child in container)
                {
                if (child.IsPrimitive)
                    {
                    String asString;
                    if (child.IsNull)
                        asString = "NULL";
                    else
                        asString = child.StringValue;
                                        
                    output.WriteLine ("{0}[\"{1}\"], Type = {2}, Value = {3}",
                                      linePrefix, child.AccessString, child.Property.Type.Name, asString);
                    }
                else
                    {
                    output.WriteLine ("{0}[\"{1}\"], Type = {2}, Complex",
                                      linePrefix,child.AccessString, child.Property.Type.Name);
                                        
                    IECDump childAsDump = child;
                    if (null != (childAsDump = child as IECDump))
                        childAsDump.Dump (output, linePrefix + "    ");
                    }
                }
            }

#region ECD Value Class Members

        /// <summary>
        /// Returns an IECType object for this ECDValue
        /// </summary>
        public abstract IECType Type { get; }

        public abstract object NativeValue { get; set; }

        protected IECDValueContainer ECDValueContainer
            {
            get { return m_container; }
            }

	    /// <summary>
	    /// Builds an access string for a property by walking up the value's hierarchy, appending property / array member names to the string about.
	    /// </summary>
        /// <param name="includeArrayIndices">version of AccessString to pass into our caller</param>
        /// <returns></returns>
		[SuppressMessage ("Microsoft.Naming", "CA1726:UsePreferredTerms")]
        protected string BuildAccessString (bool includeArrayIndices)
            {
            // Array members take their parent's access string plus "[index]". Other values prepend
            // the access string of the nearest ancestor that is an array member; ancestors with
            // index -1 are skipped, because their layout access string already holds the full
            // dotted path.
            ECDValue        current;
            string          accessString;

            if (-1 != ArrayIndex)
                {
                // An array member is assumed to always have a parent value; a non-negative index
                // with no parent would throw here.
                accessString = m_parentPropertyValue.AccessString;
                if (includeArrayIndices)
                    {
                    accessString = string.Format (CultureInfo.InvariantCulture, "{0}[{1}]", accessString, ArrayIndex);
                    }
                }
            else
                {
                accessString = m_propertyLayout.m_accessString;

                // The helper Array point OR a NonPrimitive type value return's an int which is -1.
                // Once we find a valid value which is an int, we use it
                current = m_parentPropertyValue;
                if (null != current)
                    {
                    while (current.ArrayIndex == -1)
                        {
                        current = current.m_parentPropertyValue;
                        if (null == current)
                            break;
                        }

                    if (null != current)
                        accessString = string.Format (CultureInfo.InvariantCulture, "{0}.{1}", current.AccessString, accessString);
                    }

            }   // if array or not

            return accessString;
            }   // BuildAccessString

        /// <summary>
        /// Initializes the value for the given instance, property, layout and array index.
        /// </summary>
        internal ECDValue (ECDInstance source, IECProperty ecProperty, PropertyLayout propertyLayout, int arrayIndex, ECDValue parentPropertyValue)
	        {
	        m_instance = source;
            // The container is captured once from the instance, so a value keeps using the
            // container its instance had when the value was created.
            m_container = source.ECDValueContainer;

	        m_propertyLayout = propertyLayout;
	        m_arrayIndex = arrayIndex;
	        m_parentPropertyValue = parentPropertyValue;  // Only set for array and struct members
            m_property = ecProperty;
	        }

        /// <summary>
        /// Gets the propertyLayout for this type.
        /// </summary>
        public PropertyLayout Layout
            {
            get { return m_propertyLayout; }
            }

	    /// <summary>
	    /// Returns whether the given object is a value of the same property layout in the same instance.
	    /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool Equals (object obj)
            {
            // Equality takes the array index and the parent as GetHashCode does, so two members
            // of the same array in one instance are distinct.
            ECDValue    otherValue = obj as ECDValue;
            if (otherValue == null)
                return false;
                
            if (this.m_propertyLayout != otherValue.m_propertyLayout)
                return false;

            if (this.m_arrayIndex != otherValue.m_arrayIndex || !object.Equals (this.m_parentPropertyValue, otherValue.m_parentPropertyValue))
                return false;
                
            if (this.m_instance != otherValue.m_instance)
                return false;
            
            return true;
            }

        public override int GetHashCode()
            {
            ECDInstance thisInstance = this.m_instance;
            int parentOrOwner = (null != this.m_parentPropertyValue ? this.m_parentPropertyValue.GetHashCode() : 0) ^ this.m_propertyLayout.GetHashCode();
            int instanceOrContainer = thisInstance.GetHashCode() ^ parentOrOwner;
            return this.m_arrayIndex ^ instanceOrContainer;
            }
            
        /// <summary>
        /// Test whether this property value is set to null or not.
        /// If the property value has not been loaded, false will be
        /// returned.  Call IsPropertyLoaded to check if the property
        /// is loaded.
        /// </summary>
		public virtual bool IsNull
            {
            [return: MarshalAs(UnmanagedType.U1)]
            get
                {
                // Nullness is read from the container on every call and not cached, so it follows
                // changes made through other value objects.
                return m_container.IsNullProperty (this);
                }
            }

	    /// <summary>
	    /// Set the property cell associated with this value to null.
	    /// </summary>
	    public virtual void SetToNull()
            {
            // If the value is not null already, do the work of setting it.  If the value
            // is null, it still might not be loaded (and therefore would appear to have
            // a null value).  To ensure that a property valid is loaded in the instance,
            // we do the work anyway when the value is not loaded in the instance.

            if (!IsNull || !m_instance.IsPropertyLoaded (this))           
                {
                // The change notification goes to the owning instance, resolved through the parent
                // chain, which may differ from the memory instance for struct array members.
                m_container.SetPropertyToNull (this);
                this.Instance.OnECPropertyValueChanged (this);
                }
            }

		public virtual IECInstance Instance
	        {
	        // Values nested in arrays or structs report the instance of their topmost parent
	        // value.
	        get { return m_parentPropertyValue != null ? m_parentPropertyValue.Instance : m_instance; }
	        }

        public ECDValue ParentPropertyValue
            {
            get { return m_parentPropertyValue; }
            }
        
        /// <summary>
        /// Gets the underlying memory instance of this value.
        /// This API is for ECObjects use only and is subject to change.
        /// </summary>
        public ECDInstance BaseECDInstance
            {
            get { return m_instance; }
            }

        /// <summary>
        /// Returns the Property that this Value belongs to.
        /// </summary>
        public virtual IECProperty Property
            {
            get { return m_property; }
            }

	  /// <summary>
	  /// For a primitive property Value this returns the ECInstance if the property is a Struct Member then it returns the ECStructValue. 
	  /// If the Property is in an array then Container is the ECPropertyValue for that particular array member.
	  /// </summary>
        public virtual IECValueContainer Container
	        {
	        get
	            {
                PropertyLayout          broaderLayoutComplexType = null;                
	            IECValueContainer       thisValueContainer;
                ECDValue                parentPropertyValue;
                
                // An array is all by itself -- its member properties don't really exist as such in the higher levels
                parentPropertyValue = m_parentPropertyValue;
                // Array members are contained by the array value itself, whatever their layout
                // says.
                if (null != parentPropertyValue && parentPropertyValue.IsArray)
				    {
                    return m_parentPropertyValue as IECValueContainer;
				    }

                // The property layout may include an idea of what encompasses it hierarchichally without specific references to a level by an instance
                uint parentIndex = m_propertyLayout.m_parentStructIndex;
                // A parent struct index of 0 means the layout sits directly on the class.
                if (0 != parentIndex)
                    {
                    broaderLayoutComplexType = null;
                    if (ECOStatus.Success == m_instance.GetClassLayout().GetPropertyLayoutByIndex (ref broaderLayoutComplexType, parentIndex))
                        {
                        // parent is a complex type part of an array
                        parentPropertyValue = m_parentPropertyValue;
                        // The struct container is built fresh on each access. Its parent is chosen
                        // so the built struct resolves access strings in the same scope as this
                        // value.
                        if (parentPropertyValue as ECDStructArrayEntryValue != null)
                            {
                            thisValueContainer = CreatePropertyValue (m_instance, broaderLayoutComplexType, -1, parentPropertyValue, null) as IECValueContainer;
                            }
                        // This value is the child of a value that is the child of the layout complex type
                        else if (parentPropertyValue != null)
                            {
                            thisValueContainer = CreatePropertyValue (m_instance, broaderLayoutComplexType, -1, parentPropertyValue.m_parentPropertyValue, null) as IECValueContainer;
                            }
                        // No parent, so the ECDValue is directly in the layout (it is directly on the instance).
                        else
                            {
                            thisValueContainer = CreatePropertyValue (m_instance, broaderLayoutComplexType, -1, null, null) as IECValueContainer;
                            }

                        if (null != thisValueContainer)
                            return thisValueContainer;
                        }
                    }

                parentPropertyValue = m_parentPropertyValue;
                if (null != parentPropertyValue)
                    return parentPropertyValue as IECValueContainer;

	            return m_instance;
	            }
	        }

        /// <summary>
        /// Gets an IECValueContainer for the container properties of its underlying memory instance. If the instance does not have container properties, this will return null.
        /// </summary>
        public virtual IECValueContainer ContainedValues
            {
            get
                {
                return null;
                }
            }


        /// <summary>
        /// Sets or returns the formatted string representation of an XML serializable version of
        /// the ECProperty value. XmlStringValue is used for serialization to XML to provide a consistent,
        /// invariant string value for every type of ECProperty.
        /// </summary>
        public virtual string XmlStringValue
            {
            get { return StringValue; }
            set { StringValue = value; }
            }

        /// <summary>
        /// Returns a string with the uniqueue full access string for this property value.
        /// AccessString is native since it is managed as part of this object only.
        /// A public accessor that will return a string with a form which is more familiar to Managed code.
        /// </summary>
        public virtual string AccessString
            {
            get { return BuildAccessString (true); }
            }

        /// <summary>
        /// Returns true for all & only properties with an ECType of IECPrimitiveType.
        /// </summary>
        public virtual bool IsPrimitive
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false; }
            }

        /// <summary>
        /// Returns true for all & only properties ECStructValue, otherwise it returns false.
        /// </summary>
        public virtual bool IsStruct
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false; }
            }

        /// <summary>
        /// Returns true for all & only properties with an ECType of IECArrayType, otherwise it returns false.
        /// </summary>
        public virtual bool IsArray
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false; }
            }

        /// <summary>
        /// Indicates whether the underlying value is always considered null.
        /// </summary>
        public virtual bool IsAlwaysNull
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return false; }
            }

        /// <summary>
        /// Returns true if the value is read only. This happens when 1) the owner IECInstance is read only, 2) the IECProperty that the value was
        /// created on is read only, or 3) the value has been set to null (because a NULL value cannot be changed).
        /// </summary>
        public virtual bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return Property.IsReadOnly || Instance.IsReadOnly || ECDValueContainer.IsPropertyReadOnly(this); }
        }

        /// <summary>
        /// Gets the property index.
        /// </summary>
        public virtual int ArrayIndex
            {
            get { return m_arrayIndex; }
            }

        /// <summary>
        /// The value will be validated against A) the ExtendedType, B) the Min and Max, C) Readonly and D) property specific custom validators.
        /// This is designed to be overridden.
        /// </summary>
        /// <param name="value">The value to determine the validity of.</param>
        public virtual void Validate(object value)
            {
            }

        /// <summary>
        /// The setting determines the index that is stored in this property value. Should only be called for ripped-out array or struct members. If this value is not
        /// part of an array, then -1 is expected to be sent.
        /// </summary>
        /// <param name="arrayIndex">The index to set to.</param>
        public virtual void SetArrayIndex(int arrayIndex)
            {
            // The base implementation ignores the index and only logs the calling stack at debug
            // level, so callers relying on it have the wrong subclass.
            if (ECObjects.Logger.isSeverityEnabled(SEVERITY.LOG_DEBUG))
                {
                StackTrace st = new StackTrace();
                ECObjects.Logger.debug
                    (string.Format (CultureInfo.InvariantCulture, "ECDValue.SetArrayIndex() was incorrectly called from the following.\n{0}", st.ToString()));
                }
            }

        /// <summary>
        /// Clones the property value. 
        /// </summary>
        /// <returns>An IECPropertyValue object with the same values as this one.</returns>
        public virtual IECPropertyValue Clone(IECValueContainer container)
            {
            return null;
            }

        /// <summary>
        /// Dumps the value to the given output for debug purposes.
        /// </summary>
        public virtual void Dump(System.IO.TextWriter output, string linePrefix)
            {
            if (null == output)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");
            }

    #region Value Conversions
        /// <summary>
        /// Tries to return the long representation of this value. If the value is null or unable to 
        /// be converted to a long without losing precision, it will return false.
        /// </summary>
        /// <param name="longValue">The long value retrieved.</param>
        /// <returns>True if successfully retrieved, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryGetLongValue(out long longValue)
            {
            if (this.IsNull)
                {
                // Null values report 0 and false. Non-null values convert through LongValue, whose
                // base getter logs and returns 0 yet still reports success here.
                longValue = 0L;
                return false;
                }

            longValue = this.LongValue;
            return true;
            }

        /// <summary>
        /// Tries to return the double representation of this value. If the value is null or unable to 
        /// be converted to a double without losing precision, it will return false.
        /// </summary>
        /// <param name="doubleValue">The double value retrieved.</param>
        /// <returns>True if successfully retrieved, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryGetDoubleValue(out double doubleValue)
            {
            if (this.IsNull)
                {
                doubleValue = 0.0;
                return false;
                }

            doubleValue = this.DoubleValue;
            return true;
            }

        /// <summary>
        /// Tries to return the int representation of this value. If the value is null or unable to 
        /// be converted to an int without losing precision, it will return false.
        /// </summary>
        /// <param name="intValue">The int value retrieved.</param>
        /// <returns>True if successfully retrieved, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryGetIntValue(out int intValue)
            {
            if (this.IsNull)
                {
                intValue = 0;
                return false;
                }

            intValue = this.IntValue;
            return true;
            }

        /// <summary>
        /// Tries to return the string representation of this value. If the value is null or cannot
        /// be converted to a string, it will return false.
        /// </summary>
        /// <param name="stringValue">The string value retrieved.</param>
        /// <returns>True if successfully retrieved, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryGetStringValue(out string stringValue)
            {
            if (this.IsNull)
                {
                stringValue = null;
                return false;
                }

            // The string form comes from the XML property serializer rather than StringValue,
            // keeping it invariant across cultures.
            ECInstanceXmlStringWriter stringWriter = new ECInstanceXmlStringWriter();
            stringValue = stringWriter.SerializePropertyValue(this);
            return true;
            }

        /// <summary>
        /// Tries to return the native value of this value. If the value is null or cannot
        /// be converted to its native type (thows an exception - possibly IO related), it will return false.
        /// </summary>
        /// <param name="nativeValue">The native value retrieved.</param>
        /// <returns>True if successfully retrieved, false otherwise.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Security", "CA2102:CatchNonClsCompliantExceptionsInGeneralHandlers")]
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryGetNativeValue(out object nativeValue)
            {
            if (this.IsNull)
                {
                nativeValue = null;
                return false;
                }

            try
                {
                // Any exception from a subclass's native getter is swallowed and reported as
                // false.
                nativeValue = this.NativeValue;
                return true;
                }
            catch (Exception)
                {
                nativeValue = null;
                return false;
                }
            }

        /// <summary>
        /// Gets or sets the Int representation of this value.
        /// </summary>
        public virtual int IntValue
            {
            get
                {
                // The base getter only logs and returns 0, while the base setter throws; callers
                // must not take 0 as a converted value.
                ECObjects.Logger.error ("Cannot convert from " + Property.Type.Name + " to Int.");
                return 0;
                }

            set
                {
                throw new ECObjectsException.CantConvert ("Int", Property.Type.Name);
                }
            }

        /// <summary>
        /// Gets or sets the Long representation of this value.
        /// </summary>
        public virtual long LongValue
            {
            get
                {
                ECObjects.Logger.error("Cannot convert from " + Property.Type.Name + " to Long.");
                return 0L;
                }

            set
                {
                // Unlike the int and double setters, the long setter only logs and does not throw.
                ECObjects.Logger.error("Cannot convert from Long to " + Property.Type.Name);
                }
            }

        /// <summary>
        /// Gets or sets the double representation of this value.
        /// For an array, this is the value for the current element of the array.
        /// </summary>
        public virtual double DoubleValue
            {
            get
                {
                ECObjects.Logger.error ("Cannot convert from " + Property.Type.Name + " to Double.");
                return 0;
                }

            set
                {
                throw new ECObjectsException.CantConvert ("Double", Property.Type.Name);
                }
            }

        /// <summary>
        /// Base class implementation for the StringValue getter / setter. The getter builds
        /// an arbitrary string version of the value. The setter is not implemented here.
        /// </summary>
        /// <value>
        /// Current string value for the value.
        /// </value>
        public virtual string StringValue
            {
            get
                {
                string  toString = null;
                if (this.TryGetStringValue (out toString))
                    {
                    return toString;
                    }

                ECObjects.Logger.error ("Cannot convert from " + Property.Type.Name + " to String");
                return null;
                }

            set
                {
                ECObjects.Logger.error ("Cannot convert from String to " + Property.Type.Name);
                throw new ECObjectsException.CantConvert ("String", Property.Type.Name);
                }
            }

        /// <summary>
        /// Gets the Geometry value of this property value.
        /// </summary>
        /// <value><see cref="IGeometry"/> value of this property value.</value>
        public virtual IGeometry GeometryValue
            {
            get
                {
                ECObjects.Logger.error ("Cannot convert from" + Property.Type.Name + " to " + typeof(IGeometry).Name);
                return null;
                }

            set
                {
                // value.GetType() throws if null is assigned, before the conversion error can be
                // raised.
                throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert(value.GetType().Name, Property.Type.Name));
                }
            }

        /// <summary>
        /// Gets the <see cref="IGeometry"/> of the IECPropertyValue.
        /// </summary>
        /// <param name="geometryValue">The Geometry value to be set.</param>
        /// <returns>Returns true if geometryValue was set, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryGetGeometryValue(out IGeometry geometryValue)
            {
            geometryValue = null;
            return false;
            }

        /// <summary>
        /// internal-only helper property to retrieve the entire AccessString
        /// (a property for later unmanaged code to marshal more efficiently)
        /// </summary>
        public string NativeAccessString
            {
            // This is the access string without array indices, e.g. "Items.Name" rather than
            // "Items[2].Name".
            get { return BuildAccessString (false); }
            }

	    #endregion // Value Conversions
#endregion
        }
    }
