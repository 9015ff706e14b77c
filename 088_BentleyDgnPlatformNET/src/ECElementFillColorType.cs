using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using static Bentley.ECObjects.ECObjectsException;


namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Concrete type for "fillColorType" primitive type.
    /// </summary>
    public class ECElementFillColorType : ECPrimitiveType
    {
        /// <summary>
        /// One shared instance, so CreateValue and CreateArrayMember can check the type with a
        /// reference comparison.
        /// </summary>
        private static ECElementFillColorType s_singleInstance;

        /// <summary>
        /// Private so that Instance is the only way to get this type.
        /// </summary>
        private ECElementFillColorType() : base("FillColorType")
        {
        }

        /// <summary>
        /// Returns an instance of this type.
        /// </summary>
        public static ECElementFillColorType Instance
        {
            get
            {
                // Created on first use and reused on every later call.
                if (null == s_singleInstance)
                {
                    s_singleInstance = new ECElementFillColorType();
                }
                return s_singleInstance;
            }
        }

        /// <summary>
        /// Create a property value.
        /// </summary>
        /// <param name="property">Property definition for created value.</param>
        /// <param name="container">Value container that will own the new value.</param>
        /// <returns>a property value.</returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            // A null property throws before its Type is read.
            if (null == property)
            {
                throw new ArgumentError("CantBenullptrExceptionMessage", "property");
            }
            // Reference comparison; this works only because every caller goes through the single
            // Instance.
            if (this != property.Type)
            {
                throw new ArgumentError("ArgumentWrongTypeExceptionMessage", "property.Types", "ECElementFillColorType");
            }

            // An index of -1 marks a plain property value and not an array member.
            IECPropertyValue newValue = new ECElementFillColorValue(property, container, -1);
            return newValue;
        }

        /// <summary>
        /// Create a property value that will become an array member.
        /// </summary>
        /// <param name="owningArray">The value that owns the array.</param>
        /// <param name="arrayIndex">The array index this value will occupy.</param>
        /// <returns>a property value for an array member.</returns>
        public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
        {
            if (null == owningArray)
            {
                throw new ArgumentError("CantBenullptrExceptionMessage", "owningArray");
            }

            // The cast throws InvalidCastException if the owning value's type is not an array
            // type.
            IECArrayType arrayType = (IECArrayType)owningArray.Type;
            // The array must hold this primitive type, or the new member could not be a
            // fill-colour value.
            if (this != arrayType.ElementType)
            {
                throw new ArgumentError("ArgumentWrongTypeExceptionMessage", "owningArray.ElementTypes", "ECElementFillColorType");
            }

            // The member takes its property from the owning array and stores the index it will
            // occupy.
            IECPropertyValue newValue = new ECElementFillColorValue(owningArray.Property, owningArray, arrayIndex);
            return newValue;
        }

        /// <summary>
        /// The native system type for this ECPrimitiveType.
        /// </summary>
        public override Type NativeCLRType
        {
            // Values of this type map to ElementFillColor in managed code.
            get { return typeof(ElementFillColor); }
        }

        /// <summary>
        /// Support for clone on a shared static instance.
        /// </summary>
        public override object Clone()
        {
            // Returns the same object so that clones still pass the reference checks above.
            return this;
        }
    }
}
