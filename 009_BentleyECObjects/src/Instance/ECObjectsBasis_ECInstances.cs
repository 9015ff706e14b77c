using System;
using Bentley.GeometryNET;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;

/// <namespace>Bentley.ECObjects.Instance</namespace>
/// <summary>
/// Defines classes that access, create, and modify InstanceNodes.
/// </summary>
namespace Bentley.ECObjects.Instance
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public interface IMemoryBasedECDInstance
    {
        /// <summary>
        /// Gives access to the memory buffer behind the instance and to the instance itself.
        /// </summary>
        ECDMemoryBuffer MemoryBuffer { get; }
        ECDInstance Instance { get; }
    };

    #region ENUM:ArrayKind

    /// <summary>
    /// What primitive type the array contains.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum ArrayKind : ushort
    {
        /// <summary>
        /// ValueKind = 1 is never used as an array
        /// </summary>
        None = 0,
        /// <summary>
        /// Array of primitive types
        /// </summary>
        Primitive = 1,
        /// <summary>
        /// Array of structs
        /// </summary>
        Struct = 2,
    }

    #endregion

    #region ENUM:ValueKind

    /// <summary>
    /// Enumeration containing the different kinds of ECDValues.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    public enum ValueKind : ushort
    {
        /// <summary>
        /// The instance is uninitialized
        /// </summary>
        Uninitialized = 0,
        /// <summary>
        /// Single Primitive (string, integer, etc.)
        /// </summary>
        Primitive = 1,
        /// <summary>
        /// Struct that contains child instances
        /// </summary>
        Struct = 2, 
        /// <summary>
        /// Array is 4, not 3; the kinds take bit values 1, 2 and 4.
        /// </summary>
        Array = 4,
    }

    #endregion
}
