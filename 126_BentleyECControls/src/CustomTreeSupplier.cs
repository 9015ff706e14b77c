using System;
using System.Windows.Forms;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.Exceptions;
namespace Bentley.EC.Controls {
    /// <summary>
    /// An implementation of a TreeSupplier that allows users to create their own custom trees with connections to EC repositories.
    /// </summary>
    public class CustomTreeSupplier : TreeSupplier {
        /// <summary>
        /// Resolved once, when the type is first used, from the localized strings in effect at that
        /// time.
        /// </summary>
        private static string TREE_TYPE_NAME = LocalizedStrings.CustomTreeSupplier_Name;

        /// <summary>
        /// The name of this type of TreeSupplier.
        /// </summary>
        public override string Name {
            get {
                return TREE_TYPE_NAME;
            }
        }

        /// <summary>
        /// Returns no default TreeDefinitions.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public override TreeDefinition[] GetDefaultTrees (ECSession session) {
            if (session == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }
            // Custom trees exist only once a user creates or loads them, so there are never
            // defaults.
            return null;
        }

        /// <summary>
        /// Prompts the user via UI to open a connection to an EC Repository, and uses that that connection to create a custom TreeDefinition.
        /// </summary>
        /// <param name="session"></param> 
        /// <returns>A new CustomTreeDefinition representing the repository connection, or null if the user clicks the Cancel button.</returns>
        public override TreeDefinition CreateTreeDefinition (ECSession session) {
            if (session == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }
            OpenRepositoryControl control = new OpenRepositoryControl();
            control.Session = session;
            // A null result means the user cancelled the dialog, and then no tree is created.
            RepositoryConnection connection = control.Open();
            if (connection != null) {
                IExtendedParameters extendedParameters = ExtendedParameters.Create();
                return new CustomTreeDefinition(session, connection.RepositoryIdentifier.DisplayLabel, connection, extendedParameters);
            }
            return null;
        }

        /// <summary>
        /// Loads a serialized custom tree definition and its repository identifier, and creates a new CustomTreeDefinition based off of it.
        /// </summary>
        /// <param name="session"></param> 
        /// <param name="instance">An ECInstance containing the proper properties that were saved.</param>
        /// <returns></returns>
        public override TreeDefinition LoadTreeDefinition (ECSession session, IECInstance instance) {
            if (session == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            }
            if (instance == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
            }
            IECClass instanceClass = instance.ClassDefinition;
            // Declines instances of any other class or schema, so that other suppliers tried by
            // TreeSupplierManager.LoadTreeDefinition can claim them.
            if (instanceClass.Name != CustomTreeSupplierSchemaHelper.TREE_DEFINITION_ECCLASS_NAME || instanceClass.Schema.FullName != CustomTreeSupplierSchemaHelper.LocalSchema.FullName) {
                return null;
            }

            string label = instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_NAME].StringValue;
            string id = instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_TREEID].StringValue;

            // The optional identifier fields become empty strings when null. Plugin ID and
            // location are read as they are.
            string displayLabel = instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_DISPLAYLABEL].IsNull ? string.Empty
                        : instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_DISPLAYLABEL].StringValue;
            string description = instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_DESCRIPTION].IsNull ? string.Empty
                        : instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_DESCRIPTION].StringValue;
            string imageMoniker = instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_IMAGEMONIKER].IsNull ? string.Empty
                        : instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_IMAGEMONIKER].StringValue;

            RepositoryIdentifier ri = new RepositoryIdentifier(instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_ECPLUGINID].StringValue,
                                                    instance[CustomTreeSupplierSchemaHelper.CONFIGURATION_INSTANCE_LOCATION].StringValue,
                                                    displayLabel, description, imageMoniker);

            IExtendedParameters extendedParameters = ExtendedParameters.Create();
            // Restores the saved TreeID so the reloaded tree keeps the identity it had when saved.
            return new CustomTreeDefinition(session, label, ri, extendedParameters) { TreeID = id };
        }

        /// <summary>
        /// Returns whether or not the given repository may have another TreeDefinition associated with it.
        /// </summary>
        /// <param name="connection">An open connection to a repository.</param>
        /// <returns>True if another tree can be created using the given repository connection.</returns>
        public override bool MayHaveData (RepositoryConnection connection) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            PersistenceService ps = PersistenceServiceFactory.GetService();

            // Make sure the repository supports the custom tree supplier schema
            IECSchema localSchema = CustomTreeSupplierSchemaHelper.LocalSchema;

            // Requires an identical name and version match of the custom tree schema.
            // SupportsSchema returning non-null counts as support.
            return (ps.SupportsSchema(connection, connection.RepositoryIdentifier.ECPluginID, localSchema.Name, localSchema.VersionMajor, localSchema.VersionMinor, SchemaMatchType.Identical) != null);
        }

        /// <summary>
        /// Querys the repository connection for applicable search classes and adds them to the query if found.
        /// </summary>
        /// <param name="connection">The RepositoryConnection to get the data from.</param>
        /// <param name="query">The query to be populated with search criteria.</param>
        public override void SetQuery (RepositoryConnection connection, ECQuery query) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            if (query == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));
            }

            // May import the schema into the repository before adding its tree definition class as
            // a search class.
            IECClass theClass = CustomTreeSupplierSchemaHelper.GetClassFromSchemaInRepository(connection, CustomTreeSupplierSchemaHelper.LocalSchema, CustomTreeSupplierSchemaHelper.TREE_DEFINITION_ECCLASS_NAME);
            query.AddSearchClass(theClass);
        }

    }
}
