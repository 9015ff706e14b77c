using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Bentley.EC.Persistence.Query;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Extensibility;
using Bentley.ECObjects.Schema;
using Bentley.EC.Plugin;
using Bentley.UI.Controls;
using Bentley.UI.Attributes;

namespace Bentley.EC.Controls
{
    [DialogInformation(OpenKeyin = "NEEDSWORK_OPENKEYIN", CloseKeyin = "", EnglishTitle = "EC Query", FeatureTrackingId = "00000000-0000-0000-0000-000000000000", SourceFile = "$Source: ecservices/controls/query/QueryForm.cs $")]
    public class QueryForm : Form, IEventHookHandler
    {
        private QueryControl m_queryControl;
        private System.ComponentModel.IContainer components;
        private MenuStrip m_menuStrip;
        private ToolStripMenuItem m_queryToolStripMenuItem;
        private ToolStripMenuItem m_menuItemNew;
        private ToolStripMenuItem m_menuItemOpen;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem m_menuItemSave;
        private ToolStripMenuItem m_menuItemSaveAs;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem m_menuItemClose;
        private ToolStripMenuItem m_menuItemOptions;
        private ToolStripMenuItem m_menuItemToolbarVisible;
        private ToolStripMenuItem m_menuItemTutorial;
        private ToolStripMenuItem m_toolsToolStripMenuItem;
        private ToolStripMenuItem m_helpToolStripMenuItem;
        private ToolStripMenuItem m_menuItemAbout;
        private TableLayoutPanel m_tableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel2;
        private Button m_buttonOk;
        private Button m_buttonCancel;

        /// <summary>
        /// Protected so that callers have to supply a connection or schemas; a form built only from
        /// this constructor has a query control that was never initialised.
        /// </summary>
        protected QueryForm()
        {
            // InitializeComponent creates m_queryControl, and every public constructor chains here
            // first so the control exists before its InitializeControl call runs.
            InitializeComponent();
            
            // Track opening of this dialog when created
            DialogInformation.FeatureTrackOpen(this);

            EventHookManager.RegisterEventHook(this as IEventHookHandler);


        }

        /// <summary>
        /// Constructor which takes a repository connection
        /// </summary>
        /// <param name="repositoryConnection"></param>
        public QueryForm(RepositoryConnection repositoryConnection)
            : this()
        {
            // No starting query is given; the control starts without one.
            m_queryControl.InitializeControl(repositoryConnection, null);
        }

        /// <summary>
        /// Constructor which takes a repository connection
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="query"></param>
        public QueryForm(RepositoryConnection repositoryConnection, ECQuery query)
            : this()
        {
            m_queryControl.InitializeControl(repositoryConnection, query);
        }

        /// <summary>
        /// Constructor which takes a repository connection and specific query classes
        /// (This constructor should be used to restrict the classes which will appear in the query control,)
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="classes"></param>
        public QueryForm(RepositoryConnection repositoryConnection, params IECClass[] classes)
            : this()
        {
            // Passes delayLoading as false; the three-argument constructor below lets the caller
            // choose.
            m_queryControl.InitializeControl(repositoryConnection, false, classes);
        }

        /// <summary>
        /// Constructor which takes a list of EC schemas instead of a repository connection
        /// (!! NOT all functionality will be available when initialized in this manner !!)
        /// </summary>
        /// <param name="ecSchemas"></param>
        public QueryForm(List<IECSchema> ecSchemas)
            : this()
        {
            // Without a repository connection the control works only from these schemas, so not
            // every feature is available.
            m_queryControl.InitializeControl(ecSchemas);
        }

        /// <summary>
        /// Constructor which takes a list of EC schemas instead of a repository connection (!! NOT all functionality will be available when initialized in this manner !!)
        /// </summary>
        /// <param name="query"></param>
        /// <param name="ecSchemas"></param>
        public QueryForm(ECQuery query, List<IECSchema> ecSchemas)
            : this()
        {
            m_queryControl.InitializeControl(query, ecSchemas);
        }

        /// <summary>
        /// Constructor which takes a repository connection
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="delayLoading"></param>
        /// <param name="classes">If this param is null, all classes will be restricted. </param>
        public QueryForm(RepositoryConnection repositoryConnection, bool delayLoading, params IECClass[] classes)
            : this()
        {
            // Per the parameter comment, a null classes argument restricts all classes rather than
            // allowing all of them.
            m_queryControl.InitializeControl(repositoryConnection, delayLoading, classes);
        }

