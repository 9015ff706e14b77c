using System.IO;
using System;

namespace Bentley.ECObjects.Schema
{
	/// <remarks>
	/// A primitive ECType that represents an array.
	/// </remarks>
    [System.Serializable]
    public class ECArrayType : ECType, IECArrayType
    {
        private IECType m_elementType;
        private uint m_minOccurrences;
        private uint m_maxOccurrences;

        /// <summary>
		/// Initializes an instance of this class with an unbounded array size.
        /// </summary>
        /// <param name="elementType">must not be null, exception thrown if null</param>
        public ECArrayType(IECType elementType) : this(elementType, 0, UInt32.MaxValue)
        {            
        }

        /// <summary>
        /// Initializes an instance of this class as a bounded array.
        /// </summary>
        /// <param name="elementType">The type of array element.</param>
        /// <param name="minOccurrences">The minimum occurences of the type</param>
        /// <param name="maxOccurrences">The maximum occurences of the array.</param>
		[CLSCompliant(false)]
        public ECArrayType(IECType elementType, uint minOccurrences, uint maxOccurrences) : base("ECArray")
        {
            if (null == elementType)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "elementType");
			// Arrays of arrays are rejected. This matches CreateArrayMember, which refuses to
			// create an array as a member.
			if (ECTypeHelper.IsArray(elementType))
				throw new ECObjectsException.ArgumentError("NoArrayWithinArray");
            if (minOccurrences < 0)
                throw new ECObjectsException.ArgumentError("OutOfRangeExceptionMessage", "minOccurrences");
            // The maximum must be at least the minimum. For example, min 2 and max 1 throws, while
            // min 2 and max 2 fixes the size at two.
            if (maxOccurrences < minOccurrences)
                throw new ECObjectsException.ArgumentError("OutOfRangeExceptionMessage", "maxOccurrences");
            // Fields are assigned only after every check passes, so a failed construction leaves
            // nothing partly set.
            m_elementType = elementType;
            m_minOccurrences = minOccurrences;
            m_maxOccurrences = maxOccurrences;
        }
                
        /// <summary>
        /// Gets the container element type.
        /// </summary>
        public IECType ElementType
        {
            get { return m_elementType; }
        }

        /// <summary>
        /// Creates a property value instance in the specified container based on a property that references this type.  
        ///
        /// This member will always return non-null.
        /// </summary>
        /// <param name="property">A property whose Type is this instance.</param>
        /// <param name="container">The owning container.</param>
        /// <returns>The created instance.</returns>
        public override Bentley.ECObjects.Instance.IECPropertyValue CreateValue(IECProperty property, Bentley.ECObjects.Instance.IECValueContainer container)
        {
			if (null == property)
				throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property");
			// The check compares references, so the property must point at this very instance. An
			// equal but separate array type is refused.
			if ((object)this != (object)property.Type)
				throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "property.Type", "ECArrayType");
			// An element type that is a class makes this a struct array, and every other element
			// type makes it a primitive array.
			if (this.ElementType is IECClass)
				return new Bentley.ECObjects.Instance.ECStructArrayValue(property, container);
			return new Bentley.ECObjects.Instance.ECArrayValue(property, container);
        }

        /// <summary>
        /// Determines whether a type that is the same kind of type, or has the same base type, can be
        /// used to override a type.
        /// </summary>
        /// <param name="overrideType">The type to be used as an override.</param>
        /// <returns>True if the current type can be overridden by the specified type.</returns>
        public override bool CanOverride(IECType overrideType)
        {
            // Only another array type can stand in for an array type.
            if (!(overrideType is IECArrayType))
            {
                return false;   // can't override with wrong kind of type
            }
            // The decision is delegated to the element type's own CanOverride rules.
            if (ElementType.CanOverride(((IECArrayType)overrideType).ElementType))
            {
                return true;    // overriding element type will allow this
            }
            return false;
        }

        /// <summary>
        /// Throws an exception; you can't create an array member in a container
        /// directly.
        /// </summary>
        /// <param name="owningArray">(unused)</param>
        /// <param name="arrayIndex">(unused)</param>
        /// <exception cref="ECObjectsException.UnsupportedOperation">
        /// Always thrown.
        /// </exception>
        public override Bentley.ECObjects.Instance.IECPropertyValue CreateArrayMember(Bentley.ECObjects.Instance.IECArrayValue owningArray, int arrayIndex)
        {
            // An array cannot be a member of another array, so this always throws regardless of
            // the arguments.
            throw new ECObjectsException.UnsupportedOperation("NoArrayWithinArray");
        }

        /// <summary>
        /// Gets or sets the minimum size of the array.  Never null.
        /// </summary>
		[CLSCompliant(false)]
		public uint MinOccurs
        {
            get { return m_minOccurrences; }
            set { m_minOccurrences = value; }
        }

        /// <summary>
        /// Gets or sets the maximum size of the array.  Never null.
        /// </summary>
        [CLSCompliant(false)]
		public uint MaxOccurs
        {
            get { return m_maxOccurrences; }
            set
            {
                // The maximum is checked against the current minimum. Setting MinOccurs before
                // MaxOccurs matters when both change.
                if (value < m_minOccurrences)
                    throw new ECObjectsException.ArgumentError("OutOfRangeExceptionMessage", "value");
                m_maxOccurrences = value;
            }
        }

        #region IECDump Members

        /// <summary>
        /// Dump string representation of ECArrayType object.
        /// </summary>
        /// <param name="output">
        /// Where to write output.
        /// Must not be null, or exception will be thrown
        /// </param>
        /// <param name="linePrefix">
        /// The prefix for all called methods to put at the beginning of their line.
        /// If null, no line prefix will be used.
        /// </param>
        override public void Dump(TextWriter output, string linePrefix)
        {
            if (output == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "output");
            // A null prefix is treated as empty, so WriteLine never receives a null format
            // argument.
            if (linePrefix == null)
                linePrefix = "";

            base.Dump(output, linePrefix);
            output.WriteLine("{0}IECArrayType.ElementType:", linePrefix);
            // The element type is dumped one level deeper, indented by two extra spaces under the
            // array's own lines.
            ElementType.Dump(output, linePrefix + "  ");
        }

        #endregion
    }
}
