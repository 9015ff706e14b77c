using System;
using Bentley.Collections;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Base class for the primitive types. This class is abstract.
    /// </summary>
    [Serializable]
    public abstract class ECPrimitiveType : ECType, IECPrimitiveType
        {
        /// <summary>
        /// Initializes a primitive type with the given name.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        public ECPrimitiveType(string typeName)
            : base(typeName)
            {}

        /// <summary>
        /// Gets the native CLR type that is wrapped by the object that is descended from this base class.
        /// </summary>
        public abstract Type NativeCLRType
            {
            get;
            }

        /// <summary>
        /// Determines whether this type can override the specified overridden type. Primitive types can only override primitive types.
        /// </summary>
        /// <param name="overrideType">The base type that we want to override.</param>
        /// <returns>True if this type can override the overrideType or false otherwise. For primitive types, the types must be the same.</returns>
        public override bool CanOverride(IECType overrideType)
            {
            IECPrimitiveType overridePrimitiveType;

            // For an array, the element type is compared, so a primitive can override an array of
            // the same primitive.
            if (overrideType is IECArrayType)
                overridePrimitiveType = ((IECArrayType)overrideType).ElementType as IECPrimitiveType; // PRIMITIVE Arrays
            else
                overridePrimitiveType = overrideType as IECPrimitiveType; // PRIMITIVES

            // Types match only by wrapped CLR type, e.g. int can override int but never long or
            // double.
            return null != overridePrimitiveType && this.NativeCLRType.Equals(overridePrimitiveType.NativeCLRType);
            }
        }

    /// <summary>
    /// Represents the IECType for an integer.
    /// </summary>
    [Serializable]
    internal class ECIntegerType : ECPrimitiveType
        {
        /// <summary>
        /// Lazily created with no lock, so two threads may briefly build separate instances; the
        /// reference comparisons in CreateValue assume one shared instance.
        /// </summary>
        internal static ECIntegerType s_onlyInstance = null;

        /// <summary>
        /// Gets the only instance of this ECIntegerType type.  ECIntegerType is a singleton class.
        /// </summary>
        internal static ECIntegerType OnlyInstance
            {
            get
                {
                if (null == s_onlyInstance)
                    s_onlyInstance = new ECIntegerType();

                return s_onlyInstance;
                }
            }

        private ECIntegerType()
            : base("int")
            {}

        /// <summary>
        /// Creates a value of type int which has not been instanced. (e.g. it doesn't have a header, its default value is null). You must call the InstanceAtFromInstance or InstanceAtFromClass functions from IECValue to instance it. This is meant as an internal method.  Users should call IECProperty.CreateValue() to create a new value of type int.
        /// </summary>
        /// <param name="property">The ECProperty from which the value should be created.</param>
        /// <param name="container">The value container, which must be either an IECInstance or an IECArrayValue.</param>
        /// <returns>An IECValue.</returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            if (null == property)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property");
            // Reference comparison, so the property must use this singleton and not an equivalent
            // copy.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "property.Type", "ECIntegerType");

            // -1 marks a value that is not an array member.
            return new ECIntegerValue(property, container, -1);
            }

        /// <summary>
        /// Creates a native C# integer member object for a given new index in an array.
        /// </summary>
        /// <param name="owningArray" type="IECArrayValue">The array that owns the new member being created.</param>
        /// <param name="arrayIndex" type="int">The array index for the new member.</param>
        /// <returns>An IECValue for the given array index that can be used to InstanceAtInArray a value.</returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            if (null == owningArray)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "owningArray");
            // Assumes the owning array's type is an IECArrayType; any other type makes the cast
            // throw.
            if (this != ((IECArrayType) owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECIntegerType");

            return new ECIntegerValue(owningArray.Property, owningArray, arrayIndex);
            }

        /// <summary>
        /// Gets the native CLR type that is wrapped by the object that is descended from this base class.
        /// </summary>
        public override Type NativeCLRType
            {
            get
                {
                return typeof(int);
                }
            }

        /// <summary>
        /// Makes a copy of this primitive type.
        /// </summary>
        /// <returns>A clone of the specified type object.</returns>
        public override object Clone()
            {
            // Singletons return themselves, so reference checks against OnlyInstance keep working
            // on clones.
            return this;
            }
        }

    /// <summary>
    /// Represents the IECType for a long integer.
    /// </summary>
    [Serializable]
    internal class ECLongType : ECPrimitiveType
        {
        /// <summary>
        /// Same lazy singleton pattern as ECIntegerType, with the same unlocked creation.
        /// </summary>
        internal static ECLongType s_onlyInstance = null;

        /// <summary>
        /// Gets the only instance of this ECLongType type.  ECLongType is a singleton class.
        /// </summary>
        internal static ECLongType OnlyInstance
            {
            get
                {
                if (null == s_onlyInstance)
                    s_onlyInstance = new ECLongType();
                return s_onlyInstance;
                }
            }

        private ECLongType()
            : base("long")
            {}

        /// <summary>
        /// Creates a value of type ECLong which has not been instanced. (e.g. it doesn't have a header, its default value is null). You must call the InstanceAtFromInstance or InstanceAtFromClass functions from IECValue to instance it. This is meant as an internal method.  Users should call IECProperty.CreateValue() to create a new value of type int64.
        /// </summary>
        /// <param name="property">The ECProperty from which the value should be created.</param>
        /// <param name="container">The value container, which must be either an IECInstance or an IECArrayValue.</param>
        /// <returns>An IECValue.</returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            if (null == property)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property");
            // Reference comparison against this singleton, as for int.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "property.Type", "ECLongType");

            return new ECLongValue(property, container, -1);
            }

        /// <summary>
        /// Creates a native C# long member object for a given new index in an array.
        /// </summary>
        /// <param name="owningArray" type="IECArrayValue">The array that owns the new member being created.</param>
        /// <param name="arrayIndex" type="int">The array index for the new member.</param>
        /// <returns>An IECValue for the given array index that can be used to InstanceAtInArray a value.</returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            if (null == owningArray)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "owningArray");
            if (this != ((IECArrayType) owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECLongType");

            return new ECLongValue(owningArray.Property, owningArray, arrayIndex);
            }

        /// <summary>
        /// Gets the native CLR type that is wrapped by the object that is descended from this base class.
        /// </summary>
        public override Type NativeCLRType
            {
            get
                {
                return typeof(long);
                }
            }

        /// <summary>
        /// Makes a copy of this primitive type.
        /// </summary>
        /// <returns>A clone of the specified type object.</returns>
        public override object Clone()
            {
            // Returns the singleton so reference comparisons stay valid on clones.
            return this;
            }
        }

    /// <summary>
    /// Represents the IECType for a boolean.
    /// </summary>
    [Serializable]
    internal class ECBooleanType : ECPrimitiveType
        {
        /// <summary>
        /// Lazy singleton with no locking, like the other primitive types.
        /// </summary>
        internal static ECBooleanType s_onlyInstance = null;

        /// <summary>
        /// Gets the only instance of this ECBooleanType type.  ECBooleanType is a singleton class.
        /// </summary>
        internal static ECBooleanType OnlyInstance
            {
            get
                {
                if (null == s_onlyInstance)
                    s_onlyInstance = new ECBooleanType();

                return s_onlyInstance;
                }
            }

        private ECBooleanType()
            : base("boolean")
            {}

        /// <summary>
        /// Creates a value of type bool which has not been instanced. (e.g. it doesn't have a header, its default value is null). You must call the InstanceAtFromInstance or InstanceAtFromClass functions from IECValue to instance it. This is meant as an internal method.  Users should call IECProperty.CreateValue() to create a new value of type bool.
        /// </summary>
        /// <param name="property">The ECProperty from which the value should be created.</param>
        /// <param name="container">The value container, which must be either an IECInstance or an IECArrayValue.</param>
        /// <returns>An IECValue.</returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            if (null == property)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property");
            // Reference comparison against this singleton, as for int.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "property.Type", "ECBooleanType");

            return new ECBooleanValue(property, container, -1);
            }

        /// <summary>
        /// Creates a native C# boolean member object for a given new index in an array.
        /// </summary>
        /// <param name="owningArray" type="IECArrayValue">The array that owns the new member being created.</param>
        /// <param name="arrayIndex" type="int">The array index for the new member.</param>
        /// <returns>An IECValue for the given array index that can be used to InstanceAtInArray a value.</returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            if (null == owningArray)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "owningArray");
            if (this != ((IECArrayType) owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECBooleanType");

            return new ECBooleanValue(owningArray.Property, owningArray, arrayIndex);
            }

        /// <summary>
        /// Gets the native CLR type that is wrapped by the object that is descended from this base class.
        /// </summary>
        public override Type NativeCLRType
            {
            get
                {
                return typeof(bool);
                }
            }

        /// <summary>
        /// Makes a copy of this primitive type.
        /// </summary>
        /// <returns>A clone of the specified type object.</returns>
        public override object Clone()
            {
            // Returns the singleton so reference comparisons stay valid on clones.
            return this;
            }
        }

    /// <summary>
    /// Represents the IECType for a double.
    /// </summary>
    [Serializable]
    internal class ECDoubleType : ECPrimitiveType
        {
        /// <summary>
        /// Lazy singleton with no locking, like the other primitive types.
        /// </summary>
        internal static ECDoubleType s_onlyInstance = null;

        /// <summary>
        /// Gets the only instance of this ECDoubleType type.  ECDoubleType is a singleton class.
        /// </summary>
        internal static ECDoubleType OnlyInstance
            {
            get
                {
                if (null == s_onlyInstance)
                    s_onlyInstance = new ECDoubleType();
                return s_onlyInstance;
                }
            }

        private ECDoubleType()
            : base("double")
            {}

        /// <summary>
        /// Creates a value of type double which has not been instanced. (e.g. it doesn't have a header, its default value is null). You must call the InstanceAtFromInstance or InstanceAtFromClass functions from IECValue to instance it. This is meant as an internal method.  Users should call IECProperty.CreateValue() to create a new value of type double.
        /// </summary>
        /// <param name="property">The ECProperty from which the value should be created.</param>
        /// <param name="container">The value container, which must be either an IECInstance or an IECArrayValue.</param>
        /// <returns>An IECValue.</returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
            {
            if (null == property)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "property");
            // Reference comparison against this singleton, as for int.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "property.Type", "ECDoubleType");

            return new ECDoubleValue(property, container, -1);
            }

        /// <summary>
        /// Creates a native C# double member object for a given new index in an array.
        /// </summary>
        /// <param name="owningArray" type="IECArrayValue">The array that owns the new member being created.</param>
        /// <param name="arrayIndex" type="int">The array index for the new member.</param>
        /// <returns>An IECValue for the given array index that can be used to InstanceAtInArray a value.</returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
            {
            if (null == owningArray)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "owningArray");
            if (this != ((IECArrayType) owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECDoubleType");

            return new ECDoubleValue(owningArray.Property, owningArray, arrayIndex);
            }

        /// <summary>
        /// Gets the native CLR type that is wrapped by the object that is descended from this base class.
        /// </summary>
        public override Type NativeCLRType
            {
            get
                {
                return typeof (double);
                }
            }

        /// <summary>
        /// Makes a copy of this primitive type.
        /// </summary>
        /// <returns>A clone of the specified type object.</returns>
        public override object Clone()
            {
            // Returns the singleton so reference comparisons stay valid on clones.
            return this;
            }
        }
    }
