using System;
using System.Collections.Generic;

namespace Bentley.ClashDetection
{
    //----------------------------------------------------------------------------+
    //! \brief Produces groups.
    //! \details A strategy that populates child report groups according to common elements
    //! from parent report group.
    //----------------------------------------------------------------------------+
    public partial class CommonElementGroupProvider : GroupProviderBase
    {
        //----------------------------------------------------------------------------+
        //! \brief Produces a group for the interference passed in by checking common elements.
        //! \param childGroup The created group.
        //! \param result Produce a group for this result.
        //! \param parentGroup The parent group that is about to receive the newly created group.
        //! \returns True if a child group was created, false if not.
        //----------------------------------------------------------------------------+
        public override bool GroupResult(ref InterferenceResultGroup childGroup, InterferenceResultGroup parentGroup, InterferenceResult result)
        {
            // Collects every sibling that shares an element with result, including result itself,
            // so a result found in the parent always yields at least one match.
            List<InterferenceResult> results = new List<InterferenceResult>();
            foreach (InterferenceResult interferenceResult in parentGroup.GetChildResults())
            {
                if (m_groupByElementA)
                {
                    // With grouping by A, the result's A path is matched against both sides of
                    // each sibling, because the same element may be on either side.
                    if (0 == String.Compare(result.PersistentPathA, interferenceResult.PersistentPathA) ||
                        0 == String.Compare(result.PersistentPathA, interferenceResult.PersistentPathB))
                    {
                        results.Add(interferenceResult);
                        // continue avoids adding a sibling twice when both the A and B checks
                        // would match.
                        continue;
                    }
                }

                if (m_groupByElementB)
                {
                    if (0 == String.Compare(result.PersistentPathB, interferenceResult.PersistentPathA) ||
                        0 == String.Compare(result.PersistentPathB, interferenceResult.PersistentPathB))
                    {
                        results.Add(interferenceResult);
                        continue;
                    }
                }
            }

            // No match means result is not a child of parentGroup, since result would match itself
            // under either grouping option; with neither option set this also throws.
            if (results.Count == 0)
            {
                throw new ApplicationException("The passed in result was not in the parentGroup");
            }

            childGroup = parentGroup.CreateChildGroup(results);
            // The name is chosen after the group is created, so the uniqueness check must account
            // for the new child already being under the parent.
            childGroup.SetName(InterferenceResultGroup.GetUniqueDefaultNameForNewChildGroup(parentGroup));
            return true;
        }
    }
}
