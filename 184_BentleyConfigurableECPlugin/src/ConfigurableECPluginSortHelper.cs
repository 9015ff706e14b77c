using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.EC;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem.Repository;
using Bentley.Collections;
using Bentley.Exceptions;
using System.Collections;
using Bentley.ECObjects;
using Bentley.EC.AbstractUI;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// Provides helper method for sorting instances according to the given strategies.
    /// </summary>
    public static class ConfigurableECPluginSortHelper
    {
        /// <summary>
        /// Groups the related instances of parentInstance by role label, relationship class name
        /// and direction, one NavNodeGroupingData per group. Groups are kept in natural string
        /// order of that key, so callers see them in a stable order. Relationships that would
        /// recurse, backtrack or repeat an instance already on the path get no group.
        /// </summary>
        private static IDictionary<string, NavNodeGroupingData> BuildRelatedNodeHierarchy (RepositoryConnection connection, NavNode parentNavNode, IECInstance parentInstance, bool showRelationshipClasses, bool naturalHierarchy, bool cacheRelationshipHierarchy, IExtendedParameters extendedParameters)
        {
            // SortedList with the natural comparer orders keys such as "Part2..." before
            // "Part10...", which a plain ordinal sort would not.
            IDictionary<string, NavNodeGroupingData> groupElements = new SortedList<string, NavNodeGroupingData>(new ConfigurableNaturalStringComparer());

            IECRelationshipInstanceCollection relInstances = parentInstance.GetRelationshipInstances();
            if (null == relInstances)  //I don't believe this is possible, but just to be safe
                return groupElements;

            //the following two lines had to be changed after the fix for naturalization has been deployed for bug 290440:
            //because of the call to ECInstanceUtilities.Naturalize method, provider will not return instances with the
            //label properties populated. SO if we need to use label in a context where we get only ECInstances, we need to
            //relod those instances for getting the label
            Dictionary<IECKey, IECInstance> reloadedInstances = ReloadInstancesForLabel(connection, relInstances, extendedParameters, naturalHierarchy, parentInstance);
            // Records related instances already placed under any group, so an instance reached
            // through two relationships appears only under the first one met. Only the keys
            // matter; the values are always null.
            Dictionary<IECKey, string> rootLevelProcessedInstances = new Dictionary<IECKey, string>();

            // loop through all relationships to find matching classes and related instances
            foreach (IECRelationshipInstance relationshipInstance in relInstances)
            {
                bool isNodeRecursive = false;
                IECRelationshipClass relationshipClass = (IECRelationshipClass)relationshipInstance.ClassDefinition;

                RelatedInstanceDirection relDirection = GetDirection(parentInstance, relationshipInstance, naturalHierarchy);

                IECInstance relatedInstance = ConfigurableECPluginHelper.GetRelatedInstance(relDirection, relationshipInstance);

                // In natural hierarchy mode only holding and embedding relationships form
                // children; referencing ones are skipped. Outside that mode every relationship is
                // walked.
                if (!naturalHierarchy || relationshipClass.Strength == StrengthType.Holding || relationshipClass.Strength == StrengthType.Embedding)
                {
                    // check for the ' HideType' / ' HideSchema' attribute.
                    if (ConfigurableNavigationProvider.ShowHiddenTypesOption.Hide != ConfigurableNavigationProvider.GetShowHiddenTypesOption(extendedParameters)
                        || !ConfigurableECPluginHelper.IsHidden(relationshipClass)
                        && !ConfigurableECPluginHelper.IsHidden(relationshipClass.Schema)
                        && !ConfigurableECPluginHelper.HideRelated(relatedInstance.ClassDefinition)
                        && !ConfigurableECPluginHelper.HideRelated(relatedInstance.ClassDefinition.Schema))
                    {
                        if (!ExistsInHierarchy(parentNavNode, relatedInstance, extendedParameters))
                        {
                            // The direction is part of the key, so the same relationship class
                            // walked forward and backward yields two separate groups.
                            string key = ECRelationshipClass.GetRoleLabel(relationshipClass, relDirection) + relationshipClass.Name + relDirection;

                            if (!groupElements.ContainsKey(key))
                            {
                                NodeRelationshipInfo parentNodeRelationshipInfo = NavigationHelper.GetNodeRelationshipInfo(parentNavNode);
                                // if the relIsRecursive (the parent node's rel class is recursive, its direction probably is different then the one being passed, so using parents information here).
                                if (NavigationHelper.NodeRelationshipIsRecursive(parentNodeRelationshipInfo, new NodeRelationshipInfo(relationshipClass, relDirection)))
                                {
                                    // Skipping here leaves no group for this key, so later
                                    // instances of the same relationship reach this check again
                                    // and are skipped too.
                                    continue;
                                }

                                NavNode relClassChildNode = NavigationNodeCreationHelper.CreateRelationClassNavigationNode(relationshipClass, relDirection, parentNavNode.Key.SchemaName, parentInstance.ClassDefinition.Name, parentNavNode.Key.InstanceId, true);

                                //Check for recursion and set the node's recursion info accordingly, we will need the isNodeRecursive flag
                                CheckForNodeRecursionAndSetInformation(parentNavNode, relClassChildNode, out isNodeRecursive);

                                // && binds tighter than ||, so a backtrack always skips the group,
                                // while recursion skips it only when the instance ids differ and
                                // relationship classes are shown.
                                if (isNodeRecursive && parentNavNode.Key.InstanceId != relClassChildNode.Key.InstanceId && showRelationshipClasses != false
                                    || PreventBacktrack(parentNodeRelationshipInfo, relationshipClass, relDirection, extendedParameters))
                                {
                                    continue;
                                }

                                // Ordering is decided once per group, from the first relationship
                                // instance that creates it.
                                groupElements.Add(key, new NavNodeGroupingData(IsRelationshipOrdered(connection, relationshipClass, relDirection), relClassChildNode));

                                // set the parentage
                                NavigationHelper.SetParentNode(relClassChildNode, parentNavNode);
                            }

                            IECKey relatedKey = new ECKey(relatedInstance);
                            if (!rootLevelProcessedInstances.ContainsKey(relatedKey))
                            {
                                // Marked before the duplicate check below, so an instance that
                                // later relationships reach again is never reconsidered.
                                rootLevelProcessedInstances.Add(relatedKey, null);

                                //if the reloadedInstance contains the current instance, it means that its label might have
                                //label that needs to be naturalized, so replace it with value from reloaded Instances
                                if (reloadedInstances.ContainsKey(relatedKey))
                                    relatedInstance = reloadedInstances[relatedKey];

                                // Guards against the same instance id appearing twice in one
                                // group.
                                if (!DoesInstanceExistsInNodesList(relatedInstance, groupElements[key].Children))
                                {
                                    // create navnode and set the parentage
                                    NavNode realChildNode = NavigationNodeCreationHelper.CreateInstanceNavigationNode(relatedInstance, true);

                                    groupElements[key].Children.Add(realChildNode);

                                    NavigationHelper.SetParentNode(realChildNode, parentNavNode);
                                    NavigationHelper.SetNodeRelationshipInfo(realChildNode, new NodeRelationshipInfo(relationshipClass, relDirection));

                                    // Eagerly builds and stores the grandchildren in the node's
                                    // cache, so a later GetRelatedNodes on this node returns them
                                    // without rebuilding. This recursion runs once per new child
                                    // and can be costly on deep trees.
                                    if (cacheRelationshipHierarchy)
                                    {
                                        realChildNode.HasChildren = true;
                                        // The recursive call receives the child's related instance
                                        // from the relationship as the parent instance.
                                        NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.SetIn (realChildNode.ExtendedDataValueSetter, GetRelatedNodes(connection, realChildNode, ConfigurableECPluginHelper.GetRelatedInstance(relDirection, relationshipInstance), showRelationshipClasses, naturalHierarchy, cacheRelationshipHierarchy, extendedParameters));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            return groupElements;
        }

        /// <summary>
        /// Full path checking only runs when the caller opts in through the
        /// "AllowFullRecursionPreventionAssessor" parameter; otherwise no instance counts as
        /// already on the path.
        /// </summary>
        private static bool ExistsInHierarchy(NavNode parent, IECInstance relatedInstance, IExtendedParameters extendedParameters)
        {
            if (null == relatedInstance || null == extendedParameters)
                return false;

            if (extendedParameters.ContainsKey("AllowFullRecursionPreventionAssessor"))
            {
                NavNode child = NavigationNodeCreationHelper.CreateInstanceNavigationNode(relatedInstance, true);

                if (null != parent)
                    NavigationHelper.SetParentNode(child, parent);

                return NavigationHelper.CheckForNodeInThePath(child);
            }
            return false;
        }

        /// <summary>
        /// Returns true when the child would walk the parent's relationship class back in the
        /// opposite direction, for example from A to B and then from B back to A. This applies only
        /// when the caller passes a non-empty schema name dictionary under
        /// "EnableBacktrackPreventionAssessor" and the parent's relationship class, or one of its
        /// base classes, belongs to one of those schemas.
        /// </summary>
        private static bool PreventBacktrack(NodeRelationshipInfo parentNodeRelationshipInfo, IECRelationshipClass childRelClass, RelatedInstanceDirection childRelDirection, IExtendedParameters extendedParameters)
        {
            if (null == extendedParameters || null == parentNodeRelationshipInfo || null == childRelClass)
                return false;
            // Use of strings to identify which schema we are using because the provider dll does not have reference to Generic Specialization UI dll.
            Dictionary<string, string> gsSchemaNames = null;
            if (extendedParameters.TryGetValueAs<Dictionary<string, string>>("EnableBacktrackPreventionAssessor", out gsSchemaNames))
            {
                if (null != gsSchemaNames && gsSchemaNames.Count > 0 && IsSchemaOfClassOrBaseClassSupported(parentNodeRelationshipInfo.RelationshipClass, gsSchemaNames)
                    && parentNodeRelationshipInfo.RelationshipClass == childRelClass && parentNodeRelationshipInfo.RelationshipDirection != childRelDirection)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the class's own schema first, then walks its base classes depth-first. Only the
        /// keys of schemaNames are used.
        /// </summary>
        private static bool IsSchemaOfClassOrBaseClassSupported(IECClass ecClass, Dictionary<string, string> schemaNames)
        {
            if (null == ecClass)
                return false;

            if (schemaNames.ContainsKey(ecClass.Schema.Name))
                return true;

            foreach (IECClass iecClass in ecClass.BaseClasses)
            {
                if (IsSchemaOfClassOrBaseClassSupported(iecClass, schemaNames))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the list of related nodes. If 'showRelationshipClasses' flag is not set (false), all the related nodes are placed at the same level.
        /// If the 'showRelationshipClasses' flag is set, the results shows the next level grouped by their relationships.
        /// </summary>
        /// <param name="connection">The respository connection.</param>
        /// <param name="parentNavNode">The parent NavNode.</param>
        /// <param name="parentInstance">The parent Instance.</param>
        /// <param name="showRelationshipClasses">if set to <c>true</c>, the results shows the next level grouped by their relationships.
        /// Otherwise, all the related nodes are placed at the same level.
        /// </param>
        /// <param name="naturalHierarchy">if set to <c>true</c> [natural hierarchy].</param>
        /// <param name="cacheRelationshipHierarchy">if set to <c>true</c> [cache relationship hierarchy].</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        /// <returns>The list of related nodes.</returns>
        public static List<NavNode> GetRelatedNodes (RepositoryConnection connection, NavNode parentNavNode, IECInstance parentInstance, bool showRelationshipClasses, bool naturalHierarchy, bool cacheRelationshipHierarchy, IExtendedParameters extendedParameters)
        {
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            if (null == parentNavNode)
                throw ThrowingPolicy.Apply(new ArgumentNullException("parentNavNode"));

            if (null == parentInstance)
                throw ThrowingPolicy.Apply(new ArgumentNullException("parentInstance"));
            
            List<NavNode> relatedNodes = null;
            
            // Nodes defined by a query take precedence over both the cache and the relationship
            // walk.
            if (ConfigurableNavigationProvider.GetQueryDefinedRelationshipNodes(parentNavNode, ref relatedNodes, extendedParameters))
                return relatedNodes;

            // Get the Related nodes from cache
            if (NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.IsContainedIn(parentNavNode.ExtendedData))
                return NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.GetFrom(parentNavNode.ExtendedData);

            // construct a dictionary of relationship info to nodes
            IDictionary<string, NavNodeGroupingData> groupElements = BuildRelatedNodeHierarchy(connection, parentNavNode, parentInstance, showRelationshipClasses, naturalHierarchy, cacheRelationshipHierarchy, extendedParameters);

            List<NavNode> nodes = new List<NavNode>(groupElements.Count);
            List<NavNode> childNodes = new List<NavNode>();
            List<NavNode> unOrderedChildNodes = new List<NavNode>();

            // Groups with no children are dropped entirely, including their relationship nodes.
            foreach (NavNodeGroupingData navNodeGroupingData in groupElements.Values)
            {
                if (navNodeGroupingData.Children.Count > 0)
                {
                    navNodeGroupingData.Node.HasChildren = true;

                    // Ordered groups keep their insertion order; unordered groups are sorted and
                    // have duplicates removed before caching.
                    if(cacheRelationshipHierarchy)
                        NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>.SetIn(navNodeGroupingData.Node.ExtendedDataValueSetter, navNodeGroupingData.IsOrdered ? navNodeGroupingData.Children: SortAndRemoveDuplicates(navNodeGroupingData.Children));

                    nodes.Add(navNodeGroupingData.Node);
                    if (!showRelationshipClasses)
                    {
                        if (navNodeGroupingData.IsOrdered)
                            childNodes.AddRange(navNodeGroupingData.Children);
                        else
                            unOrderedChildNodes.AddRange(navNodeGroupingData.Children);
                    }
                }
            }

            // Flat mode puts ordered children first, in group order, followed by all unordered
            // children merged, sorted naturally and deduplicated across groups.
            if (showRelationshipClasses)
                return nodes;
            else
            {
                childNodes.AddRange(SortAndRemoveDuplicates(unOrderedChildNodes));
                return childNodes;
            }
        }

        /// <summary>
        /// When the relationship defines OrderId properties, a forward walk is ordered only if the
        /// target has one, and a backward walk only if the source has one. DGN plugin relationships
        /// are ordered only when the class name contains "Ordered", ignoring case, and the far
        /// end's cardinality is OneMany.
        /// </summary>
        internal static bool IsRelationshipOrdered (RepositoryConnection connection, IECRelationshipClass relClass, RelatedInstanceDirection direction)
        {
            if (OrderedECRelationshipHelper.SupportsOrderedRelationships(relClass))
            {
                string srcOrderIdProp, tgtOrderIdProp;
                OrderedECRelationshipHelper.GetOrderIdProperties (relClass, out srcOrderIdProp, out tgtOrderIdProp);

                // note tgt is where the relationship has an OrderId property, the query must always return the opposite end, hence the reverse here
                if (direction == RelatedInstanceDirection.Forward && tgtOrderIdProp != null)
                    return true;

                if (direction == RelatedInstanceDirection.Backward && srcOrderIdProp != null)
                    return true;
            }
            else if ("Bentley.DGNECPlugin" == connection.RepositoryIdentifier.ECPluginID) // DGN provider doesn't yet use extended attributes to define ordered relationshipse
            {
                if (-1 == relClass.Name.IndexOf("Ordered", StringComparison.OrdinalIgnoreCase))
                    return false;

                if (direction == RelatedInstanceDirection.Forward)
                    return relClass.Target.Cardinality == RelationshipCardinality.OneMany;

                if (direction == RelatedInstanceDirection.Backward)
                    return relClass.Source.Cardinality == RelationshipCardinality.OneMany;
            }

            return false; //by default, we do not support ordered relationships
        }

        /// <summary>
        /// Sets the parent before checking, because the path check walks the parent chain. A node
        /// found already in the path is marked as the first repeat.
        /// </summary>
        private static void CheckForNodeRecursionAndSetInformation (NavNode parentNavNode, NavNode relChildNode, out bool isNodeRecursive)
        {
            isNodeRecursive = false;
            if (null != parentNavNode)
                NavigationHelper.SetParentNode(relChildNode, parentNavNode);

            bool isRecursiveNode = NavigationHelper.CheckForNodeInThePath(relChildNode);

            if (isRecursiveNode)
            {
                NavigationHelper.SetFirstRepeat(relChildNode, true);                
                isNodeRecursive = true;
            }
        }

        /// <summary>
        /// In natural mode every relationship takes its class's strength direction. Otherwise the
        /// direction is Backward only when the parent is the relationship's target; otherwise it is
        /// Forward.
        /// </summary>
        private static RelatedInstanceDirection GetDirection(IECInstance parentInstance, IECRelationshipInstance relationshipInstance, bool naturalHierarchy)  
        {
            RelatedInstanceDirection direction = RelatedInstanceDirection.Forward;
            if (naturalHierarchy)
            {
                // We are walking the whole tree so get the correct direction
                // but apply it to any relationship we are looking at (containnment in the right direction for example).
                direction = ((IECRelationshipClass)relationshipInstance.ClassDefinition).StrengthDirection;
            }
            else
            {
                // If we are in graph shape mode 
                if (parentInstance == relationshipInstance.Target)
                    direction = RelatedInstanceDirection.Backward;
            }

            return direction;
        }

        /// <summary>
        /// Only related instances whose class names a label property that exists on the class are
        /// sent for reloading. The result maps each original instance's key to its reloaded copy.
        /// </summary>
        private static Dictionary<IECKey, IECInstance> ReloadInstancesForLabel (RepositoryConnection connection, IECRelationshipInstanceCollection relInstances, IExtendedParameters extendedParameters, bool naturalHierarchy, IECInstance parentInstance)
        {
            // create a list of related instances
            List<IECInstance> relatedInstances = new List<IECInstance>(relInstances.Count);

            foreach (IECRelationshipInstance relationshipInstance in relInstances)
            {
                IECInstance relatedInstance = ConfigurableECPluginHelper.GetRelatedInstance(GetDirection(parentInstance, relationshipInstance, naturalHierarchy), relationshipInstance);
                string propertyName = InstanceLabel.GetPropertyName(relatedInstance.ClassDefinition);
                if (!String.IsNullOrEmpty(propertyName) && relatedInstance.ClassDefinition[propertyName] != null)
                    relatedInstances.Add(relatedInstance);
            }

            Dictionary<IECKey, IECInstance> reloaded = new Dictionary<IECKey, IECInstance>();
            if (relatedInstances.Count == 0)
                return reloaded;

            // Dictionary.Add throws if two originals share a key.
            ConfigurableNavigationProvider.ReloadForInstanceLabel(connection, relatedInstances, extendedParameters, delegate(IECInstance original, IECInstance reloadedInstance) { reloaded.Add(new ECKey(original), reloadedInstance); });
            return reloaded;
        }

        private static bool DoesInstanceExistsInNodesList (IECInstance instance, List<NavNode> nodeList)
        {
            foreach (NavNode node in nodeList)
                if (node.Key.InstanceId == instance.InstanceId)
                    return true;
            return false;
        }

        /// <summary>
        /// Sorts the and removes duplicates.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <returns>Sorted and duplicates removed list.</returns>
        public static List<NavNode> SortAndRemoveDuplicates(IList<NavNode> nodes)
        {
            return SortAndRemoveDuplicates(nodes, true);
        }

        /// <summary>
        /// Sorts the and removes duplicates.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="performSorting">if set to <c>true</c> [perform sorting].</param>
        /// <returns>Sorted and duplicates removed list.</returns>
        public static List<NavNode> SortAndRemoveDuplicates(IList<NavNode> nodes, bool performSorting)
        {
            if (nodes == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("nodes"));
            IComparer<NavNode> comparer = new NaturalSortComparer();
            ConfigurableComparerWrapper comparerWrapper = new ConfigurableComparerWrapper(comparer);

            //Created the IDictionary out side the if cond just to remove the duplication code
            //Dereferncing of a possibly null reference below (newNodes.Values) is completely safe so no problem
            IDictionary<NavNode, NavNode> newNodes;
            // Sorted mode both orders and deduplicates through the comparer wrapper. Unsorted mode
            // deduplicates by unique-key equality and hash, and a plain Dictionary gives no
            // guaranteed enumeration order.
            if (performSorting)
                newNodes = new SortedDictionary<NavNode, NavNode>(comparerWrapper);
            else
                newNodes = new Dictionary<NavNode, NavNode>(nodes.Count, comparerWrapper);
           
            foreach (NavNode node in nodes)
            {
                // The first occurrence of each node wins.
                if (!newNodes.ContainsKey(node))
                    newNodes.Add(node, node);
            }

            List<NavNode> sortedList = new List<NavNode>(newNodes.Count);
            sortedList.AddRange(newNodes.Values);
            return sortedList;
        }

        /// <summary>
        /// Gets the sorting options from the given class.
        /// </summary>
        /// <param name="instanceClass"></param>
        /// <param name="property"></param>
        /// <param name="isDescending"></param>
        /// <returns></returns>
        public static InstanceSortingTypes GetSortingOptions(IECClass instanceClass, out string property, out bool isDescending)
        {
            isDescending = false;
            property = null;
            InstanceSortingOptions sortingOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, InstanceSortingOptions>.Get((IExtensibleMetadata)instanceClass);
            if (null != sortingOptions)
            {
                isDescending = sortingOptions.SortingDirection == InstanceSortingDirection.Descending;
                property = sortingOptions.SortingPropertyName;
                return sortingOptions.SortingType;
            }
            return InstanceSortingTypes.Default;
        }


        /// <summary>
        /// Returns true when sorting is natural or any OrderBy item ends up on the query. A
        /// class-defined sort is applied only when the query has exactly one search class, and an
        /// existing OrderBy is never replaced.
        /// </summary>
        internal static bool PrepareQueryForSorting (ECQuery query)
        {
            IECClass queryClass = (query.SearchClasses.Count == 1) ? query.SearchClasses[0].Class : null;
            bool isDescending = false;
            string property = null;
            bool sortingSpecified = false;

            InstanceSortingTypes sortType = InstanceSortingTypes.Default;
            if (null != queryClass)
                sortType = GetSortingOptions(queryClass, out property, out isDescending);

            // Default and Property sorting flag the query as naturally sorted through extended
            // data; only the key's presence is set, with a null value.
            if (InstanceSortingTypes.Default == sortType || InstanceSortingTypes.Property == sortType)
                query.ExtendedDataValueSetter["NATURAL_SORTED_QUERY"] = null;

            // if SortType == 'Property' and we specify property
            if (InstanceSortingTypes.Property == sortType && !String.IsNullOrEmpty(property) && query.OrderBy.Count == 0)
                query.OrderBy.Add(new OrderByItem(property, !isDescending));
            else if (InstanceSortingTypes.Default == sortType && 0 == query.OrderBy.Count && null != queryClass)
            {
                // Default sorting orders by the label property; isDescending is always false here
                // unless class options say otherwise.
                string propertyName = InstanceLabel.GetPropertyName(queryClass);
                if (!string.IsNullOrEmpty(propertyName))
                    query.OrderBy.Add(new OrderByItem(propertyName, !isDescending));
            }

            if (InstanceSortingTypes.NaturalSorting == sortType || 0 < query.OrderBy.Count)
                sortingSpecified = true;

            return sortingSpecified;
        }
    }

    /// <summary>
    /// One relationship group: its relationship node, whether the group's children keep insertion
    /// order, and those children.
    /// </summary>
    internal class NavNodeGroupingData
    {
        private bool m_isOrdered;
        private NavNode m_node;
        private List<NavNode> m_children;

        public NavNodeGroupingData(bool isOrdered, NavNode node)
        {
            if (null == node)
                throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

            m_isOrdered = isOrdered;
            m_node = node;
            m_children = new List<NavNode>();
        }

        public bool IsOrdered
        {
            get { return m_isOrdered; }
        }

        public NavNode Node
        {
            get { return m_node; }
        }

        public List<NavNode> Children
        {
            get { return m_children; }
        }
    }
}
