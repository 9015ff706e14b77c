using System;
using Bentley.ECObjects.Schema;

/// <namespace>Bentley.ECObjects.Instance</namespace>
/// <summary>
/// Defines classes that access, create, and modify InstanceNodes.
/// </summary>
namespace Bentley.ECObjects.Instance
{
    #region ENUM:ECOStatus

    /// <summary>
	/// Status codes for value writing operations. 
	/// </summary>
    public enum ECOStatus
    {
        /// <summary>
        /// No error.
        /// </summary>
        Success = 0,
        /// <summary>
        /// Properties not found 
        /// </summary>
        PropertyNotFound = 200705,
        /// <summary>
        /// Tried to get a value of one type into a variable of incompatible type
        /// </summary>
        DataTypeMismatch = 200706,
        /// <summary>
        /// We tried to do an operation that this instance implementation just can't do.
        /// </summary>
        ECInstanceImplementationNotSupported = 200707,
        /// <summary>
        /// Status codes run upward from 200705; Error, at 204799, lies past all the specific codes.
        /// </summary>
        InvalidPropertyAccessString = 200708,
        IndexOutOfRange = 200709,
        /// <summary>
        /// We've tried to do an operation that this ECClass just can't do.  
        ///
        /// If this error is returned while copying one instance to another, it
        /// either indicates a bug in or the EC Object system or that a foreign
        /// host has implemented the ECSchema interfaces incorrectly.
        /// </summary>
        ECClassNotSupported = 200710,
        /// <summary>
        /// ECSchema not supported
        /// </summary>
        ECSchemaNotSupported = 200711,
        /// <summary>
        /// These codes are part of a numbered sequence; inserting a new code between them would
        /// change the numbers of the later codes.
        /// </summary>
        AccessStringDisagreesWithNIndices = 200712,
        EnablerNotFound = 200713,
        /// <summary>
        /// Operation not supported.
        /// </summary>
        OperationNotSupported = 200714,
        /// <summary>
        /// Parse Error - XML Contents are bad (e.g. Boolean non-numeric...)
        /// </summary>
        ParseError = 200715,
        /// <summary>
        /// NamedItem already exists in ECClass
        /// </summary>
        NamedItemAlreadyExists = 200716,
        /// <summary>
        /// Precondition for operation was violated - e.g. a constant was 
        /// supplied for an input parameter that required non-constant.
        /// </summary>
        PreconditionViolated = 200717,
        /// <summary>
        /// ECSchema could not be located
        /// </summary>
        SchemaNotFound = 200718,
        /// <summary>
        /// ECClass could not be located
        /// </summary>
        ClassNotFound = 200719,
        BaseClassUnacceptable = 200720,
        SchemaInUse = 200721,
        /// <summary>
        /// Invalid ECName used
        /// </summary>
        InvalidName = 200722,
        /// <summary>
        /// Invalid ECProperty data type specified.
        /// </summary>
        DataTypeNotSupported = 200723,
        /// <summary>
        /// Got a memory error while allocating memory.
        /// </summary>
        UnableToAllocateMemory = 200724,
        /// <summary>
        /// We tried to do an operation with a class that was bound to an instance
        /// which was smaller than that class's size.
        /// </summary>
        MemoryBoundsOverrun = 200725,
        /// <summary>
        /// NULL pointer was given where this is illegal.
        /// </summary>
        NullPointerValue = 200726,
        /// <summary>
        /// ECClass is not flagged as ECCustomAttributeClass
        /// </summary>
        NotCustomAttributeClass = 200727,
        /// <summary>
        /// An ECSchema with the same fullname already exists in the SchemaManager 
        /// when it is attempted to be read.
        /// </summary>
        DuplicateSchema = 200728,
        /// <summary>
        /// An attempt was made to set an ECInstance that was on read-only media.
        /// </summary>
        UnableToSetReadOnlyInstance = 200729,
        /// <summary>
        /// This call can't be made on a read only property
        /// </summary>
        UnableToSetReadOnlyProperty = 200730,
        /// <summary>
        /// This call can't be made when the index is outside the bounds of the array
        /// </summary>
        ArrayIndexDoesNotExist = 200731,
        /// <summary>
        /// Indicates that you tried to set a value that was the same as its current value in the instance
        /// </summary>
        PropertyValueMatchesNoChange = 200732,
        /// <summary>
        /// Returns whether or not this ECDInstance has any child properties at all.
        /// </summary>
        NoChildProperties = 200733,
        /// <summary>
        /// Indicates that host code did not correctly provide Unmanaged memory that the 
        /// C++ code could store it's JIT generated code
        /// </summary>
        UnableToAllocateManagedMemory = 200734,
        /// <summary>
        /// Indicates the API needs to have stuff that was allocated without using CoTaskMemAlloc.
        /// </summary>
        MemoryAllocationCallbackRequired = 200735,
        /// <summary>
        /// This would occur on things like trying to add an extra element to the end of 
        /// a Fixed Size Struct Array.
        /// </summary>
        UnableToAddStructArrayMember = 200736,
        /// <summary>
        /// Set a struct array member into the PropertyValueContent to be an empty 
        /// IECInstance (not instantiated)
        /// </summary>
        UnableToSetStructArrayMemberInstance = 200737,
        /// <summary>
        /// Get the struct array member as an IECInstance - the struct array member 
        /// specified must not exist.
        /// </summary>
        UnableToGetStructArrayMemberInstance = 200738,
        /// <summary>
        /// Explicit values keep each code stable for any code that stores or compares the numbers.
        /// </summary>
        InvalidIndexForPerPropertyFlag = 200739,
        /// <summary>
        /// Typically not an error - they'll do something interesting based upon
        /// this return.
        /// </summary>
        SchemaHasReferenceCycle = 200740,
        /// <summary>
        /// No supplemented schema were found for the supplied schema
        /// </summary>
        SchemaNotSupplemented = 200741,
        UnableToQueryForNullPropertyFlag = 200742,
        UnableToResizeFixedSizedArray = 200743,
        /// <summary>
        /// General Error
        /// </summary>
        Error = 204799,
    }

    #endregion

    #region ECRELATIONSHIPINSTANCE ENUMS
    /// <summary>
    /// The direction of a relationship.
    /// </summary>
    public enum ECRelationshipEnd
    {
        /// <summary>
        /// The source direction end point of a relationship constraint.
        /// </summary>
        Source,

        /// <summary>
        /// The target direction end point of a relationship constraint.
        /// </summary>
        Target,
    }

    #endregion
}
