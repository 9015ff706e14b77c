/*
 * Builds graphs of SchemaGraphNode objects that link schemas by their reference relationships.
 * Create makes one node per non-supplemental schema; the node constructor adds nodes for
 * referenced schemas into the same dictionary. It then attaches supplemental schemas to nodes
 * whose primary schema name matches and records reverse "referencing" links. GetGraphFromNode
 * starts from one node and gathers every node reachable through referencing and referenced links.
 */
using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Transformation
	{
	public static class SchemaGraphFactory
		{
		public static SchemaGraphNodeDictionary GetGraphFromNode(SchemaGraphNode node)
			{
			if (node == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

			// The start node is seeded first, so the walk does not add it again when a neighbour
			// links back to it.
			SchemaGraphNodeDictionary graph = new SchemaGraphNodeDictionary ( new SchemaGraphNode[] { node } );

			AddNodes ( node, ref graph );

			return graph;
			}

		/// <summary>
		/// Depth-first walk over both link directions. The Contains check before each Add and
		/// recursion stops cycles, since a referenced node typically lists the referencing one
		/// back.
		/// </summary>
		private static void AddNodes(SchemaGraphNode node, ref SchemaGraphNodeDictionary nodeDictionary)
			{
			foreach (SchemaGraphNode referencingNode in node.ReferencingSchemas)
				{
				if (!nodeDictionary.Contains(referencingNode))
					{
					nodeDictionary.Add(referencingNode);
					AddNodes(referencingNode, ref nodeDictionary);
					}
				}

			foreach (SchemaGraphNode referencedNode in node.ReferencedSchemas)
				{
				if (!nodeDictionary.Contains(referencedNode))
					{
					nodeDictionary.Add(referencedNode);
					AddNodes(referencedNode, ref nodeDictionary);
					}
				}
			}

		/// <summary>
		/// Convert an enumeration of schemas into a graph of SchemaGraphNodes
		/// </summary>
		public static SchemaGraphNodeDictionary Create(params IECSchema[] schemas)
			{
			return Create ( (IEnumerable<IECSchema>) schemas );
			}

		public static SchemaGraphNodeDictionary Create ( IEnumerable<IECSchema> schemas )
			{
			if (schemas == null)
				throw ThrowingPolicy.Apply(new ArgumentNullException("schemas"));

			SchemaGraphNodeDictionary containerDictionary = new SchemaGraphNodeDictionary();
			// Dictionary.Add throws if two input schemas yield metadata that compares equal.
			Dictionary<SupplementalSchemaMetaData, IECSchema> supplementalDictionary = new Dictionary<SupplementalSchemaMetaData, IECSchema>();

			SupplementalSchemaMetaData metadata;

			foreach (IECSchema schema in schemas)
				{
				metadata = null;
				// Supplemental schemas get no node of their own; they are attached to matching
				// primary nodes below.
				if (SupplementalSchemaMetaData.TryGetFromSchema(schema, out metadata))
					{
					supplementalDictionary.Add ( metadata, schema );
					}
				else if (!containerDictionary.Contains(schema))
					{
					// Constructing the node may already add nodes for its referenced schemas to
					// containerDictionary. A later input schema already added that way is skipped
					// by the Contains check.
					SchemaGraphNode container = new SchemaGraphNode(schema, ref containerDictionary);

					containerDictionary.Add ( container );
					}
				}

			// The loop iterates a snapshot because its body can add nodes to containerDictionary.
			// Nodes added during the loop are not visited by this outer loop.
			List<SchemaGraphNode> schemaGraphNodeList = new List<SchemaGraphNode> ( containerDictionary );
			foreach ( SchemaGraphNode container in schemaGraphNodeList ) {
				foreach ( KeyValuePair<SupplementalSchemaMetaData, IECSchema> supplemental in supplementalDictionary ) {
					// Note that the primary reference name is SupplementalSchemaInfo is case sensitive.
					if ( String.Equals ( container.PrimarySchema.Name, supplemental.Key.PrimarySchemaName ) ) {
						container.SupplementalSchemas.Add ( supplemental.Value );
						container.AddReferencedSchemas ( ref containerDictionary, supplemental.Value.GetReferencedSchemas() );
						}
					}

				// Reverse links: each node that this container references records this container's
				// primary schema as a referencing schema.
				foreach ( SchemaGraphNode otherSchemaContainer in containerDictionary ) {
					if ( container.ReferencedContainers.Contains ( otherSchemaContainer.PrimarySchema ) )
						otherSchemaContainer.AddReferencingSchema ( ref containerDictionary, container.PrimarySchema );
					}
				}

			return containerDictionary;
			}
		}
	}
