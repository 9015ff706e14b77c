using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;

using Bentley.Exceptions;

using EC = Bentley.EC.Persistence;
using Bentley.ECSystem;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// Represents a collection of named persistence service policies.
    /// </summary>
    [DataContract]
    public class PersistenceServicePolicy : ECPolicy
    {
        /// <summary>
        /// This method is used to initialize the default persistence service policy.
        /// This method is called from the static initializer for this class and only one time.
        /// </summary>
        /// <returns> the default service policy that awill be used when serive policies are not supplied. </returns>
        private static PersistenceServicePolicy InitializeDefaultPolicy ()
            {
            // Every assertion below is set explicitly to its unsupported form, so a caller that
            // reads any capability from the default policy gets an assertion object rather than
            // whatever GetAssertionValue returns for a name that was never set.
            PersistenceServicePolicy policy = new PersistenceServicePolicy ();
            // Enforcement is Disabled because this policy stands in when a service supplies none.
            // It describes "nothing supported" without being enforced against callers.
            policy.PolicyEnforcement = ECPolicyEnforcement.None;
            policy.AssignsIDsOnInsert = new AssignsIdOnInsertPolicyAssertion (false);
            policy.ChangeTrackable = new ChangeTrackablePolicyAssertion (false);
            policy.Deleteable = new DeleteablePolicyAssertion (false);
            policy.ECQueryBackable = new QueryBackedPolicyAssertion (false);
            policy.FileBackable = new FileBackedPolicyAssertion (false);
            // StreamBackable is declared as FileBackedPolicyAssertion, so it is built from the
            // same class as FileBackable. A separate stream assertion type would fail the cast in
            // the StreamBackable getter.
            policy.StreamBackable = new FileBackedPolicyAssertion (false);
            policy.FolderBackable = new FolderBackedPolicyAssertion (false);
            policy.Insertable = new InsertablePolicyAssertion (false);
            policy.Lockable = new LockablePolicyAssertion (false);
            policy.RequiresOwnSchemas = new RequiresOwnSchemasPolicyAssertion (false);
            policy.SchemaImport = new SchemaImportPolicyAssertion (false);
            policy.SchemaUpdate = new SchemaUpdatePolicyAssertion (false);
            // With false, SelectablePolicyAssertion sets its state to NoneSelectable, so its
            // Supported override reports false.
            policy.Selectable = new SelectablePolicyAssertion (false);
            policy.SelectablePolymorphically = new SelectablePolymorphicallyPolicyAssertion (false);
            policy.SortableQueries = new SortableQueriesPolicyAssertion (false);
            policy.SpatialQueries = new SpatialQueriesPolicyAssertion (false);
            policy.DistinctValueQueries = new DistinctValueQueriesPolicyAssertion (false);
            policy.SubstringPreFilterQueries = new SubstringPreFilterQueriesPolicyAssertion (false);
            policy.SupportsFilterExpressions = new SupportsFilterExpressionsPolicyAssertion (false);
            policy.SupportsFilterQueries = new SupportsFilterQueriesPolicyAssertion (false);
            policy.SupportsMaxResults = new SupportsMaxResultsPolicyAssertion (false);
            policy.SupportsResultRangeOffset = new SupportsResultRangeOffsetPolicyAssertion (false);
            policy.SupportsMonikers = new MonikerPolicyAssertion (false);
            policy.SupportsMultipleSearchClasses = new SupportsMultipleSearchClassesPolicyAssertion (false);
            policy.SupportsOrderedRelationships = new SupportsOrderedRelationshipsPolicyAssertion (false);
            policy.SupportsSupplementedSchemas = new SupportsSupplementedSchemasPolicyAssertion (false);
            policy.SupportsUnits = new SupportsUnitsPolicyAssertion (false);
            policy.SupportsWorkingDirectory = new SupportsWorkingDirectoryPolicyAssertion (false);
            policy.SupportsInstanceChangeEvents = new InstanceChangeEventsPolicyAssertion (false);
            // With false, UpdateablePolicyAssertion sets its state to ReadOnly, so its Supported
            // override reports false.
            policy.Updateable = new UpdateablePolicyAssertion (false);
            // Because Supported is false here, the bulk-update sub-flags must stay false. Their
            // setters throw if either is set to true on this instance.
            policy.BulkUpdate = new BulkUpdatePolicyAssertion (false);
            policy.SupportsGlobalId = new SupportsGlobalIdPolicyAssertion (false);
            policy.Replaceable = new ReplaceablePolicyAssertion (false);
            policy.DoNotAllowInsertOrUpdateOperation = new DoNotAllowInsertOrUpdateOperationPolicyAssertion (false);
            policy.SupportsUnitExtensionSchemas = new SupportsUnitExtensionSchemasPolicyAssertion (false);
            policy.EnsuresUniqueInstanceIds = new EnsuresUniqueInstanceIdsPolicyAssertion (false);
            policy.SupportsCriteriaReferencingDerivedProperties = new SupportsCriteriaReferencingDerivedPropertiesPolicyAssertion(false);
            policy.SupportsRelationshipsWithMultipleSourceConstraints = new SupportsRelationshipsWithMultipleSourceConstraintsPolicyAssertion(false);
            // SetReadOnly is called only after every assertion has been assigned. Any assignment
            // moved below this call would run against the frozen shared instance.
            policy.SetReadOnly ();

            return policy;
            }

        /// <summary>
        /// Returns the one shared instance built by the static initializer. Callers get the same
        /// object every time, which is why it is made read-only before it is stored.
        /// </summary>
        internal static PersistenceServicePolicy DefaultPolicy { get { return s_defaultPolicy; } }
        /// <summary>
        /// The field initializer runs InitializeDefaultPolicy exactly once, when the class's static
        /// state is first initialized. The setters it calls key on PolicyAssertionNames, so that
        /// nested class's static constructor runs during this initialization.
        /// </summary>
        private static PersistenceServicePolicy s_defaultPolicy = InitializeDefaultPolicy ();

        /// <summary>Initializes a new instance of the PersistenceServicePolicy class as a new persistence service policy </summary>
        public PersistenceServicePolicy () : base () { }

        /// <summary>Initializes a new instance of the PersistenceServicePolicy class as a new persistence service policy </summary>
        /// <param name="policyEnforcement">Enforcement behavior/severity for the persistence policy.</param>
        public PersistenceServicePolicy (ECPolicyEnforcement policyEnforcement) : base (policyEnforcement) { }

        /// <summary>Specifies whether the service supports sortable queries.</summary>
        /// <remarks>When specifying <a href="PersistenceServicePolicy.SortableQueries"/> as true the policy must also specify a <a href="SortablePropertyPolicyAssertion"/>.</remarks>
        [ECPolicyAssertion]
        public SortableQueriesPolicyAssertion SortableQueries
            {
            get
                {
                // The cast runs on whatever object is stored under this name. A null value comes
                // back as null, while a stored object of another type throws InvalidCastException.
                // Every getter in this class follows the same rule.
                return ( SortableQueriesPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SortableQueries);
                }
            set
                {
                // Setters pass the value through to the base class under a name from
                // PolicyAssertionNames. Getter and setter must use the same name, or values
                // written here will not be read back.
                SetAssertionValue (PolicyAssertionNames.SortableQueries, value);
                }
            }

        /// <summary>Specifies whether the service supports querying distinct values of a property.&apos;Distinct value&apos; solution only works with pure custom properties (not props in system classes.)</summary>
        [ECPolicyAssertion]
        public DistinctValueQueriesPolicyAssertion DistinctValueQueries
            {
            get
                {
                return ( DistinctValueQueriesPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.DistinctValueQueries);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.DistinctValueQueries, value);
                }
            }

        /// <summary>Specifies whether the service supports filter queries.</summary>
        [ECPolicyAssertion]
        public SupportsFilterQueriesPolicyAssertion SupportsFilterQueries
            {
            get
                {
                return ( SupportsFilterQueriesPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsFilterQueries);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsFilterQueries, value);
                }
            }

        /// <summary>Specifies whether the service supports schema updates.</summary>
        [ECPolicyAssertion]
        public SchemaUpdatePolicyAssertion SchemaUpdate
            {
            get
                {
                return ( SchemaUpdatePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SchemaUpdate);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SchemaUpdate, value);
                }
            }

        /// <summary>Specifies whether the service supports the importation of schemas.</summary>
        /// <remarks>Importing a schema means that the schema can be saved for later retrieval using the IECPersistenceService.SaveSchema method and then later retrieved using the IECPersistenceService.GetSchema method.  Importing a schema that an instance requires make it possible to retrieve instances and their schemas using the IECPersistenceService.GetByQuery and the IECPersistenceService.GetByQueryBasedMoniker methods.</remarks>
        [ECPolicyAssertion]
        public SchemaImportPolicyAssertion SchemaImport
            {
            get
                {
                return ( SchemaImportPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SchemaImport);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SchemaImport, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports the retrieval of instances.</summary>
        [ECPolicyAssertion]
        public SelectablePolicyAssertion Selectable
            {
            get
                {
                return ( SelectablePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.Selectable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Selectable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports the insertion of new instances.</summary>
        [ECPolicyAssertion]
        public InsertablePolicyAssertion Insertable
            {
            get
                {
                return ( InsertablePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.Insertable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Insertable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports storage of units.</summary>
        [ECPolicyAssertion]
        public SupportsUnitsPolicyAssertion SupportsUnits
            {
            get
                {
                return ( SupportsUnitsPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsUnits);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsUnits, value);
                }
            }

        /// <summary>Specifies whether the persistence service assigns unique identifiers on insert operations.</summary>
        /// <remarks>
        /// A service with this requirement must assign locally unique ids when instances are inserted into the datastore.  
        /// Locally unique means that the ids must be unique in the collection the instances are being inserted into.
        /// For the file-based provider the ids must be unique in the file the instances are being inserted into.  
        /// For the Web browser service integration link the ids must be unique for all instances of the class.
        /// An example of a service provider that is unable to meet this requirement is a file-based provider that uses byte offsets within a file to refer to instances.</remarks>
        [ECPolicyAssertion]
        public AssignsIdOnInsertPolicyAssertion AssignsIDsOnInsert
            {
            get
                {
                return ( AssignsIdOnInsertPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.AssignsIDsOnInsert);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.AssignsIDsOnInsert, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports the BulkUpdate methods <see cref="O:Bentley.EC.Persistence.IECBulkUpdatePersistenceService.Update"/> and <see cref="O:Bentley.EC.Persistence.IECBulkUpdatePersistenceService.SetPropertyValueOperation"/>.</summary>
        [ECPolicyAssertion]
        public BulkUpdatePolicyAssertion BulkUpdate
            {
            get
                {
                return ( BulkUpdatePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.BulkUpdate);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.BulkUpdate, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports the update of instances.</summary>
        [ECPolicyAssertion]
        public UpdateablePolicyAssertion Updateable
            {
            get
                {
                return ( UpdateablePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.Updateable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Updateable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports the deletion of instances.</summary>
        [ECPolicyAssertion]
        public DeleteablePolicyAssertion Deleteable
            {
            get
                {
                return ( DeleteablePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.Deleteable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Deleteable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports file directory tracking.</summary>
        /// <remarks> With this policy supported the service can provide a subdirectory off the working directory for storing data files for certain instances.  
        /// Both <a href="IECPersistenceService.WorkingDirectory" /> and <a href="IECPersistenceService.OtherData" /> must be implemented on the service for this return value to be useful.</remarks>
        [ECPolicyAssertion]
        public SupportsWorkingDirectoryPolicyAssertion SupportsWorkingDirectory
            {
            get
                {
                return ( SupportsWorkingDirectoryPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsWorkingDirectory);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsWorkingDirectory, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports unique, global ids</summary>
        [ECPolicyAssertion]
        public SupportsGlobalIdPolicyAssertion SupportsGlobalId
            {
            get
                {
                return ( SupportsGlobalIdPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsGlobalId);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsGlobalId, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports ECInstances from an ECQuery.</summary>
        [ECPolicyAssertion]
        public QueryBackedPolicyAssertion ECQueryBackable
            {
            get
                {
                return ( QueryBackedPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.ECQueryBackable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.ECQueryBackable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports ECInstances from Files.</summary>
        [ECPolicyAssertion]
        public FileBackedPolicyAssertion FileBackable
            {
            get
                {
                return ( FileBackedPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.FileBackable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.FileBackable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports ECInstances from Streams.</summary>
        [ECPolicyAssertion]
        public FileBackedPolicyAssertion StreamBackable
            {
            get
                {
                // The name differs from FileBackable but the cast type is the same, so either slot
                // accepts a FileBackedPolicyAssertion.
                return ( FileBackedPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.StreamBackable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.StreamBackable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports ECInstances from Folders.</summary>
        [ECPolicyAssertion]
        public FolderBackedPolicyAssertion FolderBackable
            {
            get
                {
                return ( FolderBackedPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.FolderBackable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.FolderBackable, value);
                }
            }

        /// <summary>Specifies whether the persistence service tracks changes for ECInstances.</summary>
        [ECPolicyAssertion]
        public ChangeTrackablePolicyAssertion ChangeTrackable
            {
            get
                {
                return ( ChangeTrackablePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.ChangeTrackable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.ChangeTrackable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports lockable instances</summary>
        [ECPolicyAssertion]
        public LockablePolicyAssertion Lockable
            {
            get
                {
                return ( LockablePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.Lockable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Lockable, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports spatial queries.</summary>
        /// <remarks>When specifying <a href="PersistenceServicePolicy.SpatialQueries"/> as true the policy must also specify a <a href="SpatialPropertyPolicyAssertion"/>.</remarks>
        [ECPolicyAssertion]
        public SpatialQueriesPolicyAssertion SpatialQueries
            {
            get
                {
                return ( SpatialQueriesPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SpatialQueries);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SpatialQueries, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports substring pre-filter queries.</summary>
        [ECPolicyAssertion]
        public SubstringPreFilterQueriesPolicyAssertion SubstringPreFilterQueries
            {
            get
                {
                return ( SubstringPreFilterQueriesPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SubstringPreFilterQueries);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SubstringPreFilterQueries, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports monikers for ECInstances</summary>
        [ECPolicyAssertion]
        public MonikerPolicyAssertion SupportsMonikers
            {
            get
                {
                return ( MonikerPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsMonikers);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsMonikers, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports supplemented schemas.</summary>
        [ECPolicyAssertion]
        public SupportsSupplementedSchemasPolicyAssertion SupportsSupplementedSchemas
            {
            get
                {
                return ( SupportsSupplementedSchemasPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsSupplementedSchemas);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsSupplementedSchemas, value);
                }
            }

        /// <summary>Specifies whether the persistence service requires instances to refer to schemas (or supplemental schemas) imported to the service.</summary>
        [ECPolicyAssertion]
        public RequiresOwnSchemasPolicyAssertion RequiresOwnSchemas
            {
            get
                {
                return ( RequiresOwnSchemasPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.RequiresOwnSchemas);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.RequiresOwnSchemas, value);
                }
            }

        /// <summary>Specifies whether the persistence service support filter queries</summary>
        [ECPolicyAssertion]
        public SupportsFilterExpressionsPolicyAssertion SupportsFilterExpressions
            {
            get
                {
                return ( SupportsFilterExpressionsPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsFilterExpressions);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsFilterExpressions, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports selecting polymorphically.</summary>
        /// <remarks> When selecting polymorphically the service will return instances of all derived classes of the class being queried.</remarks>
        [ECPolicyAssertion]
        public SelectablePolymorphicallyPolicyAssertion SelectablePolymorphically
            {
            get
                {
                return ( SelectablePolymorphicallyPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SelectablePolymorphically);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SelectablePolymorphically, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports querying multiple search classes simultaneously - usually via polymorphic queries.</summary>
        [ECPolicyAssertion]
        public SupportsMultipleSearchClassesPolicyAssertion SupportsMultipleSearchClasses
            {
            get
                {
                return ( SupportsMultipleSearchClassesPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsMultipleSearchClasses);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsMultipleSearchClasses, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports ordered relationships.</summary>
        [ECPolicyAssertion]
        public SupportsOrderedRelationshipsPolicyAssertion SupportsOrderedRelationships
            {
            get
                {
                return ( SupportsOrderedRelationshipsPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsOrderedRelationships);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsOrderedRelationships, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports relationships with multiple source constraints.</summary>
        [ECPolicyAssertion]
        public SupportsRelationshipsWithMultipleSourceConstraintsPolicyAssertion SupportsRelationshipsWithMultipleSourceConstraints
            {
            get
                {
                // Like the others, this getter depends on PolicyAssertionNames holding a distinct
                // name for this assertion, so it does not share a slot with another property.
                return (SupportsRelationshipsWithMultipleSourceConstraintsPolicyAssertion)GetAssertionValue(PolicyAssertionNames.SupportsRelationshipsWithMultipleSourceConstraints);
                }
            set
                {
                SetAssertionValue(PolicyAssertionNames.SupportsRelationshipsWithMultipleSourceConstraints, value);
                }
            }

        /// <summary>Specifies whether the service supports limiting the max number results that a query can return.</summary>
        [ECPolicyAssertion]
        public SupportsMaxResultsPolicyAssertion SupportsMaxResults
            {
            get
                {
                return ( SupportsMaxResultsPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsMaxResults);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsMaxResults, value);
                }
            }

        /// <summary>Specifies whether the service supports offsetting the results of a query.</summary>
        [ECPolicyAssertion]
        public SupportsResultRangeOffsetPolicyAssertion SupportsResultRangeOffset
            {
            get
                {
                return ( SupportsResultRangeOffsetPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsResultRangeOffset);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsResultRangeOffset, value);
                }
            }

        /// <summary>Specifies whether the service supports instance change events.</summary>
        [ECPolicyAssertion]
        public InstanceChangeEventsPolicyAssertion SupportsInstanceChangeEvents
            {
            get
                {
                return ( InstanceChangeEventsPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsInstanceChangeEvents);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsInstanceChangeEvents, value);
                }
            }

        /// <summary>Specifies whether the service supports replace operations for replaceable instances.</summary>
        [ECPolicyAssertion]
        public ReplaceablePolicyAssertion Replaceable
            {
            get
                {
                return ( ReplaceablePolicyAssertion ) GetAssertionValue (PolicyAssertionNames.Replaceable);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.Replaceable, value);
                }
            }

        /// <summary>Specifies whether the service supports the 'no-update' use of upsert.</summary>
        [ECPolicyAssertion]
        public DoNotAllowInsertOrUpdateOperationPolicyAssertion DoNotAllowInsertOrUpdateOperation
            {
            get
                {
                return ( DoNotAllowInsertOrUpdateOperationPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.DoNotAllowInsertOrUpdateOperation);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.DoNotAllowInsertOrUpdateOperation, value);
                }
            }

        /// <summary>Specifies whether the persistence service supports storage of unit extensions.</summary>
        [ECPolicyAssertion]
        public SupportsUnitExtensionSchemasPolicyAssertion SupportsUnitExtensionSchemas
            {
            get
                {
                return ( SupportsUnitExtensionSchemasPolicyAssertion ) GetAssertionValue (PolicyAssertionNames.SupportsUnitExtensionSchemas);
                }
            set
                {
                SetAssertionValue (PolicyAssertionNames.SupportsUnitExtensionSchemas, value);
                }
            }

        /// <summary>Specifies whether the service requires all created instances to have globally unique IDs.</summary>
        [ECPolicyAssertion]
        public EnsuresUniqueInstanceIdsPolicyAssertion EnsuresUniqueInstanceIds
            {
            get
                {
                return ( EnsuresUniqueInstanceIdsPolicyAssertion )GetAssertionValue ( PolicyAssertionNames.EnsuresUniqueInstanceIds );
                }
            set
                {
                SetAssertionValue ( PolicyAssertionNames.EnsuresUniqueInstanceIds, value );
                }
            }

        /// <summary>Specifies whether the service supports SrcPropPath usage in queries.</summary>
        [ECPolicyAssertion]
        public SupportsCriteriaReferencingDerivedPropertiesPolicyAssertion SupportsCriteriaReferencingDerivedProperties
            {
            get
                {
                return ( SupportsCriteriaReferencingDerivedPropertiesPolicyAssertion )GetAssertionValue(PolicyAssertionNames.SupportsCriteriaReferencingDerivedProperties );
                }
            set
                {
                SetAssertionValue ( PolicyAssertionNames.SupportsCriteriaReferencingDerivedProperties, value );
                }
            }

        /// <summary>The set of names for the policy assertions used by the persistence service policy.</summary>
        [ECPolicyAssertionNames]
        public static class PolicyAssertionNames
            {
            /// <summary>Name of the policy assertion that specifies whether the service assigns unique identifiers on insert operations.</summary>
            public static readonly string AssignsIDsOnInsert;

            /// <summary>Name of the policy assertion that specifies whether the service supports change tracking.</summary>
            public static readonly string ChangeTrackable;

            /// <summary>Name of the policy assertion that specifies whether the service supports deletion.</summary>
            public static readonly string Deleteable;

            /// <summary>Name of the policy assertion that specifies whether the service supports instances backed by an ECQuery.</summary>
            public static readonly string ECQueryBackable;

            /// <summary>Name of the policy assertion that specifies whether the service supports instances backed by an ECFile.</summary>
            public static readonly string FileBackable;

            /// <summary>Name of the policy assertion that specifies whether the service supports instances backed by an ECStream.</summary>
            public static readonly string StreamBackable;

            /// <summary>Name of the policy assertion that specifies whether the service supports instances backed by an ECFolder.</summary>
            public static readonly string FolderBackable;

            /// <summary>Name of the policy assertion that specifies whether the service supports insertion of new instances.</summary>
            public static readonly string Insertable;

            /// <summary>Name of the policy assertion that specifies whether the service supports locking.</summary>
            public static readonly string Lockable;

            /// <summary>Name of the policy assertion that specifies whether the service requires the callers schemas must be loaded in the service.</summary>
            public static readonly string RequiresOwnSchemas;

            /// <summary>Name of the policy assertion that specifies whether the service supports schema Import.</summary>
            public static readonly string SchemaImport;

            /// <summary>Name of the policy assertion that specifies whether the service supports schema updates.</summary>
            public static readonly string SchemaUpdate;

            /// <summary>Name of the policy assertion that specifies whether the service supports retrieval of instances.</summary>
            public static readonly string Selectable;

            /// <summary>Name of the policy assertion that specifies whether the service supports polymorphic selections.</summary>
            public static readonly string SelectablePolymorphically;

            /// <summary>Name of the policy assertion that specifies whether the service supports sortable queries.</summary>
            public static readonly string SortableQueries;

            /// <summary>Name of the policy assertion that specifies whether the persistence service supports spatial queries.</summary>
            public static readonly string SpatialQueries;

            /// <summary>Name of the policy assertion that specifies whether the persistence service supports querying distinct values of a property.</summary>
            public static readonly string DistinctValueQueries;

            /// <summary>Name of the policy assertion that specifies whether the persistence service supports substring pre-filter queries.</summary>
            public static readonly string SubstringPreFilterQueries;

            /// <summary>Name of the policy assertion that specifies whether the persistence service supports filter expressions</summary>
            public static readonly string SupportsFilterExpressions;

            /// <summary>Name of the policy assertion that specifies whether the persistence service supports filter queries</summary>
            public static readonly string SupportsFilterQueries;

            /// <summary>Name of the policy assertion that specifies whether the service supports max results on queries.</summary>
            public static readonly string SupportsMaxResults;

            /// <summary>Name of the policy assertion that specifies whether the service supports offsetting the results of a query.</summary>
            public static readonly string SupportsResultRangeOffset;

            /// <summary>Name of the policy assertion that specifies whether the service supports moniker creation.</summary>
            public static readonly string SupportsMonikers;

            /// <summary>Name of the policy assertion that specifies whether the service supports multiple search classes.</summary>
            public static readonly string SupportsMultipleSearchClasses;

            /// <summary>Name of the policy assertion that specifies whether the service supports ordered relationships.</summary>
            public static readonly string SupportsOrderedRelationships;

            /// <summary>Name of the policy assertion that specifies whether the service supports relationships with multiple source constraints.</summary>
            public static readonly string SupportsRelationshipsWithMultipleSourceConstraints;

            /// <summary>Name of the policy assertion that specifies whether the service supports supplemented schemas.</summary>
            public static readonly string SupportsSupplementedSchemas;

            /// <summary>Name of the policy assertion that specifies whether the service supports units.</summary>
            public static readonly string SupportsUnits;

            /// <summary>Name of the policy assertion that specifies whether the service supports a working directory.</summary>
            public static readonly string SupportsWorkingDirectory;

            /// <summary>Name of the policy assertion that specifies whether the service supports instance change events.</summary>
            public static readonly string SupportsInstanceChangeEvents;

            /// <summary>Name of the policy assertion that specifies whether the service supports update operations.</summary>
            public static readonly string Updateable;

            /// <summary>Name of the policy assertion that specifies whether the service supports bulk update operations.</summary>
            public static readonly string BulkUpdate;

            /// <summary>Name of the policy assertion that specifies whether the service supports global ids.</summary>
            public static readonly string SupportsGlobalId;

            /// <summary>Name of the policy assertion that specifies whether the service supports Replace operations.</summary>
            public static readonly string Replaceable;

            /// <summary>Name of the policy assertion that specifies whether the service can do 'update only' UpsertInstances opeations.</summary>
            public static readonly string DoNotAllowInsertOrUpdateOperation;

            /// <summary>Name of the policy assertion that specifies whether the service supports unit extensions.</summary>
            public static readonly string SupportsUnitExtensionSchemas;

            /// <summary>Name of the policy assertion that specifies whether the service requires the service to emsure globally unique ID's for all instances in all schemas.</summary>
            public static readonly string EnsuresUniqueInstanceIds;

            /// <summary>Name of the policy assertion that specifies whether the service supports srcPropPath usage in queries.</summary>
            public static readonly string SupportsCriteriaReferencingDerivedProperties;

            /// <summary>Static initializer for the PolicyAssertionNames class</summary>
            static PolicyAssertionNames ()
                {
                // Init the names of default policies, the persistance service policy is expected to be the first map that is initialized. This will cause the DefaultPolicy to be inited at the expect time.
                PersistenceServicePolicy defaultPolicy = new PersistenceServicePolicy ();
                }
            }
        }

    /// <summary>Policy assertion for bulk update operations.</summary>
    [DataContract]
    public class BulkUpdatePolicyAssertion : PolicyAssertion
        {
        #region Private Fields

        /// <summary>
        /// DataContractSerializer writes private fields marked DataMember under the field name by
        /// default. Renaming or removing these fields changes the exchanged contract.
        /// </summary>
        [DataMember]
        private bool m_supportsSetPropertyValueOperation;
        [DataMember]
        private bool m_supportsUpdatePropertyValueOperation;

        #endregion Private Fields

        #region Constructor
        /// <summary>Initializes a new instance of the BulkUpdatePolicyAssertion class.</summary>
        /// <param name="supported">True/False - Supported is the only significant field of a BulkUpdatePolicyAssertion.  SupportsSetPropertyValueOperation and SupportsUpdatePropertyValueOperation should be set to false if Supported is set to false.</param> 
        /// <remarks> A bulk update policy assertion is usually combined with a <a href="PersistenceServicePolicy.BulkUpdatePolicyAssertion"/> in a <a href="PersistenceServicePolicy"/> so a ECPersistenceService can indicate whether is supports ECBulkUpdatePersistenceService or not.  If Supported is set to true then SupportsSetPropertyValueOperation and/or SupportsUpdatePropertyValueOperation must be set to true depending on what the service actually supports.</remarks>
        public BulkUpdatePolicyAssertion (bool supported) : base (supported) { }
        #endregion

        #region Public Properties

        #region SupportsSetPropertyValueOperation
        /// <summary>Returns top indicate whether the service supports calls to <see cref="O:Bentley.EC.Persistence.IBulkUpdatePersistenceService.SetPropertyValueOperation"/></summary>
        public bool SupportsSetPropertyValueOperation
            {
            get { return m_supportsSetPropertyValueOperation; }
            set
                {
                // Only the combination "unsupported and true" is rejected. Setting false is always
                // allowed, and setting true is allowed whenever Supported is true. Supported is
                // read when the setter runs, so it must already be correct beforehand.
                if (!this.Supported)
                    if (value)
                        throw ThrowingPolicy.Apply ( new ProgrammerException ( "You can not set BulkUpdatePolicyAssertion.SupportsSetPropertyValueOperation to true when Supported is false" ) );
                // no else
                m_supportsSetPropertyValueOperation = value;
                }
            }
        #endregion

        #region SupportsUpdatePropertyValueOperation
        /// <summary>Returns top indicate whether the service supports calls to <see cref="O:Bentley.EC.Persistence.IBulkUpdatePersistenceService.UpdatePropertyValueOperation"/></summary>
        public bool SupportsUpdatePropertyValueOperation
            {
            get { return m_supportsUpdatePropertyValueOperation; }
            set
                {
                // Same rule as the set-property-value flag: true needs Supported to be true, and
                // false is always accepted.
                if (!Supported)
                    if (value)
                        throw ThrowingPolicy.Apply ( new ProgrammerException ( "You can not set BulkUpdatePolicyAssertion.SupportsUpdatePropertyValueOperation to true when Supported is false" ) );
                // no else
                m_supportsUpdatePropertyValueOperation = value;
                }
            }
        #endregion

        #endregion

        }

    /// <summary>Represents whether the persistence service supports update operations.</summary>
    [DataContract]
    public class UpdateablePolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// These private fields are the serialized form of the assertion. Field names become member
        /// names in the exchanged contract.
        /// </summary>
        [DataMember]
        private bool m_relationshipEndpointsImmutable;

        [DataMember]
        private UpdatableState m_updateableState;
        [DataMember]
        private ICollection<string> m_updateablePropertyNames;

        /// <summary>
        /// Describes whether all properties of an instance are updatable, no properties are updatable, or some subset of properties are updatable.
        /// </summary>
        public UpdatableState UpdatableState { get { return m_updateableState; } }
        /// <summary>
        /// The names of the properties which are updatable, if UpdatableState == PerProperty.
        /// </summary>
        public ICollection<string> UpdatablePropertyNames { get { return m_updateablePropertyNames; } }

        #region Overrides
        /// <summary>
        /// The update policy is only supported if at least some properties are updatable
        /// </summary>
        public override bool Supported
            {
            get
                {
                // Support is derived from the state, not from a stored flag. For example,
                // Updatable yields true, PerProperty yields true even when the name list is empty
                // or null, and ReadOnly yields false.
                return UpdatableState == UpdatableState.Updatable || UpdatableState == UpdatableState.PerProperty;
                }
            }
        #endregion
        /// <summary>
        /// Indicates whether an instance can be re-assigned from one relationship instance to another. If this policy is FALSE, then a relationship instance can
        /// be moved from one anchor to another anchor only if the source class anchor and the target class anchor both specify isRelationshipEndpointsImmutable == FALSE.
        /// If the source or target class anchor specifies ImmutableRelationshipEndpoints == TRUE, then relationship instances may only be deleted; they may NOT be updated.
        /// For example, you cannot replace an instance's PhotographFor relationship with a new PhotographFor relationship. You have to
        /// delete the instance's existing PhotographFor relationship and then insert a new PhotographFor relationship.
        /// </summary>
        public bool RelationshipEndpointsImmutable
            {
            // Unlike the bulk-update and resource flags, this setter has no guard tied to
            // Supported. It can be true or false in any state.
            get { return m_relationshipEndpointsImmutable; }
            set { m_relationshipEndpointsImmutable = value; }
            }
        /// <summary>
        /// Creates an UpdateablePolicyAssertion, which is an ECPolicyAssertion which determines if items that were supplied by the IECPersistenceService.GetSchema method can be updated.
        /// </summary>
        /// <param name="supported">
        /// If True, then UpdatableState = Updatable
        /// If False, then UpdatableState = ReadOnly
        /// </param>
        public UpdateablePolicyAssertion (bool supported)
            {
            // The boolean form never produces PerProperty and leaves the property-name list null.
            // Only the collection constructor sets that state.
            if (supported)
                m_updateableState = UpdatableState.Updatable;
            else
                m_updateableState = UpdatableState.ReadOnly;
            }
        /// <summary>
        /// Constructor which takes a list of property names to use as the updatable properties. This constructor should be used when the UpdatableState the policy is PerProperty.
        /// </summary>
        /// <param name="updateablePropertyNames"></param>
        public UpdateablePolicyAssertion (ICollection<string> updateablePropertyNames)
            {
            // PerProperty is set no matter what collection is passed, so a null or empty
            // collection still makes Supported true.
            m_updateableState = UpdatableState.PerProperty;
            // The caller's collection reference is kept as is, with no copy made here. Later
            // changes to that collection show through UpdatablePropertyNames.
            m_updateablePropertyNames = updateablePropertyNames;
            }
        }

    /// <summary>Represents whether the persistence service supports select operations.</summary>
    [DataContract]
    public class SelectablePolicyAssertion : PolicyAssertion
        {
        /// <summary>
        /// This field has no access modifier, so it is private by default. DataMember still
        /// includes it in serialization under its field name.
        /// </summary>
        [DataMember]
        SelectableState m_selectableState;
        [DataMember]
        private ICollection<string> m_selectablePropertyNames;

        /// <summary>
        /// Describes whether all properties of an instance are selectable, no properties are selectable, or some subset of properties are selectable.
        /// </summary>
        public SelectableState SelectableState { get { return m_selectableState; } }
        /// <summary>
        /// The names of the properties which are selectable, if SelectableState == PerProperty.
        /// </summary>
        public ICollection<string> SelectablePropertyNames { get { return m_selectablePropertyNames; } }

        #region Overrides
        /// <summary>
        /// The selectable policy is supported if any properties are selectable.
        /// </summary>
        public override bool Supported
            {
            get
                {
                // As with updates, support comes from the state. For example, AllSelectable yields
                // true, PerProperty yields true for any name list, and NoneSelectable yields
                // false.
                return SelectableState == SelectableState.AllSelectable || SelectableState == SelectableState.PerProperty;
                }
            }
        #endregion
        /// <summary>
        /// Creates a SelectablePolicyAssertion, which is an ECPolicyAssertion which determines if items that were supplied by the IECPersistenceService.GetSchema method can be selected.
        /// </summary>
        /// <param name="supported">If true, then SelectableState = AllSelectable. If false, then SelectableState = NoneSelectable.</param>
        public SelectablePolicyAssertion (bool supported)
            {
            // The boolean form leaves the selectable-name list null. Readers of
            // SelectablePropertyNames should expect null unless the state is PerProperty.
            if (supported)
                m_selectableState = SelectableState.AllSelectable;
            else
                m_selectableState = SelectableState.NoneSelectable;
            }
        /// <summary>
        /// Constructor which takes a list of property names to use as the selectable properties. This constructor should be used when the SelectableState the policy is PerProperty.
        /// </summary>
        /// <param name="selectablePropertyNames"></param>
        public SelectablePolicyAssertion (ICollection<string> selectablePropertyNames)
            {
            // PerProperty is chosen unconditionally, so even a null or empty collection reports
            // Supported as true.
            m_selectableState = SelectableState.PerProperty;
            // The reference is stored without copying, so the assertion reflects later changes the
            // caller makes to the collection.
            m_selectablePropertyNames = selectablePropertyNames;
            }
        }

    /// <summary>Base class for policies assertions describing resource support.</summary>
    [DataContract]
    public abstract class ResourcePolicyAssertion : PolicyAssertion
        {
        #region Private Fields
        /// <summary>
        /// Both resource flags are serialized private fields. Their names form part of the data
        /// contract for every derived assertion.
        /// </summary>
        [DataMember]
        private bool m_multipleResourcesPerInstance;
        [DataMember]
        private bool m_required;
        #endregion

        #region Constructor
        /// <summary>Initializes a new instance of the ResourcePolicyAssertion class.</summary>
        /// <param name="supported">True/False - Supported is the only significant field of a ResourcePolicyAssertion.  MultipleResourcesPerInstance and Required should be set to false if Supported is set to false.</param> 
        public ResourcePolicyAssertion (bool supported) : base (supported) { }
        #endregion

        #region Public Properties

        #region MultipleResourcesPerInstance
        /// <summary>Returns a flag indicating whether the service supports more than 1 Resource for a given instance.</summary>
        public virtual bool MultipleResourcesPerInstance
            {
            get { return m_multipleResourcesPerInstance; }
            set
                {
                // True is refused while Supported is false; false is always accepted. The property
                // is virtual, and an override that skips this check drops the rule for that
                // derived type.
                if (!this.Supported)
                    if (value)
                        throw ThrowingPolicy.Apply ( new ProgrammerException ( "You can not set ResourcePolicyAssertion.MultipleResourcesPerInstance to true when Supported is false" ) );
                // no else
                m_multipleResourcesPerInstance = value;
                }
            }
        #endregion

        #region Required
        /// <summary>Returns a flag indicating whether the service requires that all instances must have a Resource.</summary>
        public bool Required
            {
            get { return m_required; }
            set
                {
                // This property is not virtual, so the rule that true needs Supported holds for
                // every derived resource assertion.
                if (!Supported)
                    if (value)
                        throw ThrowingPolicy.Apply ( new ProgrammerException ( "You can not set ResourcePolicyAssertion.Required to true when Supported is false" ) );
                // no else
                m_required = value;
                }
            }
        #endregion

        #endregion
        }
    }
