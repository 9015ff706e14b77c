/*
 * Represents one schema in a reference graph: its primary schema, the supplemental schemas
 * attached to it, and two SchemaGraphNodeDictionary sets for schemas it references and schemas
 * that reference it. Each set is exposed twice, as the dictionary and as IList<SchemaGraphNode>,
 * and both properties return the same object. The internal constructor and Add methods call
 * ObtainSchemaContainer, which reuses a node from a shared dictionary or creates and registers
 * one. This keeps each schema to one node within that dictionary.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Transformation
	{
	[System.Diagnostics.DebuggerDisplay("Schema={PrimarySchema.FullName}, #Referenced:{ReferencedSchemas.Count}, #Referencing:{ReferencingSchemas.Count}, #Supplemental:{SupplementalSchemas.Count}")]
	public class SchemaGraphNode
		{
		private IECSchema m_primarySchema;
		private List<IECSchema> m_supplementalSchemas;

		private SchemaGraphNodeDictionary m_referencedSchemas;
		private SchemaGraphNodeDictionary m_referencingSchemas;

		/// <summary>
		/// Computed once from the primary schema name at construction. Later assignments to
		/// PrimarySchema do not update it.
		/// </summary>
		private Boolean m_isStandardSchema;
		#region Constructors

		public SchemaGraphNode(IECSchema primarySchema)
			{
			if (primarySchema == null)
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "primarySchema" ) );

			// A schema that already has supplements applied is rejected; nodes are built from
			// unsupplemented primaries.
			if (primarySchema.IsSupplemented)
				throw ThrowingPolicy.Apply(new ECObjectsException.UnsupportedOperation("SupplementedSchemaCannotBeEdited"));

			m_primarySchema = primarySchema;
			m_isStandardSchema = StandardSchemas.IsStandardSchema(primarySchema.Name);

			m_supplementalSchemas = new List<IECSchema>();
			m_referencedSchemas = new SchemaGraphNodeDictionary();
			m_referencingSchemas = new SchemaGraphNodeDictionary();
			}

		/// <summary>
		/// A null supplementalSchemas keeps the empty list from the base constructor. The
		/// referenced and referencing sequences replace the empty sets it created.
		/// </summary>
		public SchemaGraphNode ( IECSchema primarySchema, IEnumerable<IECSchema> supplementalSchemas, IEnumerable<SchemaGraphNode> referencedSchemas, IEnumerable<SchemaGraphNode> referencingSchemas ) : this(primarySchema)
			{
			if (supplementalSchemas != null)
				m_supplementalSchemas = new List<IECSchema>(supplementalSchemas);

			m_referencedSchemas = new SchemaGraphNodeDictionary ( referencedSchemas );
			m_referencingSchemas = new SchemaGraphNodeDictionary ( referencingSchemas );
			}

		/// <summary>
		/// Each referenced schema gets its node from the shared dictionary, which can construct
		/// nodes recursively further down the reference chain. A null dictionary is replaced, and
		/// the caller sees the new one through ref.
		/// </summary>
		internal SchemaGraphNode ( IECSchema primarySchema, ref SchemaGraphNodeDictionary schemaDictionary )
			: this ( primarySchema )
			{
			if ( schemaDictionary == null )
				schemaDictionary = new SchemaGraphNodeDictionary();

			foreach ( IECSchema referencedSchema in primarySchema.GetReferencedSchemas() ) {
				m_referencedSchemas.Add ( ObtainSchemaContainer ( schemaDictionary, referencedSchema ) );
				}
			}

		private static SchemaGraphNode ObtainSchemaContainer ( SchemaGraphNodeDictionary schemaDictionary, IECSchema schema )
			{
			SchemaGraphNode schemaContainer = null;
			// A new node is registered only after its constructor returns, so the nodes for its
			// own referenced schemas are registered before it.
			if ( !schemaDictionary.TryGetValue ( schema, out schemaContainer ) ) {
				schemaContainer = new SchemaGraphNode ( schema, ref schemaDictionary );
				schemaDictionary.Add ( schemaContainer );
				}
			return schemaContainer;
			}

		#endregion

		public IECSchema PrimarySchema
			{
			get { return m_primarySchema; }
			// Replacing the primary schema leaves IsStandardSchema, the supplemental list and both
			// reference sets unchanged.
			set { m_primarySchema = value; }
			}

		public Boolean IsStandardSchema
			{
			get { return m_isStandardSchema; }
			}

		public IList<IECSchema> SupplementalSchemas
			{
			get { return m_supplementalSchemas; }
			}

		public Boolean HasSupplementalSchema
			{
			get { return m_supplementalSchemas.Count > 0; }
			}

		public SchemaGraphNodeDictionary ReferencedContainers
			{
			get { return m_referencedSchemas; }
			}

		public IList<SchemaGraphNode> ReferencedSchemas
			{
			get { return m_referencedSchemas; }
			}

		public SchemaGraphNodeDictionary ReferencingContainers
			{
			get { return m_referencingSchemas; }
			}

		public IList<SchemaGraphNode> ReferencingSchemas
			{
			get { return m_referencingSchemas; }
			}

		/// <summary>
		/// Adds a node for each schema not already in the referencing set, looked up by schema. A
		/// null array does nothing. A null dictionary is replaced before the first node is
		/// obtained.
		/// </summary>
		internal void AddReferencingSchema(ref SchemaGraphNodeDictionary schemaDictionary, params IECSchema[] schemas)
			{
			if (schemas == null) return;

			foreach (IECSchema schema in schemas)
				{
				if (!ReferencingContainers.Contains(schema))
					{
					if (schemaDictionary == null)
						schemaDictionary = new SchemaGraphNodeDictionary();
					ReferencingContainers.Add (ObtainSchemaContainer(schemaDictionary, schema));
					}
				}
			}

		/// <summary>
		/// Mirrors AddReferencingSchema for the referenced set. Create uses it to pull in schemas
		/// referenced by supplemental schemas.
		/// </summary>
		internal void AddReferencedSchemas(ref SchemaGraphNodeDictionary schemaDictionary, params IECSchema[] schemas)
			{
			if (schemas == null)
				return;

			foreach (IECSchema schema in schemas)
				{
				if (!ReferencedContainers.Contains(schema))
					{
					if (schemaDictionary == null)
						schemaDictionary = new SchemaGraphNodeDictionary();
					ReferencedContainers.Add (ObtainSchemaContainer(schemaDictionary, schema));
					}
				}
			}
		}
	}
