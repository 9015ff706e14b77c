using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Instance
{
    #region ECPropertyValue

    /// <summary>
    /// Describes the value of an <see cref="IECProperty"/> in the context of an <see cref="IECPropertyValue"/>.
    /// </summary>
    /// <remarks>
    /// The <see cref="IECPropertyValue"/> interface exposes just the values of the properties; it does not provide information about the type of the value.
    /// The <see cref="IECProperty"/> object is available from the <see cref="IECPropertyValue"/> to enable callers to determine the types and other
    /// restrictions including validation over values assigned to this property value.
    /// </remarks>
    [Serializable()]
    public abstract class ECPropertyValue : IECPropertyValue, IECDump, IECGeometryPropertyValueProvider
        {
        #region Member Variables

        internal protected IECProperty m_property;
        protected IECValueContainer    m_container;
        private int                    m_arrayIndex;    // -1 = not an array

        #endregion

        #region Abstract Properties

        /// <summary>
        /// Gets whether this property is Null
        /// </summary>
        public abstract bool IsNull { get; }

        /// <summary>
        /// Sets this property value to Null
        /// </summary>
        public abstract void SetToNull();

        #endregion

        #region Constructor & Intialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        protected ECPropertyValue (IECProperty property, IECValueContainer container, int arrayIndex)
            {
            m_property    = property;
            m_container   = container;
            m_arrayIndex  = arrayIndex;
            }

        /// <summary>
        /// INTERNAL USE ONLY
        /// </summary>
        /// <param name="newProperty">The property that replaces the current one.</param>
        internal void ChangeProperty (IECProperty newProperty)
            {
            m_property = newProperty;
            }

        #endregion

        #region IECPropertyValue Members

        /// <summary>
        /// Gets the type associated with this value.
        /// </summary>
        public virtual IECType            Type
            {
            get
                {
                // For an array element, the type is the array's element type rather than the
                // property's type. The property describes the whole array.
                IECArrayValue array = m_container as IECArrayValue;

                // The cast assumes that an IECArrayValue's Type is always an IECArrayType.
                if (array != null)
                    return ((IECArrayType)array.Type).ElementType;

                if (m_property != null)
                    return m_property.Type;

                return (IECType) null;
                }
            }

        /// <summary>
        /// Gets the schema's type information for this value.
        /// </summary>
        public virtual IECProperty        Property
            {
            [DebuggerStepThrough] get { return m_property; }
            }

        /// <summary>
        /// Gets or sets the container into which this value is imbedded.
        /// </summary>
        public virtual IECValueContainer Container
            {
            get { return m_container;  }
            set { m_container = value; }
            }

        /// <summary>
        /// Sets the index into an array of value for this value.
        /// </summary>
        public virtual void SetArrayIndex (int arrayIndex)
            { m_arrayIndex = arrayIndex; }

        /// <summary>
        /// Gets the enclosing instance around this value.
        /// </summary>
        /// <remarks>
        /// The containing instance, if any, will generally be more than one level up if a struct value is set.
        /// </remarks>
        public virtual IECInstance        Instance
            {
            get
                {
                IECInstance   instance   = null;
                IECValueContainer values = m_container;

                // The assignment inside the condition stops the walk at the first container that
                // is an IECInstance. A container that is neither an instance nor a property value
                // ends the walk, and the result is null.
                while (null != values  &&  null == (instance = values as IECInstance))
                    {
                    // A struct or array element's container is its parent property value, so the
                    // walk can climb several levels. For example, Info.Desc reaches the instance
                    // through the Info struct value.
                    IECPropertyValue parent = values as IECPropertyValue;

                    if (null != parent)
                        values = parent.Container;
                    else
                        values = null;
                    }

                return instance;
                }
            }

        /// <summary>
        /// Gets the list of values imbedded within this value if the value represents
        /// a structure type to the schema.
        /// </summary>
        /// <returns>A list of values.</returns>
        public virtual IECValueContainer  ContainedValues
            {
            get { return null; }
            }

        /// <summary>
        /// Returns true if the <see cref="ECPropertyValue"/> represents a primitive 
        /// type to the schema. 
        /// </summary>
        public virtual bool               IsPrimitive
            {
            get { return false; }
            }

        /// <summary>
        /// Returns true if the <see cref="ECPropertyValue"/> represents an
        /// structure type to the schema. 
        /// </summary>
        public virtual bool               IsStruct
            {
            get { return false; }
            }

        /// <summary>
        /// Returns true if the <see cref="ECPropertyValue"/> represents an array
        /// type to the schema. 
        /// </summary>
        public virtual bool               IsArray
            {
            get { return false; }
            }
        
        /// <summary>
        /// Checks to see if values can be assigned to the property this value represents.
        /// </summary>
        /// <remarks>
        /// Note: The value of this property could change at any time.
        /// For example, if the container of this value is null then this value is not considered read-only.
        /// However if the value is set into an <see cref="IECInstance"/> then values can no longer be
        /// assigned and this value will be considered read-only.</remarks>
        public virtual bool IsReadOnly
            {
            get
                {
                // Read-only is recomputed on each access because the value can be moved into or
                // out of a read-only instance at any time.
                IECInstance instance = Instance;

                if (null != instance && instance.IsReadOnly)
                    return true;

                // Property is dereferenced without a null check, so this getter needs a property
                // even though Type allows a missing one.
                return Property.IsReadOnly;
                }
            }
        /// <summary>
        /// Checks to see if the value can be removed from its container.
        /// </summary>
        public virtual bool               IsAlwaysNull
            {
            get { return false; }
            }

        #endregion

        #region String value support

        /// <summary>
        /// Gets the XML serialized string value of the <see cref="IECPropertyValue"/>.
        /// </summary>
        ///
        /// <remarks>
        /// This property is used for serializing the property value as a string for the purposes of 
        /// uniquely identifying how an instance is defined so that queries may be cached.
        /// </remarks>
        /// <exception cref="AccessNullValueException">IECPropertyValue is Null.</exception>
        public virtual string             XmlStringValue
            {
            get { return StringValue; }
            set { StringValue = value; }
            }

        /// <summary>
        /// Gets or sets a string value.
        /// <para>
        /// Each type of ECPropertyValue defines how it converts to a string format.
        /// The definition is extensible using <seealso cref="Bentley.ECObjects.ECObjects.ToString(object,IECType)">ECObjects.ToString</seealso> and
        /// <seealso cref="Bentley.ECObjects.ECObjects.StringTo(string,IECType)">ECObjects.StringTo</seealso>
        /// </para>
        /// </summary>
        /// <exception cref="AccessNullValueException">IECPropertyValue is Null.</exception>
        /// <exception cref="CantConvertException">IECPropertyValue or argument cannot convert to or from a <see cref="System.String"/>.</exception>
        public virtual string             StringValue
            {
            get 
            { 
            string stringValue;

            // TryGetStringValue fails only for a null value, so this throw covers the null case
            // through the throwing policy.
            if (TryGetStringValue(out stringValue))
                return stringValue;

            // Should never be thrown but just in case...
            throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));
            }                                                                                           
            // The base type accepts no string assignment. Subclasses that support text conversion
            // override this setter.
            set { throw new ECObjectsException.CantConvert("String", Property.Type.Name); }
            }

        /// <summary>
        /// Try to get a string value.
        /// <para>
        /// Each type of ECPropertyValue defines how it converts to a string format.
        /// The definition is extensible using <seealso cref="Bentley.ECObjects.ECObjects.ToString(object,IECType)">ECObjects.ToString</seealso> and
        /// <seealso cref="Bentley.ECObjects.ECObjects.StringTo(string,IECType)">ECObjects.StringTo</seealso>
        /// </para>
        /// </summary>
        /// <param name="stringValue">If successful values will be in stringValue.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return an empty string. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public virtual bool TryGetStringValue (out string stringValue)
            {
            // The base string form serializes through the XML writer. A null value returns false
            // before any writer is created, so callers can tell null apart from an empty string.
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            ECInstanceXmlStringWriter stringWriter = new ECInstanceXmlStringWriter();

            stringValue = stringWriter.SerializePropertyValue(this);

            return true;
            }

        #endregion

        #region Numeric Value Support

        /// <summary>
        /// Gets or sets an integral value.
        /// </summary>
        /// <exception cref="CantConvertException">IECPropertyValue cannot convert to/from an <see cref="Int32"/> argument are too.</exception>
        public virtual int               IntValue
            {
            // The base type supports no integer conversion in either direction. The getter names
            // the property type first and the setter names it second, so the exception always
            // reads from source to target.
            get { throw new ECObjectsException.CantConvert(Property.Type.Name, "Int"); }
            set { throw new ECObjectsException.CantConvert("Int", Property.Type.Name); }
            }

        /// <summary>
        /// Gets an integer value.
        /// </summary>
        /// <param name="intValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when ’null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public virtual bool TryGetIntValue (out int intValue)
            {
            // The base Try methods report failure with a default output. Subclasses that support
            // the conversion override them.
            intValue=0;
            return false;
            }

        /// <summary>
        /// Gets or sets a double value.
        /// </summary>
        /// <exception cref="CantConvertException">IECPropertyValue cannot convert to/from a <see cref="Double"/> argument are too.</exception>
        public virtual double                 DoubleValue
            {
            get { throw new ECObjectsException.CantConvert(Property.Type.Name, "Double"); }
            set { throw new ECObjectsException.CantConvert("Double", Property.Type.Name); }
            }

        /// <summary>
        /// Gets a double value.
        /// </summary>
        /// <param name="doubleValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when ’null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public virtual bool TryGetDoubleValue (out double doubleValue)
            {
            doubleValue = 0.0;
            return false;
            }

        #endregion

        #region Object Value Support

        /// <summary>
        /// Gets or sets a native value.
        /// <para>
        /// Each type of ECPropertyValue defines what type of native value it contains.
        /// The definition is extensible using <seealso cref="Bentley.ECObjects.ECObjects.ToNative">ECObjects.ToNative</seealso> and
        /// <seealso cref="Bentley.ECObjects.ECObjects.FromNative">ECObjects.FromNative</seealso>
        /// </para>
        /// </summary>
        /// <exception cref="AccessNullValueException">IECPropertyValue is Null.</exception>
        /// <exception cref="CantConvertException">IECPropertyValue is Null or argument cannot convert to or from a native value.</exception>
        abstract public object           NativeValue { get; set; }

        /// <summary>
        /// Try to get a native value.
        /// <para>
        /// Each type of ECPropertyValue defines what type of native value it contains.
        /// The definition is extensible using <seealso cref="Bentley.ECObjects.ECObjects.ToNative">ECObjects.ToNative</seealso> and
        /// <seealso cref="Bentley.ECObjects.ECObjects.FromNative">ECObjects.FromNative</seealso>
        /// </para>
        /// </summary>
        /// <param name="nativeValue">If successful values will be in nativeValue.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when ’null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return an empty string. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public virtual bool TryGetNativeValue (out object nativeValue)
            {
            nativeValue = null;
            return false;
            }

        /// <summary>
        /// Gets or sets a value that is convertible into an <see cref="IGeometry"/>'s value.
        /// </summary>
        /// <remarks>
        /// See <see cref="IECGeometryPropertyValueProvider.GeometryValue"/>.
        /// </remarks>
        /// <exception cref="CantConvertException">IECPropertyValue cannot convert to/from an <see cref="IGeometry"/> argument are too.</exception>
        public virtual IGeometry GeometryValue
            {
            // Unlike the integer and double defaults, geometry conversion failures pass through
            // the throwing policy.
            get { throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (Property.Type.Name, typeof(IGeometry).Name)); }
            set { throw ThrowingPolicy.Apply (new ECObjectsException.CantConvert (value.GetType().Name, Property.Type.Name)); }
            }

        /// <summary>
        /// Try to get an <see cref="IGeometry"/> value from this <see cref="IECPropertyValue"/> value.
        /// </summary>
        /// <param name="geometryValue"> If successful the geometry value will be in geometryValue.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when ’null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return an empty string. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public virtual bool TryGetGeometryValue (out IGeometry geometryValue)
            {
            geometryValue = null;
            return false;
            }

        #endregion

        #region IECPropertyValue Access String & Array index Handling

        /// <summary>
        /// Gets a string that uniquely identifies this value relative to the containing instance.
        /// </summary>
        /// <remarks>
        /// Property value access strings are built by appending the property name to the access string of the value container.
        /// <para>
        /// For example, if the instance is of a class named POI with an member property named Name, then the access string will be "Name".
        /// </para>
        /// <para>
        /// For structs and arrays, more components are added.
        /// </para>
        /// <para>
        /// Arrays are appended using [n] where n is the index of the item.
        /// </para>
        /// <para>
        /// For structs, a '.', period, is used to separate the component containing the struct from the name of the property.
        /// </para>
        /// </remarks>
        /// <example>
        /// For a Name property in a POI class
        /// <code>
        /// instance.4ecProperty["Name"].AccessString == instance.AccessString + ".Name";
        /// </code>
        /// For an Info property of type Info in a POI class
        /// <code>
        /// instance.4ecProperty["Info.Desc"].AccessString == instance.AccessString + ".Info.Desc";
        /// </code>
        /// For an Aliases property of type string[] in a POI class
        /// <code>
        /// instance.4ecProperty["Aliases[2]"].AccessString == instance.AccessString + ".Aliases[2]";
        /// </code>
        /// </example>
        public string     AccessString { get { return ECPropertyValue.BuildAccessString (this, m_container as IECPropertyValue, Property); }    }

        /// <summary>
        /// Builds the full access string from the components available.
        /// </summary>
        /// <param name="propertyValue">The property value for which to build an access string. If null no access string can be created.</param>
        /// <param name="parentContainer">Possibly null parent of the property value for which to build an access string.
        /// The parent should be a containing struct or array.</param>
        /// <param name="propertyToUseForName">The property to use to access the name for the final property value. This
        /// is useful in the case of a parent property of StructElement where a name of StructElement is unhelpful.</param>
        internal static string BuildAccessString (IECPropertyValue propertyValue, IECPropertyValue parentContainer, IECProperty propertyToUseForName)
            {
            IECPropertyValue parentProperty = parentContainer;

            string accessString;

            // An array index of -1 marks a value that is not an array element. Any other index
            // requires a parent array value.
            int    arrayIndex = propertyValue.ArrayIndex;

            if (-1 != arrayIndex)
                {
                if (null == parentProperty)
                    throw ThrowingPolicy.Apply (new ECObjectsException.PropertyContainerMissing(propertyToUseForName.Name));

                // Array elements take their index, not a name. With a parent access string
                // "Aliases" and index 2 this gives "Aliases[2]".
                accessString = string.Format ("{0}[{1}]", parentProperty.AccessString, arrayIndex);
                }
            else if (null != parentProperty)
                {
                // Struct members join with a period. With a parent "Info" and property Desc this
                // gives "Info.Desc".
                accessString = string.Format ("{0}.{1}", parentProperty.AccessString, propertyToUseForName.Name);
                }
            else
                {
                // A value with no parent property value gets the bare property name, even when its
                // container is an instance.
                accessString = propertyToUseForName.Name;
                }

            return accessString;
            }


        /// <summary>
        /// Gets the index into an array of value for this value.
        /// </summary>
        public int          ArrayIndex { get { return m_arrayIndex; }    }

        #endregion

        #region IECPropertyValue Validation

        /// <summary>
        /// Attempts to determine if the specified object is a valid value for this <see cref="ECPropertyValue"/>.
        /// The base implementation accepts every value.
        /// </summary>
        /// <param name="value">The value which to validate.</param>
        public virtual void Validate(object value)
            {
            }

        #endregion

        #region IECDump Interface

        /// <summary>
        /// Used to dump the contents of this ECPropertyValue to a Trace object for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public virtual void Dump(TextWriter output, string linePrefix)
            {
            // Every override calls this first, so a null writer is rejected before any dump line
            // is written.
            if (null == output)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "output");
            }

        #endregion

        /// <summary>
        /// Clone as IECPropertyValue 
        /// </summary>
        /// <returns>Clone as IECPropertyValue</returns>
        public virtual IECPropertyValue Clone(IECValueContainer container)
            {
            // Subclasses that can be copied override this. The base returns null rather than a
            // copy.
            return null;
            }

        } // ECPropertyValue

    #endregion ECPropertyValue

    #region ECPrimitiveValue

    /// <summary>
    /// Implementation of <see cref="IECPropertyValue"/> specialized for the various supported primitive types.
    /// </summary>
    [Serializable()]
    public abstract class ECPrimitiveValue : ECPropertyValue
        {
        #region Constructor & Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        protected ECPrimitiveValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {
            }

        #endregion

        #region IECPropertyValue properties and methods

        /// <summary>
        /// Returns true if the <see cref="ECPropertyValue"/> represents a primitive 
        /// type to the schema. 
        /// </summary>
        public override bool       IsPrimitive
            {
            get { return true; }
            }

        /// <summary>
        /// Attempts to determine if the specified object is a valid value for this <see cref="ECPropertyValue"/>
        /// as defined by the <see cref="IECProperty"/> definition. Invalid values throw ECObjectsException.Validation.
        /// </summary>
        /// <param name="value">The value which to validate.</param>
        public override void       Validate(object value)
            {
            IECProperty property = Property;

            if (null != property)
                {
                IECValidatorDelegate validator = property.Validator;

                if (null != validator)
                    {
                    // A validator on the property replaces the range check completely, so the
                    // minimum and maximum are not consulted when a validator is present.
                    validator (this, value);
                    }
                else
                    {
                    IComparable comparable = value as IComparable;

                    // Values that are not IComparable skip the range check entirely.
                    if (null == comparable)
                        return;

                    IComparable comparableMinimum = property.MinimumValue as IComparable;

                    if (null != comparableMinimum)
                        {
                        // The comparison uses the value's own CompareTo. The limits must therefore
                        // be of a type that CompareTo accepts, for example an int limit for an int
                        // value.
                        if (comparable.CompareTo(comparableMinimum) < 0)
                            throw new ECObjectsException.Validation ("MinimumValue", value, comparableMinimum);
                        }

                    IComparable comparableMaximum = property.MaximumValue as IComparable;

                    if (null != comparableMaximum)
                        {
                        // The limits are inclusive: a value equal to MaximumValue passes.
                        if (comparable.CompareTo(comparableMaximum) > 0)
                            throw new ECObjectsException.Validation ("MaximumValue", value, comparableMaximum);
                        }
                    }
                }
            }

        #endregion

        #region IECPropertyValue & IECValue Writeability Checking

        /// <summary>
        /// Throws a ReadOnly exception if the value cannot be modified in its current locaiton.
        /// </summary>
        protected internal virtual void CheckReadOnly()
            {
            // An enclosing read-only instance blocks every edit, whether or not this value is
            // null.
            IECInstance instance = Instance;

            if (null != instance && instance.IsReadOnly)
                throw new ECObjectsException.ReadOnly (this);

            // The property's read-only flag is checked only once a value is present, so a value
            // that is still null can receive its first assignment even when the property is
            // read-only. After that, further edits are refused.
            if (!IsNull && Property.IsReadOnly)
                throw new ECObjectsException.ReadOnly (this);
            }

        #endregion

        #region IECDump Interface

        /// <summary>
        /// Used to dump the contents of this ECPropertyValue to a Trace object for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            // A null prefix is treated as an empty string so that the concatenation below prints
            // nothing in its place.
            if (null == linePrefix) linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                }
            }
        #endregion
        } // ECPrimitiveValue

    #endregion ECPrimitiveValue

    #region ECIntegerValue

    /// <summary>
    /// Implementation of <see cref="IECPropertyValue"/> specialized for values of <see cref="PrimitiveType.Integer"/>.
    /// </summary>
    [Serializable()]
    public class ECIntegerValue : ECPrimitiveValue
        {
        #region Member Variables

        private int         m_intValue;
        private bool        m_isNull;

        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        public ECIntegerValue (IECProperty property, IECValueContainer container, int arrayIndex)  : base (property, container, arrayIndex)
            {       
            // New values start out null. The stored zero has no meaning until IsNull turns false.
            m_intValue = 0;
            m_isNull  = true;
            }

        #endregion

        #region IECPropertyValue Properties & Methods

        /// <summary>
        /// Gets whether this property is Null
        /// </summary>
        public override bool IsNull { get {return m_isNull; }   }

        /// <summary>
        /// Sets this property value to Null
        /// </summary>
        public override void SetToNull()
            {
            // Clearing resets the stored integer to zero so that a later read through
            // InternalValue never shows the old number. The change notice still goes out even when
            // the value was already null.
            m_intValue  = 0;
            m_isNull    = true;

            IECInstance instance = Instance;
            if (instance != null)
                instance.OnECPropertyValueChanged (this);
            }


        /// <summary>
        /// Gets or sets the value of this value as a <see cref="String"/>.
        /// </summary>
        /// <exception cref="CantConvertException">If this value can not be represented as a string.</exception>
        public override string StringValue 
            {
            // The invariant "d" format keeps the text free of culture-specific signs or grouping.
            // For example, -1234 always becomes "-1234".
            get { return IntValue.ToString ("d", NumberFormatInfo.InvariantInfo);	        }
            set { IntValue = ECObjects.StringToInt(value);			                        }
            }

        /// <summary>
        /// Gets the value of this value as a String.
        /// </summary>
        /// <param name="stringValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            // InternalValue is read directly because IsNull has already been checked, which avoids
            // the exception path in IntValue.
            stringValue = InternalValue.ToString ("d", NumberFormatInfo.InvariantInfo);
            return true;
            }

        /// <summary>
        /// Gets or sets the integer value directly.
        /// <note>Internal use only. Does not perform value change notification.</note>
        /// </summary>
        protected virtual int InternalValue
            {
            // Writes through InternalValue skip the read-only check, validation and the change
            // notice. Subclasses can override it to store the integer elsewhere.
            get { return m_intValue;    }
            set { m_intValue = value;   }
            }

        /// <summary>
        /// Gets or sets an integral value.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to an <see cref="Int32"/> and the argument cannot convert from an <see cref="Int32"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override int IntValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return InternalValue;
                }
            set
                {
                // The read-only check comes before the equality test, so assigning the current
                // value to read-only data still throws.
                CheckReadOnly();

                // An equal non-null value returns here before Validate and before the change
                // notice, so assigning the same value twice raises one notification. A null value
                // always continues, even when the new value equals the stored zero, because it has
                // to become non-null.
                if (!IsNull && value == InternalValue)
                    return; // unchanged

                // Validation runs before any field is written, so a value rejected here leaves
                // both the stored value and the null flag untouched.
                Validate (value);

                InternalValue = value;	
                // The null flag is cleared only after the value is stored, so IsNull turns false
                // only once a real value is present.
                m_isNull = false;

                // Instance walks up the container chain on every call. The owning record is
                // notified only when some ancestor is an IECInstance, so a detached value changes
                // silently.
                var instance = Instance;
                if (instance != null)
                    instance.OnECPropertyValueChanged(this);
                }
            }

        /// <summary>
        /// Gets an integer value.
        /// </summary>
        /// <param name="intValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public override bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            intValue = InternalValue;
            return true;
            }


        /// <summary>
        /// Gets or sets a double value.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to an <see cref="Int32"/> and the argument cannot convert from an <see cref="Int32"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override double DoubleValue  
            {
            get { return IntValue;      }
            // The cast truncates toward zero, so 2.9 is stored as 2 and -2.9 as -2.
            set { IntValue = (int)value;}
            }

        /// <inheritdoc/>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = InternalValue;
            return true;
            }

        /// <summary>
        /// Gets or sets a value of this value as an <see cref="Int32"/>. For an ECIntegerValue this is an integral value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This value is null.</exception>
        /// <exception cref="CantConvertException">This value cannot convert to an <see cref="Int32"/> and the argument cannot convert from an <see cref="Int32"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override object NativeValue
            {        
            get { return IntValue;      }
            // The unboxing cast needs a boxed int exactly. A boxed long or double throws
            // InvalidCastException instead of converting.
            set { IntValue = (int)value;}
            }

        /// <summary>
        /// Gets an native integer value (<see cref="Int32"/>) of this value if possible.
        /// </summary>
        /// <param name="nativeValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = InternalValue;
            return true;
            }

        #endregion

        #region Debug Dump Method

        /// <summary>
        /// Used to dump the contents of this value to a TextWriter for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix) linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "IECIntegerValue.IntValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine("{0}IECIntegerValue.IntValue = <{1}>",      linePrefix, IntValue);
                }
            }

        #endregion

        #region IECPropertyValue.Clone() virtual implementation

        /// <summary>
        /// Clone this ECPropertyvalue
        /// </summary>
        /// <returns>The cloned ECPropertyValue</returns>
        /// <param name="container">The new owner container for the cloned ECPropertyvalue</param>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            ECIntegerValue ECValue = new ECIntegerValue(this.Property, container, this.ArrayIndex);
            // A null source is copied by leaving the new value null. The copy is filled through
            // the public setter, so validation, read-only checks and notification apply to the new
            // container.
            if (!IsNull)
                ECValue.IntValue = IntValue;

            return ECValue;
            }

        #endregion
        }

    #endregion

    #region ECLongValue

    /// <summary>
    /// Implementation of <see cref="IECPropertyValue"/> specialized for values of <see cref="PrimitiveType.Long"/>.
    /// </summary>
    [Serializable()]
    public class ECLongValue : ECPrimitiveValue
        {
        #region Member Variables

        private long m_longValue;
        private bool m_isNull;

        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        public ECLongValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {
            // New long values start out null, as the integer type does.
            m_longValue = 0;
            m_isNull    = true;
            }

        #endregion

        #region IECPropertyValue Properties & Methods

        /// <summary>
        /// Gets the underlying integer value into a form that is readable by a person. 
        /// The integer value is formatted using the NumberFormatInfo.InvariantInfo class.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot be converted to a <see cref="System.String"/> and the argument cannot be converted from a string.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        /// <returns>The value converted to a string.</returns>
        public override string StringValue
            {
            get { return LongValue.ToString("d", NumberFormatInfo.InvariantInfo); }
            set
                { 
                // An empty string is ignored: the value keeps its previous contents and does not
                // become null.
                if (0 < value.Length)
                    { 
                    long longValue;

                    try
                        {
                        // try to convert string to long
                        longValue = long.Parse (value, NumberFormatInfo.InvariantInfo);
                        }
                    catch
                        {
                        // Any parse failure, including a value beyond the range of a long, is
                        // reported as a CantConvert from string to long.
                        throw new ECObjectsException.CantConvert ("string", "long"); // Throw our exception instead.
                        }

                    LongValue = longValue; 
                    }
                } 
            }

        /// <summary>
        /// Gets the value of this value as a String.
        /// </summary>
        /// <param name="stringValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = m_longValue.ToString ("d", NumberFormatInfo.InvariantInfo);
            return true;
            }

        /// <summary>
        /// Gets or Sets the underlying <see cref="Int64"/> value of this property.
        /// </summary>
        /// <exception cref="AccessNullValueException">This values is null when the value is acccessed.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        /// <returns>The native <see cref="Int64"/> value.</returns>
        public virtual long LongValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return m_longValue;
                }
            set 
                { 
                CheckReadOnly();

                // An equal non-null value returns before Validate and before the change notice, as
                // in the integer setter.
                if (!IsNull && value == m_longValue)
                    return; // unchanged

                Validate (value);

                m_longValue = value;	

                m_isNull = false;

                var instance = Instance;
                if (instance != null)
                    instance.OnECPropertyValueChanged(this);
                } 
            }

        /// <summary>
        /// Gets an long value.
        /// <param name="longValue">If successful it will contain the value.</param>
        /// </summary>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        /// <returns>True if value retrieved</returns>
        public virtual bool TryGetLongValue (out long longValue)
            {
            if (IsNull)
                {
                longValue = 0;
                return false;
                }

            longValue = m_longValue;
            return true;
            }

        private bool CanConvertToInt (long longValue)
            {
            // The range is inclusive at both ends. For example, 2147483647 converts, while
            // 2147483648 does not.
            if (longValue > int.MaxValue || longValue < int.MinValue)
                return false;

            return true;
            }

        /// <summary>
        /// Gets or sets the value as an Integer.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to an <see cref="Int32"/> and the argument cannot convert from an <see cref="Int32"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override int IntValue
            {
            get 
                {
                long longValue = LongValue;

                if (CanConvertToInt (longValue))
                    return (int)longValue;

                throw new ECObjectsException.CantConvert ("Long", "Int");
                }
            // Every int fits in a long, so this setter needs no range check.
            set { LongValue = value; }
            }

        /// <summary>
        /// Gets an integer value.
        /// </summary>
        /// <param name="intValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public override bool TryGetIntValue (out int intValue)
            {
            // Out-of-range values fail here without an exception, while IntValue throws
            // CantConvert for the same values.
            if (IsNull || !CanConvertToInt (m_longValue))
                {
                intValue = 0;
                return false;
                }

            intValue = (int)m_longValue;
            return true;
            }


        /// <summary>
        /// Gets or sets a double value.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to a <see cref="Double"/> and the argument cannot convert from a <see cref="Double"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override double DoubleValue
            {
            // Longs above 2^53 in magnitude lose precision as a double. For example,
            // 9007199254740993 reads back as 9007199254740992.
            get { return LongValue; }
            set 
                {
                CheckReadOnly();
                // The cast truncates the fraction, so 3.7 is stored as 3.
                LongValue = (long)value; 
                }
            }

        /// <inheritdoc/>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = m_longValue;
            return true;
            }

        /// <summary>
        /// Gets or sets a native value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This value is null.</exception>
        /// <exception cref="CantConvertException">This value cannot convert to a native type and the argument cannot convert from a native type.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override object NativeValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return LongValue;
                }
            // The unboxing cast needs a boxed long exactly. A boxed int throws
            // InvalidCastException.
            set { LongValue = (long)value; }
            }

        /// <summary>
        /// Gets a native value.
        /// </summary>
        /// <param name="nativeValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = m_longValue;
            return true;
            }

        /// <summary>
        /// Gets whether this property is Null
        /// </summary>
        public override bool IsNull { get {return m_isNull; }   }

        /// <summary>
        /// Sets this property value to Null
        /// </summary>
        public override void SetToNull()
            {
            m_longValue = 0;
            m_isNull    = true;

            var instance = Instance;
            if (instance != null)
                instance.OnECPropertyValueChanged(this);
            }

        #endregion

        #region Debug Dump Method

        /// <summary>
        /// Used to dump the contents of this value to a TextWriter for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix) linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "IECLongValue.IntValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine("{0}IECLongValue.IntValue = <{1}",          linePrefix, LongValue);
                }
            }

        #endregion

        #region IECPropertyValue.Clone() virtual implementation

        /// <summary>
        /// Clone this ECPropertyvalue
        /// </summary>
        /// <returns>The cloned ECPropertyValue</returns>
        /// <param name="container">The new owner container for the cloned ECPropertyvalue</param>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            ECLongValue ECValue = new ECLongValue(this.Property, container, this.ArrayIndex);
            // A null source yields a null copy. A non-null value goes through LongValue, so the
            // copy is checked and announced in its new container.
            if (!IsNull)
                ECValue.LongValue = LongValue;

            return ECValue;
            }

        #endregion
        } // ECLongValue

    #endregion ECLongValue

    #region ECBooleanValue


    /// <summary>
    /// Implementation of <see cref="IECPropertyValue"/> specialized for values of <see cref="PrimitiveType.Boolean"/>.
    /// </summary>
    [Serializable()]
    public class ECBooleanValue : ECPrimitiveValue
        {
        #region Member Variables

        private bool        m_boolValue;
        private bool        m_isNull;

        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        public ECBooleanValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {
            m_boolValue = false;
            m_isNull    = true;
            }

        #endregion

        #region IECPropertyValue Properties & Methods

        /// <summary>
        /// Gets the boolean value as a <see cref="String"/>.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to a <see cref="System.String"/> and the argument cannot convert from a string.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        /// <returns>The value converted to a string.</returns>
        public override string StringValue
            {
            // bool.ToString ignores the format provider and always yields "True" or "False".
            get { return this.BooleanValue.ToString (NumberFormatInfo.InvariantInfo); } 
            set { this.BooleanValue = ECObjects.StringToBoolean (value); }
            }

        /// <inheritdoc/>
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = m_boolValue.ToString (NumberFormatInfo.InvariantInfo);
            return true;
            }

        /// <summary>
        /// Gets or Sets the underlying <see cref="Boolean"/> value of this property.
        /// </summary>
        /// <returns>The native <see cref="Boolean"/> value.</returns>
        /// <remarks>
        /// For this type of value, IntValues map to 0=>false, 1=>true, and DoubleValues map to 0.0 => false, 1.0 => true.
        /// </remarks>
        /// <exception cref="AccessNullValueException">This values is null when the value is acccessed.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override int IntValue
            {
            get 
                {
                if (this.BooleanValue)
                    return 1;

                return 0;
                }
            // Any non-zero integer maps to true, not only 1. For example, 5 becomes true and reads
            // back as 1.
            set { this.BooleanValue = (0 == value) ? false : true; }
            }

        /// <inheritdoc/>
        public override bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            intValue = m_boolValue ? 1 : 0;
            return true;
            }

        /// <summary>
        /// Gets or sets a double value.
        /// </summary>
        /// <remarks>
        /// For this type of value, IntValues map to 0=>false, 1=>true, and DoubleValues map to 0.0 => false, 1.0 => true.
        /// </remarks>
        /// <exception cref="AccessNullValueException">This values is null when the value is acccessed.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override double DoubleValue
            {
            get
                {
                if (this.BooleanValue)
                    return 1.0;

                return 0.0;
                }
            // Only exactly 0.0 maps to false. 0.1 and NaN both become true.
            set { this.BooleanValue = (0.0 == value) ? false : true; }
            }

        /// <inheritdoc/>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = m_boolValue ? 1.0 : 0.0;
            return true;
            }

        /// <summary>
        /// Gets or sets a value of this value as an <see cref="Boolean"/>.
        /// </summary>
        /// <exception cref="AccessNullValueException">This value is null.</exception>
        /// <exception cref="CantConvertException">This value is ReadOnly.</exception>
        public override object NativeValue
            {
            get { return this.BooleanValue; }
            // The unboxing cast needs a boxed bool. Other types throw InvalidCastException.
            set { this.BooleanValue = (bool)value; }
            }

        /// <inheritdoc/>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = m_boolValue;
            return true;
            }

        /// <summary>
        /// Gets or Sets the underlying <see cref="Boolean"/> value of this value.
        /// </summary>
        /// <remarks>
        /// This method is defined for the benefit of client applications. The reason is that it's not 100% clear what return value
        /// is best when the value is acccessed when it's null. One possibility is to throw an exception. Another possibility is
        /// to return <c>false</c>. A client application might want to treat a null value as a special case. This helper methods solves
        /// this problem in a consistent way by using TryGet semantics.
        /// </remarks>
        /// <exception cref="AccessNullValueException">This values is null when the value is acccessed.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public virtual bool BooleanValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));
                
                return m_boolValue;
                }
            set 
                { 
                CheckReadOnly();

                // A null value always continues, even when false is assigned, so that the flag
                // clears and the owner is notified.
                if (!IsNull && value == m_boolValue)
                    return; // unchanged

                Validate (value);

                m_boolValue = value;	
                m_isNull    = false;

                var instance = Instance;
                if (instance != null)
                    instance.OnECPropertyValueChanged(this);
                }
            }

        /// <summary>
        /// Gets a boolean value.
        /// </summary>
        /// <returns>False if this value is null.</returns>
        /// <param name="booleanValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public virtual bool TryGetBooleanValue (out bool booleanValue)
            {
            if (IsNull)
                {
                booleanValue = false;
                return false;
                }

            booleanValue = m_boolValue;
            return true;
            }

        /// <summary>
        /// Gets whether this property is Null
        /// </summary>
        public override bool IsNull { get {return m_isNull; }   }

        /// <summary>
        /// Sets this property value to Null
        /// </summary>
        public override void SetToNull()
            {
            m_boolValue = false;
            m_isNull    = true;

            var instance = Instance;
            if (instance != null)
                instance.OnECPropertyValueChanged(this);
            }
        #endregion

        #region Debug Dump Method

        /// <summary>
        /// Used to dump the contents of this value to a TextWriter for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix) linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "IECBooleanValue.BooleanValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);  
                output.WriteLine("{0}IECBooleanValue.BooleanValue = <{1}",   linePrefix, BooleanValue);  
                }
            }
        #endregion

        #region IECPropertyValue.Clone() virtual implementation

        /// <summary>
        /// Clone this ECPropertyvalue
        /// </summary>
        /// <returns>The cloned ECPropertyValue</returns>
        /// <param name="container">The new owner container for the cloned ECPropertyvalue</param>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            ECBooleanValue ECValue = new ECBooleanValue(this.Property, container, this.ArrayIndex);
            // A null source yields a null copy. A non-null value is assigned through the checked
            // setter.
            if (!IsNull)
                ECValue.BooleanValue = BooleanValue;

            return ECValue;
            }

        #endregion
        }


    #endregion ECBooleanValue

    #region ECDoubleValue

    /// <summary>
    /// Implementation of <see cref="IECPropertyValue"/> specialized for values of <see cref="PrimitiveType.Double"/>.
    /// </summary>
    [Serializable()]
    public class ECDoubleValue : ECPrimitiveValue
        {
        #region Member Variables

        private double      m_doubleValue;
        private bool        m_isNull;

        #endregion                             

        #region Constructor & Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        public ECDoubleValue (IECProperty property, IECValueContainer container, int arrayIndex)  : base (property, container, arrayIndex)
            {       
            m_doubleValue = 0;
            m_isNull      = true;
            }

        #endregion

        #region IECPropertyValue Properties & Methods

        /// <summary>
        /// Gets or sets the underlying <see cref="Double"/> value.
        /// <note>Internal use only. Does not perform value change notification.</note>
        /// </summary>
        protected virtual double InternalValue
            {
            get { return m_doubleValue;            }
            set { m_doubleValue = value;         }
            }

        /// <summary>
        /// Gets the <see cref="DoubleValue"/> as a round-trip string.
        /// </summary>
        public override string XmlStringValue
            {
            // The "r" round-trip format keeps every bit of the double, so the XML text parses back
            // to the same value. StringValue uses "g", which need not.
            get { return DoubleValue.ToString ("r", NumberFormatInfo.InvariantInfo);	 }
            }

        /// <summary>
        /// Gets the a string value in a Bentley specific format that uses "g" format for internationalization support. 
        /// See <see cref="ECObjects.ToString(System.Double)"/>.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to a <see cref="System.String"/> and the argument cannot convert from a string.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        /// <returns>The value converted to a string.</returns>
        public override string StringValue 
            {
            // "g" without a provider follows the current culture, so the decimal separator can
            // differ between machines. XmlStringValue is invariant.
            get { return DoubleValue.ToString("g"); }
            set { DoubleValue = ECObjects.StringToDouble(value); }
            }

        /// <inheritdoc/>
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = InternalValue.ToString("g");
            return true;
            }

        internal static bool CanConvertToInt (double doubleValue)
            {
            // The negated form also rejects NaN, because every comparison with NaN is false.
            // Infinities fall outside the bounds as well.
            if (!(doubleValue <= int.MaxValue && doubleValue >= int.MinValue))
                return false;

            return true; 
            }

        /// <summary>
        /// Gets or sets an integral value.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to an <see cref="Int32"/> or the argument cannot convert from an <see cref="Int32"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override int IntValue
            {
            get 
                {
                double doubleValue = DoubleValue;

                if (CanConvertToInt (doubleValue))
                    return (int)doubleValue;

                throw new ECObjectsException.CantConvert ("Double", "Int");
                }
            // Every int is exact as a double, so this widening loses nothing.
            set { DoubleValue = value; }
            }

        /// <inheritdoc/>
        public override bool TryGetIntValue (out int intValue)
            {
            if (IsNull || !CanConvertToInt (InternalValue))
                {
                intValue = 0;
                return false;
                }

            intValue = (int)InternalValue;
            return true;
            }

        /// <summary>
        /// Gets or sets a double value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This value is null.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override double DoubleValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return InternalValue;
                }

            set 
                { 
                CheckReadOnly();

                // Equality here is ==, so NaN never compares equal. Assigning NaN again always
                // runs validation and raises a notice.
                if (!IsNull && value == InternalValue)
                    return; // unchanged

                Validate (value);

                InternalValue = value;	
                m_isNull      = false;

                var instance = Instance;
                if (instance != null)
                    instance.OnECPropertyValueChanged(this);
                }
            }

        /// <inheritdoc/>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            doubleValue = InternalValue;
            return true;
            }


        /// <summary>
        /// Gets or sets a native value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This value is null.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override object NativeValue
            {
            get 
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return (double)DoubleValue;
                }
            // The unboxing cast needs a boxed double. A boxed int or float throws
            // InvalidCastException.
            set { DoubleValue = (double)value; }
            }

        /// <inheritdoc/>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = InternalValue;
            return true;
            }

        /// <summary>
        /// Gets whether this property is Null
        /// </summary>
        public override bool IsNull { get {return m_isNull; }   }

        /// <summary>
        /// Sets this property value to Null
        /// </summary>
        public override void SetToNull()
            {
            // SetToNull clears through InternalValue, so a subclass that overrides it also sees
            // the reset.
            InternalValue = 0;
            m_isNull      = true;

            var instance = Instance;
            if (instance != null)
                instance.OnECPropertyValueChanged(this);
            }

        #endregion                   

        #region Debug Dump Method

        /// <summary>
        /// Used to dump the contents of this value to a TextWriter for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix) linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "IECDoubleValue.DoubleValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine("{0}IECDoubleValue.IntValue = <{1}",         linePrefix, DoubleValue);
                }
            }
        #endregion

        #region IECPropertyValue.Clone() virtual implementation

        /// <summary>
        /// Clone this ECPropertyvalue
        /// </summary>
        /// <returns>The cloned ECPropertyValue</returns>
        /// <param name="container">The new owner container for the cloned ECPropertyvalue</param>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            ECDoubleValue ECValue = new ECDoubleValue(this.Property, container, this.ArrayIndex);
            // A null source yields a null copy. A non-null value is assigned through the checked
            // setter.
            if (!IsNull)
                ECValue.DoubleValue = DoubleValue;

            return ECValue;
            }
        #endregion
        } // ECDoubleValue

    #endregion ECDoubleValue

    #region ECDateTimeValue

    /// <summary>
    /// Implementation of <see cref="IECPropertyValue"/> specialized for values of <see cref="PrimitiveType.DateTime"/>.
    /// </summary>
    [Serializable()]
    public class ECDateTimeValue : ECPrimitiveValue
        {         
        #region Member Variables

        private DateTime    m_dateTimeValue;
        private bool        m_isNull;

        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        public ECDateTimeValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {
            m_isNull       = true;
            m_dateTimeValue = DateTime.Now;
            }

        #endregion

        #region IECPropertyValue Properties & Methods

        /// <summary>
        /// Gets or sets the XML serialized string value of the <see cref="DateTimeValue"/>.
        /// </summary>
        public override string         XmlStringValue
            {
            // The XML form is the tick count, which records no DateTimeKind. A Utc or Local value
            // comes back through the setter with Unspecified kind.
            get { return string.Format ("{0:g}", m_dateTimeValue.Ticks); }
            // The ticks text must parse as a 64-bit integer. The DateTime constructor then rejects
            // counts outside the range of DateTime.
            set { DateTimeValue = new DateTime (ECObjects.StringToInt64 (value)); }
            }

        /// <summary>
        /// Gets or sets the value as a string containing a date-time value in the ISO 8601 date-time format [YYYY-MM-DDTHH:MM:SS]. See <see cref="ECObjects.ToString(System.DateTime)"/>.
        /// </summary>
        /// <exception cref="CantConvertException">This value cannot convert to a <see cref="System.String"/> and the argument cannot convert from a string.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        /// <returns>The value converted to a string.</returns>
        public override string             StringValue
            {
            // "s" is the sortable ISO 8601 pattern yyyy-MM-ddTHH:mm:ss. Fractions of a second are
            // dropped, so this form does not round-trip exactly.
            get { return DateTimeValue.ToString("s", DateTimeFormatInfo.InvariantInfo); }
            set
                {
                DateTime dateTime;
                ECObjects.StringToDateTime (out dateTime, value);
                DateTimeValue = dateTime;
                }
            }

        /// <inheritdoc/>
        public override bool            TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = m_dateTimeValue.ToString ("s", DateTimeFormatInfo.InvariantInfo);
            return true;
            }

        /// <summary>
        /// Gets or sets the underlying <see cref="DateTime"/> value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This value is null.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public virtual DateTime DateTimeValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return m_dateTimeValue;
                }
            set
                {
                CheckReadOnly();

                // DateTime.Equals compares ticks only, so two values that differ only in Kind
                // count as unchanged.
                if (!IsNull && DateTime.Equals(value, m_dateTimeValue))
                    return; // unchanged

                Validate (value);

                m_dateTimeValue = value;
                m_isNull       = false;

                var instance = Instance;
                if (instance != null)
                    instance.OnECPropertyValueChanged(this);
                }
            }

        /// <summary>
        /// Gets a datetime value.
        /// <param name="dateTimeValue">If successful it will contain the value.</param>
        /// </summary>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        /// <returns>True if value retrieved</returns>
        public virtual bool TryGetDateTimeValue (out DateTime dateTimeValue)
            {
            if (IsNull)
                {
                // A null value reports default(DateTime) here, not the placeholder stored in the
                // field.
                dateTimeValue = new DateTime();
                return false;
                }

            dateTimeValue = m_dateTimeValue;
            return true;
            }

        /// <summary>
        /// Gets or sets a value of this value a <see cref="DateTime"/>.
        /// </summary>
        /// <exception cref="AccessNullValueException">This values is null when the value is acccessed.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override object NativeValue
            {
            get { return DateTimeValue;                                 }
            // The unboxing cast needs a boxed DateTime. Other types throw InvalidCastException.
            set { DateTimeValue = (DateTime) value; }
            }

        /// <summary>
        /// Gets a native <see cref="DateTime"/> value of this value if possible.
        /// </summary>
        /// <param name="nativeValue">If successful it will contain the value.</param>
        /// <remarks>
        /// This helper method is defined for the benefit of client applications. The reason is that it's
        /// not 100% clear what return value is best when 'null value' property is accessed. One
        /// possibility is to throw an exception. Another possibility is to return a default value. A client
        /// application might want to treat a null value as a special case. This helper methods solves this
        /// problem in a consistent way by using TryGet semantics.
        /// </remarks>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = m_dateTimeValue;
            return true;
            }

        /// <summary>
        /// Gets whether this property is Null
        /// </summary>
        public override bool IsNull { get {return m_isNull; }   }

        /// <summary>
        /// Sets this property value to Null
        /// </summary>
        public override void SetToNull()
            {
            m_dateTimeValue = DateTime.Now;
            m_isNull       = true;

            var instance = Instance;
            if (instance != null)
                instance.OnECPropertyValueChanged(this);
            }

        #endregion

        #region Debug Dump Method

        /// <summary>
        /// Used to dump the contents of this value to a TextWriter for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix) linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                output.WriteLine(linePrefix + "IECDateTimeValue.DateTimeValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                output.WriteLine("{0}IECDateTimeValue.DateTimeValue = <{1}", linePrefix, DateTimeValue);
                }
            }

        #endregion

        #region IECPropertyValue.Clone() virtual implementation

        /// <summary>
        /// Clone this ECPropertyvalue
        /// </summary>
        /// <returns>The cloned ECPropertyValue</returns>
        /// <param name="container">The new owner container for the cloned ECPropertyvalue</param>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            ECDateTimeValue ECValue = new ECDateTimeValue(this.Property, container, this.ArrayIndex);
            // A null source yields a null copy. The new value's own placeholder is left in place
            // until it is assigned.
            if (!IsNull)
                ECValue.DateTimeValue = DateTimeValue;

            return ECValue;
            }

        #endregion
        } // ECDateTimeValue

    #endregion ECDateTimeValue

    #region ECStringValue

    /// <summary>
    /// Implementation of <see cref="IECPropertyValue"/> specialized for values of <see cref="PrimitiveType.String"/>.
    /// </summary>
    [DebuggerDisplay ("{StringValue}")]
    [Serializable()]
    public class ECStringValue : ECPrimitiveValue
        {
        #region Member Varirables

        /// <summary>
        /// A null reference is the null state here. Unlike the other holders, this one has no
        /// separate flag.
        /// </summary>
        private string m_stringValue;

        #endregion

        #region Constructor & Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">Reference to the property providing the schema semantics of this value.</param>
        /// <param name="container">The containing value if this value has been assigned to or retrieved from an <see cref="IECValueContainer"/>. Otherwise pass null.</param>
        /// <param name="arrayIndex">The index supplied to the native value or -1 if this value is not an array.</param>
        public ECStringValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {
            }

        #endregion

        #region IECPropertyValue Properties & Methods

        /// <summary>
        /// Gets or sets the value of this value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This values is null.</exception>
        /// <exception cref="CantConvertException">This value cannot convert to a <see cref="System.String"/> and the argument cannot convert from a string.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override string StringValue
            {
            get
                {
                if (IsNull)
                    throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));

                return  InternalValue;
                }
            set
                {
                CheckReadOnly();

                // The null check happens in the getter only. Assigning null through this setter
                // clears the value with notification, and assigning null again returns here as
                // unchanged.
                if (value == InternalValue)
                    return; // unchanged

                // The comparison is by string content, so equal text held in a different string
                // object raises no notice.
                Validate (value);

                InternalValue  = value;	

                var instance = Instance;
                if (instance != null)
                    instance.OnECPropertyValueChanged(this);
                }
            }

        /// <inheritdoc/>
        public override bool TryGetStringValue (out string stringValue)
            {
            if (IsNull)
                {
                stringValue = null;
                return false;
                }

            stringValue = StringValueWithoutNullCheck;
            return true;
            }

        /// <summary>
        /// Gets or sets an integral value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This values is null.</exception>
        /// <exception cref="CantConvertException">This value cannot convert to an <see cref="Int32"/> and the argument cannot convert from an <see cref="Int32"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override int IntValue
            {
            get { return ECObjects.StringToInt(StringValue); }
            // ToString without a provider uses the current culture. IntValue reads back through
            // StringToInt.
            set { StringValue = value.ToString(); }
            }

        /// <inheritdoc/>
        public override bool TryGetIntValue (out int intValue)
            {
            if (IsNull)
                {
                intValue = 0;
                return false;
                }

            try
                {
                // Only CantConvert is caught. Any other exception from the conversion still
                // propagates.
                intValue = ECObjects.StringToInt(StringValueWithoutNullCheck);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                intValue = 0;
                return false;
                }
            }

        /// <summary>
        /// Gets or sets a double value.
        /// </summary>
        /// <exception cref="AccessNullValueException">This values is null.</exception>
        /// <exception cref="CantConvertException">This value cannot convert to a <see cref="Double"/> and the argument cannot convert from a <see cref="Double"/>.</exception>
        /// <exception cref="ReadOnlyException">This value is ReadOnly.</exception>
        public override double DoubleValue
            {
            get { return ECObjects.StringToDouble(StringValue); }
            // Formats with the invariant culture, so StringToDouble parses the text back
            // regardless of the user's locale.
            set { StringValue = value.ToString(CultureInfo.InvariantCulture); }
            }

        /// <inheritdoc/>
        public override bool TryGetDoubleValue (out double doubleValue)
            {
            if (IsNull)
                {
                doubleValue = 0;
                return false;
                }

            try
                {
                doubleValue = ECObjects.StringToDouble(StringValueWithoutNullCheck);
                return true;
                }
            catch (ECObjectsException.CantConvert)
                {
                doubleValue = 0;
                return false;
                }
            }


        /// <summary>
        /// Gets or sets a native value.
        /// </summary>
        /// <remarks>Since this value type is already stored in a string representation, setting the native value is equivalent to setting the
        /// string value.</remarks>
        public override object NativeValue
            {
            get { return StringValue; }
            set
                {
                // GetType is called on the argument, so a null argument throws
                // NullReferenceException here instead of clearing the value.
                if (value.GetType() == typeof(ECStringValue))
                    {
                    ECStringValue str = value as ECStringValue;
                    // An ECStringValue argument contributes its text, and the getter throws if
                    // that source value is null.
                    StringValue = str.StringValue;
                    }
                else
                    StringValue = (string)value;
                }
            }

        /// <inheritdoc/>
        public override bool TryGetNativeValue (out object nativeValue)
            {
            if (IsNull)
                {
                nativeValue = null;
                return false;
                }

            nativeValue = StringValueWithoutNullCheck;
            return true;
            }

        /// <summary>
        /// Gets whether this property is Null
        /// </summary>
        public override bool IsNull { get { return null == StringValueWithoutNullCheck; }   }

        /// <summary>
        /// Sets the string value of this property.
        /// <para>Internal use only. Does not perform value change notification.</para>
        /// </summary>
        protected internal string InternalStringValue { get { return InternalValue; } set { InternalValue = value; } }

        /// <summary>
        /// INTERNAL USE ONLY
        /// </summary>
        protected internal virtual string InternalValue
            {
            get { return m_stringValue; }
            set { m_stringValue = value; }
            }

        /// <summary>
        /// Gets the string value without checking for a null value.
        /// </summary>
        /// <remarks>For additional protection from null values, use <see cref="TryGetStringValue"/> instead of this method or property.</remarks>
        protected virtual string StringValueWithoutNullCheck { get { return InternalValue; } }

        /// <summary>
        /// Sets this property value to Null
        /// </summary>
        public override void SetToNull()
            {
            // Clearing bypasses the setter, so read-only data can still be set to null here.
            InternalValue = null;

            var instance = Instance;
            if (instance != null)
                instance.OnECPropertyValueChanged(this);
            }

        #endregion

        #region Debug Dump Method

        /// <summary>
        /// Used to dump the contents of this value to a TextWriter for debugging purposes.
        /// </summary>
        ///<param name="output">TextWriter object to which to write dump information.</param>        
        ///<param name="linePrefix">The prefix to the dumped line of text.</param>
        public override void Dump(TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix) linePrefix = "";

            if (IsNull)
                {
                output.WriteLine(linePrefix + "IECPrimitiveValue.StringValue = NULL");
                }
            else
                {
                output.WriteLine("{0}IECPrimitiveValue.StringValue = <{1}>", linePrefix, StringValue);
                }
            }

        #endregion

        #region IECPropertyValue.Clone() virtual implementation

        /// <summary>
        /// Clone this ECPropertyvalue
        /// </summary>
        /// <returns>The cloned ECPropertyValue</returns>
        /// <param name="container">The new owner container for the cloned ECPropertyvalue</param>
        public override IECPropertyValue Clone(IECValueContainer container)
            {
            ECStringValue ECValue = new ECStringValue(this.Property, container, this.ArrayIndex);
            // A null source yields a null copy. A non-null source passes through the checked
            // StringValue setter into the new container.
            if (!IsNull)
                ECValue.StringValue = StringValue;

            return ECValue;
            }

        #endregion
        } // ECStringValue

    #endregion ECStringValue
    }
