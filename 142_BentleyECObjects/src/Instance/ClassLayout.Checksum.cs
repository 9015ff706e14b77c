using System.Threading;

using Bentley.Logging;

namespace Bentley.ECObjects.Instance
    {
    public partial class ClassLayout
        {
        private static ILogger Logger { get { return ECObjects.Logger; } }

        /// <summary>
        /// Hash (FNV-1a) of what decides the memory layout: each property's access string, kind, primitive type and offsets.
        /// </summary>
        private uint ComputeCheckSum ()
            {
            uint hash = 2166136261;
            foreach (PropertyLayout layout in m_propertyLayouts)
                {
                foreach (char c in layout.m_accessString)
                    hash = (hash ^ c) * 16777619;
                uint[] parts = { (uint)layout.m_typeDescriptor.GetTypeKind (), (uint)layout.m_typeDescriptor.GetPrimitiveType (),
                                 layout.m_offset, layout.m_nullflagsOffset, layout.m_nullflagsBitmask, layout.m_modifierData };
                foreach (uint part in parts)
                    hash = (hash ^ part) * 16777619;
                }
            return hash;
            }
        }

    /// <summary>
    /// Session-wide services for class layouts: unique ids and the structural compatibility test.
    /// </summary>
    internal static class ClassLayoutSerializer
        {
        private static int s_lastId;

        internal static int GetNextId ()
            {
            return Interlocked.Increment (ref s_lastId);
            }

        /// <summary>
        /// True when every property of <paramref name="testLayout"/> is found by access string in
        /// <paramref name="classLayout"/> with the same kind and primitive type.
        /// </summary>
        internal static bool IsClassLayoutCompatible (ClassLayout testLayout, ClassLayout classLayout)
            {
            for (uint index = 0; index < testLayout.GetPropertyCount (); index++)
                {
                PropertyLayout testProperty = null;
                PropertyLayout classProperty = null;
                if (ECOStatus.Success != testLayout.GetPropertyLayoutByIndex (ref testProperty, index) ||
                    ECOStatus.Success != classLayout.GetPropertyLayout (ref classProperty, testProperty.m_accessString))
                    return false;

                ECTypeDescriptor testType = testProperty.m_typeDescriptor;
                ECTypeDescriptor classType = classProperty.m_typeDescriptor;
                if (testType.GetTypeKind () != classType.GetTypeKind () || testType.GetArrayKind () != classType.GetArrayKind () ||
                    testType.GetPrimitiveType () != classType.GetPrimitiveType ())
                    return false;
                }
            return true;
            }
        }
    }
