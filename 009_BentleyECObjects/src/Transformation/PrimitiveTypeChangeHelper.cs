using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Utility class that determines which primitive types can be changed to which other types
    /// </summary>
    public static class PrimitiveTypeChangeHelper
    {
        /// <summary>
        /// One lock guards all three lazily built maps, so at most one of them is built at a time;
        /// building is rare and each map is built only once.
        /// </summary>
        static private object s_initializationLock = new object();

        /// <summary>
        /// Each map goes from a source type to the target types it accepts; a source type that is
        /// not a key has no compatible targets.
        /// </summary>
        static private Dictionary<IECType, List<IECType>>       s_xmlBinarySerializedCompatibleTypes;
        static private Dictionary<IECType, List<IECType>>       s_convertibleTypes;
        static private Dictionary<IECType, List<IECType>>       s_transformableTypes;

        /// <summary>
        /// Determines if the two provided types are compatible for the purposes of getting or setting a member value on an object that results from deserializing the other type. 
        /// </summary>
        /// <param name="sourceType"> The type of object that results from deserializing the one type</param>
        /// <param name="targetType">The type that will be used to call one of the IECType CreatPropertyX type methods</param>
        /// <returns>True if the two types are compatible</returns>
        public static bool TypesAreCompatibleForXmlAndBinarySerializedInstances(IECType sourceType, IECType targetType)
            {
            if (null == sourceType || null == targetType)
                {
                return false;
                }

            // Equal types always pass before the map is consulted, so the maps never need to list
            // a type as compatible with itself.
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                {
                return true;
                }

            // Compatibility is one-way: Integer to Long passes, but Long to Integer does not,
            // because only Integer lists Long.
            return TypeIsInList(targetType, GetXmlBinarySerializedCompatibleTypes(sourceType));
            }

        /// <summary>
        /// Determines if the two provided types are convertible PROVIDED THAT THE VALUE BEING CONVERTED IS INTERPRETED PROPERLY
        /// </summary>
        /// <param name="sourceType">Type of the source of the conversion.</param>
        /// <param name="targetType">The type that will be used to call one of the IECType CreatPropertyX type methods</param>
        /// <returns>True if the two types are convertible</returns>
        public static bool TypesAreConvertible(IECType sourceType, IECType targetType)
            {
            if (null == sourceType || null == targetType)
                {
                return false;
                }

            if (ECTypeHelper.AreEqual(sourceType, targetType))
                {
                return true;
                }

            return TypeIsInList(targetType, GetConvertibleTypes(sourceType));
            }

        /// <summary>
        /// Determines if a value of the source type can be transformed to a value of the target type
        /// </summary>
        /// <param name="sourceType">Type of the source of the conversion.</param>
        /// <param name="targetType">The type that will be used to call one of the IECType CreatPropertyX type methods</param>
        /// <returns>True if the source type can be transformed to the target type</returns>
        public static bool TypesAreTransformable(IECType sourceType, IECType targetType)
            {
            if (null == sourceType || null == targetType)
                {
                return false;
                }

            if (ECTypeHelper.AreEqual(sourceType, targetType))
                {
                return true;
                }

            return TypeIsInList(targetType, GetTransformableTypes(sourceType));
            }

        /// <summary>
        /// Determines if the two provided types can be converted to one another or if the value can be transformed to a value of the other type.
        /// </summary>
        public static bool CanChangeTypeWithoutCustomTransform(IECType sourceType, IECType targetType)
            {
            if (null == sourceType || null == targetType)
                {
                return false;
                }

            // Conversion is tried before transformation, but either one is enough; the order only
            // decides which map is read first.
            if (ECTypeHelper.AreEqual(sourceType, targetType))
                {
                return true;
                }

            if (TypeIsInList(targetType, GetConvertibleTypes(sourceType)))
                {
                return true;
                }

            if (TypeIsInList(targetType, GetTransformableTypes(sourceType)))
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// Matching uses ECTypeHelper.AreEqual rather than reference or Equals comparison, so equal
        /// type objects that are not the same instance still match.
        /// </summary>
        private static bool TypeIsInList(IECType ecType, IEnumerable<IECType> typeList)
            {
            foreach (IECType compatibleType in typeList)
                {
                if (ECTypeHelper.AreEqual(ecType, compatibleType))
                    return true;
                }

            return false;
            }

        ///<summary>
        ///Provides the types that the given source type is XML/Binary serialization compatible with
        ///</summary>
        ///<returns>The list of XML/Binary serialization compatible types</returns>
        public static IEnumerable<IECType> GetXmlBinarySerializedCompatibleTypes(IECType ectype)
            {
            if (null == ectype)
                return new List<IECType>();

            InitializeXmlBinaryCompatibleTypes();

            List<IECType> list;
            // The dictionary lookup uses the key type's own equality, not ECTypeHelper.AreEqual,
            // so a source type only finds its list if it hashes and compares like the ECObjects
            // instance used as the key.
            if (!s_xmlBinarySerializedCompatibleTypes.TryGetValue(ectype, out list))
                {
                // An unknown source type yields a new empty list rather than null, so callers can
                // enumerate the result without checking.
                return new List<IECType>();
                }

            // The stored list itself is returned, so a caller that casts it back to List and
            // changes it changes the map for every later caller.
            return list;
            }

        ///<summary>
        ///Provides the types that the given source type is convertible with
        ///</summary>
        ///<returns>The list of convertible types</returns>
        public static IEnumerable<IECType> GetConvertibleTypes(IECType ectype)
            {
            if (null == ectype)
                return new List<IECType>();

            InitializeConvertibleTypesMap();

            List<IECType> list;
            if (!s_convertibleTypes.TryGetValue(ectype, out list))
                {
                return new List<IECType>();
                }

            return list;
            }

        ///<summary>
        ///Provides the types that the given source type can be transformed to
        ///</summary>
        ///<returns>The list of transformable types</returns>
        public static IEnumerable<IECType> GetTransformableTypes(IECType ectype)
            {
            if (null == ectype)
                return new List<IECType>();

            InitializeTransformableTypes();

            List<IECType> list;
            if (!s_transformableTypes.TryGetValue(ectype, out list))
                {
                return new List<IECType>();
                }

            return list;
            }

        static void InitializeXmlBinaryCompatibleTypes()
            {
            // Double-checked locking: the outer test avoids taking the lock once the map exists,
            // and the inner test stops a second thread from rebuilding it after waiting on the
            // lock.
            if (null == s_xmlBinarySerializedCompatibleTypes)
                {
                lock (s_initializationLock)
                    {
                    if (null == s_xmlBinarySerializedCompatibleTypes)
                        {
                        // The field is assigned before the entries are added, so another thread
                        // that passes the outer null test can see a map that is still being
                        // filled.
                        s_xmlBinarySerializedCompatibleTypes = new Dictionary<IECType, List<IECType>>(4);

                        List<IECType> longCompatibleList = new List<IECType>(1) {ECObjects.LongType};
                        s_xmlBinarySerializedCompatibleTypes.Add(ECObjects.DateTimeType, longCompatibleList);

                        List<IECType> stringCompatibleList = new List<IECType>(1) {ECObjects.StringType};
                        s_xmlBinarySerializedCompatibleTypes.Add(ECObjects.DoubleType, stringCompatibleList);

                        List<IECType> intCompatibleList = new List<IECType>(3)
                            { 
                            ECObjects.LongType, 
                            ECObjects.DoubleType, 
                            ECObjects.StringType
                            };
                        s_xmlBinarySerializedCompatibleTypes.Add(ECObjects.IntegerType, intCompatibleList);

                        List<IECType> longStringCompatibleList = new List<IECType>(1) {ECObjects.StringType};
                        s_xmlBinarySerializedCompatibleTypes.Add(ECObjects.LongType, longStringCompatibleList);
                        }
                    }
                }
            }

        static void InitializeConvertibleTypesMap()
            {
            if (null == s_convertibleTypes)
                {
                lock (s_initializationLock)
                    {
                    if (null == s_convertibleTypes)
                        {
                        s_convertibleTypes = new Dictionary<IECType, List<IECType>>(2);

                        List<IECType> boolConvertableList = new List<IECType>(4)
                            { 
                            ECObjects.IntegerType, 
                            ECObjects.LongType, 
                            ECObjects.DoubleType,
                            ECObjects.StringType
                            };
                        s_convertibleTypes.Add(ECObjects.BooleanType, boolConvertableList);

                        // This list holds two entries although its capacity is 1; the capacity
                        // only sizes the first allocation, and the list grows as needed.
                        List<IECType> dateTimeConvertableList = new List<IECType>(1) {ECObjects.LongType, ECObjects.StringType};
                        s_convertibleTypes.Add(ECObjects.DateTimeType, dateTimeConvertableList);

                        List<IECType> doubleConvertableList = new List<IECType>(1) {ECObjects.StringType};
                        s_convertibleTypes.Add(ECObjects.DoubleType, doubleConvertableList);

                        List<IECType> intConvertableList = new List<IECType>(3)
                            { 
                            ECObjects.LongType, 
                            ECObjects.DoubleType, 
                            ECObjects.StringType
                            };
                        s_convertibleTypes.Add(ECObjects.IntegerType, intConvertableList);

                        List<IECType> longConverableList = new List<IECType>(1) {ECObjects.StringType};
                        s_convertibleTypes.Add(ECObjects.LongType, longConverableList);
                        }
                    }
                }
            }

        static void InitializeTransformableTypes()
            {
            if (null == s_transformableTypes)
                {
                lock (s_initializationLock)
                    {
                    if (null == s_transformableTypes)
                        {
                        // Transformable pairs are those that need the value reworked rather than
                        // reinterpreted, such as String to Integer; these can fail for a given
                        // value, unlike the convertible pairs.
                        s_transformableTypes = new Dictionary<IECType, List<IECType>>(6);

                        List<IECType> doubleConvertableList = new List<IECType>(3)
                            { 
                            ECObjects.IntegerType, 
                            ECObjects.LongType, 
                            ECObjects.BooleanType 
                            };
                        s_transformableTypes.Add(ECObjects.DoubleType, doubleConvertableList);

                        List<IECType> intConvertableList = new List<IECType>(1)
                            { 
                            ECObjects.BooleanType 
                            };
                        s_transformableTypes.Add(ECObjects.IntegerType, intConvertableList);

                        List<IECType> longConvertableList = new List<IECType>(3)
                            { 
                            ECObjects.IntegerType, 
                            ECObjects.DoubleType, 
                            ECObjects.BooleanType 
                            };
                        s_transformableTypes.Add(ECObjects.LongType, longConvertableList);

                        // A String source can be transformed to every numeric type and to Boolean,
                        // so whether it succeeds depends on the text of each value.
                        List<IECType> stringConvertableList = new List<IECType>(4)
                            { 
                            ECObjects.IntegerType, 
                            ECObjects.LongType, 
                            ECObjects.DoubleType, 
                            ECObjects.BooleanType 
                            };
                        s_transformableTypes.Add(ECObjects.StringType, stringConvertableList);
                        }
                    }
                }
            }
        }
    }
