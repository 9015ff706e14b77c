using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
{
    #region ENUM:PropertyFlagIndex

    /// <summary>
    /// Specifies the index of special property flags.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms")]
    public enum PropertyFlagIndex
    {
        /// <summary>
        /// Indicates whether or not the property value was loaded.
        /// </summary>
        IsLoaded = 0,  

        /// <summary>
        /// Indicates whether or not the property value is read only.
        /// </summary>
        IsReadOnly = 1
    }
    
    #endregion

    #region InstanceUsageBitmask

    /// <summary>
    /// Enumeration conatining the different types of instance bitmasks.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    public enum InstanceUsageBitmask : ushort
    {
        /// <summary>
        /// Indicates that this instance is effectively an empty instance. No writeable materialized members.
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Indicates that one or more of this instance's values were not materialized upon creation, because the EC object represented is part of a large
        /// inter-related object structure (e.g. model)
        /// </summary>
        IsPartiallyLoaded = 1,      

        /// <summary>
        /// Indicates that this object is effectively dead, and should never be deleted.
        /// </summary>
        IsHidden = 2
    }

    #endregion

    #region NullFlagsHolder
    /// <summary>
    /// Object used to hold per-element nullflags for array properties. The array flags are kept in a dictionary whose 
    /// entries contain the serialized boolean flags for each element.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class NullflagsHolder
    {
        /// <summary>
        /// Per-property null flags, kept in serialized form.
        /// </summary>
        byte[] m_primaryFlags = null;
        /// <summary>
        /// Keyed by an unsigned index; each entry holds the serialized flags for one array
        /// property's elements.
        /// </summary>
        Dictionary<uint, byte[]> m_arrayFlags = null;
        /// <summary>
        /// False until set otherwise, meaning array elements are not allowed to be null.
        /// </summary>
        bool m_allowsNullArrayElements = false;

        /// <summary>
        /// Supplies the layout, null states and array sizes from which the flags are built.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix")]
        public interface Initializer
        {
            /// <summary>
            /// The layout.
            /// </summary>
            ClassLayout Layout { get; }
            /// <summary>
            /// Determines whether or not an element of a Property is Null
            /// </summary>
            /// <param name="propLayout">The layout of the property the value is located in.</param>
            /// <param name="arrayIndex">index if the value is in an array.</param>
            [return: MarshalAs(UnmanagedType.U1)]
            bool IsNull(PropertyLayout propLayout, int arrayIndex);
            /// <summary>
            /// Retrieves the size of the array.
            /// </summary>
            /// <param name="propLayout">The layout of the property the value is located in.</param>
            uint GetArraySize(PropertyLayout propLayout);
            /// <summary>
            /// Determines whether or not the array supports null elements.
            /// </summary>
            bool AllowsNullArrayElements { [return: MarshalAs(UnmanagedType.U1)] get; }
        };
    };

    #endregion
}
