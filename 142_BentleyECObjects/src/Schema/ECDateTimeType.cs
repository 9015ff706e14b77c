/*
 * Represents the dateTime primitive as a lazily created shared object that makes ECDateTimeValue
 * objects for a property or an array element and reports DateTime as its CLR type.
 */
using Bentley.ECObjects.Instance;
using System;

namespace Bentley.ECObjects.Schema
    {
    [Serializable]
    internal class ECDateTimeType : ECPrimitiveType
        {
        #region Underlying storage members.
        // Private & implementation only
        internal static ECDateTimeType s_onlyInstance;

        #endregion

        /// <summary>Static property that returns the only static instance.</summary>
        internal static ECDateTimeType OnlyInstance
            {
            get
                {
                // Created on the first read and reused afterwards, so the reference checks in the
                // factory methods compare against this one object.
                if (s_onlyInstance == null)
                    s_onlyInstance = new ECDateTimeType();
                return s_onlyInstance;
                }
            }

        /// <summary>
        /// The constructor is public, so an instance built here is a different object from
        /// OnlyInstance and fails the reference checks against a property whose type is
        /// OnlyInstance.
        /// </summary>
        public ECDateTimeType()
            : base ("dateTime")
            {
            }

        // See comment in IECProperty
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            if (property == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "ECDateTimeType");
            // Standalone values get index -1; array members get their position in the owning
            // array.
            return new ECDateTimeValue (property, container, -1);
            }
        // See comment in IType
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            if (owningArray == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
            if (this != ((IECArrayType)owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECDateTimeType");
            return new ECDateTimeValue (owningArray.Property, owningArray, arrayIndex);
            }
        // See comment in IECType
        public override Type NativeCLRType
            {
            get { return typeof (DateTime); }
            }
        // See comment in IECType
        public override object Clone()
            {
            // Clone hands back the same object, keeping type identity intact.
            return this;
            }
        }
    } // Bentley.ECObjects.Schema namespace
