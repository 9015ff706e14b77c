#pragma warning disable 1591

namespace Bentley.ECObjects.Schema.Editing
    {
    #region FailureIdentifier

    /// <summary>
    /// This enumeration defines all the current failure identifiers.
    /// </summary>
    public enum FailureIdentifier
        {
        /// <summary> No failure. </summary>
        None,
        /// <summary> Specified name validation failure </summary>
        NameValidation,
        /// <summary> Specified object does not type-cast to an interface that supports editing. See explanation in: IECSetName </summary>
        EditableInterfaceNotImplemented,
        /// <summary> Specified schema not found </summary>
        SchemaNotFound,
        /// <summary> Specified class not found </summary>
        ClassNotFound,
        /// <summary> Specified property not found </summary>
        PropertyNotFound,
        /// <summary> New or renamed schema or identifier matches an existing one </summary>
        SchemaConflict,
        /// <summary> New or renamed class or identifier matches an existing one </summary>
        ClassConflict,
        /// <summary> New or renamed property or identifier matches an existing one </summary>
        PropertyConflict,
        /// <summary> Desired changes are not able to be successfully applied to all usages/instances. </summary>
        DataTransformationRequired,
        /// <summary> A custom data transformation step is required. </summary>
        CustomDataTransformationRequired
        }

    #endregion
    }

namespace Bentley.ECObjects.Schema
    {
    #region ClassChangeType

    /// <summary>
    /// This enumeration defines all the change types that can occur when editing an
    /// IECClass.
    /// </summary>
    public enum ClassChangeType
        {
        /// <summary> No class change type. </summary>
        None,

        /// <summary>Base class of a derived class was removed.</summary>
        BaseClassRemoved,
        /// <summary>Base class of a base class was added.</summary>
        BaseClassAdded,

        /// <summary>Class attributes have been changed.</summary>
        ClassAttributesChanged,
        /// <summary>Class name has been changed.</summary>
        ClassRenamed,
        /// <summary>Class was added. When a class is added it is always added as an unsealed class derived from ECClass.</summary>
        ClassAdded,
        /// <summary>Class was removed.</summary>
        ClassRemoved,

        /// <summary>Inherited property was removed from a base class of this class.</summary>
        BasePropertyRemoved,
        /// <summary>Property was added to a base class of this class.</summary>
        BasePropertyAdded,
        /// <summary>Name of a property from a base class of this class was changed.</summary>
        BasePropertyRenamed,

        /// <summary>Property was removed from this class. This will only occur for properties defined in an unsealed ECClass.</summary>
        PropertyRemoved,
        /// <summary>Property was added to this class. This will only occur for properties added to an unsealed ECClass.</summary>
        PropertyAdded,
        /// <summary>Property of this class was renamed. This will only occur for properties defined in an unsealed ECClass.</summary>
        PropertyRenamed,
        /// <summary>New type of a property of this class. This will only occur for properties defined in an unsealed ECClass.</summary>
        PropertyAttributesChanged,
        }

    #endregion

    #region SchemaChangeType


    /// <summary>
    /// This enumeration defines all the change types that can occur when editing an
    /// IECSchema.
    /// </summary>
    public enum SchemaChangeType
        {
        /// <summary> No schema change type. </summary>
        None,

        /// <summary> Schema name was changed. </summary>
        SchemaRenamed,
        /// <summary> Schema attributes changed. </summary>
        SchemaAttributesChanged,

        /// <summary> Class was added. </summary>
        ClassAdded,
        /// <summary> Class was removed. </summary>
        ClassRemoved,
        /// <summary> Class name was changed. </summary>
        ClassRenamed,

        /// <summary> Base class of derived class was changed. </summary>
        BaseClassChanged,

        /// <summary> Class attributes were changed. </summary>
        ClassAttributesChanged,

        /// <summary> Property definitions of a class were modified. This gets raised when the
        /// OnChanging method is called without specifying the actual type of change or if
        /// it's some combination of changes that can't readily be classified. In particular,
        /// it gets raised if one or more class properties are added, removed or renamed on
        /// a sealed class.
        /// </summary>
        ClassPropertiesModified,
        }

    #endregion
    }
