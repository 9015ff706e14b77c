using System;
using System.Runtime.InteropServices;

using Bentley;
using Bentley.Ustn;

using ElementReference = Bentley.IElementRef;
using XAttributeIterRef = Bentley.Ustn.Element.ElemHandle.XAttributeIter;

namespace Bentley.ECXAttributes
{
    /// <summary>
    /// On Schema Persistance Changed Handler delegate
    /// </summary>
    /// <param name="args">arg</param>
    public delegate void OnSchemaPersistenceChangedHandler(SchemaPersistenceChangeArgs args);

    /// <summary>
    /// On LoadSchemaFromFile Handler delegate
    /// </summary>
    /// <param name="args">arg</param>
    public delegate void OnSchemaPreLoadFromFileHandler(SchemaLoadFromFileArgs args);

    /// <summary>
    /// Defines the XAttribute change callback handler interface
    /// </summary>
    public interface IECXAttributeChangeHandler
    {
        /// <summary>
        /// Defines the ECXAttribute Changed Method
        /// </summary>
        /// <param name="arg">Arg</param>
        void ECXAttributeChanged(ECXAttributeChangedArgs arg);
        /// <summary>
        /// Defines the ECXAttribute Deleted Method
        /// </summary>
        /// <param name="arg">Arg</param>
        void ECXAttributeDeleted(ECXAttributeDeletedArgs arg);
    }

    /// <summary>
    /// XAttribute traverse filter
    /// </summary>
    public interface IXAttributeTraverseFilter
    {
        /// <summary>
        /// Filter on XAttribute
        /// </summary>
        /// <param name="elementRef">Element Ref</param>
        /// <param name="xAttribute">XAttribute</param>
        /// <returns>If the xattribute get accepted</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe Boolean AcceptableXAttribute(ElementReference* elementRef, XAttributeIterRef* xAttribute);
    }

    /// <summary>
    /// Schema Persistence Change Arg Type
    /// </summary>
    public enum SchemaPersistenceChangeType
    {
        /// <summary>
        /// Schema is imported
        /// </summary>
        Imported = 0,
        /// <summary>
        /// Schema is removed
        /// </summary>
        Removed = 1,
        /// <summary>
        /// Schema is updated
        /// </summary>
        Replaced = 2,
    }

    /// <summary>
    /// Schema Persistence Type Enum
    /// </summary>
    internal enum SchemaPersistence
    {
        /// <summary>
        /// Stored in file
        /// </summary>
        Stored = 0,

        /// <summary>
        /// External only
        /// </summary>
        External = 1,

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 2
    }
}
