/*
 * Hosts a browser made of a stack of tree panels, one group panel per TreeDefinition, and a
 * details pane of ContentControl instances that shows what the active tree has selected.
 * Construction runs InitECBrowser, which builds the panel container and the details pane.
 * ECBrowser_Load then calls LoadTreeDefinitions once, which fills m_treeDefinitionList with
 * default and persisted trees and subscribes to their refresh and error events. When a panel
 * opens, the display-state handler drives RefreshContentControl, RefreshContentGridControl and
 * RefreshToolBarItems for that panel's tree, and m_lastActiveTree lets a failed or closed panel
 * fall back to the previous tree. The command manager extension and its user count are static and
 * shared by every instance, and HandleECBrowserClosing releases them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Bentley.Collections;

using Bentley.EC.AbstractUI;
using Bentley.EC.AbstractUI.HelperClasses;

using Bentley.EC.Controls.ECBSettings;
using Bentley.EC.Persistence.Configuration;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence.Source;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.DisplayItemProvider;
using Bentley.EC.Presentation.Export;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Schema.Definition;
using Bentley.ECObjects.User;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Schema.Controls;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;

using Bentley.Exceptions;

using Bentley.UI.Controls.WinForms;
using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.UI.Win32;


namespace Bentley.EC.Controls
{
    /// <summary>
    /// Engineering content browser control for ECSystem.
    /// </summary>
    public partial class ECBrowserControl : UserControl, IEventHookHandler
    {
        #region constants

        /// <summary>
        /// Key looked up in a content control's extended parameters after they are copied from the
        /// tree definition; its presence alone turns on RefreshOnReselection in
        /// RefreshContentControl and RefreshContentGridControl.
        /// </summary>
        private const string CONFIGURABLE_FOCUS_NODE = "ConfigurableFocusNode";
        /// <summary>
        /// The executor and the command manager extension are static, so every ECBrowserControl
        /// instance shares them. HandleECBrowserClosing disposes the manager and sets it to null
        /// when the last loaded instance closes.
        /// </summary>
        private static IAUICommandExecutorExtension s_commandExecutorExtension = new ECBrowserCommandExecutor();
        /// <summary>
        /// File name passed to UserSettings in ReloadTreeDefinitions to read the saved visibility
        /// of each tree.
        /// </summary>
        internal const string ECB_SETTINGS_FILENAME = "ecbSettings";
        /// <summary>
        /// Settings key whose stored value is cast to a Dictionary from TreeID to visibility; a
        /// tree whose TreeID is not in it keeps its current Visible value.
        /// </summary>
        internal const string ECB_TREES_SETTINGS_KEYWORD = "ecbTreesSettings";

        /// <summary>
        /// Key under which RefreshToolBarItems stores this control in the extended parameters
        /// handed to each toolbar provider; the drag-and-drop hashtable also carries it, with a
        /// null value.
        /// </summary>
        public const string ECBrowserId = "EngineeringContentBrowserIdentificator";
        public const string ECBrowserTreeSupplierFilter = "ECBrowserTreeSupplierFilter";
        /// <summary>
        /// These three keys name the entries GetHashtableForDragEvent fills for the drag-and-drop
        /// executor: the control that raised the event, this browser, and its extended parameters.
        /// </summary>
        public const string DragAndDropArgsSenderKey = @"Sender";
        public const string DragAndDropArgsECBrowserControlKey = @"ECBrowserControl";
        public const string DragAndDropArgsExtendedParametersKey = @"ExtendedParameters";

        #endregion

        #region fields

        /// <summary>
        /// Holds the group panel of every tree definition; its display-state event decides which
        /// tree feeds the details pane.
        /// </summary>
        private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanelContainer m_groupPanelContainer;
        /// <summary>
        /// Main details pane; SetFormForDetails creates it and puts it either in the right split
        /// panel or inside the supplied content form.
        /// </summary>
        private ContentControl m_contentControl;
        /// <summary>
        /// Grid-style details pane; it stays null until GridDetailsControl is read, and every
        /// refresh and blank step skips it while it is null or disposed.
        /// </summary>
        private ContentControl m_contentGridControl;

        /// <summary>
        /// Trees in display order; RepopulateGroupPanelContainer adds panels in this order and
        /// ReloadTreeDefinitions activates index 0 first.
        /// </summary>
        private List<TreeDefinition> m_treeDefinitionList;
        /// <summary>
        /// Handed as EventHub to every content control and tree definition; unless the last
        /// constructor supplies one, each instance gets its own new object.
        /// </summary>
        private readonly object m_eventHub = new object();
        /// <summary>
        /// When null, the tree panels and the details pane share the split container; when set, the
        /// details pane is placed inside this control instead.
        /// </summary>
        private Control m_contentForm = null;

        /// <summary>
        /// Created on the first read of Controller and reused afterwards.
        /// </summary>
        private ECBrowserController m_controller;

        /// <summary>
        /// Toolstrips built from the toolbar providers for the active tree; RefreshToolBarItems
        /// disposes and rebuilds them, and RearrangeToolbars positions them.
        /// </summary>
        private List<ToolStrip> m_toolStripList;

        //the following list contains all the Application Keys, we want to listen to in the Engineering Conent Browser
        private readonly string[] m_applTypes = new[]
                                                    {
                                                        RepositoryEvent.APPLICATION,
                                                        InvokeTreeManagerDialog.ApplicationKey,
                                                        Bentley.EC.Presentation.View.ViewEvent.APPLICATION
                                                    };

        /// <summary>
        /// Can stay null until the ExtendedParameters property creates a default set on first read.
        /// </summary>
        private IExtendedParameters m_extendedParameters;

        /// <summary>
        /// Whether user should be able to create a new tree (Default : True).
        /// </summary>
        private bool m_isNewTreeCreationEnabled = true;

        /// <summary>
        /// Whether user should be able to edit the Repository connection of a tree (Default : True).
        /// </summary>
        private bool m_isRepositoryOptionsChangingEnabled = true;

        /// <summary>
        /// Whether user should be able to save is tree (Default : True).
        /// </summary>
        private bool m_isTreeSavingEnabled = true;

        /// <summary>
        /// Whether user should be able to delete is tree (Default : True).
        /// </summary>
        private bool m_isTreeDeletionEnabled = true;

        //reference to the globally used session, created in InitECBrowser() unless one is passed to the constructor.
        private ECSession m_globalSession;

        /// <summary>
        /// Its runtime type is registered as a TreeSupplier implementation in InitECBrowser and
        /// removed again in HandleECBrowserClosing.
        /// </summary>
        private CustomTreeSupplier m_customTreeSupplier;

        /// <summary>
        /// Whether the export functionality should be disabled (Default : False). 
        /// </summary>
        private bool m_disableExportFunctionality = false;

        /// <summary>
        /// Shared by all instances; the ECBrowserCommandManager getter creates it lazily and
        /// HandleECBrowserClosing disposes it when the user count reaches zero.
        /// </summary>
        private static ECBrowserCommandManagerExtension s_commandManagerExtension;

        /// <summary>
        /// Number of loaded instances using the shared command manager extension; each instance
        /// adds one in its first LoadTreeDefinitions call and removes one in HandleECBrowserClosing
        /// only if it had loaded.
        /// </summary>
        private static int s_commandManagerUserCount;

        // the last time we have had an active tree, needed if someone closes a tree but we have another one opened
        private TreeDefinition m_lastActiveTree;

        /// <summary>
        /// Set by the first LoadTreeDefinitions call, so later calls return at once and the static
        /// user count rises only once per instance.
        /// </summary>
        private bool m_loaded;

        /// <summary>
        /// Read at the end of ReloadTreeDefinitions to decide whether the first tree is activated
        /// and focused.
        /// </summary>
        private bool m_activateFirstTreeOnLoad = true;

        /// <summary>
        /// Whether the ECBrowser control should be read-only (Default : False). 
        /// </summary>
        private bool m_readOnly = false;

        /// <summary>
        /// True until RearrangeToolbars has placed the visible built-in toolstrip once; that first
        /// pass always moves it to the left edge.
        /// </summary>
        private bool m_firstCall = true;
        #endregion

        #region constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ECBrowserControl()
            {
            // With no session or content form given, InitECBrowser creates a new session and puts
            // the details pane in the split container.
            InitializeComponent();
            InitECBrowser();
            }

        /// <summary>
        /// Creates an ECBrowserControl with the given extended parameters
        /// </summary>
        /// <param name="extendedParameters">the given extended parameters</param>
        public ECBrowserControl(IExtendedParameters extendedParameters)
            {
            // Fields are assigned before InitECBrowser because it reads them: the session decides
            // whether one is created, the content form decides the layout.
            m_extendedParameters = extendedParameters;
            InitializeComponent();
            InitECBrowser();
            }

        /// <summary>
        /// Creates an ECBrowserControl with the given extended parameters
        /// </summary>
        /// <param name="session">the present ECSession</param>
        /// <param name="extendedParameters">the given extended parameters</param>
        public ECBrowserControl(ECSession session, IExtendedParameters extendedParameters)
            {
            // A supplied session is kept, so InitECBrowser skips SessionManager.CreateSession and
            // both panes start on this session.
            m_globalSession = session;
            m_extendedParameters = extendedParameters;
            InitializeComponent();
            InitECBrowser();
            }

        /// <summary>
        /// Creates an ECBrowserControl with the given content control.
        /// </summary>
        /// <param name="contentForm">the given content control.</param>
        public ECBrowserControl(Control contentForm)
            {
            // A non-null content form makes SetFormForDetails take the split container out and
            // host the details pane inside this control.
            m_contentForm = contentForm;
            InitializeComponent();
            InitECBrowser();
            }

        /// <summary>
        /// Creates an ECBrowserControl with the given content control and extended parameters.
        /// </summary>
        /// <param name="contentForm">the given content control.</param>
        /// <param name="extendedParameters">the given extended parameters.</param>
        public ECBrowserControl(Control contentForm, IExtendedParameters extendedParameters)
            {
            m_contentForm = contentForm;
            m_extendedParameters = extendedParameters;
            InitializeComponent();
            InitECBrowser();
            }

        /// <summary>
        /// Creates an ECBrowserControl with the given session, content control and extended parameters.
        /// </summary>
        /// <param name="session">the ECSession assosiated to the ECBrowserControl.</param>
        /// <param name="contentForm">the given content control.</param>
        /// <param name="extendedParameters">the given extended parameters.</param>
        public ECBrowserControl(ECSession session, Control contentForm, IExtendedParameters extendedParameters)
            {
            m_globalSession = session;
            m_contentForm = contentForm;
            m_extendedParameters = extendedParameters;
            InitializeComponent();
            InitECBrowser();
            }

        /// <summary>
        /// Creates an ECBrowserControl with the given content control, event hub and extended parameters.
        /// </summary>
        /// <param name="session">the ECSession assosiated to the ECBrowserControl.</param>
        /// <param name="contentForm">the given content control.</param>
        /// <param name="eventHub">the given event hub.</param>
        /// <param name="extendedParameters">the given extended parameters.</param>
        public ECBrowserControl(ECSession session, Control contentForm, object eventHub, IExtendedParameters extendedParameters)
            {
            m_globalSession = session;
            m_contentForm = contentForm;
            m_extendedParameters = extendedParameters;
            // The supplied hub replaces the private default object and is handed to every content
            // control and tree definition of this browser; assigning a readonly field is allowed
            // here because this is a constructor.
            m_eventHub = eventHub;
            InitializeComponent();
            InitECBrowser();
            }

        #endregion

        #region initialization - private methods

        /// <summary>
        /// Runs once from every constructor, after the fields have been set, and builds the
        /// registrations, the session and the layout.
        /// </summary>
        private void InitECBrowser()
            {
            SetDragAndDropEvents(this);

            // Registers the top-level-items filter extension with the settings ambiguity manager
            // each time an instance is constructed.
            ECSettingsAmbiguitySolvingManager.Instance.RegisterExtension(TopLevelItemsFilterECSettingsAmbiguitySolvingExtension.Instance);

            m_customTreeSupplier = new CustomTreeSupplier();
            // The supplier's type, not the instance, is registered; HandleECBrowserClosing removes
            // the same type.
            ExtensionDirectory.AddInterfaceImplementation(typeof(TreeSupplier), m_customTreeSupplier.GetType());
            ExtensionDirectory.AddInterfaceImplementation(typeof(IContentGroupRenderer), typeof(NoActiveTreeAvailableRenderer));

            // A session is created only when no constructor supplied one.
            if (m_globalSession == null)
                {
                m_globalSession = SessionManager.CreateSession();
                }

            // The layout settings are assigned twice; the later LayoutPreset assignment leaves the
            // container starting with all groups closed.
            m_groupPanelContainer = new GroupPanelContainer();
            m_groupPanelContainer.AllowGroupPanelReordering = false;
            m_groupPanelContainer.AllowMultipleOpenGroups = false;
            m_groupPanelContainer.Dock = DockStyle.Fill;
            m_groupPanelContainer.LayoutPreset = GroupLayoutPreset.OneGroupOpenAtATime;
            SetDragAndDropEvents(m_groupPanelContainer);
            // The split container is always added here; SetFormForDetails removes it again when a
            // content form is used.
            m_toolStripContainer.ContentPanel.Controls.Add(m_splitContainer);
            m_groupPanelContainer.AllowGroupPanelReordering = false;
            m_groupPanelContainer.AllowMultipleOpenGroups = false;
            m_groupPanelContainer.Dock = DockStyle.Fill;
            m_groupPanelContainer.LayoutPreset = GroupLayoutPreset.AllGroupsClosed;
            // This handler decides which tree feeds the details pane each time a panel opens or is
            // minimized.
            m_groupPanelContainer.GroupPanelDisplayStateChanged += GroupPanelContainer_DisplayStateChanged;

            // Registers for the application keys in ApplicationTypes; EventCallback then receives
            // those hooks.
            EventHookManager.RegisterEventHook(this);

            // The list is still empty here, so SetFormForDetails finds no active tree and
            // refreshes an unconfigured pane.
            m_treeDefinitionList = new List<TreeDefinition>();

            SetFormForDetails(m_contentForm);
            if (m_splitContainer != null && !m_splitContainer.IsDisposed)
                {
                // The splitter starts at half the control's height, skipped when the split
                // container has been disposed.
                m_splitContainer.SplitterDistance = Height / 2;
                }
            }

        /// <summary>
        /// Places the tree panels and builds a new main ContentControl configured from the browser
        /// defaults; if a tree is already active, it then reconfigures the new pane from that tree.
        /// </summary>
        public void SetFormForDetails(Control contentForm)
            {
            m_contentForm = contentForm;

            // The split container is removed only while it is still a child of the content panel,
            // so a second call with a form does not try to remove it again.
            if (m_contentForm != null && m_toolStripContainer.ContentPanel.Controls.Contains(m_splitContainer))
                {
                //remove the splitter between the left and right side
                m_toolStripContainer.ContentPanel.Controls.Remove(m_splitContainer);
                }

            //if content form is not null, add a tree list group panel container instead of splitter. 
            //This allows us to move high level tree list group panel on left anywhere that we would like
            if (m_contentForm == null)
                m_splitContainer.Panel1.Controls.Add(m_groupPanelContainer);
            else
                m_toolStripContainer.ContentPanel.Controls.Add(m_groupPanelContainer);

            // Each call replaces m_contentControl with a new instance; the previous one is not
            // reused by this method.
            m_contentControl = new ContentControl();
            m_contentControl.Session = Session;
            m_contentControl.RetainPreviousViewState = true;
            m_contentControl.Dock = DockStyle.Fill;
            m_contentControl.EventHub = m_eventHub;
            m_contentControl.HideRootNodes = true;
            m_contentControl.ListenMultiSelectedEvent = true;
            m_contentControl.DisableExportFunctionality = m_disableExportFunctionality;
            m_contentControl.ReadOnly = m_readOnly;
            // Without a content form the pane goes to the right split panel; with one, it goes
            // inside that form.
            if (m_contentForm == null)
                m_splitContainer.Panel2.Controls.Add(m_contentControl);
            else
                m_contentForm.Controls.Add(m_contentControl);

            // When called after trees are loaded, the new pane immediately shows the active tree's
            // selection.
            TreeDefinition activeTree = ActiveTreeDefinition;

            if (activeTree != null)
                {
                RefreshContentControl(activeTree);
                }
            m_contentControl.Refresh();
            }

        public Control FormForDetails
            {
            get { return m_contentForm; }
            }

        public ContentControl ContentControl
            {
            get { return m_contentControl; }
            }

        /// <summary>
        /// Every read builds a new grid ContentControl and stores it in m_contentGridControl, so
        /// only the most recently returned control is kept up to date by later refreshes; the
        /// caller decides where to place it.
        /// </summary>
        public Control GridDetailsControl
            {
            get
                {
                m_contentGridControl = new ContentControl();
                m_contentGridControl.Session = Session;
                m_contentGridControl.RetainPreviousViewState = true;
                m_contentGridControl.Dock = DockStyle.Fill;
                m_contentGridControl.EventHub = m_eventHub;
                m_contentGridControl.HideRootNodes = true;
                m_contentGridControl.DisableExportFunctionality = m_disableExportFunctionality;
                m_contentGridControl.ReadOnly = m_readOnly;

                // As with the main pane, an active tree reconfigures the new control at once.
                TreeDefinition activeTree = ActiveTreeDefinition;

                if (activeTree != null)
                    {
                    RefreshContentGridControl(activeTree);
                    }
                return m_contentGridControl;
                }
            }

        /// <summary>
        /// Reconfigures the grid pane from a tree definition while events and refresh calls are
        /// suppressed, then refreshes it once; it matches RefreshContentControl except that grid
        /// view is forced.
        /// </summary>
        private void RefreshContentGridControl(TreeDefinition treeDefinition)
            {
            if (m_contentGridControl == null || m_contentGridControl.IsDisposed)
                {
                return;
                }

            // The previous SuppressEventsFire value is saved so that a caller who had already
            // suppressed events keeps them suppressed after the outer finally.
            bool prevSuppressEventsFire = m_contentGridControl.SuppressEventsFire;
            m_contentGridControl.SuppressEventsFire = true;
            m_contentGridControl.SuppressRefreshCalls = true;

            try
                {
                // The inner finally turns refresh calls back on even if a setting throws, so the
                // pane is not left unable to refresh; the single Refresh then runs with events
                // still suppressed.
                try
                    {
                    m_contentGridControl.Session = treeDefinition.Session;

                    // Parameters are copied key by key into the pane's own collection after
                    // clearing it, so keys from the previously shown tree do not remain.
                    m_contentGridControl.ExtendedParameters.Clear();
                    foreach (string key in treeDefinition.ExtendedParameters.Keys)
                        {
                        m_contentGridControl.ExtendedParameters.Add(key, treeDefinition.ExtendedParameters[key]);
                        }

                    // we want to enforce grid view
                    Bentley.EC.Presentation.View.SupportsSpecialGridViewAccessor.SetIn(m_contentGridControl.ExtendedParameters, true);
                    // The grid-view flag is written after the copy, so clearing the collection
                    // does not remove it.
                    m_contentGridControl.FilterList = treeDefinition.PropertyPaneFilterList;

                    m_contentGridControl.MenuProviderList = treeDefinition.PropertyPaneMenuProviderList;

                    m_contentGridControl.HideRootNodes = treeDefinition.HideRootNodes;

                    m_contentGridControl.DisableExportFunctionality = treeDefinition.DisableExportFunctionality;

                    m_contentGridControl.ListenMultiSelectedEvent = treeDefinition.AllowMultiSelect;

                    m_contentGridControl.ListView = treeDefinition.DetailsPaneListViewStyle;

                    m_contentGridControl.UpdateContentControlAutomatically = true;
                    // RefreshOnReselection is on only when the tree's parameters contained
                    // CONFIGURABLE_FOCUS_NODE.
                    m_contentGridControl.RefreshOnReselection = m_contentGridControl.ExtendedParameters.ContainsKey(CONFIGURABLE_FOCUS_NODE);
                    // The collection is cleared on every refresh; an opt-out source for
                    // ContentControl is added only when the tree asks not to handle events between
                    // content controls.
                    m_contentGridControl.EventSourceCollection.Clear();
                    if (treeDefinition.DoNotHandleEventsBetweenContentControls)
                        {
                        m_contentGridControl.EventSourceCollection.Add(new EventSource(typeof(ContentControl), EventSourceMode.OptOut));
                        }

                    // Only a standard navigation tree supplies a selection; a tree with a custom
                    // navigation control leaves the pane's nodes as they were.
                    if (treeDefinition.NavigationTreeControl != null)
                        {
                        m_contentGridControl.SetMultipleNodes(treeDefinition.Connection,
                                                              treeDefinition.NavigationTreeControl.SelectedDisplayItems);
                        }
                    } 
                finally 
                    {
                    m_contentGridControl.SuppressRefreshCalls = false;
                    } 
                // Refresh runs after refresh calls are enabled again but before events are
                // restored, so the reconfiguration produces one refresh without firing events.
                m_contentGridControl.Refresh(); 
                }
            finally
                {
                m_contentGridControl.SuppressEventsFire = prevSuppressEventsFire;
                }
            }

        /// <summary>
        /// Delegates to LoadTreeDefinitions, whose guard keeps a repeated load from reloading
        /// trees.
        /// </summary>
        private void ECBrowser_Load(object sender, EventArgs e)
            {
            LoadTreeDefinitions();
            }

        /// <summary>
        /// Public so a host can load trees before the Load event; whichever path comes first does
        /// the work and the other becomes a no-op.
        /// </summary>
        public void LoadTreeDefinitions()
            {
            if (m_loaded)
                return;

            m_loaded = true;

            ReloadTreeDefinitions();
            // Reading the property creates the shared extension on first use; the counter
            // increment pairs with the decrement in HandleECBrowserClosing.
            ECBrowserCommandManager.RegisterExtension();
            s_commandManagerUserCount++;
            // Registers the static executor extension on each instance's first load.
            AUICommandExecutor.GetInstance().RegisterExtension(s_commandExecutorExtension);
            }

        /// <summary>
        /// Detaches one tree's panel and disposes the tree; it leaves m_treeDefinitionList
        /// unchanged, so callers remove the tree from the list themselves.
        /// </summary>
        private void UnregisterTreeDefinition(TreeDefinition treeDefinition)
            {
            GroupDisplayState state = treeDefinition.GroupPanelControl.DisplayState;
            // Only an open panel can be feeding the details pane, so only then is the main pane
            // reset to the global session with root nodes hidden.
            if (GroupDisplayState.Minimized != state)
                {
                // we need to blank the content control otherwise I could act with the tree definition in the other split pane
                if (m_contentControl != null && !m_contentControl.IsDisposed)
                    {
                    m_contentControl.Session = m_globalSession;
                    m_contentControl.HideRootNodes = true;
                    m_contentControl.Refresh();
                    }
                }

            // this will ensure that when I close all tabs it won't try to activate the [possibly disposed] last tab
            if (m_lastActiveTree != null && ReferenceEquals(m_lastActiveTree.GroupPanelControl, treeDefinition.GroupPanelControl))
                m_lastActiveTree = null;

            m_groupPanelContainer.Controls.Remove(treeDefinition.GroupPanelControl);

            // Callers that close or reload set a dispose reason (ProgramClose or TreeReload) on
            // the tree before this Dispose runs.
            treeDefinition.Dispose();
            }

        /// <summary>
        /// Removes the given TreeDefinition from List
        /// </summary>
        /// <param name="treeDefinition"></param>
        internal void RemoveTreeDefinition(TreeDefinition treeDefinition)
            {
            // The Contains check makes removing a tree that is not in the list a no-op.
            if (m_treeDefinitionList.Contains(treeDefinition))
                {
                UnregisterTreeDefinition(treeDefinition);
                m_treeDefinitionList.Remove(treeDefinition);
                }
            }

        /// <summary>
        /// Removes all treeDefinitions from List.
        /// </summary>
        internal void RemoveAllTreeDefinitions()
            {
            if (m_treeDefinitionList.Count < 1)
                return;

            // Each tree is unregistered while the list stays intact and the list is cleared
            // afterwards, so the loop never changes the list it walks.
            foreach (TreeDefinition treeDefinition in m_treeDefinitionList)
                {
                UnregisterTreeDefinition(treeDefinition);
                }
            m_treeDefinitionList.Clear();
            }

        /// <summary>
        /// Moves the tree one place toward the front and rebuilds the panels; the first tree and
        /// unknown trees are left alone. For [A, B, C] moving C: index 2, removal gives [A, B],
        /// insertion at 1 gives [A, C, B].
        /// </summary>
        internal void MoveUpInList(TreeDefinition treeDefinition)
            {
            int index = 0;
            if (m_treeDefinitionList.Contains(treeDefinition))
                {
                index = m_treeDefinitionList.IndexOf(treeDefinition);
                if (index == 0)
                    return;
                m_treeDefinitionList.Remove(treeDefinition);
                m_treeDefinitionList.Insert(index - 1, treeDefinition);
                RepopulateGroupPanelContainer();
                }
            }

        /// <summary>
        /// Moves the tree one place toward the end; the last tree and unknown trees stay. For [A,
        /// B, C] moving A: index 0, removal gives [B, C], insertion at 1 gives [B, A, C].
        /// </summary>
        internal void MoveDownInList(TreeDefinition treeDefinition)
            {
            int index = 0;
            if (m_treeDefinitionList.Contains(treeDefinition))
                {
                index = m_treeDefinitionList.IndexOf(treeDefinition);
                if (m_treeDefinitionList.Count - 1 == index) //if it is last element
                    return;
                m_treeDefinitionList.Remove(treeDefinition);
                m_treeDefinitionList.Insert(index + 1, treeDefinition);
                RepopulateGroupPanelContainer();
                }
            }

        /// <summary>
        /// Yields straight from the live list, so changing m_treeDefinitionList while a caller is
        /// still enumerating makes the List enumerator throw.
        /// </summary>
        internal IEnumerable<TreeDefinition> TreeDefinitions
            {
            get
                {
                foreach (TreeDefinition currentTree in m_treeDefinitionList)
                    {
                    yield return currentTree;
                    }
                }
            }

        #endregion

        #region event handling

        /// <summary>
        /// Gets the session used by the ECBrowser.
        /// </summary>
        public ECSession Session
            {
            get { return m_globalSession; }
            }

        public object EventHub
            {
            get { return m_eventHub; }
            }

        public ECBrowserController Controller
            {
            get
                {
                if (m_controller == null)
                    m_controller = new ECBrowserController(this);
                return m_controller;
                }
            }

        /// <summary>
        /// Returns the first tree in list order whose IsActive is true, or null when the list is
        /// null, empty or holds no active tree.
        /// </summary>
        public TreeDefinition ActiveTreeDefinition
            {
            get
                {
                if (m_treeDefinitionList == null || m_treeDefinitionList.Count <= 0)
                    return null;

                foreach (TreeDefinition treeDefinition in m_treeDefinitionList)
                    {
                    if (treeDefinition.IsActive)
                        return treeDefinition;
                    }
                return null;
                }
            }

        /// <summary>
        /// Being static, the extension is the same for every instance; the setter disposes the
        /// previous extension before replacing it, assigning the current one does nothing, and
        /// assigning null lets the getter build a new one later.
        /// </summary>
        public virtual ECBrowserCommandManagerExtension ECBrowserCommandManager
            {
            get
                {
                if (s_commandManagerExtension == null)
                    {
                    s_commandManagerExtension = new ECBrowserCommandManagerExtension();
                    }

                return s_commandManagerExtension;
                }
            set
                {
                if (s_commandManagerExtension == value)
                    {
                    return;
                    }

                if (s_commandManagerExtension != null)
                    {
                    s_commandManagerExtension.Dispose();
                    }

                s_commandManagerExtension = value;
                }
            }

        /// <summary>
        /// Recreates the table with new controls
        /// </summary>
        private void RepopulateGroupPanelContainer()
            {
            // Removes every panel and adds them back in list order, restoring each panel's
            // visibility from its tree; MoveUpInList and MoveDownInList call it after reordering.
            if (m_treeDefinitionList == null)
                return;

            m_groupPanelContainer.RemoveAllGroups(false);

            foreach (TreeDefinition treeDefinition in m_treeDefinitionList)
                {
                m_groupPanelContainer.Controls.Add(treeDefinition.GroupPanelControl);
                treeDefinition.GroupPanelControl.Visible = treeDefinition.Visible;
                }
            }

        #endregion

        #region IEventHookHandler implementation

        /// <summary>
        /// With this attribute the application keys of the esiaci dialogs are set. For this we use constants defined in the respective dialog classes
        /// </summary>
        public string[] ApplicationTypes
            {
            get { return m_applTypes; }
            }

        /// <summary>
        /// Dispatches on the application key; it returns true only for hook code 4 on repository
        /// events or when it fills in the no-active-tree view, and false otherwise, including after
        /// opening the tree manager dialog.
        /// </summary>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            if (RepositoryEvent.APPLICATION == application)
                {
                if (4 == hookCode) // solution hard closed
                    {
                    // Iterating a copy keeps the loop valid even if deactivating a panel causes
                    // m_treeDefinitionList to change.
                    List<TreeDefinition> immutableList = new List<TreeDefinition>();
                    immutableList.AddRange(this.m_treeDefinitionList);
                    foreach (TreeDefinition treeDefinition in immutableList)
                        {
                        if (null != treeDefinition.Connection)
                            {
                            // Each tree with a connection is checked; a tree whose connection is
                            // no longer open loses last-active status and has its open panel
                            // closed, while trees with open connections are left as they are.
                            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
                            ConnectionState state = service.GetState(treeDefinition.Connection, null);
                            if (ConnectionState.Open != state)
                                {
                                if (ReferenceEquals(m_lastActiveTree, treeDefinition))
                                    m_lastActiveTree = null;

                                // default will only happen when solution is unloaded so these are needed
                                if (GroupDisplayState.Minimized != treeDefinition.GroupPanelControl.DisplayState)
                                    m_groupPanelContainer.DeactivateGroup(treeDefinition.GroupPanelControl);
                                }
                            }
                        }
                    return true;
                    }
                }
            else if (InvokeTreeManagerDialog.ApplicationKey == application)
                {
                // Hook code 1 opens the tree manager dialog as a click would; the handler does not
                // read its null sender and args.
                if (1 == hookCode)
                    ManageTreesButton_OnClick(null, null);
                }
            else if (ViewEvent.APPLICATION == application && 1 == hookCode)
                {
                // Any argument that is not a PreViewDisplayEvent is passed on with false.
                PreViewDisplayEvent viewDisplayHandler = args as PreViewDisplayEvent;
                if (null == viewDisplayHandler)
                    {
                    return false;
                    }

                if (viewDisplayHandler.Session != m_globalSession)
                    {
                    // this will filter out the events fired by UIs we have no control over
                    return false;
                    }

                // Only view requests from this browser's two panes are answered.
                if (viewDisplayHandler.Source != m_contentControl && viewDisplayHandler.Source != m_contentGridControl)
                    return false;

                // The placeholder view is built only when trees exist but none is active; with no
                // trees at all, or with an active tree, the event is passed on with false.
                if (m_treeDefinitionList != null && m_treeDefinitionList.Count != 0 && this.ActiveTreeDefinition == null)
                    {
                    // NoActiveTreeView
                    viewDisplayHandler.View.Label = "No active tree";
                    viewDisplayHandler.View.Description = "This is view for displaying the informative pane when there are no active tree.";
                    viewDisplayHandler.View.Id = "NoActiveTreeView";

                    List<ContentGroup> contentGrups = new List<ContentGroup>();
                    ContentGroup contentGroup = new ContentGroup();
                    contentGroup.Name = "StandardDisplayItemTypes.CONTENTGROUP1";
                    contentGroup.Queries = new List<ECQuery>();
                    contentGrups.Add(contentGroup);
                    viewDisplayHandler.View.ContentGroups = contentGrups;
                    contentGroup.DisplayType = "DISPLAY_TYPE_NO_ACTIVE_TREE_AVAILABLE";
                    return true;
                    }
                }
            
            return false;
            }

        #endregion

        #region Treedefinition event handling Funcionality

        /// <summary>
        /// Reacts to a panel opening or being minimized: an opening panel either feeds its tree
        /// into the panes and toolbars or falls back to the last active tree, and a minimize blanks
        /// the panes once no panel is open.
        /// </summary>
        private void GroupPanelContainer_DisplayStateChanged(Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel sender, GroupDisplayStateChangedEventArgs args)
            {
            if (sender.DisplayState != GroupDisplayState.Minimized)
                {
                // first thing first, I need to discover whether it's were the event came from or the student just closed me
                RepositoryConnection connection = null;
                TreeDefinition treeDefinition = null;
                // The owning tree is found by panel reference; connection stays null both when no
                // tree owns the panel and when the owning tree has no connection.
                foreach (TreeDefinition currentTreeDefinition in m_treeDefinitionList)
                    {
                    if (ReferenceEquals(currentTreeDefinition.GroupPanelControl, sender))
                        {
                        connection = currentTreeDefinition.Connection;
                        treeDefinition = currentTreeDefinition;
                        break;
                        }
                    }
                if (null == connection) // the student closed this tab
                    {
                    // Falls back to the previously active tree when there is one; otherwise the
                    // panel is closed and both panes are blanked.
                    if (m_lastActiveTree != null)
                        {
                        m_lastActiveTree.ActivateGroupPanel();
                        m_groupPanelContainer.ActivateGroup(m_lastActiveTree.GroupPanelControl);
                        }
                    else
                        {
                        m_groupPanelContainer.DeactivateGroup(sender);
                        BlankDetailsPane();
                        }
                    }
                else
                    {
                    // Panes are refreshed first, then the toolbars for the tree's session, and
                    // last the tree becomes m_lastActiveTree so later failures fall back to it.
                    RefreshContentControl(treeDefinition);
                    RefreshContentGridControl(treeDefinition);
                    RefreshToolBarItems(connection.Session, treeDefinition.ExtendedParameters);
                    m_lastActiveTree = treeDefinition;
                    }
                
                // Focus goes to the standard navigation tree when present; otherwise the tree is
                // activated with its session and its custom control is focused. This also runs in
                // the fallback case where the owning tree has no connection.
                if (treeDefinition != null && treeDefinition.NavigationTreeControl != null)
                    {
                    treeDefinition.NavigationTreeControl.Focus();
                    }
                else if (treeDefinition != null)  //custom navigation control
                    {
                    treeDefinition.Activate(treeDefinition.Session);
                    treeDefinition.CustomNavigationControl.Focus();
                    }
                }
            
            // Minimizing a panel blanks both panes only when every panel in the container is
            // minimized.
            if (sender.DisplayState == GroupDisplayState.Minimized) //to turn off the control when there is no active tree
                {
                bool open = false;
                foreach (Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanel in m_groupPanelContainer.GroupPanels)
                    {
                    if (groupPanel.DisplayState != GroupDisplayState.Minimized)
                        {
                        open = true;
                        break;
                        }
                    }

                if (!open)
                    {
                    BlankDetailsPane();
                    }
                }
            }

        /// <summary>
        /// Resets both panes to the global session with root nodes hidden; filters and parameters
        /// from the last tree are not cleared here.
        /// </summary>
        private void BlankDetailsPane()
            {
            if (m_contentControl != null && !m_contentControl.IsDisposed)
                {
                m_contentControl.Session = m_globalSession;
                m_contentControl.HideRootNodes = true;
                m_contentControl.Refresh();
                }
            if (m_contentGridControl != null && !m_contentGridControl.IsDisposed)
                {
                m_contentGridControl.Session = m_globalSession;
                m_contentGridControl.HideRootNodes = true;
                m_contentGridControl.Refresh();
                }
            }
        

        /// <summary>
        /// A null tree blanks both panes; otherwise both panes are reconfigured from the given
        /// tree.
        /// </summary>
        internal void RefreshDetailsPane(TreeDefinition activeTreeDefinition)
            {
            if (activeTreeDefinition == null)
                {
                BlankDetailsPane();
                return;
                }
            
            RefreshContentControl(activeTreeDefinition);
            RefreshContentGridControl(activeTreeDefinition);
            }

        /// <summary>
        /// Same sequence as RefreshContentGridControl for the main pane: saves the event flag,
        /// suppresses events and refresh calls, copies the tree's settings, then refreshes once;
        /// grid view is not forced here.
        /// </summary>
        private void RefreshContentControl(TreeDefinition activeTreeDefinition)
            {
            if (m_contentControl == null || m_contentControl.IsDisposed)
                {
                return;
                }

            bool prevSuppressEventsFire = m_contentControl.SuppressEventsFire;
            m_contentControl.SuppressEventsFire = true;
            m_contentControl.SuppressRefreshCalls = true;

            try
                {
                try
                    {
                    m_contentControl.Session = activeTreeDefinition.Session;

                    // Clearing first keeps keys from the previously shown tree out of the pane.
                    m_contentControl.ExtendedParameters.Clear();
                    foreach (string key in activeTreeDefinition.ExtendedParameters.Keys)
                        {
                        m_contentControl.ExtendedParameters.Add(key, activeTreeDefinition.ExtendedParameters[key]);
                        }

                    m_contentControl.FilterList = activeTreeDefinition.PropertyPaneFilterList;

                    m_contentControl.MenuProviderList = activeTreeDefinition.PropertyPaneMenuProviderList;

                    m_contentControl.HideRootNodes = activeTreeDefinition.HideRootNodes;

                    m_contentControl.DisableExportFunctionality = activeTreeDefinition.DisableExportFunctionality;

                    m_contentControl.ListenMultiSelectedEvent = activeTreeDefinition.AllowMultiSelect;

                    m_contentControl.ListView = activeTreeDefinition.DetailsPaneListViewStyle;

                    m_contentControl.UpdateContentControlAutomatically = true;
                    // RefreshOnReselection depends only on whether CONFIGURABLE_FOCUS_NODE was
                    // among the copied keys.
                    m_contentControl.RefreshOnReselection = m_contentControl.ExtendedParameters.ContainsKey(CONFIGURABLE_FOCUS_NODE);
                    m_contentControl.EventSourceCollection.Clear();
                    if (activeTreeDefinition.DoNotHandleEventsBetweenContentControls)
                        {
                        m_contentControl.EventSourceCollection.Add(new EventSource(typeof(ContentControl), EventSourceMode.OptOut));
                        }

                    // Without a standard navigation tree, the pane's nodes are not set here.
                    if (activeTreeDefinition.NavigationTreeControl != null)
                        {
                        m_contentControl.SetMultipleNodes(activeTreeDefinition.Connection,
                                                          activeTreeDefinition.NavigationTreeControl.SelectedDisplayItems);
                        }
                    }
                finally
                    {
                    m_contentControl.SuppressRefreshCalls = false;
                    }            
            
                m_contentControl.Refresh();
                }
            finally
                {
                // Restores the caller's event setting rather than forcing events on.
                m_contentControl.SuppressEventsFire = prevSuppressEventsFire;
                }
            }

        /// <summary>
        /// Suppresses Refreshcall. Used before reloading the tree.
        /// </summary>
        /// <param name="sender"></param>
        private void OnTreeDefinitionPreRefresh(TreeDefinition sender)
            {
            // Refresh calls are turned back on only inside RefreshContentControl and
            // RefreshContentGridControl. OnTreeDefinitionRefresh calls them only for the active
            // tree, so refresh calls are suppressed here only for the active tree.
            if (!sender.IsActive)
                {
                return;
                }
            if (m_contentControl != null)
                {
                m_contentControl.SuppressRefreshCalls = true;
                }
            if (m_contentGridControl != null)
                {
                m_contentGridControl.SuppressRefreshCalls = true;
                }
            }

        /// <summary>
        /// Non-active trees are ignored because they are not feeding the panes; for the active tree
        /// both panes are rebuilt, which also ends the suppression set by
        /// OnTreeDefinitionPreRefresh.
        /// </summary>
        private void OnTreeDefinitionRefresh(TreeDefinition sender)
            {
            if (!sender.IsActive)
                {
                return;
                }
            RefreshContentControl(sender);
            RefreshContentGridControl(sender);
            }

        /// <summary>
        /// When the failing tree's panel is open, falls back to the last active tree or closes the
        /// panel and blanks the panes; the warning with the tree's message is shown in every case.
        /// </summary>
        private void OnTreeDefinitionErrorOccurred(TreeDefinition sender, string errorMessage)
            {
            if (sender.GroupPanelControl.DisplayState != GroupDisplayState.Minimized)
                {
                if (m_lastActiveTree != null)
                    {
                    m_lastActiveTree.ActivateGroupPanel();
                    m_groupPanelContainer.ActivateGroup(m_lastActiveTree.GroupPanelControl);
                    }
                else
                    {
                    m_groupPanelContainer.DeactivateGroup(sender.GroupPanelControl);
                    BlankDetailsPane();
                    }
                }
            RightToLeftAwareMessageBox.Show(errorMessage, LocalizedStrings.Message_Type_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        #endregion

        #region ECB public Properties

        /// <summary>
        /// Unregisters the tree supplier type, disposes every tree with reason ProgramClose, and
        /// releases this instance's share of the static command manager extension.
        /// </summary>
        private void HandleECBrowserClosing()
            {
            if (m_customTreeSupplier != null)
                {
                ExtensionDirectory.RemoveInterfaceImplementation(typeof(TreeSupplier), m_customTreeSupplier.GetType());
                }

            // Each tree is marked with ProgramClose before RemoveAllTreeDefinitions disposes it.
            foreach (TreeDefinition treeDefinition in m_treeDefinitionList)
                {
                treeDefinition.SetDisposeReason(TreeDefinitionDisposeReason.ProgramClose);
                }
            RemoveAllTreeDefinitions();

            // Only loaded instances raised the count, so only they lower it; the greater-than-zero
            // check keeps it from going negative.
            if (m_loaded && s_commandManagerUserCount > 0)
                {
                s_commandManagerUserCount--;
                }

            // When no user is left, the shared extension is disposed and nulled; the getter builds
            // a new one if another instance loads later.
            if (s_commandManagerExtension != null && s_commandManagerUserCount == 0)
                {
                s_commandManagerExtension.Dispose();
                s_commandManagerExtension = null;
                }
            }

        /// <summary>
        /// Get the extended paramters associated with this object
        /// </summary>
        /// <remarks>
        /// Extended paramters can be used to pass options around in ECSystem.
        /// </remarks>
        public IExtendedParameters ExtendedParameters
            {
            get
                {
                // ExtendedParameters can be demand created so we don't have a create for the sake of instantiating a default instance
                if (m_extendedParameters == null)
                    {
                    m_extendedParameters = Bentley.Collections.ExtendedParameters.Create();
                    }
                return m_extendedParameters;
                }
            }

        #endregion

        #region public methods

        /// <summary>
        /// Activates TreeDefinition - Ensures the menu visibility and content management. 
        /// </summary>
        /// <param name="treeDefinition"></param>
        internal void ActivateTreeDefinition(TreeDefinition treeDefinition)
            {
            // Null and hidden trees throw through ThrowingPolicy before any panel changes.
            if (treeDefinition == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("treeDefinition"));
            if (!treeDefinition.Visible)
                throw ThrowingPolicy.Apply(new ProgrammerException("Can not activate hidden TreeDefinition."));

            // will force the presentation in the content controls but it may not have any control
            treeDefinition.ActivateGroupPanel();
            m_groupPanelContainer.ActivateGroup(treeDefinition.GroupPanelControl);

            // Focus goes to the standard navigation tree when present, otherwise to the custom
            // navigation control.
            if (treeDefinition.NavigationTreeControl != null)
                {
                treeDefinition.NavigationTreeControl.Focus();
                return;
                }

            // custom navigationtreecontrol must take care itself
            treeDefinition.CustomNavigationControl.Focus();
            }

        /// <summary>
        /// Add TreeDefinition to the list
        /// </summary>
        /// <param name="treeDefinition"></param>
        internal void AddTreeDefinitionToTheList(TreeDefinition treeDefinition)
            {
            // Wires the browser's hub, export setting and handlers into the tree, appends it at
            // the end of the list and adds its panel; a null tree throws first.
            if (treeDefinition == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("treeDefinition"));
            
            treeDefinition.EventHub = m_eventHub;
            treeDefinition.DisableExportFunctionality = m_disableExportFunctionality;

            treeDefinition.OnTreeDefinitionRefresh += OnTreeDefinitionRefresh;
            treeDefinition.OnTreeDefinitionPreRefresh += OnTreeDefinitionPreRefresh;
            treeDefinition.ErrorOccurred += OnTreeDefinitionErrorOccurred;

            m_treeDefinitionList.Add(treeDefinition);

            m_groupPanelContainer.Controls.Add(treeDefinition.GroupPanelControl);
            // Storing the container on the tree lets ReloadTreeDefinitions activate the group
            // through the tree itself.
            treeDefinition.GroupPanelGeneralContainer = m_groupPanelContainer;
            }

        private void AddDefaultTreesToTheList()
            {
            // A null or empty result adds nothing, and null entries are skipped; default trees are
            // added ahead of persisted ones, so index 0 is a default tree whenever any exist.
            TreeDefinition[] treeDefinitions = TreeSupplierManager.GetDefaultTrees(m_globalSession, this.ExtendedParameters);

            if (treeDefinitions == null || treeDefinitions.Length <= 0)
                {
                return;
                }

            foreach (TreeDefinition treeDefinition in treeDefinitions)
                {
                if (treeDefinition != null)
                    {
                    AddTreeDefinitionToTheList(treeDefinition);
                    }
                }
            }

        /// <summary>
        /// Disposes the current trees with reason TreeReload, adds default then persisted trees,
        /// applies saved visibility, and activates the first tree when ActivateFirstTreeOnLoad is
        /// set.
        /// </summary>
        public void ReloadTreeDefinitions()
            {
            foreach (TreeDefinition treeDefinition in m_treeDefinitionList)
                {
                treeDefinition.SetDisposeReason(TreeDefinitionDisposeReason.TreeReload);
                }
            RemoveAllTreeDefinitions();
            ImageServiceImageList.RefreshCache();
                
            AddDefaultTreesToTheList();
            // Any exception while loading persisted trees shows an error message and is swallowed,
            // so the default trees already added stay and the reload continues.
            try
                {
                AddLoadedTreesToTheList();
                }
            catch
                {
                RightToLeftAwareMessageBox.Show(LocalizedStrings.TreeDefinitionLoadingFailed, LocalizedStrings.Message_Type_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            UserSettings settings = new UserSettings(ECB_SETTINGS_FILENAME);
            // The settings value can be null when nothing has been saved; visibility lookups are
            // then skipped.
            Dictionary<string, bool> treesDisplayStateDictionary = (Dictionary<string, bool>)settings.GetSettingsByKey(ECB_TREES_SETTINGS_KEYWORD);

            // Layout is suspended while panels are added and their states changed, then performed
            // once.
            m_groupPanelContainer.SuspendLayout();
            foreach (TreeDefinition treeDefinition in m_treeDefinitionList)
                {
                m_groupPanelContainer.Controls.Add(treeDefinition.GroupPanelControl);

                // Trees with ShowHeader false are activated and maximized right away through their
                // own container reference.
                if (!treeDefinition.ShowHeader)
                    {
                    treeDefinition.ActivateGroupPanel();
                    treeDefinition.GroupPanelGeneralContainer.ActivateGroup(treeDefinition.GroupPanelControl);
                    treeDefinition.GroupPanelControl.DisplayState = GroupDisplayState.Maximized;
                    }

                // Saved visibility applies only when the tree has a TreeID that the dictionary
                // holds; with {"T1": false}, tree T1 is hidden and a tree with TreeID "T2" keeps
                // its value.
                if (treeDefinition.TreeID != null && treesDisplayStateDictionary != null && treesDisplayStateDictionary.ContainsKey(treeDefinition.TreeID))
                    {
                    treeDefinition.Visible = treesDisplayStateDictionary[treeDefinition.TreeID];
                    }
                }
            m_groupPanelContainer.ResumeLayout(false);
            m_groupPanelContainer.PerformLayout();

            // active first group if we have one
            if (m_treeDefinitionList.Count > 0 && m_activateFirstTreeOnLoad)
                {
                m_treeDefinitionList[0].ActivateGroupPanel();
                m_groupPanelContainer.ActivateGroup(0);

                if (m_treeDefinitionList[0].NavigationTreeControl != null)
                    {
                    m_treeDefinitionList[0].NavigationTreeControl.Focus();
                    }
                else //custom navigation control
                    {
                    m_treeDefinitionList[0].CustomNavigationControl.Focus();
                    }
                }
            }

        private void AddLoadedTreesToTheList()
            {
            // Passes the field, not the property; ReloadTreeDefinitions calls
            // AddDefaultTreesToTheList first, whose read of the property has created the
            // parameters by then.
            List<TreeDefinition> tempTreeDefinitionList = Persistence.LoadDefinedTreeDefinitions(m_globalSession, m_extendedParameters);

            if (tempTreeDefinitionList == null || tempTreeDefinitionList.Count < 1)
                {
                return;
                }

            foreach (TreeDefinition treeDefinition in tempTreeDefinitionList)
                {
                AddTreeDefinitionToTheList(treeDefinition);
                }
            }

        private void ManageTreesButton_OnClick(object sender, EventArgs e)
            {
            TreeDefinition activeTreeDefinition = ActiveTreeDefinition;
            // The list is passed by ref, so the dialog can replace the list this field refers to;
            // the permission flags below hide the matching buttons before the modal dialog opens.
            ManageTreesDialog form = new ManageTreesDialog(this, ref m_treeDefinitionList, m_globalSession, activeTreeDefinition, this.ExtendedParameters);

            if (!m_isNewTreeCreationEnabled)
                {
                form.ShowCreateNewTreeButton(false);
                }
            if (!m_isRepositoryOptionsChangingEnabled)
                {
                form.ShowEditConnectionButton(false);
                }
            if (!m_isTreeSavingEnabled)
                {
                form.ShowSaveButton(false);
                }
            if (!m_isTreeDeletionEnabled)
                {
                form.ShowDeleteButton(false);
                }
            form.ShowDialog(this);
            }

        /// <summary>
        /// Refreshes only the active tree; its refresh events then rebuild the panes through
        /// OnTreeDefinitionPreRefresh and OnTreeDefinitionRefresh.
        /// </summary>
        private void TreeDefinitionRefreshButtonOnClick(object sender, EventArgs e)
            {
            if (ActiveTreeDefinition != null)
                this.ActiveTreeDefinition.Refresh();
            }

        private void ECBrowser_VisibleChanged(object sender, EventArgs e)
            {
            // Toolbars are re-laid out whenever visibility or size changes.
            RearrangeToolbars();
            }

        private void ECBrowserControl_Resize(object sender, EventArgs e)
            {
            RearrangeToolbars();
            }

        /// <summary>
        /// Deletes all the tool strips to be refreshed
        /// Rearranges the toolstrips
        /// </summary>
        private void RearrangeToolbars()
            {
            // Places the built-in strip at the left of the top row and wraps the provider strips
            // across rows. With a 100-wide built-in strip at x 0, left becomes 103; on a 300-wide
            // panel a 150-wide strip goes to (103, 1) and left becomes 256, and a following
            // 120-wide strip wraps because 376 >= 300, to (3, 27) when strips are 25 high.
            m_toolStripContainer.TopToolStripPanel.SuspendLayout();
            try
                {
                // Without a built-in strip or any provider strips there is nothing to place; the
                // finally block still resumes layout.
                if (m_ecbToolStrip == null || m_toolStripList == null || m_toolStripList.Count <= 0)
                    {
                    return;
                    }

                const int controlDistance = 3;
                const int controlVerticalDistance = 1;
                int top = controlVerticalDistance;
                int left = 0;
                // for loop order is important, as this will arrange the ECBrowser toolbar correctly, placing it last
                if (m_ecbToolStrip.Visible)
                    {
                    // After the first pass a strip already within 3 pixels of the left edge keeps
                    // its x; otherwise it is moved to x 0.
                    if (m_ecbToolStrip.Location.X <= controlDistance && !m_firstCall)
                        {
                        m_ecbToolStrip.Location = new Point(m_ecbToolStrip.Location.X, top);
                        }
                    else
                        {
                        m_ecbToolStrip.Location = new Point(left, top);
                        }

                    left = m_ecbToolStrip.Location.X + m_ecbToolStrip.Width + controlDistance;

                    m_firstCall = false;
                    }

                // Provider strips are placed from the last list entry to the first, each 3 pixels
                // after the previous one on the same row.
                for (int i = m_toolStripList.Count - 1; i >= 0; i--)
                    {
                    ToolStrip toolStrip = m_toolStripList[i];

                    // need to place the toolstrip in a new line
                    if (left + toolStrip.Width >= m_toolStripContainer.TopToolStripPanel.Width)
                        {
                        // A row break adds the strip's height plus 1 to top and restarts at x 3.
                        top = top + toolStrip.Height + controlVerticalDistance;
                        left = controlDistance;
                        }
                    
                    toolStrip.Location = new Point(left, top);
                    left = toolStrip.Location.X + toolStrip.Width + controlDistance;
                    }

                // Built In ECBrowser tools shall always be the last ones
                if (m_ecbToolStrip.Visible)
                    {
                    // The built-in strip is put back on the top row, keeping an x of at most 3 or
                    // else moving to x 0.
                    if (m_ecbToolStrip.Location.X <= controlDistance)
                        {
                        m_ecbToolStrip.Location = new Point(m_ecbToolStrip.Location.X, controlVerticalDistance);
                        }
                    else
                        {
                        m_ecbToolStrip.Location = new Point(0, controlVerticalDistance);
                        }

                    left = m_ecbToolStrip.Location.X + m_ecbToolStrip.Width + controlDistance;
                    }
                }
            finally
                {
                m_toolStripContainer.TopToolStripPanel.ResumeLayout(false);
                m_toolStripContainer.TopToolStripPanel.PerformLayout();
                }
            }

        /// <summary>
        /// Disposes the previous provider strips, asks every registered toolbar provider for
        /// toolbars for the given session and parameters, places the non-empty strips after the
        /// built-in strip, and lays them out again.
        /// </summary>
        private void RefreshToolBarItems(ECSession session, IExtendedParameters extendedParameters)
            {
            m_toolStripContainer.TopToolStripPanel.SuspendLayout();
            try
                {
                if (m_toolStripList == null)
                    {
                    m_toolStripList = new List<ToolStrip>();
                    }
                else
                    {
                    // Old strips are removed from the panel and disposed before the list is
                    // cleared.
                    foreach (ToolStrip toolStrip in m_toolStripList)
                        {
                        m_toolStripContainer.TopToolStripPanel.Controls.Remove(toolStrip);
                        toolStrip.Dispose();
                        }
                    m_toolStripList.Clear();
                    }
                // A null session leaves no provider strips; the finally block still resumes layout
                // and rearranges.
                if (session == null)
                    {
                    return;
                    }

                IECToolBarProvider[] toolBarProviders = (IECToolBarProvider[])ExtensionDirectory.GetSharedImplementationsOf(typeof(IECToolBarProvider));
                foreach (IECToolBarProvider provider in toolBarProviders)
                    {
                    // This writes into the tree's own parameter set, so after the call the tree's
                    // parameters hold a reference to this browser.
                    extendedParameters[ECBrowserId] = this;
                    AUICommandItemList[] toolBars =
                        provider.GetToolBars(session, extendedParameters);
                    if (toolBars != null && toolBars.Length > 0)
                        {
                        ToolStrip toolStrip = ECToolBarHelper.CreateToolStrip(toolBars, OnButtonClick, extendedParameters);
                        // Strips without items are dropped.
                        if (toolStrip != null && toolStrip.Items.Count > 0)
                            {
                            m_toolStripList.Add(toolStrip);
                            }
                        }
                    }
                // Initial placement starts right after the built-in strip when it is visible; with
                // it at x 0 and 100 wide, strips of preferred widths 80 and 60 land at x 100 and x
                // 180 in reverse list order.
                int left = 0;
                if (m_ecbToolStrip.Visible)
                    {
                    left = m_ecbToolStrip.Location.X + m_ecbToolStrip.Width;
                    }
                for (int i = m_toolStripList.Count - 1; i >= 0; i--)
                    {
                    ToolStrip toolStrip = m_toolStripList[i];
                    toolStrip.Location = new Point(left, 1);

                    // the default text of the toolstrip item may collapse the control, but there is no collapse when I set the 
                    // smallest size
                    toolStrip.Width = toolStrip.PreferredSize.Width;

                    // Each strip advances left by its preferred width with no gap;
                    // RearrangeToolbars then adds the 3-pixel gaps and row wrapping.
                    left += toolStrip.PreferredSize.Width;
                    m_toolStripContainer.TopToolStripPanel.Controls.Add(toolStrip);
                    }
                }
            finally
                {
                m_toolStripContainer.TopToolStripPanel.ResumeLayout(false);
                m_toolStripContainer.TopToolStripPanel.PerformLayout();
                // Rearranging inside finally runs even when the session is null or a provider
                // throws.
                RearrangeToolbars();
                }
            }

        internal void OnButtonClick(object sender, EventArgs e)
            {
            // Without an active tree that has a connection, the click does nothing.
            TreeDefinition treeDefinition = ActiveTreeDefinition;
            if (treeDefinition == null || treeDefinition.Connection == null)
                {
                return;
                }
            RepositoryConnection connection = treeDefinition.Connection;

            // The sender must be a ToolBarButton; its command item supplies the id and arguments
            // executed against the tree's connection.
            ToolBarButton button = (ToolBarButton)sender;
            AUICommandItem commandItem = button.CommandItem;
            AUICommandExecutor executor = AUICommandExecutor.GetInstance();

            try
                {
                executor.ExecuteCommand(connection, commandItem.CommandId, commandItem.CommandArgs);
                }
            catch (Exception ex)
                {
                string errorMessage = ex.Message;
                // The inner exception's message is appended so the message box shows the full
                // chain.
                ExceptionPolicyConfiguration.AppendInnerExceptionMessage(ref errorMessage, ex);

                string errorMessageFull = string.Format(CultureInfo.CurrentCulture, LocalizedStrings.NewSearchFailed, errorMessage);
                RightToLeftAwareMessageBox.Show(errorMessageFull, LocalizedStrings.Message_Type_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        /// <summary>
        /// Whether user should be able to create a new tree (Default : True).
        /// </summary>
        public bool IsNewTreeCreationEnabled
            {
            get { return m_isNewTreeCreationEnabled; }
            set { m_isNewTreeCreationEnabled = value; }
            }

        /// <summary>
        /// Whether user should be able to edit the Repository connection of a tree (Default : True).
        /// </summary>
        public bool IsRepositoryOptionsChangingEnabled
            {
            get { return m_isRepositoryOptionsChangingEnabled; }
            set { m_isRepositoryOptionsChangingEnabled = value; }
            }

        /// <summary>
        /// Whether user should be able to save is tree (Default : True).
        /// </summary>
        public bool IsTreeSavingEnabled
            {
            get { return m_isTreeSavingEnabled; }
            set { m_isTreeSavingEnabled = value; }
            }

        /// <summary>
        /// Whether user should be able to delete is tree (Default : True).
        /// </summary>
        public bool IsTreeDeletionEnabled
            {
            get { return m_isTreeDeletionEnabled; }
            set { m_isTreeDeletionEnabled = value; }
            }

        /// <summary>
        /// Whether Built In ECBrowser tool strip should be visible (Default : true).
        /// </summary>
        public bool IsBuiltInToolStripVisible
            {
            get { return m_ecbToolStrip.Visible; }
            // RearrangeToolbars and RefreshToolBarItems read this visibility when placing strips.
            set { m_ecbToolStrip.Visible = value; }
            }

        /// <summary>
        /// Whether the export functionality should be disabled (Default : False). 
        /// </summary>
        public bool DisableExportFunctionality
            {
            get { return m_disableExportFunctionality; }
            // The value reaches the active tree and the main pane at once; trees added later
            // receive it in AddTreeDefinitionToTheList and new grid panes read it when created.
            set
                {
                m_disableExportFunctionality = value;
                if (ActiveTreeDefinition != null)
                    {
                    ActiveTreeDefinition.DisableExportFunctionality = m_disableExportFunctionality;
                    }
                this.ContentControl.DisableExportFunctionality = m_disableExportFunctionality;
                }
            }

        /// <summary>
        /// Whether the ECBrowser control should be read-only (Default : False). 
        /// </summary>
        public bool ReadOnly
            {
            get { return m_readOnly; }
            // Only the main pane is updated here; grid panes read m_readOnly when
            // GridDetailsControl creates them.
            set
                {
                m_readOnly = value;
                this.ContentControl.ReadOnly = m_readOnly;
                }
            }

        /// <summary>
        /// Whether the algorithm should activate first tree at same time gets created (Default : True).
        /// </summary>
        public bool ActivateFirstTreeOnLoad
            {
            get { return m_activateFirstTreeOnLoad; }
            set { m_activateFirstTreeOnLoad = value; }
            }

        /// <summary>
        /// Whether the control has been loaded (read-only).
        /// </summary>
        public bool IsLoaded
            {
            get { return m_loaded; }
            }

        #endregion

        #region drag & drop

        /// <summary>
        /// Enables dropping on the control and routes all four drag events to the browser handlers;
        /// InitECBrowser applies it to this control and to the panel container.
        /// </summary>
        private void SetDragAndDropEvents(Control control)
            {
            control.AllowDrop = true;
            control.DragEnter += ECBrowser_DragEnter;
            control.DragOver += ECBrowser_DragOver;
            control.DragLeave += ECBrowser_DragLeave;
            control.DragDrop += ECBrowser_DragDrop;
            }

        /// <summary>
        /// A new table is built for every drag event, holding the sender, this browser and its
        /// extended parameters under the public keys.
        /// </summary>
        private Hashtable GetHashtableForDragEvent(object sender, DragEventArgs eventArgs)
            {
            return new Hashtable
                       {
                           {ECBrowserId, null}, 
                           {DragAndDropArgsSenderKey, sender},
                           {DragAndDropArgsECBrowserControlKey, this},
                           {DragAndDropArgsExtendedParametersKey, ExtendedParameters}
                       };
            }

        /// <summary>
        /// Each handler forwards to the shared drag-and-drop executor with the browser's global
        /// session rather than the active tree's session.
        /// </summary>
        private void ECBrowser_DragEnter(object sender, DragEventArgs eventArgs)
            {
            Hashtable setOfVariables = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragEnter(m_globalSession, setOfVariables, eventArgs);
            }

        private void ECBrowser_DragOver(object sender, DragEventArgs eventArgs)
            {
            Hashtable setOfVariables = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragOver(m_globalSession, setOfVariables, eventArgs);
            }

        private void ECBrowser_DragLeave(object sender, System.EventArgs eventArgs)
            {
            // DragLeave has no DragEventArgs, so null is passed to the table builder and the plain
            // EventArgs go to the executor.
            Hashtable setOfVariables = GetHashtableForDragEvent(sender, null);
            AUIDragNDropExecutor.GetInstance().DragLeave(m_globalSession, setOfVariables, eventArgs);
            }

        private void ECBrowser_DragDrop(object sender, DragEventArgs eventArgs)
            {
            Hashtable setOfVariables = GetHashtableForDragEvent(sender, eventArgs);
            AUIDragNDropExecutor.GetInstance().DragDrop(m_globalSession, setOfVariables, eventArgs);
            }

        #endregion
        }
    }
