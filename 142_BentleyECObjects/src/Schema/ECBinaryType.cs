using Bentley.ECObjects.Instance;
using System;

namespace Bentley.ECObjects.Schema
    {
   /// <summary>An IECType that represents an array of binary data.</summary>
    [Serializable]
    internal class ECBinaryType : ECPrimitiveType
        {
        #region Underlying storage members.
        // Private & implementation only
        internal static ECBinaryType s_onlyInstance;

        #endregion

        /// <summary>Static property that returns the only static instance.</summary>
        /// <value>Static IECType object used by all instances of IECTypes with this name.</value>
        internal static ECBinaryType OnlyInstance
            {
            get
                {
                // Lazy creation without locking; a race can leave two instances, and values made
                // against the other one fail the != type check.
                if (s_onlyInstance == null)
                    s_onlyInstance = new ECBinaryType();
                return s_onlyInstance;
                }
            }

        // Constructor is private to ensure there is only one instance
        private ECBinaryType()
            : base ("binary")
            {
            }

        // See comment in IECType
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            if (property == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
            // The comparison is by reference against this single instance, so the property must
            // use OnlyInstance as its type.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "ECBinaryType");
            // Index -1 marks a value bound to the property itself, not to an array slot.
            return new ECBinaryValue (property, container, -1);
            }
        // See comment in IECType
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            if (owningArray == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
            // Casts the array's type to IECArrayType without a check; another type throws
            // InvalidCastException before the element check runs.
            if (this != ((IECArrayType)owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECBinaryType");
            return new ECBinaryValue (owningArray.Property, owningArray, arrayIndex);
            }
        // See comment in IECType
        public override Type NativeCLRType
            {
            get { return typeof (byte[]); }
            }
        // See comment in IECType
        public override object Clone()
            {
            // Returns itself so the single instance stays the only one and reference checks still
            // match.
            return this;
            }
        }
    } // Bentley.ECObjects.Schema namespace
