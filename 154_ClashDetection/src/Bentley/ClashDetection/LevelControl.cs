using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.Interop.MicroStationDGN;

namespace Bentley.ClashDetection
    {
    /**************************************************************************//**
        @ingroup GROUP_ElementSet
        Managed wrapper for an ElementSetCreatorPanel tool used for
        displaying level and level filter criteria.
    ******************************************************************************/
    sealed internal class LevelControl :
            TableLayoutPanel
        {
        CriteriaListBox                     m_LevelListBox;
        LevelFilterPopup                    m_Filter;

        CriteriaItemCache                   m_Cache;

        /**********************************************************************//**
            Callback fired when the filter selector changes. Loads all the levels
            associated with this filter.
        **************************************************************************/
        void FilterChanged ( object sender, System.EventArgs e )
            {
            // Reloading assumes the popup always has a selected value, because a null
            // SelectedValue would throw here.
            LoadLevels ( m_Filter.SelectedValue.Id );
            }


        void LoadLevels ( uint filter )
            {
            if ( ~0u == filter )
                {
                m_LevelListBox.LoadFrom ( m_Cache.GetCache ( CriteriaType.Level ) );
                }
            else
                {
                // A specific filter builds a temporary cache each time instead of using the shared
                // one. The filtered list is never kept in CriteriaItemCache.
                LevelCriteriaCache levelCache = new LevelCriteriaCache ( filter );
                levelCache.VisitOnlyDisplayInListModels = true;
                levelCache.Update ();

                m_LevelListBox.LoadFrom ( levelCache );
                }
            }

        /**********************************************************************//**
            Constructor

            Layout of  LevelControl

                    -----------------
                    |   filters     |
                    |---------------|
                    |               |
                    |               |
        2 rows      |  level list   |
                    |               |
                    |               |
                    -----------------
                    one column

          Each of those elements is docked, so the resize of
          levelControl will force redraw of the internal controls
        **************************************************************************/
        public         LevelControl ( ElementSetCreatorPanel
                                       pParent )
            {
            bool loaded = false;

            try
                {
                Size mysize = Utility.GetPreferredIconSize ();

                m_Cache        = pParent.Dialog.CriteriaCache;

                SuspendLayout ();

                RowCount      = 2;
                ColumnCount   = 1;
                Dock          = DockStyle.Fill;

                m_Filter   = new LevelFilterPopup();
                m_Filter.Dock           = DockStyle.Top;
                // The handler is attached before the list box exists, so any change event fired in
                // between would reach a null m_LevelListBox.
                m_Filter.SelectedValueChanged += this.FilterChanged;

                Controls.Add ( m_Filter, 0, 0 );

                if ( false == FeatureAspectDependencies.LevelFiltersAllowed )
                    m_Filter.Visible = false;

                m_LevelListBox       = new CriteriaListBox();
                m_LevelListBox.ContextMenuStrip = new CriteriaSourceContextMenuStrip ( m_LevelListBox );

                m_LevelListBox.Dock = DockStyle.Fill;
                // The first load is done directly, since setting up the popup may not raise
                // SelectedValueChanged.
                LoadLevels ( m_Filter.SelectedValue.Id );

                Controls.Add ( m_LevelListBox, 0 , 1 );

                ResumeLayout ();
                loaded = true;
                }
            finally
                {
                if ( false == loaded )
                    Dispose (true);
                }
            }

        public void Update ()
            {
            LevelFilter    stubFilter     = null;

	        // Iterate through ALL of the filters and see if we can match the 
            // stored summary filter name to a filter we possess.
	        // The stored one could be a temporary, just updated filter, never
	        // to be seen again.
            foreach ( LevelFilter l in LevelFilterForm.GetFilterList () )
                {
                // Matching is by name and the last match wins, so the id of a renamed or recreated
                // filter can differ from the one selected.
                if ( m_Filter.SelectedValue.Name.Equals ( l.Name ) )
                    stubFilter = l;
                }

	        // If we could NOT find a 'match', then choose "none".
            if ( null == stubFilter )
                {
                stubFilter = LevelFilterForm.GetNoneFilter ();
                }

            // When the name and the id are both unchanged, only the levels are reloaded. Otherwise
            // the popup is re-pointed, and its change event is expected to trigger the reload.
            if (    stubFilter.Name.Equals ( m_Filter.SelectedValue.Name )
                 && stubFilter.Id   ==       m_Filter.SelectedValue.Id     )
                    {
                    // If we are here, we didn't find an updated summary 
                    // filter. If we did, then we would want to search the
		            // combo box for that new item, and we would also 
		            // have to re-set the levels list.
                    //
                    // If we are here, we DID NOT need to update either of
                    // those.

                    LoadLevels ( m_Filter.SelectedValue.Id );
                    }
            else
                {
                m_Filter.SelectedValue = stubFilter;
                }
            }

        }


    } // namespace
