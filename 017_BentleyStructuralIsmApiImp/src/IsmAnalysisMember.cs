/*
 * Wraps a structural member for building the analytical model, keeping its analysis nodes, node
 * lines, valid solids, a bounding box unioned from those solids, and a list of adjacent members.
 * Derived classes add solids with AddSolid and then call GenerateBoundingBoxfromSolids; until that
 * runs, BoundingBox stays null and every adjacency test returns false. NeedsAdjacencyTo first
 * rejects pairs whose boxes do not touch or that are already adjacent, and only then tests solids
 * pair by pair. A lock guards the adjacency list, but the node and node-line lists have no lock.
 * Static helpers sort members into a MemberType, pick centroid or member-line placement, and order
 * members by type, size and Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Nodes and NodeLines are read-only views over the private lists, so callers see later changes
    /// but can only make them through AddNodeFromNode, RemoveNodeFromNode and AddNodeLine.
    /// </summary>
    abstract internal class IsmAnalysisMember
    {
        private List<IsmAnalysisNode> m_nodes;
        private ReadOnlyCollection<IsmAnalysisNode> m_readOnlyNodes;
        private IsmMember m_member;
        private IsmBoundingBox m_boundingBox;
        /// <summary>
        /// Guarded by m_adjacentMembersLock and kept free of duplicates by AddAdjacentMember, so
        /// one RemoveAdjacentMember call fully removes a link.
        /// </summary>
        private List<IsmAnalysisMember> m_adjacentMembers;
        /// <summary>
        /// Stays null until the first valid solid is added; CanDoAdjacencyCalcs and
        /// GenerateBoundingBoxfromSolids both allow for null.
        /// </summary>
        private List<IsmSolid> m_solids;
        private List<IsmAnalysisNodeLine> m_nodeLines;
        private ReadOnlyCollection<IsmAnalysisNodeLine> m_readOnlyNodeLines;
        /// <summary>
        /// Set by derived classes; within one member type, Compare places members with a larger
        /// value ahead of smaller ones.
        /// </summary>
        private double m_characteristicDimension;
		private double m_minSectionDimension;
		private double m_maxSectionDimension;

        protected enum MemberLocation
        {
            Unset,
            Centroid,
            MemberLine,
        };

        /// <summary>
        /// The declaration order is the sort order, because Compare subtracts these integer values:
        /// Slab comes first and PointSupport last, so reordering or inserting values changes how
        /// members sort.
        /// </summary>
        protected enum MemberType
        {
            Unset,
            Slab,
            Mat,
            Column,
            Wall,
            OtherSurfaceMember,
            Beam,
            Brace,
            OtherCurveMember,
            CurveSupport,
            PointSupport,
        };

        abstract public bool CanDoAnalyticalModelCalcs { get; }
        // Calculate distance form point to position that this calc member will have in the analytical model.
        abstract public double AnalyticalDistanceFromPoint(IsmPoint3D point);

        public ReadOnlyCollection<IsmAnalysisNode> Nodes { get { return m_readOnlyNodes; } }

        public IsmMember Member { get { return m_member; } }

        protected double CharacteristicDimension { get { return m_characteristicDimension; } }

		public double MinSectionDimension
		{
			get
			{
				return m_minSectionDimension;
			}
		}

		public double MaxSectionDimension
		{
			get
			{
				return m_maxSectionDimension;
			}
		}

        public ReadOnlyCollection<IsmAnalysisNodeLine> NodeLines
        {
            get { return m_readOnlyNodeLines; }
        }

        public bool CanDoAdjacencyCalcs
        {
            get { return (m_solids != null && m_solids.Count > 0); }
        }

        public virtual bool IsPointMember { get { return false; } }

        public virtual bool IsCurveMember { get { return false; } }

        public virtual bool IsSurfaceMember { get { return false; } }

        public virtual bool IsNonPlanarSurfaceMemberSegment { get { return false; } }

        public IsmBoundingBox BoundingBox
        {
            get { return m_boundingBox; }
        }

        protected IsmAnalysisMember(IsmMember member)
        {
            m_member = member;
            m_nodes = new List<IsmAnalysisNode>();
            // AsReadOnly wraps the live list rather than copying it, so Nodes reflects every later
            // add or remove.
            m_readOnlyNodes = m_nodes.AsReadOnly();
            m_adjacentMembers = new List<IsmAnalysisMember>();
            m_nodeLines = new List<IsmAnalysisNodeLine>();
            m_readOnlyNodeLines = m_nodeLines.AsReadOnly();

        }


        protected void SetCharacteristicDimension(double dimension)
        {
            m_characteristicDimension = dimension;
        }


		protected void SetMinMaxSectionDimensions(double minDimension, double maxDimension)
		{
			m_minSectionDimension = minDimension;
			m_maxSectionDimension = maxDimension;
		}

        // Calculate IsmBoundingBox from solids.
        protected void GenerateBoundingBoxfromSolids()
        {
            // With solid boxes A and B, the result is A unioned with B; with no solids it stays
            // null, which also clears any box from an earlier call.
            IsmBoundingBox overAllIsmBoundingBox = null;
            if (m_solids != null)
            {
                foreach (IsmSolid solid in m_solids)
                {
                    IsmBoundingBox solidBoundBox = solid.BoundingBox;
                    if (overAllIsmBoundingBox == null)
                    {
                        overAllIsmBoundingBox = solidBoundBox;
                    }
                    else
                    {
                        overAllIsmBoundingBox = overAllIsmBoundingBox.UnionedWith(solidBoundBox);
                    }
                }
            }
            m_boundingBox = overAllIsmBoundingBox;
        }

        // Test if the bounding boxes touch each other.
        public bool BoundingBoxesIntersect(IsmAnalysisMember calcMember)
        {
            IsmBoundingBox box1 = BoundingBox;
            IsmBoundingBox box2 = calcMember.BoundingBox;
            // A member with no solids has no box, so it never counts as intersecting, and
            // NeedsAdjacencyTo never reaches its solid loops with a null solid list.
            if (box1 == null || box2 == null)
            {
                return false;
            }
            return (box1.Touches(box2));
        }

        public void AddNodeFromNode(IsmAnalysisNode node)
        {
            m_nodes.Add(node);
        }

        public void RemoveNodeFromNode(IsmAnalysisNode node)
        {
            m_nodes.Remove(node);
        }

        public void AddNodeLine(IsmAnalysisNodeLine nodeLine)
        {
            m_nodeLines.Add(nodeLine);
        }

        public bool NeedsAdjacencyTo(IsmAnalysisMember otherMember)
        {
            if (!PossibleNewAdjacencyWith(otherMember))
            {
                return false;
            }
            List<IsmSolid> mySolids = m_solids;
            List<IsmSolid> otherSolids = otherMember.m_solids;
            // Adjacency is known if any solid on one side if touched by another member.
            // max this (n_1 * n_2) which is kind of heavy compute, but assume n_1 and n_2 are small.
            foreach (IsmSolid mySolid in mySolids)
            {
                foreach (IsmSolid otherSolid in otherSolids)
                {
                    if (mySolid.Touches(otherSolid))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Cheap filters before the pairwise solid test: boxes that do not touch rule out contact,
        /// and pairs that are already adjacent, including a member paired with itself, need no new
        /// link.
        /// </summary>
        private bool PossibleNewAdjacencyWith(IsmAnalysisMember otherMember)
        {
            if (!BoundingBoxesIntersect(otherMember))
            {
                return false;
            }
            if (AdjacentTo(otherMember))
            {
                return false;
            }

            return true;
        }

        // Access to information about what is adjacent to this member.
        private object m_adjacentMembersLock = new object();

        public List<IsmAnalysisMember> AdjacentMembers()
        {
            List<IsmAnalysisMember> adjacentMembers;
            lock (m_adjacentMembersLock)
            {
                // Copies the list under the lock so callers can enumerate the result while other
                // threads add or remove adjacent members.
                adjacentMembers = new List<IsmAnalysisMember>(m_adjacentMembers);
            }
            return adjacentMembers;
        }

        /// <summary>
        /// Unlike IsAdjacentMember, this treats the member as adjacent to itself, so
        /// NeedsAdjacencyTo returns false for a self pairing.
        /// </summary>
        public bool AdjacentTo(IsmAnalysisMember member)
        {
            lock (m_adjacentMembersLock)
            {
                if (member == this)
                { // Members are trivially adjacent to themselves.
                    return true;
                }
                return m_adjacentMembers.Contains(member);
            }
        }

        public void AddAdjacentMember(IsmAnalysisMember member)
        {
            lock (m_adjacentMembersLock)
            {
                // Only this member's list is updated; the other member records the link only
                // through its own call.
                if (!m_adjacentMembers.Contains(member))
                {
                    m_adjacentMembers.Add(member);
                }
            }
        }

        public void RemoveAdjacentMember(IsmAnalysisMember member)
        {
            lock (m_adjacentMembersLock)
            {
                m_adjacentMembers.Remove(member);
            }
        }

        public bool IsAdjacentMember(IsmAnalysisMember member)
        {
            lock (m_adjacentMembersLock)
            {
                return m_adjacentMembers.Contains(member);
            }
        }

        protected void AddSolid(IsmSolid solid)
        {
            // Invalid solids are dropped silently, so m_solids can stay null and
            // CanDoAdjacencyCalcs false even after calls here.
            if (!solid.IsValid())
            {
                return;
            }
            if (m_solids == null)
            {
                m_solids = new List<IsmSolid>();
            }
            m_solids.Add(solid);
        }

        protected MemberType DetermineMemberType()
        {
            return DetermineMemberType(Member);
        }

        protected static MemberType DetermineMemberType(IsmMember member)
        {
            // Support types are checked before curve and surface members, so they take precedence
            // for any object that also passes a later type test.
            if (member is IsmCurveSupport)
            {
                return MemberType.CurveSupport;
            }
            if (member is IsmPointSupport)
            {
                return MemberType.PointSupport;
            }
            if (member is IsmCurveMember)
            {
                var curveMemberUse = ((IsmCurveMember) member).Use;
                // A null Use is treated as None, which maps to OtherCurveMember like the default.
                // VerticalColumn and SlopedColumn both give Column, and ConnectCurve is grouped
                // with Brace.
                switch(curveMemberUse ?? IsmCurveMemberUse.None)
                {
                    case IsmCurveMemberUse.VerticalColumn:
                        return MemberType.Column;
                    case IsmCurveMemberUse.Beam:
                        return MemberType.Beam;
                    case IsmCurveMemberUse.Load:
                        return MemberType.OtherCurveMember;
                    case IsmCurveMemberUse.Brace:
                        return MemberType.Brace;
                    case IsmCurveMemberUse.SlopedColumn:
                        return MemberType.Column;
                    case IsmCurveMemberUse.GenericTruss:
                        return MemberType.OtherCurveMember;
                    case IsmCurveMemberUse.ConnectCurve:
                        return MemberType.Brace;
                    case IsmCurveMemberUse.None:
                        return MemberType.OtherCurveMember;
                    default:
                        return MemberType.OtherCurveMember;
                }
            }
            if (member is IsmSurfaceMember)
            {
                var surfaceMemberUse = ((IsmSurfaceMember) member).Use;
                // A null Use falls back to OtherSurfaceMember; Hole and SwungSlabNormalToGrid are
                // grouped with SurfaceMat as Mat.
                switch(surfaceMemberUse ?? IsmSurfaceMemberUse.None)
                {
                    case IsmSurfaceMemberUse.Load:
                        return MemberType.OtherSurfaceMember;
                    case IsmSurfaceMemberUse.FloorSlab:
                        return MemberType.Slab;
                    case IsmSurfaceMemberUse.SurfaceMat:
                        return MemberType.Mat;
                    case IsmSurfaceMemberUse.Hole:
                        return MemberType.Mat;
                    case IsmSurfaceMemberUse.SwungSlabNormalToGrid:
                        return MemberType.Mat;
                    case IsmSurfaceMemberUse.Wall:
                        return MemberType.Wall;
                    case IsmSurfaceMemberUse.None:
                        return MemberType.OtherSurfaceMember;
                    default:
                        return MemberType.OtherSurfaceMember;
                }
            }
            // Members that are neither supports, curve members nor surface members reach this
            // error call; Unset is returned only if the call comes back.
            IsmExceptionHelper.ThrowInternalError("Unknown IsmMember type");
            return MemberType.Unset;
        }

        protected MemberLocation DetermineAnalysisLocation()
        {
            return DetermineAnalysisLocation(this.DetermineMemberType());
        }

        protected static MemberLocation DetermineAnalysisLocation(MemberType memberType)
        {
            bool generateNodesAtCentroid = false;
            // The variable is read on every call, so a change affects later calls within a running
            // process. Only the trimmed value "1" forces centroid placement for all types; any
            // other value falls through to the per-type choice.
            string value = System.Environment.GetEnvironmentVariable("ISM_NODE_GENERATION_AT_CENTROID");
            if (!String.IsNullOrEmpty(value))
            {
                value = value.Trim();
                if (value == "1")
                {
                    generateNodesAtCentroid = true;
                }
            }
            if (generateNodesAtCentroid)
            {
                return MemberLocation.Centroid;
            }
            // For example, Beam gives MemberLine and Column gives Centroid; Unset reaches the
            // default and also gives Centroid.
            switch (memberType)
            {
                case MemberType.Slab:
                case MemberType.Mat:
                case MemberType.OtherSurfaceMember:
                case MemberType.Beam:
                case MemberType.OtherCurveMember:
                case MemberType.CurveSupport:
                case MemberType.PointSupport:
                    return MemberLocation.MemberLine;
                case MemberType.Column:
                case MemberType.Wall:
                case MemberType.Brace:
                    return MemberLocation.Centroid;
				default:
					return MemberLocation.Centroid;
            }
        }

        protected static MemberLocation DetermineAnalysisLocation(IsmMember member)
        {
            return DetermineAnalysisLocation(DetermineMemberType(member));
        }

        // Comparator of analysis members.
        public static int Compare(IsmAnalysisMember member1, IsmAnalysisMember member2)
        {
            // Type decides first: Column (3) against Beam (6) gives 3 - 6 = -3, so the column
            // sorts first. Each comparison classifies both members again, so an unknown member
            // type reaches the error call here too.
            int typeCmp = MemberTypeCompare(member1, member2);
            if (typeCmp != 0)
            {
                return typeCmp;
            }
            double dimension1 = member1.CharacteristicDimension;
            double dimension2 = member2.CharacteristicDimension;
            // Reversed on purpose so that larger members come first: dimensions 0.5 and 2.0 return
            // 1, placing the 2.0 member ahead.
            if (dimension1 < dimension2)
            {
                return 1;
            }
            if (dimension1 > dimension2)
            {
                return -1;
            }
            // Reached only when the two dimensions are exactly equal; Ids are compared with
            // invariant culture, so the order does not depend on the current thread's culture.
            return String.Compare(member1.Member.Id, member2.Member.Id, StringComparison.InvariantCulture);
        }

        private static int MemberTypeCompare(IsmAnalysisMember member1, IsmAnalysisMember member2)
        {
            MemberType memberType1 = member1.DetermineMemberType();
            MemberType memberType2 = member2.DetermineMemberType();
            return (int)memberType1 - (int)memberType2; // uses the MemberType enum's integer encoding.
        }
    }
}
