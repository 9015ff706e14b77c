using System;
using System.IO;

using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.Geometry.Common;


namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A special PropertyValue that represents a "Null" value, which can be used with Primitives.
    /// NOTE, this is somewhat of an experimental feature.
    /// </summary>
    /// <remarks>
    /// <para>
    /// When getting values out of an <see cref="IECValueContainer"/> through an indexer (with "accessString"), you are always guarenteed to
    /// receive a valid <see cref="IECPropertyValue"/>. However, there is not a way to differentiate between a Property that has been assigned
    /// a "Null" value vs. a Property that hasn't be assigned any value. This only matter when the Property type is a primitive.
    /// </para>
    /// <para>
    /// When getting values out of an <see cref="IECValueContainer"/> through <see cref="IECValueContainer.GetPropertyValue(string)"/> an exception
    /// will be triggered if the Property value doesn't exist, forcing the user to call <see cref="IECValueContainer.SetPropertyValue(string, IECPropertyValue)"/>.
    /// However, if you do SetPropertyValue(name, PrimitiveValue_NULL), finding all NULL primitive values becomes much more expensive when there are a large
    /// amount of properties.
    /// </para>
    /// <para>
    /// To track this difference, NET offers a special <see cref="IECPropertyValue"/>, called <see cref="NullPropertyValue"/>. When assigning
    /// a primitive value to NullPropertyValue.Instance (which is an "instance" of this class) your goal is to set the value to a "Null" value.
    /// When using the class <see cref="IECInstance"/>'s <see cref="IECValueContainer"/> indexer you are gauranteed to get a valid, but NULL primitive for a Primitive property if it hasn't be assigned any value.</para>
    /// <para>
    /// Note that every property retrieved from this type will throw an exception when attempting to get a value from it.
    /// You should not set <see cref="IECValueContainer.SetPropertyValue(string, IECPropertyValue)"/> with this type, because when you attempt to retrieve it back
    /// you will recieve a different class of IECPropertyValue.
    /// </para>
    /// </remarks>
    [Serializable]
    internal class NullPropertyValue : ECPropertyValue
        {
        /// <summary>*  This is the non-array constructor.
        /// </summary>        
        /// <param name="property">The property which this value represents.</param>
        /// <param name="container">The <see cref="IECValueContainer"/> into which this value can be added.</param>
        /// <param name="arrayIndex">The index of this value if it is an array member.</param>
        internal NullPropertyValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex) { }

        /// <summary>
        /// Points this value at a property and container without copying. The enumerator calls it
        /// on a new value for each step.
        /// </summary>
        internal void SetForProperty (IECProperty property, IECNamedValueContainer container)
            {
            m_property  = property;
            m_container = container;
            }

        internal static NullPropertyValue s_singleInstance;
        internal static NullPropertyValue SingleInstance
            {
            get
                {
                // Created lazily with no property and no container, so it is only usable after
                // SetForProperty.
                if (null == s_singleInstance)
                    s_singleInstance = new NullPropertyValue (null, null, -1);
                
                return s_singleInstance;
                }
            }
           
        /// <summary>
        /// Returns true if this value is a primitive value (single value).
        /// </summary>
        public override bool IsPrimitive
            {
            // The type is taken from the property last assigned by SetForProperty.
            get { return Type is IECPrimitiveType; } 
            }

        /// <summary>
        /// Returns true if this value is a struct value (container for properties).
        /// </summary>
        public override bool IsStruct
            {
            get { return Type is IECClass; }
            }

        /// <summary>
        /// Returns true if this value is an array value (container of similar values).
        /// </summary>
        public override bool IsArray
            {
            get { return Type is IECArrayType; }
            }

        /// <summary>
        /// Returns true if this value is Null.  Note that Array's will not be Null, unless they are genuinely assigned null.
        /// Otherwise they will be an array with a count of 0.
        /// </summary>
        public override bool IsNull
            {
            // Always null, whatever property it currently stands for.
            get { return true; }
            }

        /// <summary>
        /// Forces the value of this object to Null.
        /// </summary>
        public override void SetToNull ()
            {
            // It's already Null.
            }

        /// <summary>
        /// Gets/Sets the value of the property represented by this PropertyValue as a string.
        /// </summary>
        public override string StringValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property)); }
            set
                {
                // Set the IECPropertyValue retreived from the container because it is guaranteed to have a valid value
                IECPropertyValue primitiveProp = m_container[m_property.Name];
                primitiveProp.StringValue = value;
                }
            }

        /// <summary>
        /// Gets/Sets the value of the property represented by this PropertyValue as an int.
        /// </summary>
        public override int IntValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property)); }
            set
                {
                // Set the IECPropertyValue retreived from the container because it is guaranteed to have a valid value
                IECPropertyValue primitiveProp = m_container[m_property.Name];
                primitiveProp.IntValue = value;
                }
            }

        /// <summary>
        /// Gets/Sets the value of the property represented by this value as a double.
        /// </summary>
        public override double DoubleValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property)); }
            set 
                {
                // Set the IECPropertyValue retreived from the container because it is guaranteed to have a valid value
                IECPropertyValue primitiveProp = m_container[m_property.Name];
                primitiveProp.DoubleValue = value;
                }
            }

        /// <summary>
        /// Gets/Sets the value of the property represented by this value as a native value.
        /// </summary>
        public override object NativeValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Instance, this.Property)); }
            set 
                {
                // Set the IECPropertyValue retreived from the container because it is guaranteed to have a valid value
                IECPropertyValue primitiveProp = m_container[m_property.Name];
                primitiveProp.NativeValue = value;
                }
            }

        /// <summary>
        /// Gets/Sets the value of the property represented by this value as an <see cref="IGeometry"/> value.
        /// </summary>
        public override IGeometry GeometryValue
            {
            // Unlike the other getters, this error is built from the property name only.
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (this.Property.Name)); }
            set 
                {
                // Set the IECPropertyValue retreived from the container because it is guaranteed to have a valid value
                IECGeometryPropertyValueProvider geometryTypeProp = (IECGeometryPropertyValueProvider)m_container[m_property.Name];
                geometryTypeProp.GeometryValue = value;
                }
            }

        /// <summary>
        /// Checks that the value set to this value is valid.
        /// </summary>
        /// <param name="value">The value to check.</param>
        public override void Validate (object value)
            {
            // Validation is done by the real value from the container, so calling it can create
            // that value.
            IECPropertyValue primitiveProp = m_container[m_property.Name];
            primitiveProp.Validate (value);
            }

        /// <summary>
        /// Prints this and all related variables to the the output stream. Used for debugging.
        /// </summary>
        /// <param name="output">Where to print all the variables</param>
        /// <param name="linePrefix">Text written at the start of each line.</param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);
            if (null == linePrefix)
               linePrefix = "";
            output.WriteLine (linePrefix + "NullPropertyValue.StringValue = NULL");
            output.WriteLine (linePrefix + "NullPropertyValue.IntValue = NULL");
            }
        }
    }