        /// <summary>
        /// Constructor which takes a repository connection and specific query classes
        /// (This constructor should be used to restrict the classes which will appear in the query control,)
        /// </summary>
        /// <param name="repositoryConnection"></param>
        /// <param name="query"></param>
        /// <param name="classes"></param>
        public QueryForm(RepositoryConnection repositoryConnection, ECQuery query, params IECClass[] classes)
            : this()
        {
            m_queryControl.InitializeControl(repositoryConnection, query, classes);
        }

        /// <summary>
        /// Determines wether the headerbanner is visible or not. No effect if lightweight UI on host.
        /// </summary>
        public bool ShowHeader
        {
            get { return m_queryControl.ShowHeader; }
            set { m_queryControl.ShowHeader = value; }
        }

        /// <summary>
        /// Determines the title of the header banner. No effect if lightweight UI on host.
        /// </summary>
        public string HeaderText
        {
            get { return m_queryControl.HeaderText; }
            set { m_queryControl.HeaderText = value; }
        }

        /// <summary>
        /// Determines the icon of the header banner. No effect if lightweight UI on host.
        /// </summary>
        public Image HeaderImage
        {
            get { return m_queryControl.HeaderImage; }
            set { m_queryControl.HeaderImage = value; }
        }

        /// <summary>
        /// Determines wether the toolbar is visible or not.
        /// </summary>
        public bool ShowToolbar
        {
            get { return m_queryControl.ShowToolbar; }
            set
            {
                m_queryControl.ShowToolbar = value;
                // The menu check mark is kept equal to toolbar visibility. The designer starts it
                // checked, so the toolbar is expected to be visible at first.
                m_menuItemToolbarVisible.Checked = value;
            }
        }

        /// <summary>
        /// Determines wether the menu is visible or not.
        /// </summary>
        public bool ShowMenu
        {
            get { return m_menuStrip.Visible; }
            set { m_menuStrip.Visible = value; }
        }

        /// <summary>
        /// Gets or sets the flag to show results.
        /// </summary>
        public bool ShowResults
        {
            get { return m_queryControl.ShowResults; }
            set { m_queryControl.ShowResults = value; }
        }

        /// <summary>
        /// Returns true if query control contains a valid query and INSTANCEID of a searchclass isn't among the properties in the resultSetPropertyGrid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool SortOrderVisible
        {
            get { return m_queryControl.SortOrderVisible; }
            set { m_queryControl.SortOrderVisible = value; }
        }

        /// <summary>
        /// Returns true if query control can submit a query with no selected properties.
        /// </summary>
        public bool AllowNoSelectedProperties
        {
            get { return m_queryControl.AllowNoSelectedProperties; }
            set { m_queryControl.AllowNoSelectedProperties = value; }
        }


        /// <summary>
        /// Gets and sets query in query builder control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public ECQuery Query
        {
            get { return m_queryControl.Query; }
            set { m_queryControl.Query = value; }
        }


        /// <summary>
        /// Gets or sets the query builder that contains query building capabilities.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AUIQueryBuilder QueryBuilder
        {
            get { return m_queryControl.QueryBuilder; }
        }

        /// <summary>
        /// Collection of NavigationProviders that the tree-view uses. When null the default navigation provider is used.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IList<NavigationProvider> NavigationProviders
        {
            get { return m_queryControl.NavigationProviders; }
            set { m_queryControl.NavigationProviders = value; }
        }

        /// <summary>
        /// Gets all renderers.
        /// </summary>
        public RendererCollection Renderers
        {
            get { return m_queryControl.Renderers; }
        }

        /// <summary>
        /// Gets or sets the selection items.
        /// </summary>
        public SelectionItemCollection SelectionItems
        {
            get { return m_queryControl.SelectionItems; }
            set { m_queryControl.SelectionItems = value; }
        }

        /// <summary>
        /// Enables or disables the Show Only Classes With Instances feature on the Options.
        /// </summary>
        public bool ShowOnlyClassesWithInstances
        {
            get { return m_queryControl.ShowOnlyClassesWithInstances; }
            set { m_queryControl.ShowOnlyClassesWithInstances = value; }
        }

