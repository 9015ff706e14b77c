/*
 * A search bar control that lets the user build a list of property criteria, pick which class to
 * search, and turn those criteria into ECQuery objects. Criteria are CriteriaControl instances
 * held in m_flowLayoutPanel; adding or removing one fires the panel's ControlAdded/ControlRemoved
 * handlers, which rebuild the search string, the class context menu and the property list of the
 * dropdown. The class list is loaded lazily the first time the property popup opens and is
 * reloaded after the connection changes. The Queries getter groups candidate classes that share
 * identical where clauses into a single query, and its setter rebuilds the criteria from the first
 * query it is given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using System.Windows.Forms.VisualStyles;
using Bentley.EC.AbstractUI.UserPreferences;
using Bentley.Logging;
using Bentley.Exceptions;
using Bentley.EC.Persistence.Management;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects.Structures;

namespace Bentley.EC.Controls
    {
    [SuppressMessage("Bentley.Globalization.CA1303.ReviewHardcodedStrings", "Bentley.Globalization.CA1303.ReviewHardcodedStrings")]
    [SuppressMessage("Microsoft.Globalization", "CA1303")]
    public partial class SearchBar : UserControl
        {
        #region Fields

        /// <summary>
        /// Extended-data key set to true on every query the Queries getter builds, so consumers can
        /// tell that a query came from this search bar.
        /// </summary>
        public const string KeySearchBarResults = "SEARCHBARRESULTS"; //don't localize

        private bool m_expanded;
        private Popup m_popup;
        /// <summary>
        /// Classes that have instances on the current connection; stays null until the popup first
        /// opens or the Queries setter forces that load.
        /// </summary>
        private IList<IECClass> m_classes;
        private RepositoryConnection m_connection;
        /// <summary>
        /// The class the user restricted the search to; null means search across every loaded class
        /// that has all the criteria properties.
        /// </summary>
        private IECClass m_activeClass;
        /// <summary>
        /// True once m_classes has been loaded for the current m_connection; the Connection setter
        /// clears it so the next popup open reloads.
        /// </summary>
        private bool m_initialized;
        /// <summary>
        /// Text summary of the criteria, rebuilt from scratch by OnSearchStringChanged on every
        /// change.
        /// </summary>
        private string m_searchString = string.Empty;
        private Color m_borderColor = Color.FromArgb(121, 153, 194);


        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructs a new SearchBar.
        /// </summary>
        public SearchBar (RepositoryConnection connection)
            {
            // The designer controls must exist before the event wiring and toolstrip setup below
            // can touch them.
            InitializeComponent ();
            m_connection = connection;
            // The popup hosts the property picker; the DropDown property recovers it by casting
            // m_popup.Content, so the content must stay a PropertySelectorControl.
            m_popup = new Popup (new PropertySelectorControl ());
            m_popup.Resizable = true;// HACK needs to be redesigned to allow resizing before expanding
            m_popup.FocusOnOpen = true;
            m_popup.AcceptAlt = false;
            m_popup.Opening += new System.ComponentModel.CancelEventHandler (Popup_Opening);
            m_popup.Opened += new EventHandler (Popup_Opened);
            // Picking a property in the dropdown creates and adds a new criterion through
            // ProcessItemSelection.
            DropDown.ItemSelected += new ItemSelectedEventHandler (AutoCompletePopup_ItemSelected);
            m_toolStrip.RenderMode = ToolStripRenderMode.System;
            m_toolStrip.Renderer = new BorderlessToolStripProfessionalRenderer ();
            }



        #endregion Constructors

        #region Events
        public event EventHandler SearchClick;
        public event ControlEventHandler CriteriaRemoved;
        public event ControlEventHandler CriteriaAdded;
        public event ControlEventHandler CriteriaValueChanged;
        public event System.ComponentModel.HandledEventHandler SearchStringChanging;
        public event EventHandler SearchStringChanged;
        #endregion Events

        #region Properties
        public Control.ControlCollection CriteriaControls
            {
            get
                {
                return m_flowLayoutPanel.Controls;
                }
            }

        public Panel ContentPanel
            {
            get
                {
                return m_contentPanel;
                }
            }

        public bool Expanded
            {
            get
                {
                return m_expanded;
                }

            set
                {
                // Returning early avoids repeating the visibility changes when the state is
                // unchanged.
                if (value == m_expanded)
                    return;

                m_tableLayoutPanelButtons.Visible = value;
                m_flowLayoutPanel.Visible = value;

                // We don't want the infoText control to be visible if the infoString is empty
                m_label.Visible = (m_label.Text.Length == 0) ? false : value;

                m_expanded = value;
                }
            }
        public string SearchString
            {
            get
                {
                return m_searchString;
                }
            }
        /// <summary>
        /// Gets or sets the simple information string.
        /// </summary>
        /// <value>The info string.</value>
        public string InfoText
            {
            get
                {
                return m_label.Text;
                }
            set
                {
                // Null and empty are both stored as an empty string, so InfoText never returns
                // null and the label is hidden.
                if (value == null || value.Length == 0)
                    {
                    m_label.Text = string.Empty;
                    m_label.Visible = false;
                    return;
                    }

                m_label.Text = value;
                m_label.Visible = true;
                // Update forces an immediate repaint so the text appears even when the UI thread
                // then blocks, as with the searching message shown just before SearchClick
                // handlers run.
                m_label.Update();
                }
            }

        /// <summary>
        /// Builds one query per group of classes that share the same where clause; returns null
        /// when no class can be searched, otherwise an array.
        /// </summary>
        public IList<ECQuery> Queries
            {
            get
                {
                List<ECQuery> queryList = new List<ECQuery> ();

                // With no active class the search fans out over every loaded class that has all of
                // the valid criteria properties.
                if (null == Class)
                    {
                    // Nothing has been loaded yet (the popup has never opened), so no query can be
                    // formed.
                    if (null == m_classes || 0 == m_classes.Count)
                        return null;

                    IList<IECClass> classes = m_classes;

                    // Each valid criterion narrows the candidate list to classes having a property
                    // with the same display label and type; invalid criteria are ignored.
                    foreach (CriteriaControl control in CriteriaControls)
                        {
                        if (control.IsValidValue)
                            {
                            IECProperty property = control.Property;
                            classes = ClassHelper.ContainsProperty (property.DisplayLabel, property.Type, classes);
                            }
                        }

                    // No class carries every criterion property, so there is nothing to query.
                    if (0 == classes.Count)
                        return null;

                    foreach (IECClass classBeingSearched in classes)
                        {
                        ECQuery query = new ECQuery ();
                        query.SelectClause.SelectAllProperties = true;
                        query.IsCaseSensitive = false; // TFS#21599
                        query.ExtendedDataValueSetter.Add (KeySearchBarResults, true);

                        foreach (CriteriaControl control in CriteriaControls)
                            {
                            if (control.IsValidValue)
                                {
                                IECProperty property = classBeingSearched.FindPropertyByDisplayLabel (true, control.Property.DisplayLabel, control.Property.Type);
                                PropertyExpression expression = new PropertyExpression (control.Operator, property, control.Value);
                                query.WhereClause.Add (expression);
                                }
                            }

                        // If an earlier query already has a matching where clause, this class is
                        // added to that query rather than creating a new one. Example: classes A
                        // and B both yield clauses on the same two properties, so one query with
                        // search classes A and B results.
                        ECQuery existingQuery = WhereCriteriaExists (query.WhereClause, queryList);
                        if (null == existingQuery)
                            {
                            query.AddSearchClass (classBeingSearched, true);
                            queryList.Add (query);
                            }
                        else
                            {
                            existingQuery.AddSearchClass (classBeingSearched, true);
                            }
                        }
                    }
                else
                    {
                    // With an active class a single query is built for that class alone.
                    ECQuery query = new ECQuery ();
                    query.SelectClause.SelectAllProperties = true;
                    query.IsCaseSensitive = false; // TFS#21599
                    query.ExtendedDataValueSetter.Add (KeySearchBarResults, true);

                    query.AddSearchClass (Class);

                    foreach (CriteriaControl control in CriteriaControls)
                        {
                        if (control.IsValidValue)
                            {
                            IECProperty theProperty = Class.FindPropertyByDisplayLabel (true, control.Property.DisplayLabel, control.Property.Type);
                            // Criteria whose property is not found on the active class are left
                            // out of the where clause rather than failing.
                            if (null != theProperty)
                                {
                                PropertyExpression expression = new PropertyExpression (control.Operator, theProperty, control.Value);
                                query.WhereClause.Add (expression);
                                }
                            }

                        }
                    queryList.Add (query);
                    }

                return queryList.ToArray ();
                }
            set
                {
                // Null or empty input leaves the current criteria untouched.
                if ((null == value) || (0 == value.Count))
                    return;

                // Layout is suspended so that clearing and re-adding many criteria triggers a
                // single relayout at the end.
                m_tableLayoutPanel.SuspendLayout ();
                SuspendLayout ();
                ClearCriteria ();

                // Loading the class list first is required: adding a criterion fires ControlAdded,
                // which rebuilds the context menu, and CreateContextMenuStrip throws while
                // m_classes is null.
                if (!m_initialized)
                    Popup_Opened (m_popup, EventArgs.Empty);

                // Only the first query's where clause is read; the criteria are the same for all
                // queries the getter produces, differing only in search classes.
                for (int i = 0; i < value[0].WhereClause.Count; i++)
                    {
                    PropertyExpression expression = value[0].WhereClause[i] as PropertyExpression;

                    if (null != expression)
                        {
                        AddCriteria (CreateCriteria (expression.LeftSideProperty, expression.LeftSideProperty.ClassDefinition, expression.Operator, expression.RightSide));
                        }
                    }

                // A single query with a single search class restores that class as active; several
                // queries or several classes mean the search was across classes, so Class is set
                // to null. Example: two queries give null; one query over class A gives A.
                Class = (value.Count > 1 || value[0].SearchClasses.Count > 1) ? null : value[0].SearchClasses[0].Class;

                m_tableLayoutPanel.ResumeLayout ();
                ResumeLayout ();
                }
            }

        public IECClass Class
            {
            get
                {
                return m_activeClass;
                }
            // Setting the class propagates it to every criterion and to the dropdown, then
            // rebuilds the search string and info text.
            set
                {
                m_activeClass = value;

                foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
                    criteriaControl.Class = m_activeClass;

                DropDown.ActiveClass = m_activeClass;
                OnSearchStringChanged ();
                }
            }
        public RepositoryConnection Connection
            {
            get
                {
                return m_connection;
                }
            // Changing connection invalidates the loaded class list, clears all criteria and drops
            // the active class, which belonged to the old connection.
            set
                {
                m_connection = value;
                m_initialized = false;

                ClearCriteria ();
                Class = null;
                }
            }
        #endregion Properties

        #region Public Methods
        /// <summary>
        /// Clears the info text.
        /// </summary>
        public void ClearInfoText ()
            {
            InfoText = string.Empty;
            }

        public void AddCriteria (Control control)
            {
            OnAddCriteria (control);
            }

        public void RemoveCriteria (Control control)
            {
            OnRemoveCriteria (control);
            }

        public void ClearCriteria ()
            {
            OnClearCriteria ();
            }

        /// <summary>
        /// Keeps the criteria but resets each value to null, then clears the info text.
        /// </summary>
        public void ClearValues ()
            {
            foreach (CriteriaControl control in m_flowLayoutPanel.Controls)
                {
                control.Value = null;
                }

            ClearInfoText ();
            }

        #endregion Public Methods
        #region Protected Methods

        /// <summary>
        /// Adding to the panel raises ControlAdded, so FlowLayoutPanel_ControlAdded does the
        /// follow-up work and raises CriteriaAdded.
        /// </summary>
        protected virtual void OnAddCriteria (Control control)
            {
            m_flowLayoutPanel.Controls.Add (control);
            }

        /// <summary>
        /// The removed criterion is disposed here, so callers must not reuse it; removal raises
        /// ControlRemoved, which raises CriteriaRemoved.
        /// </summary>
        protected virtual void OnRemoveCriteria (Control control)
            {
            m_flowLayoutPanel.Controls.Remove (control);
            control.Dispose ();
            }

        protected virtual void OnCriteriaValueChanged (Control control)
            {
            if (null != CriteriaValueChanged)
                CriteriaValueChanged (this, new ControlEventArgs (control));
            }

        /// <summary>
        /// Validate commits any pending edit in the focused criterion before the values are
        /// checked.
        /// </summary>
        protected virtual void OnSearch ()
            {
            Validate ();

            foreach (CriteriaControl control in CriteriaControls)
                {
                // A single invalid criterion cancels the whole search without raising SearchClick.
                if (!control.IsValidValue)
                    return;
                }

            ResourceManager resourceManager = new ResourceManager (typeof (SearchBar));
            InfoText = (string) (resourceManager.GetObject ("InfoMessage_Searching"));

            if (null != SearchClick)
                SearchClick (this, EventArgs.Empty);

            // Recomputing afterwards resets the info text to the search string unless a
            // SearchStringChanging handler sets Handled, so the searching message is replaced once
            // SearchClick handlers return.
            OnSearchStringChanged ();
            }

        /// <summary>
        /// Rebuilds the search string from the criteria whose StringValue is not blank, joining
        /// them with the "InfoMessage_And" resource text padded by spaces; for each criterion its
        /// Text, OperatorString and StringValue are concatenated.
        /// </summary>
        protected virtual void OnSearchStringChanged ()
            {
            ResourceManager resourceManager = new ResourceManager (typeof (SearchBar));
            m_searchString = string.Empty;
            foreach (CriteriaControl control in m_flowLayoutPanel.Controls)
                {
                if (control.StringValue.Trim ().Length != 0)
                    {
                    if (m_searchString.Length != 0)
                        m_searchString += string.Format (System.Globalization.CultureInfo.CurrentCulture, " {0} ", (string) (resourceManager.GetObject ("InfoMessage_And"))); // don't localize

                    m_searchString += control.Text + control.OperatorString + control.StringValue;
                    }
                }

            // Searching is only offered when at least one criterion has a value.
            m_toolStripButtonSearch.Enabled = m_searchString.Length != 0;


            // A handler that sets Handled keeps the current info text and suppresses
            // SearchStringChanged; the search string and button state are already updated.
            if (null != SearchStringChanging)
                {
                System.ComponentModel.HandledEventArgs handledEventArgs = new System.ComponentModel.HandledEventArgs ();
                SearchStringChanging (this, handledEventArgs);

                if (handledEventArgs.Handled)
                    return;
                }

            InfoText = SearchString;

            if (null != SearchStringChanged)
                SearchStringChanged (this, EventArgs.Empty);
            }

        protected virtual void OnClearCriteria ()
            {
            //NOTE: When this method is called, the m_flowLayoutPanel.ControlRemoved event will be
            // raised.  This event handler code resets the form the to the 'zero criteria' state.

            m_flowLayoutPanel.Controls.Clear ();
            }

        #endregion Protected Methods

        #region Event Handlers

        /// <summary>
        /// The property picker shown in the popup, recovered from the popup content set in the
        /// constructor.
        /// </summary>
        private PropertySelectorControl DropDown
            {
            get
                {
                return m_popup.Content as PropertySelectorControl;
                }
            }
        /// <summary>
        /// Before the class list is loaded the watermark is blanked; Popup_Opened sets the real
        /// text once loading completes.
        /// </summary>
        private void Popup_Opening (object sender, System.ComponentModel.CancelEventArgs e)
            {
            if (!m_initialized)
                DropDown.WatermarkText = "";
            else
                DropDown.ResetWatermarkText ();
            }

        /// <summary>
        /// Loads the classes at most once per connection, under a wait cursor because the lookup
        /// queries the repository; also called directly by the Queries setter.
        /// </summary>
        private void Popup_Opened (object sender, EventArgs e)
            {
            if (!m_initialized)
                {
                Cursor initialCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                m_classes = ClassHelper.GetClassesWithInstances (m_connection);
                DropDown.SetClassList (m_connection, m_classes);
                DropDown.WatermarkText = LocalizedStrings.Intellisense_WatermarkText;
                m_initialized = true;
                Cursor.Current = initialCursor;
                }
            }

        /// <summary>
        /// Clearing raises ControlRemoved for the removed criteria, so the bar returns to its empty
        /// state with no active class.
        /// </summary>
        private void ToolStripButtonClear_Click (object sender, EventArgs e)
            {
            OnClearCriteria ();
            }

        private void FlowLayoutPanel_ControlAdded (object sender, ControlEventArgs e)
            {
            // The clear button is only useful while there is at least one criterion.
            m_toolStripButtonClear.Enabled = m_flowLayoutPanel.Controls.Count > 0;
            UpdateLabelState ();

            if (null != CriteriaAdded)
                CriteriaAdded (this, new ControlEventArgs (e.Control));
            }

        private void FlowLayoutPanel_ControlRemoved (object sender, ControlEventArgs e)
            {
            m_toolStripButtonClear.Enabled = m_flowLayoutPanel.Controls.Count > 0;
            UpdateLabelState ();

            // we never want it to be that empty
            if (m_flowLayoutPanel.Controls.Count == 0)
                Class = null;

            if (null != CriteriaRemoved)
                CriteriaRemoved (this, new ControlEventArgs (e.Control));
            }

        private void TableLayoutPanel_Paint (object sender, PaintEventArgs e)
            {
            // One pixel is taken off width and height because DrawRectangle draws one pixel beyond
            // the given size; a 200-pixel-wide panel gives width 199, so the right edge lands on
            // the last visible column. The height reaches only to the top of the content panel.
            Rectangle rectangle = new Rectangle (m_tableLayoutPanel.Location, new Size (m_tableLayoutPanel.Width - 1, m_contentPanel.Top - 1));
            e.Graphics.DrawRectangle (new Pen (m_borderColor), rectangle);
            }


        private void AddCriteria_Click (object sender, EventArgs e)
            {
            Control control = sender as Control;

            // The popup is shown anchored to the clicked button.
            m_popup.Show (control);
            }

        private void Search_Click (object sender, EventArgs e)
            {
            OnSearch ();
            }

        private void AutoCompletePopup_ItemSelected (object sender, ItemSelectedEventArgs args)
            {
            ProcessItemSelection (args.AutoCompleteEntry);
            }

        /// <summary>
        /// Entries that are not properties, such as other kinds of autocomplete items, are ignored.
        /// </summary>
        private void ProcessItemSelection (AutoCompleteEntry selectedEntry)
            {

            PropertyNode propertyNode = selectedEntry as PropertyNode;
            if (null == propertyNode)
                {
                return;
                }

            // String properties default to LIKE so partial text matches; every other type defaults
            // to EQ.
            RelationalOperator relOperator = RelationalOperator.EQ;
            if (propertyNode.Property.Type is IECPrimitiveType && ((IECPrimitiveType) propertyNode.Property.Type).NativeCLRType == typeof (string))
                {
                relOperator = RelationalOperator.LIKE;
                }

            // The new criterion starts with no value and the current active class, and gets focus
            // so the user can type the value at once.
            CriteriaControl criteriaControl = CreateCriteria (propertyNode.Property, Class, relOperator, null);
            AddCriteria (criteriaControl);
            criteriaControl.Focus ();
            }

        /// <summary>
        /// Runs after every add or remove: refreshes the search string, rebuilds the class menus,
        /// and feeds the dropdown the properties already in use.
        /// </summary>
        private void UpdateLabelState ()
            {
            OnSearchStringChanged ();
            UpdateContextMenus ();

            DropDown.Properties.Clear ();
            foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
                {
                // Only the first criterion has its dropdown enabled.
                criteriaControl.DropDownEnabled = (m_flowLayoutPanel.Controls.IndexOf (criteriaControl) == 0);
                DropDown.Properties.Add (criteriaControl.Property);
                }

            DropDown.RefreshList ();
            }

        private void MenuStrip_ItemClicked (object sender, ToolStripItemClickedEventArgs e)
            {
            if (e.ClickedItem is ToolStripSeparator)
                return;

            // The "All" item has a null Tag, so choosing it clears the class restriction; other
            // items carry their class.
            Class = e.ClickedItem.Tag as IECClass;
            }

        private void Criteria_KeyDown (object sender, KeyEventArgs e)
            {
            // Pressing Return in any criterion starts a search.
            if (e.KeyCode == Keys.Return)
                {
                OnSearch ();
                }
            }

        private void Criteria_RemoveClick (object sender, EventArgs e)
            {
            CriteriaControl control = sender as CriteriaControl;
            RemoveCriteria (control);
            }

        private void Criteria_ValueChanged (object sender, EventArgs e)
            {
            CriteriaControl control = sender as CriteriaControl;
            OnCriteriaValueChanged (control);
            OnSearchStringChanged ();
            }

        private void Criteria_OperatorChanged (object sender, EventArgs e)
            {
            CriteriaControl control = sender as CriteriaControl;
            OnCriteriaValueChanged (control);
            OnSearchStringChanged ();
            }

        #endregion Event Handlers

        #region Helper Methods

        /// <summary>
        /// Central factory for criteria, used both for user picks and for rebuilding from queries,
        /// so every criterion is wired to the same remove, change and key handlers.
        /// </summary>
        private CriteriaControl CreateCriteria (IECProperty property, IECClass ecClass, RelationalOperator relOperator, object value)
            {
            CriteriaControl criteriaControl = new CriteriaControl (property, ecClass);
            criteriaControl.Operator = relOperator;
            criteriaControl.Value = value;
            criteriaControl.CancelClick += new EventHandler (Criteria_RemoveClick);
            criteriaControl.ValueChanged += new EventHandler (Criteria_ValueChanged);
            criteriaControl.OperatorChanged += new EventHandler (Criteria_OperatorChanged);
            criteriaControl.KeyDown += new KeyEventHandler (Criteria_KeyDown);

            return criteriaControl;
            }

        /// <summary>
        /// One new menu is built and shared by all criteria, so every criterion offers the same
        /// class choices.
        /// </summary>
        private void UpdateContextMenus ()
            {
            ContextMenuStrip contextMenuStrip = CreateContextMenuStrip ();

            foreach (CriteriaControl control in m_flowLayoutPanel.Controls)
                {
                control.ContextMenuStrip = contextMenuStrip;
                }
            }

        /// <summary>
        /// Builds the class choice menu: an "All" item with null Tag, a separator, then one item
        /// per loaded class that has every criterion's property by display label and type.
        /// </summary>
        private ContextMenuStrip CreateContextMenuStrip ()
            {
            #region VerifyArgs
            if (null == m_classes)
                throw new ProgrammerException ("Attempted to create the class list context menu without any classes.");
            #endregion VerifyArgs

            IList<IECClass> restrictedClassList = m_classes;
            foreach (CriteriaControl control in m_flowLayoutPanel.Controls)
                {
                // Each pass narrows the list, so the result holds only classes matching all
                // criteria.
                restrictedClassList = ClassHelper.ContainsProperty (control.Property.DisplayLabel, control.Property.Type, restrictedClassList);
                }

            ContextMenuStrip menuStrip = new ContextMenuStrip ();
            menuStrip.ItemClicked += new ToolStripItemClickedEventHandler (MenuStrip_ItemClicked);

            ResourceManager resourceManager = new ResourceManager (typeof (SearchBar));
            // Create a menu item based on the Base class, this menu is always included
            ToolStripMenuItem menuItem = new ToolStripMenuItem ((string) (resourceManager.GetObject ("DropDown_All")));
            menuItem.Tag = null;
            menuStrip.Items.Add (menuItem);
            menuStrip.Items.Add (new ToolStripSeparator ());

            // With no matching class only the "All" item and the separator are shown.
            if (restrictedClassList.Count > 0)
                {
                foreach (IECClass ecClass in restrictedClassList)
                    {
                    menuItem = new ToolStripMenuItem (ecClass.DisplayLabel);
                    // Icons are looked up only when there is a connection; a class with no image
                    // gets a text-only item.
                    if (null != m_connection)
                        {
                        Image image = ImageHelper.GetSmallImage (m_connection, ecClass);
                        if (null != image)
                            menuItem.Image = image;
                        }
                    menuItem.Tag = ecClass;
                    menuStrip.Items.Add (menuItem);
                    }
                }
            return menuStrip;
            }
        /// <summary>
        /// True when the clause holds a property expression whose left-side property equals that of
        /// the given criterion per ECClassHelper.AreEqual; operators and values are not compared.
        /// Non-property criteria never match.
        /// </summary>
        private static bool CriteriaContainsCriterion (WhereCriterion whereCriterion, WhereCriteria whereClause)
            {
            PropertyExpression expMatchingCriterion = whereCriterion as PropertyExpression;

            if (null == expMatchingCriterion)
                {
                return false;
                }

            for (int i = 0; i < whereClause.Count; i++)
                {
                PropertyExpression exp = whereClause[i] as PropertyExpression;

                if ((null != exp) && ECClassHelper.AreEqual (expMatchingCriterion.LeftSideProperty, exp.LeftSideProperty))
                    {
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Treats two clauses as equal when both exist, have the same count, and each criterion of
        /// the first has a matching property in the second.
        /// </summary>
        private static bool WhereCriteriaAreEqual (WhereCriteria clause1, WhereCriteria clause2)
            {
            if (null == clause1 || null == clause2)
                {
                return false;
                }

            if (clause1.Count != clause2.Count)
                {
                return false;
                }

            for (int i = 0; i < clause1.Count; i++)
                {
                if (!CriteriaContainsCriterion (clause1[i], clause2))
                    return false;
                }

            return true;
            }

        /// <summary>
        /// Returns the first query whose where clause matches, or null when none does, letting the
        /// Queries getter merge classes into an existing query.
        /// </summary>
        private static ECQuery WhereCriteriaExists (WhereCriteria whereCritiera, List<ECQuery> queries)
            {
            foreach (ECQuery fullQuery in queries)
                {
                if (WhereCriteriaAreEqual (whereCritiera, fullQuery.WhereClause))
                    {
                    return fullQuery;
                    }
                }

            return null;
            }


        #endregion Helper Methods

        }
    }
