using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using System;

namespace Bentley.ECObjects.Schema
    {
   /// <summary>An IECType that represents a two-dimensional point</summary>
    [Serializable]
    internal class ECDPoint2dType : ECPrimitiveType
        {
        #region Underlying Storage members.
        internal static ECDPoint2dType s_onlyInstance;

        #endregion

        #region Public API
        /// <summary>Static member to get the only instance of this Type.</summary>
        internal static ECDPoint2dType OnlyInstance
            {
            get
                {
                // Lazy creation with no lock; a race can yield two instances that fail each
                // other's != checks.
                if (s_onlyInstance == null)
                    s_onlyInstance = new ECDPoint2dType();
                return s_onlyInstance;
                }
            }

        // Constructor is private to ensure there is only one instance
        private ECDPoint2dType()
            : base ("point2d")
            {
            }
        // See comment in IECType
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            if (property == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
            // Reference comparison, so only a property typed with OnlyInstance passes.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "ECDPoint2dType");
            // Index -1 marks the value as the property's own rather than an array slot.
            return new ECDPoint2dValue (property, container, -1);
            }
        // See comment in IECType
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            if (owningArray == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
            // The unchecked cast to IECArrayType throws InvalidCastException for other array
            // types.
            if (this != ((IECArrayType)owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECDPoint2dType");
            return new ECDPoint2dValue (owningArray.Property, owningArray, arrayIndex);
            }
        // See comment in IECType
        public override Type NativeCLRType
            {
            get { return typeof (DPoint2d); }
            }
        // See comment in IType
        public override object Clone()
            {
            // Returns itself, keeping one shared instance for the reference checks.
            return this;
            }

        #endregion
        }
    } // Bentley.ECObjects.Schema namespace
