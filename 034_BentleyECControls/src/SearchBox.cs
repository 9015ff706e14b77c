/*
 * A search box control that lets the user type text, run it as a substring query against the
 * classes of a repository connection, and keep a short list of recent searches. The typed text
 * passes through StartSearch or a recent-search menu item into CreateQuery, which builds one
 * ECQuery over the lazily cached Classes list and hands it out through the ExecuteSearch event.
 * The class cache is shared state: UpdateSearchQueries reads it to refresh callers' queries, and
 * EventCallback clears it when instances change on the same connection, so the next read fetches
 * it again. Button clicks, the Return key, the expand toggle and the drop-down menu are turned
 * into public events that the host handles.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using System.Drawing;
using Bentley.ECObjects.Schema;
using System.Linq;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Registers itself as an event-hook handler in the constructor and unregisters in Dispose, so
    /// instance-change notifications can clear the cached class list.
    /// </summary>
    public class SearchBox : UserControl, IEventHookHandler
        {
        private const string CONFIGECPLUGIN_CREATENEWSEARCH            = "CreateNewSearch";
        /// <summary>
        /// Upper bound on m_recentSearches; AddToRecentSearches drops the oldest entry before
        /// adding one more.
        /// </summary>
        private const int    MAX_RECENT_SEARCH_COUNT = 10;

        private bool   m_expanded;
        private ContextMenuStrip m_dropDownMenu;
        private bool   m_enableRecentSearchList;
        /// <summary>
        /// Recent search texts in the order they were run, oldest at index 0; duplicates are kept.
        /// Only the connection constructors create this list.
        /// </summary>
        private List<string> m_recentSearches;
        private RepositoryConnection m_connection;
        /// <summary>
        /// A null value means every class with instances on the connection is searched, while an
        /// empty sequence means no class is searched at all.
        /// </summary>
        private IEnumerable<IECClass> m_supportedClasses;
        private IExtendedParameters m_extendedParameters;
        /// <summary>
        /// Lazily filled cache behind the Classes property; null means it must be fetched again on
        /// the next read.
        /// </summary>
        private IList<IECClass> m_classes;

        /// <summary>
        /// The text box's designer font, used while the box holds non-blank text; m_italicFont is
        /// derived from it and owned by this control.
        /// </summary>
        private Font m_standardFont;
        private Font m_italicFont;

        public SearchBox (RepositoryConnection connection, bool enableRecentSearchList, IEnumerable<IECClass> supportedClasses)
            :
            this (connection, enableRecentSearchList, supportedClasses, null)
            {
            }

        /// <summary>
        /// Chains to the bool constructor with the expand button shown, so the UI is built before
        /// the connection fields are set.
        /// </summary>
        public SearchBox (RepositoryConnection connection, bool enableRecentSearchList, IEnumerable<IECClass> supportedClasses, IExtendedParameters extendedParameters)
            :
            this (true)
            {
            m_connection = connection;
            m_enableRecentSearchList = enableRecentSearchList;
            m_supportedClasses = supportedClasses;
            m_recentSearches = new List<string> ();
            m_extendedParameters = extendedParameters;
            }

        public SearchBox (bool showExpandButton)
            {
            // Builds the child controls first, since the tooltip and font setup below reads them.
            InitializeComponent ();

            System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof (SearchBox));
            m_buttonSearch.ToolTip = (string) resources.GetObject ("ToolTip_Search");
            m_buttonCancel.ToolTip = (string) resources.GetObject ("ToolTip_Cancel");
            m_buttonAdvanced.ToolTip = (string) resources.GetObject ("ToolTip_AdvancedSearch");
            m_toolTipTextBox.SetToolTip (m_textBoxSearch, (string) resources.GetObject ("ToolTip_TextBox"));

            m_standardFont = m_textBoxSearch.Font;
            m_italicFont = new Font(m_standardFont, System.Drawing.FontStyle.Italic);

            // Starts italic because the box is empty; Search_TextChanged switches between the two
            // fonts as text appears or is cleared.
            m_textBoxSearch.Font = m_italicFont;

            UpdateExpandButton ();
            // UpdateExpandButton runs whatever the visibility is, so the image and tooltip already
            // match the collapsed state if the button is shown later.
            m_buttonExpand.Visible = showExpandButton;
            if (! showExpandButton)
                {
                // If the expand button is disabled then the panel isn't sized properly, fix the size to keep everything looking nice.
                m_panel.Size = new System.Drawing.Size (404, 21);
                }

            // From here on EventCallback can be invoked for instance changes; Dispose must run to
            // remove the registration.
            EventHookManager.RegisterEventHook (this);
            }

        public event EventHandler SearchClick;

        public event EventHandler CancelClick;

        public event EventHandler ExpandClick;

        public event EventHandler AdvancedSearchClick;

        public event EventHandler<DropDownMenuEventArgs> DropDownClick;

        public event EventHandler<ExecuteSearchEventArgs> ExecuteSearch;

        /// <summary>
        /// Fetches the class list on first read and caches it. With supported classes given but
        /// empty, the result is an empty list without querying, which makes CreateQuery return null
        /// and StartSearch raise no ExecuteSearch.
        /// </summary>
        private IList<IECClass> Classes
            {
            get
                {
                if (m_classes == null)
                    {
                    if ( m_supportedClasses == null)
                        {
                        m_classes = ClassHelper.GetClassesWithInstances (m_connection);
                        }
                    else
                        {
                        m_classes = m_supportedClasses.FirstOrDefault () == null ? new List<IECClass> () : ClassHelper.GetClassesWithInstances (m_connection, m_supportedClasses);
                        }
                    }
                return m_classes;
                }
            }

        /// <summary>
        /// Forwards to the inner text box only, so the buttons keep their own enabled state.
        /// </summary>
        public bool Enabled
            {
            get { return m_textBoxSearch.Enabled; }
            set { m_textBoxSearch.Enabled = value; }
            }

        public string Text
            {
            get { return m_textBoxSearch.Text; }
            set
                {
                m_textBoxSearch.Text = value;
                // Called by hand so the cancel button and font are updated even when the assigned
                // text equals the current text and TextChanged would not fire.
                Search_TextChanged (m_textBoxSearch, EventArgs.Empty);
                }
            }

        public string SearchTextPrompt
            {
            get { return m_textBoxSearch.WatermarkText; }
            set { m_textBoxSearch.WatermarkText = value; }
            }

        public string ToolTipSearch
            {
            get { return m_buttonSearch.ToolTip; }
            set { m_buttonSearch.ToolTip = value; }
            }

        public string ToolTipCancel
            {
            get { return m_buttonCancel.ToolTip; }
            set { m_buttonCancel.ToolTip = value; }
            }

        public string ToolTipAdvancedSearch
            {
            get { return m_buttonAdvanced.ToolTip; }
            set { m_buttonAdvanced.ToolTip = value; }
            }

        public string ToolTipTextBox
            {
            get { return m_toolTipTextBox.GetToolTip (m_textBoxSearch); }
            set { m_toolTipTextBox.SetToolTip (m_textBoxSearch, value); }
            }

        public bool EnableRecentSearchList
            {
            get { return m_enableRecentSearchList; }
            set { m_enableRecentSearchList = value; }
            }

        public RepositoryConnection Connection
            {
            get { return m_connection; }
            set { m_connection = value; }
            }

        public bool Expanded
            {
            get { return m_expanded; }
            set
                {
                // Setting the same value returns early, so ExpandClick fires only on a real
                // change.
                if (value == m_expanded)
                    return;

                m_expanded = value;
                UpdateExpandButton ();
                // On collapse, focus goes back to the text box so typing can continue.
                if (!m_expanded)
                    m_textBoxSearch.Focus ();

                OnExpand ();
                }
            }

        /// <summary>
        /// Raises SearchClick only when the text is non-blank; it does not build or run a query
        /// itself.
        /// </summary>
        public void Search ()
            {
            OnSearchClick ();
            }

        public void Clear ()
            {
            OnCancelClick ();
            }

        /// <summary>
        /// Runs the search for the trimmed text. Blank text does nothing; otherwise the text is
        /// recorded as recent, and ExecuteSearch is raised with a one-query list only when there is
        /// a handler and CreateQuery gave a query. Focus returns to the control in every non-blank
        /// case.
        /// </summary>
        public void StartSearch ()
            {
            if (Text.Trim ().Length == 0)
                return;

            AddToRecentSearches (Text.Trim ());

            ECQuery ecQuery = CreateQuery (Text.Trim ());

            if (ExecuteSearch != null && ecQuery != null)
                {
                ExecuteSearch (this, new ExecuteSearchEventArgs (Text.Trim (), new List<ECQuery> (new ECQuery[] { ecQuery })));  
                }

            this.Focus ();
            }

        /// <summary>
        /// Replaces the search classes of every given query with the current Classes list and
        /// reports whether any query's class set changed. For example, a query over {A, B}
        /// refreshed against {A, C} has the same count of two, but C is not in the old set, so the
        /// result is true.
        /// </summary>
        public bool UpdateSearchQueries (IList<ECQuery> queries)
            {
            // Without a connection nothing is changed and false is returned.
            if (m_connection == null)
                return false;

            bool isClassListUpdated = false;

            foreach (ECQuery query in queries)
                {
                // Snapshot of the query's classes before they are replaced; each class may appear
                // only once in a query, since Dictionary.Add throws on a duplicate key.
                Dictionary<IECClass, IECClass> existingSearchClasses = new Dictionary<IECClass, IECClass> ();
                foreach (SearchClass searchClass in query.SearchClasses)
                    existingSearchClasses.Add (searchClass.Class, searchClass.Class);

                query.SearchClasses.Clear ();

                foreach (IECClass c in Classes)
                    query.AddSearchClass (c, true);

                // Check if the class counts are different, this means that the published classes have changed or a new schema was loaded
                if (query.SearchClasses.Count != existingSearchClasses.Count)
                    isClassListUpdated = true;

                // Check if all of the classes stayed the same, this can produce the same class count (off and on) and cause missed updates
                if (!isClassListUpdated)
                    {
                    foreach (SearchClass searchClass in query.SearchClasses)
                        {
                        if (!existingSearchClasses.ContainsKey (searchClass.Class))
                            {
                            isClassListUpdated = true;
                            break;
                            }
                        }
                    }
                }

            return isClassListUpdated;
            }

        private void Search_KeyPress (object sender, KeyPressEventArgs e)
            {
            // Keys.Return has the value 13, the carriage-return character a text box reports for
            // Enter.
            if (e.KeyChar == Convert.ToChar (Keys.Return, System.Globalization.CultureInfo.InvariantCulture))
                {
                this.Search ();
                // Marking the key handled stops the text box from processing the Enter character
                // itself.
                e.Handled = true;
                }
            }

        private void SearchButton_Click (object sender, EventArgs e)
            {
            Search ();
            }

        private void CancelButton_Click (object sender, EventArgs e)
            {
            Clear ();
            }

        private void AdvancedSearch_Click (object sender, EventArgs e)
            {
            // Advanced search is offered only when a connection exists and someone listens.
            if (m_connection != null && AdvancedSearchClick != null)
                AdvancedSearchClick (this, EventArgs.Empty);
            }

        private void DropDownMenu_Closed (object sender, ToolStripDropDownClosedEventArgs e)
            {
            }

        private void m_buttonExpand_Click (object sender, EventArgs e)
            {
            // Goes through the Expanded setter so the button image, focus and ExpandClick event
            // are all updated.
            this.Expanded = !this.Expanded;
            }

        /// <summary>
        /// Loads the image and tooltip for the current state from the control's resources; called
        /// from the constructor and whenever Expanded changes.
        /// </summary>
        private void UpdateExpandButton ()
            {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof (SearchBox));
            if (this.Expanded)
                {
                m_buttonExpand.Image = (Image) resources.GetObject ("Collapse.Image");
                m_buttonExpand.ToolTip = (string) resources.GetObject ("ToolTip_Minimize");
                }
            else
                {
                m_buttonExpand.Image = (Image) resources.GetObject ("Expand.Image");
                m_buttonExpand.ToolTip = (string) resources.GetObject ("ToolTip_Expand");
                }
            }

        private void InitializeComponent ()            
            {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (SearchBox));
            this.m_toolTipTextBox = new System.Windows.Forms.ToolTip (this.components);
            // The control is a bordered panel holding the text box panel plus cancel and search
            // buttons, with the advanced and expand buttons docked beside it on the control
            // itself.
            this.m_panel = new Bentley.EC.Controls.BorderPanel ();
            this.m_textBoxPanel = new System.Windows.Forms.Panel ();
            this.m_textBoxSearch = new Bentley.EC.Controls.WatermarkTextBox ();
            this.m_buttonExpand = new Bentley.EC.Controls.TransparentButton ();
            this.m_buttonSearch = new Bentley.EC.Controls.TransparentButton ();
            this.m_buttonCancel = new Bentley.EC.Controls.TransparentButton ();
            this.m_buttonAdvanced = new Bentley.EC.Controls.TransparentButton ();
            // Layout is suspended while children are configured and added, then resumed once at
            // the end.
            this.m_panel.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // m_buttonExpand
            // 
            this.m_buttonExpand.IsTransparent = true;
            this.m_buttonExpand.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonExpand.BackColor = System.Drawing.Color.Transparent;
            this.m_buttonExpand.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_buttonExpand.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_buttonExpand.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_buttonExpand.Image = ((System.Drawing.Image) (resources.GetObject ("Expand.Image")));
            this.m_buttonExpand.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_buttonExpand.Name = "m_buttonExpand";
            this.m_buttonExpand.Size = new System.Drawing.Size (18, 19);
            this.m_buttonExpand.TabIndex = 4;
            this.m_buttonExpand.TabStop = false;
            this.m_buttonExpand.Click += new System.EventHandler (this.m_buttonExpand_Click);
            // 
            // m_textBoxSearch
            // 
            this.m_textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_textBoxSearch.BackColor = System.Drawing.SystemColors.Window;
            this.m_textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textBoxSearch.Name = "m_textBoxSearch";
            this.m_textBoxSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_textBoxSearch.TabIndex = 0;
            this.m_textBoxSearch.TextChanged += new System.EventHandler (this.Search_TextChanged);
            this.m_textBoxSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.Search_KeyPress);
            // 
            // m_buttonSearch
            // 
            this.m_buttonSearch.IsTransparent = true;
            this.m_buttonSearch.HotTracking = false;
            this.m_buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonSearch.BackColor = System.Drawing.Color.Transparent;
            this.m_buttonSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_buttonSearch.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_buttonSearch.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_buttonSearch.Image = ((System.Drawing.Image) (resources.GetObject ("Search.Image")));
            this.m_buttonSearch.Name = "m_buttonSearch";
            this.m_buttonSearch.Size = new System.Drawing.Size (18, 19);
            this.m_buttonSearch.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_buttonSearch.TabIndex = 1;
            this.m_buttonSearch.TabStop = false;
            this.m_buttonSearch.Click += new System.EventHandler (this.SearchButton_Click);
            // 
            // m_buttonCancel
            // 
            this.m_buttonCancel.Visible = false;
            this.m_buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.m_buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_buttonCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_buttonCancel.Image = ((System.Drawing.Image) (resources.GetObject ("Cancel.Image")));
            this.m_buttonCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.Size = new System.Drawing.Size (18, 21);
            this.m_buttonCancel.TabIndex = 2;
            this.m_buttonCancel.TabStop = false;
            this.m_buttonCancel.DrawTopBorder = false;
            this.m_buttonCancel.DrawBottomBorder = false;
            this.m_buttonCancel.Click += new System.EventHandler (this.CancelButton_Click);
            // 
            // m_buttonAdvanced
            // 
            this.m_buttonAdvanced.IsTransparent = true;
            this.m_buttonAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonAdvanced.BackColor = System.Drawing.Color.Transparent;
            this.m_buttonAdvanced.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_buttonAdvanced.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_buttonAdvanced.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_buttonAdvanced.Image = ((System.Drawing.Image) (resources.GetObject ("AdvancedSearch.Image")));
            this.m_buttonAdvanced.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_buttonAdvanced.Name = "m_buttonAdvanced";
            this.m_buttonAdvanced.Size = new System.Drawing.Size (18, 19);
            this.m_buttonAdvanced.TabIndex = 3;
            this.m_buttonAdvanced.TabStop = false;
            this.m_buttonAdvanced.Click += new System.EventHandler (this.AdvancedSearch_Click);
            // 
            // m_textBoxPanel
            // 
            this.m_textBoxPanel.Padding = new System.Windows.Forms.Padding (2);
            this.m_textBoxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_textBoxPanel.Controls.Add (this.m_textBoxSearch);
            // 
            // m_panel
            // 
            this.m_panel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_panel.BackColor = System.Drawing.SystemColors.Window;
            this.m_panel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_panel.Margin = new System.Windows.Forms.Padding (0);
            this.m_panel.Padding = new System.Windows.Forms.Padding (1);
            this.m_panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panel.Name = "m_panel";
            this.m_panel.TabIndex = 10;
            // WinForms docks controls from the last added to the first, so the search button takes
            // the right edge, the cancel button sits to its left, and the text box panel fills the
            // rest.
            this.m_panel.Controls.Add (this.m_textBoxPanel);
            this.m_panel.Controls.Add (this.m_buttonCancel);
            this.m_panel.Controls.Add (this.m_buttonSearch);
            // 
            // SearchBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            // The same docking order applies here: the expand button is rightmost, the advanced
            // button is left of it, and m_panel fills the remaining width.
            this.Controls.Add (this.m_panel);
            this.Controls.Add (this.m_buttonAdvanced);
            this.Controls.Add (this.m_buttonExpand);
            this.Margin = new System.Windows.Forms.Padding (0);
            this.Name = "SearchBox";
            // The same 404 by 21 size the bool constructor gives m_panel when the expand button is
            // hidden.
            this.Size = new System.Drawing.Size (404, 21);
            this.m_panel.ResumeLayout (false);
            this.m_panel.PerformLayout ();
            this.ResumeLayout (false);
            }

        #region Component Designer generated code
        private IContainer components;
        private WatermarkTextBox m_textBoxSearch;
        private TransparentButton m_buttonSearch;
        private TransparentButton m_buttonCancel;
        private TransparentButton m_buttonAdvanced;
        private TransparentButton m_buttonExpand;
        private ToolTip m_toolTipTextBox;
        private BorderPanel m_panel;
        private Panel m_textBoxPanel;
        #endregion

        #region Disposal

        protected override void Dispose (bool disposing)
            {
            if (disposing)
                {
                if (components != null)
                    {
                    components.Dispose ();
                    }
                // Removes the registration made in the constructor so the hook manager no longer
                // calls into a disposed control.
                EventHookManager.UnregisterEventHook (this);
                }
            m_italicFont.Dispose ();
            base.Dispose (disposing);
            }
        #endregion

        #region Events

        /// <summary>
        /// Blank or whitespace-only text suppresses SearchClick, the same test StartSearch makes.
        /// </summary>
        protected virtual void OnSearchClick ()
            {
            if (Text.Trim ().Length == 0)
                return;

            if (SearchClick != null)
                SearchClick (this, EventArgs.Empty);
            }

        /// <summary>
        /// Returns null when there is no connection or no class to search; callers must check for
        /// null. Otherwise every cached class is added, all properties are selected, and the raw
        /// text becomes the substring pre-filter. If the extended parameters carry a secondary
        /// filter callback pointer, it is copied onto the query.
        /// </summary>
        private ECQuery CreateQuery (string queryString)
            {
            if (m_connection == null)
                return null;

            if (Classes.Count == 0)
                return null;

            ECQuery ecQuery = new ECQuery ();
            foreach (IECClass c in Classes)
                ecQuery.AddSearchClass (c, true);

            ecQuery.SelectClause.SelectAllProperties = true;
            ecQuery.SubstringPropertyValuePreFilter = queryString;

            IntPtr matchPredicateCallback;
            if (null != m_extendedParameters && NamedValueAccessor<SearchStringSecondaryFilterAccessor, IntPtr>.TryGetFrom (m_extendedParameters, out matchPredicateCallback))
                NamedValueAccessor<SearchStringSecondaryFilterAccessor, IntPtr>.SetIn (ecQuery, matchPredicateCallback);

            return ecQuery;
            }

        /// <summary>
        /// With ten entries already stored, adding an eleventh removes index 0, so the list keeps
        /// the ten most recent searches. Remove drops the first equal value, which is that same
        /// index 0 entry.
        /// </summary>
        private void AddToRecentSearches (string queryText)
            {
            if (m_recentSearches.Count >= MAX_RECENT_SEARCH_COUNT)
                {
                m_recentSearches.Remove (m_recentSearches[0]);
                }
            m_recentSearches.Add (queryText);
            }

        /// <summary>
        /// Hides the cancel button, re-enables and empties the text box, then notifies listeners;
        /// clearing the text also fires TextChanged, which switches back to the italic font.
        /// </summary>
        protected virtual void OnCancelClick ()
            {
            m_buttonCancel.Visible = false;
            m_textBoxSearch.Enabled = true;

            m_textBoxSearch.Clear ();

            if (CancelClick != null)
                CancelClick (this, EventArgs.Empty);
            }

        /// <summary>
        /// Builds the drop-down menu once and reuses it. Each opening rebuilds the recent-search
        /// submenu, lets DropDownClick handlers add their own items, adds the Advanced Search item
        /// if missing, and shows the menu below the control.
        /// </summary>
        protected virtual void OnDropDownClick ()
            {
            if (m_dropDownMenu == null)
                {
                m_dropDownMenu = new ContextMenuStrip ();
                m_dropDownMenu.Closed += new ToolStripDropDownClosedEventHandler (this.DropDownMenu_Closed);

                // Force an initial DropDownOpening(used to add Repository plugin and command menus to the right-click menu)
                m_dropDownMenu.Items.Add ("Dummy");
                m_dropDownMenu.Show (this, 0, 0);
                m_dropDownMenu.Close ();
                m_dropDownMenu.Items.Clear ();
                }

            if (m_enableRecentSearchList)
                {
                ToolStripMenuItem recentSearchMenuItem = null;
                // The header item is looked up by a Name equal to its localized caption, so it and
                // its separator are created only on the first opening.
                if (!m_dropDownMenu.Items.ContainsKey (LocalizedStrings.SearchBox_DropDown_RecentSearches))
                    {
                    recentSearchMenuItem = new ToolStripMenuItem (LocalizedStrings.SearchBox_DropDown_RecentSearches);
                    recentSearchMenuItem.Name = LocalizedStrings.SearchBox_DropDown_RecentSearches;
                    recentSearchMenuItem.Enabled = false;

                    m_dropDownMenu.Items.Add (recentSearchMenuItem);

                    ToolStripSeparator separator = new ToolStripSeparator ();
                    m_dropDownMenu.Items.Add (separator);
                    }
                else
                    {
                    recentSearchMenuItem = m_dropDownMenu.Items[LocalizedStrings.SearchBox_DropDown_RecentSearches] as ToolStripMenuItem;
                    }

                if (recentSearchMenuItem != null)
                    {
                    recentSearchMenuItem.DropDownItems.Clear ();
                    // The header is disabled when there are no recent searches, so an empty
                    // submenu is never offered.
                    recentSearchMenuItem.Enabled = (m_recentSearches.Count > 0);
                    if (recentSearchMenuItem.Enabled)
                        {
                        // Walks backwards so the newest search is listed first.
                        for (int i = m_recentSearches.Count - 1; i >= 0; i--)
                            {
                            ToolStripItem itemMenu = recentSearchMenuItem.DropDownItems.Add (m_recentSearches[i]);
                            itemMenu.Click += new EventHandler (RecentSearchItem_Click);
                            }
                        }
                    }
                }

            // Handlers get the shared menu itself, so items they add stay on it for later openings
            // unless they remove them.
            if (DropDownClick != null)
                DropDownClick (this, new DropDownMenuEventArgs (m_dropDownMenu));

            // Added after the DropDownClick handlers run on the first opening, so it follows their
            // items; later openings find it by name and leave it where it is.
            if (!m_dropDownMenu.Items.ContainsKey (LocalizedStrings.SearchBox_DropDown_AdvancedSearch))
                {
                ToolStripMenuItem advancedSearchToolStripMenuItem = new ToolStripMenuItem (LocalizedStrings.SearchBox_DropDown_AdvancedSearch);
                advancedSearchToolStripMenuItem.Name = LocalizedStrings.SearchBox_DropDown_AdvancedSearch;
                advancedSearchToolStripMenuItem.Image = Resource.Search;
                advancedSearchToolStripMenuItem.Click += new EventHandler (AdvancedSearchMenuItem_Click);
                m_dropDownMenu.Items.Add (advancedSearchToolStripMenuItem);
                }

            if (m_dropDownMenu.Items.Count > 0)
                {
                // Places the menu below the control, shifted so its right side lines up near the
                // buttons. For example, a text box 330 wide, 18-wide buttons and a 150-wide menu
                // give x = 330 + 18 + 18 - 150 + 6 = 222.
                Point p = new Point (m_textBoxSearch.Width + m_buttonSearch.Width + m_buttonAdvanced.Width - m_dropDownMenu.Width + 6, this.Height);
                m_dropDownMenu.Show (this, p);
                }
            }

        /// <summary>
        /// Reruns a recent search: the text is put back in the box, a query is built and
        /// ExecuteSearch is raised, then SearchClick fires. Unlike StartSearch it does not add the
        /// text to the recent list again.
        /// </summary>
        private void RecentSearchItem_Click (object sender, EventArgs e)
            {
            ToolStripItem toolStripItem = sender as ToolStripItem;
            if (toolStripItem != null)
                {
                this.SuspendLayout ();
                string queryText = toolStripItem.Text;
                // Goes through the Text property so the cancel button and font are updated as
                // well.
                Text = queryText;
                this.ResumeLayout ();

                ECQuery ecQuery = CreateQuery (queryText);

                if (ExecuteSearch != null && ecQuery != null)
                    ExecuteSearch (this, new ExecuteSearchEventArgs (Text.Trim (), new List<ECQuery> (new ECQuery[] { ecQuery })));

                if (SearchClick != null)
                    SearchClick (this, EventArgs.Empty);

                this.Focus ();
                }
            }

        private void AdvancedSearchMenuItem_Click (object sender, EventArgs e)
            {
            if (m_connection != null && AdvancedSearchClick != null)
                AdvancedSearchClick (this, EventArgs.Empty);
            }

        protected virtual void OnExpand ()
            {
            if (ExpandClick != null)
                ExpandClick (this, EventArgs.Empty);
            }

        #endregion

        #region Events

        /// <summary>
        /// Shows the cancel button and the standard font only while the text is non-blank; blank
        /// text gets the italic font.
        /// </summary>
        private void Search_TextChanged (object sender, EventArgs e)
            {
            m_buttonCancel.Visible = (Text.Trim ().Length != 0);
            m_textBoxSearch.Font = m_buttonCancel.Visible ? m_standardFont : m_italicFont;
            }
        #endregion

        #region IEventHookHandler Members

        /// <summary>
        /// The only application key this handler takes events for, handed to the hook manager
        /// through ApplicationTypes.
        /// </summary>
        private string[] m_applTypes = new string[] { Bentley.EC.Persistence.InstanceChangedEvent.ApplicationKey };

        public string[] ApplicationTypes
            {
            get { return m_applTypes; }
            }

        /// <summary>
        /// For hook code 1 of instance-changed events on this control's own connection, any change
        /// that is not a Definition change clears the class cache so the next Classes read
        /// refetches it, and true is returned. Every other event returns false.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            if ((application == Bentley.EC.Persistence.InstanceChangedEvent.ApplicationKey) && (hookCode == 1))
                {
                Bentley.EC.Persistence.InstanceChangedEvent instances = args as Bentley.EC.Persistence.InstanceChangedEvent;
                Bentley.EC.Persistence.InstanceChangedEventArguments eventArgs = instances.Arguments;
                if ((eventArgs.Connection == m_connection) && (Bentley.EC.Persistence.ChangeClassification.Definition != eventArgs.ChangeClassification))
                        {
                        m_classes = null;
                        return true;
                        }
                }
            
            return false;
            }
        #endregion
      }

    /// <summary>
    /// Carries the search box's drop-down menu to DropDownClick handlers so they can add their own
    /// items before it is shown.
    /// </summary>
    public class DropDownMenuEventArgs : EventArgs
        {
        private ContextMenuStrip m_contextMenuStrip;

        public DropDownMenuEventArgs(ContextMenuStrip contextMenuStrip)
            {
            m_contextMenuStrip = contextMenuStrip;
            }

        public ContextMenuStrip ContextMenu
            {
            get { return m_contextMenuStrip; }
            }
        }

    /// <summary>
    /// Carries the trimmed search text as the query name together with the queries to run;
    /// SearchBox always sends one query.
    /// </summary>
    public class ExecuteSearchEventArgs : EventArgs
        {
        private IList<ECQuery> m_queries;
        private string m_queryName;

        public IList<ECQuery> Queries
            {
            get  {   return m_queries;}
            }

        public string QueryName
            {
            get { return m_queryName; }
            }

        public ExecuteSearchEventArgs(string queryName, IList<ECQuery> queries)
            {
            m_queryName = queryName;
            m_queries = queries;
            }
        }
    }
