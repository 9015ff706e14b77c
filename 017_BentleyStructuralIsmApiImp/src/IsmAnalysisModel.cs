/*
 * Holds analysis nodes and members in two lists, each exposed through a read-only view. The views
 * are created once in the constructor and wrap the lists without copying them, so they reflect
 * later additions and removals. Callers add members and add or remove nodes; the Debug_ methods
 * are compiled in only when DEBUG is defined.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
    internal class IsmAnalysisModel
    {

        private List<IsmAnalysisNode> m_nodes;
        /// <summary>
        /// Wraps m_nodes and always shows the list's current content.
        /// </summary>
        private ReadOnlyCollection<IsmAnalysisNode> m_readOnlyNodes;

        private List<IsmAnalysisMember> m_members;
        private ReadOnlyCollection<IsmAnalysisMember> m_readOnlyMembers;

        public ReadOnlyCollection<IsmAnalysisNode> Nodes
        {
            get
            {
                return m_readOnlyNodes;
            }
        }
        public ReadOnlyCollection<IsmAnalysisMember> Members
        {
            get
            {
                return m_readOnlyMembers;
            }
        }

        public IsmAnalysisModel()
        {
            m_nodes = new List<IsmAnalysisNode>();
            m_readOnlyNodes = m_nodes.AsReadOnly();

            m_members = new List<IsmAnalysisMember>();
            m_readOnlyMembers = m_members.AsReadOnly();
        }

        /// <summary>
        /// Adds in the order given, with no duplicate check, so a member added twice appears twice
        /// in Members.
        /// </summary>
        public void AddMembers(IList<IsmAnalysisMember> members)
        {
            foreach (IsmAnalysisMember member in members)
            {
                AddMember(member);
            }
        }
        public void AddMember(IsmAnalysisMember member)
        {
            m_members.Add(member);
        }
        public void AddNode(IsmAnalysisNode node)
        {
            m_nodes.Add(node);
        }
        /// <summary>
        /// List.Remove drops only the first matching occurrence and does nothing if the node is
        /// absent.
        /// </summary>
        public void RemoveNode(IsmAnalysisNode node)
        {
            m_nodes.Remove(node);
        }
        /// <summary>
        /// A node listed twice in the argument removes two occurrences.
        /// </summary>
        public void RemoveNodes(IList<IsmAnalysisNode> nodes)
        {
            foreach (IsmAnalysisNode node in nodes)
            {
                RemoveNode(node);
            }
        }
        public void AddNodes(IList<IsmAnalysisNode> nodes)
        {
            foreach (IsmAnalysisNode node in nodes)
            {
                AddNode(node);
            }
        }


        /// <summary>
        /// Because of Conditional("DEBUG"), calls to these checks, argument evaluation included,
        /// are removed from builds without DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public void Debug_CheckDataConsistency()
        {
            foreach (IsmAnalysisNode node in Nodes)
            {
                foreach (IsmAnalysisMember memberThatShouldRefer in node.Members)
                {
                }
            }
            foreach (IsmAnalysisMember member in Members)
            {
                foreach (IsmAnalysisNode nodeThatShouldRefer in member.Nodes)
                {
                }
            }
        }
        [Conditional("DEBUG")]
        public void Debug_CheckNodeInModel(IsmAnalysisNode node)
        {
        }
        [Conditional("DEBUG")]
        public void Debug_CheckMemberInModel(IsmAnalysisMember member)
        {
        }
        [Conditional("DEBUG")]
        public void Debug_CheckNodeInMember(IsmAnalysisNode node, IsmAnalysisMember member)
        {
        }

        [Conditional("DEBUG")]
        public void Debug_CheckMemberInNode(IsmAnalysisMember member, IsmAnalysisNode node)
        {
        }



    }

}
