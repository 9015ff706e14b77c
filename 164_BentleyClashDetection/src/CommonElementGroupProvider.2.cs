using System;
using System.Collections.Generic;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Implements a grouping scheme wherein interferences are grouped according
    /// to what elements they have in common.
    /// </summary>
    public class CommonElementGroupProvider : GroupProviderBase
    {

        /// <summary>
        /// Implements grouping by common-element.
        /// </summary>
        /// <param name="childGroup">An interference result group that will be created according to what elements the result has that are in common with all other results in the given group</param>
        /// <param name="parentGroup">The given interference result group</param>
        /// <param name="result">The result to be added to (or to initialize) the new group</param>
        public override bool GroupResult(out InterferenceResultGroup childGroup, InterferenceResultGroup parentGroup, InterferenceResult result)
        {
            // Collects every child of parentGroup that shares element A or B with the given
            // result; a result matched on both flags is still added once.
            List<InterferenceResult> l_resultsForNewGroup = new List<InterferenceResult>();

            foreach (InterferenceResult l_result in parentGroup.GetChildResults())
            {
                // With both flags off nothing can match, so the call always throws below.
                if (m_groupByElementA)
                {
                    // Element A of the chosen result may appear on either side of another result,
                    // so both paths are compared.
                    if (0 == string.Compare(result.PersistentPathA, l_result.PersistentPathA) ||
                        0 == string.Compare(result.PersistentPathA, l_result.PersistentPathB))
                    {
                        l_resultsForNewGroup.Add(l_result);
                        // The continue keeps a result matched on element A from being added a
                        // second time by the element B check.
                        continue;   // rather than pile up exceptions... we just add in as many results as possible
                    }
                }

                if (m_groupByElementB)
                {
                    if (0 == string.Compare(result.PersistentPathB, l_result.PersistentPathA) ||
                        0 == string.Compare(result.PersistentPathB, l_result.PersistentPathB))
                    {
                        l_resultsForNewGroup.Add(l_result);
                        continue;   // rather than pile up exceptions... we just add in as many results as possible
                    }
                }
            }

            // The chosen result normally matches itself, so an empty list means it was not under
            // parentGroup or no grouping flag is set.
            if (l_resultsForNewGroup.Count == 0)
            {
                throw new ApplicationException("The passed in result was not in the parentGroup");
            }

            // if we did not find the result in the existing parent group, this will throw.
            childGroup = parentGroup.CreateChildGroup(l_resultsForNewGroup);
            // The name is taken from parentGroup after the child exists, so it differs from its
            // siblings' names.
            childGroup.SetName(InterferenceResultGroup.GetUniqueDefaultNameForNewChildGroup(parentGroup));
            return true;
        }
    }
}