        /// <summary>
        /// Enables or disables the Schema Display Label and Class Display Name on the Query-ribbon.
        /// </summary>
        public bool ShowSchemaDisplayLabelForConflicts
        {
            get { return m_queryControl.ShowSchemaDisplayLabelForConflicts; }
            set { m_queryControl.ShowSchemaDisplayLabelForConflicts = value; }
        }

        /// <summary>
        /// Enables or disables the icons feature so when toggled
        /// the icons will be shown or hidden for classes and subclasses.
        /// </summary>
        public bool ShowIconsForItemTypes
        {
            get { return m_queryControl.ShowIconsForItemTypes; }
            set { m_queryControl.ShowIconsForItemTypes = value; }
        }

        /// <summary>
        /// Enables or disables the hidden components feature so when toggled
        /// the hidden classes, subclasses, properties or relationships will be shown or hidden from the query builder. 
        /// </summary>
        public bool ShowHiddenItemTypes
        {
            get { return m_queryControl.ShowHiddenItemTypes; }
            set { m_queryControl.ShowHiddenItemTypes = value; }
        }

        /// <summary>
        /// Set and get Query Case Sensitivity.
        /// </summary>
        public bool IsQueryCaseSensitive
        {
            // Case sensitivity is kept on the query builder, not on the query control, so it is
            // read back through QueryBuilder.
            get { return this.QueryBuilder.IsQueryCaseSensitive; }
            set { this.QueryBuilder.IsQueryCaseSensitive = value; }
        }

        /// <summary>
        /// Algorithm for how criteria should be combined in the WHERE clause.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public LogicalOperator DefaultLogicalOperator
        {
            get { return this.QueryBuilder.DefaultLogicalOperator; }
            set { this.QueryBuilder.DefaultLogicalOperator = value; }
        }

        /// <summary>
        /// Gets the WhereControl
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public WhereControl WhereControl
        {
            get { return m_queryControl.WhereControl; }
        }

        /// <summary>
        /// Gets the SummaryControl
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal SummaryControl SummaryControl
        {
            get { return m_queryControl.SummaryControl; }
        }

        /// <summary>
        /// Gets or Sets whether to Show/Hide results in grid.
        /// </summary>
        public bool ShowResultsInGrid
        {
            get { return m_queryControl.ShowResultsInGrid; }
            set { m_queryControl.ShowResultsInGrid = value; }
        }

        /// <summary>
        /// Shows or hides the property grids.
        /// </summary>
        public bool ShowProperties
        {
            get { return m_queryControl.ShowProperties; }
            set { m_queryControl.ShowProperties = value; }
        }

        /// <summary>
        /// Shows or hides the sort by tab.
        /// </summary>
        public bool ShowSortBy
        {
            get { return m_queryControl.ShowSortBy; }
            set { m_queryControl.ShowSortBy = value; }
        }

        /// <summary>
        /// Gets or Sets whether to include subtypes searchclasses when querying.
        /// </summary>
        public bool ShowSubtypes
        {
            get { return m_queryControl.ShowSubtypes; }
            set { m_queryControl.ShowSubtypes = value; }
        }

        /// <summary>
        /// Gets or sets the default initial directory for save and load query dialogs.
        /// </summary>
        internal string DefaultInitialDirectory
        {
            get { return m_queryControl.DefaultInitialDirectory;}
            set { m_queryControl.DefaultInitialDirectory = value;}
        }

        /// <summary>
        /// True if the control was loaded with class list
        /// </summary>
        public bool Connectionless
        {
            get { return m_queryControl.Connectionless; }
            // Connectionless always reads the query control; the protected setter discards
            // whatever it is given.
            protected set { }
        }

        /// <summary>
        /// Determines if it should prompt dialog if criteria modifications have not yet been committed.
        /// </summary>
        public bool PromptUserAboutModifiedWhereCriteria
        {
            get { return m_queryControl.PromptUserAboutModifiedWhereCriteria; }
            set { m_queryControl.PromptUserAboutModifiedWhereCriteria = value; }
        }

