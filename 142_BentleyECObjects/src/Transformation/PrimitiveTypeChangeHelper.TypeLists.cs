using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Helper class for successfully converting data between primitive types.
    /// </summary>
    public static partial class PrimitiveTypeChangeHelper
    {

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
                        // The table is filled in a local and assigned to the field last, so a
                        // thread that skips the lock never sees a partly filled table.
                        Dictionary<IECType, List<IECType>> compatibleTypes = new Dictionary<IECType, List<IECType>>(4);
                        List<IECType> longTypeList = new List<IECType>(1);
                        longTypeList.Add(ECObjects.LongType);
                        compatibleTypes.Add(ECObjects.DateTimeType, longTypeList);
                        List<IECType> stringTypeList = new List<IECType>(1);
                        stringTypeList.Add(ECObjects.StringType);
                        compatibleTypes.Add(ECObjects.DoubleType, stringTypeList);
                        List<IECType> intTypeList = new List<IECType>(3);
                        intTypeList.Add(ECObjects.LongType);
                        intTypeList.Add(ECObjects.DoubleType);
                        intTypeList.Add(ECObjects.StringType);
                        compatibleTypes.Add(ECObjects.IntegerType, intTypeList);
                        List<IECType> longTypeList2 = new List<IECType>(1);
                        longTypeList2.Add(ECObjects.StringType);
                        compatibleTypes.Add(ECObjects.LongType, longTypeList2);
                        System.Threading.Thread.MemoryBarrier();
                        s_compatibleTypes = compatibleTypes;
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
                        // The same fill-then-publish rule applies to this table and to the
                        // transformable one.
                        Dictionary<IECType, List<IECType>> convertibleTypes = new Dictionary<IECType, List<IECType>>(2);
                        List<IECType> intTypeList = new List<IECType>(4);
                        intTypeList.Add(ECObjects.IntegerType);
                        intTypeList.Add(ECObjects.LongType);
                        intTypeList.Add(ECObjects.DoubleType);
                        intTypeList.Add(ECObjects.StringType);
                        convertibleTypes.Add(ECObjects.BooleanType, intTypeList);
                        List<IECType> stringTypeList = new List<IECType>(1);
                        stringTypeList.Add(ECObjects.StringType);
                        convertibleTypes.Add(ECObjects.DateTimeType, stringTypeList);
                        System.Threading.Thread.MemoryBarrier();
                        s_convertibleTypes = convertibleTypes;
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
                        Dictionary<IECType, List<IECType>> transformableTypes = new Dictionary<IECType, List<IECType>>(6);
                        List<IECType> intTypeList = new List<IECType>(3);
                        intTypeList.Add(ECObjects.IntegerType);
                        intTypeList.Add(ECObjects.LongType);
                        intTypeList.Add(ECObjects.BooleanType);
                        transformableTypes.Add(ECObjects.DoubleType, intTypeList);
                        List<IECType> booleanTypeList = new List<IECType>(1);
                        booleanTypeList.Add(ECObjects.BooleanType);
                        transformableTypes.Add(ECObjects.IntegerType, booleanTypeList);

                        List<IECType> longTypeList = new List<IECType>(3);
                        longTypeList.Add(ECObjects.IntegerType);
                        longTypeList.Add(ECObjects.DoubleType);
                        longTypeList.Add(ECObjects.BooleanType);
                        transformableTypes.Add(ECObjects.LongType, longTypeList);

                        List<IECType> stringTypeList = new List<IECType>(4);
                        stringTypeList.Add(ECObjects.IntegerType);
                        stringTypeList.Add(ECObjects.LongType);
                        stringTypeList.Add(ECObjects.DoubleType);
                        stringTypeList.Add(ECObjects.BooleanType);
                        transformableTypes.Add(ECObjects.StringType, stringTypeList);
                        System.Threading.Thread.MemoryBarrier();
                        s_transformableTypes = transformableTypes;
                    }
                }
            }
        }
    }
}
