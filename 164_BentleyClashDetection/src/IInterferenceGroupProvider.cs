namespace Bentley.ClashDetection
{
    //----------------------------------------------------------------------------+
    //! \brief Produces groups.
    //! \details
    //! An instance of this interface is asked to produce groups. The group may be placed anywhere,
    //! but will typically be under the passed in parent group.
    //----------------------------------------------------------------------------+
    public interface IInterferenceGroupProvider
    {
        //----------------------------------------------------------------------------+
        //! \brief Produces a group for the interference passed in.
        //! \param childGroup The created group.
        //! \param result Produce a group for this result.
        //! \param parentGroup The parent group that is about to receive the newly created group.
        //! \returns True if a child group was created, false if not.
        //----------------------------------------------------------------------------+
        bool GroupResult(ref InterferenceResultGroup childGroup, InterferenceResultGroup parentGroup, InterferenceResult result);

        //----------------------------------------------------------------------------+
        //! \brief Produces a group for the all the results in the passed in parent group.
        //! \param parentGroup The parent group to which to add all results to the appropreate subgroups.
        //! \returns True if child groups were created, false if not.
        //----------------------------------------------------------------------------+
        bool GroupAllResults(InterferenceResultGroup parentGroup);
    }
}
