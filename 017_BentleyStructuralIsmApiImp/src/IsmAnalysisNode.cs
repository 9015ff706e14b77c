using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Bentley.Structural.Ism.ApiImp
    {
    /// <summary>
    /// IsmAnalysisNode object.
    /// Represents a circumscribing Node on a physical model for analytical modeling
    /// This Node represents a point which connects several IsmPhysicalMembers,
    /// and which are constructed using one or possibly 2  IsmNodes and the IsmMember wihch is being circumscribed
    /// </summary>
    internal class IsmAnalysisNode
        {
        #region fields...

        private IsmPoint3D                 m_location;
        private IsmAnalysisMember          m_primaryLocationMember;
        private IsmAnalysisMember          m_secondaryLocationMember;
        private List<IsmAnalysisMember>    m_members;
        private ReadOnlyCollection<IsmAnalysisMember>    m_readOnlyMembers;
        private Object                     m_geometricConstraints;
        private Boolean                    m_allConstraintsAdded;

        private IsmNode m_preExistingNode;
        #endregion

        #region properties...

        public IsmPoint3D Location
            {
            get { return m_location; }
            }

        public ReadOnlyCollection<IsmAnalysisMember> Members
            {
            get { return m_readOnlyMembers; }
            }

        public Object GeometricConstraints
            {
            get { return m_geometricConstraints; }
            }

        public Boolean AllConstraintsAdded
            {
            get { return m_allConstraintsAdded; }
            }

        public IsmNode PreExistingNode
            {
            get { return m_preExistingNode; }
            }

        public Boolean HasPreExistingNode
            {
            get { return PreExistingNode != null; }
            }

        #endregion

        #region construction...

        /// <summary>
        /// Starts Unconstrained and not finished, so constraints from adjacent members can still be
        /// netted in before FinishedAddingConstraints is called.
        /// </summary>
        public IsmAnalysisNode (IsmPoint3D location)
            {
            m_location = location;
            m_members = new List<IsmAnalysisMember>();
            // The read-only view wraps the live list, so Members always reflects later adds and
            // removals without being rebuilt.
            m_readOnlyMembers = m_members.AsReadOnly();
            m_allConstraintsAdded = false;
            m_geometricConstraints = IsmAnalysisNodeConstraint.NewNodeConstraint();
            }

        public IsmAnalysisNode(IsmNode ismNode)
            {
            m_location = ismNode.Location;
            m_members = new List<IsmAnalysisMember>();
            m_readOnlyMembers = m_members.AsReadOnly();
            m_preExistingNode = ismNode;
            // The node's own location becomes its constraint, so any later netting pins it to this
            // point or fails.
            m_allConstraintsAdded = true;           // since we got this node from the ism, we implicitly trust that all
            m_geometricConstraints = m_location;    // any constraints on it were already added
            }

        public IsmAnalysisNode(IsmPoint3D location, IsmNode ismNode)
            {
            // A pre-existing node takes precedence: its location replaces the given one, which is
            // only used when ismNode is null.
            if (ismNode != null)
                {
                m_location = ismNode.Location;
                m_preExistingNode = ismNode;
                }
            else
                {
                m_location = location;
                }

            m_members = new List<IsmAnalysisMember>();
            m_readOnlyMembers = m_members.AsReadOnly();
            m_allConstraintsAdded = false;
            // The constraint is the resolved location itself, so this node is pinned to a point
            // from the start.
            m_geometricConstraints = m_location;
            }

        #endregion

        #region API...

        public void SetLocationDrivingMembers(IsmAnalysisMember primaryLocationMember, IsmAnalysisMember secondaryLocationMember)
            {
            m_primaryLocationMember = primaryLocationMember;
            m_secondaryLocationMember = secondaryLocationMember;
            }

        /// <summary>
        /// Takes the other node's driving members so the new node sorts in Compare as that node
        /// did.
        /// </summary>
        public void CopyLocationDrivingMembers(IsmAnalysisNode node)
            {
            m_primaryLocationMember = node.m_primaryLocationMember;
            m_secondaryLocationMember = node.m_secondaryLocationMember;
            }

        /// <summary>
        /// Duplicates are ignored; the member is told of this node only on first add, keeping both
        /// sides linked once.
        /// </summary>
        public void AddMember(IsmAnalysisMember member)
            {
            if (false == m_members.Contains(member))
                {
                m_members.Add(member);
                member.AddNodeFromNode(this);
                }
            }

        /// <summary>
        /// Always notifies the member, even if it was not in this node's list.
        /// </summary>
        public void RemoveMember(IsmAnalysisMember member)
            {
            m_members.Remove(member);
            member.RemoveNodeFromNode(this);
            }

        public void MergeInMembers(IsmAnalysisNode mergedOutNode)
            {
            IsmAnalysisNode mergedOutIsmAnalysisNode = mergedOutNode;
            // Always reads index 0 because RemoveMember shrinks the list being walked; a foreach
            // here would fail on modification.
            while (mergedOutIsmAnalysisNode.Members.Count > 0)
                {
                IsmAnalysisMember member = mergedOutIsmAnalysisNode.Members[0];
                mergedOutIsmAnalysisNode.RemoveMember(member);
                AddMember(member);
                }
            }

        public void MergeInMembers(IList<IsmAnalysisNode> mergedOutNodes)
            {
            foreach (IsmAnalysisNode node in mergedOutNodes)
                {
                MergeInMembers(node);
                }
            }

        /// <summary>
        /// True when otherNode has no members.
        /// </summary>
        public Boolean ContainsAllMembersOf(IsmAnalysisNode otherNode)
            {
            foreach (IsmAnalysisMember member in otherNode.Members)
                {
                if (false == m_members.Contains(member))
                    {
                    return false;
                    }
                }
            return true;
            }

        /// <summary>
        /// Goes through RemoveMember so each member also drops its link back to this node.
        /// </summary>
        public void RemoveAllMembers()
            {
            while (m_members.Count > 0)
                {
                RemoveMember(m_members[0]);
                }
            }

        /// <summary>
        /// Netting is one-way: once a pair fails, the result stays ImpossiblyConstrained for every
        /// later add.
        /// </summary>
        public void AddConstraint(Object constraint)
            {
            m_geometricConstraints = IsmAnalysisNodeConstraint.NetConstraint(m_geometricConstraints, constraint, Location);
            }

        public void AddConstraint(IsmPoint3D constraint)
            {
            AddConstraint((Object)constraint);
            }

        public void AddConstraint(IsmLineSegment3D constraint)
            {
            AddConstraint((Object)constraint);
            }

        public void AddConstraint(IsmPlane3D constraint)
            {
            AddConstraint((Object)constraint);
            }

        /// <summary>
        /// Order matters: a constraint that rejects the current location is first marked
        /// impossible, then both that and a genuinely impossible net fall back to pinning the node
        /// at its current location.
        /// </summary>
        public void FinishedAddingConstraints()
            {
            m_allConstraintsAdded = true;

            if (false == IsmAnalysisNodeConstraint.SatisfiesConstraint(m_geometricConstraints, Location))
                {
                m_geometricConstraints = IsmAnalysisNodeConstraint.ImpossiblyConstrained;
                }

            if (m_geometricConstraints == IsmAnalysisNodeConstraint.ImpossiblyConstrained)
                {
                m_geometricConstraints = Location;
                }
            }

        /// <summary>
        /// Used to support a definition of "less than" on nodes.
        /// We need some way of sorting nodes so that we have a co-linear count
        /// of nodes located at the same point.  Later, when we perform 
        /// artificial node merging, nodes must be sorted such that artificial
        /// nodes collapse into owning nodes (i.e. nodes on adjacent axial members).
        /// This algorithm sorts the nodes to facilitate this.
        /// </summary>
        /// <param name="node1">first node to be ordered by comparing against node2</param>
        /// <param name="node2">second node to be ordered by comparing against node1</param>
        /// <returns>
        /// less than 0 if node1 occurs before node2
        /// 0 if the nodes are equivalent based on the comparison logic
        /// greater than 0 if node1 occurs after node2
        /// </returns>
        public static int Compare(IsmAnalysisNode node1, IsmAnalysisNode node2)
            {
            if (node1 == node2)
                {
                return 0;
                }

            // Pre-existing nodes sort first, with more members first, so the node with the most
            // members becomes the primary node when a rigid link consolidates.
            if (node1.HasPreExistingNode)
                {
                if (false == node2.HasPreExistingNode)
                    {
                    return -1;
                    }

                Int32 node1MemberCount = node1.Members.Count;
                Int32 node2MemberCount = node2.Members.Count;

                if(node1MemberCount > node2MemberCount)
                    {
                    return -1;
                    }

                if(node2MemberCount > node1MemberCount)
                    {
                    return 1;
                    }

                //fall back to comparing names.  This will give us a deterministic approach for 
                //compressing adjascent axial members (i.e. if we merge out Node1 and Node2, then we
                //will have two adjacent members which need to be compressed).
                return String.Compare(node1.PreExistingNode.Id, node2.PreExistingNode.Id, StringComparison.InvariantCulture);
                }

            if (node2.HasPreExistingNode)
                {
                return 1;
                }

            // Both nodes are new here; order by driving members, and a node with no secondary
            // member sorts after one that has one.
            IsmAnalysisMember primaryLocationMember1 = node1.m_primaryLocationMember;
            IsmAnalysisMember secondaryLocationMember1 = node1.m_secondaryLocationMember;
            IsmAnalysisMember primaryLocationMember2 = node2.m_primaryLocationMember;
            IsmAnalysisMember secondaryLocationMember2 = node2.m_secondaryLocationMember;

            Int32 comparisonResult = IsmAnalysisMember.Compare(primaryLocationMember1, primaryLocationMember2);

            if (comparisonResult != 0)
                {
                return comparisonResult;
                }

            if (secondaryLocationMember1 == null)
                {
                return (secondaryLocationMember2 == null) ? 0 : 1;
                }

            if (secondaryLocationMember2 == null)
                {
                return -1;
                }

            comparisonResult = IsmAnalysisMember.Compare(secondaryLocationMember1, secondaryLocationMember2);

            //if they're on the same edge of a solid, then sort them based on the distance of their other edges
            //the goal here is to sort    ===O===    to the same position as    O========
            if (comparisonResult == 0)
                {
                // Sum of distances to both driving members; the smaller sum sorts first.
                Double node1Distance =
                    primaryLocationMember1.AnalyticalDistanceFromPoint(node1.Location) +
                    secondaryLocationMember1.AnalyticalDistanceFromPoint(node1.Location);
                Double node2Distance =
                    primaryLocationMember2.AnalyticalDistanceFromPoint(node2.Location) +
                    secondaryLocationMember2.AnalyticalDistanceFromPoint(node2.Location);
                if (node1Distance < node2Distance)
                    {
                    return -1;
                    }
                if (node2Distance < node1Distance)
                    {
                    return 1;
                    }
                return 0;
                }
            return comparisonResult;
            }

        #endregion
        }
    }
