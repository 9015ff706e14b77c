/*
 * Defines capability records, one class per feature, each derived from PolicyAssertion and built
 * with a supported flag that is passed straight to the base constructor. Many classes add boolean
 * detail flags whose setters throw a ProgrammerException, routed through ThrowingPolicy.Apply,
 * when a flag would be turned on while the inherited Supported is false. The spatial class holds
 * two lists instead, and the classes near the end hold nothing beyond the supported flag. Every
 * class is a DataContract, so DataContract serialization writes the DataMember fields directly and
 * runs neither the constructors nor the setter checks.
 */
namespace Bentley.EC.Persistence
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Bentley.ECObjects.Schema;
    using Bentley.ECSystem;
    using Bentley.Exceptions;
    using System.Runtime.Serialization.Json;
    using Bentley.EC.Persistence.Query;

    #region IChangeTrackable

    /// <summary>
    /// Holds one detail flag beside the inherited Supported. An instance built with supported false
    /// keeps SupportsChangeTrackedCriteria at false, while one built with true accepts either
    /// value.
    /// </summary>
    [DataContract]
    public class ChangeTrackablePolicyAssertion : PolicyAssertion
    {
        /// <summary>
        /// Starts false, so a new instance claims no detail capability until the setter turns it
        /// on.
        /// </summary>
        [DataMember]
        private bool m_supportsChangeTrackedCriteria = false;

        /// <summary>
        /// Passes the flag on and sets nothing else, so the detail flag stays at its false initial
        /// value.
        /// </summary>
        public ChangeTrackablePolicyAssertion(bool supported) : base(supported)
        {
        }

        public bool SupportsChangeTrackedCriteria
        {
            get
            {
                return m_supportsChangeTrackedCriteria;
            }
            set
            {
                // Only turning the flag on is guarded. With Supported false, assigning false
                // succeeds and assigning true throws. The throw happens before the store, so the
                // field keeps its old value.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set ChangeTrackablePolicyAssertion.SupportsChangeTrackedCriteria to true when Supported is false"));
                }
                m_supportsChangeTrackedCriteria = value;
            }
        }
    }

    #endregion

    #region SupportsSupplementedSchemas

    /// <summary>
    /// Holds four independent supplemental-schema flags. Each starts false and can become true only
    /// on an instance created with supported true, and no flag depends on another.
    /// </summary>
    [DataContract]
    public class SupportsSupplementedSchemasPolicyAssertion : PolicyAssertion 
    {
        [DataMember]
        private bool m_importsSupplementalSchemasForCustomPurposes = false;
        [DataMember]
        private bool m_importsSupplementalSchemasForUser = false;
        [DataMember]
        private bool m_importsSupplementalSchemasForLocalization = false;
        [DataMember]
        private bool m_importsSupplementalSchemasForUnits = false;

        /// <summary>
        /// Sets none of the four flags, so all of them start false whatever is passed.
        /// </summary>
        public SupportsSupplementedSchemasPolicyAssertion(bool supported) : base(supported) { }

        public bool ImportsSupplementalSchemasForCustomPurposes
        {
            get
            {
                return m_importsSupplementalSchemasForCustomPurposes;
            }
            set
            {
                // False is always accepted here. True is accepted only when Supported holds,
                // otherwise the exception leaves the field unchanged.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForCustomPurposes to true when Supported is false"));
                }
                m_importsSupplementalSchemasForCustomPurposes= value;
            }
        }

        public bool ImportsSupplementalSchemasForUser
        {
            get
            {
                return m_importsSupplementalSchemasForUser;
            }
            set
            {
                // Same guard as the custom-purposes flag. Because the flags are independent, they
                // can be set in any order.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForUser to true when Supported is false"));
                }
                m_importsSupplementalSchemasForUser = value;
            }
        }

        public bool ImportsSupplementalSchemasForLocalization
        {
            get
            {
                return m_importsSupplementalSchemasForLocalization;
            }
            set
            {
                // Applies the same Supported check as the two flags above, and assigning true
                // twice has no further effect.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForLocalization to true when Supported is false"));
                }
                m_importsSupplementalSchemasForLocalization = value;
            }
        }

        public bool ImportsSupplementalSchemasForUnits
        {
            get
            {
                return m_importsSupplementalSchemasForUnits;
            }
            set
            {
                // Rejects only true on an unsupported instance. Resetting to false is always
                // allowed, even after Supported was true at construction.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForUnits to true when Supported is false"));
                }
                m_importsSupplementalSchemasForUnits = value;
            }
        }
    }

    #endregion

    #region SupportsUnits

    /// <summary>
    /// Holds four independent unit-granularity flags, each false by default and checked against
    /// Supported in its setter. Nothing here requires at least one of them to be true when
    /// Supported is true.
    /// </summary>
    [DataContract]
    public class SupportsUnitsPolicyAssertion : PolicyAssertion
    {
        /// <summary>
        /// These field names start with an uppercase letter after m_, unlike the rest of the file.
        /// A DataMember on a field takes the field name as its contract name by default, so
        /// renaming a field changes the serialized form.
        /// </summary>
        [DataMember]
        private bool m_UnitsPerDimension = false;
        [DataMember]
        private bool m_UnitsPerKindOfQuantity = false;
        [DataMember]
        private bool m_UnitsPerProperty = false;
        [DataMember]
        private bool m_UnitsPerPropertyValue = false;

        /// <summary>
        /// Leaves all four unit flags false. Callers turn on the ones that apply after
        /// construction.
        /// </summary>
        public SupportsUnitsPolicyAssertion(bool supported) : base(supported) { }

        public bool UnitsPerDimension
        {
            get
            {
                return m_UnitsPerDimension;
            }
            set
            {
                // With Supported false, only assigning true throws. For example, UnitsPerDimension
                // = false on an unsupported instance is accepted.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerDimension to true when Supported is false"));
                }
                m_UnitsPerDimension= value;
            }
        }

        public bool UnitsPerKindOfQuantity
        {
            get
            {
                return m_UnitsPerKindOfQuantity;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerKindOfQuantity to true when Supported is false"));
                }
                m_UnitsPerKindOfQuantity = value;
            }
        }

        public bool UnitsPerProperty
        {
            get
            {
                return m_UnitsPerProperty;
            }
            set
            {
                // The same rule holds for every unit flag: the check happens before the store, so
                // a rejected assignment changes nothing.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerProperty to true when Supported is false"));
                }
                m_UnitsPerProperty = value;
            }
        }

        public bool UnitsPerPropertyValue
        {
            get
            {
                return m_UnitsPerPropertyValue;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerPropertyValue to true when Supported is false"));
                }
                m_UnitsPerPropertyValue = value;
            }
        }
    }

    #endregion
    #region ILockable

    /// <summary>
    /// Holds four lock-related flags, all guarded the same way in their setters. Only the first
    /// three are DataMember fields.
    /// </summary>
    [DataContract]
    public class LockablePolicyAssertion : PolicyAssertion
    {
        [DataMember]
        private bool m_supportsSharedLocks = false;
        [DataMember]
        private bool m_supportsLockCriteria = false;
        [DataMember]
        private bool m_supportsPrivateRepositoryWorkingCopy = false;
        /// <summary>
        /// This field has no DataMember attribute, so DataContract serialization leaves it out. A
        /// deserialized instance reads RequiresLockBeforeUpdate as false whatever value the sender
        /// held.
        /// </summary>
        private bool m_requiresLockBeforeUpdate = false;

        /// <summary>
        /// Passes only the supported flag, so all four lock flags start false.
        /// </summary>
        public LockablePolicyAssertion(bool supported) : base(supported)
        {
        }

        public bool SupportsSharedLocks
        {
            get
            {
                return m_supportsSharedLocks;
            }
            set
            {
                // The check compares Supported with the new value only. It does not look at the
                // other lock flags, so any combination is allowed on a supported instance.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set LockablePolicyAssertion.SupportsSharedLocks to true when Supported is false"));
                }
                m_supportsSharedLocks = value;
            }
        }

        public bool SupportsLockCriteria
        {
            get
            {
                return m_supportsLockCriteria;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set LockablePolicyAssertion.SupportsLockCriteria to true when Supported is false"));
                }
                m_supportsLockCriteria = value;
            }
        }

        public bool SupportsPrivateRepositoryWorkingCopy
        {
            get
            {
                return m_supportsPrivateRepositoryWorkingCopy;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set LockablePolicyAssertion.SupportsPrivateRepositoryWorkingCopy to true when Supported is false"));
                }
                m_supportsPrivateRepositoryWorkingCopy = value;
            }
        }

        public bool RequiresLockBeforeUpdate
        {
            get
            {
                return m_requiresLockBeforeUpdate;
            }
            set
            {
                // Applies the same guard as the serialized lock flags, even though this value does
                // not survive serialization.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set LockablePolicyAssertion.RequiresLockBeforeUpdate to true when Supported is false"));
                }
                m_requiresLockBeforeUpdate = value;
            }
        }
    }

    #endregion
    #region ISpatialCriterionSupported

    /// <summary>
    /// Describes spatial-query capability as two lists instead of flags. Unlike the boolean
    /// classes, nothing compares the lists with Supported, so an unsupported instance may still
    /// hold entries.
    /// </summary>
    [DataContract]
    public class SpatialQueriesPolicyAssertion : PolicyAssertion
    {
        /// <summary>
        /// Starts as an empty list, so the getters return a usable list when an instance is built
        /// with the internal constructor alone.
        /// </summary>
        [DataMember]
        private List<string> m_geometries = new List<string>();

        [DataMember]
        private List<SpatialOperator> m_operators = new List<SpatialOperator>();

        /// <summary>
        /// Internal, so code outside this assembly has to use the three-argument constructor and
        /// supply both lists.
        /// </summary>
        internal SpatialQueriesPolicyAssertion(bool supported) : base(supported)
        {
        }

        /// <summary>
        /// Chains to the internal constructor for the supported flag, then replaces the empty
        /// default lists with the ones passed in.
        /// </summary>
        public SpatialQueriesPolicyAssertion(
            bool supported,
            List<SpatialOperator> operators, 
            List<string> geometries)
            : this(supported)
        {
            // Stores the caller's lists by reference, so later changes to them show through the
            // properties. Passing null makes the matching property return null.
            this.m_operators = operators;
            this.m_geometries = geometries;
        }

        /// <summary>
        /// Has no setter, but the returned list is the field itself, so callers can add or remove
        /// entries in place.
        /// </summary>
        public System.Collections.Generic.List<string> SupportedSpatialGeometries
        {
            get
            {
                return this.m_geometries;
            }
        }

        /// <summary>
        /// Returns the stored operator list itself, with the same in-place mutability as the
        /// geometry list.
        /// </summary>
        public System.Collections.Generic.List<SpatialOperator> SupportedSpatialOperators
        {
            get
            {
                return this.m_operators;
            }
        }
    }

    #endregion

    #region Resources

    /// <summary>
    /// Adds only MultipleResourcesPerInstance to what ResourcePolicyAssertion provides.
    /// </summary>
    [DataContract]
    public class FileBackedPolicyAssertion : ResourcePolicyAssertion
    {
        public FileBackedPolicyAssertion(bool supported) : base(supported) { }

        /// <summary>
        /// Always false and computed rather than stored. Having no DataMember, it is not part of
        /// the data contract and cannot vary between instances.
        /// </summary>
        public bool MultipleResourcesPerInstance
        {
            get
            {
                return false;
            }
        }
    }

    [DataContract]
    public class FolderBackedPolicyAssertion : ResourcePolicyAssertion
    {
        public FolderBackedPolicyAssertion(bool supported) : base(supported) { }

        /// <summary>
        /// Returns the same fixed false as the file-backed class, and like it is not serialized.
        /// </summary>
        public bool MultipleResourcesPerInstance
        {
            get
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Declares no members of its own, so unlike the two classes above it has no
    /// MultipleResourcesPerInstance property.
    /// </summary>
    [DataContract]
    public class QueryBackedPolicyAssertion : ResourcePolicyAssertion
    {
        public QueryBackedPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion

    #region Monikers

    /// <summary>
    /// Holds two moniker flags. The bool constructor gives supported or unsupported with both flags
    /// false. The parameterless one gives supported with both false. The two-flag constructor gives
    /// supported with at least one flag true.
    /// </summary>
    [DataContract]
    public class MonikerPolicyAssertion : PolicyAssertion
    {
        [DataMember]
        private bool m_canIncludePermanentMoniker = false;
        [DataMember]
        private bool m_canIncludeLocationMoniker = false;

        /// <summary>
        /// Results in Supported true with both moniker flags false. Either flag can be turned on
        /// afterwards through its setter.
        /// </summary>
        public MonikerPolicyAssertion() : base(true) { }

        public MonikerPolicyAssertion(bool supported) : base(supported) { }

        /// <summary>
        /// Always passes true to the base, so the setter guards below cannot fire here. The only
        /// check is that at least one flag is requested: (false, false) throws, while (true, false)
        /// gives a permanent-only instance.
        /// </summary>
        public MonikerPolicyAssertion
        (
            bool canIncludePermanentMoniker,
            bool canIncludeLocationMoniker
        ) : base(true)
        {
            if (!canIncludePermanentMoniker && !canIncludeLocationMoniker)
            {
                throw ThrowingPolicy.Apply(new ProgrammerException("It is invalid to create an instance of MonikerPolicyAssertion that supports monikers but can not load at least one of the specific types of monikers (Permanent or Location)"));
            }
            // Assigns through the property setters rather than the fields. Supported is already
            // true from the base call, so both assignments succeed in either order.
            this.CanIncludeLocationMoniker = canIncludeLocationMoniker;
            this.CanIncludePermanentMoniker = canIncludePermanentMoniker;
        }

        public bool CanIncludePermanentMoniker
        {
            get
            {
                return m_canIncludePermanentMoniker;
            }
            set
            {
                // On an instance built with supported false, this flag can only stay false.
                // Assigning true throws before the field changes.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set MonikerPolicyAssertion.SupportsPermanentMonikers to true when Supported is false"));
                }
                m_canIncludePermanentMoniker = value;
            }
        }

        public bool CanIncludeLocationMoniker
        {
            get
            {
                return m_canIncludeLocationMoniker;
            }
            set
            {
                // Uses the same guard as the permanent-moniker flag, and the two flags are set
                // independently of each other.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set MonikerPolicyAssertion.SupportsLocationMonikers to true when Supported is false"));
                }
                m_canIncludeLocationMoniker = value;
            }
        }
    } 

    #endregion

    #region InstanceChangeEvents

    /// <summary>
    /// Holds nine independent event-capability flags, all false at construction. Eight of them
    /// block only true when Supported is false.
    /// PerformsRelationshipModificationAsDeleteFollowedByAdd rejects any assignment, so on an
    /// unsupported instance it keeps its initial false.
    /// </summary>
    [DataContract]
    public class InstanceChangeEventsPolicyAssertion : PolicyAssertion
    {
        [DataMember]
        private bool m_supportsUndoRedoEvents = false;
        [DataMember]
        private bool m_supportsResourceChangeEvents = false;
        [DataMember]
        private bool m_supportsDependencyEvents = false;
        [DataMember]
        private bool m_supportsInstancesInEvents = false;
        [DataMember]
        private bool m_performsRelationshipModificationAsDeleteFollowedByAdd = false;
        [DataMember]
        private bool m_supportsInstanceChangePreviewEvents = false;
        [DataMember]
        private bool m_supportsInstanceChangingEvents = false;
        [DataMember]
        private bool m_generatesPropertyValueDifferences = false;
        [DataMember]
        private bool m_loadsRelationshipsIntoInstances = false;

        public InstanceChangeEventsPolicyAssertion(bool supported) : base(supported) { }

        public bool SupportsUndoRedoEvents
        {
            get
            {
                return m_supportsUndoRedoEvents;
            }
            set
            {
                // Rejects true on an unsupported instance and accepts false in every case.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsUndoRedoEvents to true when Supported is false"));
                }
                m_supportsUndoRedoEvents = value;
            }
        }

        public bool SupportsResourceChangeEvents
        {
            get
            {
                return m_supportsResourceChangeEvents;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsResourceEvents to true when Supported is false"));
                }
                m_supportsResourceChangeEvents = value;
            }
        }

        public bool SupportsDependencyEvents
        {
            get
            {
                return m_supportsDependencyEvents;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsDependencyEvents to true when Supported is false"));
                }
                m_supportsDependencyEvents = value;
            }
        }

        public bool SupportsInstancesInEvents
        {
            get
            {
                return m_supportsInstancesInEvents;
            }
            set
            {
                // Rejects true on an unsupported instance. It does not depend on any of the other
                // event flags having been set.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsInstancesInEvents to true when Supported is false"));
                }
                m_supportsInstancesInEvents = value;
            }
        }

        public bool PerformsRelationshipModificationAsDeleteFollowedByAdd
        {
            get
            {
                return m_performsRelationshipModificationAsDeleteFollowedByAdd;
            }
            set
            {
                // Checks Supported alone and ignores the value, so with Supported false even
                // assigning false throws. This differs from every other setter in the file, each
                // of which blocks only true.
                if (!Supported)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.PerformsRelationshipModificationAsDeleteFollowedByAdd to any value when Supported is false"));
                }
                m_performsRelationshipModificationAsDeleteFollowedByAdd = value;
            }
        }

        public bool SupportsInstanceChangePreviewEvents
        {
            get
            {
                return m_supportsInstanceChangePreviewEvents;
            }
            set
            {
                // Uses the usual guard, where only true is refused on an unsupported instance. It
                // is independent of SupportsInstanceChangingEvents.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsInstanceChangePreviewEvents to true when Supported is false"));
                }
                m_supportsInstanceChangePreviewEvents = value;
            }
        }

        public bool SupportsInstanceChangingEvents
        {
            get
            {
                return m_supportsInstanceChangingEvents;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.SupportsInstanceChanging to true when Supported is false"));
                }
                m_supportsInstanceChangingEvents = value;
            }
        }

        public bool GeneratesPropertyValueDifferences
        {
            get
            {
                return m_generatesPropertyValueDifferences;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.GeneratesPropertyValueDifferences to true when Supported is false"));
                }
                m_generatesPropertyValueDifferences = value;
            }
        }

        public bool LoadsRelationshipsIntoInstances
        {
            get
            {
                return m_loadsRelationshipsIntoInstances;
            }
            set
            {
                // Uses the same true-only guard as the other event flags. The field starts false,
                // so an unsupported instance reports false here.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set InstanceChangeEventsPolicyAssertion.RelationshipsLoadedIntoInstances to true when Supported is false"));
                }
                m_loadsRelationshipsIntoInstances = value;
            }
        }
    }

    #endregion

    #region SchemaUpdate

    /// <summary>
    /// Holds seven independent schema-change flags, each starting false and guarded in the same
    /// way. Setting one to true implies nothing about the others.
    /// </summary>
    [DataContract]
    public class SchemaUpdatePolicyAssertion : PolicyAssertion
    {
        [DataMember]
        private bool m_supportsAddedClasses = false;
        [DataMember]
        private bool m_supportsAddedProperties = false;
        [DataMember]
        private bool m_supportsRenamedSchemas = false;
        [DataMember]
        private bool m_supportsRenamedClasses = false;
        [DataMember]
        private bool m_supportsRenamedProperties = false;
        [DataMember]
        private bool m_supportsPropertyTransformationExpressions = false;
        [DataMember]
        private bool m_supportsPropertyTypeChanges = false;

        /// <summary>
        /// Passes only the supported flag through, so all seven schema-update flags start false.
        /// </summary>
        public SchemaUpdatePolicyAssertion(bool supported) : base(supported) { }

        public bool SupportsAddedClasses
        {
            get
            {
                return m_supportsAddedClasses;
            }
            set
            {
                // With Supported false, assigning true throws and assigning false succeeds, and
                // the field keeps its prior value on a throw.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SchemaUpdatePolicyAssertion.SupportsAddedClasses to true when Supported is false"));
                }
                m_supportsAddedClasses = value;
            }
        }

        public bool SupportsAddedProperties
        {
            get
            {
                return m_supportsAddedProperties;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SchemaUpdatePolicyAssertion.SupportsAddedProperties to true when Supported is false"));
                }
                m_supportsAddedProperties = value;
            }
        }

        public bool SupportsRenamedSchemas
        {
            get
            {
                return m_supportsRenamedSchemas;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SchemaUpdatePolicyAssertion.SupportsRenamedSchemas to true when Supported is false"));
                }
                m_supportsRenamedSchemas = value;
            }
        }

        public bool SupportsRenamedClasses
        {
            get
            {
                return m_supportsRenamedClasses;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SchemaUpdatePolicyAssertion.SupportsRenamedClasses to true when Supported is false"));
                }
                m_supportsRenamedClasses = value;
            }
        }

        public bool SupportsRenamedProperties
        {
            get
            {
                return m_supportsRenamedProperties;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SchemaUpdatePolicyAssertion.SupportsRenamedProperties to true when Supported is false"));
                }
                m_supportsRenamedProperties = value;
            }
        }

        public bool SupportsPropertyTransformationExpressions
        {
            get
            {
                return m_supportsPropertyTransformationExpressions;
            }
            set
            {
                // Follows the same rule as the other schema-update flags: only true is checked
                // against Supported.
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SchemaUpdatePolicyAssertion.SupportsPropertyTransformationExpressions to true when Supported is false"));
                }
                m_supportsPropertyTransformationExpressions = value;
            }
        }

        public bool SupportsPropertyTypeChanges
        {
            get
            {
                return m_supportsPropertyTypeChanges;
            }
            set
            {
                if (!Supported && value)
                {
                    throw ThrowingPolicy.Apply(new ProgrammerException("You can not set SchemaUpdatePolicyAssertion.SupportsPropertyTypeChanges to true when Supported is false"));
                }
                m_supportsPropertyTypeChanges = value;
            }
        }
    }
    #endregion
    #region ICriteriaSupported

    /// <summary>
    /// The classes from here to the end have no state of their own. Each only passes its supported
    /// flag to PolicyAssertion, so the type names the capability and Supported is its whole value.
    /// </summary>
    [DataContract]
    public class SupportsCriteriaReferencingDerivedPropertiesPolicyAssertion : PolicyAssertion
    {
        public SupportsCriteriaReferencingDerivedPropertiesPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region IInsertable

    /// <summary>
    /// Sits under the same region title as InsertablePolicyAssertion below, but the two are
    /// separate types that share only the base class.
    /// </summary>
    [DataContract]
    public class AssignsIdOnInsertPolicyAssertion : PolicyAssertion
    {
        public AssignsIdOnInsertPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region IDeleteable
    
    [DataContract]
    public class DeleteablePolicyAssertion : PolicyAssertion
    {
        public DeleteablePolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region IInsertable

    [DataContract]
    public class InsertablePolicyAssertion : PolicyAssertion
    {
        public InsertablePolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region IKnownSchemaOwner

    [DataContract]
    public class RequiresOwnSchemasPolicyAssertion : PolicyAssertion
    {
        public RequiresOwnSchemasPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region ISchemaImportHandler

    [DataContract]
    public class SchemaImportPolicyAssertion : PolicyAssertion
    {
        public SchemaImportPolicyAssertion(bool supported) : base(supported) { }
    }
    #endregion
    #region IPolymorphicSelectable

    [DataContract]
    public class SelectablePolymorphicallyPolicyAssertion : PolicyAssertion
    {
        public SelectablePolymorphicallyPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region ISortableQueries

    [DataContract]
    public class SortableQueriesPolicyAssertion : PolicyAssertion
    {
        public SortableQueriesPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region IDistinctValue

    [DataContract]
    public class DistinctValueQueriesPolicyAssertion : PolicyAssertion
    {
        public DistinctValueQueriesPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region ISubstringPreFilteringQueries

    [DataContract]
    public class SubstringPreFilterQueriesPolicyAssertion : PolicyAssertion
    {
        public SubstringPreFilterQueriesPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region ISupportsFilterQueries

    [DataContract]
    public class SupportsFilterQueriesPolicyAssertion : PolicyAssertion
    {
        public SupportsFilterQueriesPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region ISupportsFilterExpressions

    [DataContract]
    public class SupportsFilterExpressionsPolicyAssertion : PolicyAssertion
    {
        public SupportsFilterExpressionsPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region ISupportsMaxResults

    [DataContract]
    public class SupportsMaxResultsPolicyAssertion : PolicyAssertion
    {
        public SupportsMaxResultsPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region SupportsResultRangeOffset

    [DataContract]
    public class SupportsResultRangeOffsetPolicyAssertion : PolicyAssertion
    {
        public SupportsResultRangeOffsetPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region SupportsMultipleSearchClasses

    [DataContract]
    public class SupportsMultipleSearchClassesPolicyAssertion : PolicyAssertion
    {
        public SupportsMultipleSearchClassesPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region SupportsOrderedRelationships

    [DataContract]
    public class SupportsOrderedRelationshipsPolicyAssertion : PolicyAssertion
    {
        public SupportsOrderedRelationshipsPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion
    #region SupportsRelationshipsWithMultipleSourceConstraints

    [DataContract]
    public class SupportsRelationshipsWithMultipleSourceConstraintsPolicyAssertion : PolicyAssertion
    {
        public SupportsRelationshipsWithMultipleSourceConstraintsPolicyAssertion(bool supported) : base(supported) { }
    }

    #endregion

    /// <summary>
    /// Sits outside any region, like the classes after it, and likewise has no members beyond the
    /// constructor.
    /// </summary>
    [DataContract]
    public class SupportsWorkingDirectoryPolicyAssertion : PolicyAssertion
    {
        public SupportsWorkingDirectoryPolicyAssertion(bool supported) : base(supported) { }
    }

    /// <summary>
    /// The DataContract attribute still applies to the class even though a blank line separates
    /// them.
    /// </summary>
    [DataContract]
    
    public class SupportsGlobalIdPolicyAssertion : PolicyAssertion
    {
        public SupportsGlobalIdPolicyAssertion(bool supported) : base(supported) { }
    }

    [DataContract]
    public class ReplaceablePolicyAssertion : PolicyAssertion
    {
        public ReplaceablePolicyAssertion(bool supported) : base(supported) { }
    }

    [DataContract]
    public class DoNotAllowInsertOrUpdateOperationPolicyAssertion : PolicyAssertion
    {
        public DoNotAllowInsertOrUpdateOperationPolicyAssertion(bool supported) : base(supported) { }
    }

    [DataContract]
    public class SupportsUnitExtensionSchemasPolicyAssertion : PolicyAssertion
    {
        public SupportsUnitExtensionSchemasPolicyAssertion(bool supported) : base(supported) { }
    }

    [DataContract]
    public class EnsuresUniqueInstanceIdsPolicyAssertion : PolicyAssertion
    {
        public EnsuresUniqueInstanceIdsPolicyAssertion(bool supported) : base(supported) { }
    }
}
