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
    public static class SchemaGraphFactory
    {
        /// <summary>
        /// Gets an entire schema graph, from a single node.
        /// <para/>
        /// Will use <paramref name="node"/> and its referenced and referencing schemas, recursively, to populate the graph's nodes.
        /// </summary>
        /// <param name="node">The node to be anchored within the graph.</param>
        /// <returns></returns>
        public static SchemaGraphNodeDictionary GetGraphFromNode(SchemaGraphNode node)
        {
            // A null anchor is rejected before any traversal, so the graph is never built around a
            // missing node.
            if (null == node)
                { throw ThrowingPolicy.Apply(new ArgumentNullException("node")); }

            // The anchor goes in first so the recursion never adds it again when a neighbour
            // points back to it.
            SchemaGraphNodeDictionary nodes = new SchemaGraphNodeDictionary(new SchemaGraphNode[] { node });
            // Passed by ref so every level of the recursion fills the same dictionary instance.
            AddNodes(node, ref nodes);
            return nodes;
        }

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

        /// <summary>
        /// From the supplied schemas, a directional graph using schema references is formed.  Also included within the graph is the set of reference chains for each schema.
        /// </summary>
        /// <remarks>
        /// The referenced schemas collection is an ordered list based on the order in which they are visited when performing a depth first search within the graph built using the references collection.
        /// The referencing schemas collection is also an ordered list based on the order in which they are visited when performing a depth first search within the graph built using the references collection.
        /// </remarks>
        /// <param name="schemas">The collection of schemas making up the nodes of the graph</param>
        /// <returns>A collection of <see cref="SchemaGraphNodeDictionary" />types.</returns>
        public static SchemaGraphNodeDictionary Create(params IECSchema[] schemas)
        {
            return Create((IEnumerable<IECSchema>)schemas);
        }

        #region copy graph

        /// <summary>
        /// Copies a schema graph, supplementing the copied schemas as requested by <paramref name="options"/>.
        /// </summary>
        public static SchemaGraphNodeDictionary Copy(SchemaGraphNodeDictionary schemaGraph, SchemaGraphCopyOption options)
        {
            // Copying in this order means every schema a copy refers to is already in the locater
            // when that copy is made.
            IList<IECSchema> storedSchemas = OrderSchemasByInheritanceHierarchy(schemaGraph);

            // use an in-memory locater while copying so that we can copy all the related schema using the locater within the user's... or the standard schema locater.
            InMemorySchemaLocater locater = new InMemorySchemaLocater();
            // The locater is passed to CopySchema through these parameters as the schema context.
            IExtendedParameters parameters = ExtendedParameters.Create();
            NamedValueAccessor<SchemaContextAccessor, object>.SetIn(parameters, locater);

            // This stays null if copying throws, and the exception then leaves the method after
            // the finally block.
            SchemaGraphNodeDictionary returnedSchemaGraph = null;
            try
            {
                // locater must be added so that "referenced schemas" can be naturally located by the user information so that "references" references are updated to the copy.
                ECObjects.AddSchemaLocater(locater);

                foreach (IECSchema schema in storedSchemas)
                {
                    // Each copy is made after the schemas it references have been copied and added
                    // to the locater.
                    IECSchema copy = ECSchemaHelper.CopySchema(schema, parameters);

                    // add the copy to the locater so it can be used while copying other schemas.
                    locater.AddSchema(copy);
                }

                // this returns the stored schemas as copied.
                returnedSchemaGraph = SchemaGraphFactory.Create(locater.RegisteredSchemas);

                // Supplementation runs against the copies, so the input graph's schemas are never
                // changed by it.
                if (SchemaGraphCopyOption.DoNotSupplementSchemas != options)
                    UpdateSupplementation(returnedSchemaGraph, options, locater);
            }
            finally
            {
                // Removing the locater here keeps the copies from staying visible to later lookups
                // once Copy has returned.
                ECObjects.RemoveSchemaLocater(locater);
            }

            return returnedSchemaGraph;
        }
        #endregion

        #region UpdateSupplementation

        /// <summary>
        /// Update supplementation of the schemas in the graph.
        /// </summary>
        public static void UpdateSupplementation(SchemaGraphNodeDictionary schemaGraph)
        {
            // Unlike Copy, the graph's own schemas are supplemented in place here, not copies.
            IList<IECSchema> storedSchemas = OrderSchemasByInheritanceHierarchy(schemaGraph);
            
            InMemorySchemaLocater locater = new InMemorySchemaLocater();
            foreach (IECSchema schema in storedSchemas)
                locater.AddSchema(schema);

            try
            {
                ECObjects.AddSchemaLocater(locater);
                // SupplementSchemas is forced here, so every node that has supplemental schemas is
                // updated, whatever its current state.
                UpdateSupplementation(schemaGraph, SchemaGraphCopyOption.SupplementSchemas, locater);
            }
            finally
            {
                ECObjects.RemoveSchemaLocater(locater);
            }
        }

        private static void UpdateSupplementation(SchemaGraphNodeDictionary schemaGraph, SchemaGraphCopyOption options, InMemorySchemaLocater locater)
        {
            SupplementedSchemaBuilder builder = new SupplementedSchemaBuilder();
            foreach (SchemaGraphNode node in schemaGraph)
            {
                // Nodes with no supplemental schemas are skipped before the option is even
                // checked.
                if (node.HasSupplementalSchema && ShouldSupplement(node, schemaGraph, options))
                {
                    IECSchema schema = node.PrimarySchema;
                    // The schema is passed by ref, so the builder may swap in another instance;
                    // the node's PrimarySchema is not reassigned from it.
                    builder.UpdateSchema(ref schema, node.SupplementalSchemas, locater);
                }
            }
        }

        private static bool ShouldSupplement(SchemaGraphNode node, SchemaGraphNodeDictionary schemaGraph, SchemaGraphCopyOption options)
        {
            if (options == SchemaGraphCopyOption.DoNotSupplementSchemas)
                return false;

            if (options == SchemaGraphCopyOption.SupplementSchemas)
                return true;

            SchemaGraphNode nodeInSchemaGraph;
            // This is reached only for the remaining option: supplement only if the same-named
            // node in the graph is already supplemented.
            return schemaGraph.TryGetValue(node.PrimarySchema.FullName, out nodeInSchemaGraph) && nodeInSchemaGraph.PrimarySchema.IsSupplemented;
        }
        #endregion

        #region inheritance hierarchy
        /// <summary>
        /// Given a <see cref="SchemaGraphNodeDictionary"/>, order the <see cref="ECSchema"/>s such that no schema can preceed any schema it references.
        /// </summary>
        /// <param name="schemaGraph">The <see cref="SchemaGraphNodeDictionary"/> on which to perform the ordering operation.</param>
        /// <param name="includeStandardSchemas">Whether or not to include standard schemas.</param>
        public static IList<IECSchema> OrderSchemasByInheritanceHierarchy(SchemaGraphNodeDictionary schemaGraph, bool includeStandardSchemas)
        {
            // A null graph yields an empty list, not an exception.
            List<IECSchema> orderedSchemas = new List<IECSchema>();

            if (null == schemaGraph)
                return orderedSchemas;

            // add base schemas at the front of the array
            foreach (SchemaGraphNode node in schemaGraph.Nodes)
            {
                // Standard schemas are left out of the ordering unless the caller asks for them.
                if (!includeStandardSchemas && node.IsStandardSchema)
                    continue;

                // Base nodes go to the front, so every later insertion lands after them.
                if (IsBaseNode(node, includeStandardSchemas))
                    orderedSchemas.Insert(0, node.PrimarySchema);
                else if (NotReferenced(node))
                // now add schemas that are not referenced by any other schemas at the end,
                // we may have duplicated some base schemas, but that is ok.
                {
                    // A schema that nothing references is appended at the end, where it can never
                    // come before a schema it uses.
                    orderedSchemas.Add(node.PrimarySchema);
                }
                else
                {
                    // now we need to insert the node into an ordered position within the ordered schema list, based on its referenced and referencing schema lists.
                    InsertNode(orderedSchemas, node);
                }
            }

            // supplemental schemas: they go at the end.
            foreach (SchemaGraphNode node in schemaGraph.Nodes)
            {
                // Supplemental schemas are appended after every primary schema, whatever their own
                // references are.
                orderedSchemas.AddRange(node.SupplementalSchemas);
            }

            return orderedSchemas;
        }
        
        /// <summary>
        /// Given a <see cref="SchemaGraphNodeDictionary"/>, order the <see cref="ECSchema"/>s such that no schema can preceed any schema it references.
        /// </summary>
        /// <param name="schemaGraph">The <see cref="SchemaGraphNodeDictionary"/> to be reordered</param>
        public static IList<IECSchema> OrderSchemasByInheritanceHierarchy(SchemaGraphNodeDictionary schemaGraph)
        {
            return OrderSchemasByInheritanceHierarchy(schemaGraph, false);
        }
        

        /// <summary>
        /// Inserts the given node into the correct place in the list of ordered schemas.
        /// </summary>
        private static void InsertNode(List<IECSchema> orderedSchemas, SchemaGraphNode node)
        {
            // The node must go after the last schema it references and before the first schema
            // that references it.
            int indexOfLastReferencedSchema = GetIndexOfLastReferencedSchema(orderedSchemas, node);
            int indexOfFirstReferencingSchema = GetFirstIndexOfReferencingSchema(orderedSchemas, node);

            // If the last referenced schema sits after the first referencing one, no valid place
            // exists, so the graph is treated as circular.
            if (indexOfLastReferencedSchema > -1 && indexOfFirstReferencingSchema > -1
                && indexOfLastReferencedSchema > indexOfFirstReferencingSchema)
                throw ThrowingPolicy.Apply(new ProgrammerException("Could not copy schema graph because it has circular references."));

            // Placing right after the last referenced schema wins over the referencing bound; for
            // example, with the last reference at 2, the node goes to index 3.
            if (indexOfLastReferencedSchema > -1)
                orderedSchemas.Insert(indexOfLastReferencedSchema + 1, node.PrimarySchema);
            else if (indexOfFirstReferencingSchema > -1 && indexOfFirstReferencingSchema < orderedSchemas.Count)
                orderedSchemas.Insert(indexOfFirstReferencingSchema, node.PrimarySchema);
            else
                orderedSchemas.Add(node.PrimarySchema);
        }

        /// <summary>
        /// Returns the index of the first schema referencing <paramref name="node"/> from within <paramref name="orderedSchemas"/>.
        /// </summary>
        private static int GetFirstIndexOfReferencingSchema(List<IECSchema> orderedSchemas, SchemaGraphNode node)
        {
            foreach (IECSchema schema in orderedSchemas)
            {
                foreach (SchemaGraphNode referencingNode in node.ReferencingSchemas)
                {
                    // The outer loop runs over the ordered list, so the match found first is the
                    // earliest position, whichever referencing node it belongs to.
                    if (ECSchemaHelper.AreEqual(schema, referencingNode.PrimarySchema))
                        return orderedSchemas.IndexOf(schema);
                }
            }

            return -1;
        }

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

        private static bool NotReferenced(SchemaGraphNode node)
        {
            return 0 == node.ReferencingSchemas.Count;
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
