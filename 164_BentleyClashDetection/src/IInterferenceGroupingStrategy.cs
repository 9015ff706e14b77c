namespace Bentley.ClashDetection
{
    //----------------------------------------------------------------------------+
    //! \brief Represents an interface for grouping strategy, given an interference report view,
    //!        this interface will calculate and output a list of child groups, whose result hits
    //!        are distrubted according to its result grouping criteria.
    //----------------------------------------------------------------------------+
    public interface IInterferenceGroupingStrategy
    {
        //----------------------------------------------------------------------------+
        //! \brief Update an InterferenceResultView, dividing its direct results into child groups.
        //! \remarks a strategy to group clash detection results according to its criteria. In case
        //!         an inplace grouping is used, the provided result view will be cleaned up and updated
        //!         with evaluated child groups, otherwise a new result view will be created to hold the
        //!         grouped results.
        //! \param view an ClashDetection view, where its direct child results will be grouped per a grouping description
        //! \returns True if grouping succeeds otherwise return false;
        //----------------------------------------------------------------------------+
        bool UpdateView(InterferenceResultView view);
    }
}