        /// <summary>
        /// Enable or disable Syntax Guidance Menu to the Query tab To guide How to use the like operator
        /// </summary>
        public bool ShowSyntaxGuidanceMenuForLikeOperator
        {
            get { return m_queryControl.ShowSyntaxGuidanceMenuForLikeOperator; }
            set { m_queryControl.ShowSyntaxGuidanceMenuForLikeOperator = value; }
        }

        /*BEGINMETHODS==============================================*/

        internal static string GetClassDisplayTextWithSchemaDisplayLabel(IECClass ecClass)
        {
            return QueryControl.GetClassDisplayTextWithSchemaDisplayLabel(ecClass);
        }

        /// <summary>
        /// Saves the Query object containing all the user selections as displayed by the QueryForm.
        /// </summary>
        /// <param name="query">The query to be updated with the current query settings.</param>
        public void SaveCurrentSettingsToQuery(ECQuery query)
        {
            // A null query is ignored without any error; nothing is written.
            if (null == query) return;

            m_queryControl.SaveCurrentSettingsToQuery(query);

        }

        /// <summary>
        /// Sets the current user selections from the Query object as displayed by the QueryForm.
        /// </summary>
        /// <param name="query">The query from which to set current query settings.</param>
        public void SetCurrentSettingsFromQuery(ECQuery query)
        {
            // A null query is ignored without any error, and the current settings stay as they
            // are.
            if (null == query) return;

            m_queryControl.SetCurrentSettingsFromQuery(query);
        }
        /*ENDMETHODS==============================================*/

        /*BEGINEVENTHANDLERS========================================*/
        private void Form_Load(object sender, System.EventArgs e)
        {
            // In the designer the query control's load step is skipped.
            if (this.DesignMode) return;

            // A modeless form has no dialog result to return, so the Cancel button is taken out,
            // the button strip drops to one column so OK is not left beside an empty cell, and OK
            // is relabelled as a search command.
            if (!this.Modal)
            {
                this.tableLayoutPanel2.Controls.Remove(this.m_buttonCancel);
                this.tableLayoutPanel2.ColumnCount = 1;

                this.m_buttonOk.Text = LocalizedStrings.QueryForm_Search;
            }

            // The button layout is settled before the query control runs its own load step.
            m_queryControl.Control_FormLoad();
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            m_queryControl.OnHelpRequested(sender, hlpevent);
        }

        /// <summary>
        /// The application types that this event hook handles (used internally by Ribbon/LightweightUI implementers). 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] ApplicationTypes
        {
            get { return m_queryControl.ApplicationTypes; }
        }

        /// <summary>
        /// Event callback used by repository to notify EC Controls of query items loaded and unloaded (used internally by Ribbon/LightweightUI implementers). 
        /// </summary>
        /// <param name="application"></param>
        /// <param name="hookCode"></param>
        /// <param name="args"></param>
        /// <param name="returnCode"></param>
        /// <returns></returns>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            bool handled = false;
            // Only QueryEvent hooks are looked at; any other application, or an unlisted hook
            // code, returns false.
            if (application == QueryEvent.APPLICATION)
            {
                if (QueryModifiedEvent.EVENTCODE == hookCode)
                {
                    // OK is usable only while a query exists and has one or more search classes; a
                    // null query or an empty SearchClasses list disables it.
                    this.m_buttonOk.Enabled = (this.Query != null) && this.Query.SearchClasses.Count>0;
                    handled = true;
                }
                else if (QueryClearedEvent.EVENTCODE == hookCode)
                {
                    this.m_menuItemNew.Enabled = false;
                    this.m_menuItemSave.Enabled = false;
                    this.m_menuItemSaveAs.Enabled = false;
                    this.m_buttonOk.Enabled = false;
                    handled = true;
                }
                else if (QuerySelectedEvent.EVENTCODE == hookCode)
                {
                    this.m_menuItemNew.Enabled = true;
                    this.m_menuItemSave.Enabled = true;
                    this.m_menuItemSaveAs.Enabled = true;
                    handled = true;
                }
            }

            return handled;
        }

        private void buttonOK_Click(object sender, EventArgs args)
        {
            // OK does not close the form. It hands over to the control's validation, and per the
            // Search event's description, Search is raised only once the query is valid.
            m_queryControl.ValidateControl();
        }


