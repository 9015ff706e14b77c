/*
 * Provides a search dialog in which the user builds an ECQuery from three child controls: a
 * selection list of item types, a where-criteria editor and a summary list, all bound to one
 * AUIQueryBuilder. Each constructor first runs the protected constructor, which registers the
 * custom criterion types and builds the controls. It then calls ProcessConnection for a repository
 * or ProcessConnectionless for a schema list; with delayed loading the call waits until Form_Load.
 * The Query property copies the form's list and operator settings into and out of the query's
 * ExtendedData. Open and save try a caller handler first, then event hooks, then file dialogs with
 * XML serialization. EventCallback receives query events from the builder and uses them to enable
 * buttons and track whether the query still matches its file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Bentley.UI.Controls.WinForms;

using Bentley.ECSystem;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

using Bentley.General;

using Bentley.Collections;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;

using Bentley.EC.Plugin;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.UpdatePlan;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.AbstractUI;

using Bentley.ECSchema.ECPlugin;

using Bentley.Serialization;

using Bentley.Logging;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Form used to allow a user to customize a search.
    /// </summary>
    public class QueryForm : System.Windows.Forms.Form, IEventHookHandler
    {
        #region Constructors

        /// <summary>
        /// Every public constructor chains here first, so the designer fields exist before
        /// ProcessConnection or ProcessConnectionless touches them.
        /// </summary>
        protected QueryForm()
        {
            // The flag is static, so the four implementations are registered once for all forms in
            // the process and later forms go straight to InitializeComponent.
            if (!m_initialized)
            {
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterion), typeof(CustomPropertyPanelCriterion));
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterion), typeof(RelationshipCustomCriterion));
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterionRenderer), typeof(CustomPropertyPanel));
                ExtensionDirectory.AddInterfaceImplementation(typeof(ICustomCriterionRenderer), typeof(CustomRelationshipPanel));

                m_initialized = true;
            }

            // Until this runs, m_selectionControl, m_whereControl, m_summaryControl and the other
            // designer fields are null; none of the property accessors work before it.
            InitializeComponent();
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="QueryForm"/> using the given connection.
        /// </summary>
        /// <param name="repositoryConnection">Connection containing searchable data.</param>
        public QueryForm(RepositoryConnection repositoryConnection) :
            this()
        {
            // Only this null check guards the connection; a connection given here makes
            // Connectionless false for the life of the form.
            if (repositoryConnection == null)
                throw new ArgumentNullException("repositoryConnection");

            m_repositoryConnection = repositoryConnection;

            // With this constructor m_classes is null and m_enumerateNavNodes keeps its default of
            // true, so ProcessConnection gathers the item types from navigation nodes.
            ProcessConnection();
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="QueryForm"/> using the given connection and query.
        /// </summary>
        /// <param name="repositoryConnection">Connection containing searchable data.</param>
        /// <param name="query">Query used to initialize the criteria.</param>
        public QueryForm(RepositoryConnection repositoryConnection, ECQuery query) :
            this(repositoryConnection)
        {
            // ValidateQuery is called without a message box, so a query with no search classes is
            // silently ignored and the form starts empty. A valid one goes through the Query
            // setter, which first applies the query's stored form settings.
            if (ValidateQuery(query, false))
            {
                Query = query;
            }
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="QueryForm"/> using the given connection and specified item
        /// types.
        /// </summary>
        /// <param name="repositoryConnection">Connection containing searchable data.</param>
        /// <param name="classes">Item types that may be queried.</param>
        public QueryForm(RepositoryConnection repositoryConnection, params IECClass[] classes) :
            this(repositoryConnection, false, classes)
        {
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="QueryForm"/> using the datasource library as schema source.
        /// </summary>
        /// <param name="ecSchemas">Schemas containing searchable data.</param>
        public QueryForm(List<IECSchema> ecSchemas)
            : this()
        {
            // An empty list is rejected as well as a null one; both cases are reported as
            // ArgumentNullException through ThrowingPolicy.
            if (ecSchemas == null || ecSchemas.Count == 0)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecSchemas"));

            // No repository connection is stored, so Connectionless is true from here on and file
            // opening checks schemas against this list.
            ProcessConnectionless(ecSchemas);
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="QueryForm"/> using the datasource library as schema source.
        /// </summary>
        /// <param name="query">Query used to initialize the criteria.</param>
        /// <param name="ecSchemas">Schemas containing searchable data, must contain every schema from the query.</param>
        public QueryForm(ECQuery query, List<IECSchema> ecSchemas)
            : this(ecSchemas)
        {
            // The query must be non-null here; the schema list was already checked by the chained
            // constructor.
            if (query == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));

            // As in the connected constructor, a query with no search classes leaves the form
            // empty without telling the user.
            if (ValidateQuery(query, false))
            {
                Query = query;
            }
        }

        /// <summary>
        /// Construct a new instance of the <see cref="QueryForm"/> using the given connection.
        /// </summary>
        /// <param name="repositoryConnection">Connection containing searchable data.</param>
        /// <param name="delayLoading">Delay the loading of data until the form has been shown. This is useful when trying to 
        /// optimize the loading time of the form. The form can show up faster initially, and the rest of the UI is shown
        /// asynchronously. For now, make sure to set this property before you show the form.</param>
        /// <param name="classes">Item types that may be queried.</param>
        public QueryForm(RepositoryConnection repositoryConnection, bool delayLoading, params IECClass[] classes) :
            this()
        {
            // The null check comes before any field is set, so a failed construction stores
            // nothing.
            if (repositoryConnection == null)
                throw new ArgumentNullException("repositoryConnection");

            // A non-empty class array fixes the offered item types; null or an empty array means
            // ProcessConnection gathers them from navigation nodes instead.
            if (classes != null && classes.Length > 0)
            {
                m_enumerateNavNodes = false;
            }
            else
            {
                m_enumerateNavNodes = true;
            }
            
            // With delayLoading true the builder is not created here, so m_queryBuilder stays null
            // until Form_Load; members that reach the builder, such as Query, SortOrderVisible or
            // IsQueryCaseSensitive, need the form to have loaded first.
            m_delayLoading = delayLoading;
            m_classes = classes;
            m_repositoryConnection = repositoryConnection;
            
            // Without delay the selection list is built now, before the caller can change flags
            // such as ShowIconsForItemTypes; such changes then rebuild it.
            if (!m_delayLoading)
            {
                ProcessConnection();
            }
        }

         /// <summary>
        /// Construct a new instance of the <see cref="QueryForm"/> using the given connection and query.
        /// </summary>
        /// <param name="repositoryConnection">Connection containing searchable data.</param>
        /// <param name="query">Query used to initialize the criteria.</param>
        /// <param name="classes">Item types that may be queried.</param>
        public QueryForm(RepositoryConnection repositoryConnection, ECQuery query, params IECClass[] classes)
            : this(repositoryConnection, classes)
        {
            if (query == null)
            {
                ThrowingPolicy.Apply(new ArgumentNullException("query"));
            }

            // Only a query with at least one search class is checked against the allowed list;
            // otherwise the form starts empty.
            if (ValidateQuery(query, false))
            {
                // Each search class must appear in the allowed classes passed in; the first one
                // that does not throws. Example: allowed {Pipe, Valve}, query searching Pipe and
                // Pump: Pipe passes, Pump throws with its name in the message.
                List<IECClass> classesList = new List<IECClass>(classes);
                
                // make sure all of the query search classes are in our list of allowed search classes
                foreach (SearchClass sc in query.SearchClasses)
                {
                    if (!classesList.Contains(sc.Class))
                    {
                        throw new Exception(string.Format("Search Class '{0}' is not contained in list of allowed classes.", sc.Class.Name));
                    }
                }

                Query = query;
            }
        }

        #endregion

        /// <summary>
        /// Controls whether or not IsNull and IsNotNull operators are available in the query form
        /// </summary>
        /// <remarks>
        /// the default is false
        /// </remarks>
        public static bool ShowIsNullOperators
        {
            get
            {
                // The field is static, so this setting is shared by every QueryForm in the process
                // rather than kept per form.
                return m_showIsNullOperators;
            }
            set
            {
                m_showIsNullOperators = value;
            }
        }

        /// <summary>
        /// Determines visibility of header.
        /// </summary>
        public bool ShowHeader
        {
            // Visibility goes straight to the header control; no field keeps a separate copy.
            get { return m_headerControl.Visible; }
            set { m_headerControl.Visible = value; }
        }

        /// <summary>
        /// Body text of the header.
        /// </summary>
        public string HeaderText
        {
            get { return m_headerControl.Text; }
            set
            {
                m_headerControl.Text = value;
                // Prevent hyperlink text from getting randomly included.
                m_headerControl.LinkLabel.LinkArea = new LinkArea(0, 0);
            }
        }

        /// <summary>
        /// Image displayed inside the header.
        /// </summary>
        public Image HeaderImage
        {
            get { return m_headerControl.Image; }
            set { m_headerControl.Image = value; }
        }

        /// <summary>
        /// Determines visibility of toolbar.
        /// </summary>
        public bool ShowToolbar
        {
            get { return m_toolStrip.Visible; }
            set 
            { 
                // The Tools menu check mark is kept in step with the toolbar, so
                // menuItemToolbarVisible_Click can toggle from the current state.
                m_toolStrip.Visible = value;
                m_menuItemToolbarVisible.Checked = value;
            }
        }

        /// <summary>
        /// Determines visibility of menu.
        /// </summary>
        public bool ShowMenu
        {
            get { return m_menuStrip.Visible; }
            // Only the menu strip is hidden; the toolbar keeps its own visibility.
            set { m_menuStrip.Visible = value; }
        }

     
        /// <summary>
        /// Determines if the query form should handle the search or leave it to the caller.
        /// </summary>
        public bool ShowResults
        {
            get { return m_showResults; }
            // When true, buttonOK_Click runs the query in a modal ResultsForm and neither raises
            // Search nor closes the form. ProcessConnectionless forces it to false.
            set { m_showResults = value; }
        }

        /// <summary>
        /// Property that determines whether or not the SortOrder button is visible to the user.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SortOrderVisible
        {
            // Reads and writes the builder, so it works only once m_queryBuilder exists.
            get { return m_queryBuilder.ShowSortBy; }
            set { m_queryBuilder.ShowSortBy = value; }
        }
        
        /// <summary>
        /// Determines whether or not the user can element select all the elements of a query, or leave it to the query
        /// form to intelligently determine the best properties to use.
        /// </summary>
        public bool AllowNoSelectedProperties
        {
            // When false, buttonOK_Click refuses to search if several classes share no property or
            // if nothing is selected. The value is also passed to the properties, sort order and
            // class picker dialogs.
            get { return m_allowNoSelectedProperties; }
            set { m_allowNoSelectedProperties = value; }
        }
        
        /// <summary>
        /// The query contained within this form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ECQuery Query
        {
            get
            {
                // Each read asks the builder for a fresh query and stamps the form's current
                // settings into its ExtendedData, so a non-null result always carries those three
                // keys.
                ECQuery query = m_queryBuilder.Query;

                if (query != null)
                {
                    // saves flags from the form into the query
                    SaveCurrentSettingsToQuery(query);
                }

                return query;
            }
            set
            {
                // Settings are applied before the builder gets the query, because
                // SetCurrentSettingsFromQuery may reload the selection list and put the old query
                // back; setting the builder last leaves the new query in place.
                if (value != null)
                {
                    // sets query form flags from those stored in the query
                    SetCurrentSettingsFromQuery(value);
                }

                // A null value still reaches the builder, with the form settings left unchanged.
                m_queryBuilder.Query = value;
            }
        }
        
        /// <summary>
        /// The query builder class used to create a query
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AUIQueryBuilder QueryBuilder
        {
            get
            {
                return m_queryBuilder;
            }
        }
        
        /// <summary>
        /// Set by the user in order to cause the queryform to also contain items to relate to. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public List<Bentley.EC.Plugin.NavigationProvider> NavigationProviders
        {
            get
            {
                // The list is created on first read with one SchemaBrowser provider. Setting null
                // makes the next read create that default again. EnumerateNavNodes passes this
                // list to the navigation service.
                if (m_providers == null)
                {
                    m_providers = new List<NavigationProvider>();
                    m_providers.Add(new SchemaBrowser());
                }
                
                return m_providers;
            }
            set
            {
                m_providers = value;
            }
        }
        
        /// <summary>
        /// A collection of custom renderers that can render controls in place of a property value editor.
        /// </summary>
        public RendererCollection Renderers
        {
            // The renderer collection belongs to the where control; the form does not keep its
            // own.
            get { return m_whereControl.Renderers; }
        }

        /// <summary>
        /// Pre-populates the list with ECClasses and allows the user to select from them.
        /// </summary>
        public SelectionItemCollection SelectionItems
        {
            get
            {
                return m_selectionControl.Items;
            }
            set
            {
                // A null collection is rejected before anything changes, so the old items and
                // available classes stay as they were.
                if (value == null)
                {
                    throw new ArgumentNullException("selectionitems");
                }

                m_selectionControl.Items = value;
                List<IECClass> classes = new List<IECClass>();
                // Only items with a class are collected, so the multi-class entries that
                // AddSelectionItems inserts are skipped. Example: items [Properties first, Class
                // first, Pipe, Valve] give AvailableClasses [Pipe, Valve].
                foreach (SelectionItem item in value)
                {
                    if (item.Class != null)
                    {
                        classes.Add(item.Class);
                    }
                }

                // now set available classes in query builder
                QueryBuilder.AvailableClasses = classes;
            }
        }

        /// <summary>
        /// The classes that appear in the selection list are dependent on whether or not this property is set to true.
        /// If set to true, only the classes with known instances within this repository will appear, otherwise, all 
        /// classes will show.
        /// </summary>
        public bool ShowOnlyClassesWithInstances
        {
            get
            {
                return m_showClassesThatHaveInstances;
            }
            set
            {
                // Work is done only on an actual change. While loading is delayed no reload
                // happens, because Form_Load builds the list later with the new value.
                if (m_showClassesThatHaveInstances != value)
                {
                    m_showClassesThatHaveInstances = value;

                    if (!m_delayLoading)
                    {
                        ReloadSelectionItems();
                    }
                }
            }
        }

        /// <summary>
        /// The display text for the item types and conflicting item types that appear in the selection list is dependent on whether or not this property is set. If set to true, the schema display label for each item type and conflicting item types will be appended to the class display text.
        /// </summary>
        public bool ShowSchemaDisplayLabelForConflicts
        {
            get
            {
                return m_showSchemaDisplayLabelForConflicts;
            }
            set
            {
                if (m_showSchemaDisplayLabelForConflicts != value)
                {
                    // Each change rebuilds the items, because AddSelectionItems decides at build
                    // time which items get the schema label.
                    m_showSchemaDisplayLabelForConflicts = value;

                    if (!m_delayLoading)
                    {
                        ReloadSelectionItems();
                        // In class-first mode the selection control text lists the chosen classes,
                        // so it is refreshed to pick up the new label format.
                        if (m_queryBuilder.SearchType == SearchType.ClassFirst)
                        {
                            this.m_selectionControl.UpdateText(this.m_queryBuilder.Classes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The item types that appear in the selection list are dependent on whether or not this property is set to 
        /// true.
        /// If set to true, the item types will appear with icons, and if set to false,
        /// the item types will appear without icons. The default value is true.
        /// </summary>
        /// <remarks>
        /// This property allows for an increase in performance in certain scenario where large schemas are loaded.
        /// If the item types that appear in the selection list contain large custom icons then the load time will be 
        /// longer due to the fact that the icons need to be loaded and drawn.
        /// </remarks>
        public bool ShowIconsForItemTypes
        {
            get
            {
                return m_showIcons;
            }
            set
            {
                // Turning icons off makes AddSelectionItems skip the image lookups for every class
                // on the next rebuild.
                if (m_showIcons != value)
                {
                    m_showIcons = value;

                    if (!m_delayLoading)
                    {
                        ReloadSelectionItems();
                    }
                }
            }
        }

        /// <summary>
        /// The visibility of the item types that appear in the selection list are dependent on whether or not this 
        /// property is set to "true". If we set it to "true", the item types should appear, and if we set it to "false" 
        /// they should not.
        /// </summary>
        public bool ShowHiddenItemTypes
        {
            get
            {
                return m_showHiddenComponentTypes;
            }
            set
            {
                // The same field is changed by menuItemOptions_Click and
                // SetCurrentSettingsFromQuery; those paths write it directly and reload on their
                // own.
                if (m_showHiddenComponentTypes != value)
                {
                    m_showHiddenComponentTypes = value;

                    if (!m_delayLoading)
                    {
                        ReloadSelectionItems();
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether or not the where criteria should be case sensitive or not.
        /// </summary>
        public bool IsQueryCaseSensitive
        {
            get
            {
                // The flag lives in the builder; menuItemOptions_Click shows and stores it through
                // the same builder property.
                return m_queryBuilder.IsQueryCaseSensitive;
            }
            set
            {
                m_queryBuilder.IsQueryCaseSensitive = value;
            }
        }

        /// <summary>
        /// Assigns the default logical operator of this query
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public LogicalOperator DefaultLogicalOperator
        {
            get
            {
                // Also changed from the Options dialog and from a query's stored settings, and
                // written back into each query read through Query.
                return m_queryBuilder.DefaultLogicalOperator;
            }
            set
            {
                m_queryBuilder.DefaultLogicalOperator = value;
            }
        }

        #region Where Control
        /// <summary>
        /// gets the where control form
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public WhereControl WhereControl
        {
            get
            {
                return m_whereControl;
            }
        }
        #endregion

        #region Summary Control
        /// <summary>
        /// gets the summary control form
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SummaryControl SummaryControl
        {
            get
            {
                return m_summaryControl;
            }
        }
        #endregion

        #region Event Handlers

        public bool ShowResultsInGrid
        {
            get
            {
                // Passed to ResultsForm when ShowResults is true; the form makes no other use of
                // it.
                return m_showResultsInGrid;
            }
            set
            {
                m_showResultsInGrid = value;
            }
        }

        /// <summary>
        /// Determines visibility of properties hyperlink.
        /// </summary>
        public bool ShowProperties
        {
            // The getter reads only the selection control while the setter writes both it and the
            // builder; the two stay equal only when set through this property.
            get { return m_selectionControl.ShowProperties; }
            set
            {
                m_queryBuilder.ShowProperties = value;
                m_selectionControl.ShowProperties = value;
            }
        }

        /// <summary>
        /// Determines visibility of sort-by hyperlink.
        /// </summary>
        public bool ShowSortBy
        {
            // Same split as ShowProperties: the read comes from the selection control and the
            // write goes to both.
            get { return m_selectionControl.ShowSortBy; }
            set
            {
                m_queryBuilder.ShowSortBy = value;
                m_selectionControl.ShowSortBy = value;
            }
        }

        /// <summary>
        /// Determines visibility of the subtype controls.
        /// </summary>
        public bool ShowSubtypes
        {
            get { return m_selectionControl.ShowSubtypes; }
            set { m_selectionControl.ShowSubtypes = value; }
        }

        /// <summary>
        /// Directory initially shown by the open and save dialogs.
        /// </summary>
        internal string DefaultInitialDirectory
        {
            get
            {
                return m_defaultInitialDirectory;
            }
            set
            {
                // Null or empty is accepted and means no initial directory; a non-empty path must
                // exist when set. The dialogs check Directory.Exists again before using it, since
                // the folder may be gone by then.
                if (!string.IsNullOrEmpty(value) && !Directory.Exists(value))
                {
                    throw new DirectoryNotFoundException(value);
                }

                m_defaultInitialDirectory = value;
            }
        }

        /// <summary>
        /// True when the form works on schemas only, without a repository connection.
        /// </summary>
        public bool Connectionless
        {
            get
            {
                // True exactly when no repository connection was stored, which is the case for the
                // schema-list constructors; the setter does nothing, so only
                // m_repositoryConnection decides it.
                return m_repositoryConnection == null;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Determines whether the user is asked about modified where criteria before searching.
        /// </summary>
        public bool PromptUserAboutModifiedWhereCriteria
        {
            get
            {
                // Passed to WhereControl.HandleModifiedData in buttonOK_Click to decide whether
                // unapplied where edits are raised with the user.
                return m_promptUserAboutModifiedWhereCriteria;
            }
            set
            {
                m_promptUserAboutModifiedWhereCriteria = value;
            }
        }

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // A connectionless form has no session for the help event, so the request is left
            // unhandled and the default help handling goes on.
            if (Connectionless)
            {
                return;
            }

            HelpRequestedEvent helpEvent = new HelpRequestedEvent(m_repositoryConnection.Session, this, HELPTAG);
            // The event carries HELPTAG. With StopOnFirstHandled the first hook that handles it
            // ends the trigger; a nonzero result marks the request handled, which suppresses the
            // default help.
            if (helpEvent.Trigger(false, EventHookManager.TriggerEventFlags.StopOnFirstHandled) != 0)
            {
                hlpevent.Handled = true;
            }
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // The designer runs Load too; returning here keeps it from reaching the repository.
            if (this.DesignMode)
            {
                return;
            }

            // Shown modeless, the form acts as a search panel: Cancel is removed, the button table
            // drops to one column and OK is relabelled Search.
            if (!Modal)
            {
                tableLayoutPanel2.Controls.Remove(m_buttonCancel);
                tableLayoutPanel2.ColumnCount = 1;
                m_buttonOk.Text = LocalizedStrings.QueryForm_Search;
            }

            // This is where delayed loading happens. The flag is cleared afterwards, so later
            // setter changes reload the list immediately.
            if (m_delayLoading)
            {
                ProcessConnection();
                m_delayLoading = false;
            }
        }

        private void toolStripButtonNew_Click(object sender, EventArgs e)
        {
            // True only when the query came from or was saved to a file that still exists and the
            // user has edited it since (m_queryJustLoaded false).
            bool queryIsInFile = !m_queryJustLoaded && !string.IsNullOrEmpty(m_currentFile) && File.Exists(m_currentFile);
            // Abort is neither Cancel nor Yes, so an unmodified query is cleared without prompting
            // or saving.
            DialogResult result = DialogResult.Abort;

            // A file-backed query gets Yes/No/Cancel; any other modified query gets OK/Cancel.
            // Cancel from either aborts the command.
            if (m_queryBuilder.Modified)
            {
                if (queryIsInFile)
                {
                    result = PromptAboutUnsavedQueryInFile();
                }
                else
                {
                    result = RightToLeftAwareMessageBox.Show(this, LocalizedStrings.QueryForm_ClearSearch, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                }

                if (result == DialogResult.Cancel)
                {
                    return;
                }
            }

            // Yes saves through the normal Save path, so a SaveQuery handler or hook may take the
            // save instead of the file.
            if (queryIsInFile && result == DialogResult.Yes)
            {
                toolStripButtonSave_Click(sender, e);
            }

            // After any save the file name is dropped, so the next Save asks for a new name, and
            // the polymorphic check box is reset with the builder.
            m_currentFile = string.Empty;
            m_queryBuilder.Clear();
            m_selectionControl.IsPolymorphic = false;
        }

        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            // The same unsaved-file test as New and OK; Yes saves before opening and Cancel stops
            // the open.
            bool promptAboutFile = !m_queryJustLoaded && m_queryBuilder.Modified && !string.IsNullOrEmpty(m_currentFile) && File.Exists(m_currentFile);

            if (promptAboutFile)
            {
                DialogResult result = PromptAboutUnsavedQueryInFile();

                if (result == DialogResult.Cancel)
                {
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    toolStripButtonSave_Click(sender, e);
                }
            }

            // Query sources are tried in order: the LoadQuery handler, then event hooks, then an
            // open-file dialog. A handler that leaves Handled false falls through to the hooks.
            if (LoadQuery != null)
            {
                FileQueryEventArgs args = new FileQueryEventArgs();
                LoadQuery(this, args);

                if (args.Handled)
                {
                    SetQueryFromFile(args.Query, args.Name);
                    return;
                }
            }

            // GetRepositoryConnection returns DummyRepositoryConnection when connectionless, so
            // the event always gets a connection.
            QueryFormOpenFileEvent openEvent = new QueryFormOpenFileEvent(GetRepositoryConnection());
            openEvent.Trigger(false, EventHookManager.TriggerEventFlags.None);

            // A hook that handles the event but gives no query ends the command with the form
            // unchanged.
            if (openEvent.Handled)
            {
                if (openEvent.Query != null)
                {
                    SetQueryFromFile(openEvent.Query, openEvent.Name);
                }

                return;
            }

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = "xml";
            dialog.Filter = QueryFileFilter;

            if (!string.IsNullOrEmpty(DefaultInitialDirectory) && Directory.Exists(DefaultInitialDirectory))
            {
                dialog.InitialDirectory = DefaultInitialDirectory;
            }

            if (dialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // The specific XML and schema exceptions are caught before the general Exception, so
            // each maps to its own message; every failure is shown and none is rethrown.
            try
            {
                // Deserialize resolves schemas from the repository when connected or from the
                // form's schemas when connectionless; a root object that is not an ECQuery comes
                // back as null.
                ECQuery query = Deserialize(dialog.FileName);

                // Connected forms rely on the schema context during deserialization;
                // connectionless forms also check each schema explicitly here.
                if (Connectionless)
                {
                    // every schema used by the query must be one of the form's schemas
                    List<IECSchema> availableSchemas = m_queryBuilder.Schemas;
                    // Holds schemas already matched, so a schema shared by several search classes
                    // is compared once. Example: Pipe and Valve from schema S, Pump from T, form
                    // schemas {S}: Pipe matches S and records it, Valve skips, Pump fails on T.
                    List<IECSchema> verifiedSchemas = new List<IECSchema>();

                    foreach (SearchClass searchClass in query.SearchClasses)
                    {
                        bool found = false;
                        IECSchema schema = searchClass.Class.Schema;

                        if (schema != null)
                        {
                            if (verifiedSchemas.Contains(schema))
                            {
                                continue;
                            }

                            foreach (IECSchema availableSchema in availableSchemas)
                            {
                                // Matching uses ECSchemaHelper.AreEqual rather than reference
                                // identity, so a deserialized copy of a form schema still counts
                                // as found.
                                if (ECSchemaHelper.AreEqual(availableSchema, schema))
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }

                        if (!found)
                        {
                            // A class with no schema also ends up here and is reported with an
                            // empty name; both cases show the invalid-repository message.
                            throw new ECObjectsException.SchemaNotFound(schema != null ? schema.FullName : string.Empty);
                        }

                        verifiedSchemas.Add(schema);
                    }
                }

                SetQueryFromFile(query, dialog.FileName);
                // Marks the query as matching its file, so New, Open and OK skip the unsaved
                // prompt until a QueryModified event clears the flag.
                m_queryJustLoaded = true;
            }
            catch (XmlFormatError ex)
            {
                ShowOpenFileError(LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidQueryFile, dialog.FileName, ex);
            }
            catch (XmlException ex)
            {
                ShowOpenFileError(LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidQueryFile, dialog.FileName, ex);
            }
            catch (ECObjectsException.SchemaNotFound ex)
            {
                ShowOpenFileError(LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidRepository, dialog.FileName, ex);
            }
            catch (ECObjectsException.ECXMLFormatError ex)
            {
                ShowOpenFileError(LocalizedStrings.QueryForm_OpenFileErrorMessage_InvalidRepository, dialog.FileName, ex);
            }
            catch (Exception ex)
            {
                ShowOpenFileError(LocalizedStrings.QueryForm_OpenFileErrorMessage_GeneralError, dialog.FileName, ex);
            }
        }

        private void ShowOpenFileError(string messageFormat, string fileName, Exception exception)
        {
            // The localized format takes the file name as its only argument; the exception text is
            // appended after it.
            string message = string.Format(CultureInfo.CurrentCulture, messageFormat, fileName) + exception.Message;
            RightToLeftAwareMessageBox.Show(this, message, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // The exception goes to HandlingPolicy after the user has seen it, and the open
            // command then ends normally.
            HandlingPolicy.Apply(exception);
        }

        private static RepositoryConnection DummyRepositoryConnection
        {
            get
            {
                // One connection is created on first use and cached in a static field, so every
                // connectionless form in the process shares it.
                if (s_dummyRepositoryConnection != null)
                {
                    return s_dummyRepositoryConnection;
                }

                ECSession session = SessionManager.CreateSession();
                RepositoryIdentifier identifier = new RepositoryIdentifier("Dummy", "Dummy", "Dummy", "Dummy", "Dummy");
                // It has a new session, a fixed identifier and null ConnectionInfo, and is used
                // only as the connection argument for the open and save hook events.
                s_dummyRepositoryConnection = new RepositoryConnection(session, identifier, (ConnectionInfo)null, "Dummy");
                return s_dummyRepositoryConnection;
            }
        }

        private RepositoryConnection GetRepositoryConnection()
        {
            // Connected forms pass their own connection; callers therefore never get null from
            // this method.
            if (Connectionless)
            {
                return DummyRepositoryConnection;
            }

            return m_repositoryConnection;
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            // Sources in order: SaveQuery handler, event hooks, then a file. Reading Query here
            // also stamps the current settings into the query passed on.
            if (SaveQuery != null)
            {
                FileQueryEventArgs args = new FileQueryEventArgs(Query, m_currentFile);
                SaveQuery(this, args);

                if (args.Handled)
                {
                    SetCurrentFile(args.Name);
                    m_queryJustLoaded = true;
                }

                // Returns whether or not the handler set Handled, so a subscribed SaveQuery
                // replaces built-in saving entirely; menuItemSaveAs_Click falls through instead.
                return;
            }

            QueryFormSaveFileEvent saveEvent = new QueryFormSaveFileEvent(GetRepositoryConnection(), Query, m_currentFile);
            saveEvent.Trigger(false, EventHookManager.TriggerEventFlags.None);

            // A handling hook supplies the file name shown in the title and the next Save reuses
            // it.
            if (saveEvent.Handled)
            {
                SetCurrentFile(saveEvent.Name);
                m_queryJustLoaded = true;
                return;
            }

            // An empty name means the query has not been saved to a file yet, so Save behaves like
            // Save As.
            if (m_currentFile == string.Empty)
            {
                CreateSaveFileDialog();

                if (m_saveFileDialog.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                // The chosen name gets the query extension before writing, so the stored file name
                // and the title match the file on disk.
                string fileName = EnsureQueryFileExtension(m_saveFileDialog.FileName);
                Serialize(fileName);
                SetCurrentFile(fileName);
                m_queryJustLoaded = true;
                return;
            }

            // An existing current file is overwritten without a dialog.
            Serialize(m_currentFile);
            m_queryJustLoaded = true;
        }

        private void menuItemSaveAs_Click(object sender, EventArgs e)
        {
            // Unlike Save, a handler here gets no current file name, and one that leaves Handled
            // false falls through to the hooks and the dialog.
            if (SaveQuery != null)
            {
                FileQueryEventArgs args = new FileQueryEventArgs(Query);
                SaveQuery(this, args);

                if (args.Handled)
                {
                    SetCurrentFile(args.Name);
                    return;
                }
            }

            QueryFormSaveFileEvent saveEvent = new QueryFormSaveFileEvent(GetRepositoryConnection(), Query, m_currentFile);
            saveEvent.Trigger(false, EventHookManager.TriggerEventFlags.None);

            if (saveEvent.Handled)
            {
                SetCurrentFile(saveEvent.Name);
                return;
            }

            CreateSaveFileDialog();

            // The dialog is pre-filled only when the current file still exists.
            if (!string.IsNullOrEmpty(m_currentFile) && File.Exists(m_currentFile))
            {
                m_saveFileDialog.FileName = m_currentFile;
            }

            if (m_saveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            string fileName = EnsureQueryFileExtension(m_saveFileDialog.FileName);
            Serialize(fileName);
            m_queryJustLoaded = true;
            SetCurrentFile(fileName);
        }

        private void CreateSaveFileDialog()
        {
            // A new dialog is made on each save, so its title, filter and initial directory always
            // reflect the current settings.
            m_saveFileDialog = new SaveFileDialog();
            m_saveFileDialog.Title = LocalizedStrings.SaveAsForm_Title;
            m_saveFileDialog.Filter = QueryFileFilter;
            // Wires the read-only check, which runs while the dialog is still open.
            m_saveFileDialog.FileOk += new CancelEventHandler(saveFileDialog_FileOk);
            m_saveFileDialog.AddExtension = true;
            m_saveFileDialog.DefaultExt = QueryFileExtension;

            if (!string.IsNullOrEmpty(DefaultInitialDirectory) && Directory.Exists(DefaultInitialDirectory))
            {
                m_saveFileDialog.InitialDirectory = DefaultInitialDirectory;
            }
        }

        private static string EnsureQueryFileExtension(string fileName)
        {
            // Example: "Q.xml" does not end with ".ecquery.xml", so ".xml" is replaced, giving
            // "Q.ecquery.xml". "Q.ecquery.xml" is kept as is, and a name with no ".xml" in it is
            // returned unchanged.
            if (!fileName.EndsWith(QueryFileExtension))
            {
                fileName = fileName.Replace(".xml", QueryFileExtension);
            }

            return fileName;
        }

        private void saveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            FileInfo info = new FileInfo(m_saveFileDialog.FileName);

            // An existing read-only target shows a warning and e.Cancel keeps the dialog open so
            // another name can be picked; new or writable files pass.
            if (info.Exists && (info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                string message = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_ReadOnlyFile, Path.GetFileName(m_saveFileDialog.FileName));
                RightToLeftAwareMessageBox.Show(this, message, LocalizedStrings.SaveAsForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
                e.Cancel = true;
            }
        }

        private void menuItemClose_Click(object sender, EventArgs e)
        {
            // Close runs the usual closing path; nothing here checks for unsaved changes.
            Close();
        }

        private void menuItemOptions_Click(object sender, EventArgs e)
        {
            OptionsForm options = new OptionsForm();
            // Current settings are copied into the dialog so it opens showing them.
            options.DefaultLogicalOperator = m_queryBuilder.DefaultLogicalOperator;
            // The instances option is enabled only when ProcessConnection found that the
            // connection supports instance counting.
            options.ShowClassesWithInstancesEnabled = m_enableShowClassesHavingInstances;
            options.ShowClassesThatHaveInstances = m_showClassesThatHaveInstances;
            options.ShowHiddenComponentTypes = m_showHiddenComponentTypes;
            options.IsQueryCaseSensitive = IsQueryCaseSensitive;

            if (options.ShowDialog(this) == DialogResult.OK)
            {
                // The operator and case flag go straight to the builder and need no list rebuild.
                m_queryBuilder.DefaultLogicalOperator = options.DefaultLogicalOperator;
                m_queryBuilder.IsQueryCaseSensitive = options.IsQueryCaseSensitive;

                // Fields are written directly rather than through the properties, so one
                // ReloadSelectionItems call covers a change to either or both flags.
                if (options.ShowClassesThatHaveInstances != m_showClassesThatHaveInstances || options.ShowHiddenComponentTypes != m_showHiddenComponentTypes)
                {
                    m_showClassesThatHaveInstances = options.ShowClassesThatHaveInstances;
                    m_showHiddenComponentTypes = options.ShowHiddenComponentTypes;
                    ReloadSelectionItems();
                }
            }
        }

        private void menuItemToolbarVisible_Click(object sender, EventArgs e)
        {
            // The setter also updates the menu check mark.
            ShowToolbar = !ShowToolbar;
        }

        private void menuItemTutorial_Click(object sender, EventArgs e)
        {
            try
            {
                // If creating the help provider fails, the error is handled and no help is
                // shown.
                if (m_helpProvider == null)
                {
                    // The provider is created once and reused; the toolbar help button shares this
                    // handler, so both reach the same provider.
                    m_helpProvider = new HelpProvider(this, lpHelpFile);
                }
            }
            catch (Exception ex)
            {
                HandlingPolicy.Apply(ex);
                return;
            }

            // Reached only when the provider exists, since a creation failure returned above.
            m_helpProvider.DisplayContent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Checks run in order: pending where edits, unsaved file changes, property rules; a
            // failed check returns and leaves the form open. HandleModifiedData returning false
            // stops the search.
            if (m_whereControl.Modified && !m_whereControl.HandleModifiedData(m_promptUserAboutModifiedWhereCriteria))
            {
                return;
            }

            // The same unsaved-file prompt as New and Open; Yes saves first, Cancel stops the
            // search.
            bool promptAboutFile = !m_queryJustLoaded && m_queryBuilder.Modified && !string.IsNullOrEmpty(m_currentFile) && File.Exists(m_currentFile);

            if (promptAboutFile)
            {
                DialogResult result = PromptAboutUnsavedQueryInFile();

                if (result == DialogResult.Cancel)
                {
                    return;
                }

                if (result == DialogResult.Yes)
                {
                    toolStripButtonSave_Click(sender, e);
                }
            }

            // The property rules below apply only when AllowNoSelectedProperties is false.
            if (!m_allowNoSelectedProperties)
            {
                // Several classes with no shared property, though they do have properties, cannot
                // give a common column list. Example: Pipe{Diameter} and Valve{Rating}: two
                // classes, zero common, two in total, so the error is shown.
                if (CollectionHelper.CountEnumerator(m_queryBuilder.Classes.GetEnumerator()) > 1
                    && ECClassHelper.GetCommonProperties(m_queryBuilder.Classes).Count == 0
                    && ECClassHelper.GetProperties(m_queryBuilder.Classes).Count != 0)
                {
                    RightToLeftAwareMessageBox.Show(this, LocalizedStrings.QueryForm_NoCommonProperties, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // When not selecting all properties, or when the classes have none, at least one
                // selected or related property is needed.
                if (!m_queryBuilder.SelectAllProperties || ECClassHelper.GetProperties(m_queryBuilder.Classes).Count == 0)
                {
                    if ((m_queryBuilder.SelectedProperties == null || m_queryBuilder.SelectedProperties.Count == 0)
                        && m_queryBuilder.RelatedProperties.Count == 0)
                    {
                        RightToLeftAwareMessageBox.Show(this, LocalizedStrings.QueryForm_NoPropertiesSelected, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            if (ShowResults)
            {
                // ResultsForm is shown modal on the builder's connection and disposed afterwards;
                // the query form stays open and Search is not raised.
                using (ResultsForm resultsForm = new ResultsForm(m_queryBuilder.Connection, Query, m_showResultsInGrid))
                {
                    resultsForm.ShowDialog();
                }

                return;
            }

            // Modeless forms report the search only through the Search event and do nothing
            // without a subscriber; modal forms close with OK so the caller can read Query.
            if (!Modal)
            {
                if (Search != null)
                {
                    Search(this, EventArgs.Empty);
                }
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void SummaryControl_Edit(object sender, SummaryControl.SummaryControlEventArgs e)
        {
            // The edited criterion's renderer becomes the where panel; a renderer that is not a
            // UserControl sets Panel to null.
            m_whereControl.Panel = e.Renderer as UserControl;
            m_whereControl.EditMode = true;
        }

        private void SummaryControl_Remove(object sender, EventArgs e)
        {
            // Leaving edit mode when a criterion is removed keeps the where control from editing
            // something no longer in the summary.
            m_whereControl.EditMode = false;
        }

        private void SelectionControl_SelectionChanged(object sender, EventArgs e)
        {
            SelectionItem item = m_selectionControl.SelectedItem;

            // A null selection, as when StateChanged clears it, leaves the builder unchanged.
            if (item == null)
            {
                return;
            }

            // The search type goes to the builder before any class is chosen, so the class picker
            // and the summary links see the new mode.
            m_queryBuilder.SearchType = item.SearchType;

            // The two multi-class entries open the class picker with nothing checked; cancelling
            // it clears the builder.
            if (item.SearchType == SearchType.ClassFirst || item.SearchType == SearchType.PropertiesFirst)
            {
                ShowSelectClassesForm(true);
                return;
            }

            List<IECClass> classes = new List<IECClass>();
            classes.Add(m_selectionControl.SelectedClass);
            // An ordinary item starts a new query on just that class.
            m_queryBuilder.SetNewQuery(classes);
        }

        private void SelectionControl_PolymorphicClicked(object sender, EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();

            if (PolymorphicChanging != null)
            {
                PolymorphicChanging(this, args);
            }

            // A PolymorphicChanging subscriber can veto through Cancel; the check box is then set
            // back to the builder's value so the two stay equal.
            if (args.Cancel)
            {
                m_selectionControl.IsPolymorphic = m_queryBuilder.IsPolymorphic;
                return;
            }

            // The builder takes the new flag, and an open relationship panel is told the class
            // changed so it can refresh against the new class set.
            m_queryBuilder.IsPolymorphic = m_selectionControl.IsPolymorphic;

            CustomRelationshipPanel relationshipPanel = this.WhereControl.Panel as CustomRelationshipPanel;
            if (relationshipPanel != null)
            {
                relationshipPanel.OnClassChanged(this);
            }
        }

        private void SelectionControl_PropertiesClicked(object sender, EventArgs e)
        {
            SelectedPropertiesForm dialog = new SelectedPropertiesForm(m_queryBuilder);
            dialog.AllowNoSelectedProperties = AllowNoSelectedProperties;

            // Select-all and an explicit property list are exclusive inputs, so only one is given
            // to the dialog.
            if (m_queryBuilder.SelectAllProperties)
            {
                dialog.SelectAllProperties = true;
            }
            else
            {
                dialog.CheckedProperties = m_queryBuilder.SelectedProperties;
            }

            dialog.CheckedRelatedProperties = m_queryBuilder.RelatedProperties;

            // Cancel leaves the builder unchanged; OK writes both the selected and the related
            // properties back.
            if (dialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            m_queryBuilder.SelectedProperties = dialog.CheckedProperties;
            m_queryBuilder.RelatedProperties = dialog.CheckedRelatedProperties;
        }

        private void SelectionControl_SortOrderClicked(object sender, EventArgs e)
        {
            OrderByForm dialog = new OrderByForm(m_queryBuilder);
            dialog.AllowNoSelectedProperties = AllowNoSelectedProperties;
            // The dialog starts from the builder's current order, and Cancel keeps it.
            dialog.SortOrder = m_queryBuilder.SortOrder;

            if (dialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            m_queryBuilder.SortOrder = dialog.SortOrder;
        }

        private void SelectionControl_StateChanged(object sender, EventArgs e)
        {
            // Acts only when the control is collapsed and holds typed text that matches no item;
            // otherwise the current selection stands.
            if (m_selectionControl.Expanded || string.IsNullOrEmpty(m_selectionControl.Text) || m_selectionControl.Items.Find(m_selectionControl.Text) != null)
            {
                return;
            }

            // The selection is re-synced from the builder. Example: builder classes Pipe and Valve
            // with edited text give Items[0], which is the Properties-first entry when
            // AddSelectionItems inserted it.
            IList<IECClass> classes = m_queryBuilder.GetClasses();

            if (classes.Count == 1)
            {
                // One class selects the item with its display label; if none has it, the selection
                // is cleared below.
                SelectionItem item = m_selectionControl.Items.Find(classes[0].DisplayLabel);
                if (item != null)
                {
                    m_selectionControl.SelectedItem = item;
                    return;
                }
            }
            else if (classes.Count > 1)
            {
                m_selectionControl.SelectedItem = m_selectionControl.Items[0];
                return;
            }

            m_selectionControl.SelectedItem = null;
        }

        private void htmlListBox_LinkClicked(object sender, HtmlListBox.LinkClickedEventArgs e)
        {
            // Summary hyperlinks are dispatched by id; the properties and sort-order links reuse
            // the selection control handlers.
            if (e.Id == AUIQueryBuilder.PROPERTIES_HYPERLINK_ID)
            {
                SelectionControl_PropertiesClicked(m_selectionControl, EventArgs.Empty);
            }
            else if (e.Id == AUIQueryBuilder.ITEMS_HYPERLINK_ID)
            {
                // Properties-first offers the builder's potential classes, checked if already
                // chosen, and on OK replaces Classes without calling SetNewQuery.
                if (m_queryBuilder.SearchType == SearchType.PropertiesFirst)
                {
                    SelectClassesForm dialog = new SelectClassesForm(m_queryBuilder);

                    foreach (IECClass ecClass in m_queryBuilder.GetPotentialClasses())
                    {
                        bool contains = ECClassHelper.Contains(m_queryBuilder.Classes, ecClass);
                        dialog.AddClass(ecClass, contains);
                    }

                    if (dialog.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }

                    m_queryBuilder.Classes = dialog.CheckedClasses;
                }
                else if (m_queryBuilder.SearchType == SearchType.ClassFirst)
                {
                    // Class-first keeps the current checks by passing false for unCheckAllClasses.
                    ShowSelectClassesForm(false);
                }
            }
            else if (e.Id == AUIQueryBuilder.ORDERBY_HYPERLINK_ID)
            {
                SelectionControl_SortOrderClicked(m_selectionControl, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fills the selection list with the given item types.
        /// </summary>
        protected void AddSelectionItems(RepositoryConnection connection, IECClass[] classes)
        {
            // The previous cursor is restored in the finally block, even when a lookup below
            // throws.
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                SelectionItemCollection items = new SelectionItemCollection();

                // Instance filtering needs a connection, provider support and the user option;
                // connectionless calls pass null and skip it.
                if (m_enableShowClassesHavingInstances && m_showClassesThatHaveInstances && connection != null)
                {
                    classes = InstanceCountHelper.QueryClassesHavingInstances(connection, classes).ToArray();
                }

                IECClass[] shownClasses;

                // A class is hidden when DisplayOptions on the class or on its schema says Hidden;
                // a missing attribute counts as not hidden.
                if (!m_showHiddenComponentTypes)
                {
                    List<IECClass> visibleClasses = new List<IECClass>();

                    foreach (IECClass ecClass in classes)
                    {
                        DisplayOptions classOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass);
                        DisplayOptions schemaOptions = null;

                        if (ecClass.Schema != null)
                        {
                            schemaOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass.Schema);
                        }

                        if ((classOptions == null || !classOptions.Hidden) && (schemaOptions == null || !schemaOptions.Hidden))
                        {
                            visibleClasses.Add(ecClass);
                        }
                    }

                    shownClasses = visibleClasses.ToArray();
                }
                else
                {
                    shownClasses = classes;
                }

                // Maps each display label to the first item that used it, to find classes whose
                // labels clash.
                Dictionary<string, SelectionItem> itemsByLabel = new Dictionary<string, SelectionItem>();

                foreach (IECClass ecClass in shownClasses)
                {
                    // A class already in the list is skipped, so duplicates in the input produce
                    // one item.
                    if (items.Contains(ecClass))
                    {
                        continue;
                    }

                    SelectionItem item;

                    if (m_showIcons)
                    {
                        // Icons are looked up through the builder's connection; with
                        // ShowIconsForItemTypes off no images are loaded.
                        Image smallImage = ImageHelper.GetSmallImage(m_queryBuilder.Connection, ecClass);
                        Image largeImage = ImageHelper.GetLargeImage(m_queryBuilder.Connection, ecClass);
                        item = new SelectionItem(ecClass, smallImage, largeImage);
                    }
                    else
                    {
                        item = new SelectionItem(ecClass, (Image)null, (Image)null);
                    }

                    // The second class with a label flags both itself and the first one to show
                    // the schema label; a third is flagged too, and the first is already flagged.
                    // Example: Pipe in schemas A and B gives two flagged items.
                    if (m_showSchemaDisplayLabelForConflicts)
                    {
                        if (itemsByLabel.ContainsKey(ecClass.DisplayLabel))
                        {
                            itemsByLabel[ecClass.DisplayLabel].ShowTextWithSchemaDisplayLabel = true;
                            item.ShowTextWithSchemaDisplayLabel = true;
                        }
                        else
                        {
                            itemsByLabel.Add(ecClass.DisplayLabel, item);
                        }
                    }

                    items.Add(item);
                }

                // Sorting comes before the multi-class entries go in, so those two stay at the
                // top.
                items.Sort();

                // The multi-class entries appear only with two or more item types and, when
                // connected, only if the repository policy reports SupportsMultipleSearchClasses;
                // connectionless forms always get them.
                if (items.Count > 1)
                {
                    bool supportsMultipleClasses = true;

                    if (connection != null)
                    {
                        PersistenceService service = PersistenceServiceFactory.GetService();
                        PersistenceServicePolicy policy = service.GetRepositoryConnectionPolicy(connection, null, new string[] { PersistenceServicePolicy.PolicyAssertionNames.SupportsMultipleSearchClasses });
                        supportsMultipleClasses = policy.SupportsMultipleSearchClasses.Supported;
                    }

                    if (supportsMultipleClasses)
                    {
                        items.Insert(0, new SelectionItem(LocalizedStrings.QueryForm_PropertiesFirst, SearchType.PropertiesFirst));
                        items.Insert(1, new SelectionItem(LocalizedStrings.QueryForm_ClassFirst, SearchType.ClassFirst));
                    }
                }

                // Assigning through the property also sets the builder's AvailableClasses from the
                // new items.
                SelectionItems = items;
            }
            finally
            {
                Cursor.Current = cursor;
            }
        }

        /// <summary>
        /// Raises the <see cref="UpdatePropertyList"/> event when exactly one item type is given.
        /// </summary>
        protected virtual void OnUpdatePropertyList(List<IECClass> classes)
        {
            // Raised only with a subscriber and exactly one class; the arguments copy that class's
            // properties so handlers can edit the list.
            if (UpdatePropertyList != null && classes != null && classes.Count == 1)
            {
                UpdatePropertyListEventArgs args = new UpdatePropertyListEventArgs(classes[0]);
                UpdatePropertyList(this, args);
            }
        }

        #endregion
        #region IEventHookHandler Implementation
        /// <summary>
        /// A resource used with EventHook to get and send data to the QueryForm.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] ApplicationTypes
        {
            get 
            {
                // Only QueryEvent.APPLICATION events are sent to EventCallback.
                return new string[] { QueryEvent.APPLICATION };
            }
        }

        /// <summary>
        /// Returns true only for the four known query events from this form's own builder; events
        /// from another builder or with other hook codes return false.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
        {
            if (application == QueryEvent.APPLICATION)
            {
                QueryEvent ge = (args as QueryEvent);

                // Hooks are registered process-wide, so this comparison keeps one form's builder
                // events from changing another form's buttons.
                if (ge.QueryBuilder != m_queryBuilder)
                {
                    return false;
                }

                if (hookCode == (int)QueryEvent.QueryEvents.QueryCompleted)
                {
                    // Search is enabled only when the builder yields a query with at least one
                    // search class; each Query read also stamps the settings.
                    m_buttonOk.Enabled = (Query != null) && Query.SearchClasses.Count > 0;
                    return true;
                }
                else if (hookCode == (int)QueryEvent.QueryEvents.QueryResultsShown)
                {
                    // While results are shown, the file commands and OK are disabled and the form
                    // forgets its file, so a later Save asks for a new name.
                    m_menuItemNew.Enabled = false;
                    m_menuItemSave.Enabled = false;
                    m_menuItemSaveAs.Enabled = false;
                    m_toolStripButtonSave.Enabled = false;
                    m_toolStripButtonNew.Enabled = false;
                    m_buttonOk.Enabled = false;

                    SetCurrentFile(string.Empty);
                    return true;
                }
                else if (hookCode == (int)QueryEvent.QueryEvents.QueryResultsHidden)
                {
                    // Hiding results re-enables the file commands but not OK, which waits for the
                    // next QueryCompleted.
                    m_queryJustLoaded = false;
                    m_menuItemNew.Enabled = true;
                    m_menuItemSave.Enabled = true;
                    m_menuItemSaveAs.Enabled = true;
                    m_toolStripButtonSave.Enabled = true;
                    m_toolStripButtonNew.Enabled = true;
                    return true;
                }
                else if (hookCode == (int)QueryEvent.QueryEvents.QueryModified)
                {
                    // Any edit clears the flag, so New, Open and OK ask again about an existing
                    // file.
                    m_queryJustLoaded = false;
                    return true;
                }
            }

            return false;
        }
        #endregion IEventHookHandler Implementation

        #region Private Methods

        private void ReloadSelectionItems()
        {
            // The query is read before rebuilding, because AddSelectionItems replaces the items
            // and the builder's available classes.
            ECQuery query = Query;
            AddSelectionItems(m_queryBuilder.Connection, m_classes);

            if (query != null && query.SearchClasses.Count > 0)
            {
                // Only a query with search classes is put back. It goes straight to the builder,
                // so the Query setter does not apply settings and reload again.
                m_queryBuilder.Query = query;
            }
        }

        internal static string GetClassDisplayTextWithSchemaDisplayLabel(IECClass ecClass)
        {
            // Example: label "Pipe" with schema label "Plant" gives "Pipe (Plant)"; a class
            // without a schema keeps the bare label.
            string displayText = ecClass.DisplayLabel;

            if (ecClass.Schema != null)
            {
                displayText = displayText + " (" + ecClass.Schema.DisplayLabel + ")";
            }

            return displayText;
        }

        private void ShowSelectClassesForm(bool unCheckAllClasses)
        {
            // BeginInvoke posts the dialog to run after the current handler, such as
            // SelectionChanged, has returned.
            BeginInvoke(new MethodInvoker(() =>
            {
                // Show the select classes form so that the user can pick the classes that they want to work with
                SelectClassesForm dlg = new SelectClassesForm(m_queryBuilder);
                dlg.AllowNoSelectedProperties = this.AllowNoSelectedProperties;

                // Candidates are the selection items that have a class; each is checked if already
                // in the builder, unless unCheckAllClasses is true.
                foreach (SelectionItem item in m_selectionControl.Items)
                {
                    if (item.Class != null)
                    {
                        bool contains = ECClassHelper.Contains(m_queryBuilder.Classes, item.Class);

                        // Items flagged for clashing labels pass their own text, so the dialog
                        // shows the same name as the list.
                        if (item.ShowTextWithSchemaDisplayLabel)
                        {
                            dlg.AddClass(item.Class, item.ToString(), (!unCheckAllClasses && contains));
                        }
                        else
                        {
                            dlg.AddClass(item.Class, (!unCheckAllClasses && contains));
                        }
                    }
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // OK starts a new query on the checked classes. Cancel clears the builder only
                    // in the uncheck case, so choosing a multi-class entry and cancelling leaves
                    // an empty query.
                    m_queryBuilder.SetNewQuery(dlg.CheckedClasses);
                }
                else
                {
                    if (unCheckAllClasses)
                    {
                        m_queryBuilder.Clear();
                    }
                }
            }));
        }

        private void SetCurrentFile(string fileName)
        {
            // An empty name resets the title and the current file; any other name is shown in the
            // title after the separator.
            if (fileName == string.Empty)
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

        private void Serialize(string filename)
        {
            bool pretty = true;
            // Reading Query stamps the current settings into the query before it is written; no
            // query means nothing is written.
            ECQuery q = Query;

            if (q == null)
            {
                return;
            }

            XmlTextWriter writer = null;

            try
            {
                writer = new XmlTextWriter(filename, null);

                if (pretty)
                {
                    // Indented with four spaces, so saved files are readable by hand.
                    writer.Indentation = 4;
                    writer.IndentChar = ' ';
                    writer.Formatting = Formatting.Indented;
                }

                q.WriteXml(writer, null);
            }
            finally
            {
                // The writer is closed even when WriteXml throws, so the file is not left open.
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        private ECQuery Deserialize(string filename)
        {
            // FileShare.Read lets other readers open the file while it is being parsed.
            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                XmlTextReader reader = new XmlTextReader(fs);
                // DTD processing is prohibited and the resolver is null, so the file cannot pull
                // in outside resources while being parsed.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                IExtendedParameters dsXmlParams = ExtendedParameters.Create();

                // Connected forms resolve schemas through the repository's schema context,
                // connectionless forms through the builder's schema list.
                if (!Connectionless)
                {
                    NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn(dsXmlParams, PersistenceServiceFactory.GetService().GetSchemaContext(m_queryBuilder.Connection));
                }
                else
                {
                    NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn(dsXmlParams, m_queryBuilder.Schemas);
                }

                // The as cast yields null when the root object is not an ECQuery; callers report
                // that.
                ECQuery query = DynamicXmlSerializer.Deserialize(reader, dsXmlParams) as ECQuery;
                return query;
            }
        }

        /// <summary>
        /// Recursively enumerates classes in EC navigation tree.
        /// </summary>
        /// <param name="navNodeParent"></param>
        /// <returns>A list contains all classes enumerated</returns>
        private List<IECClass> EnumerateNavNodes(NavNode navNodeParent)
        {
            List<IECClass> classList = new List<IECClass>();

            // The schema context is fetched once and used below to locate every class's schema.
            object schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(m_queryBuilder.Connection);

            // initializes
            NavigationService navService = NavigationServiceFactory.GetPrivateService(NavigationProviders);

            // A null service is turned into an exception here instead of failing later on
            // GetChildren.
            if (navService == null)
            {
                throw new Exception("NavigationServiceFactory.GetPrivateService() should never return null");
            }
            
            // gets all navigation nodes from the current NavService.
            IExtendedParameters ex = ExtendedParameters.Create();
            // Requests every selectable class under the given node, where null is the top, in one
            // call; root nodes are left out.
            ex.Add("SuppressRootNodes", true);
            ex.Add("GetAllSelectableClasses", true);
            // The results container is disposed when the loop ends.
            using (PageableContainer<NavNode> results = navService.GetChildren(m_queryBuilder.Connection, navNodeParent, 0, ex))
            {
                foreach (NavNode navNode in results.ElementsInAllPages)
                {
                    // Only include classes
                    if (navNode.Key.TypeSystem == "BENTLEY.SCHEMABROWSER" && navNode.Key.ClassName == "EC_CLASS")
                    {
                        string name;
                        string schemaName;
                        // The node's InstanceId holds the qualified class name, split here into
                        // class and schema names.
                        Bentley.ECObjects.ECObjects.ParseClassName(out name, out schemaName, navNode.Key.InstanceId);

                        // The latest compatible schema is located, and the class is then taken
                        // from it by name.
                        IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.LatestCompatible, null, schemaContext);

                        classList.Add(schema[name]);
                    }
                }
            }

            return classList;
        }

        #region Shared Method Helpers

        /// <summary>
        /// Private method used in constructors to set up connection components.
        /// </summary>
        private void ProcessConnection()
        {
            // PERF: Wait cursor. 
            Cursor cursor = Cursor.Current;
            // Order matters: the builder comes first and is handed to the controls, then the hook
            // is registered and instance-count support is probed, and only then is the list built,
            // since AddSelectionItems reads both.
            Cursor.Current = Cursors.WaitCursor;

            // A new builder is made on each call, so the controls are always re-bound to it.
            m_queryBuilder = new AUIQueryBuilder(m_repositoryConnection);

            m_whereControl.QueryForm = this;
            m_summaryControl.QueryForm = this;

            m_selectionControl.AUIQueryBuilder = m_queryBuilder;
            m_whereControl.AUIQueryBuilder = m_queryBuilder;

            // PERF: Hook up the event handler. 
            EventHookManager.RegisterEventHook(this);

            // PERF: Check the connection to see if the provider supports the new non trivial search criteria, that means that instances are not supposed to be counted.
            m_enableShowClassesHavingInstances = InstanceCountHelper.InstanceCountIsSupported(m_repositoryConnection);  // if this returns false then we don't show the context menu item or check this stuff

            // Navigation is used only when no classes were passed to the constructor.
            if (m_enumerateNavNodes == true)
            {
                m_classes = EnumerateNavNodes(null).ToArray();
            }

            AddSelectionItems(m_repositoryConnection, m_classes);
            Cursor.Current = cursor;
        }

        private void ProcessConnectionless(List<IECSchema> ecSchemas)
        {
            // PERF: Wait cursor. 
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Same wiring as ProcessConnection, but the builder is made from schemas and no
            // instance-count support is probed.
            m_queryBuilder = new AUIQueryBuilder(ecSchemas);

            m_whereControl.QueryForm = this;
            m_summaryControl.QueryForm = this;

            m_selectionControl.AUIQueryBuilder = m_queryBuilder;
            m_whereControl.AUIQueryBuilder = m_queryBuilder;

            // PERF: Hook up the event handler. 
            EventHookManager.RegisterEventHook(this);
            // The field is already false by default, so this assignment triggers no reload.
            ShowOnlyClassesWithInstances = false;
            // Connectionless forms never open ResultsForm; the caller handles the search.
            ShowResults = false;
            
            List<IECClass> classList = new List<IECClass>();
            foreach  (IECSchema schema in ecSchemas)
            {
                // Every class of every schema is offered; the hidden-type and duplicate filtering
                // in AddSelectionItems still applies.
                classList.AddRange(schema.GetClasses());
            }

            m_classes = classList.ToArray();
            AddSelectionItems(null, m_classes);
            Cursor.Current = cursor;
        }

        /// <summary>
        /// Ensures that all users of the query form will have access to it.
        /// </summary>
        private static bool ValidateQuery(ECQuery query, bool showMessageBox)
        {
            // ASSUME: Caller has checked against null.
            if (query == null)
                return false;

            // A query with no search classes is refused; the message box is shown only when asked,
            // which file loading does and the constructors do not.
            if (query.SearchClasses.Count == 0)
            {
                if (showMessageBox)
                {
                    RightToLeftAwareMessageBox.Show(LocalizedStrings.QueryForm_QueryValidation_NoSearchClasses, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                }
                
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Prompts the user about the unsaved query in their file.
        /// </summary>
        private DialogResult PromptAboutUnsavedQueryInFile()
        {
            // The formatted warning goes in the first text argument and the title in the second;
            // callers save on Yes, stop on Cancel and go on without saving on No.
            string message = LocalizedStrings.QueryForm_Title;
            string caption = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_ModifiedQueryWarning, m_currentFile);
            DialogResult result = RightToLeftAwareMessageBox.Show(caption, message, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
            return result;
        }

        private void SetQueryFromFile(ECQuery query, string fileName)
        {
            if (query != null)
            {
                // A valid query replaces the current one and its file becomes current; an invalid
                // one shows the no-search-classes message and keeps the old query.
                if (ValidateQuery(query, true))
                {
                    Query = query;
                    SetCurrentFile(fileName);
                }
            }
            else
            {
                // A null query reports that no query was found in the named file.
                string caption = String.Format(CultureInfo.CurrentCulture, LocalizedStrings.QueryForm_OpenFileErrorMessage_NoQueryFound, fileName);
                RightToLeftAwareMessageBox.Show(caption, LocalizedStrings.QueryForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
            }
        }

        #endregion

        #endregion

        public void SaveCurrentSettingsToQuery(ECQuery query)
        {
            if (query == null)
            {
                return;
            }

            // Each key is removed before Add, so repeated calls on the same query do not clash
            // with an existing entry.
            if (query.ExtendedData.ContainsKey(KeyHiddenClasses))
            {
                query.ExtendedData.Remove(KeyHiddenClasses);
            }

            // The hidden-types, instances-filter and default-operator values are the three
            // settings stored; SetCurrentSettingsFromQuery reads the same keys.
            query.ExtendedDataValueSetter.Add(KeyHiddenClasses, ShowHiddenItemTypes);

            if (query.ExtendedData.ContainsKey(KeyShowClassesWithInstances))
            {
                query.ExtendedData.Remove(KeyShowClassesWithInstances);
            }

            query.ExtendedDataValueSetter.Add(KeyShowClassesWithInstances, ShowOnlyClassesWithInstances);

            if (query.ExtendedData.ContainsKey(KeyDefaultLogicalOperator))
            {
                query.ExtendedData.Remove(KeyDefaultLogicalOperator);
            }

            query.ExtendedDataValueSetter.Add(KeyDefaultLogicalOperator, DefaultLogicalOperator);
        }

        public void SetCurrentSettingsFromQuery(ECQuery query)
        {
            if (query == null)
            {
                return;
            }

            bool reloadSelectionItems = false;

            // A missing key leaves that setting unchanged. Values are cast directly, so they must
            // be stored as bool, bool and LogicalOperator.
            if (query.ExtendedData.ContainsKey(KeyHiddenClasses))
            {
                bool showHiddenClasses = (bool)query.ExtendedData[KeyHiddenClasses];

                if (showHiddenClasses != m_showHiddenComponentTypes)
                {
                    // The two list flags are written to their fields here and reload at most once
                    // at the end, even when both change.
                    m_showHiddenComponentTypes = showHiddenClasses;
                    reloadSelectionItems = true;
                }
            }

            if (query.ExtendedData.ContainsKey(KeyShowClassesWithInstances))
            {
                bool showClassesThatHaveInstances = (bool)query.ExtendedData[KeyShowClassesWithInstances];

                if (showClassesThatHaveInstances != m_showClassesThatHaveInstances)
                {
                    m_showClassesThatHaveInstances = showClassesThatHaveInstances;
                    reloadSelectionItems = true;
                }
            }

            if (query.ExtendedData.ContainsKey(KeyDefaultLogicalOperator))
            {
                LogicalOperator logicalOperator = (LogicalOperator)query.ExtendedData[KeyDefaultLogicalOperator];

                if (logicalOperator != this.DefaultLogicalOperator)
                {
                    // The operator goes through the property to the builder and needs no list
                    // rebuild.
                    DefaultLogicalOperator = logicalOperator;
                }
            }

            if (reloadSelectionItems)
            {
                ReloadSelectionItems();
            }

        }

        #region Search Event
        
        /// <summary>
        /// Occurs when a user hits the search/ok button within the query box.
        /// </summary>
        public event EventHandler Search;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // PERF: Unregister yourselves! Don't let your corpse cling to the heap. 
                EventHookManager.UnregisterEventHook(this);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: builds the menus, toolbar, OK/Cancel row, header and the table holding
        /// selection, where, summary and buttons, and wires every handler. The New, Open and Save
        /// menu items share handlers with the toolbar buttons, and Tutorial shares one with the
        /// help button. CancelButton maps Esc to the Cancel button, whose DialogResult closes a
        /// modal form with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryForm));
            this.m_menuStrip = new System.Windows.Forms.MenuStrip();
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
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.m_toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_buttonOk = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_headerControl = new Bentley.EC.Controls.HeaderPanel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_selectionControl = new Bentley.EC.Controls.SelectionControl();
            this.m_whereControl = new Bentley.EC.Controls.WhereControl();
            this.m_summaryControl = new Bentley.EC.Controls.SummaryControl();
            this.m_menuStrip.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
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
            this.m_menuItemNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // m_menuItemOpen
            // 
            resources.ApplyResources(this.m_menuItemOpen, "m_menuItemOpen");
            this.m_menuItemOpen.Name = "m_menuItemOpen";
            this.m_menuItemOpen.Click += new System.EventHandler(this.toolStripButtonOpen_Click);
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
            this.m_menuItemSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // m_menuItemSaveAs
            // 
            resources.ApplyResources(this.m_menuItemSaveAs, "m_menuItemSaveAs");
            this.m_menuItemSaveAs.Name = "m_menuItemSaveAs";
            this.m_menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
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
            // m_toolStrip
            // 
            this.m_toolStrip.Renderer = Bentley.UI.Drawing.BentleyToolStripProfessionalRenderer.SharedInstance;
            ((System.Windows.Forms.ToolStripProfessionalRenderer)(this.m_toolStrip.Renderer)).RoundedEdges = false;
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
            this.m_toolStripButtonHelp.Click += new System.EventHandler(this.menuItemTutorial_Click);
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
            this.m_tableLayoutPanel.Controls.Add(this.tableLayoutPanel2, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_selectionControl, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_whereControl, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_summaryControl, 0, 2);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            // 
            // m_selectionControl
            // 
            this.m_selectionControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_selectionControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(93)))), ((int)(((byte)(131)))));
            this.m_selectionControl.CanCollapse = false;
            resources.ApplyResources(this.m_selectionControl, "m_selectionControl");
            this.m_selectionControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_selectionControl.Expanded = false;
            this.m_selectionControl.ExpandedHeight = 100;
            this.m_selectionControl.IsPolymorphic = false;
            this.m_selectionControl.IsToolStripVisible = true;
            this.m_selectionControl.Label = Bentley.EC.Controls.LocalizedStrings.SelectionControl_SearchFor;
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
            this.m_whereControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(93)))), ((int)(((byte)(131)))));
            resources.ApplyResources(this.m_whereControl, "m_whereControl");
            this.m_whereControl.EditMode = false;
            this.m_whereControl.Modified = false;
            this.m_whereControl.Name = "m_whereControl";
            this.m_whereControl.Panel = null;
            this.m_whereControl.PromptText = "";
            // 
            // m_summaryControl
            // 
            this.m_summaryControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(93)))), ((int)(((byte)(131)))));
            resources.ApplyResources(this.m_summaryControl, "m_summaryControl");
            this.m_summaryControl.Name = "m_summaryControl";
            this.m_summaryControl.HtmlListBox.LinkClicked += new Bentley.UI.Controls.WinForms.HtmlListBox.HtmlListBoxLinkClickedEventHandler(this.htmlListBox_LinkClicked);
            this.m_summaryControl.SummaryControlRemove += new System.EventHandler(this.SummaryControl_Remove);
            this.m_summaryControl.SummaryControlEdit += new Bentley.EC.Controls.SummaryControl.SummaryControlEditEventHandler(this.SummaryControl_Edit);
            // 
            // QueryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_buttonCancel;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Controls.Add(this.m_headerControl);
            this.Controls.Add(this.m_toolStrip);
            this.Controls.Add(this.m_menuStrip);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.m_menuStrip.ResumeLayout(false);
            this.m_menuStrip.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Properties

        /// <summary>
        /// The help file is passed to HelpProvider the first time the tutorial is requested.
        /// </summary>
        private const string lpHelpFile = "QueryFormHelp_en.chm";
        private const string HELPTAG = "ECBrowserSearch";
        /// <summary>
        /// ExtendedData keys written by SaveCurrentSettingsToQuery and read by
        /// SetCurrentSettingsFromQuery; both sides must use the same strings.
        /// </summary>
        private const string KeyHiddenClasses = "QUERYFORM_HIDDENCLASSES";
        private const string KeyShowClassesWithInstances = "QUERYFORM_SHOWCLASSESWITHINSTANCES";
        private const string KeyDefaultLogicalOperator = "QUERYFORM_DEFAULTLOGICALOPERATOR";
        /// <summary>
        /// A double extension; EnsureQueryFileExtension relies on it ending with ".xml" to turn a
        /// plain ".xml" name into a query file name.
        /// </summary>
        private const string QueryFileExtension = ".ecquery.xml";
        /// <summary>
        /// The dialog filter shows query files first and all files second.
        /// </summary>
        private const string QueryFileFilter = "(*.ecquery.xml)|*.ecquery.xml|(*.*)|*.*";

        private static bool m_showIsNullOperators = false;
        /// <summary>
        /// Static, so the custom criterion types are registered once per process by the protected
        /// constructor.
        /// </summary>
        private static bool m_initialized;
        /// <summary>
        /// Starts true, so the property checks in buttonOK_Click are off unless a caller turns them
        /// on.
        /// </summary>
        private bool m_allowNoSelectedProperties = true;
        private static RepositoryConnection s_dummyRepositoryConnection = null;
        /// <summary>
        /// Never null through the form's own paths; empty means the query has no file yet.
        /// </summary>
        private string m_currentFile = String.Empty;
        
        /// <summary>
        /// Starts true and is cleared only when the constructor receives a non-empty class list.
        /// </summary>
        private bool m_enumerateNavNodes = true;

        private bool m_showIcons = true;
        private string m_defaultInitialDirectory = String.Empty;
        private bool m_promptUserAboutModifiedWhereCriteria = true;
        private bool m_showSyntaxGuidanceMenuForLikeOperator = true;

        private AUIQueryBuilder m_queryBuilder;
        private bool m_showResults;
        private bool m_showResultsInGrid;
        /// <summary>
        /// Recreated by CreateSaveFileDialog on each save; saveFileDialog_FileOk reads its file
        /// name.
        /// </summary>
        private SaveFileDialog m_saveFileDialog;
        private bool m_showClassesThatHaveInstances;
        /// <summary>
        /// Set from the connection in ProcessConnection; stays false for connectionless forms,
        /// which disables instance filtering.
        /// </summary>
        private bool m_enableShowClassesHavingInstances;
        private bool m_showHiddenComponentTypes;
        /// <summary>
        /// True right after a load or save and cleared by QueryModified or QueryResultsHidden;
        /// while true the unsaved-file prompts are skipped.
        /// </summary>
        private bool m_queryJustLoaded;
        /// <summary>
        /// The item types offered, taken from the constructor, from navigation or from the schemas;
        /// ReloadSelectionItems rebuilds the list from it.
        /// </summary>
        private IECClass[] m_classes;
        private List<NavigationProvider> m_providers;
        private HelpProvider m_helpProvider;
        private RepositoryConnection m_repositoryConnection;
        /// <summary>
        /// True until Form_Load runs ProcessConnection; while true the list setters skip reloads.
        /// </summary>
        private bool m_delayLoading;
        private bool m_showSchemaDisplayLabelForConflicts;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip m_menuStrip;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripMenuItem m_queryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemNew;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemSave;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemClose;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemOptions;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemToolbarVisible;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemTutorial;
        private System.Windows.Forms.ToolStripMenuItem m_toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_menuItemAbout;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonOpen;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonSave;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonHelp;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button m_buttonOk;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private SelectionControl m_selectionControl;
        private WhereControl m_whereControl;
        private SummaryControl m_summaryControl;
        private HeaderPanel m_headerControl;

        #endregion

        /// <summary>
        /// An event that fires right before the properties of a class are loaded into memory.
        /// </summary>
        public EventHandler<UpdatePropertyListEventArgs> UpdatePropertyList;

        /// <summary>
        /// Lets the caller save the query instead of the form.
        /// </summary>
        public EventHandler<FileQueryEventArgs> SaveQuery;

        /// <summary>
        /// Lets the caller load a query instead of the form.
        /// </summary>
        public EventHandler<FileQueryEventArgs> LoadQuery;

        /// <summary>
        /// Internal, so only code in this assembly can veto polymorphic changes through it.
        /// </summary>
        internal EventHandler<CancelEventArgs> PolymorphicChanging;

        /// <summary>
        /// will attempt to show error checking guidance for criteria with the like operator where the terms may start with <b>*</b> or <b>%</b>
        /// </summary>
        public bool ShowSyntaxGuidanceMenuForLikeOperator
        {
            get
            {
                return m_showSyntaxGuidanceMenuForLikeOperator;
            }
            set
            {
                m_showSyntaxGuidanceMenuForLikeOperator = value;
            }
        }

        /// <summary>
        /// Parameter arguments when the PropertiesChanged event is called.
        /// </summary>
        public class UpdatePropertyListEventArgs : EventArgs
        {
            #region Private Members

            private IECClass m_class;
            private List<IECProperty> m_properties = new List<IECProperty>();

            #endregion

            #region Constructor

            /// <summary>
            /// Constructs a new instance of the <see cref="UpdatePropertyListEventArgs"/> class.
            /// </summary>
            /// <param name="ecClass">Item type whose properties are being loaded.</param>
            public UpdatePropertyListEventArgs(IECClass ecClass)
            {
                // A null class is rejected; otherwise its properties are copied into a new list,
                // so handlers can edit the list without touching the class.
                if (ecClass == null)
                {
                    throw new ArgumentNullException("ecClass");
                }

                // copy contents
                foreach (IECProperty prop in ecClass)
                {
                    m_properties.Add(prop);
                }

                m_class = ecClass;
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Item type whose properties are being loaded.
            /// </summary>
            /// <remarks>
            /// All properties in the list belong to and are defined in this class.
            /// </remarks>
            public IECClass Class
            {
                get { return m_class; }
            }

            /// <summary>
            /// Loaded properties for the class. Add, remove, or keep more properties as needed.
            /// </summary>
            public List<IECProperty> Properties
            {
                get { return m_properties; }
            }

            #endregion
        }

        /// <summary>
        /// The arguments for an LoadFileHandler or SaveFileHandler event.
        /// </summary>
        public class FileQueryEventArgs : System.EventArgs
        {
            #region Private Members

            private bool m_handled;
            private ECQuery m_query;
            private string m_name;

            #endregion

            #region Constructor

            /// <summary>
            /// The empty form is used for loading, where the handler fills Query and Name; the
            /// others carry the query to save and, for Save, the current file name.
            /// </summary>
            public FileQueryEventArgs()
            {
            }

            public FileQueryEventArgs(ECQuery ecQuery)
            {
                this.m_query = ecQuery;
            }

            public FileQueryEventArgs(ECQuery ecQuery, string name)
            {
                this.m_query = ecQuery;
                this.m_name = name;
            }

            #endregion

            /// <summary>
            /// Returns whether or not a system can handle the given event.
            /// </summary>
            public bool Handled
            {
                // A handler must set this to true for the form to use Query and Name; otherwise
                // the next source is tried, except that Save stops after its handler.
                get { return m_handled; }
                set { m_handled = value; }
            }

            /// <summary>
            /// The query being saved.
            /// </summary>
            public ECQuery Query
            {
                get { return m_query; }
                set { m_query = value; }
            }

            /// <summary>
            /// The name of the file that was saved. A name will be acquired from a
            /// dialog box if this field is null.
            /// </summary>
            public string Name
            {
                get { return m_name; }
                set { m_name = value; }
            }
        }

    }
}
