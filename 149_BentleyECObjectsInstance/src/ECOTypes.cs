/*
 * Declares the shared enums and interfaces of the instance layer: usage bits, status codes
 * returned by instance operations, relationship ends, per-property flag indices, and the contracts
 * through which instances read and write values held in a memory buffer. Everything here is
 * declarations without logic. ArrayResizer returns ECOStatus, and StandaloneECDInstance exposes
 * its ECDMemoryBuffer as an IECDValueContainer and implements IMemoryBasedECDInstance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.Logging;
using Bentley.GeometryNET;
using Bentley.ECObjects.XML;
#pragma warning disable 1591  // don't check XML Doc comments in this file
namespace Bentley.ECObjects.Instance
    {
    [SuppressMessage ("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
    public enum InstanceUsageBitmask : ushort
        {
        Empty                                   = 0,
        IsPartiallyLoaded                       = 1,
        IsHidden                                = 2, 
        }

    public enum ECOStatus
        {
        /// <summary>
        /// Success is 0 and every failure is nonzero, so a result can be tested against Success;
        /// the specific codes run contiguously from 200705 to 200743.
        /// </summary>
        Success                                 = 0,
        PropertyNotFound                        = 200705,
        DataTypeMismatch                        = 200706,
        ECInstanceImplementationNotSupported    = 200707,
        InvalidPropertyAccessString             = 200708,
        IndexOutOfRange                         = 200709,
        ECClassNotSupported                     = 200710,
        ECSchemaNotSupported                    = 200711,
        AccessStringDisagreesWithNIndices       = 200712,
        EnablerNotFound                         = 200713,
        OperationNotSupported                   = 200714,
        ParseError                              = 200715,
        NamedItemAlreadyExists                  = 200716,
        PreconditionViolated                    = 200717,
        SchemaNotFound                          = 200718,
        ClassNotFound                           = 200719,
        BaseClassUnacceptable                   = 200720,
        SchemaInUse                             = 200721,
        InvalidName                             = 200722,
        DataTypeNotSupported                    = 200723,
        UnableToAllocateMemory                  = 200724,
        MemoryBoundsOverrun                     = 200725,
        NullPointerValue                        = 200726,
        NotCustomAttributeClass                 = 200727,
        DuplicateSchema                         = 200728,
        UnableToSetReadOnlyInstance             = 200729,
        UnableToSetReadOnlyProperty             = 200730,
        ArrayIndexDoesNotExist                  = 200731,
        PropertyValueMatchesNoChange            = 200732,
        NoChildProperties                       = 200733,
        UnableToAllocateManagedMemory           = 200734,
        MemoryAllocationCallbackRequired        = 200735,
        UnableToAddStructArrayMember            = 200736,
        UnableToSetStructArrayMemberInstance    = 200737,
        UnableToGetStructArrayMemberInstance    = 200738,
        InvalidIndexForPerPropertyFlag          = 200739,
        SchemaHasReferenceCycle                 = 200740,
        SchemaNotSupplemented                   = 200741,
        UnableToQueryForNullPropertyFlag        = 200742,
        UnableToResizeFixedSizedArray           = 200743,
        
        Error                                   = 204799, // Keep Error as last enum value for historical reasons.
        }

    public enum ECRelationshipEnd
        {
        Source,
        Target,
        }

    [SuppressMessage ("Microsoft.Naming", "CA1726:UsePreferredTerms")]
    public enum PropertyFlagIndex
        {
        IsLoaded                                = 0,
        IsReadOnly                              = 1,
        }

    [SuppressMessage ("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
    public class NullflagsHolder
        {
        byte[]                                  m_primaryFlags;
        /// <summary>
        /// Flag bytes kept per uint key, separate from the primary flag bytes.
        /// </summary>
        Dictionary<uint, byte[]>                m_arrayFlags;
        bool                                    m_allowsNullArrayElements;

        [SuppressMessage ("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix")]
        [SuppressMessage ("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public interface Initializer
            {
            ClassLayout     Layout                  { get; }
            bool            IsNull                  (PropertyLayout propLayout, int arrayIndex);
            uint            GetArraySize            (PropertyLayout propLayout);
            bool            AllowsNullArrayElements { get; }
            }     
        }

    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public interface IECDValueContainer
        {
        int                         GetIntegerValue                 (ECDValue propertyValue);
        long                        GetLongValue                    (ECDValue propertyValue);
        double                      GetDoubleValue                  (ECDValue propertyValue);
        string                      GetStringValue                  (ECDValue propertyValue);
        bool                        GetBooleanValue                 (ECDValue propertyValue);
        DPoint2d                    GetPoint2DValue                 (ECDValue propertyValue);
        DPoint3d                    GetPoint3DValue                 (ECDValue propertyValue);
        DateTime                    GetDateTimeValue                (ECDValue propertyValue);
        byte[]                      GetBinaryValue                  (ECDValue propertyValue);

        int                         GetArraySize                    (ECDValue propertyValue);
        ECOStatus                   SetLongValue                    (ECDValue propertyValue, long value);
        ECOStatus                   SetIntegerValue                 (ECDValue propertyValue, int value);
        ECOStatus                   SetStringValue                  (ECDValue propertyValue, string value);
        ECOStatus                   SetDoubleValue                  (ECDValue propertyValue, double value);
        ECOStatus                   SetBooleanValue                 (ECDValue propertyValue, bool value);
        ECOStatus                   SetPoint2DValue                 (ECDValue propertyValue, DPoint2d value);
        ECOStatus                   SetPoint3DValue                 (ECDValue propertyValue, DPoint3d value);
        ECOStatus                   SetDateTimeValue                (ECDValue propertyValue, DateTime value);
        ECOStatus                   SetBinaryValue                  (ECDValue propertyValue, byte[] value);

        /// <summary>
        /// The struct variant also takes the IECClass of the entry, which the primitive variant
        /// does not need.
        /// </summary>
        ECDValue                    GetPrimitiveArrayEntry          (ECDArrayValue arrayProp, int index, bool createPropertyIfNotFound);
        ECDStructArrayEntryValue    GetStructArrayEntry             (ECDStructArrayValue arrayProp, int index, bool createPropertyIfNotFound, IECClass entryType);
        ECDInstance                 GetStructArrayValue             (ECDStructArrayValue arrayProp, int index);
        /// <summary>
        /// Array edits operate on the array value itself; InsertArrayElement and RemoveArrayElement
        /// take the position of the element concerned.
        /// </summary>
        ECOStatus                   ClearArray                      (ECDValue arrayProp);
        ECOStatus                   RemoveArrayElement              (ECDValue arrayProp, int index);
        ECOStatus                   InsertArrayElement              (ECDValue arrayProp, int index);

        bool                        IsNullProperty                  (ECDValue propertyValue);
        bool                        IsPropertyReadOnly              (ECDValue propertyValue);
        ECOStatus                   SetPropertyToNull               (ECDValue propertyValue);
        }

    [SuppressMessage ("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public interface IMemoryBasedECDInstance
        {
        ECDMemoryBuffer                             MemoryBuffer { get; }
        ECDInstance                                 Instance { get; }
        }
    }
#pragma warning restore 1591
