using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Static class used to Create graphs of Schemas from the provided node all the way up the chain.
    /// </summary>
    public static partial class SchemaGraphFactory
    {

        /// <summary>
        /// Gets a dictionary of the graph of Schemas associated with the provided node.
        /// </summary>
        /// <param name="node">The subtree of the schema graph we are looking for</param>
        /// <returns>A dictionary of the graph of Schemas associated with the provided node.</returns>
        /// <exception cref="ArgumentNullException">Thrown when node is null</exception>
        public static SchemaGraphNodeDictionary GetGraphFromNode(SchemaGraphNode node)
        {
        if (node == null)
            throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

        // The starting node is added first so the walk below never adds it again when a cycle
        // leads back to it.
        SchemaGraphNodeDictionary nodeDictionary = new SchemaGraphNodeDictionary(new SchemaGraphNode[] { node });
        AddNodes(node, ref nodeDictionary);

        return nodeDictionary;
        }

        /// <summary>
        /// Copies a <see cref="SchemaGraphNodeDictionary"/>. Primary and supplemental schemas are copied.
        /// </summary>
        /// <param name="schemaGraph">The <see cref="SchemaGraphNodeDictionary"/> to be copied.</param>
        /// <param name="options">Determines whether the <see cref="SchemaGraphNodeDictionary"/> is updated with new supplementation.</param>
        /// <returns>A new <see cref="SchemaGraphNodeDictionary"/> containing copied schemas.</returns>
        /// <remarks>Option <see cref="SchemaGraphCopyOption.SupplementSchemas"/> will recalculate supplementation for supplemental schemas.
        /// Option <see cref="SchemaGraphCopyOption.SupplementSchemasInSupplementedPrimarySchemas"/> will  recalculate supplementation for supplemental schemas but will skip copying a supplemental schema if the associated primary schema is
        /// present in the graph, but is not supplemented.</remarks>
        public static SchemaGraphNodeDictionary Copy(SchemaGraphNodeDictionary schemaGraph, SchemaGraphCopyOption options)
        {
            // Schemas are copied in reference order so each copy can resolve the copies it
            // references through the locater registered below.
            IList<IECSchema> inheritanceOrderedSchemas = SchemaGraphFactory.OrderSchemasByInheritanceHierarchy(schemaGraph);

            InMemorySchemaLocater locater = new InMemorySchemaLocater();
            IExtendedParameters parameters = ExtendedParameters.Create();
            NamedValueAccessor<SchemaContextAccessor, object>.SetIn(parameters, locater);
            SchemaGraphNodeDictionary copiedGraph = null;


            try
            {
            // This allows the new schemas to find each other when copied, in case they have references between one another.
            ECObjects.AddSchemaLocater(locater);

            foreach (IECSchema schema in inheritanceOrderedSchemas)
                {
                IECSchema copiedSchema = ECSchemaHelper.CopySchema(schema, parameters);
                // Each copy is registered as soon as it exists, so later copies that reference it
                // find the copy rather than the source schema.
                locater.AddSchema(copiedSchema);
                }

            // The graph is rebuilt from the copies rather than the source nodes, so the new nodes
            // point only at copied schemas.
            copiedGraph = Create(locater.RegisteredSchemas);

            // Supplementation runs after the graph is built, because deciding whether to
            // supplement needs the copied graph's nodes.
            if (options != SchemaGraphCopyOption.DoNotSupplementSchemas)
                UpdateSupplementation(copiedGraph, options, locater);
            }
            finally
            {
            // Locater used in context only, so remove it now.
            ECObjects.RemoveSchemaLocater(locater);
            }


            
            
            return copiedGraph;
        }

        /// <summary>
        /// Adds new Supplemental combinations for the supplemental schemas on the graph.
        /// </summary>
        /// <param name="schemaGraph">The <see cref="SchemaGraphNodeDictionary"/> to update.</param>
        /// <remarks>No new Supplemental schemas are added to <see cref="SchemaGraphNodeDictionary"/>.</remarks>
        public static void UpdateSupplementation(SchemaGraphNodeDictionary schemaGraph)
        {
        IList<IECSchema> inheritanceOrderedSchemas = SchemaGraphFactory.OrderSchemasByInheritanceHierarchy(schemaGraph);
        InMemorySchemaLocater locater = new InMemorySchemaLocater();

        foreach (IECSchema schema in inheritanceOrderedSchemas)
            locater.AddSchema(schema);

        // The locater is filled before registration so that, while it is registered, every schema
        // in the graph can be found by UpdateSupplementation.
        try
            {
            ECObjects.AddSchemaLocater(locater);
            // This public overload always supplements every node that has supplemental schemas.
            UpdateSupplementation(schemaGraph, SchemaGraphCopyOption.SupplementSchemas, locater);
            }
        finally
            {
            ECObjects.RemoveSchemaLocater(locater);
            }
        }

        private static void UpdateSupplementation(SchemaGraphNodeDictionary schemaGraph, SchemaGraphCopyOption options, InMemorySchemaLocater locater)
        {
            SupplementedSchemaBuilder supplementedSchemaBuilder = new SupplementedSchemaBuilder();
            foreach (SchemaGraphNode node in schemaGraph)
            {
                // The builder runs only for nodes that carry supplemental schemas, and only when
                // the option allows it for that node.
                if (node.HasSupplementalSchema && ShouldSupplement(node, schemaGraph, options))
                {
                    IECSchema primary = node.PrimarySchema;
                    // The primary is passed by reference, but the replacement the builder returns
                    // is dropped and the node keeps its original PrimarySchema.
                    supplementedSchemaBuilder.UpdateSchema(ref primary, node.SupplementalSchemas, locater);
                }
            }
        }

        /// <summary>
        /// Decided whether or not a schema needs supplementation according to the provided <see cref="SchemaGraphCopyOption"/>.
        /// </summary>
        /// <param name="node">A given node from the graph.</param>
        /// <param name="schemaGraph">The entire graph.</param>
        /// <param name="options">The user given copy options.</param>
        /// <returns>True iff. the schema represented by the provided node must be supplemented under the given circumstances.</returns>
        private static bool ShouldSupplement(SchemaGraphNode node, SchemaGraphNodeDictionary schemaGraph, SchemaGraphCopyOption options)
        {
        if (options == SchemaGraphCopyOption.DoNotSupplementSchemas)
            return false;

        if (options == SchemaGraphCopyOption.SupplementSchemas)
            return true;

        // At this point we only support SupplementSchemasInSupplementedPrimarySchemas.
        // This means only supplement in cases where the primary schema is supplemented.

        SchemaGraphNode primaryNodeEntry;

        // A node missing from the dictionary under its own primary's full name counts as not
        // supplemented.
        if (schemaGraph.TryGetValue(node.PrimarySchema.FullName, out primaryNodeEntry))
            return (primaryNodeEntry.PrimarySchema.IsSupplemented);

        return false;
        }

        /// <summary>
        /// Orders a collection of <see cref="IECSchema"/> in such a way that if a schema is first in the list it is because it is not referenced by any other schema.
        /// Or the schema in question is referenced by a schema, represented by the nodes of the graph, wich have already been processed.
        /// Supplemental schemas will *always* appear after their respective primary schema, as they are always referenced by that schema.
        /// </summary>
        /// <param name="schemaGraph">The dictionary of <see cref="SchemaGraphNode"/> containing a the collection of schemas to be ordered.</param>
        /// <returns>An ordered collection of <see cref="IECSchema"/>. </returns>
        public static IList<IECSchema> OrderSchemasByInheritanceHierarchy(SchemaGraphNodeDictionary schemaGraph, bool includeStandardSchemas)
        {
        List<IECSchema> orderedSchemas = new List<IECSchema>();

        if (null == schemaGraph)
            return orderedSchemas;

        // First we must separate the schemas into two categories: ones that are referenced by other
        // schemas in the graph and ones that are not referenced by any others in the graph (or base schemas).
        // This way we can start ordering it properly by listing the base schemas first and then
        // start going up the graph and placing the other schemas in their proper place in order.
        foreach (SchemaGraphNode schemaGraphNode in schemaGraph.Nodes)
            {
            // With includeStandardSchemas false, standard schemas are left out of the primary
            // ordering, but their supplementals are still appended below.
            if (!includeStandardSchemas && schemaGraphNode.IsStandardSchema)
                continue;

            // Base nodes go to the front one by one, so later base nodes end up ahead of earlier
            // ones. That is harmless because base nodes reference nothing that is counted.
            if (IsBaseNode(schemaGraphNode, includeStandardSchemas))
                orderedSchemas.Insert(0, schemaGraphNode.PrimarySchema);  // Base nodes indeed go at the beginning of the list.
            else if (NotReferenced(schemaGraphNode))
                orderedSchemas.Add(schemaGraphNode.PrimarySchema);        // Schemas that are not referenced by any other schema can simply go at the end of the list.
            else
                InsertNode(orderedSchemas, schemaGraphNode);              // For each node in our list of referenced nodes, we must check where it is supposed to go.
            }

        // Insert associated supplemental schemas after the primary schemas
        foreach (SchemaGraphNode node in schemaGraph.Nodes)
            orderedSchemas.AddRange(node.SupplementalSchemas);

        return orderedSchemas;
        }

        /// <summary>
        /// Obsolete method signature.  Uses the default value of false for includeStandardSchemas; this method orders only the nodes required for user work.
        /// </summary>
        /// <param name="schemaGraph">The graph of schemas</param>
        /// <returns>A topological ordering of the graph</returns>
        [Obsolete("Use the overload which takes 'includeStandardSchemas' parameter.")]
        public static IList<IECSchema> OrderSchemasByInheritanceHierarchy(SchemaGraphNodeDictionary schemaGraph)
            {
            return OrderSchemasByInheritanceHierarchy(schemaGraph, false);
            }

        /// <summary>
        /// Inserts the footprint of the <see cref="IECSchema"/>s associated with the <see cref="SchemaGraphNode"/> into the list in its proper place, or in bootom of ourder list if it is not posibble to determine its proper place.
        /// </summary>
        /// <param name="orderedSchemas">A list of <see cref="IECSchema"/> that is supposed to be in order.</param>
        /// <param name="node">A <see cref="SchemaGraphNode"/> that will then be added to the ordered list.</param>
        private static void InsertNode(List<IECSchema> orderedSchemas, SchemaGraphNode node)
        {
            Int32 indexOfLastReferencedSchema = GetIndexOfLastReferencedSchema(orderedSchemas, node);
            Int32 indexOfFirstReferencingSchema = GetFirstIndexOfReferencingSchema(orderedSchemas, node);

            // A referenced schema placed after a schema that references this node leaves no slot
            // that satisfies both, so the graph is treated as circular. For example, last
            // referenced at 5 and first referencing at 2 throws.
            if (indexOfLastReferencedSchema > -1 && indexOfFirstReferencingSchema > -1 && indexOfLastReferencedSchema > indexOfFirstReferencingSchema)
                throw ThrowingPolicy.Apply(new ProgrammerException("Could not copy schema graph because it has circular references."));

            // Natural place
            if (indexOfLastReferencedSchema > -1)
            {
                // Inserting right after the last referenced schema puts this node after everything
                // it references. The referencing index is not consulted here, because the check
                // above already proved it is not smaller.
                orderedSchemas.Insert(indexOfLastReferencedSchema + 1, node.PrimarySchema);
                return;
            }

            // With no referenced schema in the list yet, inserting at the first referencing schema
            // shifts that schema and everything after it one slot right, so this node still
            // precedes all of them.
            if (indexOfFirstReferencingSchema > -1 && indexOfFirstReferencingSchema < orderedSchemas.Count)
            {
                orderedSchemas.Insert(indexOfFirstReferencingSchema, node.PrimarySchema);
                return;
            }

            //All else fails.
            orderedSchemas.Add(node.PrimarySchema);
        }

        /// <summary>
        /// Gets the first index of a schema that is referencing the provided schema graph node.
        /// </summary>
        /// <param name="orderedSchemas">The ordered list of schemas</param>
        /// <param name="node">the node for which we which to know the first index of a schema that is referencing that schema</param>
        /// <returns>An integer value representing the index of the first schema that is referencing the <see cref="IECSchema"/> associated with the given node, or -1 if none are found.</returns>
        private static Int32 GetFirstIndexOfReferencingSchema(List<IECSchema> orderedSchemas, SchemaGraphNode node)
        {
            // The outer loop runs over list positions, so the first match is the earliest
            // referencing schema in the list, not the first entry in ReferencingSchemas.
            foreach (IECSchema schema in orderedSchemas)
            {
                foreach (SchemaGraphNode referencingNode in node.ReferencingSchemas)
                {
                    if (ECSchemaHelper.AreEqual(schema, referencingNode.PrimarySchema))
                        {
                        // IndexOf returns the first equal entry. That matches this loop's position
                        // unless the same schema object appears more than once.
                        Int32 schemaIndex = orderedSchemas.IndexOf(schema);
                        return schemaIndex;
                        }
                }
            }
        return -1; // Not found
        }

        /// <summary>
        /// Check whether the schema in the given schema graph node is referenced or not.
        /// </summary>
        /// <param name="node">The <see cref="SchemaGraphNode"/> we wish to determine whether or not is being referenced.</param>
        /// <returns>True iff. the schema associated with the source node is not being referenced.</returns>
        private static bool NotReferenced(SchemaGraphNode node)
        {
        // Only referencing nodes already linked in the graph count. A node referenced by nothing
        // in the graph can go to the end.
        return (node.ReferencingSchemas.Count == 0);
        }

        /// <summary>
        /// Creates a SchamaGraphNodeDictionary from a list of <see cref="IECSchema"/>. Uses the default supplementalMode of <see cref="SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes"/>.
        /// </summary>
        /// <param name="schemas">The collection of <see cref="IECSchema"/> from which we will create a schema graph.</param>
        /// <returns>A new <see cref="SchemaGraphNodeDictionary"/> for the provided collection of schemas.</returns>
        public static SchemaGraphNodeDictionary Create(params IECSchema[] schemas)
            {
            return Create(schemas, SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes);
            }

        /// <summary>
        /// Creates a SchamaGraphNodeDictionary from a list of <see cref="IECSchema"/>.
        /// </summary>
        /// <param name="schemas">The collection of <see cref="IECSchema"/> from which we will create a schema graph.</param>
        /// <param name="supplementalMode">The mode to use when determining whether to add supplemental schemas to nodes</param>
        /// <returns>A new <see cref="SchemaGraphNodeDictionary"/> for the provided collection of schemas.</returns>
        /// <exception cref="ArgumentNullException">Thrown when schemas is null.</exception>
        public static SchemaGraphNodeDictionary Create(IEnumerable<IECSchema> schemas, SchemaGraphFactorySupplementalMode supplementalMode)
        {
            if (schemas == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemas"));

            SchemaGraphNodeDictionary schemaGraph = new SchemaGraphNodeDictionary();

            Dictionary<SupplementalSchemaMetaData, IECSchema> supplementalSchemas = new Dictionary<SupplementalSchemaMetaData, IECSchema>();

            // Load all the nodes into the graph, and test for the supplementation of schemas.
            // Initial graph should just include all primary schemas, and all supplemental references should include the supplemental references.
            // If a primary schema somehow missing one of its supplemental references, that will be discovered in later processing.
            foreach (IECSchema schema in schemas)
                {
                SupplementalSchemaMetaData supplementalInfo = null;
                // A schema with supplemental metadata is held back and never gets a primary node
                // here. Adding a second schema with the same metadata key throws, since
                // Dictionary.Add rejects duplicate keys.
                if (SupplementalSchemaMetaData.TryGetFromSchema(schema, out supplementalInfo))
                    supplementalSchemas.Add(supplementalInfo, schema);
                else if(!schemaGraph.Contains(schema))
                    {
                    // The constructor receives the graph by reference and may add nodes itself, so
                    // containment is checked again before adding.
                    SchemaGraphNode newNode = new SchemaGraphNode(schema, ref schemaGraph);
                    if (!schemaGraph.Contains(schema))
                        schemaGraph.Add(newNode);
                    }
                }

            // A snapshot is iterated because matching supplementals can add referenced nodes to
            // schemaGraph, and enumerating a modified collection would fail.
            IEnumerable<SchemaGraphNode> schemaNodes = new List<SchemaGraphNode>(schemaGraph);

            // Iterates over the primary schemas, attaching any supplemental schemas to the associated nodes.
            // Note:  This foreach loop works off of a copy of the list in SchemaGraph because we are going to add nodes in this section.
            foreach (SchemaGraphNode node in schemaNodes)
                {
                if (ShouldTryMatchingSupplementalsToPrimary(node, supplementalMode))
                    {
                    // Initialize to empty, since we can't modify the collection we iterate over.
                    List<SupplementalSchemaMetaData> supplementalSchemasToRemove = new List<SupplementalSchemaMetaData>();

                    // Add all matching supplemental schemas to this node.
                    foreach (KeyValuePair<SupplementalSchemaMetaData, IECSchema> kvPair in supplementalSchemas)
                        {
                        // Supplementals are matched by primary schema name only, so a supplemental
                        // can attach to any primary with that name.
                        if (string.Equals(node.PrimarySchema.Name, kvPair.Key.PrimarySchemaName))
                            {
                            node.SupplementalSchemas.Add(kvPair.Value);
                            // The supplemental's own references become references of this node, so
                            // ordering keeps them ahead of the node.
                            node.AddReferencedSchemas(ref schemaGraph, kvPair.Value.GetReferencedSchemas());

                            supplementalSchemasToRemove.Add(kvPair.Key);
                            }
                        }

                    // Make sure we don't try to deal with these same supplemental schemas later on, as we iterate over the remainder of the nodes.
                    foreach (SupplementalSchemaMetaData metaData in supplementalSchemasToRemove)
                        supplementalSchemas.Remove(metaData);

                    // Make sure we did not miss any supplemental schemas, if the primary schema is indeed supplemented.
                    if (node.PrimarySchema.IsSupplemented)
                        node.ValidateAllSupplementalsSupplied();
                    }

                // Identify any schemas referenced by the current schema, and register the current schema as referencing them.
                foreach (SchemaGraphNode node2 in schemaGraph)
                    {
                    // Every node registers itself as a referencing schema on each node it
                    // references. The reverse links are built here rather than in the node
                    // constructor.
                    if (node.ReferencedContainers.Contains(node2.PrimarySchema))
                        node2.AddReferencingSchema(ref schemaGraph, new IECSchema[] { node.PrimarySchema });
                    }
                }

            // Add the nodes for the remaining orphaned supplemental schemas.
            foreach (IECSchema unattachedSupplementalSchema in supplementalSchemas.Values)
                {
                if (!schemaGraph.Contains(unattachedSupplementalSchema))
                    {
                    SchemaGraphNode newNode = new SchemaGraphNode(unattachedSupplementalSchema, ref schemaGraph);
                    if(!schemaGraph.Contains(unattachedSupplementalSchema))
                        schemaGraph.Add(newNode);
                    }
                }

            return schemaGraph;
            }

        private static bool ShouldTryMatchingSupplementalsToPrimary(SchemaGraphNode container, SchemaGraphFactorySupplementalMode supplementalMode)
        {
            if (supplementalMode == SchemaGraphFactorySupplementalMode.NeverAddToPrimaryNodes)
                return false;

            if (supplementalMode == SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes || supplementalMode == SchemaGraphFactorySupplementalMode.PreferChanged)
                return true;

            // Values not handled here fall through to false, so supplementals are attached only
            // for the modes named above.
            if (supplementalMode == SchemaGraphFactorySupplementalMode.OnlyAddToSupplementedPrimaryNodes)
                return container.PrimarySchema.IsSupplemented;

            // Unknown to this version of the code.
            return false;
        }
        }
    }