        /// <summary>
        /// This event is raised once the query is valid and the search button is clicked.
        /// </summary>
        public event EventHandler Search
        {
            // Subscriptions are stored on the query control, so handlers added here and handlers
            // added directly on the control share one list.
            add { m_queryControl.Search += value; }
            remove { m_queryControl.Search -= value; }
        }

        /// <summary>
        /// Occurs when the property list changes, setting this value will allow you to ignore certain properties.
        /// Only supported by the QueryControl
        /// </summary>
        public EventHandler<UpdatePropertyListEventArgs> UpdatePropertyList
        {
            // This is a delegate property, not an event. Assigning replaces the control's current
            // handler, and assigning null removes it.
            get { return m_queryControl.UpdatePropertyList; }
            set { m_queryControl.UpdatePropertyList = value; }
        }

        /// <summary>
        /// Event to hook into that will override the save behavior
        /// </summary>
        public EventHandler<FileQueryEventArgs> SaveQuery
        {
            // Assigning a handler replaces the control's save behaviour, per its description; +=
            // through this property combines with any handler already held by the control.
            get { return m_queryControl.SaveQuery; }
            set { m_queryControl.SaveQuery = value; }
        }

        /// <summary>
        /// Event to hook into that will override the load behavior
        /// </summary>
        public EventHandler<FileQueryEventArgs> LoadQuery
        {
            // Assigning a handler replaces the control's load behaviour, per its description. The
            // handler receives a FileQueryEventArgs whose Query is expected to be set to the
            // loaded query on success.
            get { return m_queryControl.LoadQuery; }
            set { m_queryControl.LoadQuery = value; }
        }

        /// <summary>
        /// Occurs before the polymorphic state is about to be changed to alert you.
        /// </summary>
        internal EventHandler<CancelEventArgs> PolymorphicChanging
        {
            // Internal delegate property; like the others, setting it replaces the control's
            // handler.
            get { return m_queryControl.PolymorphicChanging; }
            set { m_queryControl.PolymorphicChanging = value; }
        }

        private void menuItemClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void menuItemOptions_Click(object sender, EventArgs e)
        {           
            OptionsForm optionsForm = new OptionsForm();
            // The dialog is seeded from the live settings so that OK with no edits writes back the
            // same values. EnableShowOnlyClassesWithInstances goes to
            // ShowClassesWithInstancesEnabled, a separate setting from the checked state passed on
            // the next line.
            optionsForm.DefaultLogicalOperator = m_queryControl.QueryBuilder.DefaultLogicalOperator;
            optionsForm.ShowClassesWithInstancesEnabled = m_queryControl.EnableShowOnlyClassesWithInstances;
            optionsForm.ShowClassesThatHaveInstances = m_queryControl.ShowOnlyClassesWithInstances;
            optionsForm.ShowHiddenComponentTypes = m_queryControl.ShowHiddenItemTypes;
            optionsForm.IsQueryCaseSensitive = this.IsQueryCaseSensitive;

            // Any result other than OK leaves every option as it was.
            if (System.Windows.Forms.DialogResult.OK == optionsForm.ShowDialog(this))
            {
                m_queryControl.QueryBuilder.DefaultLogicalOperator = optionsForm.DefaultLogicalOperator;
                m_queryControl.QueryBuilder.IsQueryCaseSensitive = optionsForm.IsQueryCaseSensitive;
                // The two display options are compared with the control's current values, and
                // selection items are reloaded only if either one changed. The new values are
                // assigned before ReloadSelectionItems so the reload sees them. The logical
                // operator and case sensitivity above are applied on every OK, with no reload.
                if ((optionsForm.ShowClassesThatHaveInstances != m_queryControl.ShowOnlyClassesWithInstances) 
                    || (optionsForm.ShowHiddenComponentTypes != m_queryControl.ShowHiddenItemTypes))
                {
                    m_queryControl.ShowOnlyClassesWithInstances = optionsForm.ShowClassesThatHaveInstances;
                    m_queryControl.ShowHiddenItemTypes = optionsForm.ShowHiddenComponentTypes;
                    m_queryControl.ReloadSelectionItems();
                }

            }
        }

