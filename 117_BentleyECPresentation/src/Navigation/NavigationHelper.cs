using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Key for the parent item stored on a child node.
    /// </summary>
    class ParentNodeAccessor : NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>
        {
        }

    /// <summary>
    /// Key for the first-repeat flag; nodes without it read as false.
    /// </summary>
    class FirstRepeatValueAccessor : NamedValueAccessor<FirstRepeatValueAccessor, bool>
        {
        }

    /// <summary>
    /// Provides helpful methods to perform common navigation-related tasks.
    /// </summary>
    public static class NavigationHelper
        {
        #region Node relationship info

        /// <summary>
        /// Sets node relationship info
        /// </summary>
        /// <param name="item">Item to set relationship info to</param>
        /// <param name="relationshipInfo">Relationship info</param>
        public static void SetNodeRelationshipInfo(AUIDisplayItem item, NodeRelationshipInfo relationshipInfo)
            {
            if (null == item)
                throw ThrowingPolicy.Apply( new ArgumentNullException("item"));

            if (null == relationshipInfo)
                throw ThrowingPolicy.Apply( new ArgumentNullException("relationshipInfo"));

            NamedValueAccessor<NodeRelationshipInfoAccessor, NodeRelationshipInfo>.SetIn(item.ExtendedDataValueSetter, relationshipInfo);
            }

        /// <summary>
        /// Gets node relationship info. May be null.
        /// </summary>
        /// <returns>Relationship info</returns>
        public static NodeRelationshipInfo GetNodeRelationshipInfo(AUIDisplayItem item)
            {
            if (null == item)
                throw ThrowingPolicy.Apply(new ArgumentNullException("item"));

            NodeRelationshipInfo relationshipInfo = null;
            if (NamedValueAccessor<NodeRelationshipInfoAccessor, NodeRelationshipInfo>.TryGetFrom(item.ExtendedData, out relationshipInfo))
                return relationshipInfo;

            // Null means no relationship info was ever set on this item.
            return null;
            }

        #endregion

        #region Instance Separator Helper

        public static bool GetFirstRepeat(AUIDisplayItem item)
            {
            if (null == item)
                throw ThrowingPolicy.Apply( new ArgumentNullException("item"));

            bool firstRepeat = false;
            if (NamedValueAccessor<FirstRepeatValueAccessor, bool>.TryGetFrom(item.ExtendedData, out firstRepeat))
                return firstRepeat;
            // When the key is absent this returns false.
            return firstRepeat;
            }

        public static void SetFirstRepeat(AUIDisplayItem item, bool firstRepeat)
            {
            if (null == item)
                throw ThrowingPolicy.Apply( new ArgumentNullException("item"));

            NamedValueAccessor<FirstRepeatValueAccessor, bool>.SetIn(item.ExtendedDataValueSetter, firstRepeat);
            }

        #endregion

        #region Node parent helper

        /// <summary>
        /// Sets node parent node associated with the provided item
        /// </summary>
        /// <param name="item">The item for which we need to keep track of parent item</param>
        /// <param name="parentNode">The parent tree node</param>
        public static void SetParentNode(AUIDisplayItem item, AUIDisplayItem parentNode)
            {
            if (null == item)
                throw ThrowingPolicy.Apply( new ArgumentNullException("item"));

            // A null parent is rejected; use RemoveParentNode to clear it.
            if (null == parentNode)
                throw ThrowingPolicy.Apply(new ArgumentNullException("parentNode"));

            NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>.SetIn(item.ExtendedDataValueSetter, parentNode);
            }

        /// <summary>
        /// Gets node parent node associated with the provided item
        /// </summary>
        /// <param name="item">The item for which we need to get parent item</param>
        public static AUIDisplayItem GetParentNode(AUIDisplayItem item)
            {
            if (null == item)
                throw ThrowingPolicy.Apply( new ArgumentNullException("item"));

            AUIDisplayItem parentNode = null;
            if (NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>.TryGetFrom(item.ExtendedData, out parentNode))
                return parentNode;

            return null;
            }


        /// <summary>
        /// Remove parent node from the item
        /// </summary>
        /// <param name="item">The item for which we need to remove parent node</param>
        public static void RemoveParentNode(AUIDisplayItem item)
            {
            if (null == item)
                throw ThrowingPolicy.Apply( new ArgumentNullException("item"));

            NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>.RemoveFrom(item.ExtendedData);
            }


        #endregion

        /// <summary>
        /// Walks the stored parent chain upward and reports whether an ancestor has the same key as
        /// item. The walk ends only at a node with no parent, so a chain that loops back on itself
        /// never terminates.
        /// </summary>
        public static bool CheckForNodeInThePath(AUIDisplayItem item)
            {
            bool isFound = false;

            AUIDisplayItem currentNode = GetParentNode(item);
            // A node with no parent cannot repeat in its own path.
            if (null == currentNode)
                return isFound;

            while (null != currentNode)
                {
                if (item.Key.Compare(currentNode.Key))
                    {
                    isFound = true;
                    break;
                    }

                currentNode = GetParentNode(currentNode);
                }
            return isFound;
            }

        public static bool IsRootNode(NavNode node, ECSession session)
            {
            bool isRoot = false;

             // Only root nodes fetched through the service are checked, with a page size of 10.
             // Matching uses reference equality, so an equal but separately created node is not
             // treated as a root.
             using (PageableContainer<NavNode> rootNodes = NavigationServiceFactory.GetService().GetRootNodes(session, 10, null))
                {
                foreach (NavNode rootNode in rootNodes.ElementsInAllPages)
                    {
                    if (rootNode == node)
                        {
                        isRoot = true;
                        }
                    }
                }
            return isRoot;

            }


        /// <summary>
        /// Checks whether child node was detected recursively from parent node.  Example of recursion:  Person-->Orders-->OrderDetails, where Order and OrderDetails
        /// have recursive nature.
        /// </summary>
        /// <param name="parentNodeRelationshipInfo">The node relationship info associated with the parent node</param>
        /// <param name="childrenNodeRelationshipInfo">The node relationship info associated with children node</param>
        public static bool NodeRelationshipIsRecursive(NodeRelationshipInfo parentNodeRelationshipInfo, NodeRelationshipInfo childrenNodeRelationshipInfo)
            {
            // A missing parent info means there is nothing to repeat, so this is not an error.
            if (null == parentNodeRelationshipInfo)
                return false;

            if (null == childrenNodeRelationshipInfo)
                throw ThrowingPolicy.Apply( new ArgumentNullException("childrenNodeRelationshipInfo"));

            IECRelationshipClass parentNodeRelationshipClass = parentNodeRelationshipInfo.RelationshipClass;
            RelatedInstanceDirection parentNodeDirection = parentNodeRelationshipInfo.RelationshipDirection;

            IECRelationshipClass childNodeRelationshipClass = childrenNodeRelationshipInfo.RelationshipClass;
            RelatedInstanceDirection childNodeDirection = childrenNodeRelationshipInfo.RelationshipDirection;

            IECRelationshipCardinality parentRelationshipCardinality = null;

            //Note:  We assume the IsRecursive attribute is only specified on RelationshipClass
            //Note:  Similar relationship class in the path indicates the presence of the recursion.
            if (parentNodeRelationshipClass == childNodeRelationshipClass)
                {
                parentRelationshipCardinality = GetParentRelationshipCardinality(parentNodeRelationshipClass, parentNodeDirection);

                bool oppositeDirection = parentNodeDirection != childNodeDirection;
                // The same relationship in the same direction is never counted as recursive.
                if (oppositeDirection == false)
                    return false;

                // From here oppositeDirection is always true, so this returns true for OneOne or
                // ZeroOne parent cardinality and false for any other.
                if (parentRelationshipCardinality == RelationshipCardinality.OneOne ||
                    parentRelationshipCardinality == RelationshipCardinality.ZeroOne)
                    {
                    return oppositeDirection;
                    }
                else
                    {
                    return !oppositeDirection;
                    }
                }

             return false;
            }

        /// <summary>
        /// Gets the cardinality for the provided relationship class and direction
        /// </summary>
        /// <param name="parentRelationClass">The parent relationship class</param>
        /// <param name="parentDirection">The parent relationship class direction</param>
        private static IECRelationshipCardinality GetParentRelationshipCardinality(IECRelationshipClass parentRelationClass, RelatedInstanceDirection parentDirection)
            {
            IECRelationshipCardinality parentCardinality = null;
            bool strengthIsForward = parentRelationClass.StrengthDirection == RelatedInstanceDirection.Forward;
            bool direcitonIsForward = parentDirection == RelatedInstanceDirection.Forward;

            // This condition reduces to the direction alone. Forward picks the source cardinality
            // and Backward picks the target, whatever the strength direction is.
            if ((strengthIsForward && direcitonIsForward) || (!strengthIsForward && direcitonIsForward))
                {
                parentCardinality = parentRelationClass.Source.Cardinality;
                }
            else if ((strengthIsForward && !direcitonIsForward) || (!strengthIsForward && !direcitonIsForward))
                {
                parentCardinality = parentRelationClass.Target.Cardinality;
                }

            return parentCardinality;
            }
        }
    }
