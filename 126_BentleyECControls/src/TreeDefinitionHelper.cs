using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.Exceptions;
namespace Bentley.EC.Controls {
    /// <summary>
    /// Useful for Tree Suppliers that want to host an ECSchema in an EC repository.
    /// </summary>
    public class TreeDefinitionHelper {
        /// <summary>
        /// Gets an IECSchema from an EC repository.  If the schema is not yet in the repository, it imports it first.
        /// </summary>
        /// <param name="connection">The EC repository to query.</param>
        /// <param name="localSchema">The schema to find or import into an EC repository if it does not exist there already.</param>
        /// <returns></returns>
        protected static IECSchema GetSchemaFromRepository (RepositoryConnection connection, IECSchema localSchema) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            if (localSchema == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("localSchema"));
            }
            // The repository's schema list decides the path. An existing schema is located by
            // exact full name, and a missing one is imported from the local copy.
            PersistenceService ps = PersistenceServiceFactory.GetService();

            IList<string> schemaNames = new List<string>(ps.GetSchemaFullNames(connection));

            string schemaFullName = localSchema.FullName;

            IECSchema theSchema = null;

            if (schemaNames.Contains(schemaFullName)) {
                object context = ps.GetSchemaContext(connection);
                // The schema is resolved through the repository's own schema context, so the
                // repository copy is returned, not localSchema.
                theSchema = ECObjects.ECObjects.LocateSchema(schemaFullName, SchemaMatchType.Exact, null, context);
            }
            else {
                theSchema = localSchema;
                // Importing writes the local schema into the repository as a side effect of this
                // lookup. Later calls then take the located-schema branch.
                ps.ImportSchema(connection, connection.RepositoryIdentifier.ECPluginID, theSchema, null);
            }
            return theSchema;
        }

        /// <summary>
        /// Gets an IECClass from an IECSchema in an EC repository. If the class or schema are not in the repository already, it imports the given schema and get the class from the newly imported schema.
        /// </summary>
        /// <param name="connection">The EC repository to query.</param>
        /// <param name="localSchema">If necessary, the schema to import into the repository so that it may contain the given class.</param>
        /// <param name="className">The name of the class in the ECSchema.</param>
        /// <returns></returns>
        public static IECClass GetClassFromSchemaInRepository (RepositoryConnection connection, IECSchema localSchema, string className) {
            if (connection == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            }

            if (localSchema == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("localSchema"));
            }

            if (className == null) {
                throw ThrowingPolicy.Apply(new ArgumentNullException("className"));
            }

            IECSchema theSchema = GetSchemaFromRepository(connection, localSchema);

            // Looks the class up by name in the resolved schema. Whether an unknown name returns
            // null or throws depends on the schema indexer.
            return theSchema[className];
        }

    }
}
