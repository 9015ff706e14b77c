/*
 * Shows the child groups and clashes of one active group in an ECGridControl and turns grid
 * activity into this control's own events. Initialize tears down the previous grid, observer and
 * handlers. It then builds one instance list, with groups first and clashes after, wraps it in an
 * in-memory content model adapter, and attaches an observer and a controller that send selection
 * and menu events back here. The current selection is cached as a ClashSelectionSet until the
 * controller reports a change. That same set is the payload when rows are dragged, and dropping it
 * on a group row, or on empty space for the active group, raises DragAndDropCompleted. A suspend
 * flag mutes SelectionChanged while the model loads and while the code reselects rows itself.
 */
namespace Bentley.ClashDetection
    {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Session;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.UI;
    using Bentley.EC.Controls;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Presentation.Image;
    using Bentley.EC.Presentation.View;

    /// <summary>
    /// A ResultsListPanel which contains the actual result list.
    /// </summary>
    internal class ResultsListPanel : UserControl
        {
        /// <summary>
        /// AddGridControl creates this grid and RemoveGridControl disposes it, so every Initialize
        /// call works on a fresh instance; handlers hooked on the old grid go away with it.
        /// </summary>
        private ECGridControl m_resultsGrid;
        private ECSession m_ecSession;
        /// <summary>
        /// Supplies the export and child-group activation operations that this panel subscribes to
        /// or triggers.
        /// </summary>
        private ViewerState m_viewerState;

        /// <summary>
        /// Forwarded when a property value changes on any clash or group instance currently listed;
        /// clash changes raise the first event and group changes the second.
        /// </summary>
        internal delegate void ECPropertyValueChangedDelegate (object sender, ECPropertyValueChangedEventArgs e);
        internal event ECPropertyValueChangedDelegate ClashPropertyValueChanged;
        internal event ECPropertyValueChangedDelegate GroupPropertyValueChanged;

        internal delegate void SelectionChangedDelegate (object sender, System.EventArgs e);
        /// <summary>
        /// Raised after the controller reports a selection change, unless the suspend flag is set;
        /// by then the cached selection set has been cleared, so listeners that call
        /// GetSelectionSet get the new selection.
        /// </summary>
        internal event SelectionChangedDelegate SelectionChanged;

        internal delegate void DragAndDropCompletedDelegate (object sender, DragAndDropEventArgs e);
        /// <summary>
        /// Raised once per accepted drop, carrying the dragged set and the target group.
        /// </summary>
        internal event DragAndDropCompletedDelegate DragAndDropCompleted;

        internal delegate void RightClickMenuRequestedDelegate (object sender, MenuEventArgs e);
        /// <summary>
        /// Raised for both cell and row-header context menus, passing the controller's
        /// MenuEventArgs unchanged so listeners can fill or change that menu.
        /// </summary>
        internal event RightClickMenuRequestedDelegate RightClickMenuRequested;

        /// <summary>
        /// Drag threshold around the last mouse-down; Rectangle.Empty means no drag is pending, and
        /// CleanupDragArtifacts resets it to that.
        /// </summary>
        private Rectangle m_dragBoxFromMouseDown;
        /// <summary>
        /// Row currently painted as drop target, or null; DehiliteDragTarget uses it to restore the
        /// colours.
        /// </summary>
        private DataGridViewRow m_previousDropTargetRow;

        /// <summary>
        /// Created in Initialize and disposed in InitializeResources; many members return early
        /// while it is null.
        /// </summary>
        private ContentModelObserverGrid m_resultsObserver;
        private ContentModelControllerGrid m_resultsController;
        /// <summary>
        /// Kept across Initialize calls: it is created only when null, so column changes made
        /// through AddPropertyToGrid persist until Dispose saves it.
        /// </summary>
        private ContentGroup m_contentGroup;

        /// <summary>
        /// Group whose children are listed; it is also the drop target when nothing is under the
        /// cursor.
        /// </summary>
        private InterferenceResultGroup m_activeGroup;
        private ReadOnlyInterferenceResultGroupCollection m_groups;
        private ReadOnlyInterferenceResultCollection m_clashes;

        /// <summary>
        /// Instance lists taken from the child collections; InitializeResources detaches handlers
        /// from them before nulling them.
        /// </summary>
        private IList<IECInstance> m_clashInstances;
        private IList<IECInstance> m_groupInstances;
        /// <summary>
        /// Groups followed by clashes; its count is used as the row count for next, previous and
        /// first navigation.
        /// </summary>
        private List<IECInstance> m_allInstances;

        /// <summary>
        /// Used by the Gps and Excel exports and as a last source of a sample instance in
        /// InitializeContentGroup.
        /// </summary>
        private InterferenceReport m_report;

        /// <summary>
        /// Cached selection, built lazily by GetSelectionSet and set back to null on every reported
        /// selection change and in Initialize.
        /// </summary>
        private ClashSelectionSet m_selectionSet;
        /// <summary>
        /// Row indices saved by BackupSelection for RestoreSelection; restore is by position, not
        /// by instance.
        /// </summary>
        private List<int> m_backedupSelection;
        /// <summary>
        /// While true, resultsController_SelectionChanged does nothing, including not clearing the
        /// cached selection set.
        /// </summary>
        private bool m_suspendSelectionChangedEvents = false;

        /// <summary>
        /// Constructs this ResultsListPanel.
        /// </summary>
        internal ResultsListPanel (ViewerState viewerState)
            {
            m_viewerState = viewerState;
            // Both export handlers run on completion of the viewer operation and use this panel's
            // report and content group, so the exports reflect whatever this panel last loaded.
            m_viewerState.ExportResultsToExcel.OnDone += new ViewerOperationEventHandler<ExportOperationArgs>(ExportResultsToExcel_OnDone);
            m_viewerState.ExportResultsToGps.OnDone += new ViewerOperationEventHandler<ExportOperationArgs>(ExportResultsToGps_OnDone);

            m_ecSession = SessionManager.CreateSession ();
            // Layout is suspended around adding the grid so the docked control is laid out once.
            SuspendLayout ();
            AddGridControl ();
            ResumeLayout ();
            }

        private void AddGridControl ()
            {
            // The grid fills the panel and shows row numbers only when ConfigHelper.Debug is set.
            m_resultsGrid = new ECGridControl ();
            m_resultsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            m_resultsGrid.PagingControlVisible = false;
            m_resultsGrid.ShowModifiedImage = false;
            m_resultsGrid.ShowRowNumbers = ConfigHelper.Debug;
            m_resultsGrid.FilterVisible = true;
            // Drop is enabled on both the wrapper and its inner DataGridView, because the drag
            // handlers below are attached to the inner Grid.
            m_resultsGrid.AllowDrop = true;
            m_resultsGrid.Grid.AllowDrop = true;

            // All mouse, drag and tooltip handling works on the inner DataGridView, not on the
            // ECGridControl wrapper.
            m_resultsGrid.Grid.CellDoubleClick += new DataGridViewCellEventHandler (Grid_CellDoubleClick);
            m_resultsGrid.Grid.CellMouseDown += new DataGridViewCellMouseEventHandler (Grid_CellMouseDown);
            m_resultsGrid.Grid.QueryContinueDrag += new QueryContinueDragEventHandler (Grid_QueryContinueDrag);
            m_resultsGrid.Grid.CellMouseUp += new DataGridViewCellMouseEventHandler (Grid_CellMouseUp);
            m_resultsGrid.Grid.CellMouseMove += new DataGridViewCellMouseEventHandler (Grid_CellMouseMove);
            m_resultsGrid.Grid.GiveFeedback += new GiveFeedbackEventHandler (Grid_GiveFeedback);
            m_resultsGrid.Grid.DragOver += new DragEventHandler (Grid_DragOver);
            m_resultsGrid.Grid.DragDrop += new DragEventHandler (Grid_DragDrop);
            m_resultsGrid.Grid.DragLeave += new EventHandler (Grid_DragLeave);
            m_resultsGrid.Grid.DragEnter += new DragEventHandler (Grid_DragEnter);
            m_resultsGrid.Grid.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler (Grid_CellToolTipTextNeeded);

            Controls.Add (m_resultsGrid);
            }

        private void Grid_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
            {
            // Tooltips are supplied only for group rows; clash rows and negative indices leave the
            // default tooltip untouched.
            InterferenceResultGroup group = GetGroupFromRowIndex (e.RowIndex);
            if (null == group)
                return;

            e.ToolTipText = group.GetToolTipText ();
            }

        #region Drag and Drop

        private void Grid_DragEnter (object sender, DragEventArgs e)
            {
            // Accepts whatever the source offers on entry; Grid_DragOver then narrows it per
            // position and payload.
            e.Effect = e.AllowedEffect;
            }

        private void Grid_DragLeave (object sender, EventArgs e)
            {
            CleanupDragArtifacts ();
            }

        private void Grid_DragDrop (object sender, DragEventArgs e)
            {
            #region Get data from drop
            // Only a ClashSelectionSet payload is accepted, and every exit path calls
            // CleanupDragArtifacts so neither the highlight nor the drag box outlives the drop.
            if (!e.Data.GetDataPresent (typeof (ClashSelectionSet)))
                {
                CleanupDragArtifacts ();
                return;
                }

            ClashSelectionSet set = (ClashSelectionSet)e.Data.GetData (typeof (ClashSelectionSet));
            if (null == set)
                {
                CleanupDragArtifacts ();
                return;
                }

            // Empty space below the rows yields the active group; a clash row yields null, so
            // dropping onto a clash is ignored.
            InterferenceResultGroup group = GetDragTargetGroup (e);

            if (null == group)
                {
                CleanupDragArtifacts ();
                return;
                }
            #endregion

            // Only raises the event; moving the results into the group is left to the listener.
            if (null != DragAndDropCompleted)
                DragAndDropCompleted (this, new DragAndDropEventArgs (set, group));

            CleanupDragArtifacts ();
            }

        private void HiliteDragTarget (DataGridViewRow dragTargetRow)
            {
            // Uses the system selection colours and remembers the row so a later
            // DehiliteDragTarget can undo it.
            dragTargetRow.DefaultCellStyle.BackColor = SystemColors.Highlight;
            dragTargetRow.DefaultCellStyle.ForeColor = SystemColors.HighlightText;
            m_previousDropTargetRow = dragTargetRow;
            }

        private void DehiliteDragTarget ()
            {
            // Colours are put back only for rows that are not selected, while the remembered row
            // is cleared in every case.
            if (null != m_previousDropTargetRow && ! m_previousDropTargetRow.Selected)
                {
                m_previousDropTargetRow.DefaultCellStyle.BackColor = SystemColors.Window;
                m_previousDropTargetRow.DefaultCellStyle.ForeColor = SystemColors.WindowText;
                }
            m_previousDropTargetRow = null;
            }

        private void Grid_DragOver (object sender, DragEventArgs e)
            {
            // A foreign payload gets no effect and drops any earlier highlight.
            if (!e.Data.GetDataPresent (typeof (ClashSelectionSet)))
                {
                e.Effect = DragDropEffects.None;
                DehiliteDragTarget ();
                return;
                }

            //scroll when at top or bottom of visible area
            Point gridPt = PointToScreen (new Point (m_resultsGrid.Grid.Location.X, m_resultsGrid.Grid.Location.Y));
            // Auto-scroll while dragging, by one row per DragOver event, compared in screen
            // coordinates. For example, with the grid top at screen Y 300, a cursor at Y 330 is
            // within the 40-pixel band, so the view scrolls up if the first displayed row is above
            // 0. Near the bottom, the band is 10 pixels and scrolling stops once the next index
            // would reach RowCount.
            if (e.Y <= gridPt.Y + 40 /* scroll region is 40 pixels high */)
                {
                if (m_resultsGrid.Grid.FirstDisplayedScrollingRowIndex > 0)
                    m_resultsGrid.Grid.FirstDisplayedScrollingRowIndex--;
                }
            else
                {
                Point p = PointToScreen (new Point (m_resultsGrid.Grid.Location.X + m_resultsGrid.Grid.Width, m_resultsGrid.Grid.Location.Y + m_resultsGrid.Grid.Height));
                if (e.Y >= p.Y - 10 /* scroll region is 10 pixels high */ && m_resultsGrid.Grid.FirstDisplayedScrollingRowIndex + 1 < m_resultsGrid.Grid.RowCount)
                    m_resultsGrid.Grid.FirstDisplayedScrollingRowIndex++;
                }
            
            int rowIndex;
            // rowIndex is -1 when the cursor is not over a row, and then the returned row is null.
            DataGridViewRow dragTargetRow = GetDragTargetRow (out rowIndex, e);
            
            // Staying over the same row keeps the existing highlight and skips the work below.
            if (m_previousDropTargetRow == dragTargetRow)
                return;

            DehiliteDragTarget ();

            // The effect is allowed even over non-group rows; Grid_DragDrop decides later whether
            // the drop target is usable.
            e.Effect = e.AllowedEffect;

            // Only group rows are highlighted, so a clash row or empty space shows no target.
            InterferenceResultGroup group = GetGroupFromRowIndex (rowIndex);
            if (null != group)
                HiliteDragTarget (dragTargetRow);
            }

        private InterferenceResultGroup GetGroupFromRowIndex(int rowIndex)
            {
            // Header and empty-space indices are negative and map to no group.
            if (rowIndex < 0)
                return null;

            // The instance is looked up through the observer, so the index follows the grid's
            // current row order rather than m_allInstances.
            IECInstance inst = m_resultsObserver.GetHeavyweightInstanceFromRowIndex (rowIndex);
            // Requires an exact class match with the group class; clash rows return null here.
            if (inst.ClassDefinition != InterferenceResultGroup.GetECClass ())
                return null;

            InterferenceResultGroup group = inst.ReferenceObject as InterferenceResultGroup;

            return group;
            }

        private DataGridViewRow GetDragTargetRow(out int rowIndex, DragEventArgs e)
            {
            // Drag coordinates arrive in screen space and are converted to grid client coordinates
            // for HitTest.
            Point clientPoint = m_resultsGrid.Grid.PointToClient (new Point (e.X, e.Y));
            DataGridView.HitTestInfo hitTestInfo = m_resultsGrid.Grid.HitTest (clientPoint.X, clientPoint.Y);

            rowIndex = hitTestInfo.RowIndex;
            if (rowIndex >= 0)
                return m_resultsGrid.Grid.Rows[rowIndex];

            return null;
            }

        private InterferenceResultGroup GetDragTargetGroup(DragEventArgs e)
            {
            int rowIndex;
            DataGridViewRow dragTarget = GetDragTargetRow (out rowIndex, e);

            // No row under the cursor means the drop goes to the active group.
            if (null == dragTarget)
                return m_activeGroup; // active group

            return GetGroupFromRowIndex (rowIndex);
            }

        private void Grid_GiveFeedback (object sender, GiveFeedbackEventArgs e)
            {
            // Shows the arrow only when the effect includes Move, which is the only effect
            // DoDragDrop offers here; otherwise it shows the No cursor.
            if (DragDropEffects.Move == (e.Effect & DragDropEffects.Move))
                {
                Cursor.Current = Cursors.Arrow;
                }
            else
                {
                Cursor.Current = Cursors.No;
                }
            }

        private void Grid_CellMouseMove (object sender, DataGridViewCellMouseEventArgs e)
            {
            // Drag starts only while the left or right button is held.
            if (0 == (e.Button & MouseButtons.Left) && 0 == (e.Button & MouseButtons.Right))
                return;

            // If the mouse moves outside the rectangle, start the drag.
            if (m_dragBoxFromMouseDown != Rectangle.Empty && !m_dragBoxFromMouseDown.Contains (e.X, e.Y))
                {
                if (null == m_selectionSet)
                    {
                    // if there is no selection set then the user is selecting cells
                    // in the grid, not rows. We cannot yet support that case, because we dont get that
                    // info, all we get from the ECGridControl is information about what rows are
                    // selected.
                    return;
                    }
                // The group check only matters when ConfigHelper.EnableNestedGroups is off; a
                // selection holding only clashes can still be dragged.
                if (!ConfigHelper.EnableNestedGroups && m_selectionSet.Groups.Count > 0)
                    {
                    //nested groups are diabled in this build and we must prevent dragging groups
                    return;
                    }
                
                // The cached selection set itself is the drag data, which Grid_DragDrop and
                // Grid_DragOver detect by its type.
                m_resultsGrid.Grid.DoDragDrop (m_selectionSet, DragDropEffects.Move);
                }
            }

        private void Grid_CellMouseUp (object sender, DataGridViewCellMouseEventArgs e)
            {
            CleanupDragArtifacts ();
            }

        private void Grid_QueryContinueDrag (object sender, QueryContinueDragEventArgs e)
            {
            DataGridView grid = sender as DataGridView;
            if (null != grid)
                {
                // Get the client coordinates of the mouse to cancel the drag
                // when the mouse moves outside of the form's boundaries.
                Form form = grid.FindForm ();
                // Cancels the drag once the cursor leaves the form's rectangle, comparing the form
                // client point against the form size.
                Point formP = form.PointToClient (Control.MousePosition);

                if (formP.X < 0 || formP.X > form.Size.Width || formP.Y < 0 || formP.Y > form.Size.Height)
                    {
                    e.Action = DragAction.Cancel;

                    // The Mouse moved outside the Form
                    CleanupDragArtifacts ();
                    }
                }
            }

        private void Grid_CellMouseDown (object sender, DataGridViewCellMouseEventArgs e)
            {
            // Clicks on the column header row are ignored.
            if (e.RowIndex < 0)
                return;

            // A drag box is armed only when something is selected. For example, with a 4×4
            // DragSize and the mouse at (100, 50), the box runs from (98, 48) with size 4×4, and
            // moving out of it starts the drag.
            int ct = m_resultsObserver.SelectedDisplayItemsCount;
            if (ct > 0)
                {
                Size dragSize = SystemInformation.DragSize;

                // Remember the point where the mouse down occurred. 
                // The DragSize indicates the size that the mouse can move 
                // before a drag event should be started.                
                m_dragBoxFromMouseDown = new Rectangle (
                       new Point (e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)),
                       dragSize);
                }
            else // (0 == ct)
                {
                // Reset the rectangle if nothing is selected.
                CleanupDragArtifacts ();
                }
            }

        private void CleanupDragArtifacts ()
            {
            // Clearing both the drag box and the highlight returns the drag state to idle; all
            // drag exits and mouse-up use this.
            m_dragBoxFromMouseDown = Rectangle.Empty;
            DehiliteDragTarget ();
            }

        #endregion

        private void Grid_CellDoubleClick (object sender, DataGridViewCellEventArgs e)
            {
            // Double-click opens a child group only while the ActivateChildGroup operation is
            // enabled.
            if (! m_viewerState.ActivateChildGroup.Enabled)
                return;

            // The first selected group becomes the group to open; Groups[0] is read without any
            // check other than the Enabled test, so that test must only pass when a group is
            // selected.
            ClashSelectionSet set = GetSelectionSet ();
            InterferenceResultGroup groupParent = set.Groups[0];
            m_viewerState.ActivateChildGroup.Do (new ActivateChildGroupOperationArgs (groupParent));
            }

        private void RemoveGridControl ()
            {
            // Runs only while the grid is still a child, so calling it twice, for example on
            // Dispose after Initialize, does nothing the second time.
            if (Controls.Contains (m_resultsGrid))
                {
                Controls.Remove (m_resultsGrid);
                m_resultsGrid.ClearFilters ();
                m_resultsGrid.Dispose ();
                }
            }

        private void AddInterferenceEventHandlers ()
            {
            // Each clash and group instance gets one of two shared handler methods;
            // RemoveInterferenceEventHandlers must run over the same lists before they are nulled,
            // since removal matches by method and target.
            if (null != m_clashInstances)
                foreach (IECInstance inst in m_clashInstances)
                    inst.ECPropertyValueChanged += new ECPropertyValueChangedHandler (clash_ECPropertyValueChanged);

            if (null != m_groupInstances)
                foreach (IECInstance inst in m_groupInstances)
                    inst.ECPropertyValueChanged += new ECPropertyValueChangedHandler (group_ECPropertyValueChanged);
            }

        private void RemoveInterferenceEventHandlers ()
            {
            if (null != m_clashInstances)
                foreach (IECInstance inst in m_clashInstances)
                    inst.ECPropertyValueChanged -= new ECPropertyValueChangedHandler (clash_ECPropertyValueChanged);

            if (null != m_groupInstances)
                foreach (IECInstance inst in m_groupInstances)
                    inst.ECPropertyValueChanged -= new ECPropertyValueChangedHandler (group_ECPropertyValueChanged);
            }

        protected override void Dispose (bool disposing)
            {
            if (disposing)
                {
                // The content group is saved so its column setup can be reopened by
                // InitializeContentGroup next time.
                if (null != m_contentGroup)
                    {
                    InterferenceSchemaHelper.SaveResultContentGroup (m_contentGroup);
                    m_contentGroup = null;
                    }
                
                // Passing false releases everything without recreating the grid.
                InitializeResources (false);
                }
            base.Dispose (disposing);
            }

        /// <summary>
        /// Resets ECOM, ECObjects, filter and grid control.
        /// </summary>
        private void InitializeResources (bool readdGridControl)
            {
            // Order matters: handlers are detached while the instance lists are still set, and the
            // observer with its paging container is disposed before the lists are dropped.
            RemoveGridControl ();
            
            RemoveInterferenceEventHandlers ();
            
            if (null != m_resultsObserver)
                {
                if (null != m_resultsObserver.PageableContainer)
                    m_resultsObserver.PageableContainer.Dispose ();
                m_resultsObserver.Dispose ();

                m_resultsObserver = null;
                m_resultsController = null;
                }

            // The geo coordinate handler is released here and recreated by Initialize when results
            // exist.
            RemoveGeoCoordinateEventHandler ();
            
            // list references result base objects, so too must be cleared, also
            m_clashInstances = null;
            m_groupInstances = null;
            m_allInstances = null;

            // Initialize passes true so a fresh empty grid is in place even when it later returns
            // early.
            if (readdGridControl)
                AddGridControl ();
            }




        /// <summary>
        /// Null until Initialize has loaded at least one child, and again after
        /// InitializeResources.
        /// </summary>
        internal ContentModelControllerGrid ResultsController
            {
            get { return m_resultsController; }
            }

        /// <summary>
        /// Loads this ResultsListPanel with the child groups and results of the given active group.
        /// </summary>
        internal void Initialize (InterferenceReport report, InterferenceResultGroup activeGroup)
            {
            // The previous grid, observer and handlers are replaced before anything is loaded, and
            // the cached selection is cleared.
            InitializeResources (true);
            ResetSelectionSet ();

            m_activeGroup = activeGroup;
            m_report = report;

            #region disable review controls if there is no result/info available
            // A null group leaves the panel disabled with an empty grid.
            if (null == activeGroup)
                {
                Enabled = false;
                return;
                }

            m_groups = activeGroup.GetChildGroups ();
            m_clashes = activeGroup.GetChildResults ();

            // An active group with no child groups and no clashes also disables the panel.
            if (m_groups.Count + m_clashes.Count == 0)
                {
                Enabled = false;
                return;
                }
            Enabled = true;
            #endregion

            #region add event handlers
            // get instances
            m_clashInstances = m_clashes.GetECInstances ();
            m_groupInstances = m_groups.GetECInstances ();

            //combine instance lists
            m_allInstances = new List<IECInstance> ();
            // Groups come before clashes in the list handed to the adapter.
            m_allInstances.AddRange (m_groupInstances);
            m_allInstances.AddRange (m_clashInstances);

            AddInterferenceEventHandlers ();
            AddGeoCoordinateEventHandler ();
            #endregion

            // The image provider is added once per image service and skipped when one is already
            // registered under that name.
            if (! ImageServiceFactory.GetService ().IsProviderRegistered ("Bentley.ClashDetection.Review"))
                ImageServiceFactory.GetService ().AddProvider (new ClashImageProvider ());

            // Created only on the first load; later loads reuse it, together with any columns
            // added since.
            if (null == m_contentGroup)
                InitializeContentGroup ();

            #region Content GridModel setup with filter event handlers
            RepositoryConnection connection = QueryHelper.GetConnection (false);
            // Uses the repository session when a connection exists, otherwise a new session; the
            // list and its count are handed over as the model's content.
            ContentModelAdapter adapter = new InMemoryContentModelAdapter (m_contentGroup, null != connection ? connection.Session : SessionManager.CreateSession (), m_allInstances.Count, m_allInstances);
            m_resultsObserver = ContentModelObserverGrid.Observe (adapter, m_resultsGrid);
            m_resultsObserver.ChangeTrackingEnabled = false;
            m_resultsObserver.KeepSelectionOnSort = true;
            // These two events bracket every model load with the suspend flag, so the load's own
            // selection changes are not reported.
            m_resultsObserver.BeforeModelLoaded += new EventHandler<System.EventArgs > (resultsObserver_BeforeModelLoaded);
            m_resultsObserver.ModelLoaded += new EventHandler<System.EventArgs > (resultsObserver_ModelLoaded);
            m_resultsObserver.AllowSingleClickSorting = true;

            // if there are any filters defined in the template then show the filter row
            if (AreFiltersDefined (m_contentGroup))
                {
                m_resultsGrid.FilterVisible = true;
                }
            
            // The controller supplies the selection and context-menu events that this panel
            // filters or forwards.
            m_resultsController = ContentModelControllerGrid.Control (m_resultsObserver, false);
            m_resultsController.ColumnMenuRequested += new EventHandler<MenuEventArgs > (resultsController_ColumnMenuRequested);
            m_resultsController.SelectionChanged += new EventHandler<System.EventArgs > (resultsController_SelectionChanged);
            m_resultsController.RowHeaderMenuRequested += new EventHandler<MenuEventArgs > (resultsController_RowHeaderMenuRequested);
            m_resultsController.CellMenuRequested += new EventHandler<MenuEventArgs > (resultsController_CellMenuRequested);
            #endregion

            // A full refresh completes the initial load.
            FullRefresh ();
            }


        private static bool AreFiltersDefined (ContentGroup contentGroup)
            {
            // Returns true as soon as a visible, non-image field has a non-empty filter; a null
            // group or an empty field list gives false.
            if (null == contentGroup)
                return false;

            bool filterDefined = false;
            foreach (FieldDisplayInfo fd in contentGroup.FieldDisplayInfos)
                {
                if (fd.Visible && !fd.IsImageField && fd.Filter != null && fd.Filter.Length > 0)
                    {
                    filterDefined = true;
                    break;
                    }
                }

            return filterDefined;
            }




        private void InitializeContentGroup ()
            {
            // A saved content group is reused when one can be opened.
            m_contentGroup = InterferenceSchemaHelper.OpenResultContentGroup ();

            if (null == m_contentGroup)
                {
                IECInstance instance = null;

                // Otherwise one is created from a sample instance, taking the first clash, then
                // the first group, then the report's first interference; the instance can still be
                // null when none exist.
                if (null != m_clashInstances && m_clashInstances.Count > 0)
                    instance = m_clashInstances[0];
                else if (null != m_groupInstances && m_groupInstances.Count > 0)
                    instance = m_groupInstances[0];
                else if (null != m_report)
                    {
                    ReadOnlyInterferenceResultCollection clashes = m_report.Interferences;
                    if (null != clashes && clashes.Count > 0)
                        instance = clashes[0].GetECInstance();
                    }
                // member & clashGeometry2 properties will not display without proper class name being passed in
                m_contentGroup = InterferenceSchemaHelper.CreateResultContentGroup (m_resultsGrid.Grid.ColumnHeadersDefaultCellStyle.Font, instance);
                }

            // Runs for both opened and newly created content groups, and Reload runs it again
            // before each model reload.
            InterferenceSchemaHelper.InitializeResultContentGroup (m_contentGroup);
            }

        #region Filter event handlers

        /// <summary>
        /// Handles ColumnMenuRequested event. Hides all items but sorting, column, filter and find items.
        /// </summary>
        private void resultsController_ColumnMenuRequested (object sender, MenuEventArgs e)
            {
            #region show only filter on right click context menu
            // Whitelist by item name: separators and the listed sort, column, filter and find
            // items are kept, every other item is hidden, and no item is made visible here.
            foreach (ToolStripItem item in e.ContextMenu.Items)
                {
                bool itemVisible =
                    item is ToolStripSeparator ||
                    item.Name == "SortAscending" ||
                    item.Name == "SortDescending" ||
                    item.Name == "SortMultiColumn" ||
                    item.Name == "ColumnShow" ||
                    item.Name == "ColumnFreeze" ||
                    item.Name == "ColumnUnfreezeAll" ||
                    item.Name == "FilterShow" ||
                    item.Name == "FilterClear" ||
                    item.Name == "CellFind";

                if (!itemVisible)
                    item.Visible = false;
                }
            #endregion
            }

        private void resultsController_CellMenuRequested(object sender, MenuEventArgs e)
            {
            // Cell and row-header menus take the same route to RightClickMenuRequested.
            if (null != RightClickMenuRequested)
                RightClickMenuRequested (this, e); // just pass it along
            }

        private void resultsController_RowHeaderMenuRequested(object sender, MenuEventArgs e)
            {
            if (null != RightClickMenuRequested)
                RightClickMenuRequested (this, e); // just pass it along
            }

        private void clash_ECPropertyValueChanged (object sender, ECPropertyValueChangedEventArgs args)
            {
            // nothing set in plugin at this time changes clash properties.

            if (null != ClashPropertyValueChanged)
                ClashPropertyValueChanged (this, args);
            }

        /// <summary>
        /// Clears the suspend flag set in resultsObserver_BeforeModelLoaded.
        /// </summary>
        private void resultsObserver_ModelLoaded(object sender, EventArgs e)
            {
            ResumeSelectionChangedEvents ();
            }

        private void resultsObserver_BeforeModelLoaded(object sender, EventArgs e)
            {
            SuspendSelectionChangedEvents ();
            }

        private void group_ECPropertyValueChanged (object sender, ECPropertyValueChangedEventArgs e)
            {
            // The refresh is queued with BeginInvoke on the grid's thread rather than run inside
            // the property change notification; when called on that thread, listeners of the
            // forwarded event run before the refresh.
            m_resultsGrid.Grid.BeginInvoke (new FullRefreshDelegate (FullRefresh));

            if (null != GroupPropertyValueChanged)
                GroupPropertyValueChanged (this, e);
            }

        /// <summary>
        /// Delegate type needed to queue FullRefresh through BeginInvoke.
        /// </summary>
        private delegate void FullRefreshDelegate ();

        internal void FullRefresh ()
            {
            m_resultsGrid.FullRefresh ();
            }

        #endregion

        #region Select results

        /// <summary>
        /// Selects specific results in the list.
        /// </summary>
        private bool SelectResultsRow (int index)
            {
            // Out-of-range indices return false with no change to the selection.
            if (index < 0 || index >= m_resultsGrid.Grid.Rows.Count)
                return false;

            m_resultsGrid.Grid.CurrentCell = null;
            DataGridViewRow r = m_resultsGrid.Grid.Rows[index];
            // Adds to the current selection without clearing it, so callers that want a single row
            // clear first.
            r.Selected = true;
            // Scrolls only when the row is hidden and twice its height fits in the panel, for
            // example a 22-pixel row in a 300-pixel panel. Scrolling errors are swallowed, and the
            // row stays selected and true is returned.
            if (! r.Displayed && r.Height * 2 < Height)
                {
                try
                    {
                    m_resultsGrid.Grid.FirstDisplayedScrollingRowIndex = index;
                    }
                catch { } // just igore the scrolling

                }
            return true;
            }

        private bool SelectResult (InterferenceResultBase resultBase)
            {
            if (null == m_resultsObserver)
                return false;

            int indexFound = -1;

            // Linear scan comparing, by reference, the observer's instance for each row with the
            // result's instance; the first match wins.
            int rowcount = m_resultsGrid.Grid.Rows.Count;
            IECInstance resultBaseInstance = resultBase.GetECInstance ();
            for (int i = 0; i < rowcount; ++i)
                {
                if (m_resultsObserver.GetHeavyweightInstanceFromRowIndex (i) == resultBaseInstance)
                    {
                    indexFound = i;
                    break;
                    }
                }

            if (indexFound < 0)
                {
                return false;
                }

            bool found = SelectResultsRow (indexFound);

            return found;
            }

        internal bool SelectResults (IList<InterferenceResultGroup> groups, IList<InterferenceResult> clashes)
            {
            if (null == m_resultsObserver)
                return false;

            bool foundAllResults = true;

            // Selection is cleared first, and a missing result does not stop the rest from being
            // selected.
            ClearSelection ();

            if (null != groups)
                {
                foreach (InterferenceResultGroup group in groups)
                    {
                    if (!SelectResult (group))
                        foundAllResults = false;
                    }
                }
            if (null != clashes)
                {
                foreach (InterferenceResult clash in clashes)
                    {
                    if (!SelectResult (clash))
                        foundAllResults = false;
                    }
                }

            // True only when every given result was found; null or empty lists count as all found.
            return foundAllResults;
            }

        /// <summary>
        /// Clears selection in the list
        /// </summary>
        internal void ClearSelection ()
            {
            m_resultsGrid.Grid.ClearSelection ();
            }

        /// <summary>
        /// Selects the next result. 
        /// If there is a selection then the next result works correctly, otherwise wraps to beginning
        /// Maximum follows, and wraps to 0 if selected past end.
        /// </summary>
        internal void SelectNext ()
            {
            if (null == m_allInstances)
                return;
            if (null == m_resultsObserver)
                return;

            int indexSelected = -1;
            // Takes the last index the observer enumerates and adds one. For example, indices 2
            // then 5 give 6, and with nothing selected -1 becomes 0.
            if (m_resultsObserver.SelectedIndicesCount >= 0)
                {
                foreach (int i in m_resultsObserver.SelectedIndices)
                    {
                    indexSelected = i;
                    }
                ++indexSelected;
                }

            // Past the end wraps to the first row, for example with 10 instances a last selection
            // of 9 gives 10 and then 0.
            if (indexSelected >= m_allInstances.Count || indexSelected < 0)
                {
                if (m_allInstances.Count > 0)
                    indexSelected = 0; // wraps
                }

            if (indexSelected >= 0)
                {
                // The clear is done with the flag set, so it is not reported; the following
                // SelectResultsRow runs after the flag is cleared.
                SuspendSelectionChangedEvents ();
                m_resultsGrid.Grid.ClearSelection ();
                ResumeSelectionChangedEvents ();
                SelectResultsRow (indexSelected);
                }
            }

        /// <summary>
        /// Selects the previous result.
        /// If there is a selection then the next result works correctly, otherwise wraps to end
        /// Minimum precedes, and wraps to max if selected past 0.
        /// </summary>
        internal void SelectPrevious ()
            {
            if (null == m_allInstances)
                return;
            if (null == m_resultsObserver)
                return;

            int indexSelected = -1;
            if (m_resultsObserver.SelectedIndicesCount >= 0)
                {
                // Takes the first index the observer enumerates and subtracts one, for example 0
                // becomes -1 and then wraps to the last row.
                foreach (int i in m_resultsObserver.SelectedIndices)
                    {
                    indexSelected = i;
                    break;
                    }
                --indexSelected;
                }

            if (indexSelected < 0)
                {
                // With nothing selected the index is -2 here and also wraps to the last row; with
                // an empty list it becomes -1 and nothing is selected.
                indexSelected = m_allInstances.Count - 1; 
                }

            if (indexSelected >= 0)
                {
                SuspendSelectionChangedEvents ();
                m_resultsGrid.Grid.ClearSelection ();
                ResumeSelectionChangedEvents ();
                SelectResultsRow (indexSelected);
                }
            }

        /// <summary>
        /// Selects the first result in the list.
        /// If there is a selection, then this does nothing as long as the first item is selected.
        /// </summary>
        internal void SelectFirst ()
            {
            if (null == m_allInstances)
                return;
            if (0 == m_allInstances.Count)
                return;
            if (null == m_resultsObserver)
                return;

            // A lone selection of row 0 is left alone. Any other selection is cleared first, so
            // only row 0 ends up selected.
            if (1 == m_resultsObserver.SelectedIndicesCount)
                {
                // Reads the single selected index to compare it with row 0.
                IEnumerator<int> e = m_resultsObserver.SelectedIndices.GetEnumerator ();
                if (e.MoveNext ())
                    {
                    int indexSelected = e.Current;
                    if (0 == indexSelected)
                        return; // only item selected is the first one, so do nothing
                    }
                }
            if (m_resultsObserver.SelectedIndicesCount > 0)
                m_resultsGrid.Grid.ClearSelection ();

            SelectResultsRow (0);
            }

        internal void SelectAll ()
            {
            if (null == m_allInstances)
                return;
            // Selects every grid row, so a reported selection change follows as usual.
            if (m_allInstances.Count > 0)
                m_resultsGrid.Grid.SelectAll ();
            }

        #endregion

        #region Selection retrieval

        internal ClashSelectionSet GetSelectionSet ()
            {
            // Returns the cached set until a reported selection change or Initialize clears it, so
            // repeated calls share one instance.
            if (null != m_selectionSet)
                return m_selectionSet;

            if (null == m_activeGroup)
                return null;

            if (null == m_resultsObserver)
                return null;

            List<InterferenceResultGroup> selectedGroups = new List<InterferenceResultGroup> ();
            List<InterferenceResult> selectedClashes = new List<InterferenceResult> ();

            // Each selected display item is classed by its exact ECClass; clash and group
            // instances are collected and any other class is skipped.
            IEnumerator<AUIDisplayItem> e = m_resultsObserver.SelectedDisplayItems.GetEnumerator ();

            IECClass clashClass = InterferenceResult.GetECClass ();
            IECClass groupClass = InterferenceResultGroup.GetECClass ();

            while (e.MoveNext ())
                {
                AUIDisplayItem item = e.Current;
                IECInstance inst = item.IECInstance;

                if (inst.ClassDefinition == clashClass)
                    {
                    InterferenceResult clash = inst.ReferenceObject as InterferenceResult;
                    selectedClashes.Add (clash);
                    }
                else if (inst.ClassDefinition == groupClass)
                    {
                    InterferenceResultGroup group = inst.ReferenceObject as InterferenceResultGroup;
                    selectedGroups.Add (group);
                    }
                }

            // The set records the active group alongside the selection and is cached for later
            // calls and for dragging.
            m_selectionSet = new ClashSelectionSet (selectedGroups, selectedClashes, m_activeGroup);
            return m_selectionSet;
            }

        private void ResetSelectionSet ()
            {
            m_selectionSet = null;
            }



        private void BackupSelection ()
            {
            // Copies the indices so they survive ReloadModel; they are restored by position, so a
            // row moved by the reload gets a different item selected.
            m_backedupSelection = new List<int> ();
            m_backedupSelection.AddRange (m_resultsObserver.SelectedIndices);
            }

        private void RestoreSelection ()
            {
            // Nothing happens until a backup has been taken.
            if (null == m_backedupSelection)
                return;

            ClearSelection ();
            foreach (int index in m_backedupSelection)
                {
                SelectResultsRow (index);
                }
            }



        private void SuspendSelectionChangedEvents ()
            {
            m_suspendSelectionChangedEvents = true;
            }

        private void ResumeSelectionChangedEvents ()
            {
            m_suspendSelectionChangedEvents = false;
            }

        private void resultsController_SelectionChanged(object sender, System.EventArgs e)
            {
            // Suspended events are dropped entirely rather than queued.
            if (m_suspendSelectionChangedEvents)
                return;

            // ECGridControl sometimes ignores redraw requests when it should not, so we force a redraw
            // and this problem goes away.
            m_resultsGrid.Grid.Refresh ();
            // The cache is cleared before listeners are told, so their GetSelectionSet call
            // rebuilds from the new selection.
            ResetSelectionSet ();
            if (null != SelectionChanged)
                SelectionChanged (this, e);
            }

        #endregion

        #region Selection sub-functions


        private void Reload ()
            {
            // Does nothing before Initialize has built the observer or when no content group
            // exists.
            if (null == m_resultsObserver || null == m_contentGroup)
                return;

            // The flag stays set through both the reload and the restore, so neither raises
            // SelectionChanged.
            SuspendSelectionChangedEvents ();
            BackupSelection ();
            InterferenceSchemaHelper.InitializeResultContentGroup (m_contentGroup);
            m_resultsObserver.ReloadModel ();
            RestoreSelection ();
            ResumeSelectionChangedEvents ();
            }

        private void ScrollToColumn (FieldDisplayInfo fd)
            {
            // The column is found by field name; absent columns are skipped.
            DataGridViewColumn dataGridViewColumn = m_resultsGrid.Grid.Columns[fd.Name];
            if (null == dataGridViewColumn)
                return;

            // Already visible columns are left where they are.
            if (dataGridViewColumn.Displayed)
                return;

            if (dataGridViewColumn.Width > Width)
                return; // would freeze the app doing this autoresize on some columns

            // Set DataGridView control's display area to start at the specified column.
            try
                {
                // Errors from scrolling or resizing are swallowed, leaving the view unchanged.
                m_resultsGrid.Grid.FirstDisplayedScrollingColumnIndex = dataGridViewColumn.Index;
                m_resultsGrid.Grid.AutoResizeColumn (dataGridViewColumn.Index);
                }
            catch (Exception)
                {
                // generally the result of race conditions.
                }
            }

        private void FitColumn (FieldDisplayInfo fd)
            {
            // Resizes the column to fit its contents; a missing column is skipped.
            DataGridViewColumn dataGridViewColumn = m_resultsGrid.Grid.Columns[fd.Name];
            if (null == dataGridViewColumn)
                return;

            m_resultsGrid.Grid.AutoResizeColumn (dataGridViewColumn.Index);
            }

        internal void AddPropertyToGrid (IECPropertyValue propertyValue, string relationshipClassName, string fieldNameSuffix, string fieldLabelSuffix)
            {
            IECProperty property = propertyValue.Property;

            // unique name/label is important for comparison in FieldDisplayInfo.Equals, which it turns
            // out, is an element that ECFlexGridColumnCollection uses to determine which columns
            // to add.  If the name/label are not unique then many columns get lost.
            string name = property.Name + fieldNameSuffix;
            // The label suffix is always appended after a space, and the name suffix is what makes
            // the field unique.
            string label = property.DisplayLabel + " " + fieldLabelSuffix;

            bool showColumn = false;
            // An existing field with the same name is reused: made visible, with a reload only
            // when it was hidden, then scrolled to, and no new field is added.
            foreach (FieldDisplayInfo fieldDisplayInfo in m_contentGroup.FieldDisplayInfos)
                {
                if (fieldDisplayInfo.Name == name)
                    {
                    showColumn = true;
                    if (!fieldDisplayInfo.Visible)
                        {
                        fieldDisplayInfo.Visible = true;
                        Reload ();
                        }

                    ScrollToColumn (fieldDisplayInfo);
                    break; // break out

                    }
                }

            if (showColumn)
                return;

            IECClass ec = property.ClassDefinition;
            // Field path format: relationship class, ":0:", schema, ":", class, ".", property. For
            // example, relationship R, schema S, class C and property P give R:0:S:C.P.
            string relationshipPath = relationshipClassName + ":0:" +
                ec.Schema.Name + ":" + ec.Name + "." + property.Name;

            FieldDisplayInfo fd = new FieldDisplayInfo (property, name, label, relationshipPath );
            // Added columns cannot be edited from the grid.
            fd.ReadOnly = true;

            // properties with a TypeConverter or with a non-primitive type are displayed as strings
            System.ComponentModel.TypeConverter pTypeConverter = ECPropertyPane.GetTypeConverterInstance (property);
            if ((null != pTypeConverter) || !(property.Type is IECPrimitiveType))
                {
                fd.Type = typeof (string);
                }

            // The field is added to the shared content group, so it stays for later loads and for
            // the Excel export.
            m_contentGroup.FieldDisplayInfos.Add (fd);

            // Grid layout is suspended during the reload so the new column is laid out once.
            m_resultsGrid.SuspendLayout ();
            Reload ();
            m_resultsGrid.ResumeLayout ();

            // Fitting first lets ScrollToColumn's width check see the fitted width.
            FitColumn (fd);
            ScrollToColumn (fd);
            }


        private void ExportResultsToGps_OnDone(IViewerOperation<ExportOperationArgs> operation, ExportOperationArgs args)
            {
            String pathname = null;
            // A null or empty pathname is passed as null; Export receives it by ref.
            if (null != args.Pathname && args.Pathname.Length > 0) // can be set to "", in certain tests
                pathname = args.Pathname;

            // Exports every interference of the report, not just the rows shown or selected.
            GpsExporter.Export (m_report.Interferences, ref pathname);
            }


        private void ExportResultsToExcel_OnDone(IViewerOperation<ExportOperationArgs> operation, ExportOperationArgs args)
            {
            // The content group is created on demand so the export works even before a load has
            // created one.
            if (null == m_contentGroup)
                InitializeContentGroup ();

            RepositoryConnection connection = QueryHelper.GetConnection (false);

            String pathname = null;
            if (null != args.Pathname && args.Pathname.Length > 0) // can be set to "", in certain tests
                pathname = args.Pathname;

            // Export takes the report, the content group's columns and the connection, which can
            // be null.
            ExcelExporter.Export (m_report, m_contentGroup, connection, ref pathname);
            }

        #endregion

        #region Geo coordinates event handler
        
        private void AddGeoCoordinateEventHandler ()
            {
            // Keeps at most one handler object; repeated Initialize calls reuse it.
            if (null != m_clashGeoCoordinateEventHandler)
                return; // already added

            // The managed handler calls GeoCsysChangedOrDeleted as its callback.
            m_clashGeoCoordinateEventHandler = new ClashGeoCoordinateEventHandlerManaged (GeoCsysChangedOrDeleted);
            }

        private void RemoveGeoCoordinateEventHandler ()
            {
            // Disposed and nulled so AddGeoCoordinateEventHandler can create a new one later.
            if (null != m_clashGeoCoordinateEventHandler)
                {
                m_clashGeoCoordinateEventHandler.Dispose ();
                m_clashGeoCoordinateEventHandler = null;
                }
            }

        /// <summary>
        /// Reloads the model, keeping the selection by position, and has the Gps export operation
        /// re-evaluate whether it is enabled.
        /// </summary>
        private void GeoCsysChangedOrDeleted ()
            {
            Reload ();
            m_viewerState.ExportResultsToGps.InitializeEnabled ();
            }

        /// <summary>
        /// Non-null only between AddGeoCoordinateEventHandler and RemoveGeoCoordinateEventHandler.
        /// </summary>
        private ClashGeoCoordinateEventHandlerManaged m_clashGeoCoordinateEventHandler;
        
        #endregion
        }
    }
