namespace Bentley.EC.Controls
{
	using System;
	using System.Collections.Generic;		// required for IEnumerable
	using Bentley.ECObjects.Schema;		// required for IECSchema, IECClass
	using Bentley.ECSystem.Repository;	// required for RepositoryConnection
	using Bentley.EC.Persistence;		// required for PersistanceService
	using Bentley.ECObjects;			// required for ECObjects.Schema_LocateSchema
	using Bentley.ECObjects.Instance;   // required for IECInstance

	/// <summary>
	/// Class containing methods used by the TreeSupplier to aid in loading trees. 
	/// </summary>
	public class TreeDefinitionHelper
	{
		/// <summary>Get a <see cref="IECSchema" /> from a Repository.<para/>
		/// <para/>
		/// Locates and returns an <see cref="IECSchema" /> that matches the name of <see cref="localSchema" /> from the specificied <see cref="RepositoryConnection" />, connection. If not found, import the <see cref="localSchema" /> into the repository, and return it.
		/// </summary>
		/// <param name="connection">Repository connection</param>
		/// <param name="localSchema">The local schema to search for.</param>
		/// <returns>Returns an <see cref="IECSchema" />.</returns>
		/// <exception cref="ArgumentNullException">Thrown when <see cref="connection" /> or <see cref="localSchema" /> is null .</exception>
		protected static IECSchema GetSchemaFromRepository(RepositoryConnection connection, IECSchema localSchema)
		{
			// Both arguments are required. A schema missing from the repository is imported as a
			// side effect, which writes to the repository.
			if (null == connection)
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("connection"));
			if (null == localSchema)
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("localSchema"));

			// Check the repository for the schema
			// Get the Schema Name full name associated with our repository
			PersistenceService persistenceService = PersistenceServiceFactory.GetService();
			List<string> schemaFullNames = new List<string>(persistenceService.GetSchemaFullNames(connection));

			string expectedSchemaFullName = localSchema.FullName;
			IECSchema repositorySchema = null;
			// Matches on the exact full name, version included, so a different version in the
			// repository causes another import.
			if (schemaFullNames.Contains(expectedSchemaFullName))
			{
				// Get the matching schema from the repository
				object schemaContext = persistenceService.GetSchemaContext(connection);
				// May return null if the context cannot locate the schema even though its name was
				// listed.
				repositorySchema = Bentley.ECObjects.ECObjects.LocateSchema(expectedSchemaFullName, Bentley.ECObjects.Schema.SchemaMatchType.Latest, null, schemaContext);
			}
			else
			{
				// It doesn't exist in the Repository yet so import it.
				repositorySchema = localSchema;
				// The local instance is returned unchanged after import, not a copy reread from
				// the repository.
				persistenceService.ImportSchema(connection, connection.RepositoryIdentifier.ECPluginID, repositorySchema, null);
			}
			return repositorySchema;
		}

		/// <summary>Get a <see cref="IECClass" /> from a <see cref="RepostioryConnection" />.<para/>
		/// <para/>
		/// Retrieves a matching local schema from the specified <see cref="RepositoryConnection" /> (<see cref="connection" />) and locates and returns a <see cref="IECClass" /> from the <see cref="IECSchema" /> with the specified <see cref="className" />.
		/// </summary>
		/// <param name="connection">An open <see cref="RepositoryConnection" />.</param>
		/// <param name="localSchema">An <see cref="IECSchema" /> to match against <see cref="connection" />.</param>
		/// <param name="className">Name of class to get from <see cref="localSchema" />.</param>
		/// <returns>Returns a <see cref="IECClass" />.</returns>
		/// <exception cref="ArgumentNullException">Thrown when <see cref="connection" />, <see cref="localSchema" /> or <see cref="className" /> is null .</exception>
		public static IECClass GetClassFromSchemaInRepository(RepositoryConnection connection, IECSchema localSchema, string className)
		{
			if (null == connection)
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("connection"));
			if (null == localSchema)
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("localSchema"));
			if (null == className)
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("className"));

			IECSchema repositorySchema = GetSchemaFromRepository(connection, localSchema);

			// Returns whatever the schema indexer gives for a name not found in the schema.
			return repositorySchema[className];
		}
	}
}
