using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Helper class for determining how one primitive type can by converted to another.
    /// </summary>
    public static partial class PrimitiveTypeChangeHelper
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
        /// This field is initialised before any static method runs, so the lock object exists at
        /// the first Initialize call.
        /// </summary>
        private static object s_initializationLock = new object();
    }
}
