/*
 * Builds a WinForms control for composing EC queries, in which a selection dropdown, a
 * where-criteria panel and a summary list all share one AUIQueryBuilder that holds the query being
 * edited. Initialization takes one of two inputs. A repository connection comes with classes that
 * are either passed in or found by walking schema-browser navigation nodes, and its loading can be
 * deferred until Control_FormLoad. A schema list needs no connection. Both paths build the
 * builder, register for event hooks and fill selection items through AddSelectionItems. Display
 * settings travel in the query's extended data, toolbar handlers open, save and clear query XML
 * files, and ValidateControl checks choices before searching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSchema.ECPlugin;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.General;
using Bentley.Serialization;
using Bentley.Exceptions;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Implements IEventHookHandler so EventHookManager can route query events to EventCallback;
    /// the registration made by ProcessConnection or ProcessConnectionless is removed again in
    /// Dispose.
    /// </summary>
    public class QueryControl : UserControl, IEventHookHandler
    {
        /// <summary>
        /// Tag handed to HelpRequestedEvent in OnHelpRequested so hook handlers can tell which help
        /// topic the request is for.
        /// </summary>
        private const string HELPTAG = "AdvancedSearchDialog";
        /// <summary>
        /// Extended-data keys under which SaveCurrentSettingsToQuery writes, and
        /// SetCurrentSettingsFromQuery reads back, the hidden-types flag, the instances-only flag
        /// and the default logical operator.
        /// </summary>
        private const string KeyHiddenClasses = "QUERYFORM_HIDDENCLASSES";
        private const string KeyShowClassesWithInstances = "QUERYFORM_SHOWCLASSESWITHINSTANCES";
        private const string KeyDefaultLogicalOperator = "QUERYFORM_DEFAULTLOGICALOPERATOR";

        /// <summary>
        /// Static, so one connection is created lazily by DummyRepositoryConnection and then shared
        /// by every instance that has no repository connection of its own.
        /// </summary>
        private static ECSystem.Repository.RepositoryConnection s_dummyRepositoryConnection = null;
        /// <summary>
        /// Culture used only to format the message about a search class missing from the allowed
        /// list.
        /// </summary>
        private static CultureInfo m_culture = CultureInfo.InvariantCulture;
        /// <summary>
        /// Static guard for the parameterless InitializeControl, so the extension registrations it
        /// performs run once per AppDomain however many controls are created.
        /// </summary>
        private static bool s_initialized;

        /// <summary>
        /// Created by ProcessConnection or ProcessConnectionless and null before that, so members
        /// that dereference it, such as Query, SortOrderVisible or IsQueryCaseSensitive, must not
        /// run until an InitializeControl overload has loaded the control.
        /// </summary>
        private AUIQueryBuilder m_queryBuilder;
        /// <summary>
        /// When true, ValidateControl opens a ResultsForm instead of raising Search or closing a
        /// modal parent form.
        /// </summary>
        private bool m_showResults;
        /// <summary>
        /// Set after a query is opened or saved and cleared by hook codes 3 and 5 in EventCallback;
        /// while it is set, New, Open and ValidateControl skip the unsaved-file prompt.
        /// </summary>
        private bool m_queryJustLoaded;
        /// <summary>
        /// Candidate classes for the selection list. ProcessConnection overwrites it from
        /// navigation nodes when enumeration is on, and ReloadSelectionItems skips rebuilding when
        /// it is an empty array.
        /// </summary>
        private IECClass[] m_classes;
        /// <summary>
        /// Navigation providers used by EnumerateNavNodes; stays null until the NavigationProviders
        /// getter or setter fills it.
        /// </summary>
        private IList<NavigationProvider> m_providers;
        private HelpProvider m_helpProvider;
        private Bentley.ECSystem.Repository.RepositoryConnection m_repositoryConnection;
        /// <summary>
        /// When true, ProcessConnection is postponed until Control_FormLoad, and the
        /// display-setting setters leave reloading of selection items to the caller.
        /// </summary>
        private bool m_delayLoading;
        /// <summary>
        /// True when no explicit class array was given, in which case ProcessConnection discovers
        /// classes by enumerating navigation nodes.
        /// </summary>
        private bool m_enumerateNavNodes = true;
        private bool m_showIcons = true;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonOpen;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonHelp;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private SelectionControl m_selectionControl;
        private WhereControl m_whereControl;
        private SummaryControl m_summaryControl;
        private HeaderPanel m_headerControl;

        /// <summary>
        /// Requires a connection and loads immediately with navigation-node enumeration, which is
        /// on by default. A null query is ignored, and so is a query without search classes,
        /// because ValidateQuery is called without a message box.
        /// </summary>
        internal void InitializeControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, Bentley.EC.Persistence.Query.ECQuery query)
        {
            // The static registration runs before any argument check, so it happens even when this
            // call throws.
            InitializeControl();

            if (null == repositoryConnection)
                throw new ArgumentNullException("repositoryConnection");
            m_repositoryConnection = repositoryConnection;

            ProcessConnection();

            // validate query
            if (null != query && ValidateQuery(query, false))
                Query = query;
        }

        /// <summary>
        /// Connectionless setup: a null or empty schema list is rejected through ThrowingPolicy
        /// before any builder is created.
        /// </summary>
        internal void InitializeControl(IList<IECSchema> ecSchemas)
        {
            InitializeControl();
            if (ecSchemas == null || ecSchemas.Count == 0)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("ecSchemas"));
            ProcessConnectionless(ecSchemas);
        }

        /// <summary>
        /// Schemas are loaded first so the builder exists before the query is assigned; a null
        /// query throws, and one without search classes is dropped.
        /// </summary>
        internal void InitializeControl(Bentley.EC.Persistence.Query.ECQuery query, IList<IECSchema> ecSchemas)
        {
            InitializeControl(ecSchemas);

            if (null == query)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("query"));

            if (ValidateQuery(query, false))
                Query = query;
        }

        /// <summary>
        /// Connected setup with an optional explicit class list. A non-null array turns off
        /// navigation enumeration, and with delayLoading the connection is only stored here and
        /// processed later by Control_FormLoad.
        /// </summary>
        internal void InitializeControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, bool delayLoading, params IECClass[] classes)
        {
            InitializeControl();

            if (null == repositoryConnection)
                throw new ArgumentNullException("repositoryConnection");
            // Through params, a call with no classes passes an empty array rather than null, so
            // enumeration is disabled and the selection list starts empty. Only an explicit null
            // restores enumeration.
            if (null != classes)
                m_enumerateNavNodes = false;
            else
                m_enumerateNavNodes = true;
            m_delayLoading = delayLoading;
            m_classes = classes;
            m_repositoryConnection = repositoryConnection;

            if (false == m_delayLoading)
                ProcessConnection();
        }

        /// <summary>
        /// Always loads immediately, then accepts the query only if every search class up to the
        /// first AnyClass entry appears in the given class list.
        /// </summary>
        internal void InitializeControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, Bentley.EC.Persistence.Query.ECQuery query, params IECClass[] classes)
        {
            InitializeControl(repositoryConnection, false, classes); // do not delay loading here

            if (null == query)
                ThrowingPolicy.Apply(new ArgumentNullException("query"));

            // first of all, validate query
            if (ValidateQuery(query, false))
            {
                // make sure all the classes in the query are included in the class list
                List<IECClass> classList = new List<IECClass>(classes);
                // The loop stops at the first search class that is AnyClass, so later entries go
                // unchecked. For example, search classes [A, AnyClass, Z] pass against an allowed
                // list [A].
                foreach (Bentley.EC.Persistence.Query.SearchClass searchClass in query.SearchClasses)
                {
                    if (searchClass.Class.Is(StandardClassesHelper.AnyClass))
                        break;
                    // The check is by list membership of the class object itself, not by name, and
                    // a miss throws before Query is assigned, leaving the builder without the
                    // query.
                    if (!classList.Contains(searchClass.Class))
                        throw new InvalidOperationException(string.Format(m_culture, "Search Class '{0}' is not contained in list of allowed classes.", searchClass.Class.Name));
                }

                Query = query;
            }
        }

        #region Constructors
        /// <summary>
        /// Builds the child controls only. No query builder exists until one of the
        /// InitializeControl overloads runs.
        /// </summary>
        public QueryControl()
        {
            InitializeComponent();
        }

        public QueryControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection)
            : this()
        {
            // Passing a null query makes this the same as loading the connection with navigation
            // enumeration and no starting query.
            InitializeControl(repositoryConnection, null);
        }

        public QueryControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, Bentley.EC.Persistence.Query.ECQuery query)
            : this()
        {
            InitializeControl(repositoryConnection, query);
        }

        /// <summary>
        /// Calling this with no classes gives an empty params array, which disables enumeration.
        /// See the delayLoading overload.
        /// </summary>
        public QueryControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, params IECClass[] classes)
            : this()
        {
            InitializeControl(repositoryConnection, false, classes);
        }

        public QueryControl(IList<IECSchema> ecSchemas)
            : this()
        {
            InitializeControl(ecSchemas);
        }

        public QueryControl(Bentley.EC.Persistence.Query.ECQuery query, IList<IECSchema> ecSchemas)
            : this()
        {
            InitializeControl(query, ecSchemas);
        }

        public QueryControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, bool delayLoading, params IECClass[] classes)
            : this()
        {
            InitializeControl(repositoryConnection, delayLoading, classes);
        }

        public QueryControl(Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection, Bentley.EC.Persistence.Query.ECQuery query, params IECClass[] classes)
            : this()
        {
            InitializeControl(repositoryConnection, query, classes);
        }
        #endregion

        #region Public Properties

        public bool ShowHeader
        {
            // Header, toolbar and results flags map straight onto child-control visibility or
            // plain fields and need no builder.
            get { return this.m_headerControl.Visible; }
            set { this.m_headerControl.Visible = value; }
        }

        public string HeaderText
        {
            get { return this.m_headerControl.Text; }
            // Resetting the link area to zero length after the text changes keeps the new header
            // text from showing any part as a link.
            set { this.m_headerControl.Text = value; this.m_headerControl.LinkLabel.LinkArea = new LinkArea(0, 0); }
        }

        public Image HeaderImage
        {
            get { return this.m_headerControl.Image; }
            set { this.m_headerControl.Image = value; }
        }

        public bool ShowToolbar
        {
            get { return this.m_toolStrip.Visible; }
            set { this.m_toolStrip.Visible = value; }
        }

        public bool ShowResults
        {
            get { return m_showResults; }
            set { m_showResults = value; }
        }

        /// <summary>
        /// Unlike ShowSortBy, this changes only the builder and leaves the selection control's
        /// sort-by state as it was.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool SortOrderVisible
        {
            get { return m_queryBuilder.ShowSortBy; }
            set { m_queryBuilder.ShowSortBy = value; }
        }

        /// <summary>
        /// Defaults to true. When false, ValidateControl refuses to search without common or
        /// selected properties, and the value is also handed to the class, property and sort
        /// dialogs.
        /// </summary>
        private bool m_allowNoSelectedProperties = true;
        public bool AllowNoSelectedProperties
        {
            get { return m_allowNoSelectedProperties; }
            set { m_allowNoSelectedProperties = value; }
        }
        
        

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Bentley.EC.Persistence.Query.ECQuery Query
        {
            // Each read writes the current display settings into the returned query's extended
            // data, so a query saved to file or handed on carries them.
            get
            {
                Bentley.EC.Persistence.Query.ECQuery query = m_queryBuilder.Query;
                if (query != null)
                    SaveCurrentSettingsToQuery(query);
                return query;
            }
            // Settings are applied before the query is assigned, so any selection-item reload they
            // trigger finishes first and the new query is the last thing written to the builder.
            set

            {
                if (value != null)
                    SetCurrentSettingsFromQuery(value);
                m_queryBuilder.Query = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AUIQueryBuilder QueryBuilder
        {
            get { return m_queryBuilder; }
        }

        private string m_currentFile = String.Empty;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IList<NavigationProvider> NavigationProviders
        {
            // Falls back lazily to a single SchemaBrowser provider. Setting null makes the next
            // read rebuild that default.
            get
            {
                // set up default navigation providers, if not already done
                if (m_providers == null)
                {
                    m_providers = new List<NavigationProvider>();
                    m_providers.Add(new SchemaBrowser());
                }
                return m_providers;
            }
            set { m_providers = value; }
        }

        public RendererCollection Renderers
        {
            get { return m_whereControl.Renderers; }
        }

        public SelectionItemCollection SelectionItems
        {
            get { return m_selectionControl.Items; }
            // Rejects null, then rebuilds the builder's AvailableClasses from the items' classes.
            // Entries without a class, such as the fixed search-type entries, are skipped.
            set
            {
                if (value == null)
                    throw new InvalidOperationException("SelectionItems mustn't be null.");

                m_selectionControl.Items = value;

                List<IECClass> availableClasses = new List<IECClass>();
                foreach (SelectionItem selectionItem in value)
                {
                    if (selectionItem.Class != null)
                        availableClasses.Add(selectionItem.Class);
                }
                this.QueryBuilder.AvailableClasses = availableClasses;
            }
        }

        private bool m_showClassesThatHaveInstances;

        /// <summary>
        /// Only takes effect in AddSelectionItems when instance counting is supported by the
        /// connection, as recorded in m_enableShowClassesHavingInstances.
        /// </summary>
        public bool ShowOnlyClassesWithInstances
        {
            get { return m_showClassesThatHaveInstances; }
            set
            {
                // Only a real change triggers a reload, so setting the same value again costs
                // nothing.
                if (m_showClassesThatHaveInstances != value)
                {
                    m_showClassesThatHaveInstances = value;
                    // If the control is designed to be load only when it is ready, 
                    // then it must be the consumer's responsibility to call 
                    // ReloadSelectionItems to load selection items. Otherwise,
                    // we are calling it directly.
                    if (false == m_delayLoading)
                        ReloadSelectionItems();
                }
            }
        }

        private bool m_showSchemaDisplayLabelForConflicts;

        public bool ShowSchemaDisplayLabelForConflicts
        {
            get { return m_showSchemaDisplayLabelForConflicts; }
            set
            {
                if (this.m_showSchemaDisplayLabelForConflicts != value)
                {
                    this.m_showSchemaDisplayLabelForConflicts = value;
                    if (false == this.m_delayLoading)
                    {
                        // The reload reads this property through AddSelectionItems, which decides
                        // whether items get schema-labelled text.
                        ReloadSelectionItems();
                        // SelectionItems are reloaded, the Class property of the 
                        // SelectionItem objects are different as some of them become
                        // null and cause failure of the following method. So selection
                        // items are reloaded before following is called.
                        if (this.m_queryBuilder.SearchType == SearchType.ClassFirst)
                            this.m_selectionControl.UpdateText(m_queryBuilder.Classes);
                    }
                }
            }
        }

        /// <summary>
        /// Compares before storing, and reloads only on change and only when loading is not
        /// deferred.
        /// </summary>
        public bool ShowIconsForItemTypes
        {
            get { return m_showIcons; }
            set
            {
                if (m_showIcons != value)
                {
                    m_showIcons = value;
                    // If the control is designed to be load only when it is ready, 
                    // then it must be the consumer's responsibility to call 
                    // ReloadSelectionItems to load selection items. Otherwise,
                    // we are calling it directly.
                    if (false == m_delayLoading)
                        ReloadSelectionItems();
                }
            }
        }

        private bool m_showHiddenComponentTypes;

        /// <summary>
        /// When true, classes hidden by class or schema DisplayOptions are listed too. Classes
        /// whose SearchOptions mark them hidden stay excluded either way.
        /// </summary>
        public bool ShowHiddenItemTypes
        {
            get { return m_showHiddenComponentTypes; }
            set
            {
                if (m_showHiddenComponentTypes != value)
                {
                    m_showHiddenComponentTypes = value;
                    // If the control is designed to be load only when it is ready, 
                    // then it must be the consumer's responsibility to call 
                    // ReloadSelectionItems to load selection items. Otherwise,
                    // we are calling it directly.
                    if (false == m_delayLoading)
                        ReloadSelectionItems();
                }
            }
        }

        /// <summary>
        /// Passes straight through to the builder, so it needs an initialized control.
        /// </summary>
        public bool IsQueryCaseSensitive
        {
            get { return m_queryBuilder.IsQueryCaseSensitive; }
            set { m_queryBuilder.IsQueryCaseSensitive = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LogicalOperator DefaultLogicalOperator
        {
            get { return m_queryBuilder.DefaultLogicalOperator; }
            set { m_queryBuilder.DefaultLogicalOperator = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public WhereControl WhereControl
        {
            get { return m_whereControl; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal SummaryControl SummaryControl
        {
            get { return m_summaryControl; }
        }

        private bool m_showResultsInGrid;

        /// <summary>
        /// Forwarded to ResultsForm when ValidateControl shows results.
        /// </summary>
        public bool ShowResultsInGrid
        {
            set { m_showResultsInGrid = value; }
            get { return m_showResultsInGrid; }
        }

        /// <summary>
        /// The setter updates both the builder and the selection control, but the getter reads only
        /// the selection control.
        /// </summary>
        public bool ShowProperties
        {
            get { return m_selectionControl.ShowProperties; }
            set
            {
                m_queryBuilder.ShowProperties = value;
                m_selectionControl.ShowProperties = value;
            }
        }

        public bool ShowSortBy
        {
            get { return m_selectionControl.ShowSortBy; }
            set
            {
                m_queryBuilder.ShowSortBy = value;
                m_selectionControl.ShowSortBy = value;
            }
        }

        public bool ShowSubtypes
        {
            get { return m_selectionControl.ShowSubtypes; }
            set { m_selectionControl.ShowSubtypes = value; }
        }

        private bool m_enableShowClassesHavingInstances;

        /// <summary>
        /// Set by ProcessConnection from InstanceCountHelper.InstanceCountIsSupported and never set
        /// on the connectionless path, so it stays false there.
        /// </summary>
        internal bool EnableShowOnlyClassesWithInstances
        {
            get { return m_enableShowClassesHavingInstances; }
        }

        private string m_defaultInitialDirectory = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating the directory used when saving and retrieving
        /// query files. When set to string.Empty or null, the file dialog's default directory is used.
        /// </summary>
        /// <value>The directory used when saving and retrieving query files. Defaults to string.Empty.
        /// </value>
        internal string DefaultInitialDirectory
        {
            get { return m_defaultInitialDirectory; }
            // The directory must exist when set. The file dialogs check again before use, since it
            // may disappear later.
            set
            {
                if (!(string.IsNullOrEmpty(value) || Directory.Exists(value)))
                    throw new DirectoryNotFoundException(value);

                m_defaultInitialDirectory = value;
            }
        }

        public bool Connectionless
        {
            // True whenever no connection is stored, including before initialization. A connection
            // stored for delayed loading already makes it false, and the setter discards its
            // value.
            get { return (null == m_repositoryConnection); }
            protected set { }
        }

        private bool m_promptUserAboutModifiedWhereCriteria = true;

        /// <summary>
        /// Passed to WhereControl.HandleModifiedData in ValidateControl to decide whether the user
        /// is asked about unapplied where criteria.
        /// </summary>
        public bool PromptUserAboutModifiedWhereCriteria
        {
            get { return m_promptUserAboutModifiedWhereCriteria; }
            set { m_promptUserAboutModifiedWhereCriteria = value; }
        }

        private bool m_showSyntaxGuidanceMenuForLikeOperator = true;

        /// <summary>
        /// Plain stored flag; nothing in this class reads it other than this property.
        /// </summary>
        public bool ShowSyntaxGuidanceMenuForLikeOperator
        {
            get { return m_showSyntaxGuidanceMenuForLikeOperator; }
            set { m_showSyntaxGuidanceMenuForLikeOperator = value; }
        }

        internal HelpProvider HelpProvider
        {
            // Created on first use with the fixed help file name and reused afterwards; the
            // toolbar Help button displays its content.
            get
            {
                if (m_helpProvider == null)
                    m_helpProvider = new HelpProvider(this, lpHelpFile);
                return m_helpProvider;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Does nothing without a connection, since the event needs a session. Otherwise it raises
        /// HelpRequestedEvent and marks the request handled only when the trigger returns nonzero.
        /// </summary>
        internal void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (Connectionless)
                return;
            HelpRequestedEvent helpEvent = new HelpRequestedEvent(m_repositoryConnection.Session, this, HELPTAG);
            if (helpEvent.Trigger(false, EventHookManager.TriggerEventFlags.AggragateNonZero) != 0)
            {
                hlpevent.Handled = true;
            }
        }

        /// <summary>
        /// Performs the deferred ProcessConnection once and then clears the flag, so later setter
        /// changes reload selection items directly. Designer hosting skips it.
        /// </summary>
        internal void Control_FormLoad()
        {
            if (this.DesignMode)
                return;

            if (m_delayLoading)
            { 
                ProcessConnection();
                m_delayLoading = false;
            }
        }

        /// <summary>
        /// Saves all Query Control specific settings to query.
        /// </summary>
        /// <param name="query">Query.</param>
        public void SaveCurrentSettingsToQuery(Bentley.EC.Persistence.Query.ECQuery query)
        {
            // A null query is ignored. Each key is removed before it is added, so repeated saves
            // leave only the latest value under each key.
            if (null == query)
                return;

            // save whether we should show hidden types or not
            if (query.ExtendedData.ContainsKey(KeyHiddenClasses))
                query.ExtendedData.Remove(KeyHiddenClasses);
            query.ExtendedDataValueSetter.Add(KeyHiddenClasses, ShowHiddenItemTypes);

            // save whether we should show class with instances or not
            if (query.ExtendedData.ContainsKey(KeyShowClassesWithInstances))
                query.ExtendedData.Remove(KeyShowClassesWithInstances);
            query.ExtendedDataValueSetter.Add(KeyShowClassesWithInstances, ShowOnlyClassesWithInstances);

            // save default logical operator
            if (query.ExtendedData.ContainsKey(KeyDefaultLogicalOperator))
                query.ExtendedData.Remove(KeyDefaultLogicalOperator);
            query.ExtendedDataValueSetter.Add(KeyDefaultLogicalOperator, DefaultLogicalOperator);
        }

        /// <summary>
        /// Sets Query Control specific settings from query.
        /// </summary>
        /// <param name="query">Query.</param>
        public void SetCurrentSettingsFromQuery(Bentley.EC.Persistence.Query.ECQuery query)
        {
            // Reads each key only if present, so a query without these entries leaves the current
            // settings untouched.
            if (null == query)
                return;
            
            // Fields are written directly instead of through the properties, so the reloads those
            // setters would do are skipped and at most one reload happens here, even when both
            // flags change.
            bool classSelectionItemReloadRequired = false;

            // set whether to show hidden classes or not
            if (query.ExtendedData.ContainsKey(KeyHiddenClasses))
            {
                // The stored values are cast straight to bool and LogicalOperator, matching the
                // types SaveCurrentSettingsToQuery writes.
                bool value = (bool)query.ExtendedData[KeyHiddenClasses];
                if (value != m_showHiddenComponentTypes)
                {
                    m_showHiddenComponentTypes = value;
                    classSelectionItemReloadRequired = true;
                }
            }

            // set whether to show only classes with instances or not
            if (query.ExtendedData.ContainsKey(KeyShowClassesWithInstances))
            {
                bool value = (bool)query.ExtendedData[KeyShowClassesWithInstances];
                if (value != m_showClassesThatHaveInstances)
                {
                    m_showClassesThatHaveInstances = value;
                    classSelectionItemReloadRequired = true;
                }
            }

            // set default logical operator
            if (query.ExtendedData.ContainsKey(KeyDefaultLogicalOperator))
            {
                // The operator goes through the property into the builder and does not affect
                // which selection items exist, so it does not set the reload flag.
                LogicalOperator defaultLogicalOperator = (LogicalOperator)query.ExtendedData[KeyDefaultLogicalOperator];
                if (defaultLogicalOperator != DefaultLogicalOperator)
                    DefaultLogicalOperator = defaultLogicalOperator;
            }

            if (classSelectionItemReloadRequired)
                ReloadSelectionItems();
        }

        private const string lpHelpFile = "QueryFormHelp_en.chm";

        #endregion

        #region Public Events

        /// <summary>
        /// Raised by ValidateControl when results are not shown here and the parent form is not
        /// modal.
        /// </summary>
        public event EventHandler Search;

        private EventHandler<UpdatePropertyListEventArgs> m_updatePropertyList;

        /// <summary>
        /// A delegate property rather than an event, so assigning it replaces any earlier handler.
        /// OnUpdatePropertyList invokes it.
        /// </summary>
        public EventHandler<UpdatePropertyListEventArgs> UpdatePropertyList
        {
            get { return m_updatePropertyList; }
            set { m_updatePropertyList = value; }
        }

        private EventHandler<FileQueryEventArgs> m_saveQuery;

        /// <summary>
        /// Event to replace default Save functionality with an Application specific one.
        /// </summary>
        public EventHandler<FileQueryEventArgs> SaveQuery
        {
            get { return m_saveQuery; }
            set { m_saveQuery = value; }
        }

        private EventHandler<FileQueryEventArgs> m_loadQuery;

        /// <summary>
        /// Event to replace default Load functionality with an Application specific one.
        /// </summary>
        public EventHandler<FileQueryEventArgs> LoadQuery
        {
            get { return m_loadQuery; }
            set { m_loadQuery = value; }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposing also drops the hook registration made when the builder was created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // When disposing based on user initiated call (not during 
                // app domain unloading), unregister this control so it can 
                // release its reference to the repository connection.
                EventHookManager.UnregisterEventHook(this);

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Appends the schema display label in parentheses when a schema exists. For example, a
        /// class labelled "Pump" in a schema labelled "Plant" gives "Pump (Plant)", and a class
        /// with no schema gives just "Pump".
        /// </summary>
        internal static string GetClassDisplayTextWithSchemaDisplayLabel(IECClass ecClass)
        {
            string text = ecClass.DisplayLabel;
            if (ecClass.Schema != null)
                text = text + " (" + ecClass.Schema.DisplayLabel + ")";
            return text;
        }

        /// <summary>
        /// BeginInvoke queues the dialog on the UI message loop, so it opens only after the current
        /// handler, such as a selection change, has returned.
        /// </summary>
        private void ShowSelectClassesForm(bool unCheckAllClasses)
        {
            this.BeginInvoke(new MethodInvoker(delegate
            {
                SelectClassesForm dlg = new SelectClassesForm(m_queryBuilder);
                dlg.AllowNoSelectedProperties = AllowNoSelectedProperties;
                // Classless entries are skipped. A class starts checked only if the builder
                // already holds it and unCheckAllClasses is false, and entries flagged for schema
                // labels pass their schema-labelled text to the dialog.
                foreach (SelectionItem selectionItem in m_selectionControl.Items)
                {
                    if (selectionItem.Class == null)
                        continue;
                    
                    bool alreadyChecked = ECClassHelper.Contains(m_queryBuilder.Classes, selectionItem.Class);
                    if (selectionItem.ShowTextWithSchemaDisplayLabel)
                        dlg.AddClass(selectionItem.Class, selectionItem.ToString(), !unCheckAllClasses && alreadyChecked);
                    else
                        dlg.AddClass(selectionItem.Class, !unCheckAllClasses && alreadyChecked);
                }

                // OK replaces the builder's query with the checked classes. Cancel clears the
                // builder only when the dialog was opened to start fresh, so choosing a
                // search-type entry and cancelling leaves an empty query.
                if (dlg.ShowDialog() == DialogResult.OK)
                    m_queryBuilder.SetNewQuery(dlg.CheckedClasses);
                else if (unCheckAllClasses)
                    m_queryBuilder.Clear();
            }));
        }

        /// <summary>
        /// An empty or null name resets the title and clears the remembered file. Otherwise the
        /// title becomes the form title, the localized separator and the file name, and the name is
        /// remembered for later saves and prompts.
        /// </summary>
        private void SetCurrentFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                this.Text = LocalizedStrings.QueryForm_Title;
                m_currentFile = string.Empty;
            }
            else
            {
                this.Text = LocalizedStrings.QueryForm_Title + LocalizedStrings.QueryForm_SpaceDashSpace + fileName;
                m_currentFile = fileName;
            }
        }

        /// <summary>
        /// Reading Query stamps the display settings into the query before it is written. With no
        /// query, the method returns before any file is created.
        /// </summary>
        private void Serialize(string filename)
        {
            // Always true, so output is always indented with four spaces per level.
            bool formatFile = true;

            Bentley.EC.Persistence.Query.ECQuery query = Query;
            if (query == null)
                return;

            XmlTextWriter writer = null;

            try
            {
                // A null encoding makes XmlTextWriter write UTF-8.
                writer = new System.Xml.XmlTextWriter(filename, null);

                if (formatFile)
                {
                    writer.Indentation = 4;
                    writer.IndentChar = ' ';
                    writer.Formatting = System.Xml.Formatting.Indented;
                }
                query.WriteXml(writer, null);
            }
            finally
            {
                // The finally block closes the writer even when WriteXml throws, releasing the
                // file handle. What was written before the failure stays on disk.
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Opens the file read-only while still letting others read it. The cast to ECQuery yields
        /// null when the XML holds some other type, which SetQueryFromFile reports to the user.
        /// </summary>
        private Bentley.EC.Persistence.Query.ECQuery Deserialize(string filename)
        {
            using (FileStream fs = new FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                XmlTextReader reader = new System.Xml.XmlTextReader(fs);
                // With no XmlResolver, external references in the file are not fetched while
                // reading.
                reader.XmlResolver = null;

                IExtendedParameters parameters = ExtendedParameters.Create();
                // Class names in the file are resolved against the connection's schema context
                // when connected, or against the builder's schema list when connectionless.
                if (!Connectionless)
                    NamedValueAccessor<Bentley.EC.Persistence.Query.QueryDeserializationSchemaContext, object>.SetIn(parameters, PersistenceServiceFactory.GetService().GetSchemaContext(m_queryBuilder.Connection));
                else
                    NamedValueAccessor<Bentley.EC.Persistence.Query.QueryDeserializationSchemaContext, object>.SetIn(parameters, m_queryBuilder.Schemas);

                return DynamicXmlSerializer.Deserialize(reader, parameters) as Bentley.EC.Persistence.Query.ECQuery;
            }
        }

        /// <summary>
        /// Lists the EC classes reachable as children of navNodeParent, with null meaning the top
        /// level. Only nodes keyed with the schema-browser type system and EC_CLASS class name are
        /// kept.
        /// </summary>
        private List<IECClass> EnumerateNavNodes(NavNode navNodeParent)
        {
            List<IECClass> list = new List<IECClass>();
            object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(m_queryBuilder.Connection);
            NavigationService navServ = NavigationServiceFactory.GetPrivateService(this.NavigationProviders);
            if (null == navServ)
                throw new InvalidOperationException("NavigationServiceFactory.GetPrivateService() should never return null");

            // Both flags are passed to the navigation providers as extended parameters with these
            // exact names, so renaming them changes what the providers receive.
            IExtendedParameters parameter = ExtendedParameters.Create();
            parameter.Add("SuppressRootNodes", true);
            parameter.Add("GetAllSelectableClasses", true);

            // The container is disposed when enumeration ends, and every page of results is
            // walked.
            using (PageableContainer<NavNode> nodes = navServ.GetChildren(m_queryBuilder.Connection, navNodeParent, 0, parameter))
            {
                foreach (NavNode navNode in nodes.ElementsInAllPages)
                {
                    if (navNode.Key.TypeSystem == "BENTLEY.SCHEMABROWSER" && navNode.Key.ClassName == "EC_CLASS")
                    {
                        string className;
                        string schemaName;
                        // The node's instance id holds a qualified class name, which is split into
                        // class and schema names. The latest write-compatible schema with that
                        // name is then located and indexed by class name.
                        Bentley.ECObjects.ECObjects.ParseClassName(out className, out schemaName, navNode.Key.InstanceId);
                        IECSchema ecSchema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.LatestWriteCompatible, null, schemaContext);
                        list.Add(ecSchema[className]);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Rebuilds the selection list from a class array. It optionally filters to classes with
        /// instances, adds base classes flagged to appear alongside derived ones, drops hidden
        /// classes, flags display-label clashes, sorts, and puts the fixed search-type entries
        /// first. A wait cursor shows throughout.
        /// </summary>
        protected void AddSelectionItems(Bentley.ECSystem.Repository.RepositoryConnection connection, IECClass[] classes)
        {
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                List<IECClass> classesWithInstances = null;
                // The instance filter applies only when the connection supports counting and the
                // user asked for it. Otherwise every given class is a candidate.
                if (m_enableShowClassesHavingInstances && m_showClassesThatHaveInstances)
                {
                    // connection could be null in connectionless mode
                    if (connection != null)
                        classesWithInstances = InstanceCountHelper.QueryClassesHavingInstances(connection, classes);
                }
                else
                    classesWithInstances = new List<IECClass>(classes);

                // always include all the base classes
                IDictionary<IECClass, IECClass> aggregatedClasses = new Dictionary<IECClass, IECClass>();
                foreach (IECClass ecClass in classesWithInstances)
                    ClassHelper.CollectBaseClassesRecursively(aggregatedClasses, ecClass);
                // Every base class of a candidate is collected, but only those whose SearchOptions
                // set ShowWhenDerivedClassIsShown are added. For example, candidates [Valve] with
                // base Component carrying the flag become [Valve, Component]; a base without the
                // flag is not added.
                foreach (IECClass ecClass in aggregatedClasses.Keys)
                {
                    SearchOptions searchOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get(ecClass);
                    if (null != searchOptions)
                        if (searchOptions.ShowWhenDerivedClassIsShown)
                            if (!classesWithInstances.Contains(ecClass))
                                classesWithInstances.Add(ecClass);
                }

                ICollection<IECClass> allowedClasses = null;
                // Unless hidden types are shown, a class is dropped when its own or its schema's
                // DisplayOptions is hidden. SearchOptions.Hidden drops a class in both branches.
                if (!m_showHiddenComponentTypes)
                {
                    List<IECClass> list = new List<IECClass>();
                    foreach (IECClass ecClass in classesWithInstances)
                    {
                        DisplayOptions classDisplayOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass);
                        if (null != classDisplayOptions && classDisplayOptions.Hidden)
                            continue;
                        DisplayOptions schemaDisplayOptions = ecClass.Schema != null ? EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass.Schema) : null;
                        if (null != schemaDisplayOptions && schemaDisplayOptions.Hidden)
                            continue;
                        SearchOptions searchOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get(ecClass);
                        if (null != searchOptions && searchOptions.Hidden)
                            continue;
                        list.Add(ecClass);
                    }
                    allowedClasses = list.ToArray();
                }
                else
                {
                    List<IECClass> list = new List<IECClass>();
                    foreach (IECClass ecClass in classesWithInstances)
                    {
                        SearchOptions searchOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get(ecClass);
                        if (null != searchOptions && searchOptions.Hidden)
                            continue;
                        list.Add(ecClass);
                    }
                    allowedClasses = list;
                }

                // The dictionary maps each display label to the first item that used it, so
                // clashes between classes can be detected in one pass.
                SelectionItemCollection items = new SelectionItemCollection();
                Dictionary<string, SelectionItem> schemaTextDictionary = new Dictionary<string, SelectionItem>();
                foreach (IECClass ecClass in allowedClasses)
                {
                    // Contains guards against duplicates, since a base class may already be among
                    // the candidates.
                    if (!items.Contains(ecClass))
                    {
                        SelectionItem item = new SelectionItem(ecClass, null, null);

                        // Example: two classes labelled "Pump" from different schemas. The first
                        // is stored under "Pump". The second finds that entry, and both are
                        // flagged to show schema labels. A third "Pump" flags itself and sets the
                        // first again.
                        if (ShowSchemaDisplayLabelForConflicts)
                        {
                            // Only change ShowTextWithSchemaDisplayLabel to true when the class has the same 
                            // display label as another class of a different schema. 
                            if (schemaTextDictionary.ContainsKey(ecClass.DisplayLabel))
                            {
                                schemaTextDictionary[ecClass.DisplayLabel].ShowTextWithSchemaDisplayLabel = true;
                                item.ShowTextWithSchemaDisplayLabel = true;
                            }
                            else
                                schemaTextDictionary.Add(ecClass.DisplayLabel, item);
                        }

                        items.Add(item);
                    }
                }

                // Sorting comes before the fixed entries are inserted so they stay at positions 0
                // and 1. With only one class item, no search-type entries are added.
                items.Sort();
                if (items.Count > 1)
                {
                    if (connection == null)
                    {
                        // In connectionless mode the two fixed search items are always added.
                        items.Insert(0, new SelectionItem(LocalizedStrings.QueryForm_PropertiesFirst, SearchType.PropertyFirst));
                        items.Insert(1, new SelectionItem(LocalizedStrings.QueryForm_ClassFirst, SearchType.ClassFirst));
                    }
                    else
                    {
                        //first two search items are fixed if we have multiple search class support
                        PersistenceService service = PersistenceServiceFactory.GetService();
                        // With a connection, the two fixed entries appear only when the repository
                        // policy reports support for multiple search classes.
                        PersistenceServicePolicy policy =
                            service.GetRepositoryConnectionPolicy
                            (connection, null,
                             PersistenceServicePolicy
                                .PolicyAssertionNames.
                                SupportsMultipleSearchClasses
                            );

                        if (policy.SupportsMultipleSearchClasses.Supported)
                        {
                            items.Insert(0, new SelectionItem(LocalizedStrings.QueryForm_PropertiesFirst, SearchType.PropertyFirst));
                            items.Insert(1, new SelectionItem(LocalizedStrings.QueryForm_ClassFirst, SearchType.ClassFirst));
                        }
                    }
                }

                // Assigned through the property so the builder's AvailableClasses is rebuilt from
                // the same items.
                this.SelectionItems = items;
            }
            finally
            {
                // The previous cursor is restored in the finally block even when counting or
                // policy lookup throws.
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Raises UpdatePropertyList only when a handler is assigned and exactly one class is
        /// given. Null, empty or multi-class lists raise nothing.
        /// </summary>
        protected virtual void OnUpdatePropertyList(IList<IECClass> classes)
        {
            if (this.UpdatePropertyList != null && classes != null && classes.Count == 1)
            {
                UpdatePropertyListEventArgs ea = new UpdatePropertyListEventArgs(classes[0]);
                this.UpdatePropertyList(this, ea);
            }
        }
        #endregion

        #region IECEventHookHandler Members
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] ApplicationTypes
        {
            // EventHookManager uses this list to decide which application's events reach
            // EventCallback.
            get { return new string[] { QueryEvent.APPLICATION }; }
        }

        /// <summary>
        /// Acts only on QueryEvent application events whose builder is this control's builder. Any
        /// other builder returns false before the parent form is consulted.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            bool results = false;
            if (application == QueryEvent.APPLICATION)
            {
                QueryEvent qe = args as QueryEvent;
                if (qe.QueryBuilder != m_queryBuilder)
                    return false;

                // Code 4 disables Save and New and clears the current file. Code 3 clears the
                // just-loaded flag and re-enables both buttons. Code 5 only clears the just-loaded
                // flag.
                if (hookCode == 4)
                {
                    m_toolStripButtonSave.Enabled = false;
                    m_toolStripButtonNew.Enabled = false;
                    SetCurrentFile(String.Empty);
                    results = true;
                }
                else if (hookCode == 3)
                {
                    m_queryJustLoaded = false;
                    m_toolStripButtonSave.Enabled = true;
                    m_toolStripButtonNew.Enabled = true;
                    results = true;
                }
                else if (hookCode == 5)
                {
                    m_queryJustLoaded = false;
                    results = true;
                }

                // The event is forwarded to a QueryForm parent for every hook code, and the result
                // is true if either this control or the form handled it.
                QueryForm queryForm = this.ParentForm as QueryForm;
                if (queryForm != null)
                    if (queryForm.EventCallback(application, hookCode, args, ref returnCode))
                        results = true;
            }
            return results;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Connectionless counterpart of ProcessConnection. The builder is built from the schemas,
        /// the child controls receive it, and hooks are registered before any selection items are
        /// built.
        /// </summary>
        private void ProcessConnectionless(IList<IECSchema> ecSchemas)
        {
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            //construct the query builder based on an eclass
            m_queryBuilder = new AUIQueryBuilder(ecSchemas);
            m_whereControl.QueryControl = this;
            m_summaryControl.QueryControl = this;
            m_selectionControl.AUIQueryBuilder = m_queryBuilder;
            m_whereControl.AUIQueryBuilder = m_queryBuilder;
            EventHookManager.RegisterEventHook(this);

            // Both default to false already, so the instances setter sees no change and does not
            // reload here.
            ShowOnlyClassesWithInstances = false;
            ShowResults = false;

            // Every class of every schema becomes a candidate, and no connection is passed, so
            // instance filtering and the multiple-search-class policy check are skipped.
            List<IECClass> classList = new List<IECClass>();
            foreach (IECSchema schema in ecSchemas)
                classList.AddRange(schema.GetClasses());
            m_classes = classList.ToArray();
            AddSelectionItems(null, m_classes);

            Cursor.Current = cursor;
        }

        /// <summary>
        /// Rebuilds the selection items without losing the user's query. The query is read first,
        /// which also stamps the settings into it, and it is reassigned afterwards.
        /// </summary>
        internal void ReloadSelectionItems()
        {
            // grab off the query so we can restore it after loading the selection items
            Bentley.EC.Persistence.Query.ECQuery query = this.Query;

            // A null array or one with entries is rebuilt. An explicitly empty array leaves the
            // current items as they are.
            if (m_classes == null || m_classes.Length > 0)
                AddSelectionItems(m_queryBuilder.Connection, m_classes);

            //Query for connectionless query might be empty if not newly-set
            if (query != null && query.SearchClasses.Count > 0)
                m_queryBuilder.Query = query;
        }

        /// <summary>
        /// This method verifies that we have a RepositoryConnection to work with,
        /// builds the query builder and fills in the selection items.
        /// </summary>
	    private void ProcessConnection()
        {
            // Each call creates a fresh builder and registers hooks again, discarding the previous
            // builder's query.
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            m_queryBuilder = new AUIQueryBuilder(m_repositoryConnection);
            m_whereControl.QueryControl = this;
            m_summaryControl.QueryControl = this;
            m_selectionControl.AUIQueryBuilder = m_queryBuilder;
            m_whereControl.AUIQueryBuilder = m_queryBuilder;
            EventHookManager.RegisterEventHook(this);

            // Must run before AddSelectionItems, which reads this flag to decide whether to filter
            // by instance counts.
            m_enableShowClassesHavingInstances = InstanceCountHelper.InstanceCountIsSupported(m_repositoryConnection);

            // With enumeration on, the class list is found again on every call. An explicit list
            // given at initialization is reused as is.
            if (m_enumerateNavNodes)
                m_classes = EnumerateNavNodes(null).ToArray();
            AddSelectionItems(m_repositoryConnection, m_classes);

            Cursor.Current = cursor;
        }

        // validates that a query isn't null and has search classes contained in it.
        private static bool ValidateQuery(Bentley.EC.Persistence.Query.ECQuery query, bool showMessageBox)
        {
            // Null or class-less queries are rejected. Only the class-less case can show an error
            // box, and only when showMessageBox is set.
            if (null == query)
                return false;
            if (query.SearchClasses.Count == 0)
            { 
                if (showMessageBox)
                {
                    RightToLeftAwareMessageBox.Show
                    (
                        LocalizedStrings.QueryForm_QueryValidation_NoSearchClasses,
                        LocalizedStrings.QueryForm_Title,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        0
                    );
                }
                return false;    
            }
            return true;
        }

        /// <summary>
        /// Asks Yes/No/Cancel about unsaved changes to the current file. Callers save on Yes, stop
        /// on Cancel and continue on No.
        /// </summary>
        private DialogResult PromptAboutUnsavedQueryInFile()
        {
            string messageBoxTitle = LocalizedStrings.QueryForm_Title;
            string messageBoxText = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_ModifiedQueryWarning, m_currentFile);
            DialogResult result = RightToLeftAwareMessageBox.Show(messageBoxText, messageBoxTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
            return result;
        }

        /// <summary>
        /// A null query shows a "no query found" error naming the file. A query failing validation
        /// shows its own message, and the current file name is left unchanged.
        /// </summary>
        private void SetQueryFromFile(Bentley.EC.Persistence.Query.ECQuery query, string fileName)
        {
            if (query != null)
            {
                if (ValidateQuery(query, true))
                {
                    this.Query = query;
                    SetCurrentFile(fileName);
                }
            }
            else
            {
                string message = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_OpenFileErrorMessage_NoQueryFound, fileName);
                RightToLeftAwareMessageBox.Show(message, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
            }
        }

        /// <summary>
        /// Registers the custom criterion types and their renderer panels with ExtensionDirectory
        /// under their interfaces. Every instance overload calls this first.
        /// </summary>
        private static void InitializeControl()
        {
            if (false == s_initialized)
            {
                // register my ECRelationship's custom criterion and rendering controls        
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterion), typeof(CustomPropertyPanelCriterion));
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterion), typeof(RelationshipCustomCriterion));
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterionRenderer), typeof(CustomPropertyPanel));
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterionRenderer), typeof(CustomRelationshipPanel));
                s_initialized = true;
            }
        }
        #endregion

        #region ToolStrip Button Handlers
        /// <summary>
        /// The file prompt applies only when a file is known, exists on disk and was not just
        /// loaded or saved. Otherwise a modified query gets an OK/Cancel clear prompt.
        /// </summary>
        internal void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            bool fileIsLoaded = (false == m_queryJustLoaded && false == string.IsNullOrEmpty(m_currentFile) && File.Exists(m_currentFile));
            // Starting at Abort means an unmodified builder never matches the Yes check below, so
            // nothing is saved.
            DialogResult result = DialogResult.Abort;
            if (m_queryBuilder.Modified)
            {
                if (fileIsLoaded)
                {
                    result = PromptAboutUnsavedQueryInFile();
                }
                else
                {
                    string messageText = LocalizedStrings.QueryForm_ClearSearch;
                    string captionText = LocalizedStrings.QueryForm_Title;
                    result = RightToLeftAwareMessageBox.Show(this, messageText, captionText,
                                                         MessageBoxButtons.OKCancel,
                                                         MessageBoxIcon.Exclamation);
                }
                if (DialogResult.Cancel == result)
                    return;
            }
            // Yes from the file prompt saves before clearing. No clears without saving, and Cancel
            // has already returned.
            if ((fileIsLoaded && DialogResult.Yes == result))
                toolStripButtonSave_Click(sender, e);
            // The remembered file is cleared directly rather than through SetCurrentFile, and
            // polymorphic search is switched off along with the builder clear.
            m_currentFile = string.Empty;
            m_queryBuilder.Clear();
            m_selectionControl.IsPolymorphic = false;
        }

        internal void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            // Same unsaved-file rule as New: only a modified query tied to an existing file that
            // was not just loaded or saved prompts first.
            bool checkForSave = (false == m_queryJustLoaded && m_queryBuilder.Modified && !string.IsNullOrEmpty(m_currentFile) &&
                                 File.Exists(m_currentFile));

            if (checkForSave)
            {
                DialogResult result = PromptAboutUnsavedQueryInFile();
                if (DialogResult.Cancel == result)
                    return;
                else if (DialogResult.Yes == result)
                    toolStripButtonSave_Click(sender, e);
            }

            // Loading tries a LoadQuery handler, then QueryFormOpenFileEvent hooks, then the
            // standard open dialog. The first one that reports Handled wins.
            if (LoadQuery != null)
            {
                FileQueryEventArgs docqueryArgs = new FileQueryEventArgs();
                LoadQuery(this, docqueryArgs);
                if (docqueryArgs.Handled)
                {
                    SetQueryFromFile(docqueryArgs.Query, docqueryArgs.Name);
                    return;
                }
            }

            // A connection is always supplied to the event; connectionless controls pass the
            // shared static connection.
            QueryFormOpenFileEvent openFileEvent = new QueryFormOpenFileEvent(GetRepositoryConnection());
            openFileEvent.Trigger(false);
            if (openFileEvent.Handled)
            {
                // A hook that handles the event but returns no query ends the open silently, with
                // no error message.
                if (null == openFileEvent.Query)
                    return;
                SetQueryFromFile(openFileEvent.Query, openFileEvent.Name);
                return;
            }

            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = "xml";
            dlg.Filter = "(*.ecquery.xml)|*.ecquery.xml|(*.*)|*.*";
            if (!string.IsNullOrEmpty(DefaultInitialDirectory) && Directory.Exists(DefaultInitialDirectory))
                dlg.InitialDirectory = DefaultInitialDirectory;
            if (dlg.ShowDialog() == DialogResult.Cancel)
                return;

            Bentley.EC.Persistence.Query.ECQuery query;
            try
            {
                query = Deserialize(dlg.FileName);

                // Connectionless loading requires each search class's schema to match one of the
                // builder's schemas via ECSchemaHelper.AreEqual. A class without a schema, or with
                // an unmatched one, throws SchemaNotFound, which is reported below.
                if (Connectionless)
                {
                    IList<IECSchema> allExistingSchemas = m_queryBuilder.Schemas;
                    IList<IECSchema> querySchemas = new List<IECSchema>();
                    foreach (SearchClass searchClass in query.SearchClasses)  
                    {
                        bool schemaFound = false;
                        IECSchema ecSchema = searchClass.Class.Schema;
                        if (null != ecSchema)
                        {
                            // Schemas already confirmed are skipped, so each distinct schema is
                            // compared only once.
                            if (querySchemas.Contains(ecSchema))
                                continue;
                            foreach (IECSchema foundSchema in allExistingSchemas)
                            {
                                if (ECSchemaHelper.AreEqual(foundSchema, ecSchema))
                                {
                                    schemaFound = true;
                                    break;
                                }
                            }
                        }

                        if (schemaFound)
                        {
                            if (false == querySchemas.Contains(ecSchema))
                                querySchemas.Add(ecSchema);
                        }
                        else
                        {
                            throw new SchemaNotFound(null != ecSchema ? ecSchema.FullName : String.Empty);
                        }
                    }

                }

                SetQueryFromFile(query, dlg.FileName);
                // The flag is set after SetQueryFromFile returns, whether or not that call
                // accepted the query.
                m_queryJustLoaded = true;
            }
            catch (Bentley.Serialization.XmlFormatError ex)
            {
                string messageBoxTitle = LocalizedStrings.QueryForm_Title;
                string messageBoxText = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidQueryFile, dlg.FileName);
                messageBoxText += ex.Message;
                RightToLeftAwareMessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                HandlingPolicy.Apply(ex);
            }
            catch (XmlException ex)
            {
                string messageBoxTitle = LocalizedStrings.QueryForm_Title;
                string messageBoxText = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidQueryFile, dlg.FileName);
                messageBoxText += ex.Message;
                RightToLeftAwareMessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                HandlingPolicy.Apply(ex);
            }
            catch (SchemaNotFound ex)
            {
                string messageBoxTitle = LocalizedStrings.QueryForm_Title;
                // Missing schemas and EC XML format errors use the invalid-repository message
                // rather than the invalid-file one.
                string messageBoxText = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidRepository, dlg.FileName);
                messageBoxText += ex.Message;
                RightToLeftAwareMessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                HandlingPolicy.Apply(ex);
            }
            catch (ECXMLFormatError ex)
            {
                string messageBoxTitle = LocalizedStrings.QueryForm_Title;
                string messageBoxText = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidRepository, dlg.FileName);
                messageBoxText += ex.Message;
                RightToLeftAwareMessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                HandlingPolicy.Apply(ex);
            }
            catch (Exception ex)
            {
                string messageBoxTitle = LocalizedStrings.QueryForm_Title;
                string messageBoxText = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_OpenFileErrorMessage_GeneralError, dlg.FileName);
                messageBoxText += ex.Message;
                RightToLeftAwareMessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                HandlingPolicy.Apply(ex);
            }
        }

        /// <summary>
        /// Created once on first use from a new session and kept in the static field. All
        /// connectionless instances then hand the same connection to open and save events.
        /// </summary>
        private static RepositoryConnection DummyRepositoryConnection
        {
            get
            {
                if (null != s_dummyRepositoryConnection)
                    return s_dummyRepositoryConnection;

                ECSession session = SessionManager.CreateSession();

                RepositoryIdentifier identifier = new RepositoryIdentifier("Dummy", "Dummy", "Dummy", "Dummy", "Dummy");
                s_dummyRepositoryConnection = new RepositoryConnection(session, identifier, null, "Dummy", false);
                return s_dummyRepositoryConnection;
            }
        }

        /// <summary>
        /// File events always receive a connection: the real one when connected, the shared static
        /// one otherwise.
        /// </summary>
        private RepositoryConnection GetRepositoryConnection()
        {
            if (Connectionless)
                return DummyRepositoryConnection;

            return m_repositoryConnection;
        }

        
        /// <summary>
        /// Kept as a field so saveFileDialog_FileOk can read the chosen path. Each save builds a
        /// new dialog and attaches the handler to it.
        /// </summary>
        private SaveFileDialog m_saveFileDialog = null;
        internal void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            // With a SaveQuery handler assigned, only that handler is consulted. A handled save
            // records the returned name and marks the query just saved.
            if (SaveQuery != null)
            {
                FileQueryEventArgs docqueryArgs = new FileQueryEventArgs(Query, m_currentFile);
                SaveQuery(this, docqueryArgs);
                if (docqueryArgs.Handled)
                {
                    SetCurrentFile(docqueryArgs.Name);
                    m_queryJustLoaded = true;
                    return;
                }
            }
            else
            {
                // Without a handler, QueryFormSaveFileEvent hooks get the first chance. If none
                // handles it, a save dialog appears only when no file is remembered, and otherwise
                // the current file is overwritten.
                QueryFormSaveFileEvent saveFileEvent = new QueryFormSaveFileEvent(GetRepositoryConnection(), Query, m_currentFile);
                saveFileEvent.Trigger(false);
                if (saveFileEvent.Handled)
                {
                    SetCurrentFile(saveFileEvent.Name);
                    m_queryJustLoaded = true;
                    return;
                }

                if (string.IsNullOrEmpty(m_currentFile))
                {
                    m_saveFileDialog = new SaveFileDialog();
                    m_saveFileDialog.Title = LocalizedStrings.SaveAsForm_Title;
                    m_saveFileDialog.Filter = "(*.ecquery.xml)|*.ecquery.xml|(*.*)|*.*";
                    m_saveFileDialog.FileOk +=
                        new System.ComponentModel.CancelEventHandler(saveFileDialog_FileOk);
                    m_saveFileDialog.AddExtension = true;
                    m_saveFileDialog.DefaultExt = ".ecquery.xml";
                    if (!string.IsNullOrEmpty(DefaultInitialDirectory) && Directory.Exists(DefaultInitialDirectory))
                        m_saveFileDialog.InitialDirectory = DefaultInitialDirectory;
                    if (m_saveFileDialog.ShowDialog() == DialogResult.Cancel)
                        return;

                    string path = m_saveFileDialog.FileName;
                    // Paths without the full suffix have ".xml" replaced by ".ecquery.xml". For
                    // example, "plan.xml" becomes "plan.ecquery.xml", while "plan.ecquery.xml" or
                    // "plan.txt" is left unchanged.
                    if (false == path.EndsWith(".ecquery.xml", System.StringComparison.Ordinal))
                        path = path.Replace(".xml", ".ecquery.xml");
                    Serialize(path);
                    SetCurrentFile(path);
                    m_queryJustLoaded = true;
                    return;
                }

                // else just save to the current file
                Serialize(m_currentFile);
                m_queryJustLoaded = true;
            }
        }

        /// <summary>
        /// Unlike Save, the dialog is always shown unless a handler or hook takes over. It starts
        /// at the current file when that file still exists.
        /// </summary>
        internal void menuItemSaveAs_Click(object sender, EventArgs e)
        {
            if (SaveQuery != null)
            {
                FileQueryEventArgs docqueryArgs = new FileQueryEventArgs(Query);
                SaveQuery(this, docqueryArgs);
                if (docqueryArgs.Handled)
                {
                    SetCurrentFile(docqueryArgs.Name);
                    return;
                }
            }

            QueryFormSaveFileEvent saveFileEvent = new QueryFormSaveFileEvent(GetRepositoryConnection(), Query, m_currentFile);
            saveFileEvent.Trigger(false);
            if (saveFileEvent.Handled)
            {
                SetCurrentFile(saveFileEvent.Name);
                return;
            }

            m_saveFileDialog = new SaveFileDialog();
            m_saveFileDialog.Title = LocalizedStrings.SaveAsForm_Title;
            m_saveFileDialog.Filter = "(*.ecquery.xml)|*.ecquery.xml|(*.*)|*.*";
            m_saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(saveFileDialog_FileOk);
            m_saveFileDialog.AddExtension = true;
            m_saveFileDialog.DefaultExt = ".ecquery.xml";
            if (false == string.IsNullOrEmpty(m_currentFile) && File.Exists(m_currentFile))
                m_saveFileDialog.FileName = m_currentFile;
            if (!string.IsNullOrEmpty(DefaultInitialDirectory) && Directory.Exists(DefaultInitialDirectory))
                m_saveFileDialog.InitialDirectory = DefaultInitialDirectory;
            if (m_saveFileDialog.ShowDialog() == DialogResult.Cancel)
                return;

            string path = m_saveFileDialog.FileName;
            // Same suffix rule as Save. The file is written before the title and remembered file
            // are updated.
            if (false == path.EndsWith(".ecquery.xml", System.StringComparison.Ordinal))
                path = path.Replace(".xml", ".ecquery.xml");
            Serialize(path);
            m_queryJustLoaded = true;
            SetCurrentFile(path);
        }

        /// <summary>
        /// Cancelling in FileOk keeps the save dialog open, so choosing an existing read-only file
        /// asks for another name instead of overwriting it.
        /// </summary>
        private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // refuse to overwrite a read-only file
            FileInfo fileInfo = new FileInfo(this.m_saveFileDialog.FileName);
            if (fileInfo.Exists)
            {
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    string messageText = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_ReadOnlyFile, Path.GetFileName(this.m_saveFileDialog.FileName));
                    RightToLeftAwareMessageBox.Show(this,
                                                    messageText,
                                                    LocalizedStrings.SaveAsForm_Title,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Exclamation,
                                                    MessageBoxDefaultButton.Button1,
                                                    0);
                    e.Cancel = true;
                }
            }
       }

        /// <summary>
        /// Runs the search step in order: settle unapplied where criteria, offer to save changes to
        /// the current file, enforce property rules when empty selections are not allowed, then
        /// show results or hand off to the parent form.
        /// </summary>
        public void ValidateControl()
        {
            // prompt the user about the unsaved where criteria
            if (m_whereControl.Modified && false == m_whereControl.HandleModifiedData(m_promptUserAboutModifiedWhereCriteria))    // where is modified but the user cancelled
                return;

            // check for unsaved search criteria
            bool checkForSave = (false == m_queryJustLoaded && m_queryBuilder.Modified && !string.IsNullOrEmpty(m_currentFile) &&
                                 File.Exists(m_currentFile));
            // Yes saves and then carries on to the search. No searches without saving, and Cancel
            // stops.
            if (checkForSave)
            {
                DialogResult result = PromptAboutUnsavedQueryInFile();
                if (DialogResult.Cancel == result)
                    return;
                else if (DialogResult.Yes == result)
                    toolStripButtonSave_Click(this, EventArgs.Empty);
            }

            if (!m_allowNoSelectedProperties)
            {
                // With more than one class, no shared properties and at least one property
                // overall, the search is refused. For example, two classes with disjoint property
                // sets and no common property show the no-common-properties error.
                if (CollectionHelper.CountEnumerator(m_queryBuilder.Classes.GetEnumerator()) > 1 &&
                    ECClassHelper.GetCommonProperties(m_queryBuilder.Classes).Count == 0 && ECClassHelper.GetProperties(m_queryBuilder.Classes).Count != 0)
                {
                    RightToLeftAwareMessageBox.Show(this, LocalizedStrings.QueryForm_NoCommonProperties, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // When not selecting all properties, or when the classes have no properties at
                // all, the search also needs at least one selected or related property.
                if (!m_queryBuilder.SelectAllProperties || ECClassHelper.GetProperties(m_queryBuilder.Classes).Count == 0)
                {
                    if (m_queryBuilder.SelectedProperties == null || m_queryBuilder.SelectedProperties.Count == 0)
                    {
                        if (m_queryBuilder.RelatedProperties.Count == 0)
                        {
                            RightToLeftAwareMessageBox.Show
                                (
                                    this,
                                    LocalizedStrings.QueryForm_NoPropertiesSelected,
                                    LocalizedStrings.QueryForm_Title,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error
                                );
                            return;
                        }
                    }
                }
            }

            // A modeless parent receives the Search event. A modal parent is closed with OK so its
            // caller can read Query, and with no parent form nothing happens.
            if (ShowResults)
            {
                using (ResultsForm resuts = new ResultsForm(m_queryBuilder.Connection, Query, m_showResultsInGrid))
                {
                    resuts.ShowDialog();
                }
            }
            else if (this.ParentForm != null)
            {
                if (!this.ParentForm.Modal)
                {
                    if (Search != null)
                        Search(this, EventArgs.Empty);
                }
                else
                {
                    this.ParentForm.DialogResult = DialogResult.OK;
                    this.ParentForm.Close();
                }
            }
        }
        #endregion

        #region Component Designer event handlers
        /// <summary>
        /// The summary entry's renderer becomes the where panel in edit mode. A renderer that is
        /// not a UserControl leaves the panel null.
        /// </summary>
        private void SummaryControl_Edit(object sender, SummaryControl.SummaryControlEventArgs e)
        {
            m_whereControl.Panel = e.Renderer as UserControl;
            m_whereControl.EditMode = true;
        }

        private void SummaryControl_Remove(object sender, EventArgs e)
        {
            m_whereControl.EditMode = false;
        }

        /// <summary>
        /// A search-type entry opens the class picker with every class unchecked. A class entry
        /// replaces the query with just that class, taken from the control's SelectedClass.
        /// </summary>
        private void SelectionControl_SelectionChanged(object sender, EventArgs e)
        {
            SelectionItem selectionItem = m_selectionControl.SelectedItem;
            if (selectionItem != null)
            {
                m_queryBuilder.SearchType = selectionItem.SearchType;

                if (selectionItem.SearchType == SearchType.ClassFirst || selectionItem.SearchType == SearchType.PropertyFirst)
                {
                    ShowSelectClassesForm(true);
                }
                else
                {
                    // This new method call resets ECQuery so that its ECClass property is from
                    // the SelectedClass property of the control, not the ECQuery. 
                    List<IECClass> classes = new List<IECClass>();
                    classes.Add(m_selectionControl.SelectedClass);
                    m_queryBuilder.SetNewQuery(classes);
                }
            }
        }

        /// <summary>
        /// PolymorphicChanging may cancel, in which case the checkbox is put back to the builder's
        /// value. Otherwise the builder takes the checkbox value and an open relationship panel is
        /// told the class changed.
        /// </summary>
        private void SelectionControl_PolymorphicClicked(object sender, EventArgs e)
        {
            System.ComponentModel.CancelEventArgs cancelArgs = new System.ComponentModel.CancelEventArgs();
            if (this.PolymorphicChanging != null)
                this.PolymorphicChanging(this, cancelArgs);
            if (cancelArgs.Cancel)
            {
                m_selectionControl.IsPolymorphic = m_queryBuilder.IsPolymorphic;
            }
            else
            {
                m_queryBuilder.IsPolymorphic = m_selectionControl.IsPolymorphic;

                CustomRelationshipPanel relationshipPanel = this.WhereControl.Panel as CustomRelationshipPanel;
                if (relationshipPanel != null)
                    relationshipPanel.OnClassChanged(this);
            }
        }

        internal EventHandler<CancelEventArgs> PolymorphicChanging;

        /// <summary>
        /// The dialog starts from the builder's current choices. Cancel returns before anything is
        /// written back, so related properties survive a cancel.
        /// </summary>
        private void SelectionControl_PropertiesClicked(object sender, EventArgs e)
        {
            SelectedPropertiesForm dlg = new SelectedPropertiesForm(m_queryBuilder);
            dlg.AllowNoSelectedProperties = this.AllowNoSelectedProperties;
            if (m_queryBuilder.SelectAllProperties)
                dlg.SelectAllProperties = true;
            else
                dlg.CheckedProperties = m_queryBuilder.SelectedProperties;

            // This code is here to be able to preserve checked related properties if the dlg get cancelled.
            dlg.CheckedRelatedProperties = m_queryBuilder.RelatedProperties;

            if (dlg.ShowDialog() == DialogResult.Cancel)
                return;

            m_queryBuilder.SelectedProperties = dlg.CheckedProperties;
            m_queryBuilder.RelatedProperties = dlg.CheckedRelatedProperties;
        }

        /// <summary>
        /// The sort order is copied in and written back only when the dialog is not cancelled.
        /// </summary>
        private void SelectionControl_SortOrderClicked(object sender, EventArgs e)
        {
            OrderByForm dlg = new OrderByForm(m_queryBuilder);
            dlg.AllowNoSelectedProperties = this.AllowNoSelectedProperties;
            dlg.SortOrder = m_queryBuilder.SortOrder;
            if (dlg.ShowDialog() == DialogResult.Cancel)
                return;

            m_queryBuilder.SortOrder = dlg.SortOrder;
        }

        /// <summary>
        /// Reacts only when the dropdown is collapsed and shows text matching no item. A single
        /// query class selects the item with its display label, several classes select the first
        /// item, and anything else clears the selection.
        /// </summary>
        private void SelectionControl_StateChanged(object sender, EventArgs e)
        {
            //only make a change if the text displayed isn't a customer text in the dropdown
            if (m_selectionControl.Expanded == false && !string.IsNullOrEmpty(m_selectionControl.Text) && m_selectionControl.Items.Find(m_selectionControl.Text) == null)
            {
                //Check whether the SelectedItem can be set based on the ECClass.
                //This is needed for Custom ECQueryControl which use ECClasses to initialize the search combobox dropdown
                IList<IECClass> classes = m_queryBuilder.GetClasses();
                if (classes.Count == 1)
                {
                    SelectionItem selectedItem = m_selectionControl.Items.Find(classes[0].DisplayLabel);
                    if (selectedItem != null)
                    {
                        m_selectionControl.SelectedItem = selectedItem;
                        return;
                    }
                }
                else if (classes.Count > 1)
                {
                    // Item 0 is the properties-first entry when the fixed entries were inserted,
                    // and otherwise the first class by sort order.
                    m_selectionControl.SelectedItem = m_selectionControl.Items[0];
                    return;
                }
                m_selectionControl.SelectedItem = null;
            }
        }

        /// <summary>
        /// Routes summary hyperlinks by id: properties and sort order reuse the toolbar handlers,
        /// and the items link opens a class picker that depends on the search type.
        /// </summary>
        private void htmlListBox_LinkClicked(object sender, HtmlListBox.LinkClickedEventArgs e)
        {
            if (e.Id == AUIQueryBuilder.PROPERTIES_HYPERLINK_ID)
            {
                SelectionControl_PropertiesClicked(this.m_selectionControl, EventArgs.Empty);
            }
            else if (e.Id == AUIQueryBuilder.ITEMS_HYPERLINK_ID)
            {
                if (m_queryBuilder.SearchType == SearchType.PropertyFirst)
                {
                    SelectClassesForm dlg = new SelectClassesForm(m_queryBuilder);
                    
                    // For property-first searches, only the builder's potential classes are
                    // offered, pre-checked when already present. Any result other than Cancel
                    // assigns the checked classes.
                    foreach (IECClass ecClass in m_queryBuilder.GetPotentialClasses())
                    {
                        bool alreadyChecked = ECClassHelper.Contains(m_queryBuilder.Classes, ecClass);
                        dlg.AddClass(ecClass, alreadyChecked);
                    }
                    if (dlg.ShowDialog() != DialogResult.Cancel)
                    {
                        m_queryBuilder.Classes = dlg.CheckedClasses;
                    }
                }
                else if (m_queryBuilder.SearchType == SearchType.ClassFirst)
                {
                    ShowSelectClassesForm(false);
                }
            }
            else if (e.Id == AUIQueryBuilder.ORDERBY_HYPERLINK_ID)
            {
                SelectionControl_SortOrderClicked(this.m_selectionControl, EventArgs.Empty);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Creates the child controls and wires their events to the handlers above, applying layout
        /// from resources. The Help button shows the lazily created help provider's content, and
        /// layout is suspended while the controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryControl));
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.m_headerControl = new HeaderPanel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_selectionControl = new SelectionControl();
            this.m_whereControl = new WhereControl();
            this.m_summaryControl = new SummaryControl();
            this.m_toolStrip.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            ((System.Windows.Forms.ToolStripProfessionalRenderer)this.m_toolStrip.Renderer).RoundedEdges = false;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.m_toolStripButtonNew,
                this.m_toolStripButtonOpen,
                this.m_toolStripButtonSave,
                this.m_toolStripButtonHelp});
            resources.ApplyResources(this.m_toolStrip, "m_toolStrip");
            this.m_toolStrip.Name = "m_toolStrip";
            // 
            // m_toolStripButtonNew
            // 
            resources.ApplyResources(this.m_toolStripButtonNew, "m_toolStripButtonNew");
            this.m_toolStripButtonNew.Name = "m_toolStripButtonNew";
            this.m_toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // m_toolStripButtonOpen
            // 
            resources.ApplyResources(this.m_toolStripButtonOpen, "m_toolStripButtonOpen");
            this.m_toolStripButtonOpen.Name = "m_toolStripButtonOpen";
            this.m_toolStripButtonOpen.Click += new System.EventHandler(this.toolStripButtonOpen_Click);
            // 
            // m_toolStripButtonSave
            // 
            resources.ApplyResources(this.m_toolStripButtonSave, "m_toolStripButtonSave");
            this.m_toolStripButtonSave.Name = "m_toolStripButtonSave";
            this.m_toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // m_toolStripButtonHelp
            // 
            this.m_toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonHelp, "m_toolStripButtonHelp");
            this.m_toolStripButtonHelp.Name = "m_toolStripButtonHelp";
            this.m_toolStripButtonHelp.Click += delegate(object sender, EventArgs args) { this.HelpProvider.DisplayContent(); };
            // 
            // m_headerControl
            // 
            this.m_headerControl.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_headerControl, "m_headerControl");
            this.m_headerControl.Name = "m_headerControl";
            // 
            // m_tableLayoutPanel
            // 
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.m_tableLayoutPanel.Controls.Add(this.m_selectionControl, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_whereControl, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_summaryControl, 0, 2);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_selectionControl
            // 
            this.m_selectionControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_selectionControl.BorderColor = System.Drawing.Color.FromArgb(77, 93, 131);
            this.m_selectionControl.CanCollapse = false;
            resources.ApplyResources(this.m_selectionControl, "m_selectionControl");
            this.m_selectionControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_selectionControl.Expanded = false;
            this.m_selectionControl.ExpandedHeight = 100;
            this.m_selectionControl.IsPolymorphic = false;
            this.m_selectionControl.IsToolStripVisible = true;
            this.m_selectionControl.Label = LocalizedStrings.SelectionControl_SearchFor;
            this.m_selectionControl.Name = "m_selectionControl";
            this.m_selectionControl.SelectedClass = null;
            this.m_selectionControl.SelectedItem = null;
            this.m_selectionControl.SelectionChanged += new System.EventHandler(this.SelectionControl_SelectionChanged);
            this.m_selectionControl.StateChanged += new System.EventHandler(this.SelectionControl_StateChanged);
            this.m_selectionControl.PolymorphicClicked += new System.EventHandler(this.SelectionControl_PolymorphicClicked);
            this.m_selectionControl.PropertiesClicked += new System.EventHandler(this.SelectionControl_PropertiesClicked);
            this.m_selectionControl.SortOrderClicked += new System.EventHandler(this.SelectionControl_SortOrderClicked);
            // 
            // m_whereControl
            // 
            this.m_whereControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_whereControl.BorderColor = System.Drawing.Color.FromArgb(77, 93, 131);
            resources.ApplyResources(this.m_whereControl, "m_whereControl");
            this.m_whereControl.EditMode = false;
            this.m_whereControl.Modified = false;
            this.m_whereControl.Name = "m_whereControl";
            this.m_whereControl.Panel = null;
            this.m_whereControl.PromptText = "";
            // 
            // m_summaryControl
            // 
            this.m_summaryControl.BorderColor = System.Drawing.Color.FromArgb(77, 93, 131);
            resources.ApplyResources(this.m_summaryControl, "m_summaryControl");
            this.m_summaryControl.Name = "m_summaryControl";
            this.m_summaryControl.HtmlListBox.LinkClicked += new HtmlListBox.HtmlListBoxLinkClickedEventHandler(this.htmlListBox_LinkClicked);
            this.m_summaryControl.SummaryControlRemove += new System.EventHandler(this.SummaryControl_Remove);
            this.m_summaryControl.SummaryControlEdit += new SummaryControl.SummaryControlEditEventHandler(this.SummaryControl_Edit);
            // 
            // QueryControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_headerControl);
            this.Controls.Add(this.m_toolStrip);
            this.Name = "QueryControl";
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
