using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Xml;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Helper class for successfully converting data between primitive types.
    /// </summary>
    public static class PrimitiveTypeChangeHelper
    {
        /// <summary>
        /// One lock guards all three lazy tables, so the first build of any table blocks the other
        /// two until it finishes.
        /// </summary>
        static object s_initializationLock = new object();
        /// <summary>
        /// Keyed by source type, holding target types that CAST reaches without loss; a type with
        /// no entry has no compatible targets.
        /// </summary>
        private static Dictionary<IECType, List<IECType>> s_compatibleTypes;
        /// <summary>
        /// Keyed by source type, holding targets whose values can be cast back to the original;
        /// only Boolean and DateTime have entries.
        /// </summary>
        private static Dictionary<IECType, List<IECType>> s_convertibleTypes;
        /// <summary>
        /// Keyed by source type, holding targets reachable through a simple DataTransformation
        /// expression, such as Integer to Boolean.
        /// </summary>
        private static Dictionary<IECType, List<IECType>> s_transformableTypes;

        /// <summary>
        /// Tests if the specified source type can be implicitly converted to the specified target type, without any loss of data, or the need for a DataTransformation expression.
        /// </summary>
        /// <param name="sourceType">Type to be converted from.</param>
        /// <param name="targetType">Type to be converted to.</param>
        /// <returns>True if the source type can be converted to the target type, without any loss of data.</returns>
        /// <remarks>For example, converting from Integer to string doesn't lose data, since you can successfully convert that integer back to a string, using CAST.</remarks>
        public static bool TypesAreCompatible(IECType sourceType, IECType targetType)
        {
            // A null on either side is never compatible, even when both are null.
            if (sourceType == null || targetType == null)
                return false;
            // Identical types always pass, so the tables never list a type as its own target.
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;
            // Only the forward direction is checked: Integer to Long passes, but Long to Integer
            // is not listed here.
            return TypeIsInList(targetType, GetCompatibleTypes(sourceType));
        }
        /// <summary>
        /// Tests if the specified source type can be implicitly converted to the specified target type, AND have the data be successfully converted back to its original value.
        /// </summary>
        /// <param name="sourceType">Type to be converted from.</param>
        /// <param name="targetType">Type to be converted to.</param>
        /// <returns>True if the source type can be converted to the target type, and converted back to its original type, without losing any data.</returns>
        /// <remarks>For example, converting from DateTime to string loses data since you cannot successfully convert that string back to a valid DateTime.</remarks>
        public static bool TypesAreConvertible(IECType sourceType, IECType targetType)
        {
            if (sourceType == null || targetType == null)
                return false;
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;
            // Boolean to Long passes here, while Long to Boolean is only found in the
            // transformable table.
            return TypeIsInList(targetType, GetConvertibleTypes(sourceType));
        }
        /// <summary>
        /// Tests if the specified source type can be converted to the specified target type, through the use of a simple valid DataTransformation expression.
        /// </summary>
        /// <param name="sourceType">Type to be converted from.</param>
        /// <param name="targetType">Type to be converted to.</param>
        /// <returns>True if the source type can be converted to the target type, through the use of a simple DataTransformation expression.</returns>
        /// <remarks>For example, Integer is transformable into Boolean with the expression less(source.Value, 1).</remarks>
        public static bool TypesAreTransformable(IECType sourceType, IECType targetType)
        {
            if (sourceType == null || targetType == null)
                return false;
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;
            // Double to Integer passes here; the expression is needed because the cast alone would
            // drop the fraction.
            return TypeIsInList(targetType, GetTransformableTypes(sourceType));
        }
        /// <summary>
        /// Informs you if a simple type conversion can be used, or if using a custom type conversion expression is required.
        /// </summary>
        /// <param name="sourceType">Source type.</param>
        /// <param name="targetType">Target type.</param>
        /// <returns>True if the change between the source type and the target type can be made without the use of a custom conversion expression</returns>
        public static bool CanChangeTypeWithoutCustomTransform(IECType sourceType, IECType targetType)
        {
            if (sourceType == null || targetType == null)
                return false;
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;
            // The three tables are checked in order and the first hit wins, so the result is the
            // union of all three lists.
            if (TypeIsInList(targetType, GetCompatibleTypes(sourceType)))
                return true;
            if (TypeIsInList(targetType, GetConvertibleTypes(sourceType)))
                return true;
            if (TypeIsInList(targetType, GetTransformableTypes(sourceType)))
                return true;
            return false;
        }

        /// <summary>
        /// Matching uses ECTypeHelper.AreEqual rather than reference equality, so an equal type
        /// from another instance still matches.
        /// </summary>
        private static bool TypeIsInList(IECType ecType, IEnumerable<IECType> typeList)
        {
            foreach (IECType iecType in typeList)
            {
                if (ECTypeHelper.AreEqual(ecType, iecType))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns all of the ECTypes successfuly convertible from the specified input ECType by through direct casting.
        /// </summary>
        /// <param name="ectype">A valid ECType for which compatible types are returned.</param>
        /// <returns>A valid IEnumerable instance containing successfully convertible types, or an empty IEnumerable instance if the input parameter has no conversions.</returns>
        /// <example>If the input value of ectype is of type Integer, for example, a valid IEnumerable of types will be returned, containing Long, Double and String types.</example>
        public static IEnumerable<IECType> GetCompatibleTypes(IECType ectype)
        {
            if (ectype == null)
                return new List<IECType>();
            // The table is built on first use, so every lookup after this point sees a non-null
            // dictionary.
            InitializeCompatibleTypes();
            List<IECType> types;
            // The dictionary itself is keyed with the default equality of IECType, not with
            // ECTypeHelper.AreEqual, so a type equal only by AreEqual misses the entry and gets an
            // empty list.
            if (s_compatibleTypes.TryGetValue(ectype, out types))
                return types;
            // An unknown type gets a fresh empty list instead of null, so callers can enumerate
            // the result without a null check.
            return new List<IECType>();
        }
        /// <summary>
        /// Returns all of the ECTypes successfuly convertible from the specified input ECType, the input ECtype, through direct casting.
        /// </summary>
        /// <param name="ectype">A valid ECType for which convertible types are returned.</param>
        /// <returns>A valid IEnumerable instance containing successfully convertible types, or an empty IEnumerable instance if the input parameter has no conversions.</returns>
        /// <example>If the input value is of type Boolean, for example, a valid IEnumerable of types will be returned, containing Integer, Long, Double and String types.</example>
        public static IEnumerable<IECType> GetConvertibleTypes(IECType ectype)
        {
            if (ectype == null)
                return new List<IECType>();
            InitializeConvertibleTypesMap();
            List<IECType> types;
            if (s_convertibleTypes.TryGetValue(ectype, out types))
                return types;
            return new List<IECType>();
        }

        /// <summary>
        /// Returns all of the ECTypes successfuly convertible from the specified input ECType by implicitly using a conversion expression.
        /// </summary>
        /// <param name="ectype">A valid ECType for which transformable types are returned.</param>
        /// <returns>A valid IEnumerable instance containing successfully transformable types, or an empty IEnumerable instance if the input parameter has no transformations.</returns>
        /// <example>If the input value is of type String, for example, a valid IEnumerable of types will be returned, containing Integer, Long, Double and Boolean types.</example>
        public static IEnumerable<IECType> GetTransformableTypes(IECType ectype)
        {
            if (ectype == null)
                return new List<IECType>();
            InitializeTransformableTypes();
            List<IECType> types;
            if (s_transformableTypes.TryGetValue(ectype, out types))
                return types;
            return new List<IECType>();
        }

        private static void InitializeCompatibleTypes()
        {
            // Double-checked locking: the outer test avoids taking the lock once built, and the
            // inner test stops a second thread from building the table again.
            if (s_compatibleTypes == null)
            {
                lock (s_initializationLock)
                {
                    if (s_compatibleTypes == null)
                    {
                        // The field is assigned before its entries are added, so a thread that
                        // skips the lock can see a partly filled table.
                        s_compatibleTypes = new Dictionary<IECType, List<IECType>>(4);
                        List<IECType> longTypeList = new List<IECType>(1);
                        longTypeList.Add(ECObjects.LongType);
                        s_compatibleTypes.Add(ECObjects.DateTimeType, longTypeList);
                        List<IECType> stringTypeList = new List<IECType>(1);
                        stringTypeList.Add(ECObjects.StringType);
                        s_compatibleTypes.Add(ECObjects.DoubleType, stringTypeList);
                        List<IECType> intTypeList = new List<IECType>(3);
                        intTypeList.Add(ECObjects.LongType);
                        intTypeList.Add(ECObjects.DoubleType);
                        intTypeList.Add(ECObjects.StringType);
                        s_compatibleTypes.Add(ECObjects.IntegerType, intTypeList);
                        List<IECType> longTypeList2 = new List<IECType>(1);
                        longTypeList2.Add(ECObjects.StringType);
                        s_compatibleTypes.Add(ECObjects.LongType, longTypeList2);
                    }
                }
            }
        }

        private static void InitializeConvertibleTypesMap()
        {
            if (s_convertibleTypes == null)
            {
                lock (s_initializationLock)
                {
                    if (s_convertibleTypes == null)
                    {
                        // The same early-publication rule applies to this table and to the
                        // transformable one.
                        s_convertibleTypes = new Dictionary<IECType, List<IECType>>(2);
                        List<IECType> intTypeList = new List<IECType>(4);
                        intTypeList.Add(ECObjects.IntegerType);
                        intTypeList.Add(ECObjects.LongType);
                        intTypeList.Add(ECObjects.DoubleType);
                        intTypeList.Add(ECObjects.StringType);
                        s_convertibleTypes.Add(ECObjects.BooleanType, intTypeList);
                        List<IECType> stringTypeList = new List<IECType>(1);
                        stringTypeList.Add(ECObjects.StringType);
                        s_convertibleTypes.Add(ECObjects.DateTimeType, stringTypeList);
                    }
                }
            }
        }

        private static void InitializeTransformableTypes()
        {
            if (s_transformableTypes == null)
            {
                lock (s_initializationLock)
                {
                    if (s_transformableTypes == null)
                    {
                        // The capacity is only a hint; four source types are added below.
                        s_transformableTypes = new Dictionary<IECType, List<IECType>>(6);
                        List<IECType> intTypeList = new List<IECType>(3);
                        intTypeList.Add(ECObjects.IntegerType);
                        intTypeList.Add(ECObjects.LongType);
                        intTypeList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.DoubleType, intTypeList);
                        List<IECType> booleanTypeList = new List<IECType>(1);
                        booleanTypeList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.IntegerType, booleanTypeList);

                        List<IECType> longTypeList = new List<IECType>(3);
                        longTypeList.Add(ECObjects.IntegerType);
                        longTypeList.Add(ECObjects.DoubleType);
                        longTypeList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.LongType, longTypeList);

                        List<IECType> stringTypeList = new List<IECType>(4);
                        stringTypeList.Add(ECObjects.IntegerType);
                        stringTypeList.Add(ECObjects.LongType);
                        stringTypeList.Add(ECObjects.DoubleType);
                        stringTypeList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.StringType, stringTypeList);
                    }
                }
            }
        }
    }
}
