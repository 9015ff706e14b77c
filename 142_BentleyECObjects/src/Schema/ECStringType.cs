/*
 * Represents the string primitive as one lazily created shared object. For a standalone property
 * it makes a CalculatedECStringValue when calculated properties are enabled and the property
 * carries a calculated-property specification, and a plain ECStringValue otherwise; array elements
 * always get a plain ECStringValue. A reference check first ensures the property or array element
 * type is this instance.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Schema
    {
    [Serializable]
    internal class ECStringType : ECPrimitiveType
        {
        #region Underlying storage members.
        // Private & implementation only
        internal static ECStringType s_onlyInstance;

        #endregion

        /// <summary>Static property that returns the only static instance.</summary>
        internal static ECStringType OnlyInstance
            {
            get
                {
                // Created on the first read and reused, which keeps the reference checks below
                // valid.
                if (s_onlyInstance == null)
                    s_onlyInstance = new ECStringType();
                return s_onlyInstance;
                }
            }

        // Constructor is private to ensure there is only one instance
        private ECStringType()
            : base ("string")
            {
            }

        // See comment in IECProperty
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            if (property == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "ECStringType");
            // Both conditions must hold; with the static switch off, the specification is not even
            // looked up.
            if (s_enableCalculatedECProperties && CalculatedECPropertySpecification.ExistsOn (property))
                return new CalculatedECStringValue (property, container, -1);
            return new ECStringValue (property, container, -1);
            }
        // See comment in IECProperty
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            if (owningArray == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
            if (this != ((IECArrayType)owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECStringType");
            // Array members skip the calculated-value path regardless of the switch.
            return new ECStringValue (owningArray.Property, owningArray, arrayIndex);
            }
        // See comment in IECProperty
        /// <summary>This is the CLR type often used for serialization.</summary>
        public override Type NativeCLRType
            {
            get { return typeof (string); }
            }
        // See comment in IECProperty
        public override object Clone()
            {
            // Returns itself so type identity holds across clones.
            return this;
            }

        /// <summary>
        /// Process-wide switch, on by default, read each time CreateValue passes its argument
        /// checks for a standalone property.
        /// </summary>
        internal static bool s_enableCalculatedECProperties = true;
        }
    } // Bentley.ECObjects.Schema namespace
