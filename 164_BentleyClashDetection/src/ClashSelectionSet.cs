/*
 * Holds a selection of result groups and individual clashes and applies operations to all of it
 * together. Both constructors leave the group and clash lists non-null, so the members can iterate
 * them without checks. AddToGroup first runs ValidateAddToGroup, which can refuse the move and
 * show an error, and only then re-parents each selected group and clash under the target.
 * GetAllNestedClashes flattens the selection into one array, which is built on its first call and
 * cached in m_nestedClashes for later calls.
 */
using System;
using System.Collections.Generic;
using Bentley.MstnPlatformNET;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Provides high-level operations (such as merging) on a set of groups and clashes
    /// </summary>
    public class ClashSelectionSet
    {
        /// <summary>
        /// Selected groups and clashes are never null after construction. A list given to the
        /// second constructor is kept by reference, so later edits by the caller show through.
        /// </summary>
        List<InterferenceResultGroup> m_groups;
        List<InterferenceResult> m_clashes;
        /// <summary>
        /// Group that currently owns the selected clashes, or null when they sit at the top level
        /// of a result list; it is handed to AddChildResult with every clash.
        /// </summary>
        InterferenceResultGroup m_parentOfClashes;
        /// <summary>
        /// Cache for GetAllNestedClashes, null until that method first runs and then returned as
        /// is.
        /// </summary>
        InterferenceResult[] m_nestedClashes;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="selectedGroup">The selected group</param>
        public ClashSelectionSet(InterferenceResultGroup selectedGroup)
        {
            m_parentOfClashes = null;
            m_nestedClashes = null;

            m_groups = new List<InterferenceResultGroup>();
            m_groups.Add(selectedGroup);
            m_clashes = new List<InterferenceResult>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="selectedGroups">The selected groups</param>
        /// <param name="selectedClashes">The selected clashes</param>
        /// <param name="parentOfClashes">Owner of the clashes. Null if clash is top-level result in an InterferenceResultList</param>
        public ClashSelectionSet(List<InterferenceResultGroup> selectedGroups, List<InterferenceResult> selectedClashes, InterferenceResultGroup parentOfClashes)
        {
            m_parentOfClashes = parentOfClashes;
            m_nestedClashes = null;

            List<InterferenceResult> clashes;
            List<InterferenceResultGroup> groups;
            // Null arguments become empty lists, so Count, AddToGroup and the other members never
            // meet a null list.
            if (null != selectedGroups)
                groups = selectedGroups;
            else
                groups = new List<InterferenceResultGroup>();

            if (null != selectedClashes)
                clashes = selectedClashes;
            else
                clashes = new List<InterferenceResult>();

            m_groups = groups;
            m_clashes = clashes;
        }

        public List<InterferenceResultGroup> Groups
        {
            get
            { return m_groups; }
        }

        public List<InterferenceResult> Clashes
        {
            get
            { return m_clashes; }
        }

        public InterferenceResultGroup ParentOfClashes
        {
            get
            { return m_parentOfClashes; }
        }

        public int Count
        {
            get
            { return m_groups.Count + m_clashes.Count; }
        }

        /// <summary>
        /// Merge the set with the specified target group
        /// </summary>
        /// <param name="targetGroup">The target group</param>
        public bool AddToGroup(InterferenceResultGroup targetGroup)
        {
            if (!ValidateAddToGroup(targetGroup))
                return false;

            foreach (InterferenceResultGroup g in m_groups)
            {
                // The target may itself be part of the selection, and skipping it keeps a group
                // from being added as its own child.
                if (g != targetGroup)
                {
                    targetGroup.AddChildGroup(g);
                }
            }

            foreach (InterferenceResult c in m_clashes)
            {
                targetGroup.AddChildResult(c, m_parentOfClashes);
            }

            return true;
        }

        public InterferenceResult[] GetAllNestedClashes()
        {
            if (null != m_nestedClashes)
                return m_nestedClashes;

            // Starts from a copy of the directly selected clashes so the cached array does not
            // share m_clashes, then lets GetNestedResults add to it from the selected groups.
            List<InterferenceResult> allClashes = new List<InterferenceResult>(m_clashes);
            InterferenceResultGroup.GetNestedResults(allClashes, m_groups);
            m_nestedClashes = new InterferenceResult[allClashes.Count];
            allClashes.CopyTo(m_nestedClashes);

            return m_nestedClashes;
        }

        public InterferenceResultBase GetFirstGroupOrClash()
        {
            // Groups take precedence. With two groups and three clashes this returns the first
            // group, with no groups it returns the first clash, and an empty selection gives null.
            if (m_groups.Count > 0)
                return m_groups[0];
            if (m_clashes.Count > 0)
                return m_clashes[0];
            return null;
        }

        bool ValidateAddToGroup(InterferenceResultGroup targetGroup)
        {
            string targetGroupName = targetGroup.GetName();
            foreach (InterferenceResultGroup group in m_groups)
            {
                // Making a group a child of one of its own descendants would create a cycle. The
                // check stops at the first selected group that is an ancestor of the target,
                // reports both names and fails.
                if (group != targetGroup && group.IsAncestorOf(targetGroup))
                {
                    object[] messageParams = new object[2];
                    messageParams[0] = group.GetName();
                    messageParams[1] = targetGroupName;
                    Utility.ShowErrorMessage("Message_CannotMakeGroupDescendant", "Message_CannotMakeGroupDescendantDetails", true, messageParams);
                    return false;
                }
            }
            return true;
        }


    }
}