        private void menuItemToolbarVisible_Click(object sender, EventArgs e)
        {
            // This goes through ShowToolbar rather than the control so the menu check mark is
            // flipped along with the toolbar.
            this.ShowToolbar = !this.ShowToolbar;
        }

        private void menuItemTutorial_Click(object sender, EventArgs e)
        {
            m_queryControl.HelpProvider.DisplayContent(); 
        }
        /*ENDEVENTHANDLERS========================================*/

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose takes this form out of the event hook list so EventCallback is not
                // reached on a disposed form. This runs before the designer components are
                // released.
                EventHookManager.UnregisterEventHook(this as IEventHookHandler);
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The query control fills row 0 of the outer table and the OK/Cancel strip sits in row 1.
        /// New, Open, Save and Save As are wired straight to the query control's handlers, while
        /// Close, Options, Toolbar and Tutorial are handled by this form. Cancel carries
        /// DialogResult.Cancel, so it closes the form only while it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Bentley.EC.Controls.QueryForm));
            this.m_queryControl = new Bentley.EC.Controls.QueryControl();
            this.m_menuStrip = new MenuStrip();
            this.m_queryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemNew = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_menuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_menuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemToolbarVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.m_helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemTutorial = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_menuStrip.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_queryControl
            // 
            this.m_queryControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_queryControl.Margin = new System.Windows.Forms.Padding(0);
            // 
            // m_menuStrip
            // 
            this.m_menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_queryToolStripMenuItem,
            this.m_toolsToolStripMenuItem,
            this.m_helpToolStripMenuItem});
            resources.ApplyResources(this.m_menuStrip, "m_menuStrip");
            this.m_menuStrip.Name = "m_menuStrip";
            // 
            // m_queryToolStripMenuItem
            // 
            this.m_queryToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemNew,
            this.m_menuItemOpen,
            this.toolStripMenuItem2,
            this.m_menuItemSave,
            this.m_menuItemSaveAs,
            this.toolStripMenuItem1,
            this.m_menuItemClose});
            this.m_queryToolStripMenuItem.Name = "m_queryToolStripMenuItem";
            resources.ApplyResources(this.m_queryToolStripMenuItem, "m_queryToolStripMenuItem");
            // 
            // m_menuItemNew
            // 
            resources.ApplyResources(this.m_menuItemNew, "m_menuItemNew");
            this.m_menuItemNew.Name = "m_menuItemNew";
            this.m_menuItemNew.Click += new System.EventHandler(this.m_queryControl.toolStripButtonNew_Click);
            // 
            // m_menuItemOpen
            // 
            resources.ApplyResources(this.m_menuItemOpen, "m_menuItemOpen");
            this.m_menuItemOpen.Name = "m_menuItemOpen";
            this.m_menuItemOpen.Click += new System.EventHandler(this.m_queryControl.toolStripButtonOpen_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // m_menuItemSave
            // 
            resources.ApplyResources(this.m_menuItemSave, "m_menuItemSave");
            this.m_menuItemSave.Name = "m_menuItemSave";
            this.m_menuItemSave.Click += new System.EventHandler(this.m_queryControl.toolStripButtonSave_Click);
            // 
            // m_menuItemSaveAs
            // 
            resources.ApplyResources(this.m_menuItemSaveAs, "m_menuItemSaveAs");
            this.m_menuItemSaveAs.Name = "m_menuItemSaveAs";
            this.m_menuItemSaveAs.Click += new System.EventHandler(this.m_queryControl.menuItemSaveAs_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // m_menuItemClose
            // 
            this.m_menuItemClose.Name = "m_menuItemClose";
            resources.ApplyResources(this.m_menuItemClose, "m_menuItemClose");
            this.m_menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
            // 
            // m_toolsToolStripMenuItem
            // 
            this.m_toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemOptions,
            this.m_menuItemToolbarVisible});
            this.m_toolsToolStripMenuItem.Name = "m_toolsToolStripMenuItem";
            resources.ApplyResources(this.m_toolsToolStripMenuItem, "m_toolsToolStripMenuItem");
            // 
            // m_menuItemOptions
            // 
            this.m_menuItemOptions.Name = "m_menuItemOptions";
            resources.ApplyResources(this.m_menuItemOptions, "m_menuItemOptions");
            this.m_menuItemOptions.Click += new System.EventHandler(this.menuItemOptions_Click);
            // 
            // m_menuItemToolbarVisible
            // 
            this.m_menuItemToolbarVisible.Checked = true;
            this.m_menuItemToolbarVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_menuItemToolbarVisible.Name = "m_menuItemToolbarVisible";
            resources.ApplyResources(this.m_menuItemToolbarVisible, "m_menuItemToolbarVisible");
            this.m_menuItemToolbarVisible.Click += new System.EventHandler(this.menuItemToolbarVisible_Click);
            // 
            // m_helpToolStripMenuItem
            // 
            this.m_helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemTutorial});
            this.m_helpToolStripMenuItem.Name = "m_helpToolStripMenuItem";
            resources.ApplyResources(this.m_helpToolStripMenuItem, "m_helpToolStripMenuItem");
            // 
            // m_menuItemTutorial
            // 
            resources.ApplyResources(this.m_menuItemTutorial, "m_menuItemTutorial");
            this.m_menuItemTutorial.Name = "m_menuItemTutorial";
            this.m_menuItemTutorial.Click += new System.EventHandler(this.menuItemTutorial_Click);
            // 
            // m_menuItemAbout
            // 
            this.m_menuItemAbout.Name = "m_menuItemAbout";
            resources.ApplyResources(this.m_menuItemAbout, "m_menuItemAbout");
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_tableLayoutPanel.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_queryControl, 0, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.Dock = DockStyle.Fill;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel2.Controls.Add(this.m_buttonOk, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_buttonCancel, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // m_buttonOk
            // 
            resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor = true;
            this.m_buttonOk.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            // 
            // QueryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_menuStrip);
            this.m_menuStrip.ResumeLayout(false);
            this.m_menuStrip.PerformLayout();
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Base event fired when ECEvent controls need to open a file.
    /// </summary>
    public abstract class QueryFormFileEvent : ECEvent
    {
        /// <summary>
        /// Hook handlers compare against this string to tell query-file events from other EC
        /// events.
        /// </summary>
        public static readonly string APPLICATION = "Bentley.EC.Controls.QueryFormFileEvent";

        private RepositoryConnection m_repositoryConnection;
        private bool m_handled;
        private ECQuery m_query;
        /// <summary>
        /// Name starts empty. The save constructor overwrites it with whatever it is given, which
        /// may be empty.
        /// </summary>
        private string m_name = string.Empty;

        /// <summary>Constructor</summary>
        ///<param name="repositoryConnection">Connection information for where to deserialize a query from.</param>
        protected QueryFormFileEvent(RepositoryConnection repositoryConnection)
        {
            // Both constructors chain here, so neither the open event nor the save event can be
            // created without a connection.
            if (null == repositoryConnection)
            {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            }
            this.m_repositoryConnection = repositoryConnection;
        }

        /// <summary>Constructor for save query</summary>
        ///<param name="repositoryConnection">Connection information for where to deserialize a query from.</param>
        /// <param name="query">The query file to be saved</param>
        /// <param name="name">The name of the query file. Could be empty string.</param>
        protected QueryFormFileEvent(RepositoryConnection repositoryConnection, Bentley.EC.Persistence.Query.ECQuery query, string name)
            : this(repositoryConnection)
        {
            this.m_query = query;
            this.m_name = name;
        }
        /// <summary>Application that the event hook lives in.</summary>
        public override string Application
        {
            get
            {
                return APPLICATION;
            }
        }

        /// <summary>Name of query file</summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>Query file </summary>
        public ECQuery Query
        {
            get { return m_query; }
            set { m_query = value; }
        }

        /// <summary>Repository connection for  deserializing query file.</summary>
        public RepositoryConnection RepositoryConnection
        {
            get { return m_repositoryConnection; }
            set { m_repositoryConnection = value; }
        }

        /// <summary>Whether query control has handled the save or load event.</summary>
        public bool Handled
        {
            // Left false unless a handler sets it. Per the open and save event descriptions, while
            // it is false the query control falls back to its own open or save file dialog.
            get { return m_handled; }
            set { m_handled = value; }
        }
    }

    /// <summary>Event fired when ECEvent object model code expects the query control to open a file. If not handled,
    /// query control will use OpenFileDialog.</summary>
    public class QueryFormOpenFileEvent : QueryFormFileEvent
    {
        /// <summary>
        /// Open and save events share one Application string and are told apart only by this code,
        /// which must stay different from the save event's code.
        /// </summary>
        public const int EVENTCODE = 1;
        /// <summary>Constructor</summary>
        ///<param name="repositoryConnection">Connection information for where to deserialize a query from.</param>
        public QueryFormOpenFileEvent(RepositoryConnection repositoryConnection)
            : base(repositoryConnection)
        {
        }
        /// <summary>Event code. This is always EVENTCODE.</summary>
        public override int EventCode
        {
            get { return EVENTCODE; }
        }
    }

    /// <summary>Event fired when ECEvent object model code expects the query control to save a file. If not handled,
    /// query control will use SaveFileDialog.</summary>
    public class QueryFormSaveFileEvent : QueryFormFileEvent
    {
        /// <summary>
        /// Must differ from QueryFormOpenFileEvent.EVENTCODE, because both events report the same
        /// Application.
        /// </summary>
        public const int EVENTCODE = 2;
        /// <summary>Constructor</summary>
        ///<param name="repositoryConnection">Connection information for where to deserialize a query from.</param>
        /// <param name="query">The query file to be saved</param>
        /// <param name="name">The name of the query file. Could be empty string.</param>
        public QueryFormSaveFileEvent(RepositoryConnection repositoryConnection, Bentley.EC.Persistence.Query.ECQuery query, string name)
            : base(repositoryConnection, query, name)
        {
        }
        /// <summary>Event code. This is always EVENTCODE.</summary>
        public override int EventCode
        {
            get { return EVENTCODE; }
        }
    }

    /// <summary>
    /// Event args for populating property list.
    /// </summary>
    public class UpdatePropertyListEventArgs : EventArgs
    {
        private IECClass m_class;
        private List<IECProperty> m_properties = new List<IECProperty>();

        /// <summary>
        /// Constructor that takes class that properties need to be populated for.
        /// </summary>
        /// <param name="ecClass">Class to populate properties for.</param>
        public UpdatePropertyListEventArgs(IECClass ecClass)
        {
            // A null class is rejected before any property is copied, so Class is never null.
            if (null == ecClass)
            {
                throw new ArgumentNullException("ecClass");
            }

            // The class's properties are copied into a separate list, so handlers can remove
            // entries to hide properties without altering the class itself.
            foreach (IECProperty prop in ecClass)
            {
                m_properties.Add(prop);
            }
            this.m_class = ecClass;
        }

        /// <summary>
        /// Gets the class that properties needs to be populated for.
        /// </summary>
        public IECClass Class
        {
            get
            {
                return this.m_class;
            }
        }

        /// <summary>
        /// Gets the properties to be populated.
        /// </summary>
        public IList<IECProperty> Properties
        {
            get
            {
                return m_properties;
            }
        }
    }

    /// <summary>
    /// Event arguments for when a query file gets opened and saved.
    /// </summary>
    public class FileQueryEventArgs : EventArgs
    {
        private bool m_handled;
        private ECQuery m_query;
        /// <summary>
        /// Unlike QueryFormFileEvent, the name here stays null unless the two-argument constructor
        /// or the setter assigns it.
        /// </summary>
        private string m_name;

        /// <summary>
        /// Constructor
        /// </summary>
        public FileQueryEventArgs()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ecQuery">The query object associated with this event.</param>
        public FileQueryEventArgs(ECQuery ecQuery)
        {
            m_query = ecQuery;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ecQuery">The query object associated with this event.</param>
        /// <param name="name">Name of query file</param>
        public FileQueryEventArgs(ECQuery ecQuery, string name)
        {
            m_query = ecQuery;
            m_name = name;
        }

        /// <summary>
        /// Gets or sets whether or not the event has been handled.
        /// </summary>
        public bool Handled
        {
            get
            {
                return this.m_handled;
            }
            set
            {
                this.m_handled = value;
            }
        }

        /// <summary>
        /// Query file for save, and for load is set when event is fired, 
        /// and upon successful load, shold be set with query object loaded.
        /// </summary>
        public ECQuery Query
        {
            get { return m_query; }
            set { m_query = value; }
        }

        /// <summary>
        /// Name of query file.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
    }
}
