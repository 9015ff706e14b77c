using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using Bentley.Logging;
using System.Linq;

namespace Bentley.ECObjects.Schema
  {
  /// <summary>
  /// Static factory class used for creating <see cref="SchemaGraph"/> objects from nodes or schemas
  /// </summary>
  public static class SchemaGraphFactory
    {
    /// <summary>
    /// Used to sort duplicate nodes by primary schema full name. Every node in a duplicate group
    /// shares the same full name, so the sort mainly decides which node comes first.
    /// </summary>
    private static Func<SchemaGraphNode, string> s_orderByFullName = (node) => node.PrimarySchema.FullName;

    /// <summary>
    /// Creates a <see cref="SchemaGraph"/> from a <see cref="SchemaGraphNode"/>  by traversing the node looking for connected nodes
    /// </summary>
    /// <param name="node">The node to create a graph around</param>
    /// <exception cref="ArgumentNullException">If the node is null</exception>
    public static SchemaGraph GetGraphFromNode(SchemaGraphNode node)
      {
      if (node == null)
        throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

      var graph = new SchemaGraph (new[] { node });

      // The walk follows both referencing and referenced links, so the graph holds every node
      // reachable from the start node in either direction, not only its dependencies.
      AddNodes (node, ref graph);

      return graph;
      }

    private static void AddNodes(SchemaGraphNode node, ref SchemaGraph nodeDictionary)
      {
      foreach (var referencingNode in node.ReferencingSchemas)
        {
        // The membership check before recursing stops the walk from looping on mutual references
        // and keeps each node from being added twice.
        if (!nodeDictionary.Contains (referencingNode))
          {
          nodeDictionary.Add (referencingNode);
          AddNodes (referencingNode, ref nodeDictionary);
          }
        }

      foreach (var referencedNode in node.ReferencedSchemas)
        {
        if (!nodeDictionary.Contains (referencedNode))
          {
          nodeDictionary.Add (referencedNode);
          AddNodes (referencedNode, ref nodeDictionary);
          }
        }
      }

    /// <summary>
    /// Copies a schemaGraph using the options specified
    /// </summary>
    public static SchemaGraph Copy(this SchemaGraph schemaGraph, SchemaGraphCopyOption options)
      {
      // Copies are made with dependencies first, so each schema's references are already
      // registered in the in-memory locater when the schema is copied. Standard schemas are left
      // out of this order by default.
      var copyOrder = OrderSchemasByInheritanceHierarchy(schemaGraph);
      
      var inMemoryLocater = new InMemorySchemaLocater();
      var context = new SchemaLocaterContext(inMemoryLocater);

      var copyOptions = ExtendedParameters.Create();
      // The context wraps the in-memory locater, so references made by each copy resolve to the
      // copies already made instead of the originals.
      NamedValueAccessor<SchemaContextAccessor, object>.SetIn(copyOptions, context);

      SchemaGraph retval = null;

      foreach (var original in copyOrder)
        {
        var copy = ECSchemaHelper.CopySchema(original, copyOptions);
        inMemoryLocater.AddSchema(copy);
        }

      // The new graph is rebuilt from the copies alone, with the source graph's supplemental
      // handling mode, so it shares no nodes with the source graph.
      retval = SchemaGraphFactory.Create(inMemoryLocater.RegisteredSchemas, schemaGraph.Options.SupplementalSchemaHandling);
      retval.Options = schemaGraph.Options.Copy();
      // Options are set after Create because Create builds its own options. ShouldSupplement reads
      // SupplementationOptions, so the value must be set before UpdateSupplementation runs.
      retval.Options.SupplementationOptions = options;

      if (retval.Options.SupplementationOptions != SchemaGraphCopyOption.DoNotSupplementSchemas)
        UpdateSupplementation(retval, context);

      return retval;
      }

    /// <summary>
    /// Applies the supplemental schemas of each node in the graph to its primary schema
    /// </summary>
    public static void UpdateSupplementation(this SchemaGraph schemaGraph)
      {
      var context = new SchemaLocaterContext(schemaGraph);

      UpdateSupplementation(schemaGraph, context);
      }

    private static void UpdateSupplementation(SchemaGraph schemaGraph, SchemaLocaterContext context)
      {
      var builder = new SupplementedSchemaBuilder();

      // Nodes are only supplemented when they have supplementals and the graph's copy option
      // allows it.
      foreach (var node in schemaGraph)
        {
        if (node.HasSupplementalSchema && ShouldSupplement (node, schemaGraph))
          {
          IECSchema primary = node.PrimarySchema;
          // With UseSuppliedOrder the node's supplementals are used exactly as they are. Any other
          // setting first swaps them for freshly located instances.
          if (schemaGraph.Options.SupplementalLocation != SupplementalSchemaLocationOption.UseExisting)
            RefreshSupplementalSchemas (node, schemaGraph.Options);

          builder.UpdateSchema (ref primary, node.SupplementalSchemas, context);
          }
        }
      }

    private static void RefreshSupplementalSchemas(SchemaGraphNode node, SchemaGraphOptions schemaGraphOptions)
      {
      // Make a copy so we can replace while we enumerate
      var enumerable = new List<IECSchema>(node.SupplementalSchemas);

      foreach (var supp in enumerable)
        {
        // With GetModifiedNew, only supplementals marked as modified during supplementation are
        // relocated. Every other setting relocates all of them.
        if (schemaGraphOptions.SupplementalLocation != SupplementalSchemaLocationOption.GetModifiedNew || 
          NamedValueAccessor<SupplementalSchemaModifiedDuringSupplementationAccessor, object>.IsContainedIn(supp))
          {
          // The lookup is an exact full-name match in the graph options' schema context. A miss
          // throws instead of keeping the stale supplemental.
          var locatedSupplemental = ECObjects.LocateSchema(supp.FullName, SchemaMatchType.Exact, null, schemaGraphOptions.SchemaContext);
          if (locatedSupplemental == null)
            throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound(supp.FullName));

          node.SupplementalSchemas.Remove(supp);
          // Re-adding puts the replacement at the end of the list, so the supplemental order can
          // change after a refresh.
          node.SupplementalSchemas.Add(locatedSupplemental);
          }
        }
      }

    private static bool ShouldSupplement(SchemaGraphNode node, SchemaGraph schemaGraph)
      {
      if (schemaGraph.Options.SupplementationOptions == SchemaGraphCopyOption.DoNotSupplementSchemas)
        return false;
      else if (schemaGraph.Options.SupplementationOptions == SchemaGraphCopyOption.SupplementSchemas)
        return true;
      else
        {
        SchemaGraphNode original;
        // Under the remaining option, a node is supplemented only if the primary found in this
        // graph under the same full name is already supplemented.
        return schemaGraph.TryGetValue(node.PrimarySchema.FullName, out original) && original.PrimarySchema.IsSupplemented;
        }
      }

    /// <summary>
    /// Orders schemas in the SchemaGraph by their base, referenced and referencing schemas.  For 
    /// example, the schema which is the base class of all other base classes will be first in the list, and
    /// the custom attributes schema, which is used pervasively throughout other schemas will typically be in 
    /// the list earlier
    /// </summary>
    public static IList<IECSchema> OrderSchemasByInheritanceHierarchy(SchemaGraph schemaGraph, bool includeStandardSchemas)
      {
      List<IECSchema> orderedSchemas = new List<IECSchema>();

      if (schemaGraph == null)
        return orderedSchemas;

      // Each node is placed using only the schemas already placed, so the result depends on the
      // order the graph gives its nodes.
      foreach (var node in schemaGraph.Nodes)
        {
        if (includeStandardSchemas || !node.IsStandardSchema)
          {
          // Schemas with no relevant references go to the front. Unreferenced leaf schemas go to
          // the end. Everything else is slotted between its references and its referencers.
          if (IsBaseNode(node, includeStandardSchemas))
            orderedSchemas.Insert(0, node.PrimarySchema);
          else if (NotReferenced(node))
            orderedSchemas.Add(node.PrimarySchema);
          else
            InsertNode(orderedSchemas, node);
          }
        }

      // Supplemental schemas always come after every primary, whatever the standard-schema filter
      // says, because they can be applied only once their primaries exist.
      foreach (var node in schemaGraph.Nodes)
        orderedSchemas.AddRange(node.SupplementalSchemas);

      return orderedSchemas;
      }

    /// <summary>
    /// Orders schemas in the SchemaGraph by their base, referenced and referencing schemas.  For 
    /// example, the schema which is the base class of all other base classes will be first in the list, and
    /// the custom attributes schema, which is used pervasively throughout other schemas will typically be in 
    /// the list earlier
    /// </summary>
    public static IList<IECSchema> OrderSchemasByInheritanceHierarchy(SchemaGraph schemaGraph)
      {
      return OrderSchemasByInheritanceHierarchy(schemaGraph, false);
      }

    private static void InsertNode(List<IECSchema> orderedSchemas, SchemaGraphNode node)
      {
      var indexOfLastReferencedSchema = GetIndexOfLastReferencedSchema(orderedSchemas, node);
      var firstIndexOfReferencingSchema = GetFirstIndexOfReferencingSchema(orderedSchemas, node);

      // If the last dependency sits after the first referencer, no position satisfies both
      // constraints. Example: a dependency at index 3 and a referencer at index 1.
      if (indexOfLastReferencedSchema > -1 &&
        firstIndexOfReferencingSchema > -1 &&
        indexOfLastReferencedSchema > firstIndexOfReferencingSchema)
        {
        //This cannot occur unless there are bugs in the schema graph generation
        throw ThrowingPolicy.Apply(new ProgrammerException("Could not copy schema graph because it has circular references."));
        }

      // Placing the node after its last dependency takes priority. It is placed before its first
      // referencer only if it has no dependency already in the list.
      if (indexOfLastReferencedSchema > -1)
        orderedSchemas.Insert(indexOfLastReferencedSchema + 1, node.PrimarySchema);
      else if (firstIndexOfReferencingSchema > -1 && firstIndexOfReferencingSchema < orderedSchemas.Count)
        orderedSchemas.Insert(firstIndexOfReferencingSchema, node.PrimarySchema);
      else
        orderedSchemas.Add(node.PrimarySchema);
      }

    private static int GetFirstIndexOfReferencingSchema(List<IECSchema> orderedSchemas, SchemaGraphNode node)
      {
      // The outer loop walks the ordered list, so the first match found is the lowest index among
      // all referencers.
      foreach (var schema in orderedSchemas)
        {
        foreach (var referencingNode in node.ReferencingSchemas)
          {
          if (ECSchemaHelper.AreEqual(schema, referencingNode.PrimarySchema))
            return orderedSchemas.IndexOf(schema);
          }
        }

      return -1;
      }

    private static int GetIndexOfLastReferencedSchema(List<IECSchema> orderedSchemas, SchemaGraphNode node)
      {
      int lastIndex = -1;
      foreach (var referencedNode in node.ReferencedSchemas)
        {
        for (var i = 0; i < orderedSchemas.Count; i++)
          {
          // Keeps the highest index found across all referenced schemas, with -1 meaning no
          // dependency has been placed yet.
          if (i > lastIndex && ECSchemaHelper.AreEqual(referencedNode.PrimarySchema, orderedSchemas[i]))
            lastIndex = i;
          }
        }

      return lastIndex;
      }

    private static bool NotReferenced(SchemaGraphNode node)
      {
      return node.ReferencingSchemas.Count == 0;
      }


    private static bool IsBaseNode(SchemaGraphNode node, bool includeStandardSchemas)
      {
      if (node.ReferencedSchemas.Count == 0)
        return true;

      // A node whose references are all standard schemas also counts as a base node, unless
      // standard schemas are included in the order.
      foreach (var referencing in node.ReferencedContainers.Nodes)
        { 
        if (includeStandardSchemas || !referencing.IsStandardSchema)
          return false;
        }

      return true;
      }

    /// <summary>
    /// Creates a <see cref="SchemaGraph"/> from an enumerable of IECSchema's
    /// </summary>
    /// <param name="schemas">An enumerable collection of <see cref="IECSchema"/> which need to be added to the graph</param>
    /// <exception cref="ArgumentNullException">If the collection is null</exception>
    public static SchemaGraph Create(IEnumerable<IECSchema> schemas)
      {
      return Create(schemas, SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes);
      }

    /// <summary>
    /// Creates a <see cref="SchemaGraph"/> from an enumerable of IECSchema's
    /// </summary>
    /// <param name="schemas">An array of <see cref="IECSchema"/> which need to be added to the graph</param>
    /// <exception cref="ArgumentNullException">If the collection is null</exception>
    public static SchemaGraph Create(params IECSchema[] schemas)
      {
      return Create(schemas, SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes);
      }

    /// <summary>
    /// Creates a <see cref="SchemaGraph"/> from an enumerable of IECSchema's
    /// </summary>
    /// <param name="schemas">An enumerable collection of <see cref="IECSchema"/> which need to be added to the graph</param>
    /// <param name="supplementalMode">Options for when supplemental schemas are provided and how they should be handled, for most purposes, this should be set to <see cref="SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes"/> which means that a given supplemental schemas will be expected to be matched to a supplemented schema in the collection and they will be national.  If a supplemental does not match to a primary, a node for the supplemental will be created.  </param>
    /// <exception cref="ArgumentNullException">If the collection is null</exception>
    public static SchemaGraph Create(IEnumerable<IECSchema> schemas, SchemaGraphFactorySupplementalMode supplementalMode)
      {
      SchemaGraphCreationOptions options = new SchemaGraphCreationOptions();
      options.SupplementationMode = supplementalMode;
      return Create(schemas, options);
      }

    /// <summary>
    /// Creates a <see cref="SchemaGraph"/> from an enumerable of IECSchema's.  This must be supplied with a <see cref="SchemaGraphCreationOptions"/> object to determine the behavior of supplemental schemas during the creation of the graph.  For most purposes, supplying <see cref="SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes"/> for the <see cref="SchemaGraphCreationOptions.SupplementationMode"/> property is a reasonable default.
    /// </summary>
    /// <param name="schemas">An enumerable collection of <see cref="IECSchema"/> which need to be added to the graph</param>
    /// <param name="options">Specifies the behavior of supplemental schemas during <see cref="SchemaGraph"/> creation</param>
    /// <exception cref="ArgumentNullException">If the collection is null</exception>
    public static SchemaGraph Create(IEnumerable<IECSchema> schemas, SchemaGraphCreationOptions options)
      {
      if (schemas == null)
        throw ThrowingPolicy.Apply(new System.ArgumentNullException("schemas"));

      if (options == null)
        options = new SchemaGraphCreationOptions();

      var graph = new SchemaGraph();
      graph.Options.SupplementalSchemaHandling = options.SupplementationMode;

      // First process all the primaries and record any supplementals
      var supplementalSchemas = new Dictionary<SupplementalSchemaMetaData, IECSchema>();
      // Supplementals are set aside first, so every primary already has a node before matching
      // starts, whatever order the input is in.
      ProcessPrimariesAndIdentifySupplementals(schemas, graph, supplementalSchemas);

      // now process the supplementals.
      ProcessSupplementalSchemas(options, graph, supplementalSchemas);

      // whatever is left over are supplemental schemas with no primary schema to match then to
      ProcessLonesomeSupplementals(graph, supplementalSchemas);

      // Runs last, so that nodes created for lone supplementals are also checked.
      VerifyNoDuplicateSchemas (graph, options);

      return graph;
      }

    private static void ProcessPrimariesAndIdentifySupplementals(IEnumerable<IECSchema> schemas, SchemaGraph graph, Dictionary<SupplementalSchemaMetaData, IECSchema> supplementalSchemas)
      {
      SupplementalSchemaMetaData supplementMetaData;
      foreach (var schema in schemas)
        {
        supplementMetaData = null;
        // Schemas carrying supplemental metadata never get a node here. Two supplementals with
        // equal metadata keys make Dictionary.Add throw.
        if (SupplementalSchemaMetaData.TryGetFromSchema(schema, out supplementMetaData))
          supplementalSchemas.Add(supplementMetaData, schema);
        else if (!graph.Contains(schema))
          {
          var nodeForSchema = new SchemaGraphNode(schema, graph);
          // The second Contains check repeats the first, in case constructing the node changed the
          // graph.
          if (!graph.Contains(schema))
            graph.Add(nodeForSchema);
          }
        }
      }

    private static void ProcessSupplementalSchemas(SchemaGraphCreationOptions options, SchemaGraph graph, Dictionary<SupplementalSchemaMetaData, IECSchema> supplementalSchemas)
      {
      // Iterates a snapshot because matching and linking may change the graph's contents.
      var schemaList = new List<SchemaGraphNode> (graph);
      foreach (SchemaGraphNode container in schemaList)
        {
        if (ShouldTryMatchingSupplementalsToPrimary(container, options.SupplementationMode))
          {
          List<SupplementalSchemaMetaData> markedForDeletion = new List<SupplementalSchemaMetaData>();
          foreach (KeyValuePair<SupplementalSchemaMetaData, IECSchema> supplementMapping in supplementalSchemas)
            {
            // Matching uses the primary's name only, so every supplemental for that name attaches
            // to the node whatever version it targets.
            if (string.Equals(container.PrimarySchema.Name, supplementMapping.Key.PrimarySchemaName))
              {
              container.AddSupplementalSchemas(graph, supplementMapping.Value);
              markedForDeletion.Add(supplementMapping.Key);
              }
            }

          // Keys are removed after the loop because a Dictionary cannot be changed while it is
          // being enumerated.
          foreach (var markedKey in markedForDeletion)
            supplementalSchemas.Remove(markedKey);

          if (container.PrimarySchema.IsSupplemented)
            container.ValidateAllSupplementalsSupplied(graph, options);
          }

        // Back-links from referenced nodes to this node are added for every node, whether or not
        // it was matched with supplementals.
        foreach (SchemaGraphNode graphSchema in graph)
          {
          if (container.ReferencedContainers.Contains(graphSchema.PrimarySchema))
            graphSchema.AddReferencingSchema(graph, container.PrimarySchema);
          }
        }
      }

    private static void ProcessLonesomeSupplementals(SchemaGraph graph, Dictionary<SupplementalSchemaMetaData, IECSchema> supplementalSchemas)
      {
      // finally any additional orphan unmatched supplemental schemas get new nodes associated with themselves
      foreach (var unhandled in supplementalSchemas.Values)
        {
        if (!graph.Contains(unhandled))
          {
          SchemaGraphNode nodeForSchema = new SchemaGraphNode(unhandled, graph);
          if (!graph.Contains(unhandled))
            graph.Add(nodeForSchema);
          }
        }
      }

    private static void VerifyNoDuplicateSchemas(SchemaGraph graph, SchemaGraphCreationOptions options)
      {
      var duplicateNodes = new Dictionary<string, List<SchemaGraphNode>>();
      // Works on an array copy so that later merges removing nodes do not disturb indexing.
      var graphNodes = graph.ToArray<SchemaGraphNode>();

      for (var x = 0; x < graphNodes.Length; x++)
        {
        var node = graphNodes[x];
        DetectDuplicatePrimarySchemas (node, graphNodes, x, duplicateNodes, options);
        DetectDuplicateSupplementals (node);
        }
      

      MergeDuplicateNodes(graph, duplicateNodes);
      }

    private static void DetectDuplicatePrimarySchemas(SchemaGraphNode node, SchemaGraphNode[] graphNodes, int outter, Dictionary<string, List<SchemaGraphNode>> duplicateStandardNodes, SchemaGraphCreationOptions options)
      {
      // Each pair of nodes is compared once, by starting the inner index after the outer one.
      for (var y = outter + 1; y < graphNodes.Length; y++)
        {
        var candidate = graphNodes[y];
        // The same instance is not a duplicate. Only distinct instances with the same full name
        // count.
        if (!ReferenceEquals (node.PrimarySchema, candidate.PrimarySchema) &&
            node.PrimarySchema.FullName == candidate.PrimarySchema.FullName)
          {
          // Standard schemas are merged even when merging is turned off. A non-standard duplicate
          // throws unless MergeDuplicatePrimarySchemaNodes is set.
          if (options.MergeDuplicatePrimarySchemaNodes || StandardSchemas.IsStandardSchema(candidate.PrimarySchema.Name))
            {
            List<SchemaGraphNode> existingEntry = ObtainDuplicateEntry (duplicateStandardNodes, node);

            if (!existingEntry.Contains (candidate))
              existingEntry.Add (candidate);

            ECObjects.Logger.warning("The standard schema {0} exists more than once in the SchemaGraph.  This indicates that the graph points to standard schemas from ECObjects dll and from an ECRepository or the filesystem.  ", candidate.PrimarySchema.FullName);
            }
          else
            throw ThrowingPolicy.Apply(new ProgrammerException ("More than one copy of the schema {0} was found in the SchemaGraph.  This indicates that this graph spans more than one in-memory graph of identical schemas.", node.PrimarySchema.FullName));
          }
        }
      }

    private static List<SchemaGraphNode> ObtainDuplicateEntry(Dictionary<string, List<SchemaGraphNode>> duplicateStandardNodes, SchemaGraphNode node)
      {
      List<SchemaGraphNode> existingEntry = null;
      // The first node seen for a full name opens the group and is listed first.
      if (!duplicateStandardNodes.TryGetValue(node.PrimarySchema.FullName, out existingEntry))
        {
        existingEntry = new List<SchemaGraphNode>();
        existingEntry.Add(node);
        duplicateStandardNodes.Add(node.PrimarySchema.FullName, existingEntry);
        }

      return existingEntry;
      }

    private static void DetectDuplicateSupplementals(SchemaGraphNode node)
      {
      // ok to serially proces the supplementals as there can only ever be one primary for a given node
      for (var y = 0; y < node.SupplementalSchemas.Count; y++)
        {
        var supplemental = node.SupplementalSchemas [y];
        for (var z = y + 1; z < node.SupplementalSchemas.Count; z++)
          {
          if (supplemental.FullName == node.SupplementalSchemas [z].FullName)
            throw ThrowingPolicy.Apply(new ProgrammerException("More than one copy of the supplemental schema {0} found on the SchemaGraphNode for {1}.  This indicates that the graph spans more than one in-memory graph of identical schemas", supplemental.FullName, node.PrimarySchema.FullName));
          }
        }
      }

    private static void MergeDuplicateNodes(SchemaGraph graph, Dictionary<string, List<SchemaGraphNode>> duplicateNodes)
      {
      foreach (var dupes in duplicateNodes.Values)
        {
        var ordered = dupes.OrderByDescending (s_orderByFullName).ToList ();
        // The node kept is the first after ordering. References to the other duplicates are
        // redirected to it, and the duplicates are removed from the graph.
        var eliminateThis = ordered [0];

        for (var i = 1; i < ordered.Count; i++)
          {
          var duplicate = ordered [i];

          foreach (var duplicateReferencing in duplicate.ReferencingContainers)
            {
            duplicateReferencing.ReferencedContainers.Remove (duplicate);
            // Repoints each referencer of the removed duplicate at the kept node, and records the
            // referencer on the kept node without duplicating it.
            duplicateReferencing.ReferencedContainers.Add (eliminateThis);

            if (!eliminateThis.ReferencingContainers.Contains (duplicateReferencing))
              eliminateThis.ReferencingContainers.Add (duplicateReferencing);
            }

          graph.Remove (duplicate);
          }

        // Merging duplicate standard schemas is expected and only logged as info. Merging any
        // other schema is logged as an error.
        if (eliminateThis.IsStandardSchema)
          ECObjects.Logger.info ("Merged {0} duplicate nodes for the standard schema '{1}'", dupes.Count, eliminateThis.PrimarySchema.FullName);
        else
		  ECObjects.Logger.error("Merged {0} duplicate nodes for the schema '{1}'", dupes.Count, eliminateThis.PrimarySchema.FullName);
        }
      }

    private static bool ShouldTryMatchingSupplementalsToPrimary(SchemaGraphNode container, SchemaGraphFactorySupplementalMode supplementalMode)
      {
      if (supplementalMode == SchemaGraphFactorySupplementalMode.NeverAddToPrimaryNodes)
        return false;

      if (supplementalMode == SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes)
        return true;

      // OnlyAddToSupplementedPrimaryNodes matches supplementals only to primaries already marked
      // as supplemented. Any unrecognised mode matches nothing.
      return (supplementalMode == SchemaGraphFactorySupplementalMode.OnlyAddToSupplementedPrimaryNodes && container.PrimarySchema.IsSupplemented);
      }
    }
  }
