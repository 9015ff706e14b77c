/*
 * Describes geometry primitive types, each tied to a CLR type that supplies both the type's name
 * and its native type. Unlike the single-instance primitives, several instances can exist, one per
 * geometry CLR type, and the no-argument form stands for IGeometry itself. Values are made as
 * ECGeometryValue objects after a reference check that the property's or array's element type is
 * this instance.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.UI;
using Bentley.Geometry.Common;
using System;
using System.ComponentModel;

namespace Bentley.ECObjects.Schema
    {
   /// <summary>An IECType that represents a DgnEC geometry type</summary>
    [Serializable]
    [TypeConverter (typeof (ReadOnlyStringValueConverter))]
    public class ECGeometryType : ECPrimitiveType
        {
        #region Underlying storage members.
        // Private & implementation only
        internal Type m_nativeClrType;

        #endregion
        internal ECGeometryType (string typeName, Type geometryClrType)
            : base (typeName)
            {
            // Name always reports this type's full name, whatever typeName was passed to the base.
            m_nativeClrType = geometryClrType;
            }

        internal ECGeometryType()
            : base (typeof(IGeometry).FullName)  
            {
            m_nativeClrType = typeof (IGeometry);
            }

        // Returns true if the type this instance will hold inherits from IGeometry
        public static bool TypeInheritsFromIGeometry (Type theType)
            {
            return TypeInheritsFromInterface (theType, typeof (IGeometry));
            }

        internal static bool TypeInheritsFromInterface (Type theType, Type typeRestriction)
            {
            // True when theType equals, implements or derives from typeRestriction; for example, a
            // class implementing IGeometry gives true.
            return typeRestriction.IsAssignableFrom (theType);
            }

        // See comment in IECProperty
        public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
            {
            if (property == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
            if (this != property.Type)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "property.Type", "ECStringType");
            return new ECGeometryValue (property, container, -1);
            }

        // See comment in IECProperty
        public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
            {
            if (owningArray == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
            if (this != ((IECArrayType)owningArray.Type).ElementType)
                throw new ECObjectsException.ArgumentError ("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECStringType");
            return new ECGeometryValue (owningArray.Property, owningArray, arrayIndex);
            }

        public override Type NativeCLRType
            {
            get { return m_nativeClrType; }
            }

        public override string Name
            {
            get { return m_nativeClrType.FullName; }
            // Assignments are ignored, so Name cannot diverge from the CLR type's full name.
            set 
            { 
            /*Null op to avoid exception*/
            }
            }

        // See comment in ECPrimitiveType
        public override object Clone()
            {
            // The copy starts out as IGeometry and is then given this instance's CLR type;
            // assigning Name does nothing, since the setter ignores it.
            return new ECGeometryType() { DisplayLabel = this.DisplayLabel, m_nativeClrType = m_nativeClrType, Name = this.Name};
            }
        }
    } // Bentley.ECObjects.Schema namespace
