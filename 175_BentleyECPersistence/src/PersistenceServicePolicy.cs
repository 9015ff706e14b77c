using System;
using Bentley.ECSystem;
using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence
    {
    [DataContract]
    public class PersistenceServicePolicy : ECPolicy
        {
        
        /// <summary>
        /// Defines the strings to be used for persistence service policy assertion keys 
        /// </summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <summary>
            /// The AssignsIDsOnInsert PolicyAssertion key
            /// </summary>
            public readonly static string AssignsIDsOnInsert;
            /// <summary>
            /// The ChangeTrackable PolicyAssertion key
            /// </summary>
            public readonly static string ChangeTrackable;
            /// <summary>
            /// The Deleteable PolicyAssertion key
            /// </summary>
            public readonly static string Deleteable;
            /// <summary>
            /// The ECQueryBackable PolicyAssertion key
            /// </summary>
            public readonly static string ECQueryBackable;
            /// <summary>
            /// The FileBackable PolicyAssertion key
            /// </summary>
            public readonly static string FileBackable;            
            /// <summary>
            /// The StreamBackable PolicyAssertion key
            /// </summary>
            public readonly static string StreamBackable;            
            /// <summary>
            /// The FolderBackable PolicyAssertion key
            /// </summary>
            public readonly static string FolderBackable;
            /// <summary>
            /// The Insertable PolicyAssertion key
            /// </summary>
            public readonly static string Insertable;
            /// <summary>
            /// The Lockable PolicyAssertion key
            /// </summary>
            public readonly static string Lockable;
            /// <summary>
            /// The RequiresOwnSchemas PolicyAssertion key
            /// </summary>
            public readonly static string RequiresOwnSchemas;
            /// <summary>
            /// The SchemaImport PolicyAssertion key
            /// </summary>
            public readonly static string SchemaImport;
            /// <summary>
            /// The SchemaUpdate PolicyAssertion key
            /// </summary>
            public readonly static string SchemaUpdate;
            /// <summary>
            /// The Selectable PolicyAssertion key
            /// </summary>
            public readonly static string Selectable;
            /// <summary>
            /// The SelectablePolymorphically PolicyAssertion key
            /// </summary>
            public readonly static string SelectablePolymorphically;
            /// <summary>
            /// The SortableQueries PolicyAssertion key
            /// </summary>
            public readonly static string SortableQueries;
            /// <summary>
            /// The SpatialQueries PolicyAssertion key
            /// </summary>
            public readonly static string SpatialQueries;
            /// <summary>
            /// The DistinctValueQueries PolicyAssertion Key
            /// </summary>
            public readonly static string DistinctValueQueries;
            /// <summary>
            /// The SubstringPreFilterQueries PolicyAssertion key
            /// </summary>
            public readonly static string SubstringPreFilterQueries;
            /// <summary>
            /// The SupportsFilterExpression PolicyAssertion key
            /// </summary>
            public readonly static string SupportsFilterExpressions;
            /// <summary>
            /// The SupportsFilterQueries PolicyAssertion key
            /// </summary>
            public readonly static string SupportsFilterQueries;
            /// <summary>
            /// The SupportsMaxResults PolicyAssertion key
            /// </summary>
            public readonly static string SupportsMaxResults;
            /// <summary>
            /// The SupportsMonikers PolicyAssertion key
            /// </summary>
            public readonly static string SupportsMonikers;
            /// <summary>
            /// The SupportsMultipleSearchClasses PolicyAssertion key
            /// </summary>
            public readonly static string SupportsMultipleSearchClasses;
            /// <summary>
            /// The SupportsOrderedRelationships PolicyAssertion key
            /// </summary>
            public readonly static string SupportsOrderedRelationships;
            /// <summary>
            /// The SupportsSupplementedSchemas PolicyAssertion key
            /// </summary>
            public readonly static string SupportsSupplementedSchemas;
            /// <summary>
            /// The SupportsUnits PolicyAssertion key
            /// </summary>
            public readonly static string SupportsUnits;
            /// <summary>
            /// The SupportsWorkingDirectory PolicyAssertion key
            /// </summary>
            public readonly static string SupportsWorkingDirectory;
            /// <summary>
            /// The SupportsInstanceChangeEvents PolicyAssertion key
            /// </summary>
            public readonly static string SupportsInstanceChangeEvents;
            /// <summary>
            /// The Updateable PolicyAssertion Key
            /// </summary>
            public readonly static string Updateable;
            /// <summary>
            /// The Replaceable PolicyAssertion Key
            /// </summary>
            public readonly static string Replaceable;
            /// <summary>
            /// The DoNotAllowInsertOrUpdateOperation PolicyAssertion key
            /// </summary>
            public readonly static string DoNotAllowInsertOrUpdateOperation;
            /// <summary>
            /// The SupportsGlobalId PolicyAssertion key
            /// </summary>
            public readonly static string SupportsGlobalId;
            /// <summary>
            /// The SupportsUnitExtensionSchemas PolicyAssertion key
            /// </summary>
            public readonly static string SupportsUnitExtensionSchemas;

            // Static CTOR to ensure all fields are initialized
            static PolicyAssertionNames ()
                {
                // Constructing an instance forces the outer class's static initialization to run,
                // which is what fills these key fields; without it they stay null until some
                // policy is created elsewhere.
                new PersistenceServicePolicy ();
                }

            }

        /// <summary>
        /// Built once per AppDomain in the static initializer, so every caller of DefaultPolicy
        /// shares this one read-only instance.
        /// </summary>
        static PersistenceServicePolicy s_defaultPolicy = InitializeDefaultPolicy ();

        /// <summary>
        /// Every assertion starts as unsupported, so a provider that declares nothing is treated as
        /// offering no capability.
        /// </summary>
        static PersistenceServicePolicy InitializeDefaultPolicy ()
            {
            PersistenceServicePolicy policy = new PersistenceServicePolicy();
            // OptionalMissingAssetions lets validation tolerate assertions a provider leaves out
            // rather than failing on them.
            policy.PolicyEnforcement = ECPolicyEnforcement.OptionalMissingAssetions;
            policy.AssignsIDsOnInsert = new PolicyAssertion (false);
            // Each specialised assertion type is used here so the typed getters below can cast the
            // stored value without an InvalidCastException.
            policy.ChangeTrackable = new ChangeTrackablePolicyAssertion (false);
            policy.Deleteable = new PolicyAssertion (false);
            policy.ECQueryBackable = new QueryBackedPolicyAssertion (false);
            policy.FileBackable = new FileBackedPolicyAssertion (false);
            policy.StreamBackable = new PolicyAssertion (false);
            policy.FolderBackable = new FolderBackedPolicyAssertion (false);
            policy.Insertable = new PolicyAssertion (false);
            policy.Lockable = new LockablePolicyAssertion (false);
            policy.RequiresOwnSchemas = new PolicyAssertion (false);
            policy.SchemaImport = new PolicyAssertion (false);
            policy.SchemaUpdate = new PolicyAssertion (false);
            policy.Selectable = new PolicyAssertion (false);
            policy.SelectablePolymorphically = new PolicyAssertion (false);
            policy.SortableQueries = new PolicyAssertion (false);
            // SpatialQueries must hold a SpatialQueriesPolicyAssertion, because its getter casts
            // to that type.
            policy.SpatialQueries = new SpatialQueriesPolicyAssertion (false);
            policy.DistinctValueQueries = new PolicyAssertion (false);
            policy.SubstringPreFilterQueries = new PolicyAssertion (false);
            policy.SupportsFilterExpressions = new PolicyAssertion (false);
            policy.SupportsFilterQueries = new PolicyAssertion (false);
            policy.SupportsMaxResults = new PolicyAssertion (false);
            // SupportsMonikers must hold a MonikerPolicyAssertion for the same cast reason.
            policy.SupportsMonikers = new MonikerPolicyAssertion (false);
            policy.SupportsMultipleSearchClasses = new PolicyAssertion (false);
            policy.SupportsOrderedRelationships = new PolicyAssertion (false);
            // Passing false means the sub-flags of this assertion can only ever stay false; their
            // setters throw on true.
            policy.SupportsSupplementedSchemas = new SupportsSupplementedSchemasPolicyAssertion (false);
            // With Supported false, every UnitsPer flag on this default is locked to false.
            policy.SupportsUnits = new SupportsUnitsPolicyAssertion (false);
            policy.SupportsWorkingDirectory = new PolicyAssertion (false);
            policy.SupportsInstanceChangeEvents = new InstanceChangeEventsPolicyAssertion (false);
            policy.Updateable = new PolicyAssertion (false);
            policy.SupportsGlobalId = new PolicyAssertion (false);
            policy.Replaceable = new PolicyAssertion (false);
            policy.DoNotAllowInsertOrUpdateOperation = new PolicyAssertion (false);
            policy.SupportsUnitExtensionSchemas = new PolicyAssertion (false);

            // Freezes the shared default so no caller can alter the policy every other caller
            // sees.
            policy.SetReadOnly();

            return policy;
            }

        /// <summary>
        /// Callers get the shared frozen instance, not a copy; build a new policy to change any
        /// assertion.
        /// </summary>
        internal static PersistenceServicePolicy DefaultPolicy
            {
            get
                {
                return s_defaultPolicy;
                }
            }

        /// <summary>
        /// Creates a new ECServicePolicy instance that uses the default PolicyEnforcement of OptionalAllMissingAssertions.
        /// </summary>
        public PersistenceServicePolicy ()
            {
            }

        /// <summary>
        /// Creates a new ECServicePolicy instance.
        /// </summary>
        /// <param name="policyEnforcement">The serivce policy enforcement type used when the service methods validate policy assertions.</param>
        public PersistenceServicePolicy (ECPolicyEnforcement policyEnforcement)
            : base (policyEnforcement) { }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports different methods of sorting queries.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SortableQueries
            {
            // Each property is a typed view over the base class's keyed assertion store, with the
            // key taken from PolicyAssertionNames.
            get { return GetAssertionValue (PolicyAssertionNames.SortableQueries); }
            set { SetAssertionValue (PolicyAssertionNames.SortableQueries, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports the performing of queries for the
        /// list of distinct values for a property of a class.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion DistinctValueQueries
            {
            get { return GetAssertionValue (PolicyAssertionNames.DistinctValueQueries); }
            set { SetAssertionValue (PolicyAssertionNames.DistinctValueQueries, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports receiving queries with filter expressions.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsFilterQueries
            {
            get { return GetAssertionValue (PolicyAssertionNames.SupportsFilterQueries); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsFilterQueries, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports importing new schemas or updating existing schemas to schemas which are backwards compatible.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SchemaUpdate
            {
            get { return GetAssertionValue (PolicyAssertionNames.SchemaUpdate); }
            set { SetAssertionValue (PolicyAssertionNames.SchemaUpdate, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports Importing new schemas or updating existing schemas to schemas not necessarily backwards compatible.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SchemaImport
            {
            get { return GetAssertionValue (PolicyAssertionNames.SchemaImport); }
            set { SetAssertionValue (PolicyAssertionNames.SchemaImport, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports loading objects from persistence based on bentley define criteria.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Selectable
            {
            get { return GetAssertionValue (PolicyAssertionNames.Selectable); }
            set { SetAssertionValue (PolicyAssertionNames.Selectable, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports saving changes to persistence.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Insertable
            {
            get { return GetAssertionValue (PolicyAssertionNames.Insertable); }
            set { SetAssertionValue (PolicyAssertionNames.Insertable, value); }
            }
        /// <summary>
        /// Specifies whether this implmentation of a PersistenceService supports objects or issue with Units information.
        /// </summary>
        [ECPolicyAssertion]
        public SupportsUnitsPolicyAssertion SupportsUnits
            {
            // The cast throws InvalidCastException if a plain PolicyAssertion was stored under
            // this key, so setters must be given the specialised type.
            get { return (SupportsUnitsPolicyAssertion) GetAssertionValue (PolicyAssertionNames.SupportsUnits); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsUnits, value); }
            }
      
      
        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports filling any unassigned object ids during insert.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion AssignsIDsOnInsert
            {
            get { return GetAssertionValue (PolicyAssertionNames.AssignsIDsOnInsert); }
            set { SetAssertionValue (PolicyAssertionNames.AssignsIDsOnInsert, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports getting and saving changes to persistence.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Updateable
            {
            get { return GetAssertionValue (PolicyAssertionNames.Updateable); }
            set { SetAssertionValue (PolicyAssertionNames.Updateable, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports removing an object from persistence.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Deleteable
            {
            get { return GetAssertionValue (PolicyAssertionNames.Deleteable); }
            set { SetAssertionValue (PolicyAssertionNames.Deleteable, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService IPersistenceBackableObjects stored in the provider's working directory
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsWorkingDirectory
            {
            get { return GetAssertionValue (PolicyAssertionNames.SupportsWorkingDirectory); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsWorkingDirectory, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of the provider supports Global Id for objects
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsGlobalId
            {
            get { return GetAssertionValue(PolicyAssertionNames.SupportsGlobalId); }
            set { SetAssertionValue(PolicyAssertionNames.SupportsGlobalId, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService loads objects stored into the query file part of the repository
        /// </summary>
        [ECPolicyAssertion]
        public QueryBackedPolicyAssertion ECQueryBackable
            {
            // Same cast rule: only a QueryBackedPolicyAssertion may be stored under this key.
            get { return (QueryBackedPolicyAssertion) GetAssertionValue (PolicyAssertionNames.ECQueryBackable); }
            set { SetAssertionValue (PolicyAssertionNames.ECQueryBackable, value); }
            }

        /// <summary>
        /// Defines if this Persistence provider supports Objects with the IPersistenceBackable attribute.
        /// from a file on the file system.
        /// </summary>
        [ECPolicyAssertion]
        public FileBackedPolicyAssertion FileBackable
            {
            // Only a FileBackedPolicyAssertion may be stored under this key, or this getter
            // throws.
            get { return (FileBackedPolicyAssertion) GetAssertionValue (PolicyAssertionNames.FileBackable); }
            set { SetAssertionValue (PolicyAssertionNames.FileBackable, value); }
            }

        /// <summary>
        /// Defines if this Persistence provider supports Objects with the IPersistenceBackable attribute
        /// from a stream.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion StreamBackable
            {
            get { return GetAssertionValue(PolicyAssertionNames.StreamBackable); }
            set { SetAssertionValue(PolicyAssertionNames.StreamBackable, value); }
            }

        /// <summary>
        /// Defines if this Persistence provider supports Objects with the IPersistenceBackble attribute
        /// backed by a 'Folder'
        /// </summary>
        [ECPolicyAssertion]
        public FolderBackedPolicyAssertion FolderBackable
            {
            // Only a FolderBackedPolicyAssertion may be stored under this key, or this getter
            // throws.
            get { return (FolderBackedPolicyAssertion) GetAssertionValue (PolicyAssertionNames.FolderBackable); }
            set { SetAssertionValue (PolicyAssertionNames.FolderBackable, value); }
            }

        /// <summary>
        /// Defines if this Persistence provider supports Objects with the IChangeTrackable attribute.
        /// ChangeTracking will be used to determine what updates get applied when performing interlaced read/writes.
        /// </summary>
        [ECPolicyAssertion]
        public ChangeTrackablePolicyAssertion ChangeTrackable
            {
            // Only a ChangeTrackablePolicyAssertion may be stored under this key, or this getter
            // throws.
            get { return (ChangeTrackablePolicyAssertion) GetAssertionValue (PolicyAssertionNames.ChangeTrackable); }
            set { SetAssertionValue (PolicyAssertionNames.ChangeTrackable, value); }
            }
        
        /// <summary>
        /// Defines if this Persistence provider supports Objects with the IPersistenceLockable attribute.
        /// </summary>
        [ECPolicyAssertion]
        public LockablePolicyAssertion Lockable
            {
            // Only a LockablePolicyAssertion may be stored under this key, or this getter throws.
            get { return (LockablePolicyAssertion) GetAssertionValue (PolicyAssertionNames.Lockable); }
            set { SetAssertionValue (PolicyAssertionNames.Lockable, value); }
            }

        /// <summary>
        /// Defines if this Persistence provider supports queries with Spatial (Location) criteria
        /// </summary>
        [ECPolicyAssertion]
        public SpatialQueriesPolicyAssertion SpatialQueries
            {
            // Only a SpatialQueriesPolicyAssertion may be stored under this key, or this getter
            // throws.
            get { return (SpatialQueriesPolicyAssertion) GetAssertionValue (PolicyAssertionNames.SpatialQueries); }
            set { SetAssertionValue (PolicyAssertionNames.SpatialQueries, value); }
            }

        /// <summary>
        /// Does the Provider support "pre-filtering" for Queries based upon comparing Strings.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SubstringPreFilterQueries
            {
            get { return GetAssertionValue (PolicyAssertionNames.SubstringPreFilterQueries); }
            set { SetAssertionValue (PolicyAssertionNames.SubstringPreFilterQueries, value); }
            }

        /// <summary>
        /// Does the Provider support PersistenceMonikers for backing Persistence Objects.
        /// </summary>
        [ECPolicyAssertion]
        public MonikerPolicyAssertion SupportsMonikers
            {
            // Only a MonikerPolicyAssertion may be stored under this key, or this getter throws.
            get { return (MonikerPolicyAssertion) GetAssertionValue (PolicyAssertionNames.SupportsMonikers); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsMonikers, value); }
            }

        /// <summary>
        /// Indicates that this PersistenceService supports importing "supplemental" schemas for User extensions and
        /// Localizations.
        /// </summary>
        [ECPolicyAssertion]
        public SupportsSupplementedSchemasPolicyAssertion SupportsSupplementedSchemas
            {
            // Only a SupportsSupplementedSchemasPolicyAssertion may be stored under this key, or
            // this getter throws.
            get { return (SupportsSupplementedSchemasPolicyAssertion) GetAssertionValue (PolicyAssertionNames.SupportsSupplementedSchemas); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsSupplementedSchemas, value); }
            }

        /// <summary>
        /// Indicates that this PersistenceService suppports importing schemas using the old 0701 Bentley Schema Setup.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion RequiresOwnSchemas
            {
            get { return GetAssertionValue (PolicyAssertionNames.RequiresOwnSchemas); }
            set { SetAssertionValue (PolicyAssertionNames.RequiresOwnSchemas, value); }
            }

        /// <summary>
        /// Does the Provider support filter expressions.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsFilterExpressions
            {
            get { return GetAssertionValue (PolicyAssertionNames.SupportsFilterExpressions); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsFilterExpressions, value); }
            }

        /// <summary>
        /// Specifies that objects with a class which is a sub class of a class in a query should be selected.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SelectablePolymorphically
            {
            get { return GetAssertionValue (PolicyAssertionNames.SelectablePolymorphically); }
            set { SetAssertionValue (PolicyAssertionNames.SelectablePolymorphically, value); }
            }

        /// <summary>
        /// Does the Provider support queries with multiple search classes.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsMultipleSearchClasses
            {
            get { return GetAssertionValue (PolicyAssertionNames.SupportsMultipleSearchClasses); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsMultipleSearchClasses, value); }
            }

        /// <summary>
        /// Does the Provider support returning the RelationshipInstances of an object in the order in which they are defined on the underlying StoredInstances of the object.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsOrderedRelationships
            {
            get { return GetAssertionValue (PolicyAssertionNames.SupportsOrderedRelationships); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsOrderedRelationships, value); }
            }

        /// <summary>
        /// Does the Provider support queries with a maximum number of results requested.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsMaxResults
            {
            get { return GetAssertionValue (PolicyAssertionNames.SupportsMaxResults); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsMaxResults, value); }
            }

        /// <summary>
        /// Defines if this Persistence provider supports Objects with the IPersistenceNotifyInstanceChange Attribute.
        /// </summary>
        [ECPolicyAssertion]
        public InstanceChangeEventsPolicyAssertion SupportsInstanceChangeEvents
            {
            // Only an InstanceChangeEventsPolicyAssertion may be stored under this key, or this
            // getter throws.
            get { return (InstanceChangeEventsPolicyAssertion) GetAssertionValue (PolicyAssertionNames.SupportsInstanceChangeEvents); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsInstanceChangeEvents, value); }
            }

        /// <summary>
        /// Specifies whether this implementation of a PersistenceService supports Replacing all existing Instances with the ones being Inserted.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion Replaceable
            {
            get { return GetAssertionValue (PolicyAssertionNames.Replaceable); }
            set { SetAssertionValue (PolicyAssertionNames.Replaceable, value); }
            }

        /// <summary>
        /// Specifies if this persistence service invokes "InsertOrUpdate" on instances instead of "Insert".  Using this option,
        /// allows the PersistenceProvider to update instances rather then insert new ones.
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion DoNotAllowInsertOrUpdateOperation
            {
            get { return GetAssertionValue (PolicyAssertionNames.DoNotAllowInsertOrUpdateOperation); }
            set { SetAssertionValue (PolicyAssertionNames.DoNotAllowInsertOrUpdateOperation, value); }
            }

        /// <summary>
        /// Indicates Support for schemas which extend base ECSchemas with units information (e.g. QuantityExtension)
        /// </summary>
        [ECPolicyAssertion]
        public PolicyAssertion SupportsUnitExtensionSchemas
            {
            get { return GetAssertionValue (PolicyAssertionNames.SupportsUnitExtensionSchemas); }
            set { SetAssertionValue (PolicyAssertionNames.SupportsUnitExtensionSchemas, value); }
            }
        }

    /// <summary>
    /// Base for assertions about resources; each extra flag can be true only when Supported is
    /// true.
    /// </summary>
    [DataContract]
    public abstract class ResourcePolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// The value of MultipleResourcesPerInstance if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_multipleResourcesPerInstance;

        /// <summary>
        /// The value of Required if this PolicyAssertion is constructed
        /// </summary>
        [DataMember]
        private bool m_required;

        /// <summary>
        /// Creates a new ResourcePolicyAssertion if supported = true, else throws.
        /// </summary>
        public ResourcePolicyAssertion (bool supported)
            : base (supported)
            {
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public virtual bool MultipleResourcesPerInstance
            {
            get
                {
                return m_multipleResourcesPerInstance;
                }
            set
                {
                // Setting false is always accepted; only true is refused on an unsupported
                // assertion.
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        // Throws rather than storing, so the field never holds true while
                        // Supported is false.
                        throw new Exceptions.ProgrammerException ("You can not set ResourcePolicyAssertion.MultipleResourcesPerInstance to true when Supported is false").Throw ();
                        }
                    }

                // Reached for any value when supported, and for false when not.
                m_multipleResourcesPerInstance = value;
                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool Required
            {
            get
                {
                return m_required;
                }
            set
                {
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set ResourcePolicyAssertion.Required to true when Supported is false").Throw ();
                        }
                    }

                m_required = value;
                }
            }
        }

    /// <summary>
    /// Adds a change-tracking criteria flag that may be true only on a supported assertion.
    /// </summary>
    [DataContract]
    public class ChangeTrackablePolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// The value of SupportChangeTrackingCriteria if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_supportsChangeTrackedCriteria;

        /// <summary>
        /// Creates a new ChangeTrackablePolicyAssertion if supported = true, else throws.
        /// </summary>
        public ChangeTrackablePolicyAssertion (bool supported)
            : base (supported)
            {
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool SupportsChangeTrackedCriteria
            {
            get
                {
                return m_supportsChangeTrackedCriteria;
                }
            set
                {
                // Setting false is always accepted; only true is refused when unsupported.
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set ChangeTrackablePolicyAssertion.SupportsChangeTrackedCriteria to true when Supported is false").Throw ();
                        }
                    }

                m_supportsChangeTrackedCriteria = value;
                }
            }
        }

    /// <summary>
    /// Four supplemental schema flags; each may be true only when Supported is true.
    /// </summary>
    [DataContract]
    public class SupportsSupplementedSchemasPolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// The value of ImportsSupplementalSchemasForCustomPurposes if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_importsSupplementalSchemasForCustomPurposes;

        /// <summary>
        /// The value of ImportsSupplementalSchemasForUser if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_importsSupplementalSchemasForUser;

        /// <summary>
        /// The value of ImportsSupplementalSchemasForLocalization if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_importsSupplementalSchemasForLocalization;

        /// <summary>
        /// The value of ImportsSupplementalSchemasForUnits if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_importsSupplementalSchemasForUnits;

        /// <summary>
        /// Creates a new SupportsSupplementedSchemasPolicyAssertion if supported = true, else throws.
        /// </summary>
        public SupportsSupplementedSchemasPolicyAssertion (bool supported)
            : base(supported)
            {
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool ImportsSupplementalSchemasForCustomPurposes
            {
            get
                {
                return m_importsSupplementalSchemasForCustomPurposes;
                }
            set
                {
                // The same guard repeats in each setter: false always passes, true throws unless
                // Supported.
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForCustomPurposes to true when Supported is false").Throw ();
                        }
                    }

                m_importsSupplementalSchemasForCustomPurposes = value;
                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool ImportsSupplementalSchemasForUser
            {
            get
                {
                return m_importsSupplementalSchemasForUser;
                }
            set
                {
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForUser to true when Supported is false").Throw ();
                        }
                    }

                m_importsSupplementalSchemasForUser = value;
                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>        
        public bool ImportsSupplementalSchemasForLocalization
            {
            get
                {
                return m_importsSupplementalSchemasForLocalization;
                }
            set
                {
                if (!Supported)
                    {
                    if (value == true)
                        {
                        throw new Exceptions.ProgrammerException("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForLocalization to true when Supported is false").Throw();
                        }
                    }

                m_importsSupplementalSchemasForLocalization = value;
                }
            }

        /// <summary>
        /// Must be false iif not Supported.  Defaults to false.
        /// </summary>
        public bool ImportsSupplementalSchemasForUnits
            {
            get
                {
                return m_importsSupplementalSchemasForUnits;
                }
            set
                {
                if (!Supported)
                    {
                    if (value == true)
                        {
                        throw new Exceptions.ProgrammerException("You can not set SupportsSupplementedSchemasPolicyAssertion.ImportsSupplementalSchemasForUnits to true when Supported is false").Throw();
                        }
                    }

                m_importsSupplementalSchemasForUnits = value;
                }
            }
        }

    /// <summary>
    /// Specifies whether this implementation of a PersistenceService supports objects with Units Information.
    /// </summary>
    [DataContract]
    public class SupportsUnitsPolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// The value of UnitsPerDimension if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_UnitsPerDimension;

        /// <summary>
        /// The value of UnitsPerKindOfQuantity if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_UnitsPerKindOfQuantity;

        /// <summary>
        /// The value of UnitsPerProperty if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_UnitsPerProperty;

        /// <summary>
        /// The value of UnitsPerPropertyValue if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_UnitsPerPropertyValue;


        /// <summary>
        /// Creates a new SupportsUnitsPolicyAssertion if supported = true,else throws.
        /// </summary>
        public SupportsUnitsPolicyAssertion(bool supported)
            : base(supported)
        {
        }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool UnitsPerDimension
            {
            get
                {
                return m_UnitsPerDimension;
                }
            set
                {
                if (!Supported)
                    {
                    if (value == true)
                        {
                        throw new Exceptions.ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerDimension to true when Supported is false").Throw();
                        }
                    }
                m_UnitsPerDimension = value;

                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool UnitsPerKindOfQuantity
            {
            get
                {
                return m_UnitsPerKindOfQuantity;
                }
            set
                {
                if (!Supported)
                    {
                    if (value == true)
                        {
                        throw new Exceptions.ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerKindOfQuantity to true when Supported is false").Throw();
                        }
                    }
                m_UnitsPerKindOfQuantity = value;

                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool UnitsPerProperty
            {
            get
                {
                return m_UnitsPerProperty;
                }
            set
                {
                if (!Supported)
                    {
                    if (value == true)
                        {
                        throw new Exceptions.ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerProperty to true when Supported is false").Throw();
                        }
                    }
                m_UnitsPerProperty = value;

                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool UnitsPerPropertyValue
            {
            get
                {
                return m_UnitsPerPropertyValue;
                }
            set
                {
                if (!Supported)
                    {
                    if (value == true)
                        {
                        {
                        throw new Exceptions.ProgrammerException("You can not set SupportsUnitsPolicyAssertion.UnitsPerPropertyValue to true when Supported is false").Throw();
                        }
                        }
                    }

                m_UnitsPerPropertyValue = value;

                }
            }

        }

    /// <summary>
    /// Lock capability flags; each may be true only when Supported is true.
    /// </summary>
    [DataContract]
    public class LockablePolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// The value of SupportsSharedLocks if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_supportsSharedLocks;
        /// <summary>
        /// The value of SupportsLockCriteria if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_supportsLockCriteria;
        /// <summary>
        /// The value of SupportsPrivateRepositoryWorkingCopy if this PolicyAssertion is constructed.
        /// </summary>
        [DataMember]
        private bool m_supportsPrivateRepositoryWorkingCopy;
        /// <summary>
        /// The value of RequiresLockBeforeUpdate if this PolicyAssertion is constructed.
        /// </summary>
        private bool m_requiresLockBeforeUpdate;

        /// <summary>
        /// Creates a new LockablePolicyAssertion if supported = true,else throws.
        /// </summary>
        public LockablePolicyAssertion (bool supported)
            : base (supported)
            {
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool SupportsSharedLocks
            {
            get
                {
                return m_supportsSharedLocks;
                }
            set
                {
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set LockablePolicyAssertion.SupportsSharedLocks to true when Supported is false").Throw ();
                        }
                    }

                m_supportsSharedLocks = value;
                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool SupportsLockCriteria
            {
            get
                {
                return m_supportsLockCriteria;
                }
            set
                {
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set LockablePolicyAssertion.SupportsLockCriteria to true when Supported is false").Throw ();
                        }
                    }

                m_supportsLockCriteria = value;
                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool SupportsPrivateRepositoryWorkingCopy
            {
            get
                {
                return m_supportsPrivateRepositoryWorkingCopy;
                }
            set
                {
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set LockablePolicyAssertion.SupportsPrivateRepositoryWorkingCopy to true when Supported is false").Throw ();
                        }
                    }

                m_supportsPrivateRepositoryWorkingCopy = value;
                }
            }

        /// <summary>
        /// Must be false if not Supported.  Defaults to false.
        /// </summary>
        public bool RequiresLockBeforeUpdate
            {
            get
                {
                return m_requiresLockBeforeUpdate;
                }
            set
                {
                // As with the other flags, only true is refused on an unsupported assertion.
                if (!Supported)
                    {
                    if
                        (value == true)
                        {
                        throw new Exceptions.ProgrammerException ("You can not set LockablePolicyAssertion.RequiresLockBeforeUpdate to true when Supported is false").Throw ();
                        }
                    }

                m_requiresLockBeforeUpdate = value;
                }
            }
        }
    }
