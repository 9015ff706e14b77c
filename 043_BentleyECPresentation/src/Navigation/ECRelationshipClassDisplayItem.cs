using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.EC.Presentation.Image;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Stores information about node's parent and the node's relationship to the parent
    /// </summary>
    public class NodeRelationshipInfo
        {
        /// <summary>
        /// The relationship class is never null, because the constructor rejects null; the
        /// direction is any value and is not checked.
        /// </summary>
        private IECRelationshipClass m_relationshipClass;
        private RelatedInstanceDirection m_searchDirection;

        /// <summary>
        /// Initializes a new NodeRelationshipInfo instance
        /// </summary>
        /// <param name="relationshipClass">The relationship class between this node and its parent</param>
        /// <param name="searchDirection">The direction of the relationship</param>
        public NodeRelationshipInfo (IECRelationshipClass relationshipClass, RelatedInstanceDirection searchDirection)
            {
            if (null == relationshipClass)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("relationshipClass"));

            m_relationshipClass = relationshipClass;
            m_searchDirection = searchDirection;
            }

        /// <summary>
        /// Gets the <see cref="IECRelationshipClass"/> that relates the node to its parent
        /// </summary>
        public IECRelationshipClass RelationshipClass { get { return m_relationshipClass; } }

        /// <summary>
        /// Gets the direction that the relationship is accessed
        /// </summary>
        public RelatedInstanceDirection RelationshipDirection { get { return m_searchDirection; } }
        }

    // internal class for assigning and retrieving values to and from extended data
    internal class NodeRelationshipInfoAccessor : NamedValueAccessor<NodeRelationshipInfoAccessor, NodeRelationshipInfo>
        {
        public NodeRelationshipInfoAccessor ()
            {}
        }

    // internal class for assigning and retrieving values to and from extended data
    internal class ParentNodeAccessor : NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>
        {
        public ParentNodeAccessor ()
            {}
        }

    // internal class for assigning and retrieving a true or false value to and from extended data
    internal class FirstRepeatValueAccessor : NamedValueAccessor<FirstRepeatValueAccessor, bool>
        {
        public FirstRepeatValueAccessor ()
            {}
        } 

    /// <summary>
    /// NavigationHelper contains static methods that help with setting and getting parent node information.
    /// </summary>
    public static class NavigationHelper
        {
        /// <summary>
        /// Sets a <see cref="NodeRelationshipInfo"/> object to an <see cref="AUIDisplayItem"/>
        /// </summary>
        /// <param name="item"></param>
        /// <param name="relationshipInfo"></param>
        public static void SetNodeRelationshipInfo (AUIDisplayItem item, NodeRelationshipInfo relationshipInfo)
            {
            if (null == item)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("item"));

            if (null == relationshipInfo)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("relationshipInfo"));

            NamedValueAccessor<NodeRelationshipInfoAccessor, NodeRelationshipInfo>.SetIn (item.ExtendedDataValueSetter, relationshipInfo);
            }

        /// <summary>
        /// Gets a <see cref="NodeRelationshipInfo"/> object from an <see cref="AUIDisplayItem"/>
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static NodeRelationshipInfo GetNodeRelationshipInfo (AUIDisplayItem item)
            {
            if (null == item)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("item"));

            // Returns null both when the item was never tagged and when no value could be read, so
            // callers cannot tell those two cases apart.
            NodeRelationshipInfo returnInfo = null;
            if (NamedValueAccessor<NodeRelationshipInfoAccessor, NodeRelationshipInfo>.TryGetFrom (item.ExtendedData, out returnInfo))
                return returnInfo;

            return null;
            }

        /// <summary>
        /// Gets indication of whether item is the first repeated group of identical relationships.
        /// </summary>
        /// <param name="item">Item for which this check is boing done</param>
        /// <returns>Indication whether this is the first repeated group</returns>
        public static bool GetFirstRepeat (AUIDisplayItem item)
            {
            if (null == item)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("item"));

            bool returnInfo = false;
            // An item with no stored flag reads as false, the same as an explicit false.
            if (NamedValueAccessor<FirstRepeatValueAccessor, bool>.TryGetFrom (item.ExtendedData, out returnInfo))
                return returnInfo;

            return returnInfo;
            }

        /// <summary>
        /// Sets indication of whether item is the first repeated group of identical relationships.
        /// </summary>
        /// <param name="item">Item for which this check is boing done</param>
        /// <param name="firstRepeat">Indication whether this is the first repeated group</param>
        public static void SetFirstRepeat (AUIDisplayItem item, bool firstRepeat)
            {
            if (null == item)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("item"));

            NamedValueAccessor<FirstRepeatValueAccessor, bool>.SetIn (item.ExtendedDataValueSetter, firstRepeat);
            }

        /// <summary>
        /// Sets parent node to the display item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="parentNode"></param>
        public static void SetParentNode (AUIDisplayItem item, AUIDisplayItem parentNode)
            {
            if (null == item)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("item"));

            // A null parent is rejected here; RemoveParentNode is how a parent link is cleared.
            if (null == parentNode)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("parentNode"));

            NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>.SetIn (item.ExtendedDataValueSetter, parentNode);
            }

        /// <summary>
        /// Gets parent node from the display item
        /// </summary>
        /// <param name="item"></param>
        public static AUIDisplayItem GetParentNode (AUIDisplayItem item)
            {
            if (null == item)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("item"));

            AUIDisplayItem parentNode = null;
            if (NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>.TryGetFrom (item.ExtendedData, out parentNode))
                return parentNode;

            return null;
            }

        /// <summary>
        /// Removes parent node from the display item
        /// </summary>
        /// <param name="item"></param>
        public static void RemoveParentNode (AUIDisplayItem item)
            {
            if (null == item)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException ("item"));

            NamedValueAccessor<ParentNodeAccessor, AUIDisplayItem>.RemoveFrom (item.ExtendedData);
            }

        /// <summary>
        /// Checks the parent node for a new Node to determine if it is already in the path (circular relationship)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool CheckForNodeInThePath(AUIDisplayItem item)
            {
            // This walks the parent chain from the item's parent upward and compares keys, not
            // references. It stops only at a node with no parent, so the chain must end: a parent
            // link that loops back would make it spin forever. The item's key is cast to ECKey, so
            // an item whose key is a different type throws.
            bool result = false;
            AUIDisplayItem parentNode = GetParentNode (item);

            // An item without a parent is never reported as circular.
            if (null == parentNode)
                return result;
            while (null != parentNode)
                {
                if (((ECKey)item.Key).Compare(parentNode.Key))
                    {
                    result = true;
                    break;
                    }
                parentNode = GetParentNode(parentNode);
                }
            return result;
            }
        /// <summary>
        /// Checks a single root node for repeated nodes in the path.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="session"></param>
        /// <returns></returns>
        public static bool IsRootNode (NavNode node, Bentley.ECSystem.Session.ECSession session)
            {
            bool result = false;
            // Fetches the root nodes with a page size of 10 and iterates every page, so its cost
            // grows with the total number of roots.
            using (Bentley.ECSystem.PageableContainer<NavNode> rootNodes = Bentley.EC.Presentation.Navigation.NavigationServiceFactory.GetService().GetRootNodes(session, 10, null))
                {
                foreach (NavNode rootNode in rootNodes.ElementsInAllPages)
                    {
                    // This compares references, so a separately built node with the same key is
                    // not treated as a root. The loop does not break after a match and keeps
                    // reading every remaining page.
                    if ((NavNode)rootNode == node)
                        result = true;
                    }
                }
            return result;
            }

        /// <summary>
        /// Checks the RelationshipInfo of a Node and its child to determine if it is a recursive (circular) relationship
        /// </summary>
        /// <returns></returns>
        public static bool NodeRelationshipIsRecursive(NodeRelationshipInfo parentNodeRelationshipInfo, NodeRelationshipInfo childrenNodeRelationshipInfo)
            {
            // A missing parent info means the item is at the top of a path, so nothing can repeat;
            // the child info, however, is required.
            if (null == parentNodeRelationshipInfo)
                return false;

            if (null == childrenNodeRelationshipInfo)
                throw Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("childrenNodeRelationshipInfo"));

            IECRelationshipClass parentRelationClass = parentNodeRelationshipInfo.RelationshipClass;
            RelatedInstanceDirection parentDirection = parentNodeRelationshipInfo.RelationshipDirection;
            IECRelationshipClass childRelationClass = childrenNodeRelationshipInfo.RelationshipClass;
            RelatedInstanceDirection childRelationDirection = childrenNodeRelationshipInfo.RelationshipDirection;
            IECRelationshipCardinality parentCardinality = null;
            bool foundRecursive = false;

            // This is reference equality, so only the same relationship class object counts as a
            // repeat, and different classes are never recursive.
            if (parentRelationClass == childRelationClass)
                {
                parentCardinality = GetParentRelationshipCardinality(parentRelationClass, parentDirection);

                // For example, Forward after Forward returns false, while Forward after Backward
                // over a OneOne or ZeroOne parent side returns true; over a side that allows many,
                // it returns false.
                foundRecursive = parentDirection == childRelationDirection;

                //Relationships are not recursive if they go in the same direction;
                //otherwise they are recursive only if the parent side allows at most one instance
                if (foundRecursive)
                    {
                    return false;
                    }
                else if (parentCardinality == RelationshipCardinality.OneOne || parentCardinality == RelationshipCardinality.ZeroOne)
                    {
                    // Here foundRecursive is always false, so this branch returns true, and the
                    // else branch below returns false.
                    return (!foundRecursive);
                    }
                else
                    {
                    return foundRecursive;
                    }
                }
            else
                {
                return false;
                }
            }

        private static IECRelationshipCardinality GetParentRelationshipCardinality(IECRelationshipClass parentRelationClass, RelatedInstanceDirection parentDirection)
            {
            IECRelationshipCardinality parentCardinality = null;
            // The two conditions below cover every case of the class direction, so only the node
            // direction chooses the side: Forward reads Source and Backward reads Target.
            bool classIsForward = parentRelationClass.StrengthDirection == RelatedInstanceDirection.Forward;
            bool nodeIsForward = parentDirection == RelatedInstanceDirection.Forward;

            //direction should not be a factor in determining the cardinality
            if (classIsForward && nodeIsForward || !classIsForward && nodeIsForward)
                {
                parentCardinality = parentRelationClass.Source.Cardinality;
                }
            else if (classIsForward && !nodeIsForward || !classIsForward && !nodeIsForward)
                {
                parentCardinality = parentRelationClass.Target.Cardinality;
                }

            return parentCardinality;
            }
        }

    /// <summary>
    /// Comparer that sorts the navigation nodes by name
    /// </summary>
    public class NaturalSortComparer : IComparer <NavNode>
        {
        /// <summary>
        /// Compares the navigation nodes based on the name of the display item.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public Int32 Compare (NavNode x, NavNode y)
            {
            // When either node is null, the result is 0, so nulls compare equal to everything and
            // are not sorted to either end.
            if (null != x && null != y)
                return Bentley.General.NaturalStringComparer.NaturalCompare (x.Label, y.Label);
            else
                return 0;
            }
        }
    }
