using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Helper class for determining how one primitive type can by converted to another.
    /// </summary>
    public static class PrimitiveTypeChangeHelper
    {
        private static Dictionary<IECType, List<IECType>> s_compatibleTypes;
        private static Dictionary<IECType, List<IECType>> s_convertibleTypes;
        private static Dictionary<IECType, List<IECType>> s_transformableTypes;

        /// <summary>
        /// Determines if 2 IECTypes are compatible (can be assigned without a conversion which may result in data loss).
        /// </summary>
        /// <param name="sourceType"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static bool TypesAreCompatible(IECType sourceType, IECType targetType)
        {
            // A null type on either side is never compatible. In the type-change logic such a case
            // falls through to CustomTransform.
            if (sourceType == null || targetType == null)
                return false;

            // Equal types are always accepted here, so the tables never list a type as mapping to
            // itself.
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;

            // The tables are one-way. Integer to double is compatible, while double to integer is
            // only transformable.
            return TypeIsInList(targetType, GetCompatibleTypes(sourceType));
        }

        /// <summary>
        /// Determines if 2 IECTypes are convertible (can be converted with loss of precision or information).
        /// </summary>
        /// <param name="sourceType"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static bool TypesAreConvertible(IECType sourceType, IECType targetType)
        {
            if (sourceType == null || targetType == null)
                return false;

            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;

            return TypeIsInList(targetType, GetConvertibleTypes(sourceType));
        }

        /// <summary>
        /// Determines if 2 IECTypes can be transformed into one another.
        /// </summary>
        /// <param name="sourceType"></param>
        /// <param name="targetType"></param>
        /// <returns></returns>
        public static bool TypesAreTransformable(IECType sourceType, IECType targetType)
        {
            if (sourceType == null || targetType == null)
                return false;

            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;

            return TypeIsInList(targetType, GetTransformableTypes(sourceType));
        }

        /// <summary>
        /// This is true when any of the three tables, or plain equality, covers the pair. It is the
        /// same as saying that the type-change logic would not choose CustomTransform for two
        /// primitive types.
        /// </summary>
        public static bool CanChangeTypeWithoutCustomTransform(IECType sourceType, IECType targetType)
        {
            if (sourceType == null || targetType == null)
                return false;

            if (ECTypeHelper.AreEqual(sourceType, targetType))
                return true;

            if (TypeIsInList(targetType, GetCompatibleTypes(sourceType)))
                return true;

            if (TypeIsInList(targetType, GetConvertibleTypes(sourceType)))
                return true;

            if (TypeIsInList(targetType, GetTransformableTypes(sourceType)))
                return true;

            return false;
        }

        private static bool TypeIsInList(IECType ecType, IEnumerable<IECType> typeList)
        {
            // This uses ECTypeHelper.AreEqual rather than list Contains, so equality follows that
            // helper rather than reference identity.
            foreach (IECType transformableType in typeList)
            {
                if (ECTypeHelper.AreEqual(ecType, transformableType))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a list of compatible IECTypes.  
        /// </summary>
        /// <param name="ectype">The IECType being queried for compatible IECTypes.</param>
        /// <returns></returns>
        public static IEnumerable<IECType> GetCompatibleTypes(IECType ectype)
        {
            if (ectype == null)
                return new List<IECType>();

            InitializeCompatibleTypes();

            List<IECType> list;
            // The dictionaries are keyed by IECType using default equality. A type that is equal
            // by AreEqual but a different instance may miss the lookup and get an empty list.
            if (s_compatibleTypes.TryGetValue(ectype, out list))
                return list;
            
            // A new empty list is returned on each miss, so callers cannot alter the shared tables
            // through it. A hit does return the shared list itself.
            return new List<IECType>();
        }

        /// <summary>
        /// Gets a list of convertible IECTypes.
        /// </summary>
        /// <param name="ectype">The IECType being queried for convertible IECTypes.</param>
        /// <returns></returns>
        public static IEnumerable<IECType> GetConvertibleTypes(IECType ectype)
        {
            if (ectype == null)
                return new List<IECType>();

            InitializeConvertibleTypesMap();

            List<IECType> list;
            if (s_convertibleTypes.TryGetValue(ectype, out list))
                return list;

            return new List<IECType>();
        }

        /// <summary>
        /// Gets a list of transformable IECTypes.
        /// </summary>
        /// <param name="ectype">The IECType being queried for transformable IECTypes.</param>
        /// <returns></returns>
        public static IEnumerable<IECType> GetTransformableTypes(IECType ectype)
        {
            if (ectype == null)
                return new List<IECType>();

            InitializeTransformableTypes();

            List<IECType> list;
            if (s_transformableTypes.TryGetValue(ectype, out list))
                return list;

            return new List<IECType>();
        }

        private static void InitializeCompatibleTypes()
        {
            // The check-lock-check pattern lets concurrent first calls build the table only once.
            // All three tables share one lock, which is declared at the bottom of the class.
            if (s_compatibleTypes == null)
            {
                lock (s_initializationLock)
                {
                    if (s_compatibleTypes == null)
                    {
                        // The capacity of 4 matches the four source types added below. Compatible
                        // means no loss of data, for example integer to long, double or string.
                        s_compatibleTypes = new Dictionary<IECType, List<IECType>>(4);

                        List<IECType> dateTimeList = new List<IECType>(1);
                        dateTimeList.Add(ECObjects.LongType);
                        s_compatibleTypes.Add(ECObjects.DateTimeType, dateTimeList);

                        List<IECType> doubleList = new List<IECType>(1);
                        doubleList.Add(ECObjects.StringType);
                        s_compatibleTypes.Add(ECObjects.DoubleType, doubleList);

                        List<IECType> integerList = new List<IECType>(3);
                        integerList.Add(ECObjects.LongType);
                        integerList.Add(ECObjects.DoubleType);
                        integerList.Add(ECObjects.StringType);
                        s_compatibleTypes.Add(ECObjects.IntegerType, integerList);

                        List<IECType> longList = new List<IECType>(1);
                        longList.Add(ECObjects.StringType);
                        s_compatibleTypes.Add(ECObjects.LongType, longList);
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
                        // Conversion changes may lose information, for example boolean to integer
                        // or date-time to string.
                        s_convertibleTypes = new Dictionary<IECType, List<IECType>>(2);

                        List<IECType> booleanList = new List<IECType>(4);
                        booleanList.Add(ECObjects.IntegerType);
                        booleanList.Add(ECObjects.LongType);
                        booleanList.Add(ECObjects.DoubleType);
                        booleanList.Add(ECObjects.StringType);
                        s_convertibleTypes.Add(ECObjects.BooleanType, booleanList);

                        List<IECType> dateTimeList = new List<IECType>(1);
                        dateTimeList.Add(ECObjects.StringType);
                        s_convertibleTypes.Add(ECObjects.DateTimeType, dateTimeList);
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
                        // Transform entries narrow or reinterpret values, for example double to
                        // integer or string to boolean. These need transform logic beyond a plain
                        // conversion.
                        s_transformableTypes = new Dictionary<IECType, List<IECType>>(6);

                        List<IECType> doubleList = new List<IECType>(3);
                        doubleList.Add(ECObjects.IntegerType);
                        doubleList.Add(ECObjects.LongType);
                        doubleList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.DoubleType, doubleList);

                        List<IECType> integerList = new List<IECType>(1);
                        integerList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.IntegerType, integerList);

                        List<IECType> longList = new List<IECType>(3);
                        longList.Add(ECObjects.IntegerType);
                        longList.Add(ECObjects.DoubleType);
                        longList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.LongType, longList);
                        
                        List<IECType> stringList = new List<IECType>(4);
                        stringList.Add(ECObjects.IntegerType);
                        stringList.Add(ECObjects.LongType);
                        stringList.Add(ECObjects.DoubleType);
                        stringList.Add(ECObjects.BooleanType);
                        s_transformableTypes.Add(ECObjects.StringType, stringList);
                    }
                }
            }
        }

        /// <summary>
        /// This field is initialised before any static method runs, so the lock object exists at
        /// the first Initialize call.
        /// </summary>
        private static object s_initializationLock = new object();
    }
}
