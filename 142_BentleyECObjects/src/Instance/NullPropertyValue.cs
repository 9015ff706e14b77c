using System;
using Bentley.Exceptions;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// NULL PropertyValue for IECNamedValueContainer.
    /// </summary>
    [Serializable]
    internal class NullPropertyValue : ECPropertyValue
        {
        /// <summary>
        /// One process-wide instance, created lazily with no lock. The enumerators do not share it:
        /// each of their steps takes a new value.
        /// </summary>
        internal static NullPropertyValue s_singleInstance;

        internal static NullPropertyValue SingleInstance
            {
            get
                {
                if (null == s_singleInstance)
                    s_singleInstance = new NullPropertyValue (null, null, -1);

                return s_singleInstance;
                }
            }

        internal NullPropertyValue (IECProperty property, IECValueContainer container, int arrayIndex) : base (property, container, arrayIndex)
            {
            }

        internal void SetForProperty (IECProperty property, IECNamedValueContainer container)
            {
            // These fields are assigned directly, and the array index stays -1 from construction.
            m_property = property;
            m_container = container;
            }

        /// <summary>
        /// Returns true if this IECPropertyValue is a Primitive Value.
        /// </summary>
        public override bool IsPrimitive
            {
            get { return Type is IECPrimitiveType; }
            }

        /// <summary>
        /// Returns true if this IECPropertyValue represents a Structure value.
        /// </summary>
        public override bool IsStruct
            {
            get { return Type is IECClass; }
            }

        /// <summary>
        /// Returns true if this IECPropertyValue represents an array value.
        /// </summary>
        public override bool IsArray
            {
            get { return Type is IECArrayType; }
            }

        /// <summary>
        /// Returns true if this IECPropertyValue is NULL (it always is).
        /// </summary>
        public override bool IsNull
            {
            get { return true; }
            }

        /// <summary>
        /// Sets the value of the value object to NULL (the value object is already NULL so this is a no-op).
        /// </summary>
        public override void SetToNull ()
            {
            }

        /// <summary>
        /// Getting always throws an exception because this object represents the NULL value; setting sets the real value in the container.
        /// </summary>
        public override string StringValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property)); }
            set
                {
                // Setting any value goes through the container indexer, which creates the real
                // value. The new value then lands in the container, and this placeholder stays
                // null.
                IECPropertyValue realValue = m_container[m_property.Name];
                realValue.StringValue = value;
                }
            }

        /// <summary>
        /// Getting always throws an exception because this object represents the NULL value; setting sets the real value in the container.
        /// </summary>
        public override int IntValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property)); }
            set
                {
                IECPropertyValue realValue = m_container[m_property.Name];
                realValue.IntValue = value;
                }
            }

        /// <summary>
        /// Getting always throws an exception because this object represents the NULL value; setting sets the real value in the container.
        /// </summary>
        public override double DoubleValue
            {
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property)); }
            set
                {
                IECPropertyValue realValue = m_container[m_property.Name];
                realValue.DoubleValue = value;
                }
            }

        /// <summary>
        /// Getting always throws an exception because this object represents the NULL value; setting sets the real value in the container.
        /// </summary>
        public override object NativeValue
            {
            get	{ throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Instance, Property));  }
            set
                {
                IECPropertyValue realValue = m_container[m_property.Name];
                realValue.NativeValue = value;
                }
            }

        /// <summary>
        /// Getting always throws an exception because this object represents the NULL value; setting sets the real value in the container.
        /// </summary>
        public override Bentley.Geometry.Common.IGeometry GeometryValue
            {
            // Unlike the other getters, this exception is built from the property name only,
            // without the instance.
            get { throw ThrowingPolicy.Apply (new ECObjectsException.NullValue (Property.Name)); }
            set
                {
                // The cast throws InvalidCastException if the real value does not provide
                // geometry.
                IECGeometryPropertyValueProvider realValue = (IECGeometryPropertyValueProvider)m_container[m_property.Name];
                realValue.GeometryValue = value;
                }
            }

        /// <summary>
        /// Validates the value against the real property value in the container.
        /// </summary>
        /// <param name="value">The value object to validate.</param>
        public override void Validate (object value)
            {
            // Validation resolves the real value, and that creates it in the container as a side
            // effect.
            IECPropertyValue realValue = m_container[m_property.Name];
            realValue.Validate (value);
            }

        /// <summary>
        /// Dump the contents of an IECPropertyValue to a text writer.
        /// </summary>
        /// <param name="output">The output text writer.</param>
        /// <param name="linePrefix">Prefix to use for each line while dumping. May be null, in which case a string of zero length is used.</param>
        public override void Dump (System.IO.TextWriter output, string linePrefix)
            {
            base.Dump (output, linePrefix);

            if (null == linePrefix)
                linePrefix = "";

            output.WriteLine (linePrefix + "NullPropertyValue.StringValue = NULL");
            output.WriteLine (linePrefix + "NullPropertyValue.IntValue = NULL");
            }
        }
    }
