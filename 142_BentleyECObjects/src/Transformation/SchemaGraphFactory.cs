using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// For creating <see cref="SchemaGraphNodeDictionary"/>s.
    /// </summary>
    public static partial class SchemaGraphFactory
    {

        /// <summary>
        /// A helper method, for the recursion of <see cref="GetGraphFromNode" />.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodeDictionary"></param>
        private static void AddNodes(SchemaGraphNode node, ref SchemaGraphNodeDictionary nodeDictionary)
        {
            // referencing schemas
            foreach (SchemaGraphNode refgSchema in node.ReferencingSchemas)
            {
                // The Contains check is what stops the recursion: a node already added is never
                // walked again, so cycles between referencing and referenced schemas end instead
                // of looping.
                if (!nodeDictionary.Contains(refgSchema))
                {
                    nodeDictionary.Add(refgSchema);

                    // Recursing from each new node pulls in both directions, so the graph holds
                    // every schema reachable through either list.
                    AddNodes(refgSchema, ref nodeDictionary);
                }
            }

            // referenced schemas
            foreach (SchemaGraphNode refSchema in node.ReferencedSchemas)
            {
                // The same guard as for referencing schemas; a schema seen through either
                // direction is added once.
                if (!nodeDictionary.Contains(refSchema))
                {
                    nodeDictionary.Add(refSchema);

                    AddNodes(refSchema, ref nodeDictionary);
                }
            }
        }

        #region copy graph
        #endregion
        #region UpdateSupplementation
        #endregion
        #region inheritance hierarchy

        /// <summary>
        /// Returns the index of the last schema referenced by the supplied node from within the orderedSchemas, subject to the rules that you will not insert the node in front of any of its references.
        /// </summary>
        private static int GetIndexOfLastReferencedSchema(List<IECSchema> orderedSchemas, SchemaGraphNode node)
        {
            int lastReferencedSchemaIndex = -1;

            foreach (SchemaGraphNode referencedNode in node.ReferencedSchemas)
            {
                // The full list is scanned, so a schema present twice counts at its later index.
                for (int currentSchemaIndex = 0; currentSchemaIndex < orderedSchemas.Count; currentSchemaIndex++)
                {
                    // we found the referenced schema, and it's index is greater than than of the last found schema so far.
                    if (currentSchemaIndex > lastReferencedSchemaIndex 
                            && ECSchemaHelper.AreEqual(referencedNode.PrimarySchema, orderedSchemas[currentSchemaIndex]))
                    {
                        lastReferencedSchemaIndex = currentSchemaIndex;
                    }
                }
            }

            return lastReferencedSchemaIndex;
        }

        private static bool IsBaseNode(SchemaGraphNode node, bool includeStandardSchemas)
        {
            // A schema with no references is a base schema.
            if (0 == node.ReferencedSchemas.Count)
                return true;

            // Standard references are ignored unless they are included, so a schema that uses only
            // standard schemas still counts as a base.
            foreach (SchemaGraphNode referencedNonstandardNode in node.ReferencedContainers.Nodes)
            {
                if (!includeStandardSchemas && referencedNonstandardNode.IsStandardSchema)
                    continue;

                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// From the supplied schemaContainers, a directional graph using schema references is formed.
        /// </summary>
        /// <remarks>
        /// The referenced schemas collection is an ordered list based on the order in which they are visited when performing a depth first search within the graph built using the references collection.
        /// The referencing schemas collection is also an ordered list based on the order in which they are visited when performing a depth first search within the graph built using the references collection.
        /// </remarks>
        /// <param name="schemas">The collection of schemaContainers making up the nodes of the graph</param>
        /// <returns>A collection of <see cref="SchemaGraphNodeDictionary" />types.</returns>
        public static SchemaGraphNodeDictionary Create(IEnumerable<IECSchema> schemas)
        {
            if (null == schemas)
                { throw ThrowingPolicy.Apply(new ArgumentNullException("schemas")); }

            SchemaGraphNodeDictionary returnedSchemaGraph = new SchemaGraphNodeDictionary();
            Dictionary<SupplementalSchemaMetaData, IECSchema> supplementalSchemaDic = new Dictionary<SupplementalSchemaMetaData, IECSchema>();

            // first, make a node for each schema
            foreach (IECSchema schema in schemas)
            {
                SupplementalSchemaMetaData metaData = null;

                // Supplemental schemas get no node of their own; they are held back until every
                // primary node exists.
                if (SupplementalSchemaMetaData.TryGetFromSchema(schema, out metaData))
                    supplementalSchemaDic.Add(metaData, schema);
                else if (!returnedSchemaGraph.Contains(schema))
                {
                    // The node constructor receives the graph by ref and may add nodes itself,
                    // hence the second Contains check before Add.
                    SchemaGraphNode newNode = new SchemaGraphNode(schema, ref returnedSchemaGraph);
                    if (!returnedSchemaGraph.Contains(schema))
                        returnedSchemaGraph.Add(newNode);
                }
            }

            // now that all the primary schemas have been created, add the supplemental schemas.
            // we have to break up hierarchy-creation by CustomAttributes (for supplementation) because supplemental sub stuff.
            // and we have to create a copy of the list b/c we'll be modifying it.
            List<SchemaGraphNode> existingSchemaNodes = new List<SchemaGraphNode>(returnedSchemaGraph);
            foreach (SchemaGraphNode node in existingSchemaNodes)
            {
                foreach (KeyValuePair<SupplementalSchemaMetaData, IECSchema> supplementalSchema in supplementalSchemaDic)
                {
                    // Matching is by name only, so every supplemental naming this primary is
                    // attached, whatever version it targets.
                    if (string.Equals(node.PrimarySchema.Name, supplementalSchema.Key.PrimarySchemaName))
                    {
                        node.SupplementalSchemas.Add(supplementalSchema.Value as IECSchema);
                        // A supplemental schema's references become references of its primary
                        // node.
                        node.AddReferencedSchemas(ref returnedSchemaGraph, supplementalSchema.Value.GetReferencedSchemas());
                    }
                }
            
                // A supplemented primary must have all of its supplementals present in the input.
                if (node.PrimarySchema.IsSupplemented)
                    node.ValidateAllSupplementalsSupplied();

                // Add references between schemas
                foreach (SchemaGraphNode refgNode in returnedSchemaGraph)
                    if (node.ReferencedContainers.Contains(refgNode.PrimarySchema))
                        refgNode.AddReferencingSchema(ref returnedSchemaGraph, node.PrimarySchema);
            }
            

            return returnedSchemaGraph;
        
        }
    }
}
