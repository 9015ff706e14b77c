/*
 * Gathers analysis nodes that must be fused into one and replaces them with a single node in the
 * analysis model. Links that share a node are combined with CanMergeWith and MergeIn before
 * Consolidate runs, because Consolidate empties the list. Consolidate sorts the nodes so the
 * preferred node comes first, then nets the others' constraints onto its constraint.
 * ConsolidateNodes builds the replacement node, moves every member onto it, adds it to the model
 * and removes the old nodes.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// IsmAnalysisNodeRigidLink object.
    /// 
    /// During the consolidation/circumscription process we need to build a list of
    /// nodes - as we identify 3-Member combination for edge to edge transition
    /// (by static detection during Node adding as described in the node adding algorithm,
    /// plus dynamic detection during general-case consolidation post processing)
    /// we need to collect the nodes which are to consolidate into 1 node.
    /// </summary>
    internal class IsmAnalysisNodeRigidLink
        {
        #region fields...

        private List<IsmAnalysisNode> m_nodes;
        /// <summary>
        /// Set once Consolidate has run, including the early return for zero or one node.
        /// </summary>
        private Boolean m_consolidated;

        #endregion

        #region properties...

        private List<IsmAnalysisNode> Nodes
            {
            get { return m_nodes; }
            }

        #endregion

        #region constructors...

        public IsmAnalysisNodeRigidLink(IsmAnalysisNode node1, IsmAnalysisNode node2)
            {
            m_nodes = new List<IsmAnalysisNode>();
            m_nodes.Add(node1);
            m_nodes.Add(node2);
            }

        /// <summary>
        /// Copies the items, so later changes to the caller's list do not affect this link.
        /// </summary>
        public IsmAnalysisNodeRigidLink(List<IsmAnalysisNode> nodes)
            {
            m_nodes = new List<IsmAnalysisNode>();
            m_nodes.AddRange(nodes);
            }

        #endregion

        #region API...

        /// <summary>
        /// No duplicate check is made here, unlike MergeIn.
        /// </summary>
        public void AddNode(IsmAnalysisNode node)
            {
            m_nodes.Add(node);
            }

        public Boolean CanMergeWith(IsmAnalysisNodeRigidLink otherLink)
            {
            foreach (IsmAnalysisNode node in m_nodes)
                {
                if (otherLink.m_nodes.Contains(node))
                    {
                    return true;     // occurs if two links share one or more common nodes
                    }
                }
            return false;
            }

        /// <summary>
        /// Forms a union: this link's order is kept and unseen nodes are appended.
        /// </summary>
        public void MergeIn(IsmAnalysisNodeRigidLink otherLink)
            {
            foreach (IsmAnalysisNode node in otherLink.m_nodes)
                {
                if (false == m_nodes.Contains(node))
                    {
                    m_nodes.Add(node);
                    }
                }
            }

        public void Consolidate(IsmAnalysisModel analyticalModel)
            {
            Int32 nodeCount = m_nodes.Count;

            if (nodeCount <= 1)
                {
                m_consolidated = true;
                return;
                }

            // After sorting, pre-existing nodes come first, then nodes with more members, then by
            // Id. Nodes without a pre-existing node are ordered by their location-driving members,
            // so the first node is the one the others collapse into.
            m_nodes.Sort(IsmAnalysisNode.Compare);

            IsmAnalysisNode primaryNode = m_nodes[0];
            IsmPoint3D referencePoint = primaryNode.Location;
            Object netConstraint = primaryNode.GeometricConstraints;

            // A contradictory primary constraint is replaced by the primary's location, so netting
            // starts from a usable point.
            if (netConstraint == IsmAnalysisNodeConstraint.ImpossiblyConstrained)
                {
                netConstraint = primaryNode.Location;
                }

            for (Int32 i = 1; i < nodeCount; i++)
                {
                IsmAnalysisNode node2 = m_nodes[i];
                Object constraint2 = node2.GeometricConstraints;

                Object newConstraint = IsmAnalysisNodeConstraint.NetConstraint(netConstraint, constraint2, referencePoint);

                // A constraint that would contradict the running net is skipped, not allowed to
                // spoil it. For example, a plane netted with a crossing line gives a point, and a
                // later point 5 mm away from it is ignored.
                if (newConstraint != IsmAnalysisNodeConstraint.ImpossiblyConstrained)
                    {
                    netConstraint = newConstraint;
                    }
                }

            ConsolidateNodes(m_nodes, primaryNode, netConstraint, analyticalModel);

            m_nodes.Clear();
            m_consolidated = true;
            }

        private void ConsolidateNodes(
            List<IsmAnalysisNode> nodes,
            IsmAnalysisNode primaryNode,
            Object netConstraint,
            IsmAnalysisModel analyticalModel)
            {
            if (nodes.Count == 1)
                {
                return;
                }

            IsmPoint3D referencePoint = primaryNode.Location;

            IsmPoint3D newLocation = IsmAnalysisNodeConstraint.ConstrainNodeLocation(netConstraint, referencePoint);

            // When the primary wraps a pre-existing node, this constructor takes that node's
            // location instead of newLocation. The new node starts constrained to its own
            // location.
            IsmAnalysisNode newNode = new IsmAnalysisNode(newLocation, primaryNode.PreExistingNode);

            // Drains every member off every old node, so the old nodes are left empty before they
            // are removed.
            newNode.MergeInMembers(nodes);
            newNode.CopyLocationDrivingMembers(primaryNode);
            newNode.AddConstraint(netConstraint);
            // If the net constraint conflicts with the new location, FinishedAddingConstraints
            // falls back to pinning the node at its location.
            newNode.FinishedAddingConstraints();

            // The new node is added before the old ones are removed. Its members were already
            // moved off the old nodes, so removing those nodes leaves the members attached to the
            // new node.
            analyticalModel.AddNode(newNode);
            analyticalModel.RemoveNodes(nodes);
            }
        #endregion
        }
    }
