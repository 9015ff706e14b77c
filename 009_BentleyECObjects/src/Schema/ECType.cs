using System;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
#pragma warning disable 0659

    /// <summary>
    /// A common abstract base class for all ECTypes.  
    /// </summary>
    /// <remarks>
    /// An <see cref="ECType"/> is generally either an <see cref="ECClass"/> or a <see cref="PrimitiveECType"/>.
    /// </remarks>
    [Serializable]
    public abstract class ECType : IECType
        {
        /// <summary>
        /// Creates a new <see cref="PropertyValue"/> based on this Type.
        /// </summary>
        /// <param name="property">The property definition for the requested value.</param>
        /// <param name="container">The container of the property that will hold the value.</param>
        /// <returns></returns>
        public abstract IECPropertyValue CreateValue( IECProperty property, IECValueContainer container );

        /// <summary>
        /// Creates a property value using the specified <see cref="IECArrayValue"/> based and the zero based array index.
        /// </summary>
        /// <param name="owningArray">The <see cref="IECArrayValue"/> to exist within.</param>
        /// <param name="arrayIndex">The array index for this value.</param>
        /// <returns></returns>
        public abstract IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex);

        /// <summary>
        /// Checks to see if the specified type can modify the Type.  Override must be at the same structure level (i.e. ECArray vs ECStruct)
        /// </summary>
        /// <param name="overrideType">The type to check for overriding.</param>
        /// <returns></returns>
        public abstract bool CanOverride(IECType overrideType);

        /// <summary>
        /// Initializes a new instance of the <see cref="ECType"/> class.  
        /// </summary>
        /// <param name="typeName">The name of the type for deserialization.</param>
        /// <exception cref="ECObjectsException.ArgumentError">If typeName is not a valid identifier.</exception>
        public ECType(string typeName)
            {
            // Null and empty names are rejected, so a constructed type always has a non-empty
            // name.
            if (null == typeName)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "typeName");
                }

            if (string.Empty == typeName)
                {
                throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "typeName");
                }

            m_typeName = typeName;
            }

        /// <summary>
        /// Used for <see cref="IECType"/> reference to object comparison during deserialization.  There is no requirement that this value is unique.  
        /// </summary>
        public virtual string Name
            {
            get { return m_typeName; }
            set
                {
                // The setter enforces the same rule as the constructor.
                if (null == value)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "value");
                    }

                if (string.Empty == value)
                    {
                    throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "value");
                    }

                m_typeName = value;
                }
            }

        /// <summary>
        /// Gets/sets the optional DisplayLabel of this PrimitiveECType.
        /// </summary>
        public virtual string DisplayLabel
            {
            get { return m_displayLabel; }
            set
                {
                m_displayLabel = value;
                }
            }

        /// <summary>
        /// Gets/sets the description of the type.
        /// </summary>
        public virtual string Description { get; set; }

        /// <summary>
        /// Clones the object.
        /// </summary>
        public virtual object Clone()
            {
            // Abstract types cannot be cloned; concrete types must override this.
            throw new ECObjectsException.UnsupportedOperation("CantCloneAbstract");
            }

        /// <summary>
        /// Dumps this <see cref="ECType"/> to the specified TextWriter.
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        /// <remarks>
        /// The linePrefix does not actually prepend the line prefix, it's up to the caller to place appropriate whitespace as necessary.
        /// </remarks>
        public virtual void Dump(System.IO.TextWriter output, string linePrefix)
            {
            if (null == output)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "output");
                }

            if (null == linePrefix)
                {
                // A null prefix is treated as no indentation.
                linePrefix = "";
                }

            output.WriteLine("{0}IECType.Name = <{1}>", linePrefix, Name);
            }

        #region Member Variables

        private string      m_typeName;
        private string      m_displayLabel;

        #endregion
        }

    }
