/*
 * Shows a query's criteria as rows of a list box and lets the user group, ungroup, remove, edit,
 * reorder and drag them. The owning QueryControl supplies the AUIQueryBuilder, which carries out
 * every change. The list's rows are replaced only when the Summary text is set or the query is
 * cleared, and both arrive through the registered event hook. Selecting part of a group widens the
 * selection to the whole bracketed group. The toolbar buttons and a context menu rebuilt on each
 * right-click are enabled by the same selection checks. Row 0 is kept out of every action.
 */
namespace Bentley.EC.Controls
    {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using Bentley.ECSystem.Extensibility;
    using Bentley.EC.AbstractUI;
    using Bentley.UI.Drawing;
    using Bentley.UI.Controls.WinForms;
    using Bentley.EC.Persistence.Query;
    


	/// <summary>
	/// Registered with EventHookManager from construction until Dispose, so it receives query
	/// events for every builder and keeps only those for its own.
	/// </summary>
	public class SummaryControl : BorderControl, IEventHookHandler
    {
        /// <summary>
        /// Last summary text assigned; the list rows are built from it split into lines.
        /// </summary>
        private string          m_summary = null;
        private System.ComponentModel.IContainer components;
        private ToolStrip m_toolStrip;
        private ToolStripButton m_toolStripButtonGroup;
        private ToolStripButton m_toolStripButtonUngroup;
        private ToolStripSeparator m_toolStripSeparator2;
        private ToolStripButton m_toolStripButtonRemove;
        private ToolStripButton m_toolStripButtonEdit;
        private ToolStripSeparator m_toolStripSeparator3;
        private ToolStripButton m_toolStripButtonMoveUp;
        private ToolStripButton m_toolStripButtonMoveDown;
        private DragDropHtmlListBox m_htmlListBox;
        /// <summary>
        /// Context menu item that carries the row id from a clicked hyperlink, so the shared click
        /// handler knows which row's operator to change.
        /// </summary>
        internal class MenuItemEx : MenuItem
            {
            public string           Id          = string.Empty;

            public MenuItemEx(string text)  { Text = text; }
            }

        /// <summary>
        /// Passed to SummaryControlEdit listeners with the renderer found for the custom criterion
        /// about to be edited.
        /// </summary>
        public class SummaryControlEventArgs : EventArgs
            {
            ICustomCriterionRenderer    m_renderer;

            public SummaryControlEventArgs(ICustomCriterionRenderer renderer)  
                {
                m_renderer = renderer;
                }

            public ICustomCriterionRenderer Renderer    { get { return m_renderer; }    }
            }

        public delegate void                SummaryControlEditEventHandler(object sender, SummaryControlEventArgs e);
        /// <summary>
        /// Raised by the Edit button, the Edit menu item and a list double-click, and only after a
        /// renderer has been found for the selected custom criterion.
        /// </summary>
        public event SummaryControlEditEventHandler SummaryControlEdit;

        /// <summary>
        /// Raised after the selected rows have been passed to Remove.
        /// </summary>
        public event EventHandler           SummaryControlRemove;
        /// <summary>
        /// Re-entrancy guard for UpdateGrouping: selecting a group's rows raises
        /// SelectedIndexChanged again, which would otherwise start a nested pass.
        /// </summary>
        bool                                m_updating      = false;
        ToolStripSeparator m_toolStripSeparator1;
        /// <summary>
        /// Source of QueryBuilder; the parameterless constructor leaves it null until the
        /// QueryControl setter or the other constructor sets it.
        /// </summary>
        QueryControl                        m_owner     = null;
        GradientPanel panel1;
        Label label1;
        

        #region construction and initialisation
        /// <summary>
        /// General constructor
        /// </summary>
        internal SummaryControl()
            {
            // The designer code must run first because the next lines use the tool strip it
            // creates.
            InitializeComponent();
            
            m_toolStrip.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            ((ToolStripProfessionalRenderer)m_toolStrip.Renderer).RoundedEdges = false;

            // Matched by UnregisterEventHook in Dispose; without that call the manager would keep
            // calling a disposed control.
            EventHookManager.RegisterEventHook(this);
            // Nothing is selected yet, so every check returns false before it reads QueryBuilder,
            // which is safe even while the owner is still null.
            UpdateToolStripButtons();
            }

        public SummaryControl(QueryControl parent)
        : this()
            {
            m_owner            = parent;
            }
        #endregion


        #region properties

        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        [Browsable (false)]
        internal AUIQueryBuilder   QueryBuilder
            {
            // Read through the owner on each access, so it reflects whichever builder the owning
            // QueryControl holds at that moment.
            get { return QueryControl.QueryBuilder; }
            }

        [DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
        [Browsable (true)]
        [Localizable (true)]
        public DragDropHtmlListBox  HtmlListBox
            {
            get { return m_htmlListBox; }
            }

        public string Summary
            {
            get { return m_summary; }
            set
                {
                m_summary      = value;
                // Splits only on '\n'; empty lines are skipped below, so "a\n\nb\n" gives the two
                // rows "a" and "b".
                string[] lines = m_summary.Split ('\n');

                // Update bracketing keeps the list from redrawing once per added row.
                m_htmlListBox.BeginUpdate();
                m_htmlListBox.Items.Clear();
                for (int i=0; i<lines.Length; i++)
                    {
                    if (string.Empty != lines[i])
                        {
                        m_htmlListBox.Items.Add (lines[i]);
                        }
                    }
                m_htmlListBox.EndUpdate();
                // Recomputes the horizontal scroll range for the new row widths.
                m_htmlListBox.ResetHorizontalScrollBar();
                }
            }

        [Browsable(false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public QueryControl QueryControl
        {
            get { return m_owner; }
            internal set { m_owner = value; }
        }

        #endregion

        #region SummaryControl Operations

        /// <summary>
        /// The builder regroups the query; the rows themselves are not edited here and change only
        /// when a new summary arrives.
        /// </summary>
        public void Group (int startIndex,  int count)
            {
            m_htmlListBox.BeginUpdate();
            QueryBuilder.Group (startIndex, count);
            m_htmlListBox.EndUpdate();
            UpdateToolStripButtons();
            }

        /// <summary>
        /// Ungroups by row number, unlike the toolbar handler, which ungroups by WhereCriteria
        /// object.
        /// </summary>
        public void Ungroup (int row)
            {
            m_htmlListBox.BeginUpdate();
            QueryBuilder.Ungroup (row);
            m_htmlListBox.EndUpdate();
            UpdateToolStripButtons();
            }

        /// <summary>
        /// The builder returns the row where the moved item ended up, and that row is selected so
        /// the selection follows it.
        /// </summary>
        public void Move (int startIndex, int endIndex)
            {
            m_htmlListBox.BeginUpdate();
            int newIndex = QueryBuilder.Move (startIndex, endIndex);
            m_htmlListBox.SelectedIndex = newIndex;
            m_htmlListBox.EndUpdate();
            UpdateToolStripButtons();
            }

        /// <summary>
        /// Buttons are refreshed afterwards because the removed rows may have held the selection
        /// that enabled them.
        /// </summary>
        public void Remove (int[] indices)
            {
            m_htmlListBox.BeginUpdate();
            QueryBuilder.Remove (indices);
            m_htmlListBox.EndUpdate();
            UpdateToolStripButtons();
            }

        #endregion

        #region Event handlers

        /// <summary>
        /// The indices are copied into an array before Remove so that changes the builder makes to
        /// the list cannot alter what is passed.
        /// </summary>
        void toolStripButtonRemove_Click(object sender, EventArgs e)
            {
            ListBox.SelectedIndexCollection selected = m_htmlListBox.SelectedIndices;
            int[] indices = new int[selected.Count];
            for (int i=0; i<selected.Count; i++)
                {
                indices[i] = selected[i];
                }

            Remove (indices);

            // Notify any listeners of the removal.
            if (null != SummaryControlRemove)
                {
                SummaryControlRemove (this, EventArgs.Empty);
                }
            }

        void toolStripButtonGroup_Click(object sender, EventArgs e)
            {
            // Passes the first selected row and the selection size minus one; selecting rows 3, 4
            // and 5 calls Group(3, 2).
            Group (m_htmlListBox.SelectedIndices[0], m_htmlListBox.SelectedIndices.Count - 1);
            }

        void toolStripButtonUngroup_Click(object sender, EventArgs e)
            {
            // Collects each distinct group-start object among the selected rows; a group whose
            // start and end rows are both selected is added once.
            ArrayList groupList = new ArrayList();

            foreach (int index in m_htmlListBox.SelectedIndices)
                {
            	WhereCriteria expression = QueryBuilder.ObjectAt (index) as WhereCriteria;
                if (null != expression && !groupList.Contains (expression))
                    {
                    groupList.Add (expression);
                    }
                }

            // Inner groups are dropped when an outer group is also selected, so each bracket pair
            // is ungrouped once.
            groupList = RemoveNestedGroups (groupList);
            m_htmlListBox.BeginUpdate();
            foreach (WhereCriteria expression in groupList)
                {
                QueryBuilder.Ungroup (expression);
                }
            m_htmlListBox.EndUpdate();
            UpdateToolStripButtons();
            }

        /// <summary>
        /// Nulls out every entry that FindParentWhereCriterion links to another entry, then keeps
        /// the rest in their original order; null or single-entry lists come back unchanged.
        /// </summary>
        private static ArrayList RemoveNestedGroups (ArrayList groups)
            {
            if (null == groups || 1 >= groups.Count)
                {
                return groups;
                }

            for (int j=0; j<groups.Count; j++)
                {
                WhereCriteria group = groups[j] as WhereCriteria;
                // Entries already nulled by an earlier pass are skipped as outer groups.
                if (null != group)
                    {
                    for (int i=0; i<groups.Count; i++)
                        {
                        WhereCriteria check = groups[i] as WhereCriteria;
                        if (null != check && null != AUIQueryBuilder.FindParentWhereCriterion (group, check))
                            {
                            // Nulling in place keeps the loop indices valid; compaction happens
                            // afterwards.
                            groups[i] = null;
                            }
                        }
                    }
                }

            ArrayList retVal = new ArrayList();
            for (int i=0; i<groups.Count; i++)
                {
                if (null != groups[i])
                    {
                    retVal.Add (groups[i]);
                    }
                }

            return retVal;
            }

        void toolStripButtonMoveUp_Click(object sender, EventArgs e)
            {
            int startIndex = m_htmlListBox.SelectedIndices[0];

            // The row above is the target; enabling requires the row to be above 1, so nothing can
            // move into row 0.
            Move (startIndex, startIndex - 1);
            }

        void toolStripButtonMoveDown_Click(object sender, EventArgs e)
            {
            int selectedIndex = m_htmlListBox.SelectedIndices[0];

            // The target is two past the selected row, so row 4 calls Move(4, 6).
            Move (m_htmlListBox.SelectedIndices[0], selectedIndex + 2);
            }

        void toolStripButtonEdit_Click(object sender, EventArgs e)
            {
            // With no listener the edit is abandoned entirely, so the renderer's edit call is not
            // made either.
            if (null == SummaryControlEdit)
                {
                return;
                }

            ListBox.SelectedIndexCollection indices = m_htmlListBox.SelectedIndices;
            if (null == indices || 0 >= indices.Count)
                {
                return;
                }
            
            // Only the first selected row is edited; rows that are not custom criteria return null
            // and nothing happens.
            ICustomCriterion    custom = QueryBuilder.CustomCriterionAt (indices[0]);
            if (null == custom)
                {
                return;
                }

            ICustomCriterionRenderer    renderer = CustomCriterionRenderers.FindRendererByCriterionName (custom.Name);
            if (null == renderer)
                {
                return;
                }

            // Let the client edit, then notify the renderer.
            SummaryControlEdit (this, new SummaryControlEventArgs(renderer));
            // Runs after the event, so listeners see the renderer before it edits the criterion.
            renderer.OnEditCriterion (this.QueryControl, custom);
            }

        void menuItem_LogicalOperatorHyperlinkClick(object sender, EventArgs e)
            {
            MenuItemEx  menuItem = sender as MenuItemEx;

            // The Id came from the link as text and the Tag holds the chosen operator; both were
            // set when the menu was built.
            QueryBuilder.SetLogicalOperator (Convert.ToInt32(menuItem.Id), (LogicalOperator)menuItem.Tag);
            UpdateToolStripButtons();
            }

        private void htmlListBox_LinkClicked(object sender, Bentley.UI.Controls.WinForms.HtmlListBox.LinkClickedEventArgs e)
            {
            // Links without an id open no menu.
            if (string.Empty == e.Id)
                    {
                    return;
                    }

            int index = Convert.ToInt32(e.Id);
            // Only ids above 0 open the AND/OR menu, so link id 0 never offers an operator change.
            if (0 < index)
                {
                // A new menu is built for each click, with the clicked link's id stored on both
                // items.
                ContextMenu menu = new ContextMenu();

                MenuItemEx MenuItemAnd = new MenuItemEx (AUIQueryBuilder.LogicalOperatorToString(LogicalOperator.AND));
                MenuItemEx MenuItemOr = new MenuItemEx (AUIQueryBuilder.LogicalOperatorToString(LogicalOperator.OR));

                MenuItemAnd.Tag = LogicalOperator.AND;
                MenuItemOr.Tag = LogicalOperator.OR;
                MenuItemAnd.Id = e.Id;
                MenuItemOr.Id = e.Id;
                MenuItemAnd.Click += new EventHandler(menuItem_LogicalOperatorHyperlinkClick);
                MenuItemOr.Click += new EventHandler(menuItem_LogicalOperatorHyperlinkClick);
                
                menu.MenuItems.Add(MenuItemAnd);
                menu.MenuItems.Add(MenuItemOr);

                // Opens at the click position given by the link event, in list-box coordinates.
                menu.Show (m_htmlListBox, new Point(e.X, e.Y));
                }
            }

        private void htmlListBox_MouseDown(object sender, MouseEventArgs e)
            {
            // Cleared on every press so a menu left from an earlier right-click never shows for a
            // left-click or for row 0.
            m_htmlListBox.ContextMenuStrip = null;

            // Left-clicks keep normal list selection behaviour, and an empty list has no row to
            // act on.
            if (MouseButtons.Left == e.Button || 0 == m_htmlListBox.Items.Count)
                {
                return;
                }

            // A press below the last row gives a negative index and row 0 gives zero; neither gets
            // a menu.
            int index = m_htmlListBox.IndexFromPoint (e.Location);
            if (0 >= index)
                {
                return;
                }

            // Selecting the clicked row raises SelectedIndexChanged, so UpdateGrouping can widen
            // it to a whole group before the enabled states below are computed.
            m_htmlListBox.SelectedIndex = index;
            m_htmlListBox.ContextMenu   = null;

            // Reads the toolbar button images so the menu items match the buttons.
            ComponentResourceManager    resources = new ComponentResourceManager(typeof(SummaryControl));

            ContextMenuStrip cms = new ContextMenuStrip();

            // "Group"
            ToolStripMenuItem item = new ToolStripMenuItem (LocalizedStrings.SummaryControl_Group);
            item.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButtonGroup.Image")));
            item.Click += new EventHandler(toolStripButtonGroup_Click);
            // Each item's Enabled uses the same check as its toolbar button, so menu and toolbar
            // agree for the row just clicked.
            item.Enabled = CanGroup();
            cms.Items.Add (item);

            // "Ungroup"
            item = new ToolStripMenuItem (LocalizedStrings.SummaryControl_Ungroup);
            item.Click += new EventHandler(toolStripButtonUngroup_Click);
            item.Enabled = IsGroupSelected();
            cms.Items.Add (item);
            
            // "-----"
            cms.Items.Add (new ToolStripSeparator());

            // "Remove"
            item = new ToolStripMenuItem (LocalizedStrings.SummaryControl_Remove);
            item.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButtonRemove.Image")));
            item.Enabled = (0 < m_htmlListBox.SelectedItems.Count);
            item.Click += new EventHandler(toolStripButtonRemove_Click);
            cms.Items.Add (item);

            // "Edit"
            item = new ToolStripMenuItem (LocalizedStrings.SummaryControl_Edit);
            item.Enabled = ValidEditSelection();
            item.Click += new EventHandler(toolStripButtonEdit_Click);
            cms.Items.Add (item);

            // "-----"
            cms.Items.Add (new ToolStripSeparator());

            // "Move Up"
            item = new ToolStripMenuItem (LocalizedStrings.MoveUp);
            item.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButtonMoveUp.Image")));
            item.Click += new EventHandler(toolStripButtonMoveUp_Click);
            // Move Up needs exactly one selected row below row 1.
            item.Enabled = ((1 == m_htmlListBox.SelectedItems.Count) && (1 < m_htmlListBox.SelectedIndices[0]));
			cms.Items.Add (item);
            
            // "Move Down"
            item = new ToolStripMenuItem (LocalizedStrings.MoveDown);
            item.Image = ((System.Drawing.Image)(resources.GetObject("m_toolStripButtonMoveDown.Image")));
            item.Click += new EventHandler(toolStripButtonMoveDown_Click);
            // Move Down needs exactly one selected row that is not the last row.
            item.Enabled = ((1 == m_htmlListBox.SelectedItems.Count) && (m_htmlListBox.SelectedIndices[0] != (m_htmlListBox.Items.Count - 1)));
			cms.Items.Add (item);

            // Assigned during the press so the list shows this menu when the context-menu request
            // follows.
            m_htmlListBox.ContextMenuStrip = cms;
            }

        /// <summary>
        /// Refreshes the buttons once the control is loaded, when the owner and selection are in
        /// place.
        /// </summary>
        private void summaryControl_Load(object sender, EventArgs e)
            {
            UpdateToolStripButtons();
            }

        private void htmlListBox_SelectedIndexChanged(object sender, EventArgs e)
            {
            // Grouping comes first so the buttons are judged against the widened selection.
            UpdateGrouping();
            UpdateToolStripButtons();
            }

        void htmlListBox_Move(object sender, DragDropHtmlListBox.DragDropEventArgs e)
            {
            // Drag-and-drop reuses the toolbar move path, so the moved row stays selected
            // afterwards.
            Move (e.OldIndex, e.NewIndex);
            }

        void htmlListBox_Begin(object sender, DragDropHtmlListBox.DragDropEventArgs e)
            {
            // Don't allow beginning a drag on the start or end row of a group.
            if (QueryBuilder.ObjectAt (e.OldIndex) is WhereCriteria || QueryBuilder.ObjectAt (e.OldIndex) is AUIQueryBuilder.EndWhereCriteria)
                {
                e.Cancel = true;
                }
            }

        #endregion Event handlers


        #region private methods

        /// <summary>
        /// When the lowest selected row is row 0, every button is disabled, whatever else is
        /// selected.
        /// </summary>
        private void UpdateToolStripButtons()
            {
            // Reads SelectedIndices only when something is selected, so an empty selection never
            // indexes into it.
            bool        firstRow = ((0 < m_htmlListBox.SelectedItems.Count) && (0 == m_htmlListBox.SelectedIndices[0]));
            
            m_toolStripButtonGroup.Enabled              =   !firstRow && CanGroup();
            m_toolStripButtonUngroup.Enabled            =   !firstRow && IsGroupSelected();
            m_toolStripButtonEdit.Enabled               =   !firstRow && ValidEditSelection();
            m_toolStripButtonRemove.Enabled             =   !firstRow && (0 < m_htmlListBox.SelectedItems.Count);
            m_toolStripButtonMoveUp.Enabled             =   !firstRow && ((1 == m_htmlListBox.SelectedItems.Count) && (1 < m_htmlListBox.SelectedIndices[0]));
            m_toolStripButtonMoveDown.Enabled           =   !firstRow && ((1 == m_htmlListBox.SelectedItems.Count) && (m_htmlListBox.SelectedIndices[0] != (m_htmlListBox.Items.Count - 1)));
            }

        /// <summary>
        /// Returns true if it's possible to group the selected expressions with brackets.
        /// </summary>
        private bool CanGroup()
            {
			// Returning early on no selection also keeps selected[0] below from reading an empty
			// list.
			if (0 == m_htmlListBox.SelectedItems.Count)
				{
				return false;
				}

            ArrayList selected = new ArrayList();
            foreach (int index in m_htmlListBox.SelectedIndices)
                {
                selected.Add (index);
                }

            // Sorted before the run test; {2, 3, 5} fails at 3→5, while {2, 3, 4} goes on to
            // QueryBuilder.CanGroup(2, 4).
            selected.Sort();

            // Next check if the list items are in a contiguous run
            for (int i=0; i<=(selected.Count-2); i++)
                {
                if ((int)selected[i] != ((int)selected[i+1] - 1))
                    {
                    return false;
                    }
                }

            // Then the group has to be between two expressions, and can't contain just expression.
            int firstIndex = (int)selected[0];
            int lastIndex = (int)selected[selected.Count - 1];

            // The builder makes the final decision on the first and last rows.
            return QueryBuilder.CanGroup (firstIndex, lastIndex);
            }
        
        /// <summary>
        /// Checks current list selection to see if it's possible to ungroup the selected expressions from brackets.
        /// A group is selected if all the expressions in the group enclosed are selected.
        /// </summary>
		private bool IsGroupSelected()
			{
			// An empty selection counts as no group selected.
			if (0 == m_htmlListBox.SelectedItems.Count)
				{
				return false;
				}
				
			// Marks every row covered by a selected group start; a start at row 2 with GroupCount
			// 4 marks rows 2 to 5.
			ArrayList matchList = new ArrayList();
			foreach (int index in m_htmlListBox.SelectedIndices)
                {
				if (QueryBuilder.ObjectAt (index) is WhereCriteria)
					{
					int count = QueryBuilder.GroupCount (QueryBuilder.ObjectAt (index) as WhereCriteria);
					for (int i=index; i<index+count; i++)
						{
						matchList.Add (i);
						}
					}
				}
				
			// Every selected row must be marked: {2, 3, 4, 5} passes, while {3} alone fails
			// because no group start was selected.
			foreach (int index in m_htmlListBox.SelectedIndices)
				{
				if (false == matchList.Contains (index))
					{
					return false;
					}
				}
				
			return true;
			}

        /// <summary>
        ///  true if the control can display the custom criterion at the selected row in the HTML list.
        /// </summary>
        private bool ValidEditSelection()
            {
            // Exactly one row must be selected; none or several make Edit unavailable.
            ListBox.SelectedIndexCollection    selectedIndices = m_htmlListBox.SelectedIndices;
            if (1 != selectedIndices.Count)
                {
                return false;
                }

            int selectedIndex = selectedIndices[0];
            object selectedObject = QueryBuilder.ObjectAt (selectedIndex);
            if (null == selectedObject)
                    {
                    return false;
                    }
            // A custom criterion is refused when its renderer reports that it cannot display for
            // the builder's current connection.
            ICustomCriterion custom = QueryBuilder.CustomCriterionAt (selectedIndex);
            if (null != custom)
                {
                ICustomCriterionRenderer    renderer = CustomCriterionRenderers.FindRendererByCriterionName (custom.Name);
                if (null != renderer)
                    {
                    IEnabledForRepositoryConnection enabled = renderer as IEnabledForRepositoryConnection;
                    if (null != enabled && !enabled.CanDisplay (this.QueryControl.QueryBuilder.Connection))
                        {
                        return false;
                        }
                    }
                }

            // Whatever the renderer check gives, only WhereCriterion rows are editable; group
            // start and end rows are not.
            return selectedObject is WhereCriterion;
            }

        /// <summary>
        /// Selects items in the HTML list box from index, through index + count exclusive.
        /// </summary>
        private void SelectGroup(int index, int count)
            {
            // Rows index through index + count - 1 are selected; rows already selected are left
            // alone so their state is not set twice.
            m_htmlListBox.BeginUpdate();
            for (int i=index; i<(index+count); i++)
                {
                if (false == m_htmlListBox.SelectedIndices.Contains (i))
                    {
                    m_htmlListBox.SetSelected (i, true);
                    }
                }
            m_htmlListBox.EndUpdate();
            }

        /// <summary>
        /// Called when the item selection changes in the HTML list box.
        /// </summary>
        private void UpdateGrouping()
            {
            // SetSelected in SelectGroup raises SelectedIndexChanged, which returns here; the flag
            // makes that nested call do nothing.
            if (!m_updating)
                {
                m_updating = true;
                
                // Copy the selection to a fixed array
                int[] selections = new int[m_htmlListBox.SelectedIndices.Count];
                // Copied first because SelectGroup adds to SelectedIndices while the loop below
                // runs.
                for (int i=0; i<m_htmlListBox.SelectedIndices.Count; i++)
                    {
                    selections[i] = m_htmlListBox.SelectedIndices[i];
                    }

                foreach (int index in selections)
                    {
                    // A selected group start widens to the whole group from that row.
                    if (QueryBuilder.ObjectAt (index) is WhereCriteria)
                        {
                        SelectGroup (index, QueryBuilder.GroupCount (QueryBuilder.ObjectAt (index) as WhereCriteria));
                        }

                    if (QueryBuilder.ObjectAt (index) is AUIQueryBuilder.EndWhereCriteria)
                        {
                    	AUIQueryBuilder.EndWhereCriteria    expression = QueryBuilder.ObjectAt (index) as AUIQueryBuilder.EndWhereCriteria;
                        // A selected group end is traced back to its start row so the same full
                        // range is selected.
                        int findIndex = QueryBuilder.IndexOf (expression.WhereCriteria);
                        SelectGroup (findIndex, QueryBuilder.GroupCount (expression.WhereCriteria));
                        }
                    }
                // Reset after all rows are processed so the next user selection change is handled
                // again.
                m_updating = false;
                }
            }

        #endregion

        #region IEventHookHandler ECSchemaEventType Handlers

        /// <summary>
        /// Need to respond when client must clear or update the statement control
        /// </summary>
        public string[] ApplicationTypes
            {
            // Subscribes only to query events; EventCallback still checks the builder to ignore
            // other controls' queries.
            get {return new string[] { QueryEvent.APPLICATION };}
            }

        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            if (application == QueryEvent.APPLICATION)
                {
                QueryEvent  e = args as QueryEvent;
                // Events for another builder return false so the manager knows this control did
                // not handle them.
                if (e.QueryBuilder != QueryBuilder)
                    {
                    return false;   // not us. won't handle it
                    }

                if (hookCode == QueryClearedEvent.EVENTCODE)
                    {
                    // A cleared query empties the list but leaves m_summary unchanged.
                    this.m_htmlListBox.Items.Clear();
                    m_htmlListBox.ResetHorizontalScrollBar();

                    UpdateToolStripButtons();
                    return true;
                    }
                else if (hookCode == QueryUpdateSummaryEvent.EVENTCODE)
                    {
                    QueryUpdateSummaryEvent   updateSummaryEvent = args as QueryUpdateSummaryEvent;
                    // Row count and selection are saved before Summary rebuilds the list and
                    // clears the selection.
                    int count = this.m_htmlListBox.Items.Count;
                    int index = m_htmlListBox.SelectedIndex;

                    this.Summary = updateSummaryEvent.Summary;

                    UpdateToolStripButtons();

                    // The browser needs to scroll here in case the selected item has gone off-screen.
                    if (0 != count)
                        {
                        if (count == this.m_htmlListBox.Items.Count)
                            {
                            m_htmlListBox.SelectedIndex = index;
                            }
                        else if (count < this.m_htmlListBox.Items.Count)
                            {
                            m_htmlListBox.SelectedIndex = this.m_htmlListBox.Items.Count - 1;
                            }
                        }

                    return true;
                    }
                }

            return false;
			}

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Unregistering only on an explicit dispose stops the hook manager from calling back
            // into a torn-down control.
            if( disposing )
            {
                EventHookManager.UnregisterEventHook (this);

                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryControl));
            this.panel1 = new GradientPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonGroup = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonUngroup = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_toolStripButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_toolStripButtonMoveUp = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonMoveDown = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_htmlListBox = new DragDropHtmlListBox();
            this.panel1.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.GradientAngle = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.panel1.GradientEndColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.GradientStartColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.HorizontalFillPercent = 100F;
            this.panel1.Name = "panel1";
            this.panel1.VerticalFillPercent = 100F;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonGroup,
            this.m_toolStripButtonUngroup,
            this.m_toolStripSeparator1,
            this.m_toolStripButtonRemove,
            this.m_toolStripButtonEdit,
            this.m_toolStripSeparator3,
            this.m_toolStripButtonMoveUp,
            this.m_toolStripButtonMoveDown});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_toolStripButtonGroup
            // 
            resources.ApplyResources(this.m_toolStripButtonGroup, "m_toolStripButtonGroup");
            this.m_toolStripButtonGroup.Name = "m_toolStripButtonGroup";
            this.m_toolStripButtonGroup.Click += new System.EventHandler(this.toolStripButtonGroup_Click);
            // 
            // m_toolStripButtonUngroup
            // 
            resources.ApplyResources(this.m_toolStripButtonUngroup, "m_toolStripButtonUngroup");
            this.m_toolStripButtonUngroup.Name = "m_toolStripButtonUngroup";
            this.m_toolStripButtonUngroup.Click += new System.EventHandler(this.toolStripButtonUngroup_Click);
            // 
            // m_toolStripSeparator1
            // 
            this.m_toolStripSeparator1.Name = "m_toolStripSeparator1";
            resources.ApplyResources(this.m_toolStripSeparator1, "m_toolStripSeparator1");
            // 
            // m_toolStripButtonRemove
            // 
            this.m_toolStripButtonRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonRemove, "m_toolStripButtonRemove");
            this.m_toolStripButtonRemove.Name = "m_toolStripButtonRemove";
            this.m_toolStripButtonRemove.Click += new System.EventHandler(this.toolStripButtonRemove_Click);
            // 
            // m_toolStripButtonEdit
            // 
            resources.ApplyResources(this.m_toolStripButtonEdit, "m_toolStripButtonEdit");
            this.m_toolStripButtonEdit.Name = "m_toolStripButtonEdit";
            this.m_toolStripButtonEdit.Click += new System.EventHandler(this.toolStripButtonEdit_Click);
            // 
            // m_toolStripSeparator3
            // 
            this.m_toolStripSeparator3.Name = "m_toolStripSeparator3";
            resources.ApplyResources(this.m_toolStripSeparator3, "m_toolStripSeparator3");
            // 
            // m_toolStripButtonMoveUp
            // 
            this.m_toolStripButtonMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonMoveUp, "m_toolStripButtonMoveUp");
            this.m_toolStripButtonMoveUp.Name = "m_toolStripButtonMoveUp";
            this.m_toolStripButtonMoveUp.Click += new System.EventHandler(this.toolStripButtonMoveUp_Click);
            // 
            // m_toolStripButtonMoveDown
            // 
            this.m_toolStripButtonMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonMoveDown, "m_toolStripButtonMoveDown");
            this.m_toolStripButtonMoveDown.Name = "m_toolStripButtonMoveDown";
            this.m_toolStripButtonMoveDown.Click += new System.EventHandler(this.toolStripButtonMoveDown_Click);
            // 
            // m_toolStripSeparator2
            // 
            this.m_toolStripSeparator2.Name = "m_toolStripSeparator2";
            resources.ApplyResources(this.m_toolStripSeparator2, "m_toolStripSeparator2");
            // 
            // m_htmlListBox
            // 
            this.m_htmlListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.m_htmlListBox, "m_htmlListBox");
            this.m_htmlListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_htmlListBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(45)))), ((int)(((byte)(80)))));
            this.m_htmlListBox.FormattingEnabled = true;
            this.m_htmlListBox.HighlightColor = System.Drawing.SystemColors.Control;
            this.m_htmlListBox.Indent = 10;
            this.m_htmlListBox.Name = "m_htmlListBox";
            this.m_htmlListBox.HorizontalScrollbar = true;
            this.m_htmlListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.m_htmlListBox.DragDropBegin += new DragDropHtmlListBox.BeginDragEventHandler(this.htmlListBox_Begin);
            this.m_htmlListBox.LinkClicked += new Bentley.UI.Controls.WinForms.HtmlListBox.HtmlListBoxLinkClickedEventHandler(this.htmlListBox_LinkClicked);
            this.m_htmlListBox.SelectedIndexChanged += new System.EventHandler(this.htmlListBox_SelectedIndexChanged);
            this.m_htmlListBox.DoubleClick += new System.EventHandler(this.toolStripButtonEdit_Click);
            this.m_htmlListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.htmlListBox_MouseDown);
            this.m_htmlListBox.DragDropMove += new DragDropHtmlListBox.MoveEventHandler(this.htmlListBox_Move);
            // 
            // SummaryControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.m_htmlListBox);
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.panel1);
            this.Name = "SummaryControl";
            this.Load += new System.EventHandler(this.summaryControl_Load);
            this.panel1.ResumeLayout(false);
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        }
    }
