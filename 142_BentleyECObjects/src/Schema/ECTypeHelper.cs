/*
 * Compares schema types and sorts them by kind. Equality branches on the interface each type
 * implements: primitives match by name, arrays recurse into their element types, and classes go
 * through ECClassHelper. The Is* extension methods build on this. Scalar checks compare against a
 * well-known type held on ECObjects. Array checks first take the element type from the
 * out-parameter IsArray and then apply the same comparison. The geometry and installed-type checks
 * look up the type's name in the registries on ECObjects.
 */
using System;
using System.Resources;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// primary methods to perform validation and comparisons on ECTypes
    /// </summary>
    public static class ECTypeHelper
        {
        #region Equality Comparers
        /// <summary>
        /// Two properties are equal when both are null or when their types are equal; names, labels
        /// and other property data are not compared.
        /// </summary>
        public static bool AreEqual ( IECProperty propertyA, IECProperty propertyB )
            {
            if (null == propertyA && null == propertyB)
                return true;

            if (null == propertyA || null == propertyB)
                return false;

            bool typeAreEqual = AreEqual ( propertyA.Type, propertyB.Type ); 

            return typeAreEqual;
            }


        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise the first type picks the
        /// branch, and the second must implement the same interface or the result is false, so a
        /// primitive never equals an array or a class.
        /// </summary>
        public static bool AreEqual ( IECType typeA, IECType typeB )
            {
            if (null == typeA && null == typeB)
                return true;

            if (null == typeA || null == typeB)
                return false;


            IECPrimitiveType primitiveTypeA;
            // Primitive types compare by Name using ordinal, case-sensitive string equality.
            if (null != (primitiveTypeA = typeA as IECPrimitiveType))
                {
                IECPrimitiveType primitiveTypeB;
                if (null != (primitiveTypeB = typeB as IECPrimitiveType))
                    return primitiveTypeA.Name.Equals (primitiveTypeB.Name);
                else
                    return false;
                }

            IECArrayType arrayTypeA;
            // Arrays recurse on their element type, so nesting is compared level by level: an
            // array of arrays of Integer matches another only if both inner element types are
            // Integer.
            if (null != (arrayTypeA = typeA as IECArrayType))
                {
                IECArrayType arrayTypeB;
                if (null != (arrayTypeB = typeB as IECArrayType))
                    return 
                        ECTypeHelper.AreEqual (arrayTypeA.ElementType, arrayTypeB.ElementType);
                else
                    return false;
                }

            IECClass classA;
            if (null != (classA = typeA as IECClass))
                {
                IECClass classB;
                if (null != (classB = typeB as IECClass))
                    return ECClassHelper.AreEqual (classA, classB);

                else
                    return false;
                }
            
            // A type that is neither a primitive, an array nor a class is never equal to anything,
            // not even to itself.
            return false;
            }
        #endregion

        /// <summary>
        /// Each scalar predicate is AreEqual against one type from ECObjects, so matching follows
        /// AreEqual's rules, which compare primitives by name.
        /// </summary>
        public static bool IsBoolean ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.BooleanType );
            }

        public static bool IsDateTime ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.DateTimeType );
            }

        public static bool IsDouble ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.DoubleType );
            }

        public static bool IsDPoint2D ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.Point2dType );
            }

        public static bool IsDPoint3D ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.PointType );
            }

        public static bool IsInteger ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.IntegerType );
            }

        public static bool IsLong ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.LongType );
            }

        public static bool IsString ( this IECType type )
            {
            return ECTypeHelper.AreEqual ( type, ECObjects.StringType );
            }

        public static bool IsCommonGeometry ( this IECType type )
            {
            // Null and non-primitive types, arrays included, are not geometry here; geometry
            // arrays are checked by IsCommonGeometryArray.
            if (null == type)
                return false;

            IECPrimitiveType primitiveType = type as IECPrimitiveType;
            if (null == primitiveType)
                return false;

            return IsCommonGeometry ( type, primitiveType );
            }

        /// <summary>
        /// The checks run in order. A registered geometry name returns true at once. Otherwise the
        /// native CLR type must inherit from IGeometry before the unregistered registry is
        /// consulted, so a name found only there but backed by a non-geometry CLR type is rejected.
        /// </summary>
        private static bool IsCommonGeometry ( IECType type, IECPrimitiveType primitiveType )
            {
            // If a common geom type is found, return true.
            if (null != ECObjects.GetRegisteredCommonGeometryECType ( type.Name ))
                return true;

            // Type is not registered as commonGeometry, if the CLR type is not an IGeometry, it is not geometry
            if (false == ECGeometryType.TypeInheritsFromIGeometry ( primitiveType.NativeCLRType ))
                return false;

            // If an unregistered geom type is found, return true.
            if (null != ECObjects.GetUnregisteredCommonGeometryECType ( type.Name ))
                return true;

            return false;
            }


        /// <summary>
        /// Only primitive types can be installed. Geometry types pass the same test as
        /// IsCommonGeometry, and other primitives must be found by name in the installed-type
        /// registry.
        /// </summary>
        public static bool IsInstalledType ( this IECType type )
            {
            if (null == type)
                return false;
            // If a primitive or common geom type is found, return true.
            IECPrimitiveType primitiveType = type as IECPrimitiveType;
            if (null == primitiveType)
                return false;

            if (IsCommonGeometry ( type, primitiveType ))
                return true;

            return ((null == ECObjects.GetInstalledType ( type.Name )) ? false : true);
            }


        public static bool IsBooleanArray ( this IECType arrayType )
            {
            IECType elementType = null;
            // Array predicates take the element type first; a non-array, null included, gives
            // false before any comparison.
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.BooleanType );
            }

        public static bool IsDateTimeArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.DateTimeType );
            }

        public static bool IsDoubleArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.DoubleType );
            }

        public static bool IsDPoint2DArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.Point2dType );
            }

        public static bool IsDPoint3DArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.PointType );
            }

        public static bool IsIntegerArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.IntegerType );
            }

        public static bool IsLongArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.LongType );
            }

        public static bool IsStringArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            return ECTypeHelper.AreEqual ( elementType, ECObjects.StringType );
            }

        public static bool IsCommonGeometryArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            // The element check uses the public overload, so a null or non-primitive element type
            // gives false.
            return IsCommonGeometry ( elementType );
            }

        public static bool IsPrimitive ( this IECType type )
            {
            // The is test gives false for null.
            return type is IECPrimitiveType;
            }

        public static bool IsPrimitiveArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            // Only the immediate element is checked, so an array of arrays is not a primitive
            // array.
            return elementType is IECPrimitiveType;
            }

        public static bool IsArray ( this IECType type )
            {
            return type is IECArrayType;
            }

        /// <summary>
        /// Not an extension method: it returns the element type through the out parameter, which is
        /// set to null whenever the result is false.
        /// </summary>
        public static bool IsArray ( IECType type, out IECType elementType )
            {
            IECArrayType arrayType;
            if (null == (arrayType = type as IECArrayType))
                {
                elementType = null;
                return false;
                }

            elementType = arrayType.ElementType;
            return true;
            }

        public static bool IsStruct ( this IECType type )
            {
            // Any IECClass counts as a struct; the class is not inspected further.
            return type is IECClass;
            }

        public static bool IsStructArray ( this IECType arrayType )
            {
            IECType elementType = null;
            if (false == IsArray ( arrayType, out elementType ))
                return false;

            // As with IsPrimitiveArray, only the immediate element type is tested.
            return elementType is IECClass;
            }
        }
    }
