/*
 * Represents the three-dimensional point primitive as one lazily created shared object that builds
 * ECDPoint3dValue objects for a standalone property or an array element, first checking that the
 * property or array element type is this very instance.
 */
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using System;

namespace Bentley.ECObjects.Schema
    {
    [Serializable]
    internal class ECDPoint3dType : ECPrimitiveType
        {
        #region Underlying Storage members.
        /// <summary>
        /// Stays null until OnlyInstance is first read.
        /// </summary>
        internal static ECDPoint3dType s_onlyInstance;

        #endregion

        #region Public API
        /// <summary>Static member to get the only instance of this Type.</summary>
        internal static ECDPoint3dType OnlyInstance
            {
            get
                {
                // Created on the first read; later reads return the same object, which the
                // reference checks below rely on.
                if (s_onlyInstance == null)
                    s_onlyInstance = new ECDPoint3dType();
                return s_onlyInstance;
                }
            }

        // Constructor is private to ensure there is only one instance
        private ECDPoint3dType()
            : base ("point3d")
            {
            }

        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            if (property == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
            // Reference comparison: the property's type must be this shared object itself.
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "ECDPoint3dType");
            // An index of -1 marks a value that is not an array element.
            return new ECDPoint3dValue (property, container, -1);
            }

        // See comment in IECType
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            if (owningArray == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
            if (this != ((IECArrayType)owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECDPoint3dType");
            return new ECDPoint3dValue (owningArray.Property, owningArray, arrayIndex);
            }
        // See comment in IECType
        public override Type NativeCLRType
            {
            get { return typeof (DPoint3d); }
            }

        /// <summary>
        /// Returns itself, so a clone still passes the reference checks in the factory methods.
        /// </summary>
        public override object Clone()
            {
            return this;
            }

        #endregion
        }
    } // Bentley.ECObjects.Schema namespace
